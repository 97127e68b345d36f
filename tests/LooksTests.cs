/*
 * Checks how the Trailblazer and Dreamer slugcats are drawn: the extra sprites, how they are
 * layered, the art chosen by karma, and their colours. Each test builds a story session, then
 * draws or ticks it and reads the sprites from Host.Leaser by index, using the sprite indices
 * stored on the player's Desert() data. Tests that tick seed Unity's Random and restore its state,
 * so sprite choices repeat between runs and the state does not leak into other tests.
 */
using System;
using Desiccation.Extensions;
using RWCustom;
using UnityEngine;
using Xunit;

[Collection("mod")]
public class LooksTests
{
    /// <summary>
    /// Graphics casts the player's graphics module, and Draw redraws it with camera 0 at zero
    /// camera position and a timestacker of 1.
    /// </summary>
    static PlayerGraphics Graphics(Player p) => (PlayerGraphics)p.graphicsModule;
    static RoomCamera Cam(Player p) => p.room.game.cameras[0];
    static void Draw(Player p) => p.graphicsModule.DrawSprites(Host.Leaser, Cam(p), 1f, Vector2.zero);

    [Fact]
    public void TrailblazerGetsRopeScarfPearlAndTBArt()
    {
        Player player = Host.StorySession("Trailblazer");
        var desert = player.Desert();
        var s = Host.Leaser.sprites;
        // Twenty rope segments, plus three sprites beyond the base set: the tongue, the scarf and
        // the pearl.
        Assert.Equal(20, Graphics(player).ropeSegments.Length);
        Assert.Equal(PlayerGraphics.baseElements.Length + 3, s.Length);
        var tongue = Assert.IsType<TriangleMesh>(s[desert.tongueSprite]);
        // One vertex colour for each of the mesh's 76 vertices (19 × 4).
        Assert.Equal(19 * 4, tongue.verticeColors.Length);
        Assert.Equal("JaggedSquare", s[desert.ScarfSprite].shader.name);
        Assert.Equal("WormEye", s[desert.ScarfPorl].element.name);
        // Midground order places the scarf below the pearl and the pearl below sprite 9, the face
        // sprite of the tongue test.
        var mid = Cam(player).ReturnFContainer("Midground").children;
        Assert.True(mid.IndexOf(s[desert.ScarfSprite]) < mid.IndexOf(s[desert.ScarfPorl]));
        Assert.True(mid.IndexOf(s[desert.ScarfPorl]) < mid.IndexOf(s[9]));
        Assert.Contains(tongue, mid);

        // The seed makes the two ticks repeatable, and restoring the state afterwards keeps other
        // tests unaffected.
        var state = UnityEngine.Random.state;
        UnityEngine.Random.InitState(5);
        Host.Tick(player, default);
        Host.Tick(player, default);
        UnityEngine.Random.state = state;
        Assert.Equal(new[] { "TBHeadA0", "TBLegsA0", "TBPlayerArm0", "TBPlayerArm0" }, Array.ConvertAll(new[] { 3, 4, 5, 6 }, i => s[i].element.name));
        Assert.False(tongue.isVisible);
        // The pearl sits at the head sprite plus the scarf offset, nudged by 0.29 in x and -0.5 in
        // y (four decimal places).
        Assert.Equal(s[3].x + desert.scarfX + 0.29f, s[desert.ScarfPorl].x, 4);
        Assert.Equal(s[3].y + desert.scarfY - 0.5f, s[desert.ScarfPorl].y, 4);
        Assert.Equal(desert.PorlColor, s[desert.ScarfPorl].color);
        Assert.Equal(desert.ScarfColor, s[desert.ScarfSprite].color);
        Assert.NotEqual(Vector2.zero, ((TriangleMesh)s[desert.ScarfSprite]).vertices[0]);

        // The tongue colour is a 0.7 lerp from the palette's black to a pink HSL(0.95, 1, 0.75).
        // With jolly colours on, that becomes HSL(0, 0, 0.85).
        var palette = new RoomPalette { blackColor = Color.black };
        Graphics(player).ApplyPalette(Host.Leaser, Cam(player), palette);
        Assert.Equal(Color.Lerp(Color.black, Custom.HSL2RGB(0.95f, 1f, 0.75f), 0.7f), tongue.verticeColors[0]);
        Graphics(player).useJollyColor = true;
        Graphics(player).ApplyPalette(Host.Leaser, Cam(player), palette);
        Assert.Equal(Color.Lerp(Color.black, Custom.HSL2RGB(0f, 0f, 0.85f), 0.7f), tongue.verticeColors[0]);

        // Trailblazer adds two customisable parts to the base list, Rags and Rags Pearl, and White
        // keeps only Body and Eyes.
        Assert.Equal(new[] { "Body", "Eyes", "Rags", "Rags Pearl" }, PlayerGraphics.ColoredBodyPartList(player.SlugCatClass));
        Assert.Equal(new[] { "Body", "Eyes" }, PlayerGraphics.ColoredBodyPartList(new SlugcatStats.Name("White")));
    }

