/*
 * Runs image-processing requests either on a background worker or, in instant mode, directly on
 * the caller. Process stores a request in a one-slot queue, so a newer request replaces one still
 * waiting. The worker starts in the constructor, waits for the form to be shown, then polls the
 * queue. For each request it takes, it optionally scales a source bitmap, hands the result to the
 * form, and calls the request's process function, reporting failures through the form. A wait icon
 * is shown while work is pending. Stop clears the queue and cancels the worker, which then calls
 * the exit delegate.
 */
#region Using directives

using System;
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;

using libimage.Managed;

#endregion

namespace Alronor.Forms
{
	public class ImageProcessor : IDisposable
	{
		#region Private members

		private ImageProcessingForm m_ProcessingForm;
		private ProcessExitDelegate m_ExitDelegate;
		private bool m_InstantProcessing;
		private BackgroundWorker m_WorkerThread;
		/// <summary>
		/// Single pending request; each queued Process call overwrites it, so only the latest
		/// waiting request is run.
		/// </summary>
		private ProcessImageContainer m_NextImage;
		private readonly object m_QueueLock = new object();
		/// <summary>
		/// Set together with m_NextImage and cleared when the request is taken; the worker reads it
		/// without taking the lock.
		/// </summary>
		private bool m_NextImageQueued;
		private PictureBox m_WaitIcon;
		/// <summary>
		/// Cached visibility, so UpdateWaitIcon skips repeated updates and cross-thread invokes
		/// when nothing changes.
		/// </summary>
		private bool m_WaitIconVisible;

		#endregion

		#region Public members

		#region Constructor/Destructor

		public ImageProcessor(ImageProcessingForm processingForm, bool instantProcessing, PictureBox waitIcon)
		{
			m_ProcessingForm = processingForm;
			m_InstantProcessing = instantProcessing;
			m_WaitIcon = waitIcon;
			
			if (m_WaitIcon != null)
				m_WaitIconVisible = m_WaitIcon.Visible = false;
			// Mono answers InvokeRequired from the control's own handle, which a hidden control
			// lacks; without it the worker would show the icon, and lay out the form, itself.
			if (m_WaitIcon != null)
				GC.KeepAlive(m_WaitIcon.Handle);

			m_ExitDelegate = null;
			// The worker starts at once and receives this instance as its argument; cancellation
			// support is what lets Stop end its loop.
			m_WorkerThread = new BackgroundWorker();
			m_WorkerThread.DoWork += new DoWorkEventHandler(ProcessingThread);
			m_WorkerThread.WorkerSupportsCancellation = true;
			m_WorkerThread.RunWorkerAsync(this);
		}

		~ImageProcessor()
		{
			Dispose();
		}

		/// <summary>
		/// Only drops the pending request and the icon reference; the worker is ended through Stop.
		/// </summary>
		public void Dispose()
		{
			m_NextImage = null;
			m_WaitIcon = null;
		}

		#endregion

		#region Public methods

		/// <summary>
		/// The exit delegate is not called here; the worker calls it on its own thread once its
		/// loop has ended.
		/// </summary>
		public void Stop(ProcessExitDelegate exitDelegate)
		{
			if (m_NextImage != null)
			{
				lock (m_QueueLock)
				{
					m_NextImageQueued = false;
					m_NextImage = null;
				}
			}

			if (m_WorkerThread != null)
			{
				m_ExitDelegate = exitDelegate;
				m_WorkerThread.CancelAsync();
			}
		}

		/// <summary>
		/// With instant processing and a form, scales and runs the function on the calling thread
		/// and returns its result. Otherwise it queues the request and returns true. A null
		/// processFunction does nothing and returns true.
		/// </summary>
		public bool Process(GeBitmap sourceBitmap, ProcessImageDelegate processFunction, object processingArguments, ScalingArguments scalingArguments)
		{
			if (processFunction != null)
			{
				if (m_InstantProcessing && m_ProcessingForm != null)
				{
					if (scalingArguments != null && scalingArguments.m_SourceBitmap != null && scalingArguments.m_SourceBitmap.IsValid)
					{
						GeBitmap scaledBitmap = new GeBitmap(scalingArguments.m_SourceBitmap, scalingArguments.m_Width, scalingArguments.m_Height, scalingArguments.m_QualityScaling);

						if (scaledBitmap != null)
							m_ProcessingForm.ScaledBitmap(scaledBitmap, scalingArguments.m_SourceBitmap);
						else
						{
							m_ProcessingForm.GeneralError();
							m_ProcessingForm.ShowGeneralError(1);
						}
					}

					// With no source given, the form's current scaled bitmap is processed, for
					// example the one just produced above.
					if (sourceBitmap == null)
						sourceBitmap = m_ProcessingForm.ScaledBitmap();

					return processFunction(new ProcessImageContainer(sourceBitmap, processFunction, processingArguments, scalingArguments));
				}

				if (m_NextImage != null)
				{
					lock (m_QueueLock)
					{
						// A request without scaling arguments inherits those of the request it
						// replaces, so a pending rescale survives being superseded.
						if (m_NextImage != null && m_NextImage.m_ScalingArguments != null && scalingArguments == null)
							scalingArguments = m_NextImage.m_ScalingArguments;

						m_NextImage = new ProcessImageContainer(sourceBitmap, processFunction, processingArguments, scalingArguments);
						m_NextImageQueued = true;
					}
				}
				else
				{
					m_NextImage = new ProcessImageContainer(sourceBitmap, processFunction, processingArguments, scalingArguments);
					m_NextImageQueued = true;
				}
			}

			return true;
		}

