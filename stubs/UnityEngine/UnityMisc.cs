// Stands in for UnityEngine's Input, KeyCode, Debug and MonoBehaviour (keys come from a set the host fills; Debug writes to the console).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode { None = 0, Alpha1 = 49, A = 97, B = 98, D = 100, E = 101, L = 108, M = 109, P = 112, S = 115, LeftShift = 304 }

    public static partial class Input
    {
        public static HashSet<KeyCode> heldKeys = new HashSet<KeyCode>();
        public static HashSet<KeyCode> downKeys = new HashSet<KeyCode>();
        public static bool anyKey => heldKeys.Count > 0;
        public static bool GetKey(KeyCode key) => heldKeys.Contains(key);
        public static bool GetKeyDown(string name) => downKeys.Contains(name == "1" ? KeyCode.Alpha1 : Enum.TryParse(name, true, out KeyCode k) ? k : KeyCode.None);
    }

    public partial class MonoBehaviour
    {
        public string name;
    }

    public static partial class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogException(Exception exception) => Console.WriteLine(exception);
    }
}
