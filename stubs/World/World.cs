// Stands in for the game's World, Region, RainCycle, AbstractRoom and WorldLoader (plain stand-ins).
using System.Collections.Generic;

public partial class World
{
    public static List<string> regionsWithGhosts = new List<string>();
    public RainWorldGame game;
    public Region region;
    public string name;
    public RainCycle rainCycle;
    public List<AbstractRoom> abstractRooms = new List<AbstractRoom>();
    public World(RainWorldGame game, Region region, string name, bool singleRoomWorld)
    {
        this.game = game; this.region = region; this.name = name;
        // Every cycle is fixed at 40 * 60 * 10 = 24000 here, unlike the game, where cycle length
        // varies.
        rainCycle = new RainCycle(this, 40 * 60 * 10);
    }
    public AbstractRoom GetAbstractRoom(WorldCoordinate pos) => abstractRooms.Find(r => r.index == pos.room);
    /// <summary>
    /// Ignores the slugcat and checks only the static regionsWithGhosts list, unlike the game.
    /// </summary>
    public static bool CheckForRegionGhost(SlugcatStats.Name slugcatIndex, string regionString) => regionsWithGhosts.Contains(regionString);
}

public partial class RainCycle
{
    public World world;
    public int timer, cycleLength, pause;
    public RainCycle(World world, int cycleLength) { this.world = world; this.cycleLength = cycleLength; }
    public int TimeUntilRain => cycleLength - timer;
}

public partial class Region
{
    public string name;
    public int firstRoomIndex, regionNumber;
    public RegionParams regionParams = new RegionParams();
    public Region(string name, int firstRoomIndex, int regionNumber, SlugcatStats.Name storyIndex)
    {
        // The base body only stores the name, first room index and region number; storyIndex is
        // ignored, and the game also loads region properties.
        On.Region.ctor_Run(this, name, firstRoomIndex, regionNumber, storyIndex, (self, n, f, r, s) => { self.name = n; self.firstRoomIndex = f; self.regionNumber = r; });
    }
    /// <summary>
    /// Returns baseAcronym unchanged in this stub; the game can swap it by slugcat.
    /// </summary>
    public static string GetProperRegionAcronym(SlugcatStats.Name character, string baseAcronym) => On.Region.GetProperRegionAcronym_Run(character, baseAcronym, (c, b) => b);
    /// <summary>
    /// Looks the name up only in fullNames, keyed by acronym and slugcat value, and falls back to
    /// the acronym, unlike the game, which reads region files.
    /// </summary>
    public static string GetRegionFullName(string regionAcro, SlugcatStats.Name slugcatIndex) => On.Region.GetRegionFullName_Run(regionAcro, slugcatIndex, (r, s) => fullNames.TryGetValue((r, s?.value), out string n) ? n : r);
    public static Dictionary<(string acronym, string slugcat), string> fullNames = new Dictionary<(string, string), string>();

    public partial class RegionParams
    {
        public float earlyCycleChance = 0.1f, earlyCycleFloodChance = 0.1f, slugPupSpawnChance = 0.1f, blackSalamanderChance = 0.33f;
        public int overseersMin = 1, overseersMax = 3;
        public bool albinos = true;
    }
}

public partial class AbstractRoom
{
    public string name;
    public int index;
    public bool gate;
    public World world;
    public Room realizedRoom;
    public List<AbstractWorldEntity> entities = new List<AbstractWorldEntity>();
    public List<AbstractCreature> creatures = new List<AbstractCreature>();
    public AbstractRoom(string name, int index, World world) { this.name = name; this.index = index; this.world = world; }
    public void AddEntity(AbstractWorldEntity ent)
    {
        if (ent is AbstractCreature c) creatures.Add(c); else entities.Add(ent);
    }
}

