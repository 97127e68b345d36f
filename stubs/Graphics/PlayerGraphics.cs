// Stands in for the game's PlayerGraphics (plain stand-in: fields and least-behaviour methods) and its On hooks.
using System.Collections.Generic;
using UnityEngine;

public partial class PlayerGraphics : GraphicsModule
{
    public Player player;
    public GenericBodyPart head;
    public Vector2[,] drawPositions = new Vector2[2, 2];
    public RopeSegment[] ropeSegments = new RopeSegment[0];
    public Tentacle[] tentacles = new Tentacle[0];
    public int tentaclesVisible;
    public float stretch = 1f, lastStretch = 1f;
    public bool useJollyColor, RenderAsPup;
    public float RopeStretchFac => 1f;
    public SlugcatStats.Name CharacterForColor => player.SlugCatClass;
    public static readonly string[] baseElements = { "BodyA", "HipsA", "Futile_White", "HeadA0", "LegsA0", "PlayerArm0", "PlayerArm0", "OnTopOfTerrainHand", "OnTopOfTerrainHand", "FaceA0", "Futile_White", "pixel" };

    public PlayerGraphics(PhysicalObject ow) : base(ow, false)
    {
        On.PlayerGraphics.ctor_Run(this, ow, (self, o) =>
        {
            self.player = o as Player;
            self.head = new GenericBodyPart(self, 4f, o.bodyChunks[0]);
            // bodyParts holds only the head in this stub; the game's PlayerGraphics also builds
            // tail segments and hands and lists them here.
            self.bodyParts = new BodyPart[] { self.head };
        });
    }

    public override void InitiateSprites(RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam) => On.PlayerGraphics.InitiateSprites_Run(this, sLeaser, rCam, (self, s, r) =>
    {
        s.sprites = new FSprite[baseElements.Length];
        for (int i = 0; i < s.sprites.Length; i++) s.sprites[i] = i == 2 ? TriangleMesh.MakeLongMesh(4, true, false) : new FSprite(baseElements[i], true);
        self.AddToContainer(s, r, null);
    });

    /// <summary>
    /// This stub places only sprites 3 and 9 at the interpolated head position; the game's
    /// DrawSprites positions, rotates and scales every body sprite.
    /// </summary>
    public override void DrawSprites(RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, float timeStacker, Vector2 camPos) => On.PlayerGraphics.DrawSprites_Run(this, sLeaser, rCam, timeStacker, camPos, (self, s, r, t, c) =>
    {
        Vector2 h = Vector2.Lerp(self.head.lastPos, self.head.pos, t) - c;
        s.sprites[3].SetPosition(h);
        s.sprites[9].SetPosition(h);
    });

    public override void AddToContainer(RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, FContainer newContatiner)
        => On.PlayerGraphics.AddToContainer_Run(this, sLeaser, rCam, newContatiner, (self, s, r, c) => self.AddToContainerBase(s, r, c));
    void AddToContainerBase(RoomCamera.SpriteLeaser s, RoomCamera r, FContainer c) => base.AddToContainer(s, r, c);

    public override void ApplyPalette(RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, RoomPalette palette) => On.PlayerGraphics.ApplyPalette_Run(this, sLeaser, rCam, palette, (self, s, r, p) =>
    {
        Color c = SlugcatColor(self.CharacterForColor);
        foreach (var sp in s.sprites) sp.color = c;
    });

    public override void Update() => On.PlayerGraphics.Update_Run(this, self =>
    {
        self.UpdateBase();
        self.drawPositions[0, 1] = self.drawPositions[0, 0];
        self.drawPositions[1, 1] = self.drawPositions[1, 0];
        self.drawPositions[0, 0] = self.owner.bodyChunks[0].pos;
        self.drawPositions[1, 0] = self.owner.bodyChunks[self.owner.bodyChunks.Length - 1].pos;
        self.head.lastPos = self.head.pos;
        self.head.pos = self.head.connection.pos;
        self.MSCUpdate();
    });
    void UpdateBase() => base.Update();

    public override void Reset() => On.PlayerGraphics.Reset_Run(this, self => self.ResetBase());
    void ResetBase() => base.Reset();

    /// <summary>
    /// Does nothing unless a hook is attached; the game's MSCUpdate runs the extra per-character
    /// graphics updates.
    /// </summary>
    public void MSCUpdate() => On.PlayerGraphics.MSCUpdate_Run(this, self => { });

