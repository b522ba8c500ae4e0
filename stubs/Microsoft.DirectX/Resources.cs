// Stand-in for Managed DirectX (Microsoft.DirectX.Direct3D resources, vertices, font): it draws nothing.
// Locked textures hand back real memory (4 bytes a texel, pitch = level width * 4) that lives until Dispose;
// vertex buffers hand back a typed array.
using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace Microsoft.DirectX.Direct3D
{
    /// <summary>
    /// Texture allocates a level's unmanaged block on first lock and keeps it for later locks.
    /// Dispose or the finalizer frees every block and releases the memory pressure that was added
    /// for it. A rectangle lock starts the stream at the rectangle's first texel, using the level's
    /// row width, and runs to the end of the level. VertexBuffer creates its element array on the
    /// first Lock and returns that same array afterwards. Font sizes text by character count and
    /// line count only.
    /// </summary>
    public struct SurfaceDescription { public int Width, Height; }

    public class Resource : IDisposable
    {
        public virtual void Dispose() { GC.SuppressFinalize(this); }
        public void PreLoad() { }
        public IntPtr GetObjectByValue(int uniqueKey) { return IntPtr.Zero; }
    }

    public class BaseTexture : Resource
    {
        public TextureFilter AutoGenerateFilterType { get; set; }
        public int LevelOfDetail { get; set; }
        public virtual int LevelCount { get { return 1; } }
        public void GenerateMipSubLevels() { }
    }

    public class Surface : Resource
    {
        readonly SurfaceDescription m_Description;
        /// <summary>
        /// A surface made from a pointer ignores the pointer and reports a 0 by 0 description here,
        /// whereas the library wraps that unmanaged surface.
        /// </summary>
        public Surface(IntPtr unmanagedObject) { }
        internal Surface(int width, int height) { m_Description = new SurfaceDescription { Width = width, Height = height }; }
        public SurfaceDescription Description { get { return m_Description; } }
    }

    public class Texture : BaseTexture
    {
        readonly int m_Width, m_Height;
        readonly IntPtr[] m_Levels;

        public Texture(Device device, int width, int height, int numLevels, Usage usage, Format format, Pool pool)
        {
            m_Width = Math.Max(1, width);
            m_Height = Math.Max(1, height);
            int full = 1;
            while ((Math.Max(m_Width, m_Height) >> full) > 0) full++;
            // An auto-generated mipmap chain is reported as one level, as Direct3D 9 does.
            int levels = (usage & Usage.AutoGenerateMipMap) != 0 ? 1 : (numLevels <= 0 ? full : Math.Min(numLevels, full));
            m_Levels = new IntPtr[levels];
        }

        ~Texture() { Free(); }

        public override int LevelCount { get { return m_Levels.Length; } }

        int LevelWidth(int level) { return Math.Max(1, m_Width >> level); }
        int LevelHeight(int level) { return Math.Max(1, m_Height >> level); }

        public Surface GetSurfaceLevel(int level) { return new Surface(LevelWidth(level), LevelHeight(level)); }

        unsafe IntPtr Level(int level)
        {
            if (m_Levels[level] == IntPtr.Zero)
            {
                long bytes = (long)LevelWidth(level) * LevelHeight(level) * 4;
                m_Levels[level] = Marshal.AllocHGlobal(new IntPtr(bytes));
                GC.AddMemoryPressure(bytes);
            }
            return m_Levels[level];
        }

        public unsafe GraphicsStream LockRectangle(int level, LockFlags flags)
        {
            return new GraphicsStream((void*)Level(level), (long)LevelWidth(level) * LevelHeight(level) * 4);
        }

        public unsafe GraphicsStream LockRectangle(int level, Rectangle rect, LockFlags flags)
        {
            long total = (long)LevelWidth(level) * LevelHeight(level) * 4;
            long offset = ((long)rect.Y * LevelWidth(level) + rect.X) * 4;
            return new GraphicsStream((byte*)Level(level) + offset, total - offset);
        }

        public void UnlockRectangle(int level) { }
        public void AddDirtyRectangle() { }

        public override void Dispose() { Free(); base.Dispose(); }

        void Free()
        {
            for (int i = 0; i < m_Levels.Length; i++)
                if (m_Levels[i] != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(m_Levels[i]);
                    GC.RemoveMemoryPressure((long)LevelWidth(i) * LevelHeight(i) * 4);
                    m_Levels[i] = IntPtr.Zero;
                }
        }
    }

    public class VertexBuffer : Resource
    {
        readonly Type m_Type;
        readonly int m_Count;
        Array m_Data;

        public VertexBuffer(Type typeVertexType, int numVerts, Device device, Usage usage, VertexFormats vertexFormat, Pool pool)
        {
            m_Type = typeVertexType;
            m_Count = numVerts;
        }

        public int SizeInBytes { get { return Marshal.SizeOf(m_Type) * m_Count; } }
        public Array Lock(int offsetToLock, LockFlags flags) { return m_Data ?? (m_Data = Array.CreateInstance(m_Type, m_Count)); }
        public void Unlock() { }
    }

    public struct CustomVertex
    {
        [StructLayout(LayoutKind.Sequential)]
        public struct TransformedColored
        {
            public Vector4 Position;
            public int Color;
            public const VertexFormats Format = VertexFormats.Transformed | VertexFormats.Diffuse;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct TransformedColoredTextured
        {
            public Vector4 Position;
            public int Color;
            public float Tu, Tv;
            public const VertexFormats Format = VertexFormats.Transformed | VertexFormats.Diffuse | VertexFormats.Texture1;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct PositionColoredTextured
        {
            public Vector3 Position;
            public int Color;
            public float Tu, Tv;
            public const VertexFormats Format = VertexFormats.Position | VertexFormats.Diffuse | VertexFormats.Texture1;
        }
    }

    public class Sprite { }

    /// <summary>Measures text roughly (average glyph width = half the height); draws nothing.</summary>
    public class Font : IDisposable
    {
        readonly int m_Height, m_Width;

        public Font(Device device, int height, int width, FontWeight weight, int miplevels, bool italic, CharacterSet charset,
                    Precision outputPrecision, FontQuality quality, PitchAndFamily pitchFamily, string faceName)
        {
            m_Height = Math.Abs(height) > 0 ? Math.Abs(height) : 12;
            m_Width = width > 0 ? width : Math.Max(1, m_Height / 2);
        }

        public Rectangle MeasureString(Sprite sprite, string text, DrawTextFormat format, Color color)
        {
            string[] lines = (text ?? "").Replace("\r", "").Split('\n');
            int longest = 0;
            foreach (string line in lines) longest = Math.Max(longest, line.Length);
            return new Rectangle(0, 0, longest * m_Width, lines.Length * m_Height);
        }

        /// <summary>
        /// Returns the height MeasureString estimates without drawing, whereas Direct3D's font
        /// returns the height of the text it drew.
        /// </summary>
        public int DrawText(Sprite sprite, string text, Rectangle rect, DrawTextFormat format, int color)
        {
            return MeasureString(sprite, text, format, Color.FromArgb(color)).Height;
        }

        public void OnLostDevice() { }
        public void OnResetDevice() { }
        public void Dispose() { }
    }
}
