/*
 * Checks the Dreamer campaign's abilities through a simulated story session: the ghost jump, the
 * rain spell, echo pings and echo dialogue, the Halcyon song, pole mimics and mushrooms. Most
 * tests build a player with Airborne, drive it one tick at a time with Host.Tick and read the
 * per-player state returned by Desert(). TryGhostJump is the shared step: it waits out the jump
 * cooldown and then reports whether one more jump was made. Tests that change static game state
 * (beginRain, regionsWithGhosts, ModManager.MSC, the Random state) set it back in finally blocks
 * so the next test starts clean.
 */
using Desiccation.Extensions;
using MoreSlugcats;
using UnityEngine;
using Xunit;
using Desiccation.Dreamer;

/// <summary>
/// xUnit runs test classes in the same collection one after another, which these classes rely on
/// because they change static state that other tests read.
/// </summary>
[Collection("mod")]
public class DreamerTests
{
    /// <summary>
    /// Returns a story-session player of the given campaign with its karma set. The tests treat
    /// this player as airborne and only put it on the ground by setting canJump to 5.
    /// </summary>
    static Player Airborne(string slugcat, int karma)
    {
        Player player = Host.StorySession(slugcat);
        player.Karma = karma;
        return player;
    }

    // Releases grab until the cooldown has run down, then presses jump and grab once.
    static bool TryGhostJump(Player player, string input = "jump+grab")
    {
        // Twelve empty ticks outlast the jumpRepeatCooldown of 10 that the first test reads right
        // after a jump, so the press below is not refused for cooldown.
        for (int i = 0; i < 12; i++) Host.Tick(player, Host.Input(""));
        int counter = player.Desert().counter;
        // Zeroing every chunk's velocity makes the velocities that callers assert come from the
        // jump alone.
        foreach (var chunk in player.bodyChunks) chunk.vel = Vector2.zero;
        Host.Tick(player, Host.Input(input));
        // A rise in the jump counter is what counts as success, so a refused press returns false
        // and leaves the counter unchanged.
        return player.Desert().counter > counter;
    }

    [Fact]
    public void GhostJumpsInTheAirWaitOutTheCooldownAndResetOnLanding()
    {
        // Karma 6 leaves room for several jumps, so this test never runs out of them.
        Player player = Airborne("Dreamer", 6);
        Assert.True(player.IsDreamer());
        // The first press needs no wait because a new session has no cooldown running yet.
        Host.Tick(player, Host.Input("jump+grab"));
        Assert.Equal(1, player.Desert().counter);
        Assert.Equal(10, player.Desert().jumpRepeatCooldown);
        // With normal gravity and no direction held, the head chunk gets 11 upward and the second
        // chunk 10.
        Assert.Equal(new Vector2(0f, 11f), player.bodyChunks[0].vel);
        Assert.Equal(new Vector2(0f, 10f), player.bodyChunks[1].vel);
        Assert.Equal(Player.AnimationIndex.Flip, player.animation);
        Assert.Contains(SoundID.HUD_Karma_Reinforce_Bump, player.room.playedSounds);

        // Keeping jump+grab held on the next tick gives no second jump: the counter stays at 1.
        Host.Tick(player, Host.Input("jump+grab"));
        Assert.Equal(1, player.Desert().counter);
        Assert.True(TryGhostJump(player));
        Assert.Equal(2, player.Desert().counter);

        // A canJump value of 5 stands for touching ground, and one tick there sets both the
        // counter and dreamerJumped back.
        player.canJump = 5;
        Host.Tick(player, Host.Input(""));
        Assert.Equal(0, player.Desert().counter);
        Assert.False(player.Desert().dreamerJumped);
        // Putting the player back in the air shows that the jumps spent earlier are available
        // again after landing.
        player.canJump = 0;
        Assert.True(TryGhostJump(player));
    }

