/*
 * A dialog that edits the image filtering settings kept in ImaginaWorkspace's persistent state,
 * and re-renders the workspace while the user changes them. The constructor takes a copy of the
 * current settings and the saved custom settings, loads them into the controls and selects the
 * saved preset. After that, each change to a checkbox or the slider goes through UpdateProperties,
 * which writes the live settings and, when Custom is selected, the custom copy as well. The four
 * preset radio buttons fill in the controls with m_SettingValues raised, then push the result
 * once. OK records which preset is chosen, and Cancel writes the saved copy back.
 */
using System;
using System.Text;
using System.Windows.Forms;
using DevComponents.DotNetBar.Controls;
using DevComponents.Editors;
using DevComponents.DotNetBar;
using System.Drawing;

namespace Alronor.Forms
{
	public class ImaginaSmoothing : DevComponents.DotNetBar.Office2007Form
	{
		private System.ComponentModel.IContainer components = null;
		private DevComponents.DotNetBar.ButtonX m_OK;
        private DevComponents.DotNetBar.ButtonX m_Cancel;
        private CheckBoxX m_MinificationFiltering;
        private CheckBoxX m_MagnificationFiltering;
        private LabelX label2;
        private ToolTip m_ToolTip;
        private CheckBoxX m_MipmapFiltering;
        private CheckBoxX m_MultiSampleAntiAliasing;
        private CheckBoxX m_Default;
        private CheckBoxX m_Custom;
        private CheckBoxX m_SharpImage;
        private CheckBoxX m_SmoothImage;
        private GroupPanel m_PresetsPanel;
        /// <summary>
        /// Raised while code sets the controls itself, so that the CheckedChanged and ValueChanged
        /// events this causes return early in UpdateProperties and do not write or render once per
        /// control.
        /// </summary>
        private bool m_SettingValues;
        /// <summary>
        /// The m_Original fields hold the persistent state as it was when the dialog opened;
        /// m_Cancel_Click writes every one of them back.
        /// </summary>
        private float m_OriginalMipmapDetailBias;
        private ButtonX m_Reset;
        private GroupPanel m_RenderingPropertiesPanel;
        private GroupPanel m_ExplanationPanel;
        private Slider m_MipmapDetailBias;
        private LabelX label6;
        private LabelX label5;
        private float m_OriginalCustomMipmapDetailBias;

        /// <summary>
        /// These start as true, and a field keeps that value whenever the constructor does not load
        /// it from the persistent state.
        /// </summary>
        private bool m_OriginalMultiSampleAntiAliasing = true;
        private bool m_OriginalSmoothMagnification = true;
        private bool m_OriginalSmoothMinification = true;
        private bool m_OriginalUseMipMaps = true;
        private bool m_OriginalSmoothMipMaps = true;
        private bool m_OriginalCustomMultiSampleAntiAliasing = true;
        private bool m_OriginalCustomSmoothMagnification = true;
        private bool m_OriginalCustomSmoothMinification = true;
        private bool m_OriginalCustomUseMipMaps = true;
        private bool m_OriginalCustomSmoothMipMaps = true;

