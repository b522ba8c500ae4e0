/*
 * Plays a movie file through a DirectShow filter graph whose VMR9 renderer runs in renderless
 * mode. The TextureAllocator created here receives the frames and calls UpdateTexture, which
 * passes each one to the MovieRenderingSegment set up as the rendering's only segment. Initialise
 * builds the graph and starts it. Shutdown saves the current position, stops the graph and
 * releases every COM object. Pause(bool) is built on these two, so unpausing rebuilds the graph
 * and seeks back to the saved position. Times are DirectShow reference times of 100 ns, which
 * match TimeSpan ticks.
 */
using System;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Collections;
using System.Runtime.InteropServices;
using libimage.Managed;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using DirectShowLib;


namespace Alronor
{
    public class MovingImage
    {
        public MovingImage(ImageRendering rendering, Microsoft.DirectX.Direct3D.Device device, string fileName)
        {
            // Keeps the low 32 bits of the current tick count as the ID that pairs the VMR with
            // its allocator in AdviseSurfaceAllocator.
            m_UserID = (IntPtr)(int)DateTime.Now.Ticks;

            m_Rendering = rendering;
            m_Device = device;
            m_FileName = fileName;

            Initialise(false);
        }

        public void Dispose(bool disposing)
        {
            Shutdown();
        }

        public void Initialise(bool unpause)
        {
            // This does nothing while a graph exists, so repeated calls do not rebuild it.
            if (m_Graph == null)
            {
                // Replaces all segments with one movie segment before any frame can arrive.
                m_Rendering.m_Segments.Clear();
                m_Rendering.m_Segments.Add(new MovieRenderingSegment(m_Device, m_Rendering));

                try
                {
                    m_Graph = (IGraphBuilder)new FilterGraph();
                    m_Filter = (IBaseFilter)new VideoMixingRenderer9();

                    IVMRFilterConfig9 filterConfig = (IVMRFilterConfig9)m_Filter;
                    if (filterConfig != null)
                    {
                        // Renderless mode is set before the custom allocator is advised in
                        // SetAllocatorPresenter.
                        filterConfig.SetRenderingMode(VMR9Mode.Renderless);
                        filterConfig.SetNumberOfStreams(1);
                    }

                    SetAllocatorPresenter(m_Device);

                    IVMRMixerControl9 mixerControl = (IVMRMixerControl9)m_Filter;
                    if (mixerControl != null)
                        mixerControl.SetMixingPrefs(VMR9MixerPrefs.DoNotRenderBorder | VMR9MixerPrefs.NoDecimation | VMR9MixerPrefs.ARAdjustXorY | VMR9MixerPrefs.BiLinearFiltering);

                    m_Graph.AddFilter(m_Filter, "Video Mixing Renderer 9");
                    // RenderFile builds the source and decoder filters and connects them to the
                    // VMR filter that was already added.
                    m_Graph.RenderFile(m_FileName, null);

                    m_MediaSeeking = (IMediaSeeking)m_Graph;
                    if (m_MediaSeeking != null)
                        m_MediaSeeking.GetDuration(out m_TotalClicks);
                    // When reinitialising after Pause(true), this seeks to the position saved by
                    // Shutdown and leaves the stop position unchanged.
                    if (unpause && m_MediaSeeking != null)
                        m_MediaSeeking.SetPositions(new DsLong(m_StopPosition), AMSeekingSeekingFlags.AbsolutePositioning, null, AMSeekingSeekingFlags.NoPositioning);
                    m_MediaEvent = (IMediaEventEx)m_Graph;
                    m_MediaControl = (IMediaControl)m_Graph;

                    Resume();
                }
                catch
                {
                    ImaginaWorkspace.SomethingBadHappened();
                    ImaginaWorkspace.Instance.StatusText("Could not initialise the movie for streaming");
                }
            }
        }

        public void Shutdown()
        {
            if (m_Graph != null)
            {
                // Saves the position before stopping so that a later Initialise(true) can resume
                // from it.
                if (m_MediaSeeking != null)
                    m_MediaSeeking.GetCurrentPosition(out m_StopPosition);
                Stop();
                m_Clicks = 0;
                m_TotalClicks = 0;

                m_MediaEvent = null;
                m_MediaControl = null;
                m_MediaSeeking = null;
                // The allocator is disposed before the VMR filter it was advised to is released.
                if (m_Allocator != null)
                {
                    m_Allocator.Dispose();
                    m_Allocator = null;
                }
                if (m_Filter != null)
                {
                    Marshal.ReleaseComObject(m_Filter);
                    m_Filter = null;
                }
                if (m_Graph != null)
                {
                    // Filters are first collected into a list and then removed, so the enumerator
                    // is not walked while the graph changes. Next returns 0 while it still yields
                    // a filter.
                    IEnumFilters filterEnumerator;
                    var filters = new ArrayList();
                    m_Graph.EnumFilters(out filterEnumerator);
                    IBaseFilter[] baseFilter = new IBaseFilter[1];
                    while (filterEnumerator.Next(baseFilter.Length, baseFilter, IntPtr.Zero) == 0)
                        filters.Add(baseFilter[0]);
                    foreach (IBaseFilter filter in filters)
                    {
                        // Each filter is removed from the graph, then released until its wrapper's
                        // reference count reaches zero.
                        m_Graph.RemoveFilter(filter);
                        while (Marshal.ReleaseComObject(filter) > 0);
                    }
                    Marshal.ReleaseComObject(m_Graph);
                    m_Graph = null;
                }
            }
        }

