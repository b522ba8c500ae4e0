// DotNetBar stand-in: SuperTabControl, a strip of tab buttons (one per SuperTabItem in Tabs) over the
// SuperTabControlPanels added to it; the selected tab's AttachedControl is the one shown.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
	public class SuperTabStripSelectedTabChangedEventArgs : EventArgs
	{
	}

	public class SuperTabControl : Control, IItemHost, ISupportInitialize
	{
		readonly ToolStrip m_Strip = new ToolStrip { Dock = DockStyle.Top, GripStyle = ToolStripGripStyle.Hidden };
		int m_SelectedTabIndex;

		public SuperTabControl()
		{
			Tabs = new SubItemsCollection(this);
			Controls.Add(m_Strip);
		}

		public SuperTabControlBox ControlBox { get; } = new SuperTabControlBox();
		public bool ReorderTabsEnabled { get; set; }
		public System.Drawing.Font SelectedTabFont { get; set; }
		public System.Drawing.Font TabFont { get; set; }
		public SubItemsCollection Tabs { get; }

		public event EventHandler<SuperTabStripSelectedTabChangedEventArgs> SelectedTabChanged;

		public int SelectedTabIndex
		{
			get { return m_SelectedTabIndex; }
			set
			{
				bool changed = m_SelectedTabIndex != value;
				m_SelectedTabIndex = value;
				ShowSelected();
				if (changed) SelectedTabChanged?.Invoke(this, new SuperTabStripSelectedTabChangedEventArgs());
			}
		}

		public void BeginInit()
		{
		}

		public void EndInit()
		{
		}

		IEnumerable<BaseItem> IItemHost.HostedItems
		{
			get { foreach (BaseItem item in Tabs) yield return item; }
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
			ItemViews.Clear(m_Strip.Items);
			foreach (BaseItem item in Tabs)
			{
				ToolStripItem view = item.CreateView(false);
				view.Click += (s, e) => SelectedTabIndex = ((System.Collections.IList)Tabs).IndexOf(item);
				m_Strip.Items.Add(view);
			}
			ShowSelected();
		}

		void ShowSelected()
		{
			Control selected = null;
			for (int i = 0; i < Tabs.Count; i++)
			{
				SuperTabItem tab = (SuperTabItem)Tabs[i];
				if (i == m_SelectedTabIndex) selected = tab.AttachedControl;
				foreach (ToolStripItem view in tab.Views) ((ToolStripButton)view).Checked = i == m_SelectedTabIndex;
			}
			foreach (Control control in Controls)
			{
				if (control is SuperTabControlPanel) control.Visible = control == selected;
			}
		}

		protected override void OnControlAdded(ControlEventArgs e)
		{
			base.OnControlAdded(e);
			// the tab strip docks first so the panels fill the space below it
			m_Strip.SendToBack();
			ShowSelected();
		}
	}

	public class SuperTabControlPanel : Panel
	{
		public eDotNetBarStyle ColorSchemeStyle { get; set; }
		public SuperTabItem TabItem { get; set; }
	}
}
