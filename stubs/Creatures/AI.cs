// Stands in for the game's creature AI base types: ArtificialIntelligence, AIModule, Tracker, RelationshipTracker, FriendTracker, AbstractCreatureAI, IUseARelationshipTracker (plain stand-in).
public partial class ArtificialIntelligence
{
    public AbstractCreature creature;
    public ArtificialIntelligence(AbstractCreature creature, World world) { this.creature = creature; }
    /// <summary>
    /// Does nothing in this stub; the game's Update also steps each of the AI's modules.
    /// </summary>
    public virtual void Update() { }
    /// <summary>
    /// Any non-null chunk counts as seen in this stub, while the game's VisualContact also checks
    /// sight range and line of sight in the room.
    /// </summary>
    public virtual bool VisualContact(BodyChunk chunk) => chunk != null;
    public CreatureTemplate.Relationship StaticRelationship(AbstractCreature otherCreature)
        => creature.creatureTemplate.CreatureRelationship(otherCreature.creatureTemplate);
}

public partial class AIModule
{
    public ArtificialIntelligence AI;
    public AIModule(ArtificialIntelligence AI) { this.AI = AI; }
}

public partial class FriendTracker : AIModule
{
    public Creature friend;
    public FriendTracker(ArtificialIntelligence AI) : base(AI) { }
}

public partial class Tracker : AIModule
{
    public Tracker(ArtificialIntelligence AI) : base(AI) { }
    public partial class CreatureRepresentation
    {
        public AbstractCreature representedCreature;
        public CreatureRepresentation(AbstractCreature representedCreature) { this.representedCreature = representedCreature; }
    }
}

public partial class RelationshipTracker : AIModule
{
    public RelationshipTracker(ArtificialIntelligence AI) : base(AI) { }
    public partial class DynamicRelationship
    {
        public Tracker.CreatureRepresentation trackerRep;
        public TrackedCreatureState state;
        public DynamicRelationship(Tracker.CreatureRepresentation trackerRep, TrackedCreatureState state) { this.trackerRep = trackerRep; this.state = state; }
    }
    public partial class TrackedCreatureState { }
}

public interface IUseARelationshipTracker
{
    CreatureTemplate.Relationship UpdateDynamicRelationship(RelationshipTracker.DynamicRelationship dRelation);
}

public partial class AbstractCreatureAI
{
    public World world;
    public AbstractCreature parent;
    public ArtificialIntelligence RealAI;
    public AbstractCreatureAI(World world, AbstractCreature parent) { this.world = world; this.parent = parent; }
}
