/*
 * Holds two classes. ImageCached records one image's load progress, bitmap and optional histogram
 * image. TextureAllocator is a COM-visible Video Mixing Renderer 9 allocator and presenter that
 * gives the renderer a single offscreen Direct3D surface and passes each presented frame to
 * MovingImage.UpdateTexture. The renderer is expected to call AdviseNotify to receive the device,
 * then InitializeDevice to create the surface and GetSurface to fetch it, then PresentImage per
 * frame; TerminateDevice or Dispose releases the surface. Each method that reads or writes the
 * surface fields takes lock(this), so renderer callbacks and releases are serialized.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using DirectShowLib;
using Microsoft.DirectX.Direct3D;
using Alronor;
using Direct3DDevice = Microsoft.DirectX.Direct3D.Device;

namespace Alronor
{
	// Cached images for speedy re-display
	public class ImageCached : IDisposable
	{
		/// <summary>
		/// Progress of a cached image: Reset and the field initializer set Queued, AbortLoading
		/// moves Loading to Aborting, GenerateHistogram sets GeneratingHistogram, and Dispose sets
		/// LoadFailed.
		/// </summary>
		public enum LoadState
		{
			Unknown = 0,
			Queued,
			Loading,
			Aborting,
			Converting,
			GeneratingHistogram,
			Loaded,
			LoadFailed,
			LoadRequiresDevelopment
		};
		public string m_FileName = "";
		public long m_FrameCount;
		public int m_Index;
		public int m_Orientation;
		public LoadState m_LoadState = LoadState.Queued;
		public bool m_RequiresExposure;
		public libimage.Managed.GeBitmap m_Bitmap;
		public libimage.Managed.GeBitmap m_HistogramBitmap;
		public System.IO.FileInfo m_FileInfo;
		public bool m_Immediate;
		public bool m_LoadAborted;

		public ImageCached(string fileName, int index, long frameCount, bool immediate)
		{
			Reset(fileName, index, frameCount, immediate);
		}
		~ImageCached()
		{
			Dispose();
		}
		/// <summary>
		/// Lets one instance be reused for another file: it drops both bitmaps and the file info,
		/// zeroes the orientation and puts the state back to Queued.
		/// </summary>
		public void Reset(string fileName, int index, long frameCount, bool immediate)
		{
			m_FileName = fileName;
			m_FrameCount = frameCount;
			m_Index = index;
			m_Orientation = 0;
			m_Bitmap = null;
			m_HistogramBitmap = null;
			m_FileInfo = null;
			m_Immediate = immediate;
			m_LoadState = LoadState.Queued;
		}
		/// <summary>
		/// Only drops references and marks the entry LoadFailed; SuppressFinalize stops the
		/// finalizer from repeating this work.
		/// </summary>
		public void Dispose()
		{
			m_FileName = null;
			m_LoadState = LoadState.LoadFailed;
			m_Bitmap = null;
			m_HistogramBitmap = null;
			m_FileInfo = null;
			GC.SuppressFinalize(this);
		}
		public void GenerateHistogram()
		{
			// Create a histogram image
			if (m_Bitmap != null && m_Bitmap.IsValid && ImaginaWorkspace.Instance.HistogramVisible())
			{
				// Reached only with a valid bitmap while the workspace shows histograms; otherwise
				// m_HistogramBitmap is left as it was.
				m_LoadState = LoadState.GeneratingHistogram;

				// Created a 256 x 64 bitmap to hold the histogram info
				m_HistogramBitmap = new libimage.Managed.GeBitmap();
				m_HistogramBitmap.Create(libimage.Managed.GeBitmap.GePixelFormat.PIXEL_FORMAT_RGBA, 32, 256, 64);

				// 256 buckets, the same count as the histogram bitmap's width.
				float[] buckets = new float[256];
				// The workspace chooses both the accuracy flag and whether buckets count luminance
				// or brightness.
				m_Bitmap.Histogram(buckets, ImaginaWorkspace.Instance.AccurateHistograms(), ImaginaWorkspace.Instance.UseLuminanceForBrightness() ? libimage.Managed.GeBitmap.GeColourAttribute.ATTRIBUTE_LUMINANCE : libimage.Managed.GeBitmap.GeColourAttribute.ATTRIBUTE_BRIGHTNESS);
				m_HistogramBitmap.FromHistogram(buckets);
			}
		}
		/// <summary>
		/// Acts only while Loading with a bitmap present, and records the abort in m_LoadAborted
		/// before cancelling; in any other state the call does nothing.
		/// </summary>
		public void AbortLoading()
		{
			// Attempt to stop loading
			if (m_LoadState == LoadState.Loading && m_Bitmap != null)
			{
				m_LoadAborted = true;
				m_LoadState = LoadState.Aborting;
				m_Bitmap.Cancel();
			}
		}
	}

	/// <summary>
	/// With ClassInterfaceType.None, COM callers reach this object only through the interfaces it
	/// implements.
	/// </summary>
	[ClassInterface(ClassInterfaceType.None), ComVisible(true)]
	public class TextureAllocator : IVMRSurfaceAllocator9, IVMRImagePresenter9, IDisposable
	{
		const int					E_FAIL			= unchecked((int)0x80004005);
		const int					DxMagicNumber		= unchecked((int)0xD2B543AF);
		/// <summary>
		/// Any callback that passes a different user ID returns 0 and does nothing.
		/// </summary>
		IntPtr						m_UserID			= IntPtr.Zero;
		/// <summary>
		/// Native pointer of m_VideoSurface; Zero means no surface exists, which GetSurface and
		/// PresentImage both test.
		/// </summary>
		IntPtr						m_VideoSurfacePtr		= IntPtr.Zero;
		Direct3DDevice				m_Device			= null;
		MovingImage					m_MovingImage		= null;
		IVMRSurfaceAllocatorNotify9	m_SurfaceAllocatorNotify	= null;
		Surface						m_VideoSurface		= null;

		public TextureAllocator(IntPtr userID, MovingImage movingImage, Direct3DDevice device)
		{
			m_UserID = userID;
			m_MovingImage = movingImage;
			m_Device = device;
		}

		~TextureAllocator()
		{
			Dispose();
		}

		/// <summary>
		/// Repeated calls are harmless, because the surface is disposed only while it is non-null.
		/// </summary>
		public void Release3DResources()
		{
			lock (this)
			{
				if (m_VideoSurface != null)
				{
					m_VideoSurface.Dispose();
					m_VideoSurface = null;
				}
				m_VideoSurfacePtr = IntPtr.Zero;
			}
		}

		#region IVMRSurfaceAllocator9 Members

		/// <summary>
		/// Discards any earlier surface, then clamps the requested size. A 0x0 request becomes 1x1,
		/// and a width of 4096 on a device whose limit is 2048 becomes 2048. The unclamped size
		/// goes to the rendering segment. Returns 0 only when a surface exists and RenderingSegment
		/// is non-null; otherwise it returns E_FAIL.
		/// </summary>
		public int InitializeDevice(IntPtr userID, ref VMR9AllocationInfo lpAllocInfo, ref int lpNumBuffers)
		{
			if (userID != m_UserID)
				return 0;
			Release3DResources();
			int hr = E_FAIL;

			lock (this)
			{
				try
				{
					int w, h, imageWidth, imageHeight;
					w = lpAllocInfo.dwWidth;
					h = lpAllocInfo.dwHeight;

					imageWidth = lpAllocInfo.dwWidth;
					imageHeight = lpAllocInfo.dwHeight;
					// Only one buffer is offered, matching the single surface.
					lpNumBuffers = 1;

					w = Math.Max(w, 1);
					h = Math.Max(h, 1);

					w = Math.Min(w, m_Device.DeviceCaps.MaxTextureWidth);
					h = Math.Min(h, m_Device.DeviceCaps.MaxTextureHeight);
					lpAllocInfo.dwWidth = w;
					lpAllocInfo.dwHeight = h;

					// These settings are written back into the allocation info the renderer passed
					// in.
					lpAllocInfo.Pool = (int)Pool.Default;
					lpAllocInfo.dwFlags |= VMR9SurfaceAllocationFlags.TextureSurface;

					try
					{
						m_VideoSurface = m_Device.CreateOffscreenPlainSurface(w, h, (Format)lpAllocInfo.Format, Pool.Default);
					}
					catch
					{
						// If the requested format fails, YUY2 is tried; if that fails too, hr
						// stays E_FAIL.
						m_VideoSurface = null;
						// Try again, but with YUY2
						try
						{
							m_VideoSurface = m_Device.CreateOffscreenPlainSurface(w, h, Format.Yuy2, Pool.Default);
						}
						catch 
						{
							m_VideoSurface = null;
							ImaginaWorkspace.Instance.StatusText("Could not create the requisite video resources for streaming the movie");
						}
					}

					if (m_VideoSurface != null) 
					{
						// DxMagicNumber is the argument passed to GetObjectByValue; the pointer it
						// returns is the one GetSurface hands out.
						m_VideoSurfacePtr = m_VideoSurface.GetObjectByValue(DxMagicNumber);
						MovieRenderingSegment movieRenderingSegment = m_MovingImage.RenderingSegment();
						if (movieRenderingSegment != null)
						{
							movieRenderingSegment.Setup(ref lpAllocInfo, m_Device, m_MovingImage.Rendering(), imageWidth, imageHeight);
							hr = 0;
						}
					}
				}
				catch
				{
					ImaginaWorkspace.Instance.StatusText("Could not initialise 3D hardware for streaming the movie");
				}
			}
			return hr;
		}

		public int TerminateDevice(IntPtr userID)
		{
			if (userID != m_UserID)
				return 0;
			Release3DResources();
			return 0;
		}

		public int GetSurface(IntPtr userID, int SurfaceIndex, int SurfaceFlags, out IntPtr lplpSurface)
		{
			lplpSurface = IntPtr.Zero;
			if (userID != m_UserID)
				return 0;
			// Index 0 and index 1 both receive the same surface.
			if (SurfaceIndex > 1)
				return E_FAIL;
			lock (this)
			{
				lplpSurface = m_VideoSurfacePtr;
				if (m_VideoSurfacePtr != IntPtr.Zero)
				{
					// The out pointer counts as a new reference for the caller, so it is AddRef'd
					// before returning success.
					Marshal.AddRef(lplpSurface);
					return 0;
				}
				return E_FAIL;
			}
		}

		/// <summary>
		/// Stores the notify object and gives it the device pointer and its adapter's monitor,
		/// returning the HRESULT from SetD3DDevice; a null notify object returns 0.
		/// </summary>
		public int AdviseNotify(IVMRSurfaceAllocatorNotify9 lpIVMRSurfAllocNotify)
		{
			lock (this)
			{
				m_SurfaceAllocatorNotify = lpIVMRSurfAllocNotify;
				if (m_SurfaceAllocatorNotify != null)
				{
					try
					{
						int adapter = m_Device.CreationParameters.AdapterOrdinal;
						IntPtr devicePointer = m_Device.GetObjectByValue(DxMagicNumber);
						IntPtr monitor = Manager.GetAdapterMonitor(adapter);
						return m_SurfaceAllocatorNotify.SetD3DDevice(devicePointer, monitor);
					}
					catch
					{
						ImaginaWorkspace.Instance.StatusText("Could not set the 3D hardware for streaming the movie");
						return E_FAIL;
					}
				}
			}
			return 0;
		}
		#endregion

		#region IVMRImagePresenter9 Members

		/// <summary>
		/// Nothing is needed here beyond the user ID check.
		/// </summary>
		public int StartPresenting(IntPtr userID)
		{
			if (userID != m_UserID)
				return 0;
			return 0;
		}

		public int StopPresenting(IntPtr userID)
		{
			if (userID != m_UserID)
				return 0;
			return 0;
		}

		/// <summary>
		/// With no surface the frame is skipped and 0 is returned. A DirectXException returns its
		/// own error code and any other exception returns E_FAIL; both paths first call
		/// SomethingBadHappened.
		/// </summary>
		public int PresentImage(IntPtr userID, ref VMR9PresentationInfo lpPresInfo)
		{
			if (userID != m_UserID)
				return 0;

			int hr = 0;

			lock (this)
			{
				try
				{
					if (m_VideoSurfacePtr != IntPtr.Zero)
					{
						NeedToHandleDisplayChange();
						m_MovingImage.UpdateTexture(ref lpPresInfo);
					}
				}
				catch (Microsoft.DirectX.DirectXException dxe)
				{
					// Something bad has happened, such as losing the 3D device etc - 
					// notify the user interface to clean up so that it can re-allocate
					// new 3D hardware.	
					ImaginaWorkspace.SomethingBadHappened();
					hr = dxe.ErrorCode;
				}
				catch
				{
					// Something bad has happened, such as losing the 3D device etc - 
					// notify the user interface to clean up so that it can re-allocate
					// new 3D hardware.	
					ImaginaWorkspace.SomethingBadHappened();

					// Device can be lost; quit presenting
					hr = E_FAIL;
				}
			}
			return hr;
		}

		private bool NeedToHandleDisplayChange()
		{	
			return false;
		}	
		#endregion 

		#region IDisposable Members

		/// <summary>
		/// Finalization also comes here, and Release3DResources finds nothing to release after its
		/// first run.
		/// </summary>
		public void Dispose()
		{
			Release3DResources();
		}
		#endregion 
	}
}
