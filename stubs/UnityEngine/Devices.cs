// Stand-ins for Unity's devices and media: colliders, legacy Animation clips timed on the simulated
// clock, Animator, audio (play state, each Play logged), cameras and textures (a blank image) and
// the Android Java bridge (each call logged).
using System;
using System.IO;

namespace UnityEngine
{
    public class Collider : Component
    {
        bool _enabled = true;
        public bool enabled { get { return _enabled; } set { _enabled = value; } }
    }

    public class BoxCollider : Collider { }

    /// <summary>Plays a clip by name for its length (serialized per clip, default 0.5 s).</summary>
    public sealed class Animation : Behaviour
    {
        [Serializable]
        public class Clip
        {
            public string name;
            public float length = 0.5f;
        }

        public Clip[] clips;
        string _playing;
        float _end;

        public float Length(string clip)
        {
            foreach (var c in clips ?? new Clip[0]) if (c.name == clip) return c.length;
            return 0.5f;
        }

        public bool Play(string animation)
        {
            // A clip name that is not in clips still plays for 0.5 s and gives true, where Unity's
            // Animation.Play gives false for a clip it lacks.
            if (!gameObject.activeInHierarchy) return false;
            _playing = animation;
            _end = Time.time + Length(animation);
            return true;
        }

        public bool isPlaying { get { return _playing != null && Time.time < _end && gameObject.activeInHierarchy; } }
    }

    /// <summary>Takes triggers; nothing is animated.</summary>
    public sealed class Animator : Behaviour
    {
        public void SetTrigger(string name) { }
    }

    public sealed class AudioClip : Object
    {
        public float length = 1f;
    }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        float _end = -1f;
        public bool isPlaying { get { return Time.time < _end; } }
        public void Play() { _end = Time.time + (clip != null ? clip.length : 0f); Debug.Log("AudioSource: " + name + " plays"); }
        public void Stop() { _end = -1f; }
        public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
    }

    public class Material : Object { }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4 }

    public sealed class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        /// <summary>
        /// The format and mipmap arguments are ignored.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }
        /// <summary>
        /// Copies nothing, where Unity reads the pixels of the active render target into the
        /// texture.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY) { }

        /// <summary>A valid PNG of the texture's size, all black.</summary>
        public byte[] EncodeToPNG()
        {
            var ms = new MemoryStream();
            var w = new BinaryWriter(ms);
            w.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            var header = new MemoryStream();
            WriteBE(header, width); WriteBE(header, height);
            header.Write(new byte[] { 8, 2, 0, 0, 0 }, 0, 5);
            Chunk(ms, "IHDR", header.ToArray());
            var raw = new MemoryStream();
            using (var z = new System.IO.Compression.ZLibStream(raw, System.IO.Compression.CompressionLevel.Fastest, true))
                for (int y = 0; y < height; y++) z.Write(new byte[1 + width * 3], 0, 1 + width * 3);
            Chunk(ms, "IDAT", raw.ToArray());
            Chunk(ms, "IEND", new byte[0]);
            return ms.ToArray();
        }

        static void WriteBE(Stream s, int v) { s.Write(new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v }, 0, 4); }

        static void Chunk(Stream s, string type, byte[] data)
        {
            WriteBE(s, data.Length);
            var body = new byte[4 + data.Length];
            System.Text.Encoding.ASCII.GetBytes(type).CopyTo(body, 0);
            data.CopyTo(body, 4);
            s.Write(body, 0, body.Length);
            uint crc = 0xFFFFFFFF;
            foreach (var b in body)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
            WriteBE(s, (int)~crc);
        }
    }

    public sealed class RenderTexture : Texture
    {
        public RenderTexture() { width = 512; height = 512; }
        public static RenderTexture active { get; set; }
    }

    public sealed class Camera : Behaviour
    {
        /// <summary>
        /// Renders nothing, where Unity renders the camera's view.
        /// </summary>
        public void Render() { }

        /// <summary>A point on the screen, in pixels, as a fraction of the screen.</summary>
        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            // Divides by the whole screen and ignores the camera's viewport rectangle, which
            // Unity's conversion takes into account.
            return new Vector3(position.x / Screen.width, position.y / Screen.height, position.z);
        }
    }

    public class AndroidJavaObject
    {
        readonly string _className;

        public AndroidJavaObject(string className, params object[] args)
        {
            _className = className;
            Debug.Log("AndroidJavaObject: new " + className + "(" + string.Join(", ", args) + ")");
        }

        public void Call(string methodName, params object[] args) { Log(methodName, args); }
        public ReturnType Call<ReturnType>(string methodName, params object[] args) { Log(methodName, args); return New<ReturnType>(); }
        public ReturnType CallStatic<ReturnType>(string methodName, params object[] args) { Log(methodName, args); return New<ReturnType>(); }
        public FieldType GetStatic<FieldType>(string fieldName) { Log(fieldName, new object[0]); return New<FieldType>(); }

        void Log(string member, object[] args) { Debug.Log("AndroidJavaObject: " + _className + "." + member + "(" + string.Join(", ", args) + ")"); }

        /// <summary>
        /// Stands in for the Java result: an empty string, a fresh logged object named after the
        /// type, or the type's default value.
        /// </summary>
        static T New<T>()
        {
            if (typeof(T) == typeof(string)) return (T)(object)"";
            if (typeof(AndroidJavaObject).IsAssignableFrom(typeof(T))) return (T)(object)new AndroidJavaObject(typeof(T).Name);
            return default(T);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
