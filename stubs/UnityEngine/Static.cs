// Stand-in for part of the Unity engine: the static services that src/ calls. The host sets the
// mouse and steps the frames through Engine.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static float time
        {
            get { return Engine.frame * Engine.step; }
        }

        public static float deltaTime
        {
            get { return Engine.step; }
        }
    }

    public static class Input
    {
        internal static bool held;
        internal static bool pressed;
        internal static bool released;
        public static Vector3 mousePosition { get; internal set; }

        public static bool GetMouseButton(int button)
        {
            return button == 0 && held;
        }

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && pressed;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return button == 0 && released;
        }
    }

    public static class Screen
    {
        public static int width { get; private set; }
        public static int height { get; private set; }

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }

    public static class Application
    {
        public static int loadedLevel { get; internal set; }

        /// <summary>At the end of the frame every object is destroyed and the level's builder runs again.</summary>
        public static void LoadLevel(int index)
        {
            Engine.levelToLoad = index;
        }
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        public static Object Load(string path)
        {
            return assets.TryGetValue(path, out Object asset) ? asset : null;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }
}
