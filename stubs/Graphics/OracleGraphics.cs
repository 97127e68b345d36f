// Stands in for the game's OracleGraphics with its Gown, ArmJointGraphics and UbilicalCord (plain stand-ins) and their On hooks.
using UnityEngine;

public partial class OracleGraphics : GraphicsModule
{
    public Oracle oracle;
    public ArmJointGraphics[] armJointGraphics = new ArmJointGraphics[0];
    public Gown gown;
    public UbilicalCord umbCord;
    public int firstBodyChunkSprite, neckSprite, fadeSprite, HeadSprite, ChinSprite, firstPartSprite, totalSprites;
    /// <summary>
    /// gown and umbCord stay null and armJointGraphics stays empty in this stub, while the game's
    /// constructor creates these parts for the oracles that have them.
    /// </summary>
    public OracleGraphics(PhysicalObject ow) : base(ow, false)
    {
        oracle = ow as Oracle;
        neckSprite = ow.bodyChunks.Length;
        fadeSprite = neckSprite + 1; HeadSprite = neckSprite + 2; ChinSprite = neckSprite + 3; firstPartSprite = neckSprite + 4;
        totalSprites = firstPartSprite + 16;
    }
    public int PhoneSprite(int side, int part) => firstPartSprite + side * 3 + part;
    public int EyeSprite(int side) => firstPartSprite + 6 + side;
    public int HandSprite(int side, int part) => firstPartSprite + 8 + side * 2 + part;
    public int FootSprite(int side, int part) => firstPartSprite + 12 + side * 2 + part;

    public override void InitiateSprites(RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam)
    {
        sLeaser.sprites = new FSprite[totalSprites];
        for (int i = 0; i < totalSprites; i++) sLeaser.sprites[i] = i == HandSprite(0, 1) || i == HandSprite(1, 1) ? TriangleMesh.MakeLongMesh(7, false, true) : new FSprite("pixel", true);
    }

    public override void ApplyPalette(RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, RoomPalette palette) => On.OracleGraphics.ApplyPalette_Run(this, sLeaser, rCam, palette, (self, s, r, p) =>
    {
        foreach (var a in self.armJointGraphics) a.ApplyPalette(s, r, p);
        self.umbCord?.ApplyPalette(s, r, p);
    });

    public partial class Gown
    {
        public OracleGraphics owner;
        public Gown(OracleGraphics owner) { this.owner = owner; }
        /// <summary>
        /// Blends white to grey by f in this stub; the game's gown colour is a hue-based colour,
        /// not a grey ramp.
        /// </summary>
        public Color Color(float f) => On.OracleGraphics.Gown.Color_Run(this, f, (self, x) => UnityEngine.Color.Lerp(UnityEngine.Color.white, UnityEngine.Color.gray, x));
    }

    public partial class ArmJointGraphics
    {
        public OracleGraphics owner;
        public Color metalColor;
        public ArmJointGraphics(OracleGraphics owner) { this.owner = owner; }
        public Color BaseColor(Vector2 ps) => metalColor;
        public Color HighLightColor(Vector2 ps) => Color.Lerp(metalColor, Color.white, 0.5f);
        public void ApplyPalette(RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, RoomPalette palette)
            => On.OracleGraphics.ArmJointGraphics.ApplyPalette_Run(this, sLeaser, rCam, palette, (self, s, r, p) => { self.metalColor = Color.Lerp(Color.gray, p.blackColor, p.darkness); });
    }

    public partial class UbilicalCord
    {
        public OracleGraphics owner;
        public int firstSprite, totalSprites;
        public Vector2[,] coord = new Vector2[20, 3], smallCords = new Vector2[4, 3];
        public int[] smallCoordColors = new int[4];
        public UbilicalCord(OracleGraphics owner, int firstSprite) { this.owner = owner; this.firstSprite = firstSprite; totalSprites = 1 + 40 + 4; }
        public int SegmentSprite(int seg, int part) => firstSprite + 1 + seg * 2 + part;
        public int SmallCordSprite(int c) => firstSprite + 41 + c;
        public void ApplyPalette(RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, RoomPalette palette)
            => On.OracleGraphics.UbilicalCord.ApplyPalette_Run(this, sLeaser, rCam, palette, (self, s, r, p) => { });
    }
}

namespace On
{
    public static partial class OracleGraphics
    {
        public delegate void orig_ApplyPalette(global::OracleGraphics self, global::RoomCamera.SpriteLeaser sLeaser, global::RoomCamera rCam, global::RoomPalette palette);
        public delegate void hook_ApplyPalette(orig_ApplyPalette orig, global::OracleGraphics self, global::RoomCamera.SpriteLeaser sLeaser, global::RoomCamera rCam, global::RoomPalette palette);
        public static event hook_ApplyPalette ApplyPalette;
        internal static void ApplyPalette_Run(global::OracleGraphics self, global::RoomCamera.SpriteLeaser sl, global::RoomCamera rc, global::RoomPalette p, orig_ApplyPalette body)
            => HookChain.Build(ApplyPalette, body, (h, n) => (s, a, b, x) => h(n, s, a, b, x))(self, sl, rc, p);

        public static partial class Gown
        {
            public delegate global::UnityEngine.Color orig_Color(global::OracleGraphics.Gown self, float f);
            public delegate global::UnityEngine.Color hook_Color(orig_Color orig, global::OracleGraphics.Gown self, float f);
            public static event hook_Color Color;
            internal static global::UnityEngine.Color Color_Run(global::OracleGraphics.Gown self, float f, orig_Color body)
                => HookChain.Build(Color, body, (h, n) => (s, x) => h(n, s, x))(self, f);
        }

        public static partial class ArmJointGraphics
        {
            public delegate void orig_ApplyPalette(global::OracleGraphics.ArmJointGraphics self, global::RoomCamera.SpriteLeaser sLeaser, global::RoomCamera rCam, global::RoomPalette palette);
            public delegate void hook_ApplyPalette(orig_ApplyPalette orig, global::OracleGraphics.ArmJointGraphics self, global::RoomCamera.SpriteLeaser sLeaser, global::RoomCamera rCam, global::RoomPalette palette);
            public static event hook_ApplyPalette ApplyPalette;
            internal static void ApplyPalette_Run(global::OracleGraphics.ArmJointGraphics self, global::RoomCamera.SpriteLeaser sl, global::RoomCamera rc, global::RoomPalette p, orig_ApplyPalette body)
                => HookChain.Build(ApplyPalette, body, (h, n) => (s, a, b, x) => h(n, s, a, b, x))(self, sl, rc, p);
        }

        public static partial class UbilicalCord
        {
            public delegate void orig_ApplyPalette(global::OracleGraphics.UbilicalCord self, global::RoomCamera.SpriteLeaser sLeaser, global::RoomCamera rCam, global::RoomPalette palette);
            public delegate void hook_ApplyPalette(orig_ApplyPalette orig, global::OracleGraphics.UbilicalCord self, global::RoomCamera.SpriteLeaser sLeaser, global::RoomCamera rCam, global::RoomPalette palette);
            public static event hook_ApplyPalette ApplyPalette;
            internal static void ApplyPalette_Run(global::OracleGraphics.UbilicalCord self, global::RoomCamera.SpriteLeaser sl, global::RoomCamera rc, global::RoomPalette p, orig_ApplyPalette body)
                => HookChain.Build(ApplyPalette, body, (h, n) => (s, a, b, x) => h(n, s, a, b, x))(self, sl, rc, p);
        }
    }
}
