// Stand-in for Unity's pictures, sounds and devices (Texture2D, Sprite, AudioClip, AudioSource,
// Microphone, WebCamTexture, Camera, Gizmos, GUIText, colliders): a plain headless replacement,
// not Unity. Nothing is drawn or heard; pictures and clips hold real data.
using System;
using System.IO;

namespace UnityEngine
{
    public enum TextureFormat { ARGB32, RGB24, RGBA32, ARGB4444, RGB565, Alpha8 }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        internal byte[] rgba;
        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, false) { }
        /// <summary>
        /// The format and mipmap arguments are ignored: pixels are always kept as four bytes each
        /// in RGBA order, unlike Unity, which stores the asked format.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipmap) { Resize(width, height); }
        void Resize(int w, int h) { width = w; height = h; rgba = new byte[w * h * 4]; }
        /// <summary>Reads the screen: there is none, so the picture is blank (white) at the rectangle's size.</summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
            // The destination offset is ignored and the whole texture is filled, unlike Unity,
            // which writes the read block at destX, destY.
            if (width < (int)source.width || height < (int)source.height) Resize((int)source.width, (int)source.height);
            for (int i = 0; i < rgba.Length; i++) rgba[i] = 255;
        }
        public void Apply() { }
        public Color[] GetPixels()
        {
            Color[] c = new Color[width * height];
            for (int i = 0; i < c.Length; i++) c[i] = new Color(rgba[i * 4] / 255f, rgba[i * 4 + 1] / 255f, rgba[i * 4 + 2] / 255f, rgba[i * 4 + 3] / 255f);
            return c;
        }
        public void SetPixels(Color[] c)
        {
            for (int i = 0; i < c.Length && i * 4 < rgba.Length; i++)
            {
                rgba[i * 4] = (byte)(c[i].r * 255); rgba[i * 4 + 1] = (byte)(c[i].g * 255);
                rgba[i * 4 + 2] = (byte)(c[i].b * 255); rgba[i * 4 + 3] = (byte)(c[i].a * 255);
            }
        }
        /// <summary>Decodes a PNG or JPEG; false (and an 8x8 blank) for anything else.</summary>
        public bool LoadImage(byte[] data)
        {
            try
            {
                StbImageSharp.ImageResult img = StbImageSharp.ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
                // Rows come out in the decoder's order, top row first, so GetPixels here starts at
                // the top-left corner, unlike Unity, whose pixel arrays start at the bottom row.
                width = img.Width; height = img.Height; rgba = img.Data;
                return true;
            }
            catch (Exception) { Resize(8, 8); return false; }
        }
        public byte[] EncodeToPNG()
        {
            using (MemoryStream ms = new MemoryStream())
            {
                new StbImageWriteSharp.ImageWriter().WritePng(rgba, width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, ms);
                return ms.ToArray();
            }
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { texture = texture, rect = rect, name = texture?.name }; }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) { return Create(texture, rect, pivot); }
    }

    public class AudioClip : Object
    {
        internal float[] data = new float[0];
        public int channels { get; private set; } = 1;
        public int frequency { get; private set; } = 44100;
        public int samples { get { return data.Length / Math.Max(channels, 1); } }
        public float length { get { return frequency == 0 ? 0 : (float)samples / frequency; } }
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, channels = channels, frequency = frequency, data = new float[lengthSamples * channels] };
        }
        public bool GetData(float[] buffer, int offsetSamples)
        {
            Array.Copy(data, offsetSamples * channels, buffer, 0, Math.Min(buffer.Length, data.Length - offsetSamples * channels));
            return true;
        }
        public bool SetData(float[] buffer, int offsetSamples)
        {
            Array.Copy(buffer, 0, data, offsetSamples * channels, Math.Min(buffer.Length, data.Length - offsetSamples * channels));
            return true;
        }
        /// <summary>Reads a WAV file's samples; an empty clip for anything else.</summary>
        internal static AudioClip FromWav(byte[] bytes, string name)
        {
            try
            {
                using (NAudio.Wave.WaveFileReader reader = new NAudio.Wave.WaveFileReader(new MemoryStream(bytes)))
                {
                    NAudio.Wave.ISampleProvider provider = NAudio.Wave.WaveExtensionMethods.ToSampleProvider(reader);
                    float[] all = new float[reader.SampleCount * reader.WaveFormat.Channels];
                    int read = provider.Read(all, 0, all.Length);
                    AudioClip clip = Create(name, read / reader.WaveFormat.Channels, reader.WaveFormat.Channels, reader.WaveFormat.SampleRate, false);
                    Array.Copy(all, clip.data, read);
                    return clip;
                }
            }
            catch (Exception) { return Create(name, 0, 1, 44100, false); }
        }
    }

    /// <summary>Plays to no device: only keeps time, so isPlaying ends after the clip's length.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1;
        public bool playOnAwake;
        float startedAt = -1;
        public bool isPlaying { get { return startedAt >= 0 && clip != null && (loop || Time.unscaledTime - startedAt < clip.length); } }
        public void Play() { startedAt = Time.unscaledTime; }
        public void Stop() { startedAt = -1; }
        public void Pause() { startedAt = -1; }
        public void PlayOneShot(AudioClip c) { }
        internal protected override string Describe() { return isPlaying ? "playing " + clip.name : null; }
    }

    public static class Microphone
    {
        /// <summary>
        /// Always reports one device named Microphone, unlike Unity, which lists the machine's
        /// devices and may list none.
        /// </summary>
        public static string[] devices { get { return new[] { "Microphone" }; } }
        /// <summary>Records silence: a clip of the asked length and rate.</summary>
        public static AudioClip Start(string device, bool loop, int lengthSec, int frequency)
        {
            return AudioClip.Create("Microphone", lengthSec * frequency, 1, frequency, false);
        }
        public static void End(string device) { }
        public static void GetDeviceCaps(string device, out int minFreq, out int maxFreq) { minFreq = 0; maxFreq = 0; }
    }

    public struct WebCamDevice
    {
        public string name { get { return "Camera"; } }
    }

    /// <summary>One camera whose frames are blank.</summary>
    public class WebCamTexture : Texture
    {
        public static WebCamDevice[] devices { get { return new[] { new WebCamDevice() }; } }
        public string deviceName;
        public bool isPlaying { get; private set; }
        public WebCamTexture() { width = 640; height = 480; }
        public WebCamTexture(string device) : this() { deviceName = device; }
        public WebCamTexture(string device, int w, int h) { deviceName = device; width = w; height = h; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public Color[] GetPixels()
        {
            Color[] c = new Color[width * height];
            for (int i = 0; i < c.Length; i++) c[i] = Color.white;
            return c;
        }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 1;
        public float aspect = 16f / 9f;
        /// <summary>
        /// Takes the first active object tagged MainCamera without checking that its camera is
        /// enabled, unlike Unity, which only returns an enabled camera.
        /// </summary>
        public static Camera main { get { return GameObject.FindWithTag("MainCamera")?.GetComponent<Camera>(); } }
    }

    public static class Gizmos
    {
        public static Color color;
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
    }

    public class GUIText : Behaviour
    {
        public string text = string.Empty;
    }

    public class Collider : Behaviour
    {
        internal protected override string Describe() { return enabled ? null : "(collider off)"; }
    }
    public class BoxCollider : Collider { }
    public class Collider2D : Behaviour
    {
        internal protected override string Describe() { return enabled ? null : "(collider off)"; }
    }
    public class BoxCollider2D : Collider2D { }
    public struct RaycastHit2D
    {
        public Collider2D collider;
    }
}
