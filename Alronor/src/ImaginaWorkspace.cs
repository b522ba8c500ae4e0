/*
 * Starts up the main workspace window. Initialise copies saved window, view and thumbnail settings
 * from PersistentState into the controls and creates the undo, physics and font helpers. It then
 * calls InitialisePostShow, which hooks the resize events and creates the Direct3D device through
 * Create3DDeviceFull; the image cache and renderings that need that device are built only after it
 * succeeds. Create3DDeviceFull and Destroy3DDeviceFull build and tear down the device, font and
 * resources, and the allocators survive a rebuild. The static PostInitialise handles the
 * file-association and first-run dialogs, and Instance hands out the single lazily created form.
 */
#region Using

using libimage.Managed;
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using DirectShowLib;
using Alronor.Forms;

#endregion

namespace Alronor
{
	public sealed partial class ImaginaWorkspace : DevComponents.DotNetBar.Office2007RibbonForm
	{
		/// <summary>
		/// Returns true only when every step, including 3D device creation, succeeds. The
		/// compaction prompt and the update check run only after InitialisePostShow reports
		/// success.
		/// </summary>
		private bool Initialise(bool doodads, bool diagnostics)
		{
			m_Doodads     = doodads;
			m_Diagnostics = diagnostics;
			m_StopVSCrashing = false;
			m_Preview.Visible = false;

			try {
				// Builds the rendering ribbon bar in code at the origin, 128 by 128. Square
				// corners and empty style classes, with StyleManagerControlled, leave its look to
				// the style manager.
				m_RenderingRibbonBar = new DevComponents.DotNetBar.RibbonBar();
				// 
				// m_RenderingRibbonBar
				// 
				this.m_RenderingRibbonBar.AutoOverflowEnabled = true;
				this.m_RenderingRibbonBar.BackgroundMouseOverStyle.Class = "";
				this.m_RenderingRibbonBar.BackgroundMouseOverStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
				this.m_RenderingRibbonBar.BackgroundStyle.Class = "";
				this.m_RenderingRibbonBar.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
				this.m_RenderingRibbonBar.ContainerControlProcessDialogKey = true;
				this.m_RenderingRibbonBar.LicenseKey = "F962CEC7-CD8F-4911-A9E9-CAB39962FC1F";
				this.m_RenderingRibbonBar.Location = new System.Drawing.Point(0, 0);
				this.m_RenderingRibbonBar.Name = "m_RenderingRibbonBar";
				this.m_RenderingRibbonBar.Size = new System.Drawing.Size(128, 128);
				this.m_RenderingRibbonBar.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
				this.m_RenderingRibbonBar.TitleStyle.Class = "";
				this.m_RenderingRibbonBar.TitleStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
				this.m_RenderingRibbonBar.TitleStyleMouseOver.Class = "";
				this.m_RenderingRibbonBar.TitleStyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;

				// The best-fit flag is taken from the active mode. With 3D visuals on and
				// m_BestFit3D true the scale is BestFit; with 3D off only m_BestFit2D decides;
				// otherwise it is Free.
				m_ViewScale = PersistentState().m_3DVisuals ? (m_BestFit3D ? ViewScaleType.BestFit : ViewScaleType.Free) : (m_BestFit2D ? ViewScaleType.BestFit : ViewScaleType.Free);
				m_ViewZoomNavigator.Checked = PersistentState().m_ZoomNavigator;

				// Saved geometry is applied only when it looks plausible: both coordinates must be
				// above -100 and the size must be positive. For example, X = -50 is restored but X
				// = -150 is not, and a zeroed record keeps the default placement.
				if (PersistentState().m_WindowX > -100 && PersistentState().m_WindowY > -100 &&
					PersistentState().m_WindowWidth > 0 && PersistentState().m_WindowHeight > 0)
				{
					Location = new Point(PersistentState().m_WindowX, PersistentState().m_WindowY);
					ClientSize = new Size(PersistentState().m_WindowWidth, PersistentState().m_WindowHeight);
				}

				m_ViewStyle = PersistentState().m_3DVisuals ? ViewStyleType.Desktop3D : ViewStyleType.Basic2D;
				// Off is checked only when neither saved flag is set. If both the navigating and
				// always flags are set, both of those items show as checked.
				m_MenuViewThumbnailsOff.Checked = !PersistentState().m_ViewThumbnails && !PersistentState().m_ViewThumbnailsAlways;
				m_MenuViewThumbnailsNavigating.Checked = PersistentState().m_ViewThumbnails;
				m_MenuViewThumbnailsAlways.Checked = PersistentState().m_ViewThumbnailsAlways;
				// With thumbnails off, the timer and transparency start at zero and the fade
				// direction is -1, so the thumbnail window does not fade in at startup.
				if (m_MenuViewThumbnailsOff.Checked)
				{
					m_ThumbnailsNavTimer = 0.0F;
					m_ThumbnailsWindow.Transparency = 0.0F;
					m_ThumbnailsWindow.FadeDirection = -1;
				}
				// Channel modes 1, 2 and 3 map to colour, alpha and all channels. Any other value
				// leaves all three buttons unchecked.
				m_ButtonColourChannels.Checked = m_ViewChannels == 1;
				m_ButtonAlphaChannel.Checked   = m_ViewChannels == 2;
				m_ButtonAllChannels.Checked    = m_ViewChannels == 3;

				m_AntiAliasing.Checked         = PersistentState().m_MultiSampleAntiAliasing;
				m_FilterZoomingIn.Checked      = PersistentState().m_SmoothMagnification;
				m_FilterZoomingOut.Checked     = PersistentState().m_SmoothMinification;
				// Colour management levels 0, 1 and 2 map to off, normal and high quality. Any
				// other value leaves all three unchecked.
				m_ButtonViewColourManagementOff.Checked = PersistentState().m_Preferences.m_ColourManagement == 0;
				m_ButtonViewColourManagementNormalQuality.Checked = PersistentState().m_Preferences.m_ColourManagement == 1;
				m_ButtonViewColourManagementHighQuality.Checked   = PersistentState().m_Preferences.m_ColourManagement == 2;
				StatusBar.Visible = m_ViewStatusBar.Checked;
				m_ButtonPaste.Enabled = false;

				UpdateLRUFiles();

				m_PhysicsWorld = new BrasaBex.GaWorld(m_ODEPhysicsTime);
				m_UndoRedo = new UndoRedo();

				m_PrivateFonts = new System.Drawing.Text.PrivateFontCollection();
				// Both font files are looked up beside the executable and are optional. A missing
				// file is skipped without error.
				string path = new FileInfo(Application.ExecutablePath).DirectoryName + @"\proggytinysz.ttf";
				if (File.Exists(path)) m_PrivateFonts.AddFontFile(path);
				path = new FileInfo(Application.ExecutablePath).DirectoryName + @"\segoeui.ttf";
				if (File.Exists(path)) m_PrivateFonts.AddFontFile(path);

				m_ThumbnailPreview = Bitmap("thumbnail preview.tga");

				OperatingSystem OSInfo = Environment.OSVersion;
				// A major version of 6 or higher covers Vista and every later Windows release.
				m_Vista = OSInfo.Version.Major >= 6;

				// The thumbnail store, the compaction prompt and the update check depend on
				// InitialisePostShow having created the device and the image cache. If it fails,
				// none of them run.
				if (InitialisePostShow())
				{
					m_ImageThumbnails = new Alronor.ImageThumbnails(Bitmap("logo.tga"), Bitmap("film-reel-256x256.tga"));

					// Ask about compacting the thumbnails:
					if ((DateTime.Now - PersistentState().m_ThumbnailsCompacted).Days > 60)
					{
						// Compaction comes due after more than 60 whole days. If the user chose
						// not to be asked, the stored answer decides silently; otherwise the
						// dialog result is stored as the new answer. Only a completed compaction
						// stamps m_ThumbnailsCompacted, so a No answer brings the prompt back on
						// the next start.
						if (PersistentState().m_DontAskCompact)
						{
							if (PersistentState().m_AutoCompactAnswer)
							{
								StatusText("Compacting thumbnails ...");
								// StartWorking and FinishWorking bracket the compaction. If
								// CompactThumbnails throws, FinishWorking is not reached and the
								// outer catch reports a startup error.
								Forms.ImageManipulation.StartWorking();
								Alronor.ImaginaWorkspace.Instance.ImageThumbnails.CompactThumbnails();
								Alronor.ImaginaWorkspace.Instance.PersistentState().m_ThumbnailsCompacted = DateTime.Now;
								Forms.ImageManipulation.FinishWorking();
								StatusText("");
							}
						}
						else
						{
							QuestionYesNo Form = new QuestionYesNo("Compact Thumbnails",
								"It has been a while since the image thumbnails were last compacted, do you want to compact them now?",
								PersistentState().m_DontAskCompact, PersistentState().m_DontAskCompact, false);
							Alronor.ImaginaWorkspace.Instance.PersistentState().m_AutoCompactAnswer = Form.ShowDialog(this) == DialogResult.Yes;
							Form.Result(
								ref PersistentState().m_DontAskCompact, ref PersistentState().m_DontAskCompact);
							if (Alronor.ImaginaWorkspace.Instance.PersistentState().m_AutoCompactAnswer)
							{
								StatusText("Compacting thumbnails ...");
								Forms.ImageManipulation.StartWorking();
								Alronor.ImaginaWorkspace.Instance.ImageThumbnails.CompactThumbnails();
								Alronor.ImaginaWorkspace.Instance.PersistentState().m_ThumbnailsCompacted = DateTime.Now;
								Forms.ImageManipulation.FinishWorking();
								StatusText("");
							}
						}
					}

					// Update detect:
					m_UpdateDetect.RunWorkerAsync();

					return true;
				}
				else return false;
			} catch (Exception) {
				// Any exception raised by the steps above ends up here. It produces the exit
				// message and a false return.
				MessageBox.Show("An error has occurred initialising the application.\r\n\r\n" +
					"The program will now exit.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}
		}

		/// <summary>
		/// The resize handlers are attached before the device exists. A false return means
		/// Create3DDeviceFull has already shown its own message.
		/// </summary>
		private bool InitialisePostShow()
		{
			ResizeBegin += new EventHandler(Imagina_SizeBegin);
			Resize += new EventHandler(Imagina_Resize);
			ResizeEnd += new EventHandler(Imagina_SizeEnd);
			SizeChanged += new EventHandler(Imagina_SizeChanged);

			if (Create3DDeviceFull(true))
			{
				m_ImageCache = new ImageCache(PersistentState().m_RawDevelopment);
				m_ImageCache.Start();

				m_CurrentRendering  = new ImageRendering(Vb2DAllocator, Vb3DAllocator, TextureAllocator);
				// The table rendering holds the wood texture, marked Loaded directly, with its
				// physics body at the origin. PositionTo copies that physics position so the drawn
				// table matches it.
				m_Table = new ImageRendering(Vb2DAllocator, Vb3DAllocator, TextureAllocator);
				m_Table.SetBitmap(Bitmap("wood.dds"), false);
				m_Table.LoadState = ImageRendering.LoadingState.Loaded;
				m_Table.Physics().SetPosition(new Microsoft.DirectX.Vector3(0.0F, 0.0F, 0.0F));
				m_Table.PositionTo(m_Table.Physics().GetPosition());

				// Calls the 3D visuals menu handler with a null sender, so a saved 3D mode is
				// entered the same way as a user click.
				if (PersistentState().m_3DVisuals) { m_MenuView3DVisuals_Click(null, new EventArgs()); }

				UpdateWindows(true);
				ResetTimer();
				return true;
			}
			return false;
		}

		/// <summary>
		/// When initial is true, the allocators are created and a failure message names missing
		/// hardware. When it is false, the existing allocators are pointed at the new device and
		/// the cache and thumbnails are resumed. m_D3DDeviceValid stays false until the very end.
		/// </summary>
		private bool Create3DDeviceFull(bool initial)
		{
			m_D3DDeviceValid = false;
			m_D3DDevice = Create3DDevice(RenderingWindow());
			if (m_D3DDevice == null)
			{
				if (initial)
				{
					MessageBox.Show("Your computer does not have the required 3D hardware in order to execute " + ProductName + ".\r\n\r\n" +
						"The program will now exit.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
				else
				{
					MessageBox.Show("Could not initialise the 3D hardware ready for " + ProductName + ".\r\n\r\n" +
						"The program will now exit.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
				return false;
			}
			if (initial)
			{
				m_vb2DAllocator = new VertexBuffer2DResourceAllocator(m_D3DDevice);
				m_vb3DAllocator = new VertexBuffer3DResourceAllocator(m_D3DDevice);
				m_textureAllocator = new TextureResourceAllocator(m_D3DDevice, 512, 512);
			}
			else
			{
				m_vb2DAllocator.RenderingDevice = m_D3DDevice;
				m_vb3DAllocator.RenderingDevice = m_D3DDevice;
				m_textureAllocator.RenderingDevice = m_D3DDevice;
			}
			Create3DResources(m_D3DDevice);
			try {
				// A font failure does not stop startup. m_BodyFont is left null, so anything that
				// draws with it must allow for null.
				m_BodyFont  = new Microsoft.DirectX.Direct3D.Font(m_D3DDevice, 10, 0, Microsoft.DirectX.Direct3D.FontWeight.Normal,
							1, false, Microsoft.DirectX.Direct3D.CharacterSet.Default, Microsoft.DirectX.Direct3D.Precision.Default,
							Microsoft.DirectX.Direct3D.FontQuality.Default, Microsoft.DirectX.Direct3D.PitchAndFamily.VariablePitch |
							Microsoft.DirectX.Direct3D.PitchAndFamily.FamilyModern, "ProggyTinyTTSz");
			}
			catch
			{
				m_BodyFont = null;
			}
			if (!initial)
			{
				if (ImageCache != null) ImageCache.Pause(false);
				if (ImageThumbnails != null) ImageThumbnails.Pause(false);
			}
			m_D3DDeviceValid = true;
			return true;
		}

		/// <summary>
		/// Releases the font, then the resources, then the device. It does nothing when there is no
		/// device and always returns true. The allocators are kept so that
		/// Create3DDeviceFull(false) can reattach them.
		/// </summary>
		private bool Destroy3DDeviceFull()
		{
			if (m_D3DDevice != null)
			{
				if (m_BodyFont != null)
				{
					m_BodyFont.Dispose();
					m_BodyFont = null;
				}
				Release3DResources(false);
				m_D3DDevice.Dispose();
				m_D3DDevice = null;
				m_D3DDeviceValid = false;
			}
			return true;
		}

		private static bool PostInitialise(bool installer, PersistentState persistentState)
		{
			try {
				// The flag is set before any checks, so it stays true even when this method
				// returns false.
				m_PostInitialised = true;

				const string MustRunAsAdmin = "Imagina needs to be opened by an Administrator with elevated user privileges in order\r\n" +
											  "in order to be able to setup Windows file associations.\r\n\r\n" +
											  "Please reopen the software with an Administrator user account and privileges.";
				if (installer)
				{
					// Installer mode requires the permission check to pass; otherwise it shows a
					// message and returns false. Normal mode shows preferences only when no data
					// has been stored yet.
					if (!persistentState.HasPermission())
					{
						MessageBox.Show(MustRunAsAdmin, "Security Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
						return false;
					}
					ImaginaAssociations associations = new ImaginaAssociations(0, persistentState, installer);
					associations.ShowDialog();
				}
				else
				{
					// For first time, we want to register associations:
					if (!persistentState.m_DataStored)
					{
						// This dialog does the registering once it is shown:
						ImaginaPreferences preferences = new ImaginaPreferences(persistentState);
						preferences.ShowDialog();
					}
				}

				return true;
			} catch (Exception) {
				MessageBox.Show("An error has occurred initialising the application.\r\n\r\n" +
					"The program will now exit.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}
		}

		public static ImaginaWorkspace Instance
		{
			get
			{
				// The form is created on first access, and every later call returns that same
				// object.
				if (instance == null) instance = new ImaginaWorkspace();
				return instance;
			}
		}

		protected override void Dispose(bool disposing)
		{
			// m_Resizing is set before teardown begins. The undo and physics references are only
			// dropped here, not disposed.
			m_Resizing = true;
			if (disposing && components != null)
			{
				components.Dispose();
			}

			m_UndoRedo     = null;
			m_PhysicsWorld = null;

			base.Dispose(disposing);
		}
	}

} // Namespace Imagina
