using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using libimage.Managed;
using DevComponents.DotNetBar;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using Alronor;

namespace Alronor
{
	/// <summary>
	/// Full-screen slideshow window.
	/// </summary>
	public class Imagina2DSlideShow : System.Windows.Forms.Form
	{
		// **********************************************
		// ** private contstruction data and functions **
		// **********************************************
		const float							m_3DRenderingScale		= 1.25f;
		private int							m_CurrentImage;
		private Microsoft.DirectX.Direct3D.Device m_D3DDevice;
		private FormWindowState				m_WindowState;
		private float						m_ImageAge;
		private Microsoft.DirectX.Direct3D.Texture							m_BlendTexture;
		int									m_FirstImage;
		SlideShowLoader						m_Loader;
		string								m_WaitingFor;
		int									m_WaitingForIndex;
		bool								m_WaitingForMovie;
		bool								m_WaitingToFinish;
		VertexBufferArray					m_MainVertices3D;
		Microsoft.DirectX.Direct3D.Texture						m_ShadowTexture;
		ImageRendering						m_Table;
		ImageSlideShowRendering				m_CurrentRendering;
		ImageSlideShowRendering				m_NextRendering;
		ImageSlideShowRendering				m_PreviousRendering;
		private float						m_3DScale = 2.4f;
		private bool						m_Paused;
		Random								m_Random = new Random();
		VertexBuffer2DResourceAllocator		m_vb2DAllocator;
		VertexBuffer3DResourceAllocator		m_vb3DAllocator;
		TextureResourceAllocator			m_textureAllocator;


		private System.ComponentModel.Container components = null;
		private int m_PreloadImage = -1;

		public Imagina2DSlideShow(int currentImage)
		{
			InitializeComponent();
			m_WindowState = ImaginaWorkspace.Instance.WindowState;
			m_CurrentImage = m_FirstImage = currentImage;
			// Thumbnail generation is paused while the slideshow owns the 3D hardware, and resumed
			// in the Closing handler.
			if ( ImaginaWorkspace.Instance.ImageThumbnails != null)
				ImaginaWorkspace.Instance.ImageThumbnails.Pause(true);
		}

