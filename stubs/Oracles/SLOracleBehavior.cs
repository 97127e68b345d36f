// Stands in for the game's SLOracleBehavior, SLOracleBehaviorHasMark (+MoonConversation, MiscItemType) and SLOrcacleState, with their On hooks.
public partial class SLOracleBehavior : OracleBehavior
{
    SLOrcacleState ownState;

    public SLOracleBehavior(Oracle oracle) : base(oracle) { }

    public SLOrcacleState State => oracle.room?.game?.GetStorySession?.saveState?.miscWorldSaveData?.SLOracleState ?? (ownState ??= new SLOrcacleState(true, null));
}

public partial class SLOracleBehaviorHasMark : SLOracleBehavior
{
    public MoonConversation currentConversation;
    public bool isRepeatedDiscussion;
    public PhysicalObject holdingObject;

    public SLOracleBehaviorHasMark(Oracle oracle) : base(oracle) { }

    public string AlreadyDiscussedItemString(bool pearl) => Translate(pearl ? "I have already read this one to you." : "I have already told you about this.");

    /// <summary>
    /// Sends one placeholder line, unlike the game, which interrupts with its own rain warning
    /// dialogue.
    /// </summary>
    public void InterruptRain() => On.SLOracleBehaviorHasMark.InterruptRain_Run(this, self => self.dialogBox.Interrupt("(vanilla rain warning)", 0));

    public partial class MiscItemType : ExtEnum<MiscItemType>
    {
        public MiscItemType(string value, bool register = false) : base(value, register) { }
        public static readonly MiscItemType NA = new MiscItemType("NA", true);
        public static readonly MiscItemType Spear = new MiscItemType("Spear", true);
        public static readonly MiscItemType FireSpear = new MiscItemType("FireSpear", true);
        public static readonly MiscItemType Rock = new MiscItemType("Rock", true);
        public static readonly MiscItemType KarmaFlower = new MiscItemType("KarmaFlower", true);
        public static readonly MiscItemType WaterNut = new MiscItemType("WaterNut", true);
        public static readonly MiscItemType DangleFruit = new MiscItemType("DangleFruit", true);
        public static readonly MiscItemType FlareBomb = new MiscItemType("FlareBomb", true);
        public static readonly MiscItemType VultureMask = new MiscItemType("VultureMask", true);
        public static readonly MiscItemType PuffBall = new MiscItemType("PuffBall", true);
        public static readonly MiscItemType JellyFish = new MiscItemType("JellyFish", true);
        public static readonly MiscItemType Lantern = new MiscItemType("Lantern", true);
        public static readonly MiscItemType Mushroom = new MiscItemType("Mushroom", true);
        public static readonly MiscItemType FirecrackerPlant = new MiscItemType("FirecrackerPlant", true);
        public static readonly MiscItemType SlimeMold = new MiscItemType("SlimeMold", true);
        public static readonly MiscItemType ScavBomb = new MiscItemType("ScavBomb", true);
        public static readonly MiscItemType BubbleGrass = new MiscItemType("BubbleGrass", true);
        public static readonly MiscItemType OverseerRemains = new MiscItemType("OverseerRemains", true);
    }

    public partial class MoonConversation : Conversation
    {
        public SLOracleBehaviorHasMark myBehavior;
        public MiscItemType describeItem;
        public SlugcatStats.Name currentSaveFile;

        public MoonConversation(ID id, SLOracleBehaviorHasMark myBehavior, MiscItemType describeItem) : base(id, myBehavior.dialogBox)
        {
            this.myBehavior = myBehavior; this.describeItem = describeItem;
            currentSaveFile = myBehavior.oracle.room?.game?.StoryCharacter;
            AddEvents();
        }

        public SLOrcacleState State => myBehavior.State;

        /// <summary>
        /// Unless a hook replaces it, this adds a single placeholder text event naming the
        /// conversation ID instead of the game's scripted dialogue.
        /// </summary>
        public override void AddEvents() => On.SLOracleBehaviorHasMark.MoonConversation.AddEvents_Run(this, self => self.events.Add(new TextEvent(self, 0, "(vanilla " + self.id + ")", 0)));