    /// <summary>
    /// Always false in this stub unless hooked; the game's version can return true for the Saint
    /// under some conditions.
    /// </summary>
    public bool SaintFaceCondition() => On.PlayerGraphics.SaintFaceCondition_Run(this, self => false);

    /// <summary>
    /// Every character gets only Body and Eyes here, while the game adds further colourable parts
    /// for some characters.
    /// </summary>
    public static List<string> ColoredBodyPartList(SlugcatStats.Name slugcatID) => On.PlayerGraphics.ColoredBodyPartList_Run(slugcatID, id => new List<string> { "Body", "Eyes" });

    /// <summary>
    /// Every character gets white in this stub, unlike the game, where SlugcatColor returns a
    /// colour that depends on the character.
    /// </summary>
    public static Color SlugcatColor(SlugcatStats.Name i) => Color.white;
    /// <summary>
    /// Fixed false here; the game's version depends on the player's custom colour settings.
    /// </summary>
    public static bool CustomColorsEnabled() => false;
    public static Color CustomColorSafety(int staticColorIndex) => Color.white;
    public static Color JollyColor(int playerNumber, int bodyPartIndex) => Color.white;
    /// <summary>
    /// Returns the colour unchanged in this stub, while the game's version blends it toward a cold
    /// tint as the player's body temperature drops.
    /// </summary>
    public Color HypothermiaColorBlend(Color oldCol) => oldCol;

    public void AlignRope(float f, Vector2 pos)
    {
        int i = Mathf.Clamp(Mathf.RoundToInt(f * (ropeSegments.Length - 1)), 0, ropeSegments.Length - 1);
        if (ropeSegments.Length > 0 && !ropeSegments[i].claimedForBend) { ropeSegments[i].pos = pos; ropeSegments[i].claimedForBend = true; }
    }
    /// <summary>
    /// Empty in this stub; the game's version moves the two rope segments relative to each other.
    /// </summary>
    public void ConnectRopeSegments(int A, int B) { }

    public partial class RopeSegment
    {
        public PlayerGraphics pGraphics;
        public int index;
        public Vector2 pos, lastPos, vel;
        public bool claimedForBend;
        public RopeSegment(int index, PlayerGraphics pGraphics) { this.index = index; this.pGraphics = pGraphics; }
        public void Update() { lastPos = pos; pos += vel; }
    }

    public partial class Tentacle : BodyPart
    {
        public bool active;
        public Tentacle(GraphicsModule owner) : base(owner) { }
        public void SetPosition(Vector2 p) { pos = p; }
        public void ActiveUpdate() { active = true; }
        public void InactiveUpdate() { active = false; }
    }
}

namespace On
{
    public static partial class PlayerGraphics
    {
        public delegate void orig_ctor(global::PlayerGraphics self, global::PhysicalObject ow);
        public delegate void hook_ctor(orig_ctor orig, global::PlayerGraphics self, global::PhysicalObject ow);
        public static event hook_ctor ctor;
        internal static void ctor_Run(global::PlayerGraphics self, global::PhysicalObject ow, orig_ctor body)
            => HookChain.Build(ctor, body, (h, n) => (s, o) => h(n, s, o))(self, ow);

        public delegate void orig_InitiateSprites(global::PlayerGraphics self, global::RoomCamera.SpriteLeaser sLeaser, global::RoomCamera rCam);
        public delegate void hook_InitiateSprites(orig_InitiateSprites orig, global::PlayerGraphics self, global::RoomCamera.SpriteLeaser sLeaser, global::RoomCamera rCam);
        public static event hook_InitiateSprites InitiateSprites;
        internal static void InitiateSprites_Run(global::PlayerGraphics self, global::RoomCamera.SpriteLeaser sl, global::RoomCamera rc, orig_InitiateSprites body)
            => HookChain.Build(InitiateSprites, body, (h, n) => (s, a, b) => h(n, s, a, b))(self, sl, rc);