        public ImaginaSmoothing(bool supportsAntiAliasing, string deviceName)
		{
			// Required for Windows Form Designer support
			InitializeComponent();

            RibbonPredefinedColorSchemes.ApplyOffice2007ColorTable(this);
            // The tooltip setup must come after InitializeComponent, because it needs the tooltip
            // and controls that InitializeComponent creates.
            ImageManipulation.SetupSuperTooltips(m_ToolTip, this);

            // Raised before any control is touched, so that loading the stored values does not
            // echo straight back into the state.
            m_SettingValues = true;
            m_OriginalMultiSampleAntiAliasing = ImaginaWorkspace.Instance.PersistentState().m_MultiSampleAntiAliasing;
            m_OriginalSmoothMagnification = ImaginaWorkspace.Instance.PersistentState().m_SmoothMagnification;
            m_OriginalSmoothMinification = ImaginaWorkspace.Instance.PersistentState().m_SmoothMinification;
            m_OriginalSmoothMipMaps = ImaginaWorkspace.Instance.PersistentState().m_SmoothMipMaps;
            m_OriginalMipmapDetailBias = ImaginaWorkspace.Instance.PersistentState().m_MipmapDetailBias;
            m_OriginalCustomMultiSampleAntiAliasing = ImaginaWorkspace.Instance.PersistentState().m_CustomMultiSampleAntiAliasing;
            m_OriginalCustomSmoothMagnification = ImaginaWorkspace.Instance.PersistentState().m_CustomSmoothMagnification;
            m_OriginalCustomSmoothMinification = ImaginaWorkspace.Instance.PersistentState().m_CustomSmoothMinification;
            m_OriginalCustomSmoothMipMaps = ImaginaWorkspace.Instance.PersistentState().m_CustomSmoothMipMaps;
            m_OriginalCustomMipmapDetailBias = ImaginaWorkspace.Instance.PersistentState().m_CustomMipmapDetailBias;
            
            // First, set all values as if it were the Custom setting.
            m_MultiSampleAntiAliasing.Checked = ImaginaWorkspace.Instance.PersistentState().m_MultiSampleAntiAliasing;
            m_MagnificationFiltering.Checked = ImaginaWorkspace.Instance.PersistentState().m_SmoothMagnification;
            m_MinificationFiltering.Checked = ImaginaWorkspace.Instance.PersistentState().m_SmoothMinification;
            m_MipmapFiltering.Checked = ImaginaWorkspace.Instance.PersistentState().m_SmoothMipMaps;
            // The slider works in quarter steps over the whole range -10..10, and the cast
            // truncates toward zero. For example, a bias of 0.5 gives 2, 0.3 gives 1 (1.2
            // truncated), and -3.0 gives -12, which is clamped to -10.
            int val = (int)(ImaginaWorkspace.Instance.PersistentState().m_MipmapDetailBias * 4);
            if (val < m_MipmapDetailBias.Minimum)
            {
                val = m_MipmapDetailBias.Minimum;
            }
            if (val > m_MipmapDetailBias.Maximum)
            {
                val = m_MipmapDetailBias.Maximum;
            }
            m_MipmapDetailBias.Value = val;

            // Re-enable mipmaps (may have been disabled earlier due to memory constraints)
            m_MipmapFiltering.Enabled = true;
            m_MipmapDetailBias.Enabled = true;

            // Checking Custom first runs m_Custom_CheckedChanged, which loads the saved custom
            // values into the controls. The switch then selects the stored preset, whose handler
            // replaces them. A stored choice outside 0..3 leaves Custom selected and the Reset
            // button as the designer set it.
            m_Custom.Checked = true;
            switch (ImaginaWorkspace.Instance.PersistentState().m_SmoothingChoice)
            {
                case 0: m_SharpImage.Checked = true; m_Reset.Enabled = false; break;
                case 1: m_Default.Checked = true; m_Reset.Enabled = false; break;
                case 2: m_SmoothImage.Checked = true; m_Reset.Enabled = false; break;
                case 3: m_Custom.Checked = true; m_Reset.Enabled = true; break;
            }


            // Applied after the preset has been chosen, so that a device without antialiasing ends
            // with the box cleared and locked whatever the preset set.
            if (!supportsAntiAliasing)
            {
                m_MultiSampleAntiAliasing.Checked = false;
                m_MultiSampleAntiAliasing.Enabled = false;
            }

            // The title becomes, for example, "Filtering on " followed by the device name.
            this.Text += " on " + deviceName;

            m_SettingValues = false;
        }

