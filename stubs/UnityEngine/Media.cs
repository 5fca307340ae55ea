// Stand-in for the Unity engine's renderer, audio, video, textures, profiler and WWWForm, and the namespaces
// SceneManagement, Networking and Rendering with one empty class each: plain objects that keep what they are given
// (no drawing, no sound); Texture2D.EncodeToPNG writes a real PNG of its blank pixels.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public class Sprite : Object { }
    public class AudioClip : Object { }
    public class Shader : Object { }
    public class Texture : Object { }

    public class ShaderVariantCollection : Object
    {
        public void WarmUp() { }
    }

    public class Material : Object
    {
        Dictionary<string, object> values = new Dictionary<string, object>();
        public void SetFloat(string name, float value) { values[name] = value; }
        public void SetColor(string name, Color value) { values[name] = value; }
        public void SetTextureOffset(string name, Vector2 value) { values[name + "_ST"] = value; }
        public Vector2 GetTextureOffset(string name)
        {
            object v;
            return values.TryGetValue(name + "_ST", out v) ? (Vector2)v : Vector2.zero;
        }
    }

    public class Renderer : Component
    {
        Material m_Material;
        public Material material { get { return m_Material ?? (m_Material = new Material()); } set { m_Material = value; } }
    }

    public class LineRenderer : Renderer
    {
        [SerializeField] Vector3[] m_Positions = new Vector3[0];
        public float startWidth = 1, endWidth = 1;

        public int positionCount
        {
            get { return m_Positions.Length; }
            set { Array.Resize(ref m_Positions, value); }
        }
        public void SetPosition(int index, Vector3 position) { m_Positions[index] = position; }
        public Vector3 GetPosition(int index) { return m_Positions[index]; }
        public void SetPositions(Vector3[] positions) { Array.Copy(positions, m_Positions, Math.Min(positions.Length, m_Positions.Length)); }
    }

    public class Texture2D : Texture
    {
        public int width { get; private set; }
        public int height { get; private set; }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }

        // Reads the active render texture's pixels; nothing is rendered, so they stay blank.
        public void ReadPixels(Rect source, int destX, int destY) { }
        public void Apply() { }

        /// <summary>A PNG of the texture's pixels, all blank (opaque black) since nothing is rendered.</summary>
        public byte[] EncodeToPNG()
        {
            MemoryStream raw = new MemoryStream();
            using (ZLibStream z = new ZLibStream(raw, CompressionLevel.Fastest, true))
                for (int y = 0; y < height; y++)
                    z.Write(new byte[1 + width * 3], 0, 1 + width * 3);
            MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            byte[] header = new byte[13];
            WriteInt(header, 0, width);
            WriteInt(header, 4, height);
            header[8] = 8;
            header[9] = 2;
            Chunk(png, "IHDR", header);
            Chunk(png, "IDAT", raw.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void WriteInt(byte[] b, int at, long v)
        {
            for (int i = 0; i < 4; i++)
                b[at + i] = (byte)(v >> (24 - 8 * i));
        }

        static void Chunk(Stream s, string type, byte[] data)
        {
            byte[] head = new byte[8];
            WriteInt(head, 0, data.Length);
            for (int i = 0; i < 4; i++)
                head[4 + i] = (byte)type[i];
            uint crc = 0xffffffff;
            foreach (byte b in ConcatFrom(head, 4, data))
            {
                crc ^= b;
                for (int k = 0; k < 8; k++)
                    crc = (crc & 1) != 0 ? 0xedb88320 ^ (crc >> 1) : crc >> 1;
            }
            byte[] tail = new byte[4];
            WriteInt(tail, 0, ~crc);
            s.Write(head, 0, 8);
            s.Write(data, 0, data.Length);
            s.Write(tail, 0, 4);
        }

        static IEnumerable<byte> ConcatFrom(byte[] a, int from, byte[] b)
        {
            for (int i = from; i < a.Length; i++)
                yield return a[i];
            foreach (byte x in b)
                yield return x;
        }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active;
        public RenderTexture(int width, int height, int depth) { }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool loop, playOnAwake = true;
        public float reverbZoneMix = 1;
        public Audio.AudioMixerGroup outputAudioMixerGroup;
        public bool isPlaying { get; private set; }
        bool paused;

        public void Play() { isPlaying = clip != null; paused = false; }
        public void Stop() { isPlaying = false; paused = false; }
        public void Pause() { paused = isPlaying; isPlaying = false; }
        public void UnPause() { isPlaying = isPlaying || paused; paused = false; }
    }

    public class WWWForm
    {
        internal Dictionary<string, byte[]> data = new Dictionary<string, byte[]>();
        public void AddBinaryData(string fieldName, byte[] contents, string fileName) { data[fieldName] = contents; }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixerGroup : Object { }

    /// <summary>A mixer keeps its exposed parameters.</summary>
    public class AudioMixer : Object
    {
        Dictionary<string, float> parameters = new Dictionary<string, float>();
        public bool SetFloat(string name, float value) { parameters[name] = value; return true; }
        public bool GetFloat(string name, out float value) { return parameters.TryGetValue(name, out value); }
        public AudioMixerSnapshot FindSnapshot(string name) { return new AudioMixerSnapshot { name = name }; }
    }

    public class AudioMixerSnapshot : Object
    {
        public void TransitionTo(float timeToReach) { }
    }
}

namespace UnityEngine.Video
{
    public class VideoPlayer : MonoBehaviour
    {
        public delegate void EventHandler(VideoPlayer source);
        public event EventHandler prepareCompleted;
        public string url;
        public bool isPrepared { get; private set; }
        public bool isPlaying { get; private set; }

        /// <summary>Prepared on the next frame, when prepareCompleted is raised.</summary>
        public void Prepare()
        {
            isPrepared = false;
            StartCoroutine(Prepared());
        }

        System.Collections.IEnumerator Prepared()
        {
            yield return null;
            isPrepared = true;
            if (prepareCompleted != null)
                prepareCompleted(this);
        }

        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; isPrepared = false; }
    }
}

namespace UnityEngine.Profiling
{
    public static class Profiler
    {
        public static long GetMonoHeapSizeLong() { return GC.GetGCMemoryInfo().HeapSizeBytes; }
        public static long GetMonoUsedSizeLong() { return GC.GetTotalMemory(false); }
    }
}

namespace UnityEngine.SceneManagement { class SceneManager { } }
namespace UnityEngine.Networking { class UnityWebRequest { } }
namespace UnityEngine.Rendering { class GraphicsSettings { } }
