/*
 * Fills a fixed dialog from the assembly once InitializeComponent has made the labels. m_OK is
 * both AcceptButton and CancelButton, so Enter and Esc both close it with OK.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using DevComponents.DotNetBar;

namespace Alronor
{
	/// <summary>
	/// Help -> About: the program's name and version, both read from the assembly.
	/// </summary>
	public class About : DevComponents.DotNetBar.Office2007Form
	{
		private DevComponents.DotNetBar.LabelX m_ProductName;
		private DevComponents.DotNetBar.LabelX m_Version;
		private DevComponents.DotNetBar.ButtonX m_OK;

		public About()
		{
			InitializeComponent();

			RibbonPredefinedColorSchemes.ApplyOffice2007ColorTable(this);

			Text = "About " + Application.ProductName;
			m_ProductName.Text = Application.ProductName;
			m_Version.Text = "Version " + Assembly.GetExecutingAssembly().GetName().Version.ToString();
		}

		private void InitializeComponent()
		{
			this.m_ProductName = new DevComponents.DotNetBar.LabelX();
			this.m_Version = new DevComponents.DotNetBar.LabelX();
			this.m_OK = new DevComponents.DotNetBar.ButtonX();
			this.SuspendLayout();
			// m_ProductName
			this.m_ProductName.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.m_ProductName.Location = new System.Drawing.Point(16, 16);
			this.m_ProductName.Name = "m_ProductName";
			this.m_ProductName.Size = new System.Drawing.Size(264, 24);
			this.m_ProductName.TabIndex = 0;
			// m_Version
			this.m_Version.Location = new System.Drawing.Point(16, 48);
			this.m_Version.Name = "m_Version";
			this.m_Version.Size = new System.Drawing.Size(264, 20);
			this.m_Version.TabIndex = 1;
			// m_OK
			this.m_OK.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.m_OK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.m_OK.Location = new System.Drawing.Point(184, 84);
			this.m_OK.Name = "m_OK";
			this.m_OK.Size = new System.Drawing.Size(96, 24);
			this.m_OK.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
			this.m_OK.TabIndex = 2;
			this.m_OK.Text = "&OK";
			// About
			this.AcceptButton = this.m_OK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.m_OK;
			this.ClientSize = new System.Drawing.Size(296, 124);
			this.Controls.Add(this.m_ProductName);
			this.Controls.Add(this.m_Version);
			this.Controls.Add(this.m_OK);
			this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "About";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.ResumeLayout(false);
		}
	}
}
