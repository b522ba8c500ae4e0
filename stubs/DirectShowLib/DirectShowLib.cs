// Stand-in for DirectShowLib, the managed wrapper of Microsoft DirectShow (not served here).
// It stands for a machine WITHOUT DirectShow: creating a FilterGraph (or a VideoMixingRenderer9)
// throws the COMException a missing COM class throws, REGDB_E_CLASSNOTREG (0x80040154), so
// MovingImage.Initialise runs its own failure path ("Could not initialise the movie for
// streaming") and the program goes on without playing the movie.
// Only the types and members that Alronor (MovingImage.cs, TextureAllocator.cs,
// MovieRenderingSegment.cs) uses are declared. The interfaces are plain C# interfaces (nothing
// here is a COM object); IVMRSurfaceAllocator9 and IVMRImagePresenter9 are implemented by the
// program's own TextureAllocator, so their signatures follow that class exactly.
using System;
using System.Runtime.InteropServices;

namespace DirectShowLib
{
    internal static class ClassNotRegistered
    {
        // REGDB_E_CLASSNOTREG: what creating an unregistered COM class reports.
        internal const int HResult = unchecked((int)0x80040154);

        internal static COMException Create(string className)
        {
            return new COMException("Creating the COM class " + className +
                " failed: 80040154 Class not registered (REGDB_E_CLASSNOTREG). DirectShow is not available on this machine.",
                HResult);
        }
    }

    /// <summary>The DirectShow filter graph coclass. Not registered here: the constructor throws.</summary>
    public class FilterGraph
    {
        public FilterGraph()
        {
            throw ClassNotRegistered.Create("FilterGraph");
        }
    }

    /// <summary>The Video Mixing Renderer 9 coclass. Not registered here: the constructor throws.</summary>
    public class VideoMixingRenderer9
    {
        public VideoMixingRenderer9()
        {
            throw ClassNotRegistered.Create("VideoMixingRenderer9");
        }
    }

    public interface IBaseFilter
    {
    }

    public interface IEnumFilters
    {
        int Next(int cFilters, IBaseFilter[] ppFilter, IntPtr pcFetched);
    }

    public interface IGraphBuilder
    {
        int AddFilter(IBaseFilter pFilter, string pName);
        int RemoveFilter(IBaseFilter pFilter);
        int EnumFilters(out IEnumFilters ppEnum);
        int RenderFile(string lpcwstrFile, string lpcwstrPlayList);
    }

    public interface IMediaControl
    {
        int Run();
        int Pause();
        int Stop();
        int GetState(int msTimeout, out FilterState pfs);
    }

    public interface IMediaEventEx
    {
        int GetEvent(out EventCode lEventCode, out IntPtr lParam1, out IntPtr lParam2, int msTimeout);
        int FreeEventParams(EventCode lEventCode, IntPtr lParam1, IntPtr lParam2);
    }

    public interface IMediaSeeking
    {
        int GetDuration(out long pDuration);
        int GetCurrentPosition(out long pCurrent);
        int SetPositions(DsLong pCurrent, AMSeekingSeekingFlags dwCurrentFlags, DsLong pStop, AMSeekingSeekingFlags dwStopFlags);
    }

    /// <summary>A position in 100-nanosecond units, handed by reference so that null means none;
    /// nothing here reads it, as no filter graph is ever made.</summary>
    public class DsLong
    {
        public DsLong(long value) { }
    }

    public interface IVMRFilterConfig9
    {
        int SetNumberOfStreams(int dwMaxStreams);
        int SetRenderingMode(VMR9Mode Mode);
    }

    public interface IVMRMixerControl9
    {
        int SetMixingPrefs(VMR9MixerPrefs dwMixerPrefs);
    }

    public interface IVMRSurfaceAllocatorNotify9
    {
        int AdviseSurfaceAllocator(IntPtr dwUserID, IVMRSurfaceAllocator9 lpIVRMSurfaceAllocator);
        int SetD3DDevice(IntPtr lpD3DDevice, IntPtr hMonitor);
    }

    /// <summary>Implemented by the program's TextureAllocator.</summary>
    public interface IVMRSurfaceAllocator9
    {
        int InitializeDevice(IntPtr dwUserID, ref VMR9AllocationInfo lpAllocInfo, ref int lpNumBuffers);
        int TerminateDevice(IntPtr dwID);
        int GetSurface(IntPtr dwUserID, int SurfaceIndex, int SurfaceFlags, out IntPtr lplpSurface);
        int AdviseNotify(IVMRSurfaceAllocatorNotify9 lpIVMRSurfAllocNotify);
    }

    /// <summary>Implemented by the program's TextureAllocator.</summary>
    public interface IVMRImagePresenter9
    {
        int StartPresenting(IntPtr dwUserID);
        int StopPresenting(IntPtr dwUserID);
        int PresentImage(IntPtr dwUserID, ref VMR9PresentationInfo lpPresInfo);
    }

    /// <summary>The surface request the renderer hands to the allocator (fields the program uses).</summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct VMR9AllocationInfo
    {
        public VMR9SurfaceAllocationFlags dwFlags;
        public int dwWidth;
        public int dwHeight;
        public int Format;  // a D3DFORMAT number
        public int Pool;    // a D3DPOOL number
    }

    /// <summary>One decoded frame handed to the presenter (fields the program uses).</summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct VMR9PresentationInfo
    {
        public IntPtr lpSurf;
        public long rtStart;  // 100-nanosecond units
    }

    public enum FilterState
    {
        Stopped = 0,
        Paused = 1,
        Running = 2
    }

    public enum EventCode
    {
        Complete = 0x01
    }

    public enum VMR9Mode
    {
        Renderless = 0x04
    }

    [Flags]
    public enum VMR9MixerPrefs
    {
        NoDecimation = 0x0001,
        ARAdjustXorY = 0x0004,
        BiLinearFiltering = 0x0010,
        DoNotRenderBorder = 0x0400
    }

    [Flags]
    public enum AMSeekingSeekingFlags
    {
        NoPositioning = 0x00,
        AbsolutePositioning = 0x01
    }

    [Flags]
    public enum VMR9SurfaceAllocationFlags
    {
        TextureSurface = 0x0008
    }
}