    [Fact]
    public void TrailblazerTongueShowsOnlyWhileOutAndEndsAtTheFace()
    {
        Player player = Host.StorySession("Trailblazer");
        var desert = player.Desert();
        var tongue = (TriangleMesh)Host.Leaser.sprites[desert.tongueSprite];
        player.tongue.mode = Player.Tongue.Mode.ShootingOut;
        // The last rope position is the tongue tip, so rope segment 0 takes (310,210) and segment
        // 19 the main chunk's position.
        player.tongue.rope.positions.AddRange(new[] { new Vector2(0f, 0f), new Vector2(260f, 150f), new Vector2(310f, 210f) });
        Host.Tick(player, default);
        var rope = Graphics(player).ropeSegments;
        Assert.Equal(new Vector2(310f, 210f), rope[0].pos);
        Assert.Equal(player.mainBodyChunk.pos, rope[19].pos);
        Assert.True(tongue.isVisible);
        var face = Host.Leaser.sprites[9];
        // The midpoint of vertices 2 and 3 of mesh segment 17 (indices 70 and 71) is the mouth end
        // of the tongue, and it must line up with face sprite 9.
        Vector2 mouth = (tongue.vertices[17 * 4 + 2] + tongue.vertices[17 * 4 + 3]) / 2f;
        Assert.Equal(face.x, mouth.x, 3);
        Assert.Equal(face.y, mouth.y, 3);

        // The tongue is shown while shooting out or attached to terrain and hidden once it is
        // retracted.
        player.tongue.mode = Player.Tongue.Mode.AttachedToTerrain;
        Draw(player);
        Assert.True(tongue.isVisible);
        player.tongue.mode = Player.Tongue.Mode.Retracted;
        Draw(player);
        Assert.False(tongue.isVisible);
    }

    [Fact]
    public void TrailblazerRagsHangFromTheHeadAndResetStacksThem()
    {
        Player player = Host.StorySession("Trailblazer");
        var desert = player.Desert();
        var g = Graphics(player);
        var state = UnityEngine.Random.state;
        // Thirty seeded ticks let the rags settle before their shape is measured.
        UnityEngine.Random.InitState(11);
        for (int i = 0; i < 30; i++) Host.Tick(player, default);
        UnityEngine.Random.state = state;
        // Scarf[i,0] holds the rag points. Point 0 stays within 3.5 of the head attach position,
        // point 5 hangs more than 10 below it, and points 1 and 2 stay 5 to 9 apart.
        Vector2 attach = Desiccation.Cosmetics.Cosmetics.ScarfAttachPos(g, desert, 1f, new Vector2(desert.scarfX, desert.scarfY));
        Assert.InRange(Vector2.Distance(attach, desert.Scarf[0, 0]), 0f, 3.5f);
        Assert.True(desert.Scarf[5, 0].y < attach.y - 10f);
        Assert.InRange(Vector2.Distance(desert.Scarf[1, 0], desert.Scarf[2, 0]), 5f, 9f);
        var scarf = (TriangleMesh)Host.Leaser.sprites[desert.ScarfSprite];
        // Mesh vertices 20 and 21 are the pair that belongs to rag point 4, and their midpoint
        // stays within 3 of it.
        Assert.InRange(Vector2.Distance((scarf.vertices[20] + scarf.vertices[21]) / 2f, desert.Scarf[4, 0]), 0f, 3f);

        // A velocity is set on purpose, so that Reset can be seen to clear it.
        g.ropeSegments[4].vel = new Vector2(3f, 3f);
        // Reset puts all six rag points at point 0, zeroes column 2, and sets every rope segment
        // to the main chunk's position with zero velocity.
        g.Reset();
        for (int i = 0; i < 6; i++)
        {
            Assert.Equal(desert.Scarf[0, 0], desert.Scarf[i, 0]);
            Assert.Equal(Vector2.zero, desert.Scarf[i, 2]);
        }
        Assert.All(g.ropeSegments, r => { Assert.Equal(player.mainBodyChunk.pos, r.pos); Assert.Equal(Vector2.zero, r.vel); });
    }

