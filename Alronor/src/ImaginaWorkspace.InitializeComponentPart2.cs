namespace Alronor {
    /// <summary>
    /// Imagina Workspace
    /// </summary>
    public sealed partial class ImaginaWorkspace {
        private void InitializeComponentPart2() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ImaginaWorkspace));
            // 
            // m_FilterZoomingOut
            // 
            this.m_SuperTooltip.SetSuperTooltip(this.m_FilterZoomingOut, new DevComponents.DotNetBar.SuperTooltipInfo("Filter Zooming Out", "", "Filter (smooth) your images when displaying them smaller than actual size.", null, null, DevComponents.DotNetBar.eTooltipColor.Lemon));
            this.m_FilterZoomingOut.Text = "Filter Zooming Out";
            this.m_FilterZoomingOut.CheckedChanged += new DevComponents.DotNetBar.CheckBoxChangeEventHandler(this.FilterZoomingOut);
            // 
            // m_RibbonBarChannels
            // 
            // 
            // 
            // 
            this.m_RibbonBarChannels.AutoOverflowEnabled = true;
            this.m_RibbonBarChannels.BackgroundMouseOverStyle.Class = "";
            this.m_RibbonBarChannels.BackgroundMouseOverStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.m_RibbonBarChannels.BackgroundStyle.Class = "";
            this.m_RibbonBarChannels.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.m_RibbonBarChannels.ContainerControlProcessDialogKey = true;
            this.m_RibbonBarChannels.Dock = System.Windows.Forms.DockStyle.Left;
            this.m_RibbonBarChannels.Items.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.m_ContainerChannels1});
            this.m_RibbonBarChannels.LicenseKey = "F962CEC7-CD8F-4911-A9E9-CAB39962FC1F";
            this.m_RibbonBarChannels.Location = new System.Drawing.Point(417, 0);
            this.m_RibbonBarChannels.Name = "m_RibbonBarChannels";
            this.m_RibbonBarChannels.Size = new System.Drawing.Size(82, 93);
            this.m_RibbonBarChannels.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.m_RibbonBarChannels.TabIndex = 3;
            this.m_RibbonBarChannels.Text = "Channels";
            // 
            // 
            // 
            this.m_RibbonBarChannels.TitleStyle.Class = "";
            this.m_RibbonBarChannels.TitleStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            // 
            // 
            // 
            this.m_RibbonBarChannels.TitleStyleMouseOver.Class = "";
            this.m_RibbonBarChannels.TitleStyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            // 
            // m_ContainerChannels1
            // 
            // 
            // 
            // 
            this.m_ContainerChannels1.BackgroundStyle.Class = "";
            this.m_ContainerChannels1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.m_ContainerChannels1.LayoutOrientation = DevComponents.DotNetBar.eOrientation.Vertical;
            this.m_ContainerChannels1.Name = "m_ContainerChannels1";
            this.m_ContainerChannels1.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.m_ButtonColourChannels,
            this.m_ButtonAlphaChannel,
            this.m_ButtonAllChannels});
            // 
            // m_ButtonColourChannels
            // 
            this.m_ButtonColourChannels.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.RadioButton;
            this.m_ButtonColourChannels.Name = "m_ButtonColourChannels";
            this.m_SuperTooltip.SetSuperTooltip(this.m_ButtonColourChannels, new DevComponents.DotNetBar.SuperTooltipInfo("Colour", "", "Show just the colour channels in your images.", null, null, DevComponents.DotNetBar.eTooltipColor.Lemon));
            this.m_ButtonColourChannels.Text = "Colour";
            this.m_ButtonColourChannels.CheckedChanged += new DevComponents.DotNetBar.CheckBoxChangeEventHandler(this.ViewColourChannels);
            // 
            // m_ButtonAlphaChannel
            // 
            this.m_ButtonAlphaChannel.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.RadioButton;
            this.m_ButtonAlphaChannel.Name = "m_ButtonAlphaChannel";
            this.m_SuperTooltip.SetSuperTooltip(this.m_ButtonAlphaChannel, new DevComponents.DotNetBar.SuperTooltipInfo("Alpha", "", "Show just the alpha channel in your images.", null, null, DevComponents.DotNetBar.eTooltipColor.Lemon));
            this.m_ButtonAlphaChannel.Text = "Alpha";
            this.m_ButtonAlphaChannel.CheckedChanged += new DevComponents.DotNetBar.CheckBoxChangeEventHandler(this.ViewAlphaChannel);
            // 
            // m_ButtonAllChannels
            // 
            this.m_ButtonAllChannels.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.RadioButton;
            this.m_ButtonAllChannels.Name = "m_ButtonAllChannels";
            this.m_SuperTooltip.SetSuperTooltip(this.m_ButtonAllChannels, new DevComponents.DotNetBar.SuperTooltipInfo("Combined", "", "Show combined colour and alpha channels in your images.", null, null, DevComponents.DotNetBar.eTooltipColor.Lemon));
            this.m_ButtonAllChannels.Text = "Combined";
            this.m_ButtonAllChannels.CheckedChanged += new DevComponents.DotNetBar.CheckBoxChangeEventHandler(this.ViewAllChannels);
            // 
            // m_RibbonBarColourManagement
            // 
            // 
            // 
            // 
            this.m_RibbonBarColourManagement.AutoOverflowEnabled = true;
            this.m_RibbonBarColourManagement.BackgroundMouseOverStyle.Class = "";
            this.m_RibbonBarColourManagement.BackgroundMouseOverStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.m_RibbonBarColourManagement.BackgroundStyle.Class = "";
            this.m_RibbonBarColourManagement.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.m_RibbonBarColourManagement.ContainerControlProcessDialogKey = true;
            this.m_RibbonBarColourManagement.DialogLauncherVisible = true;
            this.m_RibbonBarColourManagement.Dock = System.Windows.Forms.DockStyle.Left;
            this.m_RibbonBarColourManagement.Items.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.m_ContainerColourManagement1});
            this.m_RibbonBarColourManagement.LicenseKey = "F962CEC7-CD8F-4911-A9E9-CAB39962FC1F";
            this.m_RibbonBarColourManagement.Location = new System.Drawing.Point(309, 0);
            this.m_RibbonBarColourManagement.Name = "m_RibbonBarColourManagement";
            this.m_RibbonBarColourManagement.Size = new System.Drawing.Size(108, 93);
            this.m_RibbonBarColourManagement.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.m_RibbonBarColourManagement.TabIndex = 7;
            this.m_RibbonBarColourManagement.Text = "Colour Mgt.";
            // 
            // 
            // 
            this.m_RibbonBarColourManagement.TitleStyle.Class = "";
            this.m_RibbonBarColourManagement.TitleStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            // 
            // 
            // 
            this.m_RibbonBarColourManagement.TitleStyleMouseOver.Class = "";
            this.m_RibbonBarColourManagement.TitleStyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.m_RibbonBarColourManagement.LaunchDialog += new System.EventHandler(this.m_RibbonBarColourManagement_LaunchDialog);
            // 
            // m_ContainerColourManagement1
            // 
            // 
            // 
            // 
            this.m_ContainerColourManagement1.BackgroundStyle.Class = "";
            this.m_ContainerColourManagement1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.m_ContainerColourManagement1.LayoutOrientation = DevComponents.DotNetBar.eOrientation.Vertical;
            this.m_ContainerColourManagement1.Name = "m_ContainerColourManagement1";
            this.m_ContainerColourManagement1.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.m_ButtonViewColourManagementOff,
            this.m_ButtonViewColourManagementNormalQuality,
            this.m_ButtonViewColourManagementHighQuality});
            // 
            // m_ButtonViewColourManagementOff
            // 
            this.m_ButtonViewColourManagementOff.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.RadioButton;
            this.m_ButtonViewColourManagementOff.Name = "m_ButtonViewColourManagementOff";
            this.m_SuperTooltip.SetSuperTooltip(this.m_ButtonViewColourManagementOff, new DevComponents.DotNetBar.SuperTooltipInfo("Off", "", "Use no colour management to view your images.", null, null, DevComponents.DotNetBar.eTooltipColor.Lemon));
            this.m_ButtonViewColourManagementOff.Text = "Off";
            this.m_ButtonViewColourManagementOff.CheckedChanged += new DevComponents.DotNetBar.CheckBoxChangeEventHandler(this.DoViewColourManagementOff);
            // 
            // m_ButtonViewColourManagementNormalQuality
            // 
            this.m_ButtonViewColourManagementNormalQuality.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.RadioButton;
            this.m_ButtonViewColourManagementNormalQuality.Name = "m_ButtonViewColourManagementNormalQuality";
            this.m_SuperTooltip.SetSuperTooltip(this.m_ButtonViewColourManagementNormalQuality, new DevComponents.DotNetBar.SuperTooltipInfo("Standard Settings", "", "Use standard quality colour management settings to view your images.", null, null, DevComponents.DotNetBar.eTooltipColor.Lemon));
            this.m_ButtonViewColourManagementNormalQuality.Text = "Standard Settings";
            this.m_ButtonViewColourManagementNormalQuality.CheckedChanged += new DevComponents.DotNetBar.CheckBoxChangeEventHandler(this.DoViewColourManagementNormalQuality);
            // 
            // m_ButtonViewColourManagementHighQuality
            // 
            this.m_ButtonViewColourManagementHighQuality.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.RadioButton;
            this.m_ButtonViewColourManagementHighQuality.Name = "m_ButtonViewColourManagementHighQuality";
            this.m_SuperTooltip.SetSuperTooltip(this.m_ButtonViewColourManagementHighQuality, new DevComponents.DotNetBar.SuperTooltipInfo("Custom Settings", "", "Use custom colour management settings to view your images.", null, null, DevComponents.DotNetBar.eTooltipColor.Lemon));
            this.m_ButtonViewColourManagementHighQuality.Text = "Custom Settings";
            this.m_ButtonViewColourManagementHighQuality.CheckedChanged += new DevComponents.DotNetBar.CheckBoxChangeEventHandler(this.DoViewColourManagementHighQuality);
            // 
            // m_RibbonBarThumbnails
            // 
            // 
            // 
            // 
            this.m_RibbonBarThumbnails.AutoOverflowEnabled = true;
            this.m_RibbonBarThumbnails.BackgroundMouseOverStyle.Class = "";
            this.m_RibbonBarThumbnails.BackgroundMouseOverStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.m_RibbonBarThumbnails.BackgroundStyle.Class = "";
            this.m_RibbonBarThumbnails.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.m_RibbonBarThumbnails.ContainerControlProcessDialogKey = true;
            this.m_RibbonBarThumbnails.Dock = System.Windows.Forms.DockStyle.Left;
            this.m_RibbonBarThumbnails.Items.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.m_ContainerThumbnails1});
            this.m_RibbonBarThumbnails.LicenseKey = "F962CEC7-CD8F-4911-A9E9-CAB39962FC1F";
            this.m_RibbonBarThumbnails.Location = new System.Drawing.Point(169, 0);
            this.m_RibbonBarThumbnails.Name = "m_RibbonBarThumbnails";
            this.m_RibbonBarThumbnails.Size = new System.Drawing.Size(140, 93);
            this.m_RibbonBarThumbnails.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.m_RibbonBarThumbnails.TabIndex = 9;
            this.m_RibbonBarThumbnails.Text = "Thumbnails";
            // 
            // 
            // 
            this.m_RibbonBarThumbnails.TitleStyle.Class = "";
            this.m_RibbonBarThumbnails.TitleStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            // 
            // 
            // 
            this.m_RibbonBarThumbnails.TitleStyleMouseOver.Class = "";
            this.m_RibbonBarThumbnails.TitleStyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            // 
            // m_ContainerThumbnails1
            // 
            // 
            // 
            // 
            this.m_ContainerThumbnails1.BackgroundStyle.Class = "";
            this.m_ContainerThumbnails1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.m_ContainerThumbnails1.LayoutOrientation = DevComponents.DotNetBar.eOrientation.Vertical;
            this.m_ContainerThumbnails1.Name = "m_ContainerThumbnails1";
            this.m_ContainerThumbnails1.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.m_MenuViewThumbnailsOff,
            this.m_MenuViewThumbnailsNavigating,
            this.m_MenuViewThumbnailsAlways});
            // 
            // m_MenuViewThumbnailsOff
            // 
            this.m_MenuViewThumbnailsOff.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.RadioButton;
            this.m_MenuViewThumbnailsOff.Name = "m_MenuViewThumbnailsOff";
            this.m_SuperTooltip.SetSuperTooltip(this.m_MenuViewThumbnailsOff, new DevComponents.DotNetBar.SuperTooltipInfo("Hide", "", "Hide thumbnails.", null, null, DevComponents.DotNetBar.eTooltipColor.Lemon));
            this.m_MenuViewThumbnailsOff.Text = "Hide";
            this.m_MenuViewThumbnailsOff.CheckedChanged += new DevComponents.DotNetBar.CheckBoxChangeEventHandler(this.DoViewThumbnailsOff);
            // 
            // m_MenuViewThumbnailsNavigating
            // 
            this.m_MenuViewThumbnailsNavigating.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.RadioButton;
            this.m_MenuViewThumbnailsNavigating.Name = "m_MenuViewThumbnailsNavigating";
            this.m_SuperTooltip.SetSuperTooltip(this.m_MenuViewThumbnailsNavigating, new DevComponents.DotNetBar.SuperTooltipInfo("Show When Browsing", "", "Show thumbnails only when browsing through your images.", null, null, DevComponents.DotNetBar.eTooltipColor.Lemon));
            this.m_MenuViewThumbnailsNavigating.Text = "Show When Browsing";
            this.m_MenuViewThumbnailsNavigating.CheckedChanged += new DevComponents.DotNetBar.CheckBoxChangeEventHandler(this.DoViewThumbnailsBrowsing);
            // 
            // m_MenuViewThumbnailsAlways
            // 
            this.m_MenuViewThumbnailsAlways.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.RadioButton;
            this.m_MenuViewThumbnailsAlways.Name = "m_MenuViewThumbnailsAlways";
            this.m_SuperTooltip.SetSuperTooltip(this.m_MenuViewThumbnailsAlways, new DevComponents.DotNetBar.SuperTooltipInfo("Show Always", "", "Permanently show thumbnails.", null, null, DevComponents.DotNetBar.eTooltipColor.Lemon));
            this.m_MenuViewThumbnailsAlways.Text = "Show Always";
            this.m_MenuViewThumbnailsAlways.CheckedChanged += new DevComponents.DotNetBar.CheckBoxChangeEventHandler(this.DoViewThumbnailsAlways);
            // 
            // m_RibbonBarViewStyle
            // 
            // 
            // 
            // 
            this.m_RibbonBarViewStyle.AutoOverflowEnabled = true;
            this.m_RibbonBarViewStyle.BackgroundMouseOverStyle.Class = "";
            this.m_RibbonBarViewStyle.BackgroundMouseOverStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.m_RibbonBarViewStyle.BackgroundStyle.Class = "";
            this.m_RibbonBarViewStyle.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.m_RibbonBarViewStyle.ContainerControlProcessDialogKey = true;
            this.m_RibbonBarViewStyle.Dock = System.Windows.Forms.DockStyle.Left;
            this.m_RibbonBarViewStyle.Items.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.m_Button2DSweep,
            this.m_Button3DDesktop,
            this.m_ButtonSlideShow});
            this.m_RibbonBarViewStyle.LicenseKey = "F962CEC7-CD8F-4911-A9E9-CAB39962FC1F";
            this.m_RibbonBarViewStyle.Location = new System.Drawing.Point(3, 0);
            this.m_RibbonBarViewStyle.Name = "m_RibbonBarViewStyle";
            this.m_RibbonBarViewStyle.Size = new System.Drawing.Size(166, 93);
            this.m_RibbonBarViewStyle.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.m_RibbonBarViewStyle.TabIndex = 4;
            this.m_RibbonBarViewStyle.Text = "Style";
            // 
            // 
            // 
            this.m_RibbonBarViewStyle.TitleStyle.Class = "";
            this.m_RibbonBarViewStyle.TitleStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            // 
            // 
            // 
            this.m_RibbonBarViewStyle.TitleStyleMouseOver.Class = "";
            this.m_RibbonBarViewStyle.TitleStyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            // 
            // m_Button2DSweep
            // 
            this.m_Button2DSweep.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.m_Button2DSweep.Image = ((System.Drawing.Image)(resources.GetObject("m_Button2DSweep.Image")));
            this.m_Button2DSweep.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
            this.m_Button2DSweep.Name = "m_Button2DSweep";
            this.m_Button2DSweep.Shortcuts.Add(DevComponents.DotNetBar.eShortcut.Ctrl2);
            this.m_SuperTooltip.SetSuperTooltip(this.m_Button2DSweep, new DevComponents.DotNetBar.SuperTooltipInfo("2D Sweep", "", "Use the 2D sweep user interface.", null, null, DevComponents.DotNetBar.eTooltipColor.Lemon));
            this.m_Button2DSweep.Text = "2D Sweep";
            this.m_Button2DSweep.Click += new System.EventHandler(this.m_MenuView2DVisuals_Click);
            // 
            // m_Button3DDesktop
            // 
            this.m_Button3DDesktop.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.m_Button3DDesktop.Image = global::Alronor.Properties.Resources.images;
            this.m_Button3DDesktop.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
            this.m_Button3DDesktop.Name = "m_Button3DDesktop";
            this.m_Button3DDesktop.Shortcuts.Add(DevComponents.DotNetBar.eShortcut.Ctrl3);
            this.m_SuperTooltip.SetSuperTooltip(this.m_Button3DDesktop, new DevComponents.DotNetBar.SuperTooltipInfo("3D Desktop", "", "Use the 3D desktop user interface.", null, null, DevComponents.DotNetBar.eTooltipColor.Lemon));
            this.m_Button3DDesktop.Text = "3D Desktop";
            this.m_Button3DDesktop.Click += new System.EventHandler(this.m_MenuView3DVisuals_Click);
            // 
            // m_ButtonSlideShow
            // 
            this.m_ButtonSlideShow.Image = global::Alronor.Properties.Resources.monitor;
            this.m_ButtonSlideShow.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
            this.m_ButtonSlideShow.Name = "m_ButtonSlideShow";
            this.m_ButtonSlideShow.Shortcuts.Add(DevComponents.DotNetBar.eShortcut.F11);
            this.m_ButtonSlideShow.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.m_SlideShowStaticFade,
            this.m_SlideShowMovingFade,
            this.m_SlideShowStaticSweep,
            this.m_SlideShowMovingSweep,
            this.m_SlideShowDesktop});
            this.m_ButtonSlideShow.SubItemsExpandWidth = 14;
            this.m_SuperTooltip.SetSuperTooltip(this.m_ButtonSlideShow, new DevComponents.DotNetBar.SuperTooltipInfo("Slideshow", "", "Play a slideshow of the images in this folder.", null, null, DevComponents.DotNetBar.eTooltipColor.Lemon));
            this.m_ButtonSlideShow.Text = "Slideshow";
            this.m_ButtonSlideShow.Click += new System.EventHandler(this.m_MenuViewSlideShow_Click);
            // 
            // m_SlideShowStaticFade
            // 
            this.m_SlideShowStaticFade.Name = "m_SlideShowStaticFade";
            this.m_SlideShowStaticFade.Text = "Static Fade";
            this.m_SlideShowStaticFade.Click += new System.EventHandler(this.m_SlideShowStaticFade_Click);
            // 
            // m_SlideShowMovingFade
            // 
            this.m_SlideShowMovingFade.Name = "m_SlideShowMovingFade";
            this.m_SlideShowMovingFade.Text = "Moving Fade";
            this.m_SlideShowMovingFade.Click += new System.EventHandler(this.m_SlideShowMovingFade_Click);
            // 
            // m_SlideShowStaticSweep
            // 
            this.m_SlideShowStaticSweep.BeginGroup = true;
            this.m_SlideShowStaticSweep.Name = "m_SlideShowStaticSweep";
            this.m_SlideShowStaticSweep.Text = "Static Sweep";
            this.m_SlideShowStaticSweep.Click += new System.EventHandler(this.m_SlideShowStaticSweep_Click);
            // 
            // m_SlideShowMovingSweep
            // 
            this.m_SlideShowMovingSweep.Name = "m_SlideShowMovingSweep";
            this.m_SlideShowMovingSweep.Text = "Moving Sweep";
            this.m_SlideShowMovingSweep.Click += new System.EventHandler(this.m_SlideShowMovingSweep_Click);
            // 
            // m_SlideShowDesktop
            // 
            this.m_SlideShowDesktop.BeginGroup = true;
            this.m_SlideShowDesktop.Name = "m_SlideShowDesktop";
            this.m_SlideShowDesktop.Text = "Desktop";
            this.m_SlideShowDesktop.Click += new System.EventHandler(this.m_SlideShowDesktop_Click);
            // 
            // m_RibbonPanelPixels
            // 
            // 
            // 
            // 
            this.m_RibbonPanelPixels.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.m_RibbonPanelPixels.Controls.Add(this.m_RibbonBarQuickFix);
            this.m_RibbonPanelPixels.Controls.Add(this.m_RibbonBarPixelFilterng);
            this.m_RibbonPanelPixels.Controls.Add(this.m_RibbonBarBrightnessColour);
            this.m_RibbonPanelPixels.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_RibbonPanelPixels.Location = new System.Drawing.Point(0, 57);
            this.m_RibbonPanelPixels.Name = "m_RibbonPanelPixels";
            this.m_RibbonPanelPixels.Padding = new System.Windows.Forms.Padding(3, 0, 3, 3);
            this.m_RibbonPanelPixels.Size = new System.Drawing.Size(837, 96);
            // 
            // 
            // 
            this.m_RibbonPanelPixels.Style.Class = "";
            this.m_RibbonPanelPixels.Style.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            // 
            // 
            // 
            this.m_RibbonPanelPixels.StyleMouseDown.Class = "";
            this.m_RibbonPanelPixels.StyleMouseDown.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            // 
            // 
            // 
            this.m_RibbonPanelPixels.StyleMouseOver.Class = "";
            this.m_RibbonPanelPixels.StyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.m_RibbonPanelPixels.TabIndex = 2;
            this.m_RibbonPanelPixels.Visible = false;
            // 
            // m_RibbonBarQuickFix
            // 
            // 
            // 
            // 
            this.m_RibbonBarQuickFix.AutoOverflowEnabled = true;
            this.m_RibbonBarQuickFix.BackgroundMouseOverStyle.Class = "";
            this.m_RibbonBarQuickFix.BackgroundMouseOverStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.m_RibbonBarQuickFix.BackgroundStyle.Class = "";
            this.m_RibbonBarQuickFix.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.m_RibbonBarQuickFix.ContainerControlProcessDialogKey = true;
            this.m_RibbonBarQuickFix.Dock = System.Windows.Forms.DockStyle.Left;
            this.m_RibbonBarQuickFix.Items.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.m_ButtonQuickFixExposure,
            this.m_ButtonQuickFixContrast});
            this.m_RibbonBarQuickFix.LicenseKey = "F962CEC7-CD8F-4911-A9E9-CAB39962FC1F";
            this.m_RibbonBarQuickFix.Location = new System.Drawing.Point(369, 0);
            this.m_RibbonBarQuickFix.Name = "m_RibbonBarQuickFix";
            this.m_RibbonBarQuickFix.Size = new System.Drawing.Size(120, 93);
            this.m_RibbonBarQuickFix.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.m_RibbonBarQuickFix.TabIndex = 3;
            this.m_RibbonBarQuickFix.Text = "Quick Fix";
            // 
            // 
            // 
            this.m_RibbonBarQuickFix.TitleStyle.Class = "";
            this.m_RibbonBarQuickFix.TitleStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            // 
            // 
            // 
            this.m_RibbonBarQuickFix.TitleStyleMouseOver.Class = "";
            this.m_RibbonBarQuickFix.TitleStyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            // 
            // m_ButtonQuickFixExposure
            // 
            this.m_ButtonQuickFixExposure.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.m_ButtonQuickFixExposure.Image = global::Alronor.Properties.Resources.exposure;
            this.m_ButtonQuickFixExposure.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
            this.m_ButtonQuickFixExposure.Name = "m_ButtonQuickFixExposure";
            this.m_SuperTooltip.SetSuperTooltip(this.m_ButtonQuickFixExposure, new DevComponents.DotNetBar.SuperTooltipInfo("Exposure", "", "Fix the exposure of the image, stretching the brightness to fit the available range.", null, null, DevComponents.DotNetBar.eTooltipColor.Lemon));
            this.m_ButtonQuickFixExposure.Text = "Exposure";
            this.m_ButtonQuickFixExposure.Click += new System.EventHandler(this.m_MenuEditQuickFixExposure_Click);
            // 
            // m_ButtonQuickFixContrast
            // 
            this.m_ButtonQuickFixContrast.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.m_ButtonQuickFixContrast.Image = ((System.Drawing.Image)(resources.GetObject("m_ButtonQuickFixContrast.Image")));
            this.m_ButtonQuickFixContrast.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
            this.m_ButtonQuickFixContrast.Name = "m_ButtonQuickFixContrast";
            this.m_SuperTooltip.SetSuperTooltip(this.m_ButtonQuickFixContrast, new DevComponents.DotNetBar.SuperTooltipInfo("Contrast", "", "Fix the contrast of the image, performing a brightness histogram equalisation operation.", null, null, DevComponents.DotNetBar.eTooltipColor.Lemon));
            this.m_ButtonQuickFixContrast.Text = "Contrast";
            this.m_ButtonQuickFixContrast.Click += new System.EventHandler(this.m_MenuEditQuickFixBrightnessDistribution_Click);
            // 
            // m_RibbonBarPixelFilterng
            // 
            // 
            // 
            // 
            this.m_RibbonBarPixelFilterng.AutoOverflowEnabled = true;
            this.m_RibbonBarPixelFilterng.BackgroundMouseOverStyle.Class = "";
            this.m_RibbonBarPixelFilterng.BackgroundMouseOverStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.m_RibbonBarPixelFilterng.BackgroundStyle.Class = "";
            this.m_RibbonBarPixelFilterng.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.m_RibbonBarPixelFilterng.ContainerControlProcessDialogKey = true;
            this.m_RibbonBarPixelFilterng.Dock = System.Windows.Forms.DockStyle.Left;
            this.m_RibbonBarPixelFilterng.Items.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.m_ButtonSmooth,
            this.m_ButtonReduceNoise});
            this.m_RibbonBarPixelFilterng.LicenseKey = "F962CEC7-CD8F-4911-A9E9-CAB39962FC1F";
            this.m_RibbonBarPixelFilterng.Location = new System.Drawing.Point(265, 0);
            this.m_RibbonBarPixelFilterng.Name = "m_RibbonBarPixelFilterng";
            this.m_RibbonBarPixelFilterng.Size = new System.Drawing.Size(104, 93);
            this.m_RibbonBarPixelFilterng.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.m_RibbonBarPixelFilterng.TabIndex = 2;
            this.m_RibbonBarPixelFilterng.Text = "Filtering";
            // 
            // 
            // 
            this.m_RibbonBarPixelFilterng.TitleStyle.Class = "";
            this.m_RibbonBarPixelFilterng.TitleStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            // 
            // 
            // 
            this.m_RibbonBarPixelFilterng.TitleStyleMouseOver.Class = "";
            this.m_RibbonBarPixelFilterng.TitleStyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            // 
            // m_ButtonSmooth
            // 
            this.m_ButtonSmooth.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.m_ButtonSmooth.Image = global::Alronor.Properties.Resources.smooth;
            this.m_ButtonSmooth.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
            this.m_ButtonSmooth.Name = "m_ButtonSmooth";
            this.m_ButtonSmooth.Shortcuts.Add(DevComponents.DotNetBar.eShortcut.CtrlM);
            this.m_SuperTooltip.SetSuperTooltip(this.m_ButtonSmooth, new DevComponents.DotNetBar.SuperTooltipInfo("Smooth", "", "Smooth the flatter areas of the image, preserving the edges to retain detail.", null, null, DevComponents.DotNetBar.eTooltipColor.Lemon));
            this.m_ButtonSmooth.Text = "Smooth";
            this.m_ButtonSmooth.Click += new System.EventHandler(this.m_MenuEditSmooth_Click);
            // 
            // m_ButtonReduceNoise
            // 
            this.m_ButtonReduceNoise.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.m_ButtonReduceNoise.Image = global::Alronor.Properties.Resources.noise;
            this.m_ButtonReduceNoise.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
            this.m_ButtonReduceNoise.Name = "m_ButtonReduceNoise";
            this.m_ButtonReduceNoise.Shortcuts.Add(DevComponents.DotNetBar.eShortcut.CtrlN);
            this.m_SuperTooltip.SetSuperTooltip(this.m_ButtonReduceNoise, new DevComponents.DotNetBar.SuperTooltipInfo("Reduce Noise", "", "Intelligently reduce the noise in the image, preserving detail with a variety of different control mechanisms.", null, null, DevComponents.DotNetBar.eTooltipColor.Lemon));
            this.m_ButtonReduceNoise.Text = "Reduce Noise";
            this.m_ButtonReduceNoise.Click += new System.EventHandler(this.m_MenuEditReduceNoise_Click);
            // 
            // m_RibbonBarBrightnessColour
            // 
            // 
            // 
            // 
            this.m_RibbonBarBrightnessColour.AutoOverflowEnabled = true;
            this.m_RibbonBarBrightnessColour.BackgroundMouseOverStyle.Class = "";
            this.m_RibbonBarBrightnessColour.BackgroundMouseOverStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.m_RibbonBarBrightnessColour.BackgroundStyle.Class = "";
            this.m_RibbonBarBrightnessColour.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.m_RibbonBarBrightnessColour.ContainerControlProcessDialogKey = true;
            this.m_RibbonBarBrightnessColour.Dock = System.Windows.Forms.DockStyle.Left;
            this.m_RibbonBarBrightnessColour.Items.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.m_ButtonDevelop,
            this.m_ButtonBrightnessContrast,
            this.m_ButtonCurves,
            this.m_ButtonColourControl,
            this.m_ButtonVintage});
            this.m_RibbonBarBrightnessColour.LicenseKey = "F962CEC7-CD8F-4911-A9E9-CAB39962FC1F";
            this.m_RibbonBarBrightnessColour.Location = new System.Drawing.Point(3, 0);
            this.m_RibbonBarBrightnessColour.Name = "m_RibbonBarBrightnessColour";
            this.m_RibbonBarBrightnessColour.Size = new System.Drawing.Size(262, 93);
            this.m_RibbonBarBrightnessColour.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.m_RibbonBarBrightnessColour.TabIndex = 0;
            this.m_RibbonBarBrightnessColour.Text = "Brightness/Colour";
            // 
            // 
            // 
            this.m_RibbonBarBrightnessColour.TitleStyle.Class = "";
            this.m_RibbonBarBrightnessColour.TitleStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            // 
            // 
            // 
            this.m_RibbonBarBrightnessColour.TitleStyleMouseOver.Class = "";
            this.m_RibbonBarBrightnessColour.TitleStyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            // 
            // m_ButtonDevelop
            // 
            this.m_ButtonDevelop.Image = ((System.Drawing.Image)(resources.GetObject("m_ButtonDevelop.Image")));
            this.m_ButtonDevelop.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
            this.m_ButtonDevelop.Name = "m_ButtonDevelop";
            this.m_ButtonDevelop.Shortcuts.Add(DevComponents.DotNetBar.eShortcut.CtrlX);
            this.m_ButtonDevelop.SubItemsExpandWidth = 14;
            this.m_SuperTooltip.SetSuperTooltip(this.m_ButtonDevelop, new DevComponents.DotNetBar.SuperTooltipInfo("Develop", "", "Change the development and exposure options for the image. Development is only applicable to high-dynamic-range or raw images. Development can only be performed before edits are made.", null, null, DevComponents.DotNetBar.eTooltipColor.Lemon));
            this.m_ButtonDevelop.Text = "Develop";
            this.m_ButtonDevelop.Click += new System.EventHandler(this.m_MenuViewExposureLevel_Click);
            // 
            // m_ButtonBrightnessContrast
            // 
            this.m_ButtonBrightnessContrast.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.m_ButtonBrightnessContrast.Image = ((System.Drawing.Image)(resources.GetObject("m_ButtonBrightnessContrast.Image")));
            this.m_ButtonBrightnessContrast.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
            this.m_ButtonBrightnessContrast.Name = "m_ButtonBrightnessContrast";
            this.m_ButtonBrightnessContrast.Shortcuts.Add(DevComponents.DotNetBar.eShortcut.CtrlG);
            this.m_SuperTooltip.SetSuperTooltip(this.m_ButtonBrightnessContrast, new DevComponents.DotNetBar.SuperTooltipInfo("Brightness / Contrast", "", "Change the brightness, contrast (global and local) and gamma of the image. You can also modify the exposure prior to adjusting any other parameters.", null, null, DevComponents.DotNetBar.eTooltipColor.Lemon));
            this.m_ButtonBrightnessContrast.Text = "Brightness Contrast";
            this.m_ButtonBrightnessContrast.Click += new System.EventHandler(this.m_ButtonBrightnessContrastGamma_Click);
            // 
            // m_ButtonCurves
            // 
            this.m_ButtonCurves.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.m_ButtonCurves.Image = ((System.Drawing.Image)(resources.GetObject("m_ButtonCurves.Image")));
            this.m_ButtonCurves.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
            this.m_ButtonCurves.Name = "m_ButtonCurves";
            this.m_ButtonCurves.Shortcuts.Add(DevComponents.DotNetBar.eShortcut.CtrlI);
            this.m_SuperTooltip.SetSuperTooltip(this.m_ButtonCurves, new DevComponents.DotNetBar.SuperTooltipInfo("Curves", "", "Flexibly transform aspects of brightness and colour of the image.", null, null, DevComponents.DotNetBar.eTooltipColor.Lemon));
            this.m_ButtonCurves.Text = "Curves";
            this.m_ButtonCurves.Click += new System.EventHandler(this.m_ButtonIllumination_Click);
            // 
            // m_ButtonColourControl
            // 
            this.m_ButtonColourControl.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.m_ButtonColourControl.Image = ((System.Drawing.Image)(resources.GetObject("m_ButtonColourControl.Image")));
            this.m_ButtonColourControl.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
            this.m_ButtonColourControl.Name = "m_ButtonColourControl";
            this.m_ButtonColourControl.Shortcuts.Add(DevComponents.DotNetBar.eShortcut.CtrlU);
            this.m_SuperTooltip.SetSuperTooltip(this.m_ButtonColourControl, new DevComponents.DotNetBar.SuperTooltipInfo("Colour Control", "", "Change the colour saturation and temperature of the image. You can also modify the hue and the red, green and blue balance of the image.", null, null, DevComponents.DotNetBar.eTooltipColor.Lemon));
            this.m_ButtonColourControl.Text = "Colour Control";
            this.m_ButtonColourControl.Click += new System.EventHandler(this.m_ButtonColourSaturation_Click);
            // 
            // m_ButtonVintage
            // 
            this.m_ButtonVintage.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.m_ButtonVintage.Image = ((System.Drawing.Image)(resources.GetObject("m_ButtonVintage.Image")));
            this.m_ButtonVintage.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
            this.m_ButtonVintage.Name = "m_ButtonVintage";
            this.m_SuperTooltip.SetSuperTooltip(this.m_ButtonVintage, new DevComponents.DotNetBar.SuperTooltipInfo("Period Style", "", "Apply effects to the image to give it an appearance of a particular period in time.", null, null, DevComponents.DotNetBar.eTooltipColor.Lemon));
            this.m_ButtonVintage.Text = "Period Style";
            this.m_ButtonVintage.Click += new System.EventHandler(this.m_MenuEditMonochrome_Click);
            // 
            // m_RibbonPanelImage
            // 
            // 
            // 
            // 
            this.m_RibbonPanelImage.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.m_RibbonPanelImage.Controls.Add(this.m_RibbonBarDimensions);
            this.m_RibbonPanelImage.Controls.Add(this.m_RibbonBarStraighten);
            this.m_RibbonPanelImage.Controls.Add(this.m_RibbonBarFlip);
            this.m_RibbonPanelImage.Controls.Add(this.m_RibbonBarRotate);
            this.m_RibbonPanelImage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_RibbonPanelImage.Location = new System.Drawing.Point(0, 61);
            this.m_RibbonPanelImage.Name = "m_RibbonPanelImage";
            this.m_RibbonPanelImage.Padding = new System.Windows.Forms.Padding(3, 0, 3, 3);
            this.m_RibbonPanelImage.Size = new System.Drawing.Size(837, 93);
            // 
            // 
            // 
            this.m_RibbonPanelImage.Style.Class = "";
            this.m_RibbonPanelImage.Style.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            // 
            // 
            // 
            this.m_RibbonPanelImage.StyleMouseDown.Class = "";
            this.m_RibbonPanelImage.StyleMouseDown.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            // 
            // 
            // 
            this.m_RibbonPanelImage.StyleMouseOver.Class = "";
            this.m_RibbonPanelImage.StyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.m_RibbonPanelImage.TabIndex = 4;
            this.m_RibbonPanelImage.Visible = false;
            // 
            // m_RibbonBarDimensions
            // 
            // 
            // 
            // 
            this.m_RibbonBarDimensions.AutoOverflowEnabled = true;
            this.m_RibbonBarDimensions.BackgroundMouseOverStyle.Class = "";
            this.m_RibbonBarDimensions.BackgroundMouseOverStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.m_RibbonBarDimensions.BackgroundStyle.Class = "";
            this.m_RibbonBarDimensions.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.m_RibbonBarDimensions.ContainerControlProcessDialogKey = true;
            this.m_RibbonBarDimensions.Dock = System.Windows.Forms.DockStyle.Left;
            this.m_RibbonBarDimensions.Items.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.m_ButtonResize,
            this.m_ButtonCrop});
            this.m_RibbonBarDimensions.LicenseKey = "F962CEC7-CD8F-4911-A9E9-CAB39962FC1F";
            this.m_RibbonBarDimensions.Location = new System.Drawing.Point(411, 0);
            this.m_RibbonBarDimensions.Name = "m_RibbonBarDimensions";
            this.m_RibbonBarDimensions.Size = new System.Drawing.Size(91, 90);
            this.m_RibbonBarDimensions.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.m_RibbonBarDimensions.TabIndex = 1;
            this.m_RibbonBarDimensions.Text = "Dimensions";
            // 
            // 
            // 
            this.m_RibbonBarDimensions.TitleStyle.Class = "";
            this.m_RibbonBarDimensions.TitleStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            // 
            // 
            // 
            this.m_RibbonBarDimensions.TitleStyleMouseOver.Class = "";
            this.m_RibbonBarDimensions.TitleStyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            // 
            // m_ButtonResize
            // 
            this.m_ButtonResize.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.m_ButtonResize.Image = ((System.Drawing.Image)(resources.GetObject("m_ButtonResize.Image")));
            this.m_ButtonResize.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
            this.m_ButtonResize.Name = "m_ButtonResize";
            this.m_ButtonResize.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.m_ButtonResizeThis,
            this.m_ButtonResizeTagged});
            this.m_ButtonResize.SubItemsExpandWidth = 14;
            this.m_SuperTooltip.SetSuperTooltip(this.m_ButtonResize, new DevComponents.DotNetBar.SuperTooltipInfo("Resize", "", "Resize the image freely.", null, null, DevComponents.DotNetBar.eTooltipColor.Lemon));
            this.m_ButtonResize.Text = "Resize";
            this.m_ButtonResize.Click += new System.EventHandler(this.m_MenuEditResizeFree_Click);
            // 
            // m_ButtonResizeThis
            // 
            this.m_ButtonResizeThis.Name = "m_ButtonResizeThis";
            this.m_ButtonResizeThis.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.m_ButtonResizeThisFree,
            this.m_ButtonResizeThisPrimary});
            this.m_SuperTooltip.SetSuperTooltip(this.m_ButtonResizeThis, new DevComponents.DotNetBar.SuperTooltipInfo("This Image", "", "Resize this image.", null, null, DevComponents.DotNetBar.eTooltipColor.Lemon));
            this.m_ButtonResizeThis.Text = "This Image";
            // 
            // m_ButtonResizeThisFree
            // 
            this.m_ButtonResizeThisFree.Name = "m_ButtonResizeThisFree";
            this.m_ButtonResizeThisFree.Shortcuts.Add(DevComponents.DotNetBar.eShortcut.CtrlR);
            this.m_SuperTooltip.SetSuperTooltip(this.m_ButtonResizeThisFree, new DevComponents.DotNetBar.SuperTooltipInfo("Resize", "", "Resize the image freely.", null, null, DevComponents.DotNetBar.eTooltipColor.Lemon));
            this.m_ButtonResizeThisFree.Text = "Free Size";
            this.m_ButtonResizeThisFree.Click += new System.EventHandler(this.m_MenuEditResizeFree_Click);
            // 
            // m_ButtonResizeThisPrimary
            // 
            this.m_ButtonResizeThisPrimary.Name = "m_ButtonResizeThisPrimary";
            this.m_ButtonResizeThisPrimary.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.m_ButtonResizeThisPrimaryStretched,
            this.m_ButtonResizeThisPrimaryCropped});
            this.m_SuperTooltip.SetSuperTooltip(this.m_ButtonResizeThisPrimary, new DevComponents.DotNetBar.SuperTooltipInfo("Primary Screen Size", "", "Resize the image to the size of the primary screen.", null, null, DevComponents.DotNetBar.eTooltipColor.Lemon));
            this.m_ButtonResizeThisPrimary.Text = "Primary Screen Size";
            // 
            // m_ButtonResizeThisPrimaryStretched
            // 
            this.m_ButtonResizeThisPrimaryStretched.Name = "m_ButtonResizeThisPrimaryStretched";
            this.m_SuperTooltip.SetSuperTooltip(this.m_ButtonResizeThisPrimaryStretched, new DevComponents.DotNetBar.SuperTooltipInfo("Stretched", "", "Resize the image to the size of the primary screen stretched.", null, null, DevComponents.DotNetBar.eTooltipColor.Lemon));
            this.m_ButtonResizeThisPrimaryStretched.Text = "Stretched";
            this.m_ButtonResizeThisPrimaryStretched.Click += new System.EventHandler(this.m_MenuEditResizeToPrimaryScreenStretched_Click);
            // 
            // m_ButtonResizeThisPrimaryCropped
            // 
            this.m_ButtonResizeThisPrimaryCropped.Name = "m_ButtonResizeThisPrimaryCropped";
            this.m_SuperTooltip.SetSuperTooltip(this.m_ButtonResizeThisPrimaryCropped, new DevComponents.DotNetBar.SuperTooltipInfo("Cropped", "", "Resize the image to the size of the primary screen and crop to maintain the aspect ratio.", null, null, DevComponents.DotNetBar.eTooltipColor.Lemon));
            this.m_ButtonResizeThisPrimaryCropped.Text = "Cropped";
            this.m_ButtonResizeThisPrimaryCropped.Click += new System.EventHandler(this.m_MenuEditResizeToPrimaryScreenCropped_Click);
            // 
            // m_ButtonResizeTagged
            // 
            this.m_ButtonResizeTagged.Name = "m_ButtonResizeTagged";
            this.m_ButtonResizeTagged.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.m_ButtonResizeTaggedEach,
            this.m_ButtonResizeTaggedSpecific,
            this.m_ButtonResizeTaggedRelative});
            this.m_SuperTooltip.SetSuperTooltip(this.m_ButtonResizeTagged, new DevComponents.DotNetBar.SuperTooltipInfo("Tagged Images", "", "Resize the tagged images.", null, null, DevComponents.DotNetBar.eTooltipColor.Lemon));
            this.m_ButtonResizeTagged.Text = "Tagged Images";
            // 
            // m_ButtonResizeTaggedEach
            // 
            this.m_ButtonResizeTaggedEach.Name = "m_ButtonResizeTaggedEach";
            this.m_SuperTooltip.SetSuperTooltip(this.m_ButtonResizeTaggedEach, new DevComponents.DotNetBar.SuperTooltipInfo("Each Individually", "", "Resize the tagged images with specific sizes for each.", null, null, DevComponents.DotNetBar.eTooltipColor.Lemon));
            this.m_ButtonResizeTaggedEach.Text = "Each Individually";
            this.m_ButtonResizeTaggedEach.Click += new System.EventHandler(this.eachIndividuallyToolStripMenuItem_Click);
            // 
            // m_ButtonResizeTaggedSpecific
            // 
            this.m_ButtonResizeTaggedSpecific.BeginGroup = true;
            this.m_ButtonResizeTaggedSpecific.Name = "m_ButtonResizeTaggedSpecific";
            this.m_SuperTooltip.SetSuperTooltip(this.m_ButtonResizeTaggedSpecific, new DevComponents.DotNetBar.SuperTooltipInfo("All Specific Size", "", "Resize the tagged images with a specific sizes for all of them collectively.", null, null, DevComponents.DotNetBar.eTooltipColor.Lemon));
            this.m_ButtonResizeTaggedSpecific.Text = "All Specific Size";
            this.m_ButtonResizeTaggedSpecific.Click += new System.EventHandler(this.allSpecificSizeToolStripMenuItem_Click);
            // 
            // m_ButtonResizeTaggedRelative
            // 
            this.m_ButtonResizeTaggedRelative.Name = "m_ButtonResizeTaggedRelative";
            this.m_SuperTooltip.SetSuperTooltip(this.m_ButtonResizeTaggedRelative, new DevComponents.DotNetBar.SuperTooltipInfo("", "", "Resize the tagged images with a relative size for all of them collectively.", null, null, DevComponents.DotNetBar.eTooltipColor.Lemon));
            this.m_ButtonResizeTaggedRelative.Text = "All Relative Size";
            this.m_ButtonResizeTaggedRelative.Click += new System.EventHandler(this.allRelativeSizeToolStripMenuItem_Click);
            // 
            // m_ButtonCrop
            // 
            this.m_ButtonCrop.Image = ((System.Drawing.Image)(resources.GetObject("m_ButtonCrop.Image")));
            this.m_ButtonCrop.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
            this.m_ButtonCrop.Name = "m_ButtonCrop";
            this.m_ButtonCrop.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.m_ButtonCropFree,
            this.m_ButtonCropRestricted,
            this.m_ButtonCropPrimary,
            this.m_ButtonCropVisible});
            this.m_ButtonCrop.SubItemsExpandWidth = 14;
            this.m_SuperTooltip.SetSuperTooltip(this.m_ButtonCrop, new DevComponents.DotNetBar.SuperTooltipInfo("Crop", "", "Crop the image freely.", null, null, DevComponents.DotNetBar.eTooltipColor.Lemon));
            this.m_ButtonCrop.Text = "Crop";
            this.m_ButtonCrop.Click += new System.EventHandler(this.m_MenuEditCropFree_Click);
            // 
            // m_ButtonCropFree
            // 
            this.m_ButtonCropFree.Name = "m_ButtonCropFree";
            this.m_ButtonCropFree.Shortcuts.Add(DevComponents.DotNetBar.eShortcut.CtrlF);
            this.m_SuperTooltip.SetSuperTooltip(this.m_ButtonCropFree, new DevComponents.DotNetBar.SuperTooltipInfo("Crop", "", "Crop the image freely.", null, null, DevComponents.DotNetBar.eTooltipColor.Lemon));
            this.m_ButtonCropFree.Text = "Free Aspect Ratio";
            this.m_ButtonCropFree.Click += new System.EventHandler(this.m_MenuEditCropFree_Click);
            // 
            // m_ButtonCropRestricted
            // 
            this.m_ButtonCropRestricted.BeginGroup = true;
            this.m_ButtonCropRestricted.Name = "m_ButtonCropRestricted";
            this.m_ButtonCropRestricted.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.m_ButtonCrop4x3,
            this.m_ButtonCrop16x9,
            this.m_ButtonCrop16x10,
            this.m_ButtonCrop12x9,
            this.m_ButtonCrop12x12,
            this.m_ButtonCrop15x10,
            this.m_ButtonCrop18x12,
            this.m_ButtonCrop20x15,
            this.m_ButtonCrop23x15,
            this.m_ButtonCrop25x20,
            this.m_ButtonCrop30x20,
            this.m_ButtonCropAPaper,
            this.m_ButtonCropOther,
            this.m_ButtonCropLast});
            this.m_SuperTooltip.SetSuperTooltip(this.m_ButtonCropRestricted, new DevComponents.DotNetBar.SuperTooltipInfo("Enforced Aspect Ratio", "", "Crop the image with an enforced aspect ratio.", null, null, DevComponents.DotNetBar.eTooltipColor.Lemon));
            this.m_ButtonCropRestricted.Text = "Enforced Aspect Ratio";
            // 
            // m_ButtonCrop4x3
            // 
            this.m_ButtonCrop4x3.Command = this.AppCommandCropRatio;
            this.m_ButtonCrop4x3.CommandParameter = "4/3";
            this.m_ButtonCrop4x3.Name = "m_ButtonCrop4x3";
            this.m_ButtonCrop4x3.Text = "4 x 3";
            // 
            // AppCommandCropRatio
            // 
            this.AppCommandCropRatio.Name = "AppCommandCropRatio";
            this.AppCommandCropRatio.Executed += new System.EventHandler(this.AppCommandCropRatio_Executed);
            // 
            // m_ButtonCrop16x9
            // 
            this.m_ButtonCrop16x9.Command = this.AppCommandCropRatio;
            this.m_ButtonCrop16x9.CommandParameter = "16/9";
            this.m_ButtonCrop16x9.Name = "m_ButtonCrop16x9";
        }
    }
}
