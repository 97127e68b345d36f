// Stands in for the game's CreatureTemplate, its Type and Relationship, BreedParameters and StaticWorld (plain stand-in).
using System.Collections.Generic;

public partial class CreatureTemplate
{
    public Type type;
    public string name;
    public BreedParameters breedParameters;
    public CreatureTemplate preBakedPathingAncestor, ancestor;
    public float visualRadius, waterVision, throughSurfaceVision, movementBasedVision, waterPathingResistance, dangerousToPlayer;
    public bool doPreBakedPathing, requireAImap, wormGrassImmune, smallCreature, BlizzardAdapted;
    public Dictionary<Type, Relationship> relationships = new Dictionary<Type, Relationship>();

    public CreatureTemplate(Type type) { this.type = type; name = type?.value; }

    public CreatureTemplate TopAncestor() => ancestor == null ? this : ancestor.TopAncestor();

    /// <summary>
    /// A null template or an unset pair gives a new Ignores relationship at intensity 0 in this
    /// stub; the game reads the entry straight from an array indexed by the other template's type.
    /// </summary>
    public Relationship CreatureRelationship(CreatureTemplate crit)
        => crit != null && relationships.TryGetValue(crit.type, out var r) ? r : new Relationship(Relationship.Type.Ignores, 0f);

    public partial class Type : ExtEnum<Type>
    {
        public Type(string value, bool register = false) : base(value, register) { }
        public static readonly Type StandardGroundCreature = new Type("StandardGroundCreature", true);
        public static readonly Type Slugcat = new Type("Slugcat", true);
        public static readonly Type LizardTemplate = new Type("LizardTemplate", true);
        public static readonly Type GreenLizard = new Type("GreenLizard", true);
        public static readonly Type Salamander = new Type("Salamander", true);
        public static readonly Type Vulture = new Type("Vulture", true);
        public static readonly Type KingVulture = new Type("KingVulture", true);
        public static readonly Type MirosBird = new Type("MirosBird", true);
        public static readonly Type Centipede = new Type("Centipede", true);
        public static readonly Type RedCentipede = new Type("RedCentipede", true);
        public static readonly Type CicadaA = new Type("CicadaA", true);
        public static readonly Type CicadaB = new Type("CicadaB", true);
        public static readonly Type EggBug = new Type("EggBug", true);
        public static readonly Type JetFish = new Type("JetFish", true);
        public static readonly Type BigEel = new Type("BigEel", true);
        public static readonly Type LanternMouse = new Type("LanternMouse", true);
        public static readonly Type BigSpider = new Type("BigSpider", true);
        public static readonly Type Scavenger = new Type("Scavenger", true);
        public static readonly Type Overseer = new Type("Overseer", true);
        public static readonly Type TubeWorm = new Type("TubeWorm", true);
        public static readonly Type BigNeedleWorm = new Type("BigNeedleWorm", true);
        public static readonly Type SmallNeedleWorm = new Type("SmallNeedleWorm", true);
        public static readonly Type DaddyLongLegs = new Type("DaddyLongLegs", true);
        public static readonly Type DropBug = new Type("DropBug", true);
        public static readonly Type TentaclePlant = new Type("TentaclePlant", true);
        public static readonly Type Hazer = new Type("Hazer", true);
        public static readonly Type Deer = new Type("Deer", true);
    }

    public partial class Relationship
    {
        public Type type;
        public float intensity;
        public Relationship(Type type, float intensity) { this.type = type; this.intensity = intensity; }
        public Relationship Duplicate() => new Relationship(type, intensity);

        public partial class Type : ExtEnum<Type>
        {
            public Type(string value, bool register = false) : base(value, register) { }
            public static readonly Type Ignores = new Type("Ignores", true);
            public static readonly Type Eats = new Type("Eats", true);
            public static readonly Type Afraid = new Type("Afraid", true);
            public static readonly Type Attacks = new Type("Attacks", true);
            public static readonly Type Pack = new Type("Pack", true);
        }
    }
}

public partial class BreedParameters { }

public static partial class StaticWorld
{
    public static List<CreatureTemplate> creatureTemplates = new List<CreatureTemplate>();

    /// <summary>
    /// An unknown type gets a bare template made and added in this stub, whereas the game only
    /// looks up templates already built into an array indexed by type.
    /// </summary>
    public static CreatureTemplate GetCreatureTemplate(CreatureTemplate.Type type)
    {
        var t = creatureTemplates.Find(c => c.type == type);
        if (t == null) creatureTemplates.Add(t = new CreatureTemplate(type));
        return t;
    }
}
