using System;
using Desiccation;
using Desiccation.Extensions;
using Desiccation.Slugcats.Viper;
using Menu.Remix.MixedUI;
using Xunit;

[Collection("mod")]
public class ViperTests
{
    static T Spawn<T>(Player near, Func<AbstractCreature, World, T> make, float mass, CreatureTemplate.Type type = null) where T : Creature
    {
        var world = near.room.world;
        var ac = new AbstractCreature(world, StaticWorld.GetCreatureTemplate(type ?? CreatureTemplate.Type.GreenLizard), null, near.abstractCreature.pos, world.game.GetNewID());
        ac.state = new HealthState(ac);
        T crit = make(ac, world);
        ac.realizedObject = crit;
        crit.bodyChunks = new[] { new BodyChunk(crit, 0, default, 5f, mass) };
        near.room.AddObject(crit);
        return crit;
    }

    static Creature.Grasp Hold(Player p, PhysicalObject obj, int hand)
    {
        var grasp = new Creature.Grasp(p, obj, hand, 0, null, 1f, true);
        p.grasps[hand] = grasp;
        obj.grabbedBy.Add(grasp);
        return grasp;
    }

    static void WithOption(Configurable<bool> option, bool value, Action act)
    {
        bool old = option.Value;
        option.Value = value;
        try { act(); } finally { option.Value = old; }
    }

    [Fact]
    public void ViperKeepsOneArm()
    {
        Player viper = Host.StorySession("Viper");
        Fly a = Spawn(viper, (ac, w) => new Fly(ac, w), 0.1f), b = Spawn(viper, (ac, w) => new Fly(ac, w), 0.1f);
        Assert.Equal(0, viper.FreeHand());
        Assert.True(viper.CanIPickThisUp(a));
        Hold(viper, a, 0);
        Hold(viper, b, 1);
        Assert.Equal(-1, viper.FreeHand());
        Assert.False(viper.CanIPickThisUp(b));
        viper.Update(false);
        Assert.Same(a, viper.grasps[0].grabbed);
        Assert.Null(viper.grasps[1]);
        Assert.Empty(b.grabbedBy);
        Assert.Equal(-1, viper.FreeHand());

        viper.ReleaseGrasp(0);
        Hold(viper, b, 1);
        viper.Update(false);
        Assert.Same(b, viper.grasps[0].grabbed);
        Assert.Null(viper.grasps[1]);

        viper.graphicsModule.DrawSprites(Host.Leaser, viper.room.game.cameras[0], 1f, default);
        Assert.Equal("ViperPlayerArm0", Host.Leaser.sprites[6].element.name);
        Assert.False(Host.Leaser.sprites[8].isVisible);
        Assert.Equal(0f, Host.Leaser.sprites[8].scale);

        Player other = Host.StorySession("Trailblazer");
        Hold(other, a, 0);
        Hold(other, b, 1);
        other.Update(false);
        Assert.NotNull(other.grasps[1]);
    }

    [Fact]
    public void IHateFunGivesTheArmBackButNoHand()
    {
        WithOption(Desiccation.Options.IHateFun, true, () =>
        {
            Player viper = Host.StorySession("Viper");
            Fly fly = Spawn(viper, (ac, w) => new Fly(ac, w), 0.1f);
            Assert.Equal(-1, viper.FreeHand());
            Assert.False(viper.CanIPickThisUp(fly));
            Hold(viper, fly, 0);
            viper.Update(false);
            Assert.Null(viper.grasps[0]);
            viper.graphicsModule.DrawSprites(Host.Leaser, viper.room.game.cameras[0], 1f, default);
            Assert.Equal("PlayerArm0", Host.Leaser.sprites[6].element.name);
            Assert.False(Host.Leaser.sprites[8].isVisible);
        });
    }
}
