/*
 * Stand-in for Unity's static services: Time, Application, Resources, PlayerPrefs (in memory),
 * Debug, Input, Screen and IMGUI (GUI, GUILayout), plus SerializeField and KeyCode.
 */
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    public enum KeyCode { Escape, G, Z, LeftShift }

    public static class Time
    {
        public static float deltaTime, unscaledDeltaTime, time, timeSinceLevelLoad;
        public static float timeScale = 1;
        public static int frameCount;
    }

    public static class Application
    {
        public static string loadedLevelName = "";

        /// <summary>False: this is a player. The start program or a test may set it.</summary>
        public static bool isEditor;

        /// <summary>
        /// Gives the system temp folder, whereas Unity gives a folder set aside for the app.
        /// </summary>
        public static string persistentDataPath { get { return System.IO.Path.GetTempPath().TrimEnd(System.IO.Path.DirectorySeparatorChar); } }

        public static void LoadLevel(string name) { StandIn.Load(name, false); }
        public static void LoadLevelAdditive(string name) { StandIn.Load(name, true); }
        /// <summary>
        /// Only prints; Unity opens the link.
        /// </summary>
        public static void OpenURL(string url) { StandIn.Print("OpenURL " + url); }

        public static void CaptureScreenshot(string filename, int superSize)
        {
            // Only prints the request; Unity writes an image file.
            StandIn.Print("CaptureScreenshot " + filename + " x" + superSize);
        }

        public static void Quit()
        {
            StandIn.Print("Quit");
            StandIn.QuitRequested = true;
        }
    }

    public static class Resources
    {
        public static Object Load(string path) { return StandIn.LoadAsset(path); }
    }

    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        public static int GetInt(string key, int defaultValue = 0)
        {
            object value;
            return _values.TryGetValue(key, out value) && value is int ? (int)value : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0)
        {
            object value;
            return _values.TryGetValue(key, out value) && value is float ? (float)value : defaultValue;
        }

        public static void SetInt(string key, int value) { _values[key] = value; }
        public static void SetFloat(string key, float value) { _values[key] = value; }
        public static void DeleteAll() { _values.Clear(); }
    }

    public static class Debug
    {
        public static void Log(object message) { StandIn.Print(message == null ? "Null" : message.ToString()); }
    }

    public struct Touch
    {
        public Vector2 position;
    }

    public static class Screen
    {
        public static int width = 1280, height = 720;
    }

    public static class Input
    {
        public static Touch[] touches = new Touch[0];
        public static Vector3 mousePosition;

        public static int touchCount { get { return touches.Length; } }
        public static bool GetKeyDown(KeyCode key) { return StandIn.down.Contains(key.ToString()); }
        public static bool GetKeyUp(KeyCode key) { return StandIn.up.Contains(key.ToString()); }
        public static bool GetButtonDown(string buttonName) { return StandIn.down.Contains(buttonName); }
        public static bool GetButtonUp(string buttonName) { return StandIn.up.Contains(buttonName); }
    }

    public static class GUI
    {
        public static Color color = Color.white;

        /// <summary>True in the OnGUI pass after the start program clicked the button with this text.</summary>
        public static bool Button(Rect position, string text)
        {
            StandIn.GuiLabels.Add(text + " at (" + position.x + ", " + position.y + ")");
            return StandIn.guiClicks.Remove(text);
        }

        public static float VerticalScrollbar(Rect position, float value, float size, float topValue, float bottomValue)
        {
            // Always returns the value passed in, as if it were never dragged; Unity returns the
            // value moved by the user's drag.
            return value;
        }
    }

    public static class GUILayout
    {
        public static void Label(string text) { StandIn.GuiLabels.Add(text); }
    }
}
