// Stand-in of Unity's Input manager: the host holds, releases or taps keys; buttons and axes map
// to keys as the game's Input Manager settings do (see README).
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Only these keys exist here, and their numbers differ from Unity's KeyCode values (there
    /// Space is 32 and A is 97), so code that casts a key to int sees other numbers.
    /// </summary>
    public enum KeyCode
    {
        None, Tab, Return, Escape, Space,
        A, D, I, J, K, L, M, N, Q, S, W,
        UpArrow, DownArrow, RightArrow, LeftArrow
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), last = new HashSet<KeyCode>(),
            down = new HashSet<KeyCode>(), taps = new HashSet<KeyCode>();

        static readonly Dictionary<string, KeyCode[]> buttons = new Dictionary<string, KeyCode[]>
        {
            { "Melee", new[] { KeyCode.J } },
            { "Ranged", new[] { KeyCode.K } },
            { "Block", new[] { KeyCode.L } },
            { "Dodge", new[] { KeyCode.Space } },
            { "Mute", new[] { KeyCode.M } },
        };
        static readonly Dictionary<string, (KeyCode[] neg, KeyCode[] pos)> axes = new Dictionary<string, (KeyCode[], KeyCode[])>
        {
            { "Horizontal", (new[] { KeyCode.A, KeyCode.LeftArrow }, new[] { KeyCode.D, KeyCode.RightArrow }) },
            { "Vertical", (new[] { KeyCode.S, KeyCode.DownArrow }, new[] { KeyCode.W, KeyCode.UpArrow }) },
        };

        /// <summary>Host API: holds a key down until Release.</summary>
        public static void Hold(KeyCode key) => held.Add(key);
        public static void Release(KeyCode key) => held.Remove(key);
        /// <summary>Host API: presses a key for the next frame only.</summary>
        public static void Tap(KeyCode key) { held.Add(key); taps.Add(key); }

        internal static void BeginFrame()
        {
            down.Clear();
            foreach (KeyCode k in held) if (!last.Contains(k)) down.Add(k);
            last.Clear(); last.UnionWith(held);
        }

        internal static void EndFrame()
        {
            held.ExceptWith(taps);
            taps.Clear();
        }

        internal static void Reset() { held.Clear(); last.Clear(); down.Clear(); taps.Clear(); }

        public static bool GetKeyDown(KeyCode key) => down.Contains(key);

        static bool Any(string name, HashSet<KeyCode> set)
        {
            if (!buttons.TryGetValue(name, out KeyCode[] keys)) throw new System.ArgumentException("Input Button " + name + " is not setup.");
            foreach (KeyCode k in keys) if (set.Contains(k)) return true;
            return false;
        }
        public static bool GetButton(string buttonName) => Any(buttonName, last);
        public static bool GetButtonDown(string buttonName) => Any(buttonName, down);

        public static float GetAxisRaw(string axisName)
        {
            if (!axes.TryGetValue(axisName, out var a)) throw new System.ArgumentException("Input Axis " + axisName + " is not setup.");
            float v = 0;
            foreach (KeyCode k in a.neg) if (last.Contains(k)) { v -= 1; break; }
            foreach (KeyCode k in a.pos) if (last.Contains(k)) { v += 1; break; }
            return v;
        }
    }
}
