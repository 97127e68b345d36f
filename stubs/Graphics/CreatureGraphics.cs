// Stands in for the game's MirosBirdGraphics and YeekGraphics (plain stand-ins) and their On hooks.
using UnityEngine;

public partial class MirosBirdGraphics : GraphicsModule
{
    public MirosBird bird;
    public float eyeSize = 1f, plumageLength = 20f;
    public Color eyeCol;
    public MirosBirdGraphics(PhysicalObject ow) : base(ow, false)
    {
        // The default body only records the bird; the game's constructor also lays out the bird's
        // sprites and body parts.
        On.MirosBirdGraphics.ctor_Run(this, ow, (self, o) => { self.bird = o as MirosBird; });
    }
}

namespace MoreSlugcats
{
    public partial class YeekGraphics : GraphicsModule
    {
        public Yeek myYeek;
        public int HeadSpritesStart;
        public float darkness;
        public Color eyeColor, trueEyeColor, featherColor, tailHighlightColor, furColor, blackColor, HeadfurColor, beakColor;
        public YeekGraphics(PhysicalObject ow) : base(ow, false)
        {
            On.MoreSlugcats.YeekGraphics.ctor_Run(this, ow, (self, o) => { self.myYeek = o as Yeek; });
        }
        /// <summary>
        /// Draws nothing unless hooked, whereas the game places and colours every Yeek sprite each
        /// frame.
        /// </summary>
        public override void DrawSprites(RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, float timeStacker, Vector2 camPos)
            => On.MoreSlugcats.YeekGraphics.DrawSprites_Run(this, sLeaser, rCam, timeStacker, camPos, (self, s, r, t, c) => { });
    }
}

namespace On
{
    public static partial class MirosBirdGraphics
    {
        public delegate void orig_ctor(global::MirosBirdGraphics self, global::PhysicalObject ow);
        public delegate void hook_ctor(orig_ctor orig, global::MirosBirdGraphics self, global::PhysicalObject ow);
        public static event hook_ctor ctor;
        internal static void ctor_Run(global::MirosBirdGraphics self, global::PhysicalObject ow, orig_ctor body)
            => HookChain.Build(ctor, body, (h, n) => (s, o) => h(n, s, o))(self, ow);
    }
}

namespace On.MoreSlugcats
{
    public static partial class YeekGraphics
    {
        public delegate void orig_ctor(global::MoreSlugcats.YeekGraphics self, global::PhysicalObject ow);
        public delegate void hook_ctor(orig_ctor orig, global::MoreSlugcats.YeekGraphics self, global::PhysicalObject ow);
        public static event hook_ctor ctor;
        internal static void ctor_Run(global::MoreSlugcats.YeekGraphics self, global::PhysicalObject ow, orig_ctor body)
            => global::On.HookChain.Build(ctor, body, (h, n) => (s, o) => h(n, s, o))(self, ow);

        public delegate void orig_DrawSprites(global::MoreSlugcats.YeekGraphics self, global::RoomCamera.SpriteLeaser sLeaser, global::RoomCamera rCam, float timeStacker, global::UnityEngine.Vector2 camPos);
        public delegate void hook_DrawSprites(orig_DrawSprites orig, global::MoreSlugcats.YeekGraphics self, global::RoomCamera.SpriteLeaser sLeaser, global::RoomCamera rCam, float timeStacker, global::UnityEngine.Vector2 camPos);
        public static event hook_DrawSprites DrawSprites;
        internal static void DrawSprites_Run(global::MoreSlugcats.YeekGraphics self, global::RoomCamera.SpriteLeaser sl, global::RoomCamera rc, float t, global::UnityEngine.Vector2 c, orig_DrawSprites body)
            => global::On.HookChain.Build(DrawSprites, body, (h, n) => (s, a, b, x, y) => h(n, s, a, b, x, y))(self, sl, rc, t, c);
    }
}
