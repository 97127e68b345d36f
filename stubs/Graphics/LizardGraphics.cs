// Stands in for the game's LizardGraphics, LizardLimb and LizardCosmetics (plain stand-ins) and their On hooks.
using System.Collections.Generic;

public partial class LizardGraphics : GraphicsModule
{
    public Lizard lizard;
    public bool blackSalamander;
    public int startOfExtraSprites, extraSprites;
    public List<LizardCosmetics.Template> cosmetics = new List<LizardCosmetics.Template>();
    public LizardGraphics(PhysicalObject ow) : base(ow, false)
    {
        // startOfExtraSprites is fixed at 12 here, while the game derives it from the lizard's own
        // sprite layout.
        On.LizardGraphics.ctor_Run(this, ow, (self, o) => { self.lizard = o as Lizard; self.startOfExtraSprites = 12; });
    }
    public int AddCosmetic(int spriteIndex, LizardCosmetics.Template cosmetic)
    {
        cosmetics.Add(cosmetic);
        extraSprites += cosmetic.numberOfSprites;
        return spriteIndex + cosmetic.numberOfSprites;
    }
}

public partial class LizardLimb : Limb
{
    public SoundID grabSound, releaseSeound;
    public LizardLimb otherLimbInPair;
    public LizardLimb(GraphicsModule owner, BodyChunk connectionChunk, int num, float rad, float sfFric, float aFric, float huntSpeed, float quickness, LizardLimb otherLimbInPair)
        : base(owner, connectionChunk, num, rad)
    {
        On.LizardLimb.ctor_Run(this, owner, connectionChunk, num, rad, sfFric, aFric, huntSpeed, quickness, otherLimbInPair, (self, o, c, n, r, sf, af, hs, q, other) =>
        {
            self.otherLimbInPair = other;
        });
    }
}

namespace LizardCosmetics
{
    public partial class Template
    {
        public LizardGraphics lGraphics;
        public int startSprite, numberOfSprites;
        public Template(LizardGraphics lGraphics, int startSprite) { this.lGraphics = lGraphics; this.startSprite = startSprite; }
    }
    public partial class Antennae : Template
    {
        public Antennae(LizardGraphics lGraphics, int startSprite) : base(lGraphics, startSprite) { numberOfSprites = 4; }
    }
    public partial class LongHeadScales : Template
    {
        public LongHeadScales(LizardGraphics lGraphics, int startSprite) : base(lGraphics, startSprite) { numberOfSprites = 2; }
    }
    public partial class TailGeckoScales : Template
    {
        public TailGeckoScales(LizardGraphics lGraphics, int startSprite) : base(lGraphics, startSprite) { numberOfSprites = 2; }
    }
}

namespace On
{
    public static partial class LizardGraphics
    {
        public delegate void orig_ctor(global::LizardGraphics self, global::PhysicalObject ow);
        public delegate void hook_ctor(orig_ctor orig, global::LizardGraphics self, global::PhysicalObject ow);
        public static event hook_ctor ctor;
        internal static void ctor_Run(global::LizardGraphics self, global::PhysicalObject ow, orig_ctor body)
            => HookChain.Build(ctor, body, (h, n) => (s, o) => h(n, s, o))(self, ow);
    }

    public static partial class LizardLimb
    {
        public delegate void orig_ctor(global::LizardLimb self, global::GraphicsModule owner, global::BodyChunk connectionChunk, int num, float rad, float sfFric, float aFric, float huntSpeed, float quickness, global::LizardLimb otherLimbInPair);
        public delegate void hook_ctor(orig_ctor orig, global::LizardLimb self, global::GraphicsModule owner, global::BodyChunk connectionChunk, int num, float rad, float sfFric, float aFric, float huntSpeed, float quickness, global::LizardLimb otherLimbInPair);
        public static event hook_ctor ctor;
        internal static void ctor_Run(global::LizardLimb self, global::GraphicsModule o, global::BodyChunk c, int n, float r, float sf, float af, float hs, float q, global::LizardLimb other, orig_ctor body)
            => HookChain.Build(ctor, body, (h, nx) => (s, a, b, d, e, f, g, i, j, k) => h(nx, s, a, b, d, e, f, g, i, j, k))(self, o, c, n, r, sf, af, hs, q, other);
    }
}
