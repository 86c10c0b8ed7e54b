// Stand-in for Unity's drawing and sound components, assets, Resources and PlayerPrefs. What draws
// or sounds only keeps its state for the host to print; Resources reads the files beside the program.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class TextAsset : Object
    {
        public string text;
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        /// <summary>
        /// Starts as all zeros here, whereas Unity's SpriteRenderer starts white.
        /// </summary>
        public Color color;
    }

    public class Animation : Behaviour
    {
        /// <summary>The clip last played.</summary>
        public string played;

        public void Play(string animation) => played = animation;
    }

    public class AudioSource : Behaviour
    {
        /// <summary>The clip last played.</summary>
        public AudioClip played;

        public void PlayOneShot(AudioClip clip) => played = clip;
    }

    public class AnimationCurve
    {
        public readonly List<Vector2> keys = new List<Vector2>();

        public void AddKey(float time, float value) => keys.Add(new Vector2(time, value));
    }

    public struct GradientColorKey
    {
        public Color color;
        public float time;

        public GradientColorKey(Color color, float time)
        {
            this.color = color;
            this.time = time;
        }
    }

    public struct GradientAlphaKey
    {
        public float alpha;
        public float time;

        public GradientAlphaKey(float alpha, float time)
        {
            this.alpha = alpha;
            this.time = time;
        }
    }

    public class Gradient
    {
        public GradientColorKey[] colorKeys;
        public GradientAlphaKey[] alphaKeys;

        public void SetKeys(GradientColorKey[] colorKeys, GradientAlphaKey[] alphaKeys)
        {
            this.colorKeys = colorKeys;
            this.alphaKeys = alphaKeys;
        }
    }

    public class LineRenderer : Component
    {
        public AnimationCurve widthCurve;
        public Gradient colorGradient;
        public readonly Vector3[] positions = new Vector3[2];

        public void SetPosition(int index, Vector3 position) => positions[index] = position;
    }

    public static class Resources
    {
        /// <summary>Reads Resources/path.* beside the program; null when there is no such file.</summary>
        public static Object Load(string path, Type type)
        {
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            string[] files = Directory.Exists(folder) ? Directory.GetFiles(folder, Path.GetFileName(path) + ".*") : new string[0];
            if (files.Length == 0) return null;
            // Any file with the name gives an asset of the requested type, even a file of another
            // kind, whereas Unity gives null when the type does not match. Only a TextAsset gets
            // the file's contents.
            Object asset = (Object)Activator.CreateInstance(type);
            asset.name = Path.GetFileName(path);
            if (asset is TextAsset textAsset) textAsset.text = File.ReadAllText(files[0]);
            return asset;
        }

        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
    }

    /// <summary>Kept in memory for the life of the program.</summary>
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static int GetInt(string key, int defaultValue) => values.TryGetValue(key, out object v) ? (int)v : defaultValue;
        public static void SetInt(string key, int value) => values[key] = value;
        public static float GetFloat(string key, float defaultValue) => values.TryGetValue(key, out object v) ? (float)v : defaultValue;
        public static void SetFloat(string key, float value) => values[key] = value;
    }
}
