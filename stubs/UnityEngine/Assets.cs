// Stand-in for Unity's engine: asset and media types (TextAsset, Texture2D, Sprite, Material, audio, TextMesh).
using System.Text;

namespace UnityEngine
{
    /// <summary>A text or binary file loaded as an asset.</summary>
    public class TextAsset : Object
    {
        private readonly byte[] _bytes;

        public TextAsset(string text) : this(Encoding.UTF8.GetBytes(text ?? ""), "")
        {
        }

        internal TextAsset(byte[] bytes, string assetName)
        {
            _bytes = bytes;
            name = assetName;
        }

        /// <summary>The bytes as UTF-8, without a byte order mark.</summary>
        public string text => WebResult.Decode(_bytes);
    }

    /// <summary>A CPU-side pixel grid, rows from the bottom.</summary>
    public class Texture2D : Object
    {
        private Color[] _pixels;

        public Texture2D(int width, int height)
        {
            _pixels = new Color[width * height];
        }

        public Color[] GetPixels() => (Color[])_pixels.Clone();

        public void SetPixels(Color[] colors)
        {
            if (colors == null || colors.Length != _pixels.Length)
            {
                throw new System.ArgumentException("SetPixels needs width * height colors");
            }
            _pixels = (Color[])colors.Clone();
        }

        /// <summary>Would upload to the GPU; the pixels are already kept here.</summary>
        public void Apply()
        {
        }
    }

    /// <summary>A 2D image asset (field type only).</summary>
    public class Sprite : Object
    {
    }

    /// <summary>A render material.</summary>
    public class Material : Object
    {
    }

    /// <summary>A sound asset.</summary>
    public class AudioClip : Object
    {
    }

    /// <summary>Plays clips; there is no audio device, so nothing is heard.</summary>
    public class AudioSource : Behaviour
    {
        public void Play()
        {
        }

        public void Stop()
        {
        }

        public void PlayOneShot(AudioClip clip)
        {
        }
    }

    /// <summary>3D text shown in the world.</summary>
    public class TextMesh : Component
    {
        public string text { get; set; }
    }
}
