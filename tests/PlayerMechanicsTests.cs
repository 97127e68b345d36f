/*
 * Tests the per-slugcat movement and handling rules: the strong jumps of Dreamer and Trailblazer,
 * body-mode speed multipliers, spear throws scaled by karma, which meat and items each slugcat may
 * eat, pick up or drag, and the immunities given at spawn. Each test starts from a story session
 * from Host with karma set, and the arena flag swaps in a plain GameSession. The other helpers
 * build slugcats, mice and spears at the player's position without adding them to the room, and
 * they only feed the hooked Player methods.
 */
using Desiccation.Extensions;
using UnityEngine;
using Xunit;
using static Player.ObjectGrabability;
using Grab = Player.ObjectGrabability;

// Plugin.UnsortedPlayerMechanics.
[Collection("mod")]
public class PlayerMechanicsTests
{
    /// <summary>
    /// Karma is set after any session swap; in the arena cases Dreamer gets its boosts whatever its
    /// karma, as the rows below with karma -1 or 2 show.
    /// </summary>
    static Player Session(string slugcat, int karma = 0, bool arena = false)
    {
        var player = Host.StorySession(slugcat);
        if (arena) player.room.game.session = new GameSession(player.room.game);
        player.Karma = karma;
        return player;
    }

    static void Jump(Player player, string input)
    {
        // Input is set before Jump so the hooked jump can read which keys are held on this frame.
        player.input[0] = Host.Input(input);
        player.Jump();
    }

    static Player Slugcat(Player near, string name, CreatureTemplate.Type template = null)
    {
        var world = near.room.world;
        // The template is Slugcat unless one is given, so a slugcat state can also be put on a
        // different creature template; the player is built but never added to the room.
        var abstractPlayer = new AbstractCreature(world, StaticWorld.GetCreatureTemplate(template ?? CreatureTemplate.Type.Slugcat), null, near.abstractCreature.pos, world.game.GetNewID());
        abstractPlayer.state = new PlayerState(abstractPlayer, 1, new SlugcatStats.Name(name), false);
        return new Player(abstractPlayer, world);
    }

    static LanternMouse Mouse(Player near) => new LanternMouse(new AbstractCreature(near.room.world, StaticWorld.GetCreatureTemplate(CreatureTemplate.Type.LanternMouse), null, near.abstractCreature.pos, near.room.game.GetNewID()), near.room.world);

    static Spear Spear(Player near, Weapon.Mode mode)
    {
        var world = near.room.world;
        var spear = new Spear(new AbstractSpear(world, null, near.abstractCreature.pos, world.game.GetNewID()), world) { mode = mode };
        // A fixed x speed of 40 lets the throw tests read the scaling directly: a speed of 56
        // means the spear left 1.4 times faster.
        spear.firstChunk.vel = new Vector2(40f, 0f);
        return spear;
    }

    [Fact]
    public void JumpAndGrabGivesStrongJump()
    {
        var player = Session("Dreamer");
        // At karma 0, jump+grab gives Dreamer 15 and 13.5 upward, against 8 and 7 for a plain
        // jump, plus a flip and the super-jump sound.
        Jump(player, "jump+grab");
        Assert.Equal(15f, player.bodyChunks[0].vel.y);
        Assert.Equal(13.5f, player.bodyChunks[1].vel.y);
        Assert.Equal(0f, player.bodyChunks[0].vel.x);
        Assert.Equal(Player.AnimationIndex.Flip, player.animation);
        Assert.Contains(SoundID.Slugcat_Super_Jump, player.room.playedSounds);
    }

