// Stand-in for the Unity engine (UnityEngine): resources, assets, audio, canvas group, logging, application, JSON.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public static class Resources
    {
        internal static Dictionary<string, Object> reg = new Dictionary<string, Object>();

        public static Object Load(string path) => path != null && reg.TryGetValue(path, out var o) ? o : null;

        /// <summary>
        /// Asking for a Sprite returns a new Sprite for any non-null path here, even with nothing
        /// at that path. Unity returns null in that case.
        /// </summary>
        public static Object Load(string path, Type type) =>
            type == typeof(Sprite) ? (path == null ? null : new Sprite { name = path }) : Load(path);

        public static T Load<T>(string path) where T : Object
        {
            // Any non-null path gives a new AudioClip here, unlike Unity, which returns null when
            // no asset exists.
            if (typeof(T) == typeof(AudioClip)) return path == null ? null : (T)(Object)new AudioClip { name = path };
            if (typeof(T) != typeof(TextAsset)) return Load(path) as T;
            if (path == null) return null;
            var full = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            var dir = Path.GetDirectoryName(full);
            var file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(full) + ".*").OrderBy(f => f).FirstOrDefault() : null;
            return file == null ? null : (T)(Object)new TextAsset { name = path, text = File.ReadAllText(file) };
        }
    }

    public class AudioClip : Object { }
    public class Sprite : Object { }
    public class TextAsset : Object { public string text; }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop, isPlaying;
        public float volume = 1;
        /// <summary>
        /// Play and Stop only flip isPlaying here. Unity actually plays the clip.
        /// </summary>
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class CanvasGroup : Component { public float alpha = 1; }

    public class AndroidJavaObject { }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
    }

    public static class Application
    {
        public static string persistentDataPath => Directory.CreateDirectory(Engine.DataPath).FullName;
        public static void Quit() => Engine.QuitRequested = true;
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier => Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName))).ToLowerInvariant();
    }

    public static class JsonUtility
    {
        static JsonSerializerOptions plain = new JsonSerializerOptions { IncludeFields = true };
        static JsonSerializerOptions pretty = new JsonSerializerOptions { IncludeFields = true, WriteIndented = true };
        public static string ToJson(object obj, bool prettyPrint = false) => JsonSerializer.Serialize(obj, obj.GetType(), prettyPrint ? pretty : plain);
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, plain);
    }
}
