// Stands in for the game's Remix options (options interface, configurables, tabs and UI elements) and MachineConnector.
using System.Collections.Generic;
using UnityEngine;
using Menu.Remix.MixedUI;

namespace Menu.Remix.MixedUI
{
    public partial class OptionInterface
    {
        public ConfigHolder config;
        public OpTab[] Tabs;
        public OptionInterface() { config = new ConfigHolder(this); }
        public virtual void Initialize() { }
        public virtual void Update() { }
    }

    public partial class ConfigHolder
    {
        public OptionInterface owner;
        public Dictionary<string, ConfigurableBase> configurables = new Dictionary<string, ConfigurableBase>();
        public ConfigHolder(OptionInterface owner) { this.owner = owner; }
        public Configurable<T> Bind<T>(string key, T defaultValue, ConfigAcceptableBase accept = null)
        {
            var c = new Configurable<T>(key, defaultValue, accept);
            configurables[key] = c;
            return c;
        }
    }

    public abstract partial class ConfigurableBase
    {
        public string key;
        public ConfigAcceptableBase info;
    }

    public partial class Configurable<T> : ConfigurableBase
    {
        public T Value, defaultValue;
        public Configurable(string key, T defaultValue, ConfigAcceptableBase info = null) { this.key = key; Value = this.defaultValue = defaultValue; this.info = info; }
    }

    public abstract partial class ConfigAcceptableBase
    {
    }

    public partial class ConfigAcceptableList<T> : ConfigAcceptableBase
    {
        public T[] AcceptableValues;
        public ConfigAcceptableList(params T[] acceptableValues) { AcceptableValues = acceptableValues; }
    }

    public partial class OpTab
    {
        public OptionInterface owner;
        public string name;
        public List<UIelement> items = new List<UIelement>();
        public OpTab(OptionInterface owner, string name = "") { this.owner = owner; this.name = name; }
        public void AddItems(params UIelement[] elements) { foreach (var e in elements) { e.tab = this; items.Add(e); } }
    }

    public abstract partial class UIelement
    {
        public Vector2 pos;
        public bool Hidden;
        public OpTab tab;
        protected UIelement(Vector2 pos) { this.pos = pos; }
        public void Show() { Hidden = false; }
        public void Hide() { Hidden = true; }
    }

    public partial class OpLabel : UIelement
    {
        public string text;
        public bool bigText;
        public Color color = Color.white;
        public OpLabel(float posX, float posY, string text = "TEXT", bool bigText = false) : base(new Vector2(posX, posY)) { this.text = text; this.bigText = bigText; }
    }

    public partial class OpCheckBox : UIelement
    {
        public Configurable<bool> cfgEntry;
        public bool value;
        public OpCheckBox(Configurable<bool> config, Vector2 pos) : base(pos) { cfgEntry = config; value = config.Value; }
    }
}

namespace Menu.Remix.MixedUI.ValueTypes
{
    public static partial class ValueTypeExt
    {
        public static bool GetValueBool(this OpCheckBox box) => box.value;
    }
}

public static partial class MachineConnector
{
    public static Dictionary<string, OptionInterface> registeredOIs = new Dictionary<string, OptionInterface>();
    /// <summary>
    /// This stub accepts any mod ID and always returns true, while the game returns false when no
    /// loaded mod has that ID.
    /// </summary>
    public static bool SetRegisteredOI(string modID, OptionInterface oi) { registeredOIs[modID] = oi; return true; }
}
