// Stand-in for the Unity engine: the host's side, not Unity's API. It takes the input, runs the frames and keeps
// what the GUI calls of the last frame recorded.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        public static readonly List<string> Log = new List<string>();
        static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
        internal static Vector2 Pointer;
        internal static bool Clicking;
        internal static float WheelTurn;
        internal static KeyCode Key;

        static Host() => Reset();

        // A click at a screen point in GUI coordinates, origin top-left; the pointer stays there.
        public static void Click(float x, float y) => (Pointer, Clicking) = (new Vector2(x, y), true);
        public static void Wheel(float turn) => WheelTurn = turn;
        public static void Press(KeyCode key) => Key = key;

        public static void Frame()
        {
            Log.Clear();
            s_behaviours.RemoveAll(b => b.m_destroyed || b.gameObject.m_destroyed);
            foreach (var behaviour in s_behaviours.Where(b => !b.m_started).ToList())
            {
                behaviour.m_started = true;
                Call(behaviour, "Start");
            }
            foreach (var behaviour in s_behaviours.ToList())
            {
                Call(behaviour, "OnGUI");
            }
            // Each frame adds a fixed 0.25 to Time.time, unlike Unity, where the time follows the
            // real elapsed time.
            Time.time += 0.25f;
            (Clicking, WheelTurn, Key) = (false, 0, KeyCode.None);
        }

        public static void Reset()
        {
            s_behaviours.Clear();
            Time.time = 0;
            Pointer = new Vector2(Screen.width / 2f, Screen.height / 2f);
        }

        internal static void Add(MonoBehaviour behaviour)
        {
            s_behaviours.Add(behaviour);
            Call(behaviour, "Awake");
        }

        internal static bool Clicked(Rect rect) => Clicking && rect.Contains(Pointer);

        static void Call(MonoBehaviour behaviour, string method) =>
            behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(behaviour, null);
    }
}
