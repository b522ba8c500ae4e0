// DotNetBar stand-in: the bar/ribbon item family. Items are Components that keep their properties and
// SubItems; the hosts (RibbonControl, RibbonBar, Bar) show them as ToolStrip items (see ItemViews.cs), and a
// click on such a view comes back here as Click (+ Command.Executed, check toggling, option groups).
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
	public interface ICommandSource
	{
		Command Command { get; set; }
		object CommandParameter { get; set; }
	}

	public class Command : Component
	{
		public Command(IContainer container)
		{
			container?.Add(this);
		}

		public string Name { get; set; }

		public event EventHandler Executed;

		internal void Execute(object source)
		{
			Executed?.Invoke(source, EventArgs.Empty);
		}
	}

	public class BaseItem : Component, ICommandSource
	{
		string m_Text = "";
		bool m_Enabled = true;
		bool m_Visible = true;
		string m_Tooltip;
		bool m_Expanded;

		// the ToolStrip items currently showing this item
		internal readonly List<ToolStripItem> Views = new List<ToolStripItem>();
		// the collection this item sits in
		internal SubItemsCollection Collection;
		// tooltip text given by a SuperTooltip
		internal string SuperTooltipText;

		public BaseItem()
		{
			SubItems = new SubItemsCollection(this);
		}

		public string Name { get; set; }
		public object Tag { get; set; }
		public bool BeginGroup { get; set; }
		public bool CanCustomize { get; set; }
		public eItemAlignment ItemAlignment { get; set; }
		public SubItemsCollection SubItems { get; }
		public Command Command { get; set; }
		public object CommandParameter { get; set; }

		public string Text
		{
			get { return m_Text; }
			set { m_Text = value ?? ""; foreach (ToolStripItem view in Views) view.Text = m_Text; }
		}

		public bool Enabled
		{
			get { return m_Enabled; }
			set { m_Enabled = value; foreach (ToolStripItem view in Views) view.Enabled = value; }
		}

		public bool Visible
		{
			get { return m_Visible; }
			set { m_Visible = value; foreach (ToolStripItem view in Views) view.Available = value; }
		}

		public string Tooltip
		{
			get { return m_Tooltip; }
			set { m_Tooltip = value; UpdateToolTips(); }
		}

		internal void UpdateToolTips()
		{
			foreach (ToolStripItem view in Views) view.ToolTipText = SuperTooltipText ?? m_Tooltip;
		}

		// popup state: true opens the item's drop-down, false closes it
		public bool Expanded
		{
			get { return m_Expanded; }
			set
			{
				m_Expanded = value;
				foreach (ToolStripItem view in Views)
				{
					ToolStripDropDownItem dropDown = view as ToolStripDropDownItem;
					if (dropDown == null) continue;
					if (value) dropDown.ShowDropDown(); else dropDown.HideDropDown();
				}
			}
		}

		public event EventHandler Click;
		public event MouseEventHandler MouseDown;
		public event MouseEventHandler MouseUp;
		public event EventHandler MouseLeave;

		// a click on a view (or a shortcut) arrives here
		internal virtual void PerformClick()
		{
			if (!m_Enabled) return;
			Click?.Invoke(this, EventArgs.Empty);
			Command?.Execute(this);
		}

		// the view showing this item in a strip (inMenu false) or a drop-down menu (inMenu true); null shows nothing
		internal virtual ToolStripItem CreateView(bool inMenu)
		{
			ToolStripItem view = inMenu ? (ToolStripItem)new ToolStripMenuItem() : new ToolStripButton();
			view.Click += (s, e) => PerformClick();
			return Attach(view);
		}

		internal ToolStripItem Attach(ToolStripItem view)
		{
			view.Text = m_Text;
			view.Enabled = m_Enabled;
			view.Available = m_Visible;
			view.AutoToolTip = false;
			view.ToolTipText = SuperTooltipText ?? m_Tooltip;
			view.Tag = this;
			view.MouseDown += (s, e) => MouseDown?.Invoke(this, e);
			view.MouseUp += (s, e) => MouseUp?.Invoke(this, e);
			view.MouseLeave += (s, e) => MouseLeave?.Invoke(this, e);
			Views.Add(view);
			return view;
		}

		// the SubItems changed: drop-downs showing them are refilled, other views are rebuilt by their host
		internal virtual void OnSubItemsChanged()
		{
			foreach (ToolStripItem view in Views.ToArray())
			{
				ToolStripDropDownItem dropDown = view as ToolStripDropDownItem;
				if (dropDown != null) ItemViews.Fill(dropDown.DropDownItems, SubItems, true);
				else
				{
					RebuildHost();
					return;
				}
			}
		}

		internal void RebuildHost()
		{
			object owner = Collection?.Owner;
			while (owner is BaseItem) owner = ((BaseItem)owner).Collection?.Owner;
			(owner as IItemHost)?.RebuildItems();
		}

		// the items in the same collection (for option groups and radio-style check boxes)
		internal IEnumerable<BaseItem> Siblings()
		{
			if (Collection == null) yield break;
			foreach (BaseItem item in Collection)
			{
				if (item != this) yield return item;
			}
		}
	}

	public class ImageItem : BaseItem
	{
	}

	public class PopupItem : ImageItem
	{
		public bool AutoExpandOnClick { get; set; }
		public bool ShowSubItems { get; set; } = true;
	}

	public class ButtonItem : PopupItem
	{
		bool m_Checked;
		Image m_Image;

		public eButtonStyle ButtonStyle { get; set; }
		public eButtonColor ColorTable { get; set; }
		public Size FixedSize { get; set; }
		public eHotTrackingStyle HotTrackingStyle { get; set; }
		public eImagePosition ImagePosition { get; set; }
		public int ImagePaddingHorizontal { get; set; }
		public int ImagePaddingVertical { get; set; }
		public string OptionGroup { get; set; }
		public bool SplitButton { get; set; }
		public int SubItemsExpandWidth { get; set; }
		public ShortcutsCollection Shortcuts { get; } = new ShortcutsCollection();

		public Image Image
		{
			get { return m_Image; }
			set { m_Image = value; foreach (ToolStripItem view in Views) view.Image = value; }
		}

		public virtual bool Checked
		{
			get { return m_Checked; }
			set
			{
				m_Checked = value;
				foreach (ToolStripItem view in Views)
				{
					if (view is ToolStripButton) ((ToolStripButton)view).Checked = value;
					else if (view is ToolStripMenuItem) ((ToolStripMenuItem)view).Checked = value;
				}
			}
		}

		internal override void PerformClick()
		{
			if (!Enabled) return;
			if (!string.IsNullOrEmpty(OptionGroup))
			{
				foreach (BaseItem item in Siblings())
				{
					ButtonItem button = item as ButtonItem;
					if (button != null && button.OptionGroup == OptionGroup) button.Checked = false;
				}
				Checked = true;
			}
			base.PerformClick();
		}

		internal override ToolStripItem CreateView(bool inMenu)
		{
			bool hasSubItems = SubItems.Count > 0;
			ToolStripItem view;
			if (inMenu)
			{
				ToolStripMenuItem menuItem = new ToolStripMenuItem();
				menuItem.Checked = m_Checked;
				view = menuItem;
			}
			else if (hasSubItems && (SplitButton || !AutoExpandOnClick))
			{
				// the face raises Click, the arrow opens the sub-items
				ToolStripSplitButton split = new ToolStripSplitButton();
				split.ButtonClick += (s, e) => PerformClick();
				view = split;
			}
			else if (hasSubItems)
			{
				// a click opens the sub-items (and raises Click); ShowSubItems only shows or hides the arrow
				view = new ToolStripDropDownButton { ShowDropDownArrow = ShowSubItems };
			}
			else
			{
				view = new ToolStripButton { Checked = m_Checked };
			}
			if (!(view is ToolStripSplitButton)) view.Click += (s, e) => PerformClick();
			view.Image = m_Image;
			view.ImageScaling = ToolStripItemImageScaling.None;
			// on a bar the default button style shows only the image when there is one, except for large
			// (image above text) buttons and the start button
			bool imageOnly = !inMenu && m_Image != null && ButtonStyle == eButtonStyle.Default && ImagePosition != eImagePosition.Top && !(this is Office2007StartButton);
			if (m_Image != null)
			{
				view.DisplayStyle = imageOnly ? ToolStripItemDisplayStyle.Image : ToolStripItemDisplayStyle.ImageAndText;
				if (ImagePosition == eImagePosition.Top && !inMenu) view.TextImageRelation = TextImageRelation.ImageAboveText;
			}
			if (ItemAlignment == eItemAlignment.Far) view.Alignment = ToolStripItemAlignment.Right;
			Attach(view);
			// an image-only button shows its text as its tooltip when it has no other
			if (imageOnly && string.IsNullOrEmpty(view.ToolTipText)) view.AutoToolTip = true;
			if (hasSubItems) ItemViews.Fill(((ToolStripDropDownItem)view).DropDownItems, SubItems, true);
			return view;
		}
	}

	public class CheckBoxChangeEventArgs : EventArgs
	{
	}

	public delegate void CheckBoxChangeEventHandler(object sender, CheckBoxChangeEventArgs e);

	public class CheckBoxItem : BaseItem
	{
		bool m_Checked;

		public eCheckBoxStyle CheckBoxStyle { get; set; }

		public event CheckBoxChangeEventHandler CheckedChanged;

		public bool Checked
		{
			get { return m_Checked; }
			set
			{
				if (m_Checked == value) return;
				m_Checked = value;
				foreach (ToolStripItem view in Views)
				{
					if (view is ToolStripButton)
					{
						Image old = view.Image;
						view.Image = Glyph();
						old?.Dispose();
					}
					else if (view is ToolStripMenuItem) ((ToolStripMenuItem)view).Checked = value;
				}
				if (value && CheckBoxStyle == eCheckBoxStyle.RadioButton)
				{
					foreach (BaseItem item in Siblings())
					{
						CheckBoxItem other = item as CheckBoxItem;
						if (other != null && other.CheckBoxStyle == eCheckBoxStyle.RadioButton) other.Checked = false;
					}
				}
				CheckedChanged?.Invoke(this, new CheckBoxChangeEventArgs());
			}
		}

		public CheckState CheckState
		{
			get { return m_Checked ? CheckState.Checked : CheckState.Unchecked; }
			// Any state other than Unchecked is stored as Checked here, so an Indeterminate value
			// set here reads back as Checked; DotNetBar's CheckBoxItem keeps Indeterminate as a
			// state of its own.
			set { Checked = value != CheckState.Unchecked; }
		}

		internal override void PerformClick()
		{
			if (!Enabled) return;
			Checked = CheckBoxStyle == eCheckBoxStyle.RadioButton || !m_Checked;
			base.PerformClick();
		}

		internal override ToolStripItem CreateView(bool inMenu)
		{
			ToolStripItem view;
			if (inMenu) view = new ToolStripMenuItem { Checked = m_Checked };
			else view = new ToolStripButton { Image = Glyph(), ImageScaling = ToolStripItemImageScaling.None };
			view.Click += (s, e) => PerformClick();
			return Attach(view);
		}

		// a check box or radio button glyph showing the state, for views in a strip
		Image Glyph()
		{
			Bitmap glyph = new Bitmap(13, 13);
			using (Graphics graphics = Graphics.FromImage(glyph))
			{
				ButtonState state = m_Checked ? ButtonState.Checked : ButtonState.Normal;
				if (CheckBoxStyle == eCheckBoxStyle.RadioButton) ControlPaint.DrawRadioButton(graphics, 0, 0, 13, 13, state);
				else ControlPaint.DrawCheckBox(graphics, 0, 0, 13, 13, state);
			}
			return glyph;
		}
	}

	public class LabelItem : BaseItem
	{
		Color m_ForeColor;

		public eBorderSide BorderSide { get; set; }
		public eBorderType BorderType { get; set; }
		public int PaddingBottom { get; set; }
		public int PaddingLeft { get; set; }
		public int PaddingRight { get; set; }
		public int PaddingTop { get; set; }
		public bool Stretch { get; set; }

		public Color ForeColor
		{
			get { return m_ForeColor; }
			set { m_ForeColor = value; foreach (ToolStripItem view in Views) view.ForeColor = value; }
		}

		internal override ToolStripItem CreateView(bool inMenu)
		{
			ToolStripStatusLabel view = new ToolStripStatusLabel();
			view.Spring = Stretch;
			view.TextAlign = ContentAlignment.MiddleLeft;
			view.Padding = new Padding(PaddingLeft, PaddingTop, PaddingRight, PaddingBottom);
			if (!m_ForeColor.IsEmpty) view.ForeColor = m_ForeColor;
			if (ItemAlignment == eItemAlignment.Far) view.Alignment = ToolStripItemAlignment.Right;
			view.Click += (s, e) => PerformClick();
			return Attach(view);
		}
	}

	public class ProgressBarItem : ImageItem
	{
		int m_Value;

		public ElementStyle BackStyle { get; } = new ElementStyle();
		public float ChunkGradientAngle { get; set; }
		public eMenuVisibility MenuVisibility { get; set; }
		public bool RecentlyUsed { get; set; }

		/// <summary>
		/// Value is kept as given, but the views are clamped to a fixed 0 to 100 range. For
		/// example, 150 reads back as 150 while the bar shows 100. This stub has no Minimum or
		/// Maximum, which DotNetBar's ProgressBarItem has.
		/// </summary>
		public int Value
		{
			get { return m_Value; }
			set
			{
				m_Value = value;
				foreach (ToolStripItem view in Views) ((ToolStripProgressBar)view).Value = Math.Max(0, Math.Min(100, value));
			}
		}

		internal override ToolStripItem CreateView(bool inMenu)
		{
			ToolStripProgressBar view = new ToolStripProgressBar();
			view.Value = Math.Max(0, Math.Min(100, m_Value));
			if (ItemAlignment == eItemAlignment.Far) view.Alignment = ToolStripItemAlignment.Right;
			return Attach(view);
		}
	}

	// holds other items; shown by showing its SubItems in its place
	public class ItemContainer : ImageItem
	{
		public ElementStyle BackgroundStyle { get; } = new ElementStyle();
		public eHorizontalItemsAlignment HorizontalItemAlignment { get; set; }
		public int ItemSpacing { get; set; }
		public eOrientation LayoutOrientation { get; set; }
		public Size MinimumSize { get; set; }

		internal override ToolStripItem CreateView(bool inMenu)
		{
			return null;
		}

		internal override void OnSubItemsChanged()
		{
			RebuildHost();
		}
	}

	public class GalleryContainer : ItemContainer
	{
		public Size DefaultSize { get; set; }
		public bool EnableGalleryPopup { get; set; }
		public bool MultiLine { get; set; }
		public bool PopupUsesStandardScrollbars { get; set; }
		public bool StretchGallery { get; set; }
	}

	// the Quick Access Toolbar customise menu: its items are the toolbar's own, nothing extra is shown
	public class QatCustomizeItem : BaseItem
	{
		internal override ToolStripItem CreateView(bool inMenu)
		{
			return null;
		}
	}

	public class Office2007StartButton : ButtonItem
	{
	}

	// a ribbon tab: checking it shows its Panel in the RibbonControl
	public class RibbonTabItem : ButtonItem
	{
		public RibbonPanel Panel { get; set; }

		public override bool Checked
		{
			get { return base.Checked; }
			set
			{
				base.Checked = value;
				if (value) (Collection?.Owner as RibbonControl)?.SelectTab(this);
			}
		}

		internal override void PerformClick()
		{
			if (!Enabled) return;
			Checked = true;
			base.PerformClick();
		}
	}

	public class SuperTabItem : BaseItem
	{
		public Control AttachedControl { get; set; }
		public bool GlobalItem { get; set; }
	}

	public class SuperTabControlBox : BaseItem
	{
		public BaseItem CloseBox { get; } = new BaseItem();
		public BaseItem MenuBox { get; } = new BaseItem();
	}

	public class SubItemsCollection : CollectionBase
	{
		// the BaseItem or host control owning the collection
		internal readonly object Owner;

		internal SubItemsCollection(object owner)
		{
			Owner = owner;
		}

		public BaseItem this[int index] => (BaseItem)List[index];

		public void Add(BaseItem item)
		{
			List.Add(item);
		}

		public void AddRange(BaseItem[] items)
		{
			foreach (BaseItem item in items) List.Add(item);
		}

		public void Remove(BaseItem item)
		{
			List.Remove(item);
		}

		protected override void OnInsertComplete(int index, object value)
		{
			((BaseItem)value).Collection = this;
			NotifyChanged();
		}

		protected override void OnRemoveComplete(int index, object value)
		{
			((BaseItem)value).Collection = null;
			NotifyChanged();
		}

		protected override void OnClear()
		{
			foreach (BaseItem item in List) item.Collection = null;
		}

		protected override void OnClearComplete()
		{
			NotifyChanged();
		}

		internal void NotifyChanged()
		{
			if (Owner is BaseItem) ((BaseItem)Owner).OnSubItemsChanged();
			else (Owner as IItemHost)?.RebuildItems();
		}
	}

	public class ShortcutsCollection : CollectionBase
	{
		public void Add(eShortcut shortcut)
		{
			List.Add(shortcut);
		}
	}
}
