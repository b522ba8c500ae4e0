/*
 * Dialog for editing the display colour-management settings kept in the workspace's persistent
 * state. The constructor copies the stored rendering intent, quality and four option flags into
 * the controls, and titles the form with the current display profile name. m_OK_Click writes the
 * control values back and closes with OK. Cancel closes without writing anything. Reset changes
 * only the controls, so its defaults are saved only if OK is clicked afterwards.
 */
using System;
using System.Windows.Forms;
using libimage.Managed;

namespace Alronor.Forms
{
    /// <summary>
    /// This Dialog modifies the colour management settings used for display
    /// </summary>
    public class ImaginaColourManagement : DevComponents.DotNetBar.Office2007Form
    {
        /// <summary>
        /// Container that owns the ToolTip created in InitializeComponent; Dispose releases it.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private DevComponents.DotNetBar.ButtonX m_OK;
        private DevComponents.DotNetBar.ButtonX m_Cancel;
        private DevComponents.DotNetBar.Controls.CheckBoxX m_FastTranslate;
        private DevComponents.DotNetBar.Controls.CheckBoxX m_RelativeColorimetric;
        private DevComponents.DotNetBar.LabelX label2;
        private ToolTip m_ToolTip;
        private DevComponents.DotNetBar.Controls.CheckBoxX m_PreserveBlack;
        private DevComponents.DotNetBar.Controls.CheckBoxX m_GamutChecking;
        private DevComponents.DotNetBar.Controls.CheckBoxX m_GraphicIntent;
        private DevComponents.DotNetBar.Controls.CheckBoxX m_MatchIntent;
        private DevComponents.DotNetBar.Controls.CheckBoxX m_PictureIntent;
        private DevComponents.DotNetBar.Controls.CheckBoxX m_ProofIntent;
        private DevComponents.DotNetBar.Controls.GroupPanel m_PresetsPanel;
        private DevComponents.DotNetBar.ButtonX m_Reset;
        private DevComponents.DotNetBar.Controls.GroupPanel m_RenderingPropertiesPanel;
        private DevComponents.DotNetBar.Controls.GroupPanel m_ExplanationPanel;
        private DevComponents.DotNetBar.Controls.GroupPanel groupPanel1;
        private DevComponents.DotNetBar.Controls.CheckBoxX m_NormalQuality;
        private DevComponents.DotNetBar.Controls.CheckBoxX m_BestQuality;
        private DevComponents.DotNetBar.Controls.CheckBoxX m_ProofQuality;

        /// <summary>
        /// Create an instance of the colour management form from the current settings
        /// </summary>
        public ImaginaColourManagement()
        {
            // Must run before the switches below, because they set Checked on controls that this
            // call creates.
            InitializeComponent();

            DevComponents.DotNetBar.RibbonPredefinedColorSchemes.ApplyOffice2007ColorTable(this);
            ImageManipulation.SetupSuperTooltips(m_ToolTip, this);

            // Stored intent codes are 1 Graphic, 2 Proof and 3 Match, the same numbering
            // m_OK_Click writes; 0 and any other value select Picture.
            switch (ImaginaWorkspace.Instance.PersistentState().m_CMRenderingIntent)
            {
                default:
                    m_PictureIntent.Checked = true;
                    break;
                case 1:
                    m_GraphicIntent.Checked = true;
                    break;
                case 2:
                    m_ProofIntent.Checked = true;
                    break;
                case 3:
                    m_MatchIntent.Checked = true;
                    break;

            }

            // Stored quality codes are 1 Normal and 2 Best; 0 and any other value select Proof.
            switch (ImaginaWorkspace.Instance.PersistentState().m_CMQuality)
            {
                default:
                    m_ProofQuality.Checked = true;
                    break;
                case 1:
                    m_NormalQuality.Checked = true;
                    break;
                case 2:
                    m_BestQuality.Checked = true;
                    break;
            }

            m_GamutChecking.Checked = ImaginaWorkspace.Instance.PersistentState().m_CMGamutChecking;
            m_RelativeColorimetric.Checked = ImaginaWorkspace.Instance.PersistentState().m_CMRelativeColorimetric;
            m_FastTranslate.Checked = ImaginaWorkspace.Instance.PersistentState().m_CMFastTranslate;
            m_PreserveBlack.Checked = ImaginaWorkspace.Instance.PersistentState().m_CMPreserveBlack;

            // The profile path for the workspace window is reduced to a bare file name for the
            // title, e.g. "C:\Colour\display.icm" becomes "display.icm" after the last backslash,
            // then "display" before the last dot.
            string sProfileName = (new ColourManagement().ProfileName(ImaginaWorkspace.Instance.WindowHandle()));
            int index = sProfileName.LastIndexOf('\\');
            if (index >= 0)
            {
                sProfileName = sProfileName.Substring(index + 1);
            }
            // The extension is searched for only after the directory is removed, so a dot in a
            // folder name is not used; a name without any dot is kept whole.
            index = sProfileName.LastIndexOf('.');
            if (index >= 0)
            {
                sProfileName = sProfileName.Substring(0, index);
            }
            Text = "Colour Management for profile '" + sProfileName + "'";
        }