		public bool Initialise()
		{
			// The workspace is hidden, and shown again if the device cannot be created.
			ImaginaWorkspace.Instance.Hide();
			// create the 3d device
			m_D3DDevice = ImaginaWorkspace.Instance.Create3DDevice(this);
			if (m_D3DDevice == null)
			{
				ImaginaWorkspace.Instance.Show();
				MessageBox.Show("Could not initialise the 3D hardware ready for the slideshow.\r\n\r\nTry closing the application and reopening before attempting a slideshow again.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}
			// The handlers rebuild every device-owned resource around a Reset. Render calls Reset
			// after the device is lost.
			m_D3DDevice.DeviceLost += new System.EventHandler(Release3DResources);
			m_D3DDevice.DeviceReset += new System.EventHandler(Recreate3DResources);							
			m_vb2DAllocator = new VertexBuffer2DResourceAllocator(m_D3DDevice);
			m_vb3DAllocator = new VertexBuffer3DResourceAllocator(m_D3DDevice);
			m_textureAllocator = new TextureResourceAllocator(m_D3DDevice, 512, 512);
			Recreate3DResources(m_D3DDevice, EventArgs.Empty);
			m_CurrentRendering = new ImageSlideShowRendering(Vb2DAllocator, Vb3DAllocator, TextureAllocator);
			m_Loader = new SlideShowLoader();
			// create the table if the user wants it
			if ( ImaginaWorkspace.Instance.PersistentState().m_SlideShowType == (int) ImaginaWorkspace.SlideShowMemento.kTable )
			{
				m_Table = new ImageRendering(Vb2DAllocator, Vb3DAllocator, TextureAllocator);
				m_Table.SetBitmap(ImaginaWorkspace.Instance.Bitmap("wood.dds"), false);
				m_Table.Physics().SetPosition(new Vector3(0f,0f,0f));
				m_Table.PositionTo(m_Table.Physics().GetPosition());
			}

			// display window
			Show();
			// Under Mono only a window manager maximises, so the borderless window covers the screen itself.
			Bounds = Screen.PrimaryScreen.Bounds;
			LoadImage(m_CurrentImage, false);
			// Preloading of the following file begins once the first image has faded in.
			m_PreloadImage = m_CurrentImage+1;

			// get rid of any left over mem
			GC.Collect();
			Cursor.Hide();

			return true;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// The loader is disposed here, whether or not disposing is true.
			if ( m_Loader != null )
			{
				m_Loader.Dispose();
				m_Loader = null;
			}
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		void HandOverCurrentRendering(ImageSlideShowRendering nextRendering)
		{
			if ( m_CurrentRendering != null )
			{
				// Only a rendering with content is kept to fade out. Any older previous rendering
				// is disposed first, so at most one image is ever fading out.
				if ( m_CurrentRendering.BitmapIsValid() || m_CurrentRendering.IsMovie() )
				{
					if ( m_PreviousRendering != null )
					{
						m_PreviousRendering.Dispose();
						m_PreviousRendering = null;
					}
					m_PreviousRendering = m_CurrentRendering;
					if ( m_PreviousRendering.IsMovie() )
						m_PreviousRendering.m_MovingImage.Stop();
				}
			}
			// Passing null leaves an empty rendering as current. The caller then fills it, or lets
			// it stand empty while the old image fades.
			if ( nextRendering != null )
				m_CurrentRendering = nextRendering;
			else
				m_CurrentRendering = new ImageSlideShowRendering(Vb2DAllocator, Vb3DAllocator, TextureAllocator);
		}

		void BeginLoadNextImage()
		{
			// have we finished reading in the last image?
			if (m_PreviousRendering == null && m_WaitingFor != null && !m_WaitingForMovie && m_NextRendering == null)
			{
				GeBitmap bitmap;
				// GetLoadedImage returns false until the loader has finished, so this is polled
				// once per frame until the bitmap arrives.
				if ( m_Loader.GetLoadedImage(m_WaitingFor, out bitmap) )
				{
					// mark it as done
					m_WaitingFor = null;
					// was the load successful? A failed load hands back no bitmap.
					if ( bitmap != null && bitmap.IsValid)
					{
						// the bitmap is loaded, so create a rendering for it
						m_NextRendering = new ImageSlideShowRendering(Vb2DAllocator, Vb3DAllocator, TextureAllocator);
						// set the bitmap to this rendering
						m_NextRendering.SetBitmap(bitmap, ImaginaWorkspace.Instance.PersistentState().m_SlideShowType == (int) ImaginaWorkspace.SlideShowMemento.kTable);
						// The texture upload is started here. LoadNextImage will not swap this
						// rendering in while TextureUpdateIsActive is still set.
						ImageTexture.UpdateTexture(m_NextRendering, m_D3DDevice, 3, false, false, null);
					}
					else
						m_PreloadImage = m_WaitingForIndex+1;
				}
			}
		}

		void LoadNextImage()
		{
			if ( ImaginaWorkspace.Instance.Preferences().m_ManualSlideShow == false && m_ImageAge >= ImaginaWorkspace.Instance.Preferences().m_SlideShowTime)
			{
				if ( m_WaitingFor != null || m_NextRendering != null  )
				{
					// Use the index the preload actually settled on, not m_CurrentImage+1.
					// LoadImage skips missing or unreadable files, so the two can differ.
					m_CurrentImage = m_WaitingForIndex;
					// if this the first image to be loaded, then we've looped through everything and are trying to repeat
					if (m_CurrentImage == m_FirstImage && !ImaginaWorkspace.Instance.Preferences().m_LoopSlideShow)
					{
						m_WaitingToFinish = true;
						HandOverCurrentRendering(null);
						return;
					}
					else if ( m_WaitingForMovie )
					{
						HandOverCurrentRendering(null);
						// The movie is opened only now, when it becomes current, because the
						// preload only recorded its file name.
						m_CurrentRendering.Movie(m_D3DDevice, m_WaitingFor);
						// ensure the 3d window has focus to retain control of the scene
						Activate();
						Focus();
					}else if (m_NextRendering != null && m_NextRendering.BitmapIsValid() && !m_NextRendering.TextureUpdateIsActive)
					{
						// Swap only once the next bitmap is valid and its texture upload has
						// finished. Otherwise a half-built texture would be shown.
						HandOverCurrentRendering(m_NextRendering);
						m_NextRendering = null;
					}else
						return;

					m_WaitingFor = null;
					NewCurrentRendering(m_WaitingForMovie);
					// Queue the preload of the following file. UpdateTiming starts it once the new
					// image has fully faded in.
					m_PreloadImage = m_CurrentImage+1;
					
				}
			}
		}

		void NewCurrentRendering(bool resetTimer)
		{
			m_CurrentRendering.ResetRotation(true);
			if ( ImaginaWorkspace.Instance.PersistentState().m_SlideShowType == (int) ImaginaWorkspace.SlideShowMemento.kTable )
				m_CurrentRendering.ResetPosition(true, true, false);
			ImaginaWorkspace.Instance.CalculateBestFitScale(m_CurrentRendering, this);
			if ( ImaginaWorkspace.Instance.PersistentState().m_SlideShowType == (int) ImaginaWorkspace.SlideShowMemento.kTable )
				m_CurrentRendering.ZoomTo(m_3DRenderingScale, true, false, false, true);
			else
				m_CurrentRendering.ZoomToBestFit(true, ImaginaWorkspace.Instance.PersistentState().m_SlideShowType == (int) ImaginaWorkspace.SlideShowMemento.kTable);
			// show the whole of the image
			m_CurrentRendering.m_Alpha = 0f;
			m_CurrentRendering.SetupMovement(m_Random);
			m_ImageAge = 0f;
			if ( resetTimer )
			{
				// reset the project timer
				ImaginaWorkspace.Instance.ResetTimer();
			}
		}

		bool LoadImage(int fileIndex, bool preLoad)
		{
			// Clear the pending preload so UpdateTiming does not start it again every frame.
			// Callers set it again after this returns.
			m_PreloadImage = -1;
			if (!preLoad)
			{
				// hand over current rendering to previous rendering
				HandOverCurrentRendering(null);
				// update prev and next image handles
				m_CurrentImage = fileIndex;
				// A manual jump makes any prepared next image stale, so it is dropped along with
				// the pending file name.
				if ( m_NextRendering != null )
				{
					m_NextRendering.Dispose();
					m_NextRendering = null;
				}
				// abandon preloading other bitmaps
				m_WaitingFor = null;
			}
			int loadedImage = fileIndex;
			while (true)
			{
				// we may have loaded the last image in the project so circle round to the beginning
				fileIndex %=  ImaginaWorkspace.Instance.FileNames().Count;
				m_WaitingFor = null;
				m_WaitingForIndex = fileIndex;
				m_WaitingForMovie = false;
				// get our image filename
				string fileName=(String)ImaginaWorkspace.Instance.FileNames()[fileIndex];

				//update movies
				bool isMovie = ImaginaWorkspace.IsMovie(fileName);

				if (File.Exists(fileName))
				{
					// load the bitmap
					if ( isMovie )
					{
						// When preloading a movie, only its name is recorded. LoadNextImage opens
						// it when it becomes current.
						if ( preLoad )
						{
							m_WaitingFor = fileName;
							m_WaitingForMovie = true;
						}else
						{
							m_CurrentRendering.Movie(m_D3DDevice, fileName);
							m_CurrentRendering.ResetRotation(true);
							ImaginaWorkspace.Instance.CalculateBestFitScale(m_CurrentRendering, this);
							if ( ImaginaWorkspace.Instance.PersistentState().m_SlideShowType == (int) ImaginaWorkspace.SlideShowMemento.kTable )
								m_CurrentRendering.ZoomTo(m_3DRenderingScale, true, false, false, true);
							else
								m_CurrentRendering.ZoomToBestFit(true, ImaginaWorkspace.Instance.PersistentState().m_SlideShowType == (int) ImaginaWorkspace.SlideShowMemento.kTable);
							m_CurrentRendering.m_Alpha = 0f;
							m_CurrentRendering.SetupMovement(m_Random);
							// ensure the 3d window has focus to retain control of the scene
							Activate();
							Focus();
						}
						break;
					}
					else
					{
						if ( preLoad )
						{
							// Still images are preloaded asynchronously through SlideShowLoader,
							// and BeginLoadNextImage picks up the result.
							m_Loader.LoadImage(fileName);
							m_WaitingFor = fileName;
							m_WaitingForMovie = false;
							break;
						}else
						{
							// Load synchronously into a fresh bitmap so the jump shows on screen
							// at once.
							m_CurrentRendering.SetBitmap(new GeBitmap(), ImaginaWorkspace.Instance.PersistentState().m_SlideShowType == (int) ImaginaWorkspace.SlideShowMemento.kTable);
							m_CurrentRendering.Bitmap.RawDevelopment(ImaginaWorkspace.Instance.PersistentState().m_RawDevelopment);
							m_CurrentRendering.Bitmap.Load(fileName);
							// on success show the bitmap
							if (m_CurrentRendering.BitmapIsValid())
							{
								// Exposure is applied only when both the decoded bitmap and the
								// file itself report high dynamic range.
								m_CurrentRendering.m_RequiresExposure = m_CurrentRendering.Bitmap.IsHighDynamicRange && GeBitmap.IsFileHighDynamicRange(fileName);
								{
									if (m_CurrentRendering.Bitmap.IsHighDynamicRange)
									{
										ImageTexture.ExposeBitmap(m_CurrentRendering.Bitmap, m_CurrentRendering.m_RequiresExposure, true, true);
									}
									else
									{
										// Non-HDR images are converted to 32-bit ARGB with the
										// shown channel masks before the texture is built.
										m_CurrentRendering.Bitmap.Convert(GeBitmap.GeConversionQuality.QUALITY_LOW, GeBitmap.GePixelFormat.PIXEL_FORMAT_RGBA, 32, 0xff0000U, 0x00ff00U, 0x0000ffU, 0xff000000U);
									}
									ImageTexture.UpdateTexture(m_CurrentRendering, m_D3DDevice, 3, false, true, null);
								}
						
								NewCurrentRendering(false);
								break;
							}
						}
					}
				}
				// if we've not found an image to load, move on to the next one
				fileIndex++;
				// we may have loaded the last image in the project so circle round to the beginning
				fileIndex %=  ImaginaWorkspace.Instance.FileNames().Count;
				if ( !preLoad )
				{
					// With looping off, reaching the first image again while searching for a
					// readable file ends the show.
					if (fileIndex == (m_FirstImage) && !ImaginaWorkspace.Instance.Preferences().m_LoopSlideShow)
					{
						// no more images looping round to start again
						this.Close();
						break;
					}
				}
				// if we've looped round all the images and wound up back at the same index
				// then bomb out
				if (fileIndex % (ImaginaWorkspace.Instance.FileNames().Count) == loadedImage % (ImaginaWorkspace.Instance.FileNames().Count))
				{
					// no more images looping round to start again
					this.Close();
					break;
				}
			}
			if ( !preLoad )
			{
				// reset the image timer
				m_ImageAge = 0f;
				//add this image (now previous image) to screensaver
				ImaginaWorkspace.Instance.ResetTimer();
			}

			return true;
		}




		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(Imagina2DSlideShow));
			this.SuspendLayout();
			// 
			// Imagina2DSlideShow
			// 
			this.AutoScaleBaseSize = new Size(5, 14);
			this.BackColor = Color.Black;
			this.ClientSize = new Size(292, 273);
			this.ControlBox = false;
			this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((System.Byte)(0)));
			this.FormBorderStyle = FormBorderStyle.None;
			this.Icon = (Icon)(resources.GetObject("$this.Icon"));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "Imagina2DSlideShow";
			this.ShowInTaskbar = false;
			this.SizeGripStyle = SizeGripStyle.Hide;
			this.StartPosition = FormStartPosition.Manual;
			this.Text = "Imagina2DSlideShow";
			this.TopMost = true;
			this.WindowState = FormWindowState.Maximized;
			this.MouseDown += new MouseEventHandler(Imagina2DSlideShow_MouseDown);
			this.Closing += new System.ComponentModel.CancelEventHandler(Imagina2DSlideShow_Closing);
			this.KeyDown += new KeyEventHandler(Imagina2DSlideShow_KeyDown);
			this.ResumeLayout(false);
		}

