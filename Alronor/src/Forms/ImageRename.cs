/*
 * Asks for a new base name for the workspace's current file and renames it in place. The text box
 * starts with the current name minus its last extension. OK rebuilds the full path from the
 * original folder, the typed name and the original extension, then hands it to the workspace's
 * RenameFile. The dialog result is Yes after OK and No after Cancel.
 */
using System;
using System.Windows.Forms;
using Alronor;
using DevComponents.DotNetBar;
using libimage.Managed;

namespace Alronor.Forms
{
    /// <summary>
    /// Summary description for ImageRename.
    /// </summary>
    public class ImageRename : Office2007Form
    {
        private System.ComponentModel.IContainer components;
        private ToolTip m_ToolTip;
        private ButtonX m_OK;
        private ButtonX m_Cancel;
        private TextBox m_FileName;
        private DevComponents.DotNetBar.LabelX label1;
        private DevComponents.DotNetBar.Validator.Highlighter m_Highlighter;

        public ImageRename()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            DevComponents.DotNetBar.RibbonPredefinedColorSchemes.ApplyOffice2007ColorTable(this);
            ImageManipulation.SetupSuperTooltips(m_ToolTip, this);

            m_FileName.Text = ImaginaWorkspace.FileNameOnly(ImaginaWorkspace.Instance.FileName());
            // Scans backwards and cuts at the last dot only, so "trip.day1.jpg" shows as
            // "trip.day1"; a name with no dot is shown whole.
            for (int i = m_FileName.Text.Length - 1; i >= 0; i--)
            {
                if (m_FileName.Text[i] == '.')
                {
                    m_FileName.Text = m_FileName.Text.Substring(0, i);
                    break;
                }
            }
      }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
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
            this.m_FileName = new System.Windows.Forms.TextBox();
            this.m_OK = new DevComponents.DotNetBar.ButtonX();
            this.m_Cancel = new DevComponents.DotNetBar.ButtonX();
            this.label1 = new DevComponents.DotNetBar.LabelX();
            this.m_Highlighter = new DevComponents.DotNetBar.Validator.Highlighter();
            this.SuspendLayout();
            // 
            // m_FileName
            // 
            this.m_FileName.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.m_Highlighter.SetHighlightOnFocus(this.m_FileName, true);
            this.m_FileName.Location = new System.Drawing.Point(12, 56);
            this.m_FileName.Name = "m_FileName";
            this.m_FileName.Size = new System.Drawing.Size(356, 20);
            this.m_FileName.TabIndex = 1;
            this.m_FileName.Tag = "File Name";
            this.m_ToolTip.SetToolTip(this.m_FileName, "The new name for the file, excluding any file extension (this will be appended aut" +
                    "omatically)");
            // 
            // m_OK
            // 
            this.m_OK.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.m_OK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.m_OK.FocusCuesEnabled = false;
            this.m_OK.Location = new System.Drawing.Point(12, 88);
            this.m_OK.Name = "m_OK";
            this.m_OK.Size = new System.Drawing.Size(96, 24);
            this.m_OK.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.m_OK.TabIndex = 2;
            this.m_OK.Text = "OK";
            this.m_OK.Click += new System.EventHandler(this.m_OK_Click);
            // 
            // m_Cancel
            // 
            this.m_Cancel.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.m_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_Cancel.FocusCuesEnabled = false;
            this.m_Cancel.Location = new System.Drawing.Point(116, 88);
            this.m_Cancel.Name = "m_Cancel";
            this.m_Cancel.Size = new System.Drawing.Size(96, 24);
            this.m_Cancel.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.m_Cancel.TabIndex = 3;
            this.m_Cancel.Text = "Cancel";
            this.m_Cancel.Click += new System.EventHandler(this.m_Cancel_Click);
            // 
            // label1
            // 
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.BackgroundStyle.Class = "";
            this.label1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.label1.Location = new System.Drawing.Point(12, 12);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(356, 36);
            this.label1.TabIndex = 0;
            this.label1.Text = "Please enter the new name for the file, excluding any file extension (this will b" +
                    "e appended automatically).";
            this.label1.TextLineAlignment = System.Drawing.StringAlignment.Near;
            this.label1.WordWrap = true;
            // 
            // m_Highlighter
            // 
            this.m_Highlighter.ContainerControl = this;
            this.m_Highlighter.LicenseKey = "YOUR-DOTNETBAR-LICENSE-KEY";
            // 
            // ImageRename
            // 
            this.AcceptButton = this.m_OK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.m_Cancel;
            this.ClientSize = new System.Drawing.Size(380, 124);
            this.ControlBox = false;
            this.Controls.Add(this.m_FileName);
            this.Controls.Add(this.m_Cancel);
            this.Controls.Add(this.m_OK);
            this.Controls.Add(this.label1);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ImageRename";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Rename";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        void m_OK_Click(object sender, System.EventArgs e)
        {
            // Yes overrides the button's designer-set OK result, so callers should test for Yes.
            DialogResult = DialogResult.Yes;

            // Actually perform the rename operation.
            string fileName = ImaginaWorkspace.FolderOnly(ImaginaWorkspace.Instance.FileName());
            string extension = ImaginaWorkspace.ExtensionOnly(ImaginaWorkspace.Instance.FileName());
            // The folder and extension come from the current file. Typing "beach" for
            // "C:\pics\trip.jpg" gives "C:\pics\beach.jpg".
            ImaginaWorkspace.Instance.RenameFile(ImaginaWorkspace.Instance.FileName(), fileName + "\\" + m_FileName.Text + "." + extension);

            Close();
        }

        void m_Cancel_Click(object sender, System.EventArgs e)
        {
            // No overrides the button's designer-set Cancel result.
            DialogResult = DialogResult.No;
            Close();
        }
    }
}