public partial class WorldLoader
{
    public RainWorldGame game;
    public SlugcatStats.Name playerCharacter;
    public bool singleRoomWorld;
    public string worldName;
    public Region region;
    public RainWorldGame.SetupValues setupValues;
    public WorldLoader(RainWorldGame game, SlugcatStats.Name playerCharacter, bool singleRoomWorld, string worldName, Region region, RainWorldGame.SetupValues setupValues)
    {
        // The base body only stores the arguments; unlike the game, no world is loaded.
        On.WorldLoader.ctor_RainWorldGame_Name_bool_string_Region_SetupValues_Run(this, game, playerCharacter, singleRoomWorld, worldName, region, setupValues,
            (self, g, p, s, w, r, v) => { self.game = g; self.playerCharacter = p; self.singleRoomWorld = s; self.worldName = w; self.region = r; self.setupValues = v; });
    }
    public static string FindRoomFile(string roomName, bool includeRootDirectory, string additionalExtension)
    {
        string acr = roomName.Split('_')[0];
        return AssetManager.ResolveFilePath(System.IO.Path.Combine("world", acr == "GATE" ? "gates" : acr.ToLowerInvariant() + "-rooms", roomName + additionalExtension));
    }
}

namespace On
{
    public static partial class Region
    {
        public delegate void orig_ctor(global::Region self, string name, int firstRoomIndex, int regionNumber, global::SlugcatStats.Name storyIndex);
        public delegate void hook_ctor(orig_ctor orig, global::Region self, string name, int firstRoomIndex, int regionNumber, global::SlugcatStats.Name storyIndex);
        public static event hook_ctor ctor;
        internal static void ctor_Run(global::Region self, string a, int b, int c, global::SlugcatStats.Name d, orig_ctor body)
            => HookChain.Build(ctor, body, (h, n) => (s, w, x, y, z) => h(n, s, w, x, y, z))(self, a, b, c, d);

        public delegate string orig_GetProperRegionAcronym(global::SlugcatStats.Name character, string baseAcronym);
        public delegate string hook_GetProperRegionAcronym(orig_GetProperRegionAcronym orig, global::SlugcatStats.Name character, string baseAcronym);
        public static event hook_GetProperRegionAcronym GetProperRegionAcronym;
        internal static string GetProperRegionAcronym_Run(global::SlugcatStats.Name a, string b, orig_GetProperRegionAcronym body)
            => HookChain.Build(GetProperRegionAcronym, body, (h, n) => (x, y) => h(n, x, y))(a, b);

        public delegate string orig_GetRegionFullName(string regionAcro, global::SlugcatStats.Name slugcatIndex);
        public delegate string hook_GetRegionFullName(orig_GetRegionFullName orig, string regionAcro, global::SlugcatStats.Name slugcatIndex);
        public static event hook_GetRegionFullName GetRegionFullName;
        internal static string GetRegionFullName_Run(string a, global::SlugcatStats.Name b, orig_GetRegionFullName body)
            => HookChain.Build(GetRegionFullName, body, (h, n) => (x, y) => h(n, x, y))(a, b);
    }

    public static partial class WorldLoader
    {
        public delegate void orig_ctor_RainWorldGame_Name_bool_string_Region_SetupValues(global::WorldLoader self, global::RainWorldGame game, global::SlugcatStats.Name playerCharacter, bool singleRoomWorld, string worldName, global::Region region, global::RainWorldGame.SetupValues setupValues);
        public delegate void hook_ctor_RainWorldGame_Name_bool_string_Region_SetupValues(orig_ctor_RainWorldGame_Name_bool_string_Region_SetupValues orig, global::WorldLoader self, global::RainWorldGame game, global::SlugcatStats.Name playerCharacter, bool singleRoomWorld, string worldName, global::Region region, global::RainWorldGame.SetupValues setupValues);
        public static event hook_ctor_RainWorldGame_Name_bool_string_Region_SetupValues ctor_RainWorldGame_Name_bool_string_Region_SetupValues;
        internal static void ctor_RainWorldGame_Name_bool_string_Region_SetupValues_Run(global::WorldLoader self, global::RainWorldGame a, global::SlugcatStats.Name b, bool c, string d, global::Region e, global::RainWorldGame.SetupValues f, orig_ctor_RainWorldGame_Name_bool_string_Region_SetupValues body)
            => HookChain.Build(ctor_RainWorldGame_Name_bool_string_Region_SetupValues, body, (h, n) => (s, u, v, w, x, y, z) => h(n, s, u, v, w, x, y, z))(self, a, b, c, d, e, f);
    }
}