		private void Imagina2DSlideShow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// clean up renderings
			if (m_NextRendering != null)
			{
				m_NextRendering.Dispose();
				m_NextRendering = null;
			}
			if (m_CurrentRendering != null)
			{
				m_CurrentRendering.Dispose();
				m_CurrentRendering = null;
			}
			if (m_PreviousRendering != null)
			{
				m_PreviousRendering.Dispose();
				m_PreviousRendering = null;
			}


			// Device resources are released before the device itself is disposed.
			Release3DResources(sender, e);

			//destroy the 3d device
			if (m_D3DDevice != null)
			{
				m_D3DDevice.Dispose();
				m_D3DDevice = null;
			}
			ImaginaWorkspace.GarbageCollect(true);
			Cursor.Show();
			// The workspace is told which image was last shown before it is made visible again.
			ImaginaWorkspace.Instance.CloseSlideShow(m_CurrentImage);
			ImaginaWorkspace.Instance.Show();
			ImaginaWorkspace.Instance.Activate();
			ImaginaWorkspace.Instance.Focus();	
			// restart thumbs
			if ( ImaginaWorkspace.Instance.ImageThumbnails != null)
				ImaginaWorkspace.Instance.ImageThumbnails.Pause(false);
		}


		public void Render()
		{
			// don't render if not visible
			if (!Visible)
				return; 
			// don't try to render if we don't have a device!
			if (m_D3DDevice == null)
				return;

			// if the device has been lost we need to recreate it
			int cooperativeLevel;
			bool result = m_D3DDevice.CheckCooperativeLevel(out cooperativeLevel);
			if (!result)
			{
                // D3DERR_DEVICENOTRESET means the device was lost but can now be reset. Any other
                // failure code is simply skipped for this frame.
                int CONST_D3DERR_DEVICENOTRESET = -2005530519;
				if (cooperativeLevel == CONST_D3DERR_DEVICENOTRESET) 
				{
					try
					{
						// Reset raises DeviceLost and DeviceReset, which release and rebuild this
						// form's 3D resources.
						m_D3DDevice.Reset(new PresentParameters[] {ImaginaWorkspace.Instance.PresentParams()});
						result = m_D3DDevice.CheckCooperativeLevel(out cooperativeLevel);
					}
					catch
					{
						result = false;
						// A failed reset leaves the not-reset state in place, so it is attempted
						// again on the next frame.
						cooperativeLevel = CONST_D3DERR_DEVICENOTRESET;
					}
				}
			}
			if (result)
			{
				// A level of zero means the device is usable. Anything else skips drawing this
				// frame.
				if (cooperativeLevel == 0)
				{
					// render the 3d window
					try
					{
						//clear the device
						m_D3DDevice.Clear(ClearFlags.Target, Color.Black, 1.0f, 0);

						m_D3DDevice.BeginScene();

						// set the rendering states
						m_D3DDevice.RenderState.CullMode = Cull.None;

						if ( ImaginaWorkspace.Instance.PersistentState().m_SlideShowType == (int) ImaginaWorkspace.SlideShowMemento.kTable )
						{
							// set scene camera
							m_D3DDevice.Transform.World = Matrix.Identity;
							Vector3 lightPos = new Vector3(0f,-1f,0.2f);
							Vector3 nlightPos = lightPos;
							nlightPos.Normalize();
							lightPos *= m_3DScale;
							// The eye sits below and slightly in front of the table, scaled by
							// m_3DScale, looking at a point just above the table surface.
							m_D3DDevice.Transform.View = Matrix.LookAtLH(lightPos, new Vector3(0f,0f,0.015f), new Vector3(0f,0f,-1));
							m_D3DDevice.Transform.Projection = Matrix.PerspectiveFovLH((float)(Math.PI/7.0), (float)this.ClientSize.Width/this.ClientSize.Height, 0.01f, 100.0f);

							// draw table
							ImaginaWorkspace.RenderTable(m_Table, m_D3DDevice, m_MainVertices3D, this, null);
							// draw rendering
							ImaginaWorkspace.RenderRenderingReflection(m_PreviousRendering, m_D3DDevice, m_MainVertices3D, this, null);
							ImaginaWorkspace.RenderRenderingReflection(m_CurrentRendering, m_D3DDevice, m_MainVertices3D, this, null);
							ImaginaWorkspace.RenderRenderingShadow(m_PreviousRendering, m_D3DDevice, m_MainVertices3D, this, null, m_ShadowTexture);
							ImaginaWorkspace.RenderRenderingShadow(m_CurrentRendering, m_D3DDevice, m_MainVertices3D, this, null, m_ShadowTexture);
							ImaginaWorkspace.RenderRendering3D(m_PreviousRendering, m_D3DDevice, m_MainVertices3D, this, null, true);
							ImaginaWorkspace.RenderRendering3D(m_CurrentRendering, m_D3DDevice, m_MainVertices3D, this, null, true);
						}
						else
						{
							ImaginaWorkspace.RenderRendering(m_PreviousRendering, m_D3DDevice, this, null, m_BlendTexture);
							ImaginaWorkspace.RenderRendering(m_CurrentRendering, m_D3DDevice, this, null, m_BlendTexture);
						}

						m_D3DDevice.EndScene();  

						m_D3DDevice.Present();
					}
					catch 
					{
						// After a failure inside the scene the device is not reused. Closing
						// disposes it, so a fresh device is created next time.
						ImaginaWorkspace.SomethingBadHappened();
						// close this window so we can throw away the 3D device and
						// create a new one.
						Close();
					}
				}
			}

		}