		/// <summary>
		/// Disposes the designer's component container (which owns the tooltip) when called with
		/// disposing true, then passes the call to the base form.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ImaginaSmoothing));
            this.m_OK = new DevComponents.DotNetBar.ButtonX();
            this.m_Cancel = new DevComponents.DotNetBar.ButtonX();
            this.m_MinificationFiltering = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.m_MagnificationFiltering = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.label2 = new DevComponents.DotNetBar.LabelX();
            this.m_ToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.m_MipmapFiltering = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.m_MultiSampleAntiAliasing = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.m_Reset = new DevComponents.DotNetBar.ButtonX();
            this.m_MipmapDetailBias = new DevComponents.DotNetBar.Controls.Slider();
            this.m_Default = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.m_Custom = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.m_SharpImage = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.m_SmoothImage = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.m_PresetsPanel = new DevComponents.DotNetBar.Controls.GroupPanel();
            this.m_RenderingPropertiesPanel = new DevComponents.DotNetBar.Controls.GroupPanel();
            this.label6 = new DevComponents.DotNetBar.LabelX();
            this.label5 = new DevComponents.DotNetBar.LabelX();
            this.m_ExplanationPanel = new DevComponents.DotNetBar.Controls.GroupPanel();
            this.m_PresetsPanel.SuspendLayout();
            this.m_RenderingPropertiesPanel.SuspendLayout();
            this.m_ExplanationPanel.SuspendLayout();
            this.SuspendLayout();
            // m_OK
            this.m_OK.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.m_OK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.m_OK.FocusCuesEnabled = false;
            this.m_OK.Location = new System.Drawing.Point(346, 16);
            this.m_OK.Name = "m_OK";
            this.m_OK.Size = new System.Drawing.Size(96, 24);
            this.m_OK.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.m_OK.TabIndex = 0;
            this.m_OK.Text = "OK";
            this.m_OK.Click += new System.EventHandler(this.m_OK_Click);
            // m_Cancel
            this.m_Cancel.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.m_Cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.m_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_Cancel.FocusCuesEnabled = false;
            this.m_Cancel.Location = new System.Drawing.Point(346, 44);
            this.m_Cancel.Name = "m_Cancel";
            this.m_Cancel.Size = new System.Drawing.Size(96, 24);
            this.m_Cancel.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.m_Cancel.TabIndex = 1;
            this.m_Cancel.Text = "Cancel";
            this.m_Cancel.Click += new System.EventHandler(this.m_Cancel_Click);
            // m_MinificationFiltering
            this.m_MinificationFiltering.AutoSize = true;
            this.m_MinificationFiltering.BackColor = System.Drawing.Color.Transparent;
            this.m_MinificationFiltering.BackgroundStyle.Class = "";
            this.m_MinificationFiltering.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.m_MinificationFiltering.FocusCuesEnabled = false;
            this.m_MinificationFiltering.Location = new System.Drawing.Point(9, 45);
            this.m_MinificationFiltering.Name = "m_MinificationFiltering";
            this.m_MinificationFiltering.Size = new System.Drawing.Size(193, 15);
            this.m_MinificationFiltering.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.m_MinificationFiltering.TabIndex = 2;
            this.m_MinificationFiltering.Text = "Linear Filtering When Zooming Out";
            this.m_ToolTip.SetToolTip(this.m_MinificationFiltering, "Apply linear filtering when an image is zoomed out");
            this.m_MinificationFiltering.CheckedChanged += new System.EventHandler(this.UpdateProperties);
            // m_MagnificationFiltering
            this.m_MagnificationFiltering.AutoSize = true;
            this.m_MagnificationFiltering.BackColor = System.Drawing.Color.Transparent;
            this.m_MagnificationFiltering.BackgroundStyle.Class = "";
            this.m_MagnificationFiltering.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.m_MagnificationFiltering.FocusCuesEnabled = false;
            this.m_MagnificationFiltering.Location = new System.Drawing.Point(9, 25);
            this.m_MagnificationFiltering.Name = "m_MagnificationFiltering";
            this.m_MagnificationFiltering.Size = new System.Drawing.Size(185, 15);
            this.m_MagnificationFiltering.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.m_MagnificationFiltering.TabIndex = 1;
            this.m_MagnificationFiltering.Text = "Linear Filtering When Zooming In";
            this.m_ToolTip.SetToolTip(this.m_MagnificationFiltering, "Apply linear filtering when an image is zoomed in");
            this.m_MagnificationFiltering.CheckedChanged += new System.EventHandler(this.UpdateProperties);
            // label2
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.BackgroundStyle.Class = "";
            this.label2.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.label2.Location = new System.Drawing.Point(8, 4);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(292, 132);
            this.label2.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.label2.TabIndex = 0;
            this.label2.Text = resources.GetString("label2.Text");
            this.label2.TextLineAlignment = System.Drawing.StringAlignment.Near;
            this.label2.WordWrap = true;
            // m_MipmapFiltering
            this.m_MipmapFiltering.AutoSize = true;
            this.m_MipmapFiltering.BackColor = System.Drawing.Color.Transparent;
            this.m_MipmapFiltering.BackgroundStyle.Class = "";
            this.m_MipmapFiltering.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.m_MipmapFiltering.FocusCuesEnabled = false;
            this.m_MipmapFiltering.Location = new System.Drawing.Point(9, 65);
            this.m_MipmapFiltering.Name = "m_MipmapFiltering";
            this.m_MipmapFiltering.Size = new System.Drawing.Size(218, 15);
            this.m_MipmapFiltering.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.m_MipmapFiltering.TabIndex = 4;
            this.m_MipmapFiltering.Text = "Linear Filtering Between Mipmap Levels";
            this.m_ToolTip.SetToolTip(this.m_MipmapFiltering, "Apply linear filtering between mipmap levels when an image is zoomed in");
            this.m_MipmapFiltering.CheckedChanged += new System.EventHandler(this.UpdateProperties);
            // m_MultiSampleAntiAliasing
            this.m_MultiSampleAntiAliasing.AutoSize = true;
            this.m_MultiSampleAntiAliasing.BackColor = System.Drawing.Color.Transparent;
            this.m_MultiSampleAntiAliasing.BackgroundStyle.Class = "";
            this.m_MultiSampleAntiAliasing.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.m_MultiSampleAntiAliasing.FocusCuesEnabled = false;
            this.m_MultiSampleAntiAliasing.Location = new System.Drawing.Point(9, 5);
            this.m_MultiSampleAntiAliasing.Name = "m_MultiSampleAntiAliasing";
            this.m_MultiSampleAntiAliasing.Size = new System.Drawing.Size(106, 15);
            this.m_MultiSampleAntiAliasing.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.m_MultiSampleAntiAliasing.TabIndex = 0;
            this.m_MultiSampleAntiAliasing.Text = "Pixel Antialiasing";
            this.m_ToolTip.SetToolTip(this.m_MultiSampleAntiAliasing, "Use multi-sample antialiasing to smooth off jagged edges");
            this.m_MultiSampleAntiAliasing.CheckedChanged += new System.EventHandler(this.UpdateProperties);
            // m_Reset
            this.m_Reset.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.m_Reset.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.m_Reset.FocusCuesEnabled = false;
            this.m_Reset.Location = new System.Drawing.Point(346, 72);
            this.m_Reset.Name = "m_Reset";
            this.m_Reset.Size = new System.Drawing.Size(96, 24);
            this.m_Reset.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.m_Reset.TabIndex = 2;
            this.m_Reset.Text = "Reset";
            this.m_ToolTip.SetToolTip(this.m_Reset, "Reset adjustments back to default settings");
            this.m_Reset.Click += new System.EventHandler(this.ResetClick);
            // m_MipmapDetailBias
            this.m_MipmapDetailBias.BackColor = System.Drawing.Color.Transparent;
            this.m_MipmapDetailBias.BackgroundStyle.Class = "";
            this.m_MipmapDetailBias.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.m_MipmapDetailBias.FocusCuesEnabled = false;
            this.m_MipmapDetailBias.LabelPosition = DevComponents.DotNetBar.eSliderLabelPosition.Bottom;
            this.m_MipmapDetailBias.Location = new System.Drawing.Point(56, 88);
            this.m_MipmapDetailBias.Maximum = 10;
            this.m_MipmapDetailBias.Minimum = -10;
            this.m_MipmapDetailBias.Name = "m_MipmapDetailBias";
            this.m_MipmapDetailBias.Size = new System.Drawing.Size(196, 39);
            this.m_MipmapDetailBias.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.m_MipmapDetailBias.TabIndex = 10;
            this.m_MipmapDetailBias.Text = "Mipmap Level Bias";
            this.m_ToolTip.SetToolTip(this.m_MipmapDetailBias, "Bias which mipmap levels are used to sharpen or smooth the image");
            this.m_MipmapDetailBias.Value = 0;
            this.m_MipmapDetailBias.ValueChanged += new System.EventHandler(this.UpdateProperties);
            // m_Default
            this.m_Default.AutoSize = true;
            this.m_Default.BackColor = System.Drawing.Color.Transparent;
            this.m_Default.BackgroundStyle.Class = "";
            this.m_Default.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.m_Default.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.RadioButton;
            this.m_Default.FocusCuesEnabled = false;
            this.m_Default.Location = new System.Drawing.Point(8, 28);
            this.m_Default.Name = "m_Default";
            this.m_Default.Size = new System.Drawing.Size(101, 15);
            this.m_Default.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.m_Default.TabIndex = 1;
            this.m_Default.Text = "Standard Image";
            this.m_Default.CheckedChanged += new System.EventHandler(this.m_Default_CheckedChanged);
            // m_Custom
            this.m_Custom.AutoSize = true;
            this.m_Custom.BackColor = System.Drawing.Color.Transparent;
            this.m_Custom.BackgroundStyle.Class = "";
            this.m_Custom.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.m_Custom.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.RadioButton;
            this.m_Custom.FocusCuesEnabled = false;
            this.m_Custom.Location = new System.Drawing.Point(8, 68);
            this.m_Custom.Name = "m_Custom";
            this.m_Custom.Size = new System.Drawing.Size(114, 15);
            this.m_Custom.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.m_Custom.TabIndex = 3;
            this.m_Custom.Text = "Custom Properties";
            this.m_Custom.CheckedChanged += new System.EventHandler(this.m_Custom_CheckedChanged);
            // m_SharpImage
            this.m_SharpImage.AutoSize = true;
            this.m_SharpImage.BackColor = System.Drawing.Color.Transparent;
            this.m_SharpImage.BackgroundStyle.Class = "";
            this.m_SharpImage.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.m_SharpImage.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.RadioButton;
            this.m_SharpImage.FocusCuesEnabled = false;
            this.m_SharpImage.Location = new System.Drawing.Point(8, 8);
            this.m_SharpImage.Name = "m_SharpImage";
            this.m_SharpImage.Size = new System.Drawing.Size(98, 15);
            this.m_SharpImage.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.m_SharpImage.TabIndex = 0;
            this.m_SharpImage.Text = "Sharpen Image";
            this.m_SharpImage.CheckedChanged += new System.EventHandler(this.m_SharpImage_CheckedChanged);
            // m_SmoothImage
            this.m_SmoothImage.AutoSize = true;
            this.m_SmoothImage.BackColor = System.Drawing.Color.Transparent;
            this.m_SmoothImage.BackgroundStyle.Class = "";
            this.m_SmoothImage.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.m_SmoothImage.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.RadioButton;
            this.m_SmoothImage.FocusCuesEnabled = false;
            this.m_SmoothImage.Location = new System.Drawing.Point(8, 48);
            this.m_SmoothImage.Name = "m_SmoothImage";
            this.m_SmoothImage.Size = new System.Drawing.Size(88, 15);
            this.m_SmoothImage.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.m_SmoothImage.TabIndex = 2;
            this.m_SmoothImage.Text = "Soften Image";
            this.m_SmoothImage.CheckedChanged += new System.EventHandler(this.m_SmoothImage_CheckedChanged);
            // m_PresetsPanel
            this.m_PresetsPanel.CanvasColor = System.Drawing.SystemColors.Control;
            this.m_PresetsPanel.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.m_PresetsPanel.Controls.Add(this.m_Default);
            this.m_PresetsPanel.Controls.Add(this.m_SmoothImage);
            this.m_PresetsPanel.Controls.Add(this.m_Custom);
            this.m_PresetsPanel.Controls.Add(this.m_SharpImage);
            this.m_PresetsPanel.Location = new System.Drawing.Point(16, 15);
            this.m_PresetsPanel.Name = "m_PresetsPanel";
            this.m_PresetsPanel.Size = new System.Drawing.Size(312, 113);
            this.m_PresetsPanel.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground2;
            this.m_PresetsPanel.Style.BackColorGradientAngle = 90;
            this.m_PresetsPanel.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground;
            this.m_PresetsPanel.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.m_PresetsPanel.Style.BorderBottomWidth = 1;
            this.m_PresetsPanel.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarDockedBorder;
            this.m_PresetsPanel.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.m_PresetsPanel.Style.BorderLeftWidth = 1;
            this.m_PresetsPanel.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.m_PresetsPanel.Style.BorderRightWidth = 1;
            this.m_PresetsPanel.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.m_PresetsPanel.Style.BorderTopWidth = 1;
            this.m_PresetsPanel.Style.Class = "";
            this.m_PresetsPanel.Style.CornerDiameter = 4;
            this.m_PresetsPanel.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.m_PresetsPanel.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
            this.m_PresetsPanel.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.m_PresetsPanel.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
            this.m_PresetsPanel.StyleMouseDown.Class = "";
            this.m_PresetsPanel.StyleMouseDown.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.m_PresetsPanel.StyleMouseOver.Class = "";
            this.m_PresetsPanel.StyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.m_PresetsPanel.TabIndex = 5;
            this.m_PresetsPanel.Text = "Presets";
            // m_RenderingPropertiesPanel
            this.m_RenderingPropertiesPanel.CanvasColor = System.Drawing.SystemColors.Control;
            this.m_RenderingPropertiesPanel.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.m_RenderingPropertiesPanel.Controls.Add(this.label6);
            this.m_RenderingPropertiesPanel.Controls.Add(this.label5);
            this.m_RenderingPropertiesPanel.Controls.Add(this.m_MipmapDetailBias);
            this.m_RenderingPropertiesPanel.Controls.Add(this.m_MultiSampleAntiAliasing);
            this.m_RenderingPropertiesPanel.Controls.Add(this.m_MipmapFiltering);
            this.m_RenderingPropertiesPanel.Controls.Add(this.m_MagnificationFiltering);
            this.m_RenderingPropertiesPanel.Controls.Add(this.m_MinificationFiltering);
            this.m_RenderingPropertiesPanel.Location = new System.Drawing.Point(16, 140);
            this.m_RenderingPropertiesPanel.Name = "m_RenderingPropertiesPanel";
            this.m_RenderingPropertiesPanel.Size = new System.Drawing.Size(312, 156);
            this.m_RenderingPropertiesPanel.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground2;
            this.m_RenderingPropertiesPanel.Style.BackColorGradientAngle = 90;
            this.m_RenderingPropertiesPanel.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground;
            this.m_RenderingPropertiesPanel.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.m_RenderingPropertiesPanel.Style.BorderBottomWidth = 1;
            this.m_RenderingPropertiesPanel.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarDockedBorder;
            this.m_RenderingPropertiesPanel.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.m_RenderingPropertiesPanel.Style.BorderLeftWidth = 1;
            this.m_RenderingPropertiesPanel.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.m_RenderingPropertiesPanel.Style.BorderRightWidth = 1;
            this.m_RenderingPropertiesPanel.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.m_RenderingPropertiesPanel.Style.BorderTopWidth = 1;
            this.m_RenderingPropertiesPanel.Style.Class = "";
            this.m_RenderingPropertiesPanel.Style.CornerDiameter = 4;
            this.m_RenderingPropertiesPanel.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.m_RenderingPropertiesPanel.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
            this.m_RenderingPropertiesPanel.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.m_RenderingPropertiesPanel.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
            this.m_RenderingPropertiesPanel.StyleMouseDown.Class = "";
            this.m_RenderingPropertiesPanel.StyleMouseDown.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.m_RenderingPropertiesPanel.StyleMouseOver.Class = "";
            this.m_RenderingPropertiesPanel.StyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.m_RenderingPropertiesPanel.TabIndex = 6;
            this.m_RenderingPropertiesPanel.Text = "Rendering Properties";
            // label6
            this.label6.BackColor = System.Drawing.Color.Transparent;
            this.label6.BackgroundStyle.Class = "";
            this.label6.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.label6.Location = new System.Drawing.Point(4, 104);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(48, 16);
            this.label6.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.label6.TabIndex = 11;
            this.label6.Text = "Sharpen";
            this.label6.TextAlignment = System.Drawing.StringAlignment.Far;
            // label5
            this.label5.BackColor = System.Drawing.Color.Transparent;
            this.label5.BackgroundStyle.Class = "";
            this.label5.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.label5.Location = new System.Drawing.Point(256, 104);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(48, 16);
            this.label5.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.label5.TabIndex = 12;
            this.label5.Text = "Soften";
            // m_ExplanationPanel
            this.m_ExplanationPanel.CanvasColor = System.Drawing.SystemColors.Control;
            this.m_ExplanationPanel.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.m_ExplanationPanel.Controls.Add(this.label2);
            this.m_ExplanationPanel.Location = new System.Drawing.Point(16, 312);
            this.m_ExplanationPanel.Name = "m_ExplanationPanel";
            this.m_ExplanationPanel.Size = new System.Drawing.Size(312, 148);
            this.m_ExplanationPanel.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground2;
            this.m_ExplanationPanel.Style.BackColorGradientAngle = 90;
            this.m_ExplanationPanel.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground;
            this.m_ExplanationPanel.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.m_ExplanationPanel.Style.BorderBottomWidth = 1;
            this.m_ExplanationPanel.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarDockedBorder;
            this.m_ExplanationPanel.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.m_ExplanationPanel.Style.BorderLeftWidth = 1;
            this.m_ExplanationPanel.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.m_ExplanationPanel.Style.BorderRightWidth = 1;
            this.m_ExplanationPanel.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.m_ExplanationPanel.Style.BorderTopWidth = 1;
            this.m_ExplanationPanel.Style.Class = "";
            this.m_ExplanationPanel.Style.CornerDiameter = 4;
            this.m_ExplanationPanel.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.m_ExplanationPanel.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
            this.m_ExplanationPanel.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.m_ExplanationPanel.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
            this.m_ExplanationPanel.StyleMouseDown.Class = "";
            this.m_ExplanationPanel.StyleMouseDown.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.m_ExplanationPanel.StyleMouseOver.Class = "";
            this.m_ExplanationPanel.StyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.m_ExplanationPanel.TabIndex = 7;
            // ImaginaSmoothing
            this.AcceptButton = this.m_OK;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.m_Cancel;
            this.ClientSize = new System.Drawing.Size(460, 477);
            this.ControlBox = false;
            this.Controls.Add(this.m_ExplanationPanel);
            this.Controls.Add(this.m_Reset);
            this.Controls.Add(this.m_Cancel);
            this.Controls.Add(this.m_OK);
            this.Controls.Add(this.m_PresetsPanel);
            this.Controls.Add(this.m_RenderingPropertiesPanel);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MinimizeBox = false;
            this.Name = "ImaginaSmoothing";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Filtering";
            this.m_PresetsPanel.ResumeLayout(false);
            this.m_PresetsPanel.PerformLayout();
            this.m_RenderingPropertiesPanel.ResumeLayout(false);
            this.m_RenderingPropertiesPanel.PerformLayout();
            this.m_ExplanationPanel.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Writes the current controls to the state one last time, then stores the preset as 0 for
		/// Sharpen, 1 for Standard, 2 for Soften or 3 for Custom. If no button is checked, the
		/// stored choice keeps its old value.
		/// </summary>
		private void m_OK_Click(object sender, EventArgs e)
		{
            // Passing false lets this write also refresh the custom copy when Custom is selected.
            UpdateProperties(false);

            if (m_SharpImage.Checked)
            {
                ImaginaWorkspace.Instance.PersistentState().m_SmoothingChoice = 0;
            }
            else if(m_Default.Checked)
            {
                ImaginaWorkspace.Instance.PersistentState().m_SmoothingChoice = 1;
            }
            else if (m_SmoothImage.Checked)
            {
                ImaginaWorkspace.Instance.PersistentState().m_SmoothingChoice = 2;
            }
            else if (m_Custom.Checked)
            {
                ImaginaWorkspace.Instance.PersistentState().m_SmoothingChoice = 3;
            }

			this.DialogResult = DialogResult.OK;
			this.Close();
		}

