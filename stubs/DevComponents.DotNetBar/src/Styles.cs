// DotNetBar stand-in: the look-and-feel objects reached through Style/BackgroundStyle/SystemText etc.
// They only keep the values the designer code writes; nothing is drawn from them.
using System.Drawing;
using DevComponents.DotNetBar;

namespace DevComponents.DotNetBar
{
	public class ElementStyle
	{
		public string Class { get; set; } = "";
		public eCornerType CornerType { get; set; }
		public int CornerDiameter { get; set; }
		public eColorSchemePart BackColorSchemePart { get; set; }
		public eColorSchemePart BackColor2SchemePart { get; set; }
		public int BackColorGradientAngle { get; set; }
		public eColorSchemePart BorderColorSchemePart { get; set; }
		public eColorSchemePart TextColorSchemePart { get; set; }
		public eStyleBorderType BorderLeft { get; set; }
		public eStyleBorderType BorderRight { get; set; }
		public eStyleBorderType BorderTop { get; set; }
		public eStyleBorderType BorderBottom { get; set; }
		public int BorderLeftWidth { get; set; }
		public int BorderRightWidth { get; set; }
		public int BorderTopWidth { get; set; }
		public int BorderBottomWidth { get; set; }
		public eStyleTextAlignment TextAlignment { get; set; }
		public eStyleTextAlignment TextLineAlignment { get; set; }
	}

	public class ColorEx
	{
		public eColorSchemePart ColorSchemePart { get; set; }
	}

	public class ItemStyle
	{
		public StringAlignment Alignment { get; set; }
		public ColorEx BackColor1 { get; } = new ColorEx();
		public ColorEx BackColor2 { get; } = new ColorEx();
		public ColorEx BorderColor { get; } = new ColorEx();
		public ColorEx ForeColor { get; } = new ColorEx();
		public eBorderType Border { get; set; }
		public int GradientAngle { get; set; }
	}

	public class RibbonLocalization
	{
		public string MaximizeRibbonText { get; set; }
		public string MinimizeRibbonText { get; set; }
		public string QatAddItemText { get; set; }
		public string QatCustomizeMenuLabel { get; set; }
		public string QatCustomizeText { get; set; }
		public string QatDialogAddButton { get; set; }
		public string QatDialogCancelButton { get; set; }
		public string QatDialogCaption { get; set; }
		public string QatDialogCategoriesLabel { get; set; }
		public string QatDialogOkButton { get; set; }
		public string QatDialogPlacementCheckbox { get; set; }
		public string QatDialogRemoveButton { get; set; }
		public string QatPlaceAboveRibbonText { get; set; }
		public string QatPlaceBelowRibbonText { get; set; }
		public string QatRemoveItemText { get; set; }
	}
}

namespace DevComponents.Editors
{
	public class InputButtonSettings
	{
		public bool Checked { get; set; }
		public eShortcut Shortcut { get; set; }
	}
}
