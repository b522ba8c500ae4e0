/*
 * Modal dialog for editing an image's title, author and comments. The constructor fills the three
 * text boxes from the caller's values. Only the OK handler copies the boxes into the fields that
 * Title, Author and Comments return, so the caller should read them after an OK result; after
 * Cancel they stay null.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using DevComponents.DotNetBar.Validator;

namespace Alronor.Forms
{
	/// <summary>
	/// Summary description for ImageNotes.
	/// </summary>
	public class ImageNotes : DevComponents.DotNetBar.Office2007Form
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ToolTip m_ToolTip;
		private DevComponents.DotNetBar.ButtonX m_OK;
		private DevComponents.DotNetBar.ButtonX m_Cancel;
		private System.Windows.Forms.TextBox m_CommentsEdit;
		private DevComponents.DotNetBar.LabelX label2;
		private DevComponents.DotNetBar.LabelX label3;
		private System.Windows.Forms.TextBox m_TitleEdit;
		private DevComponents.DotNetBar.LabelX label1;
		private System.Windows.Forms.TextBox m_AuthorEdit;
		private DevComponents.DotNetBar.Validator.Highlighter m_Highlighter;
		private DevComponents.DotNetBar.PanelEx m_HelpPanel;
		private DevComponents.DotNetBar.LabelX m_HelpText;
		/// <summary>
		/// Stays null until OK is clicked; the getters never read the edit boxes directly.
		/// </summary>
		private string m_Title;
		private string m_Author;
		private string m_Comments;

		public ImageNotes(string title, string author, string comments)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			DevComponents.DotNetBar.RibbonPredefinedColorSchemes.ApplyOffice2007ColorTable(this);

			ImageManipulation.SetupSuperTooltips(m_ToolTip, this);

			m_TitleEdit.Text = title;
			m_AuthorEdit.Text = author;
			m_CommentsEdit.Text = comments;

			// An empty author is replaced by the current Windows login name, so the box opens
			// filled unless the user clears it.
			if (m_AuthorEdit.Text.Length == 0)
			{
				m_AuthorEdit.Text = Environment.UserName;
			}
		}

		public string Title()
		{
			return(m_Title);
		}

		public string Author()
		{
			return(m_Author);
		}

		public string Comments()
		{
			return(m_Comments);
		}

		/// <summary>
		/// Also reached by Enter, because this button is the form's AcceptButton. Typed text is
		/// capped at 100, 100 and 2000 characters by the boxes' MaxLength.
		/// </summary>
		private void m_OK_Click(object sender, System.EventArgs e)
		{
			m_Title = m_TitleEdit.Text;
			m_Author = m_AuthorEdit.Text;
			m_Comments = m_CommentsEdit.Text;

			DialogResult = DialogResult.OK;
			Close();
		}

		/// <summary>
		/// Reached by Escape too, as the form's CancelButton; it leaves the result fields
		/// untouched.
		/// </summary>
		private void m_Cancel_Click(object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
			Close();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// The container owns the tooltip, so disposing it releases that as well.
				if (components != null)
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ImageNotes));
			this.m_ToolTip = new System.Windows.Forms.ToolTip(this.components);
			this.m_OK = new DevComponents.DotNetBar.ButtonX();
			this.m_Cancel = new DevComponents.DotNetBar.ButtonX();
			this.m_CommentsEdit = new System.Windows.Forms.TextBox();
			this.label2 = new DevComponents.DotNetBar.LabelX();
			this.label3 = new DevComponents.DotNetBar.LabelX();
			this.m_TitleEdit = new System.Windows.Forms.TextBox();
			this.label1 = new DevComponents.DotNetBar.LabelX();
			this.m_AuthorEdit = new System.Windows.Forms.TextBox();
			this.m_Highlighter = new DevComponents.DotNetBar.Validator.Highlighter();
			this.m_HelpPanel = new DevComponents.DotNetBar.PanelEx();
			this.m_HelpText = new DevComponents.DotNetBar.LabelX();
			this.m_HelpPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// m_OK
			// 
			this.m_OK.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.m_OK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.m_OK.FocusCuesEnabled = false;
			this.m_OK.Location = new System.Drawing.Point(308, 16);
			this.m_OK.Name = "m_OK";
			this.m_OK.Size = new System.Drawing.Size(96, 24);
			this.m_OK.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
			this.m_OK.TabIndex = 6;
			this.m_OK.Text = "OK";
			this.m_ToolTip.SetToolTip(this.m_OK, "Save the image with these options");
			this.m_OK.Click += new System.EventHandler(this.m_OK_Click);
			// 
			// m_Cancel
			// 
			this.m_Cancel.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.m_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.m_Cancel.FocusCuesEnabled = false;
			this.m_Cancel.Location = new System.Drawing.Point(308, 44);
			this.m_Cancel.Name = "m_Cancel";
			this.m_Cancel.Size = new System.Drawing.Size(96, 24);
			this.m_Cancel.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
			this.m_Cancel.TabIndex = 7;
			this.m_Cancel.Text = "Cancel";
			this.m_Cancel.Click += new System.EventHandler(this.m_Cancel_Click);
			// 
			// m_CommentsEdit
			// 
			this.m_CommentsEdit.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.m_Highlighter.SetHighlightOnFocus(this.m_CommentsEdit, true);
			this.m_CommentsEdit.Location = new System.Drawing.Point(16, 128);
			this.m_CommentsEdit.MaxLength = 2000;
			this.m_CommentsEdit.Multiline = true;
			this.m_CommentsEdit.Name = "m_CommentsEdit";
			this.m_CommentsEdit.Size = new System.Drawing.Size(276, 176);
			this.m_CommentsEdit.TabIndex = 5;
			this.m_CommentsEdit.Tag = "Comments";
			// 
			// label2
			// 
			this.label2.BackColor = System.Drawing.Color.Transparent;
			// 
			// 
			// 
			this.label2.BackgroundStyle.Class = "";
			this.label2.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.label2.Location = new System.Drawing.Point(16, 112);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(100, 16);
			this.label2.TabIndex = 4;
			this.label2.Text = "Comments";
			// 
			// label3
			// 
			this.label3.BackColor = System.Drawing.Color.Transparent;
			// 
			// 
			// 
			this.label3.BackgroundStyle.Class = "";
			this.label3.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.label3.Location = new System.Drawing.Point(16, 16);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(100, 16);
			this.label3.TabIndex = 0;
			this.label3.Text = "Title";
			// 
			// m_TitleEdit
			// 
			this.m_TitleEdit.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.m_Highlighter.SetHighlightOnFocus(this.m_TitleEdit, true);
			this.m_TitleEdit.Location = new System.Drawing.Point(16, 32);
			this.m_TitleEdit.MaxLength = 100;
			this.m_TitleEdit.Name = "m_TitleEdit";
			this.m_TitleEdit.Size = new System.Drawing.Size(276, 20);
			this.m_TitleEdit.TabIndex = 1;
			this.m_TitleEdit.Tag = "Title";
			// 
			// label1
			// 
			this.label1.BackColor = System.Drawing.Color.Transparent;
			// 
			// 
			// 
			this.label1.BackgroundStyle.Class = "";
			this.label1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.label1.Location = new System.Drawing.Point(16, 64);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(100, 16);
			this.label1.TabIndex = 2;
			this.label1.Text = "Author";
			// 
			// m_AuthorEdit
			// 
			this.m_AuthorEdit.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.m_Highlighter.SetHighlightOnFocus(this.m_AuthorEdit, true);
			this.m_AuthorEdit.Location = new System.Drawing.Point(16, 80);
			this.m_AuthorEdit.MaxLength = 100;
			this.m_AuthorEdit.Name = "m_AuthorEdit";
			this.m_AuthorEdit.Size = new System.Drawing.Size(276, 20);
			this.m_AuthorEdit.TabIndex = 3;
			this.m_AuthorEdit.Tag = "Author";
			// 
			// m_Highlighter
			// 
			this.m_Highlighter.ContainerControl = this;
			this.m_Highlighter.LicenseKey = "YOUR-DOTNETBAR-LICENSE-KEY";
			// 
			// m_HelpPanel
			// 
			this.m_HelpPanel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.m_HelpPanel.CanvasColor = System.Drawing.SystemColors.Control;
			this.m_HelpPanel.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
			this.m_HelpPanel.Controls.Add(this.m_HelpText);
			this.m_HelpPanel.Location = new System.Drawing.Point(16, 316);
			this.m_HelpPanel.Name = "m_HelpPanel";
			this.m_HelpPanel.Size = new System.Drawing.Size(276, 100);
			// 
			// 
			// 
			this.m_HelpPanel.Style.Alignment = System.Drawing.StringAlignment.Center;
			this.m_HelpPanel.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
			this.m_HelpPanel.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
			this.m_HelpPanel.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
			this.m_HelpPanel.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
			this.m_HelpPanel.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemText;
			this.m_HelpPanel.Style.GradientAngle = 90;
			this.m_HelpPanel.TabIndex = 34;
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
			this.m_HelpText.Size = new System.Drawing.Size(260, 84);
			this.m_HelpText.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
			this.m_HelpText.TabIndex = 11;
			this.m_HelpText.Text = resources.GetString("m_HelpText.Text");
			this.m_HelpText.TextLineAlignment = System.Drawing.StringAlignment.Near;
			this.m_HelpText.WordWrap = true;
			// 
			// ImageNotes
			// 
			this.AcceptButton = this.m_OK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.m_Cancel;
			this.ClientSize = new System.Drawing.Size(418, 434);
			this.ControlBox = false;
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                          this.m_HelpPanel,
                                                                          this.label1,
                                                                          this.m_AuthorEdit,
                                                                          this.label3,
                                                                          this.m_TitleEdit,
                                                                          this.label2,
                                                                          this.m_CommentsEdit,
                                                                          this.m_Cancel,
                                                                          this.m_OK});
			this.DoubleBuffered = true;
			this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ImageComments";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Notes";
			this.m_HelpPanel.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
