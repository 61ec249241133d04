// Stands in for the Unity engine: art assets (textures, sprites, materials, audio clips) as blank holders.
namespace UnityEngine
{
    public class Texture : Object
    {
        public virtual int width { get; protected set; } = 2;
        public virtual int height { get; protected set; } = 2;
        public TextureWrapMode wrapMode { get; set; }
    }

    public enum TextureWrapMode { Repeat, Clamp }
    public enum TextureFormat { RGBA32 = 4, ARGB32 = 5 }

    public class Texture2D : Texture
    {
        byte[] _data;
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { }

        /// <summary>
        /// Keeps the bytes without decoding them. PNG-like data takes width and height from its
        /// header, and any other non-empty data still returns true, where Unity returns false for
        /// data it cannot decode.
        /// </summary>
        public bool LoadImage(byte[] data)
        {
            if (data == null || data.Length == 0) return false;
            _data = data;
            if (data.Length >= 24 && data[0] == 0x89 && data[1] == 'P')
            {
                width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
                height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
            }
            return true;
        }
        public void LoadRawTextureData(byte[] data) { _data = data; }
        public void Apply() { }
    }

    public sealed class Sprite : Object { }
    public class Material : Object { }
    public sealed class AudioClip : Object { }

    public sealed class WebCamDevice
    {
        public string name { get; internal set; }
        public bool isFrontFacing { get; internal set; }
    }

    public sealed class WebCamTexture : Texture
    {
        public static WebCamDevice[] devices => new[] { new WebCamDevice { name = "Front Camera", isFrontFacing = true } };
        public string deviceName { get; set; }
        public bool isPlaying { get; private set; }
        public float requestedFPS { get; set; }
        public int requestedWidth { get; set; }
        public int requestedHeight { get; set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }
}
