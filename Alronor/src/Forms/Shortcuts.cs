/*
 * Shows a fixed dialog listing keyboard shortcuts in two side-by-side tables, each made of a key
 * label and a description label whose lines pair up by position. The constructor builds the
 * designer controls first, applies the Office 2007 colour table, then fills the four labels by
 * appending newline-separated text. The only control that acts is the OK button; the control box
 * is turned off.
 */
namespace Alronor.Forms
{
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using DevComponents.DotNetBar;

    /// <summary>
    /// Contains all functionality related to the Keyboard Shortcuts form.
    /// </summary>
    public class Shortcuts : Office2007Form
    {
        /// <summary>
        /// Initialises a new instance of the Shortcuts class.
        /// </summary>
        public Shortcuts()
        {
            // Initialise all components
            this.InitializeComponent();

            // Apply colour scheme
            RibbonPredefinedColorSchemes.ApplyOffice2007ColorTable(this);

            // Assign shortcuts and descriptions
            this.m_Shortcuts.Text += "+";
            // Each later entry is prefixed with CRLF so the first line has no blank line above it.
            // The Nth line here must name the key for the Nth line of m_Descriptions, so both
            // lists hold 12 entries and any new shortcut must go at the same position in both.
            this.m_Shortcuts.Text += "\r\n-";
            this.m_Shortcuts.Text += "\r\nLeft Cursor";
            this.m_Shortcuts.Text += "\r\nRight Cursor";
            this.m_Shortcuts.Text += "\r\nCtrl Left Cursor";
            this.m_Shortcuts.Text += "\r\nCtrl Right Cursor";
            this.m_Shortcuts.Text += "\r\nDel";
            this.m_Shortcuts.Text += "\r\nF2";
            this.m_Shortcuts.Text += "\r\nF11";
            this.m_Shortcuts.Text += "\r\nEsc";
            this.m_Shortcuts.Text += "\r\nShift Menu Option";
            this.m_Shortcuts.Text += "\r\nShift Mouse Button";

            // The second table starts without a leading CRLF. Its 26 keys run from Ctrl 2 through
            // Ctrl Z and pair line by line with m_Descriptions2.
            this.m_Shortcuts2.Text += "Ctrl 2";
            this.m_Shortcuts2.Text += "\r\nCtrl 3";
            this.m_Shortcuts2.Text += "\r\nCtrl A";
            this.m_Shortcuts2.Text += "\r\nCtrl B";
            this.m_Shortcuts2.Text += "\r\nCtrl C";
            this.m_Shortcuts2.Text += "\r\nCtrl D";
            this.m_Shortcuts2.Text += "\r\nCtrl E";
            this.m_Shortcuts2.Text += "\r\nCtrl F";
            this.m_Shortcuts2.Text += "\r\nCtrl G";
            this.m_Shortcuts2.Text += "\r\nCtrl H";
            this.m_Shortcuts2.Text += "\r\nCtrl I";
            this.m_Shortcuts2.Text += "\r\nCtrl J";
            this.m_Shortcuts2.Text += "\r\nCtrl K";
            this.m_Shortcuts2.Text += "\r\nCtrl L";
            this.m_Shortcuts2.Text += "\r\nCtrl M";
            this.m_Shortcuts2.Text += "\r\nCtrl N";
            this.m_Shortcuts2.Text += "\r\nCtrl O";
            this.m_Shortcuts2.Text += "\r\nCtrl P";
            this.m_Shortcuts2.Text += "\r\nCtrl R";
            this.m_Shortcuts2.Text += "\r\nCtrl S";
            this.m_Shortcuts2.Text += "\r\nCtrl T";
            this.m_Shortcuts2.Text += "\r\nCtrl U";
            this.m_Shortcuts2.Text += "\r\nCtrl V";
            this.m_Shortcuts2.Text += "\r\nCtrl X";
            this.m_Shortcuts2.Text += "\r\nCtrl Y";
            this.m_Shortcuts2.Text += "\r\nCtrl Z";

            // Descriptions follow the order of m_Shortcuts exactly; for example the seventh line,
            // Delete image, sits beside Del. The label is 160 wide with word wrap on, so a
            // description too long for one line would wrap and push every later line out of step
            // with its key.
            this.m_Descriptions.Text += "Zoom in to image";
            this.m_Descriptions.Text += "\r\nZoom out of image";
            this.m_Descriptions.Text += "\r\nPrevious image";
            this.m_Descriptions.Text += "\r\nNext image";
            this.m_Descriptions.Text += "\r\nRotate image anticlockwise";
            this.m_Descriptions.Text += "\r\nRotate image clockwise";
            this.m_Descriptions.Text += "\r\nDelete image";
            this.m_Descriptions.Text += "\r\nRename image";
            this.m_Descriptions.Text += "\r\nStart a slide show";
            this.m_Descriptions.Text += "\r\nCancel operation";
            this.m_Descriptions.Text += "\r\nRepeat operation";
            this.m_Descriptions.Text += "\r\nStraighten image";

            this.m_Descriptions2.Text += "View image in 2D";
            this.m_Descriptions2.Text += "\r\nView image in 3D";
            this.m_Descriptions2.Text += "\r\nView image actual size";
            this.m_Descriptions2.Text += "\r\nView image best fit";
            this.m_Descriptions2.Text += "\r\nCopy image(s) to clipboard";
            this.m_Descriptions2.Text += "\r\nDuplicate image(s)";
            this.m_Descriptions2.Text += "\r\nExplore folder";
            this.m_Descriptions2.Text += "\r\nCrop image freely";
            this.m_Descriptions2.Text += "\r\nAdjust brightness / contrast";
            this.m_Descriptions2.Text += "\r\nStraighten image horizontally";
            this.m_Descriptions2.Text += "\r\nAdjust curves";
            this.m_Descriptions2.Text += "\r\nStraighten image vertically";
            this.m_Descriptions2.Text += "\r\nRotate image clockwise";
            this.m_Descriptions2.Text += "\r\nRotate image anticlockwise";
            this.m_Descriptions2.Text += "\r\nSmooth image";
            this.m_Descriptions2.Text += "\r\nReduce noise";
            this.m_Descriptions2.Text += "\r\nOpen new image / folder";
            this.m_Descriptions2.Text += "\r\nPrint image";
            this.m_Descriptions2.Text += "\r\nResize image";
            this.m_Descriptions2.Text += "\r\nSave image";
            this.m_Descriptions2.Text += "\r\nTag / untag image";
            this.m_Descriptions2.Text += "\r\nColour control";
            this.m_Descriptions2.Text += "\r\nPaste image from clipboard";
            this.m_Descriptions2.Text += "\r\nExposure";
            this.m_Descriptions2.Text += "\r\nRedo";
            // Ctrl Z is the last key in m_Shortcuts2, so Undo must stay last here unless a key is
            // appended there too.
            this.m_Descriptions2.Text += "\r\nUndo";
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">True if managed resources should be disposed; otherwise false.</param>
        protected override void Dispose(bool disposing)
        {
            // Check if dispose call is needed
            if (disposing && this.components != null)
            {
                // Free any other managed objects here
                this.components.Dispose();
            }

            // Dispose
            base.Dispose(disposing);
        }

        #region MAIN FORM FUNCTIONS
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.button1 = new DevComponents.DotNetBar.ButtonX();
            this.m_Shortcuts = new DevComponents.DotNetBar.LabelX();
            this.m_Descriptions = new DevComponents.DotNetBar.LabelX();
            this.label1 = new DevComponents.DotNetBar.LabelX();
            this.m_Descriptions2 = new DevComponents.DotNetBar.LabelX();
            this.m_Shortcuts2 = new DevComponents.DotNetBar.LabelX();
            this.SuspendLayout();

            // 
            // button1
            // 
            this.button1.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.button1.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.button1.FocusCuesEnabled = false;
            this.button1.Location = new System.Drawing.Point(460, 16);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(96, 24);
            this.button1.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.button1.TabIndex = 3;
            this.button1.Text = "OK";

            // 
            // m_Shortcuts
            // 
            this.m_Shortcuts.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_Shortcuts.BackColor = System.Drawing.Color.Transparent;
            // 
            // 
            // 
            this.m_Shortcuts.BackgroundStyle.Class = "";
            this.m_Shortcuts.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.m_Shortcuts.Location = new System.Drawing.Point(16, 56);
            this.m_Shortcuts.Name = "m_Shortcuts";
            this.m_Shortcuts.Size = new System.Drawing.Size(104, 390);
            this.m_Shortcuts.TabIndex = 4;
            this.m_Shortcuts.TextLineAlignment = StringAlignment.Near;
            this.m_Shortcuts.WordWrap = true;

            // 
            // m_Descriptions
            // 
            this.m_Descriptions.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_Descriptions.BackColor = System.Drawing.Color.Transparent;
            // 
            // 
            // 
            this.m_Descriptions.BackgroundStyle.Class = "";
            this.m_Descriptions.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.m_Descriptions.Location = new System.Drawing.Point(124, 56);
            this.m_Descriptions.Name = "m_Descriptions";
            this.m_Descriptions.Size = new System.Drawing.Size(160, 390);
            this.m_Descriptions.TabIndex = 5;
            this.m_Descriptions.TextLineAlignment = StringAlignment.Near;
            this.m_Descriptions.WordWrap = true;

            // 
            // label1
            // 
            this.label1.BackColor = System.Drawing.Color.Transparent;
            // 
            // 
            // 
            this.label1.BackgroundStyle.Class = "";
            this.label1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.label1.Location = new System.Drawing.Point(16, 16);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(436, 32);
            this.label1.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.label1.TabIndex = 6;
            this.label1.Text = "You can use the listed keyboard shortcuts to quickly access the features of this s" +
                "oftware.";
            this.label1.TextLineAlignment = StringAlignment.Near;
            this.label1.WordWrap = true;

            // 
            // m_Descriptions2
            // 
            this.m_Descriptions2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_Descriptions2.BackColor = System.Drawing.Color.Transparent;
            // 
            // 
            // 
            this.m_Descriptions2.BackgroundStyle.Class = "";
            this.m_Descriptions2.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.m_Descriptions2.Location = new System.Drawing.Point(396, 56);
            this.m_Descriptions2.Name = "m_Descriptions2";
            this.m_Descriptions2.Size = new System.Drawing.Size(160, 390);
            this.m_Descriptions2.TabIndex = 8;
            this.m_Descriptions2.TextLineAlignment = StringAlignment.Near;
            this.m_Descriptions2.WordWrap = true;
            
            // 
            // m_Shortcuts2
            // 
            this.m_Shortcuts2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_Shortcuts2.BackColor = System.Drawing.Color.Transparent;
            // 
            // 
            // 
            this.m_Shortcuts2.BackgroundStyle.Class = "";
            this.m_Shortcuts2.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.m_Shortcuts2.Location = new System.Drawing.Point(288, 56);
            this.m_Shortcuts2.Name = "m_Shortcuts2";
            this.m_Shortcuts2.Size = new System.Drawing.Size(104, 390);
            this.m_Shortcuts2.TabIndex = 7;
            this.m_Shortcuts2.TextLineAlignment = StringAlignment.Near;
            this.m_Shortcuts2.WordWrap = true;

            // 
            // Shortcuts
            //   
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(570, 455);
            this.ControlBox = false;
            this.Controls.Add(this.m_Descriptions2);
            this.Controls.Add(this.m_Shortcuts2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.m_Descriptions);
            this.Controls.Add(this.m_Shortcuts);
            this.Controls.Add(this.button1);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MinimizeBox = false;
            this.Name = "Shortcuts";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Keyboard Shortcuts";
            this.ResumeLayout(false);
        }
        #endregion

        #region MEMBERS
        /// <summary>
        /// Variable necessary for the designer.
        /// </summary>
        private System.ComponentModel.IContainer components;
        #endregion

        /// <summary>
        /// Its DialogResult of Cancel closes the form when it is shown modally and the button is
        /// clicked. With the control box turned off, this is the on-screen way to dismiss the
        /// dialog.
        /// </summary>
        private ButtonX button1;
        /// <summary>
        /// Left column of the first table at x 16. m_Descriptions sits right beside it at x 124.
        /// </summary>
        private LabelX m_Shortcuts;
        private LabelX m_Descriptions;
        private LabelX label1;
        private LabelX m_Descriptions2;
        /// <summary>
        /// Left column of the second table at x 288, paired with m_Descriptions2 at x 396. All four
        /// list labels are 390 high and anchored top, bottom and left, so they stretch only
        /// vertically.
        /// </summary>
        private LabelX m_Shortcuts2;
    }
}
