/*
 * Builds the image viewer's ribbon window: creates every ribbon, menu, status bar and preview
 * control, then sets their layout, tooltips, shortcuts and click handlers, finishing through three
 * further setup methods.
 */
namespace Alronor {
    using System;
    using System.Drawing;
    using System.Drawing.Text;
    using System.Windows.Forms;
    using System.ComponentModel;
    using System.Security.Cryptography;
    using System.Runtime.InteropServices;
    using System.Runtime.CompilerServices;
    using System.Xml.Serialization;
    using System.Collections.Generic;
    using DevComponents.DotNetBar.SuperGrid;
    using DevComponents.DotNetBar.Controls;
    using DevComponents.AdvTree;
    using DevComponents.DotNetBar.Rendering;
    using DevComponents.DotNetBar;
    using Alronor.Properties;
    
    public sealed partial class ImaginaWorkspace : DevComponents.DotNetBar.Office2007RibbonForm {
        
        /// <summary>
        /// Every field is created before any is configured, because settings link items to one
        /// another, such as sub-item lists and the quick access toolbar.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ImaginaWorkspace));
            this.menuItem21 = new System.Windows.Forms.MenuItem();
            this.m_RibbonControl = new DevComponents.DotNetBar.RibbonControl();
            this.m_RibbonPanelHome = new DevComponents.DotNetBar.RibbonPanel();
            this.m_RibbonBarGeography = new DevComponents.DotNetBar.RibbonBar();
            this.m_ButtonBingMaps = new DevComponents.DotNetBar.ButtonItem();
            this.m_BingMapsSatelliteView = new DevComponents.DotNetBar.ButtonItem();
            this.m_BingMapsTopographicView = new DevComponents.DotNetBar.ButtonItem();
            this.m_ButtonGoogleMaps = new DevComponents.DotNetBar.ButtonItem();
            this.m_GoogleMapsSatellite = new DevComponents.DotNetBar.ButtonItem();
            this.m_GoogleMapsTopographic = new DevComponents.DotNetBar.ButtonItem();
            this.m_GoogleMapsEarth = new DevComponents.DotNetBar.ButtonItem();
            this.m_RibbonBarTagging = new DevComponents.DotNetBar.RibbonBar();
            this.m_ButtonTagToggle = new DevComponents.DotNetBar.ButtonItem();
            this.m_ContainerTagging1 = new DevComponents.DotNetBar.ItemContainer();
            this.m_ButtonTagAll = new DevComponents.DotNetBar.ButtonItem();
            this.m_ButtonUntagAll = new DevComponents.DotNetBar.ButtonItem();
            this.m_RibbonBarZoom = new DevComponents.DotNetBar.RibbonBar();
            this.m_ButtonActualSize = new DevComponents.DotNetBar.ButtonItem();
            this.m_ButtonBestFit = new DevComponents.DotNetBar.ButtonItem();
            this.m_ButtonZoomIn = new DevComponents.DotNetBar.ButtonItem();
            this.m_ButtonZoomOut = new DevComponents.DotNetBar.ButtonItem();
            this.m_RibbonBarClipboard = new DevComponents.DotNetBar.RibbonBar();
            this.m_ButtonPaste = new DevComponents.DotNetBar.ButtonItem();
            this.m_ButtonCopy = new DevComponents.DotNetBar.ButtonItem();
            this.m_ButtonCopyThis = new DevComponents.DotNetBar.ButtonItem();
            this.m_ButtonCopyTagged = new DevComponents.DotNetBar.ButtonItem();
            this.m_RibbonPanelView = new DevComponents.DotNetBar.RibbonPanel();
            this.m_RibbonBarShowHide = new DevComponents.DotNetBar.RibbonBar();
            this.m_ContainerShowHide1 = new DevComponents.DotNetBar.ItemContainer();
            this.m_ViewZoomNavigator = new DevComponents.DotNetBar.CheckBoxItem();
            this.m_ViewRibbonBar = new DevComponents.DotNetBar.CheckBoxItem();
            this.m_ViewStatusBar = new DevComponents.DotNetBar.CheckBoxItem();
            this.m_RibbonBarViewFiltering = new DevComponents.DotNetBar.RibbonBar();
            this.m_ContainerViewFiltering1 = new DevComponents.DotNetBar.ItemContainer();
            this.m_AntiAliasing = new DevComponents.DotNetBar.CheckBoxItem();
            this.m_FilterZoomingIn = new DevComponents.DotNetBar.CheckBoxItem();
            this.m_FilterZoomingOut = new DevComponents.DotNetBar.CheckBoxItem();
            this.m_RibbonBarChannels = new DevComponents.DotNetBar.RibbonBar();
            this.m_ContainerChannels1 = new DevComponents.DotNetBar.ItemContainer();
            this.m_ButtonColourChannels = new DevComponents.DotNetBar.CheckBoxItem();
            this.m_ButtonAlphaChannel = new DevComponents.DotNetBar.CheckBoxItem();
            this.m_ButtonAllChannels = new DevComponents.DotNetBar.CheckBoxItem();
            this.m_RibbonBarColourManagement = new DevComponents.DotNetBar.RibbonBar();
            this.m_ContainerColourManagement1 = new DevComponents.DotNetBar.ItemContainer();
            this.m_ButtonViewColourManagementOff = new DevComponents.DotNetBar.CheckBoxItem();
            this.m_ButtonViewColourManagementNormalQuality = new DevComponents.DotNetBar.CheckBoxItem();
            this.m_ButtonViewColourManagementHighQuality = new DevComponents.DotNetBar.CheckBoxItem();
            this.m_RibbonBarThumbnails = new DevComponents.DotNetBar.RibbonBar();
            this.m_ContainerThumbnails1 = new DevComponents.DotNetBar.ItemContainer();
            this.m_MenuViewThumbnailsOff = new DevComponents.DotNetBar.CheckBoxItem();
            this.m_MenuViewThumbnailsNavigating = new DevComponents.DotNetBar.CheckBoxItem();
            this.m_MenuViewThumbnailsAlways = new DevComponents.DotNetBar.CheckBoxItem();
            this.m_RibbonBarViewStyle = new DevComponents.DotNetBar.RibbonBar();
            this.m_Button2DSweep = new DevComponents.DotNetBar.ButtonItem();
            this.m_Button3DDesktop = new DevComponents.DotNetBar.ButtonItem();
            this.m_ButtonSlideShow = new DevComponents.DotNetBar.ButtonItem();
            this.m_SlideShowStaticFade = new DevComponents.DotNetBar.ButtonItem();
            this.m_SlideShowMovingFade = new DevComponents.DotNetBar.ButtonItem();
            this.m_SlideShowStaticSweep = new DevComponents.DotNetBar.ButtonItem();
            this.m_SlideShowMovingSweep = new DevComponents.DotNetBar.ButtonItem();
            this.m_SlideShowDesktop = new DevComponents.DotNetBar.ButtonItem();
            this.m_RibbonPanelPixels = new DevComponents.DotNetBar.RibbonPanel();
            this.m_RibbonBarQuickFix = new DevComponents.DotNetBar.RibbonBar();
            this.m_ButtonQuickFixExposure = new DevComponents.DotNetBar.ButtonItem();
            this.m_ButtonQuickFixContrast = new DevComponents.DotNetBar.ButtonItem();
            this.m_RibbonBarPixelFilterng = new DevComponents.DotNetBar.RibbonBar();
            this.m_ButtonSmooth = new DevComponents.DotNetBar.ButtonItem();
            this.m_ButtonReduceNoise = new DevComponents.DotNetBar.ButtonItem();
            this.m_RibbonBarBrightnessColour = new DevComponents.DotNetBar.RibbonBar();
            this.m_ButtonDevelop = new DevComponents.DotNetBar.ButtonItem();
            this.m_ButtonBrightnessContrast = new DevComponents.DotNetBar.ButtonItem();
            this.m_ButtonCurves = new DevComponents.DotNetBar.ButtonItem();
            this.m_ButtonColourControl = new DevComponents.DotNetBar.ButtonItem();
            this.m_ButtonVintage = new DevComponents.DotNetBar.ButtonItem();
            this.m_RibbonPanelImage = new DevComponents.DotNetBar.RibbonPanel();
            this.m_RibbonBarDimensions = new DevComponents.DotNetBar.RibbonBar();
            this.m_ButtonResize = new DevComponents.DotNetBar.ButtonItem();
            this.m_ButtonResizeThis = new DevComponents.DotNetBar.ButtonItem();
            this.m_ButtonResizeThisFree = new DevComponents.DotNetBar.ButtonItem();
            this.m_ButtonResizeThisPrimary = new DevComponents.DotNetBar.ButtonItem();
            this.m_ButtonResizeThisPrimaryStretched = new DevComponents.DotNetBar.ButtonItem();
            this.m_ButtonResizeThisPrimaryCropped = new DevComponents.DotNetBar.ButtonItem();
            this.m_ButtonResizeTagged = new DevComponents.DotNetBar.ButtonItem();
            this.m_ButtonResizeTaggedEach = new DevComponents.DotNetBar.ButtonItem();
            this.m_ButtonResizeTaggedSpecific = new DevComponents.DotNetBar.ButtonItem();
            this.m_ButtonResizeTaggedRelative = new DevComponents.DotNetBar.ButtonItem();
            this.m_ButtonCrop = new DevComponents.DotNetBar.ButtonItem();
            this.m_ButtonCropFree = new DevComponents.DotNetBar.ButtonItem();
            this.m_ButtonCropRestricted = new DevComponents.DotNetBar.ButtonItem();
            this.m_ButtonCrop4x3 = new DevComponents.DotNetBar.ButtonItem();
            this.AppCommandCropRatio = new DevComponents.DotNetBar.Command(this.components);
            this.m_ButtonCrop16x9 = new DevComponents.DotNetBar.ButtonItem();
            this.m_ButtonCrop16x10 = new DevComponents.DotNetBar.ButtonItem();
            this.m_ButtonCrop12x9 = new DevComponents.DotNetBar.ButtonItem();
            this.m_ButtonCrop12x12 = new DevComponents.DotNetBar.ButtonItem();
            this.m_ButtonCrop15x10 = new DevComponents.DotNetBar.ButtonItem();
            this.m_ButtonCrop18x12 = new DevComponents.DotNetBar.ButtonItem();
            this.m_ButtonCrop20x15 = new DevComponents.DotNetBar.ButtonItem();
            this.m_ButtonCrop23x15 = new DevComponents.DotNetBar.ButtonItem();
            this.m_ButtonCrop25x20 = new DevComponents.DotNetBar.ButtonItem();
            this.m_ButtonCrop30x20 = new DevComponents.DotNetBar.ButtonItem();
            this.m_ButtonCropAPaper = new DevComponents.DotNetBar.ButtonItem();
            this.m_ButtonCropOther = new DevComponents.DotNetBar.ButtonItem();
            this.m_ButtonCropLast = new DevComponents.DotNetBar.ButtonItem();
            this.m_ButtonCropPrimary = new DevComponents.DotNetBar.ButtonItem();
            this.m_ButtonCropVisible = new DevComponents.DotNetBar.ButtonItem();
            this.m_RibbonBarStraighten = new DevComponents.DotNetBar.RibbonBar();
            this.m_ButtonStraightenVertically = new DevComponents.DotNetBar.ButtonItem();
            this.m_ButtonStraightenHorizontally = new DevComponents.DotNetBar.ButtonItem();
            this.m_RibbonBarFlip = new DevComponents.DotNetBar.RibbonBar();
            this.m_ButtonFlip = new DevComponents.DotNetBar.ButtonItem();
            this.m_ButtonMirror = new DevComponents.DotNetBar.ButtonItem();
            this.m_RibbonBarRotate = new DevComponents.DotNetBar.RibbonBar();
            this.m_ButtonRotateClockwise = new DevComponents.DotNetBar.ButtonItem();
            this.m_ButtonRotateAntiClockwise = new DevComponents.DotNetBar.ButtonItem();
            this.m_RibbonPanelProperties = new DevComponents.DotNetBar.RibbonPanel();
            this.m_RibbonBarPropertiesHistogram = new DevComponents.DotNetBar.RibbonBar();
            this.m_ContainerPropertiesHistogram1 = new DevComponents.DotNetBar.ItemContainer();
            this.m_HistogramBitmap = new DevComponents.DotNetBar.ButtonItem();
            this.m_RibbonBarPropertiesGPS = new DevComponents.DotNetBar.RibbonBar();
            this.m_ContainerPropertiesGPS1 = new DevComponents.DotNetBar.ItemContainer();
            this.m_PropertiesGPSLabel = new DevComponents.DotNetBar.LabelItem();
            this.m_RibbonBarPropertiesShot = new DevComponents.DotNetBar.RibbonBar();
            this.m_ContainerPropertiesShot1 = new DevComponents.DotNetBar.ItemContainer();
            this.m_PropertiesShotLabel1 = new DevComponents.DotNetBar.LabelItem();
            this.m_ContainerPropertiesShot2 = new DevComponents.DotNetBar.ItemContainer();
            this.m_PropertiesShotLabel2 = new DevComponents.DotNetBar.LabelItem();
            this.m_RibbonBarPropertiesCamera = new DevComponents.DotNetBar.RibbonBar();
            this.m_ContainerPropertiesCamera1 = new DevComponents.DotNetBar.ItemContainer();
            this.m_PropertiesCameraLabel = new DevComponents.DotNetBar.LabelItem();
            this.m_RibbonBarPropertiesDates = new DevComponents.DotNetBar.RibbonBar();
            this.m_ContainerPropertiesDates1 = new DevComponents.DotNetBar.ItemContainer();
            this.m_PropertiesFileLabel = new DevComponents.DotNetBar.LabelItem();
            this.m_RibbonBarPropertiesNotes = new DevComponents.DotNetBar.RibbonBar();
            this.m_ContainerPropertiesNotes1 = new DevComponents.DotNetBar.ItemContainer();
            this.m_PropertiesNotesLabel = new DevComponents.DotNetBar.LabelItem();
            this.m_RibbonTabItemHome = new DevComponents.DotNetBar.RibbonTabItem();
            this.m_RibbonTabItemImage = new DevComponents.DotNetBar.RibbonTabItem();
            this.m_RibbonTabItemPixels = new DevComponents.DotNetBar.RibbonTabItem();
            this.m_RibbonTabItemProperties = new DevComponents.DotNetBar.RibbonTabItem();
            this.m_RibbonTabItemView = new DevComponents.DotNetBar.RibbonTabItem();
            this.m_ButtonChangeStyle = new DevComponents.DotNetBar.ButtonItem();
            this.m_ButtonStyleVistaGlass = new DevComponents.DotNetBar.ButtonItem();
            this.AppCommandTheme = new DevComponents.DotNetBar.Command(this.components);
            this.m_ButtonStyleOffice2007Blue = new DevComponents.DotNetBar.ButtonItem();
            this.m_ButtonStyleOffice2007Black = new DevComponents.DotNetBar.ButtonItem();
            this.m_ButtonStyleOffice2007Silver = new DevComponents.DotNetBar.ButtonItem();
            this.m_ButtonStyleOffice2010Blue = new DevComponents.DotNetBar.ButtonItem();
            this.m_ButtonStyleOffice2010Black = new DevComponents.DotNetBar.ButtonItem();
            this.m_ButtonStyleOffice2010Silver = new DevComponents.DotNetBar.ButtonItem();
            this.m_ButtonStyleWindows7Blue = new DevComponents.DotNetBar.ButtonItem();
            this.buttonItem47 = new DevComponents.DotNetBar.ButtonItem();
            this.m_StartButton = new DevComponents.DotNetBar.Office2007StartButton();
            this.itemContainer1 = new DevComponents.DotNetBar.ItemContainer();
            this.itemContainer2 = new DevComponents.DotNetBar.ItemContainer();
            this.itemContainer3 = new DevComponents.DotNetBar.ItemContainer();
            this.m_MenuFileOpen = new DevComponents.DotNetBar.ButtonItem();
            this.m_MenuFileOpenFolder = new DevComponents.DotNetBar.ButtonItem();
            this.m_MenuFileOpenGPSTrack = new DevComponents.DotNetBar.ButtonItem();
            this.m_MenuFileSave = new DevComponents.DotNetBar.ButtonItem();
            this.m_MenuFileSaveAs = new DevComponents.DotNetBar.ButtonItem();
            this.m_MenuFileExplore = new DevComponents.DotNetBar.ButtonItem();
            this.m_MenuFileOpenWith = new DevComponents.DotNetBar.ButtonItem();
            this.m_MenuFileRename = new DevComponents.DotNetBar.ButtonItem();
            this.m_MenuFilePrint = new DevComponents.DotNetBar.ButtonItem();
            this.m_MenuFileEMail = new DevComponents.DotNetBar.ButtonItem();
            this.m_MenuFileEMailThis = new DevComponents.DotNetBar.ButtonItem();
            this.m_MenuFileEMailTagged = new DevComponents.DotNetBar.ButtonItem();
            this.m_MenuFileSetDesktop = new DevComponents.DotNetBar.ButtonItem();
            this.m_MenuFileSetDesktopStretched = new DevComponents.DotNetBar.ButtonItem();
            this.m_MenuFileSetDesktopCropped = new DevComponents.DotNetBar.ButtonItem();
            this.m_MenuFileDuplicate = new DevComponents.DotNetBar.ButtonItem();
            this.m_MenuFileDuplicateThis = new DevComponents.DotNetBar.ButtonItem();
            this.buttonItem22 = new DevComponents.DotNetBar.ButtonItem();
            this.buttonItem23 = new DevComponents.DotNetBar.ButtonItem();
            this.m_MenuFileDuplicateTagged = new DevComponents.DotNetBar.ButtonItem();
            this.buttonItem25 = new DevComponents.DotNetBar.ButtonItem();
            this.buttonItem31 = new DevComponents.DotNetBar.ButtonItem();
            this.m_MenuFileRevert = new DevComponents.DotNetBar.ButtonItem();
            this.m_MenuFileRestore = new DevComponents.DotNetBar.ButtonItem();
            this.m_MenuFileDelete = new DevComponents.DotNetBar.ButtonItem();
            this.m_MenuFileDeleteThis = new DevComponents.DotNetBar.ButtonItem();
            this.m_MenuFileDeleteTagged = new DevComponents.DotNetBar.ButtonItem();
            this.m_LRUFilesContainer = new DevComponents.DotNetBar.GalleryContainer();
            this.m_RecentDocumentsLabel = new DevComponents.DotNetBar.LabelItem();
            this.itemContainer4 = new DevComponents.DotNetBar.ItemContainer();
            this.buttonItem12 = new DevComponents.DotNetBar.ButtonItem();
            this.buttonItem13 = new DevComponents.DotNetBar.ButtonItem();
            this.m_ButtonPrevious = new DevComponents.DotNetBar.ButtonItem();
            this.m_ButtonNext = new DevComponents.DotNetBar.ButtonItem();
            this.m_ButtonQatActualSize = new DevComponents.DotNetBar.ButtonItem();
            this.m_ButtonQatBestFit = new DevComponents.DotNetBar.ButtonItem();
            this.m_ButtonCompare = new DevComponents.DotNetBar.ButtonItem();
            this.m_ButtonUndo = new DevComponents.DotNetBar.ButtonItem();
            this.m_ButtonRedo = new DevComponents.DotNetBar.ButtonItem();
            this.m_ButtonSave = new DevComponents.DotNetBar.ButtonItem();
            this.qatCustomizeItem1 = new DevComponents.DotNetBar.QatCustomizeItem();
            this.m_StyleManager = new DevComponents.DotNetBar.StyleManager(this.components);
            this.m_MainStatusBar = new DevComponents.DotNetBar.Bar();
            this.m_StatusBarFileNumber = new DevComponents.DotNetBar.LabelItem();
            this.m_StatusBarDimensions = new DevComponents.DotNetBar.LabelItem();
            this.m_StatusBarZoom = new DevComponents.DotNetBar.LabelItem();
            this.m_StatusBarDescription = new DevComponents.DotNetBar.LabelItem();
            this.m_StatusBarProgress = new DevComponents.DotNetBar.ProgressBarItem();
            this.buttonItem14 = new DevComponents.DotNetBar.ButtonItem();
            this.m_SuperTooltip = new DevComponents.DotNetBar.SuperTooltip();
            this.m_UpdateDetect = new System.ComponentModel.BackgroundWorker();
            this.m_Preview = new ImagePanel();
            this.m_RibbonControl.SuspendLayout();
            this.m_RibbonPanelHome.SuspendLayout();
            this.m_RibbonPanelView.SuspendLayout();
            this.m_RibbonPanelPixels.SuspendLayout();
            this.m_RibbonPanelImage.SuspendLayout();
            this.m_RibbonPanelProperties.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_MainStatusBar)).BeginInit();
            this.SuspendLayout();
            this.menuItem21.Index = -1;
            this.menuItem21.Text = "-";
            this.m_RibbonControl.AutoSize = true;
            this.m_RibbonControl.BackColor = System.Drawing.Color.White;
            this.m_RibbonControl.BackgroundStyle.Class = "";
            this.m_RibbonControl.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.m_RibbonControl.CaptionVisible = true;
            this.m_RibbonControl.Controls.Add(this.m_RibbonPanelHome);
            this.m_RibbonControl.Controls.Add(this.m_RibbonPanelView);
            this.m_RibbonControl.Controls.Add(this.m_RibbonPanelPixels);
            this.m_RibbonControl.Controls.Add(this.m_RibbonPanelImage);
            this.m_RibbonControl.Controls.Add(this.m_RibbonPanelProperties);
            this.m_RibbonControl.Dock = System.Windows.Forms.DockStyle.Top;
            this.m_RibbonControl.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_RibbonControl.Items.AddRange(new DevComponents.DotNetBar.BaseItem[] {
                        this.m_RibbonTabItemHome,
                        this.m_RibbonTabItemImage,
                        this.m_RibbonTabItemPixels,
                        this.m_RibbonTabItemProperties,
                        this.m_RibbonTabItemView,
                        this.m_ButtonChangeStyle,
                        this.buttonItem47});
            this.m_RibbonControl.KeyTipsFont = new System.Drawing.Font("Tahoma", 6.75F);
            this.m_RibbonControl.Location = new System.Drawing.Point(5, 1);
            this.m_RibbonControl.MdiSystemItemVisible = false;
            this.m_RibbonControl.MouseWheelTabScrollEnabled = false;
            this.m_RibbonControl.Name = "m_RibbonControl";
            this.m_RibbonControl.Office2007ColorTable = DevComponents.DotNetBar.Rendering.eOffice2007ColorScheme.Black;
            this.m_RibbonControl.Padding = new System.Windows.Forms.Padding(0, 0, 0, 2);
            this.m_RibbonControl.QuickToolbarItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
                        this.m_StartButton,
                        this.m_ButtonPrevious,
                        this.m_ButtonNext,
                        this.m_ButtonQatActualSize,
                        this.m_ButtonQatBestFit,
                        this.m_ButtonCompare,
                        this.m_ButtonUndo,
                        this.m_ButtonRedo,
                        this.m_ButtonSave,
                        this.qatCustomizeItem1});
            this.m_RibbonControl.Size = new System.Drawing.Size(837, 155);
            this.m_RibbonControl.Style = DevComponents.DotNetBar.eDotNetBarStyle.Windows7;
            this.m_RibbonControl.SystemText.MaximizeRibbonText = "&Maximize the Ribbon";
            this.m_RibbonControl.SystemText.MinimizeRibbonText = "Mi&nimize the Ribbon";
            this.m_RibbonControl.SystemText.QatAddItemText = "&Add to Quick Access Toolbar";
            this.m_RibbonControl.SystemText.QatCustomizeMenuLabel = "<b>Customize Quick Access Toolbar</b>";
            this.m_RibbonControl.SystemText.QatCustomizeText = "&More Commands...";
            this.m_RibbonControl.SystemText.QatDialogAddButton = "&Add >>";
            this.m_RibbonControl.SystemText.QatDialogCancelButton = "Cancel";
            this.m_RibbonControl.SystemText.QatDialogCaption = "Customize Quick Access Toolbar";
            this.m_RibbonControl.SystemText.QatDialogCategoriesLabel = "&Choose commands from:";
            this.m_RibbonControl.SystemText.QatDialogOkButton = "OK";
            this.m_RibbonControl.SystemText.QatDialogPlacementCheckbox = "&Place Quick Access Toolbar below the Ribbon";
            this.m_RibbonControl.SystemText.QatDialogRemoveButton = "&Remove";
            this.m_RibbonControl.SystemText.QatPlaceAboveRibbonText = "&Place Quick Access Toolbar above the Ribbon";
            this.m_RibbonControl.SystemText.QatPlaceBelowRibbonText = "&Place Quick Access Toolbar below the Ribbon";
            this.m_RibbonControl.SystemText.QatRemoveItemText = "&Remove from Quick Access Toolbar";
            this.m_RibbonControl.TabGroupHeight = 14;
            this.m_RibbonControl.TabGroupsVisible = true;
            this.m_RibbonControl.TabIndex = 4;
            this.m_RibbonControl.QatPlacementChanged += new System.EventHandler(this.UpdateScreenLayout);
            this.m_RibbonControl.ExpandedChanged += new System.EventHandler(this.UpdateScreenLayout);
            // 
            // m_RibbonPanelHome
            // 
            this.m_RibbonPanelHome.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Windows7;
            this.m_RibbonPanelHome.Controls.Add(this.m_RibbonBarGeography);
            this.m_RibbonPanelHome.Controls.Add(this.m_RibbonBarTagging);
            this.m_RibbonPanelHome.Controls.Add(this.m_RibbonBarZoom);
            this.m_RibbonPanelHome.Controls.Add(this.m_RibbonBarClipboard);
            this.m_RibbonPanelHome.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_RibbonPanelHome.Location = new System.Drawing.Point(0, 57);
            this.m_RibbonPanelHome.Name = "m_RibbonPanelHome";
            this.m_RibbonPanelHome.Padding = new System.Windows.Forms.Padding(3, 0, 3, 3);
            this.m_RibbonPanelHome.Size = new System.Drawing.Size(837, 96);
            this.m_RibbonPanelHome.Style.Class = "";
            this.m_RibbonPanelHome.Style.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.m_RibbonPanelHome.StyleMouseDown.Class = "";
            this.m_RibbonPanelHome.StyleMouseDown.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.m_RibbonPanelHome.StyleMouseOver.Class = "";
            this.m_RibbonPanelHome.StyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.m_RibbonPanelHome.TabIndex = 1;
            // 
            // m_RibbonBarGeography
            // 
            this.m_RibbonBarGeography.AutoOverflowEnabled = true;
            this.m_RibbonBarGeography.BackgroundMouseOverStyle.Class = "";
            this.m_RibbonBarGeography.BackgroundMouseOverStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.m_RibbonBarGeography.BackgroundStyle.Class = "";
            this.m_RibbonBarGeography.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.m_RibbonBarGeography.ContainerControlProcessDialogKey = true;
            this.m_RibbonBarGeography.Dock = System.Windows.Forms.DockStyle.Left;
            this.m_RibbonBarGeography.Items.AddRange(new DevComponents.DotNetBar.BaseItem[] {
                        this.m_ButtonBingMaps,
                        this.m_ButtonGoogleMaps});
            this.m_RibbonBarGeography.LicenseKey = "F962CEC7-CD8F-4911-A9E9-CAB39962FC1F";
            this.m_RibbonBarGeography.Location = new System.Drawing.Point(417, 0);
            this.m_RibbonBarGeography.Name = "m_RibbonBarGeography";
            this.m_RibbonBarGeography.Size = new System.Drawing.Size(97, 93);
            this.m_RibbonBarGeography.Style = DevComponents.DotNetBar.eDotNetBarStyle.Windows7;
            this.m_RibbonBarGeography.TabIndex = 6;
            this.m_RibbonBarGeography.Text = "Geography";
            this.m_RibbonBarGeography.TitleStyle.Class = "";
            this.m_RibbonBarGeography.TitleStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.m_RibbonBarGeography.TitleStyleMouseOver.Class = "";
            this.m_RibbonBarGeography.TitleStyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            // 
            // m_ButtonBingMaps
            // 
            this.m_ButtonBingMaps.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.m_ButtonBingMaps.Image = ((System.Drawing.Image)(resources.GetObject("m_ButtonBingMaps.Image")));
            this.m_ButtonBingMaps.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
            this.m_ButtonBingMaps.Name = "m_ButtonBingMaps";
            this.m_ButtonBingMaps.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
                        this.m_BingMapsSatelliteView,
                        this.m_BingMapsTopographicView});
            this.m_SuperTooltip.SetSuperTooltip(this.m_ButtonBingMaps, new DevComponents.DotNetBar.SuperTooltipInfo("Bing Maps", "", "View the location held in the image using Bing Maps.", null, null, DevComponents.DotNetBar.eTooltipColor.Gray));
            this.m_ButtonBingMaps.Text = "Bing";
            this.m_ButtonBingMaps.Click += new System.EventHandler(this.DoBingMapsSatellite);
            // 
            // m_BingMapsSatelliteView
            // 
            this.m_BingMapsSatelliteView.Name = "m_BingMapsSatelliteView";
            this.m_BingMapsSatelliteView.Text = "Satellite";
            this.m_BingMapsSatelliteView.Click += new System.EventHandler(this.DoBingMapsSatellite);
            // 
            // m_BingMapsTopographicView
            // 
            this.m_BingMapsTopographicView.Name = "m_BingMapsTopographicView";
            this.m_BingMapsTopographicView.Text = "Topographic";
            this.m_BingMapsTopographicView.Click += new System.EventHandler(this.DoBingMapsTopographic);
            // 
            // m_ButtonGoogleMaps
            // 
            this.m_ButtonGoogleMaps.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.m_ButtonGoogleMaps.Image = ((System.Drawing.Image)(resources.GetObject("m_ButtonGoogleMaps.Image")));
            this.m_ButtonGoogleMaps.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
            this.m_ButtonGoogleMaps.Name = "m_ButtonGoogleMaps";
            this.m_ButtonGoogleMaps.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
                        this.m_GoogleMapsSatellite,
                        this.m_GoogleMapsTopographic,
                        this.m_GoogleMapsEarth});
            this.m_SuperTooltip.SetSuperTooltip(this.m_ButtonGoogleMaps, new DevComponents.DotNetBar.SuperTooltipInfo("Google Maps", "", "View the location held in the image using Google Maps.", null, null, DevComponents.DotNetBar.eTooltipColor.Gray));
            this.m_ButtonGoogleMaps.Text = "Google";
            this.m_ButtonGoogleMaps.Click += new System.EventHandler(this.DoGoogleMapsSatellite);
            // 
            // m_GoogleMapsSatellite
            // 
            this.m_GoogleMapsSatellite.Name = "m_GoogleMapsSatellite";
            this.m_GoogleMapsSatellite.Text = "Satellite";
            this.m_GoogleMapsSatellite.Click += new System.EventHandler(this.DoGoogleMapsSatellite);
            // 
            // m_GoogleMapsTopographic
            // 
            this.m_GoogleMapsTopographic.Name = "m_GoogleMapsTopographic";
            this.m_GoogleMapsTopographic.Text = "Topographic";
            this.m_GoogleMapsTopographic.Click += new System.EventHandler(this.DoGoogleMapsTopographic);
            // 
            // m_GoogleMapsEarth
            // 
            this.m_GoogleMapsEarth.Name = "m_GoogleMapsEarth";
            this.m_GoogleMapsEarth.Text = "Earth";
            this.m_GoogleMapsEarth.Click += new System.EventHandler(this.DoGoogleMapsEarth);
            // 
            // m_RibbonBarTagging
            // 
            this.m_RibbonBarTagging.AutoOverflowEnabled = true;
            this.m_RibbonBarTagging.BackgroundMouseOverStyle.Class = "";
            this.m_RibbonBarTagging.BackgroundMouseOverStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.m_RibbonBarTagging.BackgroundStyle.Class = "";
            this.m_RibbonBarTagging.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.m_RibbonBarTagging.ContainerControlProcessDialogKey = true;
            this.m_RibbonBarTagging.Dock = System.Windows.Forms.DockStyle.Left;
            this.m_RibbonBarTagging.Items.AddRange(new DevComponents.DotNetBar.BaseItem[] {
                        this.m_ButtonTagToggle,
                        this.m_ContainerTagging1});
            this.m_RibbonBarTagging.LicenseKey = "F962CEC7-CD8F-4911-A9E9-CAB39962FC1F";
            this.m_RibbonBarTagging.Location = new System.Drawing.Point(287, 0);
            this.m_RibbonBarTagging.Name = "m_RibbonBarTagging";
            this.m_RibbonBarTagging.Size = new System.Drawing.Size(130, 93);
            this.m_RibbonBarTagging.Style = DevComponents.DotNetBar.eDotNetBarStyle.Windows7;
            this.m_RibbonBarTagging.TabIndex = 1;
            this.m_RibbonBarTagging.Text = "Tagging";
            this.m_RibbonBarTagging.TitleStyle.Class = "";
            this.m_RibbonBarTagging.TitleStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.m_RibbonBarTagging.TitleStyleMouseOver.Class = "";
            this.m_RibbonBarTagging.TitleStyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            // 
            // m_ButtonTagToggle
            // 
            this.m_ButtonTagToggle.Image = ((System.Drawing.Image)(resources.GetObject("m_ButtonTagToggle.Image")));
            this.m_ButtonTagToggle.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
            this.m_ButtonTagToggle.Name = "m_ButtonTagToggle";
            this.m_ButtonTagToggle.Shortcuts.Add(DevComponents.DotNetBar.eShortcut.CtrlT);
            this.m_ButtonTagToggle.SubItemsExpandWidth = 14;
            this.m_SuperTooltip.SetSuperTooltip(this.m_ButtonTagToggle, new DevComponents.DotNetBar.SuperTooltipInfo("Tag Toggle", "", "Toggle whether the image is currently tagged or untagged. The icon in the top right" +
                        " of the viewing area shows whether an image is tagged or not.", null, null, DevComponents.DotNetBar.eTooltipColor.Gray));
            this.m_ButtonTagToggle.Text = "Tag Toggle";
            this.m_ButtonTagToggle.Click += new System.EventHandler(this.m_MenuFileTagImage_Click);
            // 
            // m_ContainerTagging1
            // 
            this.m_ContainerTagging1.BackgroundStyle.Class = "";
            this.m_ContainerTagging1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.m_ContainerTagging1.LayoutOrientation = DevComponents.DotNetBar.eOrientation.Vertical;
            this.m_ContainerTagging1.Name = "m_ContainerTagging1";
            this.m_ContainerTagging1.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
                        this.m_ButtonTagAll,
                        this.m_ButtonUntagAll});
            // 
            // m_ButtonTagAll
            // 
            this.m_ButtonTagAll.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.m_ButtonTagAll.Image = ((System.Drawing.Image)(resources.GetObject("m_ButtonTagAll.Image")));
            this.m_ButtonTagAll.Name = "m_ButtonTagAll";
            this.m_SuperTooltip.SetSuperTooltip(this.m_ButtonTagAll, new DevComponents.DotNetBar.SuperTooltipInfo("Tag All", "", "Tag all images in the current folder.", null, null, DevComponents.DotNetBar.eTooltipColor.Gray));
            this.m_ButtonTagAll.Text = "Tag All";
            this.m_ButtonTagAll.Click += new System.EventHandler(this.m_MenuFileTagAllImages_Click);
            // 
            // m_ButtonUntagAll
            // 
            this.m_ButtonUntagAll.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.m_ButtonUntagAll.Image = ((System.Drawing.Image)(resources.GetObject("m_ButtonUntagAll.Image")));
            this.m_ButtonUntagAll.Name = "m_ButtonUntagAll";
            this.m_SuperTooltip.SetSuperTooltip(this.m_ButtonUntagAll, new DevComponents.DotNetBar.SuperTooltipInfo("Untag All", "", "Untag all images in the current folder.", null, null, DevComponents.DotNetBar.eTooltipColor.Gray));
            this.m_ButtonUntagAll.Text = "Untag All";
            this.m_ButtonUntagAll.Click += new System.EventHandler(this.m_MenuFileUntagImages_Click);
            // 
            // m_RibbonBarZoom
            // 
            this.m_RibbonBarZoom.AutoOverflowEnabled = true;
            this.m_RibbonBarZoom.BackgroundMouseOverStyle.Class = "";
            this.m_RibbonBarZoom.BackgroundMouseOverStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.m_RibbonBarZoom.BackgroundStyle.Class = "";
            this.m_RibbonBarZoom.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.m_RibbonBarZoom.ContainerControlProcessDialogKey = true;
            this.m_RibbonBarZoom.Dock = System.Windows.Forms.DockStyle.Left;
            this.m_RibbonBarZoom.Items.AddRange(new DevComponents.DotNetBar.BaseItem[] {
                        this.m_ButtonActualSize,
                        this.m_ButtonBestFit,
                        this.m_ButtonZoomIn,
                        this.m_ButtonZoomOut});
            this.m_RibbonBarZoom.LicenseKey = "F962CEC7-CD8F-4911-A9E9-CAB39962FC1F";
            this.m_RibbonBarZoom.Location = new System.Drawing.Point(93, 0);
            this.m_RibbonBarZoom.Name = "m_RibbonBarZoom";
            this.m_RibbonBarZoom.Size = new System.Drawing.Size(194, 93);
            this.m_RibbonBarZoom.Style = DevComponents.DotNetBar.eDotNetBarStyle.Windows7;
            this.m_RibbonBarZoom.TabIndex = 4;
            this.m_RibbonBarZoom.Text = "Zoom";
            this.m_RibbonBarZoom.TitleStyle.Class = "";
            this.m_RibbonBarZoom.TitleStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.m_RibbonBarZoom.TitleStyleMouseOver.Class = "";
            this.m_RibbonBarZoom.TitleStyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            // 
            // m_ButtonActualSize
            // 
            this.m_ButtonActualSize.Image = ((System.Drawing.Image)(resources.GetObject("m_ButtonActualSize.Image")));
            this.m_ButtonActualSize.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
            this.m_ButtonActualSize.Name = "m_ButtonActualSize";
            this.m_ButtonActualSize.Shortcuts.Add(DevComponents.DotNetBar.eShortcut.CtrlA);
            this.m_SuperTooltip.SetSuperTooltip(this.m_ButtonActualSize, new DevComponents.DotNetBar.SuperTooltipInfo("Actual Size", "", "View the image at actual size (1:1 pixels).", null, null, DevComponents.DotNetBar.eTooltipColor.Gray));
            this.m_ButtonActualSize.Text = "Actual Size";
            this.m_ButtonActualSize.Click += new System.EventHandler(this.m_ButtonActualSize_Click);
            // 
            // m_ButtonBestFit
            // 
            this.m_ButtonBestFit.Image = ((System.Drawing.Image)(resources.GetObject("m_ButtonBestFit.Image")));
            this.m_ButtonBestFit.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
            this.m_ButtonBestFit.Name = "m_ButtonBestFit";
            this.m_ButtonBestFit.Shortcuts.Add(DevComponents.DotNetBar.eShortcut.CtrlB);
            this.m_SuperTooltip.SetSuperTooltip(this.m_ButtonBestFit, new DevComponents.DotNetBar.SuperTooltipInfo("Best Fit", "", "Fit the image to the viewing area.", null, null, DevComponents.DotNetBar.eTooltipColor.Gray));
            this.m_ButtonBestFit.Text = "Best Fit";
            this.m_ButtonBestFit.Click += new System.EventHandler(this.m_ButtonBestFit_Click);
            // 
            // m_ButtonZoomIn
            // 
            this.m_ButtonZoomIn.Image = ((System.Drawing.Image)(resources.GetObject("m_ButtonZoomIn.Image")));
            this.m_ButtonZoomIn.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
            this.m_ButtonZoomIn.Name = "m_ButtonZoomIn";
            this.m_SuperTooltip.SetSuperTooltip(this.m_ButtonZoomIn, new DevComponents.DotNetBar.SuperTooltipInfo("Zoom In", "", "Zoom in to the image. You can also use your mouse wheel for zooming in and out.", null, null, DevComponents.DotNetBar.eTooltipColor.Gray));
            this.m_ButtonZoomIn.Text = "Magnify";
            this.m_ButtonZoomIn.Click += new System.EventHandler(this.m_ButtonZoomIn_Click);
            // 
            // m_ButtonZoomOut
            // 
            this.m_ButtonZoomOut.Image = ((System.Drawing.Image)(resources.GetObject("m_ButtonZoomOut.Image")));
            this.m_ButtonZoomOut.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
            this.m_ButtonZoomOut.Name = "m_ButtonZoomOut";
            this.m_SuperTooltip.SetSuperTooltip(this.m_ButtonZoomOut, new DevComponents.DotNetBar.SuperTooltipInfo("Zoom Out", "", "Zoom away from the image. You can also use your mouse wheel for zooming in and " +
                        "out.", null, null, DevComponents.DotNetBar.eTooltipColor.Gray));
            this.m_ButtonZoomOut.Text = "Reduce";
            this.m_ButtonZoomOut.Click += new System.EventHandler(this.m_ButtonZoomOut_Click);
            // 
            // m_RibbonBarClipboard
            // 
            this.m_RibbonBarClipboard.AutoOverflowEnabled = true;
            this.m_RibbonBarClipboard.BackgroundMouseOverStyle.Class = "";
            this.m_RibbonBarClipboard.BackgroundMouseOverStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.m_RibbonBarClipboard.BackgroundStyle.Class = "";
            this.m_RibbonBarClipboard.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.m_RibbonBarClipboard.ContainerControlProcessDialogKey = true;
            this.m_RibbonBarClipboard.Dock = System.Windows.Forms.DockStyle.Left;
            this.m_RibbonBarClipboard.Items.AddRange(new DevComponents.DotNetBar.BaseItem[] {
                        this.m_ButtonPaste,
                        this.m_ButtonCopy});
            this.m_RibbonBarClipboard.LicenseKey = "F962CEC7-CD8F-4911-A9E9-CAB39962FC1F";
            this.m_RibbonBarClipboard.Location = new System.Drawing.Point(3, 0);
            this.m_RibbonBarClipboard.Name = "m_RibbonBarClipboard";
            this.m_RibbonBarClipboard.Size = new System.Drawing.Size(90, 93);
            this.m_RibbonBarClipboard.Style = DevComponents.DotNetBar.eDotNetBarStyle.Windows7;
            this.m_RibbonBarClipboard.TabIndex = 9;
            this.m_RibbonBarClipboard.Text = "Clipboard";
            this.m_RibbonBarClipboard.TitleStyle.Class = "";
            this.m_RibbonBarClipboard.TitleStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.m_RibbonBarClipboard.TitleStyleMouseOver.Class = "";
            this.m_RibbonBarClipboard.TitleStyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            // 
            // m_ButtonPaste
            // 
            this.m_ButtonPaste.Image = ((System.Drawing.Image)(resources.GetObject("m_ButtonPaste.Image")));
            this.m_ButtonPaste.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
            this.m_ButtonPaste.Name = "m_ButtonPaste";
            this.m_ButtonPaste.Shortcuts.Add(DevComponents.DotNetBar.eShortcut.CtrlV);
            this.m_ButtonPaste.SubItemsExpandWidth = 14;
            this.m_SuperTooltip.SetSuperTooltip(this.m_ButtonPaste, new DevComponents.DotNetBar.SuperTooltipInfo("Paste", "", "Paste the image on the clipboard into the current image, effectively replacing it.", null, null, DevComponents.DotNetBar.eTooltipColor.Gray));
            this.m_ButtonPaste.Text = "Paste";
            this.m_ButtonPaste.Click += new System.EventHandler(this.DoPasteImage);
            // 
            // m_ButtonCopy
            // 
            this.m_ButtonCopy.Image = ((System.Drawing.Image)(resources.GetObject("m_ButtonCopy.Image")));
            this.m_ButtonCopy.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
            this.m_ButtonCopy.Name = "m_ButtonCopy";
            this.m_ButtonCopy.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
                        this.m_ButtonCopyThis,
                        this.m_ButtonCopyTagged});
            this.m_ButtonCopy.SubItemsExpandWidth = 14;
            this.m_SuperTooltip.SetSuperTooltip(this.m_ButtonCopy, new DevComponents.DotNetBar.SuperTooltipInfo("Copy", "", "Copy the current image to the clipboard.", null, null, DevComponents.DotNetBar.eTooltipColor.Gray));
            this.m_ButtonCopy.Text = "Copy";
            this.m_ButtonCopy.Click += new System.EventHandler(this.DoCopyImage);
            // 
            // m_ButtonCopyThis
            // 
            this.m_ButtonCopyThis.Name = "m_ButtonCopyThis";
            this.m_ButtonCopyThis.Shortcuts.Add(DevComponents.DotNetBar.eShortcut.CtrlC);
            this.m_SuperTooltip.SetSuperTooltip(this.m_ButtonCopyThis, new DevComponents.DotNetBar.SuperTooltipInfo("Copy", "", "Copy the current image to the clipboard.", null, null, DevComponents.DotNetBar.eTooltipColor.Gray));
            this.m_ButtonCopyThis.Text = "This Image";
            this.m_ButtonCopyThis.Click += new System.EventHandler(this.DoCopyImage);
            // 
            // m_ButtonCopyTagged
            // 
            this.m_ButtonCopyTagged.Name = "m_ButtonCopyTagged";
            this.m_ButtonCopyTagged.SplitButton = true;
            this.m_SuperTooltip.SetSuperTooltip(this.m_ButtonCopyTagged, new DevComponents.DotNetBar.SuperTooltipInfo("Copy", "", "Copy the tagged images as a list of files to the clipboard. These can then be pas" +
                        "ted as files elsewhere; in Windows Explorer or perhaps as attachments into an e" +
                        "mail.", null, null, DevComponents.DotNetBar.eTooltipColor.Gray));
            this.m_ButtonCopyTagged.Text = "Tagged Images";
            this.m_ButtonCopyTagged.Click += new System.EventHandler(this.DoCopyTaggedFiles);
            // 
            // m_RibbonPanelView
            // 
            this.m_RibbonPanelView.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Windows7;
            this.m_RibbonPanelView.Controls.Add(this.m_RibbonBarShowHide);
            this.m_RibbonPanelView.Controls.Add(this.m_RibbonBarViewFiltering);
            this.m_RibbonPanelView.Controls.Add(this.m_RibbonBarChannels);
            this.m_RibbonPanelView.Controls.Add(this.m_RibbonBarColourManagement);
            this.m_RibbonPanelView.Controls.Add(this.m_RibbonBarThumbnails);
            this.m_RibbonPanelView.Controls.Add(this.m_RibbonBarViewStyle);
            this.m_RibbonPanelView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_RibbonPanelView.Location = new System.Drawing.Point(0, 57);
            this.m_RibbonPanelView.Name = "m_RibbonPanelView";
            this.m_RibbonPanelView.Padding = new System.Windows.Forms.Padding(3, 0, 3, 3);
            this.m_RibbonPanelView.Size = new System.Drawing.Size(837, 96);
            this.m_RibbonPanelView.Style.Class = "";
            this.m_RibbonPanelView.Style.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.m_RibbonPanelView.StyleMouseDown.Class = "";
            this.m_RibbonPanelView.StyleMouseDown.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.m_RibbonPanelView.StyleMouseOver.Class = "";
            this.m_RibbonPanelView.StyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.m_RibbonPanelView.TabIndex = 3;
            this.m_RibbonPanelView.Visible = false;
            // 
            // m_RibbonBarShowHide
            // 
            this.m_RibbonBarShowHide.AutoOverflowEnabled = true;
            this.m_RibbonBarShowHide.BackgroundMouseOverStyle.Class = "";
            this.m_RibbonBarShowHide.BackgroundMouseOverStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.m_RibbonBarShowHide.BackgroundStyle.Class = "";
            this.m_RibbonBarShowHide.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.m_RibbonBarShowHide.ContainerControlProcessDialogKey = true;
            this.m_RibbonBarShowHide.Dock = System.Windows.Forms.DockStyle.Left;
            this.m_RibbonBarShowHide.Items.AddRange(new DevComponents.DotNetBar.BaseItem[] {
                        this.m_ContainerShowHide1});
            this.m_RibbonBarShowHide.LicenseKey = "F962CEC7-CD8F-4911-A9E9-CAB39962FC1F";
            this.m_RibbonBarShowHide.Location = new System.Drawing.Point(627, 0);
            this.m_RibbonBarShowHide.Name = "m_RibbonBarShowHide";
            this.m_RibbonBarShowHide.Size = new System.Drawing.Size(113, 93);
            this.m_RibbonBarShowHide.Style = DevComponents.DotNetBar.eDotNetBarStyle.Windows7;
            this.m_RibbonBarShowHide.TabIndex = 10;
            this.m_RibbonBarShowHide.Text = "Show/Hide";
            this.m_RibbonBarShowHide.TitleStyle.Class = "";
            this.m_RibbonBarShowHide.TitleStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.m_RibbonBarShowHide.TitleStyleMouseOver.Class = "";
            this.m_RibbonBarShowHide.TitleStyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            // 
            // m_ContainerShowHide1
            // 
            this.m_ContainerShowHide1.BackgroundStyle.Class = "";
            this.m_ContainerShowHide1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.m_ContainerShowHide1.LayoutOrientation = DevComponents.DotNetBar.eOrientation.Vertical;
            this.m_ContainerShowHide1.Name = "m_ContainerShowHide1";
            this.m_ContainerShowHide1.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
                        this.m_ViewZoomNavigator,
                        this.m_ViewRibbonBar,
                        this.m_ViewStatusBar});
            // 
            // m_ViewZoomNavigator
            // 
            this.m_ViewZoomNavigator.Name = "m_ViewZoomNavigator";
            this.m_SuperTooltip.SetSuperTooltip(this.m_ViewZoomNavigator, new DevComponents.DotNetBar.SuperTooltipInfo("Zoom Navigator", "", "Show the zoom navigator window when dragging your image and portions of it are no" +
                        "t visible.", null, null, DevComponents.DotNetBar.eTooltipColor.Gray));
            this.m_ViewZoomNavigator.Text = "Zoom Navigator";
            // 
            // m_ViewRibbonBar
            // 
            this.m_ViewRibbonBar.Name = "m_ViewRibbonBar";
            this.m_SuperTooltip.SetSuperTooltip(this.m_ViewRibbonBar, new DevComponents.DotNetBar.SuperTooltipInfo("Ribbon Bar", "", "Show the ribbon bar in a permanent position above your images.", null, null, DevComponents.DotNetBar.eTooltipColor.Gray));
            this.m_ViewRibbonBar.Text = "Ribbon";
            this.m_ViewRibbonBar.Visible = false;
            this.m_ViewRibbonBar.CheckedChanged += new DevComponents.DotNetBar.CheckBoxChangeEventHandler(this.DoRibbonBarCheckedChanged);
            // 
            // m_ViewStatusBar
            // 
            this.m_ViewStatusBar.Checked = true;
            this.m_ViewStatusBar.CheckState = System.Windows.Forms.CheckState.Checked;
            this.m_ViewStatusBar.Name = "m_ViewStatusBar";
            this.m_SuperTooltip.SetSuperTooltip(this.m_ViewStatusBar, new DevComponents.DotNetBar.SuperTooltipInfo("Status Bar", "", "Show the status bar in a permanent position below your images.", null, null, DevComponents.DotNetBar.eTooltipColor.Gray));
            this.m_ViewStatusBar.Text = "Status Bar";
            this.m_ViewStatusBar.CheckedChanged += new DevComponents.DotNetBar.CheckBoxChangeEventHandler(this.DoStatusBarCheckedChanged);
            // 
            // m_RibbonBarViewFiltering
            // 
            this.m_RibbonBarViewFiltering.AutoOverflowEnabled = true;
            this.m_RibbonBarViewFiltering.BackgroundMouseOverStyle.Class = "";
            this.m_RibbonBarViewFiltering.BackgroundMouseOverStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.m_RibbonBarViewFiltering.BackgroundStyle.Class = "";
            this.m_RibbonBarViewFiltering.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.m_RibbonBarViewFiltering.ContainerControlProcessDialogKey = true;
            this.m_RibbonBarViewFiltering.DialogLauncherVisible = true;
            this.m_RibbonBarViewFiltering.Dock = System.Windows.Forms.DockStyle.Left;
            this.m_RibbonBarViewFiltering.Items.AddRange(new DevComponents.DotNetBar.BaseItem[] {
                        this.m_ContainerViewFiltering1});
            this.m_RibbonBarViewFiltering.LicenseKey = "F962CEC7-CD8F-4911-A9E9-CAB39962FC1F";
            this.m_RibbonBarViewFiltering.Location = new System.Drawing.Point(499, 0);
            this.m_RibbonBarViewFiltering.Name = "m_RibbonBarViewFiltering";
            this.m_RibbonBarViewFiltering.Size = new System.Drawing.Size(128, 93);
            this.m_RibbonBarViewFiltering.Style = DevComponents.DotNetBar.eDotNetBarStyle.Windows7;
            this.m_RibbonBarViewFiltering.TabIndex = 8;
            this.m_RibbonBarViewFiltering.Text = "Filtering";
            this.m_RibbonBarViewFiltering.TitleStyle.Class = "";
            this.m_RibbonBarViewFiltering.TitleStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.m_RibbonBarViewFiltering.TitleStyleMouseOver.Class = "";
            this.m_RibbonBarViewFiltering.TitleStyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.m_RibbonBarViewFiltering.LaunchDialog += new System.EventHandler(this.m_MenuViewSmoothing_Click);
            // 
            // m_ContainerViewFiltering1
            // 
            this.m_ContainerViewFiltering1.BackgroundStyle.Class = "";
            this.m_ContainerViewFiltering1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.m_ContainerViewFiltering1.LayoutOrientation = DevComponents.DotNetBar.eOrientation.Vertical;
            this.m_ContainerViewFiltering1.Name = "m_ContainerViewFiltering1";
            this.m_ContainerViewFiltering1.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
                        this.m_AntiAliasing,
                        this.m_FilterZoomingIn,
                        this.m_FilterZoomingOut});
            // 
            // m_AntiAliasing
            // 
            this.m_AntiAliasing.Name = "m_AntiAliasing";
            this.m_SuperTooltip.SetSuperTooltip(this.m_AntiAliasing, new DevComponents.DotNetBar.SuperTooltipInfo("Anti Aliasing", "", "Use anti-aliasing when rendering your images in 3D.", null, null, DevComponents.DotNetBar.eTooltipColor.Gray));
            this.m_AntiAliasing.Text = "Anti Aliasing";
            this.m_AntiAliasing.CheckedChanged += new DevComponents.DotNetBar.CheckBoxChangeEventHandler(this.AntiAliasing);
            // 
            // m_FilterZoomingIn
            // 
            this.m_FilterZoomingIn.Name = "m_FilterZoomingIn";
            this.m_SuperTooltip.SetSuperTooltip(this.m_FilterZoomingIn, new DevComponents.DotNetBar.SuperTooltipInfo("Filter Zooming In", "", "Filter (smooth) your images when displaying them larger than actual size.", null, null, DevComponents.DotNetBar.eTooltipColor.Gray));
            this.m_FilterZoomingIn.Text = "Filter Zooming In";
            this.m_FilterZoomingIn.CheckedChanged += new DevComponents.DotNetBar.CheckBoxChangeEventHandler(this.FilterZoomingIn);
            // 
            // m_FilterZoomingOut
            // 
            this.m_FilterZoomingOut.Name = "m_FilterZoomingOut";
            this.InitializeComponentPart2();
            this.InitializeComponentPart3();
            this.InitializeComponentPart4();
        }
    }
}
