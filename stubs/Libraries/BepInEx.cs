// Stands in for BepInEx: the plug-in base class, the plug-in attributes and the loader.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace BepInEx
{
    public partial class BaseUnityPlugin : UnityEngine.MonoBehaviour
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public partial class BepInPlugin : Attribute
    {
        public string GUID, Name, Version;
        public BepInPlugin(string GUID, string Name, string Version) { this.GUID = GUID; this.Name = Name; this.Version = Version; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public partial class BepInDependency : Attribute
    {
        public enum DependencyFlags { HardDependency = 1, SoftDependency = 2 }
        public string DependencyGUID;
        public DependencyFlags Flags;
        public BepInDependency(string DependencyGUID, DependencyFlags Flags = DependencyFlags.HardDependency) { this.DependencyGUID = DependencyGUID; this.Flags = Flags; }
    }
}

namespace BepInEx.Bootstrap
{
    public static class Chainloader
    {
        public static List<BaseUnityPlugin> Plugins = new List<BaseUnityPlugin>();

        // Loads a mod's DLL, creates each [BepInPlugin] class and calls its OnEnable, as the real
        // loader does; the mod's folder (its DLL's folder, and the mod/ folder beside it) is then
        // known to the game's asset look-ups.
        public static void LoadPlugin(string dllPath)
        {
            string dir = Path.GetDirectoryName(Path.GetFullPath(dllPath));
            AssetManager.modFolders.Add(Path.Combine(dir, "mod"));
            foreach (Type type in Assembly.LoadFrom(dllPath).GetTypes())
            {
                if (type.GetCustomAttribute<BepInPlugin>() == null) continue;
                var plugin = (BaseUnityPlugin)Activator.CreateInstance(type, true);
                Plugins.Add(plugin);
                type.GetMethod("OnEnable", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(plugin, null);
            }
        }
    }
}
