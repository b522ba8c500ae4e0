// DotNetBar stand-in: ribbon and bar hosts. RibbonControl is a quick access strip and a strip of tabs (after
// the start button) over the RibbonPanels added to it; RibbonBar a titled group of items; Bar a status/tool bar.
// Items show as real ToolStrip items (ItemViews.cs).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
	public class RibbonControl : Control, IItemHost
	{
		readonly ToolStrip m_Qat = new ToolStrip { Dock = DockStyle.Top, GripStyle = ToolStripGripStyle.Hidden };
		readonly ToolStrip m_Strip = new ToolStrip { Dock = DockStyle.Top, GripStyle = ToolStripGripStyle.Hidden };
		bool m_Expanded = true;
		int m_ExpandedHeight;

		public RibbonControl()
		{
			Items = new SubItemsCollection(this);
			QuickToolbarItems = new SubItemsCollection(this);
			Controls.Add(m_Strip);
			Controls.Add(m_Qat);
		}

		public ElementStyle BackgroundStyle { get; } = new ElementStyle();
		public bool CaptionVisible { get; set; }
		public SubItemsCollection Items { get; }
		public Font KeyTipsFont { get; set; }
		public bool MdiSystemItemVisible { get; set; }
		public bool MouseWheelTabScrollEnabled { get; set; }
		public Rendering.eOffice2007ColorScheme Office2007ColorTable { get; set; }
		public string QatLayout { get; set; } = "";
		public SubItemsCollection QuickToolbarItems { get; }
		public eDotNetBarStyle Style { get; set; }
		public RibbonLocalization SystemText { get; } = new RibbonLocalization();
		public int TabGroupHeight { get; set; }
		public bool TabGroupsVisible { get; set; }

		public event EventHandler ExpandedChanged;
		public event EventHandler QatPlacementChanged;

		// false folds the ribbon down to its tab strip
		public bool Expanded
		{
			get { return m_Expanded; }
			set
			{
				if (m_Expanded == value) return;
				m_Expanded = value;
				if (!value)
				{
					m_ExpandedHeight = Height;
					Height = m_Qat.Height + m_Strip.Height + Padding.Vertical;
				}
				else if (m_ExpandedHeight > 0)
				{
					Height = m_ExpandedHeight;
				}
				ShowPanel(SelectedTab());
				ExpandedChanged?.Invoke(this, EventArgs.Empty);
			}
		}

		public void RecalcLayout()
		{
			PerformLayout();
		}

		IEnumerable<BaseItem> IItemHost.HostedItems
		{
			get
			{
				foreach (BaseItem item in QuickToolbarItems) yield return item;
				foreach (BaseItem item in Items) yield return item;
			}
		}

		// the views are built once the control has a handle, when all designer properties are set
		void IItemHost.RebuildItems()
		{
			if (IsHandleCreated) BuildItems();
		}

		protected override void OnHandleCreated(EventArgs e)
		{
			base.OnHandleCreated(e);
			BuildItems();
		}

		void BuildItems()
		{
			ItemViews.Clear(m_Qat.Items);
			ItemViews.Clear(m_Strip.Items);
			List<BaseItem> start = new List<BaseItem>(), quick = new List<BaseItem>(), rest = new List<BaseItem>();
			foreach (BaseItem item in QuickToolbarItems) (item is Office2007StartButton ? start : quick).Add(item);
			foreach (BaseItem item in Items) (item is Office2007StartButton ? start : rest).Add(item);
			ItemViews.Add(m_Qat.Items, quick, false);
			ItemViews.Add(m_Strip.Items, start, false);
			ItemViews.Add(m_Strip.Items, rest, false);
			RibbonTabItem selected = SelectedTab();
			if (selected != null) SelectTab(selected);
		}

		RibbonTabItem SelectedTab()
		{
			foreach (BaseItem item in Items)
			{
				RibbonTabItem tab = item as RibbonTabItem;
				if (tab != null && tab.Checked) return tab;
			}
			return null;
		}

		// makes tab the only checked tab and shows its panel
		internal void SelectTab(RibbonTabItem tab)
		{
			foreach (BaseItem item in Items)
			{
				RibbonTabItem other = item as RibbonTabItem;
				if (other != null && other != tab && other.Checked) other.Checked = false;
			}
			ShowPanel(tab);
		}

		void ShowPanel(RibbonTabItem tab)
		{
			if (tab == null || tab.Panel == null) return;
			foreach (Control control in Controls)
			{
				if (control is RibbonPanel) control.Visible = m_Expanded && control == tab.Panel;
			}
		}

		protected override void OnControlAdded(ControlEventArgs e)
		{
			base.OnControlAdded(e);
			// the quick access strip, then the tab strip dock first so the panels fill the space below them
			m_Strip.SendToBack();
			m_Qat.SendToBack();
		}

		protected override void OnFontChanged(EventArgs e)
		{
			base.OnFontChanged(e);
			m_Qat.Font = Font;
			m_Strip.Font = Font;
		}
	}

	public class RibbonPanel : Panel
	{
		public eDotNetBarStyle ColorSchemeStyle { get; set; }
		public ElementStyle Style { get; } = new ElementStyle();
		public ElementStyle StyleMouseDown { get; } = new ElementStyle();
		public ElementStyle StyleMouseOver { get; } = new ElementStyle();
	}

	// a group of items with its Text as a title along the bottom (and a dialog launcher at the title's right)
	public class RibbonBar : Control, IItemHost
	{
		readonly ToolStrip m_Strip = new ToolStrip { Dock = DockStyle.None, GripStyle = ToolStripGripStyle.Hidden, LayoutStyle = ToolStripLayoutStyle.Flow, CanOverflow = false, AutoSize = false };
		bool m_TitleVisible = true;
		bool m_DialogLauncherVisible;

		public RibbonBar()
		{
			Items = new SubItemsCollection(this);
			Controls.Add(m_Strip);
			SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);
		}

		public bool AutoOverflowEnabled { get; set; }
		public bool BackgroundHoverEnabled { get; set; }
		public ElementStyle BackgroundMouseOverStyle { get; } = new ElementStyle();
		public ElementStyle BackgroundStyle { get; } = new ElementStyle();
		public bool CanCustomize { get; set; }
		public bool ContainerControlProcessDialogKey { get; set; }
		public SubItemsCollection Items { get; }
		public string LicenseKey { get; set; }
		public eDotNetBarStyle Style { get; set; }
		public ElementStyle TitleStyle { get; } = new ElementStyle();
		public ElementStyle TitleStyleMouseOver { get; } = new ElementStyle();

		public event EventHandler LaunchDialog;

		public bool TitleVisible
		{
			get { return m_TitleVisible; }
			set { m_TitleVisible = value; PerformLayout(); Invalidate(); }
		}

		public bool DialogLauncherVisible
		{
			get { return m_DialogLauncherVisible; }
			set { m_DialogLauncherVisible = value; Invalidate(); }
		}

		public Rectangle GetTitleRectangle()
		{
			int height = m_TitleVisible ? Font.Height + 4 : 0;
			return new Rectangle(0, Height - height, Width, height);
		}

		Rectangle LauncherRectangle()
		{
			Rectangle title = GetTitleRectangle();
			return new Rectangle(title.Right - title.Height, title.Top, title.Height, title.Height);
		}

		// as DotNetBar's, the bar widens again to the items' new text
		public void RecalcLayout()
		{
			if (IsHandleCreated) FitItems();
			PerformLayout();
			Invalidate();
		}

		IEnumerable<BaseItem> IItemHost.HostedItems
		{
			get { foreach (BaseItem item in Items) yield return item; }
		}

		// the views are built once the control has a handle, when all designer properties are set
		void IItemHost.RebuildItems()
		{
			if (IsHandleCreated) BuildItems();
		}

		protected override void OnHandleCreated(EventArgs e)
		{
			base.OnHandleCreated(e);
			BuildItems();
		}

		void BuildItems()
		{
			ItemViews.Fill(m_Strip.Items, Items, false);
			FitItems();
		}

		// the bar widens to show its items in one row
		void FitItems()
		{
			int width = m_Strip.Padding.Horizontal + 4;
			foreach (ToolStripItem view in m_Strip.Items)
			{
				// a column of items takes the size of their text now
				ToolStrip column = (view as ToolStripControlHost)?.Control as ToolStrip;
				if (column != null) view.Size = column.Size = column.GetPreferredSize(Size.Empty);
				width += view.GetPreferredSize(Size.Empty).Width + view.Margin.Horizontal;
			}
			if (width > Width) Width = width;
		}

		// the items fill the bar above the title
		protected override void OnLayout(LayoutEventArgs e)
		{
			base.OnLayout(e);
			m_Strip.SetBounds(0, 0, Width, GetTitleRectangle().Top);
		}

		protected override void OnFontChanged(EventArgs e)
		{
			base.OnFontChanged(e);
			m_Strip.Font = Font;
			PerformLayout();
		}

		protected override void OnBackColorChanged(EventArgs e)
		{
			base.OnBackColorChanged(e);
			m_Strip.BackColor = BackColor;
		}

		protected override void OnTextChanged(EventArgs e)
		{
			base.OnTextChanged(e);
			Invalidate();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			Rectangle title = GetTitleRectangle();
			if (title.Height <= 0) return;
			using (Brush back = new SolidBrush(ControlPaint.Light(SystemColors.ControlDark)))
				e.Graphics.FillRectangle(back, title);
			TextRenderer.DrawText(e.Graphics, Text, Font, title, ForeColor, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
			if (m_DialogLauncherVisible)
			{
				Rectangle launcher = LauncherRectangle();
				launcher.Inflate(-4, -4);
				ControlPaint.DrawBorder(e.Graphics, launcher, ForeColor, ButtonBorderStyle.Solid);
				e.Graphics.DrawLine(SystemPens.ControlText, launcher.Left + 2, launcher.Top + 2, launcher.Right - 2, launcher.Bottom - 2);
			}
		}

		protected override void OnMouseClick(MouseEventArgs e)
		{
			base.OnMouseClick(e);
			if (m_DialogLauncherVisible && LauncherRectangle().Contains(e.Location)) LaunchDialog?.Invoke(this, EventArgs.Empty);
		}
	}

	// a status or tool bar showing its Items
	public class Bar : Control, IItemHost, ISupportInitialize
	{
		readonly StatusStrip m_Strip = new StatusStrip { Dock = DockStyle.Fill, SizingGrip = false };
		eGrabHandleStyle m_GrabHandleStyle;

		public Bar()
		{
			Items = new SubItemsCollection(this);
			Controls.Add(m_Strip);
		}

		public bool AntiAlias { get; set; }
		public eBarType BarType { get; set; }
		public bool CanAutoHide { get; set; }
		public bool CanCustomize { get; set; }
		public eBorderType DockedBorderStyle { get; set; }
		public bool FadeEffect { get; set; }
		public SubItemsCollection Items { get; }
		public int ItemSpacing { get; set; }
		public bool RoundCorners { get; set; }
		public Color SingleLineColor { get; set; }
		public bool Stretch { get; set; }
		public eDotNetBarStyle Style { get; set; }

		public void BeginInit()
		{
		}

		public void EndInit()
		{
		}

		public eGrabHandleStyle GrabHandleStyle
		{
			get { return m_GrabHandleStyle; }
			set { m_GrabHandleStyle = value; m_Strip.SizingGrip = value == eGrabHandleStyle.ResizeHandle; }
		}

		IEnumerable<BaseItem> IItemHost.HostedItems
		{
			get { foreach (BaseItem item in Items) yield return item; }
		}

		// the views are built once the control has a handle, when all designer properties are set
		void IItemHost.RebuildItems()
		{
			if (IsHandleCreated) BuildItems();
		}

		protected override void OnHandleCreated(EventArgs e)
		{
			base.OnHandleCreated(e);
			BuildItems();
		}

		void BuildItems()
		{
			ItemViews.Fill(m_Strip.Items, Items, false);
		}

		protected override void OnFontChanged(EventArgs e)
		{
			base.OnFontChanged(e);
			m_Strip.Font = Font;
		}
	}
}
