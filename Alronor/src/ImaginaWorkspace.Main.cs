/*
 * Starts the application, runs its main loop and chooses the Direct3D settings for the rendering
 * window. Main handles the install and uninstall switches and then exits; otherwise it claims one
 * of two instance lock files, shows an optional splash and initialises the workspace singleton. It
 * then runs a hand-written loop that renders while active and not idle, collects garbage while
 * idle and pumps window messages on each pass. IsActive and ManageMouse are called from that loop,
 * and ManageMouse sets the splitter flags and cursor that StartSplit and UpdateSplit use to resize
 * the thumbnails window by dragging. Create3DDevice picks back-buffer, depth and multisample
 * formats through the format-check helpers, retries with defaults if creation fails, and records
 * mipmap and anti-aliasing state.
 */
using System;
using System.IO;
using System.Threading;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Drawing;
using Microsoft.Win32;
using Alronor.Forms;
using DevComponents.DotNetBar;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using Microsoft.DirectX.Direct3DX;

namespace Alronor
{
	public sealed partial class ImaginaWorkspace : Office2007RibbonForm
	{
		[STAThread]
		private static void Main(string[] args)
		{
			// /doodads and /diagnostics are recognised at any position and are only passed on to
			// Initialise; the install and uninstall switches below count only as the first
			// argument.
			bool doodads = false;
			bool diagnostics = false;
			Application.EnableVisualStyles();

			foreach (string arg in args)
			{
				if (arg.Equals("/doodads"))
				{
					doodads = true;
				}
				else if (arg.Equals("/diagnostics"))
				{
					diagnostics = true;
				}
			}

			// Uninstall mode removes thumbnails and exits without showing any window; any
			// exception is swallowed, so this switch always returns quietly.
			if (args.Length > 0 && args[0].Equals("/uninstall_imagina"))
			{
				try
				{
					ImageThumbnails.RemoveThumbnails();
				}
				catch
				{
				}

				return;
			}

			// Install mode warns about the runtime and DirectX, registers the mov file type and
			// commits the state, then exits; a failure anywhere in the block is swallowed.
			if (args.Length > 0 && args[0].Equals("/install_imagina"))
			{
				try
				{
					Version version = Environment.Version;
					// Environment.Version is the running runtime's version, so a major number
					// below 2 shows the message and opens a download page with ShellExecuteEx
					// before carrying on.
					if (version.Major < 2)
					{
						MessageBox.Show("An up-to-date version of .NET is not installed on your system.\r\n\r\nPress OK to continue to download and install the latest version of .NET (required).", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);

						ShellExecuteInfo shellexecuteinfo = new ShellExecuteInfo();
						shellexecuteinfo.Size = Marshal.SizeOf(shellexecuteinfo);
						shellexecuteinfo.Mask = 0x00000400;
						shellexecuteinfo.Verb = "open";
						shellexecuteinfo.File = @"http://www.microsoft.com/downloads/details.aspx?FamilyID=333325fd-ae52-4e35-b531-508d977d32a6";
						shellexecuteinfo.Parameters = "";
						shellexecuteinfo.Show = 1;
						ShellExecuteEx(ref shellexecuteinfo);
					}

					RegistryKey registryKey = Registry.LocalMachine.OpenSubKey("Software\\Microsoft\\DirectX");
					if (registryKey != null)
					{
						byte[] installedVersion = null;
						// Every value name is scanned; a missing or non-binary InstalledVersion
						// value leaves installedVersion null, which skips the warning.
						foreach (string name in registryKey.GetValueNames())
						{
							switch (name)
							{
								case "InstalledVersion":
									installedVersion = registryKey.GetValue(name) as byte[];
									break;
							}
						}

						registryKey.Close();
						// The warning shows only when the value has at least four bytes, the first
						// three are zero and the fourth is below 9; for example bytes 0,0,0,8 warn
						// and 0,0,0,9 do not.
						if (installedVersion != null && installedVersion.Length >= 4 && installedVersion[3] < 9 && installedVersion[2] == 0 && installedVersion[1] == 0 && installedVersion[0] == 0)
						{
							MessageBox.Show("An up-to-date version of DirectX is not installed on your system.\r\n\r\nPress OK to continue to download and install the latest version of DirectX (required).", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);

							ShellExecuteInfo shellexecuteinfo = new ShellExecuteInfo();
							shellexecuteinfo.Size = Marshal.SizeOf(shellexecuteinfo);
							shellexecuteinfo.Mask = 0x00000400;
							shellexecuteinfo.Verb = "open";
							shellexecuteinfo.File = @"http://www.microsoft.com/downloads/details.aspx?FamilyID=2da43d38-db71-4c1b-bc6a-9b6652cd92a3";
							shellexecuteinfo.Parameters = "";
							shellexecuteinfo.Show = 1;
							ShellExecuteEx(ref shellexecuteinfo);
						}
					}

					// The two file-type calls and PostInitialise all act on this one state object
					// before Commit(true) is called on it.
					PersistentState peristentState = new PersistentState(null);
					peristentState.BrowseFileType("mov", false);
					peristentState.AssociateFileType("mov", false, false, false);
					PostInitialise(true, peristentState);
					peristentState.Commit(true);
				}
				catch
				{
				}

				return;
			}

			FileStream mutex = null;
			// Up to two instances may run. Each pass tries to lock the first byte of its own file,
			// keeps the first stream whose lock succeeds, and closes and forgets one whose lock
			// fails. When both files are locked, mutex stays null and the launch returns without
			// any window.
			for (int j = 0; j < 2; j++)
			{
				bool createdNew = false;
				// Mono's named mutexes are private to a process, so a locked file in the user's
				// application-data folder stands for each one.
				mutex = new FileStream(Path.Combine(Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData)).FullName, "ImaginaInstance" + j), FileMode.OpenOrCreate);
				try
				{
					mutex.Lock(0, 1);
					createdNew = true;
				}
				catch (IOException)
				{
					mutex.Close();
				}

