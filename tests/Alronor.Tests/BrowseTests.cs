/*
 * Tests drive one workspace shared through the "Workspace" collection. They call its private
 * handlers by name through the fixture's Call, read private fields through Field, and wait with
 * WaitForImage or Pump. Pump takes a condition and a limit, and Pump(() => false, t) only lets the
 * loop run. Each test draws its own folder of gray images and opens it through the non-public
 * ProjectLocation. Because state carries over between tests, those that switch 3D, thumbnail mode
 * or cropping switch back in finally blocks.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Alronor.Forms;
using DevComponents.DotNetBar;
using Microsoft.DirectX;
using Xunit;

namespace Alronor.Tests
{
	/// <summary>
	/// Browsing and viewing through the workspace's own handlers: open, next/previous, zoom,
	/// rotation, 2D/3D, thumbnails and view options, on folders the tests draw.
	/// </summary>
	[Collection("Workspace")]
	public class BrowseTests
	{
		private readonly WorkspaceFixture m_Fixture;
		private readonly ImaginaWorkspace m_Workspace;

		public BrowseTests(WorkspaceFixture fixture)
		{
			m_Fixture = fixture;
			m_Workspace = fixture.Workspace;
		}

		// A new folder (under the fixture's, which is deleted at the end) of the given images
		// (name, width, height), opened through ProjectLocation.
		private string OpenFolder(params object[] images)
		{
			// A random subfolder name keeps tests that share the fixture's folder from seeing each
			// other's files.
			string folder = Path.Combine(m_Fixture.Folder, Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(folder);
			// images is a flat list of (name, width, height) triples; a length that is not a
			// multiple of three, or a wrong element type, throws here.
			for (int i = 0; i < images.Length; i += 3)
				WorkspaceFixture.SaveImage(Path.Combine(folder, (string)images[i]), (int)images[i + 1], (int)images[i + 2], Color.Gray);
			// Reflection selects the overload that takes a single string. The helper returns only
			// after the fixture reports an image shown.
			typeof(ImaginaWorkspace).GetMethod("ProjectLocation", BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { typeof(string) }, null).Invoke(m_Workspace, new object[] { folder });
			Assert.True(m_Fixture.WaitForImage());
			return folder;
		}

		private void Key(Keys key)
		{
			// Down and then up, as a keypress arrives, then waits for any image the key loads.
			m_Fixture.Call("Imagina_KeyDown", m_Workspace, new KeyEventArgs(key));
			m_Fixture.Call("Imagina_KeyUp", m_Workspace, new KeyEventArgs(key));
			Assert.True(m_Fixture.WaitForImage());
		}

		private string Shown()
		{
			return Path.GetFileName(m_Workspace.FileName());
		}

		private string Status(string label)
		{
			object item = m_Fixture.Field<object>(label);
			// Status items are found by field name and their Text is read through reflection,
			// since only their name is fixed here.
			return (string)item.GetType().GetProperty("Text").GetValue(item);
		}

		[Fact]
		public void MainLoopKeepsRenderingAfterAModalDialogCloses()
		{
			// ShowDialog runs its own loop until the timer closes the dialog after 200 ms. The
			// workspace must still count as active once it returns.
			Form dialog = new Form();
			Timer timer = new Timer { Interval = 200 };
			timer.Tick += (sender, e) => { timer.Stop(); dialog.Close(); };
			timer.Start();
			dialog.ShowDialog(m_Workspace);
			Assert.True(m_Workspace.IsActive(false, false));
		}

		/// <summary>
		/// libX11 calls, so this test needs an X server.
		/// </summary>
		[DllImport("libX11")] private static extern IntPtr XOpenDisplay(IntPtr name);
		[DllImport("libX11")] private static extern int XCloseDisplay(IntPtr display);
		[DllImport("libX11")] private static extern byte XKeysymToKeycode(IntPtr display, IntPtr keysym);
		[DllImport("libX11")] private static extern int XSendEvent(IntPtr display, IntPtr window, bool propagate, IntPtr mask, ref XKeyEvent e);

		/// <summary>
		/// Size 192 pads the struct to the full size of an X event on 64-bit systems, since
		/// XSendEvent reads a whole event from this reference.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Size = 192)]
		private struct XKeyEvent
		{
			public int type;
			public IntPtr serial;
			public int send_event;
			public IntPtr display, window, root, subwindow, time;
			public int x, y, x_root, y_root;
			public uint state, keycode;
			public int same_screen;
		}

		[Fact]
		public void KeysReachTheWorkspaceAfterAModalDialogCloses()
		{
			OpenFolder("a.png", 20, 20, "b.png", 20, 20);
			bool cancelled = false;
			Timer timer = new Timer { Interval = 200 };
			timer.Tick += (sender, e) =>
			{
				// Runs while the smoothing dialog is modal, and cancels any open ImageSmooth
				// through its private Cancel button.
				foreach (ImageSmooth dialog in Application.OpenForms.OfType<ImageSmooth>().ToList())
				{
					((ButtonX)typeof(ImageSmooth).GetField("m_Cancel", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(dialog)).PerformClick();
					cancelled = true;
				}
			};
			timer.Start();
			// Blocks until the dialog closes, which is why the timer is stopped only afterwards.
			typeof(ButtonItem).GetMethod("PerformClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(m_Fixture.Field<ButtonItem>("m_ButtonSmooth"), null);
			timer.Stop();
			Assert.True(cancelled);

			// Space pressed and released through the X server, as the keyboard sends it
			IntPtr display = XOpenDisplay(IntPtr.Zero);
			// Keysym 0x20 is space, and the event is addressed to the workspace's native window.
			XKeyEvent key = new XKeyEvent { window = m_Workspace.Handle, keycode = XKeysymToKeycode(display, (IntPtr)0x20), same_screen = 1 };
			// Types 2 and 3 are X's KeyPress and KeyRelease.
			foreach (int type in new[] { 2, 3 })
			{
				key.type = type;
				XSendEvent(display, key.window, false, IntPtr.Zero, ref key);
			}
			XCloseDisplay(display);
			// Space advances from a.png to b.png; the key arrives asynchronously, so the test
			// polls.
			Assert.True(m_Fixture.Pump(() => Shown() == "b.png", 10));
		}

		[Fact]
		public void NextAndPreviousWrapAndTheStatusBarNamesTheImage()
		{
			// Trace: starts on a; Right gives b; Space gives c; Right wraps to a; Left wraps back
			// to c, the third of three.
			OpenFolder("a.png", 64, 48, "b.png", 32, 40, "c.png", 50, 20);
			Key(Keys.Right);
			Assert.Equal("b.png", Shown());
			Key(Keys.Space);
			Key(Keys.Right);
			Assert.Equal("a.png", Shown());
			Key(Keys.Left);
			Assert.Equal("c.png", Shown());
			Assert.Equal("3 of 3", Status("m_StatusBarFileNumber"));
			Assert.StartsWith("Width: 50, Height: 20", Status("m_StatusBarDimensions"));
			Assert.StartsWith("Displaying c.png", Status("m_StatusBarDescription"));
		}

		[Fact]
		public void NewFileInTheFolderIsPickedUpAndF5RereadsTheFolder()
		{
			// c.png is written after the folder is open; the test polls until the workspace
			// reports the folder changed.
			string folder = OpenFolder("a.png", 20, 20, "b.png", 20, 20);
			WorkspaceFixture.SaveImage(Path.Combine(folder, "c.png"), 20, 20, Color.Gray);
			Assert.True(m_Fixture.Pump(() => m_Workspace.ProjectLocationChanged(), 10));
			// Left from a.png wraps to the last file, which is the new c.png.
			Key(Keys.Left);
			Assert.Equal("c.png", Shown());
			Assert.Equal(3, m_Workspace.FileNames().Count);
			File.Delete(Path.Combine(folder, "b.png"));
			// F5 rereads the folder, so the deleted b.png leaves two names.
			Key(Keys.F5);
			Assert.Equal(2, m_Workspace.FileNames().Count);
		}

		[Fact]
		public void ZoomButtonsSetTheTargetScale()
		{
			OpenFolder("a.png", 64, 48);
			ImageRendering rendering = m_Workspace.CurrentRendering;
			// Actual size sets the target scale to exactly 1.0; the keypad keys then raise and
			// lower it.
			m_Fixture.Call("m_ButtonActualSize_Click", null, EventArgs.Empty);
			Assert.Equal(1.0f, rendering.ScaleTo());
			Key(Keys.Add);
			float magnified = rendering.ScaleTo();
			Assert.True(magnified > 1.0f);
			Key(Keys.Subtract);
			Assert.True(rendering.ScaleTo() < magnified);
			m_Fixture.Call("m_ButtonBestFit_Click", null, EventArgs.Empty);
			// A 64 by 48 image in the rendering window gives a best fit above 1, and best fit
			// makes it the target.
			Assert.True(rendering.BestFitScale() > 1.0f);
			Assert.Equal(rendering.BestFitScale(), rendering.ScaleTo());
		}

		[Fact]
		public void ControlArrowsRotateByQuarterTurns()
		{
			OpenFolder("a.png", 64, 48);
			ImageRendering rendering = m_Workspace.CurrentRendering;
			// Ctrl+Right is one clockwise quarter turn: orientation 1, and the 64 by 48 image
			// reports width 48.
			m_Fixture.Call("Imagina_KeyDown", m_Workspace, new KeyEventArgs(Keys.Control | Keys.Right));
			Assert.True(rendering.ChangedOrientation());
			Assert.Equal(1, rendering.Orientation());
			Assert.Equal(48, rendering.Width());
			// One anticlockwise turn cancels it, back to width 64 with the orientation unchanged.
			m_Fixture.Call("m_MenuEditAntiClockwise_Click", null, EventArgs.Empty);
			Assert.False(rendering.ChangedOrientation());
			Assert.Equal(64, rendering.Width());
		}

		[Fact]
		public void In3DThePictureFallsOntoTheTableAndLands()
		{
			OpenFolder("a.png", 64, 48);
			try
			{
				m_Fixture.Call("m_MenuView3DVisuals_Click", null, EventArgs.Empty);
				Assert.True(m_Workspace.PersistentState().m_3DVisuals);
				ImageRendering rendering = m_Workspace.CurrentRendering;
				// Polls until the picture has landed. The finally returns to 2D so later tests on
				// the shared workspace start in 2D.
				Assert.True(m_Fixture.Pump(() => rendering.Landed(), 20));
			}
			finally
			{
				m_Fixture.Call("m_MenuView2DVisuals_Click", null, EventArgs.Empty);
			}
			Assert.False(m_Workspace.PersistentState().m_3DVisuals);
		}

		private void Mouse(string handler, MouseButtons button, Vector2 at)
		{
			// Handlers receive the rendering window as sender, one click and no wheel delta.
			m_Fixture.Call(handler, m_Workspace.RenderingWindow(), new MouseEventArgs(button, 1, (int)at.X, (int)at.Y, 0));
		}

		private Vector2 ImageCentre()
		{
			// The image's centre in rendering-window coordinates, relative to the image window.
			return m_Workspace.CurrentRendering.PositionScreenSpace(m_Workspace.RenderingWindow(), m_Fixture.Field<ImaginaWindow>("m_ImageWindow"));
		}

		[Fact]
		public void DraggingPansAndTheReleaseLeavesInertia()
		{
			OpenFolder("a.png", 64, 48);
			ImageRendering rendering = m_Workspace.CurrentRendering;
			Vector2 from = ImageCentre();
			Vector2 position = rendering.Position();
			Mouse("m_Preview_MouseDown", MouseButtons.Left, from);
			Assert.Equal("Dragging", m_Fixture.Field<object>("m_WindowOperation").ToString());
			Mouse("m_Preview_MouseMove", MouseButtons.Left, from + new Vector2(40, 0));
			// Lets the workspace sample the 40 pixel move before the release at 60 pixels.
			m_Fixture.Pump(() => false, 0.2);
			Mouse("m_Preview_MouseUp", MouseButtons.Left, from + new Vector2(60, 0));
			// Dragging right makes Position().X fall; after release it must keep falling by more
			// than 0.5 within the limit, which is the inertia.
			Assert.True(rendering.Position().X < position.X);
			Vector2 released = rendering.Position();
			Assert.True(m_Fixture.Pump(() => rendering.Position().X < released.X - 0.5f, 5));
		}

		[Fact]
		public void WheelAndDoubleClickZoomAroundTheCursor()
		{
			OpenFolder("a.png", 64, 48);
			ImageRendering rendering = m_Workspace.CurrentRendering;
			float scale = rendering.ScaleTo();
			Vector2 centre = ImageCentre();
			// The stored cursor position is put on the image centre as well as the event's.
			m_Workspace.m_MouseCoordsX = (int)centre.X;
			m_Workspace.m_MouseCoordsY = (int)centre.Y;
			m_Fixture.Call("Imagina_MouseWheel", m_Workspace, new MouseEventArgs(MouseButtons.None, 0, (int)centre.X, (int)centre.Y, 120));
			// One 120-unit notch multiplies the target scale by 1.5; the double-click then doubles
			// it, giving 1.5 * 2 = 3 times the start.
			Assert.Equal(scale * 1.5f, rendering.ScaleTo(), 3);
			m_Fixture.Call("m_Preview_DoubleClick", m_Workspace.RenderingWindow(), EventArgs.Empty);
			Assert.Equal(scale * 3.0f, rendering.ScaleTo(), 3);
		}

		[Fact]
		public void RightDragRotatesFreelyAndEndsInTheStraighteningCrop()
		{
			OpenFolder("a.png", 64, 48);
			Vector2 centre = ImageCentre();
			try
			{
				// A right press away from the centre starts free rotation; moving from 40 to 20
				// above it changes the angle.
				Mouse("m_Preview_MouseDown", MouseButtons.Right, centre + new Vector2(60, -40));
				Assert.Equal("FreeRotating", m_Fixture.Field<object>("m_WindowOperation").ToString());
				Mouse("m_Preview_MouseMove", MouseButtons.Right, centre + new Vector2(60, -20));
				Assert.NotEqual(0.0f, m_Workspace.CurrentRendering.RotationTo(false));
				Mouse("m_Preview_MouseUp", MouseButtons.Right, centre + new Vector2(60, -20));
				Assert.Equal("Cropping", m_Fixture.Field<object>("m_WindowOperation").ToString());
			}
			finally
			{
				// Escape leaves the crop so the shared workspace is back to normal.
				m_Fixture.Call("Imagina_KeyDown", m_Workspace, new KeyEventArgs(Keys.Escape));
			}
		}

		private void Drop(string fileName)
		{
			// A file-drop payload holding one path, with Copy both allowed and chosen.
			m_Fixture.Call("m_Preview_DragDrop", m_Workspace.RenderingWindow(), new DragEventArgs(new DataObject(DataFormats.FileDrop, new[] { fileName }), 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy));
			Assert.True(m_Fixture.WaitForImage());
		}

		[Fact]
		public void DroppedFileOpensAndTheRecentListReturnsToTheLeftOne()
		{
			string folder = OpenFolder("a.png", 20, 20);
			string other = OpenFolder("d.png", 30, 10);
			// The drop opens a.png, so d.png, shown before it, heads the recent list.
			Drop(Path.Combine(folder, "a.png"));
			Assert.Equal("a.png", Shown());
			Assert.Equal(Path.Combine(other, "d.png"), m_Workspace.PersistentState().m_LRUFiles[0]);
			// The container's second subitem is the entry that reopens d.png.
			ButtonItem recent = (ButtonItem)m_Fixture.Field<ItemContainer>("m_LRUFilesContainer").SubItems[1];
			m_Fixture.Call("DoLRUFile", recent, EventArgs.Empty);
			Assert.True(m_Fixture.WaitForImage());
			Assert.Equal("d.png", Shown());
		}

		[Fact]
		public void ThumbnailsAlwaysFillTheCacheAndAClickOpensOne()
		{
			// A unique name lets its .thumb file be found among cache files left by other runs.
			string name = "t" + Guid.NewGuid().ToString("N") + ".png";
			string folder = OpenFolder("b.png", 30, 40, "c.png", 40, 30, "d.png", 40, 30, name, 40, 30);
			try
			{
				m_Fixture.Field<CheckBoxItem>("m_MenuViewThumbnailsAlways").Checked = true;
				Assert.True(m_Workspace.PersistentState().m_ViewThumbnailsAlways);
				string cache = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Imagina");
				// Thumbnails are cached under ApplicationData/Imagina as the image name plus
				// ".thumb".
				Assert.True(m_Fixture.Pump(() => Directory.GetFiles(cache, name + ".thumb", SearchOption.AllDirectories).Length > 0, 20));
				// Clicking a thumbnail in the strip opens its image.
				ImaginaWindow strip = m_Fixture.Field<ImaginaWindow>("m_ThumbnailsWindow");
				ImageThumbnails.ImageThumbnail thumbnail = null;
				Vector2 at = new Vector2();
				Assert.True(m_Fixture.Pump(() =>
				{
					// b.png, first in the folder, is skipped so the click must change the shown
					// image. A candidate counts once its bitmap is valid and its screen position
					// lies inside the strip.
					foreach (string other in new[] { "c.png", "d.png", name })
					{
						thumbnail = m_Workspace.ImageThumbnails.GetThumbnail(Path.Combine(folder, other), false, false, false);
						if (thumbnail == null || !thumbnail.Rendering().BitmapIsValid()) continue;
						at = thumbnail.Rendering().PositionScreenSpace(m_Workspace.RenderingWindow(), strip);
						if (new Rectangle(strip.Location, strip.Size).Contains((int)at.X, (int)at.Y)) return true;
					}
					return false;
				}, 20));
				m_Workspace.m_MouseCoordsX = (int)at.X;
				m_Workspace.m_MouseCoordsY = (int)at.Y;
				// The cursor is moved onto the thumbnail and the test waits until the strip
				// selects it, since the press opens the selected one.
				Assert.True(m_Fixture.Pump(() => m_Workspace.ImageThumbnails.SelectedThumbnail() == thumbnail, 5));
				Mouse("m_Preview_MouseDown", MouseButtons.Left, at);
				Assert.True(m_Fixture.WaitForImage());
				Assert.Equal(Path.GetFileName(thumbnail.FileName()), Shown());
			}
			finally
			{
				// Restores navigation-only thumbnails for the shared workspace.
				m_Fixture.Field<CheckBoxItem>("m_MenuViewThumbnailsNavigating").Checked = true;
			}
		}

		// Drags the strip by its title bar to the given x in the rendering window.
		private void DragStripTitle(ImaginaWindow strip, int x)
		{
			// The title hit point is 20 pixels in from the strip's left and 2 pixels above its
			// bottom edge.
			Point title = new Point(strip.Location.X + 20, strip.Location.Y + strip.Size.Height - 2);
			m_Workspace.m_MouseCoordsX = title.X;
			m_Workspace.m_MouseCoordsY = title.Y;
			Assert.True(m_Fixture.Pump(() => strip.MouseOverTitle, 5));
			Mouse("m_Preview_MouseDown", MouseButtons.Left, new Vector2(title.X, title.Y));
			// Only the stored cursor moves; the following Pump lets the drag follow it before the
			// release.
			m_Workspace.m_MouseCoordsX = x;
			m_Fixture.Pump(() => false, 0.3);
			Mouse("m_Preview_MouseUp", MouseButtons.Left, new Vector2(x, title.Y));
		}

		// Drags the splitter right of the strip (in the gap before the image window) by dx.
		private void Split(ImaginaWindow strip, int dx)
		{
			// Two pixels right of the strip is the splitter gap. ManageMouse updates hover state
			// so the press starts Splitting rather than another operation.
			m_Workspace.m_MouseCoordsX = strip.Location.X + strip.Size.Width + 2;
			m_Workspace.m_MouseCoordsY = strip.Location.Y + 20;
			m_Workspace.ManageMouse();
			Mouse("m_Preview_MouseDown", MouseButtons.Left, new Vector2(m_Workspace.m_MouseCoordsX, m_Workspace.m_MouseCoordsY));
			Assert.Equal("Splitting", m_Fixture.Field<object>("m_WindowOperation").ToString());
			// Moving only the stored X by dx drives the split during the Pump.
			m_Workspace.m_MouseCoordsX += dx;
			m_Fixture.Pump(() => false, 0.2);
			Mouse("m_Preview_MouseUp", MouseButtons.Left, new Vector2(m_Workspace.m_MouseCoordsX, m_Workspace.m_MouseCoordsY));
		}

		[Fact]
		public void ThumbnailStripDocksWhereItIsDraggedAndTheSplitterSizesIt()
		{
			OpenFolder("a.png", 40, 30, "b.png", 40, 30);
			ImaginaWindow strip = m_Fixture.Field<ImaginaWindow>("m_ThumbnailsWindow");
			try
			{
				m_Fixture.Field<CheckBoxItem>("m_MenuViewThumbnailsAlways").Checked = true;
				// With thumbnails always shown the strip docks left. A 30 pixel split and its
				// reverse must restore the exact width.
				Assert.True(m_Fixture.Pump(() => strip.DockedLeft, 5));
				int width = strip.Size.Width;
				Split(strip, 30);
				Assert.Equal(width + 30, strip.Size.Width);
				Split(strip, -30);
				Assert.Equal(width, strip.Size.Width);
				// Dropping the title near the right edge docks it right; near the left edge, left
				// again.
				DragStripTitle(strip, m_Workspace.RenderingWindow().Width - 20);
				Assert.True(m_Fixture.Pump(() => strip.DockedRight, 5));
				DragStripTitle(strip, 20);
				Assert.True(m_Fixture.Pump(() => strip.DockedLeft, 5));
			}
			finally
			{
				m_Fixture.Field<CheckBoxItem>("m_MenuViewThumbnailsNavigating").Checked = true;
			}
		}

		[Fact]
		public void ViewOptionsSwitchChannelsBarsAndTheme()
		{
			OpenFolder("a.png", 20, 20);
			m_Fixture.Field<CheckBoxItem>("m_ButtonAlphaChannel").Checked = true;
			// Alpha gives channel mode 2 and all channels gives 3.
			Assert.Equal(2, m_Fixture.Field<int>("m_ViewChannels"));
			m_Fixture.Field<CheckBoxItem>("m_ButtonAllChannels").Checked = true;
			Assert.Equal(3, m_Fixture.Field<int>("m_ViewChannels"));
			CheckBoxItem statusBar = m_Fixture.Field<CheckBoxItem>("m_ViewStatusBar");
			statusBar.Checked = false;
			Assert.False(m_Fixture.Field<Control>("m_MainStatusBar").Visible);
			statusBar.Checked = true;
			Assert.True(m_Fixture.Field<Control>("m_MainStatusBar").Visible);
			m_Fixture.Call("AppCommandTheme_Executed", m_Fixture.Field<ButtonItem>("m_ButtonStyleOffice2007Black"), EventArgs.Empty);
			// The Office 2007 Black theme sets the background to gray 78, 78, 78.
			Assert.Equal(Color.FromArgb(78, 78, 78).ToArgb(), m_Workspace.Preferences().m_BackgroundColour.ToArgb());
		}

		[Fact]
		public void PropertiesShowTheCameraFromTheExif()
		{
			string folder = OpenFolder("a.png", 20, 20);
			string fileName = Path.Combine(folder, "e.jpg");
			WorkspaceFixture.SaveImage(fileName, 40, 30, Color.Orange);
			// An APP1 segment after SOI: "Exif", a little-endian TIFF header and IFD0 holding Make.
			byte[] make = System.Text.Encoding.ASCII.GetBytes("TestMake\0");
			// Offsets count from the TIFF header: 8 header bytes, 2 count, 12 for the entry and 4
			// for the next-IFD offset put the string at 26.
			MemoryStream tiff = new MemoryStream();
			BinaryWriter writer = new BinaryWriter(tiff);
			writer.Write(System.Text.Encoding.ASCII.GetBytes("Exif\0\0II*\0"));
			writer.Write(8); writer.Write((short)1);
			// Tag 0x010F (Make), type 2 (ASCII), 9 bytes including the terminator, value at offset
			// 26.
			writer.Write((short)0x010F); writer.Write((short)2); writer.Write(make.Length); writer.Write(26);
			writer.Write(0); writer.Write(make);
			byte[] jpeg = File.ReadAllBytes(fileName);
			using (FileStream stream = File.Create(fileName))
			{
				stream.Write(jpeg, 0, 2);
				// The segment is inserted after the file's two-byte SOI. Its big-endian length
				// counts its own two bytes: 41 + 2 = 43.
				stream.Write(new byte[] { 0xFF, 0xE1, (byte)((tiff.Length + 2) >> 8), (byte)(tiff.Length + 2) }, 0, 4);
				tiff.WriteTo(stream);
				stream.Write(jpeg, 2, jpeg.Length - 2);
			}
			Drop(fileName);
			Assert.Equal("e.jpg", Shown());
			Assert.Contains("Make: TestMake", Status("m_PropertiesCameraLabel"));
		}
	}
}