		public bool ProcessQueued()
		{
			return m_NextImageQueued;
		}

		/// <summary>
		/// Returns null when nothing is queued; otherwise it empties the slot under the lock so
		/// each request is taken once.
		/// </summary>
		public ProcessImageContainer NextImage()
		{
			ProcessImageContainer nextImage = null;

			if (m_NextImageQueued)
			{
				lock (m_QueueLock)
				{
					nextImage = m_NextImage;
					m_NextImageQueued = false;
					m_NextImage = null;
				}
			}

			return nextImage;
		}

		#region Processing thread

		private void ProcessingThread(object sender, DoWorkEventArgs e)
		{
			BackgroundWorker worker = sender as BackgroundWorker;
			ImageProcessor imageProcessor = e.Argument as ImageProcessor;

			Thread.CurrentThread.Priority = ThreadPriority.BelowNormal;

			// Wait until the form is shown.
			while (!m_ProcessingForm.Shown())
				Thread.Sleep(100);

			// Idles in 10 ms sleeps until Stop requests cancellation.
			while (!worker.CancellationPending)
			{
				if (imageProcessor.ProcessQueued())
				{
					// The icon goes on before the work starts and afterwards stays on only if
					// another request arrived in the meantime.
					imageProcessor.UpdateWaitIcon(true);

					try
					{
						ProcessImageContainer nextImage = imageProcessor.NextImage();

						if (nextImage != null)
						{
							if (nextImage.m_ScalingArguments != null && nextImage.m_ScalingArguments.m_SourceBitmap != null && nextImage.m_ScalingArguments.m_SourceBitmap.IsValid)
							{
								GeBitmap scaledBitmap = new GeBitmap(nextImage.m_ScalingArguments.m_SourceBitmap, nextImage.m_ScalingArguments.m_Width, nextImage.m_ScalingArguments.m_Height, nextImage.m_ScalingArguments.m_QualityScaling);

								if (scaledBitmap != null)
									m_ProcessingForm.ScaledBitmap(scaledBitmap, nextImage.m_ScalingArguments.m_SourceBitmap);
								else
								{
									m_ProcessingForm.GeneralError();
									m_ProcessingForm.ShowGeneralError(1);
								}
							}

							if (nextImage.m_SourceBitmap == null)
								nextImage.m_SourceBitmap = m_ProcessingForm.ScaledBitmap();
						}

						// ShowGeneralError(2) marks a false return or exception from the process
						// function, and 1 marks a null scaled bitmap. Any other exception gets the
						// default call.
						try
						{
							if (nextImage != null && !nextImage.m_ProcessFunction(nextImage))
							{
								m_ProcessingForm.GeneralError();
								m_ProcessingForm.ShowGeneralError(2);
							}
						}
						catch
						{
							m_ProcessingForm.GeneralError();
							m_ProcessingForm.ShowGeneralError(2);
						}
					}
					catch
					{
						m_ProcessingForm.GeneralError();
						m_ProcessingForm.ShowGeneralError();
					}

					imageProcessor.UpdateWaitIcon(imageProcessor.ProcessQueued());
				}
				else
					Thread.Sleep(10);
			}

			// Requests left after cancellation are discarded before the exit delegate runs on this
			// worker thread.
			while (imageProcessor.ProcessQueued())
				imageProcessor.NextImage();

			if (m_ExitDelegate != null)
				m_ExitDelegate();
		}

		#endregion

		#endregion

		#region Thread-safe methods

		#region UpdateWaitIcon

		delegate void UpdateWaitIconDelegate(bool on);

		/// <summary>
		/// When called from the worker, it re-enters itself through Invoke, which blocks until the
		/// UI thread has applied and refreshed the new state.
		/// </summary>
		public void UpdateWaitIcon(bool on)
		{
			if (m_WaitIcon != null && m_WaitIconVisible != on)
			{
				if (m_WaitIcon.InvokeRequired)
					m_WaitIcon.Invoke(new UpdateWaitIconDelegate(UpdateWaitIcon), new object[] { on });
				else
				{
					m_WaitIconVisible = m_WaitIcon.Visible = on;
					m_WaitIcon.Refresh();
				}
			}
		}

		#endregion

		#endregion

		#endregion
	}
}