		public void UpdateTiming()
		{
			float timeMs = ImaginaWorkspace.Instance.FrameTime();
			// The fade step is half the frame time, or one and a half times it on the table. For
			// example, a 20 ms frame gives 10 ms or 30 ms.
			float fadeMs = timeMs*0.5f;
			if ( ImaginaWorkspace.Instance.PersistentState().m_SlideShowType == (int)ImaginaWorkspace.SlideShowMemento.kTable )
				fadeMs = timeMs*1.5f;


			// While paused, nothing advances: timers, fades, preloads and image changes all wait.
			if ( m_Paused )
				return;

			// update Rendering of the next image,
			if (m_NextRendering != null && m_NextRendering.BitmapIsValid() ) 
				m_NextRendering.UpdateTextures(m_D3DDevice, timeMs, ImaginaWorkspace.Instance.PersistentState().m_SlideShowType == (int)ImaginaWorkspace.SlideShowMemento.kTable, true);
			// update timing and texture of current rendering,
			if (m_CurrentRendering != null) 
			{
				// do update if...
				// we're not timing single image viewing or we are but no previous frame
				// still running
				bool shouldTime = true;
				// With single image viewing on, the current image's timer is held while the
				// previous image is still fading out.
				if ( m_PreviousRendering != null )
					shouldTime = !ImaginaWorkspace.Instance.PersistentState().m_Preferences.m_SingleImageViewing;

				if ( m_CurrentRendering.IsMovie() )
				{
					// check for completion
					if ( m_CurrentRendering.m_MovingImage.Finished() )
						m_ImageAge = ImaginaWorkspace.Instance.Preferences().m_SlideShowTime;
				}else
				{
					if ( shouldTime )
						m_ImageAge += timeMs;
				}

				// a new image, update the fades
				if (m_CurrentRendering.BitmapIsValid() || m_CurrentRendering.IsMovie())
				{
					if ( shouldTime )
					{
						m_CurrentRendering.UpdateTiming(timeMs, fadeMs, m_D3DDevice, this, null, ImaginaWorkspace.Instance.PersistentState().m_SlideShowType == (int)ImaginaWorkspace.SlideShowMemento.kTable, true);
						// The next preload starts only after the current image has fully faded in,
						// which spreads the work out.
						if ( m_CurrentRendering.m_Alpha >= 1f && m_PreloadImage != -1 )
							LoadImage(m_PreloadImage, true);
					}
				}
			}
			// update timing and texture of the previous image,
			// and if it's no longer needed get rid of it
			if (m_PreviousRendering != null) 
			{
				if (m_PreviousRendering.BitmapIsValid() || m_PreviousRendering.IsMovie())
				{
					// A negative fade step fades the previous image out. It is disposed once its
					// alpha reaches zero.
					m_PreviousRendering.UpdateTiming(timeMs, -fadeMs, m_D3DDevice, this, null, ImaginaWorkspace.Instance.PersistentState().m_SlideShowType == (int)ImaginaWorkspace.SlideShowMemento.kTable, true);
					if (m_PreviousRendering.m_Alpha <= 0f) 
					{
						m_PreviousRendering.Dispose();
						m_PreviousRendering = null;
						GC.Collect();
						if ( m_WaitingToFinish )
						{
							// last image is faded to nothing, so time to quit
							Close();
							return;
						}
					}
				}
			}
			// begin loading next image if we've not got one completely prepared
			// if we've not got an image set then manually load it
			BeginLoadNextImage();

			// load next image and stop current image if required
			LoadNextImage();
		}