        /// <summary>
        /// Empty bodies here; in the game these three add the pearl dialogue events.
        /// </summary>
        public void PearlIntro() { }
        public void MiscPearl(bool miscPearl2) { }
        public void PebblesPearl() { }
        /// <summary>
        /// Adds one placeholder line and ignores oneRandomLine and randomSeed, where the game reads
        /// the events from a text file.
        /// </summary>
        public void LoadEventsFromFile(int fileName, bool oneRandomLine = false, int randomSeed = 0) { events.Add(new TextEvent(this, 0, "(file " + fileName + ")", 0)); }
        /// <summary>
        /// Fixed result instead of the game's random choice of chat log.
        /// </summary>
        public int GetARandomChatLog(bool whichPearl) => whichPearl ? 1 : 0;
    }
}

public partial class SLOrcacleState
{
    public int neuronsLeft, miscPearlCounter;
    public float likesPlayer;

    public SLOrcacleState(bool isDebugState, SlugcatStats.Name saveStateNumber) { ForceResetState(saveStateNumber); }

    public PlayerOpinion GetOpinion => likesPlayer < -0.5f ? PlayerOpinion.Dislikes : likesPlayer > 0.5f ? PlayerOpinion.Likes : PlayerOpinion.Neutral;

    public void ForceResetState(SlugcatStats.Name saveStateNumber) => On.SLOrcacleState.ForceResetState_Run(this, saveStateNumber, (self, n) =>
    {
        self.neuronsLeft = 5; self.likesPlayer = 0f; self.miscPearlCounter = 0;
    });

    public partial class PlayerOpinion : ExtEnum<PlayerOpinion>
    {
        public PlayerOpinion(string value, bool register = false) : base(value, register) { }
        public static readonly PlayerOpinion Neutral = new PlayerOpinion("Neutral", true);
        public static readonly PlayerOpinion Likes = new PlayerOpinion("Likes", true);
        public static readonly PlayerOpinion Dislikes = new PlayerOpinion("Dislikes", true);
    }
}

namespace On
{
    public static partial class SLOracleBehaviorHasMark
    {
        public delegate void orig_InterruptRain(global::SLOracleBehaviorHasMark self);
        public delegate void hook_InterruptRain(orig_InterruptRain orig, global::SLOracleBehaviorHasMark self);
        public static event hook_InterruptRain InterruptRain;
        internal static void InterruptRain_Run(global::SLOracleBehaviorHasMark self, orig_InterruptRain body)
            => HookChain.Build(InterruptRain, body, (h, n) => s => h(n, s))(self);

        public static partial class MoonConversation
        {
            public delegate void orig_AddEvents(global::SLOracleBehaviorHasMark.MoonConversation self);
            public delegate void hook_AddEvents(orig_AddEvents orig, global::SLOracleBehaviorHasMark.MoonConversation self);
            public static event hook_AddEvents AddEvents;
            internal static void AddEvents_Run(global::SLOracleBehaviorHasMark.MoonConversation self, orig_AddEvents body)
                => HookChain.Build(AddEvents, body, (h, n) => s => h(n, s))(self);
        }
    }

    public static partial class SLOrcacleState
    {
        public delegate void orig_ForceResetState(global::SLOrcacleState self, global::SlugcatStats.Name saveStateNumber);
        public delegate void hook_ForceResetState(orig_ForceResetState orig, global::SLOrcacleState self, global::SlugcatStats.Name saveStateNumber);
        public static event hook_ForceResetState ForceResetState;
        internal static void ForceResetState_Run(global::SLOrcacleState self, global::SlugcatStats.Name saveStateNumber, orig_ForceResetState body)
            => HookChain.Build(ForceResetState, body, (h, n) => (s, x) => h(n, s, x))(self, saveStateNumber);
    }
}
