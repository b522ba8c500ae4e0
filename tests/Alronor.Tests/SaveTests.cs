using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using libimage.Managed;
using Xunit;

namespace Alronor.Tests
{
	/// <summary>
	/// Save, Save As, their options dialogs, orientation-only and notes-only saves, the
	/// "save changes?" prompt and the trial rule, each through the workspace's own handlers.
	/// </summary>
	[Collection("Workspace")]
	public class SaveTests : IDisposable
	{
		private const BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;
		private readonly WorkspaceFixture m_Fixture;
		private readonly ImaginaWorkspace m_Workspace;
		private readonly int m_LRUIndex;
		private readonly bool m_SaveEnabled;

		public SaveTests(WorkspaceFixture fixture)
		{
			m_Fixture = fixture;
			m_Workspace = fixture.Workspace;
			m_LRUIndex = m_Workspace.PersistentState().m_LRUIndex;
			m_SaveEnabled = m_Fixture.Field<bool>("m_SaveEnabled");
		}

		// The trial values go back to what the start-up gave them.
		public void Dispose()
		{
			m_Workspace.PersistentState().m_LRUIndex = m_LRUIndex;
			typeof(ImaginaWorkspace).GetField("m_SaveEnabled", Any).SetValue(m_Workspace, m_SaveEnabled);
		}

