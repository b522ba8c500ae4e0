using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using libimage.Managed;
using DevComponents.DotNetBar;
using Alronor.Forms;
using Xunit;

namespace Alronor.Tests
{
	/// <summary>
	/// The editing tools, each through the workspace's handler or the tool dialog as the handler
	/// builds it (silently, as Shift-click does, which runs the dialog's OK path): the
	/// ImageProcessing dialog, the undo copy, the libimage call and the pixels that come out.
	/// </summary>
	[Collection("Workspace")]
	public class EditingToolsTests
	{
		private const BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;
		private readonly WorkspaceFixture m_Fixture;
		private readonly ImaginaWorkspace m_Workspace;

		public EditingToolsTests(WorkspaceFixture fixture)
		{
			m_Fixture = fixture;
			m_Workspace = fixture.Workspace;
		}

		// Opens a new 64x48 image through ProjectLocation: a dim colour gradient with a one-pixel
		// chequer on red, so every tool has something to change.
		private void Open()
		{
			m_Fixture.Call("ResetMode");
			string folder = Path.Combine(Path.GetTempPath(), "alronor-edit-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(folder);
			string file = Path.Combine(folder, "g.png");
			using (Bitmap bitmap = new Bitmap(64, 48))
			{
				for (int y = 0; y < 48; y++)
					for (int x = 0; x < 64; x++)
						bitmap.SetPixel(x, y, Color.FromArgb(40 + x + ((x + y) % 2) * 30, 30 + y * 2, 100 - x));
				bitmap.Save(file, System.Drawing.Imaging.ImageFormat.Png);
			}
			typeof(ImaginaWorkspace).GetMethod("ProjectLocation", Any, null, new[] { typeof(string) }, null).Invoke(m_Workspace, new object[] { file });
			Assert.True(m_Fixture.WaitForImage());
			// The fade from the image before is finished, so only the new image is drawn.
			Assert.True(m_Fixture.Pump(() => m_Fixture.Field<ImageRendering>("m_PreviousRendering") == null));
			Assert.False(m_Workspace.CurrentRendering.m_RequiresExposure);
		}

		private GeBitmap Bitmap
		{
			get { return m_Workspace.CurrentRendering.Bitmap; }
		}

		// The pixels of the current image as red, green, blue triples.
		private int[,,] Pixels()
		{
			int[,,] pixels = new int[Bitmap.Width, Bitmap.Height, 3];
			for (int y = 0; y < Bitmap.Height; y++)
				for (int x = 0; x < Bitmap.Width; x++)
				{
					GeRGBA c = Bitmap.Pixel(x, y);
					pixels[x, y, 0] = c.Red();
					pixels[x, y, 1] = c.Green();
					pixels[x, y, 2] = c.Blue();
				}
			return pixels;
		}

		private static double Mean(int[,,] p, int channel)
		{
			double sum = 0;
			for (int y = 0; y < p.GetLength(1); y++)
				for (int x = 0; x < p.GetLength(0); x++)
					sum += p[x, y, channel];
			return sum / (p.GetLength(0) * p.GetLength(1));
		}

		// The mean step in red between horizontal neighbours: the chequer's contrast.
		private static double Roughness(int[,,] p)
		{
			double sum = 0;
			for (int y = 0; y < p.GetLength(1); y++)
				for (int x = 1; x < p.GetLength(0); x++)
					sum += Math.Abs(p[x, y, 0] - p[x - 1, y, 0]);
			return sum / ((p.GetLength(0) - 1) * p.GetLength(1));
		}

		/// <summary>
		/// Runs a call while a timer answers what it opens: questions with No, tool dialogs with
		/// OK or Cancel; the progress dialog closes itself. Returns the dialogs seen.
		/// </summary>
		private List<string> Answer(Action call, string button = "m_OK")
		{
			List<string> seen = new List<string>();
			HashSet<Form> done = new HashSet<Form>();
			Timer timer = new Timer { Interval = 200 };
			timer.Tick += (s, e) =>
			{
				foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
				{
					if (form == m_Workspace || !form.Visible || done.Contains(form) || form is ImageProcessing) continue;
					done.Add(form);
					seen.Add(form.GetType().Name);
					((Button)form.GetType().GetField(form is QuestionYesNo ? "button2" : button, Any).GetValue(form)).PerformClick();
				}
			};
			timer.Start();
			try { call(); }
			finally { timer.Stop(); }
			return seen;
		}

		private void Handler(string name)
		{
			m_Fixture.Call(name, null, EventArgs.Empty);
		}

		// A click on a ribbon item, which does nothing while the item is disabled.
		private void Click(string item)
		{
			typeof(BaseItem).GetMethod("PerformClick", Any).Invoke(m_Fixture.Field<ButtonItem>(item), null);
		}

		[Fact]
		public void QuickFixExposureStretchesTheBrightestLevelsToWhite()
		{
			Open();
			int[,,] before = Pixels();
			PersistentState state = m_Workspace.PersistentState();
			int colourManagement = state.m_Preferences.m_ColourManagement;
			state.m_Preferences.m_ColourManagement = 0;
			state.m_DontAskColourManage = state.m_DontAskTemporarilyColourManage = false;
			List<string> seen = Answer(() => Handler("m_MenuEditQuickFixExposure_Click"));
			state.m_Preferences.m_ColourManagement = colourManagement;
			// The colour-management question comes first, as colour management is off.
			Assert.Equal(new[] { "QuestionYesNo" }, seen);
			int[,,] after = Pixels();
			Assert.True(Mean(after, 0) > Mean(before, 0) + 20);
			Assert.True(Mean(after, 1) > Mean(before, 1) + 20);
		}

		[Fact]
		public void QuickFixContrastEqualisesTheBrightness()
		{
			Open();
			int[,,] before = Pixels();
			Answer(() => Handler("m_MenuEditQuickFixBrightnessDistribution_Click"));
			Assert.True(Mean(Pixels(), 1) > Mean(before, 1) + 20);
		}

		[Fact]
		public void SmoothAndReduceNoiseSoftenTheChequer()
		{
			Open();
			double rough = Roughness(Pixels());
			m_Workspace.PersistentState().m_Smooth = 1.0f;
			new ImageSmooth(true, Bitmap, m_Workspace.CurrentRendering, false, true);
			double smoothed = Roughness(Pixels());
			Assert.True(smoothed < rough * 0.7, rough + " -> " + smoothed);

			Open();
			Answer(() => Handler("m_MenuEditReduceNoise_Click"));
			Assert.True(Roughness(Pixels()) < rough * 0.7);
		}

		[Fact]
		public void DevelopOpensWhileAnHdrImageLoadsAndFromItsCommand()
		{
			string folder = Path.Combine(Path.GetTempPath(), "alronor-edit-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(folder);
			string file = Path.Combine(folder, "h.exr");
			// gradient.exr: 32 x 24, red to blue, made by ImageMagick (convert -size 32x24 gradient:red-blue).
			File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "gradient.exr"), file);
			m_Fixture.Call("ResetMode");
			m_Workspace.PersistentState().m_DontAskRaw = m_Workspace.PersistentState().m_DontAskTemporarilyRaw = false;
			List<string> seen = Answer(() =>
			{
				typeof(ImaginaWorkspace).GetMethod("ProjectLocation", Any, null, new[] { typeof(string) }, null).Invoke(m_Workspace, new object[] { file });
				Assert.True(m_Fixture.WaitForImage());
			});
			Assert.Contains("ImageHDRDevelopment", seen);
			Assert.True(m_Workspace.CurrentRendering.m_RequiresExposure);
			Assert.Contains("ImageHDRDevelopment", Answer(() => Handler("m_MenuViewExposureLevel_Click")));
		}