    [Fact]
    public void GhostJumpCountRecoversAndIsKeptPerPlayer()
    {
        // Two Dreamers with the same karma show that the jump state belongs to each player and is
        // not shared.
        Player player = Airborne("Dreamer", 9), other = Airborne("Dreamer", 9);
        Assert.True(TryGhostJump(player));
        Assert.Equal(1f, player.Desert().dreamerJumpCounter);
        // Only other lands here, so player's dreamerJumped must stay true.
        other.canJump = 5;
        Host.Tick(other, Host.Input(""));
        Assert.True(player.Desert().dreamerJumped);
        // The test expects 150 idle ticks to bring dreamerJumpCounter from 1 back down to 0.
        for (int i = 0; i < 150; i++) Host.Tick(player, Host.Input(""));
        Assert.Equal(0f, player.Desert().dreamerJumpCounter);
    }

    [Fact]
    public void RainSpellTakesTheCycleTimeAndGivesItBack()
    {
        Player player = Airborne("Dreamer", 9);
        var cycle = player.room.world.rainCycle;
        // The timer starts at 500 of a 2000-tick cycle, so the two calls below can be told apart
        // by the timer alone.
        cycle.timer = 500;
        cycle.cycleLength = 2000;
        // beginRain is static, so it is set only inside the try and cleared in finally.
        DreamerDynamics.beginRain = true;
        try
        {
            // With returnRain false the spell moves the timer to the full cycle length (500
            // becomes 2000). The second call passes the stored returnRain flag, which moves the
            // timer back to 500 and clears the flag.
            DreamerDynamics.BeginRain(player, false);
            Assert.Equal(2000, cycle.timer);
            DreamerDynamics.BeginRain(player, player.Desert().returnRain);
            Assert.Equal(500, cycle.timer);
            Assert.False(player.Desert().returnRain);
        }
        finally { DreamerDynamics.beginRain = false; }
    }

    [Theory]
    [InlineData(3, 0)]
    [InlineData(4, 1)]
    [InlineData(5, 1)]
    [InlineData(7, 3)]
    [InlineData(9, 5)]
    public void KarmaGivesTheNumberOfGhostJumps(int karma, int jumps)
    {
        // The cap of 8 tries stops the loop if jumps never run out. Data: karma 3 gives 0 jumps,
        // karma 4 and 5 give 1, karma 7 gives 3, karma 9 gives 5.
        Player player = Airborne("Dreamer", karma);
        int made = 0;
        while (made < 8 && TryGhostJump(player)) made++;
        Assert.Equal(jumps, made);
    }

    /// <summary>
    /// Each row breaks exactly one condition for the jump: the wrong campaign, only one of the two
    /// buttons, crawling, climbing a beam, being stunned or standing on ground.
    /// </summary>
    [Theory]
    [InlineData("Trailblazer", "", "jump+grab")]
    [InlineData("Dreamer", "", "jump")]
    [InlineData("Dreamer", "", "grab")]
    [InlineData("Dreamer", "crawl", "jump+grab")]
    [InlineData("Dreamer", "beam", "jump+grab")]
    [InlineData("Dreamer", "stunned", "jump+grab")]
    [InlineData("Dreamer", "ground", "jump+grab")]
    public void NoGhostJumpWithoutBothButtonsInTheAirOrWhenHeld(string slugcat, string state, string input)
    {
        Player player = Airborne(slugcat, 9);
        // The cooldown is waited out first, so a refusal can only come from the condition under
        // test.
        for (int i = 0; i < 12; i++) Host.Tick(player, Host.Input(""));
        if (state == "crawl") player.bodyMode = Player.BodyModeIndex.Crawl;
        if (state == "beam") player.animation = Player.AnimationIndex.ClimbOnBeam;
        if (state == "stunned") player.stun = 50;
        if (state == "ground") player.canJump = 5;
        // An empty previous-frame input makes this a fresh press. wantToJump is set to 5 only when
        // jump is in the input.
        player.input[1] = default;
        player.input[0] = Host.Input(input);
        player.wantToJump = player.input[0].jmp ? 5 : 0;
        // UpdateMSC is called directly instead of a full tick, and the test checks that no jump
        // was counted and no jump sound was played.
        player.UpdateMSC();
        Assert.Equal(0, player.Desert().counter);
        Assert.DoesNotContain(SoundID.HUD_Karma_Reinforce_Bump, player.room.playedSounds);
    }

