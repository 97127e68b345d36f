// Stands in for SlugBase: slugcat files read at mod init, player features answered from them, and per-save data by key.
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text.Json;
using UnityEngine;

namespace SlugBase
{
    public partial class SlugBaseCharacter
    {
        public static Dictionary<string, SlugBaseCharacter> registry = new Dictionary<string, SlugBaseCharacter>();
        public SlugcatStats.Name Name;
        public string DisplayName;
        public Dictionary<string, JsonElement> features = new Dictionary<string, JsonElement>();

        // Reads every loaded mod's slugbase/*.json and registers each slugcat's name.
        public static void LoadAll()
        {
            On.SlugcatStats.SlugcatCanMaul -= CanMaul;
            On.SlugcatStats.SlugcatCanMaul += CanMaul;
            foreach (string folder in AssetManager.modFolders)
            {
                if (!Directory.Exists(Path.Combine(folder, "slugbase"))) continue;
                foreach (string file in Directory.GetFiles(Path.Combine(folder, "slugbase"), "*.json"))
                {
                    JsonElement json = JsonDocument.Parse(File.ReadAllText(file)).RootElement;
                    var character = new SlugBaseCharacter { Name = new SlugcatStats.Name(json.GetProperty("id").GetString(), true) };
                    if (json.TryGetProperty("name", out JsonElement name)) character.DisplayName = name.GetString();
                    if (json.TryGetProperty("features", out JsonElement features))
                        foreach (JsonProperty feature in features.EnumerateObject()) character.features[feature.Name] = feature.Value;
                    registry[character.Name.value] = character;
                }
            }
        }

        // A slugcat file's "can_maul" feature answers whether it can maul; without one the game's answer stands.
        static bool CanMaul(On.SlugcatStats.orig_SlugcatCanMaul orig, SlugcatStats.Name slugcat)
            => slugcat != null && registry.TryGetValue(slugcat.value, out var character) && character.features.TryGetValue("can_maul", out JsonElement json) ? json.GetBoolean() : orig(slugcat);
    }
}

namespace SlugBase.Features
{
    public partial class PlayerFeature<T>
    {
        public readonly string ID;
        public PlayerFeature(string id) { ID = id; }

        public bool TryGet(Player player, out T value)
        {
            value = default;
            if (player?.SlugCatClass == null || !SlugBaseCharacter.registry.TryGetValue(player.SlugCatClass.value, out var character)
                || !character.features.TryGetValue(ID, out JsonElement json)) return false;
            value = (T)Parse(json);
            return true;
        }

        static object Parse(JsonElement json)
        {
            if (typeof(T) == typeof(float)) return json.GetSingle();
            if (typeof(T) == typeof(int)) return json.GetInt32();
            if (typeof(T) == typeof(bool)) return json.GetBoolean();
            // Only a hex string is read here, and only its first three channels, so alpha is
            // always 1. SlugBase also accepts other JSON forms for colours.
            string hex = json.GetString().TrimStart('#');
            float Channel(int i) => System.Convert.ToInt32(hex.Substring(i * 2, 2), 16) / 255f;
            return new Color(Channel(0), Channel(1), Channel(2));
        }
    }

    public static partial class FeatureTypes
    {
        public static PlayerFeature<float> PlayerFloat(string id) => new PlayerFeature<float>(id);
        public static PlayerFeature<int> PlayerInt(string id) => new PlayerFeature<int>(id);
        public static PlayerFeature<bool> PlayerBool(string id) => new PlayerFeature<bool>(id);
        public static PlayerFeature<Color> PlayerColor(string id) => new PlayerFeature<Color>(id);
    }
}

namespace SlugBase.SaveData
{
    public partial class SlugBaseSaveData
    {
        public Dictionary<string, object> data = new Dictionary<string, object>();

        public bool TryGet<T>(string key, out T value)
        {
            // Values stay as live objects here and come back only as the same type. SlugBase keeps
            // them as JSON in the save text and converts them to T when read.
            bool ok = data.TryGetValue(key, out object o) && o is T;
            value = ok ? (T)o : default;
            return ok;
        }

        public void Set<T>(string key, T value) => data[key] = value;
    }

    public static partial class SaveDataExtension
    {
        static readonly ConditionalWeakTable<MiscWorldSaveData, SlugBaseSaveData> misc = new ConditionalWeakTable<MiscWorldSaveData, SlugBaseSaveData>();
        public static SlugBaseSaveData GetSlugBaseData(this MiscWorldSaveData data) => misc.GetValue(data, _ => new SlugBaseSaveData());
    }
}
