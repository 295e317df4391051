// Plain stand-in for the Unity engine, written for this game: time, input, log and quitting.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1;

        /// <summary>A frame is 1/60 s, scaled by timeScale.</summary>
        public static float deltaTime => Engine.FrameTime * timeScale;
    }

    /// <summary>A key is a button named like its KeyCode.</summary>
    public enum KeyCode
    {
        Escape,
        Space,
        N
    }

    /// <summary>
    /// Buttons and axes by any name, set by the program that runs the game; one never set reads
    /// false or 0. Down and up hold for the first frame after the change.
    /// </summary>
    public static class Input
    {
        static readonly HashSet<string> held = new HashSet<string>(), down = new HashSet<string>(), up = new HashSet<string>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static void SetButton(string buttonName, bool pressed)
        {
            if (pressed ? held.Add(buttonName) : held.Remove(buttonName))
                (pressed ? down : up).Add(buttonName);
        }

        public static void SetAxis(string axisName, float value) => axes[axisName] = value;

        public static bool GetButton(string buttonName) => held.Contains(buttonName);
        public static bool GetButtonDown(string buttonName) => down.Contains(buttonName);
        public static bool GetButtonUp(string buttonName) => up.Contains(buttonName);
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float value) ? value : 0;
        public static float GetAxisRaw(string axisName) => GetAxis(axisName);
        public static bool GetKeyDown(KeyCode key) => GetButtonDown(key.ToString());

        internal static void EndFrame()
        {
            down.Clear();
            up.Clear();
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        public static event Action quitting;

        public static void Quit() => quitting?.Invoke();
    }
}