		/// <summary>
		/// Changes were applied live while the dialog was open, so cancelling must write every
		/// saved field back, including the custom copy.
		/// </summary>
		private void m_Cancel_Click(object sender, EventArgs e)
		{
            ImaginaWorkspace.Instance.PersistentState().m_MultiSampleAntiAliasing = m_OriginalMultiSampleAntiAliasing;
            ImaginaWorkspace.Instance.PersistentState().m_SmoothMagnification = m_OriginalSmoothMagnification;
            ImaginaWorkspace.Instance.PersistentState().m_SmoothMinification = m_OriginalSmoothMinification;
            ImaginaWorkspace.Instance.PersistentState().m_UseMipMaps = m_OriginalUseMipMaps;
            ImaginaWorkspace.Instance.PersistentState().m_SmoothMipMaps = m_OriginalSmoothMipMaps;
            ImaginaWorkspace.Instance.PersistentState().m_MipmapDetailBias = m_OriginalMipmapDetailBias;

            ImaginaWorkspace.Instance.PersistentState().m_CustomMultiSampleAntiAliasing = m_OriginalCustomMultiSampleAntiAliasing;
            ImaginaWorkspace.Instance.PersistentState().m_CustomSmoothMagnification = m_OriginalCustomSmoothMagnification;
            ImaginaWorkspace.Instance.PersistentState().m_CustomSmoothMinification = m_OriginalCustomSmoothMinification;
            ImaginaWorkspace.Instance.PersistentState().m_CustomUseMipMaps = m_OriginalCustomUseMipMaps;
            ImaginaWorkspace.Instance.PersistentState().m_CustomSmoothMipMaps = m_OriginalCustomSmoothMipMaps;
            ImaginaWorkspace.Instance.PersistentState().m_CustomMipmapDetailBias = m_OriginalCustomMipmapDetailBias;

			this.DialogResult = DialogResult.Cancel;
			this.Close();
		}

