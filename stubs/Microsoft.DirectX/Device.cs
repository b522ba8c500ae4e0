// Stand-in for Managed DirectX (Microsoft.DirectX.Direct3D device, adapters, states): it draws nothing.
// Device creation succeeds, states hold what is set, Clear/Draw* do nothing, Present only keeps the
// refresh pace of PresentInterval.One. A resize of the device window resets the device, as Managed DirectX does.
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Microsoft.DirectX.Direct3D
{
    /// <summary>
    /// The adapter and capability answers are constants rather than hardware queries, and Device
    /// keeps only its adapter number, window and present parameters. The window's Resize event
    /// leads to Reset, which swaps in the new parameters, refits Viewport to the client area, and
    /// is the only place DeviceLost and DeviceReset fire.
    /// </summary>
    public struct DisplayMode { public Format Format; }
    public struct AdapterDetails { public string Description; }
    public struct DriverCaps { public bool CanAutoGenerateMipMap; }
    public struct TextureCaps { public bool SupportsPower2, SupportsSquareOnly, SupportsNonPower2Conditional; }
    public struct DeviceCreationParameters { public int AdapterOrdinal; }
    public struct Viewport { public int X, Y, Width, Height; }
    public struct Caps
    {
        public int MaxTextureWidth, MaxTextureHeight, MaxSimultaneousTextures;
        public Version PixelShaderVersion;
        public TextureCaps TextureCaps;
        public DriverCaps DriverCaps;
    }

    public class DisplayModeCollection : IEnumerable
    {
        readonly DisplayMode[] m_Modes;
        internal DisplayModeCollection(DisplayMode[] modes) { m_Modes = modes; }
        public DisplayModeCollection this[Format format]
        {
            get { return new DisplayModeCollection(Array.FindAll(m_Modes, m => m.Format == format)); }
        }
        public IEnumerator GetEnumerator() { return m_Modes.GetEnumerator(); }
    }

    public class AdapterInformation
    {
        internal AdapterInformation(int adapter) { Adapter = adapter; }
        public int Adapter { get; }
        public DisplayMode CurrentDisplayMode { get { return new DisplayMode { Format = Format.X8R8G8B8 }; } }
        public AdapterDetails Information { get { return new AdapterDetails { Description = "Direct3D stand-in (no rendering)" }; } }
        public DisplayModeCollection SupportedDisplayModes { get { return new DisplayModeCollection(new[] { CurrentDisplayMode }); } }
    }

    public class AdapterListCollection
    {
        static readonly AdapterInformation s_Default = new AdapterInformation(0);
        public AdapterInformation this[int index] { get { if (index != 0) throw new ArgumentOutOfRangeException("index"); return s_Default; } }
        public AdapterInformation Default { get { return s_Default; } }
    }

    /// <summary>One adapter whose formats, depth formats and multisample types are all accepted.</summary>
    public sealed class Manager
    {
        Manager() { }
        static readonly AdapterListCollection s_Adapters = new AdapterListCollection();
        public static AdapterListCollection Adapters { get { return s_Adapters; } }
        /// <summary>
        /// Gives the same fixed caps for any adapter and device type, where Managed DirectX reports
        /// what the driver supports. TextureCaps stays all false, so no power-of-two or square-only
        /// texture limit is ever reported.
        /// </summary>
        public static Caps GetDeviceCaps(int adapter, DeviceType deviceType)
        {
            return new Caps
            {
                MaxTextureWidth = 4096, MaxTextureHeight = 4096, MaxSimultaneousTextures = 8,
                PixelShaderVersion = new Version(2, 0),
                DriverCaps = new DriverCaps { CanAutoGenerateMipMap = true },
            };
        }
        public static bool CheckDeviceFormat(int adapter, DeviceType deviceType, Format adapterFormat, Usage usage, ResourceType resourceType, Format checkFormat) { return true; }
        public static bool CheckDeviceFormat(int adapter, DeviceType deviceType, Format adapterFormat, Usage usage, ResourceType resourceType, DepthFormat checkFormat) { return true; }
        public static bool CheckDepthStencilMatch(int adapter, DeviceType deviceType, Format adapterFormat, Format renderTargetFormat, DepthFormat depthStencilFormat) { return true; }
        public static bool CheckDeviceMultiSampleType(int adapter, DeviceType deviceType, Format surfaceFormat, bool windowed, MultiSampleType multiSampleType) { return true; }
        /// <summary>
        /// Gives IntPtr.Zero rather than the handle of the adapter's monitor.
        /// </summary>
        public static IntPtr GetAdapterMonitor(int adapter) { return IntPtr.Zero; }
    }

    public class PresentParameters
    {
        public DepthFormat AutoDepthStencilFormat { get; set; }
        public int BackBufferCount { get; set; }
        public Format BackBufferFormat { get; set; }
        public Control DeviceWindow { get; set; }
        public IntPtr DeviceWindowHandle { get; set; }
        public bool EnableAutoDepthStencil { get; set; }
        public MultiSampleType MultiSample { get; set; }
        public int MultiSampleQuality { get; set; }
        public PresentInterval PresentationInterval { get; set; }
        public PresentFlag PresentFlag { get; set; }
        public SwapEffect SwapEffect { get; set; }
        public bool Windowed { get; set; }
    }

    public class RenderStates
    {
        public bool AlphaBlendEnable { get; set; }
        public bool ColorVertex { get; set; }
        public Cull CullMode { get; set; }
        public Blend DestinationBlend { get; set; }
        public bool Lighting { get; set; }
        public bool MultiSampleAntiAlias { get; set; }
        public Blend SourceBlend { get; set; }
        public int TextureFactor { get; set; }
        public bool ZBufferEnable { get; set; }
    }

    public class Sampler
    {
        public TextureAddress AddressU { get; set; }
        public TextureAddress AddressV { get; set; }
        public TextureFilter MagFilter { get; set; }
        public TextureFilter MinFilter { get; set; }
        public TextureFilter MipFilter { get; set; }
        public float MipMapLevelOfDetailBias { get; set; }
    }

    public class SamplerStateManagerCollection
    {
        readonly Sampler[] m_Items = new Sampler[16];
        public Sampler this[int index] { get { return m_Items[index] ?? (m_Items[index] = new Sampler()); } }
    }

    public class TextureState
    {
        public TextureArgument AlphaArgument1 { get; set; }
        public TextureArgument AlphaArgument2 { get; set; }
        public TextureOperation AlphaOperation { get; set; }
        public TextureArgument ColorArgument1 { get; set; }
        public TextureArgument ColorArgument2 { get; set; }
        public TextureOperation ColorOperation { get; set; }
        public int TextureCoordinateIndex { get; set; }
        public TextureTransform TextureTransform { get; set; }
    }

    public class TextureStateManagerCollection
    {
        readonly TextureState[] m_Items = new TextureState[8];
        public TextureState this[int index] { get { return m_Items[index] ?? (m_Items[index] = new TextureState()); } }
    }

    public class Transforms
    {
        public Matrix World { get; set; } = Matrix.Identity;
        public Matrix View { get; set; } = Matrix.Identity;
        public Matrix Projection { get; set; } = Matrix.Identity;
    }

    public class Device : MarshalByRefObject, IDisposable
    {
        readonly int m_Adapter;
        readonly Control m_Window;
        PresentParameters[] m_Params;

        /// <summary>
        /// Accepts any arguments and creates no native device. deviceType and behaviorFlags are
        /// ignored, and the parameters array is kept as passed.
        /// </summary>
        public Device(int adapter, DeviceType deviceType, Control renderWindow, CreateFlags behaviorFlags, params PresentParameters[] presentationParameters)
        {
            m_Adapter = adapter;
            m_Params = presentationParameters;
            m_Window = renderWindow;
            if (renderWindow != null)
            {
                Viewport = new Viewport { Width = renderWindow.ClientSize.Width, Height = renderWindow.ClientSize.Height };
                renderWindow.Resize += WindowResized;
            }
        }

        // A resize of the device window (not to nothing, as when minimised) raises DeviceResizing and,
        // unless that is cancelled, resets the device with its present parameters.
        void WindowResized(object sender, EventArgs e)
        {
            if (m_Window.ClientSize.Width == 0 || m_Window.ClientSize.Height == 0)
                return;
            CancelEventArgs resizing = new CancelEventArgs();
            DeviceResizing?.Invoke(this, resizing);
            if (!resizing.Cancel)
                Reset(m_Params);
        }

        public event EventHandler DeviceLost;
        public event EventHandler DeviceReset;
        public event CancelEventHandler DeviceResizing;

        public DeviceCreationParameters CreationParameters { get { return new DeviceCreationParameters { AdapterOrdinal = m_Adapter }; } }
        public Caps DeviceCaps { get { return Manager.GetDeviceCaps(m_Adapter, DeviceType.Hardware); } }
        public DisplayMode DisplayMode { get { return Manager.Adapters[m_Adapter].CurrentDisplayMode; } }
        public RenderStates RenderState { get; } = new RenderStates();
        public SamplerStateManagerCollection SamplerState { get; } = new SamplerStateManagerCollection();
        public TextureStateManagerCollection TextureState { get; } = new TextureStateManagerCollection();
        public Transforms Transform { get; } = new Transforms();
        public VertexFormats VertexFormat { get; set; }
        public Viewport Viewport { get; set; }

        /// <summary>Always cooperative: true and code 0 (D3D_OK).</summary>
        public bool CheckCooperativeLevel(out int result) { result = 0; return true; }

        /// <summary>Raises DeviceLost then DeviceReset, as the program expects; the viewport is the whole window again.</summary>
        public void Reset(params PresentParameters[] presentationParameters)
        {
            DeviceLost?.Invoke(this, EventArgs.Empty);
            m_Params = presentationParameters;
            if (m_Window != null)
                Viewport = new Viewport { Width = m_Window.ClientSize.Width, Height = m_Window.ClientSize.Height };
            DeviceReset?.Invoke(this, EventArgs.Empty);
        }

        public void BeginScene() { }
        public void EndScene() { }
        /// <summary>Shows nothing; with PresentInterval.One it waits out a 60 Hz refresh, as for the vertical blank.</summary>
        public void Present()
        {
            if (m_Params != null && m_Params.Length > 0 && m_Params[0].PresentationInterval == PresentInterval.One)
                System.Threading.Thread.Sleep(1000 / 60);
        }
        public void Clear(ClearFlags flags, Color color, float zdepth, int stencil) { }
        public void DrawPrimitives(PrimitiveType primitiveType, int startVertex, int primitiveCount) { }
        public void SetStreamSource(int streamNumber, VertexBuffer streamData, int offsetInBytes) { }
        public void SetTexture(int stage, BaseTexture texture) { }
        public void StretchRectangle(Surface sourceSurface, Rectangle sourceRectangle, Surface destSurface, Rectangle destRectangle, TextureFilter filter) { }
        /// <summary>
        /// Ignores format and pool; the surface carries only the given size.
        /// </summary>
        public Surface CreateOffscreenPlainSurface(int width, int height, Format format, Pool pool) { return new Surface(width, height); }
        /// <summary>
        /// Always IntPtr.Zero, where Managed DirectX hands back a native COM pointer for the given
        /// key.
        /// </summary>
        public IntPtr GetObjectByValue(int uniqueKey) { return IntPtr.Zero; }
        /// <summary>
        /// Only unhooks the resize handler; there is no native device to release.
        /// </summary>
        public void Dispose()
        {
            if (m_Window != null)
                m_Window.Resize -= WindowResized;
        }
    }

    public class Direct3DXException : DirectXException
    {
        public Direct3DXException() { }
    }

    /// <summary>What Present throws once the device is lost; never thrown here, as the device is never lost.</summary>
    public class DeviceLostException : DirectXException
    {
    }
}
