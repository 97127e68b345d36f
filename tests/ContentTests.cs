using System.Linq;
using Desiccation.Enums;
using Desiccation.Game.Items.PoisonSpear;
using Fisobs.Core;
using Fisobs.Creatures;
using RWCustom;
using UnityEngine;
using Xunit;

/// <summary>
/// xUnit runs the tests of one collection one after another, so tests that share the static
/// registries and Random.state never run at the same time.
/// </summary>
[Collection("mod")]
public class ContentTests
{
    static CreatureTemplate Template(CreatureTemplate.Type type) => StaticWorld.GetCreatureTemplate(type);
    /// <summary>
    /// Looks up how the template of the 'from' creature regards the template of the 'to' creature.
    /// </summary>
    static CreatureTemplate.Relationship Relation(CreatureTemplate.Type from, CreatureTemplate.Type to) => Template(from).CreatureRelationship(Template(to));

    /// <summary>
    /// Adds the creature to the abstract room before RealizeInRoom, so it is realized into
    /// player.room; the cast throws if the realized creature is not a Lizard.
    /// </summary>
    static Lizard ClockLizard(Player player, int id)
    {
        var abstr = new AbstractCreature(player.room.world, Template(CreatureTemplateType.ClockLizard), null, new WorldCoordinate(0, 4, 5, -1), new EntityID(-1, id));
        player.room.abstractRoom.AddEntity(abstr);
        abstr.RealizeInRoom();
        return (Lizard)abstr.realizedCreature;
    }

    [Fact]
    public void ClockLizardTemplateIsBuiltFromTheGreenLizardAtStart()
    {
        Assert.Single(Content.registered.OfType<Critobs.ClockLizardCritob>());
        Assert.Single(Content.registered.OfType<PoisonSpearFisob>());
        var template = Assert.Single(StaticWorld.creatureTemplates, t => t.type == CreatureTemplateType.ClockLizard);
        var breed = Assert.IsType<LizardBreedParams>(template.breedParameters);
        Assert.Equal(3.1f, breed.baseSpeed);
        Assert.Equal(0.1f, breed.terrainSpeeds[4].speed);
        Assert.Equal(1f, breed.terrainSpeeds[1].speed);
        Assert.Equal(16, breed.tailSegments);
        Assert.Equal(breed.danger, template.dangerousToPlayer);
        Assert.False(template.doPreBakedPathing);
        Assert.Equal(CreatureTemplate.Type.GreenLizard, template.preBakedPathingAncestor.type);

        // Single() also requires that exactly one Critob is registered.
        var unlock = Assert.Single(Content.registered.OfType<Critob>().Single().SandboxUnlocks);
        Assert.Equal(SandboxUnlockID.ClockLizard, unlock.Type);
        Assert.Equal(6, unlock.KillScore.value);
    }

    [Theory]
    [InlineData("ClockLizard", "Scavenger", "Eats", 0.8f)]
    [InlineData("ClockLizard", "KingVulture", "Afraid", 1f)]
    [InlineData("ClockLizard", "LizardTemplate", "AgressiveRival", 0.1f)]
    [InlineData("Slugcat", "ClockLizard", "Afraid", 1f)]
    [InlineData("Vulture", "ClockLizard", "Eats", 0.5f)]
    [InlineData("ClockLizard", "Slugcat", "Dynamic", 0.5f)]
    public void ClockLizardRelationships(string from, string to, string kind, float intensity)
    {
        // Types are built from their names, and the relationship kind is compared by its value
        // text.
        var relation = Relation(new CreatureTemplate.Type(from), new CreatureTemplate.Type(to));
        Assert.Equal(kind, relation.type.value);
        Assert.Equal(intensity, relation.intensity);
    }

    [Fact]
    public void ClockLizardLooksAreSeededByItsIdAndLeaveRandomAlone()
    {
        Player player = Host.StorySession("Trailblazer");
        var saved = Random.state;
        // Seeding with 77 and then comparing the state after building the lizard and its graphics
        // shows that neither one consumes the shared random sequence.
        Random.InitState(77);
        var before = Random.state;
        Lizard a = ClockLizard(player, 42);
        var ga = new LizardGraphics(a);
        Assert.Equal(before, Random.state);

        Assert.IsType<LizardState>(a.State);
        Assert.IsType<LizardAI>(a.abstractCreature.abstractAI.RealAI);
        Assert.Contains(a, player.room.updateList);
        // MiddleOfTile(4, 5) is (4 * 20 + 10, 5 * 20 + 10) = (90, 110).
        Assert.Equal(player.room.MiddleOfTile(4, 5), a.firstChunk.pos);

        // Reseeding with 42, the entity ID, reproduces the colour the lizard should have drawn
        // from its own seed.
        Random.InitState(42);
        Color expected = Custom.HSL2RGB(Custom.WrappedRandomVariation(0.58f, 0.08f, 0.6f), 0.3f, Custom.ClampedRandomVariation(0.8f, 0.15f, 0.1f));
        Assert.Equal(expected, a.effectColor);
        Assert.IsType<LizardCosmetics.Antennae>(ga.cosmetics[0]);
        Assert.Equal(ga.startOfExtraSprites, ga.cosmetics[0].startSprite);

        Lizard b = ClockLizard(player, 42);
        var gb = new LizardGraphics(b);
        Assert.Equal(a.effectColor, b.effectColor);
        Assert.Equal(ga.cosmetics.Select(c => c.GetType()), gb.cosmetics.Select(c => c.GetType()));
        Assert.NotEqual(a.effectColor, ClockLizard(player, 43).effectColor);
        // Restores the state saved at the start, so later tests see the global Random as it was.
        Random.state = saved;
    }