        public delegate void orig_DrawSprites(global::PlayerGraphics self, global::RoomCamera.SpriteLeaser sLeaser, global::RoomCamera rCam, float timeStacker, global::UnityEngine.Vector2 camPos);
        public delegate void hook_DrawSprites(orig_DrawSprites orig, global::PlayerGraphics self, global::RoomCamera.SpriteLeaser sLeaser, global::RoomCamera rCam, float timeStacker, global::UnityEngine.Vector2 camPos);
        public static event hook_DrawSprites DrawSprites;
        internal static void DrawSprites_Run(global::PlayerGraphics self, global::RoomCamera.SpriteLeaser sl, global::RoomCamera rc, float t, global::UnityEngine.Vector2 c, orig_DrawSprites body)
            => HookChain.Build(DrawSprites, body, (h, n) => (s, a, b, x, y) => h(n, s, a, b, x, y))(self, sl, rc, t, c);

        public delegate void orig_AddToContainer(global::PlayerGraphics self, global::RoomCamera.SpriteLeaser sLeaser, global::RoomCamera rCam, global::FContainer newContatiner);
        public delegate void hook_AddToContainer(orig_AddToContainer orig, global::PlayerGraphics self, global::RoomCamera.SpriteLeaser sLeaser, global::RoomCamera rCam, global::FContainer newContatiner);
        public static event hook_AddToContainer AddToContainer;
        internal static void AddToContainer_Run(global::PlayerGraphics self, global::RoomCamera.SpriteLeaser sl, global::RoomCamera rc, global::FContainer c, orig_AddToContainer body)
            => HookChain.Build(AddToContainer, body, (h, n) => (s, a, b, x) => h(n, s, a, b, x))(self, sl, rc, c);

        public delegate void orig_ApplyPalette(global::PlayerGraphics self, global::RoomCamera.SpriteLeaser sLeaser, global::RoomCamera rCam, global::RoomPalette palette);
        public delegate void hook_ApplyPalette(orig_ApplyPalette orig, global::PlayerGraphics self, global::RoomCamera.SpriteLeaser sLeaser, global::RoomCamera rCam, global::RoomPalette palette);
        public static event hook_ApplyPalette ApplyPalette;
        internal static void ApplyPalette_Run(global::PlayerGraphics self, global::RoomCamera.SpriteLeaser sl, global::RoomCamera rc, global::RoomPalette p, orig_ApplyPalette body)
            => HookChain.Build(ApplyPalette, body, (h, n) => (s, a, b, x) => h(n, s, a, b, x))(self, sl, rc, p);

        public delegate void orig_Update(global::PlayerGraphics self);
        public delegate void hook_Update(orig_Update orig, global::PlayerGraphics self);
        public static event hook_Update Update;
        internal static void Update_Run(global::PlayerGraphics self, orig_Update body)
            => HookChain.Build(Update, body, (h, n) => s => h(n, s))(self);

        public delegate void orig_Reset(global::PlayerGraphics self);
        public delegate void hook_Reset(orig_Reset orig, global::PlayerGraphics self);
        public static event hook_Reset Reset;
        internal static void Reset_Run(global::PlayerGraphics self, orig_Reset body)
            => HookChain.Build(Reset, body, (h, n) => s => h(n, s))(self);

        public delegate void orig_MSCUpdate(global::PlayerGraphics self);
        public delegate void hook_MSCUpdate(orig_MSCUpdate orig, global::PlayerGraphics self);
        public static event hook_MSCUpdate MSCUpdate;
        internal static void MSCUpdate_Run(global::PlayerGraphics self, orig_MSCUpdate body)
            => HookChain.Build(MSCUpdate, body, (h, n) => s => h(n, s))(self);

        public delegate bool orig_SaintFaceCondition(global::PlayerGraphics self);
        public delegate bool hook_SaintFaceCondition(orig_SaintFaceCondition orig, global::PlayerGraphics self);
        public static event hook_SaintFaceCondition SaintFaceCondition;
        internal static bool SaintFaceCondition_Run(global::PlayerGraphics self, orig_SaintFaceCondition body)
            => HookChain.Build(SaintFaceCondition, body, (h, n) => s => h(n, s))(self);

        public delegate global::System.Collections.Generic.List<string> orig_ColoredBodyPartList(global::SlugcatStats.Name slugcatID);
        public delegate global::System.Collections.Generic.List<string> hook_ColoredBodyPartList(orig_ColoredBodyPartList orig, global::SlugcatStats.Name slugcatID);
        public static event hook_ColoredBodyPartList ColoredBodyPartList;
        internal static global::System.Collections.Generic.List<string> ColoredBodyPartList_Run(global::SlugcatStats.Name id, orig_ColoredBodyPartList body)
            => HookChain.Build(ColoredBodyPartList, body, (h, n) => x => h(n, x))(id);
    }
}