		// A folder of the given images, red above blue.
		private static string Folder(params string[] names)
		{
			string folder = Path.Combine(Path.GetTempPath(), "alronor-save-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(folder);
			foreach (string name in names)
				using (Bitmap bitmap = new Bitmap(64, 48))
				{
					using (Graphics graphics = Graphics.FromImage(bitmap))
					{
						graphics.Clear(Color.Red);
						graphics.FillRectangle(Brushes.Blue, 0, 24, 64, 24);
					}
					bitmap.Save(Path.Combine(folder, name), name.EndsWith(".jpg") ? System.Drawing.Imaging.ImageFormat.Jpeg : System.Drawing.Imaging.ImageFormat.Png);
				}
			return folder;
		}

		// Opens the file through ProjectLocation, with saving allowed or not by the trial's
		// start-up rule for the given launch count.
		private string Open(string file, int lruIndex)
		{
			typeof(ImaginaWorkspace).GetMethod("ProjectLocation", Any, null, new[] { typeof(string) }, null).Invoke(m_Workspace, new object[] { file });
			Assert.True(m_Fixture.WaitForImage());
			m_Workspace.PersistentState().m_LRUIndex = lruIndex;
			typeof(ImaginaWorkspace).GetField("m_SaveEnabled", Any).SetValue(m_Workspace, m_Workspace.PersistentState().m_LRUIndex < 20);
			return file;
		}

		private static void Click(Form form, string button)
		{
			((Button)form.GetType().GetField(button, Any).GetValue(form)).PerformClick();
		}

		/// <summary>
		/// Runs a call while a timer answers each dialog it opens (message boxes are closed and
		/// their text kept); returns the dialogs seen, as type names or message texts.
		/// </summary>
		private List<string> Answer(Action call, Action<Form> answer)
		{
			List<string> seen = new List<string>();
			HashSet<Form> done = new HashSet<Form>();
			DateTime end = DateTime.Now.AddSeconds(20);
			Timer timer = new Timer { Interval = 200 };
			timer.Tick += (s, e) =>
			{
				// A dialog shown again (Mono keeps a file dialog's form) is answered again.
				done.RemoveWhere(form => !form.Visible);
				foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
				{
					if (form == m_Workspace || !form.Visible || form is Alronor.Forms.ImageProcessing) continue;
					// A dialog left unanswered is cancelled, so a failing test cannot hang.
					if (DateTime.Now > end) form.DialogResult = DialogResult.Cancel;
					if (done.Contains(form)) continue;
					done.Add(form);
					FieldInfo text = form.GetType().GetField("msgbox_text", Any);
					seen.Add(text != null ? (string)text.GetValue(form) : form.GetType().Name);
					if (text != null) form.Close();
					else answer(form);
				}
			};
			timer.Start();
			try { call(); }
			finally { timer.Stop(); }
			return seen;
		}

		// Answers Mono's file dialog as a user would: the file type of the name's extension (or
		// all image files), the name, then Save; or Cancel for no name.
		private static void SaveFileAs(Form form, string fileName)
		{
			// Mono's dialog deadlocks if its list changes while its thumbnail thread still calls
			// into it, so it is left to settle first.
			Action settle = () => { for (int i = 0; i < 20; ++i) { Application.DoEvents(); System.Threading.Thread.Sleep(25); } };
			object dialog = form.GetType().GetField("owner", Any).GetValue(form);
			ComboBox types = (ComboBox)typeof(FileDialog).GetField("fileTypeComboBox", Any).GetValue(dialog);
			string type = Path.GetExtension(fileName ?? "").TrimStart('.').ToUpper() + " Image Files";
			settle();
			types.SelectedIndex = Math.Max(0, types.Items.Cast<object>().ToList().FindIndex(item => item.ToString().StartsWith(type)));
			settle();
			((ComboBox)typeof(FileDialog).GetField("fileNameComboBox", Any).GetValue(dialog)).Text = fileName ?? "";
			((Button)typeof(FileDialog).GetField(fileName != null ? "openSaveButton" : "cancelButton", Any).GetValue(dialog)).PerformClick();
		}

		private static Color Pixel(string fileName, int x, int y)
		{
			using (Bitmap bitmap = new Bitmap(fileName))
				return bitmap.GetPixel(x, y);
		}

		// The first value of the JPEG's first quantisation table (16 at quality 50, 1 at 100).
		private static int Quantisation(string fileName)
		{
			byte[] data = File.ReadAllBytes(fileName);
			for (int i = 0; i + 5 < data.Length; ++i)
				if (data[i] == 0xFF && data[i + 1] == 0xDB) return data[i + 5];
			return -1;
		}

		// The entropy-coded data of a JPEG, from its start of scan.
		private static byte[] Scan(string fileName)
		{
			byte[] data = File.ReadAllBytes(fileName);
			for (int i = 0; i + 1 < data.Length; ++i)
				if (data[i] == 0xFF && data[i + 1] == 0xDA) return data.Skip(i).ToArray();
			return null;
		}

		// The options dialogs of all four formats asked for, or all not asked this session.
		private void AskFileOptions(bool ask)
		{
			PersistentState state = m_Workspace.PersistentState();
			state.m_JPGFileOptions.m_DontAsk = state.m_PNGFileOptions.m_DontAsk = state.m_TGAFileOptions.m_DontAsk = state.m_DDSFileOptions.m_DontAsk = false;
			state.m_JPGFileOptions.m_DontAskTemporarily = state.m_PNGFileOptions.m_DontAskTemporarily = state.m_TGAFileOptions.m_DontAskTemporarily = state.m_DDSFileOptions.m_DontAskTemporarily = !ask;
		}

		[Fact]
		public void CtrlSSavesTheEditedJpegWithTheChosenQualityAndKeepsItsExif()
		{
			string file = Path.Combine(Folder("a.jpg", "b.jpg"), "a.jpg");
			using (GeBitmap exif = new GeBitmap(file))
			{
				exif.EXIFProperties().Title("Harbour");
				Assert.True(exif.EXIFProperties().Save(file));
			}
			Open(file, 0);
			m_Fixture.Call("m_MenuEditFlip_Click", null, EventArgs.Empty);
			AskFileOptions(true);
			List<string> seen = Answer(() =>
			{
				KeyEventArgs key = new KeyEventArgs(Keys.Control | Keys.S);
				typeof(Control).GetMethod("OnKeyDown", Any).Invoke(m_Workspace, new object[] { key });
				Assert.True(key.Handled);
			}, form =>
			{
				((NumericUpDown)form.GetType().GetField("m_JPEGQualityLevel", Any).GetValue(form)).Value = 40;
				Click(form, "m_OK");
			});
			Assert.Equal(new[] { "JPGFileOptions" }, seen);
			Assert.Equal(0.4f, m_Workspace.PersistentState().m_JPGFileOptions.m_Compression, 3);
			Assert.Equal(20, Quantisation(file));
			// Flipped: blue on top now.
			Assert.True(Pixel(file, 32, 5).B > 200 && Pixel(file, 32, 42).R > 200);
			using (GeBitmap saved = new GeBitmap(file))
				Assert.Equal("Harbour", saved.EXIFProperties().Title());
		}

		[Theory]
		[InlineData("out.tga", 0)]
		[InlineData("out.png", 0)]
		[InlineData("out.dds", 7)]
		public void SaveAsExportsTheRotatedImageInTheFormatChosenInItsOptionsDialog(string name, int format)
		{
			string folder = Folder("a.png", "b.png");
			Open(Path.Combine(folder, "a.png"), 0);
			string target = Path.Combine(folder, name);
			AskFileOptions(true);
			m_Fixture.Call("m_MenuEditRotateClockwise_Click", null, EventArgs.Empty);
			List<string> seen = Answer(() => m_Fixture.Call("m_MenuFileSaveAs_Click", null, EventArgs.Empty), form =>
			{
				if (form.GetType().Name == "DialogForm")
				{
					SaveFileAs(form, target);
					return;
				}
				((ComboBox)form.GetType().GetField("m_Format", Any).GetValue(form)).SelectedIndex = format;
				FieldInfo mipmaps = form.GetType().GetField("m_GenerateMipMaps", Any);
				if (mipmaps != null) ((CheckBox)mipmaps.GetValue(form)).Checked = true;
				Click(form, "m_OK");
			});
			Assert.Equal(new[] { "DialogForm", name.Substring(4).ToUpper() + "FileOptions" }, seen);
			Assert.Equal(target, m_Workspace.FileName());
			byte[] data = File.ReadAllBytes(target);
			using (GeBitmap saved = new GeBitmap(target))
			{
				// The quarter turn is baked in: 48 wide, red on the right.
				Assert.Equal(48, saved.Width);
				Assert.Equal(64, saved.Height);
				Assert.True(saved.Pixel(40, 32).Red() > 200 && saved.Pixel(8, 32).Blue() > 200);
			}
			if (name.EndsWith(".tga")) Assert.Equal(16, data[16]);                  // bits per pixel
			if (name.EndsWith(".png")) Assert.Equal(2, data[25]);                   // RGB, no alpha
			if (name.EndsWith(".dds"))
			{
				Assert.Equal("DXT1", System.Text.Encoding.ASCII.GetString(data, 84, 4));
				Assert.True(BitConverter.ToInt32(data, 28) > 1);                        // mip levels
			}
		}

		[Fact]
		public void OrientationOnlySaveTurnsTheFileWithoutOptions()
		{
			string file = Open(Path.Combine(Folder("a.jpg", "b.jpg"), "a.jpg"), 0);
			m_Fixture.Call("m_MenuEditRotateClockwise_Click", null, EventArgs.Empty);
			Assert.Empty(Answer(() => m_Fixture.Call("m_MenuFileSave_Click", null, EventArgs.Empty), form => form.Close()));
			using (Bitmap saved = new Bitmap(file))
			{
				Assert.Equal(new Size(48, 64), saved.Size);
				Assert.True(saved.GetPixel(40, 32).R > 200 && saved.GetPixel(8, 32).B > 200);
			}
			// Saved: nothing left to save, and the display keeps the turn.
			Assert.False(m_Workspace.NeedsSave());
			Assert.Equal(1, m_Workspace.CurrentRendering.Orientation());
		}

		[Fact]
		public void NotesOnlySaveWritesTheExifAndLeavesThePixels()
		{
			string file = Open(Path.Combine(Folder("a.jpg", "b.jpg"), "a.jpg"), 0);
			byte[] scan = Scan(file);
			Assert.Equal(new[] { "ImageNotes" }, Answer(() => m_Fixture.Call("m_MenuEditComments_Click", null, EventArgs.Empty), form =>
			{
				((TextBox)form.GetType().GetField("m_TitleEdit", Any).GetValue(form)).Text = "Quay";
				((TextBox)form.GetType().GetField("m_AuthorEdit", Any).GetValue(form)).Text = "Ann";
				Click(form, "m_OK");
			}));
			Assert.True(m_Workspace.NeedsSave());
			Assert.Empty(Answer(() => m_Fixture.Call("m_MenuFileSave_Click", null, EventArgs.Empty), form => form.Close()));
			Assert.Equal(scan, Scan(file));
			using (GeBitmap saved = new GeBitmap(file))
			{
				Assert.Equal("Quay", saved.EXIFProperties().Title());
				Assert.Equal("Ann", saved.EXIFProperties().Author());
			}
			Assert.False(m_Workspace.NeedsSave());
		}

		[Fact]
		public void MovingOnFromAChangedImageAsksAndSavesItWithTheStoredOptions()
		{
			string folder = Folder("a.png", "b.png");
			string file = Open(Path.Combine(folder, "a.png"), 0);
			m_Workspace.PersistentState().m_DontAskSave = false;
			m_Workspace.PersistentState().m_DontAskTemporarilySave = false;
			// Not asked this session: the stored 32-bit format is used without a dialog.
			AskFileOptions(false);
			m_Workspace.PersistentState().m_PNGFileOptions.m_Format = 1;
			m_Fixture.Call("m_MenuEditFlip_Click", null, EventArgs.Empty);
			List<string> seen = Answer(() =>
			{
				m_Fixture.Call("Imagina_KeyDown", m_Workspace, new KeyEventArgs(Keys.Space));
				m_Fixture.Call("Imagina_KeyUp", m_Workspace, new KeyEventArgs(Keys.Space));
			}, form =>
			{
				if (form.GetType().Name == "DialogForm") SaveFileAs(form, file);
				else Click(form, "button1");
			});
			Assert.Equal(new[] { "QuestionYesNo", "DialogForm" }, seen);
			Assert.True(m_Fixture.WaitForImage());
			Assert.Equal("b.png", Path.GetFileName(m_Workspace.FileName()));
			Assert.Equal(6, File.ReadAllBytes(file)[25]);                                // RGBA
			Assert.True(Pixel(file, 32, 5).B > 200 && Pixel(file, 32, 42).R > 200);     // flipped
		}

		[Fact]
		public void TrialOverShowsThePurchaseDialogForSaveAndSaveAsAndWritesNothing()
		{
			string file = Open(Path.Combine(Folder("a.png", "b.png"), "a.png"), 25);
			byte[] before = File.ReadAllBytes(file);
			m_Fixture.Call("m_MenuEditFlip_Click", null, EventArgs.Empty);
			foreach (string handler in new[] { "m_MenuFileSave_Click", "m_MenuFileSaveAs_Click" })
				Assert.Equal(new[] { "ImaginaPurchase" }, Answer(() => m_Fixture.Call(handler, null, EventArgs.Empty), form => Click(form, "button2")));
			Assert.Equal(before, File.ReadAllBytes(file));
			Assert.True(m_Workspace.NeedsSave());
		}

		[Fact]
		public void BadOrUnwritableNamesGiveTheProgramsMessages()
		{
			string file = Open(Path.Combine(Folder("a.png", "b.png"), "a.png"), 0);
			AskFileOptions(false);
			m_Fixture.Call("m_MenuEditFlip_Click", null, EventArgs.Empty);
			int dialogs = 0;
			List<string> seen = Answer(() => m_Fixture.Call("m_MenuFileSaveAs_Click", null, EventArgs.Empty), form =>
				SaveFileAs(form, ++dialogs == 1 ? Path.ChangeExtension(file, "xyz") : dialogs == 2 ? "/proc/out.tga" : null));
			Assert.Equal(new[] { "DialogForm", "Please enter a valid file name using a supported file type extension.", "DialogForm", "Could not save to file out.tga" }, seen);
			Assert.False(File.Exists(Path.ChangeExtension(file, "xyz")));
		}
	}
}