    /// <summary>
    /// Velocities for the head and the second chunk. Holding right gives (15,8) and (13,7). Holding
    /// up+right gives (10,11) and (8,10). Holding left with zero gravity gives (-9,0) and (-8,0),
    /// so the vertical push is gone without gravity.
    /// </summary>
    [Theory]
    [InlineData("right", 1f, 15f, 13f, 8f, 7f)]
    [InlineData("up+right", 1f, 10f, 8f, 11f, 10f)]
    [InlineData("left", 0f, -9f, -8f, 0f, 0f)]
    public void GhostJumpDirectionFollowsInputAndGravity(string direction, float gravity, float x0, float x1, float y0, float y1)
    {
        Player player = Airborne("Dreamer", 9);
        player.room.gravity = gravity;
        Assert.True(TryGhostJump(player, direction + "+jump+grab"));
        Assert.Equal(new Vector2(x0, y0), player.bodyChunks[0].vel);
        Assert.Equal(new Vector2(x1, y1), player.bodyChunks[1].vel);
    }

    [Fact]
    public void EchoPingOnEnteringANewRegionWithAnEchoNotTalkedToTwice()
    {
        // regionsWithGhosts is a static list, so the two regions added here are cleared in
        // finally.
        World.regionsWithGhosts.AddRange(new[] { "CC", "SI" });
        try
        {
            Player player = Airborne("Dreamer", 5);
            var talked = player.room.game.GetStorySession.saveState.deathPersistentSaveData.ghostsTalkedTo;
            // The first tick records the start region SU as pinged.
            Host.Tick(player, Host.Input(""));
            Assert.Equal("SU", player.lastPingRegion);

            player.room.world.region = new Region("CC", 0, 0, player.SlugCatClass);
            // While the room is a gate nothing is recorded, so a new region is still not pinged.
            player.room.abstractRoom.gate = true;
            Host.Tick(player, Host.Input(""));
            Assert.Equal("SU", player.lastPingRegion);
            player.room.abstractRoom.gate = false;
            // With the CC echo talked to once, the next tick pings CC and adds exactly one
            // GhostPing to the room.
            talked[new GhostWorldPresence.GhostID("CC")] = 1;
            Host.Tick(player, Host.Input(""));
            Assert.Equal("CC", player.lastPingRegion);
            Assert.Single(player.room.updateList, o => o is GhostPing);

            // An SI echo talked to twice gives no new ping. The region name is still recorded
            // after entering HI, and the room keeps one GhostPing.
            talked[new GhostWorldPresence.GhostID("SI")] = 2;
            player.room.world.region = new Region("SI", 0, 0, player.SlugCatClass);
            Host.Tick(player, Host.Input(""));
            player.room.world.region = new Region("HI", 0, 0, player.SlugCatClass);
            Host.Tick(player, Host.Input(""));
            Assert.Equal("HI", player.lastPingRegion);
            Assert.Single(player.room.updateList, o => o is GhostPing);

            // At karma 3, entering CC is not recorded, and lastPingRegion stays HI.
            player.Karma = 3;
            player.room.world.region = new Region("CC", 0, 0, player.SlugCatClass);
            Host.Tick(player, Host.Input(""));
            Assert.Equal("HI", player.lastPingRegion);
        }
        finally { World.regionsWithGhosts.Clear(); }
    }

    /// <summary>
    /// Data: Dreamer, Trailblazer and Viper request the song, Oracle and White do not.
    /// </summary>
    [Theory]
    [InlineData("Dreamer", true)]
    [InlineData("Trailblazer", true)]
    [InlineData("Viper", true)]
    [InlineData("Oracle", false)]
    [InlineData("White", false)]
    public void HalcyonPearlRequestsTheHalcyonSongInTheThreeCampaigns(string slugcat, bool requested)
    {
        Room room = Host.StorySession(slugcat).room;
        // The pearl is built without an abstract object and only needs the room's world for this
        // check.
        var pearl = new HalcyonPearl(null, room.world);
        room.AddObject(pearl);
        MusicPlayer music = room.game.manager.musicPlayer;
        pearl.MusicControl();
        Assert.Equal(requested ? "NA_19x - Halcyon Memories" : null, music.song?.name);

        // When a song is already playing, MusicControl keeps the same instance rather than
        // replacing it.
        var playing = new HalcyonSong("playing");
        music.song = playing;
        pearl.MusicControl();
        Assert.Same(playing, music.song);
    }

