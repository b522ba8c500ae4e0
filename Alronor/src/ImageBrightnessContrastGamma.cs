/*
 * Dialog that edits an image's input brightness range, brightness, global and local contrast and
 * gamma, shows a preview, and applies the result on OK. The constructor loads the controls from
 * the workspace's persistent state, and m_OK_Click writes them back. GatherArguments copies the
 * live controls into a ProcessArguments. For previews, ProcessImage(processor, ...) passes that
 * copy to the processor, which calls ProcessImage(container) on a copy of the visible region. On
 * OK, the same kind of copy goes to the static BackgroundProcessImage. Both paths run the same
 * stages in order: input-range stretch, brightness and local contrast, gamma (advanced mode only),
 * then the global contrast curve.
 */
using System;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using System.Diagnostics;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using DevComponents.DotNetBar.Rendering;
using libimage.Managed;
using System.Runtime.InteropServices;

namespace Alronor
{
	namespace Forms
	{
		public class ImageBrightnessContrastGamma : ImageProcessingParentForm
		{
			/// <summary>
			/// Holds every setting a processing pass needs, so a preview or background pass works
			/// from fixed values instead of live controls. Brightness, contrast and area are slider
			/// value / 100. The input range is normalised to 0..1. m_Gamma is the exponent given to
			/// GeBitmap.Gamma, which is the reciprocal of the "Power" shown to the user.
			/// </summary>
			public class ProcessArguments
			{
				public bool m_StandardBrightness;
				public float m_InputRangeStart;
				public float m_InputRangeEnd;
				public float m_Brightness;
				public float m_GlobalContrast;
				public float m_LocalContrast;
				public float m_ContrastArea;
				public float m_Gamma;

				public bool m_UsingAdvancedControls;
				public bool m_UseLuminance;

				/// <summary>
				/// Compares only the eight adjustment fields. m_UsingAdvancedControls,
				/// m_UseLuminance and m_UpdateBitmapResources are ignored, so a change to just
				/// those counts as the same and ProcessImage skips the pass unless it is forced.
				/// </summary>
				public bool SameAs(ProcessArguments rhs)
				{
					return m_StandardBrightness == rhs.m_StandardBrightness &&
						m_InputRangeStart == rhs.m_InputRangeStart &&
						m_InputRangeEnd == rhs.m_InputRangeEnd &&
						m_Brightness == rhs.m_Brightness &&
						m_GlobalContrast == rhs.m_GlobalContrast &&
						m_LocalContrast == rhs.m_LocalContrast &&
						m_ContrastArea == rhs.m_ContrastArea &&
						m_Gamma == rhs.m_Gamma;
				}

				/// <summary>
				/// Defaults to true. GatherArguments copies it forward from m_LastArguments, so the
				/// value the constructor sets from updateBitmapResources carries into every later
				/// snapshot.
				/// </summary>
				public bool m_UpdateBitmapResources = true;
			};

			// attributes
			static bool m_CancelProcessing = false;

			/// <summary>
			/// Required designer variable.
			/// </summary>
			private System.ComponentModel.IContainer components = null;
			private System.Windows.Forms.PictureBox m_DestinationPreview;
			private ButtonX m_OK;
			private ButtonX m_Cancel;
			private ToolTip m_ToolTip;
			private LabelX label5;
			private LabelX label6;
			private DevComponents.DotNetBar.Controls.Slider m_Brightness;
			private LabelX label8;
			private LabelX label9;
			private DevComponents.DotNetBar.Controls.Slider m_LocalContrast;
			private ButtonX m_Reset;
			private DevComponents.DotNetBar.Controls.GroupPanel m_GammaCorrection;
			private LabelX label11;
			private DevComponents.DotNetBar.Controls.Slider m_Gamma;
			private LabelX label12;
			private DevComponents.DotNetBar.Controls.GroupPanel groupBox1;
			private DevComponents.DotNetBar.Controls.CheckBoxX m_TelevisionBrightness;
			private DevComponents.DotNetBar.Controls.CheckBoxX m_StandardBrightness;
			private DevComponents.DotNetBar.Controls.GroupPanel m_Contrast;
			private DevComponents.DotNetBar.Controls.Slider m_ContrastArea;
			private LabelX m_AreaLabel3;
			private LabelX m_AreaLabel1;
			private ButtonX m_Advanced;
			/// <summary>
			/// True while the gamma group and the area slider are shown; it also decides whether
			/// the gamma stage runs at all.
			/// </summary>
			private bool m_UsingAdvancedControls;
			private DevComponents.DotNetBar.Controls.Slider m_GlobalContrast;
			private LabelX label14;
			private LabelX label15;
			/// <summary>
			/// Vertical distance from the local contrast slider to the area slider, 88 - 48 = 40
			/// with the designer layout. In basic mode the contrast group shrinks by this amount,
			/// e.g. from 144 to 104.
			/// </summary>
			private int m_ContrastOffset;
			private DevComponents.DotNetBar.Controls.GroupPanel m_InputBrightness;
			private DevComponents.DotNetBar.Controls.CheckBoxX m_StretchLight;
			private DevComponents.DotNetBar.Controls.CheckBoxX m_StretchDark;
			private System.Windows.Forms.PictureBox m_InputBitmap;
			/// <summary>
			/// Full height of the contrast group, which m_Advanced_Click restores in advanced mode.
			/// </summary>
			private int m_ContrastHeight;
			/// <summary>
			/// True while a range marker is being dragged. It makes the auto-locate check handlers
			/// do nothing, and makes SetupInputBitmap draw from the pixel positions below.
			/// </summary>
			private bool m_SettingInputRange;
			/// <summary>
			/// 0 when the dark (start) marker is the active one, 1 for the light (end) marker.
			/// </summary>
			private int m_SettingRangeEnd;
			/// <summary>
			/// Pixel columns of the start and end markers. During a drag InputBitmapMouseMove keeps
			/// them at least 2 px apart.
			/// </summary>
			private int m_SettingRangeMin;
			private int m_SettingRangeMax;
			/// <summary>
			/// Normalised 0..1 input brightness range. The constructor builds it from the persisted
			/// midpoint and width, and m_OK_Click stores it back in that same form.
			/// </summary>
			private float m_InputRangeStart;
			private float m_InputRangeEnd = 1;

			// curve stuff
			const int m_NumCurvePoints = 10;
			/// <summary>
			/// Shared static curve. CreateContrastCurve fills it and the caller reads it straight
			/// afterwards; both the preview and background paths use it.
			/// </summary>
			static Vector2[] m_BandCurvePoints = new Vector2[m_NumCurvePoints];

			// histogram magic
			float[] m_Histogram;
			/// <summary>
			/// Histogram bars only, one column per pixel of the strip. Its height leaves out
			/// m_HistogramFooter.
			/// </summary>
			GeBitmap m_HistogramBitmap;
			/// <summary>
			/// Full-height strip (bars, scale and arrows) that SetupInputBitmap rebuilds and copies
			/// into m_InputBitmap.Image.
			/// </summary>
			GeBitmap m_InputSelectedBitmap;
			/// <summary>
			/// Rows below the bars: a grey line, the scale, another grey line and the arrow row.
			/// </summary>
			int m_HistogramFooter;
			int m_ScaleHeight;
			int m_ArrowHeight;
			GeBitmap m_BlackArrow;
			GeBitmap m_WhiteArrow;
			/// <summary>
			/// Pixel distance within which the cursor picks up a range marker.
			/// </summary>
			const int m_RangeSlack = 8;
			private LinkLabel m_How;
			private LinkLabel m_What;
			private PictureBox m_WaitIcon;
			private PanelEx m_HelpPanel;
			private LabelX m_HelpText;
			#region Constructor and destructor

			/// <summary>
			/// Arguments of the last preview pass. ProcessImage compares each new snapshot with
			/// these to skip unchanged work.
			/// </summary>
			private ProcessArguments m_LastArguments = new ProcessArguments();

			/// <summary>
			/// Restores persisted settings into the controls, then hands GatherArguments and
			/// ProcessImage to a new ImageProcessingForm. m_UsingAdvancedControls is stored
			/// inverted because m_Advanced_Click flips it back while it lays out the controls.
			/// </summary>
			public ImageBrightnessContrastGamma(
				bool silently,
				GeBitmap bitmap,
				ImageRendering rendering,
				bool hdr,
				bool updateBitmapResources)
				: base()
			{
				InitializeComponent();

				// use office 2007 style context menus
				RibbonPredefinedColorSchemes.ApplyOffice2007ColorTable(this);

				// replace tooltip data with super tooltips
				ImageManipulation.SetupSuperTooltips(m_ToolTip, this);

				// initialise controls
				m_Brightness.Value = (int)(ImaginaWorkspace.Instance.PersistentState().m_BrightnessContrastGamma.m_Brightness * 100);
				m_GlobalContrast.Value = (int)(ImaginaWorkspace.Instance.PersistentState().m_BrightnessContrastGamma.m_GlobalContrast * 100);
				m_LocalContrast.Value = (int)(ImaginaWorkspace.Instance.PersistentState().m_BrightnessContrastGamma.m_LocalContrast * 100);
				m_ContrastArea.Value = (int)(ImaginaWorkspace.Instance.PersistentState().m_BrightnessContrastGamma.m_ContrastArea * 100);
				float absGamma = ImaginaWorkspace.Instance.PersistentState().m_BrightnessContrastGamma.m_AbsoluteGamma;
				if (absGamma >= 1)
				{
					// Inverse of the mapping in m_OK_Click. An absolute gamma of 1.75 gives (0.75
					// / 1.5) × Maximum, which is half way up. A gamma below 1 is inverted first,
					// so 0.4 becomes 2.5 and maps to -Maximum.
					m_Gamma.Value = (int)Math.Round(((absGamma - 1) / 1.5f) * m_Gamma.Maximum);
				}
				else
				{
					absGamma = 1 / absGamma;
					m_Gamma.Value = -(int)Math.Round(((absGamma - 1) / 1.5f) * m_Gamma.Maximum);
				}

				// using the advanced controls affects the size of the UI
				m_UsingAdvancedControls = !ImaginaWorkspace.Instance.PersistentState().m_BrightnessContrastGamma.m_Advanced;

				// HDR bitmaps only need levels adjustments
				if (hdr)
				{
					// A slider value of 0 maps to a gamma of exactly 1, so the HDR path gets no
					// gamma change and no local contrast.
					m_LocalContrast.Value = 0;
					m_LocalContrast.Enabled = false;
					m_Gamma.Value = 0;
					m_Gamma.Enabled = false;
				}

				// brightness control
				m_StandardBrightness.Checked = true; // force event
				// Persisted type 0 selects the exposure method and 1 the television method, the
				// same encoding that m_OK_Click writes.
				m_StandardBrightness.Checked = ImaginaWorkspace.Instance.PersistentState().m_BrightnessContrastGamma.m_BrightnessType == 0;
				m_TelevisionBrightness.Checked = ImaginaWorkspace.Instance.PersistentState().m_BrightnessContrastGamma.m_BrightnessType == 1;

				// record contrast offset
				m_ContrastOffset = m_ContrastArea.Location.Y - m_LocalContrast.Location.Y;
				// Captured while the group still has its full designer height, before
				// m_Advanced_Click can shrink it.
				m_ContrastHeight = m_Contrast.Size.Height;

				// the input brightness range needs to be preserved due to the user
				// wanting the automatic adjustment buttons to remember their state
				m_InputRangeStart = ImaginaWorkspace.Instance.PersistentState().m_BrightnessContrastGamma.m_InputPosition - ImaginaWorkspace.Instance.PersistentState().m_BrightnessContrastGamma.m_InputRange * 0.5f;
				// A persisted midpoint of 0.5 and width of 1 give 0..1; a midpoint of 0.4 and
				// width of 0.5 give 0.15..0.65.
				m_InputRangeEnd = ImaginaWorkspace.Instance.PersistentState().m_BrightnessContrastGamma.m_InputPosition + ImaginaWorkspace.Instance.PersistentState().m_BrightnessContrastGamma.m_InputRange * 0.5f;
				// Any CheckedChanged raised here reaches AutomaticallyClampInput while m_Histogram
				// is still null. No clamping happens then; the real clamp runs later in
				// SetupBitmaps.
				m_StretchDark.Checked = ImaginaWorkspace.Instance.PersistentState().m_BrightnessContrastGamma.m_StretchDark;
				m_StretchLight.Checked = ImaginaWorkspace.Instance.PersistentState().m_BrightnessContrastGamma.m_StretchLight;

				// reset gui to match under the hood state
				m_Advanced_Click(null, new EventArgs());

				// create args
				m_LastArguments = GatherArguments() as ProcessArguments;
				// Set after GatherArguments has run, because that call copied the default true
				// from the initial m_LastArguments.
				m_LastArguments.m_UpdateBitmapResources = updateBitmapResources;

				// create process form after setting up default values
				ImageProcessingForm apply = new ImageProcessingForm(
					this,
					silently,
					bitmap,
					new UpdateImageDelegate(ProcessImage),
					new ProcessArgumentsDelegate(GatherArguments),
					false,
					hdr,
					true,
					true,
					rendering.CompositeOrientation());

				// apply histogram after load event
				this.Load += new EventHandler(SetupBitmaps);

				// instant apply
				if (silently)
				{
					// Silent mode applies the restored settings straight away, with no user input.
					m_OK_Click(null, new EventArgs());
				}
			}