        /// <summary>
        /// The event adapter that every rendering control shares; user edits count as non-preset
        /// changes.
        /// </summary>
        private void UpdateProperties(object sender, EventArgs e)
        {
            UpdateProperties(false);
        }

        /// <summary>
        /// fromButton is true when a preset handler calls. Those calls update only the live
        /// settings, so choosing Sharpen, Standard or Soften never overwrites the user's saved
        /// custom values.
        /// </summary>
        private void UpdateProperties(bool fromButton)
        {
            if (!m_SettingValues)
            {
                ImaginaWorkspace.Instance.PersistentState().m_MultiSampleAntiAliasing = m_MultiSampleAntiAliasing.Checked;
                ImaginaWorkspace.Instance.PersistentState().m_SmoothMagnification = m_MagnificationFiltering.Checked;
                ImaginaWorkspace.Instance.PersistentState().m_SmoothMinification = m_MinificationFiltering.Checked;
                ImaginaWorkspace.Instance.PersistentState().m_SmoothMipMaps = m_MipmapFiltering.Checked;
                // Converts the slider back to a bias in quarter units. For example, 2 gives 0.5
                // and -3 gives -0.75.
                ImaginaWorkspace.Instance.PersistentState().m_MipmapDetailBias = m_MipmapDetailBias.Value / 4.0f;

                // The custom copy tracks the controls only while Custom is selected, so it keeps
                // the last custom edits and the Custom handler can restore them later.
                if (!fromButton && m_Custom.Checked)
                {
                    ImaginaWorkspace.Instance.PersistentState().m_CustomMultiSampleAntiAliasing = m_MultiSampleAntiAliasing.Checked;
                    ImaginaWorkspace.Instance.PersistentState().m_CustomSmoothMagnification = m_MagnificationFiltering.Checked;
                    ImaginaWorkspace.Instance.PersistentState().m_CustomSmoothMinification = m_MinificationFiltering.Checked;
                    ImaginaWorkspace.Instance.PersistentState().m_CustomSmoothMipMaps = m_MipmapFiltering.Checked;
                    ImaginaWorkspace.Instance.PersistentState().m_CustomMipmapDetailBias = m_MipmapDetailBias.Value / 4.0f;
                }

                // Re-enable mipmaps (may have been disabled earlier due to memory constraints)
                m_MipmapFiltering.Enabled = true;
                m_MipmapDetailBias.Enabled = true;

                // Runs only when the state was written, so that the workspace redraws with the new
                // filtering.
                ImaginaWorkspace.Instance.ProvokeRender();
            }
        }