    [Fact]
    public void DreamerHaloInBloomAndArtByKarma()
    {
        Player player = Host.StorySession("Dreamer");
        var desert = player.Desert();
        var s = Host.Leaser.sprites;
        // Dreamer adds a single sprite, the halo, which uses a distortion shader and sits in the
        // Bloom container.
        Assert.Equal(PlayerGraphics.baseElements.Length + 1, s.Length);
        Assert.Equal("Futile_White", s[desert.DreamerEye].element.name);
        Assert.Equal("GhostDistortion", s[desert.DreamerEye].shader.name);
        Assert.Same(Cam(player).ReturnFContainer("Bloom"), s[desert.DreamerEye].container);

        Host.Tick(player, default);
        // At the starting karma only the head and the legs use mod art. The halo follows the head
        // sprite's position.
        Assert.Equal(new[] { "DrmrK10HeadA0", "TBLegsA0", "PlayerArm0", "PlayerArm0", "FaceA0" }, Array.ConvertAll(new[] { 3, 4, 5, 6, 9 }, i => s[i].element.name));
        Assert.Equal(new Vector2(s[3].x, s[3].y), new Vector2(s[desert.DreamerEye].x, s[desert.DreamerEye].y));

        // At karma 9 the arms and the face switch to Drmr art as well.
        player.Karma = 9;
        Draw(player);
        Assert.Equal(new[] { "DrmrK10HeadA0", "DrmrPlayerArm0", "DrmrPlayerArm0", "DrmrFaceA0" }, Array.ConvertAll(new[] { 3, 5, 6, 9 }, i => s[i].element.name));
    }

    /// <summary>
    /// Data: haloDrain 9 with counter 2 gives scale 9 and leaves 8.5. Drain 3 with counter 1 gives
    /// scale 1.5 and leaves 2. Drain -2 gives scale -2 and leaves 0.
    /// </summary>
    [Theory]
    [InlineData(9f, 2, 9f, 8.5f)]
    [InlineData(3f, 1, 1.5f, 2f)]
    [InlineData(-2f, 2, -2f, 0f)]
    public void DreamerHaloScaleAndDrain(float drain, int counter, float scale, float drainAfter)
    {
        Player player = Host.StorySession("Dreamer");
        var desert = player.Desert();
        desert.haloDrain = drain;
        desert.counter = counter;
        Draw(player);
        Assert.Equal(scale, Host.Leaser.sprites[desert.DreamerEye].scale);
        Assert.Equal(drainAfter, desert.haloDrain);
    }

    [Theory]
    [InlineData(0, false, 0.63055557f, 0.54f, 0.5f)]
    [InlineData(9, false, 0.57055557f, 0.24f, 0.3f)]
    [InlineData(9, true, 0.57055557f, 0.24f, 0.3f)]
    public void DreamerTintInStory(int karma, bool malnourished, float h, float sat, float l)
    {
        Player player = Host.StorySession("Dreamer");
        player.Karma = karma;
        player.slugcatStats.malnourished = malnourished;
        // MSC is turned on only for ApplyPalette, and the finally turns it off again.
        ModManager.MSC = true;
        var palette = new RoomPalette { blackColor = new Color(0.1f, 0f, 0f), darkness = 0.5f };
        try { Graphics(player).ApplyPalette(Host.Leaser, Cam(player), palette); }
        finally { ModManager.MSC = false; }
        var s = Host.Leaser.sprites;
        // The body and the halo get a 0.06 lerp from the palette black to the HSL tint. Karma 9
        // moves the tint from (0.6306, 0.54, 0.5) to (0.5706, 0.24, 0.3).
        Color tint = Color.Lerp(palette.blackColor, Custom.HSL2RGB(h, sat, l), 0.06f);
        Assert.Equal(tint, s[0].color);
        Assert.Equal(tint, s[player.Desert().DreamerEye].color);
        // The face keeps the slugcat colour below karma 9. At karma 9 it is white, or (0, 0.1,
        // 0.2) when malnourished.
        Color face = karma < 9 ? PlayerGraphics.SlugcatColor(player.SlugCatClass) : malnourished ? new Color(0f, 0.1f, 0.2f) : Color.white;
        Assert.Equal(face, s[9].color);
    }

    [Theory]
    [InlineData(3, true)]
    [InlineData(0, false)]
    public void DreamerTintInArenaOnlyForPlayerThree(int number, bool tinted)
    {
        Player player = Host.StorySession("Dreamer");
        player.playerState.playerNumber = number;
        // Replacing the session with a plain GameSession takes it out of story mode, and then only
        // player number 3 is tinted away from the slugcat colour.
        player.room.game.session = new GameSession(player.room.game);
        Graphics(player).ApplyPalette(Host.Leaser, Cam(player), new RoomPalette());
        Assert.Equal(tinted, Host.Leaser.sprites[0].color != PlayerGraphics.SlugcatColor(player.SlugCatClass));
    }

    [Fact]
    public void ArtMissingFromTheAtlasesFailsTheDraw()
    {
        Player player = Host.StorySession("Trailblazer");
        // An element named HeadA5 that is not in the atlases makes the next draw throw, for both
        // campaigns.
        Host.Leaser.sprites[3].element = new FAtlasElement { name = "HeadA5" };
        Assert.ThrowsAny<Exception>(() => Draw(player));
        Player dreamer = Host.StorySession("Dreamer");
        Host.Leaser.sprites[3].element = new FAtlasElement { name = "HeadA5" };
        Assert.ThrowsAny<Exception>(() => Draw(dreamer));
    }
}
