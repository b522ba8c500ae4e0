/*
 * Declares the state of the workspace window: the ribbon, menu and status bar controls, and the
 * fields that the rendering, file, navigation, cropping and mouse code share. The private
 * constructor sets the static instance first. It then builds the image, thumbnails, properties and
 * zoom navigator windows, and only after them the PersistentState, whose m_LRUIndex decides
 * m_SaveEnabled. ShowWindow stores m_StartLocation, sets m_Initialising to 1 and makes m_Preview
 * visible before calling Show. SetupViewport sizes m_Preview from m_RibbonControl, m_ViewStatusBar
 * and m_MainStatusBar, and recomputes the best fit of the current and previous renderings against
 * m_ImageWindow.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Threading;
using libimage.Managed;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;

namespace Alronor
{
	/// <summary>
	/// The fields of the workspace: the controls made by the InitializeComponent parts, and the
	/// state the other parts share.
	/// </summary>
	public sealed partial class ImaginaWorkspace
	{
		#region Designer Fields

		/// <summary>
		/// Starts null and is only non-null once designer code puts components into it, so anything
		/// that disposes it has to test it first.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.MenuItem menuItem21;
		/// <summary>
		/// Its Bottom is where m_Preview starts in SetupViewport. RibbonBarFont keeps its Font size
		/// when it swaps in the private Segoe UI family, and the RibbonControl property hands the
		/// control out.
		/// </summary>
		private DevComponents.DotNetBar.RibbonControl m_RibbonControl;
		private DevComponents.DotNetBar.RibbonPanel m_RibbonPanelHome;
		private DevComponents.DotNetBar.RibbonBar m_RibbonBarGeography;
		private DevComponents.DotNetBar.ButtonItem m_ButtonBingMaps;
		private DevComponents.DotNetBar.ButtonItem m_BingMapsSatelliteView;
		private DevComponents.DotNetBar.ButtonItem m_BingMapsTopographicView;
		private DevComponents.DotNetBar.ButtonItem m_ButtonGoogleMaps;
		private DevComponents.DotNetBar.ButtonItem m_GoogleMapsSatellite;
		private DevComponents.DotNetBar.ButtonItem m_GoogleMapsTopographic;
		private DevComponents.DotNetBar.ButtonItem m_GoogleMapsEarth;
		private DevComponents.DotNetBar.RibbonBar m_RibbonBarTagging;
		private DevComponents.DotNetBar.ButtonItem m_ButtonTagToggle;
		private DevComponents.DotNetBar.ItemContainer m_ContainerTagging1;
		private DevComponents.DotNetBar.ButtonItem m_ButtonTagAll;
		private DevComponents.DotNetBar.ButtonItem m_ButtonUntagAll;
		private DevComponents.DotNetBar.RibbonBar m_RibbonBarZoom;
		private DevComponents.DotNetBar.ButtonItem m_ButtonActualSize;
		private DevComponents.DotNetBar.ButtonItem m_ButtonBestFit;
		private DevComponents.DotNetBar.ButtonItem m_ButtonZoomIn;
		private DevComponents.DotNetBar.ButtonItem m_ButtonZoomOut;
		private DevComponents.DotNetBar.RibbonBar m_RibbonBarClipboard;
		private DevComponents.DotNetBar.ButtonItem m_ButtonPaste;
		private DevComponents.DotNetBar.ButtonItem m_ButtonCopy;
		private DevComponents.DotNetBar.ButtonItem m_ButtonCopyThis;
		private DevComponents.DotNetBar.ButtonItem m_ButtonCopyTagged;
		private DevComponents.DotNetBar.RibbonPanel m_RibbonPanelView;
		private DevComponents.DotNetBar.RibbonBar m_RibbonBarShowHide;
		private DevComponents.DotNetBar.ItemContainer m_ContainerShowHide1;
		private DevComponents.DotNetBar.CheckBoxItem m_ViewZoomNavigator;
		private DevComponents.DotNetBar.CheckBoxItem m_ViewRibbonBar;
		/// <summary>
		/// Checked is the single flag behind both StatusBarVisible and SetupViewport. When it is
		/// checked the rendering panel ends at m_MainStatusBar.Top; when it is not, the panel runs
		/// to the full client height.
		/// </summary>
		private DevComponents.DotNetBar.CheckBoxItem m_ViewStatusBar;
		private DevComponents.DotNetBar.RibbonBar m_RibbonBarViewFiltering;
		private DevComponents.DotNetBar.ItemContainer m_ContainerViewFiltering1;
		private DevComponents.DotNetBar.CheckBoxItem m_AntiAliasing;
		private DevComponents.DotNetBar.CheckBoxItem m_FilterZoomingIn;
		private DevComponents.DotNetBar.CheckBoxItem m_FilterZoomingOut;
		private DevComponents.DotNetBar.RibbonBar m_RibbonBarChannels;
		private DevComponents.DotNetBar.ItemContainer m_ContainerChannels1;
		private DevComponents.DotNetBar.CheckBoxItem m_ButtonColourChannels;
		private DevComponents.DotNetBar.CheckBoxItem m_ButtonAlphaChannel;
		private DevComponents.DotNetBar.CheckBoxItem m_ButtonAllChannels;
		private DevComponents.DotNetBar.RibbonBar m_RibbonBarColourManagement;
		private DevComponents.DotNetBar.ItemContainer m_ContainerColourManagement1;
		private DevComponents.DotNetBar.CheckBoxItem m_ButtonViewColourManagementOff;
		private DevComponents.DotNetBar.CheckBoxItem m_ButtonViewColourManagementNormalQuality;
		private DevComponents.DotNetBar.CheckBoxItem m_ButtonViewColourManagementHighQuality;
		private DevComponents.DotNetBar.RibbonBar m_RibbonBarThumbnails;
		private DevComponents.DotNetBar.ItemContainer m_ContainerThumbnails1;
		private DevComponents.DotNetBar.CheckBoxItem m_MenuViewThumbnailsOff;
		private DevComponents.DotNetBar.CheckBoxItem m_MenuViewThumbnailsNavigating;
		private DevComponents.DotNetBar.CheckBoxItem m_MenuViewThumbnailsAlways;
		private DevComponents.DotNetBar.RibbonBar m_RibbonBarViewStyle;
		private DevComponents.DotNetBar.ButtonItem m_Button2DSweep;
		private DevComponents.DotNetBar.ButtonItem m_Button3DDesktop;
		private DevComponents.DotNetBar.ButtonItem m_ButtonSlideShow;
		private DevComponents.DotNetBar.ButtonItem m_SlideShowStaticFade;
		private DevComponents.DotNetBar.ButtonItem m_SlideShowMovingFade;
		private DevComponents.DotNetBar.ButtonItem m_SlideShowStaticSweep;
		private DevComponents.DotNetBar.ButtonItem m_SlideShowMovingSweep;
		private DevComponents.DotNetBar.ButtonItem m_SlideShowDesktop;
		private DevComponents.DotNetBar.RibbonPanel m_RibbonPanelPixels;
		private DevComponents.DotNetBar.RibbonBar m_RibbonBarQuickFix;
		private DevComponents.DotNetBar.ButtonItem m_ButtonQuickFixExposure;
		private DevComponents.DotNetBar.ButtonItem m_ButtonQuickFixContrast;
		private DevComponents.DotNetBar.RibbonBar m_RibbonBarPixelFilterng;
		private DevComponents.DotNetBar.ButtonItem m_ButtonSmooth;
		private DevComponents.DotNetBar.ButtonItem m_ButtonReduceNoise;
		private DevComponents.DotNetBar.RibbonBar m_RibbonBarBrightnessColour;
		private DevComponents.DotNetBar.ButtonItem m_ButtonDevelop;
		private DevComponents.DotNetBar.ButtonItem m_ButtonBrightnessContrast;
		private DevComponents.DotNetBar.ButtonItem m_ButtonCurves;
		private DevComponents.DotNetBar.ButtonItem m_ButtonColourControl;
		private DevComponents.DotNetBar.ButtonItem m_ButtonVintage;
		private DevComponents.DotNetBar.RibbonPanel m_RibbonPanelImage;
		private DevComponents.DotNetBar.RibbonBar m_RibbonBarDimensions;
		private DevComponents.DotNetBar.ButtonItem m_ButtonResize;
		private DevComponents.DotNetBar.ButtonItem m_ButtonResizeThis;
		private DevComponents.DotNetBar.ButtonItem m_ButtonResizeThisFree;
		private DevComponents.DotNetBar.ButtonItem m_ButtonResizeThisPrimary;
		private DevComponents.DotNetBar.ButtonItem m_ButtonResizeThisPrimaryStretched;
		private DevComponents.DotNetBar.ButtonItem m_ButtonResizeThisPrimaryCropped;
		private DevComponents.DotNetBar.ButtonItem m_ButtonResizeTagged;
		private DevComponents.DotNetBar.ButtonItem m_ButtonResizeTaggedEach;
		private DevComponents.DotNetBar.ButtonItem m_ButtonResizeTaggedSpecific;
		private DevComponents.DotNetBar.ButtonItem m_ButtonResizeTaggedRelative;
		private DevComponents.DotNetBar.ButtonItem m_ButtonCrop;
		private DevComponents.DotNetBar.ButtonItem m_ButtonCropFree;
		private DevComponents.DotNetBar.ButtonItem m_ButtonCropRestricted;
		private DevComponents.DotNetBar.ButtonItem m_ButtonCrop4x3;
		private DevComponents.DotNetBar.Command AppCommandCropRatio;
		private DevComponents.DotNetBar.ButtonItem m_ButtonCrop16x9;
		private DevComponents.DotNetBar.ButtonItem m_ButtonCrop16x10;
		private DevComponents.DotNetBar.ButtonItem m_ButtonCrop12x9;
		private DevComponents.DotNetBar.ButtonItem m_ButtonCrop12x12;
		private DevComponents.DotNetBar.ButtonItem m_ButtonCrop15x10;
		private DevComponents.DotNetBar.ButtonItem m_ButtonCrop18x12;
		private DevComponents.DotNetBar.ButtonItem m_ButtonCrop20x15;
		private DevComponents.DotNetBar.ButtonItem m_ButtonCrop23x15;
		private DevComponents.DotNetBar.ButtonItem m_ButtonCrop25x20;
		private DevComponents.DotNetBar.ButtonItem m_ButtonCrop30x20;
		private DevComponents.DotNetBar.ButtonItem m_ButtonCropAPaper;
		private DevComponents.DotNetBar.ButtonItem m_ButtonCropOther;
		private DevComponents.DotNetBar.ButtonItem m_ButtonCropLast;
		private DevComponents.DotNetBar.ButtonItem m_ButtonCropPrimary;
		private DevComponents.DotNetBar.ButtonItem m_ButtonCropVisible;
		private DevComponents.DotNetBar.RibbonBar m_RibbonBarStraighten;
		private DevComponents.DotNetBar.ButtonItem m_ButtonStraightenVertically;
		private DevComponents.DotNetBar.ButtonItem m_ButtonStraightenHorizontally;
		private DevComponents.DotNetBar.RibbonBar m_RibbonBarFlip;
		private DevComponents.DotNetBar.ButtonItem m_ButtonFlip;
		private DevComponents.DotNetBar.ButtonItem m_ButtonMirror;
		private DevComponents.DotNetBar.RibbonBar m_RibbonBarRotate;
		private DevComponents.DotNetBar.ButtonItem m_ButtonRotateClockwise;
		private DevComponents.DotNetBar.ButtonItem m_ButtonRotateAntiClockwise;
		private DevComponents.DotNetBar.RibbonPanel m_RibbonPanelProperties;
		private DevComponents.DotNetBar.RibbonBar m_RibbonBarPropertiesHistogram;
		private DevComponents.DotNetBar.ItemContainer m_ContainerPropertiesHistogram1;
		private DevComponents.DotNetBar.ButtonItem m_HistogramBitmap;
		private DevComponents.DotNetBar.RibbonBar m_RibbonBarPropertiesGPS;
		private DevComponents.DotNetBar.ItemContainer m_ContainerPropertiesGPS1;
		private DevComponents.DotNetBar.LabelItem m_PropertiesGPSLabel;
		private DevComponents.DotNetBar.RibbonBar m_RibbonBarPropertiesShot;
		private DevComponents.DotNetBar.ItemContainer m_ContainerPropertiesShot1;
		private DevComponents.DotNetBar.LabelItem m_PropertiesShotLabel1;
		private DevComponents.DotNetBar.ItemContainer m_ContainerPropertiesShot2;
		private DevComponents.DotNetBar.LabelItem m_PropertiesShotLabel2;
		private DevComponents.DotNetBar.RibbonBar m_RibbonBarPropertiesCamera;
		private DevComponents.DotNetBar.ItemContainer m_ContainerPropertiesCamera1;
		private DevComponents.DotNetBar.LabelItem m_PropertiesCameraLabel;
		private DevComponents.DotNetBar.RibbonBar m_RibbonBarPropertiesDates;
		private DevComponents.DotNetBar.ItemContainer m_ContainerPropertiesDates1;
		private DevComponents.DotNetBar.LabelItem m_PropertiesFileLabel;
		private DevComponents.DotNetBar.RibbonBar m_RibbonBarPropertiesNotes;
		private DevComponents.DotNetBar.ItemContainer m_ContainerPropertiesNotes1;
		private DevComponents.DotNetBar.LabelItem m_PropertiesNotesLabel;
		private DevComponents.DotNetBar.RibbonTabItem m_RibbonTabItemHome;
		private DevComponents.DotNetBar.RibbonTabItem m_RibbonTabItemImage;
		private DevComponents.DotNetBar.RibbonTabItem m_RibbonTabItemPixels;
		private DevComponents.DotNetBar.RibbonTabItem m_RibbonTabItemProperties;
		private DevComponents.DotNetBar.RibbonTabItem m_RibbonTabItemView;
		private DevComponents.DotNetBar.ButtonItem m_ButtonChangeStyle;
		private DevComponents.DotNetBar.ButtonItem m_ButtonStyleVistaGlass;
		private DevComponents.DotNetBar.Command AppCommandTheme;
		private DevComponents.DotNetBar.ButtonItem m_ButtonStyleOffice2007Blue;
		private DevComponents.DotNetBar.ButtonItem m_ButtonStyleOffice2007Black;
		private DevComponents.DotNetBar.ButtonItem m_ButtonStyleOffice2007Silver;
		private DevComponents.DotNetBar.ButtonItem m_ButtonStyleOffice2010Blue;
		private DevComponents.DotNetBar.ButtonItem m_ButtonStyleOffice2010Black;
		private DevComponents.DotNetBar.ButtonItem m_ButtonStyleOffice2010Silver;
		private DevComponents.DotNetBar.ButtonItem m_ButtonStyleWindows7Blue;
		private DevComponents.DotNetBar.ButtonItem buttonItem47;
		private DevComponents.DotNetBar.Office2007StartButton m_StartButton;
		private DevComponents.DotNetBar.ItemContainer itemContainer1;
		private DevComponents.DotNetBar.ItemContainer itemContainer2;
		private DevComponents.DotNetBar.ItemContainer itemContainer3;
		private DevComponents.DotNetBar.ButtonItem m_MenuFileOpen;
		private DevComponents.DotNetBar.ButtonItem m_MenuFileOpenFolder;
		private DevComponents.DotNetBar.ButtonItem m_MenuFileOpenGPSTrack;
		private DevComponents.DotNetBar.ButtonItem m_MenuFileSave;
		private DevComponents.DotNetBar.ButtonItem m_MenuFileSaveAs;
		private DevComponents.DotNetBar.ButtonItem m_MenuFileExplore;
		private DevComponents.DotNetBar.ButtonItem m_MenuFileOpenWith;
		private DevComponents.DotNetBar.ButtonItem m_MenuFileRename;
		private DevComponents.DotNetBar.ButtonItem m_MenuFilePrint;
		private DevComponents.DotNetBar.ButtonItem m_MenuFileEMail;
		private DevComponents.DotNetBar.ButtonItem m_MenuFileEMailThis;
		private DevComponents.DotNetBar.ButtonItem m_MenuFileEMailTagged;
		private DevComponents.DotNetBar.ButtonItem m_MenuFileSetDesktop;
		private DevComponents.DotNetBar.ButtonItem m_MenuFileSetDesktopStretched;
		private DevComponents.DotNetBar.ButtonItem m_MenuFileSetDesktopCropped;
		private DevComponents.DotNetBar.ButtonItem m_MenuFileDuplicate;
		private DevComponents.DotNetBar.ButtonItem m_MenuFileDuplicateThis;
		private DevComponents.DotNetBar.ButtonItem buttonItem22;
		private DevComponents.DotNetBar.ButtonItem buttonItem23;
		private DevComponents.DotNetBar.ButtonItem m_MenuFileDuplicateTagged;
		private DevComponents.DotNetBar.ButtonItem buttonItem25;
		private DevComponents.DotNetBar.ButtonItem buttonItem31;
		private DevComponents.DotNetBar.ButtonItem m_MenuFileRevert;
		private DevComponents.DotNetBar.ButtonItem m_MenuFileRestore;
		private DevComponents.DotNetBar.ButtonItem m_MenuFileDelete;
		private DevComponents.DotNetBar.ButtonItem m_MenuFileDeleteThis;
		private DevComponents.DotNetBar.ButtonItem m_MenuFileDeleteTagged;
		private DevComponents.DotNetBar.GalleryContainer m_LRUFilesContainer;
		private DevComponents.DotNetBar.LabelItem m_RecentDocumentsLabel;
		private DevComponents.DotNetBar.ItemContainer itemContainer4;
		private DevComponents.DotNetBar.ButtonItem buttonItem12;
		private DevComponents.DotNetBar.ButtonItem buttonItem13;
		private DevComponents.DotNetBar.ButtonItem m_ButtonPrevious;
		private DevComponents.DotNetBar.ButtonItem m_ButtonNext;
		private DevComponents.DotNetBar.ButtonItem m_ButtonQatActualSize;
		private DevComponents.DotNetBar.ButtonItem m_ButtonQatBestFit;
		private DevComponents.DotNetBar.ButtonItem m_ButtonCompare;
		private DevComponents.DotNetBar.ButtonItem m_ButtonUndo;
		private DevComponents.DotNetBar.ButtonItem m_ButtonRedo;
		private DevComponents.DotNetBar.ButtonItem m_ButtonSave;
		private DevComponents.DotNetBar.QatCustomizeItem qatCustomizeItem1;
		private DevComponents.DotNetBar.StyleManager m_StyleManager;
		/// <summary>
		/// Its Top bounds the rendering panel from below, but only while m_ViewStatusBar is
		/// checked. The StatusBar property exposes it.
		/// </summary>
		private DevComponents.DotNetBar.Bar m_MainStatusBar;
		private DevComponents.DotNetBar.LabelItem m_StatusBarFileNumber;
		private DevComponents.DotNetBar.LabelItem m_StatusBarDimensions;
		private DevComponents.DotNetBar.LabelItem m_StatusBarZoom;
		private DevComponents.DotNetBar.LabelItem m_StatusBarDescription;
		private DevComponents.DotNetBar.ProgressBarItem m_StatusBarProgress;
		private DevComponents.DotNetBar.ButtonItem buttonItem14;
		private DevComponents.DotNetBar.SuperTooltip m_SuperTooltip;
		/// <summary>
		/// BackgroundWorker runs DoWork on a pool thread, so work done there must not touch these
		/// controls. Its completion event comes back on the starting thread when that thread runs a
		/// message loop.
		/// </summary>
		private System.ComponentModel.BackgroundWorker m_UpdateDetect;
		/// <summary>
		/// SetupViewport gives it the full client width and the height between the ribbon and the
		/// status bar, never less than 1. With the ribbon ending at 120 and the bar starting at
		/// 100, the height is Max(1, -20) = 1.
		/// </summary>
		private ImagePanel m_Preview;

		#endregion

		#region State

		/// <summary>
		/// Assigned as the private constructor's first step, before InitializeComponent, so it
		/// already points at the window while the controls are being made.
		/// </summary>
		private static ImaginaWorkspace				instance;

		// Shared by the workspace and the renderings; static because Main and the purchase
		// prompts use it before and outside the window.
		public static Random						m_Random				= new Random();
		/// <summary>
		/// These static flags start false and belong to the class rather than to a window, so they
		/// keep their values across everything that runs in the process.
		/// </summary>
		private static bool							m_CancelUpload;
		private static bool							m_GarbageCollected;
		private static bool							m_PostInitialised;

		/// <summary>
		/// Built after the four windows, with the workspace passed in. Right afterwards
		/// m_SaveEnabled is set from its m_LRUIndex: 19 leaves saving on, and 20 turns it off.
		/// </summary>
		private PersistentState						m_PersistentState;
		// Set from the trial rule of Main when the window is made (see ImaginaWorkspace.Main.cs).
		private bool								m_SaveEnabled;
		// 0 until the window is shown, 1 while it is being shown, 2 once OnShown has run.
		private int									m_Initialising;
		private bool								m_Closing;
		private bool								m_Resizing;
		private bool								m_Doodads;
		private bool								m_Diagnostics;
		private bool								m_StopVSCrashing;
		private string								m_FatalError;
		/// <summary>
		/// ShowWindow fills it, together with m_Initialising = 1, just before Show, so the location
		/// is stored rather than opened at once.
		/// </summary>
		private string								m_StartLocation;
		private bool								m_Vista;

		// Update check
		private Version								m_LatestVersion;
		private string								m_LatestVersionURL;
		private bool								m_LatestDetected;

		// Windows drawn inside the rendering panel
		private ImaginaWindow						m_ImageWindow;
		/// <summary>
		/// The thumbnails window is the only one of the four made with Strip set. The zoom
		/// navigator window is given the image window as its Parent.
		/// </summary>
		private ImaginaWindow						m_ThumbnailsWindow;
		private ImaginaWindow						m_PropertiesWindow;
		private ImaginaWindow						m_ZoomNavigatorWindow;
		/// <summary>
		/// The constructor does not make this one, so it starts null.
		/// </summary>
		private ImaginaWindow						m_DraggingWindow;
		private DevComponents.DotNetBar.RibbonBar	m_RenderingRibbonBar;
		/// <summary>
		/// May be null. In that case, or when no family is named exactly Segoe UI (Equals compares
		/// ordinally, so case matters), RibbonBarFont returns the ribbon's own Font. On a match it
		/// returns a new Font at the ribbon's size, one per call.
		/// </summary>
		private System.Drawing.Text.PrivateFontCollection m_PrivateFonts;

		// Files
		private string								m_ProjectLocation;
		private bool								m_ProjectLocationChanged;
		private FileSystemWatcher					m_DirectoryWatcher;
		private string								m_FileName;
		private string								m_SelectFile;
		/// <summary>
		/// Starts as an empty string rather than null, unlike m_FileName and m_SelectFile above.
		/// </summary>
		private string								m_PreloadingFileName	= "";
		/// <summary>
		/// The lists from here to m_LockedImages are made with the object, so none of them is null
		/// at the start; only m_SavedTaggedList among them starts null. ArrayList stores object, so
		/// items need a cast when they are read.
		/// </summary>
		private ArrayList							m_FileNames				= new ArrayList();
		private ArrayList							m_KeepFileNames			= new ArrayList();
		private ArrayList							m_TaggedList			= new ArrayList();
		private ArrayList							m_SavedTaggedList;
		private ArrayList							m_SaveAsExtensions		= new ArrayList();
		private ArrayList							m_LockedImages			= new ArrayList();
		/// <summary>
		/// A ReaderWriterLock admits many readers or a single writer. Every acquire needs a
		/// matching release on the same thread, or other threads stay blocked on it.
		/// </summary>
		private ReaderWriterLock					m_LockedImagesLock		= new ReaderWriterLock();
		private int									m_CurrentImage;
		private int									m_ThumbnailImage;
		private int									m_ThumbnailRenderImage;
		private bool								m_RereadThumbnails;
		private string								m_ShortFileProperties;
		private bool								m_SaveComments;
		private string								m_GPSFileName;
		/// <summary>
		/// Also made with the object, so it is empty rather than null until points are added.
		/// </summary>
		private ArrayList							m_GPSTrack				= new ArrayList();

		// Navigation
		private int									m_NavigationDirection;
		private int									m_NavNextDown;
		private int									m_NavPrevDown;
		private int									m_NavIndex;
		private float								m_ThumbnailsNavTimer;
		private float								m_ThumbnailOffset;

		// Renderings and caches
		private ImageRendering						m_CurrentRendering;
		/// <summary>
		/// The current rendering above can be null. ResetRenderingZoom then does nothing, and
		/// WaitingForImage is true only for a non-null rendering whose LoadState is
		/// WaitingForCache.
		/// </summary>
		private ImageRendering						m_NextRendering;
		/// <summary>
		/// SetupViewport recomputes its best fit scale next to the current rendering's, and both
		/// are measured against m_ImageWindow.
		/// </summary>
		private ImageRendering						m_PreviousRendering;
		private ImageRendering						m_Table;
		private ImageCache							m_ImageCache;
		private ImageThumbnails						m_ImageThumbnails;
		private UndoRedo							m_UndoRedo;
		private bool								m_ShowUndo;
		private int									m_ShowUndoIndex;
		private Imagina2DSlideShow					m_SlideShow;
		private GeBitmap							m_ThumbnailPreview;

		// View: 3 shows all channels, 1 colour only, 2 alpha only.
		private int									m_ViewChannels			= 3;
		/// <summary>
		/// ResetRenderingZoom zooms only for BestFit and ActualSize. For any other value it still
		/// recomputes the best fit scale but leaves the zoom as it is.
		/// </summary>
		private ViewScaleType						m_ViewScale;
		private ViewStyleType						m_ViewStyle;
		// Each view style starts in best fit.
		private bool								m_BestFit2D				= true;
		private bool								m_BestFit3D				= true;
		private float								m_3DScale				= 2.4f;

		// 3D device and resources
		private Device								m_D3DDevice;
		/// <summary>
		/// The device above is passed, along with RenderingWindow() and m_ImageWindow, when
		/// ResetRenderingZoom zooms to actual size.
		/// </summary>
		private string								m_D3DDeviceName;
		private bool								m_D3DDeviceValid;
		private PresentParameters					m_PresentParams;
		private bool								m_AutoMipMaps;
		private TextureFilter						m_MipMapFilter;
		private Microsoft.DirectX.Direct3D.Font		m_BodyFont;
		/// <summary>
		/// Exposed read-only through Vb2DAllocator, Vb3DAllocator and TextureAllocator, which
		/// return whatever these fields hold, null included.
		/// </summary>
		private VertexBuffer2DResourceAllocator		m_vb2DAllocator;
		private VertexBuffer3DResourceAllocator		m_vb3DAllocator;
		private TextureResourceAllocator			m_textureAllocator;
		private VertexBufferArray					m_MainVertices;
		private VertexBufferArray					m_MainVertices3D;
		private VertexBufferArray					m_CroppingVertices;
		private VertexBufferArray					m_QuadVertices;
		private Texture								m_ThumbnailTexture;
		private Texture								m_BlendTexture;
		private Texture								m_ShadowTexture;
		private Texture								m_AcceptTexture;
		private Texture								m_ArrowTexture;
		private Texture								m_LogoTexture;

		// Timing and physics: fixed physics steps of 0.01 s.
		public double								m_PhysicsTime			= 0.01;
		/// <summary>
		/// Uses the same 0.01 s step as m_PhysicsTime but as a float. The two are separate fields,
		/// so a change to one is not seen in the other.
		/// </summary>
		private float								m_ODEPhysicsTime		= 0.01f;
		private BrasaBex.GaWorld					m_PhysicsWorld;
		/// <summary>
		/// Made with the object, so timing can start without a null check.
		/// </summary>
		private AccurateTimer						m_Timer					= new AccurateTimer();
		private double								m_FrameTime;
		private double								m_ElapsedTime;
		/// <summary>
		/// Stored as a long so it cannot overflow in practice: at 1000 frames a second it would
		/// take hundreds of millions of years to reach the maximum.
		/// </summary>
		private long								m_FrameCount;
		private string								m_AnimationReason;
		// Frames without animation before the loop counts as idle; also the length at which
		// property texts are cut or wrapped.
		private int									m_StopAnimatingFrames	= 30;
		private int									m_StoppedAnimatingFrames;
		private int									m_UIIntensity;
		private float								m_DragAlpha;
		private float								m_CheckerIntensity;
		private Vector2								m_PropertiesSize;
		private Vector2								m_PropertiesSizeTo;
		private Rectangle							m_FilePropertiesRectangle;

		// Mouse
		public int									m_MouseCoordsX;
		public int									m_MouseCoordsY;
		private int									m_LastMouseCoordsX;
		private int									m_LastMouseCoordsY;
		private bool								m_DoubleClick;
		private WindowOperation						m_WindowOperation;
		private int									m_DragX;
		private int									m_DragY;
		private Vector2								m_DragFrom;
		private Vector3								m_DragOffset;
		private Vector2								m_DragRotationStart;

		// Splitter between the thumbnails and the image
		private bool								m_SplittingV;
		private bool								m_SplittingH;
		private int									m_SplittingPoint;
		private int									m_SplittingOffset;
		private int									m_SplittingSize;

		// Cropping and straightening
		private int									m_CroppingStage;
		private int									m_CroppingCorner;
		private bool								m_CropToRatio;
		/// <summary>
		/// A ratio of 1.0 is square whichever way it is taken, width over height or the reverse.
		/// </summary>
		private float								m_CropRatio				= 1.0f;
		private int									m_CropX0;
		private int									m_CropY0;
		private int									m_CropX1;
		private int									m_CropY1;
		/// <summary>
		/// Each array has four entries and is made with the object, so indices 0 to 3 are valid
		/// from the start and the Vector2 values begin at zero.
		/// </summary>
		private Vector2[]							m_CropPlanePositions	= new Vector2[4];
		private Vector2[]							m_CropPlaneNormals		= new Vector2[4];
		private bool								m_StraighteningCropping;
		private float								m_StraighteningAngle;
		private int									m_StraightenStage;
		private int									m_StraightenType;
		private int									m_HorizonX0;
		private int									m_HorizonY0;
		private int									m_HorizonX1;
		private int									m_HorizonY1;

		#endregion
	}
}