        /// <summary>
        /// Applies the Standard preset: all filtering on and bias 0, which is 0.0. The handler does
        /// not test Checked, so it runs on any CheckedChanged of this button. The rendering panel
        /// and Reset are disabled because the values are fixed.
        /// </summary>
        private void m_Default_CheckedChanged(object sender, EventArgs e)
        {
            m_SettingValues = true;
            m_MultiSampleAntiAliasing.Checked = true;
            m_MagnificationFiltering.Checked = true;
            m_MinificationFiltering.Checked = true;
            m_MipmapFiltering.Checked = true;
            m_MipmapDetailBias.Value = 0;
            m_SettingValues = false;
            UpdateProperties(true);

            m_Reset.Enabled = false;
            m_RenderingPropertiesPanel.Enabled = false;
        }

        /// <summary>
        /// Applies the Soften preset: all filtering on and slider 2, which is a bias of 0.5. A
        /// positive bias moves toward the Soften label.
        /// </summary>
        private void m_SmoothImage_CheckedChanged(object sender, EventArgs e)
        {
            m_SettingValues = true;
            m_MultiSampleAntiAliasing.Checked = true;
            m_MagnificationFiltering.Checked = true;
            m_MinificationFiltering.Checked = true;
            m_MipmapFiltering.Checked = true;
            m_MipmapDetailBias.Value = 2;
            m_SettingValues = false;
            UpdateProperties(true);

            m_Reset.Enabled = false;
            m_RenderingPropertiesPanel.Enabled = false;
        }

