using Desiccation.Extensions;
using MoreSlugcats;
using UnityEngine;
using Xunit;
using Jumps = Desiccation.Dreamer.DreamerDynamics.DreamerJumps;

[Collection("mod")]
public class DreamerTests
{
    static Player Airborne(string slugcat, int karma)
    {
        Jumps.dreamerJumpCounter = 0;
        Jumps.dreamerJumped = false;
        Player player = Host.StorySession(slugcat);
        player.Karma = karma;
        return player;
    }

    // Releases grab until the cooldown has run down, then presses jump and grab once.
    static bool TryGhostJump(Player player, string input = "jump+grab")
    {
        for (int i = 0; i < 12; i++) Host.Tick(player, Host.Input(""));
        int counter = player.Desert().counter;
        foreach (var chunk in player.bodyChunks) chunk.vel = Vector2.zero;
        Host.Tick(player, Host.Input(input));
        return player.Desert().counter > counter;
    }

    [Fact]
    public void GhostJumpsInTheAirAreCappedByKarmaAndResetOnLanding()
    {
        Player player = Airborne("Dreamer", 6);
        Host.Tick(player, Host.Input("jump+grab"));
        Assert.Equal(2, player.Desert().jumpCap);
        Assert.Equal(1, player.Desert().counter);
        Assert.Equal(10, player.Desert().cooldown5);
        Assert.Equal(new Vector2(0f, 11f), player.bodyChunks[0].vel);
        Assert.Equal(new Vector2(0f, 10f), player.bodyChunks[1].vel);
        Assert.Equal(Player.AnimationIndex.Flip, player.animation);
        Assert.Contains(SoundID.HUD_Karma_Reinforce_Bump, player.room.playedSounds);

        Host.Tick(player, Host.Input("jump+grab"));
        Assert.Equal(1, player.Desert().counter);
        Assert.True(TryGhostJump(player));
        Assert.Equal(2, player.Desert().counter);
        Assert.False(TryGhostJump(player));
        Assert.Equal(Vector2.zero, player.bodyChunks[0].vel);

        player.canJump = 5;
        Host.Tick(player, Host.Input(""));
        Assert.Equal(0, player.Desert().counter);
        Assert.False(Jumps.dreamerJumped);
        player.canJump = 0;
        Assert.True(TryGhostJump(player));
        Jumps.dreamerJumpCounter = 0;
    }

    [Theory]
    [InlineData(3, 0)]
    [InlineData(4, 1)]
    [InlineData(5, 1)]
    [InlineData(7, 3)]
    [InlineData(9, 5)]
    public void KarmaGivesTheNumberOfGhostJumps(int karma, int jumps)
    {
        Player player = Airborne("Dreamer", karma);
        int made = 0;
        while (made < 8 && TryGhostJump(player)) made++;
        Assert.Equal(jumps, made);
        Jumps.dreamerJumpCounter = 0;
    }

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
        for (int i = 0; i < 12; i++) Host.Tick(player, Host.Input(""));
        if (state == "crawl") player.bodyMode = Player.BodyModeIndex.Crawl;
        if (state == "beam") player.animation = Player.AnimationIndex.ClimbOnBeam;
        if (state == "stunned") player.stun = 50;
        if (state == "ground") player.canJump = 5;
        player.input[1] = default;
        player.input[0] = Host.Input(input);
        player.wantToJump = player.input[0].jmp ? 5 : 0;
        player.UpdateMSC();
        Assert.Equal(0, player.Desert().counter);
        Assert.DoesNotContain(SoundID.HUD_Karma_Reinforce_Bump, player.room.playedSounds);
    }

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
        Jumps.dreamerJumpCounter = 0;
    }

    [Fact]
    public void EchoPingOnEnteringANewRegionWithAnEchoNotTalkedToTwice()
    {
        World.regionsWithGhosts.AddRange(new[] { "CC", "SI" });
        try
        {
            Player player = Airborne("Dreamer", 5);
            var talked = player.room.game.GetStorySession.saveState.deathPersistentSaveData.ghostsTalkedTo;
            Host.Tick(player, Host.Input(""));
            Assert.Equal("SU", player.lastPingRegion);

            player.room.world.region = new Region("CC", 0, 0, player.SlugCatClass);
            player.room.abstractRoom.gate = true;
            Host.Tick(player, Host.Input(""));
            Assert.Equal("SU", player.lastPingRegion);
            player.room.abstractRoom.gate = false;
            talked[new GhostWorldPresence.GhostID("CC")] = 1;
            Host.Tick(player, Host.Input(""));
            Assert.Equal("CC", player.lastPingRegion);
            Assert.Single(player.room.updateList, o => o is GhostPing);

            talked[new GhostWorldPresence.GhostID("SI")] = 2;
            player.room.world.region = new Region("SI", 0, 0, player.SlugCatClass);
            Host.Tick(player, Host.Input(""));
            player.room.world.region = new Region("HI", 0, 0, player.SlugCatClass);
            Host.Tick(player, Host.Input(""));
            Assert.Equal("HI", player.lastPingRegion);
            Assert.Single(player.room.updateList, o => o is GhostPing);

            player.Karma = 3;
            player.room.world.region = new Region("CC", 0, 0, player.SlugCatClass);
            Host.Tick(player, Host.Input(""));
            Assert.Equal("HI", player.lastPingRegion);
        }
        finally { World.regionsWithGhosts.Clear(); }
    }
}
