namespace Alronor.Forms
{
	partial class ImageDevelopment
	{
		private System.ComponentModel.IContainer components;
		private DevComponents.DotNetBar.ButtonX m_OK;
		private DevComponents.DotNetBar.ButtonX m_Cancel;
		private System.Windows.Forms.PictureBox m_DestinationPreview;
		private System.Windows.Forms.ToolTip m_ToolTip;
		private DevComponents.DotNetBar.LabelX m_p0High;
		private DevComponents.DotNetBar.Controls.CheckBoxX m_EMPhotoreceptorPhysiology;
		private DevComponents.DotNetBar.LabelX m_p0Low;
		private DevComponents.DotNetBar.Controls.CheckBoxX m_EMNonLinearMasking;
		private DevComponents.DotNetBar.Controls.CheckBoxX m_EMNormalise;
		private DevComponents.DotNetBar.Controls.Slider m_EMBrightness;
		private DevComponents.DotNetBar.Controls.GroupPanel m_GammaCorrection;
		private DevComponents.DotNetBar.LabelX label1;
		private DevComponents.DotNetBar.Controls.Slider m_GELevel;
		private DevComponents.DotNetBar.LabelX label3;
		private DevComponents.DotNetBar.Controls.GroupPanel m_ExposureMethod;
		private DevComponents.DotNetBar.Controls.GroupPanel m_OutputColourSpace;
		private DevComponents.DotNetBar.Controls.CheckBoxX m_OCSXYZ;
		private DevComponents.DotNetBar.Controls.CheckBoxX m_OCSKodakProPhoto;
		private DevComponents.DotNetBar.Controls.CheckBoxX m_OCSWideGamutRGB;
		private DevComponents.DotNetBar.Controls.CheckBoxX m_OCSRawColour;
		private DevComponents.DotNetBar.Controls.CheckBoxX m_OCSAdobeRGB;
		private DevComponents.DotNetBar.Controls.CheckBoxX m_OCSsRGB;
		private DevComponents.DotNetBar.Controls.GroupPanel m_HighlightControl;
		private DevComponents.DotNetBar.Controls.CheckBoxX m_HCReconstructHighlightsNeither;
		private DevComponents.DotNetBar.Controls.CheckBoxX m_HCReconstructHighlightsColours;
		private DevComponents.DotNetBar.Controls.CheckBoxX m_HCReconstructHighlightsWhite;
		private DevComponents.DotNetBar.Controls.CheckBoxX m_HCClipToWhite;
		private DevComponents.DotNetBar.Controls.CheckBoxX m_HCBlendClipped;
		private DevComponents.DotNetBar.Controls.CheckBoxX m_HCNoClipping;
		private DevComponents.DotNetBar.Controls.GroupPanel m_WhiteBalance;
		private DevComponents.DotNetBar.Controls.CheckBoxX m_WBManual;
		private DevComponents.DotNetBar.Controls.CheckBoxX m_WBNone;
		private DevComponents.DotNetBar.Controls.CheckBoxX m_WBDerived;
		private DevComponents.DotNetBar.Controls.CheckBoxX m_WBCamera;
		private DevComponents.DotNetBar.Controls.GroupPanel m_Interpolation;
		private DevComponents.DotNetBar.Controls.CheckBoxX m_IPPG;
		private DevComponents.DotNetBar.Controls.CheckBoxX m_IVNG;
		private DevComponents.DotNetBar.Controls.CheckBoxX m_IBiLinear;
		private DevComponents.DotNetBar.Controls.CheckBoxX m_IAHD;
		private DevComponents.DotNetBar.LabelX label5;
		private DevComponents.DotNetBar.Controls.Slider m_HCSaturationSlider;
		private DevComponents.DotNetBar.LabelX label6;
		private DevComponents.DotNetBar.Controls.CheckBoxX m_EMNone;
		private DevComponents.DotNetBar.Controls.GroupPanel m_NoiseReduction;
		private DevComponents.DotNetBar.LabelX label8;
		private DevComponents.DotNetBar.Controls.Slider m_NRLevel;
		private DevComponents.DotNetBar.LabelX label9;
		private DevComponents.DotNetBar.Controls.CheckBoxX m_DontAskTemporarily;
		private DevComponents.DotNetBar.Controls.CheckBoxX m_DontAsk;
		private DevComponents.DotNetBar.Controls.CheckBoxX m_IInterpolateFourColours;
		private DevComponents.DotNetBar.Controls.CheckBoxX m_WBAutomatic;
		private DevComponents.DotNetBar.ButtonX m_Reset;
		private DevComponents.DotNetBar.Controls.CheckBoxX m_IAutomatic;
		private System.Windows.Forms.LinkLabel m_WBChooseColour;
		private DevComponents.DotNetBar.ButtonX m_Advanced;
		private System.Windows.Forms.LinkLabel m_How;
		private System.Windows.Forms.LinkLabel m_What;
		private System.Windows.Forms.PictureBox m_WaitIcon;
		private string m_FileName;
		private bool m_FromMenu;
		private bool m_RestoreOnCancel;
		private bool m_Previewed;
		private bool m_LoadThumbnail;
		private bool m_UsingAdvancedControls;
		private libimage.Managed.GeBitmap m_CancelledBitmap;
		private DevComponents.DotNetBar.PanelEx m_HelpPanel;
		private DevComponents.DotNetBar.LabelX m_HelpText;
		private DevComponents.DotNetBar.LabelX labelX1;
		private DevComponents.DotNetBar.Controls.Slider m_WDLevel;
		private DevComponents.DotNetBar.LabelX labelX2;
		private DevComponents.DotNetBar.LabelX labelX3;
		private DevComponents.DotNetBar.Controls.Slider m_TSLevel;
		private DevComponents.DotNetBar.LabelX labelX4;
		private libimage.Managed.GeRGBAHDR m_WhiteBalanceColour;
		private libimage.Managed.GeBitmap.GeRawDevelopment m_RawDevelopment = new libimage.Managed.GeBitmap.GeRawDevelopment();
		private ProcessArguments m_LastArguments = new ProcessArguments();

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ImageDevelopment));
			this.m_OK = new DevComponents.DotNetBar.ButtonX();
			this.m_Cancel = new DevComponents.DotNetBar.ButtonX();
			this.m_ToolTip = new System.Windows.Forms.ToolTip(this.components);
			this.m_EMPhotoreceptorPhysiology = new DevComponents.DotNetBar.Controls.CheckBoxX();
			this.m_EMNonLinearMasking = new DevComponents.DotNetBar.Controls.CheckBoxX();
			this.m_EMNormalise = new DevComponents.DotNetBar.Controls.CheckBoxX();
			this.m_OCSRawColour = new DevComponents.DotNetBar.Controls.CheckBoxX();
			this.m_OCSAdobeRGB = new DevComponents.DotNetBar.Controls.CheckBoxX();
			this.m_OCSsRGB = new DevComponents.DotNetBar.Controls.CheckBoxX();
			this.m_OCSWideGamutRGB = new DevComponents.DotNetBar.Controls.CheckBoxX();
			this.m_OCSKodakProPhoto = new DevComponents.DotNetBar.Controls.CheckBoxX();
			this.m_OCSXYZ = new DevComponents.DotNetBar.Controls.CheckBoxX();
			this.m_HCReconstructHighlightsNeither = new DevComponents.DotNetBar.Controls.CheckBoxX();
			this.m_HCReconstructHighlightsColours = new DevComponents.DotNetBar.Controls.CheckBoxX();
			this.m_HCReconstructHighlightsWhite = new DevComponents.DotNetBar.Controls.CheckBoxX();
			this.m_HCClipToWhite = new DevComponents.DotNetBar.Controls.CheckBoxX();
			this.m_HCBlendClipped = new DevComponents.DotNetBar.Controls.CheckBoxX();
			this.m_HCNoClipping = new DevComponents.DotNetBar.Controls.CheckBoxX();
			this.m_WBManual = new DevComponents.DotNetBar.Controls.CheckBoxX();
			this.m_WBNone = new DevComponents.DotNetBar.Controls.CheckBoxX();
			this.m_WBDerived = new DevComponents.DotNetBar.Controls.CheckBoxX();
			this.m_WBCamera = new DevComponents.DotNetBar.Controls.CheckBoxX();
			this.m_IPPG = new DevComponents.DotNetBar.Controls.CheckBoxX();
			this.m_IVNG = new DevComponents.DotNetBar.Controls.CheckBoxX();
			this.m_IBiLinear = new DevComponents.DotNetBar.Controls.CheckBoxX();
			this.m_IAHD = new DevComponents.DotNetBar.Controls.CheckBoxX();
			this.m_EMNone = new DevComponents.DotNetBar.Controls.CheckBoxX();
			this.m_WBAutomatic = new DevComponents.DotNetBar.Controls.CheckBoxX();
			this.m_Reset = new DevComponents.DotNetBar.ButtonX();
			this.m_IAutomatic = new DevComponents.DotNetBar.Controls.CheckBoxX();
			this.m_HCSaturationSlider = new DevComponents.DotNetBar.Controls.Slider();
			this.m_IInterpolateFourColours = new DevComponents.DotNetBar.Controls.CheckBoxX();
			this.m_EMBrightness = new DevComponents.DotNetBar.Controls.Slider();
			this.m_GELevel = new DevComponents.DotNetBar.Controls.Slider();
			this.m_NRLevel = new DevComponents.DotNetBar.Controls.Slider();
			this.m_Advanced = new DevComponents.DotNetBar.ButtonX();
			this.m_WDLevel = new DevComponents.DotNetBar.Controls.Slider();
			this.m_TSLevel = new DevComponents.DotNetBar.Controls.Slider();
			this.m_p0High = new DevComponents.DotNetBar.LabelX();
			this.m_p0Low = new DevComponents.DotNetBar.LabelX();
			this.m_GammaCorrection = new DevComponents.DotNetBar.Controls.GroupPanel();
			this.labelX3 = new DevComponents.DotNetBar.LabelX();
			this.labelX4 = new DevComponents.DotNetBar.LabelX();
			this.label1 = new DevComponents.DotNetBar.LabelX();
			this.label3 = new DevComponents.DotNetBar.LabelX();
			this.m_ExposureMethod = new DevComponents.DotNetBar.Controls.GroupPanel();
			this.m_OutputColourSpace = new DevComponents.DotNetBar.Controls.GroupPanel();
			this.m_HighlightControl = new DevComponents.DotNetBar.Controls.GroupPanel();
			this.label5 = new DevComponents.DotNetBar.LabelX();
			this.label6 = new DevComponents.DotNetBar.LabelX();
			this.m_WhiteBalance = new DevComponents.DotNetBar.Controls.GroupPanel();
			this.m_WBChooseColour = new System.Windows.Forms.LinkLabel();
			this.m_Interpolation = new DevComponents.DotNetBar.Controls.GroupPanel();
			this.m_NoiseReduction = new DevComponents.DotNetBar.Controls.GroupPanel();
			this.labelX1 = new DevComponents.DotNetBar.LabelX();
			this.labelX2 = new DevComponents.DotNetBar.LabelX();
			this.label8 = new DevComponents.DotNetBar.LabelX();
			this.label9 = new DevComponents.DotNetBar.LabelX();
			this.m_DontAskTemporarily = new DevComponents.DotNetBar.Controls.CheckBoxX();
			this.m_DontAsk = new DevComponents.DotNetBar.Controls.CheckBoxX();
			this.m_DestinationPreview = new System.Windows.Forms.PictureBox();
			this.m_How = new System.Windows.Forms.LinkLabel();
			this.m_What = new System.Windows.Forms.LinkLabel();
			this.m_WaitIcon = new System.Windows.Forms.PictureBox();
			this.m_HelpPanel = new DevComponents.DotNetBar.PanelEx();
			this.m_HelpText = new DevComponents.DotNetBar.LabelX();
			this.m_GammaCorrection.SuspendLayout();
			this.m_ExposureMethod.SuspendLayout();
			this.m_OutputColourSpace.SuspendLayout();
			this.m_HighlightControl.SuspendLayout();
			this.m_WhiteBalance.SuspendLayout();
			this.m_Interpolation.SuspendLayout();
			this.m_NoiseReduction.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_DestinationPreview)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.m_WaitIcon)).BeginInit();
			this.m_HelpPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// m_OK
			// 
			this.m_OK.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.m_OK.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.m_OK.CallBasePaintBackground = true;
			this.m_OK.FocusCuesEnabled = false;
			this.m_OK.Location = new System.Drawing.Point(892, 16);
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
			this.m_Cancel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.m_Cancel.CallBasePaintBackground = true;
			this.m_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.m_Cancel.FocusCuesEnabled = false;
			this.m_Cancel.Location = new System.Drawing.Point(892, 44);
			this.m_Cancel.Name = "m_Cancel";
			this.m_Cancel.Size = new System.Drawing.Size(96, 24);
			this.m_Cancel.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.m_Cancel.TabIndex = 1;
			this.m_Cancel.Text = "Cancel";
			this.m_Cancel.Click += new System.EventHandler(this.m_Cancel_Click);
			// 
			// m_EMPhotoreceptorPhysiology
			// 
			this.m_EMPhotoreceptorPhysiology.AutoSize = true;
			this.m_EMPhotoreceptorPhysiology.BackColor = System.Drawing.Color.Transparent;
			// 
			// 
			// 
			this.m_EMPhotoreceptorPhysiology.BackgroundStyle.Class = "";
			this.m_EMPhotoreceptorPhysiology.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.m_EMPhotoreceptorPhysiology.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.RadioButton;
			this.m_EMPhotoreceptorPhysiology.FocusCuesEnabled = false;
			this.m_EMPhotoreceptorPhysiology.Location = new System.Drawing.Point(8, 48);
			this.m_EMPhotoreceptorPhysiology.Name = "m_EMPhotoreceptorPhysiology";
			this.m_EMPhotoreceptorPhysiology.Size = new System.Drawing.Size(148, 15);
			this.m_EMPhotoreceptorPhysiology.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.m_EMPhotoreceptorPhysiology.TabIndex = 2;
			this.m_EMPhotoreceptorPhysiology.Text = "Photoreceptor Physiology";
			this.m_ToolTip.SetToolTip(this.m_EMPhotoreceptorPhysiology, "Emulate the physiology of the human eye to produce a life-like image");
			this.m_EMPhotoreceptorPhysiology.MouseHover += new System.EventHandler(this.ExposureDescription);
			// 
			// m_EMNonLinearMasking
			// 
			this.m_EMNonLinearMasking.AutoSize = true;
			this.m_EMNonLinearMasking.BackColor = System.Drawing.Color.Transparent;
			// 
			// 
			// 
			this.m_EMNonLinearMasking.BackgroundStyle.Class = "";
			this.m_EMNonLinearMasking.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.m_EMNonLinearMasking.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.RadioButton;
			this.m_EMNonLinearMasking.FocusCuesEnabled = false;
			this.m_EMNonLinearMasking.Location = new System.Drawing.Point(8, 68);
			this.m_EMNonLinearMasking.Name = "m_EMNonLinearMasking";
			this.m_EMNonLinearMasking.Size = new System.Drawing.Size(128, 15);
			this.m_EMNonLinearMasking.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.m_EMNonLinearMasking.TabIndex = 3;
			this.m_EMNonLinearMasking.Text = "Non Linear Logarithm";
			this.m_ToolTip.SetToolTip(this.m_EMNonLinearMasking, "Use a logarithmic algorithm to map the range to the screen range");
			this.m_EMNonLinearMasking.MouseHover += new System.EventHandler(this.ExposureDescription);
			// 
			// m_EMNormalise
			// 
			this.m_EMNormalise.AutoSize = true;
			this.m_EMNormalise.BackColor = System.Drawing.Color.Transparent;
			// 
			// 
			// 
			this.m_EMNormalise.BackgroundStyle.Class = "";
			this.m_EMNormalise.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.m_EMNormalise.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.RadioButton;
			this.m_EMNormalise.FocusCuesEnabled = false;
			this.m_EMNormalise.Location = new System.Drawing.Point(8, 28);
			this.m_EMNormalise.Name = "m_EMNormalise";
			this.m_EMNormalise.Size = new System.Drawing.Size(72, 15);
			this.m_EMNormalise.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.m_EMNormalise.TabIndex = 1;
			this.m_EMNormalise.Text = "Normalise";
			this.m_ToolTip.SetToolTip(this.m_EMNormalise, "Normalise the image to fit the entire range linearly into the screen range");
			this.m_EMNormalise.MouseHover += new System.EventHandler(this.ExposureDescription);
			// 
			// m_OCSRawColour
			// 
			this.m_OCSRawColour.AutoSize = true;
			this.m_OCSRawColour.BackColor = System.Drawing.Color.Transparent;
			// 
			// 
			// 
			this.m_OCSRawColour.BackgroundStyle.Class = "";
			this.m_OCSRawColour.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.m_OCSRawColour.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.RadioButton;
			this.m_OCSRawColour.FocusCuesEnabled = false;
			this.m_OCSRawColour.Location = new System.Drawing.Point(8, 8);
			this.m_OCSRawColour.Name = "m_OCSRawColour";
			this.m_OCSRawColour.Size = new System.Drawing.Size(121, 15);
			this.m_OCSRawColour.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.m_OCSRawColour.TabIndex = 0;
			this.m_OCSRawColour.Text = "Original Raw Colour";
			this.m_ToolTip.SetToolTip(this.m_OCSRawColour, "Output colour unmodified from its original raw state");
			this.m_OCSRawColour.MouseHover += new System.EventHandler(this.ColourSpaceDescription);
			// 
			// m_OCSAdobeRGB
			// 
			this.m_OCSAdobeRGB.AutoSize = true;
			this.m_OCSAdobeRGB.BackColor = System.Drawing.Color.Transparent;
			// 
			// 
			// 
			this.m_OCSAdobeRGB.BackgroundStyle.Class = "";
			this.m_OCSAdobeRGB.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.m_OCSAdobeRGB.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.RadioButton;
			this.m_OCSAdobeRGB.FocusCuesEnabled = false;
			this.m_OCSAdobeRGB.Location = new System.Drawing.Point(8, 48);
			this.m_OCSAdobeRGB.Name = "m_OCSAdobeRGB";
			this.m_OCSAdobeRGB.Size = new System.Drawing.Size(139, 15);
			this.m_OCSAdobeRGB.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.m_OCSAdobeRGB.TabIndex = 2;
			this.m_OCSAdobeRGB.Text = "Adobe RGB (1998) D65";
			this.m_ToolTip.SetToolTip(this.m_OCSAdobeRGB, "Output colour in the Adobe RGB format, capturing more cyans and greens than sRGB");
			this.m_OCSAdobeRGB.MouseHover += new System.EventHandler(this.ColourSpaceDescription);
			// 
			// m_OCSsRGB
			// 
			this.m_OCSsRGB.AutoSize = true;
			this.m_OCSsRGB.BackColor = System.Drawing.Color.Transparent;
			// 
			// 
			// 
			this.m_OCSsRGB.BackgroundStyle.Class = "";
			this.m_OCSsRGB.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.m_OCSsRGB.Checked = true;
			this.m_OCSsRGB.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.RadioButton;
			this.m_OCSsRGB.CheckState = System.Windows.Forms.CheckState.Checked;
			this.m_OCSsRGB.CheckValue = "Y";
			this.m_OCSsRGB.FocusCuesEnabled = false;
			this.m_OCSsRGB.Location = new System.Drawing.Point(8, 28);
			this.m_OCSsRGB.Name = "m_OCSsRGB";
			this.m_OCSsRGB.Size = new System.Drawing.Size(184, 15);
			this.m_OCSsRGB.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.m_OCSsRGB.TabIndex = 1;
			this.m_OCSsRGB.Text = "sRGB D65 (IEC 61966-2-1:1999)";
			this.m_ToolTip.SetToolTip(this.m_OCSsRGB, "Output colour in the sRGB format, the most common standard for digital distribution" +
        "");
			this.m_OCSsRGB.MouseHover += new System.EventHandler(this.ColourSpaceDescription);
			// 
			// m_OCSWideGamutRGB
			// 
			this.m_OCSWideGamutRGB.AutoSize = true;
			this.m_OCSWideGamutRGB.BackColor = System.Drawing.Color.Transparent;
			// 
			// 
			// 
			this.m_OCSWideGamutRGB.BackgroundStyle.Class = "";
			this.m_OCSWideGamutRGB.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.m_OCSWideGamutRGB.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.RadioButton;
			this.m_OCSWideGamutRGB.FocusCuesEnabled = false;
			this.m_OCSWideGamutRGB.Location = new System.Drawing.Point(8, 68);
			this.m_OCSWideGamutRGB.Name = "m_OCSWideGamutRGB";
			this.m_OCSWideGamutRGB.Size = new System.Drawing.Size(133, 15);
			this.m_OCSWideGamutRGB.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.m_OCSWideGamutRGB.TabIndex = 3;
			this.m_OCSWideGamutRGB.Text = "Wide Gamut RGB D65";
			this.m_ToolTip.SetToolTip(this.m_OCSWideGamutRGB, "Output colour in the wide gamut RGB format, capturing more more colour than Adob" +
        "e RGB (on which the format is based)");
			this.m_OCSWideGamutRGB.MouseHover += new System.EventHandler(this.ColourSpaceDescription);
			// 
			// m_OCSKodakProPhoto
			// 
			this.m_OCSKodakProPhoto.AutoSize = true;
			this.m_OCSKodakProPhoto.BackColor = System.Drawing.Color.Transparent;
			// 
			// 
			// 
			this.m_OCSKodakProPhoto.BackgroundStyle.Class = "";
			this.m_OCSKodakProPhoto.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.m_OCSKodakProPhoto.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.RadioButton;
			this.m_OCSKodakProPhoto.FocusCuesEnabled = false;
			this.m_OCSKodakProPhoto.Location = new System.Drawing.Point(8, 88);
			this.m_OCSKodakProPhoto.Name = "m_OCSKodakProPhoto";
			this.m_OCSKodakProPhoto.Size = new System.Drawing.Size(152, 15);
			this.m_OCSKodakProPhoto.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.m_OCSKodakProPhoto.TabIndex = 4;
			this.m_OCSKodakProPhoto.Text = "Kodak ProPhoto RGB D65";
			this.m_ToolTip.SetToolTip(this.m_OCSKodakProPhoto, "Output colour in the Kodak ProPhoto format, capturing more colour than even the w" +
        "ide gamut RGB format");
			this.m_OCSKodakProPhoto.MouseHover += new System.EventHandler(this.ColourSpaceDescription);
			// 
			// m_OCSXYZ
			// 
			this.m_OCSXYZ.AutoSize = true;
			this.m_OCSXYZ.BackColor = System.Drawing.Color.Transparent;
			// 
			// 
			// 
			this.m_OCSXYZ.BackgroundStyle.Class = "";
			this.m_OCSXYZ.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.m_OCSXYZ.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.RadioButton;
			this.m_OCSXYZ.FocusCuesEnabled = false;
			this.m_OCSXYZ.Location = new System.Drawing.Point(8, 108);
			this.m_OCSXYZ.Name = "m_OCSXYZ";
			this.m_OCSXYZ.Size = new System.Drawing.Size(93, 15);
			this.m_OCSXYZ.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.m_OCSXYZ.TabIndex = 5;
			this.m_OCSXYZ.Text = "CIE XYZ 1931";
			this.m_ToolTip.SetToolTip(this.m_OCSXYZ, "Output colour in the CIE XYZ format, capturing all possible colour");
			this.m_OCSXYZ.MouseHover += new System.EventHandler(this.ColourSpaceDescription);
			// 
			// m_HCReconstructHighlightsNeither
			// 
			this.m_HCReconstructHighlightsNeither.AutoSize = true;
			this.m_HCReconstructHighlightsNeither.BackColor = System.Drawing.Color.Transparent;
			// 
			// 
			// 
			this.m_HCReconstructHighlightsNeither.BackgroundStyle.Class = "";
			this.m_HCReconstructHighlightsNeither.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.m_HCReconstructHighlightsNeither.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.RadioButton;
			this.m_HCReconstructHighlightsNeither.FocusCuesEnabled = false;
			this.m_HCReconstructHighlightsNeither.Location = new System.Drawing.Point(8, 108);
			this.m_HCReconstructHighlightsNeither.Name = "m_HCReconstructHighlightsNeither";
			this.m_HCReconstructHighlightsNeither.Size = new System.Drawing.Size(223, 15);
			this.m_HCReconstructHighlightsNeither.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.m_HCReconstructHighlightsNeither.TabIndex = 5;
			this.m_HCReconstructHighlightsNeither.Text = "Reconstruct Highlights Favouring Neither";
			this.m_ToolTip.SetToolTip(this.m_HCReconstructHighlightsNeither, "Reconstruct oversaturated highlights favouring neither white nor colour, but a c" +
        "ombination of both");
			this.m_HCReconstructHighlightsNeither.MouseHover += new System.EventHandler(this.HighlightControlDescription);
			// 
			// m_HCReconstructHighlightsColours
			// 
			this.m_HCReconstructHighlightsColours.AutoSize = true;
			this.m_HCReconstructHighlightsColours.BackColor = System.Drawing.Color.Transparent;
			// 
			// 
			// 
			this.m_HCReconstructHighlightsColours.BackgroundStyle.Class = "";
			this.m_HCReconstructHighlightsColours.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.m_HCReconstructHighlightsColours.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.RadioButton;
			this.m_HCReconstructHighlightsColours.FocusCuesEnabled = false;
			this.m_HCReconstructHighlightsColours.Location = new System.Drawing.Point(8, 88);
			this.m_HCReconstructHighlightsColours.Name = "m_HCReconstructHighlightsColours";
			this.m_HCReconstructHighlightsColours.Size = new System.Drawing.Size(225, 15);
			this.m_HCReconstructHighlightsColours.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.m_HCReconstructHighlightsColours.TabIndex = 4;
			this.m_HCReconstructHighlightsColours.Text = "Reconstruct Highlights Favouring Colours";
			this.m_ToolTip.SetToolTip(this.m_HCReconstructHighlightsColours, "Reconstruct oversaturated highlights favouring colour");
			this.m_HCReconstructHighlightsColours.MouseHover += new System.EventHandler(this.HighlightControlDescription);
			// 
			// m_HCReconstructHighlightsWhite
			// 
			this.m_HCReconstructHighlightsWhite.AutoSize = true;
			this.m_HCReconstructHighlightsWhite.BackColor = System.Drawing.Color.Transparent;
			// 
			// 
			// 
			this.m_HCReconstructHighlightsWhite.BackgroundStyle.Class = "";
			this.m_HCReconstructHighlightsWhite.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.m_HCReconstructHighlightsWhite.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.RadioButton;
			this.m_HCReconstructHighlightsWhite.FocusCuesEnabled = false;
			this.m_HCReconstructHighlightsWhite.Location = new System.Drawing.Point(8, 68);
			this.m_HCReconstructHighlightsWhite.Name = "m_HCReconstructHighlightsWhite";
			this.m_HCReconstructHighlightsWhite.Size = new System.Drawing.Size(216, 15);
			this.m_HCReconstructHighlightsWhite.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.m_HCReconstructHighlightsWhite.TabIndex = 3;
			this.m_HCReconstructHighlightsWhite.Text = "Reconstruct Highlights Favouring White";
			this.m_ToolTip.SetToolTip(this.m_HCReconstructHighlightsWhite, "Reconstruct oversaturated highlights favouring white");
			this.m_HCReconstructHighlightsWhite.MouseHover += new System.EventHandler(this.HighlightControlDescription);
			// 
			// m_HCClipToWhite
			// 
			this.m_HCClipToWhite.AutoSize = true;
			this.m_HCClipToWhite.BackColor = System.Drawing.Color.Transparent;
			// 
			// 
			// 
			this.m_HCClipToWhite.BackgroundStyle.Class = "";
			this.m_HCClipToWhite.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.m_HCClipToWhite.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.RadioButton;
			this.m_HCClipToWhite.FocusCuesEnabled = false;
			this.m_HCClipToWhite.Location = new System.Drawing.Point(8, 28);
			this.m_HCClipToWhite.Name = "m_HCClipToWhite";
			this.m_HCClipToWhite.Size = new System.Drawing.Size(88, 15);
			this.m_HCClipToWhite.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.m_HCClipToWhite.TabIndex = 1;
			this.m_HCClipToWhite.Text = "Clip To White";
			this.m_ToolTip.SetToolTip(this.m_HCClipToWhite, "Clip all oversaturated highlights to white");
			this.m_HCClipToWhite.MouseHover += new System.EventHandler(this.HighlightControlDescription);
			// 
			// m_HCBlendClipped
			// 
			this.m_HCBlendClipped.AutoSize = true;
			this.m_HCBlendClipped.BackColor = System.Drawing.Color.Transparent;
			// 
			// 
			// 
			this.m_HCBlendClipped.BackgroundStyle.Class = "";
			this.m_HCBlendClipped.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.m_HCBlendClipped.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.RadioButton;
			this.m_HCBlendClipped.FocusCuesEnabled = false;
			this.m_HCBlendClipped.Location = new System.Drawing.Point(8, 48);
			this.m_HCBlendClipped.Name = "m_HCBlendClipped";
			this.m_HCBlendClipped.Size = new System.Drawing.Size(197, 15);
			this.m_HCBlendClipped.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.m_HCBlendClipped.TabIndex = 2;
			this.m_HCBlendClipped.Text = "Blend Clipped to Nearest Unclipped";
			this.m_ToolTip.SetToolTip(this.m_HCBlendClipped, "Blend oversaturated highlights with the nearest unsaturated colour");
			this.m_HCBlendClipped.MouseHover += new System.EventHandler(this.HighlightControlDescription);
			// 
			// m_HCNoClipping
			// 
			this.m_HCNoClipping.AutoSize = true;
			this.m_HCNoClipping.BackColor = System.Drawing.Color.Transparent;
			// 
			// 
			// 
			this.m_HCNoClipping.BackgroundStyle.Class = "";
			this.m_HCNoClipping.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.m_HCNoClipping.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.RadioButton;
			this.m_HCNoClipping.Checked = true;
			this.m_HCNoClipping.CheckState = System.Windows.Forms.CheckState.Checked;
			this.m_HCNoClipping.CheckValue = "Y";
			this.m_HCNoClipping.FocusCuesEnabled = false;
			this.m_HCNoClipping.Location = new System.Drawing.Point(8, 8);
			this.m_HCNoClipping.Name = "m_HCNoClipping";
			this.m_HCNoClipping.Size = new System.Drawing.Size(79, 15);
			this.m_HCNoClipping.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.m_HCNoClipping.TabIndex = 0;
			this.m_HCNoClipping.Text = "No Clipping";
			this.m_ToolTip.SetToolTip(this.m_HCNoClipping, "Don\'t clip oversaturated highlights");
			this.m_HCNoClipping.MouseHover += new System.EventHandler(this.HighlightControlDescription);
			// 
			// m_WBManual
			// 
			this.m_WBManual.AutoSize = true;
			this.m_WBManual.BackColor = System.Drawing.Color.Transparent;
			// 
			// 
			// 
			this.m_WBManual.BackgroundStyle.Class = "";
			this.m_WBManual.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.m_WBManual.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.RadioButton;
			this.m_WBManual.Enabled = false;
			this.m_WBManual.FocusCuesEnabled = false;
			this.m_WBManual.Location = new System.Drawing.Point(8, 88);
			this.m_WBManual.Name = "m_WBManual";
			this.m_WBManual.Size = new System.Drawing.Size(59, 15);
			this.m_WBManual.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.m_WBManual.TabIndex = 4;
			this.m_WBManual.Text = "Manual";
			this.m_ToolTip.SetToolTip(this.m_WBManual, "Use a manual white balance as specified by a particular colour");
			this.m_WBManual.MouseHover += new System.EventHandler(this.WhiteBalanceDescription);
			// 
			// m_WBNone
			// 
			this.m_WBNone.AutoSize = true;
			this.m_WBNone.BackColor = System.Drawing.Color.Transparent;
			// 
			// 
			// 
			this.m_WBNone.BackgroundStyle.Class = "";
			this.m_WBNone.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.m_WBNone.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.RadioButton;
			this.m_WBNone.FocusCuesEnabled = false;
			this.m_WBNone.Location = new System.Drawing.Point(8, 28);
			this.m_WBNone.Name = "m_WBNone";
			this.m_WBNone.Size = new System.Drawing.Size(49, 15);
			this.m_WBNone.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.m_WBNone.TabIndex = 1;
			this.m_WBNone.Text = "None";
			this.m_ToolTip.SetToolTip(this.m_WBNone, "Perform no white balance adjustment to the image");
			this.m_WBNone.MouseHover += new System.EventHandler(this.WhiteBalanceDescription);
			// 
			// m_WBDerived
			// 
			this.m_WBDerived.AutoSize = true;
			this.m_WBDerived.BackColor = System.Drawing.Color.Transparent;
			// 
			// 
			// 
			this.m_WBDerived.BackgroundStyle.Class = "";
			this.m_WBDerived.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.m_WBDerived.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.RadioButton;
			this.m_WBDerived.FocusCuesEnabled = false;
			this.m_WBDerived.Location = new System.Drawing.Point(8, 68);
			this.m_WBDerived.Name = "m_WBDerived";
			this.m_WBDerived.Size = new System.Drawing.Size(119, 15);
			this.m_WBDerived.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.m_WBDerived.TabIndex = 3;
			this.m_WBDerived.Text = "Derived from Image";
			this.m_ToolTip.SetToolTip(this.m_WBDerived, "Analyse the image and derive the white balance from its colour characteristics");
			this.m_WBDerived.MouseHover += new System.EventHandler(this.WhiteBalanceDescription);
			// 
			// m_WBCamera
			// 
			this.m_WBCamera.AutoSize = true;
			this.m_WBCamera.BackColor = System.Drawing.Color.Transparent;
			// 
			// 
			// 
			this.m_WBCamera.BackgroundStyle.Class = "";
			this.m_WBCamera.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.m_WBCamera.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.RadioButton;
			this.m_WBCamera.FocusCuesEnabled = false;
			this.m_WBCamera.Location = new System.Drawing.Point(8, 48);
			this.m_WBCamera.Name = "m_WBCamera";
			this.m_WBCamera.Size = new System.Drawing.Size(163, 15);
			this.m_WBCamera.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.m_WBCamera.TabIndex = 2;
			this.m_WBCamera.Text = "Camera\'s Recorded Balance";
			this.m_ToolTip.SetToolTip(this.m_WBCamera, "Use the white balance as recorded by the camera when the image was shot and store" +
        "d in the image metadata");
			this.m_WBCamera.MouseHover += new System.EventHandler(this.WhiteBalanceDescription);
			// 
			// m_IPPG
			// 
			this.m_IPPG.AutoSize = true;
			this.m_IPPG.BackColor = System.Drawing.Color.Transparent;
			// 
			// 
			// 
			this.m_IPPG.BackgroundStyle.Class = "";
			this.m_IPPG.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.m_IPPG.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.RadioButton;
			this.m_IPPG.FocusCuesEnabled = false;
			this.m_IPPG.Location = new System.Drawing.Point(8, 68);
			this.m_IPPG.Name = "m_IPPG";
			this.m_IPPG.Size = new System.Drawing.Size(145, 15);
			this.m_IPPG.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.m_IPPG.TabIndex = 3;
			this.m_IPPG.Text = "Patterned Pixel Grouping";
			this.m_ToolTip.SetToolTip(this.m_IPPG, "Use the patterned pixel grouping method of interpolation (good for Fuji)");
			this.m_IPPG.MouseHover += new System.EventHandler(this.InterpolationDescription);
			// 
			// m_IVNG
			// 
			this.m_IVNG.AutoSize = true;
			this.m_IVNG.BackColor = System.Drawing.Color.Transparent;
			// 
			// 
			// 
			this.m_IVNG.BackgroundStyle.Class = "";
			this.m_IVNG.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.m_IVNG.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.RadioButton;
			this.m_IVNG.FocusCuesEnabled = false;
			this.m_IVNG.Location = new System.Drawing.Point(8, 48);
			this.m_IVNG.Name = "m_IVNG";
			this.m_IVNG.Size = new System.Drawing.Size(168, 15);
			this.m_IVNG.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.m_IVNG.TabIndex = 2;
			this.m_IVNG.Text = "Variable Number of Gradients";
			this.m_ToolTip.SetToolTip(this.m_IVNG, "Use the variable number of gradients method of interpolation");
			this.m_IVNG.MouseHover += new System.EventHandler(this.InterpolationDescription);
			// 
			// m_IBiLinear
			// 
			this.m_IBiLinear.AutoSize = true;
			this.m_IBiLinear.BackColor = System.Drawing.Color.Transparent;
			// 
			// 
			// 
			this.m_IBiLinear.BackgroundStyle.Class = "";
			this.m_IBiLinear.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.m_IBiLinear.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.RadioButton;
			this.m_IBiLinear.FocusCuesEnabled = false;
			this.m_IBiLinear.Location = new System.Drawing.Point(8, 28);
			this.m_IBiLinear.Name = "m_IBiLinear";
			this.m_IBiLinear.Size = new System.Drawing.Size(59, 15);
			this.m_IBiLinear.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.m_IBiLinear.TabIndex = 1;
			this.m_IBiLinear.Text = "Bilinear";
			this.m_ToolTip.SetToolTip(this.m_IBiLinear, "Use high-speed but low-quality bilinear interpolation");
			this.m_IBiLinear.MouseHover += new System.EventHandler(this.InterpolationDescription);
			// 
			// m_IAHD
			// 
			this.m_IAHD.AutoSize = true;
			this.m_IAHD.BackColor = System.Drawing.Color.Transparent;
			// 
			// 
			// 
			this.m_IAHD.BackgroundStyle.Class = "";
			this.m_IAHD.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.m_IAHD.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.RadioButton;
			this.m_IAHD.FocusCuesEnabled = false;
			this.m_IAHD.Location = new System.Drawing.Point(8, 88);
			this.m_IAHD.Name = "m_IAHD";
			this.m_IAHD.Size = new System.Drawing.Size(178, 15);
			this.m_IAHD.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.m_IAHD.TabIndex = 4;
			this.m_IAHD.Text = "Adaptive Homogeneity-Directed";
			this.m_ToolTip.SetToolTip(this.m_IAHD, "Use the adaptive homogeneity-directed method of interpolation");
			this.m_IAHD.MouseHover += new System.EventHandler(this.InterpolationDescription);
			// 
			// m_EMNone
			// 
			this.m_EMNone.AutoSize = true;
			this.m_EMNone.BackColor = System.Drawing.Color.Transparent;
			// 
			// 
			// 
			this.m_EMNone.BackgroundStyle.Class = "";
			this.m_EMNone.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.m_EMNone.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.RadioButton;
			this.m_EMNone.Checked = true;
			this.m_EMNone.CheckState = System.Windows.Forms.CheckState.Checked;
			this.m_EMNone.CheckValue = "Y";
			this.m_EMNone.FocusCuesEnabled = false;
			this.m_EMNone.Location = new System.Drawing.Point(8, 8);
			this.m_EMNone.Name = "m_EMNone";
			this.m_EMNone.Size = new System.Drawing.Size(49, 15);
			this.m_EMNone.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.m_EMNone.TabIndex = 0;
			this.m_EMNone.Text = "None";
			this.m_ToolTip.SetToolTip(this.m_EMNone, "Perform no exposure on the image, just use linear colours in the scale they alrea" +
        "dy have");
			this.m_EMNone.MouseHover += new System.EventHandler(this.ExposureDescription);
			// 
			// m_WBAutomatic
			// 
			this.m_WBAutomatic.AutoSize = true;
			this.m_WBAutomatic.BackColor = System.Drawing.Color.Transparent;
			// 
			// 
			// 
			this.m_WBAutomatic.BackgroundStyle.Class = "";
			this.m_WBAutomatic.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.m_WBAutomatic.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.RadioButton;
			this.m_WBAutomatic.Checked = true;
			this.m_WBAutomatic.CheckState = System.Windows.Forms.CheckState.Checked;
			this.m_WBAutomatic.CheckValue = "Y";
			this.m_WBAutomatic.FocusCuesEnabled = false;
			this.m_WBAutomatic.Location = new System.Drawing.Point(8, 8);
			this.m_WBAutomatic.Name = "m_WBAutomatic";
			this.m_WBAutomatic.Size = new System.Drawing.Size(71, 15);
			this.m_WBAutomatic.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.m_WBAutomatic.TabIndex = 0;
			this.m_WBAutomatic.Text = "Automatic";
			this.m_ToolTip.SetToolTip(this.m_WBAutomatic, "Automatically determine the best method of white balance adjustment");
			this.m_WBAutomatic.MouseHover += new System.EventHandler(this.WhiteBalanceDescription);
			// 
			// m_Reset
			// 
			this.m_Reset.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.m_Reset.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.m_Reset.CallBasePaintBackground = true;
			this.m_Reset.FocusCuesEnabled = false;
			this.m_Reset.Location = new System.Drawing.Point(892, 72);
			this.m_Reset.Name = "m_Reset";
			this.m_Reset.Size = new System.Drawing.Size(96, 24);
			this.m_Reset.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.m_Reset.TabIndex = 2;
			this.m_Reset.Text = "Reset";
			this.m_ToolTip.SetToolTip(this.m_Reset, "Reset adjustments back to default settings");
			this.m_Reset.Click += new System.EventHandler(this.m_Reset_Click);
			// 
			// m_IAutomatic
			// 
			this.m_IAutomatic.AutoSize = true;
			this.m_IAutomatic.BackColor = System.Drawing.Color.Transparent;
			// 
			// 
			// 
			this.m_IAutomatic.BackgroundStyle.Class = "";
			this.m_IAutomatic.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.m_IAutomatic.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.RadioButton;
			this.m_IAutomatic.Checked = true;
			this.m_IAutomatic.CheckState = System.Windows.Forms.CheckState.Checked;
			this.m_IAutomatic.CheckValue = "Y";
			this.m_IAutomatic.FocusCuesEnabled = false;
			this.m_IAutomatic.Location = new System.Drawing.Point(8, 8);
			this.m_IAutomatic.Name = "m_IAutomatic";
			this.m_IAutomatic.Size = new System.Drawing.Size(71, 15);
			this.m_IAutomatic.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.m_IAutomatic.TabIndex = 0;
			this.m_IAutomatic.Text = "Automatic";
			this.m_ToolTip.SetToolTip(this.m_IAutomatic, "Automatically determine the best method of interpolation");
			this.m_IAutomatic.MouseHover += new System.EventHandler(this.InterpolationDescription);
			// 
			// m_HCSaturationSlider
			// 
			this.m_HCSaturationSlider.BackColor = System.Drawing.Color.Transparent;
			// 
			// 
			// 
			this.m_HCSaturationSlider.BackgroundStyle.Class = "";
			this.m_HCSaturationSlider.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.m_HCSaturationSlider.FocusCuesEnabled = false;
			this.m_HCSaturationSlider.LabelPosition = DevComponents.DotNetBar.eSliderLabelPosition.Top;
			this.m_HCSaturationSlider.Location = new System.Drawing.Point(52, 132);
			this.m_HCSaturationSlider.Maximum = 200;
			this.m_HCSaturationSlider.Name = "m_HCSaturationSlider";
			this.m_HCSaturationSlider.Size = new System.Drawing.Size(176, 30);
			this.m_HCSaturationSlider.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.m_HCSaturationSlider.TabIndex = 6;
			this.m_HCSaturationSlider.Tag = "Saturation Level";
			this.m_HCSaturationSlider.Text = "Saturation Level";
			this.m_ToolTip.SetToolTip(this.m_HCSaturationSlider, "The level at which saturation occurs in the raw data (set to 0 for automatic leve" +
        "l detection)");
			this.m_HCSaturationSlider.Value = 0;
			this.m_HCSaturationSlider.ValueChanged += new System.EventHandler(this.m_HCSaturationSlider_ValueChanged);
			this.m_HCSaturationSlider.MouseHover += new System.EventHandler(this.HighlightControlDescription);
			// 
			// m_IInterpolateFourColours
			// 
			this.m_IInterpolateFourColours.AutoSize = true;
			this.m_IInterpolateFourColours.BackColor = System.Drawing.Color.Transparent;
			// 
			// 
			// 
			this.m_IInterpolateFourColours.BackgroundStyle.Class = "";
			this.m_IInterpolateFourColours.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.m_IInterpolateFourColours.FocusCuesEnabled = false;
			this.m_IInterpolateFourColours.Location = new System.Drawing.Point(8, 108);
			this.m_IInterpolateFourColours.Name = "m_IInterpolateFourColours";
			this.m_IInterpolateFourColours.Size = new System.Drawing.Size(156, 15);
			this.m_IInterpolateFourColours.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.m_IInterpolateFourColours.TabIndex = 5;
			this.m_IInterpolateFourColours.Text = "Interpolate as Four Colours";
			this.m_ToolTip.SetToolTip(this.m_IInterpolateFourColours, "Interpolate pixels as four colours as opposed to three (two green, one blue and o" +
        "ne red)");
			this.m_IInterpolateFourColours.MouseHover += new System.EventHandler(this.InterpolationDescription);
			// 
			// m_EMBrightness
			// 
			this.m_EMBrightness.BackColor = System.Drawing.Color.Transparent;
			// 
			// 
			// 
			this.m_EMBrightness.BackgroundStyle.Class = "";
			this.m_EMBrightness.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.m_EMBrightness.FocusCuesEnabled = false;
			this.m_EMBrightness.LabelPosition = DevComponents.DotNetBar.eSliderLabelPosition.Top;
			this.m_EMBrightness.Location = new System.Drawing.Point(52, 92);
			this.m_EMBrightness.Minimum = -100;
			this.m_EMBrightness.Name = "m_EMBrightness";
			this.m_EMBrightness.Size = new System.Drawing.Size(176, 30);
			this.m_EMBrightness.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.m_EMBrightness.TabIndex = 4;
			this.m_EMBrightness.Tag = "Brightness Level";
			this.m_EMBrightness.Text = "Brightness Level";
			this.m_ToolTip.SetToolTip(this.m_EMBrightness, "Adjust the overall brightness of the exposure method (with no effect if none sele" +
        "cted)");
			this.m_EMBrightness.Value = 0;
			this.m_EMBrightness.MouseHover += new System.EventHandler(this.ExposureDescription);
			// 
			// m_GELevel
			// 
			this.m_GELevel.BackColor = System.Drawing.Color.Transparent;
			// 
			// 
			// 
			this.m_GELevel.BackgroundStyle.Class = "";
			this.m_GELevel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.m_GELevel.FocusCuesEnabled = false;
			this.m_GELevel.LabelPosition = DevComponents.DotNetBar.eSliderLabelPosition.Top;
			this.m_GELevel.Location = new System.Drawing.Point(52, 8);
			this.m_GELevel.Minimum = -100;
			this.m_GELevel.Name = "m_GELevel";
			this.m_GELevel.Size = new System.Drawing.Size(176, 30);
			this.m_GELevel.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.m_GELevel.TabIndex = 0;
			this.m_GELevel.Tag = "Power";
			this.m_GELevel.Text = "Level";
			this.m_ToolTip.SetToolTip(this.m_GELevel, "Adjust the gamma encoding level (leave at 1 for no gamma encoding, use 2.2 for st" +
        "andard PC displays)");
			this.m_GELevel.Value = -100;
			this.m_GELevel.ValueChanged += new System.EventHandler(this.m_GELevel_ValueChanged);
			this.m_GELevel.MouseHover += new System.EventHandler(this.GammaEncodingDescription);
			// 
			// m_NRLevel
			// 
			this.m_NRLevel.BackColor = System.Drawing.Color.Transparent;
			// 
			// 
			// 
			this.m_NRLevel.BackgroundStyle.Class = "";
			this.m_NRLevel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.m_NRLevel.FocusCuesEnabled = false;
			this.m_NRLevel.LabelPosition = DevComponents.DotNetBar.eSliderLabelPosition.Top;
			this.m_NRLevel.Location = new System.Drawing.Point(52, 8);
			this.m_NRLevel.Maximum = 10;
			this.m_NRLevel.Name = "m_NRLevel";
			this.m_NRLevel.Size = new System.Drawing.Size(176, 30);
			this.m_NRLevel.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.m_NRLevel.TabIndex = 0;
			this.m_NRLevel.Tag = "Median Filter Iterations";
			this.m_NRLevel.Text = "Median Filter Iterations";
			this.m_ToolTip.SetToolTip(this.m_NRLevel, "The number of iterations using a 3x3 median filter to correct correct interpolat" +
        "ion artifacts");
			this.m_NRLevel.Value = 5;
			this.m_NRLevel.ValueChanged += new System.EventHandler(this.m_NRLevel_ValueChanged);
			this.m_NRLevel.MouseHover += new System.EventHandler(this.NoiseReductionDescription);
			// 
			// m_Advanced
			// 
			this.m_Advanced.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.m_Advanced.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.m_Advanced.CallBasePaintBackground = true;
			this.m_Advanced.FocusCuesEnabled = false;
			this.m_Advanced.Location = new System.Drawing.Point(892, 100);
			this.m_Advanced.Name = "m_Advanced";
			this.m_Advanced.Size = new System.Drawing.Size(96, 24);
			this.m_Advanced.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.m_Advanced.TabIndex = 19;
			this.m_Advanced.Text = "Advanced";
			this.m_ToolTip.SetToolTip(this.m_Advanced, "Toggle between basic and advanced features");
			this.m_Advanced.Click += new System.EventHandler(this.m_Advanced_Click);
			// 
			// m_WDLevel
			// 
			this.m_WDLevel.BackColor = System.Drawing.Color.Transparent;
			// 
			// 
			// 
			this.m_WDLevel.BackgroundStyle.Class = "";
			this.m_WDLevel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.m_WDLevel.FocusCuesEnabled = false;
			this.m_WDLevel.LabelPosition = DevComponents.DotNetBar.eSliderLabelPosition.Top;
			this.m_WDLevel.Location = new System.Drawing.Point(52, 48);
			this.m_WDLevel.Maximum = 200;
			this.m_WDLevel.Name = "m_WDLevel";
			this.m_WDLevel.Size = new System.Drawing.Size(176, 30);
			this.m_WDLevel.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.m_WDLevel.TabIndex = 14;
			this.m_WDLevel.Tag = "Wavelet Denoising Level";
			this.m_WDLevel.Text = "Wavelet Denoising Level";
			this.m_ToolTip.SetToolTip(this.m_WDLevel, "The amount of wavelet noise reduction to perform");
			this.m_WDLevel.Value = 100;
			this.m_WDLevel.ValueChanged += new System.EventHandler(this.m_WDLevel_ValueChanged);
			this.m_WDLevel.MouseHover += new System.EventHandler(this.NoiseReductionDescription);
			// 
			// m_TSLevel
			// 
			this.m_TSLevel.BackColor = System.Drawing.Color.Transparent;
			// 
			// 
			// 
			this.m_TSLevel.BackgroundStyle.Class = "";
			this.m_TSLevel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.m_TSLevel.FocusCuesEnabled = false;
			this.m_TSLevel.LabelPosition = DevComponents.DotNetBar.eSliderLabelPosition.Top;
			this.m_TSLevel.Location = new System.Drawing.Point(52, 48);
			this.m_TSLevel.Maximum = 200;
			this.m_TSLevel.Name = "m_TSLevel";
			this.m_TSLevel.Size = new System.Drawing.Size(176, 30);
			this.m_TSLevel.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.m_TSLevel.TabIndex = 14;
			this.m_TSLevel.Tag = "Toe Slope";
			this.m_TSLevel.Text = "Toe Slope";
			this.m_ToolTip.SetToolTip(this.m_TSLevel, "The linear toe slope before the gamma power curve is used (set to 0 for no slope " +
        "which is often recommended)");
			this.m_TSLevel.Value = 100;
			this.m_TSLevel.ValueChanged += new System.EventHandler(this.m_TSLevel_ValueChanged);
			this.m_TSLevel.MouseHover += new System.EventHandler(this.GammaEncodingDescription);
			// 
			// m_p0High
			// 
			this.m_p0High.BackColor = System.Drawing.Color.Transparent;
			// 
			// 
			// 
			this.m_p0High.BackgroundStyle.Class = "";
			this.m_p0High.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.m_p0High.Location = new System.Drawing.Point(236, 103);
			this.m_p0High.Name = "m_p0High";
			this.m_p0High.Size = new System.Drawing.Size(40, 15);
			this.m_p0High.TabIndex = 9;
			this.m_p0High.Text = "High";
			this.m_p0High.MouseHover += new System.EventHandler(this.ExposureDescription);
			// 
			// m_p0Low
			// 
			this.m_p0Low.BackColor = System.Drawing.Color.Transparent;
			// 
			// 
			// 
			this.m_p0Low.BackgroundStyle.Class = "";
			this.m_p0Low.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.m_p0Low.Location = new System.Drawing.Point(4, 103);
			this.m_p0Low.Name = "m_p0Low";
			this.m_p0Low.Size = new System.Drawing.Size(40, 15);
			this.m_p0Low.TabIndex = 7;
			this.m_p0Low.Text = "Low";
			this.m_p0Low.TextAlignment = System.Drawing.StringAlignment.Far;
			this.m_p0Low.MouseHover += new System.EventHandler(this.ExposureDescription);
			// 
			// m_GammaCorrection
			// 
			this.m_GammaCorrection.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			// 
			// 
			// 
			this.m_GammaCorrection.CanvasColor = System.Drawing.SystemColors.Control;
			this.m_GammaCorrection.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.m_GammaCorrection.Controls.Add(this.labelX3);
			this.m_GammaCorrection.Controls.Add(this.m_TSLevel);
			this.m_GammaCorrection.Controls.Add(this.labelX4);
			this.m_GammaCorrection.Controls.Add(this.label1);
			this.m_GammaCorrection.Controls.Add(this.m_GELevel);
			this.m_GammaCorrection.Controls.Add(this.label3);
			this.m_GammaCorrection.Location = new System.Drawing.Point(704, 361);
			this.m_GammaCorrection.Name = "m_GammaCorrection";
			this.m_GammaCorrection.Size = new System.Drawing.Size(284, 103);
			// 
			// 
			// 
			this.m_GammaCorrection.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground2;
			this.m_GammaCorrection.Style.BackColorGradientAngle = 90;
			this.m_GammaCorrection.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground;
			this.m_GammaCorrection.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
			this.m_GammaCorrection.Style.BorderBottomWidth = 1;
			this.m_GammaCorrection.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarDockedBorder;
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
			this.m_GammaCorrection.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemText;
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
			this.m_GammaCorrection.TabIndex = 11;
			this.m_GammaCorrection.Text = "Gamma Encoding";
			this.m_GammaCorrection.MouseHover += new System.EventHandler(this.GammaEncodingDescription);
			// 
			// labelX3
			// 
			this.labelX3.BackColor = System.Drawing.Color.Transparent;
			// 
			// 
			// 
			this.labelX3.BackgroundStyle.Class = "";
			this.labelX3.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.labelX3.Location = new System.Drawing.Point(4, 60);
			this.labelX3.Name = "labelX3";
			this.labelX3.Size = new System.Drawing.Size(40, 14);
			this.labelX3.TabIndex = 15;
			this.labelX3.Text = "Low";
			this.labelX3.TextAlignment = System.Drawing.StringAlignment.Far;
			// 
			// labelX4
			// 
			this.labelX4.BackColor = System.Drawing.Color.Transparent;
			// 
			// 
			// 
			this.labelX4.BackgroundStyle.Class = "";
			this.labelX4.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.labelX4.Location = new System.Drawing.Point(236, 60);
			this.labelX4.Name = "labelX4";
			this.labelX4.Size = new System.Drawing.Size(40, 14);
			this.labelX4.TabIndex = 16;
			this.labelX4.Text = "High";
			// 
			// label1
			// 
			this.label1.BackColor = System.Drawing.Color.Transparent;
			// 
			// 
			// 
			this.label1.BackgroundStyle.Class = "";
			this.label1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.label1.Location = new System.Drawing.Point(4, 20);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(40, 14);
			this.label1.TabIndex = 11;
			this.label1.Text = "Low";
			this.label1.TextAlignment = System.Drawing.StringAlignment.Far;
			this.label1.MouseHover += new System.EventHandler(this.GammaEncodingDescription);
			// 
			// label3
			// 
			this.label3.BackColor = System.Drawing.Color.Transparent;
			// 
			// 
			// 
			this.label3.BackgroundStyle.Class = "";
			this.label3.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.label3.Location = new System.Drawing.Point(236, 20);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(40, 14);
			this.label3.TabIndex = 13;
			this.label3.Text = "High";
			this.label3.MouseHover += new System.EventHandler(this.GammaEncodingDescription);
			// 
			// m_ExposureMethod
			// 
			this.m_ExposureMethod.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			// 
			// 
			// 
			this.m_ExposureMethod.CanvasColor = System.Drawing.SystemColors.Control;
			this.m_ExposureMethod.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.m_ExposureMethod.Controls.Add(this.m_EMNone);
			this.m_ExposureMethod.Controls.Add(this.m_EMNormalise);
			this.m_ExposureMethod.Controls.Add(this.m_p0Low);
			this.m_ExposureMethod.Controls.Add(this.m_EMBrightness);
			this.m_ExposureMethod.Controls.Add(this.m_EMNonLinearMasking);
			this.m_ExposureMethod.Controls.Add(this.m_EMPhotoreceptorPhysiology);
			this.m_ExposureMethod.Controls.Add(this.m_p0High);
			this.m_ExposureMethod.Location = new System.Drawing.Point(404, 476);
			this.m_ExposureMethod.Name = "m_ExposureMethod";
			this.m_ExposureMethod.Size = new System.Drawing.Size(284, 152);
			// 
			// 
			// 
			this.m_ExposureMethod.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground2;
			this.m_ExposureMethod.Style.BackColorGradientAngle = 90;
			this.m_ExposureMethod.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground;
			this.m_ExposureMethod.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
			this.m_ExposureMethod.Style.BorderBottomWidth = 1;
			this.m_ExposureMethod.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarDockedBorder;
			this.m_ExposureMethod.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
			this.m_ExposureMethod.Style.BorderLeftWidth = 1;
			this.m_ExposureMethod.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
			this.m_ExposureMethod.Style.BorderRightWidth = 1;
			this.m_ExposureMethod.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
			this.m_ExposureMethod.Style.BorderTopWidth = 1;
			this.m_ExposureMethod.Style.Class = "";
			this.m_ExposureMethod.Style.CornerDiameter = 4;
			this.m_ExposureMethod.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
			this.m_ExposureMethod.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
			this.m_ExposureMethod.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemText;
			this.m_ExposureMethod.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
			// 
			// 
			// 
			this.m_ExposureMethod.StyleMouseDown.Class = "";
			this.m_ExposureMethod.StyleMouseDown.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			// 
			// 
			// 
			this.m_ExposureMethod.StyleMouseOver.Class = "";
			this.m_ExposureMethod.StyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.m_ExposureMethod.TabIndex = 12;
			this.m_ExposureMethod.Text = "Exposure Method";
			this.m_ExposureMethod.MouseHover += new System.EventHandler(this.ExposureDescription);
			// 
			// m_OutputColourSpace
			// 
			this.m_OutputColourSpace.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			// 
			// 
			// 
			this.m_OutputColourSpace.CanvasColor = System.Drawing.SystemColors.Control;
			this.m_OutputColourSpace.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.m_OutputColourSpace.Controls.Add(this.m_OCSXYZ);
			this.m_OutputColourSpace.Controls.Add(this.m_OCSKodakProPhoto);
			this.m_OutputColourSpace.Controls.Add(this.m_OCSWideGamutRGB);
			this.m_OutputColourSpace.Controls.Add(this.m_OCSRawColour);
			this.m_OutputColourSpace.Controls.Add(this.m_OCSAdobeRGB);
			this.m_OutputColourSpace.Controls.Add(this.m_OCSsRGB);
			this.m_OutputColourSpace.Location = new System.Drawing.Point(704, 476);
			this.m_OutputColourSpace.Name = "m_OutputColourSpace";
			this.m_OutputColourSpace.Size = new System.Drawing.Size(284, 152);
			// 
			// 
			// 
			this.m_OutputColourSpace.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground2;
			this.m_OutputColourSpace.Style.BackColorGradientAngle = 90;
			this.m_OutputColourSpace.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground;
			this.m_OutputColourSpace.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
			this.m_OutputColourSpace.Style.BorderBottomWidth = 1;
			this.m_OutputColourSpace.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarDockedBorder;
			this.m_OutputColourSpace.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
			this.m_OutputColourSpace.Style.BorderLeftWidth = 1;
			this.m_OutputColourSpace.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
			this.m_OutputColourSpace.Style.BorderRightWidth = 1;
			this.m_OutputColourSpace.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
			this.m_OutputColourSpace.Style.BorderTopWidth = 1;
			this.m_OutputColourSpace.Style.Class = "";
			this.m_OutputColourSpace.Style.CornerDiameter = 4;
			this.m_OutputColourSpace.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
			this.m_OutputColourSpace.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
			this.m_OutputColourSpace.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemText;
			this.m_OutputColourSpace.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
			// 
			// 
			// 
			this.m_OutputColourSpace.StyleMouseDown.Class = "";
			this.m_OutputColourSpace.StyleMouseDown.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			// 
			// 
			// 
			this.m_OutputColourSpace.StyleMouseOver.Class = "";
			this.m_OutputColourSpace.StyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.m_OutputColourSpace.TabIndex = 10;
			this.m_OutputColourSpace.Text = "Output Colour Space";
			this.m_OutputColourSpace.Visible = false;
			this.m_OutputColourSpace.MouseHover += new System.EventHandler(this.ColourSpaceDescription);
			// 
			// m_HighlightControl
			// 
			this.m_HighlightControl.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			// 
			// 
			// 
			this.m_HighlightControl.CanvasColor = System.Drawing.SystemColors.Control;
			this.m_HighlightControl.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.m_HighlightControl.Controls.Add(this.label5);
			this.m_HighlightControl.Controls.Add(this.m_HCSaturationSlider);
			this.m_HighlightControl.Controls.Add(this.label6);
			this.m_HighlightControl.Controls.Add(this.m_HCReconstructHighlightsNeither);
			this.m_HighlightControl.Controls.Add(this.m_HCReconstructHighlightsColours);
			this.m_HighlightControl.Controls.Add(this.m_HCReconstructHighlightsWhite);
			this.m_HighlightControl.Controls.Add(this.m_HCClipToWhite);
			this.m_HighlightControl.Controls.Add(this.m_HCBlendClipped);
			this.m_HighlightControl.Controls.Add(this.m_HCNoClipping);
			this.m_HighlightControl.Location = new System.Drawing.Point(404, 161);
			this.m_HighlightControl.Name = "m_HighlightControl";
			this.m_HighlightControl.Size = new System.Drawing.Size(284, 188);
			// 
			// 
			// 
			this.m_HighlightControl.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground2;
			this.m_HighlightControl.Style.BackColorGradientAngle = 90;
			this.m_HighlightControl.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground;
			this.m_HighlightControl.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
			this.m_HighlightControl.Style.BorderBottomWidth = 1;
			this.m_HighlightControl.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarDockedBorder;
			this.m_HighlightControl.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
			this.m_HighlightControl.Style.BorderLeftWidth = 1;
			this.m_HighlightControl.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
			this.m_HighlightControl.Style.BorderRightWidth = 1;
			this.m_HighlightControl.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
			this.m_HighlightControl.Style.BorderTopWidth = 1;
			this.m_HighlightControl.Style.Class = "";
			this.m_HighlightControl.Style.CornerDiameter = 4;
			this.m_HighlightControl.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
			this.m_HighlightControl.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
			this.m_HighlightControl.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemText;
			this.m_HighlightControl.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
			// 
			// 
			// 
			this.m_HighlightControl.StyleMouseDown.Class = "";
			this.m_HighlightControl.StyleMouseDown.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			// 
			// 
			// 
			this.m_HighlightControl.StyleMouseOver.Class = "";
			this.m_HighlightControl.StyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.m_HighlightControl.TabIndex = 7;
			this.m_HighlightControl.Text = "Highlight Control";
			this.m_HighlightControl.MouseHover += new System.EventHandler(this.HighlightControlDescription);
			// 
			// label5
			// 
			this.label5.BackColor = System.Drawing.Color.Transparent;
			// 
			// 
			// 
			this.label5.BackgroundStyle.Class = "";
			this.label5.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.label5.Location = new System.Drawing.Point(4, 145);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(40, 15);
			this.label5.TabIndex = 13;
			this.label5.Text = "Low";
			this.label5.TextAlignment = System.Drawing.StringAlignment.Far;
			this.label5.MouseHover += new System.EventHandler(this.HighlightControlDescription);
			// 
			// label6
			// 
			this.label6.BackColor = System.Drawing.Color.Transparent;
			// 
			// 
			// 
			this.label6.BackgroundStyle.Class = "";
			this.label6.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.label6.Location = new System.Drawing.Point(236, 143);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(40, 15);
			this.label6.TabIndex = 15;
			this.label6.Text = "High";
			this.label6.MouseHover += new System.EventHandler(this.HighlightControlDescription);
			// 
			// m_WhiteBalance
			// 
			this.m_WhiteBalance.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			// 
			// 
			// 
			this.m_WhiteBalance.CanvasColor = System.Drawing.SystemColors.Control;
			this.m_WhiteBalance.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.m_WhiteBalance.Controls.Add(this.m_WBChooseColour);
			this.m_WhiteBalance.Controls.Add(this.m_WBAutomatic);
			this.m_WhiteBalance.Controls.Add(this.m_WBNone);
			this.m_WhiteBalance.Controls.Add(this.m_WBDerived);
			this.m_WhiteBalance.Controls.Add(this.m_WBCamera);
			this.m_WhiteBalance.Controls.Add(this.m_WBManual);
			this.m_WhiteBalance.Location = new System.Drawing.Point(404, 16);
			this.m_WhiteBalance.Name = "m_WhiteBalance";
			this.m_WhiteBalance.Size = new System.Drawing.Size(284, 133);
			// 
			// 
			// 
			this.m_WhiteBalance.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground2;
			this.m_WhiteBalance.Style.BackColorGradientAngle = 90;
			this.m_WhiteBalance.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground;
			this.m_WhiteBalance.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
			this.m_WhiteBalance.Style.BorderBottomWidth = 1;
			this.m_WhiteBalance.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarDockedBorder;
			this.m_WhiteBalance.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
			this.m_WhiteBalance.Style.BorderLeftWidth = 1;
			this.m_WhiteBalance.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
			this.m_WhiteBalance.Style.BorderRightWidth = 1;
			this.m_WhiteBalance.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
			this.m_WhiteBalance.Style.BorderTopWidth = 1;
			this.m_WhiteBalance.Style.Class = "";
			this.m_WhiteBalance.Style.CornerDiameter = 4;
			this.m_WhiteBalance.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
			this.m_WhiteBalance.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
			this.m_WhiteBalance.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemText;
			this.m_WhiteBalance.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
			// 
			// 
			// 
			this.m_WhiteBalance.StyleMouseDown.Class = "";
			this.m_WhiteBalance.StyleMouseDown.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			// 
			// 
			// 
			this.m_WhiteBalance.StyleMouseOver.Class = "";
			this.m_WhiteBalance.StyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.m_WhiteBalance.TabIndex = 6;
			this.m_WhiteBalance.Text = "White Balance";
			this.m_WhiteBalance.MouseHover += new System.EventHandler(this.WhiteBalanceDescription);
			// 
			// m_WBChooseColour
			// 
			this.m_WBChooseColour.AutoSize = true;
			this.m_WBChooseColour.BackColor = System.Drawing.Color.Transparent;
			this.m_WBChooseColour.Enabled = false;
			this.m_WBChooseColour.Location = new System.Drawing.Point(80, 90);
			this.m_WBChooseColour.Name = "m_WBChooseColour";
			this.m_WBChooseColour.Size = new System.Drawing.Size(88, 13);
			this.m_WBChooseColour.TabIndex = 5;
			this.m_WBChooseColour.TabStop = true;
			this.m_WBChooseColour.Text = "Choose Colour ...";
			this.m_WBChooseColour.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.m_WBChooseColour_LinkClicked);
			this.m_WBChooseColour.MouseHover += new System.EventHandler(this.WhiteBalanceDescription);
			// 
			// m_Interpolation
			// 
			this.m_Interpolation.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			// 
			// 
			// 
			this.m_Interpolation.CanvasColor = System.Drawing.SystemColors.Control;
			this.m_Interpolation.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.m_Interpolation.Controls.Add(this.m_IAutomatic);
			this.m_Interpolation.Controls.Add(this.m_IInterpolateFourColours);
			this.m_Interpolation.Controls.Add(this.m_IAHD);
			this.m_Interpolation.Controls.Add(this.m_IPPG);
			this.m_Interpolation.Controls.Add(this.m_IVNG);
			this.m_Interpolation.Controls.Add(this.m_IBiLinear);
			this.m_Interpolation.Location = new System.Drawing.Point(704, 197);
			this.m_Interpolation.Name = "m_Interpolation";
			this.m_Interpolation.Size = new System.Drawing.Size(284, 152);
			// 
			// 
			// 
			this.m_Interpolation.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground2;
			this.m_Interpolation.Style.BackColorGradientAngle = 90;
			this.m_Interpolation.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground;
			this.m_Interpolation.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
			this.m_Interpolation.Style.BorderBottomWidth = 1;
			this.m_Interpolation.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarDockedBorder;
			this.m_Interpolation.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
			this.m_Interpolation.Style.BorderLeftWidth = 1;
			this.m_Interpolation.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
			this.m_Interpolation.Style.BorderRightWidth = 1;
			this.m_Interpolation.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
			this.m_Interpolation.Style.BorderTopWidth = 1;
			this.m_Interpolation.Style.Class = "";
			this.m_Interpolation.Style.CornerDiameter = 4;
			this.m_Interpolation.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
			this.m_Interpolation.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
			this.m_Interpolation.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemText;
			this.m_Interpolation.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
			// 
			// 
			// 
			this.m_Interpolation.StyleMouseDown.Class = "";
			this.m_Interpolation.StyleMouseDown.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			// 
			// 
			// 
			this.m_Interpolation.StyleMouseOver.Class = "";
			this.m_Interpolation.StyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.m_Interpolation.TabIndex = 8;
			this.m_Interpolation.Text = "Interpolation";
			this.m_Interpolation.MouseHover += new System.EventHandler(this.InterpolationDescription);
			// 
			// m_NoiseReduction
			// 
			this.m_NoiseReduction.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			// 
			// 
			// 
			this.m_NoiseReduction.CanvasColor = System.Drawing.SystemColors.Control;
			this.m_NoiseReduction.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.m_NoiseReduction.Controls.Add(this.labelX1);
			this.m_NoiseReduction.Controls.Add(this.m_WDLevel);
			this.m_NoiseReduction.Controls.Add(this.labelX2);
			this.m_NoiseReduction.Controls.Add(this.label8);
			this.m_NoiseReduction.Controls.Add(this.m_NRLevel);
			this.m_NoiseReduction.Controls.Add(this.label9);
			this.m_NoiseReduction.Location = new System.Drawing.Point(404, 361);
			this.m_NoiseReduction.Name = "m_NoiseReduction";
			this.m_NoiseReduction.Size = new System.Drawing.Size(284, 103);
			// 
			// 
			// 
			this.m_NoiseReduction.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground2;
			this.m_NoiseReduction.Style.BackColorGradientAngle = 90;
			this.m_NoiseReduction.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground;
			this.m_NoiseReduction.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
			this.m_NoiseReduction.Style.BorderBottomWidth = 1;
			this.m_NoiseReduction.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarDockedBorder;
			this.m_NoiseReduction.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
			this.m_NoiseReduction.Style.BorderLeftWidth = 1;
			this.m_NoiseReduction.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
			this.m_NoiseReduction.Style.BorderRightWidth = 1;
			this.m_NoiseReduction.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
			this.m_NoiseReduction.Style.BorderTopWidth = 1;
			this.m_NoiseReduction.Style.Class = "";
			this.m_NoiseReduction.Style.CornerDiameter = 4;
			this.m_NoiseReduction.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
			this.m_NoiseReduction.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
			this.m_NoiseReduction.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemText;
			this.m_NoiseReduction.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
			// 
			// 
			// 
			this.m_NoiseReduction.StyleMouseDown.Class = "";
			this.m_NoiseReduction.StyleMouseDown.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			// 
			// 
			// 
			this.m_NoiseReduction.StyleMouseOver.Class = "";
			this.m_NoiseReduction.StyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.m_NoiseReduction.TabIndex = 9;
			this.m_NoiseReduction.Text = "Noise Reduction";
			this.m_NoiseReduction.MouseHover += new System.EventHandler(this.NoiseReductionDescription);
			// 
			// labelX1
			// 
			this.labelX1.BackColor = System.Drawing.Color.Transparent;
			// 
			// 
			// 
			this.labelX1.BackgroundStyle.Class = "";
			this.labelX1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.labelX1.Location = new System.Drawing.Point(4, 60);
			this.labelX1.Name = "labelX1";
			this.labelX1.Size = new System.Drawing.Size(40, 14);
			this.labelX1.TabIndex = 15;
			this.labelX1.Text = "Low";
			this.labelX1.TextAlignment = System.Drawing.StringAlignment.Far;
			// 
			// labelX2
			// 
			this.labelX2.BackColor = System.Drawing.Color.Transparent;
			// 
			// 
			// 
			this.labelX2.BackgroundStyle.Class = "";
			this.labelX2.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.labelX2.Location = new System.Drawing.Point(236, 60);
			this.labelX2.Name = "labelX2";
			this.labelX2.Size = new System.Drawing.Size(40, 14);
			this.labelX2.TabIndex = 16;
			this.labelX2.Text = "High";
			// 
			// label8
			// 
			this.label8.BackColor = System.Drawing.Color.Transparent;
			// 
			// 
			// 
			this.label8.BackgroundStyle.Class = "";
			this.label8.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.label8.Location = new System.Drawing.Point(4, 20);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(40, 14);
			this.label8.TabIndex = 11;
			this.label8.Text = "Low";
			this.label8.TextAlignment = System.Drawing.StringAlignment.Far;
			this.label8.MouseHover += new System.EventHandler(this.NoiseReductionDescription);
			// 
			// label9
			// 
			this.label9.BackColor = System.Drawing.Color.Transparent;
			// 
			// 
			// 
			this.label9.BackgroundStyle.Class = "";
			this.label9.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.label9.Location = new System.Drawing.Point(236, 20);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(40, 14);
			this.label9.TabIndex = 13;
			this.label9.Text = "High";
			this.label9.MouseHover += new System.EventHandler(this.NoiseReductionDescription);
			// 
			// m_DontAskTemporarily
			// 
			this.m_DontAskTemporarily.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
			this.m_DontAskTemporarily.AutoSize = true;
			this.m_DontAskTemporarily.BackColor = System.Drawing.Color.Transparent;
			// 
			// 
			// 
			this.m_DontAskTemporarily.BackgroundStyle.Class = "";
			this.m_DontAskTemporarily.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.m_DontAskTemporarily.FocusCuesEnabled = false;
			this.m_DontAskTemporarily.Location = new System.Drawing.Point(704, 161);
			this.m_DontAskTemporarily.Name = "m_DontAskTemporarily";
			this.m_DontAskTemporarily.Size = new System.Drawing.Size(145, 15);
			this.m_DontAskTemporarily.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.m_DontAskTemporarily.TabIndex = 5;
			this.m_DontAskTemporarily.Text = "Don\'t Ask Again For Now";
			// 
			// m_DontAsk
			// 
			this.m_DontAsk.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
			this.m_DontAsk.AutoSize = true;
			this.m_DontAsk.BackColor = System.Drawing.Color.Transparent;
			// 
			// 
			// 
			this.m_DontAsk.BackgroundStyle.Class = "";
			this.m_DontAsk.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.m_DontAsk.FocusCuesEnabled = false;
			this.m_DontAsk.Location = new System.Drawing.Point(704, 141);
			this.m_DontAsk.Name = "m_DontAsk";
			this.m_DontAsk.Size = new System.Drawing.Size(147, 15);
			this.m_DontAsk.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.m_DontAsk.TabIndex = 4;
			this.m_DontAsk.Text = "Don\'t Ask Again In Future";
			// 
			// m_DestinationPreview
			// 
			this.m_DestinationPreview.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.m_DestinationPreview.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.m_DestinationPreview.Location = new System.Drawing.Point(16, 15);
			this.m_DestinationPreview.Name = "m_DestinationPreview";
			this.m_DestinationPreview.Size = new System.Drawing.Size(372, 385);
			this.m_DestinationPreview.TabIndex = 9;
			this.m_DestinationPreview.TabStop = false;
			// 
			// m_How
			// 
			this.m_How.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.m_How.AutoSize = true;
			this.m_How.BackColor = System.Drawing.Color.Transparent;
			this.m_How.Location = new System.Drawing.Point(892, 156);
			this.m_How.Name = "m_How";
			this.m_How.Size = new System.Drawing.Size(95, 13);
			this.m_How.TabIndex = 27;
			this.m_How.TabStop = true;
			this.m_How.Text = "How does it work?";
			// 
			// m_What
			// 
			this.m_What.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.m_What.AutoSize = true;
			this.m_What.BackColor = System.Drawing.Color.Transparent;
			this.m_What.Location = new System.Drawing.Point(892, 137);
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
			this.m_WaitIcon.Location = new System.Drawing.Point(956, 619);
			this.m_WaitIcon.Name = "m_WaitIcon";
			this.m_WaitIcon.Size = new System.Drawing.Size(32, 30);
			this.m_WaitIcon.TabIndex = 29;
			this.m_WaitIcon.TabStop = false;
			// 
			// m_HelpPanel
			// 
			this.m_HelpPanel.Anchor = (System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
			this.m_HelpPanel.CanvasColor = System.Drawing.SystemColors.Control;
			this.m_HelpPanel.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.m_HelpPanel.Controls.Add(this.m_HelpText);
			this.m_HelpPanel.Location = new System.Drawing.Point(16, 438);
			this.m_HelpPanel.Name = "m_HelpPanel";
			this.m_HelpPanel.Size = new System.Drawing.Size(372, 208);
			// 
			// 
			// 
			this.m_HelpPanel.Style.Alignment = System.Drawing.StringAlignment.Center;
			this.m_HelpPanel.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground;
			this.m_HelpPanel.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground2;
			this.m_HelpPanel.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
			this.m_HelpPanel.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarDockedBorder;
			this.m_HelpPanel.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemText;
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
			this.m_HelpText.Size = new System.Drawing.Size(356, 192);
			this.m_HelpText.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.m_HelpText.TabIndex = 11;
			this.m_HelpText.Text = "Choose how you want white balance to be corrected from the raw image to the develo" +
    "ped image. The Automatic option will usually get this right for you, but if that" +
    " fails then you can specify exactly which method it should use here.";
			this.m_HelpText.TextLineAlignment = System.Drawing.StringAlignment.Near;
			this.m_HelpText.WordWrap = true;
			// 
			// ImageDevelopment
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(1004, 663);
			this.ControlBox = false;
			this.Controls.Add(this.m_HelpPanel);
			this.Controls.Add(this.m_WaitIcon);
			this.Controls.Add(this.m_How);
			this.Controls.Add(this.m_What);
			this.Controls.Add(this.m_Advanced);
			this.Controls.Add(this.m_Reset);
			this.Controls.Add(this.m_NoiseReduction);
			this.Controls.Add(this.m_ExposureMethod);
			this.Controls.Add(this.m_Interpolation);
			this.Controls.Add(this.m_OutputColourSpace);
			this.Controls.Add(this.m_GammaCorrection);
			this.Controls.Add(this.m_WhiteBalance);
			this.Controls.Add(this.m_HighlightControl);
			this.Controls.Add(this.m_DestinationPreview);
			this.Controls.Add(this.m_Cancel);
			this.Controls.Add(this.m_OK);
			this.Controls.Add(this.m_DontAskTemporarily);
			this.Controls.Add(this.m_DontAsk);
			this.DoubleBuffered = true;
			this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MinimizeBox = false;
			this.Name = "ImageDevelopment";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Raw Development";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ImageDevelopment_FormClosing);
			this.m_GammaCorrection.ResumeLayout(false);
			this.m_ExposureMethod.ResumeLayout(false);
			this.m_ExposureMethod.PerformLayout();
			this.m_OutputColourSpace.ResumeLayout(false);
			this.m_OutputColourSpace.PerformLayout();
			this.m_HighlightControl.ResumeLayout(false);
			this.m_HighlightControl.PerformLayout();
			this.m_WhiteBalance.ResumeLayout(false);
			this.m_WhiteBalance.PerformLayout();
			this.m_Interpolation.ResumeLayout(false);
			this.m_Interpolation.PerformLayout();
			this.m_NoiseReduction.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.m_DestinationPreview)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.m_WaitIcon)).EndInit();
			this.m_HelpPanel.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

	}
	}
}
