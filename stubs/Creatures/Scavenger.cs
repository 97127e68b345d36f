// Stands in for the game's Scavenger, its animations and ScavengerAI (plain stand-in: fields and least-behaviour methods).
public partial class Scavenger : Creature
{
    public ScavengerAI AI;
    public float meleeSkill;

    public Scavenger(AbstractCreature abstractCreature, World world) : base(abstractCreature, world)
    {
        On.Scavenger.ctor_Run(this, abstractCreature, world, (self, ac, w) =>
        {
            // The default body here makes only fixed chunks, the grasps and an AI; the game's
            // Scavenger constructor sets up much more.
            self.bodyChunks = new[] { new BodyChunk(self, 0, default, 9.5f, 0.5f), new BodyChunk(self, 1, default, 8.5f, 0.4f), new BodyChunk(self, 2, default, 6f, 0.1f) };
            self.grasps = new Creature.Grasp[2];
            self.AI = new ScavengerAI(ac, w);
        });
    }

    public override void Update(bool eu) => On.Scavenger.Update_Run(this, eu, (self, e) => self.UpdateBase(e));
    void UpdateBase(bool eu) => base.Update(eu);

    /// <summary>
    /// Does nothing unless hooked; the game's MeleeGetFree makes the scavenger strike at whatever
    /// holds it.
    /// </summary>
    public void MeleeGetFree(Creature target, bool eu) => On.Scavenger.MeleeGetFree_Run(this, target, eu, (self, t, e) => { });

    public void CollideWithOtherCreature(BodyChunk creatureChunk, Tracker.CreatureRepresentation rep)
        => On.Scavenger.CollideWithOtherCreature_Run(this, creatureChunk, rep, (self, c, r) => { });

    /// <summary>
    /// Any non-null representation counts as a lethal target in this stub, whereas the game weighs
    /// the relationship and the scavenger's state.
    /// </summary>
    public bool WantToLethallyAttack(Tracker.CreatureRepresentation rep) => On.Scavenger.WantToLethallyAttack_Run(this, rep, (self, r) => r != null);

    public partial class ScavengerAnimation
    {
        public Scavenger scavenger;
        public int age;
        public ScavengerAnimation(Scavenger scavenger) { this.scavenger = scavenger; }
        public virtual void Update() => age++;
    }

    public partial class PlayerMayPassAnimation : ScavengerAnimation
    {
        public PlayerMayPassAnimation(Scavenger scavenger) : base(scavenger) { }
        public override void Update() => On.Scavenger.PlayerMayPassAnimation.Update_Run(this, self => self.UpdateBase());
        void UpdateBase() => base.Update();
    }

    public partial class WantToTradeAnimation : ScavengerAnimation
    {
        public PhysicalObject desiredItem;
        public WantToTradeAnimation(Scavenger scavenger, PhysicalObject desiredItem) : base(scavenger) { this.desiredItem = desiredItem; }
        public override void Update() => On.Scavenger.WantToTradeAnimation.Update_Run(this, self => self.UpdateBase());
        void UpdateBase() => base.Update();
    }
}

public partial class ScavengerAI : ArtificialIntelligence
{
    public float agitation;
    public ScavengerAI(AbstractCreature creature, World world) : base(creature, world) { }

    /// <summary>
    /// Returns the static template relationship here; the game works the player relationship out
    /// from the scavengers' standing with the player.
    /// </summary>
    public CreatureTemplate.Relationship PlayerRelationship(RelationshipTracker.DynamicRelationship dRelation)
        => On.ScavengerAI.PlayerRelationship_Run(this, dRelation, (self, d) => self.StaticRelationship(d.trackerRep.representedCreature));

    public partial class ScavengerTrackState : RelationshipTracker.TrackedCreatureState
    {
        public ViolenceType taggedViolenceType = ViolenceType.None;
    }

    public partial class ViolenceType : ExtEnum<ViolenceType>
    {
        public ViolenceType(string value, bool register = false) : base(value, register) { }
        /// <summary>
        /// Only None is registered in this stub, while the game defines further violence types.
        /// </summary>
        public static readonly ViolenceType None = new ViolenceType("None", true);
    }
}

