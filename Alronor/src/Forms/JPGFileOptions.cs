/*
 * Modal dialog for editing the JPEG save options held in the workspace's persistent state. The
 * constructor copies the two "don't ask" flags and the compression into the controls, and only the
 * OK handler writes them back before closing. Compression is stored as a fraction but shown as a
 * whole-number percentage.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar;

namespace Alronor.Forms
{
	public class JPGFileOptions : Office2007Form
	{
		private System.ComponentModel.IContainer components;
		private DevComponents.DotNetBar.Controls.CheckBoxX m_DontAsk;
		private DevComponents.DotNetBar.Controls.CheckBoxX m_DontAskTemporarily;
		private DevComponents.DotNetBar.ButtonX m_OK;
		private System.Windows.Forms.ToolTip m_ToolTip;
		private DevComponents.DotNetBar.LabelX label3;
		private System.Windows.Forms.NumericUpDown m_JPEGQualityLevel;
		private DevComponents.DotNetBar.PanelEx m_HelpPanel;
		private DevComponents.DotNetBar.LabelX m_HelpText;

		public JPGFileOptions()
		{
			// The controls must exist before the colour table, tooltips and stored values are
			// applied to them.
			InitializeComponent();

			RibbonPredefinedColorSchemes.ApplyOffice2007ColorTable(this);
			ImageManipulation.SetupSuperTooltips(m_ToolTip, this);

			m_DontAsk.Checked = ImaginaWorkspace.Instance.PersistentState().m_JPGFileOptions.m_DontAsk;
			m_DontAskTemporarily.Checked = ImaginaWorkspace.Instance.PersistentState().m_JPGFileOptions.m_DontAskTemporarily;
			// A stored fraction of 0.9 shows as 90. The control keeps its default 0–100 range, so
			// the stored fraction is expected to lie within 0–1.
			m_JPEGQualityLevel.Value = (decimal) ( ImaginaWorkspace.Instance.PersistentState().m_JPGFileOptions.m_Compression * 100.0f );
		}

		private void button1_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.OK;

			ImaginaWorkspace.Instance.PersistentState().m_JPGFileOptions.m_DontAsk = m_DontAsk.Checked;
			ImaginaWorkspace.Instance.PersistentState().m_JPGFileOptions.m_DontAskTemporarily = m_DontAskTemporarily.Checked;
			// Reverses the constructor's scaling, so 90 is stored as 0.9.
			ImaginaWorkspace.Instance.PersistentState().m_JPGFileOptions.m_Compression = (float) m_JPEGQualityLevel.Value / 100.0f;

			Close();
		}

		protected override void Dispose(bool disposing)
		{
			// components owns the tooltip created in InitializeComponent.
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
			this.m_DontAsk = new DevComponents.DotNetBar.Controls.CheckBoxX();
			this.m_DontAskTemporarily = new DevComponents.DotNetBar.Controls.CheckBoxX();
			this.m_OK = new DevComponents.DotNetBar.ButtonX();
			this.m_ToolTip = new System.Windows.Forms.ToolTip(this.components);
			this.m_JPEGQualityLevel = new System.Windows.Forms.NumericUpDown();
			this.label3 = new DevComponents.DotNetBar.LabelX();
			this.m_HelpPanel = new DevComponents.DotNetBar.PanelEx();
			this.m_HelpText = new DevComponents.DotNetBar.LabelX();
			((System.ComponentModel.ISupportInitialize)(this.m_JPEGQualityLevel)).BeginInit();
			this.m_HelpPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// m_DontAsk
			// 
			this.m_DontAsk.AutoSize = true;
			this.m_DontAsk.BackColor = System.Drawing.Color.Transparent;
			// 
			// 
			// 
			this.m_DontAsk.BackgroundStyle.Class = "";
			this.m_DontAsk.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.m_DontAsk.FocusCuesEnabled = false;
			this.m_DontAsk.Location = new System.Drawing.Point(16, 60);
			this.m_DontAsk.Name = "m_DontAsk";
			this.m_DontAsk.Size = new System.Drawing.Size(147, 15);
			this.m_DontAsk.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.m_DontAsk.TabIndex = 4;
			this.m_DontAsk.Text = "Don\'t Ask Again In Future";
			// 
			// m_DontAskTemporarily
			// 
			this.m_DontAskTemporarily.AutoSize = true;
			this.m_DontAskTemporarily.BackColor = System.Drawing.Color.Transparent;
			// 
			// 
			// 
			this.m_DontAskTemporarily.BackgroundStyle.Class = "";
			this.m_DontAskTemporarily.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.m_DontAskTemporarily.FocusCuesEnabled = false;
			this.m_DontAskTemporarily.Location = new System.Drawing.Point(16, 80);
			this.m_DontAskTemporarily.Name = "m_DontAskTemporarily";
			this.m_DontAskTemporarily.Size = new System.Drawing.Size(145, 15);
			this.m_DontAskTemporarily.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.m_DontAskTemporarily.TabIndex = 5;
			this.m_DontAskTemporarily.Text = "Don\'t Ask Again For Now";
			// 
			// m_OK
			// 
			this.m_OK.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.m_OK.CallBasePaintBackground = true;
			this.m_OK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.m_OK.FocusCuesEnabled = false;
			this.m_OK.Location = new System.Drawing.Point(304, 16);
			this.m_OK.Name = "m_OK";
			this.m_OK.Size = new System.Drawing.Size(96, 24);
			this.m_OK.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.m_OK.TabIndex = 0;
			this.m_OK.Text = "OK";
			this.m_ToolTip.SetToolTip(this.m_OK, "Save the image with these options");
			this.m_OK.Click += new System.EventHandler(this.button1_Click);
			// 
			// m_JPEGQualityLevel
			// 
			this.m_JPEGQualityLevel.Location = new System.Drawing.Point(16, 32);
			this.m_JPEGQualityLevel.Name = "m_JPEGQualityLevel";
			this.m_JPEGQualityLevel.Size = new System.Drawing.Size(72, 20);
			this.m_JPEGQualityLevel.TabIndex = 2;
			this.m_ToolTip.SetToolTip(this.m_JPEGQualityLevel, "Choose a high quality level, 90 or above, to preserve image quality");
			// 
			// label3
			// 
			// 
			// 
			// 
			this.label3.BackgroundStyle.Class = "";
			this.label3.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.label3.Location = new System.Drawing.Point(16, 16);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(200, 16);
			this.label3.TabIndex = 1;
			this.label3.Text = "Quality Level";
			// 
			// m_HelpPanel
			// 
			this.m_HelpPanel.CanvasColor = System.Drawing.SystemColors.Control;
			this.m_HelpPanel.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.m_HelpPanel.Controls.Add(this.m_HelpText);
			this.m_HelpPanel.Location = new System.Drawing.Point(16, 112);
			this.m_HelpPanel.Name = "m_HelpPanel";
			this.m_HelpPanel.Size = new System.Drawing.Size(276, 96);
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
			this.m_HelpPanel.TabIndex = 36;
			// 
			// m_HelpText
			// 
			this.m_HelpText.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.m_HelpText.BackColor = System.Drawing.Color.Transparent;
			// 
			// 
			// 
			this.m_HelpText.BackgroundStyle.Class = "";
			this.m_HelpText.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.m_HelpText.Location = new System.Drawing.Point(8, 8);
			this.m_HelpText.Name = "m_HelpText";
			this.m_HelpText.Size = new System.Drawing.Size(260, 80);
			this.m_HelpText.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.m_HelpText.TabIndex = 11;
			this.m_HelpText.Text = "The quality level should be set to 90% or above to preserve image quality accurat" +
				"ely, anything less will tend to degrade the image each time that you save it.";
			this.m_HelpText.TextLineAlignment = System.Drawing.StringAlignment.Near;
			this.m_HelpText.WordWrap = true;
			// 
			// JPGFileOptions
			// 
			this.AcceptButton = this.m_OK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(414, 226);
			this.ControlBox = false;
			this.Controls.Add(this.m_HelpPanel);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.m_JPEGQualityLevel);
			this.Controls.Add(this.m_OK);
			this.Controls.Add(this.m_DontAskTemporarily);
			this.Controls.Add(this.m_DontAsk);
			this.DoubleBuffered = true;
			this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "JPGFileOptions";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "JPG File Options";
			((System.ComponentModel.ISupportInitialize)(this.m_JPEGQualityLevel)).EndInit();
			this.m_HelpPanel.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion
	}
}