    [Theory]
    [InlineData("jump+grab+right", 1)]
    [InlineData("jump+grab+right", -1)]
    [InlineData("jump+grab+left", 1)]
    public void LongJumpGoesAlongFlipDirection(string input, int flip)
    {
        // Trailblazer's long jump always goes 3 along flipDirection, even when the held key points
        // the other way, as the third row shows.
        var player = Session("Trailblazer");
        player.flipDirection = flip;
        Jump(player, input);
        Assert.Equal(13.5f, player.bodyChunks[0].vel.y);
        Assert.Equal(10.5f, player.bodyChunks[1].vel.y);
        Assert.Equal(3f * flip, player.bodyChunks[0].vel.x);
        Assert.Equal(3f * flip, player.bodyChunks[1].vel.x);
        Assert.Equal(Player.AnimationIndex.Flip, player.animation);
    }

    [Theory]
    [InlineData("White", "jump+grab", 0, false)]
    [InlineData("Viper", "jump+grab", 0, false)]
    [InlineData("Dreamer", "jump+grab", -1, false)]
    [InlineData("Dreamer", "jump", 0, false)]
    [InlineData("Dreamer", "grab+jump", -1, true)]
    public void PlainJumpUnlessBoosted(string slugcat, string input, int karma, bool arena)
    {
        // White and Viper get only the plain jump; so does Dreamer at karma -1 outside the arena
        // or with jump alone, while in the arena the grab+jump row gets the strong jump.
        var player = Session(slugcat, karma, arena);
        Jump(player, input);
        Assert.Equal(arena ? 15f : 8f, player.bodyChunks[0].vel.y);
        Assert.Equal(arena ? 13.5f : 7f, player.bodyChunks[1].vel.y);
        // The jump also copies karma into Dreamer's KarmicAttunement.
        if (slugcat == "Dreamer") Assert.Equal(karma, player.Desert().KarmicAttunement);
    }

    static float[] BodyMode(Player player, Player.BodyModeIndex mode, int y = 0, bool standing = false, int scavengerImmunity = 0)
    {
        player.bodyMode = mode;
        player.standing = standing;
        player.scavengerImmunity = scavengerImmunity;
        player.input[0] = new Player.InputPackage { y = y };
        // Both run speeds start at 1, so the value returned is the multiplier UpdateBodyMode
        // applied, and both entries have to come out equal.
        player.dynamicRunSpeed[0] = player.dynamicRunSpeed[1] = 1f;
        player.UpdateBodyMode();
        Assert.Equal(player.dynamicRunSpeed[0], player.dynamicRunSpeed[1]);
        return player.dynamicRunSpeed;
    }

    [Theory]
    [InlineData("Crawl", -1, false, 0, 1f)]
    [InlineData("Crawl", 0, true, 0, 1f)]
    [InlineData("ClimbingOnBeam", 0, false, 0, 3f)]
    [InlineData("ClimbingOnBeam", 0, false, 2400, 5.5f)]
    [InlineData("WallClimb", 0, false, 2400, 3.5f)]
    [InlineData("Crawl", 0, false, 2400, 2f)]
    [InlineData("ZeroG", 0, false, 2400, 1f)]
    public void TrailblazerBonuses(string mode, int y, bool standing, int immunity, float speed)
    {
        // At karma 5, crawling with down held or while standing gets no bonus; beam climbing gives
        // 3, rising to 5.5 with scavengerImmunity at 2400, which also gives 3.5 on walls and 2
        // when crawling, and zero gravity stays at 1.
        var player = Session("Trailblazer", 5);
        Assert.Equal(speed, BodyMode(player, new Player.BodyModeIndex(mode), y, standing, immunity)[0], 4);
    }