				if (createdNew)
				{
					break;
				}
				else
				{
					mutex = null;
				}
			}

			if (mutex == null)
			{
				return;
			}

			// This state is read only for the splash preference; the rest of Main uses the
			// workspace's own state.
			PersistentState ps = new PersistentState(null);
			Form splashForm = null;
			if (ps.m_Preferences.m_ShowSplashScreen)
			{
				splashForm = new ImaginaSplash();
				splashForm.Show();
			}

			// The timer starts before initialisation, so the splash wait below only pads whatever
			// time initialisation did not already take.
			AccurateTimer timer = new AccurateTimer();
			timer.Start();

			// A first argument is turned into a full path; a switch such as /doodads in that
			// position fails the existence test below and falls back as if no argument were given.
			string fileToBrowse = "";
			if (args.Length > 0)
			{
				fileToBrowse = new FileInfo(args[0]).FullName;
			}

			// Fallback order: the last opened file if it still exists, otherwise the user's
			// pictures folder.
			if (args.Length == 0 || (!Directory.Exists(fileToBrowse) && !File.Exists(fileToBrowse)))
			{
				if (File.Exists(Instance.PersistentState().m_LastFileName))
				{
					fileToBrowse = Instance.PersistentState().m_LastFileName;
				}
				else
				{
					fileToBrowse = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);
				}
			}

			// The using block disposes the workspace singleton once its loop ends or
			// initialisation fails.
			using (ImaginaWorkspace workspaceForm = Instance)
			{
				if (workspaceForm.Initialise(doodads, diagnostics))
				{
					if (splashForm != null)
					{
						// For example, an initialisation taking 0.3 seconds sleeps 700 ms, and one
						// taking 1.2 seconds does not sleep.
						timer.Stop();
						float duration = (float)timer.Duration;
						if (duration < 1.0f)
						{
							Thread.Sleep((int)((1.0f - duration) * 1000.0f)); //Only show splash screen at least 1 second
						}
					}

					workspaceForm.ShowWindow(fileToBrowse);

					if (splashForm != null)
					{
						splashForm.Hide();
					}

					bool deactivateSecondInstance = false;
					// The prompt appears only when m_LRUIndex exceeds 10, and then only when the
					// random number is even, so on about half of those launches.
					if (workspaceForm.PersistentState().m_LRUIndex > 10 && (m_Random.Next() % 2) == 0)
					{
						//Every now and then, ask the user to purchase the software
						ImaginaPurchase purchaseForm = new ImaginaPurchase(m_Random);
						if (purchaseForm.ShowDialog(workspaceForm) == DialogResult.Yes)
						{
							deactivateSecondInstance = Purchase();
						}

						// Saving stays enabled only while m_LRUIndex is below 20, so an index from
						// 11 to 19 keeps it and 20 or more disables it; this is set only on
						// launches where the prompt appeared.
						workspaceForm.m_SaveEnabled = (workspaceForm.PersistentState().m_LRUIndex < 20);
					}

					// If PostInitialise fails, the loop is skipped and the application exits.
					if (PostInitialise(false, workspaceForm.PersistentState()))
					{
						bool wasActive_ = true;
						if (deactivateSecondInstance)
						{
							// The loop below runs only while the form is created, so closing it
							// here keeps the loop from running.
							workspaceForm.Close();
						}

						// lastMemoryCheck is moved forward on every non-idle pass and after each
						// collection, so a collection only follows a stretch of idle passes.
						DateTime lastMemoryCheck = DateTime.Now;

						// No Application.Run is called; each pass renders, idles or resumes
						// thumbnails, then reports errors and pumps messages with
						// Application.DoEvents.
						while (workspaceForm.Created)
						{
							try
							{
								bool rendered = false;
								try
								{
									// With manage true, IsActive also ends a drag and resets
									// timing when focus is lost, and resets timing when focus
									// returns, based on wasActive_.
									if (workspaceForm.IsActive(true, wasActive_))
									{
										workspaceForm.UpdateTiming();

										DateTime now = DateTime.Now;
										if (!workspaceForm.IsIdle(true))
										{
											lastMemoryCheck = now;
											workspaceForm.ProvokeRender();
										}
										else
										{
											// This uses the seconds part of the elapsed span; for
											// example, 3.5 idle seconds give 3, which exceeds 2
											// and triggers a collection.
											if ((now - lastMemoryCheck).Seconds > 2)
											{
												lastMemoryCheck = now;
												GarbageCollect(false);
											}

											Thread.Sleep(50);
										}

										rendered = true;
									}
									else
									{
										// While inactive, nothing renders and the thumbnail thread
										// is resumed.
										workspaceForm.ImageThumbnails.ResumeThread();
									}

									// wasActive_ carries whether this pass rendered into the next
									// IsActive call.
									wasActive_ = rendered;
									workspaceForm.ManageMouse();
								}
								catch (Exception e)
								{
									workspaceForm.FatalError(e);
								}

								workspaceForm.ReportFatalError();
								Application.DoEvents();
								// An active pass, idle or not, sets rendered and so only yields
								// with Sleep(0); an inactive pass sleeps 100 ms.
								Thread.Sleep(rendered ? 0 : 100);
							}
							catch (Exception e)
							{
								workspaceForm.FatalError(e);
							}
						}
					}
					else
					{
						Application.Exit();
					}
				}
				else
				{
					Application.Exit();
				}
			}
		}

		/// <summary>
		/// Reports whether the workspace or its slideshow has focus and is not closing. With manage
		/// set, a loss of focus ends a window drag, stopping the rendering's drag with zero
		/// inertia, and resets the timer; regaining focus after an inactive pass resets it too.
		/// </summary>
		public bool IsActive(bool manage, bool wasActive)
		{
			// Without a window manager (X11 under Mono) no form is ever the active one, so the
			// shown workspace or slideshow counts as active.
			bool active = !m_Closing && (Form.ActiveForm == null ? Visible || m_SlideShow != null : (this == Form.ActiveForm || m_SlideShow == Form.ActiveForm));

			if (manage)
			{
				if (!active)
				{
					if (m_WindowOperation == WindowOperation.Dragging)
					{
						m_WindowOperation = WindowOperation.None;

						if (m_CurrentRendering != null)
						{
							m_CurrentRendering.StopDragging();
							m_CurrentRendering.DragInertia(new Vector2(0.0f, 0.0f));
						}
					}

					ResetTimer();
				}
				else if (!wasActive)
				{
					ResetTimer();
				}
			}

			return active;
		}

		/// <summary>
		/// Updates the splitter hover flags and the rendering window's cursor from the latest mouse
		/// position. It does nothing during a slideshow or without a device, and changes the flags
		/// and cursor only when no window operation is in progress.
		/// </summary>
		public void ManageMouse()
		{
			if (m_SlideShow == null)
			{
				Device device = D3DDevice();
				if (device != null)
				{
					// The coordinate copy happens before the window-operation test, so it runs on
					// every pass with a device, even during a drag or split.
					m_LastMouseCoordsX = m_MouseCoordsX;
					m_LastMouseCoordsY = m_MouseCoordsY;

					if (m_WindowOperation == WindowOperation.None)
					{
						m_SplittingV = false;
						m_SplittingH = false;
						if (PersistentState().m_ViewThumbnailsAlways)
						{
							int splitterX;
							int splitterY;
							if (m_ThumbnailsWindow.DockedLeft)
							{
								// The splitter line lies midway across the gap between the two
								// windows' edges. For example, thumbnails at X 0 with width 200
								// and the image at X 210 give 200 + (10 >> 1) = 205, so mouse X
								// from 202 to 208 is within 4 pixels.
								splitterX = m_ThumbnailsWindow.Location.X + m_ThumbnailsWindow.Size.Width + ((m_ImageWindow.Location.X - (m_ThumbnailsWindow.Location.X + m_ThumbnailsWindow.Size.Width)) >> 1);
								if (Math.Abs(m_MouseCoordsX - splitterX) < 4)
								{
									m_SplittingV = true;
								}
							}
							else if (m_ThumbnailsWindow.DockedRight)
							{
								// Docked right, the gap runs from the image window's right edge to
								// the thumbnails window's left edge, and the same 4-pixel test
								// applies.
								splitterX = m_ImageWindow.Location.X + m_ImageWindow.Size.Width + ((m_ThumbnailsWindow.Location.X - (m_ImageWindow.Location.X + m_ImageWindow.Size.Width)) >> 1);
								if (Math.Abs(m_MouseCoordsX - splitterX) < 4)
								{
									m_SplittingV = true;
								}
							}
							else if (m_ThumbnailsWindow.DockedTop)
							{
								// Docked top and bottom use the same midpoint on the Y axis and
								// set the horizontal flag instead.
								splitterY = m_ThumbnailsWindow.Location.Y + m_ThumbnailsWindow.Size.Height + ((m_ImageWindow.Location.Y - (m_ThumbnailsWindow.Location.Y + m_ThumbnailsWindow.Size.Height)) >> 1);
								if (Math.Abs(m_MouseCoordsY - splitterY) < 4)
								{
									m_SplittingH = true;
								}
							}
							else if (m_ThumbnailsWindow.DockedBottom)
							{
								splitterY = m_ImageWindow.Location.Y + m_ImageWindow.Size.Height + ((m_ThumbnailsWindow.Location.Y - (m_ImageWindow.Location.Y + m_ImageWindow.Size.Height)) >> 1);
								if (Math.Abs(m_MouseCoordsY - splitterY) < 4)
								{
									m_SplittingH = true;
								}
							}
						}

						// Cursor priority: a hand over the image, the thumbnails title or the
						// properties window beats either split cursor, which beats the default.
						if (m_CurrentRendering != null && m_CurrentRendering.ContainsPointWindowSpace(new Point(m_MouseCoordsX, m_MouseCoordsY), device, RenderingWindow(), m_ImageWindow, PersistentState().m_3DVisuals, 0) ||
							m_ThumbnailsWindow.MouseOverTitle || m_PropertiesWindow.MouseOver)
						{
							RenderingWindow().Cursor = Cursors.Hand;
						}
						else if (m_SplittingV)
						{
							RenderingWindow().Cursor = Cursors.VSplit;
						}
						else if (m_SplittingH)
						{
							RenderingWindow().Cursor = Cursors.HSplit;
						}
						else
						{
							RenderingWindow().Cursor = Cursors.Default;
						}
					}
				}
			}
		}

		/// <summary>
		/// Begins a drag of the thumbnails splitter when thumbnails are always shown. It records
		/// the splitter position, the mouse's offset from it and the window's current depth, and
		/// UpdateSplit measures every later move against these values.
		/// </summary>
		private void StartSplit()
		{
			if (PersistentState().m_ViewThumbnailsAlways)
			{
				m_WindowOperation = WindowOperation.Splitting;

				if (m_ThumbnailsWindow.DockedLeft)
				{
					m_SplittingPoint = m_ThumbnailsWindow.Location.X + m_ThumbnailsWindow.Size.Width + ((m_ImageWindow.Location.X - (m_ThumbnailsWindow.Location.X + m_ThumbnailsWindow.Size.Width)) >> 1);
					// The offset keeps the grab point under the cursor; mouse X 207 on a splitter
					// at 205 stores 2.
					m_SplittingOffset = m_MouseCoordsX - m_SplittingPoint;
					m_SplittingSize = m_ThumbnailsWindow.Size.Width;
				}
				else if (m_ThumbnailsWindow.DockedRight)
				{
					m_SplittingPoint = m_ImageWindow.Location.X + m_ImageWindow.Size.Width + ((m_ThumbnailsWindow.Location.X - (m_ImageWindow.Location.X + m_ImageWindow.Size.Width)) >> 1);
					m_SplittingOffset = m_MouseCoordsX - m_SplittingPoint;
					m_SplittingSize = m_ThumbnailsWindow.Size.Width;
				}
				else if (m_ThumbnailsWindow.DockedTop)
				{
					m_SplittingPoint = m_ThumbnailsWindow.Location.Y + m_ThumbnailsWindow.Size.Height + ((m_ImageWindow.Location.Y - (m_ThumbnailsWindow.Location.Y + m_ThumbnailsWindow.Size.Height)) >> 1);
					m_SplittingOffset = m_MouseCoordsY - m_SplittingPoint;
					m_SplittingSize = m_ThumbnailsWindow.Size.Height;
				}
				else if (m_ThumbnailsWindow.DockedBottom)
				{
					m_SplittingPoint = m_ImageWindow.Location.Y + m_ImageWindow.Size.Height + ((m_ThumbnailsWindow.Location.Y - (m_ImageWindow.Location.Y + m_ImageWindow.Size.Height)) >> 1);
					m_SplittingOffset = m_MouseCoordsY - m_SplittingPoint;
					m_SplittingSize = m_ThumbnailsWindow.Size.Height;
				}
			}
		}

		/// <summary>
		/// While splitting, sets the thumbnails window's depth to the starting depth plus the mouse
		/// travel since StartSplit, minus the grab offset. The result is clamped to 75 through 254
		/// pixels plus the window's border.
		/// </summary>
		private void UpdateSplit()
		{
			if (m_WindowOperation == WindowOperation.Splitting)
			{
				if (m_ThumbnailsWindow.DockedLeft)
				{
					// Example with a border of 0: a start width of 200, point 205, offset 2 and
					// the mouse now at 257 give 200 + 257 - 205 - 2 = 250; with the mouse at 400,
					// the 393 is clamped to 254.
					int size = m_SplittingSize + m_MouseCoordsX - m_SplittingPoint - m_SplittingOffset;
					size = Math.Min(size, 254 + m_ThumbnailsWindow.ClientBorderHorizontal);
					size = Math.Max(size, 75 + m_ThumbnailsWindow.ClientBorderHorizontal);
					m_ThumbnailsWindow.Size = new Size(size, m_ThumbnailsWindow.Size.Height);
					// StripDepth is read back from Size after the assignment, so it follows
					// whatever size the window kept.
					m_ThumbnailsWindow.StripDepth = m_ThumbnailsWindow.Size.Width;
				}
				else if (m_ThumbnailsWindow.DockedRight)
				{
					// Docked right, moving the mouse left grows the window, so the travel is
					// subtracted and the offset added.
					int size = m_SplittingSize + m_SplittingPoint - m_MouseCoordsX + m_SplittingOffset;
					size = Math.Min(size, 254 + m_ThumbnailsWindow.ClientBorderHorizontal);
					size = Math.Max(size, 75 + m_ThumbnailsWindow.ClientBorderHorizontal);
					m_ThumbnailsWindow.Size = new Size(size, m_ThumbnailsWindow.Size.Height);
					m_ThumbnailsWindow.StripDepth = m_ThumbnailsWindow.Size.Width;
				}
				else if (m_ThumbnailsWindow.DockedTop)
				{
					int size = m_SplittingSize + m_MouseCoordsY - m_SplittingPoint - m_SplittingOffset;
					size = Math.Min(size, 254 + m_ThumbnailsWindow.ClientBorderVertical);
					size = Math.Max(size, 75 + m_ThumbnailsWindow.ClientBorderVertical);
					m_ThumbnailsWindow.Size = new Size(m_ThumbnailsWindow.Size.Width, size);
					m_ThumbnailsWindow.StripDepth = m_ThumbnailsWindow.Size.Height;
				}
				else if (m_ThumbnailsWindow.DockedBottom)
				{
					int size = m_SplittingSize + m_SplittingPoint - m_MouseCoordsY + m_SplittingOffset;
					size = Math.Min(size, 254 + m_ThumbnailsWindow.ClientBorderVertical);
					size = Math.Max(size, 75 + m_ThumbnailsWindow.ClientBorderVertical);
					m_ThumbnailsWindow.Size = new Size(m_ThumbnailsWindow.Size.Width, size);
					m_ThumbnailsWindow.StripDepth = m_ThumbnailsWindow.Size.Height;
				}
			}
		}

		/// <summary>
		/// Returns true if adapter 0 lists at least one display mode in this format; the loop
		/// returns on the first mode, and an empty collection gives false.
		/// </summary>
		private bool CheckDisplayFormat(Format displayFormat)
		{
			DisplayModeCollection displayModes = Microsoft.DirectX.Direct3D.Manager.Adapters[0].SupportedDisplayModes[displayFormat];
			foreach (DisplayMode displayMode in displayModes)
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// A depth format is accepted only if the adapter 0 hardware device supports it as a
		/// depth-stencil surface for this format. It must also match this format as render target
		/// under the adapter's current display format.
		/// </summary>
		private bool CheckDepthFormat(Format displayFormat, DepthFormat depthFormat)
		{
			if (Microsoft.DirectX.Direct3D.Manager.CheckDeviceFormat(0, DeviceType.Hardware, displayFormat, Usage.DepthStencil, ResourceType.Surface, depthFormat))
			{
				if (Microsoft.DirectX.Direct3D.Manager.CheckDepthStencilMatch(0, DeviceType.Hardware, Microsoft.DirectX.Direct3D.Manager.Adapters[0].CurrentDisplayMode.Format, displayFormat, depthFormat))
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Only the five listed 16-bit formats count as 16; every other format, including R8G8B8
		/// and Unknown, is treated as 32.
		/// </summary>
		private int DisplayFormatBPP(Format displayFormat)
		{
			if (displayFormat == Format.A1R5G5B5 || displayFormat == Format.R5G6B5 || displayFormat == Format.X1R5G5B5 || displayFormat == Format.X4R4G4B4 || displayFormat == Format.A4R4G4B4)
			{
				return 16;
			}
			else
			{
				return 32;
			}
		}

		/// <summary>
		/// Builds m_PresentParams and creates a windowed hardware device for the given control,
		/// returning null when creation fails or the device lacks the required texture support. As
		/// side effects it sets m_AutoMipMaps, m_MipMapFilter and m_D3DDeviceName, and it updates
		/// the anti-aliasing control and preference.
		/// </summary>
		public Device Create3DDevice(System.Windows.Forms.Control window)
		{
			Device device = null;
			bool antiAliasingFailed = false;

			try
			{
				m_PresentParams = new PresentParameters();
				m_PresentParams.BackBufferFormat = Format.Unknown;
				m_PresentParams.AutoDepthStencilFormat = DepthFormat.Unknown;
				DisplayMode displayMode = Microsoft.DirectX.Direct3D.Manager.Adapters.Default.CurrentDisplayMode;
				Format format = displayMode.Format;

				// Back-buffer candidates start with the current display format, then 32-bit
				// formats; the second list holds 16-bit formats and is tried only if none of these
				// has a display mode.
				Format[] modesToTry = new Format[]
				{
					format,
					Format.X8R8G8B8,
					Format.A8R8G8B8,
					Format.X8B8G8R8,
					Format.A8B8G8R8,
					Format.R8G8B8
				};

				Format[] alphaChannelModesToTry = new Format[]
				{
					format,
					Format.R5G6B5,
					Format.X1R5G5B5,
					Format.A1R5G5B5,
					Format.X4R4G4B4,
					Format.A4R4G4B4
				};

				// 32-bit back buffers try 24- and 32-bit depth formats first; the 16-bit list is
				// the fallback, and it is the only list tried for 16-bit back buffers.
				DepthFormat[] depthModesToTry = new DepthFormat[]
				{
					DepthFormat.D24S8,
					DepthFormat.D24X4S4,
					DepthFormat.D24SingleS8,
					DepthFormat.D24X8,
					DepthFormat.D32,
					DepthFormat.D32SingleLockable
				};

				DepthFormat[] stencilModesToTry = new DepthFormat[]
				{
					DepthFormat.D16,
					DepthFormat.D16Lockable,
					DepthFormat.D15S1
				};

				for (int i = 0; i < modesToTry.Length; i++)
				{
					if (CheckDisplayFormat(modesToTry[i]))
					{
						m_PresentParams.BackBufferFormat = modesToTry[i];
						break;
					}
				}

				// If no candidate has a display mode, the format stays Unknown, depth selection is
				// skipped and the automatic depth-stencil ends up disabled.
				if (m_PresentParams.BackBufferFormat == Format.Unknown)
				{
					for (int i = 0; i < alphaChannelModesToTry.Length; i++)
					{
						if (CheckDisplayFormat(alphaChannelModesToTry[i]))
						{
							m_PresentParams.BackBufferFormat = alphaChannelModesToTry[i];
							break;
						}
					}
				}

				if (m_PresentParams.BackBufferFormat != Format.Unknown)
				{
					if (DisplayFormatBPP(m_PresentParams.BackBufferFormat) == 32)
					{
						for (int i = 0; i < depthModesToTry.Length; i++)
						{
							if (CheckDepthFormat(m_PresentParams.BackBufferFormat, depthModesToTry[i]))
							{
								m_PresentParams.AutoDepthStencilFormat = depthModesToTry[i];
								break;
							}
						}
					}

					if (m_PresentParams.AutoDepthStencilFormat == DepthFormat.Unknown)
					{
						for (int i = 0; i < stencilModesToTry.Length; i++)
						{
							if (CheckDepthFormat(m_PresentParams.BackBufferFormat, stencilModesToTry[i]))
							{
								m_PresentParams.AutoDepthStencilFormat = stencilModesToTry[i];
								break;
							}
						}
					}
				}

				AdapterListCollection adapters = Microsoft.DirectX.Direct3D.Manager.Adapters;
				int adapter = adapters.Default.Adapter;
				Caps caps = Microsoft.DirectX.Direct3D.Manager.GetDeviceCaps(adapter, DeviceType.Hardware);

				m_PresentParams.Windowed = true;
				// Uses two back buffers on adapters reporting pixel shader 3 or higher, and one
				// otherwise.
				m_PresentParams.BackBufferCount = caps.PixelShaderVersion.Major >= 3 ? 2 : 1;
				m_PresentParams.DeviceWindow = window;
				m_PresentParams.DeviceWindowHandle = window.Handle;
				m_PresentParams.EnableAutoDepthStencil = (m_PresentParams.AutoDepthStencilFormat != DepthFormat.Unknown);
				m_PresentParams.SwapEffect = SwapEffect.Discard;
				m_PresentParams.MultiSample = MultiSampleType.None;
				m_PresentParams.MultiSampleQuality = 0;
				m_PresentParams.PresentationInterval = PresentInterval.One;
				m_PresentParams.PresentFlag = PresentFlag.DiscardDepthStencil;

				// Multisampling is attempted only with pixel shader 2 or higher, a chosen depth
				// format and the preference on. The first of 2, 3 or 4 samples that both the
				// back-buffer and depth formats support wins, and None ends the list.
				if (caps.PixelShaderVersion.Major >= 2 && m_PresentParams.EnableAutoDepthStencil && PersistentState().m_MultiSampleAntiAliasing)
				{
					MultiSampleType[] multiSampleTypesToTry = new MultiSampleType[]
					{
						MultiSampleType.TwoSamples,
						MultiSampleType.ThreeSamples,
						MultiSampleType.FourSamples,
						MultiSampleType.None,
					};

					for (int i = 0; i < multiSampleTypesToTry.Length; i++)
					{
						if (Microsoft.DirectX.Direct3D.Manager.CheckDeviceMultiSampleType(adapter, DeviceType.Hardware, m_PresentParams.BackBufferFormat, m_PresentParams.Windowed, multiSampleTypesToTry[i]) &&
							Microsoft.DirectX.Direct3D.Manager.CheckDeviceMultiSampleType(adapter, DeviceType.Hardware, (Format)m_PresentParams.AutoDepthStencilFormat, m_PresentParams.Windowed, multiSampleTypesToTry[i]))
						{
							m_PresentParams.MultiSample = multiSampleTypesToTry[i];
							break;
						}
					}
				}

				try
				{
					device = new Device(adapter, DeviceType.Hardware, window, CreateFlags.MultiThreaded | CreateFlags.SoftwareVertexProcessing, new PresentParameters[] { m_PresentParams });
				}
				catch (DirectXException)
				{
					device = null;
				}

				// On failure, the device is retried with Unknown formats, no depth buffer and no
				// multisampling; antiAliasingFailed records that multisampling was part of the
				// failed attempt, so the control can be disabled below.
				if (device == null)
				{
					if (m_PresentParams.MultiSample != MultiSampleType.None)
					{
						antiAliasingFailed = true;
					}

					m_PresentParams.BackBufferFormat = Format.Unknown;
					m_PresentParams.AutoDepthStencilFormat = DepthFormat.Unknown;
					m_PresentParams.EnableAutoDepthStencil = (m_PresentParams.AutoDepthStencilFormat != DepthFormat.Unknown);
					m_PresentParams.MultiSample = MultiSampleType.None;
					m_PresentParams.MultiSampleQuality = 0;
					m_PresentParams.PresentFlag = PresentFlag.DiscardDepthStencil;

					try
					{
						device = new Device(adapter, DeviceType.Hardware, window, CreateFlags.MultiThreaded | CreateFlags.SoftwareVertexProcessing, new PresentParameters[] { m_PresentParams });
					}
					catch (DirectXException)
					{
						device = null;
					}
				}

				if (device != null)
				{
					int highestTextureDimension = Math.Min(device.DeviceCaps.MaxTextureWidth, device.DeviceCaps.MaxTextureHeight);
					// A created device is still discarded when it reports textures smaller than
					// 1024 in either dimension, fewer than two texture stages or no A8R8G8B8
					// texture support.
					if (highestTextureDimension < 1024 || device.DeviceCaps.MaxSimultaneousTextures < 2 ||
						!Microsoft.DirectX.Direct3D.Manager.CheckDeviceFormat(adapter, DeviceType.Hardware, device.DisplayMode.Format, Usage.None, ResourceType.Textures, Format.A8R8G8B8))
					{
						device = null;
					}
					else
					{
						m_AutoMipMaps = Microsoft.DirectX.Direct3D.Manager.CheckDeviceFormat(adapter, DeviceType.Hardware, device.DisplayMode.Format, Usage.AutoGenerateMipMap, ResourceType.Textures, Format.A8R8G8B8);
						m_AutoMipMaps &= device.DeviceCaps.DriverCaps.CanAutoGenerateMipMap;

						// Without automatic mipmaps, mipmapping is switched off only when the
						// preferences hold no stored data, so a stored choice is left unchanged.
						if (!AutoMipMaps() && !PersistentState().m_DataStored)
						{
							PersistentState().m_UseMipMaps = false;
						}

						// The filter is Linear whenever mipmaps will exist, whether made by hand
						// or automatically, and None otherwise.
						if (!AutoMipMaps() && PersistentState().m_UseMipMaps)
						{
							m_MipMapFilter = TextureFilter.Linear;
						}
						else
						{
							m_MipMapFilter = AutoMipMaps() ? TextureFilter.Linear : TextureFilter.None;
						}

						// CancelResize is hooked to this device's resize event.
						device.DeviceResizing += new System.ComponentModel.CancelEventHandler(CancelResize);
					}
				}

				m_D3DDeviceName = Microsoft.DirectX.Direct3D.Manager.Adapters.Default.Information.Description;
			}
			catch (DirectXException)
			{
				device = null;
			}

			// The control follows the final present parameters, even when the device was rejected
			// above; it is disabled only after a failed attempt with multisampling, and otherwise
			// just unchecked.
			if (m_PresentParams.MultiSample == MultiSampleType.None)
			{
				m_AntiAliasing.Checked = false;

				if (antiAliasingFailed)
				{
					m_AntiAliasing.Enabled = false;
				}

				PersistentState().m_MultiSampleAntiAliasing = false;
			}
			else
			{
				m_AntiAliasing.Checked = true;
				m_AntiAliasing.Enabled = true;
			}

			return device;
		}

		/// <summary>
		/// Turns mipmaps off in the preferences; the filter then stays Linear only if the device
		/// can generate mipmaps itself.
		/// </summary>
		public void DontProduceMipmaps()
		{
			PersistentState().m_UseMipMaps = false;
			m_MipMapFilter = AutoMipMaps() ? TextureFilter.Linear : TextureFilter.None;
		}

		/// <summary>
		/// Cancels the device's resize handling whenever CheckCooperativeLevel reports failure;
		/// senders that are not a Device are ignored.
		/// </summary>
		private void CancelResize(object sender, System.ComponentModel.CancelEventArgs e)
		{
			Device device = sender as Device;
			if (device != null)
			{
				Int32 lostDeviceReason = 0;
				bool lostDeviceTestIsSuccessful = device.CheckCooperativeLevel(out lostDeviceReason);

				if (!lostDeviceTestIsSuccessful)
				{
					e.Cancel = true;
				}
			}
		}
	}
}
