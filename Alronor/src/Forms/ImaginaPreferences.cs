/*
 * Shows the stored preferences and "don't ask" flags in checkboxes and sliders, and writes them
 * back to the shared persistent state only when OK is pressed, then commits that state. The
 * constructor reads from the state, m_OK_Click writes to it, and Cancel writes nothing, so closing
 * without OK leaves the state as it was. Prompt checkboxes hold the inverse of the stored DontAsk
 * flags. The thumbnail Compact and Destroy buttons act on the workspace thumbnail store at once,
 * whether or not OK follows. Each of them pauses the store around the work and disables the form
 * while it runs.
 */
using System;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using DirectShowLib;

namespace Alronor.Forms
{
	/// <summary>
	/// Form for setting up preferences
	/// </summary>
	public class ImaginaPreferences : DevComponents.DotNetBar.Office2007Form 
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private DevComponents.DotNetBar.ButtonX m_OK;
		private DevComponents.DotNetBar.ButtonX m_Cancel;
		private DevComponents.DotNetBar.Controls.CheckBoxX m_QualityOverSpeed;
		private DevComponents.DotNetBar.Controls.CheckBoxX m_AutoSave;
		private DevComponents.DotNetBar.Controls.CheckBoxX m_ShowSplashScreen;
		private System.Windows.Forms.ToolTip m_ToolTip;
		private DevComponents.DotNetBar.Controls.CheckBoxX m_JPGPrompt;
		private DevComponents.DotNetBar.Controls.CheckBoxX m_DDSPrompt;
		private DevComponents.DotNetBar.Controls.CheckBoxX m_RAWPrompt;
        private DevComponents.DotNetBar.LabelX label3;
        private DevComponents.DotNetBar.Controls.Slider m_ThumbnailTime;
        private DevComponents.DotNetBar.LabelX label4;
        private DevComponents.DotNetBar.LabelX label6;
        private DevComponents.DotNetBar.Controls.Slider m_SlideShowTime;
        private DevComponents.DotNetBar.LabelX label7;
        private DevComponents.DotNetBar.Controls.CheckBoxX m_LoopSlideShow;
        private DevComponents.DotNetBar.ButtonX m_CompactThumbnails;
        private DevComponents.DotNetBar.ButtonX m_RemoveThumbnails;
        private DevComponents.DotNetBar.Controls.CheckBoxX m_BrightnessForHistograms;
        private DevComponents.DotNetBar.Controls.CheckBoxX m_SingleImageViewing;
        private DevComponents.DotNetBar.Controls.CheckBoxX m_UseEXIFRotation;
        private DevComponents.DotNetBar.Controls.CheckBoxX m_ManualSlideShow;
        private DevComponents.DotNetBar.Controls.CheckBoxX m_ColourManagementPrompt;
        private DevComponents.DotNetBar.Controls.CheckBoxX m_UseMediaKeys;
        private DevComponents.DotNetBar.ButtonX m_Assocations;
        private DevComponents.DotNetBar.Controls.GroupPanel m_GeneralGroup;
        private DevComponents.DotNetBar.Controls.GroupPanel m_PromptsGroup;
        private DevComponents.DotNetBar.Controls.GroupPanel m_ThumbnailsGroup;
        private DevComponents.DotNetBar.Controls.GroupPanel m_SlideshowGroup;
        private DevComponents.DotNetBar.Controls.CheckBoxX m_PNGPrompt;
		private DevComponents.DotNetBar.Controls.CheckBoxX m_TGAPrompt;
        /// <summary>
        /// The state object handed in by the caller; this form changes its fields in place instead
        /// of working on a copy.
        /// </summary>
        private PersistentState m_PersistentState;

		/// <summary>
		/// Class constructor
		/// </summary>
		public ImaginaPreferences(PersistentState persistentState)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			//
			// Apply office 2007 theme
			//
			RibbonPredefinedColorSchemes.ApplyOffice2007ColorTable(this);

			//
			// Setup the tooltips
			//
			ImageManipulation.SetupSuperTooltips(m_ToolTip, this);