namespace On
{
    public static partial class Scavenger
    {
        public delegate void orig_ctor(global::Scavenger self, global::AbstractCreature abstractCreature, global::World world);
        public delegate void hook_ctor(orig_ctor orig, global::Scavenger self, global::AbstractCreature abstractCreature, global::World world);
        public static event hook_ctor ctor;
        internal static void ctor_Run(global::Scavenger self, global::AbstractCreature a, global::World w, orig_ctor body)
            => HookChain.Build(ctor, body, (h, n) => (s, x, y) => h(n, s, x, y))(self, a, w);

        public delegate void orig_Update(global::Scavenger self, bool eu);
        public delegate void hook_Update(orig_Update orig, global::Scavenger self, bool eu);
        public static event hook_Update Update;
        internal static void Update_Run(global::Scavenger self, bool eu, orig_Update body)
            => HookChain.Build(Update, body, (h, n) => (s, e) => h(n, s, e))(self, eu);

        public delegate void orig_MeleeGetFree(global::Scavenger self, global::Creature target, bool eu);
        public delegate void hook_MeleeGetFree(orig_MeleeGetFree orig, global::Scavenger self, global::Creature target, bool eu);
        public static event hook_MeleeGetFree MeleeGetFree;
        internal static void MeleeGetFree_Run(global::Scavenger self, global::Creature target, bool eu, orig_MeleeGetFree body)
            => HookChain.Build(MeleeGetFree, body, (h, n) => (s, t, e) => h(n, s, t, e))(self, target, eu);

        public delegate void orig_CollideWithOtherCreature(global::Scavenger self, global::BodyChunk creatureChunk, global::Tracker.CreatureRepresentation rep);
        public delegate void hook_CollideWithOtherCreature(orig_CollideWithOtherCreature orig, global::Scavenger self, global::BodyChunk creatureChunk, global::Tracker.CreatureRepresentation rep);
        public static event hook_CollideWithOtherCreature CollideWithOtherCreature;
        internal static void CollideWithOtherCreature_Run(global::Scavenger self, global::BodyChunk c, global::Tracker.CreatureRepresentation rep, orig_CollideWithOtherCreature body)
            => HookChain.Build(CollideWithOtherCreature, body, (h, n) => (s, x, r) => h(n, s, x, r))(self, c, rep);

        public delegate bool orig_WantToLethallyAttack(global::Scavenger self, global::Tracker.CreatureRepresentation rep);
        public delegate bool hook_WantToLethallyAttack(orig_WantToLethallyAttack orig, global::Scavenger self, global::Tracker.CreatureRepresentation rep);
        public static event hook_WantToLethallyAttack WantToLethallyAttack;
        internal static bool WantToLethallyAttack_Run(global::Scavenger self, global::Tracker.CreatureRepresentation rep, orig_WantToLethallyAttack body)
            => HookChain.Build(WantToLethallyAttack, body, (h, n) => (s, r) => h(n, s, r))(self, rep);

        public static partial class PlayerMayPassAnimation
        {
            public delegate void orig_Update(global::Scavenger.PlayerMayPassAnimation self);
            public delegate void hook_Update(orig_Update orig, global::Scavenger.PlayerMayPassAnimation self);
            public static event hook_Update Update;
            internal static void Update_Run(global::Scavenger.PlayerMayPassAnimation self, orig_Update body)
                => HookChain.Build(Update, body, (h, n) => s => h(n, s))(self);
        }

        public static partial class WantToTradeAnimation
        {
            public delegate void orig_Update(global::Scavenger.WantToTradeAnimation self);
            public delegate void hook_Update(orig_Update orig, global::Scavenger.WantToTradeAnimation self);
            public static event hook_Update Update;
            internal static void Update_Run(global::Scavenger.WantToTradeAnimation self, orig_Update body)
                => HookChain.Build(Update, body, (h, n) => s => h(n, s))(self);
        }
    }

    public static partial class ScavengerAI
    {
        public delegate global::CreatureTemplate.Relationship orig_PlayerRelationship(global::ScavengerAI self, global::RelationshipTracker.DynamicRelationship dRelation);
        public delegate global::CreatureTemplate.Relationship hook_PlayerRelationship(orig_PlayerRelationship orig, global::ScavengerAI self, global::RelationshipTracker.DynamicRelationship dRelation);
        public static event hook_PlayerRelationship PlayerRelationship;
        internal static global::CreatureTemplate.Relationship PlayerRelationship_Run(global::ScavengerAI self, global::RelationshipTracker.DynamicRelationship d, orig_PlayerRelationship body)
            => HookChain.Build(PlayerRelationship, body, (h, n) => (s, r) => h(n, s, r))(self, d);
    }
}