    [Theory]
    [InlineData(0, false, "Crawl", 0, 2.2f)]
    [InlineData(0, false, "CorridorClimb", 1, 2.2f)]
    [InlineData(0, false, "Default", 0, 0.5f)]
    [InlineData(0, false, "Crawl", -1, 0.5f)]
    [InlineData(2, false, "Crawl", 1, 3.5f)]
    [InlineData(1, false, "Crawl", 1, 1f)]
    [InlineData(1, true, "Crawl", 1, 3.5f)]
    [InlineData(4, false, "Swimming", 1, 1f)]
    public void DreamerKarmaMovement(int karma, bool arena, string mode, int y, float speed)
    {
        var player = Session("Dreamer", karma, arena);
        // An empty jump first, because the jump is where KarmicAttunement is taken from karma, and
        // the speed depends on it.
        Jump(player, "");
        // Karma 0 gives 2.2 when crawling or in corridors but 0.5 in default mode or when crawling
        // with down; karma 2 gives 3.5, karma 1 gives 1 except in the arena (3.5), and swimming at
        // karma 4 stays 1.
        Assert.Equal(speed, BodyMode(player, new Player.BodyModeIndex(mode), y)[0], 4);
    }

    [Fact]
    public void DreamerPicksUpStuckSpearsOnly()
    {
        var player = Session("Dreamer");
        // Dreamer takes spears stuck in walls and free ones, but not thrown or forbidden spears,
        // and not a stuck bomb.
        Assert.True(player.CanIPickThisUp(Spear(player, Weapon.Mode.StuckInWall)));
        Assert.False(player.CanIPickThisUp(Spear(player, Weapon.Mode.Thrown)));
        var forbidden = Spear(player, Weapon.Mode.Free);
        forbidden.forbiddenToPlayer = 10;
        Assert.False(player.CanIPickThisUp(forbidden));
        Assert.True(player.CanIPickThisUp(Spear(player, Weapon.Mode.Free)));
        var bomb = new Weapon(new AbstractPhysicalObject(player.room.world, AbstractPhysicalObject.AbstractObjectType.ScavengerBomb, null, player.abstractCreature.pos, player.room.game.GetNewID()), player.room.world) { mode = Weapon.Mode.StuckInWall };
        Assert.False(player.CanIPickThisUp(bomb));

        // White follows the opposite rules: stuck spears are refused, while thrown and forbidden
        // ones can be taken.
        var other = Session("White");
        Assert.False(other.CanIPickThisUp(Spear(other, Weapon.Mode.StuckInWall)));
        Assert.True(other.CanIPickThisUp(Spear(other, Weapon.Mode.Thrown)));
        Assert.True(other.CanIPickThisUp(forbidden));
    }

    [Theory]
    [InlineData("Dreamer", 0, false, true, true)]
    [InlineData("Dreamer", 4, false, true, true)]
    [InlineData("Dreamer", 2, false, true, false)]
    [InlineData("Dreamer", 0, false, false, false)]
    [InlineData("Trailblazer", 0, false, true, false)]
    [InlineData("Viper", 5, false, true, false)]
    [InlineData("Dreamer", 2, true, true, true)]
    [InlineData("White", 2, false, true, true)]
    public void MeatRule(string slugcat, int karma, bool arena, bool dead, bool eats)
    {
        // Dreamer eats dead meat at karma 0 and 4 but not at 2, except in the arena; live prey is
        // refused, Trailblazer and Viper never eat it here, and White does.
        var player = Session(slugcat, karma, arena);
        var mouse = Mouse(player);
        mouse.dead = dead;
        Assert.Equal(eats, player.CanEatMeat(mouse));
        // Outside the arena these slugcats never eat a slugpup corpse.
        if (!arena && slugcat != "White")
        {
            var corpse = Slugcat(player, "Slugpup");
            corpse.dead = true;
            Assert.False(player.CanEatMeat(corpse));
        }
    }

