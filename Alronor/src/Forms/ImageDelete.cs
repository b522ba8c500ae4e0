/*
 * Runs the delete dialog for the workspace's tagged images. The constructor lists every tagged
 * file by name and starts a background thumbnail fill, whose results come back through
 * UpdateImageList. Remove drops an entry from the tagged list and the list view at the same index,
 * so the two stay aligned. OK sends each tagged file that still exists to the recycle bin, purges
 * it from the caches and the recently used list, then empties the tagged list. Closing the form by
 * any route stops the thumbnail worker.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using Alronor;
using Alronor.Forms;
using libimage.Managed;
using DevComponents.DotNetBar;

namespace Alronor.Forms
{
    /// <summary>
    /// Summary description for ImageDelete.
    /// </summary>
    public class ImageDelete : Office2007Form
    {
        private System.ComponentModel.IContainer components;
        private ButtonX m_OK;
        private ButtonX m_Cancel;
        private ToolTip m_ToolTip;
        private ButtonX m_Remove;
        private ListView m_TaggedImageList;
        /// <summary>
        /// Index of the entry that Remove acts on, kept in step with the list view selection.
        /// </summary>
        private int m_CurrentImage = 0;
        private PanelEx m_HelpPanel;
        private DevComponents.DotNetBar.LabelX m_HelpText;

        public ImageDelete()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            DevComponents.DotNetBar.RibbonPredefinedColorSchemes.ApplyOffice2007ColorTable(this);
            ImageManipulation.SetupSuperTooltips(m_ToolTip, this);
            // Adds one item per tagged image, in tagged-list order, and starts the worker that
            // later calls UpdateImageList for each thumbnail.
            ImageManipulation.FillListViewWithImages(m_TaggedImageList, UpdateImageList);
            m_TaggedImageList.SelectedIndices.Add(0);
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
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ImageDelete));
            this.m_OK = new DevComponents.DotNetBar.ButtonX();
            this.m_Cancel = new DevComponents.DotNetBar.ButtonX();
            this.m_ToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.m_Remove = new DevComponents.DotNetBar.ButtonX();
            this.m_TaggedImageList = new System.Windows.Forms.ListView();
            this.m_HelpPanel = new DevComponents.DotNetBar.PanelEx();
            this.m_HelpText = new DevComponents.DotNetBar.LabelX();
            this.m_HelpPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_OK
            // 
            this.m_OK.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.m_OK.FocusCuesEnabled = false;
            this.m_OK.Location = new System.Drawing.Point(304, 16);
            this.m_OK.Name = "m_OK";
            this.m_OK.Size = new System.Drawing.Size(96, 24);
            this.m_OK.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.m_OK.TabIndex = 6;
            this.m_OK.Text = "OK";
            this.m_ToolTip.SetToolTip(this.m_OK, "Send the images to the recycle bin");
            this.m_OK.Click += new System.EventHandler(this.m_OK_Click);
            // 
            // m_Cancel
            // 
            this.m_Cancel.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.m_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_Cancel.FocusCuesEnabled = false;
            this.m_Cancel.Location = new System.Drawing.Point(304, 44);
            this.m_Cancel.Name = "m_Cancel";
            this.m_Cancel.Size = new System.Drawing.Size(96, 24);
            this.m_Cancel.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.m_Cancel.TabIndex = 7;
            this.m_Cancel.Text = "Cancel";
            this.m_ToolTip.SetToolTip(this.m_Cancel, "Cancel the deletion");
            this.m_Cancel.Click += new System.EventHandler(this.m_Cancel_Click);
            // 
            // m_Remove
            // 
            this.m_Remove.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.m_Remove.FocusCuesEnabled = false;
            this.m_Remove.Location = new System.Drawing.Point(304, 72);
            this.m_Remove.Name = "m_Remove";
            this.m_Remove.Size = new System.Drawing.Size(96, 24);
            this.m_Remove.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.m_Remove.TabIndex = 24;
            this.m_Remove.Text = "Remove";
            this.m_ToolTip.SetToolTip(this.m_Remove, "Remove the selected image from the tagged list");
            this.m_Remove.Click += new System.EventHandler(this.m_Remove_Click);
            // 
            // m_TaggedImageList
            // 
            this.m_TaggedImageList.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.m_TaggedImageList.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.m_TaggedImageList.HideSelection = false;
            this.m_TaggedImageList.Location = new System.Drawing.Point(16, 15);
            this.m_TaggedImageList.MultiSelect = false;
            this.m_TaggedImageList.Name = "m_TaggedImageList";
            this.m_TaggedImageList.ShowGroups = false;
            this.m_TaggedImageList.Size = new System.Drawing.Size(276, 189);
            this.m_TaggedImageList.TabIndex = 23;
            this.m_ToolTip.SetToolTip(this.m_TaggedImageList, "List of images to be deleted");
            this.m_TaggedImageList.UseCompatibleStateImageBehavior = false;
            this.m_TaggedImageList.SelectedIndexChanged += new System.EventHandler(this.m_TaggedImageList_SelectedIndexChanged);
            // 
            // m_HelpPanel
            // 
            this.m_HelpPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.m_HelpPanel.CanvasColor = System.Drawing.SystemColors.Control;
            this.m_HelpPanel.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.m_HelpPanel.Controls.Add(this.m_HelpText);
            this.m_HelpPanel.Location = new System.Drawing.Point(16, 216);
            this.m_HelpPanel.Name = "m_HelpPanel";
            this.m_HelpPanel.Size = new System.Drawing.Size(276, 92);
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
            this.m_HelpText.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));            
            this.m_HelpText.BackColor = System.Drawing.Color.Transparent;
            this.m_HelpText.BackgroundStyle.Class = "";
            this.m_HelpText.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.m_HelpText.Location = new System.Drawing.Point(8, 8);
            this.m_HelpText.Name = "m_HelpText";
            this.m_HelpText.Size = new System.Drawing.Size(260, 76);
            this.m_HelpText.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.m_HelpText.TabIndex = 11;
            this.m_HelpText.Text = "All images in the tagged list (above), will be sent to the Recycle Bin when you " +
                "press OK. If you do not wish to do this then press Cancel instead.";
            this.m_HelpText.TextLineAlignment = System.Drawing.StringAlignment.Near;
            this.m_HelpText.WordWrap = true;
            // 
            // ImageDelete
            // 
            this.AcceptButton = this.m_OK;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.m_Cancel;
            this.ClientSize = new System.Drawing.Size(418, 324);
            this.ControlBox = false;
            this.Controls.Add(this.m_HelpPanel);
            this.Controls.Add(this.m_Remove);
            this.Controls.Add(this.m_TaggedImageList);
            this.Controls.Add(this.m_Cancel);
            this.Controls.Add(this.m_OK);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0))); 	    
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimizeBox = false;
            this.Name = "ImageDelete";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Delete";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ImageDelete_FormClosing);
            this.m_HelpPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        /// <summary>
        /// Callback for each finished thumbnail: it adds the image to the shared image list and
        /// points the list item with the matching file name at it.
        /// </summary>
        public void UpdateImageList(ImageList imageList, Bitmap image, string fileName, int imageIndex)
        {
            // The worker calls this from a background thread, so the call is marshalled onto the
            // UI thread. Invoke blocks until it runs, so the worker's thumbnail stays undisposed
            // until after it is cloned.
            if (InvokeRequired)
            {
                ImageManipulation.UpdateImageListDelegate method = new ImageManipulation.UpdateImageListDelegate(UpdateImageList);
                object[] args = new object[] { imageList, image, fileName, imageIndex };
                Invoke(method, args);
            }
            else
            {
                imageList.Images.Add((Image)image.Clone()); // Mono keeps the image given, which the caller disposes
                foreach (ListViewItem item in m_TaggedImageList.Items)
                {
                    // Matching is by bare file name, and the loop stops at the first hit, so when
                    // two folders hold the same name only the first item gets the image.
                    if (item.Text.Equals(ImaginaWorkspace.FileNameOnly(fileName)))
                    {
                        item.ImageIndex = imageIndex;
                        break;
                    }
                }
            }
        }

        void m_OK_Click(object sender, System.EventArgs e)
        {
            ImageManipulation.StartWorking();

            // Counts every tagged entry, missing files included, so the status can skip numbers:
            // with 5 entries and the 2nd gone, the messages are 1, 3, 4 and 5 of 5.
            int counter = 1;
            int count = ImaginaWorkspace.Instance.TaggedList().Count;
            foreach (TaggedImage taggedImage in ImaginaWorkspace.Instance.TaggedList())
            {
                // Ensure that the file will be deleted.
                string fileName = taggedImage.m_FileName;
                if (System.IO.File.Exists(fileName))
                {
                    ImaginaWorkspace.Instance.StatusText("Deleting image " + counter + " of " + count);
                    System.IO.FileAttributes attributes = System.IO.File.GetAttributes(fileName);
                    // Only the read-only flag is cleared; other attributes are kept.
                    System.IO.File.SetAttributes(fileName, attributes & ~System.IO.FileAttributes.ReadOnly);

                    // Send the file to the recycle bin.
                    RecycleBin.Delete(fileName);

                    // Delete the file from the cache.
                    ImaginaWorkspace.Instance.ImageCache.Invalidate(fileName);
                    // Every cached copy and the recently used entry for the path are dropped, so
                    // nothing still refers to the deleted file.
                    ImaginaWorkspace.Instance.ImageThumbnails.Invalidate(fileName, true);
                    ImaginaWorkspace.Instance.PersistentState().RemoveLRUFile(fileName);
                    ImaginaWorkspace.Instance.UpdateLRUFiles();
                }

                counter++;
            }

            // Clear the tagged list.
            ImaginaWorkspace.Instance.TaggedList().Clear();
            ImageManipulation.FinishWorking();
            // The OK button has no DialogResult of its own, so it is set here before closing.
            DialogResult = DialogResult.OK;
            Close();
        }

        void m_Cancel_Click(object sender, System.EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        void m_TaggedImageList_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // When the selection is cleared the last index is kept, which Remove relies on after
            // it clears the selection itself.
            if (m_TaggedImageList.SelectedIndices.Count > 0)
            {
                m_CurrentImage = m_TaggedImageList.SelectedIndices[0];
            }
        }

        void m_Remove_Click(object sender, System.EventArgs e)
        {
            // Both lists are indexed alike because the items were added in tagged-list order.
            ImaginaWorkspace.Instance.TaggedList().RemoveAt(m_CurrentImage);
            m_TaggedImageList.Items.RemoveAt(m_CurrentImage);
            m_TaggedImageList.SelectedIndices.Clear();

            // Clamp to the new last entry. With 3 entries and index 2 removed, 2 entries remain
            // and the selection moves to index 1.
            if (m_CurrentImage >= ImaginaWorkspace.Instance.TaggedList().Count)
            {
                m_CurrentImage = ImaginaWorkspace.Instance.TaggedList().Count - 1;
            }

            // Removing the last remaining entry leaves index -1, and with nothing left to delete
            // the dialog closes.
            if (m_CurrentImage < 0)
            {
                Close();
                return;
            }

            m_TaggedImageList.SelectedIndices.Add(m_CurrentImage);
        }

        void ImageDelete_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            // Stops the thumbnail worker so it makes no more callbacks into this closed form.
            ImageManipulation.StopFillingListViewWithImages();
        }
    }
}
