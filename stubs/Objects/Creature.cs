// Stands in for the game's Creature (+Grasp, DamageType), CreatureState and HealthState, with the Creature hooks (plain stand-ins).
using RWCustom;
using UnityEngine;

public partial class Creature : PhysicalObject
{
    public virtual Vector2 DangerPos => mainBodyChunk.pos;
    public bool Stunned => stun > 0;
    public virtual Color ShortCutColor() => Color.white;
    public AbstractCreature abstractCreature;
    public Grasp[] grasps = new Grasp[0];
    public bool dead;
    public int stun, mainBodyChunkIndex;
    public AbstractCreature killTag;
    public IntVector2? enteringShortCut;
    public Creature(AbstractCreature abstractCreature, World world) : base(abstractCreature) { this.abstractCreature = abstractCreature; }
    public CreatureTemplate Template => abstractCreature.creatureTemplate;
    public CreatureState State => abstractCreature.state;
    public BodyChunk mainBodyChunk => bodyChunks[mainBodyChunkIndex];
    public bool Consious => !dead && stun == 0;
    public virtual void Stun(int st) { stun = Mathf.Max(stun, st); }
    /// <summary>
    /// Unless a hook replaces the body, dying in this stub only clears State.alive and sets dead;
    /// the game's Die also drops the creature's grasps.
    /// </summary>
    public virtual void Die() => On.Creature.Die_Run(this, s => { if (s.State != null) s.State.alive = false; s.dead = true; });
    public override void Update(bool eu) => On.Creature.Update_Run(this, eu, (s, e) => s.UpdateBase(e));
    void UpdateBase(bool eu) { base.Update(eu); if (stun > 0) stun--; }
    public void SetKillTag(AbstractCreature killer) { killTag = killer; }
    /// <summary>
    /// The game divides damage and stun by the template's base damage and stun resistances, and by
    /// any per-type resistance. This stub uses them undivided, so 0.5 damage takes 0.5 health and
    /// stuns for 15 ticks plus stunBonus.
    /// </summary>
    public virtual void Violence(BodyChunk source, Vector2? directionAndMomentum, BodyChunk hitChunk, PhysicalObject.Appendage.Pos hitAppendage, DamageType type, float damage, float stunBonus)
    {
        if (source?.owner is Creature c) SetKillTag(c.abstractCreature);
        if (State is HealthState h) h.health -= damage;
        Stun((int)(damage * 30f + stunBonus));
    }
    public virtual void ReleaseGrasp(int grasp)
    {
        if (grasps[grasp] == null) return;
        grasps[grasp].grabbed?.grabbedBy.Remove(grasps[grasp]);
        grasps[grasp] = null;
    }
    public void LoseAllGrasps() { for (int i = 0; i < grasps.Length; i++) ReleaseGrasp(i); }

    public partial class Grasp
    {
        public Creature grabber;
        public PhysicalObject grabbed;
        public int graspUsed, chunkGrabbed;
        public Shareability shareability;
        public bool pacifying;
        public float dominance;
        public Grasp(Creature grabber, PhysicalObject grabbed, int graspUsed, int chunkGrabbed, Shareability shareability, float dominance, bool pacifying)
        {
            this.grabber = grabber; this.grabbed = grabbed; this.graspUsed = graspUsed; this.chunkGrabbed = chunkGrabbed; this.shareability = shareability; this.dominance = dominance; this.pacifying = pacifying;
        }
        public BodyChunk grabbedChunk => grabbed.bodyChunks[chunkGrabbed];
        public void Release() { grabber.ReleaseGrasp(graspUsed); }
        public partial class Shareability : ExtEnum<Shareability>
        {
            public Shareability(string value, bool register = false) : base(value, register) { }
        }
    }

    public partial class DamageType : ExtEnum<DamageType>
    {
        public DamageType(string value, bool register = false) : base(value, register) { }
        public static readonly DamageType Stab = new DamageType("Stab", true);
        public static readonly DamageType Water = new DamageType("Water", true);
        public static readonly DamageType Electric = new DamageType("Electric", true);
    }
}

public partial class CreatureState
{
    public AbstractCreature creature;
    public bool alive = true;
    public int meatLeft;
    public CreatureState(AbstractCreature creature) { this.creature = creature; }
    public bool dead => !alive;
}

public partial class HealthState : CreatureState
{
    public float health = 1f;
    public HealthState(AbstractCreature creature) : base(creature) { }
    public float ClampedHealth => Mathf.Clamp(health, 0f, 1f);
}

namespace On
{
    public static partial class Creature
    {
        public delegate void orig_Die(global::Creature self);
        public delegate void hook_Die(orig_Die orig, global::Creature self);
        public static event hook_Die Die;
        internal static void Die_Run(global::Creature self, orig_Die body)
            => HookChain.Build(Die, body, (h, n) => s => h(n, s))(self);

        public delegate void orig_Update(global::Creature self, bool eu);
        public delegate void hook_Update(orig_Update orig, global::Creature self, bool eu);
        public static event hook_Update Update;
        internal static void Update_Run(global::Creature self, bool eu, orig_Update body)
            => HookChain.Build(Update, body, (h, n) => (s, e) => h(n, s, e))(self, eu);
    }
}