    /// <summary>
    /// Builds an echo conversation in a new session with the given karma cap and death count. Each
    /// event is cast to a TextEvent, and the result is its text in order.
    /// </summary>
    static string[] Echo(string slugcat, Conversation.ID id, int karmaCap, int deaths = 0)
    {
        Room room = Host.StorySession(slugcat).room;
        var save = room.game.GetStorySession.saveState.deathPersistentSaveData;
        save.karmaCap = karmaCap;
        save.deaths = deaths;
        var ghost = new Ghost();
        room.AddObject(ghost);
        return new GhostConversation(id, ghost, null).events.ConvertAll(e => ((Conversation.TextEvent)e).text).ToArray();
    }

    [Fact]
    public void DreamerEchoesSpeakTheirOwnLinesByKarmaCap()
    {
        // For the CC echo, karma cap 9 gives six lines and cap 5 gives four, so the cap chooses
        // how much is said.
        string[] cc = Echo("Dreamer", Conversation.ID.Ghost_CC, 9);
        Assert.Equal(6, cc.Length);
        Assert.Equal("You have what you could ask for.", cc[0]);
        Assert.Equal("We remain even now, still ignoring the bitter cold.", cc[2]);
        Assert.Equal(4, Echo("Dreamer", Conversation.ID.Ghost_CC, 5).Length);

        // "Do you?" ends the LF echo at cap 5 and is missing at cap 9. The SI echo has a longer
        // text at cap 9 than at cap 8.
        Assert.Equal("Do you?", Echo("Dreamer", Conversation.ID.Ghost_LF, 5)[^1]);
        Assert.DoesNotContain("Do you?", Echo("Dreamer", Conversation.ID.Ghost_LF, 9));
        Assert.Contains("How is Bell, anyways? We are near each other, you know.", Echo("Dreamer", Conversation.ID.Ghost_SI, 9));
        Assert.Equal(4, Echo("Dreamer", Conversation.ID.Ghost_SI, 8).Length);
        Assert.StartsWith("Or one of my kin?", Echo("Dreamer", Conversation.ID.Ghost_SB, 5)[4]);
        Assert.StartsWith("Or one of us?", Echo("Dreamer", Conversation.ID.Ghost_SB, 9)[6]);

        // In other campaigns the conversation is left as it was, and the test expects the single
        // line shown.
        Assert.Equal(new[] { "Ghost_CC" }, Echo("White", Conversation.ID.Ghost_CC, 9));
        Assert.Equal(new[] { "Ghost_SB" }, Echo("Trailblazer", Conversation.ID.Ghost_SB, 5));
    }

    [Fact]
    public void DreamerEchoesOfMoreRegionsSpeakOnlyWithTheirCampaignContent()
    {
        // With ModManager.MSC off the UG echo says nothing. The flag and the Random state are
        // restored in finally.
        Assert.Empty(Echo("Dreamer", MoreSlugcatsEnums.ConversationID.Ghost_UG, 5));
        ModManager.MSC = true;
        Random.State seed = Random.state;
        try
        {
            Assert.Equal(3, Echo("Dreamer", MoreSlugcatsEnums.ConversationID.Ghost_UG, 5).Length);
            // A death count of 50 changes the closing line of the UG echo, and a count of 60 gives
            // the MS echo the line checked below.
            Assert.Equal("No matter the frustrations, we both remain.", Echo("Dreamer", MoreSlugcatsEnums.ConversationID.Ghost_UG, 5, 50)[^1]);
            Assert.Equal(7, Echo("Dreamer", MoreSlugcatsEnums.ConversationID.Ghost_CL, 5).Length);
            string[] cl = Echo("Dreamer", MoreSlugcatsEnums.ConversationID.Ghost_CL, 9);
            Assert.Equal("The tide was never meant to be challenged.", cl[^1]);
            Assert.Equal(7, cl.Length);
            Assert.Equal("And you sure have struggled!", Echo("Dreamer", MoreSlugcatsEnums.ConversationID.Ghost_MS, 5, 60)[3]);
            // Seeding with 1, then seeding again and reading one value, shows which of the two
            // closing lines the SL echo picked: below 0.5 gives the first.
            Random.InitState(1);
            string closing = Echo("Dreamer", MoreSlugcatsEnums.ConversationID.Ghost_SL, 5)[^1];
            Random.InitState(1);
            Assert.Equal(Random.value < 0.5f ? "But we speak our minds nonetheless." : "But we scream nonetheless!", closing);
        }
        finally { ModManager.MSC = false; Random.state = seed; }
    }

