/*
 * Runs a colour-adjustment dialog with two modes: a basic mode (temperature, saturation, preserve
 * white) and an advanced mode (hue, saturation, red/green/blue balance). The constructor restores
 * the sliders from the workspace's persistent state and creates an ImageProcessingForm that calls
 * back into GatherArguments for the current settings and ProcessImage for previews. Preview
 * requests compare fresh arguments with m_LastArguments and re-run only on a change or when
 * forced; the worker callback then adjusts a copy of the visible part of the source bitmap. OK
 * saves the active mode's settings and passes the static BackgroundProcessImage and
 * CancelProcessImage to the processing form.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.Text;
using System.Windows.Forms;
using libimage.Managed;

using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;

namespace Alronor.Forms
{
	public class ImageColourControl : ImageProcessingParentForm
	{
		private System.ComponentModel.IContainer components;
		private DevComponents.DotNetBar.ButtonX m_OK;
		private DevComponents.DotNetBar.ButtonX m_Cancel;
		private System.Windows.Forms.PictureBox m_DestinationPreview;
		private System.Windows.Forms.ToolTip m_ToolTip;
		private DevComponents.DotNetBar.LabelX label8;
		private DevComponents.DotNetBar.LabelX label9;
		private DevComponents.DotNetBar.Controls.Slider m_ColourTemperature;
		private DevComponents.DotNetBar.LabelX label5;
		private DevComponents.DotNetBar.LabelX label6;
		private DevComponents.DotNetBar.Controls.Slider m_ColourSaturation;
		private DevComponents.DotNetBar.ButtonX m_Reset;
		private DevComponents.DotNetBar.Controls.GroupPanel m_BasicControls;
		private DevComponents.DotNetBar.ButtonX m_Advanced;
		private DevComponents.DotNetBar.Controls.GroupPanel m_AdvancedControls;
		private DevComponents.DotNetBar.Controls.Slider m_Red;
		private DevComponents.DotNetBar.LabelX label3;
		private DevComponents.DotNetBar.LabelX label4;
		private DevComponents.DotNetBar.LabelX label11;
		private DevComponents.DotNetBar.LabelX label12;
		private DevComponents.DotNetBar.Controls.Slider m_Green;
		private DevComponents.DotNetBar.Controls.Slider m_Saturation;
		private DevComponents.DotNetBar.LabelX label21;
		private DevComponents.DotNetBar.LabelX label22;
		private DevComponents.DotNetBar.Controls.Slider m_Blue;
		private DevComponents.DotNetBar.LabelX label15;
		private DevComponents.DotNetBar.LabelX label16;
		private DevComponents.DotNetBar.LabelX label17;
		private DevComponents.DotNetBar.LabelX label18;
		private DevComponents.DotNetBar.Controls.Slider m_Hue;
		private System.Windows.Forms.LinkLabel m_How;
		private System.Windows.Forms.LinkLabel m_What;
		private System.Windows.Forms.PictureBox m_WaitIcon;
		/// <summary>
		/// True while the advanced panel is shown; it picks which sliders drive processing and
		/// which persisted values OK writes back.
		/// </summary>
		private bool m_UsingAdvancedControls;
		private DevComponents.DotNetBar.PanelEx m_HelpPanel;
		private DevComponents.DotNetBar.LabelX m_HelpText;
		private DevComponents.DotNetBar.Controls.CheckBoxX m_PreserveWhite;

		///////////////////////////////////////////
		// Create and Destroy
		///////////////////////////////////////////
		public ImageColourControl(bool silently, GeBitmap bitmap, ImageRendering rendering, bool hdr, bool updateBitmapResources)
		{
			InitializeComponent();

			// Set the colours
			RibbonPredefinedColorSchemes.ApplyOffice2007ColorTable(this);

			// Set the tooltips
			ImageManipulation.SetupSuperTooltips(m_ToolTip, this);

			// Restore the controls
			m_ColourSaturation.Value = (int)(ImaginaWorkspace.Instance.PersistentState().m_ColourSaturation * 100.0f);
			// Persisted values are fractions and sliders hold them times 100, so a stored 0.25
			// shows as 25 on a slider that runs from -100.
			m_ColourTemperature.Value = (int)(ImaginaWorkspace.Instance.PersistentState().m_ColourTemperature * 100.0f);
			m_Hue.Value = (int)(ImaginaWorkspace.Instance.PersistentState().m_ColourHue * 100.0f);
			// Both saturation sliders restore from the same stored m_ColourSaturation, so basic
			// and advanced modes share one saved saturation.
			m_Saturation.Value = (int)(ImaginaWorkspace.Instance.PersistentState().m_ColourSaturation * 100.0f);
			m_Red.Value = (int)(ImaginaWorkspace.Instance.PersistentState().m_ColourRed * 100.0f);
			m_Green.Value = (int)(ImaginaWorkspace.Instance.PersistentState().m_ColourGreen * 100.0f);
			m_Blue.Value = (int)(ImaginaWorkspace.Instance.PersistentState().m_ColourBlue * 100.0f);
			m_PreserveWhite.Checked = ImaginaWorkspace.Instance.PersistentState().m_ColourPreserveWhite;

			// Starting location
			m_AdvancedControls.Location = m_BasicControls.Location;
			// The advanced panel is placed over the basic one so switching modes swaps the panels
			// in place.
			m_AdvancedControls.Visible = false;

			// Setup the Processor!
			m_LastArguments = GatherArguments() as ProcessArguments;
			// The last-arguments snapshot carries the caller's flag; arguments built later by
			// GatherArguments copy it from there.
			m_LastArguments.m_UpdateBitmapResources = updateBitmapResources;

			// Set to the opposite of the saved mode because m_Advanced_Click flips it, leaving the
			// saved mode active; while m_ProcessingForm is still null, the preview request inside
			// that handler is skipped.
			m_UsingAdvancedControls = !ImaginaWorkspace.Instance.PersistentState().m_ColourAdvanced;
			m_Advanced_Click(null, new EventArgs());

			ImageProcessingForm form = new ImageProcessingForm(
				this,
				silently,
				bitmap, new UpdateImageDelegate(ProcessImage), new ProcessArgumentsDelegate(GatherArguments), false, hdr, true, true, rendering.CompositeOrientation());

			// In silent mode OK runs at once, saving the restored settings and processing the
			// bitmap with no user input.
			if (silently)
			{
				m_OK_Click(null, new EventArgs());
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ImageColourControl));
			this.m_OK = new DevComponents.DotNetBar.ButtonX();
			this.m_Cancel = new DevComponents.DotNetBar.ButtonX();
			this.m_DestinationPreview = new System.Windows.Forms.PictureBox();
			this.m_ToolTip = new System.Windows.Forms.ToolTip(this.components);
			this.m_Reset = new DevComponents.DotNetBar.ButtonX();
			this.m_Advanced = new DevComponents.DotNetBar.ButtonX();
			this.m_ColourTemperature = new DevComponents.DotNetBar.Controls.Slider();
			this.m_ColourSaturation = new DevComponents.DotNetBar.Controls.Slider();
			this.m_Blue = new DevComponents.DotNetBar.Controls.Slider();
			this.m_Saturation = new DevComponents.DotNetBar.Controls.Slider();
			this.m_Red = new DevComponents.DotNetBar.Controls.Slider();
			this.m_Green = new DevComponents.DotNetBar.Controls.Slider();
			this.m_Hue = new DevComponents.DotNetBar.Controls.Slider();
			this.m_PreserveWhite = new DevComponents.DotNetBar.Controls.CheckBoxX();
			this.label8 = new DevComponents.DotNetBar.LabelX();
			this.label9 = new DevComponents.DotNetBar.LabelX();
			this.label5 = new DevComponents.DotNetBar.LabelX();
			this.label6 = new DevComponents.DotNetBar.LabelX();
			this.m_BasicControls = new DevComponents.DotNetBar.Controls.GroupPanel();
			this.m_AdvancedControls = new DevComponents.DotNetBar.Controls.GroupPanel();
			this.label16 = new DevComponents.DotNetBar.LabelX();
			this.label18 = new DevComponents.DotNetBar.LabelX();
			this.label21 = new DevComponents.DotNetBar.LabelX();
			this.label3 = new DevComponents.DotNetBar.LabelX();
			this.label4 = new DevComponents.DotNetBar.LabelX();
			this.label11 = new DevComponents.DotNetBar.LabelX();
			this.label12 = new DevComponents.DotNetBar.LabelX();
			this.label22 = new DevComponents.DotNetBar.LabelX();
			this.label15 = new DevComponents.DotNetBar.LabelX();
			this.label17 = new DevComponents.DotNetBar.LabelX();
			this.m_How = new System.Windows.Forms.LinkLabel();
			this.m_What = new System.Windows.Forms.LinkLabel();
			this.m_WaitIcon = new System.Windows.Forms.PictureBox();
			this.m_HelpPanel = new DevComponents.DotNetBar.PanelEx();
			this.m_HelpText = new DevComponents.DotNetBar.LabelX();
			((System.ComponentModel.ISupportInitialize)(this.m_DestinationPreview)).BeginInit();
			this.m_BasicControls.SuspendLayout();
			this.m_AdvancedControls.SuspendLayout();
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
			// m_Advanced
			// 
			this.m_Advanced.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.m_Advanced.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.m_Advanced.FocusCuesEnabled = false;
			this.m_Advanced.Location = new System.Drawing.Point(604, 100);
			this.m_Advanced.Name = "m_Advanced";
			this.m_Advanced.Size = new System.Drawing.Size(96, 24);
			this.m_Advanced.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.m_Advanced.TabIndex = 3;
			this.m_Advanced.Text = "Advanced";
			this.m_ToolTip.SetToolTip(this.m_Advanced, "Toggle between basic and advanced features");
			this.m_Advanced.Click += new System.EventHandler(this.m_Advanced_Click);
			// 
			// m_ColourTemperature
			// 
			this.m_ColourTemperature.BackColor = System.Drawing.Color.Transparent;
			// 
			// 
			// 
			this.m_ColourTemperature.BackgroundStyle.Class = "";
			this.m_ColourTemperature.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.m_ColourTemperature.FocusCuesEnabled = false;
			this.m_ColourTemperature.LabelPosition = DevComponents.DotNetBar.eSliderLabelPosition.Bottom;
			this.m_ColourTemperature.Location = new System.Drawing.Point(52, 48);
			this.m_ColourTemperature.Minimum = -100;
			this.m_ColourTemperature.Name = "m_ColourTemperature";
			this.m_ColourTemperature.Size = new System.Drawing.Size(176, 29);
			this.m_ColourTemperature.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.m_ColourTemperature.TabIndex = 7;
			this.m_ColourTemperature.Tag = "Temperature";
			this.m_ColourTemperature.Text = "Temperature";
			this.m_ToolTip.SetToolTip(this.m_ColourTemperature, "Change the temperature of the colours in the image");
			this.m_ColourTemperature.Value = 0;
			// 
			// m_ColourSaturation
			// 
			this.m_ColourSaturation.BackColor = System.Drawing.Color.Transparent;
			// 
			// 
			// 
			this.m_ColourSaturation.BackgroundStyle.Class = "";
			this.m_ColourSaturation.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.m_ColourSaturation.FocusCuesEnabled = false;
			this.m_ColourSaturation.LabelPosition = DevComponents.DotNetBar.eSliderLabelPosition.Bottom;
			this.m_ColourSaturation.Location = new System.Drawing.Point(52, 8);
			this.m_ColourSaturation.Minimum = -100;
			this.m_ColourSaturation.Name = "m_ColourSaturation";
			this.m_ColourSaturation.Size = new System.Drawing.Size(176, 30);
			this.m_ColourSaturation.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.m_ColourSaturation.TabIndex = 3;
			this.m_ColourSaturation.Tag = "Saturation";
			this.m_ColourSaturation.Text = "Saturation";
			this.m_ToolTip.SetToolTip(this.m_ColourSaturation, "Change the saturation of the colours in the image");
			this.m_ColourSaturation.Value = 0;
			// 
			// m_Blue
			// 
			this.m_Blue.BackColor = System.Drawing.Color.Transparent;
			// 
			// 
			// 
			this.m_Blue.BackgroundStyle.Class = "";
			this.m_Blue.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.m_Blue.FocusCuesEnabled = false;
			this.m_Blue.LabelPosition = DevComponents.DotNetBar.eSliderLabelPosition.Bottom;
			this.m_Blue.Location = new System.Drawing.Point(52, 168);
			this.m_Blue.Minimum = -100;
			this.m_Blue.Name = "m_Blue";
			this.m_Blue.Size = new System.Drawing.Size(176, 29);
			this.m_Blue.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.m_Blue.TabIndex = 19;
			this.m_Blue.Tag = "Blue";
			this.m_Blue.Text = "Blue";
			this.m_ToolTip.SetToolTip(this.m_Blue, "Change the amount of blue used in the colours in the image");
			this.m_Blue.Value = 0;
			// 
			// m_Saturation
			// 
			this.m_Saturation.BackColor = System.Drawing.Color.Transparent;
			// 
			// 
			// 
			this.m_Saturation.BackgroundStyle.Class = "";
			this.m_Saturation.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.m_Saturation.FocusCuesEnabled = false;
			this.m_Saturation.LabelPosition = DevComponents.DotNetBar.eSliderLabelPosition.Bottom;
			this.m_Saturation.Location = new System.Drawing.Point(52, 8);
			this.m_Saturation.Minimum = -100;
			this.m_Saturation.Name = "m_Saturation";
			this.m_Saturation.Size = new System.Drawing.Size(176, 30);
			this.m_Saturation.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.m_Saturation.TabIndex = 3;
			this.m_Saturation.Tag = "Saturation";
			this.m_Saturation.Text = "Saturation";
			this.m_ToolTip.SetToolTip(this.m_Saturation, "Change the saturation of the colours in the image");
			this.m_Saturation.Value = 0;
			// 
			// m_Red
			// 
			this.m_Red.BackColor = System.Drawing.Color.Transparent;
			// 
			// 
			// 
			this.m_Red.BackgroundStyle.Class = "";
			this.m_Red.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.m_Red.FocusCuesEnabled = false;
			this.m_Red.LabelPosition = DevComponents.DotNetBar.eSliderLabelPosition.Bottom;
			this.m_Red.Location = new System.Drawing.Point(52, 88);
			this.m_Red.Minimum = -100;
			this.m_Red.Name = "m_Red";
			this.m_Red.Size = new System.Drawing.Size(176, 30);
			this.m_Red.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.m_Red.TabIndex = 11;
			this.m_Red.Tag = "Red";
			this.m_Red.Text = "Red";
			this.m_ToolTip.SetToolTip(this.m_Red, "Change the amount of red used in the colours in the image");
			this.m_Red.Value = 0;
			// 
			// m_Green
			// 
			this.m_Green.BackColor = System.Drawing.Color.Transparent;
			// 
			// 
			// 
			this.m_Green.BackgroundStyle.Class = "";
			this.m_Green.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.m_Green.FocusCuesEnabled = false;
			this.m_Green.LabelPosition = DevComponents.DotNetBar.eSliderLabelPosition.Bottom;
			this.m_Green.Location = new System.Drawing.Point(52, 128);
			this.m_Green.Minimum = -100;
			this.m_Green.Name = "m_Green";
			this.m_Green.Size = new System.Drawing.Size(176, 30);
			this.m_Green.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.m_Green.TabIndex = 15;
			this.m_Green.Tag = "Green";
			this.m_Green.Text = "Green";
			this.m_ToolTip.SetToolTip(this.m_Green, "Change the amount of green used in the colours in the image");
			this.m_Green.Value = 0;
			// 
			// m_Hue
			// 
			this.m_Hue.BackColor = System.Drawing.Color.Transparent;
			// 
			// 
			// 
			this.m_Hue.BackgroundStyle.Class = "";
			this.m_Hue.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.m_Hue.FocusCuesEnabled = false;
			this.m_Hue.LabelPosition = DevComponents.DotNetBar.eSliderLabelPosition.Bottom;
			this.m_Hue.Location = new System.Drawing.Point(52, 48);
			this.m_Hue.Minimum = -100;
			this.m_Hue.Name = "m_Hue";
			this.m_Hue.Size = new System.Drawing.Size(176, 29);
			this.m_Hue.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.m_Hue.TabIndex = 7;
			this.m_Hue.Tag = "Hue";
			this.m_Hue.Text = "Hue";
			this.m_ToolTip.SetToolTip(this.m_Hue, "Change the hue of the colours in the image");
			this.m_Hue.Value = 0;
			// 
			// m_PreserveWhite
			// 
			this.m_PreserveWhite.AutoSize = true;
			this.m_PreserveWhite.BackColor = System.Drawing.Color.Transparent;
			// 
			// 
			// 
			this.m_PreserveWhite.BackgroundStyle.Class = "";
			this.m_PreserveWhite.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.m_PreserveWhite.FocusCuesEnabled = false;
			this.m_PreserveWhite.Location = new System.Drawing.Point(8, 84);
			this.m_PreserveWhite.Name = "m_PreserveWhite";
			this.m_PreserveWhite.Size = new System.Drawing.Size(98, 15);
			this.m_PreserveWhite.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.m_PreserveWhite.TabIndex = 9;
			this.m_PreserveWhite.Text = "Preserve White";
			this.m_ToolTip.SetToolTip(this.m_PreserveWhite, "Detect the minimum brightness automatically and clamp to that location");
			// 
			// label8
			// 
			this.label8.BackColor = System.Drawing.Color.Transparent;
			// 
			// 
			// 
			this.label8.BackgroundStyle.Class = "";
			this.label8.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.label8.Location = new System.Drawing.Point(236, 59);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(40, 15);
			this.label8.TabIndex = 6;
			this.label8.Text = "Warm";
			// 
			// label9
			// 
			this.label9.BackColor = System.Drawing.Color.Transparent;
			// 
			// 
			// 
			this.label9.BackgroundStyle.Class = "";
			this.label9.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.label9.Location = new System.Drawing.Point(4, 59);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(40, 15);
			this.label9.TabIndex = 4;
			this.label9.Text = "Cool";
			this.label9.TextAlignment = System.Drawing.StringAlignment.Far;
			// 
			// label5
			// 
			this.label5.BackColor = System.Drawing.Color.Transparent;
			// 
			// 
			// 
			this.label5.BackgroundStyle.Class = "";
			this.label5.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.label5.Location = new System.Drawing.Point(236, 20);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(40, 14);
			this.label5.TabIndex = 2;
			this.label5.Text = "High";
			// 
			// label6
			// 
			this.label6.BackColor = System.Drawing.Color.Transparent;
			// 
			// 
			// 
			this.label6.BackgroundStyle.Class = "";
			this.label6.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.label6.Location = new System.Drawing.Point(4, 20);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(40, 14);
			this.label6.TabIndex = 0;
			this.label6.Text = "Low";
			this.label6.TextAlignment = System.Drawing.StringAlignment.Far;
			// 
			// m_BasicControls
			// 
			this.m_BasicControls.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.m_BasicControls.CanvasColor = System.Drawing.SystemColors.Control;
			this.m_BasicControls.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.m_BasicControls.Controls.Add(this.m_PreserveWhite);
			this.m_BasicControls.Controls.Add(this.m_ColourSaturation);
			this.m_BasicControls.Controls.Add(this.label8);
			this.m_BasicControls.Controls.Add(this.label6);
			this.m_BasicControls.Controls.Add(this.label9);
			this.m_BasicControls.Controls.Add(this.label5);
			this.m_BasicControls.Controls.Add(this.m_ColourTemperature);
			this.m_BasicControls.Location = new System.Drawing.Point(304, 16);
			this.m_BasicControls.Name = "m_BasicControls";
			this.m_BasicControls.Size = new System.Drawing.Size(284, 128);
			// 
			// 
			// 
			this.m_BasicControls.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
			this.m_BasicControls.Style.BackColorGradientAngle = 90;
			this.m_BasicControls.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
			this.m_BasicControls.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
			this.m_BasicControls.Style.BorderBottomWidth = 1;
			this.m_BasicControls.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
			this.m_BasicControls.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
			this.m_BasicControls.Style.BorderLeftWidth = 1;
			this.m_BasicControls.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
			this.m_BasicControls.Style.BorderRightWidth = 1;
			this.m_BasicControls.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
			this.m_BasicControls.Style.BorderTopWidth = 1;
			this.m_BasicControls.Style.Class = "";
			this.m_BasicControls.Style.CornerDiameter = 4;
			this.m_BasicControls.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
			this.m_BasicControls.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
			this.m_BasicControls.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
			this.m_BasicControls.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
			// 
			// 
			// 
			this.m_BasicControls.StyleMouseDown.Class = "";
			this.m_BasicControls.StyleMouseDown.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			// 
			// 
			// 
			this.m_BasicControls.StyleMouseOver.Class = "";
			this.m_BasicControls.StyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.m_BasicControls.TabIndex = 4;
			this.m_BasicControls.Text = "Basic";
			// 
			// m_AdvancedControls
			// 
			this.m_AdvancedControls.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.m_AdvancedControls.CanvasColor = System.Drawing.SystemColors.Control;
			this.m_AdvancedControls.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.m_AdvancedControls.Controls.Add(this.m_Blue);
			this.m_AdvancedControls.Controls.Add(this.m_Saturation);
			this.m_AdvancedControls.Controls.Add(this.label16);
			this.m_AdvancedControls.Controls.Add(this.label18);
			this.m_AdvancedControls.Controls.Add(this.m_Red);
			this.m_AdvancedControls.Controls.Add(this.label21);
			this.m_AdvancedControls.Controls.Add(this.label3);
			this.m_AdvancedControls.Controls.Add(this.label4);
			this.m_AdvancedControls.Controls.Add(this.label11);
			this.m_AdvancedControls.Controls.Add(this.label12);
			this.m_AdvancedControls.Controls.Add(this.label22);
			this.m_AdvancedControls.Controls.Add(this.label15);
			this.m_AdvancedControls.Controls.Add(this.m_Green);
			this.m_AdvancedControls.Controls.Add(this.label17);
			this.m_AdvancedControls.Controls.Add(this.m_Hue);
			this.m_AdvancedControls.Location = new System.Drawing.Point(304, 156);
			this.m_AdvancedControls.Name = "m_AdvancedControls";
			this.m_AdvancedControls.Size = new System.Drawing.Size(284, 224);
			// 
			// 
			// 
			this.m_AdvancedControls.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
			this.m_AdvancedControls.Style.BackColorGradientAngle = 90;
			this.m_AdvancedControls.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
			this.m_AdvancedControls.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
			this.m_AdvancedControls.Style.BorderBottomWidth = 1;
			this.m_AdvancedControls.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
			this.m_AdvancedControls.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
			this.m_AdvancedControls.Style.BorderLeftWidth = 1;
			this.m_AdvancedControls.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
			this.m_AdvancedControls.Style.BorderRightWidth = 1;
			this.m_AdvancedControls.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
			this.m_AdvancedControls.Style.BorderTopWidth = 1;
			this.m_AdvancedControls.Style.Class = "";
			this.m_AdvancedControls.Style.CornerDiameter = 4;
			this.m_AdvancedControls.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
			this.m_AdvancedControls.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
			this.m_AdvancedControls.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
			this.m_AdvancedControls.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
			// 
			// 
			// 
			this.m_AdvancedControls.StyleMouseDown.Class = "";
			this.m_AdvancedControls.StyleMouseDown.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			// 
			// 
			// 
			this.m_AdvancedControls.StyleMouseOver.Class = "";
			this.m_AdvancedControls.StyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.m_AdvancedControls.TabIndex = 5;
			this.m_AdvancedControls.Text = "Advanced";
			// 
			// label16
			// 
			this.label16.BackColor = System.Drawing.Color.Transparent;
			// 
			// 
			// 
			this.label16.BackgroundStyle.Class = "";
			this.label16.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.label16.Location = new System.Drawing.Point(4, 179);
			this.label16.Name = "label16";
			this.label16.Size = new System.Drawing.Size(40, 15);
			this.label16.TabIndex = 16;
			this.label16.Text = "Low";
			this.label16.TextAlignment = System.Drawing.StringAlignment.Far;
			// 
			// label18
			// 
			this.label18.BackColor = System.Drawing.Color.Transparent;
			// 
			// 
			// 
			this.label18.BackgroundStyle.Class = "";
			this.label18.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.label18.Location = new System.Drawing.Point(236, 179);
			this.label18.Name = "label18";
			this.label18.Size = new System.Drawing.Size(40, 15);
			this.label18.TabIndex = 18;
			this.label18.Text = "High";
			// 
			// label21
			// 
			this.label21.BackColor = System.Drawing.Color.Transparent;
			// 
			// 
			// 
			this.label21.BackgroundStyle.Class = "";
			this.label21.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.label21.Location = new System.Drawing.Point(4, 20);
			this.label21.Name = "label21";
			this.label21.Size = new System.Drawing.Size(40, 14);
			this.label21.TabIndex = 0;
			this.label21.Text = "Low";
			this.label21.TextAlignment = System.Drawing.StringAlignment.Far;
			// 
			// label3
			// 
			this.label3.BackColor = System.Drawing.Color.Transparent;
			// 
			// 
			// 
			this.label3.BackgroundStyle.Class = "";
			this.label3.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.label3.Location = new System.Drawing.Point(236, 139);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(40, 15);
			this.label3.TabIndex = 14;
			this.label3.Text = "High";
			// 
			// label4
			// 
			this.label4.BackColor = System.Drawing.Color.Transparent;
			// 
			// 
			// 
			this.label4.BackgroundStyle.Class = "";
			this.label4.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.label4.Location = new System.Drawing.Point(4, 99);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(40, 15);
			this.label4.TabIndex = 8;
			this.label4.Text = "Low";
			this.label4.TextAlignment = System.Drawing.StringAlignment.Far;
			// 
			// label11
			// 
			this.label11.BackColor = System.Drawing.Color.Transparent;
			// 
			// 
			// 
			this.label11.BackgroundStyle.Class = "";
			this.label11.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.label11.Location = new System.Drawing.Point(4, 139);
			this.label11.Name = "label11";
			this.label11.Size = new System.Drawing.Size(40, 15);
			this.label11.TabIndex = 12;
			this.label11.Text = "Low";
			this.label11.TextAlignment = System.Drawing.StringAlignment.Far;
			// 
			// label12
			// 
			this.label12.BackColor = System.Drawing.Color.Transparent;
			// 
			// 
			// 
			this.label12.BackgroundStyle.Class = "";
			this.label12.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.label12.Location = new System.Drawing.Point(236, 99);
			this.label12.Name = "label12";
			this.label12.Size = new System.Drawing.Size(40, 15);
			this.label12.TabIndex = 10;
			this.label12.Text = "High";
			// 
			// label22
			// 
			this.label22.BackColor = System.Drawing.Color.Transparent;
			// 
			// 
			// 
			this.label22.BackgroundStyle.Class = "";
			this.label22.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.label22.Location = new System.Drawing.Point(236, 20);
			this.label22.Name = "label22";
			this.label22.Size = new System.Drawing.Size(40, 14);
			this.label22.TabIndex = 2;
			this.label22.Text = "High";
			// 
			// label15
			// 
			this.label15.BackColor = System.Drawing.Color.Transparent;
			// 
			// 
			// 
			this.label15.BackgroundStyle.Class = "";
			this.label15.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.label15.Location = new System.Drawing.Point(236, 59);
			this.label15.Name = "label15";
			this.label15.Size = new System.Drawing.Size(40, 15);
			this.label15.TabIndex = 6;
			this.label15.Text = "Right";
			// 
			// label17
			// 
			this.label17.BackColor = System.Drawing.Color.Transparent;
			// 
			// 
			// 
			this.label17.BackgroundStyle.Class = "";
			this.label17.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.label17.Location = new System.Drawing.Point(4, 59);
			this.label17.Name = "label17";
			this.label17.Size = new System.Drawing.Size(40, 15);
			this.label17.TabIndex = 4;
			this.label17.Text = "Left";
			this.label17.TextAlignment = System.Drawing.StringAlignment.Far;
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
			this.m_WaitIcon.Location = new System.Drawing.Point(672, 451);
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
			this.m_HelpPanel.Style.Alignment = System.Drawing.StringAlignment.Center;
			this.m_HelpPanel.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
			this.m_HelpPanel.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
			this.m_HelpPanel.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
			this.m_HelpPanel.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
			this.m_HelpPanel.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
			this.m_HelpPanel.Style.GradientAngle = 90;
			this.m_HelpPanel.TabIndex = 33;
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
			this.m_HelpText.Text = resources.GetString("m_HelpText.Text");
			this.m_HelpText.TextLineAlignment = System.Drawing.StringAlignment.Near;
			this.m_HelpText.WordWrap = true;
			// 
			// ImageColourControl
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(718, 495);
			this.ControlBox = false;
			this.Controls.Add(this.m_HelpPanel);
			this.Controls.Add(this.m_WaitIcon);
			this.Controls.Add(this.m_How);
			this.Controls.Add(this.m_What);
			this.Controls.Add(this.m_AdvancedControls);
			this.Controls.Add(this.m_Advanced);
			this.Controls.Add(this.m_BasicControls);
			this.Controls.Add(this.m_Reset);
			this.Controls.Add(this.m_DestinationPreview);
			this.Controls.Add(this.m_Cancel);
			this.Controls.Add(this.m_OK);
			this.DoubleBuffered = true;
			this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MinimizeBox = false;
			this.Name = "ImageColourControl";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Colour Control";
			((System.ComponentModel.ISupportInitialize)(this.m_DestinationPreview)).EndInit();
			this.m_BasicControls.ResumeLayout(false);
			this.m_BasicControls.PerformLayout();
			this.m_AdvancedControls.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.m_WaitIcon)).EndInit();
			this.m_HelpPanel.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		private void m_OK_Click(object sender, EventArgs e)
		{
			// Only the active mode's values are saved; the other mode keeps its stored values,
			// except saturation, which both modes write to the same field.
			ImaginaWorkspace.Instance.PersistentState().m_ColourAdvanced = m_UsingAdvancedControls;
			if (m_UsingAdvancedControls)
			{
				ImaginaWorkspace.Instance.PersistentState().m_ColourHue = m_Hue.Value / 100.0f;
				ImaginaWorkspace.Instance.PersistentState().m_ColourSaturation = m_Saturation.Value / 100.0f;
				ImaginaWorkspace.Instance.PersistentState().m_ColourRed = m_Red.Value / 100.0f;
				ImaginaWorkspace.Instance.PersistentState().m_ColourGreen = m_Green.Value / 100.0f;
				ImaginaWorkspace.Instance.PersistentState().m_ColourBlue = m_Blue.Value / 100.0f;
			}
			else
			{
				ImaginaWorkspace.Instance.PersistentState().m_ColourSaturation = m_ColourSaturation.Value / 100.0f;
				ImaginaWorkspace.Instance.PersistentState().m_ColourTemperature = m_ColourTemperature.Value / 100.0f;
				ImaginaWorkspace.Instance.PersistentState().m_ColourPreserveWhite = m_PreserveWhite.Checked;
			}

			// Passes the final arguments with the static full-image processing and cancel routines
			// to the processing form.
			m_ProcessingForm.OKClick(GatherArguments(), new BackgroundProcessImageDelegate(BackgroundProcessImage), new CancelProcessImageDelegate(CancelProcessImage));
		}

		/// <summary>
		/// Processes the whole bitmap, without the visible-rectangle bounds the preview uses; in
		/// advanced mode hue and saturation are applied before the colour balance, and any failing
		/// step returns false before the later steps and the resource update run.
		/// </summary>
		public static bool BackgroundProcessImage(GeBitmap bitmap, object baseArguments)
		{
			ProcessArguments args = baseArguments as ProcessArguments;
			if (args.m_AdvancedControls)
			{
				if (!bitmap.HueSaturation(args.m_Hue, args.m_Saturation))
				{
					return false;
				}

				if (!bitmap.RedGreenBlueBalance(args.m_Red, args.m_Green, args.m_Blue))
				{
					return false;
				}

				if (args.m_UpdateBitmapResources)
				{
					ImaginaWorkspace.Instance.UpdateBitmapResources();
				}
			}
			else
			{
				if (!bitmap.TemperatureSaturation(args.m_ColourTemperature, args.m_ColourSaturation, args.m_PreserveWhite))
				{
					return false;
				}

				if (args.m_UpdateBitmapResources)
				{
					ImaginaWorkspace.Instance.UpdateBitmapResources();
				}
			}
			return true;
		}

		public static bool CancelProcessImage(GeBitmap bitmap)
		{
			return bitmap.Cancel();
		}

		/// <summary>
		/// Each slider is divided by its own Maximum, so a value of -50 on a slider whose Maximum
		/// is 100 gives -0.5; both modes' values are always filled in, and m_AdvancedControls
		/// decides which are used.
		/// </summary>
		public object GatherArguments()
		{
			ProcessArguments arguments = new ProcessArguments();
			arguments.m_AdvancedControls = m_UsingAdvancedControls;
			arguments.m_ColourSaturation = (float)m_ColourSaturation.Value / (float)m_ColourSaturation.Maximum;
			arguments.m_ColourTemperature = (float)m_ColourTemperature.Value / (float)m_ColourTemperature.Maximum;
			arguments.m_PreserveWhite = m_PreserveWhite.Checked;
			arguments.m_Hue = (float)m_Hue.Value / (float)m_Hue.Maximum;
			arguments.m_Saturation = (float)m_Saturation.Value / (float)m_Saturation.Maximum;
			arguments.m_Red = (float)m_Red.Value / (float)m_Red.Maximum;
			arguments.m_Green = (float)m_Green.Value / (float)m_Green.Maximum;
			arguments.m_Blue = (float)m_Blue.Value / (float)m_Blue.Maximum;
			// Carries the caller's flag forward, so it survives each time ProcessImage replaces
			// m_LastArguments.
			arguments.m_UpdateBitmapResources = m_LastArguments.m_UpdateBitmapResources;
			return arguments;
		}

		public class ProcessArguments
		{
			/// <summary>
			/// Compares the fields of both modes but not m_UpdateBitmapResources; exact float
			/// equality holds here because both sides are computed the same way from integer slider
			/// values.
			/// </summary>
			public bool SameAs(ProcessArguments rhs)
			{
				return
					(m_AdvancedControls == rhs.m_AdvancedControls &&
					m_ColourSaturation == rhs.m_ColourSaturation &&
					m_ColourTemperature == rhs.m_ColourTemperature &&
					m_PreserveWhite == rhs.m_PreserveWhite &&
					m_Saturation == rhs.m_Saturation &&
					m_Hue == rhs.m_Hue &&
					m_Red == rhs.m_Red &&
					m_Green == rhs.m_Green &&
					m_Blue == rhs.m_Blue);
			}

			public bool m_AdvancedControls;
			public float m_ColourSaturation;
			public float m_ColourTemperature;
			public float m_Saturation;
			public float m_Hue;
			public float m_Red;
			public float m_Green;
			public float m_Blue;
			public bool m_PreserveWhite;
			/// <summary>
			/// Defaults to true, so an argument object that nobody has changed asks for the
			/// resource update.
			/// </summary>
			public bool m_UpdateBitmapResources = true;
		};

		/// <summary>
		/// Preview entry point: when nothing changed and force is false, it returns true without
		/// processing; otherwise it records the new arguments first, so a repeat call with the same
		/// settings is skipped.
		/// </summary>
		public bool ProcessImage(ImageProcessor processor, ScalingArguments scalingArguments, bool force)
		{
			ProcessArguments args = GatherArguments() as ProcessArguments;
			if (force || !args.SameAs(m_LastArguments))
			{
				m_LastArguments = args;
				return processor.Process(null, new ProcessImageDelegate(ProcessImage), args, scalingArguments);
			}
			return true;
		}

		/// <summary>
		/// Returns true when there is no valid source and nothing needs doing, and false when the
		/// copy is invalid or an adjustment fails.
		/// </summary>
		public bool ProcessImage(ProcessImageContainer processImageContainer)
		{
			if (processImageContainer.m_SourceBitmap != null &&
				processImageContainer.m_SourceBitmap.IsValid)
			{
				GeBitmap bitmap = null;
				// The source is copied under its lock so the adjustment works on a private bitmap
				// and leaves the shared source untouched.
				lock (processImageContainer.m_SourceBitmap)
				{
					bitmap = new GeBitmap(processImageContainer.m_SourceBitmap);
				}

				if (bitmap != null &&
					bitmap.IsValid)
				{
					int left = -1;
					int top = -1;
					int right = -1;
					int bottom = -1;
					// The -1 values are replaced by the bounds of the visible area, so only that
					// rectangle is adjusted for the preview.
					m_ProcessingForm.GetVisiblePortion(ref left, ref top, ref right, ref bottom, true, bitmap);

					ProcessArguments args = processImageContainer.m_ProcessingArguments as ProcessArguments;
					if (args.m_AdvancedControls)
					{
						if (bitmap.HueSaturation(args.m_Hue, args.m_Saturation, left, top, right, bottom) &&
							bitmap.RedGreenBlueBalance(args.m_Red, args.m_Green, args.m_Blue, left, top, right, bottom))
						{
							return m_ProcessingForm.UpdateProcessedBitmap(bitmap);
						}
					}
					else
					{
						if (bitmap.TemperatureSaturation(args.m_ColourTemperature, args.m_ColourSaturation, args.m_PreserveWhite, left, top, right, bottom))
						{
							return m_ProcessingForm.UpdateProcessedBitmap(bitmap);
						}
					}
				}

				return false;
			}

			return true;
		}

		private void ResetClick(object sender, EventArgs e)
		{
			// The slider resets sit between BlockProperties and UnblockProperties, then a single
			// non-forced preview request follows; Preserve White and the hidden mode's sliders
			// keep their values.
			m_ProcessingForm.BlockProperties();

			if (m_UsingAdvancedControls)
			{
				m_Red.Value = 0;
				m_Green.Value = 0;
				m_Blue.Value = 0;
				m_Hue.Value = 0;
				m_Saturation.Value = 0;
			}
			else
			{
				m_ColourSaturation.Value = 0;
				m_ColourTemperature.Value = 0;
			}

			m_ProcessingForm.UnblockProperties();
			m_ProcessingForm.ProcessImage(null, false);
		}


		/// <summary>
		/// Flips the mode and copies saturation into the panel being shown, so switching keeps the
		/// saturation the user chose.
		/// </summary>
		private void m_Advanced_Click(object sender, EventArgs e)
		{
			m_UsingAdvancedControls = !m_UsingAdvancedControls;
			m_Advanced.Text = m_UsingAdvancedControls ? "Basic" : "Advanced";
			if (m_UsingAdvancedControls)
			{
				m_Saturation.Value = m_ColourSaturation.Value;
			}
			else
			{
				m_ColourSaturation.Value = m_Saturation.Value;
			}

			m_BasicControls.Visible = !m_UsingAdvancedControls;
			m_AdvancedControls.Visible = m_UsingAdvancedControls;

			if (m_ProcessingForm != null)
			{
				// Forced because the change of mode alone must redraw the preview with the other
				// adjustment.
				m_ProcessingForm.ProcessImage(null, true);
			}
		}

		/// <summary>
		/// Arguments of the last preview run; the constructor replaces it with arguments that carry
		/// the caller's resource-update flag.
		/// </summary>
		private ProcessArguments m_LastArguments = new ProcessArguments();
	}
}