    [Fact]
    public void DreamerThrowAtKarmaFour()
    {
        var player = Session("Dreamer", 4);
        var spear = Spear(player, Weapon.Mode.Thrown);
        // standing is not set here, unlike in ThrowBonusByKarma, and this throw adds a flip and a
        // push on the player.
        player.input[0] = Host.Input("right");
        player.ThrownSpear(spear);
        // At karma 4 the spear gets a damage bonus of 1.1, leaves at 56 with its rotation along
        // that velocity, throwing skill is 2, and the karma bump sound plays.
        Assert.Equal(1.1f, spear.spearDamageBonus, 4);
        Assert.Equal(56f, spear.firstChunk.vel.x, 3);
        Assert.True(spear.rotation == new Vector2(56f, 0f));
        Assert.Equal(2, player.slugcatStats.throwingSkill);
        Assert.Contains(SoundID.HUD_Karma_Reinforce_Bump, player.room.playedSounds);
        Assert.True(player.bodyChunks[0].vel == new Vector2(8.2f, 2.8f));
        Assert.True(player.bodyChunks[1].vel == new Vector2(7.2f, 0.3f));
        Assert.Equal(Player.AnimationIndex.Flip, player.animation);
    }

    [Theory]
    [InlineData("Dreamer", 0, false, 1.2f, 40f)]
    [InlineData("Dreamer", 3, false, 1f, 40f)]
    [InlineData("Dreamer", 0, true, 1.1f, 56f)]
    [InlineData("Trailblazer", 9, false, 1f, 40f)]
    public void ThrowBonusByKarma(string slugcat, int karma, bool arena, float bonus, float speed)
    {
        // Dreamer's bonus is 1.2 at karma 0 and 1 at karma 3, while in the arena it matches the
        // karma-four throw; Trailblazer gets no bonus even at karma 9.
        var player = Session(slugcat, karma, arena);
        player.standing = true;
        player.input[0] = Host.Input("left");
        var spear = Spear(player, Weapon.Mode.Thrown);
        player.ThrownSpear(spear);
        Assert.Equal(bonus, spear.spearDamageBonus, 4);
        Assert.Equal(speed, spear.firstChunk.vel.x, 3);
        Assert.Equal(Player.AnimationIndex.None, player.animation);
        // When standing, no flip follows; in the arena the player's main chunk moves 1.2 in x, and
        // otherwise it stays still.
        Assert.Equal(arena ? 1.2f : 0f, player.bodyChunks[0].vel.x, 3);
    }

    [Fact]
    public void DreamerHoldsLanternMouseAndKarmaFlower()
    {
        var player = Session("Dreamer");
        var flower = new KarmaFlower(new AbstractPhysicalObject(player.room.world, AbstractPhysicalObject.AbstractObjectType.KarmaFlower, null, player.abstractCreature.pos, player.room.game.GetNewID()));
        // Dreamer holds a lantern mouse in one hand and a karma flower as a big one-hand item;
        // Trailblazer cannot grab the mouse and holds the flower in one hand.
        Assert.Equal(OneHand, player.Grabability(Mouse(player)));
        Assert.Equal(BigOneHand, player.Grabability(flower));
        var other = Session("Trailblazer");
        Assert.Equal(CantGrab, other.Grabability(Mouse(other)));
        Assert.Equal(OneHand, other.Grabability(flower));
    }

    [Fact]
    public void TrailblazerDualSpearsOption()
    {
        var player = Session("Trailblazer");
        var spear = Spear(player, Weapon.Mode.Free);
        // The option is shared state; it is set back to false before the test ends.
        var option = Desiccation.Options.TrailblazerDuoSpears;
        option.Value = true;
        // With the option on, Trailblazer holds a spear in one hand, while Dreamer still holds it
        // as a big one-hand item; with it off, Trailblazer does too.
        Assert.Equal(OneHand, player.Grabability(spear));
        Assert.Equal(BigOneHand, Session("Dreamer").Grabability(spear));
        option.Value = false;
        Assert.Equal(BigOneHand, player.Grabability(spear));
    }

