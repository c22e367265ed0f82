// Stand-in for the Unity engine (UnityEngine): values, 2D physics, sound, placeholders for art, saved
// preferences and the device. Only the members that the scripts, the scenes and the host use.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y) { this.x = x; this.y = y; }

        public static Vector2 zero { get { return new Vector2(0, 0); } }
        public static Vector2 right { get { return new Vector2(1, 0); } }
        public static Vector2 left { get { return new Vector2(-1, 0); } }

        public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
        public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
        public static Vector2 operator /(Vector2 a, float d) { return new Vector2(a.x / d, a.y / d); }
        public static bool operator ==(Vector2 a, Vector2 b) { return a.x == b.x && a.y == b.y; }
        public static bool operator !=(Vector2 a, Vector2 b) { return !(a == b); }
        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
        public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y) : this(x, y, 0) { }
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 one { get { return new Vector3(1, 1, 1); } }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        public static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return a + (b - a) * t; }
        public static float Distance(Vector3 a, Vector3 b) { Vector3 d = b - a; return (float)Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z); }

        public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:0.00}, {1:0.00})", x, y); }
    }

    public struct Quaternion
    {
        public float x, y, z, w;

        public static Quaternion identity { get { return new Quaternion { w = 1 }; } }

        /// <summary>Unity's order: z, then x, then y, in degrees.</summary>
        public static Quaternion Euler(float x, float y, float z)
        {
            double r = Math.PI / 360;
            double sx = Math.Sin(x * r), cx = Math.Cos(x * r), sy = Math.Sin(y * r), cy = Math.Cos(y * r), sz = Math.Sin(z * r), cz = Math.Cos(z * r);
            return new Quaternion
            {
                x = (float)(sx * cy * cz + cx * sy * sz),
                y = (float)(cx * sy * cz - sx * cy * sz),
                z = (float)(cx * cy * sz - sx * sy * cz),
                w = (float)(cx * cy * cz + sx * sy * sz)
            };
        }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b) : this(r, g, b, 1) { }
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }

        public static Color black { get { return new Color(0, 0, 0); } }
        public static Color white { get { return new Color(1, 1, 1); } }
        public static Color red { get { return new Color(1, 0, 0); } }
        public static Color blue { get { return new Color(0, 0, 1); } }
        public static Color yellow { get { return new Color(1, 0.92f, 0.016f); } }

        public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "RGBA({0:0.###}, {1:0.###}, {2:0.###}, {3:0.###})", r, g, b, a); }
    }

    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public static class Random
    {
        static System.Random generator = new System.Random();

        public static void InitState(int seed) { generator = new System.Random(seed); }

        /// <summary>max is excluded.</summary>
        public static int Range(int min, int max) { return generator.Next(min, max); }

        /// <summary>max is included.</summary>
        public static float Range(float min, float max) { return min + (max - min) * generator.Next(0, (1 << 24) + 1) / (1 << 24); }
    }

    /// <summary>Kept in a text file (PLAYERPREFS, else playerprefs.txt here), so values last from one launch to the next.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;

        static string FilePath { get { return Environment.GetEnvironmentVariable("PLAYERPREFS") ?? "playerprefs.txt"; } }

        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                {
                    values = File.Exists(FilePath)
                        ? File.ReadAllLines(FilePath).Select(line => line.Split('\t')).Where(p => p.Length == 2).ToDictionary(p => p[0], p => p[1])
                        : new Dictionary<string, string>();
                }
                return values;
            }
        }

        public static int GetInt(string key, int defaultValue)
        {
            string value;
            return Values.TryGetValue(key, out value) && value.StartsWith("i:") ? int.Parse(value.Substring(2), CultureInfo.InvariantCulture) : defaultValue;
        }

        public static string GetString(string key, string defaultValue)
        {
            string value;
            return Values.TryGetValue(key, out value) && value.StartsWith("s:") ? value.Substring(2) : defaultValue;
        }

        public static void SetInt(string key, int value) { Set(key, "i:" + value.ToString(CultureInfo.InvariantCulture)); }

        public static void SetString(string key, string value) { Set(key, "s:" + value); }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }

        static void Set(string key, string value)
        {
            Values[key] = value;
            Save();
        }

        static void Save()
        {
            File.WriteAllLines(FilePath, Values.Select(p => p.Key + "\t" + p.Value));
        }
    }

    public enum SystemLanguage { English, Japanese }

    public static class Application
    {
        public static int targetFrameRate = -1;

        /// <summary>Japanese when the machine's UI culture is (LANG=ja_JP...), else English.</summary>
        public static SystemLanguage systemLanguage
        {
            get { return CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "ja" ? SystemLanguage.Japanese : SystemLanguage.English; }
        }

        public static void OpenURL(string url)
        {
            Console.WriteLine("open URL: " + url);
        }
    }

    public static class Screen
    {
        public static int width { get { return 750; } }
        public static int height { get { return 1334; } }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float mass = 1;

        /// <summary>As one physics step of 0.02 s under a steady force.</summary>
        public void AddForce(Vector2 force)
        {
            velocity = velocity + force / mass * 0.02f;
        }
    }

    public class PhysicsMaterial2D : Object
    {
        public float friction;
        public float bounciness;
    }

    public class CircleCollider2D : Behaviour
    {
        public PhysicsMaterial2D sharedMaterial;
    }

    public class Collision2D
    {
        public GameObject gameObject { get; }

        public Collision2D(GameObject other) { gameObject = other; }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Animator : Behaviour
    {
    }

    /// <summary>Each sound started prints one line.</summary>
    public class AudioSource : Behaviour
    {
        public float volume = 1;
        public AudioClip clip;
        public bool isPlaying { get; private set; }
        public bool isPaused { get; private set; }

        /// <summary>Starts the clip, if any; paused one-shots go on only with UnPause, as in Unity.</summary>
        public void Play()
        {
            if (clip != null)
            {
                isPaused = false;
                isPlaying = true;
                Report(clip);
            }
        }

        public void Pause() { isPaused = true; }

        public void UnPause() { isPaused = false; }

        public void Stop() { isPlaying = isPaused = false; }

        public void PlayOneShot(AudioClip oneShot) { Report(oneShot); }

        void Report(AudioClip sound)
        {
            Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "sound: {0} at volume {1:0.##}", sound.name, volume));
        }
    }

    /// <summary>Blank placeholder with a name.</summary>
    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    /// <summary>Blank placeholder with a name.</summary>
    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    /// <summary>Blank placeholder with a name.</summary>
    public class Material : Object
    {
        public Material(string name) { this.name = name; }
    }

    public enum TextureFormat { RGB24 }

    /// <summary>A blank picture of the given size.</summary>
    public class Texture2D : Object
    {
        public int width { get; }
        public int height { get; }

        public Texture2D(int width, int height, TextureFormat format, bool mipChain)
        {
            this.width = width;
            this.height = height;
        }

        public void ReadPixels(Rect source, int destX, int destY) { }

        public void Apply() { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class MultilineAttribute : Attribute
    {
    }
}
