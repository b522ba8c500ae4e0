/*
 * Provides a modal progress dialog that runs one image operation on a background worker. When the
 * dialog is first shown, it stores an undo snapshot if asked to, sets the shared working flag and
 * hands itself to a new BackgroundWorker. On the worker, ProcessingThread calls PerformOperation,
 * records any failure and clears the flag. ProcessingFinished then marshals back to the UI thread
 * and closes the dialog through DialogResult: OK on success, Cancel otherwise. If the run was
 * cancelled or failed, FormClosing restores the image from the undo snapshot.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using libimage.Managed;

namespace Alronor.Forms 
{
    public class ImageProcessing : DevComponents.DotNetBar.Office2007Form
    {
        private System.ComponentModel.IContainer components;
        private DevComponents.DotNetBar.ButtonX m_Cancel;
        private System.Windows.Forms.ToolTip m_ToolTip;
        private System.Windows.Forms.PictureBox pictureBox1;
        private delegate void ProcessingFinishedDelegate();
        private BackgroundProcessImageDelegate m_ProcessDelegate;
        private CancelProcessImageDelegate m_CancelDelegate;
        private string m_Operation;
        private GeBitmap m_Bitmap;
        private object m_Arguments;
        private bool m_Cancelled;
        private bool m_Shown;
        private DevComponents.DotNetBar.PanelEx m_HelpPanel;
        private DevComponents.DotNetBar.LabelX m_HelpText;
        private static BackgroundWorker m_WorkerThread;
        /// <summary>
        /// Set on the UI thread before the worker starts and cleared by the worker once the
        /// operation has ended: meanwhile the operation changes the current image in place, or
        /// replaces or releases its rendering, so the panel's paint leaves the frame alone.
        /// </summary>
        private static volatile bool m_Working;
        private bool m_SaveToUndo = true;
        private string m_StatusText = "";

        public ImageProcessing(string  operation, GeBitmap bitmap, object arguments, BackgroundProcessImageDelegate processDelegate, CancelProcessImageDelegate cancelDelegate, bool saveToUndo, bool canCancel, bool shiftApplicable, string doingText, string helpText) 
        {
            InitializeComponent();
            DevComponents.DotNetBar.RibbonPredefinedColorSchemes.ApplyOffice2007ColorTable(this);
            ImageManipulation.SetupSuperTooltips(m_ToolTip, this);
            m_Operation = operation;
            m_Bitmap = bitmap; 
            m_Arguments = arguments;
            m_ProcessDelegate = processDelegate;
            m_CancelDelegate = cancelDelegate;
            m_SaveToUndo = saveToUndo;
            // An operation "Blur" with empty texts gives the title "Applying Blur" and the status
            // "Applying Blur ...".
            Text = doingText.Length > 0 ? doingText : "Applying " + operation;
            m_StatusText = helpText.Length > 0 ? helpText : Text + " ...";
            if (helpText.Length > 0)
                m_HelpText.Text = helpText;
            // The Shift tip is added only when the shared random value is even, so it appears on
            // about half of the dialogs.
            if (shiftApplicable && ImaginaWorkspace.m_Random.Next() % 2 == 0)
                m_HelpText.Text += " You can press the Shift key along with ribbonbar operations like this one to quickly repeat them with their last set of used parameters.";
            if (!canCancel)
                m_Cancel.Enabled = false;
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null) 
                    components.Dispose();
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ImageProcessing));
            this.m_Cancel = new DevComponents.DotNetBar.ButtonX();
            this.m_ToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.m_HelpPanel = new DevComponents.DotNetBar.PanelEx();
            this.m_HelpText = new DevComponents.DotNetBar.LabelX();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.m_HelpPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_Cancel
            // 
            this.m_Cancel.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.m_Cancel.FocusCuesEnabled = false;
            this.m_Cancel.Location = new System.Drawing.Point(196, 16);
            this.m_Cancel.Name = "m_Cancel";
            this.m_Cancel.Size = new System.Drawing.Size(96, 24);
            this.m_Cancel.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.m_Cancel.TabIndex = 7;
            this.m_Cancel.Text = "Cancel";
            this.m_ToolTip.SetToolTip(this.m_Cancel, "Cancel the process");
            this.m_Cancel.Click += new System.EventHandler(this.m_Cancel_Click);
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::Alronor.Properties.Resources.loader1;
            this.pictureBox1.Location = new System.Drawing.Point(20, 20);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(16, 11);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBox1.TabIndex = 26;
            this.pictureBox1.TabStop = false;
            // 
            // m_HelpPanel
            // 
            this.m_HelpPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_HelpPanel.CanvasColor = System.Drawing.SystemColors.Control;
            this.m_HelpPanel.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.m_HelpPanel.Controls.Add(this.m_HelpText);
            this.m_HelpPanel.Location = new System.Drawing.Point(16, 56);
            this.m_HelpPanel.Name = "m_HelpPanel";
            this.m_HelpPanel.Size = new System.Drawing.Size(276, 92);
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
            this.m_HelpText.BackgroundStyle.Class = "";
            this.m_HelpText.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.m_HelpText.Location = new System.Drawing.Point(8, 8);
            this.m_HelpText.Name = "m_HelpText";
            this.m_HelpText.Size = new System.Drawing.Size(260, 76);
            this.m_HelpText.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.m_HelpText.TabIndex = 11;
            this.m_HelpText.Text = "Processing image now, please wait for completion or press Cancel if your patienc" +
                "e runs out.";
            this.m_HelpText.TextLineAlignment = System.Drawing.StringAlignment.Near;
            this.m_HelpText.WordWrap = true;
            // 
            // ImageProcessing
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(307, 165);
            this.ControlBox = false;
            this.Controls.Add(this.m_HelpPanel);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.m_Cancel);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimizeBox = false;
            this.Name = "ImageProcessing";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Processing";
            this.Shown += new System.EventHandler(this.ImageProcessing_Shown);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ImageProcessing_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.m_HelpPanel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
        /// <summary>
        /// Cancelling only sets the flag and forwards to the cancel delegate; the dialog still
        /// closes only when the worker finishes and calls ProcessingFinished.
        /// </summary>
        private void m_Cancel_Click(object sender, System.EventArgs e) 
        {
            m_Cancel.Enabled = false;
            m_Cancelled = true;
            m_HelpText.Text = "Cancelling, please wait ...";
            // Delegates run when there is a bitmap, or when the operation name is empty and the
            // operation needs none.
            if (m_Bitmap != null || m_Operation.Length == 0)
                if (m_CancelDelegate != null)
                    m_CancelDelegate.Invoke(m_Bitmap);
        }
      
        public bool PerformOperation()
        {
            if (m_Bitmap != null || m_Operation.Length == 0)
                if (m_ProcessDelegate != null)
                    return m_ProcessDelegate.Invoke(m_Bitmap, m_Arguments);
            // With no delegate to run, or a named operation but no bitmap, the operation counts as
            // successful.
            return true;
        }
        public void Failed()
        { 
            m_Cancelled = true;
            ImaginaWorkspace.GeneralError();
        }
        public void ProcessingFinished()
        { 
            // Polls every 100 ms until the Shown handler has marked the dialog as shown.
            while (!m_Shown)
                System.Threading.Thread.Sleep(100);
           
            // Invoke blocks the worker until the UI-thread pass of this method has set the dialog
            // result.
            if (InvokeRequired) 
                Invoke(new ProcessingFinishedDelegate(ProcessingFinished));
            else
            {
                // Closes through the dialog result, which Mono honours even while another modal
                // form is the active one (a plain Close is then ignored).
                DialogResult = Succeeded() ? DialogResult.OK : DialogResult.Cancel;
                // Dropping these references lets the forced collection reclaim the bitmap and
                // arguments.
                m_Bitmap = null;
                m_Arguments = null;
                ImaginaWorkspace.GarbageCollect(true);
            }
        }
        public static bool Working()
        {
            return m_Working;
        }
        public bool Succeeded()
        { 
            return !m_Cancelled;
        }
        static void ProcessingThread(object sender, DoWorkEventArgs e) 
        {
            ImageProcessing processing = e.Argument as ImageProcessing;
            try
            {
                // A false return and a thrown exception both go to Failed, which sets m_Cancelled,
                // so Succeeded reports false.
                if (!processing.PerformOperation())
                    processing.Failed();
            }
            catch
            {
                processing.Failed();
            }
            // Cleared before ProcessingFinished, so painting can resume before the dialog closes.
            m_Working = false;
            processing.ProcessingFinished();
        }

        private void ImageProcessing_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Runs after a cancel or a failure, because Failed also sets m_Cancelled.
            if (m_Cancelled && m_SaveToUndo)
                ImaginaWorkspace.Instance.RetrieveFromUndo(true);
            ImaginaWorkspace.Instance.StatusText("");
        }

        private void ImageProcessing_Shown(object sender, EventArgs e)
        {
            // Guards the body so that a second Shown event cannot start a second worker.
            if (m_Shown == false)
            {
                m_Shown = true;
                // Paints the dialog before the undo save, which runs synchronously on this thread.
                Refresh(); 
                if (m_SaveToUndo)ImaginaWorkspace.Instance.StatusText("Storing image for undo ...");
                if (!m_SaveToUndo || ImaginaWorkspace.Instance.SaveToUndo(m_Operation)) 
                { 
                    ImaginaWorkspace.Instance.StatusText(m_StatusText);
                    // Raised before the worker starts, so painting already skips the frame when
                    // the operation begins.
                    m_Working = true;
                    m_WorkerThread = new BackgroundWorker();
                    m_WorkerThread.DoWork += new DoWorkEventHandler(ProcessingThread);
                    m_WorkerThread.RunWorkerAsync(this);
                }
                else 
                {
                    // The undo save failed, so no worker runs; clearing m_SaveToUndo keeps
                    // FormClosing from restoring a snapshot that was never stored.
                    ImaginaWorkspace.GeneralError();
                    m_Cancelled = true;
                    m_SaveToUndo = false;
                    DialogResult = DialogResult.Cancel;
                }
            }
        }
    }
}
