/*
 * Modal dialog for choosing a DDS pixel format, whether to generate mipmaps, and two don't-ask
 * flags. The constructor fills each control from the workspace's persistent DDS options, and the
 * OK handler copies the controls back before closing, so this dialog changes that state only on
 * OK. The format is kept as a combo box index, so its meaning depends on the item order set in
 * InitializeComponent.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using DevComponents.DotNetBar;

namespace Alronor.Forms
{
	/// <summary>
	/// Summary description for DDSFileOptions.
	/// </summary>
	public class DDSFileOptions : Office2007Form
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
        private DevComponents.DotNetBar.Controls.CheckBoxX m_DontAsk;
        private DevComponents.DotNetBar.Controls.CheckBoxX m_DontAskTemporarily;
        private DevComponents.DotNetBar.ButtonX m_OK;
        private ToolTip m_ToolTip;
        private DevComponents.DotNetBar.Controls.CheckBoxX m_GenerateMipMaps;
        private DevComponents.DotNetBar.LabelX label3;
        private DevComponents.DotNetBar.Controls.ComboBoxEx m_Format;
        private DevComponents.DotNetBar.PanelEx m_HelpPanel;
        private DevComponents.DotNetBar.LabelX m_HelpText;

		public DDSFileOptions()
		{
			// Required for Windows Form Designer support
			InitializeComponent();
			RibbonPredefinedColorSchemes.ApplyOffice2007ColorTable( this );
			ImageManipulation.SetupSuperTooltips(m_ToolTip,this);
			m_DontAsk.Checked = ImaginaWorkspace.Instance.PersistentState().m_DDSFileOptions.m_DontAsk;
			m_DontAskTemporarily.Checked = ImaginaWorkspace.Instance.PersistentState().m_DDSFileOptions.m_DontAskTemporarily;
			m_GenerateMipMaps.Checked = ImaginaWorkspace.Instance.PersistentState().m_DDSFileOptions.m_GenerateMipmaps;
			// A stored index outside the item range makes the ComboBox throw; for example, 7
			// selects "DXT1 Compressed, No Alpha".
			m_Format.SelectedIndex = ImaginaWorkspace.Instance.PersistentState().m_DDSFileOptions.m_Format;
		}

		private void button1_Click(object sender, System.EventArgs e)
		{
			// A modal form closes only after this handler returns, so the writes below still run.
			DialogResult = DialogResult.OK;
			ImaginaWorkspace.Instance.PersistentState().m_DDSFileOptions.m_DontAsk = m_DontAsk.Checked;
			ImaginaWorkspace.Instance.PersistentState().m_DDSFileOptions.m_DontAskTemporarily = m_DontAskTemporarily.Checked;
			ImaginaWorkspace.Instance.PersistentState().m_DDSFileOptions.m_GenerateMipmaps = m_GenerateMipMaps.Checked;
			// This is -1 if no item is selected, and it is stored that way.
			ImaginaWorkspace.Instance.PersistentState().m_DDSFileOptions.m_Format = m_Format.SelectedIndex;  
			Close();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// The components container owns m_ToolTip, so disposing it releases the tooltip too.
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
            this.m_DontAsk = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.m_DontAskTemporarily = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.m_OK = new DevComponents.DotNetBar.ButtonX();
            this.m_ToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.m_GenerateMipMaps = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.m_Format = new DevComponents.DotNetBar.Controls.ComboBoxEx();
            this.label3 = new DevComponents.DotNetBar.LabelX();
            this.m_HelpPanel = new DevComponents.DotNetBar.PanelEx();
            this.m_HelpText = new DevComponents.DotNetBar.LabelX();
            this.m_HelpPanel.SuspendLayout();
            this.SuspendLayout();
            // m_DontAsk
            this.m_DontAsk.AutoSize = true;
            this.m_DontAsk.BackColor = System.Drawing.Color.Transparent;
            this.m_DontAsk.BackgroundStyle.Class = "";
            this.m_DontAsk.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.m_DontAsk.FocusCuesEnabled = false;
            this.m_DontAsk.Location = new System.Drawing.Point(16, 80);
            this.m_DontAsk.Name = "m_DontAsk";
            this.m_DontAsk.Size = new System.Drawing.Size(147, 15);
            this.m_DontAsk.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.m_DontAsk.TabIndex = 4;
            this.m_DontAsk.Text = "Don\'t Ask Again In Future";
            // m_DontAskTemporarily
            this.m_DontAskTemporarily.AutoSize = true;
            this.m_DontAskTemporarily.BackColor = System.Drawing.Color.Transparent;
            this.m_DontAskTemporarily.BackgroundStyle.Class = "";
            this.m_DontAskTemporarily.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.m_DontAskTemporarily.FocusCuesEnabled = false;
            this.m_DontAskTemporarily.Location = new System.Drawing.Point(16, 100);
            this.m_DontAskTemporarily.Name = "m_DontAskTemporarily";
            this.m_DontAskTemporarily.Size = new System.Drawing.Size(145, 15);
            this.m_DontAskTemporarily.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.m_DontAskTemporarily.TabIndex = 5;
            this.m_DontAskTemporarily.Text = "Don\'t Ask Again For Now";
            // m_OK
            this.m_OK.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.m_OK.CallBasePaintBackground = true;
            this.m_OK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.m_OK.FocusCuesEnabled = false;
            this.m_OK.Location = new System.Drawing.Point(304, 16);
            this.m_OK.Name = "m_OK";
            this.m_OK.Size = new System.Drawing.Size(96, 24);
            this.m_OK.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.m_OK.TabIndex = 0;
            this.m_OK.Text = "OK";
            this.m_ToolTip.SetToolTip(this.m_OK, "Save the image with these options");
            this.m_OK.Click += new System.EventHandler(this.button1_Click);
            // m_GenerateMipMaps
            this.m_GenerateMipMaps.AutoSize = true;
            this.m_GenerateMipMaps.BackColor = System.Drawing.Color.Transparent;
            this.m_GenerateMipMaps.BackgroundStyle.Class = "";
            this.m_GenerateMipMaps.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.m_GenerateMipMaps.FocusCuesEnabled = false;
            this.m_GenerateMipMaps.Location = new System.Drawing.Point(16, 60);
            this.m_GenerateMipMaps.Name = "m_GenerateMipMaps";
            this.m_GenerateMipMaps.Size = new System.Drawing.Size(116, 15);
            this.m_GenerateMipMaps.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.m_GenerateMipMaps.TabIndex = 3;
            this.m_GenerateMipMaps.Text = "Generate Mipmaps";
            this.m_ToolTip.SetToolTip(this.m_GenerateMipMaps, "Generate mipmaps and save them with the image");
            // m_Format
            this.m_Format.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.m_Format.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_Format.FocusCuesEnabled = false;
            this.m_Format.FormattingEnabled = true;
            this.m_Format.Items.AddRange(new object[] {
            "Integer, 16 Bits Per Pixel, No Alpha",
            "Integer, 16 Bits Per Pixel, 1 Bit Alpha",
            "Integer, 16 Bits Per Pixel, Alpha",
            "Integer, 24 Bits Per Pixel, No Alpha",
            "Integer, 32 Bits Per Pixel, Alpha",
            "Real, 64 Bits Per Pixel, Alpha",
            "Real, 128 Bits Per Pixel, Alpha",
            "DXT1 Compressed, No Alpha",
            "DXT3 Compressed, Alpha"});
            this.m_Format.Location = new System.Drawing.Point(16, 32);
            this.m_Format.Name = "m_Format";
            this.m_Format.Size = new System.Drawing.Size(276, 21);
            this.m_Format.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.m_Format.TabIndex = 2;
            this.m_ToolTip.SetToolTip(this.m_Format, "The pixel format that the image is to be stored in");
            // label3
            this.label3.BackgroundStyle.Class = "";
            this.label3.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.label3.Location = new System.Drawing.Point(16, 16);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(200, 16);
            this.label3.TabIndex = 1;
            this.label3.Text = "Pixel Format";
            // m_HelpPanel
            this.m_HelpPanel.CanvasColor = System.Drawing.SystemColors.Control;
            this.m_HelpPanel.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.m_HelpPanel.Controls.Add(this.m_HelpText);
            this.m_HelpPanel.Location = new System.Drawing.Point(16, 132);
            this.m_HelpPanel.Name = "m_HelpPanel";
            this.m_HelpPanel.Size = new System.Drawing.Size(276, 96);
            this.m_HelpPanel.Style.Alignment = System.Drawing.StringAlignment.Center;
            this.m_HelpPanel.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.m_HelpPanel.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.m_HelpPanel.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.m_HelpPanel.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.m_HelpPanel.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.m_HelpPanel.Style.GradientAngle = 90;
            this.m_HelpPanel.TabIndex = 35;
            // m_HelpText
            this.m_HelpText.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_HelpText.BackColor = System.Drawing.Color.Transparent;
            this.m_HelpText.BackgroundStyle.Class = "";
            this.m_HelpText.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.m_HelpText.Location = new System.Drawing.Point(8, 8);
            this.m_HelpText.Name = "m_HelpText";
            this.m_HelpText.Size = new System.Drawing.Size(260, 80);
            this.m_HelpText.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.m_HelpText.TabIndex = 11;
            this.m_HelpText.Text = "Choose the pixel format that you wish the DDS file to be stored in. DDS files also" +
                " support mipmaps within their file format. You can save mipmaps along with this i" +
                "mage by generating them here.";
            this.m_HelpText.TextLineAlignment = System.Drawing.StringAlignment.Near;
            this.m_HelpText.WordWrap = true;
            // DDSFileOptions
            this.AcceptButton = this.m_OK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(414, 245);
            this.ControlBox = false;
            this.Controls.Add(this.m_HelpPanel);
            this.Controls.Add(this.m_Format);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.m_GenerateMipMaps);
            this.Controls.Add(this.m_OK);
            this.Controls.Add(this.m_DontAskTemporarily);
            this.Controls.Add(this.m_DontAsk);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DDSFileOptions";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "DDS File Options";
            this.m_HelpPanel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

		}

		#endregion
	}
}