		private void Imagina2DSlideShow_KeyDown(object sender, KeyEventArgs e)
		{
			if ( e.KeyCode == Keys.Space || e.KeyCode == Keys.Pause)
			{
				// pause / play the slideshow
				m_Paused = !m_Paused;
			}else if ( e.KeyCode == Keys.MediaNextTrack && ImaginaWorkspace.Instance.Preferences().m_UseMediaKeys || e.KeyCode == Keys.Down || e.KeyCode == Keys.Right || e.KeyCode == Keys.Enter || e.KeyCode == Keys.Return )
			{
				// unpause the slideshow
				m_Paused = false;
				//fade and next image
				if (ImaginaWorkspace.Instance.ProjectLocationChanged())
				{
					ImaginaWorkspace.Instance.UpdateFileNames();
				}
				m_CurrentImage++;
				if (m_CurrentImage >= ImaginaWorkspace.Instance.FileNames().Count)
				{
					// Wrap forward to the first file. LoadImage itself skips missing files.
					m_CurrentImage = 0;
				}
				// ensure that the image appears on screen immediately
				// remove previous rendering from memory
				LoadImage(m_CurrentImage, false);
				m_PreloadImage = m_CurrentImage+1;
			}else if ( e.KeyCode == Keys.MediaPreviousTrack && ImaginaWorkspace.Instance.Preferences().m_UseMediaKeys || e.KeyCode == Keys.Up || e.KeyCode == Keys.Left || e.KeyCode == Keys.Back )
			{
				// unpause the slideshow
				m_Paused = false;
				if (ImaginaWorkspace.Instance.ProjectLocationChanged())
				{
					ImaginaWorkspace.Instance.UpdateFileNames();
				}
				m_CurrentImage--;
				if (m_CurrentImage < 0)
				{
					// Math.Max keeps the index at zero when the file list is empty.
					m_CurrentImage = Math.Max(0, ImaginaWorkspace.Instance.FileNames().Count-1);
				}
				// ensure that the image appears on screen immediately
				// remove previous rendering from memory
				LoadImage(m_CurrentImage, false);
				m_PreloadImage = m_CurrentImage+1;
			}
			else if ( e.KeyCode == Keys.VolumeDown || e.KeyCode == Keys.VolumeUp || e.KeyCode == Keys.VolumeMute )
				return;
			else
				Close();
		}