		[Fact]
		public void BrightnessContrastGammaRaisesTheBrightness()
		{
			Open();
			int[,,] before = Pixels();
			PersistentState.BrightnessContrastGamma settings = m_Workspace.PersistentState().m_BrightnessContrastGamma;
			settings.m_Brightness = 0.5f;
			settings.m_InputRange = 1;
			settings.m_InputPosition = 0.5f;
			settings.m_StretchDark = settings.m_StretchLight = false;
			new ImageBrightnessContrastGamma(true, Bitmap, m_Workspace.CurrentRendering, false, true);
			Assert.True(Mean(Pixels(), 1) > Mean(before, 1) + 20);
			// OK stores the slider values back.
			Assert.Equal(0.5f, settings.m_Brightness);
		}

		[Fact]
		public void CurvesChangeTheLevels()
		{
			Open();
			int[,,] before = Pixels();
			m_Workspace.PersistentState().m_Equaliser.m_EffectMagnitude = 80;
			new ImageCurveTransformations(true, Bitmap, m_Workspace.CurrentRendering, false, true);
			Assert.NotEqual(Mean(before, 1), Mean(Pixels(), 1));
		}

		[Fact]
		public void ColourControlWithoutSaturationLeavesGrey()
		{
			Open();
			m_Workspace.PersistentState().m_ColourAdvanced = false;
			m_Workspace.PersistentState().m_ColourSaturation = -1;
			m_Workspace.PersistentState().m_ColourTemperature = 0;
			new ImageColourControl(true, Bitmap, m_Workspace.CurrentRendering, false, true);
			int[,,] after = Pixels();
			Assert.InRange(after[10, 40, 0] - after[10, 40, 2], -3, 3);
			Assert.InRange(after[50, 5, 0] - after[50, 5, 1], -3, 3);
		}

