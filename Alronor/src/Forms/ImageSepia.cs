/*
 * Dialog that turns an image greyscale and then tints it sepia, with the strength set by a 0–100
 * slider that maps to 0.0–1.0. The constructor loads the slider from persistent state and passes
 * this form, ProcessImage and GatherArguments to a new ImageProcessingForm. For previews,
 * ProcessImage(processor, ...) runs only when forced or when the arguments differ from
 * m_LastArguments. The container overload then copies the source bitmap, applies the effect to the
 * visible region only, and hands the result to UpdateProcessedBitmap. OK saves the level and
 * passes BackgroundProcessImage and CancelProcessImage to OKClick.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Text;
using System.Windows.Forms;

using Alronor;
using libimage.Managed;

namespace Alronor.Forms
{
    public class ImageSepia : ImageProcessingParentForm
    {
        /// <summary>
        /// Snapshot of the effect settings, kept between previews to detect whether anything
        /// changed.
        /// </summary>
        public class ProcessArguments
        {
            /// <summary>
            /// Slider value divided by 100, so 0.0 (slider at 0) to 1.0 (slider at 100).
            /// </summary>
            public float m_Sepia = 0.0f;

            public bool
            SameAs(ProcessArguments rhs)
            {
                // Exact float comparison is enough because both sides come from the same int/100
                // computation; for example, 37/100 gives the same float each time.
                return (
                    (this.m_Sepia == rhs.m_Sepia)
                    ? true : false
                );
            }
        };

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button m_OK;
        private System.Windows.Forms.Button m_Cancel;
        private System.Windows.Forms.PictureBox m_DestinationPreview;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ToolStrip m_ToolStrip;
        private System.Windows.Forms.ToolStripButton m_FastScaling;
        private System.Windows.Forms.ToolStripButton m_ZoomIn;
        private System.Windows.Forms.ToolStripButton m_ZoomOut;
        private System.Windows.Forms.ToolStripButton m_Original;
        private System.Windows.Forms.ToolTip m_ToolTip;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TrackBar m_Sepia;
        private System.Windows.Forms.Button m_Reset;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.ToolStripButton m_ButtonActualSize;
        private System.Windows.Forms.ToolStripButton m_ButtonBestFit;
        private System.Windows.Forms.LinkLabel m_How;
        private System.Windows.Forms.LinkLabel m_What;
        private PictureBox m_WaitIcon;
        /// <summary>
        /// Arguments of the last preview started; ProcessImage replaces it each time it starts a
        /// new one.
        /// </summary>
        ProcessArguments m_LastArguments = new ProcessArguments();

        public ImageSepia
        (
            bool silently,
            GeBitmap bitmap,
            ImageRendering rendering,
            bool hdr
        )
        {
            InitializeComponent();

            // A stored 0.37 becomes 37; the cast truncates any fraction rather than rounding.
            m_Sepia.Value = (int)(ImaginaWorkspace.Instance.PersistentState().m_Sepia * 100.0f);
            // Seeded from the slider so a non-forced preview with the slider untouched is skipped.
            m_LastArguments = GatherArguments() as ProcessArguments;

            new ImageProcessingForm
            (
                this, 
                silently,
                bitmap,
                ProcessImage,
                GatherArguments,
                false,
                hdr,
                true,
                true, 
                rendering.CompositeOrientation()
            );

            // Silent mode skips user interaction and applies the persisted level at once through
            // the OK path.
            if (silently == true)
            {
                m_OK_Click(null, new EventArgs());
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ImageSepia));
            this.m_OK = new System.Windows.Forms.Button();
            this.m_Cancel = new System.Windows.Forms.Button();
            this.m_DestinationPreview = new System.Windows.Forms.PictureBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.label2 = new System.Windows.Forms.Label();
            this.m_ToolStrip = new System.Windows.Forms.ToolStrip();
            this.m_FastScaling = new System.Windows.Forms.ToolStripButton();
            this.m_ZoomIn = new System.Windows.Forms.ToolStripButton();
            this.m_ZoomOut = new System.Windows.Forms.ToolStripButton();
            this.m_ButtonActualSize = new System.Windows.Forms.ToolStripButton();
            this.m_ButtonBestFit = new System.Windows.Forms.ToolStripButton();
            this.m_Original = new System.Windows.Forms.ToolStripButton();
            this.m_ToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.m_Reset = new System.Windows.Forms.Button();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.m_Sepia = new System.Windows.Forms.TrackBar();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.m_How = new System.Windows.Forms.LinkLabel();
            this.m_What = new System.Windows.Forms.LinkLabel();
            this.m_WaitIcon = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.m_DestinationPreview)).BeginInit();
            this.panel1.SuspendLayout();
            this.m_ToolStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_Sepia)).BeginInit();
            this.groupBox3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_WaitIcon)).BeginInit();
            this.SuspendLayout();
            // 
            // m_OK
            // 
            this.m_OK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.m_OK.Location = new System.Drawing.Point(604, 16);
            this.m_OK.Name = "m_OK";
            this.m_OK.Size = new System.Drawing.Size(96, 23);
            this.m_OK.TabIndex = 0;
            this.m_OK.Text = "OK";
            this.m_OK.Click += new System.EventHandler(this.m_OK_Click);
            // 
            // m_Cancel
            // 
            this.m_Cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.m_Cancel.Location = new System.Drawing.Point(604, 48);
            this.m_Cancel.Name = "m_Cancel";
            this.m_Cancel.Size = new System.Drawing.Size(96, 23);
            this.m_Cancel.TabIndex = 1;
            this.m_Cancel.Text = "Cancel";
            // 
            // m_DestinationPreview
            // 
            this.m_DestinationPreview.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_DestinationPreview.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.m_DestinationPreview.Location = new System.Drawing.Point(16, 16);
            this.m_DestinationPreview.Name = "m_DestinationPreview";
            this.m_DestinationPreview.Size = new System.Drawing.Size(272, 252);
            this.m_DestinationPreview.TabIndex = 9;
            this.m_DestinationPreview.TabStop = false;
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panel1.Controls.Add(this.label2);
            this.panel1.Location = new System.Drawing.Point(16, 308);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(272, 168);
            this.panel1.TabIndex = 13;
            // 
            // label2
            // 
            this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label2.Location = new System.Drawing.Point(8, 8);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(256, 152);
            this.label2.TabIndex = 11;
            this.label2.Text = resources.GetString("label2.Text");
            // 
            // m_ToolStrip
            // 
            this.m_ToolStrip.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_ToolStrip.AutoSize = false;
            this.m_ToolStrip.Dock = System.Windows.Forms.DockStyle.None;
            this.m_ToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.m_ToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_FastScaling,
            this.m_ZoomIn,
            this.m_ZoomOut,
            this.m_ButtonActualSize,
            this.m_ButtonBestFit,
            this.m_Original});
            this.m_ToolStrip.Location = new System.Drawing.Point(16, 268);
            this.m_ToolStrip.Name = "m_ToolStrip";
            this.m_ToolStrip.Size = new System.Drawing.Size(272, 25);
            this.m_ToolStrip.TabIndex = 18;
            this.m_ToolStrip.Text = "toolStrip1";
            // 
            // m_FastScaling
            // 
            this.m_FastScaling.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.m_FastScaling.Image = ((System.Drawing.Image)(resources.GetObject("m_FastScaling.Image")));
            this.m_FastScaling.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_FastScaling.Name = "m_FastScaling";
            this.m_FastScaling.Size = new System.Drawing.Size(23, 22);
            this.m_FastScaling.Text = "toolStripButton1";
            this.m_FastScaling.ToolTipText = "Toggle high quality preview on / off";
            // 
            // m_ZoomIn
            // 
            this.m_ZoomIn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.m_ZoomIn.Image = ((System.Drawing.Image)(resources.GetObject("m_ZoomIn.Image")));
            this.m_ZoomIn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_ZoomIn.Name = "m_ZoomIn";
            this.m_ZoomIn.Size = new System.Drawing.Size(23, 22);
            this.m_ZoomIn.Text = "toolStripButton1";
            this.m_ZoomIn.ToolTipText = "Zoom in to the image";
            // 
            // m_ZoomOut
            // 
            this.m_ZoomOut.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.m_ZoomOut.Image = ((System.Drawing.Image)(resources.GetObject("m_ZoomOut.Image")));
            this.m_ZoomOut.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_ZoomOut.Name = "m_ZoomOut";
            this.m_ZoomOut.Size = new System.Drawing.Size(23, 22);
            this.m_ZoomOut.Text = "toolStripButton2";
            this.m_ZoomOut.ToolTipText = "Zoom away from the image";
            // 
            // m_ButtonActualSize
            // 
            this.m_ButtonActualSize.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.m_ButtonActualSize.Image = ((System.Drawing.Image)(resources.GetObject("m_ButtonActualSize.Image")));
            this.m_ButtonActualSize.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_ButtonActualSize.Name = "m_ButtonActualSize";
            this.m_ButtonActualSize.Size = new System.Drawing.Size(23, 22);
            this.m_ButtonActualSize.Text = "View the image at actual size within the window";
            // 
            // m_ButtonBestFit
            // 
            this.m_ButtonBestFit.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.m_ButtonBestFit.Image = ((System.Drawing.Image)(resources.GetObject("m_ButtonBestFit.Image")));
            this.m_ButtonBestFit.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_ButtonBestFit.Name = "m_ButtonBestFit";
            this.m_ButtonBestFit.Size = new System.Drawing.Size(23, 22);
            this.m_ButtonBestFit.Text = "View the image at best fit, or optimum size for the window";
            // 
            // m_Original
            // 
            this.m_Original.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.m_Original.Image = ((System.Drawing.Image)(resources.GetObject("m_Original.Image")));
            this.m_Original.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_Original.Name = "m_Original";
            this.m_Original.Size = new System.Drawing.Size(23, 22);
            this.m_Original.Text = "toolStripButton3";
            this.m_Original.ToolTipText = "Compare with the image prior to being changed";
            // 
            // m_Reset
            // 
            this.m_Reset.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.m_Reset.Location = new System.Drawing.Point(604, 80);
            this.m_Reset.Name = "m_Reset";
            this.m_Reset.Size = new System.Drawing.Size(96, 23);
            this.m_Reset.TabIndex = 3;
            this.m_Reset.Text = "Reset";
            this.m_ToolTip.SetToolTip(this.m_Reset, "Reset adjustments back to default settings");
            this.m_Reset.Click += new System.EventHandler(this.ResetClick);
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(240, 48);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(40, 16);
            this.label4.TabIndex = 5;
            this.label4.Text = "High";
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(8, 48);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(40, 16);
            this.label3.TabIndex = 3;
            this.label3.Text = "Low";
            this.label3.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(56, 20);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(176, 16);
            this.label1.TabIndex = 2;
            this.label1.Text = "Sepia Level";
            this.label1.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // m_Sepia
            // 
            this.m_Sepia.AutoSize = false;
            this.m_Sepia.Location = new System.Drawing.Point(56, 36);
            this.m_Sepia.Maximum = 100;
            this.m_Sepia.Name = "m_Sepia";
            this.m_Sepia.Size = new System.Drawing.Size(176, 32);
            this.m_Sepia.TabIndex = 4;
            this.m_Sepia.TickFrequency = 5;
            this.m_Sepia.TickStyle = System.Windows.Forms.TickStyle.TopLeft;
            // 
            // groupBox3
            // 
            this.groupBox3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox3.Controls.Add(this.label1);
            this.groupBox3.Controls.Add(this.m_Sepia);
            this.groupBox3.Controls.Add(this.label4);
            this.groupBox3.Controls.Add(this.label3);
            this.groupBox3.ForeColor = System.Drawing.SystemColors.ControlText;
            this.groupBox3.Location = new System.Drawing.Point(304, 12);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(284, 76);
            this.groupBox3.TabIndex = 20;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Sepia Properties";
            // 
            // m_How
            // 
            this.m_How.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.m_How.AutoSize = true;
            this.m_How.Location = new System.Drawing.Point(604, 136);
            this.m_How.Name = "m_How";
            this.m_How.Size = new System.Drawing.Size(94, 13);
            this.m_How.TabIndex = 27;
            this.m_How.TabStop = true;
            this.m_How.Text = "How does it work?";
            // 
            // m_What
            // 
            this.m_What.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.m_What.AutoSize = true;
            this.m_What.Location = new System.Drawing.Point(604, 116);
            this.m_What.Name = "m_What";
            this.m_What.Size = new System.Drawing.Size(94, 13);
            this.m_What.TabIndex = 26;
            this.m_What.TabStop = true;
            this.m_What.Text = "What is all of this?";
            // 
            // m_WaitIcon
            // 
            this.m_WaitIcon.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_WaitIcon.Image = global::Alronor.Properties.Resources.loader1;
            this.m_WaitIcon.Location = new System.Drawing.Point(668, 448);
            this.m_WaitIcon.Name = "m_WaitIcon";
            this.m_WaitIcon.Size = new System.Drawing.Size(32, 32);
            this.m_WaitIcon.TabIndex = 29;
            this.m_WaitIcon.TabStop = false;
            // 
            // ImageSepia
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
            this.ClientSize = new System.Drawing.Size(715, 493);
            this.ControlBox = false;
            this.Controls.Add(this.m_WaitIcon);
            this.Controls.Add(this.m_How);
            this.Controls.Add(this.m_What);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.m_Reset);
            this.Controls.Add(this.m_ToolStrip);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.m_DestinationPreview);
            this.Controls.Add(this.m_Cancel);
            this.Controls.Add(this.m_OK);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimizeBox = false;
            this.Name = "ImageSepia";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Black & White / Sepia Tone";
            ((System.ComponentModel.ISupportInitialize)(this.m_DestinationPreview)).EndInit();
            this.panel1.ResumeLayout(false);
            this.m_ToolStrip.ResumeLayout(false);
            this.m_ToolStrip.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_Sepia)).EndInit();
            this.groupBox3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_WaitIcon)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        void m_OK_Click(object sender, EventArgs e)
        {
            // Saved so the next opening of the dialog starts at this level.
            ImaginaWorkspace.Instance.PersistentState().m_Sepia =
                m_Sepia.Value / 100.0f;

            m_ProcessingForm.OKClick(
                GatherArguments(),
                BackgroundProcessImage,
                CancelProcessImage
            );
        }

        /// <summary>
        /// Full-image path: greyscale comes first and sepia only follows it; if either step fails
        /// the result is false.
        /// </summary>
        public static bool
        BackgroundProcessImage(GeBitmap bitmap, object baseArguments)
        {
            ProcessArguments arguments = baseArguments as ProcessArguments;

            if (bitmap.GreyScale())
            {
                if ((bitmap.Sepia(arguments.m_Sepia) == false))
                {
                    return false;
                }
            }
            else
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Cancellation is delegated to the bitmap itself.
        /// </summary>
        public static bool CancelProcessImage(GeBitmap bitmap)
        {
            return bitmap.Cancel();
        }

        /// <summary>
        /// A new object is built on each call, so later slider moves cannot alter a snapshot
        /// already stored in m_LastArguments.
        /// </summary>
        public object GatherArguments()
        {
            ProcessArguments args = new ProcessArguments();

            args.m_Sepia = m_Sepia.Value / 100.0f;

            return args;
        }

        public bool
        ProcessImage(
            ImageProcessor processor,
            ScalingArguments scalingArguments,
            bool force)
        {
            ProcessArguments args = GatherArguments() as ProcessArguments;

            // Example: the slider stays at 40 between calls, so SameAs is true and, without force,
            // the method returns true with no processing.
            if ((force == true) || (args.SameAs(m_LastArguments) == false))
            {
                // Recorded before processing, so it stays updated even if processing then returns
                // false.
                m_LastArguments = args;

                return (
                    processor.Process(
                        null,
                        this.ProcessImage,
                        args,
                        scalingArguments
                    )
                );
            }

            return true;
        }

        public bool
        ProcessImage(ProcessImageContainer processImageContainer)
        {
            // A missing or invalid source counts as nothing to do and returns true; the result is
            // false only when the copy is invalid or an effect step fails.
            if ((processImageContainer.m_SourceBitmap != null) &&
               (processImageContainer.m_SourceBitmap.IsValid == true))
            {
                GeBitmap bitmap = null;

                // The effect works on a copy, so the source bitmap is left untouched; the copy is
                // made while holding the source's lock.
                lock(processImageContainer.m_SourceBitmap as GeBitmap)
                {
                    bitmap = new GeBitmap(processImageContainer.m_SourceBitmap as GeBitmap);
                }

                if ((bitmap != null) && (bitmap.IsValid == true))
                {
                    int X = -1;
                    int Y = -1;
                    int W = -1;
                    int H = -1;

                    // The -1 values are placeholders that GetVisiblePortion fills in; only that
                    // region is processed, keeping previews cheaper than a full pass.
                    m_ProcessingForm.GetVisiblePortion(ref X, ref Y, ref W, ref H, true, bitmap);

                    ProcessArguments args = processImageContainer.m_ProcessingArguments as ProcessArguments;

                    // Short-circuit evaluation means sepia is skipped when greyscale fails.
                    if (
                        (bitmap.GreyScale(X, Y, W, H)) &&
                        (bitmap.Sepia(
                            args.m_Sepia,
                            X, Y, W, H
                        ) == true)
                    )
                    {
                        return m_ProcessingForm.UpdateProcessedBitmap(bitmap);
                    }
                }

                return false;
            }

            return true;
        }

        private void ResetClick(object sender, EventArgs e)
        {
            // Reset goes to a fixed 50 (0.5), not to the persisted level.
            m_Sepia.Value = 50;
        }
    }
}