    [Fact]
    public void PoleMimicsStayDormantForDreamerOnly()
    {
        foreach (string slugcat in new[] { "Dreamer", "White" })
        {
            Player player = Host.StorySession(slugcat);
            // A free-standing mimic with its tip attached is placed in the player's room so that
            // climbing it can be checked in each campaign.
            var mimic = new PoleMimic(new AbstractCreature(player.room.world, new CreatureTemplate(new CreatureTemplate.Type("PoleMimic")), null, new WorldCoordinate(0, 10, 5, -1), player.room.game.GetNewID()), player.room.world) { freeStanding = true, tipAttached = true };
            player.room.AddObject(mimic);
            bool dreamer = slugcat == "Dreamer";
            // Dreamer's chunks are worth 0 to the mimic and White's 1. A null chunk is worth 0 in
            // both cases.
            Assert.Equal(dreamer ? 0f : 1f, mimic.ChunkTastyness(player.bodyChunks[1]));
            Assert.Equal(0f, mimic.ChunkTastyness(null));
            // Expected results for Dreamer: the mimic does not want to wake, its tip comes loose,
            // mimicDelayCounter is 40, mimic is 0.5 and the grab sound plays. For White: it wants
            // to wake, the tip stays attached, both values are 0 and no sound plays.
            mimic.BeingClimbedOn(player);
            Assert.Equal(!dreamer, mimic.wantToWakeUp);
            Assert.Equal(!dreamer, mimic.tipAttached);
            Assert.Equal(dreamer ? 40 : 0, mimic.mimicDelayCounter);
            Assert.Equal(dreamer ? 0.5f : 0f, mimic.mimic);
            Assert.Equal(dreamer, player.room.playedSounds.Contains(SoundID.Player_Grab_Pole_Mimic));
        }
    }

    [Fact]
    public void MushroomIsEatenInOneBiteAndStaggersDreamer()
    {
        Player player = Host.StorySession("Dreamer");
        // A new session record gives the eat a place to be recorded.
        player.SessionRecord = new PlayerSessionRecord();
        player.bodyChunks[0].pos = new Vector2(300f, 200f);
        var mushroom = new Mushroom(new AbstractPhysicalObject(player.room.world, new AbstractPhysicalObject.AbstractObjectType("Mushroom"), null, new WorldCoordinate(0, 10, 5, -1), player.room.game.GetNewID()));
        player.room.AddObject(mushroom);
        // The grasp places the mushroom in hand 1 and is added to both sides, the player's grasps
        // and the mushroom's grabbedBy, as a real grab would be.
        var grasp = new Creature.Grasp(player, mushroom, 1, 0, null, 0.5f, false);
        player.grasps[1] = grasp;
        mushroom.grabbedBy.Add(grasp);
        // One bite ends everything: 200 ticks of stun, one eat recorded, the grasp released on
        // both sides, and the mushroom deleted at the main chunk's position.
        mushroom.BitByPlayer(grasp, false);
        Assert.Equal(200, player.stun);
        Assert.Same(mushroom, Assert.Single(player.SessionRecord.eats));
        Assert.Null(player.grasps[1]);
        Assert.Empty(mushroom.grabbedBy);
        Assert.True(mushroom.slatedForDeletetion);
        Assert.Equal(player.mainBodyChunk.pos, mushroom.firstChunk.pos);
    }
}
