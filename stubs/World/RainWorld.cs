// Stands in for the game's RainWorld, Options, ProcessManager, MainLoopProcess, InGameTranslator, AssetManager and SoundLoader (plain stand-ins).
using System.Collections.Generic;

public partial class RainWorld
{
    public static bool ShowLogs;
    public Options options = new Options();
    public PlayerProgression progression = new PlayerProgression();
    public InGameTranslator inGameTranslator = new InGameTranslator();
    public Dictionary<string, FShader> Shaders = new Dictionary<string, FShader> { ["JaggedSquare"] = new FShader { name = "JaggedSquare" }, ["GhostDistortion"] = new FShader { name = "GhostDistortion" } };
    public UnityEngine.Vector2 screenSize = new UnityEngine.Vector2(1366f, 768f);

    // The game inits its mods: SlugBase reads the slugcat files.
    public void OnModsInit() => On.RainWorld.OnModsInit_Run(this, self => SlugBase.SlugBaseCharacter.LoadAll());
}

public partial class PlayerProgression
{
    public SaveState currentSaveState;
    public MiscProgressionData miscProgressionData = new MiscProgressionData();

    public partial class MiscProgressionData
    {
        public SlugcatStats.Name currentlySelectedSinglePlayerSlugcat;
    }
}

public partial class Options
{
    public bool friendlyFire;
}

public partial class ProcessManager
{
    public RainWorld rainWorld;
    public ProcessID requestedProcess;
    public MusicPlayer musicPlayer = new MusicPlayer();
    public ProcessManager(RainWorld rainWorld) { this.rainWorld = rainWorld; }
    /// <summary>
    /// Only records the requested ID in this stub; the game also starts switching to that process.
    /// </summary>
    public void RequestMainProcessSwitch(ProcessID ID) { requestedProcess = ID; }

    public partial class ProcessID : ExtEnum<ProcessID>
    {
        public ProcessID(string value, bool register = false) : base(value, register) { }
        public static readonly ProcessID SlugcatSelect = new ProcessID("SlugcatSelect", true);
        public static readonly ProcessID MainMenu = new ProcessID("MainMenu", true);
    }
}

public partial class MusicPlayer
{
    public Song song;
    public void RequestHalcyonSong(string songName) => song = new MoreSlugcats.HalcyonSong(songName);
}

public partial class Song
{
    public string name;
    public Song(string name) { this.name = name; }
}

namespace MoreSlugcats
{
    public partial class HalcyonSong : Song
    {
        public HalcyonSong(string name) : base(name) { }
    }
}

public partial class MainLoopProcess
{
    public ProcessManager manager;
    public ProcessManager.ProcessID ID;
    public MainLoopProcess(ProcessManager manager, ProcessManager.ProcessID ID) { this.manager = manager; this.ID = ID; }
}

public partial class InGameTranslator
{
    public LanguageID currentLanguage = LanguageID.English;
    /// <summary>
    /// Returns the text unchanged in this stub, whatever the current language, unlike the game,
    /// which looks the text up in its translations.
    /// </summary>
    public string Translate(string s) => s;

    public partial class LanguageID : ExtEnum<LanguageID>
    {
        public LanguageID(string value, bool register = false) : base(value, register) { }
        public static readonly LanguageID English = new LanguageID("English", true);
    }
}

public partial class AssetManager
{
    public static List<string> modFolders = new List<string>();
    public static string ResolveFilePath(string path)
    {
        foreach (string f in modFolders) if (System.IO.File.Exists(System.IO.Path.Combine(f, path))) return System.IO.Path.Combine(f, path);
        return path;
    }
}

public partial class SoundLoader
{
    public bool[] workingTriggers;
    public SoundLoader()
    {
        SoundID none = SoundID.None;
        workingTriggers = new bool[SoundID.values.entries.Count];
        System.Array.Fill(workingTriggers, true);
    }
}

namespace On
{
    public static partial class RainWorld
    {
        public delegate void orig_OnModsInit(global::RainWorld self);
        public delegate void hook_OnModsInit(orig_OnModsInit orig, global::RainWorld self);
        public static event hook_OnModsInit OnModsInit;
        internal static void OnModsInit_Run(global::RainWorld self, orig_OnModsInit body)
            => HookChain.Build(OnModsInit, body, (h, n) => s => h(n, s))(self);
    }
}
