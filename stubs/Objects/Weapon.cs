// Stands in for the game's Weapon (+Mode) and Spear (+AbstractSpear), with their hooks (plain stand-ins).
using UnityEngine;

public partial class Weapon : PhysicalObject
{
    public Mode mode = Mode.Free;
    public Creature thrownBy;
    public Vector2 tailPos, rotation;
    public ChunkDynamicSoundLoop soundLoop;
    public int forbiddenToPlayer;
    public Weapon(AbstractPhysicalObject abstractPhysicalObject, World world) : base(abstractPhysicalObject) { }
    public virtual bool HitThisObject(PhysicalObject obj) => On.Weapon.HitThisObject_Run(this, obj, (s, o) => o is Creature c && c != s.thrownBy);
    public virtual bool HitSomething(SharedPhysics.CollisionResult result, bool eu) => result.obj != null;
    public partial class Mode : ExtEnum<Mode>
    {
        public Mode(string value, bool register = false) : base(value, register) { }
        public static readonly Mode Free = new Mode("Free", true);
        public static readonly Mode Thrown = new Mode("Thrown", true);
        public static readonly Mode StuckInWall = new Mode("StuckInWall", true);
    }
}

public partial class Spear : Weapon
{
    public bool pivotAtTip, lastPivotAtTip;
    public int stuckBodyPart;
    public bool[] wasHorizontalBeam;
    public float spearDamageBonus = 1f;
    public Spear(AbstractPhysicalObject abstractPhysicalObject, World world) : base(abstractPhysicalObject, world)
    {
        bodyChunks = new[] { new BodyChunk(this, 0, default, 5f, 0.07f) };
        bodyChunkConnections = new BodyChunkConnection[0];
    }
    public AbstractSpear abstractSpear => abstractPhysicalObject as AbstractSpear;
    /// <summary>
    /// In this stub the only hit effect is stab damage to a creature, followed by a check that
    /// something was hit; the game's Spear.HitSomething also handles the spear sticking in, its hit
    /// sounds and other effects.
    /// </summary>
    public override bool HitSomething(SharedPhysics.CollisionResult result, bool eu) => On.Spear.HitSomething_Run(this, result, eu, (s, r, e) => s.HitSomethingBase(r, e));
    bool HitSomethingBase(SharedPhysics.CollisionResult result, bool eu)
    {
        if (result.obj is Creature c) c.Violence(firstChunk, firstChunk.vel * firstChunk.mass, result.chunk, result.onAppendagePos, Creature.DamageType.Stab, spearDamageBonus, 20f);
        return base.HitSomething(result, eu);
    }
}

public partial class AbstractSpear : AbstractPhysicalObject
{
    public bool electric;
    public AbstractSpear(World world, Spear realizedObject, WorldCoordinate pos, EntityID ID) : base(world, AbstractObjectType.Spear, realizedObject, pos, ID) { }
    public override void Realize() { if (realizedObject == null) realizedObject = new Spear(this, world); }
}

namespace On
{
    public static partial class Weapon
    {
        public delegate bool orig_HitThisObject(global::Weapon self, global::PhysicalObject obj);
        public delegate bool hook_HitThisObject(orig_HitThisObject orig, global::Weapon self, global::PhysicalObject obj);
        public static event hook_HitThisObject HitThisObject;
        internal static bool HitThisObject_Run(global::Weapon self, global::PhysicalObject obj, orig_HitThisObject body)
            => HookChain.Build(HitThisObject, body, (h, n) => (s, o) => h(n, s, o))(self, obj);
    }

    public static partial class Spear
    {
        public delegate bool orig_HitSomething(global::Spear self, global::SharedPhysics.CollisionResult result, bool eu);
        public delegate bool hook_HitSomething(orig_HitSomething orig, global::Spear self, global::SharedPhysics.CollisionResult result, bool eu);
        public static event hook_HitSomething HitSomething;
        internal static bool HitSomething_Run(global::Spear self, global::SharedPhysics.CollisionResult result, bool eu, orig_HitSomething body)
            => HookChain.Build(HitSomething, body, (h, n) => (s, r, e) => h(n, s, r, e))(self, result, eu);
    }
}
