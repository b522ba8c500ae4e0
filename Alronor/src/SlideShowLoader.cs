/*
 * Loads slide show images one at a time on a background thread that runs below normal priority.
 * LoadImage queues a file name unless the same name is already waiting. The worker loop keeps only
 * the newest queued entry and loads it into m_LoadingImage. GetLoadedImage hands the finished
 * bitmap to the caller and clears m_LoadingImage. m_QueueLock guards the queue and m_LoadingImage,
 * and the slow load itself runs outside the lock.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Threading;
using libimage.Managed;

namespace Alronor
{
	public class SlideShowLoader : IDisposable
	{
		/// <summary>
		/// Guards m_LoadingQueue and m_LoadingImage, which the worker thread and caller threads
		/// share.
		/// </summary>
		private ReaderWriterLock	m_QueueLock = new ReaderWriterLock();
		private Queue				m_LoadingQueue = new Queue();
		/// <summary>
		/// Holds the single image being loaded or waiting to be collected; whoever replaces it
		/// disposes its bitmap unless GetLoadedImage has already nulled m_Bitmap.
		/// </summary>
		private ImageLoader			m_LoadingImage = null;
		private Thread				m_Thread;
		/// <summary>
		/// Dispose clears this flag to end the worker loop; ElevatePriority and LowerPriority do
		/// nothing once it is false.
		/// </summary>
		private bool				m_Running = true;


		public SlideShowLoader()
		{
			m_Thread = new Thread(LoadingThread);
			m_Thread.Name = "SlideShowLoader";
			m_Thread.Start();
			LowerPriority();
		}

		~SlideShowLoader()
		{
			Dispose();
		}

		public void Dispose()
		{
			if (m_Thread != null)
			{
				m_Running = false;
				ElevatePriority();
				// Waits up to 5000 ms for the loop to see m_Running false; a thread still alive
				// after that is aborted, and LoadingThread catches the ThreadAbortException.
				m_Thread.Join(5000);
				if (m_Thread.IsAlive)
				{
					m_Thread.Abort();
				}
				m_Thread = null;
			}
			if (m_LoadingImage != null)
			{
				if (m_LoadingImage.m_Bitmap != null)
				{
					m_LoadingImage.m_Bitmap.Dispose();
					m_LoadingImage.m_Bitmap = null;
				}
				m_LoadingImage = null;
			}
			GC.SuppressFinalize(this);
		}

		public void ElevatePriority()
		{
			if ((m_Thread != null) && m_Running)
			{
				m_Thread.Priority = ThreadPriority.Normal;
			}
		}
		public void LowerPriority()
		{
			if ((m_Thread != null) && m_Running)
			{
				m_Thread.Priority = ThreadPriority.BelowNormal;
			}
		}

		private void LoadingThread()
		{
			try
			{
				while (m_Running)
				{
					ImageLoader loadImage = null;
					m_QueueLock.AcquireWriterLock(-1);
					try
					{
						if (m_LoadingQueue.Count > 0)
						{
							// Older requests are discarded so only the most recent file is loaded;
							// for example, with A, B and C queued, only C is loaded.
							while (m_LoadingQueue.Count > 1)
							{
								m_LoadingQueue.Dequeue();
							}
							loadImage = m_LoadingQueue.Dequeue() as ImageLoader;
							// A new request replaces the previous image and disposes any bitmap
							// that GetLoadedImage has not claimed.
							if ((loadImage != null) && (m_LoadingImage != null))
							{
								if (m_LoadingImage.m_Bitmap != null)
								{
									m_LoadingImage.m_Bitmap.Dispose();
									m_LoadingImage.m_Bitmap = null;
								}
								m_LoadingImage = null;
							}
						}
					}
					finally
					{
						m_QueueLock.ReleaseWriterLock();
					}
					// OK to do a long task here
					try
					{
						if (loadImage != null)
						{
							// Serves as a flag to let it unload the data
							m_LoadingImage = loadImage;
							// Runs outside the lock so LoadImage and GetLoadedImage are not
							// blocked; GetLoadedImage takes the image only after its state reaches
							// Loaded or LoadFailed.
							LoadImageCached(m_LoadingImage);
						}
					}
					catch { }
					// The 10 ms sleep keeps the polling loop from spinning while the queue is
					// empty.
					Thread.Sleep(10);
				} // while (m_Running)
			}
			catch (ThreadAbortException) { } // Catch thead abort to keep app from hanging
		}

		private void LoadImageCached(ImageLoader imageCached)
		{
			try
			{
				// Only Queued entries are loaded. The state then moves to Loading and ends as
				// Loaded or LoadFailed.
				if ((imageCached != null) &&
					(imageCached.m_LoadState == ImageLoader.LoadState.Queued))
				{
					imageCached.m_LoadState = ImageLoader.LoadState.Loading;
					imageCached.m_Bitmap = new GeBitmap();

					imageCached.m_Bitmap.RawDevelopment(
						ImaginaWorkspace.Instance.PersistentState().m_RawDevelopment);
					imageCached.m_Bitmap.Load(imageCached.m_FileName);
					imageCached.m_RequiresExposure = false;

					if (imageCached.m_Bitmap.IsValid)
					{
						// Exposure is needed only when both the decoded bitmap and the file itself
						// report high dynamic range.
						imageCached.m_RequiresExposure = imageCached.m_Bitmap.IsHighDynamicRange && GeBitmap.IsFileHighDynamicRange(imageCached.m_FileName);
						if (imageCached.m_Bitmap.IsHighDynamicRange)
						{
							ImageTexture.ExposeBitmap(imageCached.m_Bitmap, imageCached.m_RequiresExposure, true, false);
						}
						else
						{
							// Non-HDR bitmaps are converted to 32-bit RGBA using the given channel
							// masks.
							imageCached.m_Bitmap.Convert(GeBitmap.GeConversionQuality.QUALITY_MEDIUM, GeBitmap.GePixelFormat.PIXEL_FORMAT_RGBA, 32, 0xff0000, 0xff00, 0xff, 0xff000000);
						}
					}
					imageCached.m_LoadState = imageCached.m_Bitmap.IsValid ? ImageLoader.LoadState.Loaded : ImageLoader.LoadState.LoadFailed;
				}
			}
			catch
			{
				// Any exception leaves the entry LoadFailed with no bitmap, so GetLoadedImage then
				// returns true with a null bitmap.
				if (imageCached.m_Bitmap != null)
				{
					imageCached.m_Bitmap.Dispose();
					imageCached.m_Bitmap = null;
				}
				imageCached.m_LoadState = ImageLoader.LoadState.LoadFailed;
			}
			return;
		}

		public void LoadImage(string fileName)
		{
			if (fileName != null)
			{
				// FindImage searches only the pending queue, not m_LoadingImage, so a file that is
				// currently loading can be queued again.
				ImageLoader imageCached = FindImage(fileName);
				if (imageCached == null)
				{
					m_QueueLock.AcquireWriterLock(-1);

					// Unlock the existing one if already loaded, otherwise keep it
					if (m_LoadingImage != null)
					{
						// An image still Queued or Loading is kept here; the worker replaces it
						// when it dequeues the new entry.
						if ((m_LoadingImage.m_LoadState == ImageLoader.LoadState.Loaded) ||
							(m_LoadingImage.m_LoadState == ImageLoader.LoadState.LoadFailed))
						{
							if (m_LoadingImage.m_Bitmap != null)
							{
								m_LoadingImage.m_Bitmap.Dispose();
								m_LoadingImage.m_Bitmap = null;
							}
							m_LoadingImage = null;
						}
					}

					m_LoadingQueue.Enqueue(new ImageLoader(fileName));
					m_QueueLock.ReleaseWriterLock();
				}
			}
			return;
		}

		/// <summary>
		/// Returns true once the named file has finished, even on failure, and bitmap is then null;
		/// on success the caller holds the only reference.
		/// </summary>
		public bool GetLoadedImage(string fileName, out GeBitmap bitmap)
		{
			bool bLoaded = false;
			bitmap = null;
			if (fileName != null)
			{
				m_QueueLock.AcquireReaderLock(-1);

				if (m_LoadingImage != null)
				{
					// if this is index basically loaded
					if (m_LoadingImage.m_FileName.Equals(fileName))
					{
						// It's loaded so it shouldn't be being loaded. We're off the pending list too soo...
						if ((m_LoadingImage.m_LoadState == ImageLoader.LoadState.Loaded) ||
							(m_LoadingImage.m_LoadState == ImageLoader.LoadState.LoadFailed))
						{
							bitmap = ((m_LoadingImage.m_Bitmap != null) && m_LoadingImage.m_Bitmap.IsValid) ? m_LoadingImage.m_Bitmap : null;
							// Clear it so it won't be unloaded, from this point the visible code has control of it
							bLoaded = true;
							// Nulling m_Bitmap before dropping m_LoadingImage keeps the worker and
							// LoadImage from disposing the bitmap that was handed over.
							m_LoadingImage.m_Bitmap = null; 
							m_LoadingImage = null; 
						}
					}
				}
				m_QueueLock.ReleaseReaderLock();
			}			
			return (bLoaded);
		}

		private ImageLoader FindImage(string fileName)
		{
			ImageLoader imageCached = null;
			if (fileName != null)
			{
				m_QueueLock.AcquireReaderLock(-1);
				foreach (ImageLoader l in m_LoadingQueue)
				{
					if (l.m_FileName.Equals(fileName))
					{
						imageCached = l;
						break;
					}
				}
				m_QueueLock.ReleaseReaderLock();
			}
			return (imageCached);
		}		
	}

} // namespace Alronor
