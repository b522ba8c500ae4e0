/*
 * Drives the workspace's slide show and movie handling through its private handlers, fields and
 * key methods by reflection. The constructor sets short, timed, non-looping show preferences, and
 * Dispose puts them back. Each test builds a temp folder of small gray images, plus stub movie
 * files where asked, and opens it through ProjectLocation. It then starts a show by key, handler
 * or ribbon click and reads the show's private fields (current image, rendering, table) to check
 * what it does. Dispose closes any show still open, restores the preferences, reopens the
 * fixture's own folder and only then deletes the temp folders.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace Alronor.Tests
{
	/// <summary>
	/// The slide show as the workspace opens it (F11 and the Fade, Sweep and Desktop variants),
	/// and movies, which take the program's own failure path without DirectShow.
	/// </summary>
	[Collection("Workspace")]
	public class SlideShowTests : IDisposable
	{
		private const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		private readonly WorkspaceFixture m_Fixture;
		private readonly ImaginaWorkspace m_Workspace;
		/// <summary>
		/// m_State is the object the workspace itself returned, so the constructor's writes change
		/// the live preferences and must be undone in Dispose.
		/// </summary>
		private readonly PersistentState m_State;
		private readonly float m_SavedTime;
		private readonly bool m_SavedManual, m_SavedLoop, m_SavedMediaKeys;
		private readonly int m_SavedType;
		/// <summary>
		/// Every folder made by Folder is recorded here so Dispose can delete it.
		/// </summary>
		private readonly List<string> m_Folders = new List<string>();

		public SlideShowTests(WorkspaceFixture fixture)
		{
			m_Fixture = fixture;
			m_Workspace = fixture.Workspace;
			m_State = m_Workspace.PersistentState();
			m_SavedTime = m_State.m_Preferences.m_SlideShowTime;
			m_SavedManual = m_State.m_Preferences.m_ManualSlideShow;
			m_SavedLoop = m_State.m_Preferences.m_LoopSlideShow;
			m_SavedMediaKeys = m_State.m_Preferences.m_UseMediaKeys;
			m_SavedType = m_State.m_SlideShowType;
			// a short, timed, non-looping show
			m_State.m_Preferences.m_SlideShowTime = 0.2f;
			m_State.m_Preferences.m_ManualSlideShow = false;
			m_State.m_Preferences.m_LoopSlideShow = false;
			// Media keys are switched on for the movie test, which browses with MediaNextTrack and
			// MediaPlayPause.
			m_State.m_Preferences.m_UseMediaKeys = true;
		}

		public void Dispose()
		{
			// A show left open by a failing test would keep the workspace hidden, so it is closed
			// before anything else is restored.
			Imagina2DSlideShow show = Show();
			if (show != null) show.Close();
			m_State.m_Preferences.m_SlideShowTime = m_SavedTime;
			m_State.m_Preferences.m_ManualSlideShow = m_SavedManual;
			m_State.m_Preferences.m_LoopSlideShow = m_SavedLoop;
			m_State.m_Preferences.m_UseMediaKeys = m_SavedMediaKeys;
			m_State.m_SlideShowType = m_SavedType;
			// The workspace is moved back onto the fixture's folder before the temp folders go; a
			// delete that hits an IOException is ignored rather than failing the test.
			Open(m_Fixture.Folder);
			foreach (string folder in m_Folders)
				try { Directory.Delete(folder, true); } catch (IOException) { }
		}

		// Opens a file or folder through ProjectLocation, as the Open dialog and Main do.
		private void Open(string location)
		{
			typeof(ImaginaWorkspace).GetMethod("ProjectLocation", Any, null, new[] { typeof(string) }, null).Invoke(m_Workspace, new object[] { location });
			// A movie never yields a decoded image to wait for, so for one only the rendering's
			// kind is checked.
			Assert.True(ImaginaWorkspace.IsMovie(location) ? m_Workspace.CurrentRendering.IsMovie() : m_Fixture.WaitForImage());
		}

		private string Folder(params string[] names)
		{
			string folder = Path.Combine(Path.GetTempPath(), "alronor-slides-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(folder);
			m_Folders.Add(folder);
			foreach (string name in names)
			{
				// A movie name gets a short stub file rather than a real movie, so opening it
				// takes the workspace's failure path.
				if (ImaginaWorkspace.IsMovie(name))
					File.WriteAllBytes(Path.Combine(folder, name), new byte[] { 0x52, 0x49, 0x46, 0x46, 0, 0, 0, 0 });
				else
					WorkspaceFixture.SaveImage(Path.Combine(folder, name), 40, 30, Color.Gray);
			}
			return folder;
		}

		private Imagina2DSlideShow Show()
		{
			// The field is null whenever no show is running, which is how tests tell that a show
			// has ended.
			return m_Fixture.Field<Imagina2DSlideShow>("m_SlideShow");
		}

		private T Get<T>(object owner, string field)
		{
			return (T)owner.GetType().GetField(field, Any).GetValue(owner);
		}

		private int Shown(Imagina2DSlideShow show)
		{
			return Get<int>(show, "m_CurrentImage");
		}

		private static void Key(Control control, Keys key)
		{
			// OnKeyDown is protected, so reflection sends the key through the control's own key
			// handling without needing a real key message.
			typeof(Control).GetMethod("OnKeyDown", Any).Invoke(control, new object[] { new KeyEventArgs(key) });
		}

		// the tool-strip item a ribbon host shows for its item with this text
		private static ToolStripItem View(Control host, string text)
		{
			foreach (Control control in host.Controls)
				if (control is ToolStrip)
					foreach (ToolStripItem item in ((ToolStrip)control).Items)
						if (item.Text == text) return item;
			return null;
		}

		/// <summary>
		/// Unlike Key, this calls the workspace's KeyDown and KeyUp handlers as a pair, the path
		/// the media keys take.
		/// </summary>
		private void WorkspaceKey(Keys key)
		{
			m_Fixture.Call("Imagina_KeyDown", m_Workspace, new KeyEventArgs(key));
			m_Fixture.Call("Imagina_KeyUp", m_Workspace, new KeyEventArgs(key));
		}

		[Fact]
		public void F11ShowStepsPausesAndLeavesAtTheImageItEndedOn()
		{
			string folder = Folder("a.png", "b.png", "c.png");
			Open(folder);
			Key(m_Workspace, Keys.F11);
			Imagina2DSlideShow show = Show();
			Assert.NotNull(show);
			Assert.True(show.Visible);
			Assert.False(m_Workspace.Visible);
			Assert.Equal(Screen.PrimaryScreen.Bounds, show.Bounds);
			// The show starts on the image the workspace had open, the first of the folder.
			Assert.Equal(0, Shown(show));

			Key(show, Keys.Right);
			Assert.Equal(1, Shown(show));
			Key(show, Keys.Space);
			// Space pauses: with a 0.2 slide time, three seconds of pumping would advance many
			// times unless the pause holds.
			Assert.False(m_Fixture.Pump(() => Shown(show) != 1, 3));
			Key(show, Keys.Space);
			// A second Space resumes, and the show moves on from 1 to 2, the last of three.
			Assert.True(m_Fixture.Pump(() => Shown(show) != 1, 10));
			Assert.Equal(2, Shown(show));

			// Leaving hands the image the show ended on, c.png, back to the workspace.
			Key(show, Keys.Escape);
			Assert.Null(Show());
			Assert.True(m_Workspace.Visible);
			Assert.True(m_Fixture.WaitForImage());
			Assert.Equal(Path.Combine(folder, "c.png"), m_Workspace.FileName());
		}

		[Fact]
		public void ShowWrapsBackwardsAndEndsByItselfOnComingRoundToItsFirstImage()
		{
			Open(Folder("a.png", "b.png", "c.png"));
			m_Fixture.Call("m_SlideShowStaticFade_Click", this, EventArgs.Empty);
			Imagina2DSlideShow show = Show();
			// Left from image 0 wraps to 2, the last of three. The non-looping show then runs
			// forward and closes itself on coming round to 0.
			Key(show, Keys.Left);
			Assert.Equal(2, Shown(show));
			Assert.True(m_Fixture.Pump(() => Show() == null, 15));
			Assert.True(show.IsDisposed || !show.Visible);
			Assert.True(m_Workspace.Visible);
			Assert.Equal(0, m_Fixture.Field<int>("m_CurrentImage"));
		}

		[Fact]
		public void TimedShowGoesPastAFileThatDoesNotDecode()
		{
			string folder = Folder("a.png", "c.png");
			// b.png holds bytes that do not decode; the timed show must reach index 2 past it
			// within ten seconds.
			File.WriteAllBytes(Path.Combine(folder, "b.png"), new byte[] { 1, 2, 3, 4, 5, 6, 7, 8 });
			Open(folder);
			m_Fixture.Call("m_SlideShowStaticFade_Click", this, EventArgs.Empty);
			Imagina2DSlideShow show = Show();
			Assert.True(m_Fixture.Pump(() => Shown(show) == 2, 10));
		}

		[Theory]
		[InlineData("m_SlideShowStaticFade_Click", 1, false, false)]
		[InlineData("m_SlideShowMovingFade_Click", 1, true, false)]
		[InlineData("m_SlideShowStaticSweep_Click", 0, false, false)]
		[InlineData("m_SlideShowMovingSweep_Click", 0, true, false)]
		[InlineData("m_SlideShowDesktop_Click", 1, false, true)]
		public void EachVariantRunsItsOwnFadeMovementAndTable(string handler, int fadeType, bool moving, bool table)
		{
			Open(Folder("a.png", "b.png"));
			m_Fixture.Call(handler, this, EventArgs.Empty);
			Imagina2DSlideShow show = Show();
			ImageSlideShowRendering rendering = Get<ImageSlideShowRendering>(show, "m_CurrentRendering");
			// Fades use fade-in type 1 and sweeps 0; only the moving variants have non-zero
			// position and scale deltas; only Desktop builds a table.
			Assert.Equal(fadeType, rendering.m_Fading.m_FadeInType);
			Assert.Equal(moving, rendering.m_PositionDelta.X != 0f && rendering.m_ScaleDelta != 0f);
			Assert.Equal(table, Get<ImageRendering>(show, "m_Table") != null);
			Key(show, Keys.Escape);
			Assert.Null(Show());
		}

		[Fact]
		public void DesktopShowPickedFromTheSlideshowListRunsOnPastItsFirstFrames()
		{
			Open(Folder("a.png", "b.png", "c.png", "d.png"));
			View(m_Fixture.Field<Control>("m_RibbonControl"), "&View").PerformClick();
			ToolStripDropDownItem slideshow = (ToolStripDropDownItem)View(m_Fixture.Field<Control>("m_RibbonBarViewStyle"), "Slideshow");
			// a click on the arrow at the button's right edge opens the list and starts nothing
			MouseEventArgs arrow = new MouseEventArgs(MouseButtons.Left, 1, slideshow.Bounds.Right - 3, slideshow.Bounds.Top + slideshow.Height / 2, 0);
			// Move, down and up go to the owning ToolStrip in that order, as a real click would.
			foreach (string mouse in new[] { "OnMouseMove", "OnMouseDown", "OnMouseUp" })
				typeof(Control).GetMethod(mouse, Any).Invoke(slideshow.Owner, new object[] { arrow });
			Assert.True(slideshow.DropDown.Visible);
			Assert.Null(Show());
			foreach (ToolStripItem item in slideshow.DropDownItems)
				if (item.Text == "Desktop") item.PerformClick();
			Imagina2DSlideShow show = Show();
			Assert.NotNull(show);
			// Pump returning false means the show was still open after half a second.
			Assert.False(m_Fixture.Pump(() => Show() == null, 0.5));
			Assert.True(show.Visible);
			Assert.NotNull(Get<ImageRendering>(show, "m_Table"));
		}

		[Fact]
		public void MovieTakesTheFailurePathAndBrowsingGoesOnWithTheMediaKeys()
		{
			string folder = Folder("a.png", "m.avi", "z.png");
			Open(Path.Combine(folder, "m.avi"));
			Assert.Equal(Path.Combine(folder, "m.avi"), m_Workspace.FileName());
			Assert.True(m_Workspace.CurrentRendering.IsMovie());
			// A condition that is never true just runs the message loop for half a second so the
			// movie failure reaches the status bar.
			m_Fixture.Pump(() => false, 0.5);
			object status = m_Fixture.Field<object>("m_StatusBarDescription");
			Assert.Equal("Could not initialise the movie for streaming", status.GetType().GetProperty("Text").GetValue(status));
			// play/pause goes to the movie; on a still image it starts the slide show
			WorkspaceKey(Keys.MediaPlayPause);
			Assert.Null(Show());

			// Next track moves past the movie to z.png, the file after it.
			WorkspaceKey(Keys.MediaNextTrack);
			Assert.True(m_Fixture.WaitForImage());
			Assert.Equal(Path.Combine(folder, "z.png"), m_Workspace.FileName());
			WorkspaceKey(Keys.MediaPlayPause);
			Assert.NotNull(Show());
			Key(Show(), Keys.Escape);
			Assert.Null(Show());
		}
	}
}