			//
			// Start working
			//
			m_PersistentState = persistentState;
            // The stored time is capped at the slider maximum of 20, which InitializeComponent
            // sets. A stored 35 shows as 20, and pressing OK then saves 20.
            m_SlideShowTime.Value = Math.Min(m_SlideShowTime.Maximum, (int)m_PersistentState.m_Preferences.m_SlideShowTime);
            m_ThumbnailTime.Value = Math.Min(m_ThumbnailTime.Maximum, (int)m_PersistentState.m_Preferences.m_ThumbnailTime);
            m_ManualSlideShow.Checked = m_PersistentState.m_Preferences.m_ManualSlideShow;
            m_LoopSlideShow.Checked = m_PersistentState.m_Preferences.m_LoopSlideShow;
            m_QualityOverSpeed.Checked = m_PersistentState.m_Preferences.m_QualityOverSpeed;
            m_BrightnessForHistograms.Checked = m_PersistentState.m_Preferences.m_BrightnessForHistograms;
			m_SingleImageViewing.Checked = m_PersistentState.m_Preferences.m_SingleImageViewing;
            m_UseEXIFRotation.Checked = m_PersistentState.m_Preferences.m_UseEXIFRotation;
			m_ShowSplashScreen.Checked = m_PersistentState.m_Preferences.m_ShowSplashScreen;
			// Prompt checkboxes are the inverse of the DontAsk flags: checked means the prompt
			// will be shown, so a stored DontAskRaw of true shows as unchecked.
			m_RAWPrompt.Checked = !m_PersistentState.m_DontAskRaw;
			m_AutoSave.Checked = !m_PersistentState.m_DontAskSave;
			m_DDSPrompt.Checked = !m_PersistentState.m_DDSFileOptions.m_DontAsk;
			m_JPGPrompt.Checked = !m_PersistentState.m_JPGFileOptions.m_DontAsk;
			m_PNGPrompt.Checked = !m_PersistentState.m_PNGFileOptions.m_DontAsk;
			m_TGAPrompt.Checked = !m_PersistentState.m_TGAFileOptions.m_DontAsk;
			m_ColourManagementPrompt.Checked = !m_PersistentState.m_DontAskColourManage;
			m_UseMediaKeys.Checked = m_PersistentState.m_Preferences.m_UseMediaKeys;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// components is created in InitializeComponent and owns the tooltip, so disposing it
			// frees the tooltip with the form.
			if ( disposing && components != null )
			{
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ImaginaPreferences));
			this.m_OK = new DevComponents.DotNetBar.ButtonX();
			this.m_Cancel = new DevComponents.DotNetBar.ButtonX();
			this.m_QualityOverSpeed = new DevComponents.DotNetBar.Controls.CheckBoxX();
			this.m_AutoSave = new DevComponents.DotNetBar.Controls.CheckBoxX();
			this.m_ToolTip = new System.Windows.Forms.ToolTip(this.components);
			this.m_ShowSplashScreen = new DevComponents.DotNetBar.Controls.CheckBoxX();
			this.m_JPGPrompt = new DevComponents.DotNetBar.Controls.CheckBoxX();
			this.m_DDSPrompt = new DevComponents.DotNetBar.Controls.CheckBoxX();
			this.m_RAWPrompt = new DevComponents.DotNetBar.Controls.CheckBoxX();
			this.m_ThumbnailTime = new DevComponents.DotNetBar.Controls.Slider();
			this.m_SlideShowTime = new DevComponents.DotNetBar.Controls.Slider();
			this.m_LoopSlideShow = new DevComponents.DotNetBar.Controls.CheckBoxX();
			this.m_CompactThumbnails = new DevComponents.DotNetBar.ButtonX();
			this.m_RemoveThumbnails = new DevComponents.DotNetBar.ButtonX();
			this.m_BrightnessForHistograms = new DevComponents.DotNetBar.Controls.CheckBoxX();
			this.m_SingleImageViewing = new DevComponents.DotNetBar.Controls.CheckBoxX();
			this.m_UseEXIFRotation = new DevComponents.DotNetBar.Controls.CheckBoxX();
			this.m_ManualSlideShow = new DevComponents.DotNetBar.Controls.CheckBoxX();
			this.m_ColourManagementPrompt = new DevComponents.DotNetBar.Controls.CheckBoxX();
			this.m_UseMediaKeys = new DevComponents.DotNetBar.Controls.CheckBoxX();
			this.m_PNGPrompt = new DevComponents.DotNetBar.Controls.CheckBoxX();
			this.label3 = new DevComponents.DotNetBar.LabelX();
			this.label4 = new DevComponents.DotNetBar.LabelX();
			this.label6 = new DevComponents.DotNetBar.LabelX();
			this.label7 = new DevComponents.DotNetBar.LabelX();
			this.m_Assocations = new DevComponents.DotNetBar.ButtonX();
			this.m_GeneralGroup = new DevComponents.DotNetBar.Controls.GroupPanel();
			this.m_PromptsGroup = new DevComponents.DotNetBar.Controls.GroupPanel();
			this.m_ThumbnailsGroup = new DevComponents.DotNetBar.Controls.GroupPanel();
			this.m_SlideshowGroup = new DevComponents.DotNetBar.Controls.GroupPanel();
			this.m_TGAPrompt = new DevComponents.DotNetBar.Controls.CheckBoxX();
			this.m_GeneralGroup.SuspendLayout();
			this.m_PromptsGroup.SuspendLayout();
			this.m_ThumbnailsGroup.SuspendLayout();
			this.m_SlideshowGroup.SuspendLayout();
			this.SuspendLayout();
			// 
			// m_OK
			// 
			this.m_OK.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.m_OK.CallBasePaintBackground = true;
			this.m_OK.FocusCuesEnabled = false;
			this.m_OK.Location = new System.Drawing.Point(612, 16);
			this.m_OK.Name = "m_OK";
			this.m_OK.Size = new System.Drawing.Size(96, 24);
			this.m_OK.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
			this.m_OK.TabIndex = 0;
			this.m_OK.Text = "OK";
			this.m_OK.Click += new System.EventHandler(this.m_OK_Click);
			// 
			// m_Cancel
			// 
			this.m_Cancel.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.m_Cancel.CallBasePaintBackground = true;
			this.m_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.m_Cancel.FocusCuesEnabled = false;
			this.m_Cancel.Location = new System.Drawing.Point(612, 44);
			this.m_Cancel.Name = "m_Cancel";
			this.m_Cancel.Size = new System.Drawing.Size(96, 24);
			this.m_Cancel.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
			this.m_Cancel.TabIndex = 1;
			this.m_Cancel.Text = "Cancel";
			this.m_Cancel.Click += new System.EventHandler(this.m_Cancel_Click);
			// 
			// m_QualityOverSpeed
			// 
			this.m_QualityOverSpeed.AutoSize = true;
			this.m_QualityOverSpeed.BackColor = System.Drawing.Color.Transparent;
			// 
			// 
			// 
			this.m_QualityOverSpeed.BackgroundStyle.Class = "";
			this.m_QualityOverSpeed.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.m_QualityOverSpeed.FocusCuesEnabled = false;
			this.m_QualityOverSpeed.Location = new System.Drawing.Point(8, 24);
			this.m_QualityOverSpeed.Name = "m_QualityOverSpeed";
			this.m_QualityOverSpeed.Size = new System.Drawing.Size(244, 15);
			this.m_QualityOverSpeed.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
			this.m_QualityOverSpeed.TabIndex = 1;
			this.m_QualityOverSpeed.Text = "Prefer Quality Over Speed During Processing";
			this.m_ToolTip.SetToolTip(this.m_QualityOverSpeed, "Process images more slowly, but with higher quality, using floating point math");
			// 
			// m_AutoSave
			// 
			this.m_AutoSave.AutoSize = true;
			this.m_AutoSave.BackColor = System.Drawing.Color.Transparent;
			// 
			// 
			// 
			this.m_AutoSave.BackgroundStyle.Class = "";
			this.m_AutoSave.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.m_AutoSave.FocusCuesEnabled = false;
			this.m_AutoSave.Location = new System.Drawing.Point(8, 44);
			this.m_AutoSave.Name = "m_AutoSave";
			this.m_AutoSave.Size = new System.Drawing.Size(177, 15);
			this.m_AutoSave.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
			this.m_AutoSave.TabIndex = 1;
			this.m_AutoSave.Text = "For Saving Changes To Images";
			this.m_ToolTip.SetToolTip(this.m_AutoSave, "Prompt whether to save an image if it has been changed and those changes are abou" +
					"t to be lost");
			// 
			// m_ShowSplashScreen
			// 
			this.m_ShowSplashScreen.AutoSize = true;
			this.m_ShowSplashScreen.BackColor = System.Drawing.Color.Transparent;
			// 
			// 
			// 
			this.m_ShowSplashScreen.BackgroundStyle.Class = "";
			this.m_ShowSplashScreen.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.m_ShowSplashScreen.FocusCuesEnabled = false;
			this.m_ShowSplashScreen.Location = new System.Drawing.Point(8, 4);
			this.m_ShowSplashScreen.Name = "m_ShowSplashScreen";
			this.m_ShowSplashScreen.Size = new System.Drawing.Size(124, 15);
			this.m_ShowSplashScreen.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
			this.m_ShowSplashScreen.TabIndex = 0;
			this.m_ShowSplashScreen.Text = "Show Splash Screen";
			this.m_ToolTip.SetToolTip(this.m_ShowSplashScreen, "Show the splash screen when opening the software");
			// 
			// m_JPGPrompt
			// 
			this.m_JPGPrompt.AutoSize = true;
			this.m_JPGPrompt.BackColor = System.Drawing.Color.Transparent;
			// 
			// 
			// 
			this.m_JPGPrompt.BackgroundStyle.Class = "";
			this.m_JPGPrompt.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.m_JPGPrompt.FocusCuesEnabled = false;
			this.m_JPGPrompt.Location = new System.Drawing.Point(8, 84);
			this.m_JPGPrompt.Name = "m_JPGPrompt";
			this.m_JPGPrompt.Size = new System.Drawing.Size(193, 15);
			this.m_JPGPrompt.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
			this.m_JPGPrompt.TabIndex = 3;
			this.m_JPGPrompt.Text = "For JPG File Options When Saving";
			this.m_ToolTip.SetToolTip(this.m_JPGPrompt, "Prompt for JPEG file format options when saving an image in that format");
			// 
			// m_DDSPrompt
			// 
			this.m_DDSPrompt.AutoSize = true;
			this.m_DDSPrompt.BackColor = System.Drawing.Color.Transparent;
			// 
			// 
			// 
			this.m_DDSPrompt.BackgroundStyle.Class = "";
			this.m_DDSPrompt.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.m_DDSPrompt.FocusCuesEnabled = false;
			this.m_DDSPrompt.Location = new System.Drawing.Point(8, 64);
			this.m_DDSPrompt.Name = "m_DDSPrompt";
			this.m_DDSPrompt.Size = new System.Drawing.Size(195, 15);
			this.m_DDSPrompt.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
			this.m_DDSPrompt.TabIndex = 2;
			this.m_DDSPrompt.Text = "For DDS File Options When Saving";
			this.m_ToolTip.SetToolTip(this.m_DDSPrompt, "Prompt for DDS file format options when saving an image in that format");
			// 
			// m_RAWPrompt
			// 
			this.m_RAWPrompt.AutoSize = true;
			this.m_RAWPrompt.BackColor = System.Drawing.Color.Transparent;
			// 
			// 
			// 
			this.m_RAWPrompt.BackgroundStyle.Class = "";
			this.m_RAWPrompt.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.m_RAWPrompt.FocusCuesEnabled = false;
			this.m_RAWPrompt.Location = new System.Drawing.Point(8, 4);
			this.m_RAWPrompt.Name = "m_RAWPrompt";
			this.m_RAWPrompt.Size = new System.Drawing.Size(205, 15);
			this.m_RAWPrompt.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
			this.m_RAWPrompt.TabIndex = 0;
			this.m_RAWPrompt.Text = "For Raw / HDR Development Options";
			this.m_ToolTip.SetToolTip(this.m_RAWPrompt, "Prompt for file development options when opening a raw or HDR image");
			// 
			// m_ThumbnailTime
			// 
			this.m_ThumbnailTime.BackColor = System.Drawing.Color.Transparent;
			// 
			// 
			// 
			this.m_ThumbnailTime.BackgroundStyle.Class = "";
			this.m_ThumbnailTime.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.m_ThumbnailTime.FocusCuesEnabled = false;
			this.m_ThumbnailTime.LabelPosition = DevComponents.DotNetBar.eSliderLabelPosition.Top;
			this.m_ThumbnailTime.Location = new System.Drawing.Point(52, 8);
			this.m_ThumbnailTime.Maximum = 20;
			this.m_ThumbnailTime.Name = "m_ThumbnailTime";
			this.m_ThumbnailTime.Size = new System.Drawing.Size(176, 32);
			this.m_ThumbnailTime.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
			this.m_ThumbnailTime.TabIndex = 2;
			this.m_ThumbnailTime.Text = "Seconds Before Fade";
			this.m_ToolTip.SetToolTip(this.m_ThumbnailTime, "Adjust the number of seconds that thumbnails are displayed for before fading");
			this.m_ThumbnailTime.Value = 0;
			// 
			// m_SlideShowTime
			// 
			this.m_SlideShowTime.BackColor = System.Drawing.Color.Transparent;
			// 
			// 
			// 
			this.m_SlideShowTime.BackgroundStyle.Class = "";
			this.m_SlideShowTime.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.m_SlideShowTime.FocusCuesEnabled = false;
			this.m_SlideShowTime.LabelPosition = DevComponents.DotNetBar.eSliderLabelPosition.Top;
			this.m_SlideShowTime.Location = new System.Drawing.Point(52, 8);
			this.m_SlideShowTime.Maximum = 20;
			this.m_SlideShowTime.Name = "m_SlideShowTime";
			this.m_SlideShowTime.Size = new System.Drawing.Size(176, 32);
			this.m_SlideShowTime.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
			this.m_SlideShowTime.TabIndex = 2;
			this.m_SlideShowTime.Text = "Seconds Per Image";
			this.m_ToolTip.SetToolTip(this.m_SlideShowTime, "Adjust the number of seconds that an image is displayed for in a slideshow");
			this.m_SlideShowTime.Value = 0;
			// 
			// m_LoopSlideShow
			// 
			this.m_LoopSlideShow.AutoSize = true;
			this.m_LoopSlideShow.BackColor = System.Drawing.Color.Transparent;
			// 
			// 
			// 
			this.m_LoopSlideShow.BackgroundStyle.Class = "";
			this.m_LoopSlideShow.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.m_LoopSlideShow.FocusCuesEnabled = false;
			this.m_LoopSlideShow.Location = new System.Drawing.Point(140, 48);
			this.m_LoopSlideShow.Name = "m_LoopSlideShow";
			this.m_LoopSlideShow.Size = new System.Drawing.Size(83, 15);
			this.m_LoopSlideShow.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
			this.m_LoopSlideShow.TabIndex = 4;
			this.m_LoopSlideShow.Text = "Loop At End";
			this.m_ToolTip.SetToolTip(this.m_LoopSlideShow, "Loop the images in a slide show");
			// 
			// m_CompactThumbnails
			// 
			this.m_CompactThumbnails.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.m_CompactThumbnails.CallBasePaintBackground = true;
			this.m_CompactThumbnails.FocusCuesEnabled = false;
			this.m_CompactThumbnails.Location = new System.Drawing.Point(108, 44);
			this.m_CompactThumbnails.Name = "m_CompactThumbnails";
			this.m_CompactThumbnails.Size = new System.Drawing.Size(80, 24);
			this.m_CompactThumbnails.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
			this.m_CompactThumbnails.TabIndex = 5;
			this.m_CompactThumbnails.Text = "Compact";
			this.m_ToolTip.SetToolTip(this.m_CompactThumbnails, "Compact the thumbnail data to remove any redundant information");
			this.m_CompactThumbnails.Click += new System.EventHandler(this.m_CompactThumbnails_Click);
			// 
			// m_RemoveThumbnails
			// 
			this.m_RemoveThumbnails.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.m_RemoveThumbnails.CallBasePaintBackground = true;
			this.m_RemoveThumbnails.FocusCuesEnabled = false;
			this.m_RemoveThumbnails.Location = new System.Drawing.Point(192, 44);
			this.m_RemoveThumbnails.Name = "m_RemoveThumbnails";
			this.m_RemoveThumbnails.Size = new System.Drawing.Size(80, 24);
			this.m_RemoveThumbnails.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
			this.m_RemoveThumbnails.TabIndex = 4;
			this.m_RemoveThumbnails.Text = "Destroy";
			this.m_ToolTip.SetToolTip(this.m_RemoveThumbnails, "Destroy the thumbnail data ready for it to be regenerated when images are next vi" +
					"ewed");
			this.m_RemoveThumbnails.Click += new System.EventHandler(this.m_RemoveThumbnails_Click);
			// 
			// m_BrightnessForHistograms
			// 
			this.m_BrightnessForHistograms.AutoSize = true;
			this.m_BrightnessForHistograms.BackColor = System.Drawing.Color.Transparent;
			// 
			// 
			// 
			this.m_BrightnessForHistograms.BackgroundStyle.Class = "";
			this.m_BrightnessForHistograms.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.m_BrightnessForHistograms.FocusCuesEnabled = false;
			this.m_BrightnessForHistograms.Location = new System.Drawing.Point(8, 44);
			this.m_BrightnessForHistograms.Name = "m_BrightnessForHistograms";
			this.m_BrightnessForHistograms.Size = new System.Drawing.Size(175, 15);
			this.m_BrightnessForHistograms.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
			this.m_BrightnessForHistograms.TabIndex = 2;
			this.m_BrightnessForHistograms.Text = "Use Brightness For Histograms";
			this.m_ToolTip.SetToolTip(this.m_BrightnessForHistograms, "Use brightness, rather than the more commonly used but less accurate Luminance, " +
					"for histograms");
			// 
			// m_SingleImageViewing
			// 
			this.m_SingleImageViewing.AutoSize = true;
			this.m_SingleImageViewing.BackColor = System.Drawing.Color.Transparent;
			// 
			// 
			// 
			this.m_SingleImageViewing.BackgroundStyle.Class = "";
			this.m_SingleImageViewing.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.m_SingleImageViewing.FocusCuesEnabled = false;
			this.m_SingleImageViewing.Location = new System.Drawing.Point(8, 64);
			this.m_SingleImageViewing.Name = "m_SingleImageViewing";
			this.m_SingleImageViewing.Size = new System.Drawing.Size(128, 15);
			this.m_SingleImageViewing.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
			this.m_SingleImageViewing.TabIndex = 3;
			this.m_SingleImageViewing.Text = "Single Image Viewing";
			this.m_ToolTip.SetToolTip(this.m_SingleImageViewing, "Only every view one image at a time (can speed up slower computers)");
			// 
			// m_UseEXIFRotation
			// 
			this.m_UseEXIFRotation.AutoSize = true;
			this.m_UseEXIFRotation.BackColor = System.Drawing.Color.Transparent;
			// 
			// 
			// 
			this.m_UseEXIFRotation.BackgroundStyle.Class = "";
			this.m_UseEXIFRotation.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.m_UseEXIFRotation.FocusCuesEnabled = false;
			this.m_UseEXIFRotation.Location = new System.Drawing.Point(8, 84);
			this.m_UseEXIFRotation.Name = "m_UseEXIFRotation";
			this.m_UseEXIFRotation.Size = new System.Drawing.Size(126, 15);
			this.m_UseEXIFRotation.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
			this.m_UseEXIFRotation.TabIndex = 4;
			this.m_UseEXIFRotation.Text = "Use EXIF Orientation";
			this.m_ToolTip.SetToolTip(this.m_UseEXIFRotation, "Display images according to the orientation stored in their EXIF data");
			// 
			// m_ManualSlideShow
			// 
			this.m_ManualSlideShow.AutoSize = true;
			this.m_ManualSlideShow.BackColor = System.Drawing.Color.Transparent;
			// 
			// 
			// 
			this.m_ManualSlideShow.BackgroundStyle.Class = "";
			this.m_ManualSlideShow.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.m_ManualSlideShow.FocusCuesEnabled = false;
			this.m_ManualSlideShow.Location = new System.Drawing.Point(8, 48);
			this.m_ManualSlideShow.Name = "m_ManualSlideShow";
			this.m_ManualSlideShow.Size = new System.Drawing.Size(97, 15);
			this.m_ManualSlideShow.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
			this.m_ManualSlideShow.TabIndex = 5;
			this.m_ManualSlideShow.Text = "Manual Control";
			this.m_ToolTip.SetToolTip(this.m_ManualSlideShow, "Manual, user controlled image navigation instead of time-based loading");
			// 
			// m_ColourManagementPrompt
			// 
			this.m_ColourManagementPrompt.AutoSize = true;
			this.m_ColourManagementPrompt.BackColor = System.Drawing.Color.Transparent;
			// 
			// 
			// 
			this.m_ColourManagementPrompt.BackgroundStyle.Class = "";
			this.m_ColourManagementPrompt.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.m_ColourManagementPrompt.FocusCuesEnabled = false;
			this.m_ColourManagementPrompt.Location = new System.Drawing.Point(8, 24);
			this.m_ColourManagementPrompt.Name = "m_ColourManagementPrompt";
			this.m_ColourManagementPrompt.Size = new System.Drawing.Size(210, 15);
			this.m_ColourManagementPrompt.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
			this.m_ColourManagementPrompt.TabIndex = 4;
			this.m_ColourManagementPrompt.Text = "For Colour Management When Editing";
			this.m_ToolTip.SetToolTip(this.m_ColourManagementPrompt, "Prompt for colour management switch when editing an image in a way that would ben" +
					"efit from it");
			// 
			// m_UseMediaKeys
			// 
			this.m_UseMediaKeys.AutoSize = true;
			this.m_UseMediaKeys.BackColor = System.Drawing.Color.Transparent;
			// 
			// 
			// 
			this.m_UseMediaKeys.BackgroundStyle.Class = "";
			this.m_UseMediaKeys.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.m_UseMediaKeys.FocusCuesEnabled = false;
			this.m_UseMediaKeys.Location = new System.Drawing.Point(8, 104);
			this.m_UseMediaKeys.Name = "m_UseMediaKeys";
			this.m_UseMediaKeys.Size = new System.Drawing.Size(144, 15);
			this.m_UseMediaKeys.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
			this.m_UseMediaKeys.TabIndex = 5;
			this.m_UseMediaKeys.Text = "Browse With Media Keys";
			this.m_ToolTip.SetToolTip(this.m_UseMediaKeys, "Browse through images when using the media keys on your keyboard");
			// 
			// m_PNGPrompt
			// 
			this.m_PNGPrompt.AutoSize = true;
			this.m_PNGPrompt.BackColor = System.Drawing.Color.Transparent;
			// 
			// 
			// 
			this.m_PNGPrompt.BackgroundStyle.Class = "";
			this.m_PNGPrompt.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.m_PNGPrompt.FocusCuesEnabled = false;
			this.m_PNGPrompt.Location = new System.Drawing.Point(8, 104);
			this.m_PNGPrompt.Name = "m_PNGPrompt";
			this.m_PNGPrompt.Size = new System.Drawing.Size(196, 15);
			this.m_PNGPrompt.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
			this.m_PNGPrompt.TabIndex = 5;
			this.m_PNGPrompt.Text = "For PNG File Options When Saving";
			this.m_ToolTip.SetToolTip(this.m_PNGPrompt, "Prompt for PNG file format options when saving an image in that format");
			// 
			// label3
			// 
			this.label3.BackColor = System.Drawing.Color.Transparent;
			// 
			// 
			// 
			this.label3.BackgroundStyle.Class = "";
			this.label3.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.label3.Location = new System.Drawing.Point(4, 20);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(40, 16);
			this.label3.TabIndex = 1;
			this.label3.Text = "Short";
			this.label3.TextAlignment = System.Drawing.StringAlignment.Far;
			// 
			// label4
			// 
			this.label4.BackColor = System.Drawing.Color.Transparent;
			// 
			// 
			// 
			this.label4.BackgroundStyle.Class = "";
			this.label4.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.label4.Location = new System.Drawing.Point(236, 20);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(40, 16);
			this.label4.TabIndex = 3;
			this.label4.Text = "Long";
			// 
			// label6
			// 
			this.label6.BackColor = System.Drawing.Color.Transparent;
			// 
			// 
			// 
			this.label6.BackgroundStyle.Class = "";
			this.label6.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.label6.Location = new System.Drawing.Point(4, 20);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(40, 16);
			this.label6.TabIndex = 1;
			this.label6.Text = "Short";
			this.label6.TextAlignment = System.Drawing.StringAlignment.Far;
			// 
			// label7
			// 
			this.label7.BackColor = System.Drawing.Color.Transparent;
			// 
			// 
			// 
			this.label7.BackgroundStyle.Class = "";
			this.label7.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.label7.Location = new System.Drawing.Point(236, 20);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(40, 16);
			this.label7.TabIndex = 3;
			this.label7.Text = "Long";
			// 
			// m_Assocations
			// 
			this.m_Assocations.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.m_Assocations.CallBasePaintBackground = true;
			this.m_Assocations.FocusCuesEnabled = false;
			this.m_Assocations.Location = new System.Drawing.Point(612, 72);
			this.m_Assocations.Name = "m_Assocations";
			this.m_Assocations.Size = new System.Drawing.Size(96, 24);
			this.m_Assocations.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
			this.m_Assocations.TabIndex = 6;
			this.m_Assocations.Text = "File Types";
			this.m_Assocations.Click += new System.EventHandler(this.m_Assocations_Click);
			// 
			// m_GeneralGroup
			// 
			this.m_GeneralGroup.BackColor = System.Drawing.Color.Transparent;
			this.m_GeneralGroup.CanvasColor = System.Drawing.SystemColors.Control;
			this.m_GeneralGroup.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
			this.m_GeneralGroup.Controls.Add(this.m_UseMediaKeys);
			this.m_GeneralGroup.Controls.Add(this.m_ShowSplashScreen);
			this.m_GeneralGroup.Controls.Add(this.m_UseEXIFRotation);
			this.m_GeneralGroup.Controls.Add(this.m_QualityOverSpeed);
			this.m_GeneralGroup.Controls.Add(this.m_SingleImageViewing);
			this.m_GeneralGroup.Controls.Add(this.m_BrightnessForHistograms);
			this.m_GeneralGroup.Location = new System.Drawing.Point(16, 16);
			this.m_GeneralGroup.Name = "m_GeneralGroup";
			this.m_GeneralGroup.Size = new System.Drawing.Size(284, 172);
			// 
			// 
			// 
			this.m_GeneralGroup.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
			this.m_GeneralGroup.Style.BackColorGradientAngle = 90;
			this.m_GeneralGroup.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
			this.m_GeneralGroup.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
			this.m_GeneralGroup.Style.BorderBottomWidth = 1;
			this.m_GeneralGroup.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
			this.m_GeneralGroup.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
			this.m_GeneralGroup.Style.BorderLeftWidth = 1;
			this.m_GeneralGroup.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
			this.m_GeneralGroup.Style.BorderRightWidth = 1;
			this.m_GeneralGroup.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
			this.m_GeneralGroup.Style.BorderTopWidth = 1;
			this.m_GeneralGroup.Style.Class = "";
			this.m_GeneralGroup.Style.CornerDiameter = 4;
			this.m_GeneralGroup.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
			this.m_GeneralGroup.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
			this.m_GeneralGroup.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
			this.m_GeneralGroup.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
			// 
			// 
			// 
			this.m_GeneralGroup.StyleMouseDown.Class = "";
			this.m_GeneralGroup.StyleMouseDown.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			// 
			// 
			// 
			this.m_GeneralGroup.StyleMouseOver.Class = "";
			this.m_GeneralGroup.StyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.m_GeneralGroup.TabIndex = 7;
			this.m_GeneralGroup.Text = "General";
			// 
			// m_PromptsGroup
			// 
			this.m_PromptsGroup.CanvasColor = System.Drawing.SystemColors.Control;
			this.m_PromptsGroup.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
			this.m_PromptsGroup.Controls.Add(this.m_TGAPrompt);
			this.m_PromptsGroup.Controls.Add(this.m_PNGPrompt);
			this.m_PromptsGroup.Controls.Add(this.m_ColourManagementPrompt);
			this.m_PromptsGroup.Controls.Add(this.m_RAWPrompt);
			this.m_PromptsGroup.Controls.Add(this.m_JPGPrompt);
			this.m_PromptsGroup.Controls.Add(this.m_AutoSave);
			this.m_PromptsGroup.Controls.Add(this.m_DDSPrompt);
			this.m_PromptsGroup.Location = new System.Drawing.Point(312, 16);
			this.m_PromptsGroup.Name = "m_PromptsGroup";
			this.m_PromptsGroup.Size = new System.Drawing.Size(284, 172);
			// 
			// 
			// 
			this.m_PromptsGroup.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
			this.m_PromptsGroup.Style.BackColorGradientAngle = 90;
			this.m_PromptsGroup.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
			this.m_PromptsGroup.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
			this.m_PromptsGroup.Style.BorderBottomWidth = 1;
			this.m_PromptsGroup.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
			this.m_PromptsGroup.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
			this.m_PromptsGroup.Style.BorderLeftWidth = 1;
			this.m_PromptsGroup.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
			this.m_PromptsGroup.Style.BorderRightWidth = 1;
			this.m_PromptsGroup.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
			this.m_PromptsGroup.Style.BorderTopWidth = 1;
			this.m_PromptsGroup.Style.Class = "";
			this.m_PromptsGroup.Style.CornerDiameter = 4;
			this.m_PromptsGroup.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
			this.m_PromptsGroup.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
			this.m_PromptsGroup.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
			this.m_PromptsGroup.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
			// 
			// 
			// 
			this.m_PromptsGroup.StyleMouseDown.Class = "";
			this.m_PromptsGroup.StyleMouseDown.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			// 
			// 
			// 
			this.m_PromptsGroup.StyleMouseOver.Class = "";
			this.m_PromptsGroup.StyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.m_PromptsGroup.TabIndex = 8;
			this.m_PromptsGroup.Text = "User Prompts";
			// 
			// m_ThumbnailsGroup
			// 
			this.m_ThumbnailsGroup.CanvasColor = System.Drawing.SystemColors.Control;
			this.m_ThumbnailsGroup.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
			this.m_ThumbnailsGroup.Controls.Add(this.m_RemoveThumbnails);
			this.m_ThumbnailsGroup.Controls.Add(this.m_CompactThumbnails);
			this.m_ThumbnailsGroup.Controls.Add(this.label4);
			this.m_ThumbnailsGroup.Controls.Add(this.label3);
			this.m_ThumbnailsGroup.Controls.Add(this.m_ThumbnailTime);
			this.m_ThumbnailsGroup.Location = new System.Drawing.Point(16, 200);
			this.m_ThumbnailsGroup.Name = "m_ThumbnailsGroup";
			this.m_ThumbnailsGroup.Size = new System.Drawing.Size(284, 96);
			// 
			// 
			// 
			this.m_ThumbnailsGroup.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
			this.m_ThumbnailsGroup.Style.BackColorGradientAngle = 90;
			this.m_ThumbnailsGroup.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
			this.m_ThumbnailsGroup.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
			this.m_ThumbnailsGroup.Style.BorderBottomWidth = 1;
			this.m_ThumbnailsGroup.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
			this.m_ThumbnailsGroup.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
			this.m_ThumbnailsGroup.Style.BorderLeftWidth = 1;
			this.m_ThumbnailsGroup.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
			this.m_ThumbnailsGroup.Style.BorderRightWidth = 1;
			this.m_ThumbnailsGroup.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
			this.m_ThumbnailsGroup.Style.BorderTopWidth = 1;
			this.m_ThumbnailsGroup.Style.Class = "";
			this.m_ThumbnailsGroup.Style.CornerDiameter = 4;
			this.m_ThumbnailsGroup.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
			this.m_ThumbnailsGroup.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
			this.m_ThumbnailsGroup.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
			this.m_ThumbnailsGroup.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
			// 
			// 
			// 
			this.m_ThumbnailsGroup.StyleMouseDown.Class = "";
			this.m_ThumbnailsGroup.StyleMouseDown.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			// 
			// 
			// 
			this.m_ThumbnailsGroup.StyleMouseOver.Class = "";
			this.m_ThumbnailsGroup.StyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.m_ThumbnailsGroup.TabIndex = 9;
			this.m_ThumbnailsGroup.Text = "Thumbnails";
			// 
			// m_SlideshowGroup
			// 
			this.m_SlideshowGroup.CanvasColor = System.Drawing.SystemColors.Control;
			this.m_SlideshowGroup.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
			this.m_SlideshowGroup.Controls.Add(this.m_ManualSlideShow);
			this.m_SlideshowGroup.Controls.Add(this.label6);
			this.m_SlideshowGroup.Controls.Add(this.m_LoopSlideShow);
			this.m_SlideshowGroup.Controls.Add(this.m_SlideShowTime);
			this.m_SlideshowGroup.Controls.Add(this.label7);
			this.m_SlideshowGroup.Location = new System.Drawing.Point(312, 200);
			this.m_SlideshowGroup.Name = "m_SlideshowGroup";
			this.m_SlideshowGroup.Size = new System.Drawing.Size(284, 96);
			// 
			// 
			// 
			this.m_SlideshowGroup.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
			this.m_SlideshowGroup.Style.BackColorGradientAngle = 90;
			this.m_SlideshowGroup.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
			this.m_SlideshowGroup.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
			this.m_SlideshowGroup.Style.BorderBottomWidth = 1;
			this.m_SlideshowGroup.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
			this.m_SlideshowGroup.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
			this.m_SlideshowGroup.Style.BorderLeftWidth = 1;
			this.m_SlideshowGroup.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
			this.m_SlideshowGroup.Style.BorderRightWidth = 1;
			this.m_SlideshowGroup.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
			this.m_SlideshowGroup.Style.BorderTopWidth = 1;
			this.m_SlideshowGroup.Style.Class = "";
			this.m_SlideshowGroup.Style.CornerDiameter = 4;
			this.m_SlideshowGroup.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
			this.m_SlideshowGroup.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
			this.m_SlideshowGroup.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
			this.m_SlideshowGroup.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
			// 
			// 
			// 
			this.m_SlideshowGroup.StyleMouseDown.Class = "";
			this.m_SlideshowGroup.StyleMouseDown.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			// 
			// 
			// 
			this.m_SlideshowGroup.StyleMouseOver.Class = "";
			this.m_SlideshowGroup.StyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.m_SlideshowGroup.TabIndex = 10;
			this.m_SlideshowGroup.Text = "Slideshow";
			// 
			// m_TGAPrompt
			// 
			this.m_TGAPrompt.AutoSize = true;
			this.m_TGAPrompt.BackColor = System.Drawing.Color.Transparent;
			// 
			// 
			// 
			this.m_TGAPrompt.BackgroundStyle.Class = "";
			this.m_TGAPrompt.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.m_TGAPrompt.FocusCuesEnabled = false;
			this.m_TGAPrompt.Location = new System.Drawing.Point(8, 124);
			this.m_TGAPrompt.Name = "m_TGAPrompt";
			this.m_TGAPrompt.Size = new System.Drawing.Size(194, 15);
			this.m_TGAPrompt.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
			this.m_TGAPrompt.TabIndex = 6;
			this.m_TGAPrompt.Text = "For TGA File Options When Saving";
			this.m_ToolTip.SetToolTip(this.m_TGAPrompt, "Prompt for TGA file format options when saving an image in that format");
			// 
			// ImaginaPreferences
			// 
			this.AcceptButton = this.m_OK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.m_Cancel;
			this.ClientSize = new System.Drawing.Size(725, 313);
			this.ControlBox = false;
			this.Controls.Add(this.m_SlideshowGroup);
			this.Controls.Add(this.m_ThumbnailsGroup);
			this.Controls.Add(this.m_PromptsGroup);
			this.Controls.Add(this.m_GeneralGroup);
			this.Controls.Add(this.m_Assocations);
			this.Controls.Add(this.m_Cancel);
			this.Controls.Add(this.m_OK);
			this.DoubleBuffered = true;
			this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MinimizeBox = false;
			this.Name = "ImaginaPreferences";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Options";
			this.m_GeneralGroup.ResumeLayout(false);
			this.m_GeneralGroup.PerformLayout();
			this.m_PromptsGroup.ResumeLayout(false);
			this.m_PromptsGroup.PerformLayout();
			this.m_ThumbnailsGroup.ResumeLayout(false);
			this.m_SlideshowGroup.ResumeLayout(false);
			this.m_SlideshowGroup.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// OK selected
		/// </summary>
		private void m_OK_Click(object sender, System.EventArgs e)
		{
            // Copies every control back into the shared state; nothing reaches storage until the
            // Commit call further down.
            m_PersistentState.m_Preferences.m_SlideShowTime = m_SlideShowTime.Value;
            m_PersistentState.m_Preferences.m_ThumbnailTime = m_ThumbnailTime.Value;
            m_PersistentState.m_Preferences.m_ManualSlideShow = m_ManualSlideShow.Checked;
            m_PersistentState.m_Preferences.m_LoopSlideShow = m_LoopSlideShow.Checked;
            m_PersistentState.m_Preferences.m_QualityOverSpeed = m_QualityOverSpeed.Checked;
            m_PersistentState.m_Preferences.m_BrightnessForHistograms = m_BrightnessForHistograms.Checked;
			m_PersistentState.m_Preferences.m_SingleImageViewing = m_SingleImageViewing.Checked;
            m_PersistentState.m_Preferences.m_UseEXIFRotation = m_UseEXIFRotation.Checked;
			m_PersistentState.m_Preferences.m_ShowSplashScreen = m_ShowSplashScreen.Checked;
			m_PersistentState.m_Preferences.m_UseMediaKeys = m_UseMediaKeys.Checked;
			// Each prompt sets both its DontAsk flag and its DontAskTemporarily partner to the
			// same value. Re-checking a prompt here therefore clears both flags, not just the
			// permanent one.
			m_PersistentState.m_DontAskRaw = !m_RAWPrompt.Checked;
			m_PersistentState.m_DontAskTemporarilyRaw = !m_RAWPrompt.Checked;
			m_PersistentState.m_DontAskSave = !m_AutoSave.Checked;
			m_PersistentState.m_DontAskTemporarilySave = !m_AutoSave.Checked;
			m_PersistentState.m_DDSFileOptions.m_DontAsk = !m_DDSPrompt.Checked;
			m_PersistentState.m_DDSFileOptions.m_DontAskTemporarily = !m_DDSPrompt.Checked;
			m_PersistentState.m_JPGFileOptions.m_DontAsk = !m_JPGPrompt.Checked;
			m_PersistentState.m_JPGFileOptions.m_DontAskTemporarily = !m_JPGPrompt.Checked;
			m_PersistentState.m_PNGFileOptions.m_DontAsk = !m_PNGPrompt.Checked;
			m_PersistentState.m_PNGFileOptions.m_DontAskTemporarily = !m_PNGPrompt.Checked;
			m_PersistentState.m_TGAFileOptions.m_DontAsk = !m_TGAPrompt.Checked;
			m_PersistentState.m_TGAFileOptions.m_DontAskTemporarily = !m_TGAPrompt.Checked;
			m_PersistentState.m_DontAskColourManage = !m_ColourManagementPrompt.Checked;
			m_PersistentState.m_DontAskTemporarilyColourManage = !m_ColourManagementPrompt.Checked;

			//
			// Additional checks
			//
            if (m_PersistentState.m_Preferences.m_UseEXIFRotation && !m_PersistentState.m_Preferences.m_GeneratedEXIFRotation)
            {
                // This runs when EXIF rotation is on but m_GeneratedEXIFRotation is still false.
                // It happens once, because the flag is set to true after the thumbnails are
                // destroyed and is saved by the Commit below.
                MessageBox.Show("Thumbnails will need to be regenerated for EXIF orientation data to be used correctly. This will take place automatically when you press OK.", "Confirmation", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                // The form stays disabled while thumbnails are destroyed. It is not re-enabled
                // afterwards because the method ends by closing the form.
                Enabled = false;

                // Regenerate thumbnails
                ImageManipulation.StartWorking();
                // ImageThumbnails is checked before each call because it can be null, in which
                // case that step is skipped. The store is paused before the destroy and resumed
                // after it, in that order.
                if (ImaginaWorkspace.Instance.ImageThumbnails != null) ImaginaWorkspace.Instance.ImageThumbnails.Pause(true);
                if (ImaginaWorkspace.Instance.ImageThumbnails != null) ImaginaWorkspace.Instance.ImageThumbnails.DestroyThumbnails();
                if (ImaginaWorkspace.Instance.ImageThumbnails != null) ImaginaWorkspace.Instance.ImageThumbnails.Pause(false);
                ImageManipulation.FinishWorking();

                // Mark the option as having been set
                m_PersistentState.m_Preferences.m_GeneratedEXIFRotation = true;
            }

			//
			// Save it all
			//
			m_PersistentState.Commit( false );

			//
			// Completed
			//
			DialogResult = DialogResult.OK;
			// DialogResult is set before Close, so a caller using ShowDialog receives OK only
			// after the state has been committed.
			Close();
		}

		/// <summary>
		/// Cancel selected
		/// </summary>
		private void m_Cancel_Click(object sender, System.EventArgs e)
		{
			// Nothing is written back, so any changes made to the checkboxes and sliders are
			// dropped. Thumbnail actions already taken are not undone.
			DialogResult = DialogResult.Cancel;
			Close();
		}

		/// <summary>
		/// Compact the thumbnails
		/// </summary>
		private void m_CompactThumbnails_Click(object sender, System.EventArgs e)
		{
			// The form is disabled for the length of the compaction and enabled again before the
			// confirmation box appears.
			Enabled = false;
			ImageManipulation.StartWorking();
            // The same null-guarded pause, act, resume order as on the OK path. The compaction
            // runs only while the store is paused.
            if (ImaginaWorkspace.Instance.ImageThumbnails != null) ImaginaWorkspace.Instance.ImageThumbnails.Pause(true);
            if (ImaginaWorkspace.Instance.ImageThumbnails != null) ImaginaWorkspace.Instance.ImageThumbnails.CompactThumbnails();
            if (ImaginaWorkspace.Instance.ImageThumbnails != null) ImaginaWorkspace.Instance.ImageThumbnails.Pause(false);
			// The compaction time goes on the workspace's persistent state, not directly through
			// m_PersistentState, and this handler does not commit it.
			ImaginaWorkspace.Instance.PersistentState().m_ThumbnailsCompacted = DateTime.Now;
			ImageManipulation.FinishWorking();
			Enabled = true;
			MessageBox.Show("The thumbnails have now been compacted, removing any extraneous data.", "Confirmation", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
		}

		/// <summary>
		/// Remove the thumbnails
		/// </summary>
		private void m_RemoveThumbnails_Click(object sender, System.EventArgs e)
		{
			// Destroying happens only when the user answers Yes; any other answer leaves the
			// thumbnails untouched.
			if(MessageBox.Show("Are you sure that you want to destroy all of the thumbnails?", "Question", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
			{
				// The steps match the compact handler: disable the form, start working, pause,
				// destroy, resume, finish, then re-enable before confirming.
				Enabled = false;
				ImageManipulation.StartWorking();
                if (ImaginaWorkspace.Instance.ImageThumbnails != null) ImaginaWorkspace.Instance.ImageThumbnails.Pause(true);
                if (ImaginaWorkspace.Instance.ImageThumbnails != null) ImaginaWorkspace.Instance.ImageThumbnails.DestroyThumbnails();
                if (ImaginaWorkspace.Instance.ImageThumbnails != null) ImaginaWorkspace.Instance.ImageThumbnails.Pause(false);
				ImageManipulation.FinishWorking();
				Enabled = true;
				// The confirmation is shown only after FinishWorking and after the form is enabled
				// again, so the user can act on the dialog straight away.
				MessageBox.Show("The thumbnails have now been destroyed, ready to be regenerated when next viewed.", "Confirmation", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			}
		}
		
		/// <summary>
		/// Edit file type associations
		/// </summary>
		private void m_Assocations_Click(object sender, System.EventArgs e)
		{
			(new ImaginaAssociations(0, ImaginaWorkspace.Instance.PersistentState(), false)).ShowDialog(this);

			//
			// Apply associations to any images that are loaded
			//
			ImaginaWorkspace.Instance.UpdateFileNames();
		}
	}
}