			/// <summary>
			/// Clean up any resources being used.
			/// </summary>
			protected override void Dispose(bool disposing)
			{
				if (disposing && components != null)
				{
					components.Dispose();
				}
				base.Dispose(disposing);
			}

			#endregion

			#region Windows Form Designer generated code

			/// <summary>
			/// Required method for Designer support - do not modify
			/// the contents of this method with the code editor.
			/// </summary>
			private void InitializeComponent()
			{
				this.components = new System.ComponentModel.Container();
				System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ImageBrightnessContrastGamma));
				this.m_OK = new DevComponents.DotNetBar.ButtonX();
				this.m_Cancel = new DevComponents.DotNetBar.ButtonX();
				this.m_ToolTip = new System.Windows.Forms.ToolTip(this.components);
				this.m_Reset = new DevComponents.DotNetBar.ButtonX();
				this.m_Gamma = new DevComponents.DotNetBar.Controls.Slider();
				this.m_TelevisionBrightness = new DevComponents.DotNetBar.Controls.CheckBoxX();
				this.m_StandardBrightness = new DevComponents.DotNetBar.Controls.CheckBoxX();
				this.m_Advanced = new DevComponents.DotNetBar.ButtonX();
				this.m_Brightness = new DevComponents.DotNetBar.Controls.Slider();
				this.m_LocalContrast = new DevComponents.DotNetBar.Controls.Slider();
				this.m_GlobalContrast = new DevComponents.DotNetBar.Controls.Slider();
				this.m_ContrastArea = new DevComponents.DotNetBar.Controls.Slider();
				this.m_StretchLight = new DevComponents.DotNetBar.Controls.CheckBoxX();
				this.m_StretchDark = new DevComponents.DotNetBar.Controls.CheckBoxX();
				this.m_InputBitmap = new System.Windows.Forms.PictureBox();
				this.label5 = new DevComponents.DotNetBar.LabelX();
				this.label6 = new DevComponents.DotNetBar.LabelX();
				this.label8 = new DevComponents.DotNetBar.LabelX();
				this.label9 = new DevComponents.DotNetBar.LabelX();
				this.m_GammaCorrection = new DevComponents.DotNetBar.Controls.GroupPanel();
				this.label11 = new DevComponents.DotNetBar.LabelX();
				this.label12 = new DevComponents.DotNetBar.LabelX();
				this.groupBox1 = new DevComponents.DotNetBar.Controls.GroupPanel();
				this.m_Contrast = new DevComponents.DotNetBar.Controls.GroupPanel();
				this.label14 = new DevComponents.DotNetBar.LabelX();
				this.label15 = new DevComponents.DotNetBar.LabelX();
				this.m_AreaLabel3 = new DevComponents.DotNetBar.LabelX();
				this.m_AreaLabel1 = new DevComponents.DotNetBar.LabelX();
				this.m_InputBrightness = new DevComponents.DotNetBar.Controls.GroupPanel();
				this.m_How = new System.Windows.Forms.LinkLabel();
				this.m_What = new System.Windows.Forms.LinkLabel();
				this.m_WaitIcon = new System.Windows.Forms.PictureBox();
				this.m_DestinationPreview = new System.Windows.Forms.PictureBox();
				this.m_HelpPanel = new DevComponents.DotNetBar.PanelEx();
				this.m_HelpText = new DevComponents.DotNetBar.LabelX();
				((System.ComponentModel.ISupportInitialize)(this.m_InputBitmap)).BeginInit();
				this.m_GammaCorrection.SuspendLayout();
				this.groupBox1.SuspendLayout();
				this.m_Contrast.SuspendLayout();
				this.m_InputBrightness.SuspendLayout();
				((System.ComponentModel.ISupportInitialize)(this.m_WaitIcon)).BeginInit();
				((System.ComponentModel.ISupportInitialize)(this.m_DestinationPreview)).BeginInit();
				this.m_HelpPanel.SuspendLayout();
				this.SuspendLayout();
				// 
				// m_OK
				// 
				this.m_OK.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
				this.m_OK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
				this.m_OK.FocusCuesEnabled = false;
				this.m_OK.Location = new System.Drawing.Point(604, 16);
				this.m_OK.Name = "m_OK";
				this.m_OK.Size = new System.Drawing.Size(96, 24);
				this.m_OK.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
				this.m_OK.TabIndex = 0;
				this.m_OK.Text = "OK";
				this.m_OK.Click += new System.EventHandler(this.m_OK_Click);
				// 
				// m_Cancel
				// 
				this.m_Cancel.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
				this.m_Cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
				this.m_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
				this.m_Cancel.FocusCuesEnabled = false;
				this.m_Cancel.Location = new System.Drawing.Point(604, 44);
				this.m_Cancel.Name = "m_Cancel";
				this.m_Cancel.Size = new System.Drawing.Size(96, 24);
				this.m_Cancel.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
				this.m_Cancel.TabIndex = 1;
				this.m_Cancel.Text = "Cancel";
				// 
				// m_Reset
				// 
				this.m_Reset.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
				this.m_Reset.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
				this.m_Reset.FocusCuesEnabled = false;
				this.m_Reset.Location = new System.Drawing.Point(604, 72);
				this.m_Reset.Name = "m_Reset";
				this.m_Reset.Size = new System.Drawing.Size(96, 24);
				this.m_Reset.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
				this.m_Reset.TabIndex = 2;
				this.m_Reset.Text = "Reset";
				this.m_ToolTip.SetToolTip(this.m_Reset, "Reset adjustments back to default settings");
				this.m_Reset.Click += new System.EventHandler(this.ResetClick);
				// 
				// m_Gamma
				// 
				this.m_Gamma.BackColor = System.Drawing.Color.Transparent;
				// 
				// 
				// 
				this.m_Gamma.BackgroundStyle.Class = "";
				this.m_Gamma.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
				this.m_Gamma.FocusCuesEnabled = false;
				this.m_Gamma.LabelPosition = DevComponents.DotNetBar.eSliderLabelPosition.Right;
				this.m_Gamma.Location = new System.Drawing.Point(52, 8);
				this.m_Gamma.Minimum = -100;
				this.m_Gamma.Name = "m_Gamma";
				this.m_Gamma.Size = new System.Drawing.Size(176, 30);
				this.m_Gamma.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
				this.m_Gamma.TabIndex = 3;
				this.m_Gamma.Tag = "Power";
				this.m_Gamma.Text = "Level";
				this.m_ToolTip.SetToolTip(this.m_Gamma, "Adjust the gamma encoding level (leave at 1 for no gamma encoding, use 2.2 for sta" +
						"ndard PC displays)");
				this.m_Gamma.Value = -100;
				this.m_Gamma.ValueChanged += new System.EventHandler(this.m_Gamma_ValueChanged);
				this.m_Gamma.MouseHover += new System.EventHandler(this.m_GammaCorrection_MouseHover);
				// 
				// m_TelevisionBrightness
				// 
				this.m_TelevisionBrightness.AutoSize = true;
				this.m_TelevisionBrightness.BackColor = System.Drawing.Color.Transparent;
				// 
				// 
				// 
				this.m_TelevisionBrightness.BackgroundStyle.Class = "";
				this.m_TelevisionBrightness.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
				this.m_TelevisionBrightness.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.RadioButton;
				this.m_TelevisionBrightness.FocusCuesEnabled = false;
				this.m_TelevisionBrightness.Location = new System.Drawing.Point(140, 8);
				this.m_TelevisionBrightness.Name = "m_TelevisionBrightness";
				this.m_TelevisionBrightness.Size = new System.Drawing.Size(112, 15);
				this.m_TelevisionBrightness.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
				this.m_TelevisionBrightness.TabIndex = 1;
				this.m_TelevisionBrightness.Text = "Television Method";
				this.m_ToolTip.SetToolTip(this.m_TelevisionBrightness, "Add brightness to pixels by the brightness level (not recommended, but sometimes" +
						" useful)");
				this.m_TelevisionBrightness.MouseHover += new System.EventHandler(this.groupBox1_MouseHover);
				// 
				// m_StandardBrightness
				// 
				this.m_StandardBrightness.AutoSize = true;
				this.m_StandardBrightness.BackColor = System.Drawing.Color.Transparent;
				this.m_StandardBrightness.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.RadioButton;
				// 
				// 
				// 
				this.m_StandardBrightness.BackgroundStyle.Class = "";
				this.m_StandardBrightness.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
				this.m_StandardBrightness.FocusCuesEnabled = false;
				this.m_StandardBrightness.Location = new System.Drawing.Point(8, 8);
				this.m_StandardBrightness.Name = "m_StandardBrightness";
				this.m_StandardBrightness.Size = new System.Drawing.Size(109, 15);
				this.m_StandardBrightness.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
				this.m_StandardBrightness.TabIndex = 0;
				this.m_StandardBrightness.Text = "Exposure Method";
				this.m_ToolTip.SetToolTip(this.m_StandardBrightness, "Multiply the pixel brightness by the brightness level (recommended)");
				this.m_StandardBrightness.MouseHover += new System.EventHandler(this.groupBox1_MouseHover);
				// 
				// m_Advanced
				// 
				this.m_Advanced.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
				this.m_Advanced.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
				this.m_Advanced.FocusCuesEnabled = false;
				this.m_Advanced.Location = new System.Drawing.Point(604, 100);
				this.m_Advanced.Name = "m_Advanced";
				this.m_Advanced.Size = new System.Drawing.Size(96, 24);
				this.m_Advanced.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
				this.m_Advanced.TabIndex = 3;
				this.m_Advanced.Text = "Advanced";
				this.m_ToolTip.SetToolTip(this.m_Advanced, "Toggle between basic and advanced features");
				this.m_Advanced.Click += new System.EventHandler(this.m_Advanced_Click);
				// 
				// m_Brightness
				// 
				this.m_Brightness.BackColor = System.Drawing.Color.Transparent;
				// 
				// 
				// 
				this.m_Brightness.BackgroundStyle.Class = "";
				this.m_Brightness.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
				this.m_Brightness.FocusCuesEnabled = false;
				this.m_Brightness.LabelPosition = DevComponents.DotNetBar.eSliderLabelPosition.Right;
				this.m_Brightness.Location = new System.Drawing.Point(52, 32);
				this.m_Brightness.Minimum = -100;
				this.m_Brightness.Name = "m_Brightness";
				this.m_Brightness.Size = new System.Drawing.Size(176, 30);
				this.m_Brightness.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
				this.m_Brightness.TabIndex = 5;
				this.m_Brightness.Tag = "Brightness Level";
				this.m_Brightness.Text = "Brightness Level";
				this.m_ToolTip.SetToolTip(this.m_Brightness, "Adjust the brightness level up or down");
				this.m_Brightness.Value = 0;
				this.m_Brightness.MouseHover += new System.EventHandler(this.groupBox1_MouseHover);
				// 
				// m_LocalContrast
				// 
				this.m_LocalContrast.BackColor = System.Drawing.Color.Transparent;
				// 
				// 
				// 
				this.m_LocalContrast.BackgroundStyle.Class = "";
				this.m_LocalContrast.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
				this.m_LocalContrast.FocusCuesEnabled = false;
				this.m_LocalContrast.LabelPosition = DevComponents.DotNetBar.eSliderLabelPosition.Right;
				this.m_LocalContrast.Location = new System.Drawing.Point(52, 48);
				this.m_LocalContrast.Minimum = -100;
				this.m_LocalContrast.Name = "m_LocalContrast";
				this.m_LocalContrast.Size = new System.Drawing.Size(176, 30);
				this.m_LocalContrast.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
				this.m_LocalContrast.TabIndex = 8;
				this.m_LocalContrast.Tag = "Local Contrast Level";
				this.m_LocalContrast.Text = "Local Contrast Level";
				this.m_ToolTip.SetToolTip(this.m_LocalContrast, "Adjust the local contrast level up or down");
				this.m_LocalContrast.Value = 0;
				this.m_LocalContrast.MouseHover += new System.EventHandler(this.groupBox2_MouseHover);
				// 
				// m_GlobalContrast
				// 
				this.m_GlobalContrast.BackColor = System.Drawing.Color.Transparent;
				// 
				// 
				// 
				this.m_GlobalContrast.BackgroundStyle.Class = "";
				this.m_GlobalContrast.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
				this.m_GlobalContrast.FocusCuesEnabled = false;
				this.m_GlobalContrast.LabelPosition = DevComponents.DotNetBar.eSliderLabelPosition.Right;
				this.m_GlobalContrast.Location = new System.Drawing.Point(52, 8);
				this.m_GlobalContrast.Minimum = -100;
				this.m_GlobalContrast.Name = "m_GlobalContrast";
				this.m_GlobalContrast.Size = new System.Drawing.Size(176, 30);
				this.m_GlobalContrast.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
				this.m_GlobalContrast.TabIndex = 3;
				this.m_GlobalContrast.Tag = "Image Contrast Level";
				this.m_GlobalContrast.Text = "Image Contrast Level";
				this.m_ToolTip.SetToolTip(this.m_GlobalContrast, "Adjust the image contrast level up or down");
				this.m_GlobalContrast.Value = 0;
				this.m_GlobalContrast.MouseHover += new System.EventHandler(this.groupBox2_MouseHover);
				// 
				// m_ContrastArea
				// 
				this.m_ContrastArea.BackColor = System.Drawing.Color.Transparent;
				// 
				// 
				// 
				this.m_ContrastArea.BackgroundStyle.Class = "";
				this.m_ContrastArea.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
				this.m_ContrastArea.FocusCuesEnabled = false;
				this.m_ContrastArea.LabelPosition = DevComponents.DotNetBar.eSliderLabelPosition.Right;
				this.m_ContrastArea.Location = new System.Drawing.Point(52, 88);
				this.m_ContrastArea.Name = "m_ContrastArea";
				this.m_ContrastArea.Size = new System.Drawing.Size(176, 30);
				this.m_ContrastArea.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
				this.m_ContrastArea.TabIndex = 0;
				this.m_ContrastArea.Tag = "Local Contrast Area Size";
				this.m_ContrastArea.Text = "Local Contrast Area Size";
				this.m_ToolTip.SetToolTip(this.m_ContrastArea, "Adjust the size of the local contrast area");
				this.m_ContrastArea.Value = 50;
				this.m_ContrastArea.MouseHover += new System.EventHandler(this.groupBox2_MouseHover);
				// 
				// m_StretchLight
				// 
				this.m_StretchLight.AutoSize = true;
				this.m_StretchLight.BackColor = System.Drawing.Color.Transparent;
				// 
				// 
				// 
				this.m_StretchLight.BackgroundStyle.Class = "";
				this.m_StretchLight.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
				this.m_StretchLight.FocusCuesEnabled = false;
				this.m_StretchLight.Location = new System.Drawing.Point(140, 74);
				this.m_StretchLight.Name = "m_StretchLight";
				this.m_StretchLight.Size = new System.Drawing.Size(123, 15);
				this.m_StretchLight.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
				this.m_StretchLight.TabIndex = 18;
				this.m_StretchLight.Text = "Auto Locate Lightest";
				this.m_StretchLight.ThreeState = true;
				this.m_ToolTip.SetToolTip(this.m_StretchLight, "Detect the maximum brightness automatically and clamp to that location (good for " +
						"automatic exposure correction)");
				this.m_StretchLight.MouseHover += new System.EventHandler(this.InputBrightnessDescription);
				this.m_StretchLight.CheckedChanged += new System.EventHandler(this.AutoStretchLightCheckStateChanged);
				// 
				// m_StretchDark
				// 
				this.m_StretchDark.AutoSize = true;
				this.m_StretchDark.BackColor = System.Drawing.Color.Transparent;
				// 
				// 
				// 
				this.m_StretchDark.BackgroundStyle.Class = "";
				this.m_StretchDark.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
				this.m_StretchDark.FocusCuesEnabled = false;
				this.m_StretchDark.Location = new System.Drawing.Point(8, 74);
				this.m_StretchDark.Name = "m_StretchDark";
				this.m_StretchDark.Size = new System.Drawing.Size(122, 15);
				this.m_StretchDark.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
				this.m_StretchDark.TabIndex = 8;
				this.m_StretchDark.Text = "Auto Locate Darkest";
				this.m_StretchDark.ThreeState = true;
				this.m_ToolTip.SetToolTip(this.m_StretchDark, "Detect the minimum brightness automatically and clamp to that location");
				this.m_StretchDark.MouseHover += new System.EventHandler(this.InputBrightnessDescription);
				this.m_StretchDark.CheckedChanged += new System.EventHandler(this.AutoStretchDarkCheckStateChanged);
				// 
				// m_InputBitmap
				// 
				this.m_InputBitmap.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
				this.m_InputBitmap.Location = new System.Drawing.Point(8, 8);
				this.m_InputBitmap.Name = "m_InputBitmap";
				this.m_InputBitmap.Size = new System.Drawing.Size(260, 59);
				this.m_InputBitmap.TabIndex = 17;
				this.m_InputBitmap.TabStop = false;
				this.m_InputBitmap.Tag = "Input Brightness Range";
				this.m_ToolTip.SetToolTip(this.m_InputBitmap, "Range of brightness to use from the input image");
				this.m_InputBitmap.MouseLeave += new System.EventHandler(this.InputBitmapMouseLeave);
				this.m_InputBitmap.MouseMove += new System.Windows.Forms.MouseEventHandler(this.InputBitmapMouseMove);
				this.m_InputBitmap.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.InputBitmapDoubleClick);
				this.m_InputBitmap.MouseDown += new System.Windows.Forms.MouseEventHandler(this.InputBitmapMouseDown);
				this.m_InputBitmap.MouseHover += new System.EventHandler(this.InputBrightnessDescription);
				this.m_InputBitmap.MouseUp += new System.Windows.Forms.MouseEventHandler(this.InputBitmapMouseUp);
				// 
				// label5
				// 
				this.label5.BackColor = System.Drawing.Color.Transparent;
				// 
				// 
				// 
				this.label5.BackgroundStyle.Class = "";
				this.label5.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
				this.label5.Location = new System.Drawing.Point(236, 44);
				this.label5.Name = "label5";
				this.label5.Size = new System.Drawing.Size(40, 14);
				this.label5.TabIndex = 4;
				this.label5.Text = "High";
				this.label5.MouseHover += new System.EventHandler(this.groupBox1_MouseHover);
				// 
				// label6
				// 
				this.label6.BackColor = System.Drawing.Color.Transparent;
				// 
				// 
				// 
				this.label6.BackgroundStyle.Class = "";
				this.label6.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
				this.label6.Location = new System.Drawing.Point(4, 44);
				this.label6.Name = "label6";
				this.label6.Size = new System.Drawing.Size(40, 14);
				this.label6.TabIndex = 2;
				this.label6.Text = "Low";
				this.label6.TextAlignment = System.Drawing.StringAlignment.Far;
				this.label6.MouseHover += new System.EventHandler(this.groupBox1_MouseHover);
				// 
				// label8
				// 
				this.label8.BackColor = System.Drawing.Color.Transparent;
				// 
				// 
				// 
				this.label8.BackgroundStyle.Class = "";
				this.label8.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
				this.label8.Location = new System.Drawing.Point(236, 60);
				this.label8.Name = "label8";
				this.label8.Size = new System.Drawing.Size(40, 14);
				this.label8.TabIndex = 7;
				this.label8.Text = "High";
				this.label8.MouseHover += new System.EventHandler(this.groupBox2_MouseHover);
				// 
				// label9
				// 
				this.label9.BackColor = System.Drawing.Color.Transparent;
				// 
				// 
				// 
				this.label9.BackgroundStyle.Class = "";
				this.label9.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
				this.label9.Location = new System.Drawing.Point(4, 60);
				this.label9.Name = "label9";
				this.label9.Size = new System.Drawing.Size(40, 14);
				this.label9.TabIndex = 4;
				this.label9.Text = "Low";
				this.label9.TextAlignment = System.Drawing.StringAlignment.Far;
				this.label9.MouseHover += new System.EventHandler(this.groupBox2_MouseHover);
				// 
				// m_GammaCorrection
				// 
				this.m_GammaCorrection.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
				this.m_GammaCorrection.CanvasColor = System.Drawing.SystemColors.Control;
				this.m_GammaCorrection.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
				this.m_GammaCorrection.Controls.Add(this.label11);
				this.m_GammaCorrection.Controls.Add(this.m_Gamma);
				this.m_GammaCorrection.Controls.Add(this.label12);
				this.m_GammaCorrection.Location = new System.Drawing.Point(304, 401);
				this.m_GammaCorrection.Name = "m_GammaCorrection";
				this.m_GammaCorrection.Size = new System.Drawing.Size(284, 64);
				// 
				// 
				// 
				this.m_GammaCorrection.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
				this.m_GammaCorrection.Style.BackColorGradientAngle = 90;
				this.m_GammaCorrection.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
				this.m_GammaCorrection.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
				this.m_GammaCorrection.Style.BorderBottomWidth = 1;
				this.m_GammaCorrection.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
				this.m_GammaCorrection.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
				this.m_GammaCorrection.Style.BorderLeftWidth = 1;
				this.m_GammaCorrection.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
				this.m_GammaCorrection.Style.BorderRightWidth = 1;
				this.m_GammaCorrection.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
				this.m_GammaCorrection.Style.BorderTopWidth = 1;
				this.m_GammaCorrection.Style.Class = "";
				this.m_GammaCorrection.Style.CornerDiameter = 4;
				this.m_GammaCorrection.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
				this.m_GammaCorrection.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
				this.m_GammaCorrection.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
				this.m_GammaCorrection.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
				// 
				// 
				// 
				this.m_GammaCorrection.StyleMouseDown.Class = "";
				this.m_GammaCorrection.StyleMouseDown.CornerType = DevComponents.DotNetBar.eCornerType.Square;
				// 
				// 
				// 
				this.m_GammaCorrection.StyleMouseOver.Class = "";
				this.m_GammaCorrection.StyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
				this.m_GammaCorrection.TabIndex = 9;
				this.m_GammaCorrection.Text = "Gamma Encoding";
				this.m_GammaCorrection.Visible = false;
				this.m_GammaCorrection.MouseHover += new System.EventHandler(this.m_GammaCorrection_MouseHover);
				// 
				// label11
				// 
				this.label11.BackColor = System.Drawing.Color.Transparent;
				// 
				// 
				// 
				this.label11.BackgroundStyle.Class = "";
				this.label11.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
				this.label11.Location = new System.Drawing.Point(4, 20);
				this.label11.Name = "label11";
				this.label11.Size = new System.Drawing.Size(40, 14);
				this.label11.TabIndex = 0;
				this.label11.Text = "Low";
				this.label11.TextAlignment = System.Drawing.StringAlignment.Far;
				this.label11.MouseHover += new System.EventHandler(this.m_GammaCorrection_MouseHover);
				// 
				// label12
				// 
				this.label12.BackColor = System.Drawing.Color.Transparent;
				// 
				// 
				// 
				this.label12.BackgroundStyle.Class = "";
				this.label12.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
				this.label12.Location = new System.Drawing.Point(236, 20);
				this.label12.Name = "label12";
				this.label12.Size = new System.Drawing.Size(40, 14);
				this.label12.TabIndex = 2;
				this.label12.Text = "High";
				this.label12.MouseHover += new System.EventHandler(this.m_GammaCorrection_MouseHover);
				// 
				// groupBox1
				// 
				this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
				this.groupBox1.CanvasColor = System.Drawing.SystemColors.Control;
				this.groupBox1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
				this.groupBox1.Controls.Add(this.m_TelevisionBrightness);
				this.groupBox1.Controls.Add(this.m_StandardBrightness);
				this.groupBox1.Controls.Add(this.m_Brightness);
				this.groupBox1.Controls.Add(this.label6);
				this.groupBox1.Controls.Add(this.label5);
				this.groupBox1.Location = new System.Drawing.Point(304, 145);
				this.groupBox1.Name = "groupBox1";
				this.groupBox1.Size = new System.Drawing.Size(284, 88);
				// 
				// 
				// 
				this.groupBox1.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
				this.groupBox1.Style.BackColorGradientAngle = 90;
				this.groupBox1.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
				this.groupBox1.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
				this.groupBox1.Style.BorderBottomWidth = 1;
				this.groupBox1.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
				this.groupBox1.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
				this.groupBox1.Style.BorderLeftWidth = 1;
				this.groupBox1.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
				this.groupBox1.Style.BorderRightWidth = 1;
				this.groupBox1.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
				this.groupBox1.Style.BorderTopWidth = 1;
				this.groupBox1.Style.Class = "";
				this.groupBox1.Style.CornerDiameter = 4;
				this.groupBox1.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
				this.groupBox1.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
				this.groupBox1.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
				this.groupBox1.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
				// 
				// 
				// 
				this.groupBox1.StyleMouseDown.Class = "";
				this.groupBox1.StyleMouseDown.CornerType = DevComponents.DotNetBar.eCornerType.Square;
				// 
				// 
				// 
				this.groupBox1.StyleMouseOver.Class = "";
				this.groupBox1.StyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
				this.groupBox1.TabIndex = 6;
				this.groupBox1.Text = "Brightness Scale";
				this.groupBox1.MouseHover += new System.EventHandler(this.groupBox1_MouseHover);
				// 
				// m_Contrast
				// 
				this.m_Contrast.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
				this.m_Contrast.CanvasColor = System.Drawing.SystemColors.Control;
				this.m_Contrast.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
				this.m_Contrast.Controls.Add(this.m_GlobalContrast);
				this.m_Contrast.Controls.Add(this.label14);
				this.m_Contrast.Controls.Add(this.label15);
				this.m_Contrast.Controls.Add(this.m_ContrastArea);
				this.m_Contrast.Controls.Add(this.m_AreaLabel3);
				this.m_Contrast.Controls.Add(this.m_AreaLabel1);
				this.m_Contrast.Controls.Add(this.m_LocalContrast);
				this.m_Contrast.Controls.Add(this.label8);
				this.m_Contrast.Controls.Add(this.label9);
				this.m_Contrast.Location = new System.Drawing.Point(304, 245);
				this.m_Contrast.Name = "m_Contrast";
				this.m_Contrast.Size = new System.Drawing.Size(284, 144);
				// 
				// 
				// 
				this.m_Contrast.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
				this.m_Contrast.Style.BackColorGradientAngle = 90;
				this.m_Contrast.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
				this.m_Contrast.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
				this.m_Contrast.Style.BorderBottomWidth = 1;
				this.m_Contrast.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
				this.m_Contrast.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
				this.m_Contrast.Style.BorderLeftWidth = 1;
				this.m_Contrast.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
				this.m_Contrast.Style.BorderRightWidth = 1;
				this.m_Contrast.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
				this.m_Contrast.Style.BorderTopWidth = 1;
				this.m_Contrast.Style.Class = "";
				this.m_Contrast.Style.CornerDiameter = 4;
				this.m_Contrast.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
				this.m_Contrast.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
				this.m_Contrast.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
				this.m_Contrast.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
				// 
				// 
				// 
				this.m_Contrast.StyleMouseDown.Class = "";
				this.m_Contrast.StyleMouseDown.CornerType = DevComponents.DotNetBar.eCornerType.Square;
				// 
				// 
				// 
				this.m_Contrast.StyleMouseOver.Class = "";
				this.m_Contrast.StyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
				this.m_Contrast.TabIndex = 8;
				this.m_Contrast.Text = "Contrast";
				this.m_Contrast.MouseHover += new System.EventHandler(this.groupBox2_MouseHover);
				// 
				// label14
				// 
				this.label14.BackColor = System.Drawing.Color.Transparent;
				// 
				// 
				// 
				this.label14.BackgroundStyle.Class = "";
				this.label14.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
				this.label14.Location = new System.Drawing.Point(236, 20);
				this.label14.Name = "label14";
				this.label14.Size = new System.Drawing.Size(40, 14);
				this.label14.TabIndex = 2;
				this.label14.Text = "High";
				this.label14.MouseHover += new System.EventHandler(this.groupBox2_MouseHover);
				// 
				// label15
				// 
				this.label15.BackColor = System.Drawing.Color.Transparent;
				// 
				// 
				// 
				this.label15.BackgroundStyle.Class = "";
				this.label15.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
				this.label15.Location = new System.Drawing.Point(4, 20);
				this.label15.Name = "label15";
				this.label15.Size = new System.Drawing.Size(40, 14);
				this.label15.TabIndex = 0;
				this.label15.Text = "Low";
				this.label15.TextAlignment = System.Drawing.StringAlignment.Far;
				this.label15.MouseHover += new System.EventHandler(this.groupBox2_MouseHover);
				// 
				// m_AreaLabel3
				// 
				this.m_AreaLabel3.BackColor = System.Drawing.Color.Transparent;
				// 
				// 
				// 
				this.m_AreaLabel3.BackgroundStyle.Class = "";
				this.m_AreaLabel3.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
				this.m_AreaLabel3.Location = new System.Drawing.Point(236, 100);
				this.m_AreaLabel3.Name = "m_AreaLabel3";
				this.m_AreaLabel3.Size = new System.Drawing.Size(40, 14);
				this.m_AreaLabel3.TabIndex = 11;
				this.m_AreaLabel3.Text = "Large";
				this.m_AreaLabel3.MouseHover += new System.EventHandler(this.groupBox2_MouseHover);
				// 
				// m_AreaLabel1
				// 
				this.m_AreaLabel1.BackColor = System.Drawing.Color.Transparent;
				// 
				// 
				// 
				this.m_AreaLabel1.BackgroundStyle.Class = "";
				this.m_AreaLabel1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
				this.m_AreaLabel1.Location = new System.Drawing.Point(4, 100);
				this.m_AreaLabel1.Name = "m_AreaLabel1";
				this.m_AreaLabel1.Size = new System.Drawing.Size(40, 14);
				this.m_AreaLabel1.TabIndex = 9;
				this.m_AreaLabel1.Text = "Small";
				this.m_AreaLabel1.TextAlignment = System.Drawing.StringAlignment.Far;
				this.m_AreaLabel1.MouseHover += new System.EventHandler(this.groupBox2_MouseHover);
				// 
				// m_InputBrightness
				// 
				this.m_InputBrightness.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
				this.m_InputBrightness.CanvasColor = System.Drawing.SystemColors.Control;
				this.m_InputBrightness.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
				this.m_InputBrightness.Controls.Add(this.m_StretchLight);
				this.m_InputBrightness.Controls.Add(this.m_StretchDark);
				this.m_InputBrightness.Controls.Add(this.m_InputBitmap);
				this.m_InputBrightness.Location = new System.Drawing.Point(304, 16);
				this.m_InputBrightness.Name = "m_InputBrightness";
				this.m_InputBrightness.Size = new System.Drawing.Size(284, 117);
				// 
				// 
				// 
				this.m_InputBrightness.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
				this.m_InputBrightness.Style.BackColorGradientAngle = 90;
				this.m_InputBrightness.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
				this.m_InputBrightness.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
				this.m_InputBrightness.Style.BorderBottomWidth = 1;
				this.m_InputBrightness.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
				this.m_InputBrightness.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
				this.m_InputBrightness.Style.BorderLeftWidth = 1;
				this.m_InputBrightness.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
				this.m_InputBrightness.Style.BorderRightWidth = 1;
				this.m_InputBrightness.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
				this.m_InputBrightness.Style.BorderTopWidth = 1;
				this.m_InputBrightness.Style.Class = "";
				this.m_InputBrightness.Style.CornerDiameter = 4;
				this.m_InputBrightness.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
				this.m_InputBrightness.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
				this.m_InputBrightness.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
				this.m_InputBrightness.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
				// 
				// 
				// 
				this.m_InputBrightness.StyleMouseDown.Class = "";
				this.m_InputBrightness.StyleMouseDown.CornerType = DevComponents.DotNetBar.eCornerType.Square;
				// 
				// 
				// 
				this.m_InputBrightness.StyleMouseOver.Class = "";
				this.m_InputBrightness.StyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
				this.m_InputBrightness.TabIndex = 10;
				this.m_InputBrightness.Text = "Input Brightness Range";
				// 
				// m_How
				// 
				this.m_How.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
				this.m_How.AutoSize = true;
				this.m_How.BackColor = System.Drawing.Color.Transparent;
				this.m_How.Location = new System.Drawing.Point(604, 156);
				this.m_How.Name = "m_How";
				this.m_How.Size = new System.Drawing.Size(95, 13);
				this.m_How.TabIndex = 27;
				this.m_How.TabStop = true;
				this.m_How.Text = "How does it work?";
				// 
				// m_What
				// 
				this.m_What.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
				this.m_What.AutoSize = true;
				this.m_What.BackColor = System.Drawing.Color.Transparent;
				this.m_What.Location = new System.Drawing.Point(604, 137);
				this.m_What.Name = "m_What";
				this.m_What.Size = new System.Drawing.Size(93, 13);
				this.m_What.TabIndex = 26;
				this.m_What.TabStop = true;
				this.m_What.Text = "What is all of this?";
				// 
				// m_WaitIcon
				// 
				this.m_WaitIcon.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
				this.m_WaitIcon.Image = global::Alronor.Properties.Resources.loader1;
				this.m_WaitIcon.Location = new System.Drawing.Point(672, 523);
				this.m_WaitIcon.Name = "m_WaitIcon";
				this.m_WaitIcon.Size = new System.Drawing.Size(32, 30);
				this.m_WaitIcon.TabIndex = 28;
				this.m_WaitIcon.TabStop = false;
				// 
				// m_DestinationPreview
				// 
				this.m_DestinationPreview.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
				this.m_DestinationPreview.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
				this.m_DestinationPreview.Location = new System.Drawing.Point(16, 15);
				this.m_DestinationPreview.Name = "m_DestinationPreview";
				this.m_DestinationPreview.Size = new System.Drawing.Size(272, 341);
				this.m_DestinationPreview.TabIndex = 1;
				this.m_DestinationPreview.TabStop = false;
				// 
				// m_HelpPanel
				// 
				this.m_HelpPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
				this.m_HelpPanel.CanvasColor = System.Drawing.SystemColors.Control;
				this.m_HelpPanel.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
				this.m_HelpPanel.Controls.Add(this.m_HelpText);
				this.m_HelpPanel.Location = new System.Drawing.Point(16, 392);
				this.m_HelpPanel.Name = "m_HelpPanel";
				this.m_HelpPanel.Size = new System.Drawing.Size(272, 156);
				// 
				// 
				// 
				this.m_HelpPanel.Style.Alignment = System.Drawing.StringAlignment.Center;
				this.m_HelpPanel.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
				this.m_HelpPanel.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
				this.m_HelpPanel.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
				this.m_HelpPanel.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
				this.m_HelpPanel.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
				this.m_HelpPanel.Style.GradientAngle = 90;
				this.m_HelpPanel.TabIndex = 34;
				// 
				// m_HelpText
				// 
				this.m_HelpText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
				this.m_HelpText.BackColor = System.Drawing.Color.Transparent;
				// 
				// 
				// 
				this.m_HelpText.BackgroundStyle.Class = "";
				this.m_HelpText.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
				this.m_HelpText.Location = new System.Drawing.Point(8, 8);
				this.m_HelpText.Name = "m_HelpText";
				this.m_HelpText.Size = new System.Drawing.Size(256, 140);
				this.m_HelpText.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
				this.m_HelpText.TabIndex = 11;
				this.m_HelpText.Text = resources.GetString("m_HelpText.Text");
				this.m_HelpText.TextLineAlignment = System.Drawing.StringAlignment.Near;
				this.m_HelpText.WordWrap = true;
				// 
				// ImageBrightnessContrastGamma
				// 
				this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
				this.ClientSize = new System.Drawing.Size(718, 565);
				this.ControlBox = false;
				this.Controls.Add(this.m_HelpPanel);
				this.Controls.Add(this.m_WaitIcon);
				this.Controls.Add(this.m_How);
				this.Controls.Add(this.m_What);
				this.Controls.Add(this.m_InputBrightness);
				this.Controls.Add(this.m_Advanced);
				this.Controls.Add(this.m_Contrast);
				this.Controls.Add(this.groupBox1);
				this.Controls.Add(this.m_Reset);
				this.Controls.Add(this.m_Cancel);
				this.Controls.Add(this.m_OK);
				this.Controls.Add(this.m_DestinationPreview);
				this.Controls.Add(this.m_GammaCorrection);
				this.DoubleBuffered = true;
				this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
				this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
				this.MinimizeBox = false;
				this.Name = "ImageBrightnessContrastGamma";
				this.ShowInTaskbar = false;
				this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
				this.Text = "Brightness / Contrast";
				this.WindowState = System.Windows.Forms.FormWindowState.Normal;
				this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ImageBrightnessContrastGamma_FormClosing);
				((System.ComponentModel.ISupportInitialize)(this.m_InputBitmap)).EndInit();
				this.m_GammaCorrection.ResumeLayout(false);
				this.groupBox1.ResumeLayout(false);
				this.groupBox1.PerformLayout();
				this.m_Contrast.ResumeLayout(false);
				this.m_InputBrightness.ResumeLayout(false);
				this.m_InputBrightness.PerformLayout();
				((System.ComponentModel.ISupportInitialize)(this.m_WaitIcon)).EndInit();
				((System.ComponentModel.ISupportInitialize)(this.m_DestinationPreview)).EndInit();
				this.m_HelpPanel.ResumeLayout(false);
				this.ResumeLayout(false);
				this.PerformLayout();

			}
			#endregion

			/// <summary>
			/// Saves every control back into the workspace state. It then gives a fresh snapshot
			/// and the static background and cancel callbacks to the processing form for the
			/// full-image pass.
			/// </summary>
			private void m_OK_Click(object sender, EventArgs e)
			{
				// update settings
				ImaginaWorkspace.Instance.PersistentState().m_BrightnessContrastGamma.m_Advanced = m_UsingAdvancedControls;
				// The range is saved as width and midpoint; for example 0.15..0.65 is stored as
				// 0.5 and 0.4.
				ImaginaWorkspace.Instance.PersistentState().m_BrightnessContrastGamma.m_InputRange = m_InputRangeEnd - m_InputRangeStart;
				ImaginaWorkspace.Instance.PersistentState().m_BrightnessContrastGamma.m_InputPosition = (m_InputRangeEnd + m_InputRangeStart) * 0.5f;
				ImaginaWorkspace.Instance.PersistentState().m_BrightnessContrastGamma.m_Brightness = m_Brightness.Value / 100f;
				ImaginaWorkspace.Instance.PersistentState().m_BrightnessContrastGamma.m_BrightnessType = m_TelevisionBrightness.Checked ? 1 : 0;
				ImaginaWorkspace.Instance.PersistentState().m_BrightnessContrastGamma.m_GlobalContrast = m_GlobalContrast.Value / 100f;
				ImaginaWorkspace.Instance.PersistentState().m_BrightnessContrastGamma.m_LocalContrast = m_LocalContrast.Value / 100f;
				ImaginaWorkspace.Instance.PersistentState().m_BrightnessContrastGamma.m_ContrastArea = m_ContrastArea.Value / 100f;
				ImaginaWorkspace.Instance.PersistentState().m_BrightnessContrastGamma.m_StretchDark = m_StretchDark.Checked;
				ImaginaWorkspace.Instance.PersistentState().m_BrightnessContrastGamma.m_StretchLight = m_StretchLight.Checked;
				float absGamma = 1.0f;
				if (m_Gamma.Value > 0)
				{
					// Converts the slider to the displayed power. Value = Maximum/2 gives 1 + 0.5
					// × 1.5 = 1.75. Value = -Maximum gives 1 / (1 + 1.5) = 0.4. A value of zero
					// takes the else branch and gives 1.
					absGamma = 1.0f + ((((float)m_Gamma.Value / (float)(m_Gamma.Maximum))) * 1.5f);
				}
				else
				{
					absGamma = 1.0f / (1.0f + ((((float)m_Gamma.Value / (float)(m_Gamma.Maximum))) * -1.5f));
				}
				ImaginaWorkspace.Instance.PersistentState().m_BrightnessContrastGamma.m_AbsoluteGamma = absGamma;
				// Anything within 0.01 of 1 is stored as exactly 1, matching the snapping in
				// GatherArguments.
				if (Math.Abs(ImaginaWorkspace.Instance.PersistentState().m_BrightnessContrastGamma.m_AbsoluteGamma - 1.0f) < 0.01f)
				{
					ImaginaWorkspace.Instance.PersistentState().m_BrightnessContrastGamma.m_AbsoluteGamma = 1;
				}

				// make final changes to bitmap
				m_ProcessingForm.OKClick(GatherArguments(), new BackgroundProcessImageDelegate(BackgroundProcessImage), new CancelProcessImageDelegate(CancelProcessImage));
			}

			/// <summary>
			/// Static, so it reads only the argument snapshot and never the controls. Each stage
			/// runs only if the earlier ones succeeded and no cancel has been requested. The flag
			/// is cleared on entry so that a cancel from an earlier run does not stop this one.
			/// Returns false at the first stage that fails.
			/// </summary>
			public static bool BackgroundProcessImage(GeBitmap bitmap, object baseArguments)
			{
				ProcessArguments args = baseArguments as ProcessArguments;
				m_CancelProcessing = false;
				
				// need to apply a brightness expansion?
				bool result = true;
				// Stretching is needed only when the range is narrower than 0.999, so the full
				// 0..1 range is skipped. The range is passed as midpoint and width; for example
				// 0.15..0.65 becomes 0.4 and 0.5.
				if (Math.Abs(args.m_InputRangeEnd - args.m_InputRangeStart) < 0.999f)
				{
					result = bitmap.Stretch((args.m_InputRangeEnd + args.m_InputRangeStart) * 0.5f,
						args.m_InputRangeEnd - args.m_InputRangeStart,
						0.5f,
						1.0f,
						args.m_UseLuminance ? GeBitmap.GeColourAttribute.ATTRIBUTE_LUMINANCE : GeBitmap.GeColourAttribute.ATTRIBUTE_BRIGHTNESS);
				}

				// need to apply brightness / contrast?
				if (result && !m_CancelProcessing)
				{
					// Runs whenever the stretch succeeded, even when brightness and local contrast
					// are both zero. The area fraction (0..1) is halved before it is used.
					result = bitmap.BrightnessContrast(
						args.m_Brightness * 1.0f,
						!args.m_StandardBrightness,
						args.m_LocalContrast,
						true,
						args.m_ContrastArea * 0.5f,
						0.25f);
				}

				// need to apply a gamma?
				if (result && !m_CancelProcessing && args.m_UsingAdvancedControls)
				{
					// Gamma is applied only in advanced mode, so a non-1 gamma left on the slider
					// has no effect in basic mode.
					result = bitmap.Gamma(args.m_Gamma, 0.25f);
				}

				// need to apply a contrast curve?
				if (result && !m_CancelProcessing && args.m_GlobalContrast != 0.0f)
				{
					// create curves
					CreateContrastCurve(args.m_GlobalContrast);

					// apply contrast curve
					float[] curveIn = new float[m_BandCurvePoints.Length];
					// Splits the curve into parallel input (X) and output (Y) arrays for
					// StretchEqualise.
					float[] curveOut = new float[m_BandCurvePoints.Length];
					for (int i = 0; i < m_BandCurvePoints.Length; i++)
					{
						curveIn[i] = m_BandCurvePoints[i].X;
						curveOut[i] = m_BandCurvePoints[i].Y;
					}
					result = bitmap.StretchEqualise(
						0.5f,
						1.0f,
						0.5f,
						1.0f,
						args.m_UseLuminance ? GeBitmap.GeColourAttribute.ATTRIBUTE_LUMINANCE : GeBitmap.GeColourAttribute.ATTRIBUTE_BRIGHTNESS,
						curveIn,
						curveOut,
						GeBitmap.GeColourAttribute.ATTRIBUTE_BRIGHTNESS,
						false,
						0.25f);
				}

				// updated?
				if (result && args.m_UpdateBitmapResources)
				{
					// Runs only after a fully successful pass, and only when the constructor's
					// caller asked for it.
					ImaginaWorkspace.Instance.UpdateBitmapResources();
				}

				return result;
			}

			/// <summary>
			/// Sets the static flag so BackgroundProcessImage stops before its next stage, and asks
			/// the bitmap to abort the stage now in progress.
			/// </summary>
			public static bool CancelProcessImage(GeBitmap bitmap)
			{
				m_CancelProcessing = true;
				return bitmap.Cancel();
			}

			/// <summary>
			/// Builds a new snapshot from the live controls on every call. It is also the
			/// ProcessArgumentsDelegate given to the ImageProcessingForm.
			/// </summary>
			public object GatherArguments()
			{
				// gather processing arguments
				ProcessArguments result = new ProcessArguments();
				result.m_StandardBrightness = m_StandardBrightness.Checked;
				result.m_InputRangeStart = m_InputRangeStart;
				result.m_InputRangeEnd = m_InputRangeEnd;
				result.m_Brightness = m_Brightness.Value / 100f;
				result.m_GlobalContrast = m_GlobalContrast.Value / 100f;
				result.m_LocalContrast = m_LocalContrast.Value / 100f;
				result.m_ContrastArea = m_ContrastArea.Value / 100f;
				result.m_UsingAdvancedControls = m_UsingAdvancedControls;
				result.m_UseLuminance = ImaginaWorkspace.Instance.UseLuminanceForBrightness();
				if (m_Gamma.Value > 0)
				{
					// Converts the slider into the exponent actually applied, which is the
					// reciprocal of the power shown. Value = Maximum/2 gives 1 / 1.75 ≈ 0.571;
					// Value = -Maximum gives 2.5.
					result.m_Gamma = 1.0f / (1.0f + ((((float)m_Gamma.Value / (float)(m_Gamma.Maximum))) * 1.5f));
				}
				else
				{
					result.m_Gamma = 1.0f + ((((float)m_Gamma.Value / (float)(m_Gamma.Maximum))) * -1.5f);
				}

				// round to the nearest
				if (Math.Abs(result.m_GlobalContrast) < 0.05f)
				{
					// Slider positions -4..4 give less than 0.05 in magnitude and become exactly
					// 0, so the contrast curve stage is skipped.
					result.m_GlobalContrast = 0.0f;
				}
				if (Math.Abs(result.m_LocalContrast) < 0.05f)
				{
					result.m_LocalContrast = 0.0f;
				}
				// A gamma within 0.01 of 1 becomes exactly 1.
				if (Math.Abs(result.m_Gamma - 1.0f) < 0.01f)
				{
					result.m_Gamma = 1.0f;
				}
				// Carried forward because no control holds this flag.
				result.m_UpdateBitmapResources = m_LastArguments.m_UpdateBitmapResources;
				return result;
			}

			/// <summary>
			/// Preview entry point. It re-gathers the arguments and starts a background pass only
			/// when force is set or SameAs reports a difference from the last pass. Returns true
			/// when there is nothing to do.
			/// </summary>
			public bool ProcessImage(
				ImageProcessor processor,
				ScalingArguments scalingArguments,
				bool force)
			{
				// is this a new change?
				ProcessArguments args = GatherArguments() as ProcessArguments;
				// The new snapshot is stored before the pass starts, so a repeat request with the
				// same settings is skipped even while that pass is still running.
				if (force || !args.SameAs(m_LastArguments))
				{
					// store
					m_LastArguments = args;

					// update background
					return processor.Process(null, new ProcessImageDelegate(ProcessImage), args, scalingArguments);
				}
				else
				{
					return true;
				}
			}

			/// <summary>
			/// Runs the same stages as BackgroundProcessImage, but on a private copy, limited to
			/// the visible rectangle, and without cancel checks. Returns true when the source is
			/// missing or invalid. Returns false when the copy is invalid or any stage fails.
			/// Otherwise returns the result of UpdateProcessedBitmap.
			/// </summary>
			public bool ProcessImage(ProcessImageContainer processImageContainer)
			{
				// is bitmap valid?
				if (processImageContainer.m_SourceBitmap != null &&
					processImageContainer.m_SourceBitmap.IsValid)
				{
					// take a snapshot so that GUI access won't be delayed
					GeBitmap bitmap = null;
					// The lock is held only while copying, so other code that locks the same
					// source waits for the copy rather than the whole pass.
					lock (processImageContainer.m_SourceBitmap)
					{
						bitmap = new GeBitmap(processImageContainer.m_SourceBitmap);
					}
					if (bitmap != null && bitmap.IsValid)
					{
						// work out portion of screen that is visible
						int x = -1;
						int y = -1;
						int w = -1;
						int h = -1;
						bool result = true;
						// The -1 values are passed by ref and replaced with the visible rectangle,
						// which every later stage receives as x, y, w, h.
						m_ProcessingForm.GetVisiblePortion(ref x, ref y, ref w, ref h, true, bitmap);

						ProcessArguments processArguments = processImageContainer.m_ProcessingArguments as ProcessArguments;

						// need to apply a brightness expansion?
						if (Math.Abs(processArguments.m_InputRangeEnd - processArguments.m_InputRangeStart) < 0.999f)
						{
							result = bitmap.Stretch((processArguments.m_InputRangeEnd + processArguments.m_InputRangeStart) * 0.5f,
								processArguments.m_InputRangeEnd - processArguments.m_InputRangeStart,
								0.5f,
								1.0f,
								processArguments.m_UseLuminance ? GeBitmap.GeColourAttribute.ATTRIBUTE_LUMINANCE : GeBitmap.GeColourAttribute.ATTRIBUTE_BRIGHTNESS,
								x, y, w, h);
						}

						// need to apply brightness / contrast?
						if (result)
						{
							result = bitmap.BrightnessContrast(
								processArguments.m_Brightness * 1.0f,
								!processArguments.m_StandardBrightness,
								processArguments.m_LocalContrast,
								true,
								processArguments.m_ContrastArea * 0.5f,
								0.25f,
								x, y, w, h);
						}

						// need to apply a gamma?
						if (result && processArguments.m_UsingAdvancedControls)
						{
							result = bitmap.Gamma(processArguments.m_Gamma, 0.25f, x, y, w, h);
						}

						// need to apply a contrast curve?
						if (result && processArguments.m_GlobalContrast != 0.0f)
						{
							// create curves
							CreateContrastCurve(processArguments.m_GlobalContrast);

							// apply contrast curve
							float[] curveIn = new float[m_BandCurvePoints.Length];
							float[] curveOut = new float[m_BandCurvePoints.Length];
							for (int i = 0; i < m_BandCurvePoints.Length; i++)
							{
								curveIn[i] = m_BandCurvePoints[i].X;
								curveOut[i] = m_BandCurvePoints[i].Y;
							}
							result = bitmap.StretchEqualise(
								0.5f,
								1.0f,
								0.5f,
								1.0f,
								processArguments.m_UseLuminance ? GeBitmap.GeColourAttribute.ATTRIBUTE_LUMINANCE : GeBitmap.GeColourAttribute.ATTRIBUTE_BRIGHTNESS,
								curveIn,
								curveOut,
								GeBitmap.GeColourAttribute.ATTRIBUTE_BRIGHTNESS,
								false,
								0.25f,
								x, y, w, h);
						}

						// update processed image?
						if (result)
						{
							return m_ProcessingForm.UpdateProcessedBitmap(bitmap);
						}
					}
					return false;
				}
				else
				{
					return true;
				}
			}

			/// <summary>
			/// Blocks property updates while several sliders change, then unblocks and asks for a
			/// single preview pass.
			/// </summary>
			private void ResetClick(object sender, EventArgs e)
			{
				m_ProcessingForm.BlockProperties();

				// reset GUI
				if (!m_StretchDark.Checked && !m_StretchLight.Checked)
				{
					// The input range is kept when either auto-locate box is checked, so reset
					// does not undo an automatic clamp.
					m_InputRangeStart = 0.0f;
					m_InputRangeEnd = 1.0f;
				}
				m_Brightness.Value = 0;
				m_GlobalContrast.Value = 0;
				m_LocalContrast.Value = 0;
				// 25 becomes 0.25 in the snapshot, and the processing stages halve it to 0.125.
				m_ContrastArea.Value = 25;
				m_Gamma.Value = 0;

				// change image
				m_ProcessingForm.UnblockProperties();
				m_ProcessingForm.ProcessImage(null, false);
			}

			/// <summary>
			/// Toggles between basic and advanced layout: it shows or hides gamma and area, and
			/// resizes the contrast group.
			/// </summary>
			private void m_Advanced_Click(object sender, EventArgs e)
			{
				m_UsingAdvancedControls = !m_UsingAdvancedControls;
				m_Advanced.Text = m_UsingAdvancedControls ? "Basic" : "Advanced";
				m_GammaCorrection.Visible = m_UsingAdvancedControls;
				if (m_UsingAdvancedControls)
				{
					m_Contrast.Size = new Size(m_Contrast.Size.Width, m_ContrastHeight);
				}
				else
				{
					// Basic mode removes the area slider's band of m_ContrastOffset pixels, e.g.
					// 144 - 40 = 104.
					m_Contrast.Size = new Size(m_Contrast.Size.Width, m_ContrastHeight - m_ContrastOffset);
				}
				m_AreaLabel1.Visible = m_UsingAdvancedControls;
				m_AreaLabel3.Visible = m_UsingAdvancedControls;
				m_ContrastArea.Visible = m_UsingAdvancedControls;
				// m_ProcessingForm can be null here, because the constructor calls this before
				// creating the ImageProcessingForm. This call passes true where other calls pass
				// false; SameAs ignores m_UsingAdvancedControls, so an unforced comparison would
				// treat the toggle as no change.
				if (m_ProcessingForm != null)
				{
					m_ProcessingForm.ProcessImage(null, true);
				}
			}

			/// <summary>
			/// Builds a 10-point tone curve from t = 0 to 1 in steps of 1/9. The curve always maps
			/// 0 to 0 and 1 to 1. Negative contrast compresses the mid-tones and positive contrast
			/// uses the inverse curve to spread them.
			/// </summary>
			private static void CreateContrastCurve(float globalContrast)
			{
				// work out weight between a linear mapping our output from our second curve mapping
				float secondCurveAmount = (Math.Abs(globalContrast)) * 0.85f;

				// create curve
				m_BandCurvePoints = new Vector2[m_NumCurvePoints];
				for (int i = 0; i < m_BandCurvePoints.Length; i++)
				{
					float t = (float)i / (float)(m_BandCurvePoints.Length - 1);
					m_BandCurvePoints[i].X = t;
					// The base curve is ((2t - 1)^3 + 1) / 2, which is flat around the middle. For
					// t = 1/3 it gives (1 - 1/27) / 2 ≈ 0.481.
					float y = -1.0f + t * 2.0f;						// remap to -1..1 range
					y = (float)Math.Pow(y, 3) + 1.0f;				// apply curve
					y *= 0.5f;										// remap to 0..1 range
					// Blends the base curve with the identity by |contrast| × 0.85. At contrast
					// -1, t = 1/3 gives 0.333 × 0.15 + 0.481 × 0.85 ≈ 0.459.
					y = t * (1.0f - secondCurveAmount) + y * secondCurveAmount;	// apply linear attenuation
					m_BandCurvePoints[i].Y = y;
				}

				// flip x and y curves for positive global contrasts
				if (globalContrast > 0)
				{
					// Swapping X and Y gives the inverse curve, which is steep in the middle, so
					// positive contrast stretches the mid-tones apart.
					for (int i = 0; i < m_BandCurvePoints.Length; i++)
					{
						float x = m_BandCurvePoints[i].X;
						m_BandCurvePoints[i].X = m_BandCurvePoints[i].Y;
						m_BandCurvePoints[i].Y = x;
					}
				}
			}

			private void groupBox3_MouseHover(object sender, EventArgs e)
			{
				m_HelpText.Text = "Brightness expansion will \"fix\" your image by mapping the brightness levels used within your image to more of the output brightness that is available. The difference this makes to your image depends on how many brightness levels are used within your image to start with. Therefore, the amount of effect this feature produces may differ wildly across different images. Use the automatic adjustment control to automatically expand your image across the entire output brightness that is available.";
			}

			private void groupBox1_MouseHover(object sender, EventArgs e)
			{
				m_HelpText.Text = "Change the scale of the brightness to brighten or darken the image, using the method that you choose. The standard method produces the best results, but you can also use the television method to add or remove lightness from your image.";
			}

			private void groupBox2_MouseHover(object sender, EventArgs e)
			{
				m_HelpText.Text = "Changing the image contrast will alter the balance of contrast across the image as a whole. Changing the local contrast will enhance or reduce the detail of the image at a more localised level, defined by the local area size (advanced).";
			}

			private void m_GammaCorrection_MouseHover(object sender, EventArgs e)
			{
				m_HelpText.Text = "Most images will already have been previously gamma corrected. Sometimes though, they might not have been corrected properly, or indeed may still have a linear scale. This linear scale will need to be adjusted to compensate for the scale of the equipment on which it will eventually be rendered. For instance, you will usually want to encode your images with a gamma level of 2.2 in order to compensate for the gamma level that most PC monitors exhibit (in general this will be 2.2 for CRT monitors and 2.5 for LCD monitors). In some cases though you will want your image to retain a linear colour scale to fit in with your workflow method, in which case you should choose a gamma level of 1.";
			}

			/// <summary>
			/// Rebuilds the slider label with the same mapping as m_OK_Click. For example, Value =
			/// Maximum/2 shows "Power 1.75 (0.57 correction)"; the correction figure is the
			/// exponent that GatherArguments passes to processing.
			/// </summary>
			private void m_Gamma_ValueChanged(object sender, EventArgs e)
			{
				float gamma = 1.0f;
				if (m_Gamma.Value != 0)
				{
					if (m_Gamma.Value > 0)
					{
						gamma = 1.0f + ((((float)m_Gamma.Value / (float)(m_Gamma.Maximum))) * 1.5f);
					}
					else
					{
						gamma = 1.0f / (1.0f + ((((float)m_Gamma.Value / (float)(m_Gamma.Maximum))) * -1.5f));
					}
				}
				m_Gamma.Text = "Power " + gamma.ToString("F02") + " (" + (1.0f / gamma).ToString("F02") + " correction)";
			}

			/// <summary>
			/// Ends the drag first so m_SettingInputRange does not silence the CheckedChanged
			/// handler. It then turns on auto-locate for the marker picked last, which recalculates
			/// that end from the histogram.
			/// </summary>
			private void InputBitmapDoubleClick(object sender, MouseEventArgs e)
			{
				m_SettingInputRange = false;
				if (m_SettingRangeEnd == 0)
				{
					m_StretchDark.CheckState = CheckState.Checked;
				}
				else
				{
					m_StretchLight.CheckState = CheckState.Checked;
				}
			}

			private void InputBitmapMouseDown(object sender, MouseEventArgs e)
			{
				// A drag starts only when MouseMove has already set the split cursor, meaning the
				// pointer is within m_RangeSlack of a marker.
				if (m_InputBitmap.Cursor == Cursors.VSplit)
				{
					// preserve old mode
					m_SettingInputRange = true;

					// avoid automatic mode being exited
					if (m_SettingRangeEnd == 0 && m_StretchDark.CheckState == CheckState.Checked)
					{
						// A checked auto box for the dragged end becomes Indeterminate.
						// m_SettingInputRange is already true, so the handler ignores the change.
						// AutomaticallyClampInput acts only on Checked, so the manual position is
						// not overwritten.
						m_StretchDark.CheckState = CheckState.Indeterminate;
					}
					if (m_SettingRangeEnd != 0 && m_StretchLight.CheckState == CheckState.Checked)
					{
						m_StretchLight.CheckState = CheckState.Indeterminate;
					}
				}
			}

			private void InputBrightnessDescription(object sender, EventArgs e)
			{
				m_HelpText.Text = "Use the brightness range control to determine which range of brightness in the image that you want to focus attention upon, expanding that, and only that, into the output range, losing colours whose brightness level is outside of that range. This will make colours whose brightness is to the left of the input range turn to black, wherease colours whose brightness is to the right of the input range will be converted to maximum brightness. Use the automatic adjustments to shrink the range to only those brightness levels that have actually been used, often increasing the contrast of the image as a result if only a small range has been used.";
			}

			private void InputBitmapMouseLeave(object sender, EventArgs e)
			{
				// FormClosing sets m_InputBitmap to null, hence the check. Leaving the control
				// ends a drag; positions already applied during the drag stay in effect.
				if (m_InputBitmap != null)
				{
					// abort processing
					m_SettingInputRange = false;
					m_InputBitmap.Cursor = Cursors.Default;

					// redraw
					SetupInputBitmap();
				}
			}

			/// <summary>
			/// While dragging, moves the active marker to the cursor and applies it through
			/// ToRangeValues. Otherwise it only decides which marker, if any, the cursor is near.
			/// </summary>
			private void InputBitmapMouseMove(object sender, MouseEventArgs e)
			{
				// update range
				int startValue, endValue;
				RangeValues(m_InputRangeStart, m_InputRangeEnd, out startValue, out endValue, m_InputBitmap.Image.Width);
				if (m_SettingInputRange)
				{
					if (m_SettingRangeEnd == 0)
					{
						m_SettingRangeMin = e.Location.X;
						// Keeps the start at least 2 px left of the end; with the end at 195, the
						// start is capped at 193.
						if (m_SettingRangeMin > m_SettingRangeMax - 2)
						{
							m_SettingRangeMin = m_SettingRangeMax - 2;
						}
					}
					else
					{
						m_SettingRangeMax = e.Location.X;
						if (m_SettingRangeMax < m_SettingRangeMin + 2)
						{
							m_SettingRangeMax = m_SettingRangeMin + 2;
						}
					}
					ToRangeValues(ref m_InputRangeStart, ref m_InputRangeEnd, ref m_SettingRangeMin, ref m_SettingRangeMax, m_InputBitmap.Image.Width);
					SetupInputBitmap();
				}
				else
				{
					// over a range value?
					if (Math.Abs(e.Location.X - startValue) < m_RangeSlack || Math.Abs(e.Location.X - endValue) < m_RangeSlack)
					{
						m_InputBitmap.Cursor = Cursors.VSplit;
						// Picks the nearer marker, and the end marker wins a tie. With markers at
						// 65 and 195, x = 70 selects the start (0).
						m_SettingRangeEnd = Math.Abs(e.Location.X - startValue) < Math.Abs(e.Location.X - endValue) ? 0 : 1;
						m_SettingRangeMin = startValue;
						m_SettingRangeMax = endValue;
					}
					else
					{
						m_InputBitmap.Cursor = Cursors.Default;
					}
				}
			}

			private void InputBitmapMouseUp(object sender, MouseEventArgs e)
			{
				m_SettingInputRange = false;
				SetupInputBitmap();
			}

			/// <summary>
			/// Repaints the strip column by column: histogram rows, a grey line, a brightness
			/// scale, a grey line and the arrow row. It then draws both markers and copies the
			/// result into the PictureBox.
			/// </summary>
			private void SetupInputBitmap()
			{
				// recreate histogram display
				int startValue, endValue;
				RangeValues(m_InputRangeStart, m_InputRangeEnd, out startValue, out endValue, m_InputBitmap.Image.Width);
				// During a drag, the live pixel positions are drawn directly so the strip follows
				// the cursor.
				if (m_SettingInputRange)
				{
					startValue = m_SettingRangeMin;
					endValue = m_SettingRangeMax;
				}

				// colours
				GeRGBAHDR outRange = new GeRGBAHDR(0.25f, 0.25f, 0.75f, 0.5f);
				GeRGBAHDR inRangeHalfAlpha = new GeRGBAHDR(0.5f, 0.5f, 0.875f, 0.5f);
				GeRGBAHDR inRange = new GeRGBAHDR(.75f, .75f, 1, 1);
				GeRGBA outlineCol = new GeRGBA(SystemColors.Control.R, SystemColors.Control.G, SystemColors.Control.B, 255);
				outRange = new GeRGBAHDR((float)ForeColor.R / 255.0f, (float)ForeColor.G / 255.0f, (float)ForeColor.B / 255.0f, 0.5f);
				inRange = new GeRGBAHDR((float)BackColor.R / 255.0f, (float)BackColor.G / 255.0f, (float)BackColor.B / 255.0f, 0.5f);
				// Bars outside the range use the in-range colour at half intensity.
				inRangeHalfAlpha = new GeRGBAHDR(inRange.Red() * 0.5f, inRange.Green() * 0.5f, inRange.Blue() * 0.5f, 0.5f);

				// create bitmap
				for (int i = 0; i < m_HistogramBitmap.Width; i++)
				{
					int y = 0;

					// draw histogram
					float col = (float)i / (float)m_HistogramBitmap.Width;
					GeRGBAHDR outOfRange = new GeRGBAHDR(col, col, col, 1);
					y = 0;
					for (; y < m_HistogramBitmap.Height; y++)
					{
						GeRGBAHDR pix = m_HistogramBitmap.PixelHDR(i, y);
						// Bar pixels (non-zero alpha) take the in-range or dimmed colour.
						// Background pixels take ForeColor inside the range and a grey ramp of i /
						// width outside it.
						if (pix.Alpha() != 0.0f)
						{
							if (i >= startValue && i <= endValue)
							{
								pix = inRange;
							}
							else
							{
								pix = inRangeHalfAlpha;
							}
						}
						else
						{
							if (i >= startValue && i <= endValue)
							{
								pix = outRange;
							}
							else
							{
								pix = outOfRange;
							}
						}
						m_InputSelectedBitmap.PixelHDR(i, y, pix);
					}

					// draw top line
					m_InputSelectedBitmap.Pixel(i, y++, new GeRGBA(192, 192, 192, 255));

					// draw color scale
					col = 0.0f;
					if (i >= startValue && i <= endValue)
					{
						// The scale runs from black to white across the selected range and is flat
						// beyond it. With start 65 and end 195, column 130 gives 0.5.
						col = (float)(i - startValue) / (float)(endValue - startValue);
					}
					else if (i > endValue)
					{
						col = 1.0f;
					}
					outOfRange = new GeRGBAHDR(col, col, col, 1);
					for (int j = 0; j < m_ScaleHeight; j++)
					{
						m_InputSelectedBitmap.PixelHDR(i, y++, outOfRange);
					}

					// draw bottom line
					m_InputSelectedBitmap.Pixel(i, y++, new GeRGBA(192, 192, 192, 255));

					// draw bottom black line
					for (int j = 0; j < m_ArrowHeight; j++)
					{
						m_InputSelectedBitmap.Pixel(i, y++, outlineCol);
					}
				}

				// draw arrows
				DrawBitmap(m_InputSelectedBitmap, m_BlackArrow, startValue - 4, m_InputSelectedBitmap.Height - m_ArrowHeight);
				// Each arrow is placed 4 px left of its marker column; DrawBitmap clips any part
				// that falls outside the strip.
				DrawBitmap(m_InputSelectedBitmap, m_WhiteArrow, endValue - 4, m_InputSelectedBitmap.Height - m_ArrowHeight);

				// copy bitmap across
				Bitmap bmp = (Bitmap)m_InputBitmap.Image;
				// Copies the composite into the PictureBox's own Bitmap, then Refresh repaints it
				// at once.
				m_InputSelectedBitmap.Preview(0, 0, bmp.Width, bmp.Height, bmp, 0, 0);
				m_InputBitmap.Refresh();
			}

			/// <summary>
			/// Converts normalised values to pixel columns by truncation; 0.25 across 260 px gives
			/// 65.
			/// </summary>
			private void RangeValues(float normalisedStart, float normalisedEnd, out int start, out int end, int scale)
			{
				start = (int)(normalisedStart * scale);
				end = (int)(normalisedEnd * scale);
			}

			/// <summary>
			/// Clamps both pixel positions to 0..scale and writes the clamped values back through
			/// ref. It then stores start / scale and end / scale as the normalised range and asks
			/// for a preview. Dragging to x = -5 on a 260 px strip gives 0 and 0.0.
			/// </summary>
			private void ToRangeValues(ref float normalisedStart, ref float normalisedEnd, ref int start, ref int end, int scale)
			{
				start = Math.Max(start, 0);
				start = Math.Min(start, scale);
				end = Math.Max(end, 0);
				end = Math.Min(end, scale);
				float fStart = (float)start / (float)scale;
				float fEnd = (float)end / (float)scale;

				// block processing
				m_ProcessingForm.BlockProperties();

				// set range
				normalisedStart = fStart;
				normalisedEnd = fEnd;

				// unblock
				m_ProcessingForm.UnblockProperties();

				// update image
				m_ProcessingForm.ProcessImage(null, false);
			}

			/// <summary>
			/// Moves whichever ends have a Checked auto box to where the histogram's cumulative sum
			/// reaches the persisted thresholds, redraws the strip, and requests a preview. Before
			/// SetupBitmaps builds m_Histogram, it only unblocks and requests the preview.
			/// </summary>
			private void AutomaticallyClampInput()
			{
				// block processing
				if (m_ProcessingForm != null)
				{
					m_ProcessingForm.BlockProperties();
				}

				// locate the automatic range limits
				if (m_Histogram != null)
				{
					if (m_StretchDark.CheckState == CheckState.Checked || m_StretchLight.CheckState == CheckState.Checked)
					{
						float accumulated = 0;
						float minTolerance = 0.01f; // automatically clamp to 0 or 1 if within this tolerance
						if (m_StretchDark.CheckState == CheckState.Checked)
						{
							// walk along intensity levels
							for (int i = 0; i < m_Histogram.Length; i++)
							{
								// are we bright enough now?
								accumulated += m_Histogram[i];
								// Sums bins upward from the darkest until m_HistogramMin is
								// reached. Bin i of 260 gives a start of i / 260; bin 13 gives
								// 0.05.
								if (accumulated >= ImaginaWorkspace.Instance.PersistentState().m_HistogramMin)
								{
									// register we need to start here
									m_InputRangeStart = (float)i / (float)m_Histogram.Length;
									break;
								}
							}

							// round to 0?
							if (m_InputRangeStart < minTolerance)
							{
								// Results below 0.01 snap to 0; for example bin 2 of 260 (≈0.0077)
								// becomes 0.
								m_InputRangeStart = 0.0f;
							}
						}

						// maximum bound
						accumulated = 0;
						if (m_StretchLight.CheckState == CheckState.Checked)
						{
							// walk along intensity levels
							for (int i = m_Histogram.Length - 1; i >= 0; i--)
							{
								// are we bright enough now?
								accumulated += m_Histogram[i];
								if (accumulated >= ImaginaWorkspace.Instance.PersistentState().m_HistogramMax)
								{
									// register we need to end here
									m_InputRangeEnd = (float)i / (float)m_Histogram.Length;
									break;
								}
							}

							// round to 1?
							if (m_InputRangeEnd > 1.0f - minTolerance)
							{
								m_InputRangeEnd = 1.0f;
							}
						}
					}
					// Redraws even when neither box is Checked, so the strip always matches the
					// current range.
					SetupInputBitmap();
				}

				// unblock processing
				if (m_ProcessingForm != null)
				{
					m_ProcessingForm.UnblockProperties();

					// update image
					m_ProcessingForm.ProcessImage(null, false);
				}
			}

			/// <summary>
			/// Copies only pixels with non-zero alpha and skips any that fall outside the
			/// destination, so an arrow may hang off either edge.
			/// </summary>
			private void DrawBitmap(GeBitmap bitmap, GeBitmap sourceBitmap, int x, int y)
			{
				// duplicate bitmap
				for (int j = 0; j < sourceBitmap.Height; j++)
				{
					if (y + j >= 0 && y + j < bitmap.Height)
					{
						for (int i = 0; i < sourceBitmap.Width; i++)
						{
							if (x + i >= 0 && x + i < bitmap.Width)
							{
								if (sourceBitmap.Pixel(i, j).Alpha() != 0)
								{
									bitmap.Pixel(x + i, y + j, sourceBitmap.Pixel(i, j));
								}
							}
						}
					}
				}
			}

			private void AutoStretchCheckStateChanged(object sender, EventArgs e)
			{
				// Shared by both auto boxes, so a change to either box re-clamps every end whose
				// box is Checked.
				if (m_StretchDark.CheckState == CheckState.Checked || m_StretchLight.CheckState == CheckState.Checked)
				{
					AutomaticallyClampInput();
				}
			}

			private void AutoStretchDarkCheckStateChanged(object sender, EventArgs e)
			{
				// Ignored during a drag. An Indeterminate state reached outside a drag is turned
				// into Unchecked; the event that follows runs this again, and it clamps only if
				// the other box is still Checked.
				if (!m_SettingInputRange)
				{
					if (m_StretchDark.CheckState == CheckState.Indeterminate)
					{
						m_StretchDark.CheckState = CheckState.Unchecked;
					}
					else
					{
						AutoStretchCheckStateChanged(sender, e);
					}
				}
			}

			private void AutoStretchLightCheckStateChanged(object sender, EventArgs e)
			{
				if (!m_SettingInputRange)
				{
					if (m_StretchLight.CheckState == CheckState.Indeterminate)
					{
						m_StretchLight.CheckState = CheckState.Unchecked;
					}
					else
					{
						AutoStretchCheckStateChanged(sender, e);
					}
				}
			}

			/// <summary>
			/// Disposes the strip bitmaps and sets m_InputBitmap to null, which the null check in
			/// InputBitmapMouseLeave relies on.
			/// </summary>
			private void ImageBrightnessContrastGamma_FormClosing(object sender, FormClosingEventArgs e)
			{
				// free memory
				if (m_BlackArrow != null)
				{
					m_BlackArrow.Dispose();
					m_BlackArrow = null;
				}
				if (m_WhiteArrow != null)
				{
					m_WhiteArrow.Dispose();
					m_WhiteArrow = null;
				}
				if (m_HistogramBitmap != null)
				{
					m_HistogramBitmap.Dispose();
					m_HistogramBitmap = null;
				}
				if (m_InputSelectedBitmap != null)
				{
					m_InputSelectedBitmap.Dispose();
					m_InputSelectedBitmap = null;
				}
				m_InputBitmap.Image = null;
				m_InputBitmap = null;
			}

			/// <summary>
			/// Load handler that creates the arrows, the histogram and the strip bitmaps. The
			/// PictureBox image must exist before AutomaticallyClampInput runs, because
			/// SetupInputBitmap reads its width.
			/// </summary>
			private void SetupBitmaps(object sender, EventArgs e)
			{
				// create arrows
				m_BlackArrow = new GeBitmap(ImaginaWorkspace.Instance.Bitmap("black arrow.tga"));
				m_WhiteArrow = new GeBitmap(ImaginaWorkspace.Instance.Bitmap("white arrow.tga"));

				// work out positions of things
				m_ArrowHeight = m_ScaleHeight = m_BlackArrow.Height;
				// Footer rows: grey line, scale, grey line and arrows. These are exactly the rows
				// SetupInputBitmap draws below the histogram, so the strip fills the control's
				// client height.
				m_HistogramFooter = 1 + m_ScaleHeight + 1 + m_ArrowHeight;

				// create bitmaps
				m_HistogramBitmap = new GeBitmap();
				m_HistogramBitmap.Create(GeBitmap.GePixelFormat.PIXEL_FORMAT_RGBA, 32, m_InputBitmap.ClientSize.Width, m_InputBitmap.ClientSize.Height - m_HistogramFooter);
				m_InputSelectedBitmap = new GeBitmap();
				m_InputSelectedBitmap.Create(GeBitmap.GePixelFormat.PIXEL_FORMAT_RGBA, 32, m_InputBitmap.ClientSize.Width, m_InputBitmap.ClientSize.Height);

				// create histogram
				m_Histogram = new float[m_HistogramBitmap.Width];
				// With no original bitmap the histogram stays all zeros, FromHistogram is never
				// called, and auto-locate therefore reaches no threshold.
				if (m_ProcessingForm.OriginalBitmap() != null)
				{
					m_ProcessingForm.OriginalBitmap().Histogram(
						m_Histogram,
						false,
						ImaginaWorkspace.Instance.UseLuminanceForBrightness() ? GeBitmap.GeColourAttribute.ATTRIBUTE_LUMINANCE : GeBitmap.GeColourAttribute.ATTRIBUTE_BRIGHTNESS);

					// create histogram
					m_HistogramBitmap.FromHistogram(m_Histogram);
				}

				// create bitmap control
				m_InputBitmap.Image = new Bitmap(m_InputBitmap.ClientSize.Width, m_InputBitmap.ClientSize.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);

				// apply limits
				AutomaticallyClampInput();
			}
		}
	}
}