		private void Imagina2DSlideShow_MouseDown(object sender, MouseEventArgs e)
		{
			if ( e.Button == MouseButtons.Left )
			{
				if (ImaginaWorkspace.Instance.ProjectLocationChanged())
				{
					ImaginaWorkspace.Instance.UpdateFileNames();
				}
				m_CurrentImage++;
				if (m_CurrentImage >= ImaginaWorkspace.Instance.FileNames().Count)
				{
					m_CurrentImage = 0;
				}
				// ensure that the image appears on screen immediately
				// remove previous rendering from memory
				LoadImage(m_CurrentImage, false);
				m_PreloadImage = m_CurrentImage+1;
			}
			else
				Close();
		}


		void Release3DResources(object sender, System.EventArgs e)
		{
			// release the table rendering's 3d resources
			if (m_Table != null)
			{
				m_Table.Release3DResources();
			}

			// clean up anything previously allocated
			if ( m_ShadowTexture != null )
			{
				m_ShadowTexture.Dispose();
				m_ShadowTexture = null;
			}
			if ( m_BlendTexture != null )
			{
				TextureAllocator.FreeResource(m_BlendTexture);
				m_BlendTexture = null;
			}

			if ( m_MainVertices3D != null )
				m_MainVertices3D.Dispose();
			if ( m_vb2DAllocator != null )
				m_vb2DAllocator.Dispose();
			if ( m_vb3DAllocator != null )
				m_vb3DAllocator.Dispose();
			if ( m_textureAllocator != null )
				m_textureAllocator.Dispose();
		}

