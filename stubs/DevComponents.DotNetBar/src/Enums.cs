// DotNetBar stand-in: the enumerations Alronor names (values it uses only). eStyle names are parsed
// from strings by the theme code (Enum.Parse), so they match those strings exactly.
namespace DevComponents.DotNetBar
{
	public enum eBarType { Toolbar, StatusBar }
	public enum eBorderSide { None = 0, Left = 1, Right = 2, Top = 4, Bottom = 8 }
	public enum eBorderType { None, SingleLine, Etched, RaisedInner }
	public enum eButtonColor { Default, OrangeWithBackground }
	public enum eButtonStyle { Default, ImageAndText }
	public enum eCheckBoxStyle { CheckBox, RadioButton }
	public enum eColorSchemePart { None, BarBackground, BarBackground2, BarDockedBorder, ItemBackground, ItemBackground2, ItemBorder, ItemSeparator, ItemText, PanelBackground, PanelBackground2, PanelBorder, PanelText }
	public enum eCornerType { Inherit, Square, Rounded }
	/// <summary>
	/// DotNetBar's eDotNetBarStyle has more members (VS2005 among them), so a number stored for one
	/// of these four may name a different style in the library.
	/// </summary>
	public enum eDotNetBarStyle { Office2003, Office2007, Windows7, StyleManagerControlled }
	public enum eGrabHandleStyle { None, ResizeHandle }
	public enum eHorizontalItemsAlignment { Left, Center, Right }
	public enum eHotTrackingStyle { Default, Color, Image }
	public enum eImagePosition { Left, Top }
	public enum eItemAlignment { Near, Center, Far }
	public enum eMenuVisibility { VisibleIfRecentlyUsed, VisibleAlways }
	public enum eOrientation { Horizontal, Vertical }
	public enum eShortcut { None, CtrlA, CtrlB, CtrlC, CtrlD, CtrlE, CtrlF, CtrlG, CtrlH, CtrlI, CtrlJ, CtrlK, CtrlL, CtrlM, CtrlN, CtrlO, CtrlP, CtrlR, CtrlS, CtrlT, CtrlU, CtrlV, CtrlX, CtrlY, CtrlZ, Ctrl2, Ctrl3, F2, F11 }
	public enum eSliderLabelPosition { Left, Right, Top, Bottom }
	public enum eStyle { Office2007Blue, Office2007Silver, Office2007Black, Office2007VistaGlass, Office2010Silver, Office2010Blue, Office2010Black, Windows7Blue }
	public enum eStyleBorderType { None, Solid }
	public enum eStyleTextAlignment { Near, Center, Far }
	public enum eTooltipColor { Default, System, Office2007, Gray, Lemon }
}

namespace DevComponents.DotNetBar.Rendering
{
	public enum eOffice2007ColorScheme { Blue, Black, Silver }
}
