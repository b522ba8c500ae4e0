namespace Alronor.Forms
{
    partial class ImageCropRatio
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.ToolTip m_ToolTip;
        private DevComponents.DotNetBar.ButtonX m_Cancel;
        private DevComponents.DotNetBar.ButtonX m_OK;
        private DevComponents.DotNetBar.LabelX label2;
        private DevComponents.Editors.DoubleInput m_Height;
        private DevComponents.DotNetBar.LabelX label1;
        private DevComponents.Editors.DoubleInput m_Width;
        private DevComponents.DotNetBar.LabelX label3;
        private DevComponents.Editors.DoubleInput m_Ratio;
        private DevComponents.DotNetBar.Controls.GroupPanel m_BasicControls;
        private DevComponents.DotNetBar.PanelEx m_HelpPanel;
        private DevComponents.DotNetBar.LabelX m_HelpText;
        
        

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
            this.m_ToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.m_Height = new DevComponents.Editors.DoubleInput();
            this.m_Width = new DevComponents.Editors.DoubleInput();
            this.m_Ratio = new DevComponents.Editors.DoubleInput();
            this.m_Cancel = new DevComponents.DotNetBar.ButtonX();
            this.m_OK = new DevComponents.DotNetBar.ButtonX();
            this.label2 = new DevComponents.DotNetBar.LabelX();
            this.label1 = new DevComponents.DotNetBar.LabelX();
            this.label3 = new DevComponents.DotNetBar.LabelX();
            this.m_BasicControls = new DevComponents.DotNetBar.Controls.GroupPanel();
            this.m_HelpPanel = new DevComponents.DotNetBar.PanelEx();
            this.m_HelpText = new DevComponents.DotNetBar.LabelX();
            ((System.ComponentModel.ISupportInitialize)(this.m_Height)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_Width)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_Ratio)).BeginInit();
            this.m_BasicControls.SuspendLayout();
            this.m_HelpPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_Height
            // 
            // 
            // 
            // 
            this.m_Height.BackgroundStyle.Class = "DateTimeInputBackground";
            this.m_Height.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.m_Height.DisplayFormat = "N1";
            this.m_Height.Increment = 1;
            this.m_Height.Location = new System.Drawing.Point(112, 24);
            this.m_Height.MaxValue = 10000;
            this.m_Height.MinValue = 1;
            this.m_Height.Name = "m_Height";
            this.m_Height.ShowUpDown = true;
            this.m_Height.Size = new System.Drawing.Size(72, 20);
            this.m_Height.TabIndex = 15;
            this.m_Height.Tag = "Height";
            this.m_ToolTip.SetToolTip(this.m_Height, "The intended height of the image");
            this.m_Height.Value = 1;
            this.m_Height.Validating += new System.ComponentModel.CancelEventHandler(this.m_Height_ValueChanged);
            this.m_Height.ValueChanged += new System.EventHandler(this.m_Height_ValueChanged);
            this.m_Height.Leave += new System.EventHandler(this.m_Height_ValueChanged);
            // 
            // m_Width
            // 
            // 
            // 
            // 
            this.m_Width.BackgroundStyle.Class = "DateTimeInputBackground";
            this.m_Width.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.m_Width.DisplayFormat = "N1";
            this.m_Width.Increment = 1;
            this.m_Width.Location = new System.Drawing.Point(8, 24);
            this.m_Width.MaxValue = 10000;
            this.m_Width.MinValue = 1;
            this.m_Width.Name = "m_Width";
            this.m_Width.ShowUpDown = true;
            this.m_Width.Size = new System.Drawing.Size(72, 20);
            this.m_Width.TabIndex = 13;
            this.m_Width.Tag = "Width";
            this.m_ToolTip.SetToolTip(this.m_Width, "The intended width of the image");
            this.m_Width.Value = 1;
            this.m_Width.Validating += new System.ComponentModel.CancelEventHandler(this.m_Width_ValueChanged);
            this.m_Width.ValueChanged += new System.EventHandler(this.m_Width_ValueChanged);
            this.m_Width.Leave += new System.EventHandler(this.m_Width_ValueChanged);
            // 
            // m_Ratio
            // 
            // 
            // 
            // 
            this.m_Ratio.BackgroundStyle.Class = "DateTimeInputBackground";
            this.m_Ratio.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.m_Ratio.DisplayFormat = "N3";
            this.m_Ratio.Increment = 0.1;
            this.m_Ratio.Location = new System.Drawing.Point(8, 72);
            this.m_Ratio.MaxValue = 1000;
            this.m_Ratio.MinValue = 0.01;
            this.m_Ratio.Name = "m_Ratio";
            this.m_Ratio.ShowUpDown = true;
            this.m_Ratio.Size = new System.Drawing.Size(72, 20);
            this.m_Ratio.TabIndex = 17;
            this.m_Ratio.Tag = "Ratio";
            this.m_ToolTip.SetToolTip(this.m_Ratio, "The intended ratio between width and height");
            this.m_Ratio.Value = 1;
            // 
            // m_Cancel
            // 
            this.m_Cancel.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.m_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_Cancel.FocusCuesEnabled = false;
            this.m_Cancel.Location = new System.Drawing.Point(304, 44);
            this.m_Cancel.Name = "m_Cancel";
            this.m_Cancel.Size = new System.Drawing.Size(96, 24);
            this.m_Cancel.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.m_Cancel.TabIndex = 3;
            this.m_Cancel.Text = "Cancel";
            this.m_Cancel.Click += new System.EventHandler(this.m_Cancel_Click);
            // 
            // m_OK
            // 
            this.m_OK.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.m_OK.FocusCuesEnabled = false;
            this.m_OK.Location = new System.Drawing.Point(304, 16);
            this.m_OK.Name = "m_OK";
            this.m_OK.Size = new System.Drawing.Size(96, 24);
            this.m_OK.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.m_OK.TabIndex = 2;
            this.m_OK.Text = "OK";
            this.m_OK.Click += new System.EventHandler(this.m_OK_Click);
            // 
            // label2
            // 
            this.label2.BackColor = System.Drawing.Color.Transparent;
            // 
            // 
            // 
            this.label2.BackgroundStyle.Class = "";
            this.label2.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.label2.Location = new System.Drawing.Point(112, 8);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(96, 16);
            this.label2.TabIndex = 14;
            this.label2.Text = "Height";
            // 
            // label1
            // 
            this.label1.BackColor = System.Drawing.Color.Transparent;
            // 
            // 
            // 
            this.label1.BackgroundStyle.Class = "";
            this.label1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.label1.Location = new System.Drawing.Point(8, 8);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(96, 16);
            this.label1.TabIndex = 12;
            this.label1.Text = "Width";
            // 
            // label3
            // 
            this.label3.BackColor = System.Drawing.Color.Transparent;
            // 
            // 
            // 
            this.label3.BackgroundStyle.Class = "";
            this.label3.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.label3.Location = new System.Drawing.Point(8, 56);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(96, 16);
            this.label3.TabIndex = 16;
            this.label3.Text = "Ratio";
            // 
            // m_BasicControls
            // 
            this.m_BasicControls.CanvasColor = System.Drawing.SystemColors.Control;
            this.m_BasicControls.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.m_BasicControls.Controls.Add(this.label1);
            this.m_BasicControls.Controls.Add(this.m_Width);
            this.m_BasicControls.Controls.Add(this.label3);
            this.m_BasicControls.Controls.Add(this.m_Height);
            this.m_BasicControls.Controls.Add(this.m_Ratio);
            this.m_BasicControls.Controls.Add(this.label2);
            this.m_BasicControls.Location = new System.Drawing.Point(16, 12);
            this.m_BasicControls.Name = "m_BasicControls";
            this.m_BasicControls.Size = new System.Drawing.Size(276, 120);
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
            this.m_BasicControls.TabIndex = 22;
            this.m_BasicControls.Text = "Crop Properties";
            // 
            // m_HelpPanel
            // 
            this.m_HelpPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right));
            this.m_HelpPanel.CanvasColor = System.Drawing.SystemColors.Control;
            this.m_HelpPanel.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.m_HelpPanel.Controls.Add(this.m_HelpText);
            this.m_HelpPanel.Location = new System.Drawing.Point(16, 144);
            this.m_HelpPanel.Name = "m_HelpPanel";
            this.m_HelpPanel.Size = new System.Drawing.Size(276, 156);
            this.m_HelpPanel.Style.Alignment = System.Drawing.StringAlignment.Center;
            this.m_HelpPanel.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.m_HelpPanel.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.m_HelpPanel.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.m_HelpPanel.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.m_HelpPanel.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.m_HelpPanel.Style.GradientAngle = 90;
            this.m_HelpPanel.TabIndex = 35;
            // 
            // m_HelpText
            // 
            this.m_HelpText.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_HelpText.BackColor = System.Drawing.Color.Transparent;
            // 
            // 
            // 
            this.m_HelpText.BackgroundStyle.Class = "";
            this.m_HelpText.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.m_HelpText.Location = new System.Drawing.Point(8, 8);
            this.m_HelpText.Name = "m_HelpText";
            this.m_HelpText.Size = new System.Drawing.Size(260, 140);
            this.m_HelpText.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.m_HelpText.TabIndex = 11;
            this.m_HelpText.Text = "Set the restriction on the aspect ratio of the cropping rectangle by specifying bo" +
                "th a width and height, or by specifying a ratio which is width ÷ height.";
            this.m_HelpText.TextLineAlignment = System.Drawing.StringAlignment.Near;
            this.m_HelpText.WordWrap = true;
            // 
            // ImageCropRatio
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(413, 318);
            this.ControlBox = false;
            this.Controls.Add(this.m_HelpPanel);
            this.Controls.Add(this.m_BasicControls);
            this.Controls.Add(this.m_Cancel);
            this.Controls.Add(this.m_OK);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ImageCropRatio";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Ratio Properties";
            ((System.ComponentModel.ISupportInitialize)(this.m_Height)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_Width)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_Ratio)).EndInit();
            this.m_BasicControls.ResumeLayout(false);
            this.m_HelpPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
