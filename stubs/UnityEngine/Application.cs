// Stand-in for the Unity engine (not the engine): Application, Screen, Debug, Resources and
// LayerMask. What would leave the game (URLs, JavaScript, level loads, resolution changes, quitting,
// log messages) is printed through the host and nothing is opened. Written from what the game calls
// and the engine's public documentation.
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11,
        LinuxPlayer = 13, WebGLPlayer = 17
    }

    public static class Application
    {
        public static string loadedLevelName { get; internal set; }
        public static bool isWebPlayer { get { return Host.webPlayer; } }
        /// <summary>
        /// Fixed in this stub; Unity reports whether the editor is running and the actual platform.
        /// </summary>
        public static bool isEditor { get { return false; } }
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }

        public static void LoadLevel(string name)
        {
            Host.Print("LoadLevel", name);
            Host.RequestLoad(name);
        }

        /// <summary>
        /// Only printed in this stub; Unity opens the URL, runs the script in the hosting page and
        /// quits the player.
        /// </summary>
        public static void OpenURL(string url) { Host.Print("OpenURL", url); }
        public static void ExternalEval(string script) { Host.Print("ExternalEval", script); }
        public static void Quit() { Host.Print("Quit", "the player would close"); }
    }

    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
        public int refreshRate { get; set; }
    }

    public static class Screen
    {
        public static int width { get; internal set; }
        public static int height { get; internal set; }
        public static bool fullScreen { get; set; }
        public static Resolution[] resolutions { get; internal set; }

        internal static void Reset()
        {
            width = 1920;
            height = 1080;
            fullScreen = false;
            resolutions = new[] { new Resolution { width = 1920, height = 1080, refreshRate = 60 } };
        }

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Host.Print("SetResolution", width + "x" + height + (fullscreen ? " fullscreen" : " windowed"));
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Host.Print("Log", message); }
        public static void LogWarning(object message) { Host.Print("Warning", message); }
        public static void LogError(object message) { Host.Print("Error", message); }
        public static void LogException(Exception exception) { Host.Print("Exception", exception); }
        /// <summary>
        /// These draw nothing here, unlike Unity.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    // Loads text assets from the Resources folder beside the game's build output.
    public static class Resources
    {
        /// <summary>
        /// Only text files named path plus .txt become assets here; Unity loads any asset type
        /// packed from a Resources folder.
        /// </summary>
        public static Object Load(string path)
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
            return File.Exists(file) ? new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) } : null;
        }

    }

    // Layer names come from the host's table: the engine's built-in layers and the project's own.
    public struct LayerMask
    {
        int mask;

        public int value { get { return mask; } set { mask = value; } }
        public static implicit operator int(LayerMask m) { return m.mask; }
        public static implicit operator LayerMask(int intVal) { return new LayerMask { mask = intVal }; }

        public static int NameToLayer(string layerName)
        {
            return string.IsNullOrEmpty(layerName) ? -1 : Array.IndexOf(Host.layerNames, layerName);
        }

        public static string LayerToName(int layer) { return layer >= 0 && layer < 32 ? Host.layerNames[layer] : ""; }
    }
}
