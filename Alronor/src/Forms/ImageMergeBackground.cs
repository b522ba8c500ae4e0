/*
 * Merges the current image with a chosen background image, keying pixels by their distance from a
 * chroma key colour in hue, saturation and brightness. The constructor restores saved settings
 * from the workspace persistent state and takes a first argument snapshot. It then hands itself to
 * an ImageProcessingForm, which calls ProcessImage for previews and GatherArguments for fresh
 * snapshots. Previews merge a copy of the source with a background resized to match it. OK saves
 * the settings back and passes the static BackgroundProcessImage, which uses the full-size
 * background, to the processing form.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using Alronor.Forms;
using libimage.Managed;

namespace Alronor.Forms
{
	public class ImageMergeBackground : ImageProcessingParentForm
	{
		/// <summary>
		/// When silently is true, the constructor finishes by running the OK path itself, so
		/// settings are saved and the final processing starts without user input.
		/// </summary>
		public ImageMergeBackground(bool silently, GeBitmap bitmap, ImageRendering rendering, bool hdr, bool updateBitmapResources)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

    		RibbonPredefinedColorSchemes.ApplyOffice2007ColorTable(this);

			ImageManipulation.SetupSuperTooltips(m_ToolTip, this);

			// Fetch the old arguments
			m_MinimumHueLevel.Value = ImaginaWorkspace.Instance.PersistentState().m_MergeBackground.m_MinimumHueLevel;
			m_MaximumHueLevel.Value = ImaginaWorkspace.Instance.PersistentState().m_MergeBackground.m_MaximumHueLevel;
			m_MinimumSaturationLevel.Value = ImaginaWorkspace.Instance.PersistentState().m_MergeBackground.m_MinimumSaturationLevel;
			m_MaximumSaturationLevel.Value = ImaginaWorkspace.Instance.PersistentState().m_MergeBackground.m_MaximumSaturationLevel;
			m_MinimumBrightnessLevel.Value = ImaginaWorkspace.Instance.PersistentState().m_MergeBackground.m_MinimumBrightnessLevel;
			m_MaximumBrightnessLevel.Value = ImaginaWorkspace.Instance.PersistentState().m_MergeBackground.m_MaximumBrightnessLevel;

			m_BackgroundFileName = ImaginaWorkspace.Instance.PersistentState().m_MergeBackground.m_BackgroundFileName;

			// The colour is saved as byte channels and held as 0–1 floats, for example R = 255
			// gives 1.0 and R = 128 gives about 0.502; alpha is always forced to 1.
			Color colour = ImaginaWorkspace.Instance.PersistentState().m_MergeBackground.m_BackgroundColour;
            m_BackgroundColour.Red(((Single)colour.R) / 255.0f);
            m_BackgroundColour.Green(((Single)colour.G) / 255.0f);
            m_BackgroundColour.Blue(((Single)colour.B) / 255.0f);
            m_BackgroundColour.Alpha(1.0f);

			// Gives m_BackgroundBitmap a small placeholder, so the null checks in both merge paths
			// pass even before any background file is loaded.
			m_BackgroundBitmap.Create(GeBitmap.GePixelFormat.PIXEL_FORMAT_RGBA, 32, 32, 32);

			// Create the initial arguments
			m_LastArguments = GatherArguments() as ProcessArguments;
			// GatherArguments copies the update flag from m_LastArguments, so setting it here
			// makes every later snapshot carry the caller's value. The snapshot taken just above
			// still has the default of true.
			m_LastArguments.m_UpdateBitmapResources = updateBitmapResources;

			// A saved background path is reloaded only when it is non-empty; otherwise the
			// placeholder stays.
			if (m_BackgroundFileName.Length > 0)
				ReloadBackground(m_BackgroundFileName);

			// Create the processing form
			new ImageProcessingForm(this, silently, bitmap, new UpdateImageDelegate(ProcessImage), new ProcessArgumentsDelegate(GatherArguments), false, hdr, false, true, rendering.CompositeOrientation());
			
			if (silently)
				m_OK_Click(null, new EventArgs());
		}
		
		/// Clean up any resources being used.
		protected override void Dispose( bool disposing )
		{
			// The designer container and the background bitmaps are disposed here.
			if(disposing && components != null)
			{
				// The designer container owns components such as the tooltip.
				components.Dispose();
			}
			if (disposing)
			{
				// The resized copy and the source background are both disposed and nulled,
				// matching the checks in ReloadBackground and ResizeBackgroundBitmap.
				if (m_ResizedBackgroundBitmap != null)
				{
					m_ResizedBackgroundBitmap.Dispose();
					m_ResizedBackgroundBitmap = null;
				}

				if (m_BackgroundBitmap != null)
				{
					m_BackgroundBitmap.Dispose();
					m_BackgroundBitmap = null;
				}
			}
			base.Dispose(disposing);
		}
		
		#region Component Designer generated code
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ImageMergeBackground));
            this.m_OK = new DevComponents.DotNetBar.ButtonX();
            this.m_Cancel = new DevComponents.DotNetBar.ButtonX();
            this.m_DestinationPreview = new System.Windows.Forms.PictureBox();
            this.m_ToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.m_Reset = new DevComponents.DotNetBar.ButtonX();
            this.m_MaximumHueLevel = new DevComponents.DotNetBar.Controls.Slider();
            this.m_MinimumHueLevel = new DevComponents.DotNetBar.Controls.Slider();
            this.m_MaximumSaturationLevel = new DevComponents.DotNetBar.Controls.Slider();
            this.m_MaximumBrightnessLevel = new DevComponents.DotNetBar.Controls.Slider();
            this.m_Background = new DevComponents.DotNetBar.ButtonX();
            this.m_Colour = new DevComponents.DotNetBar.ButtonX();
            this.m_Auto = new DevComponents.DotNetBar.ButtonX();
            this.m_MinimumBrightnessLevel = new DevComponents.DotNetBar.Controls.Slider();
            this.m_MinimumSaturationLevel = new DevComponents.DotNetBar.Controls.Slider();
            this.groupBox3 = new DevComponents.DotNetBar.Controls.GroupPanel();
            this.labelX5 = new DevComponents.DotNetBar.LabelX();
            this.labelX6 = new DevComponents.DotNetBar.LabelX();
            this.labelX1 = new DevComponents.DotNetBar.LabelX();
            this.labelX2 = new DevComponents.DotNetBar.LabelX();
            this.m_EdgeLabel3 = new DevComponents.DotNetBar.LabelX();
            this.m_EdgeLabel1 = new DevComponents.DotNetBar.LabelX();
            this.label4 = new DevComponents.DotNetBar.LabelX();
            this.label3 = new DevComponents.DotNetBar.LabelX();
            this.labelX7 = new DevComponents.DotNetBar.LabelX();
            this.labelX8 = new DevComponents.DotNetBar.LabelX();
            this.m_How = new System.Windows.Forms.LinkLabel();
            this.m_What = new System.Windows.Forms.LinkLabel();
            this.m_WaitIcon = new System.Windows.Forms.PictureBox();
            this.m_HelpPanel = new DevComponents.DotNetBar.PanelEx();
            this.m_HelpText = new DevComponents.DotNetBar.LabelX();
            this.labelX4 = new DevComponents.DotNetBar.LabelX();
            this.labelX3 = new DevComponents.DotNetBar.LabelX();
            ((System.ComponentModel.ISupportInitialize)(this.m_DestinationPreview)).BeginInit();
            this.groupBox3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_WaitIcon)).BeginInit();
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
            this.m_OK.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.m_OK.TabIndex = 0;
            this.m_OK.Text = "OK";
            this.m_OK.Click += new System.EventHandler(this.m_OK_Click);
            // 
            // m_Cancel
            // 
            this.m_Cancel.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.m_Cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.m_Cancel.FocusCuesEnabled = false;
            this.m_Cancel.Location = new System.Drawing.Point(604, 44);
            this.m_Cancel.Name = "m_Cancel";
            this.m_Cancel.Size = new System.Drawing.Size(96, 24);
            this.m_Cancel.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.m_Cancel.TabIndex = 1;
            this.m_Cancel.Text = "Cancel";
            // 
            // m_DestinationPreview
            // 
            this.m_DestinationPreview.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_DestinationPreview.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.m_DestinationPreview.Location = new System.Drawing.Point(16, 15);
            this.m_DestinationPreview.Name = "m_DestinationPreview";
            this.m_DestinationPreview.Size = new System.Drawing.Size(272, 269);
            this.m_DestinationPreview.TabIndex = 9;
            this.m_DestinationPreview.TabStop = false;
            // 
            // m_Reset
            // 
            this.m_Reset.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.m_Reset.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.m_Reset.FocusCuesEnabled = false;
            this.m_Reset.Location = new System.Drawing.Point(604, 72);
            this.m_Reset.Name = "m_Reset";
            this.m_Reset.Size = new System.Drawing.Size(96, 24);
            this.m_Reset.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.m_Reset.TabIndex = 2;
            this.m_Reset.Text = "Reset";
            this.m_ToolTip.SetToolTip(this.m_Reset, "Reset adjustments back to default settings");
            this.m_Reset.Click += new System.EventHandler(this.ResetClick);
            // 
            // m_MaximumHueLevel
            // 
            this.m_MaximumHueLevel.BackColor = System.Drawing.Color.Transparent;
            this.m_MaximumHueLevel.BackgroundStyle.Class = "";
            this.m_MaximumHueLevel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.m_MaximumHueLevel.FocusCuesEnabled = false;
            this.m_MaximumHueLevel.LabelPosition = DevComponents.DotNetBar.eSliderLabelPosition.Top;
            this.m_MaximumHueLevel.Location = new System.Drawing.Point(52, 48);
            this.m_MaximumHueLevel.Name = "m_MaximumHueLevel";
            this.m_MaximumHueLevel.Size = new System.Drawing.Size(176, 29);
            this.m_MaximumHueLevel.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.m_MaximumHueLevel.TabIndex = 17;
            this.m_MaximumHueLevel.Tag = "";
            this.m_MaximumHueLevel.Text = "Maximum Hue Level";
            this.m_ToolTip.SetToolTip(this.m_MaximumHueLevel, "The distance in hue away from the chroma key colour at which feathering will end");
            this.m_MaximumHueLevel.Value = 50;
            this.m_MaximumHueLevel.ValueChanged += new System.EventHandler(this.DoMaximumHueChanged);
            // 
            // m_MinimumHueLevel
            // 
            this.m_MinimumHueLevel.BackColor = System.Drawing.Color.Transparent;
            this.m_MinimumHueLevel.BackgroundStyle.Class = "";
            this.m_MinimumHueLevel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.m_MinimumHueLevel.FocusCuesEnabled = false;
            this.m_MinimumHueLevel.LabelPosition = DevComponents.DotNetBar.eSliderLabelPosition.Top;
            this.m_MinimumHueLevel.Location = new System.Drawing.Point(52, 8);
            this.m_MinimumHueLevel.Name = "m_MinimumHueLevel";
            this.m_MinimumHueLevel.Size = new System.Drawing.Size(176, 30);
            this.m_MinimumHueLevel.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.m_MinimumHueLevel.TabIndex = 13;
            this.m_MinimumHueLevel.Tag = "";
            this.m_MinimumHueLevel.Text = "Minimum Hue Level";
            this.m_ToolTip.SetToolTip(this.m_MinimumHueLevel, "The distance in hue away from the chroma key colour at which feathering will begin" +
                    "");
            this.m_MinimumHueLevel.Value = 20;
            this.m_MinimumHueLevel.ValueChanged += new System.EventHandler(this.DoMinimumHueChanged);
            // 
            // m_MaximumSaturationLevel
            // 
            this.m_MaximumSaturationLevel.BackColor = System.Drawing.Color.Transparent;
            this.m_MaximumSaturationLevel.BackgroundStyle.Class = "";
            this.m_MaximumSaturationLevel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.m_MaximumSaturationLevel.FocusCuesEnabled = false;
            this.m_MaximumSaturationLevel.LabelPosition = DevComponents.DotNetBar.eSliderLabelPosition.Top;
            this.m_MaximumSaturationLevel.Location = new System.Drawing.Point(52, 88);
            this.m_MaximumSaturationLevel.Name = "m_MaximumSaturationLevel";
            this.m_MaximumSaturationLevel.Size = new System.Drawing.Size(176, 29);
            this.m_MaximumSaturationLevel.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.m_MaximumSaturationLevel.TabIndex = 23;
            this.m_MaximumSaturationLevel.Tag = "";
            this.m_MaximumSaturationLevel.Text = "Maximum Saturation Level";
            this.m_ToolTip.SetToolTip(this.m_MaximumSaturationLevel, "The distance in saturation away from the chroma key colour which will then favour" +
                    " the foreground");
            this.m_MaximumSaturationLevel.Value = 50;
            this.m_MaximumSaturationLevel.ValueChanged += new System.EventHandler(this.DoMaximumSaturationChanged);
            // 
            // m_MaximumBrightnessLevel
            // 
            this.m_MaximumBrightnessLevel.BackColor = System.Drawing.Color.Transparent;
            this.m_MaximumBrightnessLevel.BackgroundStyle.Class = "";
            this.m_MaximumBrightnessLevel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.m_MaximumBrightnessLevel.FocusCuesEnabled = false;
            this.m_MaximumBrightnessLevel.LabelPosition = DevComponents.DotNetBar.eSliderLabelPosition.Top;
            this.m_MaximumBrightnessLevel.Location = new System.Drawing.Point(52, 128);
            this.m_MaximumBrightnessLevel.Name = "m_MaximumBrightnessLevel";
            this.m_MaximumBrightnessLevel.Size = new System.Drawing.Size(176, 29);
            this.m_MaximumBrightnessLevel.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.m_MaximumBrightnessLevel.TabIndex = 29;
            this.m_MaximumBrightnessLevel.Tag = "";
            this.m_MaximumBrightnessLevel.Text = "Maximum Brightness Level";
            this.m_ToolTip.SetToolTip(this.m_MaximumBrightnessLevel, "The distance in brightness away from the chroma key colour which will then favour" +
                    " the foreground");
            this.m_MaximumBrightnessLevel.Value = 50;
            this.m_MaximumBrightnessLevel.ValueChanged += new System.EventHandler(this.DoMaximumBrightnessChanged);
            // 
            // m_Background
            // 
            this.m_Background.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.m_Background.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.m_Background.FocusCuesEnabled = false;
            this.m_Background.Location = new System.Drawing.Point(604, 100);
            this.m_Background.Name = "m_Background";
            this.m_Background.Size = new System.Drawing.Size(96, 24);
            this.m_Background.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.m_Background.TabIndex = 33;
            this.m_Background.Text = "Background";
            this.m_ToolTip.SetToolTip(this.m_Background, "Select the image file to act as the background");
            this.m_Background.Click += new System.EventHandler(this.DoBackground);
            // 
            // m_Colour
            // 
            this.m_Colour.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.m_Colour.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.m_Colour.FocusCuesEnabled = false;
            this.m_Colour.Location = new System.Drawing.Point(604, 128);
            this.m_Colour.Name = "m_Colour";
            this.m_Colour.Size = new System.Drawing.Size(96, 24);
            this.m_Colour.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.m_Colour.TabIndex = 34;
            this.m_Colour.Text = "Colour";
            this.m_ToolTip.SetToolTip(this.m_Colour, "Choose the colour to act as the chroma key");
            this.m_Colour.Click += new System.EventHandler(this.DoColour);
            // 
            // m_Auto
            // 
            this.m_Auto.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.m_Auto.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.m_Auto.Enabled = false;
            this.m_Auto.FocusCuesEnabled = false;
            this.m_Auto.Location = new System.Drawing.Point(604, 156);
            this.m_Auto.Name = "m_Auto";
            this.m_Auto.Size = new System.Drawing.Size(96, 24);
            this.m_Auto.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.m_Auto.TabIndex = 35;
            this.m_Auto.Text = "Auto";
            this.m_ToolTip.SetToolTip(this.m_Auto, "Intelligently guess the colour to act as the chroma key");
            this.m_Auto.Click += new System.EventHandler(this.DoAuto);
            // 
            // m_MinimumBrightnessLevel
            // 
            this.m_MinimumBrightnessLevel.BackColor = System.Drawing.Color.Transparent;
            this.m_MinimumBrightnessLevel.BackgroundStyle.Class = "";
            this.m_MinimumBrightnessLevel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.m_MinimumBrightnessLevel.Enabled = false;
            this.m_MinimumBrightnessLevel.FocusCuesEnabled = false;
            this.m_MinimumBrightnessLevel.LabelPosition = DevComponents.DotNetBar.eSliderLabelPosition.Top;
            this.m_MinimumBrightnessLevel.Location = new System.Drawing.Point(359, 358);
            this.m_MinimumBrightnessLevel.Name = "m_MinimumBrightnessLevel";
            this.m_MinimumBrightnessLevel.Size = new System.Drawing.Size(176, 30);
            this.m_MinimumBrightnessLevel.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.m_MinimumBrightnessLevel.TabIndex = 26;
            this.m_MinimumBrightnessLevel.Tag = "";
            this.m_MinimumBrightnessLevel.Text = "Minimum Brightness Level";
            this.m_ToolTip.SetToolTip(this.m_MinimumBrightnessLevel, "The distance in brightness away from the chroma key colour at which feathering wil" +
                    "l begin");
            this.m_MinimumBrightnessLevel.Value = 20;
            this.m_MinimumBrightnessLevel.Visible = false;
            // 
            // m_MinimumSaturationLevel
            // 
            this.m_MinimumSaturationLevel.BackColor = System.Drawing.Color.Transparent;
            this.m_MinimumSaturationLevel.BackgroundStyle.Class = "";
            this.m_MinimumSaturationLevel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.m_MinimumSaturationLevel.Enabled = false;
            this.m_MinimumSaturationLevel.FocusCuesEnabled = false;
            this.m_MinimumSaturationLevel.LabelPosition = DevComponents.DotNetBar.eSliderLabelPosition.Top;
            this.m_MinimumSaturationLevel.Location = new System.Drawing.Point(360, 320);
            this.m_MinimumSaturationLevel.Name = "m_MinimumSaturationLevel";
            this.m_MinimumSaturationLevel.Size = new System.Drawing.Size(176, 30);
            this.m_MinimumSaturationLevel.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.m_MinimumSaturationLevel.TabIndex = 20;
            this.m_MinimumSaturationLevel.Tag = "";
            this.m_MinimumSaturationLevel.Text = "Minimum Saturation Level";
            this.m_ToolTip.SetToolTip(this.m_MinimumSaturationLevel, "The distance in saturation away from the chroma key colour at which feathering w" +
                    "ill begin");
            this.m_MinimumSaturationLevel.Value = 20;
            this.m_MinimumSaturationLevel.Visible = false;
            // 
            // groupBox3
            // 
            this.groupBox3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox3.CanvasColor = System.Drawing.SystemColors.Control;
            this.groupBox3.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.groupBox3.Controls.Add(this.labelX5);
            this.groupBox3.Controls.Add(this.labelX6);
            this.groupBox3.Controls.Add(this.m_MaximumBrightnessLevel);
            this.groupBox3.Controls.Add(this.labelX1);
            this.groupBox3.Controls.Add(this.labelX2);
            this.groupBox3.Controls.Add(this.m_MaximumSaturationLevel);
            this.groupBox3.Controls.Add(this.m_EdgeLabel3);
            this.groupBox3.Controls.Add(this.m_EdgeLabel1);
            this.groupBox3.Controls.Add(this.m_MaximumHueLevel);
            this.groupBox3.Controls.Add(this.label4);
            this.groupBox3.Controls.Add(this.label3);
            this.groupBox3.Controls.Add(this.m_MinimumHueLevel);
            this.groupBox3.Location = new System.Drawing.Point(304, 16);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(284, 184);
            // 
            // 
            // 
            this.groupBox3.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.groupBox3.Style.BackColorGradientAngle = 90;
            this.groupBox3.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.groupBox3.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupBox3.Style.BorderBottomWidth = 1;
            this.groupBox3.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.groupBox3.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupBox3.Style.BorderLeftWidth = 1;
            this.groupBox3.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupBox3.Style.BorderRightWidth = 1;
            this.groupBox3.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupBox3.Style.BorderTopWidth = 1;
            this.groupBox3.Style.Class = "";
            this.groupBox3.Style.CornerDiameter = 4;
            this.groupBox3.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.groupBox3.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
            this.groupBox3.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.groupBox3.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
            // 
            // 
            // 
            this.groupBox3.StyleMouseDown.Class = "";
            this.groupBox3.StyleMouseDown.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            // 
            // 
            // 
            this.groupBox3.StyleMouseOver.Class = "";
            this.groupBox3.StyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.groupBox3.TabIndex = 20;
            this.groupBox3.Text = "Merge Properties";
            // 
            // labelX5
            // 
            this.labelX5.BackColor = System.Drawing.Color.Transparent;
            // 
            // 
            // 
            this.labelX5.BackgroundStyle.Class = "";
            this.labelX5.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX5.Location = new System.Drawing.Point(236, 139);
            this.labelX5.Name = "labelX5";
            this.labelX5.Size = new System.Drawing.Size(40, 15);
            this.labelX5.TabIndex = 30;
            this.labelX5.Text = "High";
            // 
            // labelX6
            // 
            this.labelX6.BackColor = System.Drawing.Color.Transparent;
            // 
            // 
            // 
            this.labelX6.BackgroundStyle.Class = "";
            this.labelX6.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX6.Location = new System.Drawing.Point(4, 140);
            this.labelX6.Name = "labelX6";
            this.labelX6.Size = new System.Drawing.Size(40, 15);
            this.labelX6.TabIndex = 28;
            this.labelX6.Text = "Low";
            this.labelX6.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // labelX1
            // 
            this.labelX1.BackColor = System.Drawing.Color.Transparent;
            // 
            // 
            // 
            this.labelX1.BackgroundStyle.Class = "";
            this.labelX1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX1.Location = new System.Drawing.Point(236, 99);
            this.labelX1.Name = "labelX1";
            this.labelX1.Size = new System.Drawing.Size(40, 15);
            this.labelX1.TabIndex = 24;
            this.labelX1.Text = "High";
            // 
            // labelX2
            // 
            this.labelX2.BackColor = System.Drawing.Color.Transparent;
            // 
            // 
            // 
            this.labelX2.BackgroundStyle.Class = "";
            this.labelX2.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX2.Location = new System.Drawing.Point(4, 100);
            this.labelX2.Name = "labelX2";
            this.labelX2.Size = new System.Drawing.Size(40, 15);
            this.labelX2.TabIndex = 22;
            this.labelX2.Text = "Low";
            this.labelX2.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // m_EdgeLabel3
            // 
            this.m_EdgeLabel3.BackColor = System.Drawing.Color.Transparent;
            // 
            // 
            // 
            this.m_EdgeLabel3.BackgroundStyle.Class = "";
            this.m_EdgeLabel3.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.m_EdgeLabel3.Location = new System.Drawing.Point(236, 59);
            this.m_EdgeLabel3.Name = "m_EdgeLabel3";
            this.m_EdgeLabel3.Size = new System.Drawing.Size(40, 15);
            this.m_EdgeLabel3.TabIndex = 18;
            this.m_EdgeLabel3.Text = "High";
            // 
            // m_EdgeLabel1
            // 
            this.m_EdgeLabel1.BackColor = System.Drawing.Color.Transparent;
            // 
            // 
            // 
            this.m_EdgeLabel1.BackgroundStyle.Class = "";
            this.m_EdgeLabel1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.m_EdgeLabel1.Location = new System.Drawing.Point(4, 60);
            this.m_EdgeLabel1.Name = "m_EdgeLabel1";
            this.m_EdgeLabel1.Size = new System.Drawing.Size(40, 15);
            this.m_EdgeLabel1.TabIndex = 16;
            this.m_EdgeLabel1.Text = "Low";
            this.m_EdgeLabel1.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // label4
            // 
            this.label4.BackColor = System.Drawing.Color.Transparent;
            // 
            // 
            // 
            this.label4.BackgroundStyle.Class = "";
            this.label4.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.label4.Location = new System.Drawing.Point(236, 20);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(40, 14);
            this.label4.TabIndex = 14;
            this.label4.Text = "High";
            // 
            // label3
            // 
            this.label3.BackColor = System.Drawing.Color.Transparent;
            // 
            // 
            // 
            this.label3.BackgroundStyle.Class = "";
            this.label3.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.label3.Location = new System.Drawing.Point(4, 20);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(40, 14);
            this.label3.TabIndex = 12;
            this.label3.Text = "Low";
            this.label3.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // labelX7
            // 
            this.labelX7.BackColor = System.Drawing.Color.Transparent;
            // 
            // 
            // 
            this.labelX7.BackgroundStyle.Class = "";
            this.labelX7.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX7.Enabled = false;
            this.labelX7.Location = new System.Drawing.Point(543, 370);
            this.labelX7.Name = "labelX7";
            this.labelX7.Size = new System.Drawing.Size(40, 14);
            this.labelX7.TabIndex = 27;
            this.labelX7.Text = "High";
            this.labelX7.Visible = false;
            // 
            // labelX8
            // 
            this.labelX8.BackColor = System.Drawing.Color.Transparent;
            // 
            // 
            // 
            this.labelX8.BackgroundStyle.Class = "";
            this.labelX8.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX8.Enabled = false;
            this.labelX8.Location = new System.Drawing.Point(311, 370);
            this.labelX8.Name = "labelX8";
            this.labelX8.Size = new System.Drawing.Size(40, 14);
            this.labelX8.TabIndex = 25;
            this.labelX8.Text = "Low";
            this.labelX8.TextAlignment = System.Drawing.StringAlignment.Far;
            this.labelX8.Visible = false;
            // 
            // m_How
            // 
            this.m_How.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.m_How.AutoSize = true;
            this.m_How.BackColor = System.Drawing.Color.Transparent;
            this.m_How.Enabled = false;
            this.m_How.Location = new System.Drawing.Point(604, 210);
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
            this.m_What.Enabled = false;
            this.m_What.Location = new System.Drawing.Point(604, 192);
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
            this.m_WaitIcon.Location = new System.Drawing.Point(668, 451);
            this.m_WaitIcon.Name = "m_WaitIcon";
            this.m_WaitIcon.Size = new System.Drawing.Size(32, 30);
            this.m_WaitIcon.TabIndex = 29;
            this.m_WaitIcon.TabStop = false;
            // 
            // m_HelpPanel
            // 
            this.m_HelpPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_HelpPanel.CanvasColor = System.Drawing.SystemColors.Control;
            this.m_HelpPanel.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.m_HelpPanel.Controls.Add(this.m_HelpText);
            this.m_HelpPanel.Location = new System.Drawing.Point(16, 320);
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
            this.m_HelpPanel.TabIndex = 32;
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
            this.m_HelpText.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.m_HelpText.TabIndex = 11;
            this.m_HelpText.Text = "This feature will merge this image with a background image of your choice using th" +
                "e properties that you specify.";
            this.m_HelpText.TextLineAlignment = System.Drawing.StringAlignment.Near;
            this.m_HelpText.WordWrap = true;
            // 
            // labelX4
            // 
            this.labelX4.BackColor = System.Drawing.Color.Transparent;
            // 
            // 
            // 
            this.labelX4.BackgroundStyle.Class = "";
            this.labelX4.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX4.Enabled = false;
            this.labelX4.Location = new System.Drawing.Point(312, 332);
            this.labelX4.Name = "labelX4";
            this.labelX4.Size = new System.Drawing.Size(40, 14);
            this.labelX4.TabIndex = 19;
            this.labelX4.Text = "Low";
            this.labelX4.TextAlignment = System.Drawing.StringAlignment.Far;
            this.labelX4.Visible = false;
            // 
            // labelX3
            // 
            this.labelX3.BackColor = System.Drawing.Color.Transparent;
            // 
            // 
            // 
            this.labelX3.BackgroundStyle.Class = "";
            this.labelX3.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX3.Enabled = false;
            this.labelX3.Location = new System.Drawing.Point(544, 332);
            this.labelX3.Name = "labelX3";
            this.labelX3.Size = new System.Drawing.Size(40, 14);
            this.labelX3.TabIndex = 21;
            this.labelX3.Text = "High";
            this.labelX3.Visible = false;
            // 
            // ImageMergeBackground
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(714, 494);
            this.ControlBox = false;
            this.Controls.Add(this.m_Auto);
            this.Controls.Add(this.m_Colour);
            this.Controls.Add(this.m_Background);
            this.Controls.Add(this.labelX7);
            this.Controls.Add(this.m_HelpPanel);
            this.Controls.Add(this.labelX8);
            this.Controls.Add(this.m_WaitIcon);
            this.Controls.Add(this.m_MinimumBrightnessLevel);
            this.Controls.Add(this.m_How);
            this.Controls.Add(this.m_What);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.m_Reset);
            this.Controls.Add(this.labelX3);
            this.Controls.Add(this.m_DestinationPreview);
            this.Controls.Add(this.labelX4);
            this.Controls.Add(this.m_Cancel);
            this.Controls.Add(this.m_MinimumSaturationLevel);
            this.Controls.Add(this.m_OK);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimizeBox = false;
            this.Name = "ImageMergeBackground";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Merge Background";
            ((System.ComponentModel.ISupportInitialize)(this.m_DestinationPreview)).EndInit();
            this.groupBox3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_WaitIcon)).EndInit();
            this.m_HelpPanel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
		}
		#endregion

		private IContainer components;

		private ButtonX m_OK;
		private ButtonX m_Cancel;
		private PictureBox m_DestinationPreview;
		private ToolTip m_ToolTip;
		private ButtonX m_Reset;
		private DevComponents.DotNetBar.Controls.GroupPanel groupBox3;
		private LabelX m_EdgeLabel3;
		private LabelX m_EdgeLabel1;
		private DevComponents.DotNetBar.Controls.Slider m_MaximumHueLevel;
		private LabelX label4;
		private LabelX label3;
		private DevComponents.DotNetBar.Controls.Slider m_MinimumHueLevel;
		private LinkLabel m_How;
		private LinkLabel m_What;
		private PictureBox m_WaitIcon;
		private PanelEx m_HelpPanel;
		private LabelX m_HelpText;
		private LabelX labelX1;
		private LabelX labelX2;
		private DevComponents.DotNetBar.Controls.Slider m_MaximumSaturationLevel;
		private LabelX labelX5;
		private LabelX labelX6;
		private DevComponents.DotNetBar.Controls.Slider m_MaximumBrightnessLevel;
		private ButtonX m_Background;
		private ButtonX m_Colour;
		private ButtonX m_Auto;
		private LabelX labelX7;
		private LabelX labelX8;
		/// <summary>
		/// These two sliders are hidden and disabled by the designer. Their values are still saved,
		/// gathered and compared, but neither merge call passes them to MergeBackground.
		/// </summary>
		private DevComponents.DotNetBar.Controls.Slider m_MinimumBrightnessLevel;
		private DevComponents.DotNetBar.Controls.Slider m_MinimumSaturationLevel;
		private LabelX labelX4;
		private LabelX labelX3;

		/// <summary>
		/// A snapshot of the settings that a processing pass works from. Its default levels of 5
		/// and 25 match the values ResetClick applies.
		/// </summary>
		public class ProcessArguments
		{
			/// <summary>
			/// Compares only the six slider levels, not the background bitmap, colour or update
			/// flag. A background or colour change therefore needs force set to true to be
			/// reprocessed.
			/// </summary>
			public bool SameAs(ProcessArguments rhs)
			{
				return
					m_MinimumHueLevel == rhs.m_MinimumHueLevel &&
					m_MaximumHueLevel == rhs.m_MaximumHueLevel &&
					m_MinimumSaturationLevel == rhs.m_MinimumSaturationLevel &&
					m_MaximumSaturationLevel == rhs.m_MaximumSaturationLevel &&
					m_MinimumBrightnessLevel == rhs.m_MinimumBrightnessLevel &&
					m_MaximumBrightnessLevel == rhs.m_MaximumBrightnessLevel;
			}

			public bool m_UpdateBitmapResources = true;
			public int m_MinimumHueLevel = 5;
			public int m_MaximumHueLevel = 25;
			public int m_MinimumSaturationLevel = 5;
			public int m_MaximumSaturationLevel = 25;
			public int m_MinimumBrightnessLevel = 5;
			public int m_MaximumBrightnessLevel = 25;
			public GeBitmap m_BackgroundBitmap = null;
			public GeRGBAHDR m_BackgroundColour;
		}

		/// <summary>
		/// Saves the settings before handing a fresh snapshot and the static background delegates
		/// to the processing form.
		/// </summary>
		private void m_OK_Click(object sender, EventArgs e)
		{
			// Update the persistent controls
			ImaginaWorkspace.Instance.PersistentState().m_MergeBackground.m_MinimumHueLevel = m_MinimumHueLevel.Value;
			ImaginaWorkspace.Instance.PersistentState().m_MergeBackground.m_MaximumHueLevel = m_MaximumHueLevel.Value;
			ImaginaWorkspace.Instance.PersistentState().m_MergeBackground.m_MinimumSaturationLevel = m_MinimumSaturationLevel.Value;
			ImaginaWorkspace.Instance.PersistentState().m_MergeBackground.m_MaximumSaturationLevel = m_MaximumSaturationLevel.Value;
			ImaginaWorkspace.Instance.PersistentState().m_MergeBackground.m_MinimumBrightnessLevel = m_MinimumBrightnessLevel.Value;
			ImaginaWorkspace.Instance.PersistentState().m_MergeBackground.m_MaximumBrightnessLevel = m_MaximumBrightnessLevel.Value;

			ImaginaWorkspace.Instance.PersistentState().m_MergeBackground.m_BackgroundFileName = m_BackgroundFileName;

			// Converts the float colour back to packed ARGB so it can be stored as a
			// System.Drawing.Color.
			GeRGBA c = new GeRGBA(m_BackgroundColour.Red(), m_BackgroundColour.Green(), m_BackgroundColour.Blue(), 1.0f);
			ImaginaWorkspace.Instance.PersistentState().m_MergeBackground.m_BackgroundColour = Color.FromArgb(c.AsARGB());

			// Get the processing form to execute the background version of the processing
			m_ProcessingForm.OKClick(GatherArguments(), new BackgroundProcessImageDelegate(BackgroundProcessImage), new CancelProcessImageDelegate(CancelProcessImage));
		}

		/// <summary>
		/// Being static, this works only from the snapshot it is given. It merges the full-size
		/// background, not the resized preview copy.
		/// </summary>
		public static bool BackgroundProcessImage(GeBitmap bitmap, object baseArguments)
		{
			ProcessArguments arguments = baseArguments as ProcessArguments;

			Single hueScale = 0.01f;
			// Each slider step is worth 0.01 for hue and 0.008 for the lower saturation and
			// brightness bound. For example, a maximum saturation of 25 is passed as 0.2 and 0.25.
			Single satScale = hueScale * 0.8f;

			// Make sure the background bitmap is setup
			if (arguments.m_BackgroundBitmap != null)
			{
				// Do the processing
				if (!bitmap.MergeBackground(arguments.m_BackgroundBitmap, arguments.m_BackgroundColour, arguments.m_MinimumHueLevel * hueScale, arguments.m_MaximumHueLevel * hueScale, arguments.m_MaximumSaturationLevel * satScale, arguments.m_MaximumSaturationLevel * hueScale, arguments.m_MaximumBrightnessLevel * satScale, arguments.m_MaximumBrightnessLevel * hueScale))
					return false;

				if (arguments.m_UpdateBitmapResources)
					ImaginaWorkspace.Instance.UpdateBitmapResources();
			}

			// Returns false only when MergeBackground fails; with no background bitmap it returns
			// true and leaves the image unchanged.
			return true;
		}

		public static bool CancelProcessImage(GeBitmap bitmap)
		{
			// Forwards cancellation to the bitmap being processed and returns its result.
			return bitmap.Cancel();
		}

		public object GatherArguments()
		{
			ProcessArguments arguments = new ProcessArguments();

			arguments.m_MinimumHueLevel = m_MinimumHueLevel.Value;
			arguments.m_MaximumHueLevel = m_MaximumHueLevel.Value;
			arguments.m_MinimumSaturationLevel = m_MinimumSaturationLevel.Value;
			arguments.m_MaximumSaturationLevel = m_MaximumSaturationLevel.Value;
			arguments.m_MinimumBrightnessLevel = m_MinimumBrightnessLevel.Value;
			arguments.m_MaximumBrightnessLevel = m_MaximumBrightnessLevel.Value;

			// The bitmap reference is shared, not copied, so a snapshot still holds the old bitmap
			// after ReloadBackground disposes it.
			arguments.m_BackgroundBitmap = m_BackgroundBitmap;
			arguments.m_BackgroundColour = m_BackgroundColour;
			arguments.m_UpdateBitmapResources = m_LastArguments.m_UpdateBitmapResources;

			return arguments;
		}

		/// <summary>
		/// Runs a preview pass only when forced or when a slider level differs from the last
		/// snapshot; a skipped pass reports true.
		/// </summary>
		public bool ProcessImage(ImageProcessor processor, ScalingArguments scalingArguments, bool force)
		{
			ProcessArguments arguments = GatherArguments() as ProcessArguments;

			if (force || !arguments.SameAs(m_LastArguments))
			{
				// Remember the settings
				m_LastArguments = arguments;

				return processor.Process(null, new ProcessImageDelegate(ProcessImage), arguments, scalingArguments);
			}

			return true;
		}

		public bool ProcessImage(ProcessImageContainer processImageContainer)
		{
			// A missing or invalid source is treated as success with nothing to do.
			if (processImageContainer.m_SourceBitmap != null && processImageContainer.m_SourceBitmap.IsValid)
			{
				// Create the source and destination bitmaps from the version of the bitmap passed
				GeBitmap sourceBitmap = null;
				// The source is copied under its own lock, so the merge never writes into the
				// shared source bitmap.
				lock (processImageContainer.m_SourceBitmap)
				{
					sourceBitmap = new GeBitmap(processImageContainer.m_SourceBitmap);
				}

				if (sourceBitmap != null && sourceBitmap.IsValid)
				{
					// Fetch any selected region points
					int regionLeft = -1, regionTop = -1, regionRight = -1, regionBottom = -1;
					// The -1 values are replaced by the visible portion of the preview, and the
					// merge is limited to that region.
					m_ProcessingForm.GetVisiblePortion(ref regionLeft, ref regionTop, ref regionRight, ref regionBottom, true, sourceBitmap);

					// Cast the arguments back to what we expect
					ProcessArguments arguments = processImageContainer.m_ProcessingArguments as ProcessArguments;

					Single hueScale = 0.01f;
					Single satScale = hueScale * 0.8f;

					// Make sure the background bitmap is setup
					if (arguments.m_BackgroundBitmap != null)
					{
						// Resize the background to the current foreground size
						ResizeBackgroundBitmap(sourceBitmap);

						// Do the processing
						if (!sourceBitmap.MergeBackground(m_ResizedBackgroundBitmap, arguments.m_BackgroundColour, arguments.m_MinimumHueLevel * hueScale, arguments.m_MaximumHueLevel * hueScale, arguments.m_MaximumSaturationLevel * satScale, arguments.m_MaximumSaturationLevel * hueScale, arguments.m_MaximumBrightnessLevel * satScale, arguments.m_MaximumBrightnessLevel * hueScale, regionLeft, regionTop, regionRight, regionBottom))
							return false;

						// Update the processed bitmap
						return m_ProcessingForm.UpdateProcessedBitmap(sourceBitmap);
					}
					else
						return m_ProcessingForm.UpdateProcessedBitmap(sourceBitmap);
				}
			}

			return true;
		}

		/// <summary>
		/// The six sliders are set between BlockProperties and UnblockProperties, then one unforced
		/// ProcessImage follows, which SameAs skips if the values were already the defaults.
		/// </summary>
		private void ResetClick(object sender, EventArgs e)
		{
			// Set the controls
			m_ProcessingForm.BlockProperties();

			m_MinimumHueLevel.Value = 5;
			m_MaximumHueLevel.Value = 25;
			m_MinimumSaturationLevel.Value = 5;
			m_MaximumSaturationLevel.Value = 25;
			m_MinimumBrightnessLevel.Value = 5;
			m_MaximumBrightnessLevel.Value = 25;

			m_ProcessingForm.UnblockProperties();

			// Update
			m_ProcessingForm.ProcessImage(null, false);
		}

		/// <summary>
		/// Whatever path OpenFile returns is loaded at once. The update is forced because SameAs
		/// ignores the background.
		/// </summary>
		private void DoBackground(object sender, EventArgs e)
		{
			m_BackgroundFileName = ImaginaWorkspace.Instance.OpenFile(false, "");

			ReloadBackground(m_BackgroundFileName);

			// Update
			m_ProcessingForm.ProcessImage(null, true);
		}

		private void ReloadBackground(String fileName)
		{
			// The resized cache is dropped as well. Otherwise a cache of the same size would keep
			// showing the old background.
			if (m_ResizedBackgroundBitmap != null)
			{
				m_ResizedBackgroundBitmap.Dispose();
				m_ResizedBackgroundBitmap = null;
			}

			if (m_BackgroundBitmap != null)
			{
				m_BackgroundBitmap.Dispose();
				m_BackgroundBitmap = null;
			}

			m_BackgroundBitmap = new GeBitmap(fileName);
		}

		/// <summary>
		/// Rebuilds the cache with bilinear filtering only when it is absent or differs in size.
		/// For example, a 400x300 source followed by an 800x600 one rebuilds it, while a second
		/// 400x300 pass reuses it.
		/// </summary>
		private void ResizeBackgroundBitmap(GeBitmap bitmap)
		{
			if (m_ResizedBackgroundBitmap == null || m_ResizedBackgroundBitmap.Width != bitmap.Width || m_ResizedBackgroundBitmap.Height != bitmap.Height)
			{
				if (m_ResizedBackgroundBitmap != null)
				{
					m_ResizedBackgroundBitmap.Dispose();
					m_ResizedBackgroundBitmap = null;
				}

				m_ResizedBackgroundBitmap = new GeBitmap(m_BackgroundBitmap, bitmap.Width, bitmap.Height, GeBitmap.GeResizeMethod.RESIZE_BILINEAR_FILTER);
			}
		}

		GeBitmap m_ResizedBackgroundBitmap = null;


		private void DoColour(object sender, EventArgs e)
		{
			// Prompt using the standard colour form
			ColorDialog colorForm = new ColorDialog();
			colorForm.AllowFullOpen = true;
			colorForm.AnyColor = true;
			colorForm.FullOpen = true;
			colorForm.SolidColorOnly = false;

			// Seeds the dialog with the current key colour, converted from floats to packed ARGB.
			GeRGBA backgroundColour = new GeRGBA(m_BackgroundColour.Red(), m_BackgroundColour.Green(), m_BackgroundColour.Blue(), 1.0f);
			colorForm.Color = Color.FromArgb(backgroundColour.AsARGB());

			// Show the dialog
			if (colorForm.ShowDialog() == DialogResult.OK)
			{
                m_BackgroundColour.Red(((Single)colorForm.Color.R) / 255.0f);
                m_BackgroundColour.Green(((Single)colorForm.Color.G) / 255.0f);
                m_BackgroundColour.Blue(((Single)colorForm.Color.B) / 255.0f);
                // Alpha is forced to 1 whatever the dialog returns, and the update is forced
                // because SameAs ignores colour.
                m_BackgroundColour.Alpha(1.0f);

				// Force an update
				m_ProcessingForm.ProcessImage(null, true);
			}
		}

		/// <summary>
		/// Does nothing; the Auto button is created disabled.
		/// </summary>
		private void DoAuto(object sender, EventArgs e)
		{
		}


		/// <summary>
		/// Only the four visible sliders refresh their captions this way, for example "Minimum Hue
		/// Level 20".
		/// </summary>
		private void DoMinimumHueChanged(object sender, EventArgs e)
		{
			m_MinimumHueLevel.Text = "Minimum Hue Level " + m_MinimumHueLevel.Value;
		}

		private void DoMaximumHueChanged(object sender, EventArgs e)
		{
			m_MaximumHueLevel.Text = "Maximum Hue Level " + m_MaximumHueLevel.Value;
		}

		private void DoMaximumSaturationChanged(object sender, EventArgs e)
		{
			m_MaximumSaturationLevel.Text = "Maximum Saturation Level " + m_MaximumSaturationLevel.Value;
		}

		private void DoMaximumBrightnessChanged(object sender, EventArgs e)
		{
			m_MaximumBrightnessLevel.Text = "Maximum Brightness Level " + m_MaximumBrightnessLevel.Value;
		}

		private GeBitmap m_BackgroundBitmap = new GeBitmap();
		/// <summary>
		/// Set from persistent state in the constructor and replaced by DoBackground; saved back on
		/// OK.
		/// </summary>
		private String m_BackgroundFileName;
		private GeRGBAHDR m_BackgroundColour;
 		/// <summary>
 		/// Starts as a default snapshot so GatherArguments can read the update flag during
 		/// construction; afterwards it holds the last previewed settings.
 		/// </summary>
 		private ProcessArguments m_LastArguments = new ProcessArguments();
	}
}
