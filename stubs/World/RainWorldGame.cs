// Stands in for the game's RainWorldGame, its sessions, save data and session records (plain stand-ins).
using System.Collections.Generic;

public partial class RainWorldGame : MainLoopProcess
{
    public RainWorld rainWorld;
    public World world;
    public GameSession session;
    public SoundLoader soundLoader = new SoundLoader();
    public RoomCamera[] cameras = new RoomCamera[0];
    public int nextEntityID;
    public RainWorldGame(ProcessManager manager) : base(manager, null) { rainWorld = manager?.rainWorld; }

    public bool IsStorySession => session is StoryGameSession;
    /// <summary>
    /// Any session that is not a StoryGameSession counts as arena here, including a plain
    /// GameSession, while the game checks for its arena session type.
    /// </summary>
    public bool IsArenaSession => session != null && !IsStorySession;
    public StoryGameSession GetStorySession => session as StoryGameSession;
    public SlugcatStats.Name StoryCharacter => GetStorySession?.saveStateNumber;
    public EntityID GetNewID() => new EntityID(-1, nextEntityID++);

    public partial class SetupValues
    {
    }
}

public partial class GameSession
{
    public RainWorldGame game;
    public GameSession(RainWorldGame game) { this.game = game; }
}

public partial class StoryGameSession : GameSession
{
    public SlugcatStats.Name saveStateNumber;
    public SaveState saveState;
    public StoryGameSession(SlugcatStats.Name saveStateNumber, RainWorldGame game) : base(game)
    {
        this.saveStateNumber = saveStateNumber;
        saveState = new SaveState(saveStateNumber, game?.rainWorld?.progression);
        if (saveState.progression != null) saveState.progression.currentSaveState = saveState;
    }
}

public partial class SaveState
{
    /// <summary>
    /// With no hook attached this stub gives null for every string, unlike the game, which parses
    /// its own built-in object and creature types itself.
    /// </summary>
    public static AbstractPhysicalObject AbstractPhysicalObjectFromString(World world, string objString) => On.SaveState.AbstractPhysicalObjectFromString_Run(world, objString, (w, s) => null);
    public SlugcatStats.Name saveStateNumber;
    public PlayerProgression progression;
    public int cycleNumber;
    public string denPosition;
    public List<CreatureTemplate.Type> kills = new List<CreatureTemplate.Type>();
    public DeathPersistentSaveData deathPersistentSaveData;
    public MiscWorldSaveData miscWorldSaveData;
    public SaveState(SlugcatStats.Name saveStateNumber, PlayerProgression progression)
    {
        this.saveStateNumber = saveStateNumber;
        this.progression = progression;
        deathPersistentSaveData = new DeathPersistentSaveData(saveStateNumber);
        miscWorldSaveData = new MiscWorldSaveData(saveStateNumber);
    }
}

public partial class DeathPersistentSaveData
{
    public bool ripMoon, ripPebbles, theMark;
    public int karmaCap = 4, deaths;
    public int karma;
    public Dictionary<GhostWorldPresence.GhostID, int> ghostsTalkedTo = new Dictionary<GhostWorldPresence.GhostID, int>();
    public DeathPersistentSaveData(SlugcatStats.Name slugcat)
    {
        On.DeathPersistentSaveData.ctor_Run(this, slugcat, (self, s) => { });
    }
}

public partial class MiscWorldSaveData
{
    public SlugcatStats.Name saveStateNumber;
    public bool moonHeartRestored, moonGivenRobe, EverMetMoon, halcyonStolen;
    public int SSaiThrowOuts, SSaiConversationsHad;
    public SLOrcacleState SLOracleState;
    public MiscWorldSaveData(SlugcatStats.Name saveStateNumber)
    {
        On.MiscWorldSaveData.ctor_Run(this, saveStateNumber, (self, s) => { self.saveStateNumber = s; self.SLOracleState = new SLOrcacleState(false, s); });
    }
}

public partial class PlayerSessionRecord
{
    public List<PhysicalObject> eats = new List<PhysicalObject>();
    public void AddEat(PhysicalObject eatenObject) => eats.Add(eatenObject);
}

public partial class KillScore
{
    public int value;
    public static KillScore Configurable(int defaultValue) => new KillScore { value = defaultValue };
}

namespace On
{
    public static partial class DeathPersistentSaveData
    {
        public delegate void orig_ctor(global::DeathPersistentSaveData self, global::SlugcatStats.Name slugcat);
        public delegate void hook_ctor(orig_ctor orig, global::DeathPersistentSaveData self, global::SlugcatStats.Name slugcat);
        public static event hook_ctor ctor;
        internal static void ctor_Run(global::DeathPersistentSaveData self, global::SlugcatStats.Name a, orig_ctor body)
            => HookChain.Build(ctor, body, (h, n) => (s, x) => h(n, s, x))(self, a);
    }

    public static partial class MiscWorldSaveData
    {
        public delegate void orig_ctor(global::MiscWorldSaveData self, global::SlugcatStats.Name saveStateNumber);
        public delegate void hook_ctor(orig_ctor orig, global::MiscWorldSaveData self, global::SlugcatStats.Name saveStateNumber);
        public static event hook_ctor ctor;
        internal static void ctor_Run(global::MiscWorldSaveData self, global::SlugcatStats.Name a, orig_ctor body)
            => HookChain.Build(ctor, body, (h, n) => (s, x) => h(n, s, x))(self, a);
    }
}

namespace On
{
    public static partial class SaveState
    {
        public delegate global::AbstractPhysicalObject orig_AbstractPhysicalObjectFromString(global::World world, string objString);
        public delegate global::AbstractPhysicalObject hook_AbstractPhysicalObjectFromString(orig_AbstractPhysicalObjectFromString orig, global::World world, string objString);
        public static event hook_AbstractPhysicalObjectFromString AbstractPhysicalObjectFromString;
        internal static global::AbstractPhysicalObject AbstractPhysicalObjectFromString_Run(global::World w, string s, orig_AbstractPhysicalObjectFromString body)
            => HookChain.Build(AbstractPhysicalObjectFromString, body, (h, n) => (a, b) => h(n, a, b))(w, s);
    }
}
