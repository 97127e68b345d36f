// Stands in for the game's MoreSlugcats.SlugNPCAI (+BehaviorType) and SlugNPCAbstractAI (plain stand-in).
namespace MoreSlugcats
{
    public partial class SlugNPCAI : ArtificialIntelligence, IUseARelationshipTracker
    {
        public Player cat;
        public BehaviorType behaviorType = BehaviorType.Idle;
        public FriendTracker friendTracker;
        public SlugNPCAbstractAI abstractAI => creature.abstractAI as SlugNPCAbstractAI;

        public SlugNPCAI(AbstractCreature creature, World world) : base(creature, world)
        {
            cat = creature.realizedCreature as Player;
            // Only a friend tracker is made here; the game's SlugNPCAI also builds its other
            // tracking and pathing modules.
            friendTracker = new FriendTracker(this);
        }

        public override void Update() => On.MoreSlugcats.SlugNPCAI.Update_Run(this, self => self.UpdateBase());
        void UpdateBase() => base.Update();

        CreatureTemplate.Relationship IUseARelationshipTracker.UpdateDynamicRelationship(RelationshipTracker.DynamicRelationship dRelation)
            => On.MoreSlugcats.SlugNPCAI.IUseARelationshipTracker_UpdateDynamicRelationship_Run(this, dRelation, (self, d) => self.StaticRelationship(d.trackerRep.representedCreature));

        public partial class BehaviorType : ExtEnum<BehaviorType>
        {
            public BehaviorType(string value, bool register = false) : base(value, register) { }
            /// <summary>
            /// Only two behaviours exist in this stub, while the game defines more.
            /// </summary>
            public static readonly BehaviorType Idle = new BehaviorType("Idle", true);
            public static readonly BehaviorType BeingHeld = new BehaviorType("BeingHeld", true);
        }
    }

    public partial class SlugNPCAbstractAI : AbstractCreatureAI
    {
        public bool isTamed;
        public SlugNPCAbstractAI(World world, AbstractCreature parent) : base(world, parent) { }
    }
}

namespace On.MoreSlugcats
{
    public static partial class SlugNPCAI
    {
        public delegate void orig_Update(global::MoreSlugcats.SlugNPCAI self);
        public delegate void hook_Update(orig_Update orig, global::MoreSlugcats.SlugNPCAI self);
        public static event hook_Update Update;
        internal static void Update_Run(global::MoreSlugcats.SlugNPCAI self, orig_Update body)
            => HookChain.Build(Update, body, (h, n) => s => h(n, s))(self);

        public delegate global::CreatureTemplate.Relationship orig_IUseARelationshipTracker_UpdateDynamicRelationship(global::MoreSlugcats.SlugNPCAI self, global::RelationshipTracker.DynamicRelationship dRelation);
        public delegate global::CreatureTemplate.Relationship hook_IUseARelationshipTracker_UpdateDynamicRelationship(orig_IUseARelationshipTracker_UpdateDynamicRelationship orig, global::MoreSlugcats.SlugNPCAI self, global::RelationshipTracker.DynamicRelationship dRelation);
        public static event hook_IUseARelationshipTracker_UpdateDynamicRelationship IUseARelationshipTracker_UpdateDynamicRelationship;
        internal static global::CreatureTemplate.Relationship IUseARelationshipTracker_UpdateDynamicRelationship_Run(global::MoreSlugcats.SlugNPCAI self, global::RelationshipTracker.DynamicRelationship d, orig_IUseARelationshipTracker_UpdateDynamicRelationship body)
            => HookChain.Build(IUseARelationshipTracker_UpdateDynamicRelationship, body, (h, n) => (s, x) => h(n, s, x))(self, d);
    }
}
