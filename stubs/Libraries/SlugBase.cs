// Stands in for SlugBase: player features keyed by id (values per slugcat) and per-save data by key.
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace SlugBase.Features
{
    public abstract partial class Feature
    {
        public static Dictionary<string, Feature> registered = new Dictionary<string, Feature>();
        public readonly string ID;
        protected Feature(string id) { ID = id; registered[id] = this; }
    }

    public partial class PlayerFeature<T> : Feature
    {
        public Dictionary<string, T> values = new Dictionary<string, T>();
        public PlayerFeature(string id) : base(id) { }

        public bool TryGet(Player player, out T value)
        {
            value = default;
            return player?.SlugCatClass != null && values.TryGetValue(player.SlugCatClass.value, out value);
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