        /// <summary>
        /// Applies the Sharpen preset: all filtering on and slider -3, which is a bias of -0.75.
        /// </summary>
        private void m_SharpImage_CheckedChanged(object sender, EventArgs e)
        {
            m_SettingValues = true;
            m_MultiSampleAntiAliasing.Checked = true;
            m_MagnificationFiltering.Checked = true;
            m_MinificationFiltering.Checked = true;
            m_MipmapFiltering.Checked = true;
            m_MipmapDetailBias.Value = -3;
            m_SettingValues = false;
            UpdateProperties(true);

            m_Reset.Enabled = false;
            m_RenderingPropertiesPanel.Enabled = false;
        }

        /// <summary>
        /// Restores the saved custom values into the controls, using the same quarter-step scale
        /// and clamp as the constructor. It then unlocks the rendering panel and Reset so the user
        /// can edit them.
        /// </summary>
        private void m_Custom_CheckedChanged(object sender, EventArgs e)
        {
            m_SettingValues = true;
            m_MultiSampleAntiAliasing.Checked = ImaginaWorkspace.Instance.PersistentState().m_CustomMultiSampleAntiAliasing;
            m_MagnificationFiltering.Checked = ImaginaWorkspace.Instance.PersistentState().m_CustomSmoothMagnification;
            m_MinificationFiltering.Checked = ImaginaWorkspace.Instance.PersistentState().m_CustomSmoothMinification;
            m_MipmapFiltering.Checked = ImaginaWorkspace.Instance.PersistentState().m_CustomSmoothMipMaps;
            int val = (int)(ImaginaWorkspace.Instance.PersistentState().m_CustomMipmapDetailBias * 4);
            if (val < m_MipmapDetailBias.Minimum)
            {
                val = m_MipmapDetailBias.Minimum;
            }
            if (val > m_MipmapDetailBias.Maximum)
            {
                val = m_MipmapDetailBias.Maximum;
            }
            m_MipmapDetailBias.Value = val;
            m_SettingValues = false;
            // Passing true keeps this load from writing the custom copy back onto itself.
            UpdateProperties(true);

            m_Reset.Enabled = true;
            m_RenderingPropertiesPanel.Enabled = true;
        }

        /// <summary>
        /// Sets the controls to the Standard values while the guard is raised, so nothing is
        /// written or rendered here. Reset is enabled only under Custom, so the values reach both
        /// the live state and the custom copy at the next control change or when OK calls
        /// UpdateProperties(false).
        /// </summary>
        private void ResetClick(object sender, EventArgs e)
        {
            m_SettingValues = true;
            m_MultiSampleAntiAliasing.Checked = true;
            m_MagnificationFiltering.Checked = true;
            m_MinificationFiltering.Checked = true;
            m_MipmapFiltering.Checked = true;
            m_MipmapDetailBias.Value = 0;
            m_SettingValues = false;
        }
	}
}
