// Stand-in for the Unity engine's input, GUI, time and math types, which are not on these
// machines: only the members that the scripts in src/ call, and the host's side of the input and
// of the boxes drawn.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x;

        public float y;

        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero => new Vector3(0, 0, 0);

        public static Vector3 right => new Vector3(1, 0, 0);

        public static Vector3 forward => new Vector3(0, 0, 1);

        public float this[int index] => index == 0 ? x : index == 1 ? y : z;

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);

        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);

        public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);

        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        public static float Distance(Vector3 a, Vector3 b)
        {
            var d = a - b;
            return (float) Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
        }
    }

    public static class Mathf
    {
        public static float MoveTowards(float current, float target, float maxDelta)
        {
            return Math.Abs(target - current) <= maxDelta ? target : current + Math.Sign(target - current) * maxDelta;
        }

        public static float Floor(float f) => (float) Math.Floor(f);

        public static float Ceil(float f) => (float) Math.Ceiling(f);

        public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
    }

    public static class Random
    {
        static readonly System.Random generator = new System.Random();

        public static float Range(float min, float max) => min + (float) generator.NextDouble() * (max - min);
    }

    public static class Time
    {
        /// <summary>The length of the frame, in seconds.</summary>
        public static float deltaTime { get; internal set; }
    }

    /// <summary>
    /// Keys are named as the engine names them; the buttons come from the game's input settings,
    /// ProjectSettings/InputManager.asset, beside the running program.
    /// </summary>
    public static class Input
    {
        static HashSet<string> held = new HashSet<string>();

        static HashSet<string> before = new HashSet<string>();

        static Dictionary<string, string> buttons;

        public static bool GetKey(string name) => held.Contains(name);

        /// <summary>True only on the frame the key goes down.</summary>
        public static bool GetKeyDown(string name) => held.Contains(name) && !before.Contains(name);

        public static bool GetButton(string buttonName) => GetKey(Buttons()[buttonName]);

        public static bool GetButtonDown(string buttonName) => GetKeyDown(Buttons()[buttonName]);

        internal static void Hold(params string[] keys)
        {
            before = held;
            held = new HashSet<string>(keys);
        }

        /// <summary>Each axis's m_Name, and the key of its positiveButton.</summary>
        static Dictionary<string, string> Buttons()
        {
            if (buttons == null)
            {
                buttons = new Dictionary<string, string>();
                string name = null;
                foreach (var line in File.ReadLines(Path.Combine(AppContext.BaseDirectory, "ProjectSettings", "InputManager.asset")))
                {
                    var field = line.Trim().TrimStart('-', ' ').Split(':', 2);
                    if (field[0] == "m_Name")
                    {
                        name = field[1].Trim();
                    }
                    else if (field[0] == "positiveButton")
                    {
                        buttons[name] = field[1].Trim();
                    }
                }
            }
            return buttons;
        }
    }

    public class GUISkin : Object
    {
    }

    public record struct Rect(float x, float y, float width, float height);

    public static class GUI
    {
        /// <summary>The boxes drawn in this frame, with their text, for the host to show.</summary>
        public static readonly List<(Rect position, string text)> drawn = new List<(Rect, string)>();

        public static GUISkin skin { get; set; }

        public static void Box(Rect position, string text)
        {
            drawn.Add((position, text));
        }
    }

    public static class Screen
    {
        public static int width => 800;

        public static int height => 600;
    }
}
