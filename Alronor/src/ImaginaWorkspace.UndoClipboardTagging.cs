/*
 * Provides the image editor window's undo and redo, clipboard copy and paste, image tagging,
 * channel display, embedded bitmap loading and Direct3D resource teardown and rebuild. Most edits
 * act on the shared m_CurrentRendering: menu handlers start an ImageProcessing dialog, which calls
 * back into a public method with the BackgroundProcessImageDelegate signature (UndoOperation,
 * RedoOperation, PasteImage, CopyImage). Those methods swap or rewrite the bitmap, then go through
 * UpdateBitmapResources so the texture, histogram, status statistics and screen follow the new
 * pixels. Tagging keeps one case-insensitive list of file names, m_TaggedList, that the tag,
 * untag, email, copy and delete commands share. Release3DResources and Recreate3DResources are run
 * as a pair with the same flag, so that every pause of the cache and thumbnails is matched by a
 * resume.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using System.ComponentModel;
using Microsoft.DirectX.Direct3D;
using Microsoft.DirectX;
using libimage.Managed;
using DirectShowLib;
using System.Timers;
using DevComponents.DotNetBar;
using Alronor.Forms;

namespace Alronor
{
	#region ImaginaWorkspace

	public sealed partial class ImaginaWorkspace : Office2007RibbonForm
	{
		/// <summary>
		/// Unified logic ending in setting the model as 'Dirty'
		/// </summary>
		#region Public Mutator For All Changes to Images

		public bool SaveToUndo(string description)
		{
			// Memory is reclaimed both before and after storing, so the new undo copy is made with
			// as much free memory as possible and the buffer trimming done by Store is collected
			// at once.
			ReclaimMemory(true);
			
			// Save the current state to the undo	keep a lid on undo buffer size
			bool subst = m_UndoRedo.Store(m_CurrentRendering, description);
		
			ReclaimMemory(true);

			// The toolbar and undo buttons are refreshed after every store, because a new undo
			// entry enables Undo, Compare and Save.
			SetupToolbar();
			SetupUndoInterface();

			UpdateScreen();

			// Returns Store's own result unchanged; this method does not read it.
			return subst;
		}

		/// <summary>
		/// Restores the last undo entry into m_CurrentRendering. abandonStack is passed straight to
		/// RetrieveLastUndo. Any exception goes to SomethingBadHappened, and SetupToolbar still
		/// runs afterwards because it sits outside the try.
		/// </summary>
		public void RetrieveFromUndo(bool abandonStack)
		{
			try
			{
				ReclaimMemory(true);

				// Pull it back in from copy
				if (m_CurrentRendering != null && m_CurrentRendering.BitmapIsValid())
				{
					// Appearance is carried over only when the undo bitmap has exactly the current
					// width and height; after a resize or crop, the entry keeps its own settings.
					if (m_UndoRedo.LastUndoBitmap(-1).Width == m_CurrentRendering.Bitmap.Width && m_UndoRedo.LastUndoBitmap(-1).Height == m_CurrentRendering.Bitmap.Height)
					{
						m_UndoRedo.LastUndoRendering(-1).InheritAppearance(m_CurrentRendering, true);
					}
				}
				// The rendering is replaced through the ref argument, so m_CurrentRendering refers
				// to the undo copy only when this returns true; the cancel reset and cache
				// invalidation run only in that case.
				if (m_UndoRedo.RetrieveLastUndo(ref m_CurrentRendering, abandonStack))
				{	
					m_CurrentRendering.Bitmap.ResetCancelled();
					// The cache entry for the current file is refreshed so that a later navigation
					// back to this file does not show the pre-undo pixels.
					m_ImageCache.Invalidate(m_FileName, m_CurrentRendering);
					ReclaimMemory(true);
				}

				SetupUndoInterface();		
			}
			catch
			{
				SomethingBadHappened();
			}

			// And then back into the system as fresh
			SetupToolbar();
		}

		/// <summary>
		/// Mirror of RetrieveFromUndo for the redo side. The result of RetrieveNextRedo is not
		/// tested here, so the cache is invalidated even when nothing was redone, and the toolbar
		/// is not refreshed.
		/// </summary>
		public void RetrieveFromRedo()
		{
			try
			{
				ReclaimMemory(true);

				// Pull it back in from copy
				if (m_CurrentRendering != null && m_CurrentRendering.BitmapIsValid())
				{
					if (m_UndoRedo.NextRedoBitmap(-1).Width == m_CurrentRendering.Bitmap.Width && m_UndoRedo.NextRedoBitmap(-1).Height == m_CurrentRendering.Bitmap.Height)
					{
						m_UndoRedo.NextRedoRendering(-1).InheritAppearance(m_CurrentRendering, true);
					}
				}
				m_UndoRedo.RetrieveNextRedo(ref m_CurrentRendering);
				m_ImageCache.Invalidate(m_FileName, m_CurrentRendering);
				ReclaimMemory(true);

				SetupUndoInterface();		
			}
			catch
			{
				SomethingBadHappened();
			}
		}

		/// <summary>
		/// Compare and both Save controls are enabled exactly when Undo is, so an image with no
		/// undo history can be neither saved nor compared. The tooltips show the description stored
		/// with the entry, for example "Undo Rotate."
		/// </summary>
		private void SetupUndoInterface()
		{
			m_ButtonUndo.Enabled		= m_UndoRedo.HasUndo();
			m_ButtonRedo.Enabled		= m_UndoRedo.HasRedo();
			m_ButtonCompare.Enabled		= m_ButtonUndo.Enabled;
			m_ButtonSave.Enabled		= m_ButtonUndo.Enabled;
			m_MenuFileSave.Enabled		= m_ButtonSave.Enabled;

			if (m_UndoRedo.HasUndo())
			{
				m_SuperTooltip.SetSuperTooltip(m_ButtonUndo,	new SuperTooltipInfo("Undo", "", "Undo " + m_UndoRedo.LastUndoDescription() + ".", null, null, eTooltipColor.System));
			}
			else
			{
				m_SuperTooltip.SetSuperTooltip(m_ButtonUndo,	new SuperTooltipInfo("Undo", "", "Nothing to undo.", null, null, eTooltipColor.System));
			}
			if (m_UndoRedo.HasRedo())
			{
				m_SuperTooltip.SetSuperTooltip(m_ButtonRedo,	new SuperTooltipInfo("Redo", "", "Redo " + m_UndoRedo.NextRedoDescription() + ".", null, null, eTooltipColor.System));
			}
			else
			{
				m_SuperTooltip.SetSuperTooltip(m_ButtonRedo,	new SuperTooltipInfo("Redo", "", "Nothing to redo.", null, null, eTooltipColor.System));
			}
		}

		private void m_MenuEditUndo_Click(object sender, System.EventArgs e)
		{
			// During an operation (straightening and similar), Undo only leaves that mode and
			// does not touch the image history.
			if (m_WindowOperation != WindowOperation.None)
			{
				ResetMode();
			}
			else
			{
				if(m_UndoRedo.HasUndo())
				{
					// Runs UndoOperation through the modal progress dialog, which passes it the
					// current bitmap. The redo handler has no matching operation-mode check.
					new ImageProcessing("Undo", 
						m_CurrentRendering.Bitmap,
						null,
						new BackgroundProcessImageDelegate (Instance.UndoOperation), null,
						false,
						false,
						false,
						"Undo Operation",
						"Undoing operation, please wait ...").ShowDialog(this);
				}
			}

			// Runs in both branches, so leaving an operation mode also repaints.
			UpdateScreen();
		}

		/// <summary>
		/// Both arguments are ignored; the method exists to fit BackgroundProcessImageDelegate.
		/// Best fit is recomputed because the restored image may differ in size from the one it
		/// replaces, and UpdateBitmapResources then rebuilds the texture and statistics. It always
		/// returns true, even after SomethingBadHappened has run.
		/// </summary>
		public bool UndoOperation(GeBitmap bitmap, object baseArguments)
		{
			RetrieveFromUndo(false);

			CalculateBestFitScale(m_CurrentRendering, m_ImageWindow);

			UpdateBitmapResources(m_D3DDevice);

			return true;
		}

		private void m_MenuEditRedo_Click(object sender, System.EventArgs e)
		{			
			if(m_UndoRedo.HasRedo())
			{
				new ImageProcessing("Redo", 
					m_CurrentRendering.Bitmap,
					null,
					new BackgroundProcessImageDelegate (Instance.RedoOperation), null,
					false,
					false,
					false,
					"Redo Operation",
					"Redoing operation, please wait ...").ShowDialog(this);

				UpdateScreen();
			}
		}

		/// <summary>
		/// Same sequence as UndoOperation but for redo; both arguments are unused and the result is
		/// always true.
		/// </summary>
		public bool RedoOperation(GeBitmap bitmap, object baseArguments)
		{
			RetrieveFromRedo();

			CalculateBestFitScale(m_CurrentRendering, m_ImageWindow);

			UpdateBitmapResources(m_D3DDevice);

			return true;
		}
		#endregion

		/// <summary>
		/// Preferences
		/// </summary>
		#region Preferences

		private void m_MenuEditPreferences_Click(object sender, System.EventArgs e)
		{
			if(m_CurrentRendering != null)
			{
				m_CurrentRendering.PauseMovie();	// Needed for PDA's
			}

			new ImaginaPreferences(PersistentState()).ShowDialog(this);

			// The thumbnail navigation timer is only ever lowered to the new preference here,
			// never raised. For example, a running value of 8 with a new preference of 5 becomes
			// 5, while 3 stays 3.
			if(m_ThumbnailsNavTimer > PersistentState().m_Preferences.m_ThumbnailTime)
			{
				m_ThumbnailsNavTimer = PersistentState().m_Preferences.m_ThumbnailTime;
			}

			if(m_CurrentRendering != null)
			{
				m_CurrentRendering.ResumeMovie();	// Needed for PDA's
			}

			// The histogram is rebuilt only while it is shown, since preferences may change how it
			// is computed.
			if(HistogramVisible() && m_CurrentRendering != null)
			{
				m_CurrentRendering.SetupHistogram(m_CurrentRendering.Bitmap, null);
			}

			ResetRenderingZoom(true);
			
			UpdateScreen();	// Placed here - not in reset zoom - because this affects the thumbnails only
		}
		#endregion

		/// <summary>
		/// Paste and Copy to and from the clipboard
		/// </summary>
		#region Paste And Copy To Clipboard

		private void DoPasteImage(object sender, System.EventArgs e)
		{
			// The PNG bytes are a fallback for clipboards that carry no bitmap. CopyImage stores
			// them under the same "PNG" format name.
			Image temp = Clipboard.GetImage();
			if (temp == null && Clipboard.ContainsData("PNG"))
			{
				temp = Image.FromStream(new MemoryStream((byte[])Clipboard.GetData("PNG")));
			}

			// The pasted image travels to PasteImage as baseArguments. If neither format was
			// present, temp is null and PasteImage leaves the image alone.
			new ImageProcessing("Paste", 
				m_CurrentRendering.Bitmap,
				temp,
				new BackgroundProcessImageDelegate (Instance.PasteImage), null,
				true,
				false,
				false,
				"Paste Image",
				"Pasting image, please wait ...").ShowDialog(this);
		}

		/// <summary>
		/// Replaces the whole current image with the pasted one. It acts only when the argument is
		/// a Bitmap, and always returns true.
		/// </summary>
		public bool PasteImage(GeBitmap bitmap, object baseArguments)
		{
			if(m_CurrentRendering != null && m_CurrentRendering.BitmapIsValid())
			{
				Image image			= baseArguments as Image;
				
				if(image != null && image is Bitmap)
				{
					Bitmap bitmapIn		= image as Bitmap;

					// The current bitmap is first resized to the pasted size and converted to
					// RGBA, so the raw copy below can write straight into its pixel buffer. Point
					// sampling is enough because every pixel is overwritten afterwards.
					m_CurrentRendering.Bitmap.Resize(bitmapIn.Width, bitmapIn.Height, GeBitmap.GeResizeMethod.RESIZE_POINT_SAMPLE);
					m_CurrentRendering.Bitmap.Convert(GeBitmap.GeConversionQuality.QUALITY_LOW, GeBitmap.GePixelFormat.PIXEL_FORMAT_RGBA);

					Rectangle rectangle	= new Rectangle(0, 0, bitmapIn.Width, bitmapIn.Height);
					// Locking as Format32bppArgb makes GDI+ give 4 bytes per pixel whatever the
					// clipboard image's own format, so each uint read is one pixel.
					BitmapData bitmapData = bitmapIn.LockBits(rectangle, ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);

					unsafe
					{
						uint* bitmapInPixels		= (uint*)bitmapData.Scan0.ToPointer();
						uint* bitmapOutPixels		= (uint*)m_CurrentRendering.Bitmap.Pixels();
						int bitmapInByteWidth		= bitmapData.Stride;
						int bitmapOutByteWidth		= m_CurrentRendering.Bitmap.Width * m_CurrentRendering.Bitmap.BytesPerPixel;
						// Padding at the end of each input row, in bytes. Output rows are treated
						// as tightly packed.
						int bitmapStrideExtra		= bitmapInByteWidth - bitmapOutByteWidth;

						for (int row = 0; row < bitmapIn.Height; row++)
						{
							for (int col = 0; col < bitmapIn.Width; col++)
							{
								*bitmapOutPixels++	= *bitmapInPixels++;
							}
							// Skips the input row padding. The shift by 2 turns bytes into a uint
							// count; for example, with a 400-byte stride and 100 output pixels of
							// 4 bytes each, the extra is 0 and nothing is skipped.
							bitmapInPixels += bitmapStrideExtra >> 2;
						}
					}

					bitmapIn.UnlockBits(bitmapData);

					UpdateBitmapResources(m_D3DDevice);

					// Zoom is recomputed because the image size may have changed.
					ResetRenderingZoom(false);	// 3D crop appearance changes, recalculate it!
				}
			}

			return true;
		}

		private void DoCopyImage(object sender, System.EventArgs e)
		{
			new ImageProcessing("Copy", 
				m_CurrentRendering.Bitmap,
				null,
				new BackgroundProcessImageDelegate (Instance.CopyImage), null,
				false,
				false,
				false,
				"Copy Image",
				"Copying to clipboard, please wait ...").ShowDialog(this);
		}

		/// <summary>
		/// Renders the given bitmap into a 32-bit ARGB GDI+ bitmap and places it on the clipboard.
		/// When called from the dialog's worker thread, it re-invokes itself on the form's thread,
		/// because Windows Forms clipboard calls need the UI thread. It always returns true.
		/// </summary>
		public bool CopyImage(GeBitmap bitmap, object baseArguments)
		{
			if(InvokeRequired)
			{
				BackgroundProcessImageDelegate nextCall = new BackgroundProcessImageDelegate(CopyImage);

				object[] args				= new object[2];
				args[0]						= bitmap;
				args[1]						= baseArguments;

				Invoke(nextCall, args);
				return true;
			}

			Bitmap temp = new Bitmap(bitmap.Width, bitmap.Height, PixelFormat.Format32bppArgb);

			if(temp != null)
			{
				// Preview copies the full bitmap area into temp starting at its top-left corner.
				bitmap.Preview(0, 0, bitmap.Width, bitmap.Height, temp, 0, 0);
				
				// Mono's X11 clipboard carries no bitmaps, so a PNG copy goes with it for Paste.
				DataObject data = new DataObject(temp);
				MemoryStream png = new MemoryStream();
				temp.Save(png, ImageFormat.Png);
				data.SetData("PNG", false, png.ToArray());
				// Passing false means the data is not kept on the clipboard once the application
				// exits.
				Clipboard.SetDataObject(data, false);
			}

			return true;
		}
		#endregion

		/// <summary>
		/// Force Updating bitmaps after functions that affect them!
		/// </summary>
		#region Update Bitmap Resources

		public void UpdateBitmapResources()
		{
			// The tools call this from their worker threads; the status bar and histogram are
			// controls, so it runs in the Forms thread context, as StatusText does.
			if (InvokeRequired)
			{
				Invoke(new MethodInvoker(UpdateBitmapResources));
				return;
			}
			UpdateBitmapResources(m_D3DDevice);
		}

		/// <summary>
		/// The texture is rebuilt only when a device exists, and a failed update reports
		/// GeneralError without stopping the rest. The histogram, status statistics and screen
		/// refresh run even with no device.
		/// </summary>
		private void UpdateBitmapResources(Microsoft.DirectX.Direct3D.Device device)
		{
			if (device != null)
			{
				if(!UpdateTexture(m_CurrentRendering, device, true, null))
				{
					GeneralError();
				}
			}

			UpdateHistogram();
			UpdateImageStatusStatistics();

			UpdateScreen();
		}
		#endregion

		/// <summary>
		/// Mouse Wheel for zooming, will work unless the current operation is select window on or straightening
		/// </summary>
		#region Mouse Wheel

		private void Imagina_MouseWheel(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Zooming happens only while no operation (cropping, straightening and similar) is
			// under way. Every notch moves by a fixed ±0.5 whatever the size of Delta, and a zero
			// Delta does nothing apart from switching to free scaling.
			if (m_CurrentRendering != null && m_WindowOperation == WindowOperation.None)
			{
                // Any wheel movement leaves preset view scaling, so later window resizes do not
                // reset the zoom the user chose.
                m_ViewScale = ViewScaleType.Free;
                if (e.Delta > 0)
				{
					// The final arguments are identical for both directions; only the sign of the
					// step changes.
					m_CurrentRendering.BoostZoom(m_D3DDevice, RenderingWindow(), m_ImageWindow, PersistentState().m_3DVisuals, 0.5f, true, false);
				}
				else if (e.Delta < 0)
				{
					m_CurrentRendering.BoostZoom(m_D3DDevice, RenderingWindow(), m_ImageWindow, PersistentState().m_3DVisuals, -0.5f, true, false);
				}
			}
		}
		#endregion

		/// <summary>
		/// Straightening Operations
		/// </summary>
		#region Straighten

		private void m_MenuEditStraightenHorizon_Click(object sender, System.EventArgs e)
		{
			// Straightening works in 2D at best fit, so 3D visuals are first switched to best fit
			// and then turned off.
			if(PersistentState().m_3DVisuals)
			{
				m_MenuViewBestFit_Click(sender, e);
				m_MenuView2DVisuals_Click(sender, e);
			}

			// ResetMode clears any earlier operation before Straightening is set.
			// m_StraightenStage 0 starts the drag sequence, and m_StraightenType 0 marks the
			// horizontal axis.
			ResetMode();
			RenderingWindow().Cursor = Cursors.Default;
			m_WindowOperation	= WindowOperation.Straightening;
			m_StraightenStage	= 0;
			m_StraightenType	= 0;
			RenderingWindow().Cursor = Cursors.Cross;

			StatusText("Click and drag a line to specify the horizontal axis ...");

			SetupToolbar();
		}

		private void m_MenuEditStraightenVertically_Click(object sender, System.EventArgs e)
		{
			if(PersistentState().m_3DVisuals)
			{
				m_MenuViewBestFit_Click(sender, e);
				m_MenuView2DVisuals_Click(sender, e);
			}

			ResetMode();
			RenderingWindow().Cursor = Cursors.Default;
			m_WindowOperation	= WindowOperation.Straightening;
			m_StraightenStage	= 0;
			// Type 1 marks the vertical axis; the rest of the setup matches the horizontal
			// handler.
			m_StraightenType	= 1;
			RenderingWindow().Cursor = Cursors.Cross;

			StatusText("Click and drag a line to specify the vertical axis ...");

			SetupToolbar();
		}
		#endregion

		/// <summary>
		/// Smoothing and noise reduction - these have special live preview functionality on the main rendering image
		/// </summary>
		#region Smoothing and Noise Reduction

		private void m_MenuEditSmooth_Click(object sender, System.EventArgs e)
		{
			// With Shift held, the tool is only constructed, with true as its first argument, and
			// no dialog is shown; what then happens is up to its constructor. Without Shift, it
			// opens as a modal dialog.
			if(ShiftPressed)
			{
				new ImageSmooth(true, m_CurrentRendering.Bitmap, m_CurrentRendering, m_CurrentRendering.m_RequiresExposure, true);
			}
			else
			{
				new ImageSmooth(false, m_CurrentRendering.Bitmap, m_CurrentRendering, m_CurrentRendering.m_RequiresExposure, true).ShowDialog(this);
			}
		}

		private void m_MenuEditReduceNoise_Click(object sender, System.EventArgs e)
		{
			// Same Shift rule as the smoothing handler, applied to noise reduction.
			if(ShiftPressed)
			{
				new ImageReduceNoise(true, m_CurrentRendering.Bitmap, m_CurrentRendering, m_CurrentRendering.m_RequiresExposure, true);
			}
			else
			{
				new ImageReduceNoise(false, m_CurrentRendering.Bitmap, m_CurrentRendering, m_CurrentRendering.m_RequiresExposure, true).ShowDialog(this);
			}
		}
		#endregion

		/// <summary>
		/// File selection and Clipboard and Tagging functionality
		/// </summary>
		#region Private File Logic
		private void DoTagImage(object sender, System.EventArgs e)
		{
			foreach(TaggedImage next in m_TaggedList)
			{
				// Tags are compared ignoring case, so the same file under different casing is
				// tagged only once.
				if(next.m_FileName.ToLower().Equals(m_FileName.ToLower()))
				{
					StatusText("This image is already tagged");
					return;
				}
			}

			// The current file name is added as given; only the duplicate test ignores case.
			m_TaggedList.Add(new TaggedImage(m_FileName));

			if(m_TaggedList.Count == 1)
			{
				StatusText("1 image is now tagged");
			}
			else
			{
				StatusText(m_TaggedList.Count + " images are now tagged");
			}
		}

		public string FileName()
		{
			return m_FileName;
		}

		public ArrayList FileNames()
		{
			return m_FileNames;
		}

		public ArrayList TaggedList()
		{
			return m_TaggedList;
		}

		/// <summary>
		/// Swaps in a filtered list holding only the tagged files GeBitmap.CanSave accepts, keeping
		/// the full list in m_SavedTaggedList. Call RestoreTaggedList before calling this again,
		/// since a second call would save the already filtered list over the full one.
		/// </summary>
		public void RemoveNonSaveableTaggedList()
		{
			m_SavedTaggedList	= m_TaggedList;

			m_TaggedList		= new ArrayList();

			foreach(TaggedImage tagged in m_SavedTaggedList)
			{
				if(GeBitmap.CanSave(tagged.m_FileName))
				{
					m_TaggedList.Add(tagged);
				}
			}
		}

		/// <summary>
		/// Restores only once. A second call finds m_SavedTaggedList null and does nothing.
		/// </summary>
		public void RestoreTaggedList()
		{
			if(m_SavedTaggedList != null)
			{
				m_TaggedList		= m_SavedTaggedList;
				m_SavedTaggedList	= null;
			}
		}

		private void DoUntagImage(object sender, System.EventArgs e)
		{
			foreach(TaggedImage next in m_TaggedList)
			{
				if(next.m_FileName.ToLower().Equals(m_FileName.ToLower()))
				{
					// The loop must break right after Remove, because continuing to enumerate an
					// ArrayList after changing it throws InvalidOperationException.
					m_TaggedList.Remove(next);

					StatusText("Image now untagged, " + m_TaggedList.Count + " remain tagged");
					
					break;
				}
			}
		}

		/// <summary>
		/// A null name is never tagged. Otherwise the lookup is a case-insensitive linear scan of
		/// m_TaggedList.
		/// </summary>
		private bool IsTagged(string searchFor)
		{
			if(searchFor != null)
			{
				foreach(TaggedImage next in m_TaggedList)
				{
					if(next.m_FileName.ToLower().Equals(searchFor.ToLower()))
					{
						return true;
					}
				}
			}

			return false;
		}

		/// <summary>
		/// Toggles the current file's tag, using the same test as the menu's tag command but
		/// without refreshing the toolbar or screen.
		/// </summary>
		private void m_ButtonEmail_Click(object sender, System.EventArgs e)
		{
			if(IsTagged(m_FileName))
			{
				DoUntagImage(sender, e);
			}
			else
			{
				DoTagImage(sender, e);
			}
		}
		#endregion

		/// <summary>
		/// Interface to objects
		/// </summary>
		#region Public Interface

		public ImagePanel RenderingWindow()
		{
			return m_Preview;
		}

		public Microsoft.DirectX.Direct3D.Device RenderingDevice()
		{
			return m_D3DDevice;
		}

		public PersistentState PersistentState()
		{
			return m_PersistentState;
		}

		public PersistentState.Preferences Preferences()
		{
			return m_PersistentState.m_Preferences;
		}
		#endregion

		/// <summary>
		/// Channel specification (displaying of)
		/// </summary>
		#region Channels

		private void ViewAllChannels(object sender, DevComponents.DotNetBar.CheckBoxChangeEventArgs e) 
		{
			// Each channel handler stores its own mode value (3 here, 1 for colour, 2 for alpha),
			// rebuilds the current texture and statistics, and then releases the next rendering's
			// GPU resources.
			m_ViewChannels		= 3;
				
			UpdateBitmapResources(m_D3DDevice);

			if(m_NextRendering != null)
			{
				m_NextRendering.Release3DResources();
			}
		}

		private void ViewColourChannels(object sender, DevComponents.DotNetBar.CheckBoxChangeEventArgs e)
		{
			m_ViewChannels		= 1;
				
			UpdateBitmapResources(m_D3DDevice);

			if(m_NextRendering != null)
			{
				m_NextRendering.Release3DResources();
			}
		}

		private void ViewAlphaChannel(object sender, DevComponents.DotNetBar.CheckBoxChangeEventArgs e)
		{
			m_ViewChannels		= 2;
				
			UpdateBitmapResources(m_D3DDevice);

			if(m_NextRendering != null)
			{
				m_NextRendering.Release3DResources();
			}
		}
		#endregion

		/// <summary>
		/// Load and save bitmaps that are embedded resources
		/// </summary>
		#region Load and Save Embedded Resources

		public GeBitmap Bitmap(string resourceName)
		{
			// The name is looked up under the fixed "Imagina.Resources." prefix and must match a
			// manifest resource name exactly, including case. The method returns null when there
			// is no match.
			string resource				= "Imagina.Resources." + resourceName;

			Assembly myAssembly			= Assembly.GetExecutingAssembly();
			string[] resourceNames		= myAssembly.GetManifestResourceNames();

			foreach(string next in resourceNames)
			{
				if(next.Equals(resource))
				{
					Stream imageStream	= myAssembly.GetManifestResourceStream(next);

					if(imageStream != null)
					{
						int streamLength = (int)imageStream.Length;

						byte[] buffer = new byte[streamLength];
						// The whole stream is read into one buffer so that GeBitmap can decode the
						// image from memory.
						imageStream.Read(buffer, 0, streamLength);
						imageStream.Close();

						GeBitmap bitmap = new GeBitmap(resourceName, buffer, streamLength);

						// Converted at high quality to 32-bit RGBA, with the four masks giving the
						// channel layout within each pixel.
						bitmap.Convert(GeBitmap.GeConversionQuality.QUALITY_HIGH, GeBitmap.GePixelFormat.PIXEL_FORMAT_RGBA, 32, 0x00ff0000, 0x0000ff00, 0x000000ff, 0xff000000);

						return bitmap;
					}
				}
			}

			return null;
		}
		#endregion

		/// <summary>
		/// Tagging for email
		/// </summary>
		#region Tagging And Un-Tagging

		private void m_MenuFileUntagImages_Click(object sender, System.EventArgs e)
		{
			m_TaggedList.Clear();

			StatusText("No images are now tagged");

			SetupToolbar();
			UpdateScreen();
		}

		private void m_MenuFileTagAllImages_Click(object sender, System.EventArgs e)
		{
			// Adds every file in m_FileNames that is neither already tagged (compared ignoring
			// case) nor a movie according to IsMovie. Earlier tags are kept, so running it twice
			// adds nothing new.
			foreach(string next in m_FileNames)
			{
				bool isTagged		= false;
				string lowerCase	= next.ToLower();

				foreach(TaggedImage tagged in m_TaggedList)
				{
					if(tagged.m_FileName.ToLower().Equals(lowerCase))
					{
						isTagged	= true;
						break;
					}
				}

				if(isTagged == false)
				{
					if(IsMovie(next) == false)
					{
						m_TaggedList.Add(new TaggedImage(next));
					}
				}
			}

			// The status message reports the total number of tags, not just the number added by
			// this run.
			if(m_TaggedList.Count == 1)
			{
				StatusText("1 image is now tagged");
			}
			else
			{
				StatusText(m_TaggedList.Count + " images are now tagged");
			}

			SetupToolbar();
			UpdateScreen();
		}

		private void m_MenuFileTagImage_Click(object sender, System.EventArgs e)
		{
			if(IsTagged(m_FileName))
			{
				DoUntagImage(sender, e);
			}
			else
			{
				DoTagImage(sender, e);
			}

			SetupToolbar();
			UpdateScreen();
		}

		private void m_MenuFileEMailTaggedImages_Click(object sender, System.EventArgs e)
		{
			// Collapses the start menu before the dialog opens, and does nothing further when no
			// image is tagged.
			m_StartButton.Expanded = false;

			if(m_TaggedList.Count > 0)
			{
				new ImageEMail(true).ShowDialog(this);

				SetupToolbar();
			}
		}

		public bool AutoMipMaps()
		{
			return m_AutoMipMaps;
		}

		private void DoCopyTaggedFiles(object sender, System.EventArgs e)
		{
			if(m_TaggedList.Count > 0)
			{
				CopyTaggedFiles(true);

				SetupToolbar();
			}
		}

		private void m_MenuFileDeleteTaggedImages_Click(object sender, System.EventArgs e)
		{
			m_StartButton.Expanded = false;

			if(m_TaggedList.Count > 0)
			{
				// Only a confirmed dialog reloads the file list. The current index returns to 0 if
				// it now points past the end, for example index 7 in a list that shrank to 5,
				// before LoadImage(1) runs.
				if(new ImageDelete().ShowDialog(this) == DialogResult.OK)
				{
					StatusText("No images are now tagged");

					UpdateFileNames();

					if(m_CurrentImage >= m_FileNames.Count)
					{
						m_CurrentImage = 0;
					}

					LoadImage(1);
				}
			}
		}
		#endregion

		#region GPU Resources

		/// <summary>
		/// Fits BackgroundProcessImageDelegate and ignores both arguments. It rebuilds only the
		/// rendering textures, and only when a device exists.
		/// </summary>
		public bool RenewRenderingTextures(GeBitmap bitmap, object baseArguments)
		{
			if(m_D3DDevice != null)
			{
				Release3DResources(true);
				Recreate3DResources(true, m_D3DDevice);
			}

			return true;
		}

		/// <summary>
		/// With renderingTexturesOnly true, only the table, renderings, thumbnails and undo buffers
		/// drop their GPU resources. With false, the shared vertex buffers, textures and windows
		/// are also freed, the font is told its device is lost, and the allocators are disposed.
		/// Thumbnails, and for a full release the cache, are paused first so they do not use
		/// resources while these are being freed.
		/// </summary>
		private void Release3DResources(bool renderingTexturesOnly)
		{
			if(renderingTexturesOnly == false)
			{
				if (m_MainVertices != null)
				{
					m_MainVertices.Dispose();
				}
				if (m_MainVertices3D != null)
				{
					m_MainVertices3D.Dispose();
				}

				if (m_CroppingVertices != null)
				{
					m_CroppingVertices.Dispose();
				}
				if (m_QuadVertices != null)
				{
					m_QuadVertices.Dispose();
				}
				if (m_ThumbnailTexture != null)
				{
					m_ThumbnailTexture.Dispose();
					m_ThumbnailTexture = null;
				}
				if (m_BlendTexture != null)
				{
					m_BlendTexture.Dispose();
					m_BlendTexture = null;
				}
				if (m_ShadowTexture != null)
				{
					m_ShadowTexture.Dispose();
					m_ShadowTexture = null;
				}
				if (m_AcceptTexture != null)
				{
					m_AcceptTexture.Dispose();
					m_AcceptTexture = null;
				}
				if (m_ArrowTexture != null)
				{
					m_ArrowTexture.Dispose();
					m_ArrowTexture = null;
				}
				if (m_LogoTexture != null)
				{
					m_LogoTexture.Dispose();
					m_LogoTexture = null;
				}
				// OnLostDevice here pairs with OnResetDevice in Recreate3DResources; the Direct3D
				// font needs both around a device reset.
				if (m_BodyFont != null)
				{
					m_BodyFont.OnLostDevice();
				}
			}

			if(m_Table != null)
			{
				m_Table.Release3DResources();
			}
			if(m_PreviousRendering != null)
			{
				m_PreviousRendering.Release3DResources();
			}
			if(m_CurrentRendering != null)
			{
				m_CurrentRendering.Release3DResources();
			}
			if(m_NextRendering != null)
			{
				m_NextRendering.Release3DResources();
			}
			if(ImageThumbnails != null)
			{
				ImageThumbnails.Pause(true);
				ImageThumbnails.Release3DResources();
			}
			if(m_UndoRedo != null)
			{
				m_UndoRedo.Release3DResources();
			}

			if(renderingTexturesOnly == false)
			{
				if(ImageCache != null)
				{
					ImageCache.Pause(true);
				}
				if (m_DraggingWindow != null)
				{
					m_DraggingWindow.Release3DResources();
				}
				if (m_ImageWindow != null)
				{
					m_ImageWindow.Release3DResources();
				}
				if (m_ZoomNavigatorWindow != null)
				{
					m_ZoomNavigatorWindow.Release3DResources();
				}
				if (m_ThumbnailsWindow != null)
				{
					m_ThumbnailsWindow.Release3DResources();
				}
				if (m_PropertiesWindow != null)
				{
					m_PropertiesWindow.Release3DResources();
				}

				// Collection runs before the allocators are disposed, so objects that are no
				// longer referenced release their buffers while the allocators still exist.
				GarbageCollect(true);

				Vb2DAllocator.Dispose();
				Vb3DAllocator.Dispose();
				TextureAllocator.Dispose();
			}
		}

		/// <summary>
		/// Does nothing once m_Closing is set, so the paused thumbnails and cache stay paused
		/// during shutdown. It rebuilds in the reverse order of release, and the cache is resumed
		/// only for a full rebuild, matching where Release3DResources paused it.
		/// </summary>
		private void Recreate3DResources(bool renderingTexturesOnly, Microsoft.DirectX.Direct3D.Device device)
		{
			if(m_Closing == false)
			{
				if(renderingTexturesOnly == false)
				{
					Create3DResources(device);

					if (m_BodyFont != null)
					{
						m_BodyFont.OnResetDevice();
					}
				}

				if(m_Table != null)
				{
					m_Table.Recreate3DResources(device);
				}
				if(m_PreviousRendering != null)
				{
					m_PreviousRendering.Recreate3DResources(device);
				}
				if(m_CurrentRendering != null)
				{
					m_CurrentRendering.Recreate3DResources(device);
				}
				if(m_NextRendering != null)
				{
					m_NextRendering.Recreate3DResources(device);
				}

				if(renderingTexturesOnly == false)
				{
					if(ImageCache != null)
					{
						ImageCache.Pause(false);
					}
				}
				if(ImageThumbnails != null)
				{
					ImageThumbnails.Pause(false);
				}
			}
		}
		#endregion

		/// <summary>
		/// Text transformations
		/// </summary>
		#region Text Transformations

		private string Capitalise(string text)
		{
			// Changes only text that is entirely upper case and leaves other text and empty
			// strings alone. Each character following whitespace is upper-cased and all others
			// lower-cased; for example, "SUNSET OVER LAKE" becomes "Sunset Over Lake", while
			// "Sunset over LAKE" is returned unchanged.
			if(text.Length > 0 && text.ToUpper().Equals(text))
			{
				StringBuilder result = new StringBuilder(text);

				result[0] = Char.ToUpper(result[0]);

				for (int looper = 1; looper < result.Length; looper ++)
				{
					if (Char.IsWhiteSpace(result[looper - 1]))
					{
						result[looper] = Char.ToUpper(result[looper]);
					}
					else
					{
						result[looper] = Char.ToLower(result[looper]);
					}
				}

				return result.ToString();
			}

			return text;
		}

		private string LimitStringSize(string text, int size)
		{
			// Text up to five characters longer than size is kept whole; anything longer is cut to
			// size characters plus " ...". With size 10, a 15-character text is unchanged, and a
			// 16-character one becomes 10 characters plus " ...", 14 in all.
			if(text.Length <= size + 5)
			{
				return text;
			}

			return text.Substring(0, size) + " ...";
		}
		#endregion
	}
	#endregion
}
