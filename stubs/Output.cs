// Stands in for Unity's sound, immediate GUI and PlayerPrefs: the speaker and the screen are standard output,
// PlayerPrefs a text file in the working directory.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class AudioClip : Object { }

    public class AudioSource : Component
    {
        public float pitch = 1f;
        /// <summary>
        /// Only the clip's name is written: volumeScale and pitch are ignored, unlike Unity, which
        /// plays at both.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale) => Console.WriteLine($"sound: {clip.name}");
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color yellow => new Color(1f, 0.92f, 0.016f, 1f);
        public static Color white => new Color(1f, 1f, 1f, 1f);
        public static Color green => new Color(0f, 1f, 0f, 1f);
    }

    public enum FontStyle { Bold }

    public struct Rect
    {
        /// <summary>
        /// The arguments are dropped, so a Label's position has no effect here.
        /// </summary>
        public Rect(float x, float y, float width, float height) { }
    }

    public class GUIStyleState
    {
        public Color textColor;
    }

    public class GUIStyle
    {
        public int fontSize;
        public FontStyle fontStyle;
        public GUIStyleState normal = new GUIStyleState();
    }

    public static class GUI
    {
        public static void Label(Rect position, string text, GUIStyle style) => Console.WriteLine(text);
    }

    // One "key=value" a line, read at the first use after a start, written by Save
    public static class PlayerPrefs
    {
        const string FileName = "PlayerPrefs.txt";
        static Dictionary<string, float> prefs;

        static Dictionary<string, float> Prefs => prefs ??= !File.Exists(FileName) ? new Dictionary<string, float>()
            : File.ReadAllLines(FileName).Select(line => line.Split('='))
                .ToDictionary(pair => pair[0], pair => float.Parse(pair[1], CultureInfo.InvariantCulture));

        public static float GetFloat(string key, float defaultValue) => Prefs.TryGetValue(key, out float value) ? value : defaultValue;
        public static void SetFloat(string key, float value) => Prefs[key] = value;
        public static void Save() =>
            File.WriteAllLines(FileName, Prefs.Select(pair => pair.Key + "=" + pair.Value.ToString("R", CultureInfo.InvariantCulture)));
        internal static void Reload() => prefs = null;
    }
}