		[Fact]
		public void PeriodStyleAndMergeBackgroundChangeThePixels()
		{
			Open();
			int[,,] before = Pixels();
			new ImagePeriodStyle(true, Bitmap, m_Workspace.CurrentRendering, false, true);
			int[,,] after = Pixels();
			Assert.NotEqual(before[20, 20, 2], after[20, 20, 2]);

			Open();
			before = Pixels();
			m_Workspace.PersistentState().m_MergeBackground.m_BackgroundFileName = "";
			new ImageMergeBackground(true, Bitmap, m_Workspace.CurrentRendering, false, true);
			Assert.NotEqual(Roughness(before), Roughness(Pixels()));
		}

		[Fact]
		public void FlipAndMirrorMoveEveryPixel()
		{
			Open();
			int[,,] before = Pixels();
			Handler("m_MenuEditFlip_Click");
			int[,,] flipped = Pixels();
			Assert.Equal(before[3, 0, 0], flipped[3, 47, 0]);
			Assert.Equal(before[7, 5, 1], flipped[7, 42, 1]);
			Handler("m_MenuEditMirror_Click");
			int[,,] mirrored = Pixels();
			Assert.Equal(flipped[0, 9, 0], mirrored[63, 9, 0]);
			Assert.Equal(flipped[12, 30, 2], mirrored[51, 30, 2]);
		}

		[Fact]
		public void PasteBringsBackTheCopiedImage()
		{
			Open();
			int[,,] copied = Pixels();
			Answer(() => Click("m_ButtonCopy"));
			Handler("m_MenuEditMirror_Click");
			Assert.NotEqual(copied[0, 9, 0], Pixels()[0, 9, 0]);
			// The frame loop enables Paste once the copy is on the clipboard; Ctrl+V is its shortcut.
			Assert.True(m_Fixture.Pump(() => m_Fixture.Field<ButtonItem>("m_ButtonPaste").Enabled, 5));
			Answer(() => typeof(Control).GetMethod("OnKeyDown", Any).Invoke(m_Workspace, new object[] { new KeyEventArgs(Keys.Control | Keys.V) }));
			Assert.Equal(copied, Pixels());
		}

		[Fact]
		public void AbandonedRatioCropGivesTheCropButtonBack()
		{
			Open();
			ButtonItem crop = m_Fixture.Field<ButtonItem>("m_ButtonCrop");
			// Crop > Enforced Aspect Ratio > 16 x 9, then a click without a drag, which abandons it.
			Click("m_ButtonCrop16x9");
			Assert.False(crop.Enabled);
			Control window = m_Workspace.RenderingWindow();
			MouseEventArgs click = new MouseEventArgs(MouseButtons.Left, 1, window.Width / 2, window.Height / 2, 0);
			typeof(Control).GetMethod("OnMouseDown", Any).Invoke(window, new object[] { click });
			typeof(Control).GetMethod("OnMouseUp", Any).Invoke(window, new object[] { click });
			Assert.Equal("None", m_Fixture.Field<object>("m_WindowOperation").ToString());
			Assert.True(crop.Enabled);
		}

		[Fact]
		public void RatioCropDrawnUpAndLeftGoesOnToItsHandles()
		{
			Open();
			Click("m_ButtonCrop16x9");
			Control window = m_Workspace.RenderingWindow();
			foreach (string mouse in new[] { "OnMouseDown", "OnMouseMove", "OnMouseUp" })
			{
				int offset = mouse == "OnMouseDown" ? 0 : 30;
				MouseEventArgs at = new MouseEventArgs(MouseButtons.Left, 1, window.Width / 2 - offset, window.Height / 2 - offset / 2, 0);
				typeof(Control).GetMethod(mouse, Any).Invoke(window, new object[] { at });
			}
			Assert.Equal("Cropping", m_Fixture.Field<object>("m_WindowOperation").ToString());
			Assert.Equal(2, m_Fixture.Field<int>("m_CroppingStage"));
			m_Fixture.Call("ResetMode");
		}