		void Recreate3DResources(object sender, System.EventArgs e)
		{
			// create a vertex buffer now that we have a 3d device
			m_MainVertices3D = new VertexBufferArray(32, typeof(CustomVertex.PositionColoredTextured), CustomVertex.PositionColoredTextured.Format, 4, m_D3DDevice);
			// Pools are refilled after DeviceLost disposed them.
			m_vb2DAllocator.Reserve(126); 
			m_vb3DAllocator.Reserve(126); 
			m_textureAllocator.Reserve(126);
			m_BlendTexture = ImageTexture.CreateTexture(ImaginaWorkspace.Instance.Bitmap("Blend 02.tga"), m_D3DDevice, 3, TextureAllocator, false);
			// load shadow texture
			m_ShadowTexture = ImageTexture.CreateTexture(ImaginaWorkspace.Instance.Bitmap("shadow.tga"), m_D3DDevice, 3, null, false);
			// The table and both live renderings rebuild their textures on the new device.
			if (m_Table != null)
				m_Table.Recreate3DResources(sender as Microsoft.DirectX.Direct3D.Device);
			
			// restore previous renderings
			if (m_PreviousRendering != null)
				m_PreviousRendering.Recreate3DResources(sender as Microsoft.DirectX.Direct3D.Device);
			if (m_CurrentRendering != null)
				m_CurrentRendering.Recreate3DResources(sender as Microsoft.DirectX.Direct3D.Device);
		}


		protected override void WndProc(ref Message m)
		{
			// block the screensaver and monitor power-down while the slideshow runs
			if ( m.Msg == 0x112 )
			{
				// WM_SYSCOMMAND
				// [0x0000F140 => SC_SCREENSAVE]
				// [0x0000F170 => SC_MONITORPOWER]
				if ( m.WParam.ToInt32() == 0xF140 || m.WParam.ToInt32() == 0xF170 )
				{
					// throw this one away
					return;
				}
			}
			base.WndProc (ref m);
		}

		public VertexBuffer2DResourceAllocator Vb2DAllocator
		{
			get
			{
				return m_vb2DAllocator;
			}
		}

		public VertexBuffer3DResourceAllocator Vb3DAllocator
		{
			get
			{
				return m_vb3DAllocator;
			}
		}

