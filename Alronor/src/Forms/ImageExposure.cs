/*
 * A dialog for choosing an exposure method, a brightness and a gamma encoding for a
 * high-dynamic-range bitmap, with a live preview of the result. The constructor loads the bitmap
 * if it is not loaded yet, restores the control values from the workspace's persistent state, and
 * builds an ImageProcessingForm that calls back into GatherArguments and ProcessImage.
 * ProcessImage reprocesses only when forced or when the gathered arguments differ from
 * m_LastArguments. The container overload copies the source, exposes it, applies gamma and hands
 * the copy to UpdateProcessedBitmap. OK writes the settings back and, when Freeze Exposure is
 * ticked, has OKClick run BackgroundProcessImage, which bakes the exposure into the original
 * bitmap.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Diagnostics;
using System.Windows.Forms;
using libimage.Managed;

namespace Alronor.Forms
{
	public class ImageExposure : ImageProcessingParentForm
	{
		private System.ComponentModel.IContainer components;

		private System.Windows.Forms.Button m_OK;
		private System.Windows.Forms.Button m_Cancel;
		private System.Windows.Forms.PictureBox m_DestinationPreview;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Label m_Description;
		private System.Windows.Forms.ToolStrip m_ToolStrip;
		private System.Windows.Forms.ToolStripButton m_FastScaling;
		private System.Windows.Forms.ToolStripButton m_ZoomIn;
		private System.Windows.Forms.ToolStripButton m_ZoomOut;
		private System.Windows.Forms.ToolStripButton m_Original;
		private ToolTip m_ToolTip;
		private GroupBox m_GammaCorrection;
		private Label label1;
		private TrackBar m_GELevel;
		private Label label3;
		private Label m_GELevelTitle;
		private GroupBox m_ExposureMethod;
		private RadioButton m_EMNone;
		private RadioButton m_EMNormalise;
		private Label m_p0Low;
		private TrackBar m_EMBrightness;
		private RadioButton m_EMNonLinearMasking;
		private RadioButton m_EMPhotoreceptorPhysiology;
		private Label m_p0High;
		private Label m_EMBrightnessTitle;
		private CheckBox m_DontAskTemporarily;
		private CheckBox m_DontAsk;
		private Button m_Reset;
		private ToolStripButton m_ButtonActualSize;
		private ToolStripButton m_ButtonBestFit;
		private CheckBox m_FreezeExposure;
		/// <summary>
		/// Rendering whose exposure flag, point and range are reset when the exposure is frozen; it
		/// is dropped when the form closes.
		/// </summary>
		private ImageRendering m_Rendering = null;
		private LinkLabel m_What;
		private LinkLabel m_How;
		private PictureBox m_WaitIcon;

		private bool m_FromMenu = false;
		private bool m_RestoreOnCancel = false;

		public ImageExposure(
			GeBitmap bitmap, 
			ImageRendering rendering, 
			string fileName,
			bool fromMenu,
			bool restoreOnCancel
		)
		{
			InitializeComponent();

			// An unloaded bitmap is loaded from fileName first. m_RequiresExposure is then true
			// only when both the loaded bitmap and the rendering's m_WaitingFor file are high
			// dynamic range.
			if (bitmap.IsValid == false)
			{
				ImageManipulation.StartWorking();
					
				bitmap.Load(fileName);
				
				ImageManipulation.FinishWorking();

				rendering.m_RequiresExposure = bitmap.IsHighDynamicRange && GeBitmap.IsFileHighDynamicRange(rendering.m_WaitingFor);
			}
					
			m_Rendering = rendering;
			m_FromMenu = fromMenu;
			m_RestoreOnCancel = restoreOnCancel;

			// set initial state based on settings
			m_EMBrightness.Value = (int)(ImaginaWorkspace.Instance.PersistentState().m_ExposureBrightness * 100.0f);
			
			// Stored floats are scaled by 100 to fit the -100..100 trackbars, so a gamma of 0.45
			// becomes 45. A stored value outside ±1 would make the TrackBar throw
			// ArgumentOutOfRangeException. Setting the value raises ValueChanged, which refreshes
			// the gamma title.
			m_GELevel.Value = (int)(ImaginaWorkspace.Instance.PersistentState().m_ExposureGamma * 100.0f);
			m_FreezeExposure.Checked = ImaginaWorkspace.Instance.PersistentState().m_ExposureFreeze;

			// Indices match the values OptionSelected returns. Any unknown index falls back to
			// None.
			switch (ImaginaWorkspace.Instance.PersistentState().m_ExposureIndex)
			{
				case 1:
					m_EMNormalise.Checked = true;
					break;
				case 2:
					m_EMPhotoreceptorPhysiology.Checked = true;
					break;
				case 3:
					m_EMNonLinearMasking.Checked = true;
					break;
				case 0:
				default:
					m_EMNone.Checked = true;
					break;
			};

			m_DontAsk.Checked = ImaginaWorkspace.Instance.PersistentState().m_DontAskRaw;
			m_DontAskTemporarily.Checked = ImaginaWorkspace.Instance.PersistentState().m_DontAskTemporarilyRaw;

			// arguments
			m_LastArguments = GatherArguments() as ProcessArguments;
			
			// create processing form
			new ImageProcessingForm(this, false, bitmap, new UpdateImageDelegate(ProcessImage), new ProcessArgumentsDelegate(GatherArguments), false, true, true, false, rendering.CompositeOrientation() );

			// The don't-ask boxes are hidden when the dialog is opened from the menu. Otherwise
			// the title gains the file name and Cancel is relabelled Skip.
			if (fromMenu == true)
			{
				// not available from the menu
				m_DontAsk.Visible = false;
				m_DontAskTemporarily.Visible = false;
			}
			else
			{
				// the cancel button actually ignores anything that's been done in this step
				this.Text += " for " + new System.IO.FileInfo(fileName).Name;
				m_Cancel.Text = "Skip";
			}
		}
		
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Returns 0 to 3 in the same order used by the persistent index and the ProcessImage
		/// switch. Returns -1 if no button is checked; in that case ProcessImage applies no
		/// exposure, only gamma.
		/// </summary>
		private int OptionSelected()
		{
			if (m_EMNone.Checked)
			{
				return 0;
			}
			if (m_EMNormalise.Checked)
			{
				return 1;
			}
			if (m_EMPhotoreceptorPhysiology.Checked)
			{
				return 2;
			}
			if (m_EMNonLinearMasking.Checked)
			{
				return 3;
			}
			return -1;
		}

		/// <summary>
		/// Required method for designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ImageExposure));
			this.m_OK = new System.Windows.Forms.Button();
			this.m_Cancel = new System.Windows.Forms.Button();
			this.m_DestinationPreview = new System.Windows.Forms.PictureBox();
			this.panel1 = new System.Windows.Forms.Panel();
			this.m_Description = new System.Windows.Forms.Label();
			this.m_ToolStrip = new System.Windows.Forms.ToolStrip();
			this.m_FastScaling = new System.Windows.Forms.ToolStripButton();
			this.m_ZoomIn = new System.Windows.Forms.ToolStripButton();
			this.m_ZoomOut = new System.Windows.Forms.ToolStripButton();
			this.m_ButtonActualSize = new System.Windows.Forms.ToolStripButton();
			this.m_ButtonBestFit = new System.Windows.Forms.ToolStripButton();
			this.m_Original = new System.Windows.Forms.ToolStripButton();
			this.m_ToolTip = new System.Windows.Forms.ToolTip(this.components);
			this.m_GELevel = new System.Windows.Forms.TrackBar();
			this.m_EMNone = new System.Windows.Forms.RadioButton();
			this.m_EMNormalise = new System.Windows.Forms.RadioButton();
			this.m_EMBrightness = new System.Windows.Forms.TrackBar();
			this.m_EMNonLinearMasking = new System.Windows.Forms.RadioButton();
			this.m_EMPhotoreceptorPhysiology = new System.Windows.Forms.RadioButton();
			this.m_Reset = new System.Windows.Forms.Button();
			this.m_FreezeExposure = new System.Windows.Forms.CheckBox();
			this.m_GammaCorrection = new System.Windows.Forms.GroupBox();
			this.label1 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.m_GELevelTitle = new System.Windows.Forms.Label();
			this.m_ExposureMethod = new System.Windows.Forms.GroupBox();
			this.m_p0Low = new System.Windows.Forms.Label();
			this.m_p0High = new System.Windows.Forms.Label();
			this.m_EMBrightnessTitle = new System.Windows.Forms.Label();
			this.m_DontAskTemporarily = new System.Windows.Forms.CheckBox();
			this.m_DontAsk = new System.Windows.Forms.CheckBox();
			this.m_What = new System.Windows.Forms.LinkLabel();
			this.m_How = new System.Windows.Forms.LinkLabel();
			this.m_WaitIcon = new System.Windows.Forms.PictureBox();
			((System.ComponentModel.ISupportInitialize)(this.m_DestinationPreview)).BeginInit();
			this.panel1.SuspendLayout();
			this.m_ToolStrip.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_GELevel)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.m_EMBrightness)).BeginInit();
			this.m_GammaCorrection.SuspendLayout();
			this.m_ExposureMethod.SuspendLayout();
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
			this.m_DestinationPreview.Size = new System.Drawing.Size(272, 272);
			this.m_DestinationPreview.TabIndex = 9;
			this.m_DestinationPreview.TabStop = false;
			// 
			// panel1
			// 
			this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.panel1.Controls.Add(this.m_Description);
			this.panel1.Location = new System.Drawing.Point(16, 328);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(272, 180);
			this.panel1.TabIndex = 14;
			// 
			// m_Description
			// 
			this.m_Description.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.m_Description.Location = new System.Drawing.Point(8, 8);
			this.m_Description.Name = "m_Description";
			this.m_Description.Size = new System.Drawing.Size(256, 164);
			this.m_Description.TabIndex = 11;
			this.m_Description.Text = resources.GetString("m_Description.Text");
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
			this.m_ToolStrip.Location = new System.Drawing.Point(16, 288);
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
			// m_GELevel
			// 
			this.m_GELevel.AutoSize = false;
			this.m_GELevel.LargeChange = 10;
			this.m_GELevel.Location = new System.Drawing.Point(56, 36);
			this.m_GELevel.Maximum = 100;
			this.m_GELevel.Minimum = -100;
			this.m_GELevel.Name = "m_GELevel";
			this.m_GELevel.Size = new System.Drawing.Size(176, 32);
			this.m_GELevel.TabIndex = 0;
			this.m_GELevel.TickFrequency = 10;
			this.m_GELevel.TickStyle = System.Windows.Forms.TickStyle.TopLeft;
			this.m_ToolTip.SetToolTip(this.m_GELevel, "Adjust the gamma encoding level (leave at 1 for no gamma encoding, use 0.45 for s" +
					"tandard PC displays)");
			this.m_GELevel.Value = -100;
			this.m_GELevel.ValueChanged += new System.EventHandler(this.m_GELevel_ValueChanged);
			this.m_GELevel.MouseHover += new System.EventHandler(this.m_GammaCorrection_MouseHover);
			// 
			// m_EMNone
			// 
			this.m_EMNone.AutoSize = true;
			this.m_EMNone.Checked = true;
			this.m_EMNone.Location = new System.Drawing.Point(12, 20);
			this.m_EMNone.Name = "m_EMNone";
			this.m_EMNone.Size = new System.Drawing.Size(50, 17);
			this.m_EMNone.TabIndex = 0;
			this.m_EMNone.TabStop = true;
			this.m_EMNone.Text = "None";
			this.m_ToolTip.SetToolTip(this.m_EMNone, "Perform no exposure on the image, just use linear colours in the scale they alrea" +
					"dy have");
			this.m_EMNone.UseVisualStyleBackColor = true;
			this.m_EMNone.MouseHover += new System.EventHandler(this.m_ExposureMethod_MouseHover);
			// 
			// m_EMNormalise
			// 
			this.m_EMNormalise.AutoSize = true;
			this.m_EMNormalise.Location = new System.Drawing.Point(12, 40);
			this.m_EMNormalise.Name = "m_EMNormalise";
			this.m_EMNormalise.Size = new System.Drawing.Size(71, 17);
			this.m_EMNormalise.TabIndex = 1;
			this.m_EMNormalise.Text = "Normalise";
			this.m_ToolTip.SetToolTip(this.m_EMNormalise, "Normalise the image to fit the entire range linearly into the screen range");
			this.m_EMNormalise.UseVisualStyleBackColor = true;
			this.m_EMNormalise.MouseHover += new System.EventHandler(this.m_ExposureMethod_MouseHover);
			// 
			// m_EMBrightness
			// 
			this.m_EMBrightness.AutoSize = false;
			this.m_EMBrightness.LargeChange = 10;
			this.m_EMBrightness.Location = new System.Drawing.Point(56, 124);
			this.m_EMBrightness.Maximum = 100;
			this.m_EMBrightness.Minimum = -100;
			this.m_EMBrightness.Name = "m_EMBrightness";
			this.m_EMBrightness.Size = new System.Drawing.Size(176, 32);
			this.m_EMBrightness.TabIndex = 4;
			this.m_EMBrightness.TickFrequency = 10;
			this.m_EMBrightness.TickStyle = System.Windows.Forms.TickStyle.TopLeft;
			this.m_ToolTip.SetToolTip(this.m_EMBrightness, "Adjust the overall brightness of the exposure method (with no effect if none sele" +
					"cted)");
			this.m_EMBrightness.MouseHover += new System.EventHandler(this.m_ExposureMethod_MouseHover);
			// 
			// m_EMNonLinearMasking
			// 
			this.m_EMNonLinearMasking.AutoSize = true;
			this.m_EMNonLinearMasking.Location = new System.Drawing.Point(12, 80);
			this.m_EMNonLinearMasking.Name = "m_EMNonLinearMasking";
			this.m_EMNonLinearMasking.Size = new System.Drawing.Size(126, 17);
			this.m_EMNonLinearMasking.TabIndex = 3;
			this.m_EMNonLinearMasking.Text = "Non Linear Logarithm";
			this.m_ToolTip.SetToolTip(this.m_EMNonLinearMasking, "Use a logarithmic algorithm to map the range to the screen range");
			this.m_EMNonLinearMasking.UseVisualStyleBackColor = true;
			this.m_EMNonLinearMasking.MouseHover += new System.EventHandler(this.m_ExposureMethod_MouseHover);
			// 
			// m_EMPhotoreceptorPhysiology
			// 
			this.m_EMPhotoreceptorPhysiology.AutoSize = true;
			this.m_EMPhotoreceptorPhysiology.Location = new System.Drawing.Point(12, 60);
			this.m_EMPhotoreceptorPhysiology.Name = "m_EMPhotoreceptorPhysiology";
			this.m_EMPhotoreceptorPhysiology.Size = new System.Drawing.Size(148, 17);
			this.m_EMPhotoreceptorPhysiology.TabIndex = 2;
			this.m_EMPhotoreceptorPhysiology.Text = "Photoreceptor Physiology";
			this.m_ToolTip.SetToolTip(this.m_EMPhotoreceptorPhysiology, "Emulate the physiology of the human eye to produce a life-like image");
			this.m_EMPhotoreceptorPhysiology.UseVisualStyleBackColor = true;
			this.m_EMPhotoreceptorPhysiology.MouseHover += new System.EventHandler(this.m_ExposureMethod_MouseHover);
			// 
			// m_Reset
			// 
			this.m_Reset.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.m_Reset.Location = new System.Drawing.Point(604, 80);
			this.m_Reset.Name = "m_Reset";
			this.m_Reset.Size = new System.Drawing.Size(96, 23);
			this.m_Reset.TabIndex = 2;
			this.m_Reset.Text = "Reset";
			this.m_ToolTip.SetToolTip(this.m_Reset, "Reset adjustments back to default settings");
			this.m_Reset.Click += new System.EventHandler(this.m_Reset_Click);
			// 
			// m_FreezeExposure
			// 
			this.m_FreezeExposure.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.m_FreezeExposure.Location = new System.Drawing.Point(304, 288);
			this.m_FreezeExposure.Name = "m_FreezeExposure";
			this.m_FreezeExposure.Size = new System.Drawing.Size(208, 16);
			this.m_FreezeExposure.TabIndex = 23;
			this.m_FreezeExposure.Text = "Freeze Exposure";
			this.m_ToolTip.SetToolTip(this.m_FreezeExposure, "Freeze the exposure at this setting, converting it to intermediate dynamic range " +
					"and allowing full editing");
			this.m_FreezeExposure.UseVisualStyleBackColor = true;
			// 
			// m_GammaCorrection
			// 
			this.m_GammaCorrection.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.m_GammaCorrection.Controls.Add(this.label1);
			this.m_GammaCorrection.Controls.Add(this.m_GELevel);
			this.m_GammaCorrection.Controls.Add(this.label3);
			this.m_GammaCorrection.Controls.Add(this.m_GELevelTitle);
			this.m_GammaCorrection.ForeColor = System.Drawing.SystemColors.ControlText;
			this.m_GammaCorrection.Location = new System.Drawing.Point(304, 192);
			this.m_GammaCorrection.Name = "m_GammaCorrection";
			this.m_GammaCorrection.Size = new System.Drawing.Size(284, 80);
			this.m_GammaCorrection.TabIndex = 20;
			this.m_GammaCorrection.TabStop = false;
			this.m_GammaCorrection.Text = "Gamma Encoding";
			this.m_GammaCorrection.MouseHover += new System.EventHandler(this.m_GammaCorrection_MouseHover);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 48);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(40, 16);
			this.label1.TabIndex = 11;
			this.label1.Text = "Low";
			this.label1.TextAlign = System.Drawing.ContentAlignment.TopRight;
			this.label1.MouseHover += new System.EventHandler(this.m_GammaCorrection_MouseHover);
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(240, 48);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(40, 16);
			this.label3.TabIndex = 13;
			this.label3.Text = "High";
			this.label3.MouseHover += new System.EventHandler(this.m_GammaCorrection_MouseHover);
			// 
			// m_GELevelTitle
			// 
			this.m_GELevelTitle.Location = new System.Drawing.Point(56, 20);
			this.m_GELevelTitle.Name = "m_GELevelTitle";
			this.m_GELevelTitle.Size = new System.Drawing.Size(176, 16);
			this.m_GELevelTitle.TabIndex = 10;
			this.m_GELevelTitle.Text = "Gamma Level";
			this.m_GELevelTitle.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			this.m_GELevelTitle.MouseHover += new System.EventHandler(this.m_GammaCorrection_MouseHover);
			// 
			// m_ExposureMethod
			// 
			this.m_ExposureMethod.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.m_ExposureMethod.Controls.Add(this.m_EMNone);
			this.m_ExposureMethod.Controls.Add(this.m_EMNormalise);
			this.m_ExposureMethod.Controls.Add(this.m_p0Low);
			this.m_ExposureMethod.Controls.Add(this.m_EMBrightness);
			this.m_ExposureMethod.Controls.Add(this.m_EMNonLinearMasking);
			this.m_ExposureMethod.Controls.Add(this.m_EMPhotoreceptorPhysiology);
			this.m_ExposureMethod.Controls.Add(this.m_p0High);
			this.m_ExposureMethod.Controls.Add(this.m_EMBrightnessTitle);
			this.m_ExposureMethod.ForeColor = System.Drawing.SystemColors.ControlText;
			this.m_ExposureMethod.Location = new System.Drawing.Point(304, 12);
			this.m_ExposureMethod.Name = "m_ExposureMethod";
			this.m_ExposureMethod.Size = new System.Drawing.Size(284, 168);
			this.m_ExposureMethod.TabIndex = 19;
			this.m_ExposureMethod.TabStop = false;
			this.m_ExposureMethod.Text = "Exposure Method";
			this.m_ExposureMethod.MouseHover += new System.EventHandler(this.m_ExposureMethod_MouseHover);
			// 
			// m_p0Low
			// 
			this.m_p0Low.Location = new System.Drawing.Point(8, 136);
			this.m_p0Low.Name = "m_p0Low";
			this.m_p0Low.Size = new System.Drawing.Size(40, 16);
			this.m_p0Low.TabIndex = 7;
			this.m_p0Low.Text = "Low";
			this.m_p0Low.TextAlign = System.Drawing.ContentAlignment.TopRight;
			this.m_p0Low.MouseHover += new System.EventHandler(this.m_ExposureMethod_MouseHover);
			// 
			// m_p0High
			// 
			this.m_p0High.Location = new System.Drawing.Point(240, 136);
			this.m_p0High.Name = "m_p0High";
			this.m_p0High.Size = new System.Drawing.Size(40, 16);
			this.m_p0High.TabIndex = 9;
			this.m_p0High.Text = "High";
			this.m_p0High.MouseHover += new System.EventHandler(this.m_ExposureMethod_MouseHover);
			// 
			// m_EMBrightnessTitle
			// 
			this.m_EMBrightnessTitle.Location = new System.Drawing.Point(56, 108);
			this.m_EMBrightnessTitle.Name = "m_EMBrightnessTitle";
			this.m_EMBrightnessTitle.Size = new System.Drawing.Size(176, 16);
			this.m_EMBrightnessTitle.TabIndex = 6;
			this.m_EMBrightnessTitle.Text = "Brightness Level";
			this.m_EMBrightnessTitle.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			this.m_EMBrightnessTitle.MouseHover += new System.EventHandler(this.m_ExposureMethod_MouseHover);
			// 
			// m_DontAskTemporarily
			// 
			this.m_DontAskTemporarily.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.m_DontAskTemporarily.Location = new System.Drawing.Point(304, 328);
			this.m_DontAskTemporarily.Name = "m_DontAskTemporarily";
			this.m_DontAskTemporarily.Size = new System.Drawing.Size(208, 16);
			this.m_DontAskTemporarily.TabIndex = 22;
			this.m_DontAskTemporarily.Text = "Don\'t Ask Again For Now";
			this.m_DontAskTemporarily.UseVisualStyleBackColor = true;
			// 
			// m_DontAsk
			// 
			this.m_DontAsk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.m_DontAsk.Location = new System.Drawing.Point(304, 308);
			this.m_DontAsk.Name = "m_DontAsk";
			this.m_DontAsk.Size = new System.Drawing.Size(208, 16);
			this.m_DontAsk.TabIndex = 21;
			this.m_DontAsk.Text = "Don\'t Ask Again In Future";
			this.m_DontAsk.UseVisualStyleBackColor = true;
			// 
			// m_What
			// 
			this.m_What.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.m_What.AutoSize = true;
			this.m_What.Location = new System.Drawing.Point(604, 116);
			this.m_What.Name = "m_What";
			this.m_What.Size = new System.Drawing.Size(94, 13);
			this.m_What.TabIndex = 24;
			this.m_What.TabStop = true;
			this.m_What.Text = "What is all of this?";
			// 
			// m_How
			// 
			this.m_How.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.m_How.AutoSize = true;
			this.m_How.Location = new System.Drawing.Point(604, 136);
			this.m_How.Name = "m_How";
			this.m_How.Size = new System.Drawing.Size(94, 13);
			this.m_How.TabIndex = 25;
			this.m_How.TabStop = true;
			this.m_How.Text = "How does it work?";
			// 
			// m_WaitIcon
			// 
			this.m_WaitIcon.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.m_WaitIcon.Image = Alronor.Properties.Resources.loader1;
			this.m_WaitIcon.Location = new System.Drawing.Point(668, 480);
			this.m_WaitIcon.Name = "m_WaitIcon";
			this.m_WaitIcon.Size = new System.Drawing.Size(32, 32);
			this.m_WaitIcon.TabIndex = 29;
			this.m_WaitIcon.TabStop = false;
			// 
			// ImageExposure
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.ClientSize = new System.Drawing.Size(714, 525);
			this.ControlBox = false;
			this.Controls.Add(this.m_WaitIcon);
			this.Controls.Add(this.m_How);
			this.Controls.Add(this.m_What);
			this.Controls.Add(this.m_FreezeExposure);
			this.Controls.Add(this.m_Reset);
			this.Controls.Add(this.m_DontAskTemporarily);
			this.Controls.Add(this.m_DontAsk);
			this.Controls.Add(this.m_GammaCorrection);
			this.Controls.Add(this.m_ExposureMethod);
			this.Controls.Add(this.m_ToolStrip);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.m_DestinationPreview);
			this.Controls.Add(this.m_Cancel);
			this.Controls.Add(this.m_OK);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MinimizeBox = false;
			this.Name = "ImageExposure";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Exposure";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ImageExposure_FormClosing);
			((System.ComponentModel.ISupportInitialize)(this.m_DestinationPreview)).EndInit();
			this.panel1.ResumeLayout(false);
			this.m_ToolStrip.ResumeLayout(false);
			this.m_ToolStrip.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_GELevel)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.m_EMBrightness)).EndInit();
			this.m_GammaCorrection.ResumeLayout(false);
			this.m_ExposureMethod.ResumeLayout(false);
			this.m_ExposureMethod.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_WaitIcon)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		//
		// ENVIRONMENT
		//
		private void m_OK_Click(object sender, System.EventArgs e)
		{
			// The saved brightness and gamma are the slider fractions (value / 100), which the
			// constructor multiplies back by 100.
			ProcessArguments arguments = GatherArguments() as ProcessArguments;
			
			ImaginaWorkspace.Instance.PersistentState().m_ExposureIndex = arguments.m_OptionSelected;
			ImaginaWorkspace.Instance.PersistentState().m_ExposureBrightness = arguments.m_Brightness;
			ImaginaWorkspace.Instance.PersistentState().m_ExposureGamma = arguments.m_Gamma;
			ImaginaWorkspace.Instance.PersistentState().m_ExposureFreeze = m_FreezeExposure.Checked;
			
			ImaginaWorkspace.Instance.PersistentState().m_DontAskRaw = m_DontAsk.Checked;
			ImaginaWorkspace.Instance.PersistentState().m_DontAskTemporarilyRaw = m_DontAskTemporarily.Checked;
			
			// With freeze ticked, this form is passed as the background argument, so the static
			// BackgroundProcessImage can recover it. Without freeze, no background step runs.
			if (m_FreezeExposure.Checked == true)
			{
				m_ProcessingForm.OKClick(this, new BackgroundProcessImageDelegate(BackgroundProcessImage), null, false);
			}
			else
			{
				m_ProcessingForm.OKClick(null, null, null, false);
			}
		}
		
		//
		// BACKGROUND MODIFICATIONS
		//
		static public bool BackgroundProcessImage(GeBitmap bitmap, object baseArguments)
		{
			// Casts the argument back to the dialog that OK passed in and forwards to the instance
			// method.
			ImageExposure form = baseArguments as ImageExposure;

			return form.BackgroundProcessImage();
		}
		
		/// <summary>
		/// Freezing runs only after confirmation, unless m_DontAskFreezeExposure skips the prompt.
		/// On success, the original bitmap is exposed in place and the rendering is marked as
		/// needing no further exposure, with point 0.5 and range 1.0. Failure reports GeneralError.
		/// Declining clears the freeze flag that OK just persisted. The method returns true on
		/// every path.
		/// </summary>
		private bool BackgroundProcessImage()
		{
			if (m_FreezeExposure.Checked == true)
			{
				if (ImaginaWorkspace.Instance.PersistentState().m_DontAskFreezeExposure == true || 
					(new FreezeExposure(false)).ShowDialog(this) == DialogResult.Yes)
				{
					ImageManipulation.StartWorking();

					if (ImageTexture.ExposeBitmap(m_ProcessingForm.OriginalBitmap(), true, false, false) == false)
					{
						ImaginaWorkspace.GeneralError();
					}
					else
					{
						m_Rendering.m_RequiresExposure = false;
						m_Rendering.Bitmap.ExposurePoint = 0.5f;
						m_Rendering.Bitmap.ExposureRange = 1.0f;
					}
					
					ImageManipulation.FinishWorking();
				}
				else
				{
					ImaginaWorkspace.Instance.PersistentState().m_ExposureFreeze = false;
				}
			}
			
			return true;
		}
		
		//
		// GATHER ARGUMENTS
		//
		public class ProcessArguments
		{
			public int m_OptionSelected = 0;
			public float m_Brightness = 0.0f;
			public float m_Gamma = 0.0f;
			
			/// <summary>
			/// Uses exact float equality. The values come from integer slider positions divided by
			/// 100 the same way each time, so unchanged sliders compare equal.
			/// </summary>
			public bool SameAs(ProcessArguments rhs)
			{
				if (m_OptionSelected != rhs.m_OptionSelected)
				{
					return false;
				}
				if (m_Brightness != rhs.m_Brightness)
				{
					return false;
				}
				if (m_Gamma != rhs.m_Gamma)
				{
					return false;
				}
				
				return true;
			}
		}
		
		/// <summary>
		/// Converts slider positions to fractions in -1..1; for example, brightness 25 gives 0.25.
		/// The snap makes a centred gamma slider exactly 0, and ProcessImage then skips the Gamma
		/// call.
		/// </summary>
		public object GatherArguments()
		{
			ProcessArguments arguments = new ProcessArguments();
			
			arguments.m_OptionSelected = OptionSelected();
			arguments.m_Brightness = (float)(m_EMBrightness.Value) / 100.0f;
			arguments.m_Gamma = (float)(m_GELevel.Value) / 100.0f;
			
			if (System.Math.Abs(arguments.m_Gamma) < 0.01f)
			{
				arguments.m_Gamma = 0.0f;
			}
			return arguments;
		}
		
		//
		// PROCESS IMAGE
		//
		private ProcessArguments m_LastArguments = new ProcessArguments();
		
		/// <summary>
		/// Skips work and returns true when the settings are unchanged and force is false.
		/// Otherwise it records the new arguments and queues the container overload below.
		/// </summary>
		public bool ProcessImage(ImageProcessor processor, ScalingArguments scalingArguments, bool force)
		{
			ProcessArguments arguments = GatherArguments() as ProcessArguments;
			
			if (force || arguments.SameAs(m_LastArguments) == false)
			{
				m_LastArguments = arguments;
				
				return processor.Process(null, new ProcessImageDelegate(ProcessImage), arguments, scalingArguments);
			}
			
			return true;
		}
		
		/// <summary>
		/// A missing or invalid source means there is nothing to do and returns true. The copy is
		/// taken under a lock on the source so other code locking the same bitmap cannot change it
		/// mid-copy. A failed copy, exposure or gamma returns false.
		/// </summary>
		public bool ProcessImage(ProcessImageContainer processImageContainer)
		{
			if (processImageContainer.m_SourceBitmap != null && processImageContainer.m_SourceBitmap.IsValid == true)
			{
				GeBitmap newBitmap = null;
				lock (processImageContainer.m_SourceBitmap)
				{
					newBitmap = new GeBitmap(processImageContainer.m_SourceBitmap);
				}

				if (newBitmap != null && newBitmap.IsValid == true)
				{
					ProcessArguments arguments = processImageContainer.m_ProcessingArguments as ProcessArguments;
				
					bool success = true;
				
					// All four cases differ only in the exposure method. Each produces the same
					// fixed 32-bit RGBA output format. A value of -1 matches no case and leaves
					// the copy unexposed.
					switch (arguments.m_OptionSelected)
					{
						case 0:
							success &= newBitmap.Expose(GeBitmap.GeExposureMethod.EXPOSURE_CLAMP, arguments.m_Brightness, 0.0f, 0.0f, 0.0f, false, GeBitmap.GePixelFormat.PIXEL_FORMAT_RGBA, 32, 0x00ff0000, 0x0000ff00, 0x000000ff, 0xff000000);
							break;
						case 1:
							success &= newBitmap.Expose(GeBitmap.GeExposureMethod.EXPOSURE_NORMALISE, arguments.m_Brightness, 0.0f, 0.0f, 0.0f, false, GeBitmap.GePixelFormat.PIXEL_FORMAT_RGBA, 32, 0x00ff0000, 0x0000ff00, 0x000000ff, 0xff000000);
							break;
						case 2:
							success &= newBitmap.Expose(GeBitmap.GeExposureMethod.EXPOSURE_PHOTORECEPTOR_PHYSIOLOGY, arguments.m_Brightness, 0.0f, 0.0f, 0.0f, false, GeBitmap.GePixelFormat.PIXEL_FORMAT_RGBA, 32, 0x00ff0000, 0x0000ff00, 0x000000ff, 0xff000000);
							break;
						case 3:
							success &= newBitmap.Expose(GeBitmap.GeExposureMethod.EXPOSURE_NON_LINEAR_MASK, arguments.m_Brightness, 0.0f, 0.0f, 0.0f, false, GeBitmap.GePixelFormat.PIXEL_FORMAT_RGBA, 32, 0x00ff0000, 0x0000ff00, 0x000000ff, 0xff000000);
							break;
					}
					
					// Gamma runs only after a successful exposure. It receives the raw slider
					// fraction, not the level shown in m_GELevelTitle.
					if (success == true && arguments.m_Gamma != 0.0f)
					{
						success &= newBitmap.Gamma(arguments.m_Gamma, 0.25f);
					}
					
					if (success == true)
					{
						return m_ProcessingForm.UpdateProcessedBitmap(newBitmap);
					}
				}
				
				return false;
			}
			
			return true;
		}

		//
		// EVENTS
		//
		private void ChangeExposure(object sender, System.EventArgs e)
		{
			// Only the button that became checked triggers a forced reprocess. Events raised
			// before the processing form exists are ignored.
			RadioButton radioButton = sender as RadioButton;
			
			if (radioButton != null && radioButton.Checked == true && m_ProcessingForm != null)
			{
				m_ProcessingForm.ProcessImage(null, true);
			}
		}

		/// <summary>
		/// Builds the displayed gamma level from the slider value v. A positive v gives 1 / (1 +
		/// v/100 × 2.5), so 50 gives 1 / 2.25 ≈ 0.44. A negative v gives 1 − v/100 × 2.5, so −40
		/// gives 2.00. Zero gives 1.00, and the range runs from about 0.29 to 3.50. Update repaints
		/// the label immediately while dragging.
		/// </summary>
		private void m_GELevel_ValueChanged(object sender, System.EventArgs e)
		{
			float gammaLevel = 1.0f;
			
			if (m_GELevel.Value != 0)
			{
				if (m_GELevel.Value > 0)
				{
					gammaLevel = 1.0f + (float)(m_GELevel.Value) / 100.0f * 2.5f;
					gammaLevel = 1.0f / gammaLevel;
				}
				else
				{
					gammaLevel = 1.0f + (float)(m_GELevel.Value) / 100.0f * -2.5f;
				}
			}
			
			m_GELevelTitle.Text = "Gamma Level " + gammaLevel.ToString("F02");
			m_GELevelTitle.Update();
		}
		
		/// <summary>
		/// Hovering over any control in the exposure group shows this help text in the description
		/// panel.
		/// </summary>
		private void m_ExposureMethod_MouseHover(object sender, System.EventArgs e)
		{
			m_Description.Text = "For raw images that are stored in high-dynamic-range, some special exposure control can sometimes be required. Almost all cameras currently available will not require any kind of exposure and you can therefore set the exposure method to none. For images shot with specialist equipmment you can choose an alternative exposure method here, and photoreceptor physiology is often the best in this case. You can then alter the brightness to fine-tune the exposure results.";
		}
		
		private void m_GammaCorrection_MouseHover(object sender, System.EventArgs e)
		{
			m_Description.Text = "Most high-dynamic-range images are stored with a linear scale. This linear scale will need to be adjusted to compensate for the scale of the equipment on which it will eventually be rendered. For instance, you will usually want to encode your images with a gamma level of 0.45 in order to compensate for the 2.2 (1 / 0.45) gamma level that most PC monitors exhibit (in general this will be 2.2 for CRT monitors and 2.5 for LCD monitors). In some cases though you will want your image to retain a linear colour scale to fit in with your workflow method, in which case you should choose a gamma level of 1.";
		}

		/// <summary>
		/// Resets only the two sliders; the exposure method and the checkboxes are left as they
		/// are. The slider changes are bracketed by BlockProperties and UnblockProperties. A single
		/// non-forced ProcessImage follows, which reprocesses only if the arguments changed.
		/// </summary>
		private void m_Reset_Click(object sender, System.EventArgs e)
		{
			m_ProcessingForm.BlockProperties();
			
			m_EMBrightness.Value = 0;
			m_GELevel.Value = 0;

			m_ProcessingForm.UnblockProperties();
			
			m_ProcessingForm.ProcessImage(null, false);
		}
		
        /// <summary>
        /// Drops the rendering reference once the dialog closes.
        /// </summary>
        private void ImageExposure_FormClosing(object sender, FormClosingEventArgs e)
        {
			m_Rendering = null;
        }
	}
}
