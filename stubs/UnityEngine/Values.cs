// Stand-in for the Unity engine's value types, settings store, platform facts, drawing, sound and
// web requests. Not Unity: drawing and sound have no device here, so they only keep or print what
// they are given.
using System;
using System.Collections.Generic;
using System.Net.Http;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);

        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            Vector3 d = target - current;
            float length = MathF.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
            if (length <= maxDistanceDelta || length == 0)
            {
                return target;
            }
            float k = maxDistanceDelta / length;
            return new Vector3(current.x + d.x * k, current.y + d.y * k, current.z + d.z * k);
        }

        public override string ToString() => $"({x:0.0}, {y:0.0}, {z:0.0})";
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }

    public struct Quaternion
    {
        public static Quaternion identity => new Quaternion();
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color white => new Color(1, 1, 1, 1);
        public static bool operator ==(Color x, Color y) => x.Equals(y);
        public static bool operator !=(Color x, Color y) => !x.Equals(y);
        public override bool Equals(object o) => o is Color c && c.r == r && c.g == g && c.b == b && c.a == a;
        public override int GetHashCode() => HashCode.Combine(r, g, b, a);
    }

    public struct Color32
    {
        public byte r, g, b, a;

        public Color32(byte r, byte g, byte b, byte a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static implicit operator Color(Color32 c) => new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
    }

    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
    }

    public static class Mathf
    {
        public static float Abs(float f) => Math.Abs(f);
        public static int Abs(int i) => Math.Abs(i);
    }

    /// <summary>In memory for the process.</summary>
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static bool HasKey(string key) => values.ContainsKey(key);
        public static void DeleteAll() => values.Clear();
        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out object v) ? (int)v : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => values.TryGetValue(key, out object v) ? (float)v : defaultValue;
        public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out object v) ? (string)v : defaultValue;
        public static void SetInt(string key, int value) => values[key] = value;
        public static void SetFloat(string key, float value) => values[key] = value;
        public static void SetString(string key, string value) => values[key] = value;
    }

    public enum SystemLanguage
    {
        English,
        Russian,
        Ukrainian
    }

    public static class Application
    {
        /// <summary>Follows the LANG environment setting: uk… Ukrainian, ru… Russian, else English.</summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                string lang = Environment.GetEnvironmentVariable("LANG") ?? "";
                return lang.StartsWith("uk") ? SystemLanguage.Ukrainian : lang.StartsWith("ru") ? SystemLanguage.Russian : SystemLanguage.English;
            }
        }
    }

    public class Renderer : Component
    {
    }

    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
        public Sprite sprite;
    }

    public class TextMesh : Component
    {
        public string text = "";
    }

    public class Sprite : Object
    {
        /// <summary>
        /// Ignores the texture, rectangle and pivot and returns a sprite tied to none of them,
        /// whereas Unity's Sprite.Create builds the sprite from that region of the texture.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { name = "" };
    }

    public class Texture2D : Object
    {
        public int width, height;
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Component
    {
        public void PlayOneShot(AudioClip clip) => Console.WriteLine("sound: " + clip?.name);
    }

    /// <summary>A real HTTP GET, done when constructed.</summary>
    public class WWW : IDisposable
    {
        private static readonly HttpClient client = new HttpClient();
        public string text = "", error;
        public Texture2D texture;

        /// <summary>
        /// Blocks until the whole answer is in; Unity's WWW starts the download and finishes it
        /// over later frames, and callers wait by yielding it or checking isDone.
        /// </summary>
        public WWW(string url)
        {
            try
            {
                HttpResponseMessage response = client.GetAsync(url).GetAwaiter().GetResult();
                byte[] bytes = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
                text = System.Text.Encoding.UTF8.GetString(bytes);
                error = response.IsSuccessStatusCode ? null : ((int)response.StatusCode).ToString();
                // A PNG's width and height stand big-endian at bytes 16 and 20 of its header.
                if (bytes.Length > 24 && bytes[1] == 'P' && bytes[2] == 'N' && bytes[3] == 'G')
                {
                    texture = new Texture2D { width = bytes[16] << 24 | bytes[17] << 16 | bytes[18] << 8 | bytes[19], height = bytes[20] << 24 | bytes[21] << 16 | bytes[22] << 8 | bytes[23] };
                }
            }
            catch (Exception e)
            {
                error = e.Message;
            }
        }

        /// <summary>The answer is read whole when constructed, so nothing is left to release.</summary>
        public void Dispose()
        {
        }
    }
}
