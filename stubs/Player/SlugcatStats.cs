// Stands in for the game's SlugcatStats (a slugcat's name and stats) and PlayerState.
public partial class SlugcatStats
{
    public partial class Name : ExtEnum<Name>
    {
        public Name(string value, bool register = false) : base(value, register) { }
    }

    public Name name;
    public int throwingSkill = 1, maxFood = 7, foodToHibernate = 4;
    public bool malnourished;

    /// <summary>
    /// Every slugcat keeps the same fixed stats here, unlike the game, whose constructor sets them
    /// per slugcat.
    /// </summary>
    public SlugcatStats(Name slugcat, bool malnourished)
    {
        name = slugcat;
        this.malnourished = malnourished;
    }

    public static bool SlugcatCanMaul(Name slugcatNum) => On.SlugcatStats.SlugcatCanMaul_Run(slugcatNum, n => false);
}

public partial class PlayerState : CreatureState
{
    public int playerNumber, foodInStomach;
    public SlugcatStats.Name slugcatCharacter;
    public bool isGhost, forceFullGrown;

    public PlayerState(AbstractCreature crit, int playerNumber, SlugcatStats.Name slugcatCharacter, bool isGhost) : base(crit)
    {
        this.playerNumber = playerNumber;
        this.slugcatCharacter = slugcatCharacter;
        this.isGhost = isGhost;
    }
}

namespace On
{
    public static partial class SlugcatStats
    {
        public delegate bool orig_SlugcatCanMaul(global::SlugcatStats.Name slugcatNum);
        public delegate bool hook_SlugcatCanMaul(orig_SlugcatCanMaul orig, global::SlugcatStats.Name slugcatNum);
        public static event hook_SlugcatCanMaul SlugcatCanMaul;
        internal static bool SlugcatCanMaul_Run(global::SlugcatStats.Name n, orig_SlugcatCanMaul body)
            => HookChain.Build(SlugcatCanMaul, body, (h, o) => x => h(o, x))(n);
    }
}