    [Fact]
    public void ClockLizardVoiceAndFeet()
    {
        Player player = Host.StorySession("Trailblazer");
        Lizard lizard = ClockLizard(player, 7);
        bool[] working = player.room.game.soundLoader.workingTriggers;
        Assert.Equal(SoundID.Lizard_Voice_Pink_C, lizard.voice.GetMyVoiceTrigger());
        // The stub SoundLoader starts with every trigger working; marking Pink_C as broken makes
        // the voice fall back to None.
        working[SoundID.Lizard_Voice_Pink_C.Index] = false;
        Assert.Equal(SoundID.None, lizard.voice.GetMyVoiceTrigger());

        var limb = new LizardLimb(new LizardGraphics(lizard), lizard.firstChunk, 0, 1f, 0.5f, 0.98f, 3.6f, 0.8f, null);
        Assert.Equal(SoundID.Lizard_Green_Foot_Grab, limb.grabSound);
        Assert.Equal(SoundID.Lizard_Green_Foot_Release, limb.releaseSeound);

        var green = new AbstractCreature(player.room.world, Template(CreatureTemplate.Type.GreenLizard), null, new WorldCoordinate(0, 4, 5, -1), new EntityID(-1, 8));
        var greenLimb = new LizardLimb(new LizardGraphics(new Lizard(green, player.room.world)), lizard.firstChunk, 0, 1f, 0.5f, 0.98f, 3.6f, 0.8f, null);
        // A plain green lizard gets no grab sound, so the green foot sounds belong to the
        // ClockLizard only.
        Assert.Null(greenLimb.grabSound);
    }

    [Fact]
    public void PoisonSpearSavesParsesRealizesAndIsHeldBigOneHand()
    {
        Player player = Host.StorySession("Trailblazer");
        var spear = new PoisonSpearAbstract(player.room.world, new WorldCoordinate(0, 3, 6, -1), new EntityID(-1, 90)) { hue = 0.25f, uses = 2, potency = 0.75f };
        string saved = spear.ToString();
        // Hue, uses and potency are written last, after an <oA> separator, joined by semicolons.
        Assert.EndsWith("<oA>0.25;2;0.75", saved);

        // The stub parser returns null when no hook is attached, so this round trip goes through
        // the mod's hook.
        var parsed = Assert.IsType<PoisonSpearAbstract>(SaveState.AbstractPhysicalObjectFromString(player.room.world, saved));
        Assert.Equal((0.25f, 2, 0.75f), (parsed.hue, parsed.uses, parsed.potency));
        Assert.Equal(spear.ID, parsed.ID);
        Assert.Equal(spear.pos, parsed.pos);

        parsed.RealizeInRoom();
        var real = Assert.IsAssignableFrom<Spear>(parsed.realizedObject);
        Assert.Single(real.bodyChunks);
        Assert.Contains(real, player.room.updateList);
        Assert.Equal(player.room.MiddleOfTile(3, 6), real.firstChunk.pos);

        var fisob = Assert.Single(Fisobs.Core.Content.registered.OfType<PoisonSpearFisob>());
        var grabability = Player.ObjectGrabability.OneHand;
        // Grabability is passed by ref starting at OneHand, and the properties raise it to
        // BigOneHand.
        fisob.Properties(real).Grabability(player, ref grabability);
        Assert.Equal(Player.ObjectGrabability.BigOneHand, grabability);
    }

    [Theory]
    [InlineData("0.3", 0.3f, 0, 0f)]
    [InlineData("0.3;4", 0.3f, 4, 0f)]
    [InlineData("x;y;0.5", 0f, 0, 0.5f)]
    public void PoisonSpearParseReadsMissingOrBadFieldsAsZero(string data, float hue, int uses, float potency)
    {
        Player player = Host.StorySession("Trailblazer");
        // The ID part ID.-1.5 becomes EntityID(-1, 5); only the trailing data varies, and missing
        // or non-numeric fields read as 0.
        var parsed = (PoisonSpearAbstract)SaveState.AbstractPhysicalObjectFromString(player.room.world, "ID.-1.5<oA>PoisonSpear<oA>0.1.2.-1<oA>" + data);
        Assert.Equal((hue, uses, potency), (parsed.hue, parsed.uses, parsed.potency));
        Assert.Equal(new EntityID(-1, 5), parsed.ID);
    }
}
