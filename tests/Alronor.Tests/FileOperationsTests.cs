/*
 * Tests drive the workspace's file operations and check what they leave on disk, in its lists, on
 * the clipboard, in the registry and on standard error. Each test makes a fresh folder of small
 * red PNGs under the fixture's folder and opens it through the private ProjectLocation. It then
 * fires key events, handler methods or ribbon clicks by reflection. Modal dialogs opened on the
 * way are answered from a Windows Forms timer, which ticks on the UI thread inside the dialog's
 * own message loop. Environment variables that redirect the trash and the settings folder are set
 * only for one call and then restored.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Alronor.Forms;
using libimage.Managed;
using Microsoft.Win32;
using Xunit;

namespace Alronor.Tests
{
	/// <summary>
	/// File operations and sharing (rename, delete to the trash, duplicate, restore, tags, copy,
	/// wallpaper, e-mail, the shell commands) through the workspace's own handlers and keys, on
	/// folders of images the tests make. Dialogs are answered from a timer.
	/// </summary>
	[Collection("Workspace")]
	public class FileOperationsTests
	{
		/// <summary>
		/// Instance members of either visibility, so reflection can reach the private handlers,
		/// fields and protected event raisers used below.
		/// </summary>
		private const BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;
		private readonly WorkspaceFixture m_Fixture;
		/// <summary>
		/// Every test in the "Workspace" collection uses this one workspace, so tags and the
		/// current file left by one test are still there for the next.
		/// </summary>
		private readonly ImaginaWorkspace m_Workspace;

		public FileOperationsTests(WorkspaceFixture fixture)
		{
			m_Fixture = fixture;
			m_Workspace = fixture.Workspace;
		}


		// A folder of red images a.png, b.png, ... (under the fixture's, whose path holds a capital),
		// opened through ProjectLocation at a.png.
		private string OpenFolder(params string[] names)
		{
			// A new folder for each call, so the folder listing built on opening holds only the
			// names given here.
			string folder = Path.Combine(m_Fixture.Folder, "fileops-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(folder);
			foreach (string name in names)
				WorkspaceFixture.SaveImage(Path.Combine(folder, name), 40, 30, Color.Red);
			// Tags are cleared first because the shared workspace keeps them between tests, and
			// several tests count the tag list exactly.
			m_Workspace.TaggedList().Clear();
			typeof(ImaginaWorkspace).GetMethod("ProjectLocation", Any, null, new[] { typeof(string) }, null).Invoke(m_Workspace, new object[] { folder });
			// Stops the test here if no image has been shown, before any assertion reads the
			// current file.
			Assert.True(m_Fixture.WaitForImage());
			Assert.Equal(names[0], Path.GetFileName(m_Workspace.FileName()));
			return folder;
		}

		// The workspace's key handling as the frame loop reaches it (KeyPreview: the form's KeyDown and KeyUp).
		private void Key(Keys keys)
		{
			// OnKeyDown and OnKeyUp are protected, so they are raised through reflection on
			// Control, each key as a whole press: down, then up.
			foreach (string e in new[] { "OnKeyDown", "OnKeyUp" })
				typeof(Control).GetMethod(e, Any).Invoke(m_Workspace, new object[] { new KeyEventArgs(keys) });
		}

		/// <summary>
		/// Handlers take a sender and EventArgs; the sender is always null here.
		/// </summary>
		private void Handler(string name) => m_Fixture.Call(name, null, EventArgs.Empty);

		/// <summary>
		/// The field is looked up on the runtime type, so a wrong name yields a null FieldInfo and
		/// the call throws instead of clicking.
		/// </summary>
		private static void Click(object owner, string button) => ((Button)owner.GetType().GetField(button, Any).GetValue(owner)).PerformClick();

		/// <summary>
		/// Works for any Control field, such as a text box or combo box, by setting its Text.
		/// </summary>
		private static void SetText(Form form, string field, string text) => ((Control)form.GetType().GetField(field, Any).GetValue(form)).Text = text;

		// Runs the call with an environment variable set (the trash's and the wallpaper's place).
		private static void WithEnvironment(string name, string value, Action call)
		{
			// If the variable was unset, old is null, and setting null in the finally block
			// removes it again, so the earlier state comes back either way.
			string old = Environment.GetEnvironmentVariable(name);
			Environment.SetEnvironmentVariable(name, value);
			try { call(); }
			finally { Environment.SetEnvironmentVariable(name, old); }
		}

		/// <summary>
		/// Runs a call while a timer answers each dialog it opens: message boxes with the given
		/// result, the others by answer (if any). Returns what was seen: message texts or type names.
		/// </summary>
		private List<string> Answer(Action call, DialogResult message, Action<Form> answer = null)
		{
			List<string> seen = new List<string>();
			HashSet<Form> noticed = new HashSet<Form>(), done = new HashSet<Form>();
			Exception failure = null;
			// At 150 ms a dialog is answered between 150 and 300 ms after it appears, given the
			// one-tick wait below.
			Timer timer = new Timer { Interval = 150 };
			timer.Tick += (s, e) =>
			{
				foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
				{
					// A dialog is answered a tick after it is first seen: Mono's file dialog may
					// still be filling its list when it shows.
					if (form == m_Workspace || !form.Visible || done.Contains(form) || noticed.Add(form)) continue;
					done.Add(form);
					// Message boxes are told apart by their private msgbox_text field; any other
					// form is reported by its type name.
					FieldInfo text = form.GetType().GetField("msgbox_text", Any);
					seen.Add(text != null ? (string)text.GetValue(form) : form.GetType().Name);
					// Setting DialogResult closes a modal form with that result, but passing None
					// records the message box without closing it.
					if (text != null) form.DialogResult = message;
					else if (answer != null)
					{
						// A failed answer closes the dialog, so that no test waits on it.
						try { answer(form); }
						catch (Exception exception) { failure = failure ?? exception; form.Close(); }
					}
				}
			};
			timer.Start();
			try { call(); }
			finally { timer.Stop(); }
			// The first failure inside an answer is rethrown here on the test thread, so an
			// assertion in a dialog fails the test instead of being lost in the timer's handler.
			if (failure != null) throw failure;
			return seen;
		}


		[Fact]
		public void F2RenamesTheFileOnDiskAndTheViewFollowsIt()
		{
			string folder = OpenFolder("a.png", "b.png");

			// The rename box shows the name without its extension, and the typed base name "beach"
			// keeps the extension .png.
			List<string> seen = Answer(() => Key(Keys.F2), DialogResult.None, form =>
			{
				Assert.Equal("a", ((ImageRename)form).Controls.Find("m_FileName", true)[0].Text);
				SetText(form, "m_FileName", "beach");
				Click(form, "m_OK");
			});

			Assert.Equal(new[] { "ImageRename" }, seen);
			Assert.False(File.Exists(Path.Combine(folder, "a.png")));
			Assert.True(File.Exists(Path.Combine(folder, "beach.png")));
			Assert.Equal("beach.png", Path.GetFileName(m_Workspace.FileName()));
			// Names are sorted before comparing, so only the set of files in the workspace's list
			// is checked, not their order.
			Assert.Equal(new[] { "b.png", "beach.png" }, m_Workspace.FileNames().Cast<string>().Select(Path.GetFileName).OrderBy(n => n));
		}

		[Fact]
		public void RenameOntoAnExistingNameFailsAndKeepsBothFiles()
		{
			string folder = OpenFolder("a.png", "b.png");
			string a = m_Workspace.FileName(), b = Path.Combine(folder, "b.png");

			// Renaming onto a name that exists throws, and afterwards both files and the
			// workspace's current name are as before.
			Assert.Throws<IOException>(() => m_Workspace.RenameFile(a, b));

			Assert.True(File.Exists(a));
			Assert.True(File.Exists(b));
			Assert.Equal(a, m_Workspace.FileName());
		}

		[Fact]
		public void DelSendsTheImageToTheTrashAndShowsTheNextOne()
		{
			string folder = OpenFolder("a.png", "b.png");
			// With XDG_DATA_HOME set to this folder, the trash goes under data/Trash, holding the
			// file in files and its record in info.
			string dataHome = Path.Combine(folder, "data");
			List<string> seen = null;
			WithEnvironment("XDG_DATA_HOME", dataHome, () => seen = Answer(() => Key(Keys.Delete), DialogResult.Yes));

			Assert.Equal(new[] { "Are you sure that you want to send this image to the Recycle Bin?" }, seen);
			Assert.False(File.Exists(Path.Combine(folder, "a.png")));
			Assert.True(File.Exists(Path.Combine(dataHome, "Trash", "files", "a.png")));
			string[] info = File.ReadAllLines(Path.Combine(dataHome, "Trash", "info", "a.png.trashinfo"));
			// The record begins with the section header and the original absolute path; the next
			// line holds today's deletion date.
			Assert.Equal(new[] { "[Trash Info]", "Path=" + Path.Combine(folder, "a.png") }, info.Take(2));
			Assert.StartsWith("DeletionDate=" + DateTime.Now.ToString("yyyy-MM-dd"), info[2]);
			// The deleted file leaves the workspace's list, leaving one name, and the next image
			// is shown.
			Assert.Single(m_Workspace.FileNames());
			Assert.True(m_Fixture.WaitForImage());
			Assert.Equal("b.png", Path.GetFileName(m_Workspace.FileName()));
		}

		[Fact]
		public void DeleteTaggedImagesSendsThemAllToTheTrash()
		{
			string folder = OpenFolder("a.png", "b.png", "c.png");
			Key(Keys.Control | Keys.T);
			// From a.png, the first image, Left moves to c.png, so the second Ctrl+T tags c and
			// the trash receives a and c.
			Key(Keys.Left);
			Assert.True(m_Fixture.WaitForImage());
			Key(Keys.Control | Keys.T);
			string dataHome = Path.Combine(folder, "data");
			List<string> seen = null;
			// The ImageDelete dialog is confirmed with its own OK; no message box is expected.
			WithEnvironment("XDG_DATA_HOME", dataHome, () => seen = Answer(() => Handler("m_MenuFileDeleteTaggedImages_Click"), DialogResult.None, form => Click(form, "m_OK")));

			Assert.Equal(new[] { "ImageDelete" }, seen);
			Assert.Equal(new[] { "a.png", "c.png" }, Directory.GetFiles(Path.Combine(dataHome, "Trash", "files")).Select(Path.GetFileName).OrderBy(n => n));
			Assert.Equal(new[] { "b.png" }, Directory.GetFiles(folder).Select(Path.GetFileName));
			Assert.Empty(m_Workspace.TaggedList());
			Assert.True(m_Fixture.WaitForImage());
			Assert.Equal("b.png", Path.GetFileName(m_Workspace.FileName()));
		}

		[Fact]
		public void ResizingTaggedImagesEachKeepsTheSizeTypedForOneWhenAnotherIsPicked()
		{
			string folder = OpenFolder("a.png", "b.png");
			Key(Keys.Control | Keys.T);
			Key(Keys.Right);
			Assert.True(m_Fixture.WaitForImage());
			Key(Keys.Control | Keys.T);
			// The ribbon item is clicked through BaseItem.PerformClick, as a user's click would
			// be.
			List<string> seen = Answer(() => typeof(DevComponents.DotNetBar.BaseItem).GetMethod("PerformClick", Any).Invoke(m_Fixture.Field<DevComponents.DotNetBar.ButtonItem>("m_ButtonResizeTaggedEach"), null), DialogResult.None, form =>
			{
				// Other forms opened during the run are recorded but left to close themselves;
				// only ImageResize is answered.
				if (!(form is ImageResize)) return;
				((DevComponents.Editors.DoubleInput)form.GetType().GetField("m_Width", Any).GetValue(form)).Value = 20;
				ListView list = (ListView)form.GetType().GetField("m_TaggedImageList", Any).GetValue(form);
				list.SelectedIndices.Clear();
				// The width 20 is typed while the first entry, a.png, is selected, then b.png is
				// picked before OK: a is resized to 20 and b keeps its 40.
				list.SelectedIndices.Add(1);
				Click(form, "m_OK");
			});

			Assert.Equal("ImageResize", seen[0]);
			using (GeBitmap a = new GeBitmap(Path.Combine(folder, "a.png")))
				Assert.Equal(20, a.Width);
			using (GeBitmap b = new GeBitmap(Path.Combine(folder, "b.png")))
				Assert.Equal(40, b.Width);
		}

		[Fact]
		public void DuplicateCopiesTheImageBesideItWithCopyAppendedAndKeepsShowingIt()
		{
			string folder = OpenFolder("a.png", "b.png");

			// The confirmation box is answered with OK.
			List<string> seen = Answer(() => Handler("DoDuplicateFileSameFolder"), DialogResult.OK);

			Assert.Equal(new[] { "The image has now been duplicated with 'Copy' appended to its original file name." }, seen);
			// The copy is byte for byte the same and named with " Copy" before the extension.
			Assert.Equal(File.ReadAllBytes(Path.Combine(folder, "a.png")), File.ReadAllBytes(Path.Combine(folder, "a Copy.png")));
			// The duplicate joins the list, making three names, while a.png stays shown.
			Assert.Equal(3, m_Workspace.FileNames().Count);
			Assert.Equal("a.png", Path.GetFileName(m_Workspace.FileName()));
		}

		[Fact]
		public void CtrlDDuplicatesTheTaggedImagesAndTagsTheDuplicatesWhenAskedTo()
		{
			string folder = OpenFolder("a.png", "b.png", "c.png");
			// Tags are added straight to the list, without Ctrl+T.
			m_Workspace.TaggedList().Add(new TaggedImage(Path.Combine(folder, "a.png")));
			m_Workspace.TaggedList().Add(new TaggedImage(Path.Combine(folder, "c.png")));

			List<string> seen = Answer(() => Key(Keys.Control | Keys.D), DialogResult.Yes);

			Assert.Equal(2, seen.Count);
			Assert.StartsWith("Do you want to untag the original images", seen[0]);
			// Ordinal order puts "a Copy.png" before "a.png" because a space sorts before a full
			// stop.
			Assert.Equal(new[] { "a Copy.png", "a.png", "b.png", "c Copy.png", "c.png" }, Directory.GetFiles(folder).Select(Path.GetFileName).OrderBy(n => n, StringComparer.Ordinal));
			Assert.Equal(5, m_Workspace.FileNames().Count);
			TaggedImage[] tagged = m_Workspace.TaggedList().Cast<TaggedImage>().ToArray();
			// Answering Yes untagged the originals, leaving only the duplicates tagged, each
			// marked as one.
			Assert.All(tagged, t => Assert.True(t.m_Duplicate));
			Assert.Equal(new[] { "a Copy.png", "c Copy.png" }, tagged.Select(t => ImaginaWorkspace.FileNameOnly(t.m_FileName)));
		}

		[Fact]
		public void RestoreCopiesTheChosenFileOverTheImageAfterAskingAboutTheOtherName()
		{
			string folder = OpenFolder("a.png", "b.png");
			string backup = Path.Combine(folder, "backup");
			Directory.CreateDirectory(backup);
			string source = Path.Combine(backup, "older.png");
			// A blue 20 by 10 image with another name, so the restore can be seen by size and
			// triggers the name question.
			WorkspaceFixture.SaveImage(source, 20, 10, Color.Blue);

			List<string> seen = Answer(() => Handler("DoRestoreThis"), DialogResult.Yes, form =>
			{
				// The file dialog is reached through the form's owner field; its name box is
				// filled and its open button pressed.
				object dialog = form.GetType().GetField("owner", Any).GetValue(form);
				Assert.Equal("Restore From File", ((FileDialog)dialog).Title);
				((ComboBox)typeof(FileDialog).GetField("fileNameComboBox", Any).GetValue(dialog)).Text = source;
				((Button)typeof(FileDialog).GetField("openSaveButton", Any).GetValue(dialog)).PerformClick();
			});

			Assert.Equal(2, seen.Count);
			// The first entry seen is the file dialog; the second is the name question, answered
			// Yes.
			Assert.StartsWith("This source file name is not the same as the file whose contents we want to restore.", seen[1]);
			Assert.Equal(File.ReadAllBytes(source), File.ReadAllBytes(Path.Combine(folder, "a.png")));
			Assert.Equal(source, m_Workspace.PersistentState().m_LastRestoredFromFileName);
			// Waits until the workspace reloads the restored file at its 20-pixel width.
			Assert.True(m_Fixture.Pump(() => m_Workspace.CurrentRendering != null && m_Workspace.CurrentRendering.BitmapIsValid() && m_Workspace.CurrentRendering.Bitmap.Width == 20, 10));
		}

		[Fact]
		public void CtrlTTogglesTheTagAndTagAllAndUntagAllSetTheWholeFolder()
		{
			string folder = OpenFolder("a.png", "b.png", "c.png");

			Key(Keys.Control | Keys.T);
			// The first Ctrl+T tags the shown file; the second untags it.
			Assert.Equal(new[] { Path.Combine(folder, "a.png") }, m_Workspace.TaggedList().Cast<TaggedImage>().Select(t => t.m_FileName));
			Key(Keys.Control | Keys.T);
			Assert.Empty(m_Workspace.TaggedList());

			Key(Keys.Control | Keys.T);
			Handler("m_MenuFileTagAllImages_Click");
			// Tag All with a.png already tagged still gives exactly three entries.
			Assert.Equal(new[] { "a.png", "b.png", "c.png" }, m_Workspace.TaggedList().Cast<TaggedImage>().Select(t => Path.GetFileName(t.m_FileName)).OrderBy(n => n));

			Handler("m_MenuFileUntagImages_Click");
			Assert.Empty(m_Workspace.TaggedList());
		}

		[Fact]
		public void CopyTaggedFilesPutsThemOnTheClipboardAsAFileDrop()
		{
			string folder = OpenFolder("a.png", "b.png");
			m_Workspace.TaggedList().Add(new TaggedImage(Path.Combine(folder, "b.png")));

			List<string> seen = Answer(() => Handler("DoCopyTaggedFiles"), DialogResult.OK);

			Assert.Equal(new[] { "All tagged images have now been copied to the clipboard, ready for pasting elsewhere." }, seen);
			// Only the tagged b.png is put on the clipboard, not the shown a.png.
			Assert.Equal(new[] { Path.Combine(folder, "b.png") }, (string[])Clipboard.GetDataObject().GetData(DataFormats.FileDrop));
		}

		[Fact]
		public void SetAsWallpaperWritesTheScreenSizedBitmapAndTheDesktopSettings()
		{
			OpenFolder("a.png");
			string config = Path.Combine(Path.GetTempPath(), "alronor-config-" + Guid.NewGuid().ToString("N"));
			WithEnvironment("XDG_CONFIG_HOME", config, () => Handler("m_MenuFileSetDesktopStretched_Click"));

			// The stand-in of SystemParametersInfo(SPI_SETDESKWALLPAPER) keeps the path it was given:
			// the bitmap in the user's application data folder (XDG_CONFIG_HOME under Mono).
			string bmp = File.ReadAllText(Path.Combine(config, "alronor-win32", "wallpaper"));
			// UserAppDataPath is read inside the same redirection, so it resolves under the test's
			// settings folder.
			WithEnvironment("XDG_CONFIG_HOME", config, () => Assert.Equal(Path.Combine(Application.UserAppDataPath, "Alronor.bmp"), bmp));
			using (Bitmap written = new Bitmap(bmp))
			{
				// The bitmap is sized to the primary screen; its centre is red because the all-red
				// source is stretched over it.
				Assert.Equal(Screen.PrimaryScreen.Bounds.Size, written.Size);
				Assert.Equal(Color.Red.ToArgb(), written.GetPixel(written.Width / 2, written.Height / 2).ToArgb());
			}
			using (RegistryKey key = Registry.CurrentUser.OpenSubKey("Control Panel\\Desktop"))
			{
				// WallpaperStyle "2" with TileWallpaper "0" is the stretched wallpaper setting.
				Assert.Equal("2", key.GetValue("WallpaperStyle"));
				Assert.Equal("0", key.GetValue("TileWallpaper"));
			}
			Directory.Delete(config, true);
		}

		[Fact]
		public void EMailSendsTheImageToEveryRecipientLineAndWarnsWithoutRecipients()
		{
			string folder = OpenFolder("a.png", "b.png");
			List<string> warning = null;
			bool stayedOpen = false;

			// Standard error is captured while the dialog runs; the message box that follows
			// sending is answered with OK.
			string log = WorkspaceFixture.StandardError(() => Answer(() => Handler("m_MenuFileEMail_Click"), DialogResult.OK, form =>
			{
				// Send with no recipient first: the program's warning, and the dialog stays open.
				warning = Answer(() => Click(form, "m_OK"), DialogResult.OK);
				// After the warning is dismissed, the e-mail form is checked to be still visible
				// before it is filled in.
				stayedOpen = form.Visible;
				SetText(form, "m_Recipients", "ann@example.com\r\nbob@example.org\r\n");
				SetText(form, "m_Subject", "A picture");
				SetText(form, "m_BodyText", "Here it is");
				Click(form, "m_OK");
			}));

			Assert.Contains("You must specify the recipient(s) of the email.", warning);
			Assert.True(stayedOpen);
			// Each recipient line gives one recipient, with the address also used as its display
			// name.
			Assert.Contains("MAPISendMail: to=ann@example.com <ann@example.com>", log);
			Assert.Contains("MAPISendMail: to=bob@example.org <bob@example.org>", log);
			Assert.Contains("MAPISendMail: subject=A picture", log);
			Assert.Contains("MAPISendMail: body=Here it is", log);
			Assert.Contains("MAPISendMail: attachment=" + Path.Combine(folder, "a.png") + " name=a.png", log);
		}

		[Fact]
		public void EMailTaggedImagesAttachesEveryTaggedImage()
		{
			string folder = OpenFolder("a.png", "b.png", "c.png");
			m_Workspace.TaggedList().Add(new TaggedImage(Path.Combine(folder, "b.png")));
			m_Workspace.TaggedList().Add(new TaggedImage(Path.Combine(folder, "c.png")));

			string log = WorkspaceFixture.StandardError(() => Answer(() => Handler("m_MenuFileEMailTaggedImages_Click"), DialogResult.OK, form =>
			{
				SetText(form, "m_Recipients", "ann@example.com");
				Click(form, "m_OK");
			}));

			Assert.Contains("MAPISendMail: to=ann@example.com <ann@example.com>", log);
			// Only the tagged b.png and c.png are attached, not the shown a.png.
			Assert.DoesNotContain("name=a.png", log);
			Assert.Contains("MAPISendMail: attachment=" + Path.Combine(folder, "b.png") + " name=b.png", log);
			Assert.Contains("MAPISendMail: attachment=" + Path.Combine(folder, "c.png") + " name=c.png", log);
		}

		[Fact]
		public void ExploreOpenWithPrintAndHelpPagesGoToTheShellWithTheirVerbAndTarget()
		{
			string folder = OpenFolder("a.png");
			string a = Path.Combine(folder, "a.png");

			string log = WorkspaceFixture.StandardError(() =>
			{
				// Ctrl+E explores the folder, Open With targets the file, Ctrl+P prints it, and
				// WebSite opens a help page.
				Key(Keys.Control | Keys.E);
				Handler("m_MenuFileOpenWith_Click");
				Key(Keys.Control | Keys.P);
				ImaginaWorkspace.WebSite("help.html");
			});

			// Only the shell lines are kept and compared in order, so the four commands must yield
			// exactly these four calls, one each.
			Assert.Equal(new[]
			{
				"ShellExecuteEx: verb=explore file=" + folder + " params=",
				"ShellExecuteEx: verb=openas file=" + a + " params=",
				"ShellExecuteEx: verb=printto file=" + a + " params=",
				"ShellExecuteEx: verb=open file=http://www.photoviewer.example/help.html params=",
			}, log.Split('\n').Where(line => line.StartsWith("ShellExecuteEx: verb=")));
		}
	}
}
