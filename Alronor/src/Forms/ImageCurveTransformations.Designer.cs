namespace Alronor.Forms
{
    partial class ImageCurveTransformations
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ImageCurveTransformations));
            this.m_DestinationPreview = new System.Windows.Forms.PictureBox();
            this.m_OK = new DevComponents.DotNetBar.ButtonX();
            this.m_Cancel = new DevComponents.DotNetBar.ButtonX();
            this.m_ToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.m_Reset = new DevComponents.DotNetBar.ButtonX();
            this.m_InputBitmap = new System.Windows.Forms.PictureBox();
            this.m_OutputBitmap = new System.Windows.Forms.PictureBox();
            this.m_DarkToLight = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.m_ApplyTo = new DevComponents.DotNetBar.Controls.ComboBoxEx();
            this.m_CurveEffect = new DevComponents.DotNetBar.Controls.ComboBoxEx();
            this.m_StretchDark = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.m_EffectMagnitude = new DevComponents.DotNetBar.Controls.Slider();
            this.m_StretchLight = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.m_InputBrightness = new DevComponents.DotNetBar.Controls.GroupPanel();
            this.m_OutputBrightness = new DevComponents.DotNetBar.Controls.GroupPanel();
            this.groupBox2 = new DevComponents.DotNetBar.Controls.GroupPanel();
            this.label4 = new DevComponents.DotNetBar.LabelX();
            this.m_EMLabel3 = new DevComponents.DotNetBar.LabelX();
            this.m_EMLabel1 = new DevComponents.DotNetBar.LabelX();
            this.label15 = new DevComponents.DotNetBar.LabelX();
            this.label14 = new DevComponents.DotNetBar.LabelX();
            this.m_CurveBitmap = new System.Windows.Forms.PictureBox();
            this.m_How = new System.Windows.Forms.LinkLabel();
            this.m_What = new System.Windows.Forms.LinkLabel();
            this.m_WaitIcon = new System.Windows.Forms.PictureBox();
            this.m_HelpPanel = new DevComponents.DotNetBar.PanelEx();
            this.m_HelpText = new DevComponents.DotNetBar.LabelX();
            ((System.ComponentModel.ISupportInitialize)(this.m_DestinationPreview)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_InputBitmap)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_OutputBitmap)).BeginInit();
            this.m_InputBrightness.SuspendLayout();
            this.m_OutputBrightness.SuspendLayout();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_CurveBitmap)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WaitIcon)).BeginInit();
            this.m_HelpPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_DestinationPreview
            // 
            this.m_DestinationPreview.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_DestinationPreview.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.m_DestinationPreview.Location = new System.Drawing.Point(16, 16);
            this.m_DestinationPreview.Name = "m_DestinationPreview";
            this.m_DestinationPreview.Size = new System.Drawing.Size(264, 268);
            this.m_DestinationPreview.TabIndex = 1;
            this.m_DestinationPreview.TabStop = false;
            // 
            // m_OK
            // 
            this.m_OK.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.m_OK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.m_OK.FocusCuesEnabled = false;
            this.m_OK.Location = new System.Drawing.Point(896, 16);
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
            this.m_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_Cancel.FocusCuesEnabled = false;
            this.m_Cancel.Location = new System.Drawing.Point(896, 44);
            this.m_Cancel.Name = "m_Cancel";
            this.m_Cancel.Size = new System.Drawing.Size(96, 24);
            this.m_Cancel.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.m_Cancel.TabIndex = 1;
            this.m_Cancel.Text = "Cancel";
            // 
            // m_Reset
            // 
            this.m_Reset.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.m_Reset.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.m_Reset.FocusCuesEnabled = false;
            this.m_Reset.Location = new System.Drawing.Point(896, 72);
            this.m_Reset.Name = "m_Reset";
            this.m_Reset.Size = new System.Drawing.Size(96, 24);
            this.m_Reset.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.m_Reset.TabIndex = 2;
            this.m_Reset.Text = "Reset";
            this.m_ToolTip.SetToolTip(this.m_Reset, "Reset adjustments back to default settings");
            this.m_Reset.Click += new System.EventHandler(this.ResetClick);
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
            // m_OutputBitmap
            // 
            this.m_OutputBitmap.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.m_OutputBitmap.Location = new System.Drawing.Point(8, 8);
            this.m_OutputBitmap.Name = "m_OutputBitmap";
            this.m_OutputBitmap.Size = new System.Drawing.Size(260, 59);
            this.m_OutputBitmap.TabIndex = 17;
            this.m_OutputBitmap.TabStop = false;
            this.m_OutputBitmap.Tag = "Output Brightness Range";
            this.m_ToolTip.SetToolTip(this.m_OutputBitmap, "The output range of brightness that the selected input range will be mapped onto");
            this.m_OutputBitmap.MouseLeave += new System.EventHandler(this.OutputBitmapMouseLeave);
            this.m_OutputBitmap.MouseMove += new System.Windows.Forms.MouseEventHandler(this.OutputBitmapMouseMove);
            this.m_OutputBitmap.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OutputBitmapMouseDown);
            this.m_OutputBitmap.MouseHover += new System.EventHandler(this.OutputBrightnessDescription);
            this.m_OutputBitmap.MouseUp += new System.Windows.Forms.MouseEventHandler(this.OutputBitmapMouseUp);
            // 
            // m_DarkToLight
            // 
            // 
            // 
            // 
            this.m_DarkToLight.BackgroundStyle.Class = "";
            this.m_DarkToLight.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.m_DarkToLight.BackColor = System.Drawing.Color.Transparent;
            this.m_DarkToLight.FocusCuesEnabled = false;
            this.m_DarkToLight.AutoSize = true;
            this.m_DarkToLight.Location = new System.Drawing.Point(8, 136);
            this.m_DarkToLight.Name = "m_DarkToLight";
            this.m_DarkToLight.Size = new System.Drawing.Size(188, 15);
            this.m_DarkToLight.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.m_DarkToLight.TabIndex = 4;
            this.m_DarkToLight.Text = "Dark To Light Colour Preservation";
            this.m_ToolTip.SetToolTip(this.m_DarkToLight, "Minor colour differences in dark colours can get amplified horribly when you incr" +
                    "ease the brightness of the colour significantly, this option will attempt to re" +
                    "duce this amplification problem");
            this.m_DarkToLight.MouseHover += new System.EventHandler(this.CurvesDescription);
            // 
            // m_ApplyTo
            // 
            this.m_ApplyTo.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.m_ApplyTo.DropDownHeight = 200;
            this.m_ApplyTo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_ApplyTo.FocusCuesEnabled = false;
            this.m_ApplyTo.FormattingEnabled = true;
            this.m_ApplyTo.IntegralHeight = false;
            this.m_ApplyTo.ItemHeight = 14;
            this.m_ApplyTo.Items.AddRange(new object[] {
            "Hue",
            "Saturation",
            "Brightness",
            "Luminance",
            "Red, Green, Blue",
            "Red, Green, Blue, Alpha",
            "Red",
            "Green",
            "Blue",
            "Alpha"});
            this.m_ApplyTo.Location = new System.Drawing.Point(8, 68);
            this.m_ApplyTo.Name = "m_ApplyTo";
            this.m_ApplyTo.Size = new System.Drawing.Size(260, 20);
            this.m_ApplyTo.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.m_ApplyTo.TabIndex = 3;
            this.m_ApplyTo.Tag = "Apply To";
            this.m_ToolTip.SetToolTip(this.m_ApplyTo, "The channels or image feature that you wish to apply the curve to");
            this.m_ApplyTo.MouseHover += new System.EventHandler(this.CurvesDescription);
            this.m_ApplyTo.SelectedIndexChanged += new System.EventHandler(this.m_ApplyTo_SelectedIndexChanged);
            // 
            // m_CurveEffect
            // 
            this.m_CurveEffect.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.m_CurveEffect.DropDownHeight = 200;
            this.m_CurveEffect.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_CurveEffect.FocusCuesEnabled = false;
            this.m_CurveEffect.FormattingEnabled = true;
            this.m_CurveEffect.IntegralHeight = false;
            this.m_CurveEffect.ItemHeight = 14;
            this.m_CurveEffect.Items.AddRange(new object[] {
            "No Effect",
            "Darken / Lighten",
            "Darken / Lighten Shadows",
            "Darken / Lighten Midtones",
            "Darken / Lighten Highlights",
            "Weak / Strong Contrast",
            "Brightness Negative",
            "Colour Negative",
            "Custom"});
            this.m_CurveEffect.Location = new System.Drawing.Point(8, 24);
            this.m_CurveEffect.Name = "m_CurveEffect";
            this.m_CurveEffect.Size = new System.Drawing.Size(260, 20);
            this.m_CurveEffect.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.m_CurveEffect.TabIndex = 1;
            this.m_CurveEffect.Tag = "Effect";
            this.m_ToolTip.SetToolTip(this.m_CurveEffect, "The type of effect that you want to achieve with the curve");
            this.m_CurveEffect.MouseHover += new System.EventHandler(this.CurvesDescription);
            this.m_CurveEffect.SelectedIndexChanged += new System.EventHandler(this.CurveEffectChanged);
            // 
            // m_StretchDark
            // 
            // 
            // 
            // 
            this.m_StretchDark.BackgroundStyle.Class = "";
            this.m_StretchDark.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.m_StretchDark.BackColor = System.Drawing.Color.Transparent;
            this.m_StretchDark.FocusCuesEnabled = false;
            this.m_StretchDark.AutoSize = true;
            this.m_StretchDark.Location = new System.Drawing.Point(8, 74);
            this.m_StretchDark.Name = "m_StretchDark";
            this.m_StretchDark.Size = new System.Drawing.Size(122, 15);
            this.m_StretchDark.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.m_StretchDark.TabIndex = 8;
            this.m_StretchDark.Text = "Auto Locate Darkest";
            this.m_StretchDark.ThreeState = true;
            this.m_ToolTip.SetToolTip(this.m_StretchDark, "Detect the minimum brightness automatically and clamp to that location");
            this.m_StretchDark.MouseHover += new System.EventHandler(this.InputBrightnessDescription);
            this.m_StretchDark.CheckedChanged += new System.EventHandler(this.AutoStretchDarkCheckStateChanged);
            // 
            // m_EffectMagnitude
            // 
            this.m_EffectMagnitude.BackColor = System.Drawing.Color.Transparent;
            // 
            // 
            // 
            this.m_EffectMagnitude.BackgroundStyle.Class = "";
            this.m_EffectMagnitude.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.m_EffectMagnitude.FocusCuesEnabled = false;
            this.m_EffectMagnitude.LabelPosition = DevComponents.DotNetBar.eSliderLabelPosition.Right;
            this.m_EffectMagnitude.Location = new System.Drawing.Point(52, 96);
            this.m_EffectMagnitude.Minimum = -100;
            this.m_EffectMagnitude.Name = "m_EffectMagnitude";
            this.m_EffectMagnitude.Size = new System.Drawing.Size(176, 30);
            this.m_EffectMagnitude.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.m_EffectMagnitude.TabIndex = 9;
            this.m_EffectMagnitude.Tag = "Effect Scale";
            this.m_EffectMagnitude.Text = "Effect Scale";
            this.m_ToolTip.SetToolTip(this.m_EffectMagnitude, "Select how much, and in which direction, that you require of the current effect");
            this.m_EffectMagnitude.Value = 0;
            this.m_EffectMagnitude.ValueChanged += new System.EventHandler(this.DoEffectScaleChanged);
            this.m_EffectMagnitude.MouseHover += new System.EventHandler(this.CurvesDescription);
            // 
            // m_StretchLight
            // 
            // 
            // 
            // 
            this.m_StretchLight.BackgroundStyle.Class = "";
            this.m_StretchLight.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.m_StretchLight.BackColor = System.Drawing.Color.Transparent;
            this.m_StretchLight.FocusCuesEnabled = false;
            this.m_StretchLight.AutoSize = true;
            this.m_StretchLight.Location = new System.Drawing.Point(140, 74);
            this.m_StretchLight.Name = "m_StretchLight";
            this.m_StretchLight.Size = new System.Drawing.Size(123, 15);
            this.m_StretchLight.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.m_StretchLight.TabIndex = 18;
            this.m_StretchLight.Text = "Auto Locate Lightest";
            this.m_StretchLight.ThreeState = true;
            this.m_ToolTip.SetToolTip(this.m_StretchLight, "Detect the maximum brightness automatically and clamp to that location (good for" +
                    " automatic exposure correction)");
            this.m_StretchLight.MouseHover += new System.EventHandler(this.InputBrightnessDescription);
            this.m_StretchLight.CheckedChanged += new System.EventHandler(this.AutoStretchLightCheckStateChanged);
            // 
            // m_InputBrightness
            // 
            this.m_InputBrightness.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.m_InputBrightness.CanvasColor = System.Drawing.SystemColors.Control;
            this.m_InputBrightness.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.m_InputBrightness.Controls.Add(this.m_StretchLight);
            this.m_InputBrightness.Controls.Add(this.m_StretchDark);
            this.m_InputBrightness.Controls.Add(this.m_InputBitmap);
            this.m_InputBrightness.Location = new System.Drawing.Point(296, 16);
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
            this.m_InputBrightness.TabIndex = 4;
            this.m_InputBrightness.Text = "Input Brightness Range";
            this.m_InputBrightness.MouseHover += new System.EventHandler(this.InputBrightnessDescription);
            // 
            // m_OutputBrightness
            // 
            this.m_OutputBrightness.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.m_OutputBrightness.CanvasColor = System.Drawing.SystemColors.Control;
            this.m_OutputBrightness.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.m_OutputBrightness.Controls.Add(this.m_OutputBitmap);
            this.m_OutputBrightness.Location = new System.Drawing.Point(297, 145);
            this.m_OutputBrightness.Name = "m_OutputBrightness";
            this.m_OutputBrightness.Size = new System.Drawing.Size(284, 96);
            // 
            // 
            // 
            this.m_OutputBrightness.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.m_OutputBrightness.Style.BackColorGradientAngle = 90;
            this.m_OutputBrightness.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.m_OutputBrightness.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.m_OutputBrightness.Style.BorderBottomWidth = 1;
            this.m_OutputBrightness.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.m_OutputBrightness.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.m_OutputBrightness.Style.BorderLeftWidth = 1;
            this.m_OutputBrightness.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.m_OutputBrightness.Style.BorderRightWidth = 1;
            this.m_OutputBrightness.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.m_OutputBrightness.Style.BorderTopWidth = 1;
            this.m_OutputBrightness.Style.Class = "";
            this.m_OutputBrightness.Style.CornerDiameter = 4;
            this.m_OutputBrightness.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.m_OutputBrightness.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
            this.m_OutputBrightness.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.m_OutputBrightness.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
            // 
            // 
            // 
            this.m_OutputBrightness.StyleMouseDown.Class = "";
            this.m_OutputBrightness.StyleMouseDown.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            // 
            // 
            // 
            this.m_OutputBrightness.StyleMouseOver.Class = "";
            this.m_OutputBrightness.StyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.m_OutputBrightness.TabIndex = 6;
            this.m_OutputBrightness.Text = "Output Brightness Range";
            this.m_OutputBrightness.MouseHover += new System.EventHandler(this.OutputBrightnessDescription);
            // 
            // groupBox2
            // 
            this.groupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox2.CanvasColor = System.Drawing.SystemColors.Control;
            this.groupBox2.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.groupBox2.Controls.Add(this.label4);
            this.groupBox2.Controls.Add(this.m_EffectMagnitude);
            this.groupBox2.Controls.Add(this.m_EMLabel3);
            this.groupBox2.Controls.Add(this.m_EMLabel1);
            this.groupBox2.Controls.Add(this.m_DarkToLight);
            this.groupBox2.Controls.Add(this.label15);
            this.groupBox2.Controls.Add(this.m_ApplyTo);
            this.groupBox2.Controls.Add(this.label14);
            this.groupBox2.Controls.Add(this.m_CurveEffect);
            this.groupBox2.Controls.Add(this.m_CurveBitmap);
            this.groupBox2.Location = new System.Drawing.Point(597, 16);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(284, 464);
            // 
            // 
            // 
            this.groupBox2.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.groupBox2.Style.BackColorGradientAngle = 90;
            this.groupBox2.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.groupBox2.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupBox2.Style.BorderBottomWidth = 1;
            this.groupBox2.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.groupBox2.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupBox2.Style.BorderLeftWidth = 1;
            this.groupBox2.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupBox2.Style.BorderRightWidth = 1;
            this.groupBox2.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupBox2.Style.BorderTopWidth = 1;
            this.groupBox2.Style.Class = "";
            this.groupBox2.Style.CornerDiameter = 4;
            this.groupBox2.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.groupBox2.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
            this.groupBox2.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.groupBox2.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
            // 
            // 
            // 
            this.groupBox2.StyleMouseDown.Class = "";
            this.groupBox2.StyleMouseDown.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            // 
            // 
            // 
            this.groupBox2.StyleMouseOver.Class = "";
            this.groupBox2.StyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.groupBox2.TabIndex = 0;
            this.groupBox2.Text = "Curves";
            this.groupBox2.MouseHover += new System.EventHandler(this.CurvesDescription);
            // 
            // label4
            // 
            // 
            // 
            // 
            this.label4.BackgroundStyle.Class = "";
            this.label4.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.label4.BackColor = System.Drawing.Color.Transparent;
            this.label4.Location = new System.Drawing.Point(8, 160);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(260, 15);
            this.label4.TabIndex = 18;
            this.label4.Text = "Fine-Tune Curve";
            // 
            // m_EMLabel3
            // 
            // 
            // 
            // 
            this.m_EMLabel3.BackgroundStyle.Class = "";
            this.m_EMLabel3.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.m_EMLabel3.BackColor = System.Drawing.Color.Transparent;
            this.m_EMLabel3.Location = new System.Drawing.Point(236, 108);
            this.m_EMLabel3.Name = "m_EMLabel3";
            this.m_EMLabel3.Size = new System.Drawing.Size(40, 15);
            this.m_EMLabel3.TabIndex = 8;
            this.m_EMLabel3.Text = "Pos";
            this.m_EMLabel3.MouseHover += new System.EventHandler(this.CurvesDescription);
            // 
            // m_EMLabel1
            // 
            // 
            // 
            // 
            this.m_EMLabel1.BackgroundStyle.Class = "";
            this.m_EMLabel1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.m_EMLabel1.BackColor = System.Drawing.Color.Transparent;
            this.m_EMLabel1.Location = new System.Drawing.Point(4, 108);
            this.m_EMLabel1.Name = "m_EMLabel1";
            this.m_EMLabel1.Size = new System.Drawing.Size(40, 15);
            this.m_EMLabel1.TabIndex = 6;
            this.m_EMLabel1.Text = "Neg";
            this.m_EMLabel1.TextAlignment = System.Drawing.StringAlignment.Far;
            this.m_EMLabel1.MouseHover += new System.EventHandler(this.CurvesDescription);
            // 
            // label15
            // 
            // 
            // 
            // 
            this.label15.BackgroundStyle.Class = "";
            this.label15.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.label15.BackColor = System.Drawing.Color.Transparent;
            this.label15.Location = new System.Drawing.Point(8, 52);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(260, 15);
            this.label15.TabIndex = 2;
            this.label15.Text = "Apply To";
            this.label15.MouseHover += new System.EventHandler(this.CurvesDescription);
            // 
            // label14
            // 
            // 
            // 
            // 
            this.label14.BackgroundStyle.Class = "";
            this.label14.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.label14.BackColor = System.Drawing.Color.Transparent;
            this.label14.Location = new System.Drawing.Point(8, 8);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(260, 14);
            this.label14.TabIndex = 0;
            this.label14.Text = "Effect";
            this.label14.MouseHover += new System.EventHandler(this.CurvesDescription);
            // 
            // m_CurveBitmap
            // 
            this.m_CurveBitmap.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.m_CurveBitmap.Location = new System.Drawing.Point(10, 176);
            this.m_CurveBitmap.Name = "m_CurveBitmap";
            this.m_CurveBitmap.Size = new System.Drawing.Size(258, 258);
            this.m_CurveBitmap.TabIndex = 17;
            this.m_CurveBitmap.TabStop = false;
            this.m_CurveBitmap.MouseLeave += new System.EventHandler(this.CurveBitmapMouseLeave);
            this.m_CurveBitmap.MouseMove += new System.Windows.Forms.MouseEventHandler(this.CurveBitmapMouseMove);
            this.m_CurveBitmap.MouseDown += new System.Windows.Forms.MouseEventHandler(this.CurveBitmapMouseDown);
            this.m_CurveBitmap.MouseHover += new System.EventHandler(this.CurvesDescription);
            this.m_CurveBitmap.MouseUp += new System.Windows.Forms.MouseEventHandler(this.CurveBitmapMouseUp);
            // 
            // m_How
            // 
            this.m_How.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.m_How.AutoSize = true;
            this.m_How.BackColor = System.Drawing.Color.Transparent;
            this.m_How.Location = new System.Drawing.Point(896, 126);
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
            this.m_What.Location = new System.Drawing.Point(896, 108);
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
            this.m_WaitIcon.Location = new System.Drawing.Point(960, 454);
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
            this.m_HelpPanel.Location = new System.Drawing.Point(16, 323);
            this.m_HelpPanel.Name = "m_HelpPanel";
            this.m_HelpPanel.Size = new System.Drawing.Size(264, 156);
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
            this.m_HelpText.Size = new System.Drawing.Size(248, 140);
            this.m_HelpText.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.m_HelpText.TabIndex = 11;
            this.m_HelpText.Text = resources.GetString("m_HelpText.Text");
            this.m_HelpText.TextLineAlignment = System.Drawing.StringAlignment.Near;
            this.m_HelpText.WordWrap = true;
            // 
            // ImageCurveTransformations
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(1006, 497);
            this.ControlBox = false;
            this.Controls.Add(this.m_HelpPanel);
            this.Controls.Add(this.m_WaitIcon);
            this.Controls.Add(this.m_How);
            this.Controls.Add(this.m_What);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.m_OutputBrightness);
            this.Controls.Add(this.m_InputBrightness);
            this.Controls.Add(this.m_Reset);
            this.Controls.Add(this.m_Cancel);
            this.Controls.Add(this.m_OK);
            this.Controls.Add(this.m_DestinationPreview);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimizeBox = false;
            this.Name = "ImageEqualiser";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Curve Transformations";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ImageEqualiser_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.m_DestinationPreview)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_InputBitmap)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_OutputBitmap)).EndInit();
            this.m_InputBrightness.ResumeLayout(false);
            this.m_InputBrightness.PerformLayout();
            this.m_OutputBrightness.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_CurveBitmap)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WaitIcon)).EndInit();
            this.m_HelpPanel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.PictureBox m_DestinationPreview;
        private DevComponents.DotNetBar.ButtonX m_OK;
        private DevComponents.DotNetBar.ButtonX m_Cancel;
        private System.Windows.Forms.ToolTip m_ToolTip;
        private DevComponents.DotNetBar.ButtonX m_Reset;
    }
}
