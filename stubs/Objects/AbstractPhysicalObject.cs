// Stands in for the game's AbstractWorldEntity, AbstractPhysicalObject and AbstractCreature (plain stand-ins).

public partial class AbstractWorldEntity
{
    public World world;
    public WorldCoordinate pos;
    public EntityID ID;
    public AbstractWorldEntity(World world, WorldCoordinate pos, EntityID ID) { this.world = world; this.pos = pos; this.ID = ID; }
}

public partial class AbstractPhysicalObject : AbstractWorldEntity
{
    public AbstractObjectType type;
    public PhysicalObject realizedObject;
    public AbstractPhysicalObject(World world, AbstractObjectType type, PhysicalObject realizedObject, WorldCoordinate pos, EntityID ID) : base(world, pos, ID)
    {
        this.type = type; this.realizedObject = realizedObject;
    }
    public AbstractRoom Room => world?.GetAbstractRoom(pos);
    /// <summary>
    /// The empty body here realizes nothing for plain objects, while the game builds the realized
    /// object matching each object type.
    /// </summary>
    public virtual void Realize() { }
    public void RealizeInRoom()
    {
        Realize();
        Room r = Room?.realizedRoom;
        if (realizedObject == null || r == null) return;
        r.AddObject(realizedObject);
        foreach (var c in realizedObject.bodyChunks) c.HardSetPosition(r.MiddleOfTile(pos.Tile));
    }

    public partial class AbstractObjectType : ExtEnum<AbstractObjectType>
    {
        public AbstractObjectType(string value, bool register = false) : base(value, register) { }
        public static readonly AbstractObjectType Creature = new AbstractObjectType("Creature", true);
        public static readonly AbstractObjectType Spear = new AbstractObjectType("Spear", true);
        public static readonly AbstractObjectType DataPearl = new AbstractObjectType("DataPearl", true);
        public static readonly AbstractObjectType VultureMask = new AbstractObjectType("VultureMask", true);
        public static readonly AbstractObjectType KarmaFlower = new AbstractObjectType("KarmaFlower", true);
        public static readonly AbstractObjectType PuffBall = new AbstractObjectType("PuffBall", true);
        public static readonly AbstractObjectType Lantern = new AbstractObjectType("Lantern", true);
        public static readonly AbstractObjectType OverseerCarcass = new AbstractObjectType("OverseerCarcass", true);
        public static readonly AbstractObjectType ScavengerBomb = new AbstractObjectType("ScavengerBomb", true);
        public static readonly AbstractObjectType WaterNut = new AbstractObjectType("WaterNut", true);
        public static readonly AbstractObjectType EggBugEgg = new AbstractObjectType("EggBugEgg", true);
        public static readonly AbstractObjectType BubbleGrass = new AbstractObjectType("BubbleGrass", true);
        public static readonly AbstractObjectType Oracle = new AbstractObjectType("Oracle", true);
    }
}

public partial class AbstractCreature : AbstractPhysicalObject
{
    public CreatureTemplate creatureTemplate;
    public CreatureState state;
    public AbstractCreatureAI abstractAI;
    public Personality personality;
    public bool lavaImmune, HypothermiaImmune, Winterized;
    public Creature realizedCreature => realizedObject as Creature;
    public AbstractCreature(World world, CreatureTemplate creatureTemplate, Creature realizedCreature, WorldCoordinate pos, EntityID ID) : base(world, AbstractObjectType.Creature, realizedCreature, pos, ID)
    {
        this.creatureTemplate = creatureTemplate;
        personality = new Personality(ID);
        // The stub's setCustomFlags body is empty, so lavaImmune, HypothermiaImmune and Winterized
        // stay false unless a hook sets them. The game sets such flags from the creature and its
        // world.
        setCustomFlags();
    }
    public void setCustomFlags() => On.AbstractCreature.setCustomFlags_Run(this, s => { });
    /// <summary>
    /// The body here is empty, so only hooks such as Fisobs' can create a realized creature. The
    /// game's Realize builds the creature for its template type.
    /// </summary>
    public override void Realize() => On.AbstractCreature.Realize_Run(this, s => { });

    public partial struct Personality
    {
        public float sympathy, energy, bravery, nervous, aggression, dominance;
        public Personality(EntityID ID)
        {
            // Every trait is a fixed 0.5 here and the ID is ignored, while the game rolls each
            // trait from a random seed taken from the ID.
            sympathy = energy = bravery = nervous = aggression = dominance = 0.5f;
        }
    }
}

namespace On
{
    public static partial class AbstractCreature
    {
        public delegate void orig_setCustomFlags(global::AbstractCreature self);
        public delegate void hook_setCustomFlags(orig_setCustomFlags orig, global::AbstractCreature self);
        public static event hook_setCustomFlags setCustomFlags;
        internal static void setCustomFlags_Run(global::AbstractCreature self, orig_setCustomFlags body)
            => HookChain.Build(setCustomFlags, body, (h, n) => s => h(n, s))(self);

        public delegate void orig_Realize(global::AbstractCreature self);
        public delegate void hook_Realize(orig_Realize orig, global::AbstractCreature self);
        public static event hook_Realize Realize;
        internal static void Realize_Run(global::AbstractCreature self, orig_Realize body)
            => HookChain.Build(Realize, body, (h, n) => s => h(n, s))(self);
    }
}
