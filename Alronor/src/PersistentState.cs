/*
 * Holds the application's saved settings as public fields with defaults, loads them from the
 * current user's registry hive in the constructor, and writes them back through Commit. The
 * constructor first derives a few defaults from screen size and physical memory. It then applies
 * each recognised value under the main key, rebuilds the recent-file list from numbered values,
 * restores the docked windows and reads equaliser bands from a separate key. Next it builds two
 * FileTypeIndicator lists, one for browsing and one for associations, with one entry per supported
 * image or video extension, and applies stored per-extension flags from the user and machine
 * hives. The remaining methods query and change those lists, add, check, repair or remove Windows
 * shell associations for the document ProgID, and keep the recent-file list ordered most recent
 * first.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;
using Microsoft.Win32;

using libimage.Managed;

namespace Alronor
{
/// <summary>
/// Settings are plain public fields read and written directly by callers; loading happens only in
/// the constructor and saving only in Commit. A field without a matching case in the constructor's
/// switch and a SetValue line in Commit therefore keeps its initialiser value on every run.
/// </summary>
public class PersistentState
	{
	/// <summary>
	/// General preferences, persisted under names of the form "m_Preferences.&lt;field&gt;" in the
	/// main key; the constructor adjusts some of these defaults before it reads the registry.
	/// </summary>
	public class Preferences
		{
		public bool m_SingleImageViewing = false;
		public bool m_UseEXIFRotation = false;
		public bool m_GeneratedEXIFRotation = false;
		public float m_SlideShowTime = 6.0f;
		public float m_ThumbnailTime = 1.0f;
		public bool m_ManualSlideShow = false;
		public bool m_LoopSlideShow = false;
		public bool m_QualityOverSpeed = true;
		/// <summary>
		/// The constructor sets this to 0 before reading the registry, so the initialiser's 1 is
		/// never what a caller sees. ColourManagementOptions copies the m_CM fields only when this
		/// equals 2 and returns zeroed options for any other value.
		/// </summary>
		public int m_ColourManagement = 1;
		public int m_RibbonStyle = 0;
		public bool m_BrightnessForHistograms = true;
		public bool m_ShowSplashScreen = true;
		/// <summary>
		/// Colours are saved as Color.ToArgb integers and restored with Color.FromArgb, so alpha
		/// survives the round trip; for example, Color.Black is stored as -16777216 (0xFF000000).
		/// </summary>
		public Color m_BackgroundColour = Color.Black;
		public Color m_WindowBackgroundColour = Color.White;
		public Color m_WindowForegroundColour = Color.Black;
		public bool m_UseMediaKeys = true;
		};

	/// <summary>
	/// Brightness, contrast and gamma settings, saved and loaded field by field under
	/// "m_BrightnessContrastGamma.&lt;field&gt;" names.
	/// </summary>
	public class BrightnessContrastGamma
		{
		public float m_InputRange = 1.0f;
		public float m_InputPosition = 0.5f;
		public float m_Brightness = 0.0f;
		public int m_BrightnessType = 0;
		public float m_GlobalContrast = 0.0f;
		public float m_LocalContrast = 0.0f;
		public float m_ContrastArea = 0.25f;
		public float m_AbsoluteGamma = 1.0f;
		public int m_ContrastType = 0;
		public bool m_StretchDark = false;
		public bool m_StretchLight = false;
		public bool m_Advanced = false;
		};

	/// <summary>
	/// Equaliser settings; the scalar fields live in the main key, while the per-band values are
	/// kept under a separate "Equaliser Bands" key as X&lt;i&gt; and Y&lt;i&gt;.
	/// </summary>
	public class Equaliser
		{
		private const float m_Delta = 1.0f / 5.5f;
		private const float m_BaseValue = -1.0f;

		public bool m_LinkSliders = true;
		public bool m_ProcessLuminance = false;
		public int m_CurveEffect = 3;
		public int m_ApplyTo = 2;
		public int m_EffectMagnitude = 0;
		public float m_InputRange = 1.0f;
		public float m_InputPosition = 0.5f;
		public float m_OutputRange = 1.0f;
		public float m_OutputPosition = 0.5f;
		public bool m_StretchDark = false;
		public bool m_StretchLight = false;
		public bool m_MagnitudeSensitivity = false;
		/// <summary>
		/// Number of bands stored and loaded. The band arrays must be at least this long, because
		/// Commit indexes both arrays from 0 to m_NumBands - 1.
		/// </summary>
		public int m_NumBands = 12;
		/// <summary>
		/// Both arrays start with 12 zeroed entries, matching the default m_NumBands. The
		/// constructor replaces them with fresh zeroed arrays whenever a stored band count is read,
		/// before the band values themselves are loaded.
		/// </summary>
		public float[] m_BandsX = new float[12];
		public float[] m_BandsY = new float[12];
		};

	/// <summary>
	/// Mail fields persisted as plain strings; empty strings are written and read back as empty
	/// strings.
	/// </summary>
	public class EMail
		{
		public string m_Recipients = "";
		public string m_Subject = "";
		public string m_Body = "";
		};

	/// <summary>
	/// Set to true only when the main persistent-state key already existed when the constructor
	/// ran; it stays false when no settings had been saved for the current user.
	/// </summary>
	public bool m_DataStored = false;

	/// <summary>
	/// ProgID under HKEY_CLASSES_ROOT that every association method writes, compares against or
	/// deletes; each extension key's default value points at it.
	/// </summary>
	private const string m_DocumentName = "Alronor.Document";
	/// <summary>
	/// Number of numbered m_LRUFile values Commit deletes before rewriting the list; the in-memory
	/// list itself has no cap here.
	/// </summary>
	private const int m_MaxLRUFiles = 25;

	public bool m_DevelopmentAdvanced = false;
	public bool m_ColourAdvanced = false;
	public float m_ColourSaturation = 0.0f;
	public float m_ColourTemperature = 0.0f;
	public float m_ColourHue = 0.0f;
	public bool m_ColourPreserveWhite = true;
	public float m_ColourRed = 0.0f;
	public float m_ColourGreen = 0.0f;
	public float m_ColourBlue = 0.0f;
	public int m_PeriodStyleType = 0;
	public int m_PeriodStyleSepia1 = 100;
	public int m_PeriodStyleDetailLoss1 = 3;
	public int m_PeriodStyleExposureRange1 = 75;
	public int m_PeriodStyleBlackPoint1 = 20;
	public int m_PeriodStyleNoise1 = 50;
	public int m_PeriodStyleEdgeFading1 = 50;
	public int m_PeriodStyleDamage1 = 50;
	public int m_PeriodStyleDetailLoss2 = 2;
	public int m_PeriodStyleSaturation2 = 40;
	public int m_PeriodStylePaperTexture2 = 50;
	public int m_PeriodStyleNoise2 = 50;
	public int m_PeriodStyleEdgeFading2 = 20;
	public int m_PeriodStyleDamage2 = 50;
	public float m_Sepia = 0.5f;
	public float m_Smooth = 0.5f;
	public float m_EdgePreservation = 0.5f;
	public int m_ExposureIndex = 2;
	public int m_ExposureAdjustment = 0;
	public int m_ExposureRange = 50;
	public int m_ExposurePoint = 50;
	public float m_ExposureAbsoluteGamma = 1.0f;
	public float m_ExposureBrightness = 0.0f;
	public float m_ExposureGamma = 0.0f;
	public bool m_ExposureFreeze = false;
	public bool m_ExposureFreezeOnLoad = false;
	public bool m_FastImageScaling = true;
	public bool m_ViewProperties = true;
	public bool m_ViewPropertiesToolbar = true;
	public bool m_ViewComments = true;
	public bool m_ViewLocation = true;
	public bool m_ViewHistogram = false;
	public bool m_3DVisuals = false;
	public bool m_WindowMaximised = false;
	public int m_WindowX = 0;
	public int m_WindowY = 0;
	public int m_WindowWidth = 0;
	public int m_WindowHeight = 0;
	public bool m_ZoomNavigator = true;
	public bool m_DontAskCompact = false;
	public bool m_AutoCompactAnswer = true;
	public bool m_DontAskFreezeExposure = false;
	public bool m_DontAskFreezeExposureIndirect = false;
	public bool m_DontAskSave = false;
	/// <summary>
	/// Each DontAskTemporarily flag, here and in the file-option classes, is written by Commit, but
	/// the constructor always resets it to false, so a temporary choice lasts only for the running
	/// session.
	/// </summary>
	public bool m_DontAskTemporarilySave = false;
	public bool m_AutoSaveAnswer = true;
	public bool m_DontAskColourManage = false;
	public bool m_DontAskTemporarilyColourManage = false;
	public bool m_AutoColourManageAnswer = true;
	public bool m_DontAskRaw = false;
	public bool m_DontAskTemporarilyRaw = false;
	public float m_CropRatioW = 4.0f;
	public float m_CropRatioH = 3.0f;
	/// <summary>
	/// The default 4.0 / 3.0 ≈ 1.333 equals the W:H defaults divided. The three crop values are
	/// loaded and saved independently, and nothing in this class recomputes m_CropRatio from the
	/// other two.
	/// </summary>
	public float m_CropRatio = 4.0f / 3.0f;
	public int m_MainToolStripPlacement = 0;
	public bool m_SmoothMagnification = true;
	public bool m_SmoothMinification = true;
	public bool m_UseMipMaps = true;
	public bool m_SmoothMipMaps = true;
	public bool m_MultiSampleAntiAliasing = false;
	public float m_MipmapDetailBias = 0.0f;
	public bool m_CustomSmoothMagnification = true;
	public bool m_CustomSmoothMinification = true;
	public bool m_CustomUseMipMaps = true;
	public bool m_CustomSmoothMipMaps = true;
	public bool m_CustomMultiSampleAntiAliasing = false;
	public float m_CustomMipmapDetailBias = 0.0f;
	public bool m_FilteredProcessingPreview = false;
	public int m_SmoothingChoice = 1;
	/// <summary>
	/// The m_CM fields feed ColourManagementOptions; neither the constructor nor Commit reads or
	/// writes them, so their values come from their initialisers or from code that assigns them at
	/// run time.
	/// </summary>
	public int m_CMRenderingIntent = 0;
	public int m_CMQuality = 2;
	public bool m_CMGamutChecking = true;
	public bool m_CMRelativeColorimetric = false;
	public bool m_CMFastTranslate = false;
	public bool m_CMPreserveBlack = false;
	public int m_SlideShowType = 2;
	public string m_LastFileName = "";
	public string m_LastRestoredFromFileName = "";
	public string m_LastRestoredToFileName = "";
	/// <summary>
	/// Both lists hold one FileTypeIndicator per supported extension, in the same order. They are
	/// filled by the constructor after the registry settings are read; the browse list is saved to
	/// the user hive and the associate list to the machine hive.
	/// </summary>
	public ArrayList m_BrowseFiles = new ArrayList();
	public ArrayList m_AssociateFiles = new ArrayList();
	/// <summary>
	/// Recent files as strings, index 0 being the most recent. AddLRUFile keeps entries unique, and
	/// Commit saves them as m_LRUFile1, m_LRUFile2 and so on in list order.
	/// </summary>
	public ArrayList m_LRUFiles = new ArrayList();
	/// <summary>
	/// Per-category association modes, loaded and saved only; nothing in this class reads them
	/// beyond that.
	/// </summary>
	public int m_AssociateStandard = 2;
	public int m_AssociateRaw = 2;
	public int m_AssociateHDR = 2;
	public int m_AssociateMovies = 2;
	/// <summary>
	/// Per-category browse modes used by BrowseFileName: 0 forces browsing on, 1 forces it off, and
	/// any other value (the default 2) defers to the per-extension flag in m_BrowseFiles.
	/// </summary>
	public int m_BrowseStandard = 2;
	public int m_BrowseRaw = 2;
	public int m_BrowseHDR = 2;
	public int m_BrowseMovies = 2;
	public int m_LRUIndex = 0;
	public float m_ResizeWidthPercent = 0.0f;
	public float m_ResizeHeightPercent = 0.0f;
	public bool m_ResizeMaintainAspectRatio = true;
	public bool m_DontAskAssociations = false;
	public bool m_AssociationsAnswer = true;
	public bool m_ViewThumbnails = false;
	public bool m_ViewThumbnailsAlways = true;
	/// <summary>
	/// Stored through SetValue as the DateTime's text form and read back with Convert.ToDateTime,
	/// both of which use the current culture; on a first run it holds the construction time.
	/// </summary>
	public DateTime m_ThumbnailsCompacted = DateTime.Now;
	public Preferences m_Preferences = new Preferences();
	public BrightnessContrastGamma m_BrightnessContrastGamma = new BrightnessContrastGamma();
	public Equaliser m_Equaliser = new Equaliser();
	public EMail m_EMail = new EMail();
	public float m_HistogramMin = 0.00001f;
	public float m_HistogramMax = 0.0001f;

	/// <summary>
	/// Noise-reduction settings persisted under "m_NoiseReduction.&lt;field&gt;" names; the nested
	/// field of the same name holds an integer setting, not an object.
	/// </summary>
	public class NoiseReduction
		{
		public int m_NoiseReduction = 0;
		public bool m_IntelligentFilter = true;
		public float m_NoiseSize = 1.0f;
		public float m_ImageSmoothness = 2.0f;
		public float m_StructurePreservation = 0.9f;
		public float m_GeneralSmoothing = 40.0f;
		public float m_DirectionalSmoothing = 0.15f;
		};
	public NoiseReduction m_NoiseReduction = new NoiseReduction();

	/// <summary>
	/// The per-format option classes share the same pattern: DontAsk is persisted normally,
	/// DontAskTemporarily is cleared on each load, and the remaining fields are saved and restored
	/// as stored.
	/// </summary>
	public class DDSFileOptions
		{
		public bool m_DontAsk = false;
		public bool m_DontAskTemporarily = false;
		public bool m_GenerateMipmaps = false;
		public int m_Format = 4;
		};
	public DDSFileOptions m_DDSFileOptions = new DDSFileOptions();

	public class PNGFileOptions
		{
		public bool m_DontAsk = false;
		public bool m_DontAskTemporarily = false;
		public int m_Format = 1;
		};
	public PNGFileOptions m_PNGFileOptions = new PNGFileOptions();

	public class TGAFileOptions
		{
		public bool m_DontAsk = false;
		public bool m_DontAskTemporarily = false;
		public int m_Format = 2;
		};
	public TGAFileOptions m_TGAFileOptions = new TGAFileOptions();

	public class JPGFileOptions
		{
		public bool m_DontAsk = false;
		public bool m_DontAskTemporarily = false;
		public float m_Compression = 0.95f;
		};
	public JPGFileOptions m_JPGFileOptions = new JPGFileOptions();

	public class GPSOptions
		{
		public bool m_DontAsk = false;
		public bool m_DontAskTemporarily = false;
		public int m_Hours = 0;
		};
	public GPSOptions m_GPSOptions = new GPSOptions();

	/// <summary>
	/// Raw-development settings kept inside a library object and reached through getter and setter
	/// method pairs; the constructor and Commit save each setting under a
	/// "m_RawDevelopment.&lt;name&gt;" value.
	/// </summary>
	public GeBitmap.GeRawDevelopment m_RawDevelopment = new GeBitmap.GeRawDevelopment();

	/// <summary>
	/// One extension and its on/off flag. Extensions are compared with case-sensitive string Equals
	/// wherever the lists are searched, and new entries start switched on.
	/// </summary>
	public class FileTypeIndicator
		{
		public string m_Extension = "";
		public bool m_Indicator = true;

		/// <summary>
		/// Stores the extension exactly as given; the flag keeps its default of true until a stored
		/// value or a setter changes it.
		/// </summary>
		public FileTypeIndicator(string extension)
			{
			m_Extension = extension;
			}
		};

/// <summary>
/// Background-merge thresholds, file name and colour, persisted under
/// "m_MergeBackground.&lt;field&gt;" names in the main key.
/// </summary>
public class MergeBackground
	{
	public int m_MinimumHueLevel = 25;
	public int m_MaximumHueLevel = 50;
	public int m_MinimumSaturationLevel = 25;
	public int m_MaximumSaturationLevel = 50;
	public int m_MinimumBrightnessLevel = 25;
	public int m_MaximumBrightnessLevel = 50;
	public string m_BackgroundFileName = "";
	public Color m_BackgroundColour = Color.Green;
	};
public MergeBackground m_MergeBackground = new MergeBackground();

/// <summary>
/// Builds the settings in a fixed order: hardware-derived defaults, main-key values, window state,
/// equaliser bands, extension lists, and then per-extension flags. The bands must follow the main
/// key, because reading a band count reallocates the arrays; the flags must follow list
/// construction, because they only update existing entries. A null workspace skips the parts that
/// touch the ribbon, status bar and docked windows.
/// </summary>
public PersistentState(ImaginaWorkspace alronor)
	{
	// Shows the properties panel by default only when the primary working area is strictly larger
	// than 1024 by 768; a 1280x1024 area gives true and exactly 1024x768 gives false. A stored
	// value replaces this later.
	m_ViewProperties = Screen.PrimaryScreen.WorkingArea.Width > 1024 &&
		Screen.PrimaryScreen.WorkingArea.Height > 768;
	m_ViewPropertiesToolbar = m_ViewProperties;

	// The memory figure only chooses defaults; stored preferences read afterwards override both
	// choices.
	MachineInformation machineInfo = new MachineInformation();
	uint mem = machineInfo.PhysicalMemory();
	// 900 + 21 = 921, so a reading of 921 or less turns single-image viewing on, while 922 leaves
	// the default false.
	if (mem <= 900 + 21)
		m_Preferences.m_SingleImageViewing = true;
	// Overrides the field initialiser of 1 for every run; a stored value, when present, replaces
	// it in the switch below.
	m_Preferences.m_ColourManagement = 0;
	// 1920 + 25 = 1945: readings up to 1945 prefer speed and larger readings prefer quality.
	if (mem <= 1920 + 25)
		m_Preferences.m_QualityOverSpeed = false;
	else
		m_Preferences.m_QualityOverSpeed = true;

	// OpenSubKey returns null when the key is absent, such as before any Commit, and every stored
	// value is then skipped, leaving the defaults.
	RegistryKey reg = Registry.CurrentUser.OpenSubKey(RegistrySubKey(0));
	if (reg != null)
		{
		m_DataStored = true;
		ArrayList indexList = new ArrayList();
		ArrayList valueList = new ArrayList();
		foreach (string valueName in reg.GetValueNames())
			{
			// Recent-file values are collected here with their numbers rather than added straight
			// to m_LRUFiles, because GetValueNames gives no guaranteed order; they are ordered by
			// number after the loop.
			if (valueName.StartsWith("m_LRUFile"))
				{
				// "m_LRUFile" is 9 characters long, so the remainder is the number; "m_LRUFile12"
				// gives 12. The suffix has to parse as a decimal integer for Convert.ToInt32.
				int index = Convert.ToInt32(valueName.Substring(9));
				indexList.Add(index);
				valueList.Add(Convert.ToString(reg.GetValue(valueName)));
				}
			// Each case converts the stored value back to the field's type, and continue moves to
			// the next name. Names with no case, including the m_LRUFile entries handled above,
			// fall out of the switch and are ignored, so extra values in the key do no harm.
			switch (valueName)
				{
				case "m_Preferences.m_ShowSplashScreen": m_Preferences.m_ShowSplashScreen = Convert.ToBoolean(reg.GetValue(valueName)); continue;
				case "m_Preferences.m_SlideShowTime": m_Preferences.m_SlideShowTime = Convert.ToSingle(reg.GetValue(valueName)); continue;
				case "m_Preferences.m_ThumbnailTime": m_Preferences.m_ThumbnailTime = Convert.ToSingle(reg.GetValue(valueName)); continue;
				case "m_Preferences.m_QualityOverSpeed": m_Preferences.m_QualityOverSpeed = Convert.ToBoolean(reg.GetValue(valueName)); continue;
				case "m_Preferences.m_ColourManagement": m_Preferences.m_ColourManagement = Convert.ToInt32(reg.GetValue(valueName)); continue;
				case "m_Preferences.m_BrightnessForHistograms": m_Preferences.m_BrightnessForHistograms = Convert.ToBoolean(reg.GetValue(valueName)); continue;
				case "m_Preferences.m_SingleImageViewing": m_Preferences.m_SingleImageViewing = Convert.ToBoolean(reg.GetValue(valueName)); continue;
				case "m_Preferences.m_UseEXIFRotation": m_Preferences.m_UseEXIFRotation = Convert.ToBoolean(reg.GetValue(valueName)); continue;
				case "m_Preferences.m_GeneratedEXIFRotation": m_Preferences.m_GeneratedEXIFRotation = Convert.ToBoolean(reg.GetValue(valueName)); continue;
				case "m_Preferences.m_ManualSlideShow": m_Preferences.m_ManualSlideShow = Convert.ToBoolean(reg.GetValue(valueName)); continue;
				case "m_Preferences.m_LoopSlideShow": m_Preferences.m_LoopSlideShow = Convert.ToBoolean(reg.GetValue(valueName)); continue;
				// Colours are stored as DWORD ARGB integers by Commit; Convert.ToInt32 accepts
				// those directly.
				case "m_Preferences.m_BackgroundColour": m_Preferences.m_BackgroundColour = Color.FromArgb(Convert.ToInt32(reg.GetValue(valueName))); continue;
				case "m_Preferences.m_WindowBackgroundColour": m_Preferences.m_WindowBackgroundColour = Color.FromArgb(Convert.ToInt32(reg.GetValue(valueName))); continue;
				case "m_Preferences.m_WindowForegroundColour": m_Preferences.m_WindowForegroundColour = Color.FromArgb(Convert.ToInt32(reg.GetValue(valueName))); continue;
				case "m_Preferences.m_UseMediaKeys": m_Preferences.m_UseMediaKeys = Convert.ToBoolean(reg.GetValue(valueName)); continue;
				case "m_Preferences.m_RibbonStyle": m_Preferences.m_RibbonStyle = Convert.ToInt32(reg.GetValue(valueName)); continue;
				case "m_BrightnessContrastGamma.m_InputRange": m_BrightnessContrastGamma.m_InputRange = Convert.ToSingle(reg.GetValue(valueName)); continue;
				case "m_BrightnessContrastGamma.m_InputPosition": m_BrightnessContrastGamma.m_InputPosition = Convert.ToSingle(reg.GetValue(valueName)); continue;
				case "m_BrightnessContrastGamma.m_Brightness": m_BrightnessContrastGamma.m_Brightness = Convert.ToSingle(reg.GetValue(valueName)); continue;
				case "m_BrightnessContrastGamma.m_BrightnessType": m_BrightnessContrastGamma.m_BrightnessType = Convert.ToInt32(reg.GetValue(valueName)); continue;
				case "m_BrightnessContrastGamma.m_GlobalContrast": m_BrightnessContrastGamma.m_GlobalContrast = Convert.ToSingle(reg.GetValue(valueName)); continue;
				case "m_BrightnessContrastGamma.m_LocalContrast": m_BrightnessContrastGamma.m_LocalContrast = Convert.ToSingle(reg.GetValue(valueName)); continue;
				case "m_BrightnessContrastGamma.m_ContrastArea": m_BrightnessContrastGamma.m_ContrastArea = Convert.ToSingle(reg.GetValue(valueName)); continue;
				case "m_BrightnessContrastGamma.m_AbsoluteGamma": m_BrightnessContrastGamma.m_AbsoluteGamma = Convert.ToSingle(reg.GetValue(valueName)); continue;
				case "m_BrightnessContrastGamma.m_ContrastType": m_BrightnessContrastGamma.m_ContrastType = Convert.ToInt32(reg.GetValue(valueName)); continue;
				case "m_BrightnessContrastGamma.m_StretchDark": m_BrightnessContrastGamma.m_StretchDark = Convert.ToBoolean(reg.GetValue(valueName)); continue;
				case "m_BrightnessContrastGamma.m_StretchLight": m_BrightnessContrastGamma.m_StretchLight = Convert.ToBoolean(reg.GetValue(valueName)); continue;
				case "m_BrightnessContrastGamma.m_Advanced": m_BrightnessContrastGamma.m_Advanced = Convert.ToBoolean(reg.GetValue(valueName)); continue;
				case "m_MergeBackground.m_MinimumHueLevel": m_MergeBackground.m_MinimumHueLevel = Convert.ToInt32(reg.GetValue(valueName)); continue;
				case "m_MergeBackground.m_MaximumHueLevel": m_MergeBackground.m_MaximumHueLevel = Convert.ToInt32(reg.GetValue(valueName)); continue;
				case "m_MergeBackground.m_MinimumSaturationLevel": m_MergeBackground.m_MinimumSaturationLevel = Convert.ToInt32(reg.GetValue(valueName)); continue;
				case "m_MergeBackground.m_MaximumSaturationLevel": m_MergeBackground.m_MaximumSaturationLevel = Convert.ToInt32(reg.GetValue(valueName)); continue;
				case "m_MergeBackground.m_MinimumBrightnessLevel": m_MergeBackground.m_MinimumBrightnessLevel = Convert.ToInt32(reg.GetValue(valueName)); continue;
				case "m_MergeBackground.m_MaximumBrightnessLevel": m_MergeBackground.m_MaximumBrightnessLevel = Convert.ToInt32(reg.GetValue(valueName)); continue;
				case "m_MergeBackground.m_BackgroundFileName": m_MergeBackground.m_BackgroundFileName = Convert.ToString(reg.GetValue(valueName)); continue;
				case "m_MergeBackground.m_BackgroundColour": m_MergeBackground.m_BackgroundColour = Color.FromArgb(Convert.ToInt32(reg.GetValue(valueName))); continue;
				case "m_Equaliser.m_LinkSliders": m_Equaliser.m_LinkSliders = Convert.ToBoolean(reg.GetValue(valueName)); continue;
				case "m_Equaliser.m_ProcessLuminance": m_Equaliser.m_ProcessLuminance = Convert.ToBoolean(reg.GetValue(valueName)); continue;
				case "m_Equaliser.m_CurveEffect": m_Equaliser.m_CurveEffect = Convert.ToInt32(reg.GetValue(valueName)); continue;
				case "m_Equaliser.m_ApplyTo": m_Equaliser.m_ApplyTo = Convert.ToInt32(reg.GetValue(valueName)); continue;
				case "m_Equaliser.m_EffectMagnitude": m_Equaliser.m_EffectMagnitude = Convert.ToInt32(reg.GetValue(valueName)); continue;
				case "m_Equaliser.m_InputRange": m_Equaliser.m_InputRange = Convert.ToSingle(reg.GetValue(valueName)); continue;
				case "m_Equaliser.m_InputPosition": m_Equaliser.m_InputPosition = Convert.ToSingle(reg.GetValue(valueName)); continue;
				case "m_Equaliser.m_OutputRange": m_Equaliser.m_OutputRange = Convert.ToSingle(reg.GetValue(valueName)); continue;
				case "m_Equaliser.m_OutputPosition": m_Equaliser.m_OutputPosition = Convert.ToSingle(reg.GetValue(valueName)); continue;
				case "m_Equaliser.m_StretchDark": m_Equaliser.m_StretchDark = Convert.ToBoolean(reg.GetValue(valueName)); continue;
				case "m_Equaliser.m_StretchLight": m_Equaliser.m_StretchLight = Convert.ToBoolean(reg.GetValue(valueName)); continue;
				case "m_Equaliser.m_MagnitudeSensitivity": m_Equaliser.m_MagnitudeSensitivity = Convert.ToBoolean(reg.GetValue(valueName)); continue;
				// A stored band count replaces both arrays with new zeroed arrays of that length.
				// The band values are filled in later from the separate band key, and only indices
				// below this count are accepted there.
				case "m_Equaliser.m_NumBands":
					m_Equaliser.m_NumBands = Convert.ToInt32(reg.GetValue(valueName));
					m_Equaliser.m_BandsX = new float[m_Equaliser.m_NumBands];
					m_Equaliser.m_BandsY = new float[m_Equaliser.m_NumBands];
					continue;
				case "m_EMail.m_Recipients": m_EMail.m_Recipients = Convert.ToString(reg.GetValue(valueName)); continue;
				case "m_EMail.m_Subject": m_EMail.m_Subject = Convert.ToString(reg.GetValue(valueName)); continue;
				case "m_EMail.m_Body": m_EMail.m_Body = Convert.ToString(reg.GetValue(valueName)); continue;
				case "m_ColourAdvanced": m_ColourAdvanced = Convert.ToBoolean(reg.GetValue(valueName)); continue;
				case "m_ColourSaturation": m_ColourSaturation = Convert.ToSingle(reg.GetValue(valueName)); continue;
				case "m_ColourTemperature": m_ColourTemperature = Convert.ToSingle(reg.GetValue(valueName)); continue;
				case "m_ColourHue": m_ColourHue = Convert.ToSingle(reg.GetValue(valueName)); continue;
				case "m_ColourRed": m_ColourRed = Convert.ToSingle(reg.GetValue(valueName)); continue;
				case "m_ColourGreen": m_ColourGreen = Convert.ToSingle(reg.GetValue(valueName)); continue;
				case "m_ColourBlue": m_ColourBlue = Convert.ToSingle(reg.GetValue(valueName)); continue;
				case "m_ColourPreserveWhite": m_ColourPreserveWhite = Convert.ToBoolean(reg.GetValue(valueName)); continue;
				case "m_PeriodStyleType": m_PeriodStyleType = Convert.ToInt32(reg.GetValue(valueName)); continue;
				case "m_PeriodStyleSepia1": m_PeriodStyleSepia1 = Convert.ToInt32(reg.GetValue(valueName)); continue;
				case "m_PeriodStyleDetailLoss1": m_PeriodStyleDetailLoss1 = Convert.ToInt32(reg.GetValue(valueName)); continue;
				case "m_PeriodStyleExposureRange1": m_PeriodStyleExposureRange1 = Convert.ToInt32(reg.GetValue(valueName)); continue;
				case "m_PeriodStyleBlackPoint1": m_PeriodStyleBlackPoint1 = Convert.ToInt32(reg.GetValue(valueName)); continue;
				case "m_PeriodStyleNoise1": m_PeriodStyleNoise1 = Convert.ToInt32(reg.GetValue(valueName)); continue;
				case "m_PeriodStyleEdgeFading1": m_PeriodStyleEdgeFading1 = Convert.ToInt32(reg.GetValue(valueName)); continue;
				case "m_PeriodStyleDamage1": m_PeriodStyleDamage1 = Convert.ToInt32(reg.GetValue(valueName)); continue;
				case "m_PeriodStyleDetailLoss2": m_PeriodStyleDetailLoss2 = Convert.ToInt32(reg.GetValue(valueName)); continue;
				case "m_PeriodStyleSaturation2": m_PeriodStyleSaturation2 = Convert.ToInt32(reg.GetValue(valueName)); continue;
				case "m_PeriodStylePaperTexture2": m_PeriodStylePaperTexture2 = Convert.ToInt32(reg.GetValue(valueName)); continue;
				case "m_PeriodStyleNoise2": m_PeriodStyleNoise2 = Convert.ToInt32(reg.GetValue(valueName)); continue;
				case "m_PeriodStyleEdgeFading2": m_PeriodStyleEdgeFading2 = Convert.ToInt32(reg.GetValue(valueName)); continue;
				case "m_PeriodStyleDamage2": m_PeriodStyleDamage2 = Convert.ToInt32(reg.GetValue(valueName)); continue;
				case "m_Sepia": m_Sepia = Convert.ToSingle(reg.GetValue(valueName)); continue;
				case "m_Smooth": m_Smooth = Convert.ToSingle(reg.GetValue(valueName)); continue;
				case "m_EdgePreservation": m_EdgePreservation = Convert.ToSingle(reg.GetValue(valueName)); continue;
				case "m_ExposureIndex": m_ExposureIndex = Convert.ToInt32(reg.GetValue(valueName)); continue;
				case "m_ExposureAdjustment": m_ExposureAdjustment = Convert.ToInt32(reg.GetValue(valueName)); continue;
				case "m_ExposureRange": m_ExposureRange = Convert.ToInt32(reg.GetValue(valueName)); continue;
				case "m_ExposurePoint": m_ExposurePoint = Convert.ToInt32(reg.GetValue(valueName)); continue;
				case "m_ExposureAbsoluteGamma": m_ExposureAbsoluteGamma = Convert.ToSingle(reg.GetValue(valueName)); continue;
				case "m_ExposureBrightness": m_ExposureBrightness = Convert.ToSingle(reg.GetValue(valueName)); continue;
				case "m_ExposureGamma": m_ExposureGamma = Convert.ToSingle(reg.GetValue(valueName)); continue;
				case "m_ExposureFreeze": m_ExposureFreeze = Convert.ToBoolean(reg.GetValue(valueName)); continue;
				case "m_ExposureFreezeOnLoad": m_ExposureFreezeOnLoad = Convert.ToBoolean(reg.GetValue(valueName)); continue;
				case "m_ViewProperties": m_ViewProperties = Convert.ToBoolean(reg.GetValue(valueName)); continue;
				case "m_ViewPropertiesToolbar": m_ViewPropertiesToolbar = Convert.ToBoolean(reg.GetValue(valueName)); continue;
				case "m_ViewComments": m_ViewComments = Convert.ToBoolean(reg.GetValue(valueName)); continue;
				case "m_ViewLocation": m_ViewLocation = Convert.ToBoolean(reg.GetValue(valueName)); continue;
				case "m_ViewHistogram": m_ViewHistogram = Convert.ToBoolean(reg.GetValue(valueName)); continue;
				case "m_3DVisuals": m_3DVisuals = Convert.ToBoolean(reg.GetValue(valueName)); continue;
				case "m_WindowMaximised": m_WindowMaximised = Convert.ToBoolean(reg.GetValue(valueName)); continue;
				case "m_WindowX": m_WindowX = Convert.ToInt32(reg.GetValue(valueName)); continue;
				case "m_WindowY": m_WindowY = Convert.ToInt32(reg.GetValue(valueName)); continue;
				case "m_WindowWidth": m_WindowWidth = Convert.ToInt32(reg.GetValue(valueName)); continue;
				case "m_WindowHeight": m_WindowHeight = Convert.ToInt32(reg.GetValue(valueName)); continue;
				case "m_ZoomNavigator": m_ZoomNavigator = Convert.ToBoolean(reg.GetValue(valueName)); continue;
				case "m_MultiSampleAntiAliasing": m_MultiSampleAntiAliasing = Convert.ToBoolean(reg.GetValue(valueName)); continue;
				case "m_SmoothMagnification": m_SmoothMagnification = Convert.ToBoolean(reg.GetValue(valueName)); continue;
				case "m_SmoothMinification": m_SmoothMinification = Convert.ToBoolean(reg.GetValue(valueName)); continue;
				case "m_SmoothMipMaps": m_SmoothMipMaps = Convert.ToBoolean(reg.GetValue(valueName)); continue;
				case "m_MipmapDetailBias": m_MipmapDetailBias = Convert.ToSingle(reg.GetValue(valueName)); continue;
				case "m_CustomMultiSampleAntiAliasing": m_CustomMultiSampleAntiAliasing = Convert.ToBoolean(reg.GetValue(valueName)); continue;
				case "m_CustomSmoothMagnification": m_CustomSmoothMagnification = Convert.ToBoolean(reg.GetValue(valueName)); continue;
				case "m_CustomSmoothMinification": m_CustomSmoothMinification = Convert.ToBoolean(reg.GetValue(valueName)); continue;
				case "m_CustomSmoothMipMaps": m_CustomSmoothMipMaps = Convert.ToBoolean(reg.GetValue(valueName)); continue;
				case "m_CustomMipmapDetailBias": m_CustomMipmapDetailBias = Convert.ToSingle(reg.GetValue(valueName)); continue;
				case "m_SmoothingChoice": m_SmoothingChoice = Convert.ToInt32(reg.GetValue(valueName)); continue;
				case "m_ResizeMaintainAspectRatio": m_ResizeMaintainAspectRatio = Convert.ToBoolean(reg.GetValue(valueName)); continue;
				case "m_ResizeWidthPercent": m_ResizeWidthPercent = Convert.ToSingle(reg.GetValue(valueName)); continue;
				case "m_ResizeHeightPercent": m_ResizeHeightPercent = Convert.ToSingle(reg.GetValue(valueName)); continue;
				case "m_ViewThumbnails": m_ViewThumbnails = Convert.ToBoolean(reg.GetValue(valueName)); continue;
				case "m_ViewThumbnailsAlways": m_ViewThumbnailsAlways = Convert.ToBoolean(reg.GetValue(valueName)); continue;
				case "m_ThumbnailsCompacted": m_ThumbnailsCompacted = Convert.ToDateTime(reg.GetValue(valueName)); continue;
				case "m_AssociationsAnswer": m_AssociationsAnswer = Convert.ToBoolean(reg.GetValue(valueName)); continue;
				case "m_DontAskAssociations": m_DontAskAssociations = Convert.ToBoolean(reg.GetValue(valueName)); continue;
				case "m_DontAskCompact": m_DontAskCompact = Convert.ToBoolean(reg.GetValue(valueName)); continue;
				case "m_AutoCompactAnswer": m_AutoCompactAnswer = Convert.ToBoolean(reg.GetValue(valueName)); continue;
				case "m_DontAskFreezeExposure": m_DontAskFreezeExposure = Convert.ToBoolean(reg.GetValue(valueName)); continue;
				case "m_DontAskFreezeExposureIndirect": m_DontAskFreezeExposureIndirect = Convert.ToBoolean(reg.GetValue(valueName)); continue;
				case "m_DontAskSave": m_DontAskSave = Convert.ToBoolean(reg.GetValue(valueName)); continue;
				// The stored value is deliberately not read; every temporary "don't ask" flag
				// starts each session as false, whatever Commit last wrote.
				case "m_DontAskTemporarilySave": m_DontAskTemporarilySave = false; continue;
				case "m_AutoSaveAnswer": m_AutoSaveAnswer = Convert.ToBoolean(reg.GetValue(valueName)); continue;
				case "m_DontAskColourManage": m_DontAskColourManage = Convert.ToBoolean(reg.GetValue(valueName)); continue;
				case "m_DontAskTemporarilyColourManage": m_DontAskTemporarilyColourManage = false; continue;
				case "m_AutoColourManageAnswer": m_AutoColourManageAnswer = Convert.ToBoolean(reg.GetValue(valueName)); continue;
				case "m_DontAskRaw": m_DontAskRaw = Convert.ToBoolean(reg.GetValue(valueName)); continue;
				case "m_DontAskTemporarilyRaw": m_DontAskTemporarilyRaw = false; continue;
				case "m_DDSFileOptions.m_DontAsk": m_DDSFileOptions.m_DontAsk = Convert.ToBoolean(reg.GetValue(valueName)); continue;
				case "m_DDSFileOptions.m_DontAskTemporarily": m_DDSFileOptions.m_DontAskTemporarily = false; continue;
				case "m_DDSFileOptions.m_GenerateMipmaps": m_DDSFileOptions.m_GenerateMipmaps = Convert.ToBoolean(reg.GetValue(valueName)); continue;
				case "m_DDSFileOptions.m_Format": m_DDSFileOptions.m_Format = Convert.ToInt32(reg.GetValue(valueName)); continue;
				case "m_PNGFileOptions.m_DontAsk": m_PNGFileOptions.m_DontAsk = Convert.ToBoolean(reg.GetValue(valueName)); continue;
				case "m_PNGFileOptions.m_DontAskTemporarily": m_PNGFileOptions.m_DontAskTemporarily = false; continue;
				case "m_PNGFileOptions.m_Format": m_PNGFileOptions.m_Format = Convert.ToInt32(reg.GetValue(valueName)); continue;
				case "m_GPSOptions.m_DontAsk": m_GPSOptions.m_DontAsk = Convert.ToBoolean(reg.GetValue(valueName)); continue;
				case "m_GPSOptions.m_DontAskTemporarily": m_GPSOptions.m_DontAskTemporarily = false; continue;
				case "m_GPSOptions.m_Hours": m_GPSOptions.m_Hours = Convert.ToInt32(reg.GetValue(valueName)); continue;
				case "m_TGAFileOptions.m_DontAsk": m_TGAFileOptions.m_DontAsk = Convert.ToBoolean(reg.GetValue(valueName)); continue;
				case "m_TGAFileOptions.m_DontAskTemporarily": m_TGAFileOptions.m_DontAskTemporarily = false; continue;
				case "m_TGAFileOptions.m_Format": m_TGAFileOptions.m_Format = Convert.ToInt32(reg.GetValue(valueName)); continue;
				case "m_JPGFileOptions.m_DontAsk": m_JPGFileOptions.m_DontAsk = Convert.ToBoolean(reg.GetValue(valueName)); continue;
				case "m_JPGFileOptions.m_DontAskTemporarily": m_JPGFileOptions.m_DontAskTemporarily = false; continue;
				case "m_JPGFileOptions.m_Compression": m_JPGFileOptions.m_Compression = Convert.ToSingle(reg.GetValue(valueName)); continue;
				case "m_MainToolStripPlacement": m_MainToolStripPlacement = Convert.ToInt32(reg.GetValue(valueName)); continue;
				case "m_CropRatioW": m_CropRatioW = Convert.ToSingle(reg.GetValue(valueName)); continue;
				case "m_CropRatioH": m_CropRatioH = Convert.ToSingle(reg.GetValue(valueName)); continue;
				case "m_CropRatio": m_CropRatio = Convert.ToSingle(reg.GetValue(valueName)); continue;
				case "m_FilteredProcessingPreview": m_FilteredProcessingPreview = Convert.ToBoolean(reg.GetValue(valueName)); continue;
				case "m_SlideShowType": m_SlideShowType = Convert.ToInt32(reg.GetValue(valueName)); continue;
				case "m_LastFileName": m_LastFileName = Convert.ToString(reg.GetValue(valueName)); continue;
				case "m_LastRestoredFromFileName": m_LastRestoredFromFileName = Convert.ToString(reg.GetValue(valueName)); continue;
				case "m_LastRestoredToFileName": m_LastRestoredToFileName = Convert.ToString(reg.GetValue(valueName)); continue;
				// Raw-development values are pushed through the object's setter methods one by
				// one, so their order in the key does not matter.
				case "m_RawDevelopment.ExposureBrightness": m_RawDevelopment.ExposureBrightness(Convert.ToSingle(reg.GetValue(valueName))); continue;
				case "m_RawDevelopment.ExposureMethod": m_RawDevelopment.ExposureMethod((GeBitmap.GeExposureMethod) Convert.ToInt32(reg.GetValue(valueName))); continue;
				case "m_RawDevelopment.FourColourInterpolation": m_RawDevelopment.FourColourInterpolation(Convert.ToBoolean(reg.GetValue(valueName))); continue;
				// The stored name says AbsoluteGamma but maps to GammaEncoding here and in Commit;
				// both places must keep this pairing for the value to round-trip.
				case "m_RawDevelopment.AbsoluteGamma": m_RawDevelopment.GammaEncoding(Convert.ToSingle(reg.GetValue(valueName))); continue;
				case "m_RawDevelopment.ToeSlope": m_RawDevelopment.ToeSlope(Convert.ToSingle(reg.GetValue(valueName))); continue;
				case "m_RawDevelopment.WaveletDenoising": m_RawDevelopment.WaveletDenoising(Convert.ToInt32(reg.GetValue(valueName))); continue;
				case "m_RawDevelopment.HighlightControlMethod": m_RawDevelopment.HighlightControlMethod(Convert.ToInt32(reg.GetValue(valueName))); continue;
				case "m_RawDevelopment.HighlightSaturationPoint": m_RawDevelopment.HighlightSaturationPoint(Convert.ToSingle(reg.GetValue(valueName))); continue;
				case "m_RawDevelopment.InterpolationMethod": m_RawDevelopment.InterpolationMethod(Convert.ToInt32(reg.GetValue(valueName))); continue;
				case "m_RawDevelopment.NoiseReductionPasses": m_RawDevelopment.NoiseReductionPasses(Convert.ToInt32(reg.GetValue(valueName))); continue;
				case "m_RawDevelopment.OutputColourSpace": m_RawDevelopment.OutputColourSpace(Convert.ToInt32(reg.GetValue(valueName))); continue;
				case "m_RawDevelopment.WhiteBalanceMethod": m_RawDevelopment.WhiteBalanceMethod(Convert.ToInt32(reg.GetValue(valueName))); continue;
				case "m_DevelopmentAdvanced": m_DevelopmentAdvanced = Convert.ToBoolean(reg.GetValue(valueName)); continue;
				// Each white-balance component is saved separately. Loading one rebuilds the
				// colour from the new component plus the object's current other two, with alpha
				// 1.0, so the three values can arrive in any order and still end up combined.
				case "m_RawDevelopment.WhiteBalanceColour.Red": m_RawDevelopment.WhiteBalanceColour(new GeRGBAHDR(Convert.ToSingle(reg.GetValue(valueName)), m_RawDevelopment.WhiteBalanceColour().Green(), m_RawDevelopment.WhiteBalanceColour().Blue(), 1.0f)); continue;
				case "m_RawDevelopment.WhiteBalanceColour.Green": m_RawDevelopment.WhiteBalanceColour(new GeRGBAHDR(m_RawDevelopment.WhiteBalanceColour().Red(), Convert.ToSingle(reg.GetValue(valueName)), m_RawDevelopment.WhiteBalanceColour().Blue(), 1.0f)); continue;
				case "m_RawDevelopment.WhiteBalanceColour.Blue": m_RawDevelopment.WhiteBalanceColour(new GeRGBAHDR(m_RawDevelopment.WhiteBalanceColour().Red(), m_RawDevelopment.WhiteBalanceColour().Green(), Convert.ToSingle(reg.GetValue(valueName)), 1.0f)); continue;
				case "m_NoiseReduction.m_IntelligentFilter": m_NoiseReduction.m_IntelligentFilter = Convert.ToBoolean(reg.GetValue(valueName)); continue;
				case "m_NoiseReduction.m_NoiseReduction": m_NoiseReduction.m_NoiseReduction = Convert.ToInt32(reg.GetValue(valueName)); continue;
				case "m_NoiseReduction.m_NoiseSize": m_NoiseReduction.m_NoiseSize = Convert.ToSingle(reg.GetValue(valueName)); continue;
				case "m_NoiseReduction.m_ImageSmoothness": m_NoiseReduction.m_ImageSmoothness = Convert.ToSingle(reg.GetValue(valueName)); continue;
				case "m_NoiseReduction.m_StructurePreservation": m_NoiseReduction.m_StructurePreservation = Convert.ToSingle(reg.GetValue(valueName)); continue;
				case "m_NoiseReduction.m_GeneralSmoothing": m_NoiseReduction.m_GeneralSmoothing = Convert.ToSingle(reg.GetValue(valueName)); continue;
				case "m_NoiseReduction.m_DirectionalSmoothing": m_NoiseReduction.m_DirectionalSmoothing = Convert.ToSingle(reg.GetValue(valueName)); continue;
				case "m_AssociateStandard": m_AssociateStandard = Convert.ToInt32(reg.GetValue(valueName)); continue;
				case "m_AssociateRaw": m_AssociateRaw = Convert.ToInt32(reg.GetValue(valueName)); continue;
				case "m_AssociateHDR": m_AssociateHDR = Convert.ToInt32(reg.GetValue(valueName)); continue;
				case "m_AssociateMovies": m_AssociateMovies = Convert.ToInt32(reg.GetValue(valueName)); continue;
				case "m_BrowseStandard": m_BrowseStandard = Convert.ToInt32(reg.GetValue(valueName)); continue;
				case "m_BrowseRaw": m_BrowseRaw = Convert.ToInt32(reg.GetValue(valueName)); continue;
				case "m_BrowseHDR": m_BrowseHDR = Convert.ToInt32(reg.GetValue(valueName)); continue;
				case "m_BrowseMovies": m_BrowseMovies = Convert.ToInt32(reg.GetValue(valueName)); continue;
				case "m_LRUIndex": m_LRUIndex = Convert.ToInt32(reg.GetValue(valueName)); continue;
				// The quick-access layout and status-bar visibility are applied straight to the
				// workspace rather than kept in fields, and only when a workspace was passed in.
				case "m_QatLayout": if (alronor != null) alronor.RibbonControl.QatLayout = Convert.ToString(reg.GetValue(valueName)); continue;
				// The expanded state is written by Commit but skipped on load, so the ribbon keeps
				// whatever expansion it starts with.
				case "m_RibbonControlExpanded": continue;
				case "m_StatusBarVisible": if (alronor != null) alronor.StatusBarVisible = Convert.ToBoolean(reg.GetValue(valueName)); continue;
				}
			}
		// Rebuilds the list by number: for each position i it looks for the value numbered i + 1.
		// With stored numbers {2, 1, 4} the count is 3, so it finds 1 and 2, finds no 3, and the
		// file numbered 4 is dropped. Consecutive numbering from 1, as Commit writes it, loads
		// every entry.
		for (int i = 0; (i < indexList.Count); i++)
			{
			for (int j = 0; (j < indexList.Count); j++)
				{
				if ((int) indexList[j] == i + 1)
					{
					m_LRUFiles.Add(valueList[j]);
					break;
					}
				}
			}
		reg.Close();
		}
	// Each docked window restores its own state from a subkey under the main key, matching the
	// subkey names Commit passes to StoreState.
	if (alronor != null)
		{
		if (alronor.PropertiesWindow != null)
			alronor.PropertiesWindow.RestoreState(RegistrySubKey(0) + "\\Properties Window");
		if (alronor.ThumbnailsWindow != null)
			{
			// Docking and strip orientation are set before RestoreState, so stored window state is
			// applied on top of these starting settings.
			alronor.ThumbnailsWindow.DockToLeft();
			alronor.ThumbnailsWindow.VerticalStrip = true;
			alronor.ThumbnailsWindow.RestoreState(RegistrySubKey(0) + "\\Thumbnails Window");
			// A depth of 0 after restoring is replaced with 130, so a missing or zero stored depth
			// still gives a visible strip.
			if (alronor.ThumbnailsWindow.StripDepth == 0)
				alronor.ThumbnailsWindow.StripDepth = 130;
			}
		if (alronor.ImageWindow != null)
			alronor.ImageWindow.RestoreState(RegistrySubKey(0) + "\\Image Window");
		}

	// Band values are read after the main key so that m_NumBands and the arrays already have their
	// final size.
	reg = Registry.CurrentUser.OpenSubKey(RegistrySubKey(3));
	if (reg != null)
		{
		foreach (string valueName in reg.GetValueNames())
			{
			// Value names are one letter followed by the index; "X3" gives index 3 and "Y10" gives
			// 10.
			int index = Convert.ToInt32(valueName.Substring(1));
			// Names whose index is at or above the current band count are ignored, so leftovers
			// from a larger earlier count do not overrun the arrays.
			if (index < m_Equaliser.m_NumBands)
				{
				if (valueName.StartsWith("X"))
					m_Equaliser.m_BandsX[index] = Convert.ToSingle(reg.GetValue(valueName));
				else if (valueName.StartsWith("Y"))
					m_Equaliser.m_BandsY[index] = Convert.ToSingle(reg.GetValue(valueName));
				}
			}
		}

	// Both lists get the same extensions, image formats first and then video formats, all switched
	// on; stored flags applied below change only entries that already exist.
	for (int i = 0; (i < GeBitmap.NumSupportedFormats()); i++)
		{
		m_BrowseFiles.Add(new FileTypeIndicator(GeBitmap.SupportedFormat(i, false)));
		m_AssociateFiles.Add(new FileTypeIndicator(GeBitmap.SupportedFormat(i, false)));
		}
	for (int i = 0; (i < ImaginaWorkspace.NumSupportedVideoFormats()); i++)
		{
		m_BrowseFiles.Add(new FileTypeIndicator(ImaginaWorkspace.SupportedVideoFormat(i)));
		m_AssociateFiles.Add(new FileTypeIndicator(ImaginaWorkspace.SupportedVideoFormat(i)));
		}

	// Browse flags come from the user hive. An extension that has no stored value keeps true, and
	// a stored name with no matching extension is ignored.
	reg = Registry.CurrentUser.OpenSubKey(RegistrySubKey(1));
	if (reg != null)
		{
		foreach (string valueName in reg.GetValueNames())
			foreach (FileTypeIndicator fileType in m_BrowseFiles)
				if (fileType.m_Extension.Equals(valueName))
					{
					fileType.m_Indicator = Convert.ToBoolean(reg.GetValue(valueName));
					break;
					}
		reg.Close();
		}

	// Association flags come from the machine hive and are opened read-only here, so loading them
	// does not need write access to it.
	reg = Registry.LocalMachine.OpenSubKey(RegistrySubKey(2), RegistryKeyPermissionCheck.ReadSubTree);
	if (reg != null)
		{
		foreach (string valueName in reg.GetValueNames())
			foreach (FileTypeIndicator fileType in m_AssociateFiles)
				if (fileType.m_Extension.Equals(valueName))
					{
					fileType.m_Indicator = Convert.ToBoolean(reg.GetValue(valueName));
					break;
					}
		reg.Close();
		}

	// When both thumbnail flags are set after loading, m_ViewThumbnails is cleared, so thumbnails
	// do not start shown from the stored value in that combination.
	if (m_ViewThumbnails && m_ViewThumbnailsAlways)
		m_ViewThumbnails = false;
	}

/// <summary>
/// With false, saves every general setting, the recent files, window state, equaliser bands and
/// browse flags in the user hive. With true, saves only the association flags in the machine hive,
/// and only when HasPermission succeeds; note that HasPermission itself writes one flag and
/// re-applies the jpg association.
/// </summary>
public void Commit(bool fileAssociationsOnly)
	{
	RegistryKey reg = null;
	if (!fileAssociationsOnly)
		{
		// Opens the main key writable, creating it on a first save; if both calls yield null the
		// general settings and recent files are skipped, but window state and later steps still
		// run.
		reg = Registry.CurrentUser.OpenSubKey(RegistrySubKey(0), true);
		if (reg == null)
			reg = Registry.CurrentUser.CreateSubKey(RegistrySubKey(0));
		if (reg != null)
			{
			// SetValue stores Int32 values as DWORDs and other types here (bool, float, DateTime)
			// as their ToString text, which the constructor's Convert calls parse back; booleans
			// become "True" or "False". Each name must match a case string in the constructor
			// exactly, or the value is written but never read.
			reg.SetValue("m_Preferences.m_ShowSplashScreen", m_Preferences.m_ShowSplashScreen);
			reg.SetValue("m_Preferences.m_SlideShowTime", m_Preferences.m_SlideShowTime);
			reg.SetValue("m_Preferences.m_ThumbnailTime", m_Preferences.m_ThumbnailTime);
			reg.SetValue("m_Preferences.m_QualityOverSpeed", m_Preferences.m_QualityOverSpeed);
			reg.SetValue("m_Preferences.m_ColourManagement", m_Preferences.m_ColourManagement);
			reg.SetValue("m_Preferences.m_BrightnessForHistograms", m_Preferences.m_BrightnessForHistograms);
			reg.SetValue("m_Preferences.m_SingleImageViewing", m_Preferences.m_SingleImageViewing);
			reg.SetValue("m_Preferences.m_UseEXIFRotation", m_Preferences.m_UseEXIFRotation);
			reg.SetValue("m_Preferences.m_GeneratedEXIFRotation", m_Preferences.m_GeneratedEXIFRotation);
			reg.SetValue("m_Preferences.m_ManualSlideShow", m_Preferences.m_ManualSlideShow);
			reg.SetValue("m_Preferences.m_LoopSlideShow", m_Preferences.m_LoopSlideShow);
			reg.SetValue("m_Preferences.m_BackgroundColour", m_Preferences.m_BackgroundColour.ToArgb());
			reg.SetValue("m_Preferences.m_WindowBackgroundColour", m_Preferences.m_WindowBackgroundColour.ToArgb());
			reg.SetValue("m_Preferences.m_WindowForegroundColour", m_Preferences.m_WindowForegroundColour.ToArgb());
			reg.SetValue("m_Preferences.m_UseMediaKeys", m_Preferences.m_UseMediaKeys);
			reg.SetValue("m_Preferences.m_RibbonStyle", m_Preferences.m_RibbonStyle);
			reg.SetValue("m_BrightnessContrastGamma.m_InputPosition", m_BrightnessContrastGamma.m_InputPosition);
			reg.SetValue("m_BrightnessContrastGamma.m_InputRange", m_BrightnessContrastGamma.m_InputRange);
			reg.SetValue("m_BrightnessContrastGamma.m_Brightness", m_BrightnessContrastGamma.m_Brightness);
			reg.SetValue("m_BrightnessContrastGamma.m_BrightnessType", m_BrightnessContrastGamma.m_BrightnessType);
			reg.SetValue("m_BrightnessContrastGamma.m_GlobalContrast", m_BrightnessContrastGamma.m_GlobalContrast);
			reg.SetValue("m_BrightnessContrastGamma.m_LocalContrast", m_BrightnessContrastGamma.m_LocalContrast);
			reg.SetValue("m_BrightnessContrastGamma.m_ContrastArea", m_BrightnessContrastGamma.m_ContrastArea);
			reg.SetValue("m_BrightnessContrastGamma.m_ContrastType", m_BrightnessContrastGamma.m_ContrastType);
			reg.SetValue("m_BrightnessContrastGamma.m_AbsoluteGamma", m_BrightnessContrastGamma.m_AbsoluteGamma);
			reg.SetValue("m_BrightnessContrastGamma.m_StretchDark", m_BrightnessContrastGamma.m_StretchDark);
			reg.SetValue("m_BrightnessContrastGamma.m_StretchLight", m_BrightnessContrastGamma.m_StretchLight);
			reg.SetValue("m_BrightnessContrastGamma.m_Advanced", m_BrightnessContrastGamma.m_Advanced);
			reg.SetValue("m_Equaliser.m_LinkSliders", m_Equaliser.m_LinkSliders);
			reg.SetValue("m_Equaliser.m_ProcessLuminance", m_Equaliser.m_ProcessLuminance);
			reg.SetValue("m_Equaliser.m_CurveEffect", m_Equaliser.m_CurveEffect);
			reg.SetValue("m_Equaliser.m_ApplyTo", m_Equaliser.m_ApplyTo);
			reg.SetValue("m_Equaliser.m_EffectMagnitude", m_Equaliser.m_EffectMagnitude);
			reg.SetValue("m_Equaliser.m_InputRange", m_Equaliser.m_InputRange);
			reg.SetValue("m_Equaliser.m_InputPosition", m_Equaliser.m_InputPosition);
			reg.SetValue("m_Equaliser.m_OutputRange", m_Equaliser.m_OutputRange);
			reg.SetValue("m_Equaliser.m_OutputPosition", m_Equaliser.m_OutputPosition);
			reg.SetValue("m_Equaliser.m_StretchDark", m_Equaliser.m_StretchDark);
			reg.SetValue("m_Equaliser.m_StretchLight", m_Equaliser.m_StretchLight);
			reg.SetValue("m_Equaliser.m_MagnitudeSensitivity", m_Equaliser.m_MagnitudeSensitivity);
			reg.SetValue("m_Equaliser.m_NumBands", m_Equaliser.m_NumBands);
			reg.SetValue("m_EMail.m_Recipients", m_EMail.m_Recipients);
			reg.SetValue("m_EMail.m_Subject", m_EMail.m_Subject);
			reg.SetValue("m_EMail.m_Body", m_EMail.m_Body);
			reg.SetValue("m_ColourAdvanced", m_ColourAdvanced);
			reg.SetValue("m_ColourSaturation", m_ColourSaturation);
			reg.SetValue("m_ColourHue", m_ColourHue);
			reg.SetValue("m_ColourTemperature", m_ColourTemperature);
			reg.SetValue("m_ColourPreserveWhite", m_ColourPreserveWhite);
			reg.SetValue("m_ColourRed", m_ColourRed);
			reg.SetValue("m_ColourGreen", m_ColourGreen);
			reg.SetValue("m_ColourBlue", m_ColourBlue);
			reg.SetValue("m_PeriodStyleType", m_PeriodStyleType);
			reg.SetValue("m_PeriodStyleSepia1", m_PeriodStyleSepia1);
			reg.SetValue("m_PeriodStyleDetailLoss1", m_PeriodStyleDetailLoss1);
			reg.SetValue("m_PeriodStyleExposureRange1", m_PeriodStyleExposureRange1);
			reg.SetValue("m_PeriodStyleBlackPoint1", m_PeriodStyleBlackPoint1);
			reg.SetValue("m_PeriodStyleNoise1", m_PeriodStyleNoise1);
			reg.SetValue("m_PeriodStyleEdgeFading1", m_PeriodStyleEdgeFading1);
			reg.SetValue("m_PeriodStyleDamage1", m_PeriodStyleDamage1);
			reg.SetValue("m_PeriodStyleDetailLoss2", m_PeriodStyleDetailLoss2);
			reg.SetValue("m_PeriodStyleSaturation2", m_PeriodStyleSaturation2);
			reg.SetValue("m_PeriodStylePaperTexture2", m_PeriodStylePaperTexture2);
			reg.SetValue("m_PeriodStyleNoise2", m_PeriodStyleNoise2);
			reg.SetValue("m_PeriodStyleEdgeFading2", m_PeriodStyleEdgeFading2);
			reg.SetValue("m_PeriodStyleDamage2", m_PeriodStyleDamage2);
			reg.SetValue("m_Sepia", m_Sepia);
			reg.SetValue("m_Smooth", m_Smooth);
			reg.SetValue("m_EdgePreservation", m_EdgePreservation);
			reg.SetValue("m_ExposureIndex", m_ExposureIndex);
			reg.SetValue("m_ExposureAdjustment", m_ExposureAdjustment);
			reg.SetValue("m_ExposureRange", m_ExposureRange);
			reg.SetValue("m_ExposurePoint", m_ExposurePoint);
			reg.SetValue("m_ExposureAbsoluteGamma", m_ExposureAbsoluteGamma);
			reg.SetValue("m_ExposureBrightness", m_ExposureBrightness);
			reg.SetValue("m_ExposureGamma", m_ExposureGamma);
			reg.SetValue("m_ExposureFreeze", m_ExposureFreeze);
			reg.SetValue("m_ExposureFreezeOnLoad", m_ExposureFreezeOnLoad);
			reg.SetValue("m_ViewProperties", m_ViewProperties);
			reg.SetValue("m_ViewPropertiesToolbar", m_ViewPropertiesToolbar);
			reg.SetValue("m_ViewComments", m_ViewComments);
			reg.SetValue("m_ViewLocation", m_ViewLocation);
			reg.SetValue("m_ViewHistogram", m_ViewHistogram);
			reg.SetValue("m_3DVisuals", m_3DVisuals);
			reg.SetValue("m_WindowMaximised", m_WindowMaximised);
			reg.SetValue("m_WindowX", m_WindowX);
			reg.SetValue("m_WindowY", m_WindowY);
			reg.SetValue("m_WindowWidth", m_WindowWidth);
			reg.SetValue("m_WindowHeight", m_WindowHeight);
			reg.SetValue("m_ZoomNavigator", m_ZoomNavigator);
			reg.SetValue("m_MultiSampleAntiAliasing", m_MultiSampleAntiAliasing);
			reg.SetValue("m_SmoothMagnification", m_SmoothMagnification);
			reg.SetValue("m_SmoothMinification", m_SmoothMinification);
			reg.SetValue("m_SmoothMipMaps", m_SmoothMipMaps);
			reg.SetValue("m_MipmapDetailBias", m_MipmapDetailBias);
			reg.SetValue("m_CustomMultiSampleAntiAliasing", m_CustomMultiSampleAntiAliasing);
			reg.SetValue("m_CustomSmoothMagnification", m_CustomSmoothMagnification);
			reg.SetValue("m_CustomSmoothMinification", m_CustomSmoothMinification);
			reg.SetValue("m_CustomSmoothMipMaps", m_CustomSmoothMipMaps);
			reg.SetValue("m_CustomMipmapDetailBias", m_CustomMipmapDetailBias);
			reg.SetValue("m_SmoothingChoice", m_SmoothingChoice);
			reg.SetValue("m_ResizeMaintainAspectRatio", m_ResizeMaintainAspectRatio);
			reg.SetValue("m_ResizeWidthPercent", m_ResizeWidthPercent);
			reg.SetValue("m_ResizeHeightPercent", m_ResizeHeightPercent);
			reg.SetValue("m_ViewThumbnails", m_ViewThumbnails);
			reg.SetValue("m_ViewThumbnailsAlways", m_ViewThumbnailsAlways);
			reg.SetValue("m_ThumbnailsCompacted", m_ThumbnailsCompacted);
			reg.SetValue("m_AssociationsAnswer", m_AssociationsAnswer);
			reg.SetValue("m_DontAskAssociations", m_DontAskAssociations);
			reg.SetValue("m_DontAskCompact", m_DontAskCompact);
			reg.SetValue("m_AutoCompactAnswer", m_AutoCompactAnswer);
			reg.SetValue("m_DontAskFreezeExposure", m_DontAskFreezeExposure);
			reg.SetValue("m_DontAskFreezeExposureIndirect", m_DontAskFreezeExposureIndirect);
			reg.SetValue("m_DontAskSave", m_DontAskSave);
			reg.SetValue("m_DontAskTemporarilySave", m_DontAskTemporarilySave);
			reg.SetValue("m_AutoSaveAnswer", m_AutoSaveAnswer);
			reg.SetValue("m_DontAskColourManage", m_DontAskColourManage);
			reg.SetValue("m_DontAskTemporarilyColourManage", m_DontAskTemporarilyColourManage);
			reg.SetValue("m_AutoColourManageAnswer", m_AutoColourManageAnswer);
			reg.SetValue("m_DontAskRaw", m_DontAskRaw);
			reg.SetValue("m_DontAskTemporarilyRaw", m_DontAskTemporarilyRaw);
			reg.SetValue("m_DDSFileOptions.m_DontAsk", m_DDSFileOptions.m_DontAsk);
			reg.SetValue("m_DDSFileOptions.m_DontAskTemporarily", m_DDSFileOptions.m_DontAskTemporarily);
			reg.SetValue("m_DDSFileOptions.m_GenerateMipmaps", m_DDSFileOptions.m_GenerateMipmaps);
			reg.SetValue("m_DDSFileOptions.m_Format", m_DDSFileOptions.m_Format);
			reg.SetValue("m_PNGFileOptions.m_DontAsk", m_PNGFileOptions.m_DontAsk);
			reg.SetValue("m_PNGFileOptions.m_DontAskTemporarily", m_PNGFileOptions.m_DontAskTemporarily);
			reg.SetValue("m_PNGFileOptions.m_Format", m_PNGFileOptions.m_Format);
			reg.SetValue("m_TGAFileOptions.m_DontAsk", m_TGAFileOptions.m_DontAsk);
			reg.SetValue("m_TGAFileOptions.m_DontAskTemporarily", m_TGAFileOptions.m_DontAskTemporarily);
			reg.SetValue("m_TGAFileOptions.m_Format", m_TGAFileOptions.m_Format);
			reg.SetValue("m_JPGFileOptions.m_DontAsk", m_JPGFileOptions.m_DontAsk);
			reg.SetValue("m_JPGFileOptions.m_DontAskTemporarily", m_JPGFileOptions.m_DontAskTemporarily);
			reg.SetValue("m_JPGFileOptions.m_Compression", m_JPGFileOptions.m_Compression);
			reg.SetValue("m_GPSOptions.m_DontAsk", m_GPSOptions.m_DontAsk);
			reg.SetValue("m_GPSOptions.m_DontAskTemporarily", m_GPSOptions.m_DontAskTemporarily);
			reg.SetValue("m_GPSOptions.m_Hours", m_GPSOptions.m_Hours);
			reg.SetValue("m_MainToolStripPlacement", m_MainToolStripPlacement);
			reg.SetValue("m_CropRatioW", m_CropRatioW);
			reg.SetValue("m_CropRatioH", m_CropRatioH);
			reg.SetValue("m_CropRatio", m_CropRatio);
			reg.SetValue("m_FilteredProcessingPreview", m_FilteredProcessingPreview);
			reg.SetValue("m_SlideShowType", m_SlideShowType);
			reg.SetValue("m_LastFileName", m_LastFileName);
			reg.SetValue("m_LastRestoredFromFileName", m_LastRestoredFromFileName);
			reg.SetValue("m_LastRestoredToFileName", m_LastRestoredToFileName);
			reg.SetValue("m_MergeBackground.m_MinimumHueLevel", m_MergeBackground.m_MinimumHueLevel);
			reg.SetValue("m_MergeBackground.m_MaximumHueLevel", m_MergeBackground.m_MaximumHueLevel);
			reg.SetValue("m_MergeBackground.m_MinimumSaturationLevel", m_MergeBackground.m_MinimumSaturationLevel);
			reg.SetValue("m_MergeBackground.m_MaximumSaturationLevel", m_MergeBackground.m_MaximumSaturationLevel);
			reg.SetValue("m_MergeBackground.m_MinimumBrightnessLevel", m_MergeBackground.m_MinimumBrightnessLevel);
			reg.SetValue("m_MergeBackground.m_MaximumBrightnessLevel", m_MergeBackground.m_MaximumBrightnessLevel);
			reg.SetValue("m_MergeBackground.m_BackgroundFileName", m_MergeBackground.m_BackgroundFileName);
			reg.SetValue("m_MergeBackground.m_BackgroundColour", m_MergeBackground.m_BackgroundColour.ToArgb());
			// The raw-development getters are read now and their results stored; the enum is cast
			// to int so it is saved as a DWORD and can be cast back on load.
			reg.SetValue("m_RawDevelopment.ExposureBrightness", m_RawDevelopment.ExposureBrightness());
			reg.SetValue("m_RawDevelopment.ExposureMethod", (int) m_RawDevelopment.ExposureMethod());
			reg.SetValue("m_RawDevelopment.FourColourInterpolation", m_RawDevelopment.FourColourInterpolation());
			reg.SetValue("m_RawDevelopment.AbsoluteGamma", m_RawDevelopment.GammaEncoding());
			reg.SetValue("m_RawDevelopment.ToeSlope", m_RawDevelopment.ToeSlope());
			reg.SetValue("m_RawDevelopment.WaveletDenoising", m_RawDevelopment.WaveletDenoising());
			reg.SetValue("m_RawDevelopment.HighlightControlMethod", m_RawDevelopment.HighlightControlMethod());
			reg.SetValue("m_RawDevelopment.HighlightSaturationPoint", m_RawDevelopment.HighlightSaturationPoint());
			reg.SetValue("m_RawDevelopment.InterpolationMethod", m_RawDevelopment.InterpolationMethod());
			reg.SetValue("m_RawDevelopment.NoiseReductionPasses", m_RawDevelopment.NoiseReductionPasses());
			reg.SetValue("m_RawDevelopment.OutputColourSpace", m_RawDevelopment.OutputColourSpace());
			reg.SetValue("m_RawDevelopment.WhiteBalanceMethod", m_RawDevelopment.WhiteBalanceMethod());
			reg.SetValue("m_RawDevelopment.WhiteBalanceColour.Red", m_RawDevelopment.WhiteBalanceColour().Red());
			reg.SetValue("m_RawDevelopment.WhiteBalanceColour.Green", m_RawDevelopment.WhiteBalanceColour().Green());
			reg.SetValue("m_RawDevelopment.WhiteBalanceColour.Blue", m_RawDevelopment.WhiteBalanceColour().Blue());
			reg.SetValue("m_DevelopmentAdvanced", m_DevelopmentAdvanced);
			reg.SetValue("m_NoiseReduction.m_IntelligentFilter", m_NoiseReduction.m_IntelligentFilter);
			reg.SetValue("m_NoiseReduction.m_NoiseReduction", m_NoiseReduction.m_NoiseReduction);
			reg.SetValue("m_NoiseReduction.m_NoiseSize", m_NoiseReduction.m_NoiseSize);
			reg.SetValue("m_NoiseReduction.m_ImageSmoothness", m_NoiseReduction.m_ImageSmoothness);
			reg.SetValue("m_NoiseReduction.m_StructurePreservation", m_NoiseReduction.m_StructurePreservation);
			reg.SetValue("m_NoiseReduction.m_GeneralSmoothing", m_NoiseReduction.m_GeneralSmoothing);
			reg.SetValue("m_NoiseReduction.m_DirectionalSmoothing", m_NoiseReduction.m_DirectionalSmoothing);
			reg.SetValue("m_AssociateStandard", m_AssociateStandard);
			reg.SetValue("m_AssociateRaw", m_AssociateRaw);
			reg.SetValue("m_AssociateHDR", m_AssociateHDR);
			reg.SetValue("m_AssociateMovies", m_AssociateMovies);
			reg.SetValue("m_BrowseStandard", m_BrowseStandard);
			reg.SetValue("m_BrowseRaw", m_BrowseRaw);
			reg.SetValue("m_BrowseHDR", m_BrowseHDR);
			reg.SetValue("m_BrowseMovies", m_BrowseMovies);
			reg.SetValue("m_LRUIndex", m_LRUIndex);
			// These three values come from the workspace singleton rather than from fields, so
			// Commit relies on ImaginaWorkspace.Instance being available.
			reg.SetValue("m_QatLayout", ImaginaWorkspace.Instance.RibbonControl.QatLayout);
			reg.SetValue("m_RibbonControlExpanded", ImaginaWorkspace.Instance.RibbonControl.Expanded);
			reg.SetValue("m_StatusBarVisible", ImaginaWorkspace.Instance.StatusBarVisible);
			// Clears m_LRUFile1 to m_LRUFile25 first, so a list that shrank leaves no
			// higher-numbered leftovers for the constructor to reload. DeleteValue throws when a
			// value is missing, and that exception is ignored.
			for (int i = 0; (i < m_MaxLRUFiles); i++)
				{
				try { reg.DeleteValue("m_LRUFile" + (i + 1)); }
				catch (Exception e) { }
				}
			// Numbering starts at 1 and follows list order, so the most recent file becomes
			// m_LRUFile1, matching the consecutive numbering the constructor's reorder loop
			// expects.
			int j = 1;
			foreach (string lruFileName in m_LRUFiles)
				{
				reg.SetValue("m_LRUFile" + j.ToString(), lruFileName);
				if (j++ > m_MaxLRUFiles)
					break;
				}
			reg.Close();
			}

		// Each docked window stores its state under its own subkey, using the same paths the
		// constructor restores from.
		if (ImaginaWorkspace.Instance.PropertiesWindow != null)
			ImaginaWorkspace.Instance.PropertiesWindow.StoreState(RegistrySubKey(0) + "\\Properties Window");
		if (ImaginaWorkspace.Instance.ThumbnailsWindow != null)
			ImaginaWorkspace.Instance.ThumbnailsWindow.StoreState(RegistrySubKey(0) + "\\Thumbnails Window");
		if (ImaginaWorkspace.Instance.ImageWindow != null)
			ImaginaWorkspace.Instance.ImageWindow.StoreState(RegistrySubKey(0) + "\\Image Window");

		// Band values are written as X<i> and Y<i> for i from 0 to m_NumBands - 1; the count
		// itself was saved in the main key above.
		reg = Registry.CurrentUser.OpenSubKey(RegistrySubKey(3), true);
		if (reg == null)
			reg = Registry.CurrentUser.CreateSubKey(RegistrySubKey(3));
		if (reg != null)
			{
			for (int i = 0; (i < m_Equaliser.m_NumBands); i++)
				{
				reg.SetValue("X" + i, m_Equaliser.m_BandsX[i]);
				reg.SetValue("Y" + i, m_Equaliser.m_BandsY[i]);
				}
			}

		// Browse flags go to the user hive with the extension as the value name, matching the
		// lookup the constructor does.
		reg = Registry.CurrentUser.OpenSubKey(RegistrySubKey(1), true);
		if (reg == null)
			reg = Registry.CurrentUser.CreateSubKey(RegistrySubKey(1));
		if (reg != null)
			{
			foreach (FileTypeIndicator fileType in m_BrowseFiles)
				reg.SetValue(fileType.m_Extension, fileType.m_Indicator);
			reg.Close();
			}
		}
	else if (HasPermission())
		{
		try
			{
			// Writes every association flag to the machine hive; any failure in opening, creating
			// or writing is caught and ignored, so this branch never throws.
			reg = Registry.LocalMachine.OpenSubKey(RegistrySubKey(2), RegistryKeyPermissionCheck.ReadWriteSubTree);
			if (reg == null)
				reg = Registry.LocalMachine.CreateSubKey(RegistrySubKey(2));
			if (reg != null)
				{
				foreach (FileTypeIndicator fileType in m_AssociateFiles)
					reg.SetValue(fileType.m_Extension, fileType.m_Indicator);
				reg.Close();
				}
			}
		catch {}
		}
	}

/// <summary>
/// Checks, for each extension whose association flag is on, that the class-root extension key and
/// the user's Explorer FileExts key point at the document ProgID. With fix false it returns false
/// at the first mismatch; with fix true it rewrites mismatches and continues. It returns true when
/// the machine association key is absent, when everything matches, or after fixing, and false on
/// any exception.
/// </summary>
public bool IntegrateFileAssociations(bool fix)
	{
	try
		{
		// Without the stored association key no extension is checked and the method returns true.
		RegistryKey regKey = Registry.LocalMachine.OpenSubKey(RegistrySubKey(2), RegistryKeyPermissionCheck.ReadSubTree);
		if (regKey != null)
			{
			foreach (FileTypeIndicator fileType in m_AssociateFiles)
				{
				// Extensions switched off are not inspected, so another program owning them does
				// not count as a mismatch.
				if (fileType.m_Indicator)
					{
					RegistryKey subKey = null;
					try
						{
						// The key is opened writable only in fix mode; a missing extension key is
						// skipped rather than counted as a mismatch.
						subKey = Registry.ClassesRoot.OpenSubKey("." + fileType.m_Extension, fix ? RegistryKeyPermissionCheck.ReadWriteSubTree : RegistryKeyPermissionCheck.ReadSubTree);
						if (subKey != null)
							{
							// Passing m_DocumentName as the default means a missing default value
							// reads as the ProgID and so counts as matching; only a different
							// stored value is a mismatch.
							object subKeyValue = subKey.GetValue("", m_DocumentName);
							if (subKeyValue != null)
								{
								string value = Convert.ToString(subKeyValue);
								if (!value.Equals(m_DocumentName))
									{
									if (fix)
										subKey.SetValue("", m_DocumentName);
									else
										{
										subKey.Close();
										regKey.Close();
										return false;
										}
									}
								}
							subKey.Close();
							}
						}
					catch
						{
						return false;
						}

					// Explorer's per-user record of the chosen handler is checked in the same way,
					// using the "Progid" value with the same missing-means-matching default.
					subKey = Registry.CurrentUser.OpenSubKey("Software\\Microsoft\\Windows\\CurrentVersion\\Explorer\\FileExts\\." + fileType.m_Extension, fix ? RegistryKeyPermissionCheck.ReadWriteSubTree : RegistryKeyPermissionCheck.ReadSubTree);
					if (subKey != null)
						{
						object subKeyValue = subKey.GetValue("Progid", m_DocumentName);
						if (subKeyValue != null)
							{
							string value = Convert.ToString(subKeyValue);
							if (!value.Equals(m_DocumentName))
								{
								if (fix)
									{
									subKey.SetValue("Progid", m_DocumentName);
									// In fix mode the ProgID is also listed under OpenWithProgids
									// as an empty binary value; if that subkey is absent the step
									// is skipped.
									RegistryKey wt = subKey.OpenSubKey("OpenWithProgids", RegistryKeyPermissionCheck.ReadWriteSubTree);
									if (wt != null)
										{
										byte[] wtValue = new byte[0];
										wt.SetValue(m_DocumentName, wtValue, RegistryValueKind.Binary);
										wt.Close();
										}
									}
								else
									{
									subKey.Close();
									regKey.Close();
									return false;
									}
								}
							}

						// A non-empty "Application" value naming something else counts as a
						// mismatch; in fix mode it is deleted rather than overwritten. An empty
						// value is accepted.
						subKeyValue = subKey.GetValue("Application", m_DocumentName);
						if (subKeyValue != null)
							{
							string value = Convert.ToString(subKeyValue);
							if ((value.Length > 0) && (!value.Equals(m_DocumentName)))
								{
								if (fix)
									subKey.DeleteValue("Application");
								else
									{
									subKey.Close();
									regKey.Close();
									return false;
									}
								}
							}
						subKey.Close();
						}
					}
				}
			regKey.Close();
			}
		}
	catch
		{
		// Any exception from the outer work, including opening the per-user key, ends the check
		// with false.
		return false;
		}

	return true;
	}

/// <summary>
/// Tests whether association changes can be made: it opens or creates the machine association key
/// writable, writes only the first entry of m_AssociateFiles, and then re-applies jpg's current
/// association flag through AssociateFileType. Both steps change the registry. It returns false if
/// the first step throws, and otherwise returns the result of re-applying the association.
/// </summary>
public bool HasPermission()
	{
	try
		{
		RegistryKey reg = Registry.LocalMachine.OpenSubKey(RegistrySubKey(2), RegistryKeyPermissionCheck.ReadWriteSubTree);
		if (reg == null)
			reg = Registry.LocalMachine.CreateSubKey(RegistrySubKey(2));
		if (reg != null)
			{
			// The break limits the write to the first entry; an empty list writes nothing but
			// still counts as success for this step.
			foreach (FileTypeIndicator fileType in m_AssociateFiles)
				{
				reg.SetValue(fileType.m_Extension, fileType.m_Indicator);
				break;
				}
			}
		}
	catch
		{
		return false;
		}

	// The inner call reads jpg's current flag, so the outer call sets the same flag and adds or
	// removes the jpg association in the class root to match. That returns false if the write
	// fails, and true when "jpg" is not in the list.
	return AssociateFileType("jpg", AssociateFileType("jpg"), false, false);
	}

/// <summary>
/// Undoes the program's registry footprint: each association, the ProgID tree, and the application
/// key in both hives. When HasPermission fails it shows an error and changes nothing further,
/// beyond what HasPermission itself wrote.
/// </summary>
public void Remove()
	{
	if (!HasPermission())
		{
		MessageBox.Show("Alronor needs to be uninstalled by an Administrator with elevated user privileges in order\r\nin order to be able to remove its Windows file associations.\r\n\r\nPlease uninstall the software with an Administrator user account.", "Security Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
		return;
		}

	// Removes each association regardless of its flag; RemoveFileTypeAssociation only clears
	// defaults that still point at the ProgID.
	foreach (FileTypeIndicator fileType in m_AssociateFiles)
		RemoveFileTypeAssociation(fileType.m_Extension);
	try { Registry.ClassesRoot.DeleteSubKeyTree(m_DocumentName); }
	catch (Exception e) { }
	// Index -1 selects the application's base key, so the whole tree including the
	// persistent-state subkeys is deleted; each deletion catches its own exception so a missing
	// tree does not stop the next one.
	try { Registry.CurrentUser.DeleteSubKeyTree(RegistrySubKey(-1)); }
	catch (Exception e) { }
	try { Registry.LocalMachine.DeleteSubKeyTree(RegistrySubKey(-1)); }
	catch (Exception e) { }
	}

/// <summary>
/// Returns the browse flag for an exact, case-sensitive extension match, or false when the
/// extension is not in the list.
/// </summary>
public bool BrowseFileType(string extension)
	{
	foreach (FileTypeIndicator fileType in m_BrowseFiles)
		if (fileType.m_Extension.Equals(extension))
			return fileType.m_Indicator;
	return false;
	}

/// <summary>
/// Decides whether a file should be browsed: the file's category mode is checked first, and the
/// per-extension flag is consulted only when that mode is neither 0 nor 1. For example, with
/// m_BrowseRaw at its default of 2, a raw file falls through to its extension's flag.
/// </summary>
public bool BrowseFileName(string fileName, string extension)
	{
	// Movies are identified by file name before any image format is examined; the remaining files
	// are split into raw, EXR and everything else by the detected format.
	if (ImaginaWorkspace.IsMovie(fileName))
		{
		if (m_BrowseMovies == 0)
			return true;
		else if (m_BrowseMovies == 1)
			return false;
		}
	else
		{
		GeBitmap.GeFileFormat format = GeBitmap.FileFormat(fileName);
		if (format == GeBitmap.GeFileFormat.FILE_FORMAT_RAW)
			{
			if (m_BrowseRaw == 0)
				return true;
			else if (m_BrowseRaw == 1)
				return false;
			}
		else if (format == GeBitmap.GeFileFormat.FILE_FORMAT_EXR)
			{
			if (m_BrowseHDR == 0)
				return true;
			else if (m_BrowseHDR == 1)
				return false;
			}
		else
			{
			if (m_BrowseStandard == 0)
				return true;
			else if (m_BrowseStandard == 1)
				return false;
			}
		}

	// Reached when the category mode defers; an extension missing from m_BrowseFiles gives false.
	foreach (FileTypeIndicator fileType in m_BrowseFiles)
		if (fileType.m_Extension.Equals(extension))
			return fileType.m_Indicator;
	return false;
	}

/// <summary>
/// Returns the stored association flag for an exact extension match, or false when the extension is
/// not listed; the registry is not consulted.
/// </summary>
public bool AssociateFileType(string extension)
	{
	foreach (FileTypeIndicator fileType in m_AssociateFiles)
		if (fileType.m_Extension.Equals(extension))
			return fileType.m_Indicator;
	return false;
	}

/// <summary>
/// Sets the browse flag on the first matching extension only; an unknown extension changes nothing.
/// The change is saved only when Commit runs.
/// </summary>
public void BrowseFileType(string extension, bool signal)
	{
	foreach (FileTypeIndicator fileType in m_BrowseFiles)
		{
		if (fileType.m_Extension.Equals(extension))
			{
			fileType.m_Indicator = signal;
			break;
			}
		}
	}

/// <summary>
/// Records signal as the extension's flag and then updates the class root. If signal or all is
/// true, none selects removal and otherwise the association is added; if both are false, it is
/// removed. For example, signal false, all true and none false stores false but still adds the
/// association. The return value is the registry operation's success.
/// </summary>
public bool AssociateFileType(string extension, bool signal, bool all, bool none)
	{
	foreach (FileTypeIndicator fileType in m_AssociateFiles)
		{
		if (fileType.m_Extension.Equals(extension))
			{
			fileType.m_Indicator = signal;
			if (signal || all)
				{
				if (none)
					return RemoveFileTypeAssociation(extension);
				else
					return AddFileTypeAssociation(extension);
				}
			else
				return RemoveFileTypeAssociation(extension);
			}
		}
	// An extension that is not in m_AssociateFiles is reported as success without touching the
	// registry.
	return true;
	}

/// <summary>
/// Points the extension at the document ProgID and writes the ProgID's icon and open command,
/// creating any missing keys. Every step runs inside one try, so the first exception stops the rest
/// and yields false.
/// </summary>
public bool AddFileTypeAssociation(string extension)
	{
	try
		{
		string classesRootName = m_DocumentName;
		RegistryKey classesRootExtension = Registry.ClassesRoot.OpenSubKey("." + extension, true);
		if (classesRootExtension == null)
			classesRootExtension = Registry.ClassesRoot.CreateSubKey("." + extension);
		if (classesRootExtension != null)
			{
			// This default value is what RemoveFileTypeAssociation later compares against before
			// clearing it.
			classesRootExtension.SetValue("", classesRootName);
			classesRootExtension.Close();
			}
		// Adds an empty OpenWithList entry named after the ProgID under the extension; nothing is
		// written to it.
		classesRootExtension = Registry.ClassesRoot.OpenSubKey("." + extension + "\\OpenWithList\\" + classesRootName, true);
		if (classesRootExtension == null)
			classesRootExtension = Registry.ClassesRoot.CreateSubKey("." + extension + "\\OpenWithList\\" + classesRootName);

		string key1 = classesRootName + "\\DefaultIcon";
		classesRootExtension = Registry.ClassesRoot.OpenSubKey(key1, true);
		if (classesRootExtension == null)
			classesRootExtension = Registry.ClassesRoot.CreateSubKey(key1);
		if (classesRootExtension != null)
			{
			// The ",0" suffix selects the first icon resource in the executable, in the usual
			// Windows DefaultIcon form.
			classesRootExtension.SetValue("", Application.ExecutablePath + ",0");
			classesRootExtension.Close();
			}

		// The open command is shared by every associated extension, since each extension points at
		// the same ProgID.
		string key2 = classesRootName + "\\shell\\open\\command";
		classesRootExtension = Registry.ClassesRoot.OpenSubKey(key2, true);
		if (classesRootExtension == null)
			classesRootExtension = Registry.ClassesRoot.CreateSubKey(key2);
		if (classesRootExtension != null)
			{
			// The path is written in quotes, followed by the file argument in quotes.
			classesRootExtension.SetValue("", "\"" + Application.ExecutablePath + "\" \"%1\"");
			classesRootExtension.Close();
			}
		}
	catch
		{
		return false;
		}
	return true;
	}

/// <summary>
/// Detaches the extension from the ProgID without disturbing other handlers: the default value is
/// deleted only when it still names the ProgID, and the OpenWithList entry is removed. Any
/// exception gives false.
/// </summary>
public bool RemoveFileTypeAssociation(string extension)
	{
	try
		{
		string classesRootName = m_DocumentName;
		RegistryKey classesRootExtension = Registry.ClassesRoot.OpenSubKey("." + extension, true);
		if (classesRootExtension != null)
			{
			object o = classesRootExtension.GetValue("");
			// If another program already owns the extension, its default value is left untouched.
			if ((o != null) && (o.ToString().Equals(classesRootName)))
				classesRootExtension.DeleteValue("", false);
			classesRootExtension.Close();
			}
		// Passing false makes a missing subkey a no-op instead of an exception.
		Registry.ClassesRoot.DeleteSubKey("." + extension + "\\OpenWithList\\" + classesRootName, false);
		}
	catch
		{
		return false;
		}
	return true;
	}

/// <summary>
/// Moves or inserts the file at the front, so the list stays unique and most-recent-first. Null or
/// empty names change nothing, because RemoveLRUFile ignores them too.
/// </summary>
public void AddLRUFile(string fileName)
	{
	RemoveLRUFile(fileName);
	if ((fileName != null) && (fileName.Length > 0))
		m_LRUFiles.Insert(0, fileName);
	}

/// <summary>
/// Removes the first entry equal to the name, using case-sensitive Equals; null or empty names are
/// ignored.
/// </summary>
public void RemoveLRUFile(string fileName)
	{
	if ((fileName != null) && (fileName.Length > 0))
		foreach (string lruFileName in m_LRUFiles)
			if (lruFileName.Equals(fileName))
				{
				m_LRUFiles.Remove(lruFileName);
				// Leaving the loop right after Remove is required, because changing an ArrayList
				// invalidates its enumerator and the next iteration would throw.
				break;
				}
	}

/// <summary>
/// Maps an index to a path under the current or local-machine hive: 0 is the main settings key, 1
/// browse flags, 2 association flags, and 3 equaliser bands. Any other index, such as the -1 used
/// by Remove, gives the application's base key.
/// </summary>
private static string RegistrySubKey(int index)
	{
	string key = "Software\\Planet Alronor\\Alronor";
	if (index == 0)
		return key + "\\Persistent State";
	else if (index == 1)
		return key + "\\Persistent State\\Browse Files";
	else if (index == 2)
		return key + "\\Persistent State\\Associate Files";
	else if (index == 3)
		return key + "\\Persistent State\\Equaliser Bands";
	// Reached for every index outside 0 to 3.
	return key;
	}

/// <summary>
/// Builds a fresh options object on each call. Only when m_ColourManagement is 2 are the stored
/// m_CM settings copied; for any other value every option is 0 or false.
/// </summary>
public ColourManagement.Options ColourManagementOptions()
	{
	ColourManagement.Options colourOptions = new ColourManagement.Options();
	// With the constructor's default of 0, this branch is not taken unless a stored preference or
	// a caller sets the value to 2.
	if (m_Preferences.m_ColourManagement == 2)
		{
		colourOptions.RenderingIntent = m_CMRenderingIntent;
		colourOptions.Quality = m_CMQuality;
		colourOptions.GamutChecking = m_CMGamutChecking;
		colourOptions.RelativeColorimetric = m_CMRelativeColorimetric;
		colourOptions.FastTranslate = m_CMFastTranslate;
		colourOptions.PreserveBlack = m_CMPreserveBlack;
		}
	else
		{
		colourOptions.RenderingIntent = 0;
		colourOptions.Quality = 0;
		colourOptions.GamutChecking = false;
		colourOptions.RelativeColorimetric = false;
		colourOptions.FastTranslate = false;
		colourOptions.PreserveBlack = false;
		}
	return colourOptions;
	}
	
}
}
