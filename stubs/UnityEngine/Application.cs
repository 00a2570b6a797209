// Stand-in for the Unity engine: Application, RuntimePlatform, Screen, Resources and TextAsset.
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11
    }

    public static class Application
    {
        /// <summary>
        /// Fixed at Android here; Unity reports the running platform.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        /// <summary>The scene last passed to SceneManager.LoadScene.</summary>
        public static string loadedLevelName { get; internal set; } = "";
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed here; Unity reports the actual screen or window size.
        /// </summary>
        public static int width { get { return 1280; } }
        public static int height { get { return 720; } }
    }

    public class TextAsset : Object
    {
        readonly byte[] data;

        internal TextAsset(string name, byte[] data) { this.name = name; this.data = data; }

        public string text { get { return System.Text.Encoding.UTF8.GetString(data); } }
        public byte[] bytes { get { return data; } }
        public override string ToString() { return text; }
    }

    public static class Resources
    {
        /// <summary>Reads Resources/&lt;path&gt;.* next to the program (a TextAsset); null when absent.</summary>
        static Object Load(string path, Type type)
        {
            // Only TextAsset loads can succeed here; Unity also loads other asset types.
            if (!type.IsAssignableFrom(typeof(TextAsset))) return null;
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            string dir = Path.GetDirectoryName(file);
            if (!Directory.Exists(dir)) return null;
            foreach (string f in Directory.GetFiles(dir, Path.GetFileName(file) + ".*"))
                if (Path.GetFileNameWithoutExtension(f) == Path.GetFileName(file) && !f.EndsWith(".meta"))
                    return new TextAsset(Path.GetFileName(file), File.ReadAllBytes(f));
            return null;
        }
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
    }
}
