// Stands in for the game's carryable items (PlayerCarryableItem, DataPearl, PebblesPearl, MoreSlugcats.HalcyonPearl, DangleFruit, Mushroom, KarmaFlower, VultureMask(+AbstractVultureMask), VultureMaskGraphics, IPlayerEdible) with their hooks (plain stand-ins).
using UnityEngine;

public partial interface IPlayerEdible
{
    void BitByPlayer(Creature.Grasp grasp, bool eu);
}

public partial class PlayerCarryableItem : PhysicalObject
{
    public PlayerCarryableItem(AbstractPhysicalObject abstractPhysicalObject) : base(abstractPhysicalObject)
    {
        bodyChunks = new[] { new BodyChunk(this, 0, default, 5f, 0.1f) };
        bodyChunkConnections = new BodyChunkConnection[0];
    }
}

public partial class DataPearl : PlayerCarryableItem
{
    public DataPearl(AbstractPhysicalObject abstractPhysicalObject, World world) : base(abstractPhysicalObject) { }
}

public partial class PebblesPearl : DataPearl
{
    public PhysicalObject orbitObj;
    public PebblesPearl(AbstractPhysicalObject abstractPhysicalObject, World world) : base(abstractPhysicalObject, world) { }
}

namespace MoreSlugcats
{
    public partial class HalcyonPearl : DataPearl
    {
        public Vector2? hoverPos;
        public HalcyonPearl(AbstractPhysicalObject abstractPhysicalObject, World world) : base(abstractPhysicalObject, world) { }
        /// <summary>
        /// The body is empty in this stub, so only attached hooks do anything, unlike the game's
        /// HalcyonPearl, which drives music from this method.
        /// </summary>
        public void MusicControl() => On.MoreSlugcats.HalcyonPearl.MusicControl_Run(this, s => { });
    }
}

public partial class DangleFruit : PlayerCarryableItem
{
    public Color color;
    public float darkness;
    public DangleFruit(AbstractPhysicalObject abstractPhysicalObject) : base(abstractPhysicalObject) { }
    public void ApplyPalette(RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, RoomPalette palette)
        => On.DangleFruit.ApplyPalette_Run(this, sLeaser, rCam, palette, (s, l, c, p) => s.color = Color.Lerp(new Color(0f, 0f, 1f), p.blackColor, s.darkness));
}

public partial class Mushroom : PlayerCarryableItem, IPlayerEdible
{
    public Mushroom(AbstractPhysicalObject abstractPhysicalObject) : base(abstractPhysicalObject) { }
    public void BitByPlayer(Creature.Grasp grasp, bool eu) => On.Mushroom.BitByPlayer_Run(this, grasp, eu, (s, g, e) =>
    {
        if (g.grabber is Player p) p.ObjectEaten(s);
        g.Release();
        s.Destroy();
    });
}

public partial class KarmaFlower : PlayerCarryableItem
{
    public KarmaFlower(AbstractPhysicalObject abstractPhysicalObject) : base(abstractPhysicalObject) { }
}

public partial class VultureMask : PlayerCarryableItem
{
    public VultureMaskGraphics maskGfx;
    public VultureMask(AbstractPhysicalObject abstractPhysicalObject, World world) : base(abstractPhysicalObject)
    {
        maskGfx = new VultureMaskGraphics(this, abstractPhysicalObject as AbstractVultureMask, 0);
    }

    public partial class AbstractVultureMask : AbstractPhysicalObject
    {
        public int colorSeed;
        public bool king, scavKing;
        public string spriteOverride;
        public AbstractVultureMask(World world, PhysicalObject realizedObject, WorldCoordinate pos, EntityID ID, int colorSeed, bool king, bool scavKing, string spriteOverride)
            : base(world, AbstractObjectType.VultureMask, realizedObject, pos, ID)
        {
            this.colorSeed = colorSeed; this.king = king; this.scavKing = scavKing; this.spriteOverride = spriteOverride;
        }
        public override void Realize() { if (realizedObject == null) realizedObject = new VultureMask(this, world); }
    }
}

public partial class VultureMaskGraphics
{
    public PhysicalObject attachedTo;
    public VultureMask.AbstractVultureMask abstractMask;
    public int firstSprite;
    public VultureMaskGraphics(PhysicalObject attachedTo, VultureMask.AbstractVultureMask abstractMask, int firstSprite) { this.attachedTo = attachedTo; this.abstractMask = abstractMask; this.firstSprite = firstSprite; }
    public bool ScavKing => abstractMask != null && abstractMask.scavKing;
}

namespace On
{
    public static partial class DangleFruit
    {
        public delegate void orig_ApplyPalette(global::DangleFruit self, global::RoomCamera.SpriteLeaser sLeaser, global::RoomCamera rCam, global::RoomPalette palette);
        public delegate void hook_ApplyPalette(orig_ApplyPalette orig, global::DangleFruit self, global::RoomCamera.SpriteLeaser sLeaser, global::RoomCamera rCam, global::RoomPalette palette);
        public static event hook_ApplyPalette ApplyPalette;
        internal static void ApplyPalette_Run(global::DangleFruit self, global::RoomCamera.SpriteLeaser sLeaser, global::RoomCamera rCam, global::RoomPalette palette, orig_ApplyPalette body)
            => HookChain.Build(ApplyPalette, body, (h, n) => (s, l, c, p) => h(n, s, l, c, p))(self, sLeaser, rCam, palette);
    }

    public static partial class Mushroom
    {
        public delegate void orig_BitByPlayer(global::Mushroom self, global::Creature.Grasp grasp, bool eu);
        public delegate void hook_BitByPlayer(orig_BitByPlayer orig, global::Mushroom self, global::Creature.Grasp grasp, bool eu);
        public static event hook_BitByPlayer BitByPlayer;
        internal static void BitByPlayer_Run(global::Mushroom self, global::Creature.Grasp grasp, bool eu, orig_BitByPlayer body)
            => HookChain.Build(BitByPlayer, body, (h, n) => (s, g, e) => h(n, s, g, e))(self, grasp, eu);
    }
}

namespace On.MoreSlugcats
{
    public static partial class HalcyonPearl
    {
        public delegate void orig_MusicControl(global::MoreSlugcats.HalcyonPearl self);
        public delegate void hook_MusicControl(orig_MusicControl orig, global::MoreSlugcats.HalcyonPearl self);
        public static event hook_MusicControl MusicControl;
        internal static void MusicControl_Run(global::MoreSlugcats.HalcyonPearl self, orig_MusicControl body)
            => HookChain.Build(MusicControl, body, (h, n) => s => h(n, s))(self);
    }
}