		[Fact]
		public void CropToTheScreenRatioAndResizeToTheScreen()
		{
			Open();
			Rectangle screen = Screen.PrimaryScreen.Bounds;
			Handler("m_MenuEditCropToPrimaryScreen_Click");
			Assert.InRange(Bitmap.Width * screen.Height - Bitmap.Height * screen.Width, -screen.Width, screen.Width);

			Open();
			Handler("m_MenuEditResizeToPrimaryScreenStretched_Click");
			Assert.Equal(screen.Width, Bitmap.Width);
			Assert.Equal(screen.Height, Bitmap.Height);
		}

		[Fact]
		public void ThePanelLeavesTheImageAloneWhileAToolChangesIt()
		{
			Open();
			// The panel is repainted all along, as when a menu or tooltip over it closes, while the
			// tool's operation releases the image's textures, as Update Colours does, and works on.
			bool redrawn = true;
			Timer timer = new Timer { Interval = 10 };
			timer.Tick += (s, e) => m_Workspace.ProvokeRender();
			timer.Start();
			new ImageProcessing("Test", Bitmap, null, (bitmap, args) =>
			{
				m_Workspace.CurrentRendering.DisposeSegments();
				System.Threading.Thread.Sleep(500);
				redrawn = m_Workspace.CurrentRendering.HasTexture();
				return true;
			}, null, false, false, false, "", "").ShowDialog(m_Workspace);
			timer.Stop();
			Assert.False(redrawn);
			// Once the tool has ended, the panel draws the image again.
			Assert.True(m_Fixture.Pump(() => m_Workspace.CurrentRendering.HasTexture()));
		}

		[Fact]
		public void ResizeDialogScalesAndItsCancelLeavesTheImage()
		{
			Open();
			int[,,] before = Pixels();
			m_Workspace.PersistentState().m_ResizeWidthPercent = 0.5f;
			m_Workspace.PersistentState().m_ResizeHeightPercent = 0.5f;
			Assert.Equal(new[] { "ImageResize" }, Answer(() => Handler("m_MenuEditResizeFree_Click"), "m_Cancel"));
			Assert.Equal(before, Pixels());

			Answer(() => Handler("m_MenuEditResizeFree_Click"));
			Assert.Equal(32, Bitmap.Width);
			Assert.Equal(24, Bitmap.Height);
		}

		[Fact]
		public void UndoAndRedoRestoreTheExactPixels()
		{
			Open();
			int[,,] before = Pixels();
			Handler("m_MenuEditFlip_Click");
			Answer(() => Handler("m_MenuEditQuickFixExposure_Click"));
			int[,,] after = Pixels();
			// The undo steps spill to %TEMP% as they do when memory runs low.
			m_Fixture.Field<UndoRedo>("m_UndoRedo").ReclaimMemory();
			Assert.True(File.Exists(Path.Combine(Path.GetTempPath(), "Imagina Undo 1.dds")));
			Handler("m_ButtonUndo_Click");
			Handler("m_ButtonUndo_Click");
			Assert.Equal(before, Pixels());
			Handler("m_ButtonRedo_Click");
			Handler("m_ButtonRedo_Click");
			Assert.Equal(after, Pixels());

			// Revert, as its Yes runs it, goes back to the image as loaded.
			new ImageProcessing("", Bitmap, null, (bitmap, args) => (bool)m_Fixture.Call("RevertCurrentRendering", bitmap, args), null, false, false, false, "Revert Image", "").ShowDialog(m_Workspace);
			Assert.Equal(before, Pixels());
		}

		[Fact]
		public void CancelledOperationPutsTheUndoCopyBack()
		{
			Open();
			int[,,] before = Pixels();
			// The progress dialog as every tool opens it; the operation changes the pixels and
			// runs until its Cancel button is pressed.
			bool cancelled = false;
			Timer timer = new Timer { Interval = 300 };
			timer.Tick += (s, e) =>
			{
				foreach (ImageProcessing form in Application.OpenForms.OfType<ImageProcessing>().ToList())
				{
					timer.Stop();
					((Button)typeof(ImageProcessing).GetField("m_Cancel", Any).GetValue(form)).PerformClick();
				}
			};
			timer.Start();
			new ImageProcessing("Test", Bitmap, null, (bitmap, args) =>
			{
				bitmap.Flip();
				while (!cancelled) System.Threading.Thread.Sleep(10);
				return true;
			}, bitmap => cancelled = true, true, true, false, "", "").ShowDialog(m_Workspace);
			timer.Stop();
			Assert.True(cancelled);
			Assert.Equal(before, Pixels());
		}
	}
}