        /// <summary>
        /// Clean up resources
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Intent and quality choices are radio-button-styled check boxes, each set inside its own
        /// group panel. OK is the accept button and Cancel the cancel button with
        /// DialogResult.Cancel. With ControlBox off, the dialog is closed through these buttons or
        /// the keys bound to them.
        /// </summary>
        private void InitializeComponent()
        {
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ImaginaColourManagement));
			this.m_OK = new DevComponents.DotNetBar.ButtonX();
			this.m_Cancel = new DevComponents.DotNetBar.ButtonX();
			this.m_FastTranslate = new DevComponents.DotNetBar.Controls.CheckBoxX();
			this.m_RelativeColorimetric = new DevComponents.DotNetBar.Controls.CheckBoxX();
			this.label2 = new DevComponents.DotNetBar.LabelX();
			this.m_ToolTip = new System.Windows.Forms.ToolTip(this.components);
			this.m_PreserveBlack = new DevComponents.DotNetBar.Controls.CheckBoxX();
			this.m_GamutChecking = new DevComponents.DotNetBar.Controls.CheckBoxX();
			this.m_Reset = new DevComponents.DotNetBar.ButtonX();
			this.m_PresetsPanel = new DevComponents.DotNetBar.Controls.GroupPanel();
			this.m_GraphicIntent = new DevComponents.DotNetBar.Controls.CheckBoxX();
			this.m_ProofIntent = new DevComponents.DotNetBar.Controls.CheckBoxX();
			this.m_MatchIntent = new DevComponents.DotNetBar.Controls.CheckBoxX();
			this.m_PictureIntent = new DevComponents.DotNetBar.Controls.CheckBoxX();
			this.groupPanel1 = new DevComponents.DotNetBar.Controls.GroupPanel();
			this.m_NormalQuality = new DevComponents.DotNetBar.Controls.CheckBoxX();
			this.m_BestQuality = new DevComponents.DotNetBar.Controls.CheckBoxX();
			this.m_ProofQuality = new DevComponents.DotNetBar.Controls.CheckBoxX();
			this.m_RenderingPropertiesPanel = new DevComponents.DotNetBar.Controls.GroupPanel();
			this.m_ExplanationPanel = new DevComponents.DotNetBar.Controls.GroupPanel();
			this.m_PresetsPanel.SuspendLayout();
			this.groupPanel1.SuspendLayout();
			this.m_RenderingPropertiesPanel.SuspendLayout();
			this.m_ExplanationPanel.SuspendLayout();
			this.SuspendLayout();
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
			this.m_FastTranslate.AutoSize = true;
			this.m_FastTranslate.BackColor = System.Drawing.Color.Transparent;
			this.m_FastTranslate.BackgroundStyle.Class = "";
			this.m_FastTranslate.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.m_FastTranslate.FocusCuesEnabled = false;
			this.m_FastTranslate.Location = new System.Drawing.Point(9, 45);
			this.m_FastTranslate.Name = "m_FastTranslate";
			this.m_FastTranslate.Size = new System.Drawing.Size(93, 15);
			this.m_FastTranslate.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
			this.m_FastTranslate.TabIndex = 2;
			this.m_FastTranslate.Text = "Fast Translate";
			this.m_ToolTip.SetToolTip(this.m_FastTranslate, "Look up colour only, do not interpolate the colour (fast but potentially lacks q" +
        "uality)");
			this.m_RelativeColorimetric.AutoSize = true;
			this.m_RelativeColorimetric.BackColor = System.Drawing.Color.Transparent;
			this.m_RelativeColorimetric.BackgroundStyle.Class = "";
			this.m_RelativeColorimetric.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.m_RelativeColorimetric.FocusCuesEnabled = false;
			this.m_RelativeColorimetric.Location = new System.Drawing.Point(9, 25);
			this.m_RelativeColorimetric.Name = "m_RelativeColorimetric";
			this.m_RelativeColorimetric.Size = new System.Drawing.Size(124, 15);
			this.m_RelativeColorimetric.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
			this.m_RelativeColorimetric.TabIndex = 1;
			this.m_RelativeColorimetric.Text = "Relative Colorimetric";
			this.m_ToolTip.SetToolTip(this.m_RelativeColorimetric, "If the output gamut does not support a given colour, use the nearest supported co" +
        "lour (does not preserve the white point)");
			this.label2.BackColor = System.Drawing.Color.Transparent;
			this.label2.BackgroundStyle.Class = "";
			this.label2.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.label2.Location = new System.Drawing.Point(8, 4);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(292, 96);
			this.label2.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
			this.label2.TabIndex = 0;
			this.label2.Text = resources.GetString("label2.Text");
			this.label2.TextLineAlignment = System.Drawing.StringAlignment.Near;
			this.label2.WordWrap = true;
			this.m_PreserveBlack.AutoSize = true;
			this.m_PreserveBlack.BackColor = System.Drawing.Color.Transparent;
			this.m_PreserveBlack.BackgroundStyle.Class = "";
			this.m_PreserveBlack.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.m_PreserveBlack.FocusCuesEnabled = false;
			this.m_PreserveBlack.Location = new System.Drawing.Point(9, 65);
			this.m_PreserveBlack.Name = "m_PreserveBlack";
			this.m_PreserveBlack.Size = new System.Drawing.Size(96, 15);
			this.m_PreserveBlack.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
			this.m_PreserveBlack.TabIndex = 4;
			this.m_PreserveBlack.Text = "Preserve Black";
			this.m_ToolTip.SetToolTip(this.m_PreserveBlack, "Inserts the appropriate black generation GMMP as the last GMMP in the transform s" +
        "equence");
			this.m_GamutChecking.AutoSize = true;
			this.m_GamutChecking.BackColor = System.Drawing.Color.Transparent;
			this.m_GamutChecking.BackgroundStyle.Class = "";
			this.m_GamutChecking.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.m_GamutChecking.FocusCuesEnabled = false;
			this.m_GamutChecking.Location = new System.Drawing.Point(9, 5);
			this.m_GamutChecking.Name = "m_GamutChecking";
			this.m_GamutChecking.Size = new System.Drawing.Size(104, 15);
			this.m_GamutChecking.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
			this.m_GamutChecking.TabIndex = 0;
			this.m_GamutChecking.Text = "Gamut Checking";
			this.m_ToolTip.SetToolTip(this.m_GamutChecking, "Use this transform for gamut checking");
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
			this.m_PresetsPanel.CanvasColor = System.Drawing.SystemColors.Control;
			this.m_PresetsPanel.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
			this.m_PresetsPanel.Controls.Add(this.m_GraphicIntent);
			this.m_PresetsPanel.Controls.Add(this.m_ProofIntent);
			this.m_PresetsPanel.Controls.Add(this.m_MatchIntent);
			this.m_PresetsPanel.Controls.Add(this.m_PictureIntent);
			this.m_PresetsPanel.Location = new System.Drawing.Point(16, 15);
			this.m_PresetsPanel.Name = "m_PresetsPanel";
			this.m_PresetsPanel.Size = new System.Drawing.Size(312, 113);
			this.m_PresetsPanel.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
			this.m_PresetsPanel.Style.BackColorGradientAngle = 90;
			this.m_PresetsPanel.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
			this.m_PresetsPanel.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
			this.m_PresetsPanel.Style.BorderBottomWidth = 1;
			this.m_PresetsPanel.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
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
			this.m_PresetsPanel.Text = "Rendering Intent";
			this.m_ToolTip.SetToolTip(this.m_PresetsPanel, "The International Color Consortium (ICC) has defined four different values called" +
        " rendering intents. These represent four different approaches to creating a col" +
        "or rendering.");
			this.m_GraphicIntent.AutoSize = true;
			this.m_GraphicIntent.BackColor = System.Drawing.Color.Transparent;
			this.m_GraphicIntent.BackgroundStyle.Class = "";
			this.m_GraphicIntent.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.m_GraphicIntent.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.RadioButton;
			this.m_GraphicIntent.FocusCuesEnabled = false;
			this.m_GraphicIntent.Location = new System.Drawing.Point(8, 28);
			this.m_GraphicIntent.Name = "m_GraphicIntent";
			this.m_GraphicIntent.Size = new System.Drawing.Size(143, 15);
			this.m_GraphicIntent.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
			this.m_GraphicIntent.TabIndex = 1;
			this.m_GraphicIntent.Text = "Graphic (ICC Saturation)";
			this.m_ToolTip.SetToolTip(this.m_GraphicIntent, resources.GetString("m_GraphicIntent.ToolTip"));
			this.m_ProofIntent.AutoSize = true;
			this.m_ProofIntent.BackColor = System.Drawing.Color.Transparent;
			this.m_ProofIntent.BackgroundStyle.Class = "";
			this.m_ProofIntent.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.m_ProofIntent.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.RadioButton;
			this.m_ProofIntent.FocusCuesEnabled = false;
			this.m_ProofIntent.Location = new System.Drawing.Point(8, 48);
			this.m_ProofIntent.Name = "m_ProofIntent";
			this.m_ProofIntent.Size = new System.Drawing.Size(183, 15);
			this.m_ProofIntent.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
			this.m_ProofIntent.TabIndex = 2;
			this.m_ProofIntent.Text = "Proof (ICC Relative Colorimetric)";
			this.m_ToolTip.SetToolTip(this.m_ProofIntent, resources.GetString("m_ProofIntent.ToolTip"));
			this.m_MatchIntent.AutoSize = true;
			this.m_MatchIntent.BackColor = System.Drawing.Color.Transparent;
			this.m_MatchIntent.BackgroundStyle.Class = "";
			this.m_MatchIntent.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.m_MatchIntent.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.RadioButton;
			this.m_MatchIntent.FocusCuesEnabled = false;
			this.m_MatchIntent.Location = new System.Drawing.Point(8, 68);
			this.m_MatchIntent.Name = "m_MatchIntent";
			this.m_MatchIntent.Size = new System.Drawing.Size(189, 15);
			this.m_MatchIntent.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
			this.m_MatchIntent.TabIndex = 3;
			this.m_MatchIntent.Text = "Match (ICC Absolute Colorimetric)";
			this.m_ToolTip.SetToolTip(this.m_MatchIntent, resources.GetString("m_MatchIntent.ToolTip"));
			this.m_PictureIntent.AutoSize = true;
			this.m_PictureIntent.BackColor = System.Drawing.Color.Transparent;
			this.m_PictureIntent.BackgroundStyle.Class = "";
			this.m_PictureIntent.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.m_PictureIntent.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.RadioButton;
			this.m_PictureIntent.FocusCuesEnabled = false;
			this.m_PictureIntent.Location = new System.Drawing.Point(8, 8);
			this.m_PictureIntent.Name = "m_PictureIntent";
			this.m_PictureIntent.Size = new System.Drawing.Size(142, 15);
			this.m_PictureIntent.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
			this.m_PictureIntent.TabIndex = 0;
			this.m_PictureIntent.Text = "Picture (ICC Perceptual)";
			this.m_ToolTip.SetToolTip(this.m_PictureIntent, resources.GetString("m_PictureIntent.ToolTip"));
			this.groupPanel1.CanvasColor = System.Drawing.SystemColors.Control;
			this.groupPanel1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
			this.groupPanel1.Controls.Add(this.m_NormalQuality);
			this.groupPanel1.Controls.Add(this.m_BestQuality);
			this.groupPanel1.Controls.Add(this.m_ProofQuality);
			this.groupPanel1.Location = new System.Drawing.Point(16, 140);
			this.groupPanel1.Name = "groupPanel1";
			this.groupPanel1.Size = new System.Drawing.Size(312, 95);
			this.groupPanel1.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
			this.groupPanel1.Style.BackColorGradientAngle = 90;
			this.groupPanel1.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
			this.groupPanel1.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
			this.groupPanel1.Style.BorderBottomWidth = 1;
			this.groupPanel1.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
			this.groupPanel1.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
			this.groupPanel1.Style.BorderLeftWidth = 1;
			this.groupPanel1.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
			this.groupPanel1.Style.BorderRightWidth = 1;
			this.groupPanel1.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
			this.groupPanel1.Style.BorderTopWidth = 1;
			this.groupPanel1.Style.Class = "";
			this.groupPanel1.Style.CornerDiameter = 4;
			this.groupPanel1.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
			this.groupPanel1.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
			this.groupPanel1.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
			this.groupPanel1.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
			this.groupPanel1.StyleMouseDown.Class = "";
			this.groupPanel1.StyleMouseDown.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.groupPanel1.StyleMouseOver.Class = "";
			this.groupPanel1.StyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.groupPanel1.TabIndex = 6;
			this.groupPanel1.Text = "Quality";
			this.m_ToolTip.SetToolTip(this.groupPanel1, "Moving from Proof to Best quality, output quality generally improves and transfor" +
        "m speed declines");
			this.m_NormalQuality.AutoSize = true;
			this.m_NormalQuality.BackColor = System.Drawing.Color.Transparent;
			this.m_NormalQuality.BackgroundStyle.Class = "";
			this.m_NormalQuality.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.m_NormalQuality.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.RadioButton;
			this.m_NormalQuality.FocusCuesEnabled = false;
			this.m_NormalQuality.Location = new System.Drawing.Point(8, 28);
			this.m_NormalQuality.Name = "m_NormalQuality";
			this.m_NormalQuality.Size = new System.Drawing.Size(58, 15);
			this.m_NormalQuality.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
			this.m_NormalQuality.TabIndex = 1;
			this.m_NormalQuality.Text = "Normal";
			this.m_ToolTip.SetToolTip(this.m_NormalQuality, "Transform will be used for normal image display. Average image quality");
			this.m_BestQuality.AutoSize = true;
			this.m_BestQuality.BackColor = System.Drawing.Color.Transparent;
			this.m_BestQuality.BackgroundStyle.Class = "";
			this.m_BestQuality.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.m_BestQuality.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.RadioButton;
			this.m_BestQuality.FocusCuesEnabled = false;
			this.m_BestQuality.Location = new System.Drawing.Point(8, 48);
			this.m_BestQuality.Name = "m_BestQuality";
			this.m_BestQuality.Size = new System.Drawing.Size(45, 15);
			this.m_BestQuality.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
			this.m_BestQuality.TabIndex = 2;
			this.m_BestQuality.Text = "Best";
			this.m_ToolTip.SetToolTip(this.m_BestQuality, "Transform will be used for the display of the highest-quality image possible on t" +
        "he target device");
			this.m_ProofQuality.AutoSize = true;
			this.m_ProofQuality.BackColor = System.Drawing.Color.Transparent;
			this.m_ProofQuality.BackgroundStyle.Class = "";
			this.m_ProofQuality.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.m_ProofQuality.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.RadioButton;
			this.m_ProofQuality.FocusCuesEnabled = false;
			this.m_ProofQuality.Location = new System.Drawing.Point(8, 8);
			this.m_ProofQuality.Name = "m_ProofQuality";
			this.m_ProofQuality.Size = new System.Drawing.Size(49, 15);
			this.m_ProofQuality.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
			this.m_ProofQuality.TabIndex = 0;
			this.m_ProofQuality.Text = "Proof";
			this.m_ToolTip.SetToolTip(this.m_ProofQuality, "Transform will be used to preview the image. Low image quality");
			this.m_RenderingPropertiesPanel.CanvasColor = System.Drawing.SystemColors.Control;
			this.m_RenderingPropertiesPanel.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
			this.m_RenderingPropertiesPanel.Controls.Add(this.m_GamutChecking);
			this.m_RenderingPropertiesPanel.Controls.Add(this.m_PreserveBlack);
			this.m_RenderingPropertiesPanel.Controls.Add(this.m_RelativeColorimetric);
			this.m_RenderingPropertiesPanel.Controls.Add(this.m_FastTranslate);
			this.m_RenderingPropertiesPanel.Location = new System.Drawing.Point(16, 248);
			this.m_RenderingPropertiesPanel.Name = "m_RenderingPropertiesPanel";
			this.m_RenderingPropertiesPanel.Size = new System.Drawing.Size(312, 112);
			this.m_RenderingPropertiesPanel.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
			this.m_RenderingPropertiesPanel.Style.BackColorGradientAngle = 90;
			this.m_RenderingPropertiesPanel.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
			this.m_RenderingPropertiesPanel.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
			this.m_RenderingPropertiesPanel.Style.BorderBottomWidth = 1;
			this.m_RenderingPropertiesPanel.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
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
			this.m_RenderingPropertiesPanel.Text = "Optional Features";
			this.m_ExplanationPanel.CanvasColor = System.Drawing.SystemColors.Control;
			this.m_ExplanationPanel.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
			this.m_ExplanationPanel.Controls.Add(this.label2);
			this.m_ExplanationPanel.Location = new System.Drawing.Point(16, 376);
			this.m_ExplanationPanel.Name = "m_ExplanationPanel";
			this.m_ExplanationPanel.Size = new System.Drawing.Size(312, 112);
			this.m_ExplanationPanel.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
			this.m_ExplanationPanel.Style.BackColorGradientAngle = 90;
			this.m_ExplanationPanel.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
			this.m_ExplanationPanel.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
			this.m_ExplanationPanel.Style.BorderBottomWidth = 1;
			this.m_ExplanationPanel.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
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
			this.AcceptButton = this.m_OK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.m_Cancel;
			this.ClientSize = new System.Drawing.Size(460, 507);
			this.ControlBox = false;
			this.Controls.Add(this.groupPanel1);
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
			this.Name = "ImaginaColourManagement";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Colour Management";
			this.m_PresetsPanel.ResumeLayout(false);
			this.m_PresetsPanel.PerformLayout();
			this.groupPanel1.ResumeLayout(false);
			this.groupPanel1.PerformLayout();
			this.m_RenderingPropertiesPanel.ResumeLayout(false);
			this.m_RenderingPropertiesPanel.PerformLayout();
			this.m_ExplanationPanel.ResumeLayout(false);
			this.ResumeLayout(false);

        }

        /// <summary>
        /// Maps the checked controls back to the codes the constructor reads. If no intent or no
        /// quality control is checked, the stored value for that setting is left unchanged.
        /// </summary>
        private void m_OK_Click(object sender, EventArgs e)
        {
            if (m_PictureIntent.Checked)
            {
                ImaginaWorkspace.Instance.PersistentState().m_CMRenderingIntent = 0;
            }
            else if (m_GraphicIntent.Checked)
            {
                ImaginaWorkspace.Instance.PersistentState().m_CMRenderingIntent = 1;
            }
            else if (m_ProofIntent.Checked)
            {
                ImaginaWorkspace.Instance.PersistentState().m_CMRenderingIntent = 2;
            }
            else if (m_MatchIntent.Checked)
            {
                ImaginaWorkspace.Instance.PersistentState().m_CMRenderingIntent = 3;
            }

            if (m_ProofQuality.Checked)
            {
                ImaginaWorkspace.Instance.PersistentState().m_CMQuality = 0;
            }
            else if (m_NormalQuality.Checked)
            {
                ImaginaWorkspace.Instance.PersistentState().m_CMQuality = 1;
            }
            else if (m_BestQuality.Checked)
            {
                ImaginaWorkspace.Instance.PersistentState().m_CMQuality = 2;
            }

            // The four option flags are copied as they are, whatever intent or quality is chosen.
            ImaginaWorkspace.Instance.PersistentState().m_CMGamutChecking = m_GamutChecking.Checked;
            ImaginaWorkspace.Instance.PersistentState().m_CMRelativeColorimetric = m_RelativeColorimetric.Checked;
            ImaginaWorkspace.Instance.PersistentState().m_CMFastTranslate = m_FastTranslate.Checked;
            ImaginaWorkspace.Instance.PersistentState().m_CMPreserveBlack = m_PreserveBlack.Checked;

            // Setting DialogResult lets a modal caller see OK after Close.
            DialogResult = DialogResult.OK;
            Close();
        }

        private void m_Cancel_Click(object sender, EventArgs e)
        {
            // Nothing is written to persistent state on this path, so the settings stay as they
            // were when the dialog opened.
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// Puts the controls back to Picture intent, Normal quality and gamut checking on, with the
        /// other three options off. Nothing is persisted here. Normal is the reset default, whereas
        /// the constructor falls back to Proof for an unknown stored quality.
        /// </summary>
        private void ResetClick(object sender, EventArgs e)
        {
            m_PictureIntent.Checked=true;
            m_NormalQuality.Checked=true;
            m_GamutChecking.Checked = true;
            m_RelativeColorimetric.Checked = false;
            m_FastTranslate.Checked = false;
            m_PreserveBlack.Checked=false;
        }
    }
}
