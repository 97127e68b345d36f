// Stands in for the game's menus (Menu, MainMenu, SlugcatSelectMenu, pages, buttons, scenes) and their On hooks.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Menu
{
    public partial class Menu : MainLoopProcess
    {
        public List<Page> pages = new List<Page>();
        public List<SoundID> playedSounds = new List<SoundID>();
        public Menu(ProcessManager manager, ProcessManager.ProcessID ID) : base(manager, ID) { }
        public InGameTranslator.LanguageID CurrLang => manager.rainWorld.inGameTranslator.currentLanguage;
        /// <summary>
        /// The game's menu plays the sound through its audio; this stub plays nothing and only
        /// appends the ID to playedSounds.
        /// </summary>
        public void PlaySound(SoundID soundID) => playedSounds.Add(soundID);
    }

    public partial class MenuObject
    {
        public Menu menu;
        public MenuObject owner;
        public List<MenuObject> subObjects = new List<MenuObject>();
        public MenuObject(Menu menu, MenuObject owner) { this.menu = menu; this.owner = owner; }
    }

    public partial class Page : MenuObject
    {
        public string name;
        public int index;
        public Page(Menu menu, MenuObject owner, string name, int index) : base(menu, owner) { this.name = name; this.index = index; }
    }

    public partial class SimpleButton : MenuObject
    {
        public string displayText, signalText;
        public Vector2 pos, size;
        public SimpleButton(Menu menu, MenuObject owner, string displayText, string singalText, Vector2 pos, Vector2 size) : base(menu, owner)
        {
            this.displayText = displayText; signalText = singalText; this.pos = pos; this.size = size;
        }
    }

    public partial class MenuScene
    {
        public partial class SceneID : ExtEnum<SceneID>
        {
            public SceneID(string value, bool register = false) : base(value, register) { }
            public static readonly SceneID Landscape_SB = new SceneID("Landscape_SB", true);
            public static readonly SceneID Landscape_CC = new SceneID("Landscape_CC", true);
            public static readonly SceneID Landscape_GW = new SceneID("Landscape_GW", true);
            public static readonly SceneID Dream_Pebbles = new SceneID("Dream_Pebbles", true);
        }
    }

    public partial class MainMenu : Menu
    {
        public int eeinput;
        public List<(SimpleButton button, Action callback)> mainMenuButtons = new List<(SimpleButton, Action)>();

        public MainMenu(ProcessManager manager, bool showRegionSpecificBkg) : base(manager, ProcessManager.ProcessID.MainMenu)
        {
            // The constructor body here only adds one empty "main" page, while the game's main
            // menu constructor also builds its scene, buttons and other pages.
            On.Menu.MainMenu.ctor_Run(this, manager, showRegionSpecificBkg, (self, m, b) => self.pages.Add(new Page(self, null, "main", 0)));
        }

        public static float GetButtonWidth(InGameTranslator.LanguageID lang) => 110f;

        public void AddMainMenuButton(SimpleButton button, Action callback, int indexFromBottomOfList)
        {
            mainMenuButtons.Insert(Math.Clamp(mainMenuButtons.Count - indexFromBottomOfList, 0, mainMenuButtons.Count), (button, callback));
            pages[0].subObjects.Add(button);
        }

        public void Update() => On.Menu.MainMenu.Update_Run(this, self => self.eeCheck());
        public void eeCheck() => On.Menu.MainMenu.eeCheck_Run(this, self => { });
    }

    public partial class SlugcatSelectMenu : Menu
    {
        public List<SlugcatStats.Name> slugcatColorOrder = new List<SlugcatStats.Name>();
        public SlugcatSelectMenu(ProcessManager manager) : base(manager, ProcessManager.ProcessID.SlugcatSelect) { SetSlugcatColorOrder(); }

        public void SetSlugcatColorOrder() => On.Menu.SlugcatSelectMenu.SetSlugcatColorOrder_Run(this, self =>
            self.slugcatColorOrder = SlugcatStats.Name.values.entries.ConvertAll(n => new SlugcatStats.Name(n)));
    }

    public partial class CharacterSelectPage : Page
    {
        public MenuScene.SceneID slugcatScene;
        public CharacterSelectPage(Menu menu, MenuObject owner) : base(menu, owner, "CharacterSelect", 0) { }
        public void UpdateSelectedSlugcat(int num) => On.Menu.CharacterSelectPage.UpdateSelectedSlugcat_Run(this, num, (self, n) => { });
    }
}

namespace MoreSlugcats
{
    public partial class DatingSim : Menu.Menu
    {
        public List<string> loadedFiles = new List<string>();
        public string[] lines;

