// DotNetBar stand-in: shows items as WinForms ToolStrip items, and fires the Shortcuts of the items a form
// hosts (called from Office2007Form / Office2007RibbonForm.ProcessCmdKey).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
	// a control that shows a SubItemsCollection
	internal interface IItemHost
	{
		IEnumerable<BaseItem> HostedItems { get; }
		void RebuildItems();
	}

	internal static class ItemViews
	{
		// replaces the contents of target with views of items
		public static void Fill(ToolStripItemCollection target, IEnumerable items, bool inMenu)
		{
			Clear(target);
			Add(target, items, inMenu);
		}

		public static void Add(ToolStripItemCollection target, IEnumerable items, bool inMenu)
		{
			foreach (BaseItem item in items)
			{
				if (item.BeginGroup && target.Count > 0) target.Add(new ToolStripSeparator());
				ItemContainer container = item as ItemContainer;
				if (container != null && !inMenu && container.LayoutOrientation == eOrientation.Vertical)
				{
					// a column of items inside the strip
					ToolStrip column = new ToolStrip { GripStyle = ToolStripGripStyle.Hidden, LayoutStyle = ToolStripLayoutStyle.VerticalStackWithOverflow, CanOverflow = false, RenderMode = ToolStripRenderMode.System, Padding = Padding.Empty };
					Add(column.Items, item.SubItems, false);
					column.Size = column.GetPreferredSize(System.Drawing.Size.Empty);
					target.Add(new ToolStripControlHost(column) { Margin = Padding.Empty, AutoSize = false, Size = column.Size });
					continue;
				}
				if (container != null)
				{
					Add(target, item.SubItems, inMenu);
					continue;
				}
				ToolStripItem view = item.CreateView(inMenu);
				if (view != null) target.Add(view);
			}
		}

		// removes the views from target and from the items they show
		public static void Clear(ToolStripItemCollection target)
		{
			List<ToolStripItem> views = new List<ToolStripItem>();
			foreach (ToolStripItem view in target) views.Add(view);
			target.Clear();
			foreach (ToolStripItem view in views)
			{
				if (view is ToolStripDropDownItem) Clear(((ToolStripDropDownItem)view).DropDownItems);
				if ((view as ToolStripControlHost)?.Control is ToolStrip) Clear(((ToolStrip)((ToolStripControlHost)view).Control).Items);
				(view.Tag as BaseItem)?.Views.Remove(view);
				view.Dispose();
			}
		}
	}

	internal static class ItemShortcuts
	{
		public static Keys ToKeys(eShortcut shortcut)
		{
			string name = shortcut.ToString();
			Keys keys = Keys.None;
			foreach (string modifier in new[] { "Ctrl", "Shift", "Alt" })
			{
				if (!name.StartsWith(modifier)) continue;
				keys |= modifier == "Ctrl" ? Keys.Control : modifier == "Shift" ? Keys.Shift : Keys.Alt;
				name = name.Substring(modifier.Length);
			}
			if (name.Length == 1 && char.IsDigit(name[0])) name = "D" + name;
			return keys | (Keys)Enum.Parse(typeof(Keys), name);
		}

		// fires the first enabled item under root whose Shortcuts hold keyData
		public static bool Process(Control root, Keys keyData)
		{
			foreach (Control control in root.Controls)
			{
				IItemHost host = control as IItemHost;
				if (host != null && Process(host.HostedItems, keyData)) return true;
				if (Process(control, keyData)) return true;
			}
			return false;
		}

		static bool Process(IEnumerable items, Keys keyData)
		{
			foreach (BaseItem item in items)
			{
				ButtonItem button = item as ButtonItem;
				if (button != null && button.Enabled)
				{
					foreach (eShortcut shortcut in button.Shortcuts)
					{
						if (ToKeys(shortcut) != keyData) continue;
						button.PerformClick();
						return true;
					}
				}
				if (Process(item.SubItems, keyData)) return true;
			}
			return false;
		}
	}
}
