using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Security.Permissions;
using DevComponents.DotNetBar;

namespace Alronor
{
	/// <summary>
	/// The root window of the Alronor application.
	/// </summary>
	public sealed partial class ImaginaWorkspace : DevComponents.DotNetBar.Office2007RibbonForm
	{
		// Set up the ribbon bar during construction.
		void InitializeComponentPart3()
        {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ImaginaWorkspace));

			// 
			// m_ButtonCrop16x9
			// 
			m_ButtonCrop16x9.Text = "16 x 9";
			// 
			// m_ButtonCrop16x10
			// 
			m_ButtonCrop16x10.Command = AppCommandCropRatio;
			m_ButtonCrop16x10.CommandParameter = "16/10";
			m_ButtonCrop16x10.Name = "m_ButtonCrop16x10";
			m_ButtonCrop16x10.Text = "16 x 10";
			// 
			// m_ButtonCrop12x9
			// 
			m_ButtonCrop12x9.BeginGroup = true;
			m_ButtonCrop12x9.Command = AppCommandCropRatio;
			m_ButtonCrop12x9.CommandParameter = "12/9";
			m_ButtonCrop12x9.Name = "m_ButtonCrop12x9";
			m_ButtonCrop12x9.Text = "12 x 9 (5 x 3)";
			// 
			// m_ButtonCrop12x12
			// 
			m_ButtonCrop12x12.Command = AppCommandCropRatio;
			m_ButtonCrop12x12.CommandParameter = "12/12";
			m_ButtonCrop12x12.Name = "m_ButtonCrop12x12";
			m_ButtonCrop12x12.Text = "12 x 12 (5 x 5)";
			// 
			// m_ButtonCrop15x10
			// 
			m_ButtonCrop15x10.Command = AppCommandCropRatio;
			m_ButtonCrop15x10.CommandParameter = "15/10";
			m_ButtonCrop15x10.Name = "m_ButtonCrop15x10";
			m_ButtonCrop15x10.Text = "15 x 10 (6 x 4)";
			// 
			// m_ButtonCrop18x12
			// 
			m_ButtonCrop18x12.Command = AppCommandCropRatio;
			m_ButtonCrop18x12.CommandParameter = "18/12";
			m_ButtonCrop18x12.Name = "m_ButtonCrop18x12";
			m_ButtonCrop18x12.Text = "18 x 12 (7 x 5)";
			// 
			// m_ButtonCrop20x15
			// 
			m_ButtonCrop20x15.Command = AppCommandCropRatio;
			m_ButtonCrop20x15.CommandParameter = "20/15";
			m_ButtonCrop20x15.Name = "m_ButtonCrop20x15";
			m_ButtonCrop20x15.Text = "20 x 15 (8 x 6)";
			// 
			// m_ButtonCrop23x15
			// 
			m_ButtonCrop23x15.Command = AppCommandCropRatio;
			m_ButtonCrop23x15.CommandParameter = "23/15";
			m_ButtonCrop23x15.Name = "m_ButtonCrop23x15";
			m_ButtonCrop23x15.Text = "23 x 15 (9 x 6)";
			// 
			// m_ButtonCrop25x20
			// 
			m_ButtonCrop25x20.Command = AppCommandCropRatio;
			m_ButtonCrop25x20.CommandParameter = "25/20";
			m_ButtonCrop25x20.Name = "m_ButtonCrop25x20";
			m_ButtonCrop25x20.Text = "25 x 20 (10 x 8)";
			// 
			// m_ButtonCrop30x20
			// 
			m_ButtonCrop30x20.Command = AppCommandCropRatio;
			m_ButtonCrop30x20.CommandParameter = "30/20";
			m_ButtonCrop30x20.Name = "m_ButtonCrop30x20";
			m_ButtonCrop30x20.Text = "30 x 20 (12 x 8)";
			// 
			// m_ButtonCropAPaper
			// 
			m_ButtonCropAPaper.BeginGroup = true;
			m_ButtonCropAPaper.Name = "m_ButtonCropAPaper";
			m_ButtonCropAPaper.Text = "A# Paper";
			m_ButtonCropAPaper.Click += new EventHandler(m_SizeA1_Click);
			// 
			// m_ButtonCropOther
			// 
			m_ButtonCropOther.BeginGroup = true;
			m_ButtonCropOther.Name = "m_ButtonCropOther";
			m_ButtonCropOther.Text = "Other";
			m_ButtonCropOther.Click += new EventHandler(m_SizeOther_Click);
			// 
			// m_ButtonCropLast
			// 
			m_ButtonCropLast.Name = "m_ButtonCropLast";
			m_ButtonCropLast.Text = "Last";
			m_ButtonCropLast.Visible = false;
			m_ButtonCropLast.Click += new EventHandler(m_SizeLastOther_Click);
			// 
			// m_ButtonCropPrimary
			// 
			m_ButtonCropPrimary.Name = "m_ButtonCropPrimary";
			this.m_SuperTooltip.SetSuperTooltip(m_ButtonCropPrimary, new DevComponents.DotNetBar.SuperTooltipInfo("Crop", "", "Crop the image to the aspect ratio of the primary screen.", null, null, DevComponents.DotNetBar.eTooltipColor.System));
			m_ButtonCropPrimary.Text = "Primary Screen Aspect Ratio";
			m_ButtonCropPrimary.Click += new EventHandler(m_MenuEditCropToPrimaryScreen_Click);
			// 
			// m_ButtonCropVisible
			// 
			m_ButtonCropVisible.BeginGroup = true;
			m_ButtonCropVisible.Name = "m_ButtonCropVisible";
			this.m_SuperTooltip.SetSuperTooltip(m_ButtonCropVisible, new DevComponents.DotNetBar.SuperTooltipInfo("Crop", "", "Crop the image to the visible area currently in the viewing area.", null, null, DevComponents.DotNetBar.eTooltipColor.System));
			m_ButtonCropVisible.Text = "Visible Area";
			m_ButtonCropVisible.Click += new EventHandler(m_MenuEditCropViewingWindow_Click);
			// 
			// m_RibbonBarStraighten
			// 
			this.m_RibbonBarStraighten.AutoOverflowEnabled = true;
			// 
			// 
			// 
			this.m_RibbonBarStraighten.BackgroundMouseOverStyle.Class = "";
			this.m_RibbonBarStraighten.BackgroundMouseOverStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			// 
			// 
			// 
			this.m_RibbonBarStraighten.BackgroundStyle.Class = "";
			this.m_RibbonBarStraighten.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.m_RibbonBarStraighten.ContainerControlProcessDialogKey = true;
			this.m_RibbonBarStraighten.Dock = System.Windows.Forms.DockStyle.Left;
			this.m_RibbonBarStraighten.Items.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.m_ButtonStraightenVertically,
            this.m_ButtonStraightenHorizontally});
			this.m_RibbonBarStraighten.LicenseKey = "F962CEC7-CD8F-4911-A9E9-CAB39962FC1F";
			this.m_RibbonBarStraighten.Location = new System.Drawing.Point(273, 0);
			this.m_RibbonBarStraighten.Name = "m_RibbonBarStraighten";
			this.m_RibbonBarStraighten.Size = new System.Drawing.Size(138, 90);
			this.m_RibbonBarStraighten.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.m_RibbonBarStraighten.TabIndex = 5;
			this.m_RibbonBarStraighten.Text = "Straighten";
			// 
			// 
			// 
			this.m_RibbonBarStraighten.TitleStyle.Class = "";
			this.m_RibbonBarStraighten.TitleStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			// 
			// 
			// 
			this.m_RibbonBarStraighten.TitleStyleMouseOver.Class = "";
			this.m_RibbonBarStraighten.TitleStyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			// 
			// m_ButtonStraightenVertically
			// 
			this.m_ButtonStraightenVertically.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
			this.m_ButtonStraightenVertically.Image = ((System.Drawing.Image)(resources.GetObject("m_ButtonStraightenVertically.Image")));
			this.m_ButtonStraightenVertically.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
			this.m_ButtonStraightenVertically.Name = "m_ButtonStraightenVertically";
			this.m_ButtonStraightenVertically.Shortcuts.Add(DevComponents.DotNetBar.eShortcut.CtrlJ);
			this.m_SuperTooltip.SetSuperTooltip(this.m_ButtonStraightenVertically, new DevComponents.DotNetBar.SuperTooltipInfo("Straighten Vertically", "", "Straighten the image on a vertical line.", null, null, DevComponents.DotNetBar.eTooltipColor.System));
			this.m_ButtonStraightenVertically.Text = "Vertically";
			this.m_ButtonStraightenVertically.Click += new System.EventHandler(this.m_ButtonStraightenVertically_Click);
			// 
			// m_ButtonStraightenHorizontally
			// 
			this.m_ButtonStraightenHorizontally.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
			this.m_ButtonStraightenHorizontally.Image = ((System.Drawing.Image)(resources.GetObject("m_ButtonStraightenHorizontally.Image")));
			this.m_ButtonStraightenHorizontally.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
			this.m_ButtonStraightenHorizontally.Name = "m_ButtonStraightenHorizontally";
			this.m_ButtonStraightenHorizontally.Shortcuts.Add(DevComponents.DotNetBar.eShortcut.CtrlH);
			this.m_SuperTooltip.SetSuperTooltip(this.m_ButtonStraightenHorizontally, new DevComponents.DotNetBar.SuperTooltipInfo("Straighten Horizontally", "", "Straighten the image on a horizontal line.", null, null, DevComponents.DotNetBar.eTooltipColor.System));
			this.m_ButtonStraightenHorizontally.Text = "Horizontally";
			this.m_ButtonStraightenHorizontally.Click += new System.EventHandler(this.m_ButtonStraightenHorizontally_Click);
			// 
			// m_RibbonBarFlip
			// 
			this.m_RibbonBarFlip.AutoOverflowEnabled = true;
			// 
			// 
			// 
			this.m_RibbonBarFlip.BackgroundMouseOverStyle.Class = "";
			this.m_RibbonBarFlip.BackgroundMouseOverStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			// 
			// 
			// 
			this.m_RibbonBarFlip.BackgroundStyle.Class = "";
			this.m_RibbonBarFlip.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.m_RibbonBarFlip.ContainerControlProcessDialogKey = true;
			this.m_RibbonBarFlip.Dock = System.Windows.Forms.DockStyle.Left;
			this.m_RibbonBarFlip.Items.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.m_ButtonFlip,
            this.m_ButtonMirror});
			this.m_RibbonBarFlip.LicenseKey = "F962CEC7-CD8F-4911-A9E9-CAB39962FC1F";
			this.m_RibbonBarFlip.Location = new System.Drawing.Point(135, 0);
			this.m_RibbonBarFlip.Name = "m_RibbonBarFlip";
			this.m_RibbonBarFlip.Size = new System.Drawing.Size(138, 90);
			this.m_RibbonBarFlip.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.m_RibbonBarFlip.TabIndex = 4;
			this.m_RibbonBarFlip.Text = "Flip";
			// 
			// 
			// 
			this.m_RibbonBarFlip.TitleStyle.Class = "";
			this.m_RibbonBarFlip.TitleStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			// 
			// 
			// 
			this.m_RibbonBarFlip.TitleStyleMouseOver.Class = "";
			this.m_RibbonBarFlip.TitleStyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			// 
			// m_ButtonFlip
			// 
			this.m_ButtonFlip.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
			this.m_ButtonFlip.Image = ((System.Drawing.Image)(resources.GetObject("m_ButtonFlip.Image")));
			this.m_ButtonFlip.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
			this.m_ButtonFlip.Name = "m_ButtonFlip";
			this.m_SuperTooltip.SetSuperTooltip(this.m_ButtonFlip, new DevComponents.DotNetBar.SuperTooltipInfo("Flip Vertically", "", "Flip the image vertically; turning it upside-down.", null, null, DevComponents.DotNetBar.eTooltipColor.System));
			this.m_ButtonFlip.Text = "Vertically";
			this.m_ButtonFlip.Click += new System.EventHandler(this.m_MenuEditFlip_Click);
			// 
			// m_ButtonMirror
			// 
			this.m_ButtonMirror.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
			this.m_ButtonMirror.Image = ((System.Drawing.Image)(resources.GetObject("m_ButtonMirror.Image")));
			this.m_ButtonMirror.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
			this.m_ButtonMirror.Name = "m_ButtonMirror";
			this.m_SuperTooltip.SetSuperTooltip(this.m_ButtonMirror, new DevComponents.DotNetBar.SuperTooltipInfo("Flip Horizontally", "", "Flip the image horizontally; making a mirror image.", null, null, DevComponents.DotNetBar.eTooltipColor.System));
			this.m_ButtonMirror.Text = "Horizontally";
			this.m_ButtonMirror.Click += new System.EventHandler(this.m_MenuEditMirror_Click);
			// 
			// m_RibbonBarRotate
			// 
			this.m_RibbonBarRotate.AutoOverflowEnabled = true;
			// 
			// 
			// 
			this.m_RibbonBarRotate.BackgroundMouseOverStyle.Class = "";
			this.m_RibbonBarRotate.BackgroundMouseOverStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			// 
			// 
			// 
			this.m_RibbonBarRotate.BackgroundStyle.Class = "";
			this.m_RibbonBarRotate.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.m_RibbonBarRotate.ContainerControlProcessDialogKey = true;
			this.m_RibbonBarRotate.Dock = System.Windows.Forms.DockStyle.Left;
			this.m_RibbonBarRotate.Items.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.m_ButtonRotateClockwise,
            this.m_ButtonRotateAntiClockwise});
			this.m_RibbonBarRotate.LicenseKey = "F962CEC7-CD8F-4911-A9E9-CAB39962FC1F";
			this.m_RibbonBarRotate.Location = new System.Drawing.Point(3, 0);
			this.m_RibbonBarRotate.Name = "m_RibbonBarRotate";
			this.m_RibbonBarRotate.Size = new System.Drawing.Size(132, 90);
			this.m_RibbonBarRotate.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.m_RibbonBarRotate.TabIndex = 0;
			this.m_RibbonBarRotate.Text = "Rotate 90°";
			// 
			// 
			// 
			this.m_RibbonBarRotate.TitleStyle.Class = "";
			this.m_RibbonBarRotate.TitleStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			// 
			// 
			// 
			this.m_RibbonBarRotate.TitleStyleMouseOver.Class = "";
			this.m_RibbonBarRotate.TitleStyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			// 
			// m_ButtonRotateClockwise
			// 
			this.m_ButtonRotateClockwise.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
			this.m_ButtonRotateClockwise.Image = ((System.Drawing.Image)(resources.GetObject("m_ButtonRotateClockwise.Image")));
			this.m_ButtonRotateClockwise.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
			this.m_ButtonRotateClockwise.Name = "m_ButtonRotateClockwise";
			this.m_ButtonRotateClockwise.Shortcuts.Add(DevComponents.DotNetBar.eShortcut.CtrlK);
			this.m_SuperTooltip.SetSuperTooltip(this.m_ButtonRotateClockwise, new DevComponents.DotNetBar.SuperTooltipInfo("Rotate 90° Clockwise", "", "Rotate the image 90° clockwise. Rotations will be stored losslessly where possi" +
                        "ble (jpeg files only).", null, null, DevComponents.DotNetBar.eTooltipColor.System));
			this.m_ButtonRotateClockwise.Text = "Clockwise";
			this.m_ButtonRotateClockwise.Click += new System.EventHandler(this.m_MenuEditRotateClockwise_Click);
			// 
			// m_ButtonRotateAntiClockwise
			// 
			this.m_ButtonRotateAntiClockwise.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
			this.m_ButtonRotateAntiClockwise.Image = ((System.Drawing.Image)(resources.GetObject("m_ButtonRotateAntiClockwise.Image")));
			this.m_ButtonRotateAntiClockwise.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
			this.m_ButtonRotateAntiClockwise.Name = "m_ButtonRotateAntiClockwise";
			this.m_ButtonRotateAntiClockwise.Shortcuts.Add(DevComponents.DotNetBar.eShortcut.CtrlL);
			this.m_SuperTooltip.SetSuperTooltip(this.m_ButtonRotateAntiClockwise, new DevComponents.DotNetBar.SuperTooltipInfo("Rotate 90° anti clockwise", "", "Rotate the image 90° anti clockwise. Rotations will be stored losslessly where p" +
                        "ossible (jpeg files only).", null, null, DevComponents.DotNetBar.eTooltipColor.System));
			this.m_ButtonRotateAntiClockwise.Text = "Anti Clockwise";
			this.m_ButtonRotateAntiClockwise.Click += new System.EventHandler(this.m_MenuEditAntiClockwise_Click);
			// 
			// m_RibbonPanelProperties
			// 
			this.m_RibbonPanelProperties.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.m_RibbonPanelProperties.Controls.Add(this.m_RibbonBarPropertiesHistogram);
			this.m_RibbonPanelProperties.Controls.Add(this.m_RibbonBarPropertiesGPS);
			this.m_RibbonPanelProperties.Controls.Add(this.m_RibbonBarPropertiesShot);
			this.m_RibbonPanelProperties.Controls.Add(this.m_RibbonBarPropertiesCamera);
			this.m_RibbonPanelProperties.Controls.Add(this.m_RibbonBarPropertiesDates);
			this.m_RibbonPanelProperties.Controls.Add(this.m_RibbonBarPropertiesNotes);
			this.m_RibbonPanelProperties.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_RibbonPanelProperties.Location = new System.Drawing.Point(0, 57);
			this.m_RibbonPanelProperties.Name = "m_RibbonPanelProperties";
			this.m_RibbonPanelProperties.Padding = new System.Windows.Forms.Padding(3, 0, 3, 3);
			this.m_RibbonPanelProperties.Size = new System.Drawing.Size(837, 97);
			// 
			// 
			// 
			this.m_RibbonPanelProperties.Style.Class = "";
			this.m_RibbonPanelProperties.Style.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			// 
			// 
			// 
			this.m_RibbonPanelProperties.StyleMouseDown.Class = "";
			this.m_RibbonPanelProperties.StyleMouseDown.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			// 
			// 
			// 
			this.m_RibbonPanelProperties.StyleMouseOver.Class = "";
			this.m_RibbonPanelProperties.StyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.m_RibbonPanelProperties.TabIndex = 1;
			this.m_RibbonPanelProperties.Visible = false;
			// 
			// m_RibbonBarPropertiesHistogram
			// 
			this.m_RibbonBarPropertiesHistogram.AutoOverflowEnabled = true;
			// 
			// 
			// 
			this.m_RibbonBarPropertiesHistogram.BackgroundMouseOverStyle.Class = "";
			this.m_RibbonBarPropertiesHistogram.BackgroundMouseOverStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			// 
			// 
			// 
			this.m_RibbonBarPropertiesHistogram.BackgroundStyle.Class = "";
			this.m_RibbonBarPropertiesHistogram.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.m_RibbonBarPropertiesHistogram.CanCustomize = false;
			this.m_RibbonBarPropertiesHistogram.ContainerControlProcessDialogKey = true;
			this.m_RibbonBarPropertiesHistogram.Dock = System.Windows.Forms.DockStyle.Left;
			this.m_RibbonBarPropertiesHistogram.Items.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.m_ContainerPropertiesHistogram1});
			this.m_RibbonBarPropertiesHistogram.LicenseKey = "F962CEC7-CD8F-4911-A9E9-CAB39962FC1F";
			this.m_RibbonBarPropertiesHistogram.Location = new System.Drawing.Point(503, 0);
			this.m_RibbonBarPropertiesHistogram.MinimumSize = new System.Drawing.Size(100, 50);
			this.m_RibbonBarPropertiesHistogram.Name = "m_RibbonBarPropertiesHistogram";
			this.m_RibbonBarPropertiesHistogram.Size = new System.Drawing.Size(263, 94);
			this.m_RibbonBarPropertiesHistogram.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.m_SuperTooltip.SetSuperTooltip(this.m_RibbonBarPropertiesHistogram, new DevComponents.DotNetBar.SuperTooltipInfo("Histogram", "", "The brightness histogram of the image.", null, null, DevComponents.DotNetBar.eTooltipColor.System));
			this.m_RibbonBarPropertiesHistogram.TabIndex = 3;
			this.m_RibbonBarPropertiesHistogram.Text = "Histogram";
			// 
			// 
			// 
			this.m_RibbonBarPropertiesHistogram.TitleStyle.Class = "";
			this.m_RibbonBarPropertiesHistogram.TitleStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			// 
			// 
			// 
			this.m_RibbonBarPropertiesHistogram.TitleStyleMouseOver.Class = "";
			this.m_RibbonBarPropertiesHistogram.TitleStyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			// 
			// m_ContainerPropertiesHistogram1
			// 
			this.m_ContainerPropertiesHistogram1.BackgroundStyle.Class = "";
			this.m_ContainerPropertiesHistogram1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.m_ContainerPropertiesHistogram1.LayoutOrientation = DevComponents.DotNetBar.eOrientation.Vertical;
			this.m_ContainerPropertiesHistogram1.Name = "m_ContainerPropertiesHistogram1";
			this.m_ContainerPropertiesHistogram1.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.m_HistogramBitmap});
			// 
			// m_HistogramBitmap
			// 
			this.m_HistogramBitmap.FixedSize = new System.Drawing.Size(256, 64);
			this.m_HistogramBitmap.HotTrackingStyle = DevComponents.DotNetBar.eHotTrackingStyle.Color;
			this.m_HistogramBitmap.Name = "m_HistogramBitmap";
			this.m_HistogramBitmap.Text = "    ";
			// 
			// m_RibbonBarPropertiesGPS
			// 
			this.m_RibbonBarPropertiesGPS.AutoOverflowEnabled = true;
			// 
			// 
			// 
			this.m_RibbonBarPropertiesGPS.BackgroundMouseOverStyle.Class = "";
			this.m_RibbonBarPropertiesGPS.BackgroundMouseOverStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			// 
			// 
			// 
			this.m_RibbonBarPropertiesGPS.BackgroundStyle.Class = "";
			this.m_RibbonBarPropertiesGPS.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.m_RibbonBarPropertiesGPS.CanCustomize = false;
			this.m_RibbonBarPropertiesGPS.ContainerControlProcessDialogKey = true;
			this.m_RibbonBarPropertiesGPS.Dock = System.Windows.Forms.DockStyle.Left;
			this.m_RibbonBarPropertiesGPS.Items.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.m_ContainerPropertiesGPS1});
			this.m_RibbonBarPropertiesGPS.LicenseKey = "F962CEC7-CD8F-4911-A9E9-CAB39962FC1F";
			this.m_RibbonBarPropertiesGPS.Location = new System.Drawing.Point(403, 0);
			this.m_RibbonBarPropertiesGPS.MinimumSize = new System.Drawing.Size(100, 50);
			this.m_RibbonBarPropertiesGPS.Name = "m_RibbonBarPropertiesGPS";
			this.m_RibbonBarPropertiesGPS.Size = new System.Drawing.Size(100, 94);
			this.m_RibbonBarPropertiesGPS.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.m_SuperTooltip.SetSuperTooltip(this.m_RibbonBarPropertiesGPS, new DevComponents.DotNetBar.SuperTooltipInfo("GPS", "", "The GPS information as stored in the EXIF header of the image.", null, null, DevComponents.DotNetBar.eTooltipColor.System));
			this.m_RibbonBarPropertiesGPS.TabIndex = 6;
			this.m_RibbonBarPropertiesGPS.Text = "GPS";
			// 
			// 
			// 
			this.m_RibbonBarPropertiesGPS.TitleStyle.Class = "";
			this.m_RibbonBarPropertiesGPS.TitleStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			// 
			// 
			// 
			this.m_RibbonBarPropertiesGPS.TitleStyleMouseOver.Class = "";
			this.m_RibbonBarPropertiesGPS.TitleStyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			// 
			// m_ContainerPropertiesGPS1
			// 
			this.m_ContainerPropertiesGPS1.BackgroundStyle.Class = "";
			this.m_ContainerPropertiesGPS1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.m_ContainerPropertiesGPS1.LayoutOrientation = DevComponents.DotNetBar.eOrientation.Vertical;
			this.m_ContainerPropertiesGPS1.Name = "m_ContainerPropertiesGPS1";
			this.m_ContainerPropertiesGPS1.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.m_PropertiesGPSLabel});
			// 
			// m_PropertiesGPSLabel
			// 
			this.m_PropertiesGPSLabel.Name = "m_PropertiesGPSLabel";
			this.m_PropertiesGPSLabel.Text = "    ";
			// 
			// m_RibbonBarPropertiesShot
			// 
			this.m_RibbonBarPropertiesShot.AutoOverflowEnabled = true;
			// 
			// 
			// 
			this.m_RibbonBarPropertiesShot.BackgroundMouseOverStyle.Class = "";
			this.m_RibbonBarPropertiesShot.BackgroundMouseOverStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			// 
			// 
			// 
			this.m_RibbonBarPropertiesShot.BackgroundStyle.Class = "";
			this.m_RibbonBarPropertiesShot.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.m_RibbonBarPropertiesShot.CanCustomize = false;
			this.m_RibbonBarPropertiesShot.ContainerControlProcessDialogKey = true;
			this.m_RibbonBarPropertiesShot.DialogLauncherVisible = true;
			this.m_RibbonBarPropertiesShot.Dock = System.Windows.Forms.DockStyle.Left;
			this.m_RibbonBarPropertiesShot.Items.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.m_ContainerPropertiesShot1,
            this.m_ContainerPropertiesShot2});
			this.m_RibbonBarPropertiesShot.LicenseKey = "F962CEC7-CD8F-4911-A9E9-CAB39962FC1F";
			this.m_RibbonBarPropertiesShot.Location = new System.Drawing.Point(303, 0);
			this.m_RibbonBarPropertiesShot.MinimumSize = new System.Drawing.Size(100, 50);
			this.m_RibbonBarPropertiesShot.Name = "m_RibbonBarPropertiesShot";
			this.m_RibbonBarPropertiesShot.Size = new System.Drawing.Size(100, 94);
			this.m_RibbonBarPropertiesShot.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.m_SuperTooltip.SetSuperTooltip(this.m_RibbonBarPropertiesShot, new DevComponents.DotNetBar.SuperTooltipInfo("Shot", "", "The shot information as stored in the EXIF header of the image.", null, null, DevComponents.DotNetBar.eTooltipColor.System));
			this.m_RibbonBarPropertiesShot.TabIndex = 5;
			this.m_RibbonBarPropertiesShot.Text = "Shot";
			// 
			// 
			// 
			this.m_RibbonBarPropertiesShot.TitleStyle.Class = "";
			this.m_RibbonBarPropertiesShot.TitleStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			// 
			// 
			// 
			this.m_RibbonBarPropertiesShot.TitleStyleMouseOver.Class = "";
			this.m_RibbonBarPropertiesShot.TitleStyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.m_RibbonBarPropertiesShot.LaunchDialog += new System.EventHandler(this.DoViewShotData);
			// 
			// m_ContainerPropertiesShot1
			// 
			this.m_ContainerPropertiesShot1.BackgroundStyle.Class = "";
			this.m_ContainerPropertiesShot1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.m_ContainerPropertiesShot1.LayoutOrientation = DevComponents.DotNetBar.eOrientation.Vertical;
			this.m_ContainerPropertiesShot1.Name = "m_ContainerPropertiesShot1";
			this.m_ContainerPropertiesShot1.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.m_PropertiesShotLabel1});
			// 
			// m_PropertiesShotLabel1
			// 
			this.m_PropertiesShotLabel1.Name = "m_PropertiesShotLabel1";
			this.m_PropertiesShotLabel1.Text = "    ";
			// 
			// m_ContainerPropertiesShot2
			// 
			this.m_ContainerPropertiesShot2.BackgroundStyle.Class = "";
			this.m_ContainerPropertiesShot2.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.m_ContainerPropertiesShot2.LayoutOrientation = DevComponents.DotNetBar.eOrientation.Vertical;
			this.m_ContainerPropertiesShot2.Name = "m_ContainerPropertiesShot2";
			this.m_ContainerPropertiesShot2.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.m_PropertiesShotLabel2});
			// 
			// m_PropertiesShotLabel2
			// 
			this.m_PropertiesShotLabel2.Name = "m_PropertiesShotLabel2";
			this.m_PropertiesShotLabel2.Text = "    ";
			// 
			// m_RibbonBarPropertiesCamera
			// 
			this.m_RibbonBarPropertiesCamera.AutoOverflowEnabled = true;
			// 
			// 
			// 
			this.m_RibbonBarPropertiesCamera.BackgroundMouseOverStyle.Class = "";
			this.m_RibbonBarPropertiesCamera.BackgroundMouseOverStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			// 
			// 
			// 
			this.m_RibbonBarPropertiesCamera.BackgroundStyle.Class = "";
			this.m_RibbonBarPropertiesCamera.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.m_RibbonBarPropertiesCamera.CanCustomize = false;
			this.m_RibbonBarPropertiesCamera.ContainerControlProcessDialogKey = true;
			this.m_RibbonBarPropertiesCamera.Dock = System.Windows.Forms.DockStyle.Left;
			this.m_RibbonBarPropertiesCamera.Items.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.m_ContainerPropertiesCamera1});
			this.m_RibbonBarPropertiesCamera.LicenseKey = "F962CEC7-CD8F-4911-A9E9-CAB39962FC1F";
			this.m_RibbonBarPropertiesCamera.Location = new System.Drawing.Point(203, 0);
			this.m_RibbonBarPropertiesCamera.MinimumSize = new System.Drawing.Size(100, 50);
			this.m_RibbonBarPropertiesCamera.Name = "m_RibbonBarPropertiesCamera";
			this.m_RibbonBarPropertiesCamera.Size = new System.Drawing.Size(100, 94);
			this.m_RibbonBarPropertiesCamera.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.m_SuperTooltip.SetSuperTooltip(this.m_RibbonBarPropertiesCamera, new DevComponents.DotNetBar.SuperTooltipInfo("Camera", "", "The camera information as stored in the EXIF header of the image.", null, null, DevComponents.DotNetBar.eTooltipColor.System));
			this.m_RibbonBarPropertiesCamera.TabIndex = 7;
			this.m_RibbonBarPropertiesCamera.Text = "Camera";
			// 
			// 
			// 
			this.m_RibbonBarPropertiesCamera.TitleStyle.Class = "";
			this.m_RibbonBarPropertiesCamera.TitleStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			// 
			// 
			// 
			this.m_RibbonBarPropertiesCamera.TitleStyleMouseOver.Class = "";
			this.m_RibbonBarPropertiesCamera.TitleStyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			// 
			// m_ContainerPropertiesCamera1
			// 
			this.m_ContainerPropertiesCamera1.BackgroundStyle.Class = "";
			this.m_ContainerPropertiesCamera1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.m_ContainerPropertiesCamera1.LayoutOrientation = DevComponents.DotNetBar.eOrientation.Vertical;
			this.m_ContainerPropertiesCamera1.Name = "m_ContainerPropertiesCamera1";
			this.m_ContainerPropertiesCamera1.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.m_PropertiesCameraLabel});
			// 
			// m_PropertiesCameraLabel
			// 
			this.m_PropertiesCameraLabel.Name = "m_PropertiesCameraLabel";
			this.m_PropertiesCameraLabel.Text = "    ";
			// 
			// m_RibbonBarPropertiesDates
			// 
			this.m_RibbonBarPropertiesDates.AutoOverflowEnabled = true;
			// 
			// 
			// 
			this.m_RibbonBarPropertiesDates.BackgroundMouseOverStyle.Class = "";
			this.m_RibbonBarPropertiesDates.BackgroundMouseOverStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			// 
			// 
			// 
			this.m_RibbonBarPropertiesDates.BackgroundStyle.Class = "";
			this.m_RibbonBarPropertiesDates.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.m_RibbonBarPropertiesDates.CanCustomize = false;
			this.m_RibbonBarPropertiesDates.ContainerControlProcessDialogKey = true;
			this.m_RibbonBarPropertiesDates.Dock = System.Windows.Forms.DockStyle.Left;
			this.m_RibbonBarPropertiesDates.Items.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.m_ContainerPropertiesDates1});
			this.m_RibbonBarPropertiesDates.LicenseKey = "F962CEC7-CD8F-4911-A9E9-CAB39962FC1F";
			this.m_RibbonBarPropertiesDates.Location = new System.Drawing.Point(103, 0);
			this.m_RibbonBarPropertiesDates.MinimumSize = new System.Drawing.Size(100, 50);
			this.m_RibbonBarPropertiesDates.Name = "m_RibbonBarPropertiesDates";
			this.m_RibbonBarPropertiesDates.Size = new System.Drawing.Size(100, 94);
			this.m_RibbonBarPropertiesDates.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.m_SuperTooltip.SetSuperTooltip(this.m_RibbonBarPropertiesDates, new DevComponents.DotNetBar.SuperTooltipInfo("Dates", "", "The dates information as recorded for the file and stored in the EXIF header of t" +
                        "he image.", null, null, DevComponents.DotNetBar.eTooltipColor.System));
			this.m_RibbonBarPropertiesDates.TabIndex = 4;
			this.m_RibbonBarPropertiesDates.Text = "Dates";
			// 
			// 
			// 
			this.m_RibbonBarPropertiesDates.TitleStyle.Class = "";
			this.m_RibbonBarPropertiesDates.TitleStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			// 
			// 
			// 
			this.m_RibbonBarPropertiesDates.TitleStyleMouseOver.Class = "";
			this.m_RibbonBarPropertiesDates.TitleStyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			// 
			// m_ContainerPropertiesDates1
			// 
			this.m_ContainerPropertiesDates1.BackgroundStyle.Class = "";
			this.m_ContainerPropertiesDates1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.m_ContainerPropertiesDates1.LayoutOrientation = DevComponents.DotNetBar.eOrientation.Vertical;
			this.m_ContainerPropertiesDates1.Name = "m_ContainerPropertiesDates1";
			this.m_ContainerPropertiesDates1.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.m_PropertiesFileLabel});
			// 
			// m_PropertiesFileLabel
			// 
			this.m_PropertiesFileLabel.Name = "m_PropertiesFileLabel";
			this.m_PropertiesFileLabel.Text = "    ";
			// 
			// m_RibbonBarPropertiesNotes
			// 
			this.m_RibbonBarPropertiesNotes.AutoOverflowEnabled = true;
			// 
			// 
			// 
			this.m_RibbonBarPropertiesNotes.BackgroundMouseOverStyle.Class = "";
			this.m_RibbonBarPropertiesNotes.BackgroundMouseOverStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			// 
			// 
			// 
			this.m_RibbonBarPropertiesNotes.BackgroundStyle.Class = "";
			this.m_RibbonBarPropertiesNotes.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.m_RibbonBarPropertiesNotes.CanCustomize = false;
			this.m_RibbonBarPropertiesNotes.ContainerControlProcessDialogKey = true;
			this.m_RibbonBarPropertiesNotes.DialogLauncherVisible = true;
			this.m_RibbonBarPropertiesNotes.Dock = System.Windows.Forms.DockStyle.Left;
			this.m_RibbonBarPropertiesNotes.Items.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.m_ContainerPropertiesNotes1});
			this.m_RibbonBarPropertiesNotes.LicenseKey = "F962CEC7-CD8F-4911-A9E9-CAB39962FC1F";
			this.m_RibbonBarPropertiesNotes.Location = new System.Drawing.Point(3, 0);
			this.m_RibbonBarPropertiesNotes.MinimumSize = new System.Drawing.Size(100, 50);
			this.m_RibbonBarPropertiesNotes.Name = "m_RibbonBarPropertiesNotes";
			this.m_RibbonBarPropertiesNotes.Size = new System.Drawing.Size(100, 94);
			this.m_RibbonBarPropertiesNotes.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.m_SuperTooltip.SetSuperTooltip(this.m_RibbonBarPropertiesNotes, new DevComponents.DotNetBar.SuperTooltipInfo("Notes", "", "The notes as stored in the EXIF header of the image.", null, null, DevComponents.DotNetBar.eTooltipColor.System));
			this.m_RibbonBarPropertiesNotes.TabIndex = 2;
			this.m_RibbonBarPropertiesNotes.Text = "Notes";
			// 
			// 
			// 
			this.m_RibbonBarPropertiesNotes.TitleStyle.Class = "";
			this.m_RibbonBarPropertiesNotes.TitleStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			// 
			// 
			// 
			this.m_RibbonBarPropertiesNotes.TitleStyleMouseOver.Class = "";
			this.m_RibbonBarPropertiesNotes.TitleStyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.m_RibbonBarPropertiesNotes.LaunchDialog += new System.EventHandler(this.m_MenuEditComments_Click);
			// 
			// m_ContainerPropertiesNotes1
			// 
			this.m_ContainerPropertiesNotes1.BackgroundStyle.Class = "";
			this.m_ContainerPropertiesNotes1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.m_ContainerPropertiesNotes1.LayoutOrientation = DevComponents.DotNetBar.eOrientation.Vertical;
			this.m_ContainerPropertiesNotes1.Name = "m_ContainerPropertiesNotes1";
			this.m_ContainerPropertiesNotes1.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.m_PropertiesNotesLabel});
			// 
			// m_PropertiesNotesLabel
			// 
			this.m_PropertiesNotesLabel.Name = "m_PropertiesNotesLabel";
			this.m_PropertiesNotesLabel.Text = "    ";
			// 
			// m_RibbonTabItemHome
			// 
			this.m_RibbonTabItemHome.Checked = true;
			this.m_RibbonTabItemHome.Name = "m_RibbonTabItemHome";
			this.m_RibbonTabItemHome.Panel = this.m_RibbonPanelHome;
			this.m_RibbonTabItemHome.Text = "&Home";
			// 
			// m_RibbonTabItemImage
			// 
			this.m_RibbonTabItemImage.Name = "m_RibbonTabItemImage";
			this.m_RibbonTabItemImage.Panel = this.m_RibbonPanelImage;
			this.m_RibbonTabItemImage.Text = "&Image";
			// 
			// m_RibbonTabItemPixels
			// 
			this.m_RibbonTabItemPixels.Name = "m_RibbonTabItemPixels";
			this.m_RibbonTabItemPixels.Panel = this.m_RibbonPanelPixels;
			this.m_RibbonTabItemPixels.Text = "&Effects";
			// 
			// m_RibbonTabItemProperties
			// 
			this.m_RibbonTabItemProperties.Name = "m_RibbonTabItemProperties";
			this.m_RibbonTabItemProperties.Panel = this.m_RibbonPanelProperties;
			this.m_RibbonTabItemProperties.Text = "P&roperties";
			// 
			// m_RibbonTabItemView
			// 
			this.m_RibbonTabItemView.Name = "m_RibbonTabItemView";
			this.m_RibbonTabItemView.Panel = this.m_RibbonPanelView;
			this.m_RibbonTabItemView.Text = "&View";
			// 
			// m_ButtonChangeStyle
			// 
			this.m_ButtonChangeStyle.AutoExpandOnClick = true;
			this.m_ButtonChangeStyle.ItemAlignment = DevComponents.DotNetBar.eItemAlignment.Far;
			this.m_ButtonChangeStyle.Name = "m_ButtonChangeStyle";
			this.m_ButtonChangeStyle.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.m_ButtonStyleVistaGlass,
            this.m_ButtonStyleOffice2007Blue,
            this.m_ButtonStyleOffice2007Black,
            this.m_ButtonStyleOffice2007Silver,
            this.m_ButtonStyleOffice2010Blue,
            this.m_ButtonStyleOffice2010Black,
            this.m_ButtonStyleOffice2010Silver,
            this.m_ButtonStyleWindows7Blue});
			this.m_ButtonChangeStyle.Text = "Style";
			// 
			// m_ButtonStyleVistaGlass
			// 
			this.m_ButtonStyleVistaGlass.Command = this.AppCommandTheme;
			this.m_ButtonStyleVistaGlass.CommandParameter = "Office2007VistaGlass";
			this.m_ButtonStyleVistaGlass.Name = "m_ButtonStyleVistaGlass";
			this.m_ButtonStyleVistaGlass.OptionGroup = "style";
			this.m_ButtonStyleVistaGlass.Text = "Vista Glass";
			// 
			// AppCommandTheme
			// 
			this.AppCommandTheme.Name = "AppCommandTheme";
			this.AppCommandTheme.Executed += new System.EventHandler(this.AppCommandTheme_Executed);
			// 
			// m_ButtonStyleOffice2007Blue
			// 
			this.m_ButtonStyleOffice2007Blue.Command = this.AppCommandTheme;
			this.m_ButtonStyleOffice2007Blue.CommandParameter = "Office2007Blue";
			this.m_ButtonStyleOffice2007Blue.Name = "m_ButtonStyleOffice2007Blue";
			this.m_ButtonStyleOffice2007Blue.OptionGroup = "style";
			this.m_ButtonStyleOffice2007Blue.Text = "Office 2007 Blue";
			// 
			// m_ButtonStyleOffice2007Black
			// 
			this.m_ButtonStyleOffice2007Black.Command = this.AppCommandTheme;
			this.m_ButtonStyleOffice2007Black.CommandParameter = "Office2007Black";
			this.m_ButtonStyleOffice2007Black.Name = "m_ButtonStyleOffice2007Black";
			this.m_ButtonStyleOffice2007Black.OptionGroup = "style";
			this.m_ButtonStyleOffice2007Black.Text = "Office 2007 Black";
			// 
			// m_ButtonStyleOffice2007Silver
			// 
			this.m_ButtonStyleOffice2007Silver.Command = this.AppCommandTheme;
			this.m_ButtonStyleOffice2007Silver.CommandParameter = "Office2007Silver";
			this.m_ButtonStyleOffice2007Silver.Name = "m_ButtonStyleOffice2007Silver";
			this.m_ButtonStyleOffice2007Silver.OptionGroup = "style";
			this.m_ButtonStyleOffice2007Silver.Text = "Office 2007 Silver";
			// 
			// m_ButtonStyleOffice2010Blue
			// 
			this.m_ButtonStyleOffice2010Blue.Checked = true;
			this.m_ButtonStyleOffice2010Blue.Command = this.AppCommandTheme;
			this.m_ButtonStyleOffice2010Blue.CommandParameter = "Office2010Blue";
			this.m_ButtonStyleOffice2010Blue.Name = "m_ButtonStyleOffice2010Blue";
			this.m_ButtonStyleOffice2010Blue.OptionGroup = "style";
			this.m_ButtonStyleOffice2010Blue.Text = "Office 2010 Blue";
			// 
			// m_ButtonStyleOffice2010Black
			// 
			this.m_ButtonStyleOffice2010Black.Command = this.AppCommandTheme;
			this.m_ButtonStyleOffice2010Black.CommandParameter = "Office2010Black";
			this.m_ButtonStyleOffice2010Black.Name = "m_ButtonStyleOffice2010Black";
			this.m_ButtonStyleOffice2010Black.OptionGroup = "style";
			this.m_ButtonStyleOffice2010Black.Text = "Office 2010 Black";
			// 
			// m_ButtonStyleOffice2010Silver
			// 
			this.m_ButtonStyleOffice2010Silver.Command = this.AppCommandTheme;
			this.m_ButtonStyleOffice2010Silver.CommandParameter = "Office2010Silver";
			this.m_ButtonStyleOffice2010Silver.Name = "m_ButtonStyleOffice2010Silver";
			this.m_ButtonStyleOffice2010Silver.OptionGroup = "style";
			this.m_ButtonStyleOffice2010Silver.Text = "Office 2010 Silver";
			// 
			// m_ButtonStyleWindows7Blue
			// 
			this.m_ButtonStyleWindows7Blue.Command = this.AppCommandTheme;
			this.m_ButtonStyleWindows7Blue.CommandParameter = "Windows7Blue";
			this.m_ButtonStyleWindows7Blue.Name = "m_ButtonStyleWindows7Blue";
			this.m_ButtonStyleWindows7Blue.OptionGroup = "style";
			this.m_ButtonStyleWindows7Blue.Text = "Windows 7 Blue";
			// 
			// buttonItem47
			// 
			this.buttonItem47.Image = ((System.Drawing.Image)(resources.GetObject("buttonItem47.Image")));
			this.buttonItem47.ItemAlignment = DevComponents.DotNetBar.eItemAlignment.Far;
			this.buttonItem47.Name = "buttonItem47";
			this.buttonItem47.Text = "buttonItem47";
			this.buttonItem47.Click += new System.EventHandler(this.m_MenuHelpAbout_Click);
			// 
			// m_StartButton
			// 
			this.m_StartButton.AutoExpandOnClick = true;
			this.m_StartButton.CanCustomize = false;
			this.m_StartButton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
			this.m_StartButton.HotTrackingStyle = DevComponents.DotNetBar.eHotTrackingStyle.Image;
			this.m_StartButton.Image = global::Alronor.Properties.Resources.start_icon;
			this.m_StartButton.ImagePaddingHorizontal = 2;
			this.m_StartButton.ImagePaddingVertical = 2;
			this.m_StartButton.Name = "m_StartButton";
			this.m_StartButton.ShowSubItems = false;
			this.m_StartButton.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.itemContainer1});
			this.m_StartButton.Text = "&File";
			this.m_StartButton.Click += new System.EventHandler(this.m_StartButton_Click);
			// 
			// itemContainer1
			// 
			this.itemContainer1.BackgroundStyle.Class = "RibbonFileMenuContainer";
			this.itemContainer1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.itemContainer1.LayoutOrientation = DevComponents.DotNetBar.eOrientation.Vertical;
			this.itemContainer1.Name = "itemContainer1";
			this.itemContainer1.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.itemContainer2,
            this.itemContainer4});
			// 
			// itemContainer2
			// 
			this.itemContainer2.BackgroundStyle.Class = "RibbonFileMenuTwoColumnContainer";
			this.itemContainer2.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.itemContainer2.ItemSpacing = 0;
			this.itemContainer2.Name = "itemContainer2";
			this.itemContainer2.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.itemContainer3,
            this.m_LRUFilesContainer});
			// 
			// itemContainer3
			// 
			this.itemContainer3.BackgroundStyle.Class = "RibbonFileMenuColumnOneContainer";
			this.itemContainer3.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.itemContainer3.LayoutOrientation = DevComponents.DotNetBar.eOrientation.Vertical;
			this.itemContainer3.MinimumSize = new System.Drawing.Size(120, 0);
			this.itemContainer3.Name = "itemContainer3";
			this.itemContainer3.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.m_MenuFileOpen,
            this.m_MenuFileSave,
            this.m_MenuFileSaveAs,
            this.m_MenuFileExplore,
            this.m_MenuFileOpenWith,
            this.m_MenuFileRename,
            this.m_MenuFilePrint,
            this.m_MenuFileEMail,
            this.m_MenuFileSetDesktop,
            this.m_MenuFileDuplicate,
            this.m_MenuFileRevert,
            this.m_MenuFileRestore,
            this.m_MenuFileDelete});
			// 
			// m_MenuFileOpen
			// 
			this.m_MenuFileOpen.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
			this.m_MenuFileOpen.Image = ((System.Drawing.Image)(resources.GetObject("m_MenuFileOpen.Image")));
			this.m_MenuFileOpen.Name = "m_MenuFileOpen";
			this.m_MenuFileOpen.Shortcuts.Add(DevComponents.DotNetBar.eShortcut.CtrlO);
			this.m_MenuFileOpen.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.m_MenuFileOpenFolder,
            this.m_MenuFileOpenGPSTrack});
			this.m_SuperTooltip.SetSuperTooltip(this.m_MenuFileOpen, new DevComponents.DotNetBar.SuperTooltipInfo("Open", "", "Open a new folder of images.", null, null, DevComponents.DotNetBar.eTooltipColor.System));
			this.m_MenuFileOpen.Text = "&Open";
			this.m_MenuFileOpen.Click += new System.EventHandler(this.m_MenuFileSelectFolder_Click);
			// 
			// m_MenuFileOpenFolder
			// 
			this.m_MenuFileOpenFolder.Name = "m_MenuFileOpenFolder";
			this.m_SuperTooltip.SetSuperTooltip(this.m_MenuFileOpenFolder, new DevComponents.DotNetBar.SuperTooltipInfo("Open", "", "Open a new folder of images.", null, null, DevComponents.DotNetBar.eTooltipColor.System));
			this.m_MenuFileOpenFolder.Text = "Image Folder";
			this.m_MenuFileOpenFolder.Click += new System.EventHandler(this.m_MenuFileSelectFolder_Click);
			// 
			// m_MenuFileOpenGPSTrack
			// 
			this.m_MenuFileOpenGPSTrack.Name = "m_MenuFileOpenGPSTrack";
			this.m_SuperTooltip.SetSuperTooltip(this.m_MenuFileOpenGPSTrack, new DevComponents.DotNetBar.SuperTooltipInfo("Open", "", "Open a GPS track for embedding into images.", null, null, DevComponents.DotNetBar.eTooltipColor.System));
			this.m_MenuFileOpenGPSTrack.Text = "GPS Track";
			this.m_MenuFileOpenGPSTrack.Click += new System.EventHandler(this.m_MenuFileOpenGPSTrack_Click);
			// 
			// m_MenuFileSave
			// 
			this.m_MenuFileSave.BeginGroup = true;
			this.m_MenuFileSave.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
			this.m_MenuFileSave.Image = ((System.Drawing.Image)(resources.GetObject("m_MenuFileSave.Image")));
			this.m_MenuFileSave.Name = "m_MenuFileSave";
			this.m_MenuFileSave.Shortcuts.Add(DevComponents.DotNetBar.eShortcut.CtrlS);
			this.m_SuperTooltip.SetSuperTooltip(this.m_MenuFileSave, new DevComponents.DotNetBar.SuperTooltipInfo("Save", "", "Save changes to the image.", null, null, DevComponents.DotNetBar.eTooltipColor.System));
			this.m_MenuFileSave.Text = "&Save";
		}
	}
}