    [Fact]
    public void ViperDrags()
    {
        var viper = Session("Viper");
        var world = viper.room.world;
        var lizard = new Lizard(new AbstractCreature(world, StaticWorld.GetCreatureTemplate(new CreatureTemplate.Type("GreenLizard")), null, viper.abstractCreature.pos, world.game.GetNewID()), world);
        Assert.Equal(Drag, viper.Grabability(lizard)); // it can maul
        var pup = Slugcat(viper, "Slugpup");
        pup.standing = true;
        viper.dontGrabStuff = 1; // no mauling now: only grown pups, the dead and, in co-op, fallen players
        Assert.Equal(CantGrab, viper.Grabability(lizard));
        Assert.Equal(CantGrab, viper.Grabability(pup));
        pup.playerState.forceFullGrown = true;
        Assert.Equal(Drag, viper.Grabability(pup));
        Assert.Equal(CantGrab, Session("White").Grabability(pup));

        pup.playerState.forceFullGrown = false;
        // In co-op a pup that is not full-grown can be dragged only while it is not standing, and
        // a ghost Viper cannot drag it.
        ModManager.CoopAvailable = true;
        Assert.Equal(CantGrab, viper.Grabability(pup));
        pup.standing = false;
        Assert.Equal(Drag, viper.Grabability(pup));
        viper.playerState.isGhost = true;
        Assert.Equal(CantGrab, viper.Grabability(pup));
        ModManager.CoopAvailable = false;

        viper.dontGrabStuff = 0;
        // Removing the feature from the shared registry affects every later lookup, so the finally
        // block always puts it back.
        var features = SlugBase.SlugBaseCharacter.registry["Viper"].features;
        var canMaul = features["can_maul"];
        features.Remove("can_maul"); // a slugcat file without the feature
        try { Assert.Equal(CantGrab, viper.Grabability(lizard)); }
        finally { features["can_maul"] = canMaul; }
    }

    static Player Spawn(string slugcat, int savedKarma, CreatureTemplate.Type template = null)
    {
        var near = Host.StorySession(slugcat);
        // Saved karma is written before the player is built, because the immunities are decided
        // when the player is created.
        near.room.game.GetStorySession.saveState.deathPersistentSaveData.karma = savedKarma;
        return Slugcat(near, slugcat, template);
    }

    [Fact]
    public void SpawnImmunities()
    {
        // Worm-grass immunity lives on the shared Slugcat template, so it is saved first and put
        // back in the finally block.
        var slugcat = StaticWorld.GetCreatureTemplate(CreatureTemplate.Type.Slugcat);
        bool was = slugcat.wormGrassImmune;
        try
        {
            slugcat.wormGrassImmune = false;
            // A White spawn clears the template's worm-grass immunity and a Dreamer spawn at saved
            // karma 9 sets it; Dreamer is also immune to hypothermia at 9 but not at 8, and never
            // to lava.
            Spawn("White", 9);
            Assert.False(slugcat.wormGrassImmune);
            var dreamer = Spawn("Dreamer", 9);
            Assert.True(slugcat.wormGrassImmune);
            Assert.True(dreamer.abstractCreature.HypothermiaImmune);
            Assert.False(dreamer.abstractCreature.lavaImmune);
            Assert.False(Spawn("Dreamer", 8).abstractCreature.HypothermiaImmune);
            Spawn("White", 9);
            Assert.False(slugcat.wormGrassImmune);
        }
        finally { slugcat.wormGrassImmune = was; }

        // Trailblazer is immune to lava and to hypothermia only on the Slugcat template; White is
        // immune to neither.
        var trailblazer = Spawn("Trailblazer", 0).abstractCreature;
        Assert.True(trailblazer.lavaImmune && trailblazer.HypothermiaImmune);
        var onOtherTemplate = Spawn("Trailblazer", 0, CreatureTemplate.Type.StandardGroundCreature).abstractCreature;
        Assert.False(onOtherTemplate.lavaImmune || onOtherTemplate.HypothermiaImmune);
        var white = Spawn("White", 9).abstractCreature;
        Assert.False(white.lavaImmune || white.HypothermiaImmune);
    }
}