        public DatingSim(ProcessManager manager) : base(manager, MoreSlugcatsEnums.ProcessID.DatingSim)
        {
            // The constructor body here is empty, while the game's DatingSim constructor builds
            // its pages and display.
            On.MoreSlugcats.DatingSim.ctor_Run(this, manager, (self, m) => { });
        }

        public void InitNextFile(string filename) => On.MoreSlugcats.DatingSim.InitNextFile_Run(this, filename, (self, f) =>
        {
            self.lines = System.IO.File.ReadAllLines(AssetManager.ResolveFilePath(System.IO.Path.Combine("datingsim", f)));
            self.loadedFiles.Add(f);
        });
    }
}

namespace On.Menu
{
    public static partial class MainMenu
    {
        public delegate void orig_ctor(global::Menu.MainMenu self, global::ProcessManager manager, bool showRegionSpecificBkg);
        public delegate void hook_ctor(orig_ctor orig, global::Menu.MainMenu self, global::ProcessManager manager, bool showRegionSpecificBkg);
        public static event hook_ctor ctor;
        internal static void ctor_Run(global::Menu.MainMenu self, global::ProcessManager m, bool b, orig_ctor body)
            => HookChain.Build(ctor, body, (h, n) => (s, x, y) => h(n, s, x, y))(self, m, b);

        public delegate void orig_Update(global::Menu.MainMenu self);
        public delegate void hook_Update(orig_Update orig, global::Menu.MainMenu self);
        public static event hook_Update Update;
        internal static void Update_Run(global::Menu.MainMenu self, orig_Update body)
            => HookChain.Build(Update, body, (h, n) => s => h(n, s))(self);

        public delegate void orig_eeCheck(global::Menu.MainMenu self);
        public delegate void hook_eeCheck(orig_eeCheck orig, global::Menu.MainMenu self);
        public static event hook_eeCheck eeCheck;
        internal static void eeCheck_Run(global::Menu.MainMenu self, orig_eeCheck body)
            => HookChain.Build(eeCheck, body, (h, n) => s => h(n, s))(self);
    }

    public static partial class SlugcatSelectMenu
    {
        public delegate void orig_SetSlugcatColorOrder(global::Menu.SlugcatSelectMenu self);
        public delegate void hook_SetSlugcatColorOrder(orig_SetSlugcatColorOrder orig, global::Menu.SlugcatSelectMenu self);
        public static event hook_SetSlugcatColorOrder SetSlugcatColorOrder;
        internal static void SetSlugcatColorOrder_Run(global::Menu.SlugcatSelectMenu self, orig_SetSlugcatColorOrder body)
            => HookChain.Build(SetSlugcatColorOrder, body, (h, n) => s => h(n, s))(self);
    }

    public static partial class CharacterSelectPage
    {
        public delegate void orig_UpdateSelectedSlugcat(global::Menu.CharacterSelectPage self, int num);
        public delegate void hook_UpdateSelectedSlugcat(orig_UpdateSelectedSlugcat orig, global::Menu.CharacterSelectPage self, int num);
        public static event hook_UpdateSelectedSlugcat UpdateSelectedSlugcat;
        internal static void UpdateSelectedSlugcat_Run(global::Menu.CharacterSelectPage self, int num, orig_UpdateSelectedSlugcat body)
            => HookChain.Build(UpdateSelectedSlugcat, body, (h, n) => (s, x) => h(n, s, x))(self, num);
    }
}

namespace On.MoreSlugcats
{
    public static partial class DatingSim
    {
        public delegate void orig_ctor(global::MoreSlugcats.DatingSim self, global::ProcessManager manager);
        public delegate void hook_ctor(orig_ctor orig, global::MoreSlugcats.DatingSim self, global::ProcessManager manager);
        public static event hook_ctor ctor;
        internal static void ctor_Run(global::MoreSlugcats.DatingSim self, global::ProcessManager m, orig_ctor body)
            => HookChain.Build(ctor, body, (h, n) => (s, x) => h(n, s, x))(self, m);

        public delegate void orig_InitNextFile(global::MoreSlugcats.DatingSim self, string filename);
        public delegate void hook_InitNextFile(orig_InitNextFile orig, global::MoreSlugcats.DatingSim self, string filename);
        public static event hook_InitNextFile InitNextFile;
        internal static void InitNextFile_Run(global::MoreSlugcats.DatingSim self, string filename, orig_InitNextFile body)
            => HookChain.Build(InitNextFile, body, (h, n) => (s, x) => h(n, s, x))(self, filename);
    }
}