        private void SetAllocatorPresenter(Microsoft.DirectX.Direct3D.Device device)
        {
            IVMRSurfaceAllocatorNotify9 notify = (IVMRSurfaceAllocatorNotify9)m_Filter;

            try
            {
                // The allocator gets this instance so that it can call UpdateTexture with each
                // presented frame.
                m_Allocator = new TextureAllocator(m_UserID, this, device);

                if (notify != null)
                {
                    // Links both directions: the VMR is told about the allocator, and the
                    // allocator gets the VMR's notify interface.
                    notify.AdviseSurfaceAllocator(m_UserID, m_Allocator);
                    m_Allocator.AdviseNotify(notify);
                }
            }
            catch
            {
                ImaginaWorkspace.SomethingBadHappened();
                m_Allocator = null;
                ImaginaWorkspace.Instance.StatusText("Could not hook in the requisite video resources for streaming the movie");
            }
        }

        public bool UpdateTexture(ref VMR9PresentationInfo presentationInfo)
        {
            // The lock serialises updates of the play position and the segment's frame copy.
            // m_Lock is used only here.
            lock(m_Lock)
            {
                // rtStart is the frame's start time in 100 ns units, which PlayPosition reports.
                m_Clicks = presentationInfo.rtStart;

                MovieRenderingSegment segment = m_Rendering.Segment(0) as MovieRenderingSegment;
                if (segment != null)
                    segment.NewFrame(ref presentationInfo, m_Device);
            }

            return true;
        }

        public MovieRenderingSegment RenderingSegment()
        {
            if (m_Rendering != null && m_Rendering.NumSegments() > 0)
                return m_Rendering.Segment(0) as MovieRenderingSegment;
            else
                return null;
        }

        public ImageRendering Rendering()
        {
            return m_Rendering;
        }

        public TimeSpan PlayDuration()
        {
            return TimeSpan.FromTicks(m_TotalClicks);
        }

        public TimeSpan PlayPosition()
        {
            return TimeSpan.FromTicks(m_Clicks);
        }


        public void Stop()
        {
            if (m_MediaControl != null)
            {
                FilterState state;

                // Stop is issued again until GetState, with a zero timeout, reports Stopped.
                // Sleep(0) yields the thread between tries.
                do
                {
                    m_MediaControl.Stop();
                    m_MediaControl.GetState(0, out state);
                    System.Threading.Thread.Sleep(0);
                } while (state != FilterState.Stopped);
            }

            m_Playing = false;
        }

        public void Pause()
        {
            if (m_MediaControl != null)
            {
                m_MediaControl.Pause();
                m_Playing = false;
            }
        }

        public void Resume()
        {
            if (m_MediaControl != null)
            {
                m_MediaControl.Run();
                m_Playing = true;
            }
        }

        /// <summary>
        /// Toggles according to m_Playing, which Pause, Resume and Stop keep up to date.
        /// </summary>
        public void PauseResume()
        {
            if (m_Playing)
                Pause();
            else
                Resume();
        }

        public bool Finished()
        {
            if (m_MediaControl != null)
            {
                FilterState state;

                m_MediaControl.GetState(0, out state);
                // Events are read only while the graph is running. The queue is drained with a
                // zero timeout until GetEvent returns E_ABORT, which means no event is waiting.
                // Events other than Complete are freed and dropped.
                if (state == FilterState.Running)
                {
                    if (m_MediaEvent != null)
                    {
                        EventCode eventCode;
                        IntPtr param1, param2;

                        while (m_MediaEvent.GetEvent(out eventCode, out param1, out param2, 0) != unchecked((int)0x80004004))
                        {
                            m_MediaEvent.FreeEventParams(eventCode, param1, param2);
                            if (eventCode == EventCode.Complete)
                                return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Stops playback and has the allocator release its device resources, but the graph itself
        /// is kept.
        /// </summary>
        public void Release3DResources()
        {
            Stop();

            if (m_Allocator != null)
            {
                m_Allocator.Release3DResources();
            }
        }

        /// <summary>
        /// Unlike Pause(), this tears the whole graph down or rebuilds it. Unpausing resumes from
        /// the position saved in Shutdown.
        /// </summary>
        public void Pause(bool paused)
        {
            if (paused)
                Shutdown();
            else
                Initialise(true);
        }

        public ImageRendering m_Rendering;
        private Microsoft.DirectX.Direct3D.Device m_Device;
        private IGraphBuilder m_Graph;
        private IBaseFilter m_Filter;
        private IMediaEventEx m_MediaEvent;
        private IMediaControl m_MediaControl;
        private IMediaSeeking m_MediaSeeking;
        private TextureAllocator m_Allocator;
        private object m_Lock = new object();
        /// <summary>
        /// Start time of the last presented frame, in 100 ns units. It is reset to 0 by Shutdown.
        /// </summary>
        private long m_Clicks;
        private long m_TotalClicks;
        /// <summary>
        /// Position captured by Shutdown and used for the seek in Initialise(true).
        /// </summary>
        private long m_StopPosition;
        private string m_FileName;
        private bool m_Playing;
        private IntPtr m_UserID = IntPtr.Zero;
    }
}