		public TextureResourceAllocator TextureAllocator
		{
			get
			{
				return m_textureAllocator;
			}
		}


	}

	/// <summary>
	/// A rendering that pans and zooms over its display time, starting from values chosen by
	/// SetupMovement.
	/// </summary>
	public class ImageSlideShowRendering : ImageRendering
	{
		public	Vector2					m_StartPosition;
		public	Vector2					m_PositionDelta;
		public	float					m_StartScale;
		public	float					m_ScaleDelta;
		public	double					m_Time;

		public ImageSlideShowRendering(VertexBuffer2DResourceAllocator vb2DAllocator, VertexBuffer3DResourceAllocator vb3DAllocator, TextureResourceAllocator textureAllocator) : base(vb2DAllocator, vb3DAllocator, textureAllocator)
		{
			m_StartPosition = new Vector2(0f, 0f);
			m_PositionDelta = new Vector2(0f, 0f);
			m_StartScale = 1f;
			m_ScaleDelta = 0f;
			m_Time = 0f;
			// Histograms are never generated for slideshow renderings.
			GenerateHistogram = false;
		}

		public override void UpdateTiming(double frameTime, double fadeTime, Microsoft.DirectX.Direct3D.Device device, Control window, ImaginaWindow subWindow, bool in3DView, bool slideShow)
		{
			// update time
			m_Time += frameTime;
			// timeDiv is the fraction of the display time that has passed, from 0 at the start to
			// 1 at the end. For example, 2.5 s of a 5 s slot gives 0.5.
			float timeDiv = (float)m_Time;
			if ( IsMovie() )
			{
				TimeSpan duration = m_MovingImage.PlayDuration();
				if ( duration.TotalSeconds > 0 )
					timeDiv /= (float) m_MovingImage.PlayDuration().TotalSeconds;
				else
					timeDiv = 0.5f;
			}else
				timeDiv /= ImaginaWorkspace.Instance.Preferences().m_SlideShowTime;

			if ( ImaginaWorkspace.Instance.PersistentState().m_SlideShowType == (int) ImaginaWorkspace.SlideShowMemento.kHDSlideShow ||
				 ImaginaWorkspace.Instance.PersistentState().m_SlideShowType == (int) ImaginaWorkspace.SlideShowMemento.kSlideShow )
			{
				// update the movement of the image
				if ( ImaginaWorkspace.Instance.Preferences().m_ManualSlideShow == false )
				{
					Vector2 currPos = new Vector2(m_PositionDelta.X, m_PositionDelta.Y);
					currPos.Scale(timeDiv);
					// Position runs from m_StartPosition to m_StartPosition + m_PositionDelta as
					// timeDiv goes from 0 to 1.
					Position(m_StartPosition + currPos, true, false);
					Scale(m_StartScale + m_ScaleDelta * timeDiv, true, false);
				}
			}


			// call the super class method...
			base.UpdateTiming(frameTime, fadeTime, device, window, null, in3DView, slideShow);
		}

		public void SetupMovement(Random random)
		{
			m_StartPosition = new Vector2(0f, 0f);
			m_PositionDelta = new Vector2(0f, 0f);
			m_StartScale = Scale();
			m_ScaleDelta = 0f;
			if ( ImaginaWorkspace.Instance.PersistentState().m_SlideShowType == (int) ImaginaWorkspace.SlideShowMemento.kHDSlideShow || 
				 ImaginaWorkspace.Instance.PersistentState().m_SlideShowType == (int) ImaginaWorkspace.SlideShowMemento.kSlideShow )
			{
				if ( ImaginaWorkspace.Instance.Preferences().m_ManualSlideShow == false )
				{
					// The pan is 25 to 50 screen pixels, divided by the scale to give image units.
					// For example, 30 px at scale 2 gives 15, so the pan runs from -15 to +15.
					float randPosChange = 25f + (float)random.NextDouble()*25f;	// between 25 and 50 pixels
					float posSign = random.NextDouble() > 0.5 ? 1.0f : -1.0f;
					randPosChange *= posSign;
					randPosChange /= Scale();
					m_StartPosition = new Vector2(-randPosChange, 0f);
					m_PositionDelta = new Vector2(randPosChange*2, 0f);

					// The zoom change is 4 to 8 percent of the fitted scale. For example, 0.06 at
					// scale 2 gives 0.12, so the zoom runs from 1.88 to 2.12, centred on the best
					// fit.
					float scaleChange = 0.04f + (float)random.NextDouble()*0.04f;	// between 0.04 and 0.08
					float scaleSign = random.NextDouble() > 0.5 ? 1.0f : -1.0f;
					scaleChange *= scaleSign;
					scaleChange *= Scale();
					m_StartScale = Scale() - scaleChange;
					m_ScaleDelta = scaleChange*2;
				}
			}
			// kZoomSlideShow and kHDSlideShow fade with a different first argument than the other
			// slideshow types.
			switch ( ImaginaWorkspace.Instance.PersistentState().m_SlideShowType )
			{
				case (int) ImaginaWorkspace.SlideShowMemento.kContactSheet:
				case (int) ImaginaWorkspace.SlideShowMemento.kSlideShow:
					SetFading(1,1,true,false);
					break;
				case (int) ImaginaWorkspace.SlideShowMemento.kZoomSlideShow:
				case (int) ImaginaWorkspace.SlideShowMemento.kHDSlideShow:
					SetFading(0,1,true,false);
					break;
				default:
					SetFading(1,1,true,false);
					break;
			}
			// The time is reset so the sweep starts from its start values.
			m_Time = 0.0;
		}

	}
}
