/*
 * A modal dialog that lets the user choose which file types are associated with the program in
 * Windows Explorer and which are included when browsing a folder, in separate groups for standard
 * images, raw images, HDR images and movies. The constructor keeps one of the two tabs depending
 * on installer mode and fills eight check lists from the supported still-image and video formats.
 * It then restores each group's All/None/Selected choice from the shared PersistentState through
 * SetSwitch. On OK, GetSwitch turns each group's buttons back into an integer, and the
 * ProcessTypeList overloads write every listed type's check state into that same PersistentState.
 */
using System;
using System.IO;
using System.Collections.Generic;

using System.Windows.Forms;
using System.Drawing;

using System.ComponentModel;

using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;

namespace Alronor.Forms
{
	public class ImaginaAssociations : Office2007Form
	{
		private System.ComponentModel.IContainer components;
		private ButtonX m_OK;
		private ButtonX m_Cancel;
		private ToolTip m_ToolTip;
		private GroupPanel m_StandardImages;
		private CheckBoxX m_StandardImagesAll;
		private CheckBoxX m_StandardImagesSelected;
		private CheckBoxX m_StandardImagesNone;
		private GroupPanel m_Movies;
		private CheckBoxX m_MoviesNone;
		private CheckBoxX m_MoviesAll;
		private CheckBoxX m_MoviesSelected;
		private GroupPanel m_HDRImages;
		private CheckBoxX m_HDRImagesNone;
		private CheckBoxX m_HDRImagesAll;
		private CheckBoxX m_HDRImagesSelected;
		private GroupPanel m_RawImages;
		private CheckBoxX m_RawImagesNone;
		private CheckBoxX m_RawImagesAll;
		private CheckBoxX m_RawImagesSelected;
		private GroupPanel groupBox8;
		private CheckBoxX m_StandardImagesNoneB;
		private CheckBoxX m_StandardImagesAllB;
		private CheckBoxX m_StandardImagesSelectedB;
		private GroupPanel groupBox9;
		private CheckBoxX m_MoviesNoneB;
		private CheckBoxX m_MoviesAllB;
		private CheckBoxX m_MoviesSelectedB;
		private GroupPanel groupBox10;
		private CheckBoxX m_RawImagesNoneB;
		private CheckBoxX m_RawImagesAllB;
		private CheckBoxX m_RawImagesSelectedB;
		private GroupPanel groupBox11;
		private CheckBoxX m_HDRImagesNoneB;
		private CheckBoxX m_HDRImagesAllB;
		private CheckBoxX m_HDRImagesSelectedB;
		private GroupPanel groupBox4;
		private CheckedListBox checkedListBox1;
		private CheckBoxX radioButton1;
		private CheckBoxX radioButton2;
		private CheckBoxX radioButton3;
		private GroupPanel groupBox5;
		private CheckBoxX radioButton4;
		private CheckedListBox checkedListBox2;
		private CheckBoxX radioButton5;
		private CheckBoxX radioButton6;
		private GroupPanel groupBox6;
		private CheckBoxX radioButton7;
		private CheckedListBox checkedListBox3;
		private CheckBoxX radioButton8;
		private CheckBoxX radioButton9;
		private GroupPanel groupBox7;
		private CheckBoxX radioButton10;
		private CheckedListBox checkedListBox4;
		private CheckBoxX radioButton11;
		private CheckBoxX radioButton12;

		/// <summary>
		/// Supplied by the caller and edited in place. The constructor only reads it, and only
		/// m_OK_Click writes to it.
		/// </summary>
		private PersistentState m_PersistentState;
		private Color m_BackgroundColour = Color.Black;
		private PanelEx m_HelpPanel;
		private LabelX m_HelpText;
		private SuperTabControl m_TabControl;
		private SuperTabControlPanel superTabControlPanel2;
		private SuperTabItem m_SuperTabItem2;
		private SuperTabControlPanel superTabControlPanel1;
		private SuperTabItem m_SuperTabItem1;
		private ListViewEx m_SelectedMovies;
        private System.Windows.Forms.ColumnHeader columnHeader1;
		private ListViewEx m_SelectedStandard;
        private System.Windows.Forms.ColumnHeader columnHeader4;
		private ListViewEx m_SelectedRaw;
        private System.Windows.Forms.ColumnHeader columnHeader3;
		private ListViewEx m_SelectedHDR;
        private System.Windows.Forms.ColumnHeader columnHeader2;
		private ListViewEx m_SelectedStandardB;
		private ListViewEx m_SelectedHDRB;
        private System.Windows.Forms.ColumnHeader columnHeader7;
        private System.Windows.Forms.ColumnHeader columnHeader5;
		private ListViewEx m_SelectedRawB;
        private System.Windows.Forms.ColumnHeader columnHeader6;
		private ListViewEx m_SelectedMoviesB;
        private System.Windows.Forms.ColumnHeader columnHeader8;

		/// <summary>
		/// Chooses which tab is kept and which help text is shown. It also makes the browse flags
		/// copy the association flags in ProcessTypeList.
		/// </summary>
		private bool m_Installer;

		/// <summary>
		/// tabIndex is applied after one of the two tabs has been removed, so it indexes the single
		/// remaining tab; only 0 refers to an existing tab.
		/// </summary>
		public ImaginaAssociations(int tabIndex, 
								 PersistentState persistentState,
								 bool	installer)
		{
			InitializeComponent();

			RibbonPredefinedColorSchemes.ApplyOffice2007ColorTable(this);
			ImageManipulation.SetupSuperTooltips(m_ToolTip, this);

			m_Installer = installer;
			m_PersistentState = persistentState;
			// Installer mode shows only the Windows association tab, centred and on top. Cancel is
			// disabled and hidden, so OK is the only visible button that ends the dialog.
			if (installer)
			{
				StartPosition = FormStartPosition.CenterScreen;
				m_TabControl.Tabs.Remove(m_SuperTabItem2);
				TopMost = true;

				m_Cancel.Enabled = false;
				m_Cancel.Visible = false;
			}
			else
			{
				// Outside installer mode only the browsing tab remains. The association controls
				// still exist, and m_OK_Click still reads them.
				m_TabControl.Tabs.Remove(m_SuperTabItem1);
			}

			m_TabControl.SelectedTabIndex = tabIndex;
			// Called directly with null arguments to set the first help text. The handler uses
			// neither parameter.
			DoTabControlSelected(null, null);

			m_SelectedStandard.Items.Clear();
			m_SelectedRaw.Items.Clear();
			m_SelectedHDR.Items.Clear();
			m_SelectedMovies.Items.Clear();

			m_SelectedStandardB.Items.Clear();
			m_SelectedRawB.Items.Clear();
			m_SelectedHDRB.Items.Clear();
			m_SelectedMoviesB.Items.Clear();

			// Each image format yields two items with identical text: one in an association list,
			// checked from AssociateFileType, and one in a browse list, checked from
			// BrowseFileType. The text is the extension upper-cased plus " Files", so "tif"
			// becomes "TIF Files". ProcessTypeList depends on this exact suffix to recover the
			// extension.
			for (int i = 0; i < libimage.Managed.GeBitmap.NumSupportedFormats(); i++)
			{
				string type = libimage.Managed.GeBitmap.SupportedFormat(i, false);
				string displayName = type.ToUpper() + " Files";

				bool browseEnabled = m_PersistentState.BrowseFileType(type);
				bool assocEnabled = m_PersistentState.AssociateFileType(type);

				// The group is chosen by asking FileFormat about a made-up name with this
				// extension, so only the extension matters. FILE_FORMAT_RAW goes to the raw lists,
				// FILE_FORMAT_EXR goes to the HDR lists, and every other result goes to the
				// standard lists.
				string path = "test file."+type;
				libimage.Managed.GeBitmap.GeFileFormat format = libimage.Managed.GeBitmap.FileFormat(path);
				if (format == libimage.Managed.GeBitmap.GeFileFormat.FILE_FORMAT_RAW)
				{
					ListViewItem item = new ListViewItem(displayName);
					item.Checked = assocEnabled;

					m_SelectedRaw.Items.Add(item);

					item = new ListViewItem(displayName);
					item.Checked = browseEnabled;

					m_SelectedRawB.Items.Add(item);
				}
				else if (format == libimage.Managed.GeBitmap.GeFileFormat.FILE_FORMAT_EXR)
				{
					ListViewItem item = new ListViewItem(displayName);
					item.Checked = assocEnabled;

					m_SelectedHDR.Items.Add(item);

					item = new ListViewItem(displayName);
					item.Checked = browseEnabled;

					m_SelectedHDRB.Items.Add(item);
				}
				else
				{
					ListViewItem item = new ListViewItem(displayName);
					item.Checked = assocEnabled;

					m_SelectedStandard.Items.Add(item);

					item = new ListViewItem(displayName);
					item.Checked = browseEnabled;

					m_SelectedStandardB.Items.Add(item);
				}
			}
				
			// Video formats are not classified; each one goes into both movie lists with the same
			// text format.
			for (int i = 0; i < ImaginaWorkspace.NumSupportedVideoFormats(); ++i)
			{
				string type = ImaginaWorkspace.SupportedVideoFormat(i);
				string displayName = type.ToUpper() + " Files";

				bool browseEnabled = m_PersistentState.BrowseFileType(type);
				bool assocEnabled = m_PersistentState.AssociateFileType(type);

				ListViewItem item = new ListViewItem(displayName);
				item.Checked = assocEnabled;
				m_SelectedMovies.Items.Add(item);

				item = new ListViewItem(displayName);
				item.Checked = browseEnabled;
				m_SelectedMoviesB.Items.Add(item);
			}

			// Stored codes are 1 for None, 2 for Selected, and 0 or any other value for All.
			// Setting Checked raises that button's CheckedChanged handler, which sets whether the
			// group's list is enabled.
			SetSwitch(m_PersistentState.m_AssociateStandard, m_StandardImagesAll,	m_StandardImagesNone,	m_StandardImagesSelected);
			SetSwitch(m_PersistentState.m_AssociateRaw, 	 m_RawImagesAll,		m_RawImagesNone,		m_RawImagesSelected);
			SetSwitch(m_PersistentState.m_AssociateHDR,		 m_HDRImagesAll,		m_HDRImagesNone,		m_HDRImagesSelected);
			SetSwitch(m_PersistentState.m_AssociateMovies,	 m_MoviesAll,		    m_MoviesNone,			m_MoviesSelected);

			// The browse groups use the same integer encoding and the same handler pattern on the
			// B controls.
			SetSwitch(m_PersistentState.m_BrowseStandard, 	 m_StandardImagesAllB, 	m_StandardImagesNoneB, 	m_StandardImagesSelectedB);
			SetSwitch(m_PersistentState.m_BrowseRaw,  		 m_RawImagesAllB, 		m_RawImagesNoneB, 		m_RawImagesSelectedB);
			SetSwitch(m_PersistentState.m_BrowseHDR,  		 m_HDRImagesAllB, 		m_HDRImagesNoneB, 		m_HDRImagesSelectedB);
			SetSwitch(m_PersistentState.m_BrowseMovies,	 	 m_MoviesAllB, 			m_MoviesNoneB, 			m_MoviesSelectedB);

			// Without permission the four association group panels are disabled, but the browse
			// panels stay usable. In that case m_OK_Click still stores the association group
			// codes, but it writes no per-type association flags.
			if (!m_PersistentState.HasPermission())
			{
				m_StandardImages.Enabled = false;
				m_RawImages.Enabled = false;
				m_HDRImages.Enabled = false;
				m_Movies.Enabled = false;
			}
		}


		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// components owns the tooltip created in InitializeComponent, so disposing the
			// container releases it along with the form.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ImaginaAssociations));
            this.m_OK = new DevComponents.DotNetBar.ButtonX();
            this.m_Cancel = new DevComponents.DotNetBar.ButtonX();
            this.m_ToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.radioButton1 = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.radioButton2 = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.radioButton3 = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.radioButton4 = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.radioButton5 = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.radioButton6 = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.radioButton7 = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.radioButton8 = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.radioButton9 = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.radioButton10 = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.radioButton11 = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.radioButton12 = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.m_StandardImagesAll = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.m_StandardImagesSelected = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.m_StandardImagesNone = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.m_RawImagesNone = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.m_RawImagesAll = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.m_RawImagesSelected = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.m_HDRImagesNone = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.m_HDRImagesAll = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.m_HDRImagesSelected = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.m_MoviesNone = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.m_MoviesAll = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.m_MoviesSelected = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.m_StandardImagesNoneB = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.m_StandardImagesAllB = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.m_StandardImagesSelectedB = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.m_MoviesNoneB = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.m_MoviesAllB = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.m_MoviesSelectedB = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.m_RawImagesNoneB = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.m_RawImagesAllB = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.m_RawImagesSelectedB = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.m_HDRImagesNoneB = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.m_HDRImagesAllB = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.m_HDRImagesSelectedB = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.m_StandardImages = new DevComponents.DotNetBar.Controls.GroupPanel();
            this.m_SelectedStandard = new DevComponents.DotNetBar.Controls.ListViewEx();
            this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
            this.m_Movies = new DevComponents.DotNetBar.Controls.GroupPanel();
            this.m_SelectedMovies = new DevComponents.DotNetBar.Controls.ListViewEx();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.m_RawImages = new DevComponents.DotNetBar.Controls.GroupPanel();
            this.m_SelectedRaw = new DevComponents.DotNetBar.Controls.ListViewEx();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.m_HDRImages = new DevComponents.DotNetBar.Controls.GroupPanel();
            this.m_SelectedHDR = new DevComponents.DotNetBar.Controls.ListViewEx();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.groupBox8 = new DevComponents.DotNetBar.Controls.GroupPanel();
            this.m_SelectedStandardB = new DevComponents.DotNetBar.Controls.ListViewEx();
            this.columnHeader5 = new System.Windows.Forms.ColumnHeader();
            this.groupBox9 = new DevComponents.DotNetBar.Controls.GroupPanel();
            this.m_SelectedMoviesB = new DevComponents.DotNetBar.Controls.ListViewEx();
            this.columnHeader8 = new System.Windows.Forms.ColumnHeader();
            this.groupBox10 = new DevComponents.DotNetBar.Controls.GroupPanel();
            this.m_SelectedRawB = new DevComponents.DotNetBar.Controls.ListViewEx();
            this.columnHeader6 = new System.Windows.Forms.ColumnHeader();
            this.groupBox11 = new DevComponents.DotNetBar.Controls.GroupPanel();
            this.m_SelectedHDRB = new DevComponents.DotNetBar.Controls.ListViewEx();
            this.columnHeader7 = new System.Windows.Forms.ColumnHeader();
            this.groupBox4 = new DevComponents.DotNetBar.Controls.GroupPanel();
            this.checkedListBox1 = new System.Windows.Forms.CheckedListBox();
            this.groupBox5 = new DevComponents.DotNetBar.Controls.GroupPanel();
            this.checkedListBox2 = new System.Windows.Forms.CheckedListBox();
            this.groupBox6 = new DevComponents.DotNetBar.Controls.GroupPanel();
            this.checkedListBox3 = new System.Windows.Forms.CheckedListBox();
            this.groupBox7 = new DevComponents.DotNetBar.Controls.GroupPanel();
            this.checkedListBox4 = new System.Windows.Forms.CheckedListBox();
            this.m_HelpPanel = new DevComponents.DotNetBar.PanelEx();
            this.m_HelpText = new DevComponents.DotNetBar.LabelX();
            this.m_TabControl = new DevComponents.DotNetBar.SuperTabControl();
            this.superTabControlPanel1 = new DevComponents.DotNetBar.SuperTabControlPanel();
            this.m_SuperTabItem1 = new DevComponents.DotNetBar.SuperTabItem();
            this.superTabControlPanel2 = new DevComponents.DotNetBar.SuperTabControlPanel();
            this.m_SuperTabItem2 = new DevComponents.DotNetBar.SuperTabItem();
            this.m_StandardImages.SuspendLayout();
            this.m_Movies.SuspendLayout();
            this.m_RawImages.SuspendLayout();
            this.m_HDRImages.SuspendLayout();
            this.groupBox8.SuspendLayout();
            this.groupBox9.SuspendLayout();
            this.groupBox10.SuspendLayout();
            this.groupBox11.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.groupBox5.SuspendLayout();
            this.groupBox6.SuspendLayout();
            this.groupBox7.SuspendLayout();
            this.m_HelpPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_TabControl)).BeginInit();
            this.m_TabControl.SuspendLayout();
            this.superTabControlPanel1.SuspendLayout();
            this.superTabControlPanel2.SuspendLayout();
            this.SuspendLayout();
            // m_OK
            this.m_OK.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.m_OK.FocusCuesEnabled = false;
            this.m_OK.Location = new System.Drawing.Point(736, 16);
            this.m_OK.Name = "m_OK";
            this.m_OK.Size = new System.Drawing.Size(96, 24);
            this.m_OK.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.m_OK.TabIndex = 0;
            this.m_OK.Text = "OK";
            this.m_OK.Click += new System.EventHandler(this.m_OK_Click);
            // m_Cancel
            this.m_Cancel.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.m_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_Cancel.FocusCuesEnabled = false;
            this.m_Cancel.Location = new System.Drawing.Point(736, 44);
            this.m_Cancel.Name = "m_Cancel";
            this.m_Cancel.Size = new System.Drawing.Size(96, 24);
            this.m_Cancel.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.m_Cancel.TabIndex = 1;
            this.m_Cancel.Text = "Cancel";
            this.m_Cancel.Click += new System.EventHandler(this.m_Cancel_Click);
            // radioButton1
            this.radioButton1.AutoSize = true;
            this.radioButton1.BackgroundStyle.Class = "";
            this.radioButton1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.radioButton1.Location = new System.Drawing.Point(12, 40); this.radioButton1.Name = "radioButton1";
            this.radioButton1.Size = new System.Drawing.Size(49, 15);
            this.radioButton1.TabIndex = 1;
            this.radioButton1.Text = "None";
            this.m_ToolTip.SetToolTip(this.radioButton1, "Automatically determine the best method of white balance adjustment");
            // radioButton2
            this.radioButton2.AutoSize = true;
            this.radioButton2.BackgroundStyle.Class = "";
            this.radioButton2.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.radioButton2.Location = new System.Drawing.Point(12, 20); this.radioButton2.Name = "radioButton2";
            this.radioButton2.Size = new System.Drawing.Size(35, 15);
            this.radioButton2.TabIndex = 0;
            this.radioButton2.Text = "All";
            this.m_ToolTip.SetToolTip(this.radioButton2, "Automatically determine the best method of white balance adjustment");
            // radioButton3
            this.radioButton3.AutoSize = true;
            this.radioButton3.BackgroundStyle.Class = "";
            this.radioButton3.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.radioButton3.Location = new System.Drawing.Point(12, 60); this.radioButton3.Name = "radioButton3";
            this.radioButton3.Size = new System.Drawing.Size(65, 15);
            this.radioButton3.TabIndex = 2;
            this.radioButton3.Text = "Selected";
            this.m_ToolTip.SetToolTip(this.radioButton3, "Perform no white balance adjustment to the image");
            // radioButton4
            this.radioButton4.AutoSize = true;
            this.radioButton4.BackgroundStyle.Class = "";
            this.radioButton4.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.radioButton4.Location = new System.Drawing.Point(12, 40); this.radioButton4.Name = "radioButton4";
            this.radioButton4.Size = new System.Drawing.Size(49, 15);
            this.radioButton4.TabIndex = 1;
            this.radioButton4.Text = "None";
            this.m_ToolTip.SetToolTip(this.radioButton4, "Automatically determine the best method of white balance adjustment");
            // radioButton5
            this.radioButton5.AutoSize = true;
            this.radioButton5.BackgroundStyle.Class = "";
            this.radioButton5.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.radioButton5.Location = new System.Drawing.Point(12, 20); this.radioButton5.Name = "radioButton5";
            this.radioButton5.Size = new System.Drawing.Size(35, 15);
            this.radioButton5.TabIndex = 0;
            this.radioButton5.Text = "All";
            this.m_ToolTip.SetToolTip(this.radioButton5, "Automatically determine the best method of white balance adjustment");
            // radioButton6
            this.radioButton6.AutoSize = true;
            this.radioButton6.BackgroundStyle.Class = "";
            this.radioButton6.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.radioButton6.Location = new System.Drawing.Point(12, 60); this.radioButton6.Name = "radioButton6";
            this.radioButton6.Size = new System.Drawing.Size(65, 15);
            this.radioButton6.TabIndex = 2;
            this.radioButton6.Text = "Selected";
            this.m_ToolTip.SetToolTip(this.radioButton6, "Perform no white balance adjustment to the image");
            // radioButton7
            this.radioButton7.AutoSize = true;
            this.radioButton7.BackgroundStyle.Class = "";
            this.radioButton7.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.radioButton7.Location = new System.Drawing.Point(12, 40); this.radioButton7.Name = "radioButton7";
            this.radioButton7.Size = new System.Drawing.Size(49, 15);
            this.radioButton7.TabIndex = 1;
            this.radioButton7.Text = "None";
            this.m_ToolTip.SetToolTip(this.radioButton7, "Automatically determine the best method of white balance adjustment");
            // radioButton8
            this.radioButton8.AutoSize = true;
            this.radioButton8.BackgroundStyle.Class = "";
            this.radioButton8.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.radioButton8.Location = new System.Drawing.Point(12, 20); this.radioButton8.Name = "radioButton8";
            this.radioButton8.Size = new System.Drawing.Size(35, 15);
            this.radioButton8.TabIndex = 0;
            this.radioButton8.Text = "All";
            this.m_ToolTip.SetToolTip(this.radioButton8, "Automatically determine the best method of white balance adjustment");
            // radioButton9
            this.radioButton9.AutoSize = true;
            this.radioButton9.BackgroundStyle.Class = "";
            this.radioButton9.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.radioButton9.Location = new System.Drawing.Point(12, 60); this.radioButton9.Name = "radioButton9";
            this.radioButton9.Size = new System.Drawing.Size(65, 15);
            this.radioButton9.TabIndex = 2;
            this.radioButton9.Text = "Selected";
            this.m_ToolTip.SetToolTip(this.radioButton9, "Perform no white balance adjustment to the image");
            // radioButton10
            this.radioButton10.AutoSize = true;
            this.radioButton10.BackgroundStyle.Class = "";
            this.radioButton10.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.radioButton10.Location = new System.Drawing.Point(12, 40); this.radioButton10.Name = "radioButton10";
            this.radioButton10.Size = new System.Drawing.Size(49, 15);
            this.radioButton10.TabIndex = 1;
            this.radioButton10.Text = "None";
            this.m_ToolTip.SetToolTip(this.radioButton10, "Automatically determine the best method of white balance adjustment");
            // radioButton11
            this.radioButton11.AutoSize = true;
            this.radioButton11.BackgroundStyle.Class = "";
            this.radioButton11.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.radioButton11.Location = new System.Drawing.Point(12, 20); this.radioButton11.Name = "radioButton11";
            this.radioButton11.Size = new System.Drawing.Size(35, 15);
            this.radioButton11.TabIndex = 0;
            this.radioButton11.Text = "All";
            this.m_ToolTip.SetToolTip(this.radioButton11, "Automatically determine the best method of white balance adjustment");
            // radioButton12
            this.radioButton12.AutoSize = true;
            this.radioButton12.BackgroundStyle.Class = "";
            this.radioButton12.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.radioButton12.Location = new System.Drawing.Point(12, 60); this.radioButton12.Name = "radioButton12";
            this.radioButton12.Size = new System.Drawing.Size(65, 15);
            this.radioButton12.TabIndex = 2;
            this.radioButton12.Text = "Selected";
            this.m_ToolTip.SetToolTip(this.radioButton12, "Perform no white balance adjustment to the image");
            // m_StandardImagesAll
            this.m_StandardImagesAll.AutoSize = true;
            this.m_StandardImagesAll.BackColor = System.Drawing.Color.Transparent;
            this.m_StandardImagesAll.BackgroundStyle.Class = "";
            this.m_StandardImagesAll.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.m_StandardImagesAll.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.RadioButton;
            this.m_StandardImagesAll.FocusCuesEnabled = false;
            this.m_StandardImagesAll.Location = new System.Drawing.Point(8, 8);
            this.m_StandardImagesAll.Name = "m_StandardImagesAll";
            this.m_StandardImagesAll.Size = new System.Drawing.Size(35, 15);
            this.m_StandardImagesAll.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.m_StandardImagesAll.TabIndex = 0;
            this.m_StandardImagesAll.Text = "All";
            this.m_StandardImagesAll.CheckedChanged += new System.EventHandler(this.m_StandardImagesAll_CheckedChanged);
            // m_StandardImagesSelected
            this.m_StandardImagesSelected.AutoSize = true;
            this.m_StandardImagesSelected.BackColor = System.Drawing.Color.Transparent;
            this.m_StandardImagesSelected.BackgroundStyle.Class = "";
            this.m_StandardImagesSelected.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.m_StandardImagesSelected.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.RadioButton;
            this.m_StandardImagesSelected.FocusCuesEnabled = false;
            this.m_StandardImagesSelected.Location = new System.Drawing.Point(8, 45);
            this.m_StandardImagesSelected.Name = "m_StandardImagesSelected";
            this.m_StandardImagesSelected.Size = new System.Drawing.Size(65, 15);
            this.m_StandardImagesSelected.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.m_StandardImagesSelected.TabIndex = 2;
            this.m_StandardImagesSelected.Text = "Selected";
            this.m_StandardImagesSelected.CheckedChanged += new System.EventHandler(this.m_StandardImagesSelected_CheckedChanged);
            // m_StandardImagesNone
            this.m_StandardImagesNone.AutoSize = true;
            this.m_StandardImagesNone.BackColor = System.Drawing.Color.Transparent;
            this.m_StandardImagesNone.BackgroundStyle.Class = "";
            this.m_StandardImagesNone.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.m_StandardImagesNone.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.RadioButton;
            this.m_StandardImagesNone.FocusCuesEnabled = false;
            this.m_StandardImagesNone.Location = new System.Drawing.Point(8, 26);
            this.m_StandardImagesNone.Name = "m_StandardImagesNone";
            this.m_StandardImagesNone.Size = new System.Drawing.Size(49, 15);
            this.m_StandardImagesNone.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.m_StandardImagesNone.TabIndex = 1;
            this.m_StandardImagesNone.Text = "None";
            this.m_StandardImagesNone.CheckedChanged += new System.EventHandler(this.m_StandardImagesNone_CheckedChanged);
            // m_RawImagesNone
            this.m_RawImagesNone.AutoSize = true;
            this.m_RawImagesNone.BackColor = System.Drawing.Color.Transparent;
            this.m_RawImagesNone.BackgroundStyle.Class = "";
            this.m_RawImagesNone.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.m_RawImagesNone.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.RadioButton;
            this.m_RawImagesNone.FocusCuesEnabled = false;
            this.m_RawImagesNone.Location = new System.Drawing.Point(8, 26);
            this.m_RawImagesNone.Name = "m_RawImagesNone";
            this.m_RawImagesNone.Size = new System.Drawing.Size(49, 15);
            this.m_RawImagesNone.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.m_RawImagesNone.TabIndex = 1;
            this.m_RawImagesNone.Text = "None";
            this.m_RawImagesNone.CheckedChanged += new System.EventHandler(this.m_RawImagesNone_CheckedChanged);
            // m_RawImagesAll
            this.m_RawImagesAll.AutoSize = true;
            this.m_RawImagesAll.BackColor = System.Drawing.Color.Transparent;
            this.m_RawImagesAll.BackgroundStyle.Class = "";
            this.m_RawImagesAll.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.m_RawImagesAll.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.RadioButton;
            this.m_RawImagesAll.FocusCuesEnabled = false;
            this.m_RawImagesAll.Location = new System.Drawing.Point(8, 8);
            this.m_RawImagesAll.Name = "m_RawImagesAll";
            this.m_RawImagesAll.Size = new System.Drawing.Size(35, 15);
            this.m_RawImagesAll.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.m_RawImagesAll.TabIndex = 0;
            this.m_RawImagesAll.Text = "All";
            this.m_RawImagesAll.CheckedChanged += new System.EventHandler(this.m_RawImagesAll_CheckedChanged);
            // m_RawImagesSelected
            this.m_RawImagesSelected.AutoSize = true;
            this.m_RawImagesSelected.BackColor = System.Drawing.Color.Transparent;
            this.m_RawImagesSelected.BackgroundStyle.Class = "";
            this.m_RawImagesSelected.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.m_RawImagesSelected.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.RadioButton;
            this.m_RawImagesSelected.FocusCuesEnabled = false;
            this.m_RawImagesSelected.Location = new System.Drawing.Point(8, 45);
            this.m_RawImagesSelected.Name = "m_RawImagesSelected";
            this.m_RawImagesSelected.Size = new System.Drawing.Size(65, 15);
            this.m_RawImagesSelected.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.m_RawImagesSelected.TabIndex = 2;
            this.m_RawImagesSelected.Text = "Selected";
            this.m_RawImagesSelected.CheckedChanged += new System.EventHandler(this.m_RawImagesSelected_CheckedChanged);
            // m_HDRImagesNone
            this.m_HDRImagesNone.AutoSize = true;
            this.m_HDRImagesNone.BackColor = System.Drawing.Color.Transparent;
            this.m_HDRImagesNone.BackgroundStyle.Class = "";
            this.m_HDRImagesNone.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.m_HDRImagesNone.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.RadioButton;
            this.m_HDRImagesNone.FocusCuesEnabled = false;
            this.m_HDRImagesNone.Location = new System.Drawing.Point(8, 26);
            this.m_HDRImagesNone.Name = "m_HDRImagesNone";
            this.m_HDRImagesNone.Size = new System.Drawing.Size(49, 15);
            this.m_HDRImagesNone.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.m_HDRImagesNone.TabIndex = 1;
            this.m_HDRImagesNone.Text = "None";
            this.m_HDRImagesNone.CheckedChanged += new System.EventHandler(this.m_HDRImagesNone_CheckedChanged);
            // m_HDRImagesAll
            this.m_HDRImagesAll.AutoSize = true;
            this.m_HDRImagesAll.BackColor = System.Drawing.Color.Transparent;
            this.m_HDRImagesAll.BackgroundStyle.Class = "";
            this.m_HDRImagesAll.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.m_HDRImagesAll.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.RadioButton;
            this.m_HDRImagesAll.FocusCuesEnabled = false;
            this.m_HDRImagesAll.Location = new System.Drawing.Point(8, 8);
            this.m_HDRImagesAll.Name = "m_HDRImagesAll";
            this.m_HDRImagesAll.Size = new System.Drawing.Size(35, 15);
            this.m_HDRImagesAll.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.m_HDRImagesAll.TabIndex = 0;
            this.m_HDRImagesAll.Text = "All";
            this.m_HDRImagesAll.CheckedChanged += new System.EventHandler(this.m_HDRImagesAll_CheckedChanged);
            // m_HDRImagesSelected
            this.m_HDRImagesSelected.AutoSize = true;
            this.m_HDRImagesSelected.BackColor = System.Drawing.Color.Transparent;
            this.m_HDRImagesSelected.BackgroundStyle.Class = "";
            this.m_HDRImagesSelected.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.m_HDRImagesSelected.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.RadioButton;
            this.m_HDRImagesSelected.FocusCuesEnabled = false;
            this.m_HDRImagesSelected.Location = new System.Drawing.Point(8, 45);
            this.m_HDRImagesSelected.Name = "m_HDRImagesSelected";
            this.m_HDRImagesSelected.Size = new System.Drawing.Size(65, 15);
            this.m_HDRImagesSelected.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.m_HDRImagesSelected.TabIndex = 2;
            this.m_HDRImagesSelected.Text = "Selected";
            this.m_HDRImagesSelected.CheckedChanged += new System.EventHandler(this.m_HDRImagesSelected_CheckedChanged);
            // m_MoviesNone
            this.m_MoviesNone.AutoSize = true;
            this.m_MoviesNone.BackColor = System.Drawing.Color.Transparent;
            this.m_MoviesNone.BackgroundStyle.Class = "";
            this.m_MoviesNone.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.m_MoviesNone.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.RadioButton;
            this.m_MoviesNone.FocusCuesEnabled = false;
            this.m_MoviesNone.Location = new System.Drawing.Point(8, 26);
            this.m_MoviesNone.Name = "m_MoviesNone";
            this.m_MoviesNone.Size = new System.Drawing.Size(49, 15);
            this.m_MoviesNone.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.m_MoviesNone.TabIndex = 1;
            this.m_MoviesNone.Text = "None";
            this.m_MoviesNone.CheckedChanged += new System.EventHandler(this.m_MoviesNone_CheckedChanged);
            // m_MoviesAll
            this.m_MoviesAll.AutoSize = true;
            this.m_MoviesAll.BackColor = System.Drawing.Color.Transparent;
            this.m_MoviesAll.BackgroundStyle.Class = "";
            this.m_MoviesAll.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.m_MoviesAll.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.RadioButton;
            this.m_MoviesAll.FocusCuesEnabled = false;
            this.m_MoviesAll.Location = new System.Drawing.Point(8, 8);
            this.m_MoviesAll.Name = "m_MoviesAll";
            this.m_MoviesAll.Size = new System.Drawing.Size(35, 15);
            this.m_MoviesAll.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.m_MoviesAll.TabIndex = 0;
            this.m_MoviesAll.Text = "All";
            this.m_MoviesAll.CheckedChanged += new System.EventHandler(this.m_MoviesAll_CheckedChanged);
            // m_MoviesSelected
            this.m_MoviesSelected.AutoSize = true;
            this.m_MoviesSelected.BackColor = System.Drawing.Color.Transparent;
            this.m_MoviesSelected.BackgroundStyle.Class = "";
            this.m_MoviesSelected.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.m_MoviesSelected.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.RadioButton;
            this.m_MoviesSelected.FocusCuesEnabled = false;
            this.m_MoviesSelected.Location = new System.Drawing.Point(8, 45);
            this.m_MoviesSelected.Name = "m_MoviesSelected";
            this.m_MoviesSelected.Size = new System.Drawing.Size(65, 15);
            this.m_MoviesSelected.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.m_MoviesSelected.TabIndex = 2;
            this.m_MoviesSelected.Text = "Selected";
            this.m_MoviesSelected.CheckedChanged += new System.EventHandler(this.m_MoviesSelected_CheckedChanged);
            // m_StandardImagesNoneB
            this.m_StandardImagesNoneB.AutoSize = true;
            this.m_StandardImagesNoneB.BackColor = System.Drawing.Color.Transparent;
            this.m_StandardImagesNoneB.BackgroundStyle.Class = "";
            this.m_StandardImagesNoneB.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.m_StandardImagesNoneB.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.RadioButton;
            this.m_StandardImagesNoneB.FocusCuesEnabled = false;
            this.m_StandardImagesNoneB.Location = new System.Drawing.Point(8, 26);
            this.m_StandardImagesNoneB.Name = "m_StandardImagesNoneB";
            this.m_StandardImagesNoneB.Size = new System.Drawing.Size(49, 15);
            this.m_StandardImagesNoneB.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.m_StandardImagesNoneB.TabIndex = 1;
            this.m_StandardImagesNoneB.Text = "None";
            this.m_StandardImagesNoneB.CheckedChanged += new System.EventHandler(this.m_StandardImagesNoneB_CheckedChanged);
            // m_StandardImagesAllB
            this.m_StandardImagesAllB.AutoSize = true;
            this.m_StandardImagesAllB.BackColor = System.Drawing.Color.Transparent;
            this.m_StandardImagesAllB.BackgroundStyle.Class = "";
            this.m_StandardImagesAllB.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.m_StandardImagesAllB.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.RadioButton;
            this.m_StandardImagesAllB.FocusCuesEnabled = false;
            this.m_StandardImagesAllB.Location = new System.Drawing.Point(8, 8);
            this.m_StandardImagesAllB.Name = "m_StandardImagesAllB";
            this.m_StandardImagesAllB.Size = new System.Drawing.Size(35, 15);
            this.m_StandardImagesAllB.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.m_StandardImagesAllB.TabIndex = 0;
            this.m_StandardImagesAllB.Text = "All";
            this.m_StandardImagesAllB.CheckedChanged += new System.EventHandler(this.m_StandardImagesAllB_CheckedChanged);
            // m_StandardImagesSelectedB
            this.m_StandardImagesSelectedB.AutoSize = true;
            this.m_StandardImagesSelectedB.BackColor = System.Drawing.Color.Transparent;
            this.m_StandardImagesSelectedB.BackgroundStyle.Class = "";
            this.m_StandardImagesSelectedB.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.m_StandardImagesSelectedB.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.RadioButton;
            this.m_StandardImagesSelectedB.FocusCuesEnabled = false;
            this.m_StandardImagesSelectedB.Location = new System.Drawing.Point(8, 45);
            this.m_StandardImagesSelectedB.Name = "m_StandardImagesSelectedB";
            this.m_StandardImagesSelectedB.Size = new System.Drawing.Size(65, 15);
            this.m_StandardImagesSelectedB.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.m_StandardImagesSelectedB.TabIndex = 2;
            this.m_StandardImagesSelectedB.Text = "Selected";
            this.m_StandardImagesSelectedB.CheckedChanged += new System.EventHandler(this.m_StandardImagesSelectedB_CheckedChanged);
            // m_MoviesNoneB
            this.m_MoviesNoneB.AutoSize = true;
            this.m_MoviesNoneB.BackColor = System.Drawing.Color.Transparent;
            this.m_MoviesNoneB.BackgroundStyle.Class = "";
            this.m_MoviesNoneB.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.m_MoviesNoneB.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.RadioButton;
            this.m_MoviesNoneB.FocusCuesEnabled = false;
            this.m_MoviesNoneB.Location = new System.Drawing.Point(8, 26);
            this.m_MoviesNoneB.Name = "m_MoviesNoneB";
            this.m_MoviesNoneB.Size = new System.Drawing.Size(49, 15);
            this.m_MoviesNoneB.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.m_MoviesNoneB.TabIndex = 1;
            this.m_MoviesNoneB.Text = "None";
            this.m_MoviesNoneB.CheckedChanged += new System.EventHandler(this.m_MoviesNoneB_CheckedChanged);
            // m_MoviesAllB
            this.m_MoviesAllB.AutoSize = true;
            this.m_MoviesAllB.BackColor = System.Drawing.Color.Transparent;
            this.m_MoviesAllB.BackgroundStyle.Class = "";
            this.m_MoviesAllB.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.m_MoviesAllB.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.RadioButton;
            this.m_MoviesAllB.FocusCuesEnabled = false;
            this.m_MoviesAllB.Location = new System.Drawing.Point(8, 8);
            this.m_MoviesAllB.Name = "m_MoviesAllB";
            this.m_MoviesAllB.Size = new System.Drawing.Size(35, 15);
            this.m_MoviesAllB.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.m_MoviesAllB.TabIndex = 0;
            this.m_MoviesAllB.Text = "All";
            this.m_MoviesAllB.CheckedChanged += new System.EventHandler(this.m_MoviesAllB_CheckedChanged);
            // m_MoviesSelectedB
            this.m_MoviesSelectedB.AutoSize = true;
            this.m_MoviesSelectedB.BackColor = System.Drawing.Color.Transparent;
            this.m_MoviesSelectedB.BackgroundStyle.Class = "";
            this.m_MoviesSelectedB.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.m_MoviesSelectedB.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.RadioButton;
            this.m_MoviesSelectedB.FocusCuesEnabled = false;
            this.m_MoviesSelectedB.Location = new System.Drawing.Point(8, 45);
            this.m_MoviesSelectedB.Name = "m_MoviesSelectedB";
            this.m_MoviesSelectedB.Size = new System.Drawing.Size(65, 15);
            this.m_MoviesSelectedB.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.m_MoviesSelectedB.TabIndex = 2;
            this.m_MoviesSelectedB.Text = "Selected";
            this.m_MoviesSelectedB.CheckedChanged += new System.EventHandler(this.m_MoviesSelectedB_CheckedChanged);
            // m_RawImagesNoneB
            this.m_RawImagesNoneB.AutoSize = true;
            this.m_RawImagesNoneB.BackColor = System.Drawing.Color.Transparent;
            this.m_RawImagesNoneB.BackgroundStyle.Class = "";
            this.m_RawImagesNoneB.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.m_RawImagesNoneB.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.RadioButton;
            this.m_RawImagesNoneB.FocusCuesEnabled = false;
            this.m_RawImagesNoneB.Location = new System.Drawing.Point(8, 26);
            this.m_RawImagesNoneB.Name = "m_RawImagesNoneB";
            this.m_RawImagesNoneB.Size = new System.Drawing.Size(49, 15);
            this.m_RawImagesNoneB.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.m_RawImagesNoneB.TabIndex = 1;
            this.m_RawImagesNoneB.Text = "None";
            this.m_RawImagesNoneB.CheckedChanged += new System.EventHandler(this.m_RawImagesNoneB_CheckedChanged);
            // m_RawImagesAllB
            this.m_RawImagesAllB.AutoSize = true;
            this.m_RawImagesAllB.BackColor = System.Drawing.Color.Transparent;
            this.m_RawImagesAllB.BackgroundStyle.Class = "";
            this.m_RawImagesAllB.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.m_RawImagesAllB.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.RadioButton;
            this.m_RawImagesAllB.FocusCuesEnabled = false;
            this.m_RawImagesAllB.Location = new System.Drawing.Point(8, 8);
            this.m_RawImagesAllB.Name = "m_RawImagesAllB";
            this.m_RawImagesAllB.Size = new System.Drawing.Size(35, 15);
            this.m_RawImagesAllB.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.m_RawImagesAllB.TabIndex = 0;
            this.m_RawImagesAllB.Text = "All";
            this.m_RawImagesAllB.CheckedChanged += new System.EventHandler(this.m_RawImagesAllB_CheckedChanged);
            // m_RawImagesSelectedB
            this.m_RawImagesSelectedB.AutoSize = true;
            this.m_RawImagesSelectedB.BackColor = System.Drawing.Color.Transparent;
            this.m_RawImagesSelectedB.BackgroundStyle.Class = "";
            this.m_RawImagesSelectedB.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.m_RawImagesSelectedB.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.RadioButton;
            this.m_RawImagesSelectedB.FocusCuesEnabled = false;
            this.m_RawImagesSelectedB.Location = new System.Drawing.Point(8, 45);
            this.m_RawImagesSelectedB.Name = "m_RawImagesSelectedB";
            this.m_RawImagesSelectedB.Size = new System.Drawing.Size(65, 15);
            this.m_RawImagesSelectedB.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.m_RawImagesSelectedB.TabIndex = 2;
            this.m_RawImagesSelectedB.Text = "Selected";
            this.m_RawImagesSelectedB.CheckedChanged += new System.EventHandler(this.m_RawImagesSelectedB_CheckedChanged);
            // m_HDRImagesNoneB
            this.m_HDRImagesNoneB.AutoSize = true;
            this.m_HDRImagesNoneB.BackColor = System.Drawing.Color.Transparent;
            this.m_HDRImagesNoneB.BackgroundStyle.Class = "";
            this.m_HDRImagesNoneB.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.m_HDRImagesNoneB.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.RadioButton;
            this.m_HDRImagesNoneB.FocusCuesEnabled = false;
            this.m_HDRImagesNoneB.Location = new System.Drawing.Point(8, 26);
            this.m_HDRImagesNoneB.Name = "m_HDRImagesNoneB";
            this.m_HDRImagesNoneB.Size = new System.Drawing.Size(49, 15);
            this.m_HDRImagesNoneB.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.m_HDRImagesNoneB.TabIndex = 1;
            this.m_HDRImagesNoneB.Text = "None";
            this.m_HDRImagesNoneB.CheckedChanged += new System.EventHandler(this.m_HDRImagesNoneB_CheckedChanged);
            // m_HDRImagesAllB
            this.m_HDRImagesAllB.AutoSize = true;
            this.m_HDRImagesAllB.BackColor = System.Drawing.Color.Transparent;
            this.m_HDRImagesAllB.BackgroundStyle.Class = "";
            this.m_HDRImagesAllB.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.m_HDRImagesAllB.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.RadioButton;
            this.m_HDRImagesAllB.FocusCuesEnabled = false;
            this.m_HDRImagesAllB.Location = new System.Drawing.Point(8, 8);
            this.m_HDRImagesAllB.Name = "m_HDRImagesAllB";
            this.m_HDRImagesAllB.Size = new System.Drawing.Size(35, 15);
            this.m_HDRImagesAllB.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.m_HDRImagesAllB.TabIndex = 0;
            this.m_HDRImagesAllB.Text = "All";
            this.m_HDRImagesAllB.CheckedChanged += new System.EventHandler(this.m_HDRImagesAllB_CheckedChanged);
            // m_HDRImagesSelectedB
            this.m_HDRImagesSelectedB.AutoSize = true;
            this.m_HDRImagesSelectedB.BackColor = System.Drawing.Color.Transparent;
            this.m_HDRImagesSelectedB.BackgroundStyle.Class = "";
            this.m_HDRImagesSelectedB.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.m_HDRImagesSelectedB.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.RadioButton;
            this.m_HDRImagesSelectedB.FocusCuesEnabled = false;
            this.m_HDRImagesSelectedB.Location = new System.Drawing.Point(8, 45);
            this.m_HDRImagesSelectedB.Name = "m_HDRImagesSelectedB";
            this.m_HDRImagesSelectedB.Size = new System.Drawing.Size(65, 15);
            this.m_HDRImagesSelectedB.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.m_HDRImagesSelectedB.TabIndex = 2;
            this.m_HDRImagesSelectedB.Text = "Selected";
            this.m_HDRImagesSelectedB.CheckedChanged += new System.EventHandler(this.m_HDRImagesSelectedB_CheckedChanged);
            // m_StandardImages
            this.m_StandardImages.BackColor = System.Drawing.Color.Transparent;
            this.m_StandardImages.CanvasColor = System.Drawing.SystemColors.Control;
            this.m_StandardImages.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.m_StandardImages.Controls.Add(this.m_SelectedStandard);
            this.m_StandardImages.Controls.Add(this.m_StandardImagesNone);
            this.m_StandardImages.Controls.Add(this.m_StandardImagesAll);
            this.m_StandardImages.Controls.Add(this.m_StandardImagesSelected);
            this.m_StandardImages.Location = new System.Drawing.Point(13, 13);
            this.m_StandardImages.Name = "m_StandardImages";
            this.m_StandardImages.Size = new System.Drawing.Size(160, 292);
            this.m_StandardImages.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.m_StandardImages.Style.BackColorGradientAngle = 90;
            this.m_StandardImages.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.m_StandardImages.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.m_StandardImages.Style.BorderBottomWidth = 1;
            this.m_StandardImages.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.m_StandardImages.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.m_StandardImages.Style.BorderLeftWidth = 1;
            this.m_StandardImages.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.m_StandardImages.Style.BorderRightWidth = 1;
            this.m_StandardImages.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.m_StandardImages.Style.BorderTopWidth = 1;
            this.m_StandardImages.Style.Class = "";
            this.m_StandardImages.Style.CornerDiameter = 4;
            this.m_StandardImages.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.m_StandardImages.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
            this.m_StandardImages.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.m_StandardImages.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
            this.m_StandardImages.StyleMouseDown.Class = "";
            this.m_StandardImages.StyleMouseDown.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.m_StandardImages.StyleMouseOver.Class = "";
            this.m_StandardImages.StyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.m_StandardImages.TabIndex = 0;
            this.m_StandardImages.Text = "Standard Images";
            // m_SelectedStandard
            this.m_SelectedStandard.Border.Class = "ListViewBorder";
            this.m_SelectedStandard.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.m_SelectedStandard.CheckBoxes = true;
            this.m_SelectedStandard.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader4});
            this.m_SelectedStandard.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.m_SelectedStandard.Location = new System.Drawing.Point(24, 68);
            this.m_SelectedStandard.MultiSelect = false;
            this.m_SelectedStandard.Name = "m_SelectedStandard";
            this.m_SelectedStandard.Size = new System.Drawing.Size(120, 196);
            this.m_SelectedStandard.TabIndex = 4;
            this.m_SelectedStandard.UseCompatibleStateImageBehavior = false;
            this.m_SelectedStandard.View = System.Windows.Forms.View.Details;
            // columnHeader4
            this.columnHeader4.Text = "";
            this.columnHeader4.Width = 100;
            // m_Movies
            this.m_Movies.BackColor = System.Drawing.Color.Transparent;
            this.m_Movies.CanvasColor = System.Drawing.SystemColors.Control;
            this.m_Movies.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.m_Movies.Controls.Add(this.m_SelectedMovies);
            this.m_Movies.Controls.Add(this.m_MoviesNone);
            this.m_Movies.Controls.Add(this.m_MoviesAll);
            this.m_Movies.Controls.Add(this.m_MoviesSelected);
            this.m_Movies.Location = new System.Drawing.Point(529, 13);
            this.m_Movies.Name = "m_Movies";
            this.m_Movies.Size = new System.Drawing.Size(160, 292);
            this.m_Movies.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.m_Movies.Style.BackColorGradientAngle = 90;
            this.m_Movies.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.m_Movies.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.m_Movies.Style.BorderBottomWidth = 1;
            this.m_Movies.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.m_Movies.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.m_Movies.Style.BorderLeftWidth = 1;
            this.m_Movies.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.m_Movies.Style.BorderRightWidth = 1;
            this.m_Movies.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.m_Movies.Style.BorderTopWidth = 1;
            this.m_Movies.Style.Class = "";
            this.m_Movies.Style.CornerDiameter = 4;
            this.m_Movies.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.m_Movies.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
            this.m_Movies.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.m_Movies.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
            this.m_Movies.StyleMouseDown.Class = "";
            this.m_Movies.StyleMouseDown.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.m_Movies.StyleMouseOver.Class = "";
            this.m_Movies.StyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.m_Movies.TabIndex = 3;
            this.m_Movies.Text = "Movies";
            // m_SelectedMovies
            this.m_SelectedMovies.Border.Class = "ListViewBorder";
            this.m_SelectedMovies.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.m_SelectedMovies.CheckBoxes = true;
            this.m_SelectedMovies.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1});
            this.m_SelectedMovies.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.m_SelectedMovies.Location = new System.Drawing.Point(24, 68);
            this.m_SelectedMovies.MultiSelect = false;
            this.m_SelectedMovies.Name = "m_SelectedMovies";
            this.m_SelectedMovies.Size = new System.Drawing.Size(120, 196);
            this.m_SelectedMovies.TabIndex = 3;
            this.m_SelectedMovies.UseCompatibleStateImageBehavior = false;
            this.m_SelectedMovies.View = System.Windows.Forms.View.Details;
            // columnHeader1
            this.columnHeader1.Text = "";
            this.columnHeader1.Width = 100;
            // m_RawImages
            this.m_RawImages.BackColor = System.Drawing.Color.Transparent;
            this.m_RawImages.CanvasColor = System.Drawing.SystemColors.Control;
            this.m_RawImages.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.m_RawImages.Controls.Add(this.m_SelectedRaw);
            this.m_RawImages.Controls.Add(this.m_RawImagesNone);
            this.m_RawImages.Controls.Add(this.m_RawImagesAll);
            this.m_RawImages.Controls.Add(this.m_RawImagesSelected);
            this.m_RawImages.Location = new System.Drawing.Point(185, 13);
            this.m_RawImages.Name = "m_RawImages";
            this.m_RawImages.Size = new System.Drawing.Size(160, 292);
            this.m_RawImages.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.m_RawImages.Style.BackColorGradientAngle = 90;
            this.m_RawImages.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.m_RawImages.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.m_RawImages.Style.BorderBottomWidth = 1;
            this.m_RawImages.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.m_RawImages.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.m_RawImages.Style.BorderLeftWidth = 1;
            this.m_RawImages.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.m_RawImages.Style.BorderRightWidth = 1;
            this.m_RawImages.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.m_RawImages.Style.BorderTopWidth = 1;
            this.m_RawImages.Style.Class = "";
            this.m_RawImages.Style.CornerDiameter = 4;
            this.m_RawImages.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.m_RawImages.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
            this.m_RawImages.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.m_RawImages.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
            this.m_RawImages.StyleMouseDown.Class = "";
            this.m_RawImages.StyleMouseDown.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.m_RawImages.StyleMouseOver.Class = "";
            this.m_RawImages.StyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.m_RawImages.TabIndex = 1;
            this.m_RawImages.Text = "Raw Images";
            // m_SelectedRaw
            this.m_SelectedRaw.Border.Class = "ListViewBorder";
            this.m_SelectedRaw.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.m_SelectedRaw.CheckBoxes = true;
            this.m_SelectedRaw.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader3});
            this.m_SelectedRaw.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.m_SelectedRaw.Location = new System.Drawing.Point(24, 68);
            this.m_SelectedRaw.MultiSelect = false;
            this.m_SelectedRaw.Name = "m_SelectedRaw";
            this.m_SelectedRaw.Size = new System.Drawing.Size(120, 196);
            this.m_SelectedRaw.TabIndex = 4;
            this.m_SelectedRaw.UseCompatibleStateImageBehavior = false;
            this.m_SelectedRaw.View = System.Windows.Forms.View.Details;
            // columnHeader3
            this.columnHeader3.Text = "";
            this.columnHeader3.Width = 100;
            // m_HDRImages
            this.m_HDRImages.BackColor = System.Drawing.Color.Transparent;
            this.m_HDRImages.CanvasColor = System.Drawing.SystemColors.Control;
            this.m_HDRImages.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.m_HDRImages.Controls.Add(this.m_SelectedHDR);
            this.m_HDRImages.Controls.Add(this.m_HDRImagesNone);
            this.m_HDRImages.Controls.Add(this.m_HDRImagesAll);
            this.m_HDRImages.Controls.Add(this.m_HDRImagesSelected);
            this.m_HDRImages.Location = new System.Drawing.Point(357, 13);
            this.m_HDRImages.Name = "m_HDRImages";
            this.m_HDRImages.Size = new System.Drawing.Size(160, 292);
            this.m_HDRImages.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.m_HDRImages.Style.BackColorGradientAngle = 90;
            this.m_HDRImages.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.m_HDRImages.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.m_HDRImages.Style.BorderBottomWidth = 1;
            this.m_HDRImages.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.m_HDRImages.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.m_HDRImages.Style.BorderLeftWidth = 1;
            this.m_HDRImages.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.m_HDRImages.Style.BorderRightWidth = 1;
            this.m_HDRImages.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.m_HDRImages.Style.BorderTopWidth = 1;
            this.m_HDRImages.Style.Class = "";
            this.m_HDRImages.Style.CornerDiameter = 4;
            this.m_HDRImages.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.m_HDRImages.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
            this.m_HDRImages.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.m_HDRImages.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
            this.m_HDRImages.StyleMouseDown.Class = "";
            this.m_HDRImages.StyleMouseDown.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.m_HDRImages.StyleMouseOver.Class = "";
            this.m_HDRImages.StyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.m_HDRImages.TabIndex = 2;
            this.m_HDRImages.Text = "HDR Images";
            // m_SelectedHDR
            this.m_SelectedHDR.Border.Class = "ListViewBorder";
            this.m_SelectedHDR.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.m_SelectedHDR.CheckBoxes = true;
            this.m_SelectedHDR.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader2});
            this.m_SelectedHDR.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.m_SelectedHDR.Location = new System.Drawing.Point(24, 68);
            this.m_SelectedHDR.MultiSelect = false;
            this.m_SelectedHDR.Name = "m_SelectedHDR";
            this.m_SelectedHDR.Size = new System.Drawing.Size(120, 196);
            this.m_SelectedHDR.TabIndex = 4;
            this.m_SelectedHDR.UseCompatibleStateImageBehavior = false;
            this.m_SelectedHDR.View = System.Windows.Forms.View.Details;
            // columnHeader2
            this.columnHeader2.Text = "";
            this.columnHeader2.Width = 100;
            // groupBox8
            this.groupBox8.BackColor = System.Drawing.Color.Transparent;
            this.groupBox8.CanvasColor = System.Drawing.SystemColors.Control;
            this.groupBox8.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.groupBox8.Controls.Add(this.m_SelectedStandardB);
            this.groupBox8.Controls.Add(this.m_StandardImagesNoneB);
            this.groupBox8.Controls.Add(this.m_StandardImagesAllB);
            this.groupBox8.Controls.Add(this.m_StandardImagesSelectedB);
            this.groupBox8.Location = new System.Drawing.Point(13, 13);
            this.groupBox8.Name = "groupBox8";
            this.groupBox8.Size = new System.Drawing.Size(160, 292);
            this.groupBox8.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.groupBox8.Style.BackColorGradientAngle = 90;
            this.groupBox8.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.groupBox8.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupBox8.Style.BorderBottomWidth = 1;
            this.groupBox8.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.groupBox8.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupBox8.Style.BorderLeftWidth = 1;
            this.groupBox8.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupBox8.Style.BorderRightWidth = 1;
            this.groupBox8.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupBox8.Style.BorderTopWidth = 1;
            this.groupBox8.Style.Class = "";
            this.groupBox8.Style.CornerDiameter = 4;
            this.groupBox8.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.groupBox8.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
            this.groupBox8.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.groupBox8.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
            this.groupBox8.StyleMouseDown.Class = "";
            this.groupBox8.StyleMouseDown.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.groupBox8.StyleMouseOver.Class = "";
            this.groupBox8.StyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.groupBox8.TabIndex = 0;
            this.groupBox8.Text = "Standard Images";
            // m_SelectedStandardB
            this.m_SelectedStandardB.Border.Class = "ListViewBorder";
            this.m_SelectedStandardB.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.m_SelectedStandardB.CheckBoxes = true;
            this.m_SelectedStandardB.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader5});
            this.m_SelectedStandardB.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.m_SelectedStandardB.Location = new System.Drawing.Point(24, 68);
            this.m_SelectedStandardB.MultiSelect = false;
            this.m_SelectedStandardB.Name = "m_SelectedStandardB";
            this.m_SelectedStandardB.Size = new System.Drawing.Size(120, 196);
            this.m_SelectedStandardB.TabIndex = 5;
            this.m_SelectedStandardB.UseCompatibleStateImageBehavior = false;
            this.m_SelectedStandardB.View = System.Windows.Forms.View.Details;
            // columnHeader5
            this.columnHeader5.Text = "";
            this.columnHeader5.Width = 100;
            // groupBox9
            this.groupBox9.BackColor = System.Drawing.Color.Transparent;
            this.groupBox9.CanvasColor = System.Drawing.SystemColors.Control;
            this.groupBox9.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.groupBox9.Controls.Add(this.m_SelectedMoviesB);
            this.groupBox9.Controls.Add(this.m_MoviesNoneB);
            this.groupBox9.Controls.Add(this.m_MoviesAllB);
            this.groupBox9.Controls.Add(this.m_MoviesSelectedB);
            this.groupBox9.Location = new System.Drawing.Point(529, 13);
            this.groupBox9.Name = "groupBox9";
            this.groupBox9.Size = new System.Drawing.Size(160, 292);
            this.groupBox9.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.groupBox9.Style.BackColorGradientAngle = 90;
            this.groupBox9.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.groupBox9.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupBox9.Style.BorderBottomWidth = 1;
            this.groupBox9.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.groupBox9.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupBox9.Style.BorderLeftWidth = 1;
            this.groupBox9.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupBox9.Style.BorderRightWidth = 1;
            this.groupBox9.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupBox9.Style.BorderTopWidth = 1;
            this.groupBox9.Style.Class = "";
            this.groupBox9.Style.CornerDiameter = 4;
            this.groupBox9.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.groupBox9.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
            this.groupBox9.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.groupBox9.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
            this.groupBox9.StyleMouseDown.Class = "";
            this.groupBox9.StyleMouseDown.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.groupBox9.StyleMouseOver.Class = "";
            this.groupBox9.StyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.groupBox9.TabIndex = 3;
            this.groupBox9.Text = "Movies";
            // m_SelectedMoviesB
            this.m_SelectedMoviesB.Border.Class = "ListViewBorder";
            this.m_SelectedMoviesB.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.m_SelectedMoviesB.CheckBoxes = true;
            this.m_SelectedMoviesB.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader8});
            this.m_SelectedMoviesB.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.m_SelectedMoviesB.Location = new System.Drawing.Point(24, 68);
            this.m_SelectedMoviesB.MultiSelect = false;
            this.m_SelectedMoviesB.Name = "m_SelectedMoviesB";
            this.m_SelectedMoviesB.Size = new System.Drawing.Size(120, 196);
            this.m_SelectedMoviesB.TabIndex = 5;
            this.m_SelectedMoviesB.UseCompatibleStateImageBehavior = false;
            this.m_SelectedMoviesB.View = System.Windows.Forms.View.Details;
            // columnHeader8
            this.columnHeader8.Text = "";
            this.columnHeader8.Width = 100;
            // groupBox10
            this.groupBox10.BackColor = System.Drawing.Color.Transparent;
            this.groupBox10.CanvasColor = System.Drawing.SystemColors.Control;
            this.groupBox10.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.groupBox10.Controls.Add(this.m_SelectedRawB);
            this.groupBox10.Controls.Add(this.m_RawImagesNoneB);
            this.groupBox10.Controls.Add(this.m_RawImagesAllB);
            this.groupBox10.Controls.Add(this.m_RawImagesSelectedB);
            this.groupBox10.Location = new System.Drawing.Point(185, 13);
            this.groupBox10.Name = "groupBox10";
            this.groupBox10.Size = new System.Drawing.Size(160, 292);
            this.groupBox10.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.groupBox10.Style.BackColorGradientAngle = 90;
            this.groupBox10.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.groupBox10.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupBox10.Style.BorderBottomWidth = 1;
            this.groupBox10.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.groupBox10.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupBox10.Style.BorderLeftWidth = 1;
            this.groupBox10.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupBox10.Style.BorderRightWidth = 1;
            this.groupBox10.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupBox10.Style.BorderTopWidth = 1;
            this.groupBox10.Style.Class = "";
            this.groupBox10.Style.CornerDiameter = 4;
            this.groupBox10.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.groupBox10.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
            this.groupBox10.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.groupBox10.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
            this.groupBox10.StyleMouseDown.Class = "";
            this.groupBox10.StyleMouseDown.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.groupBox10.StyleMouseOver.Class = "";
            this.groupBox10.StyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.groupBox10.TabIndex = 1;
            this.groupBox10.Text = "Raw Images";
            // m_SelectedRawB
            this.m_SelectedRawB.Border.Class = "ListViewBorder";
            this.m_SelectedRawB.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.m_SelectedRawB.CheckBoxes = true;
            this.m_SelectedRawB.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader6});
            this.m_SelectedRawB.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.m_SelectedRawB.Location = new System.Drawing.Point(24, 68);
            this.m_SelectedRawB.MultiSelect = false;
            this.m_SelectedRawB.Name = "m_SelectedRawB";
            this.m_SelectedRawB.Size = new System.Drawing.Size(120, 196);
            this.m_SelectedRawB.TabIndex = 5;
            this.m_SelectedRawB.UseCompatibleStateImageBehavior = false;
            this.m_SelectedRawB.View = System.Windows.Forms.View.Details;
            // columnHeader6
            this.columnHeader6.Text = "";
            this.columnHeader6.Width = 100;
            // groupBox11
            this.groupBox11.BackColor = System.Drawing.Color.Transparent;
            this.groupBox11.CanvasColor = System.Drawing.SystemColors.Control;
            this.groupBox11.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.groupBox11.Controls.Add(this.m_SelectedHDRB);
            this.groupBox11.Controls.Add(this.m_HDRImagesNoneB);
            this.groupBox11.Controls.Add(this.m_HDRImagesAllB);
            this.groupBox11.Controls.Add(this.m_HDRImagesSelectedB);
            this.groupBox11.Location = new System.Drawing.Point(357, 13);
            this.groupBox11.Name = "groupBox11";
            this.groupBox11.Size = new System.Drawing.Size(160, 292);
            this.groupBox11.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.groupBox11.Style.BackColorGradientAngle = 90;
            this.groupBox11.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.groupBox11.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupBox11.Style.BorderBottomWidth = 1;
            this.groupBox11.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.groupBox11.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupBox11.Style.BorderLeftWidth = 1;
            this.groupBox11.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupBox11.Style.BorderRightWidth = 1;
            this.groupBox11.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupBox11.Style.BorderTopWidth = 1;
            this.groupBox11.Style.Class = "";
            this.groupBox11.Style.CornerDiameter = 4;
            this.groupBox11.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.groupBox11.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
            this.groupBox11.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.groupBox11.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
            this.groupBox11.StyleMouseDown.Class = "";
            this.groupBox11.StyleMouseDown.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.groupBox11.StyleMouseOver.Class = "";
            this.groupBox11.StyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.groupBox11.TabIndex = 2;
            this.groupBox11.Text = "HDR Images";
            // m_SelectedHDRB
            this.m_SelectedHDRB.Border.Class = "ListViewBorder";
            this.m_SelectedHDRB.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.m_SelectedHDRB.CheckBoxes = true;
            this.m_SelectedHDRB.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader7});
            this.m_SelectedHDRB.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.m_SelectedHDRB.Location = new System.Drawing.Point(24, 68);
            this.m_SelectedHDRB.MultiSelect = false;
            this.m_SelectedHDRB.Name = "m_SelectedHDRB";
            this.m_SelectedHDRB.Size = new System.Drawing.Size(120, 196);
            this.m_SelectedHDRB.TabIndex = 5;
            this.m_SelectedHDRB.UseCompatibleStateImageBehavior = false;
            this.m_SelectedHDRB.View = System.Windows.Forms.View.Details;
            // columnHeader7
            this.columnHeader7.Text = "";
            this.columnHeader7.Width = 100;
            // groupBox4
            this.groupBox4.BackColor = System.Drawing.SystemColors.Control;
            this.groupBox4.Controls.Add(this.checkedListBox1);
            this.groupBox4.Controls.Add(this.radioButton1);
            this.groupBox4.Controls.Add(this.radioButton2);
            this.groupBox4.Controls.Add(this.radioButton3);
            this.groupBox4.Location = new System.Drawing.Point(12, 8);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(160, 240);
            this.groupBox4.Style.Class = "";
            this.groupBox4.Style.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.groupBox4.StyleMouseDown.Class = "";
            this.groupBox4.StyleMouseDown.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.groupBox4.StyleMouseOver.Class = "";
            this.groupBox4.StyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.groupBox4.TabIndex = 0;
            this.groupBox4.Text = "Standard Images";
            // checkedListBox1
            this.checkedListBox1.BackColor = System.Drawing.SystemColors.Control;
            this.checkedListBox1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.checkedListBox1.CheckOnClick = true;
            this.checkedListBox1.FormattingEnabled = true;
            this.checkedListBox1.Items.AddRange(new object[] {
            "JPG Files",
            "BMP Files"});
            this.checkedListBox1.Location = new System.Drawing.Point(28, 84);
            this.checkedListBox1.Name = "checkedListBox1";
            this.checkedListBox1.Size = new System.Drawing.Size(120, 135);
            this.checkedListBox1.TabIndex = 3;
            // groupBox5
            this.groupBox5.BackColor = System.Drawing.SystemColors.Control;
            this.groupBox5.Controls.Add(this.radioButton4);
            this.groupBox5.Controls.Add(this.checkedListBox2);
            this.groupBox5.Controls.Add(this.radioButton5);
            this.groupBox5.Controls.Add(this.radioButton6);
            this.groupBox5.Location = new System.Drawing.Point(528, 8);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Size = new System.Drawing.Size(160, 240);
            this.groupBox5.Style.Class = "";
            this.groupBox5.Style.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.groupBox5.StyleMouseDown.Class = "";
            this.groupBox5.StyleMouseDown.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.groupBox5.StyleMouseOver.Class = "";
            this.groupBox5.StyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.groupBox5.TabIndex = 3;
            this.groupBox5.Text = "Movies";
            // checkedListBox2
            this.checkedListBox2.BackColor = System.Drawing.SystemColors.Control;
            this.checkedListBox2.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.checkedListBox2.CheckOnClick = true;
            this.checkedListBox2.FormattingEnabled = true;
            this.checkedListBox2.Items.AddRange(new object[] {
            "JPG Files",
            "BMP Files"});
            this.checkedListBox2.Location = new System.Drawing.Point(28, 84);
            this.checkedListBox2.Name = "checkedListBox2";
            this.checkedListBox2.Size = new System.Drawing.Size(120, 135);
            this.checkedListBox2.TabIndex = 3;
            // groupBox6
            this.groupBox6.BackColor = System.Drawing.SystemColors.Control;
            this.groupBox6.Controls.Add(this.radioButton7);
            this.groupBox6.Controls.Add(this.checkedListBox3);
            this.groupBox6.Controls.Add(this.radioButton8);
            this.groupBox6.Controls.Add(this.radioButton9);
            this.groupBox6.Location = new System.Drawing.Point(184, 8);
            this.groupBox6.Name = "groupBox6";
            this.groupBox6.Size = new System.Drawing.Size(160, 240);
            this.groupBox6.Style.Class = "";
            this.groupBox6.Style.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.groupBox6.StyleMouseDown.Class = "";
            this.groupBox6.StyleMouseDown.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.groupBox6.StyleMouseOver.Class = "";
            this.groupBox6.StyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.groupBox6.TabIndex = 1;
            this.groupBox6.Text = "Raw Images";
            // checkedListBox3
            this.checkedListBox3.BackColor = System.Drawing.SystemColors.Control;
            this.checkedListBox3.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.checkedListBox3.CheckOnClick = true;
            this.checkedListBox3.FormattingEnabled = true;
            this.checkedListBox3.Items.AddRange(new object[] {
            "JPG Files",
            "BMP Files"});
            this.checkedListBox3.Location = new System.Drawing.Point(28, 84);
            this.checkedListBox3.Name = "checkedListBox3";
            this.checkedListBox3.Size = new System.Drawing.Size(120, 135);
            this.checkedListBox3.TabIndex = 3;
            // groupBox7
            this.groupBox7.BackColor = System.Drawing.SystemColors.Control;
            this.groupBox7.Controls.Add(this.radioButton10);
            this.groupBox7.Controls.Add(this.checkedListBox4);
            this.groupBox7.Controls.Add(this.radioButton11);
            this.groupBox7.Controls.Add(this.radioButton12);
            this.groupBox7.Location = new System.Drawing.Point(356, 8);
            this.groupBox7.Name = "groupBox7";
            this.groupBox7.Size = new System.Drawing.Size(160, 240);
            this.groupBox7.Style.Class = "";
            this.groupBox7.Style.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.groupBox7.StyleMouseDown.Class = "";
            this.groupBox7.StyleMouseDown.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.groupBox7.StyleMouseOver.Class = "";
            this.groupBox7.StyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.groupBox7.TabIndex = 2;
            this.groupBox7.Text = "HDR Images";
            // checkedListBox4
            this.checkedListBox4.BackColor = System.Drawing.SystemColors.Control;
            this.checkedListBox4.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.checkedListBox4.CheckOnClick = true;
            this.checkedListBox4.FormattingEnabled = true;
            this.checkedListBox4.Items.AddRange(new object[] {
            "JPG Files",
            "BMP Files"});
            this.checkedListBox4.Location = new System.Drawing.Point(28, 84);
            this.checkedListBox4.Name = "checkedListBox4";
            this.checkedListBox4.Size = new System.Drawing.Size(120, 135);
            this.checkedListBox4.TabIndex = 3;
            // m_HelpPanel
            this.m_HelpPanel.CanvasColor = System.Drawing.SystemColors.Control;
            this.m_HelpPanel.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.m_HelpPanel.Controls.Add(this.m_HelpText);
            this.m_HelpPanel.Location = new System.Drawing.Point(16, 376);
            this.m_HelpPanel.Name = "m_HelpPanel";
            this.m_HelpPanel.Size = new System.Drawing.Size(704, 107);
            this.m_HelpPanel.Style.Alignment = System.Drawing.StringAlignment.Center;
            this.m_HelpPanel.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.m_HelpPanel.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.m_HelpPanel.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.m_HelpPanel.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.m_HelpPanel.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.m_HelpPanel.Style.GradientAngle = 90;
            this.m_HelpPanel.TabIndex = 36;
            // m_HelpText
            this.m_HelpText.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_HelpText.BackColor = System.Drawing.Color.Transparent;
            this.m_HelpText.BackgroundStyle.Class = "";
            this.m_HelpText.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.m_HelpText.Location = new System.Drawing.Point(8, 8);
            this.m_HelpText.Name = "m_HelpText";
            this.m_HelpText.Size = new System.Drawing.Size(688, 91);
            this.m_HelpText.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.m_HelpText.TabIndex = 11;
            this.m_HelpText.TextLineAlignment = System.Drawing.StringAlignment.Near;
            this.m_HelpText.WordWrap = true;
            // m_TabControl
            this.m_TabControl.ControlBox.CloseBox.Name = "";
            this.m_TabControl.ControlBox.MenuBox.Name = "";
            this.m_TabControl.ControlBox.Name = "";
            this.m_TabControl.ControlBox.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.m_TabControl.ControlBox.MenuBox,
            this.m_TabControl.ControlBox.CloseBox});
            this.m_TabControl.ControlBox.Visible = false;
            this.m_TabControl.Controls.Add(this.superTabControlPanel2);
            this.m_TabControl.Controls.Add(this.superTabControlPanel1);
            this.m_TabControl.Location = new System.Drawing.Point(16, 16);
            this.m_TabControl.Name = "m_TabControl";
            this.m_TabControl.ReorderTabsEnabled = false;
            this.m_TabControl.SelectedTabFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.m_TabControl.SelectedTabIndex = 1;
            this.m_TabControl.Size = new System.Drawing.Size(704, 344);
            this.m_TabControl.TabFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_TabControl.TabIndex = 37;
            this.m_TabControl.Tabs.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.m_SuperTabItem1,
            this.m_SuperTabItem2});
            this.m_TabControl.SelectedTabChanged += new System.EventHandler<DevComponents.DotNetBar.SuperTabStripSelectedTabChangedEventArgs>(this.DoTabControlSelected);
            // superTabControlPanel1
            this.superTabControlPanel1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.superTabControlPanel1.Controls.Add(this.m_StandardImages);
            this.superTabControlPanel1.Controls.Add(this.m_Movies);
            this.superTabControlPanel1.Controls.Add(this.m_RawImages);
            this.superTabControlPanel1.Controls.Add(this.m_HDRImages);
            this.superTabControlPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.superTabControlPanel1.Location = new System.Drawing.Point(0, 25);
            this.superTabControlPanel1.Name = "superTabControlPanel1";
            this.superTabControlPanel1.Size = new System.Drawing.Size(704, 319);
            this.superTabControlPanel1.TabIndex = 1;
            this.superTabControlPanel1.TabItem = this.m_SuperTabItem1;
            // m_SuperTabItem1
            this.m_SuperTabItem1.AttachedControl = this.superTabControlPanel1;
            this.m_SuperTabItem1.GlobalItem = false;
            this.m_SuperTabItem1.Name = "m_SuperTabItem1";
            this.m_SuperTabItem1.Text = "Windows File Associations";
            // superTabControlPanel2
            this.superTabControlPanel2.Controls.Add(this.groupBox8);
            this.superTabControlPanel2.Controls.Add(this.groupBox9);
            this.superTabControlPanel2.Controls.Add(this.groupBox10);
            this.superTabControlPanel2.Controls.Add(this.groupBox11);
            this.superTabControlPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.superTabControlPanel2.Location = new System.Drawing.Point(0, 25);
            this.superTabControlPanel2.Name = "superTabControlPanel2";
            this.superTabControlPanel2.Size = new System.Drawing.Size(704, 319);
            this.superTabControlPanel2.TabIndex = 2;
            this.superTabControlPanel2.TabItem = this.m_SuperTabItem2;
            // m_SuperTabItem2
            this.m_SuperTabItem2.AttachedControl = this.superTabControlPanel2;
            this.m_SuperTabItem2.GlobalItem = false;
            this.m_SuperTabItem2.Name = "m_SuperTabItem2";
            this.m_SuperTabItem2.Text = "Include During Browsing";
            // ImaginaAssociations
            this.AcceptButton = this.m_OK;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.m_Cancel;
            this.ClientSize = new System.Drawing.Size(848, 501);
            this.ControlBox = false;
            this.Controls.Add(this.m_TabControl);
            this.Controls.Add(this.m_HelpPanel);
            this.Controls.Add(this.m_Cancel);
            this.Controls.Add(this.m_OK);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimizeBox = false;
            this.Name = "ImaginaAssociations";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "File Types Selection";
            this.m_StandardImages.ResumeLayout(false);
            this.m_StandardImages.PerformLayout();
            this.m_Movies.ResumeLayout(false);
            this.m_Movies.PerformLayout();
            this.m_RawImages.ResumeLayout(false);
            this.m_RawImages.PerformLayout();
            this.m_HDRImages.ResumeLayout(false);
            this.m_HDRImages.PerformLayout();
            this.groupBox8.ResumeLayout(false);
            this.groupBox8.PerformLayout();
            this.groupBox9.ResumeLayout(false);
            this.groupBox9.PerformLayout();
            this.groupBox10.ResumeLayout(false);
            this.groupBox10.PerformLayout();
            this.groupBox11.ResumeLayout(false);
            this.groupBox11.PerformLayout();
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.groupBox5.ResumeLayout(false);
            this.groupBox5.PerformLayout();
            this.groupBox6.ResumeLayout(false);
            this.groupBox6.PerformLayout();
            this.groupBox7.ResumeLayout(false);
            this.groupBox7.PerformLayout();
            this.m_HelpPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_TabControl)).EndInit();
            this.m_TabControl.ResumeLayout(false);
            this.superTabControlPanel1.ResumeLayout(false);
            this.superTabControlPanel2.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// The order is needed. Group codes are stored first and association lists are processed
		/// next. Browse lists come last because, in installer mode, the browse step reads each
		/// type's association flag back through AssociateFileType.
		/// </summary>
		private void m_OK_Click(object sender, System.EventArgs e)
		{
			m_PersistentState.m_AssociateStandard 	= GetSwitch(m_StandardImagesAll,	m_StandardImagesNone,	m_StandardImagesSelected);
			m_PersistentState.m_AssociateRaw 		= GetSwitch(m_RawImagesAll,			m_RawImagesNone,		m_RawImagesSelected);
			m_PersistentState.m_AssociateHDR		= GetSwitch(m_HDRImagesAll,		    m_HDRImagesNone,		m_HDRImagesSelected);
			m_PersistentState.m_AssociateMovies		= GetSwitch(m_MoviesAll,			m_MoviesNone,			m_MoviesSelected);

			m_PersistentState.m_BrowseStandard 		= GetSwitch(m_StandardImagesAllB, 	m_StandardImagesNoneB, 	m_StandardImagesSelectedB);
			m_PersistentState.m_BrowseRaw 		    = GetSwitch(m_RawImagesAllB, 		m_RawImagesNoneB, 		m_RawImagesSelectedB);
			m_PersistentState.m_BrowseHDR 		    = GetSwitch(m_HDRImagesAllB, 		m_HDRImagesNoneB, 		m_HDRImagesSelectedB);
			m_PersistentState.m_BrowseMovies 		= GetSwitch(m_MoviesAllB, 			m_MoviesNoneB, 			m_MoviesSelectedB);

			// Each association write passes the item's own check plus whether the group's All and
			// None buttons are checked. Selected is implied when both are false.
			ProcessTypeList(m_SelectedStandard, m_StandardImagesAll,	m_StandardImagesNone);
			ProcessTypeList(m_SelectedRaw,		m_RawImagesAll,			m_RawImagesNone);
			ProcessTypeList(m_SelectedHDR,		m_HDRImagesAll,		    m_HDRImagesNone);
			ProcessTypeList(m_SelectedMovies,	m_MoviesAll,			m_MoviesNone);

			// Browse lists are processed in both modes, even when their tab was removed. In
			// installer mode that overload ignores the item checks.
			ProcessTypeList(m_SelectedStandardB);
			ProcessTypeList(m_SelectedRawB);
			ProcessTypeList(m_SelectedHDRB);
			ProcessTypeList(m_SelectedMoviesB);

			// DialogResult is set before Close so that a ShowDialog caller sees OK.
			DialogResult = DialogResult.OK;
			Close();
		}

		/// <summary>
		/// m_PersistentState is left untouched, so every setting keeps the value it had before the
		/// dialog opened.
		/// </summary>
		private void m_Cancel_Click(object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
			Close();
		}
		
		/// <summary>
		/// Checks every item and then disables the list, so the caller must re-enable it if needed.
		/// SelectNoneIn below does the same with every item unchecked.
		/// </summary>
		private void SelectAllIn(CheckedListBox listBox)
		{
			for (int i = 0; i < listBox.Items.Count; ++i)
				listBox.SetItemCheckState(i, CheckState.Checked);

			listBox.Enabled = false;
		}

		private void SelectNoneIn(CheckedListBox listBox)
		{
			for (int i = 0; i < listBox.Items.Count; ++i)
				listBox.SetItemCheckState(i, CheckState.Unchecked);

			listBox.Enabled = false;
		}

		/// <summary>
		/// CheckedChanged fires both when a button becomes checked and when it becomes unchecked.
		/// These handlers ignore the new value: the All and None handlers disable the list, and the
		/// Selected handler enables it. Disabling a list keeps its item checks, and m_OK_Click
		/// still reads them.
		/// </summary>
		private void m_StandardImagesAll_CheckedChanged(object sender, System.EventArgs e)
		{
			m_SelectedStandard.Enabled = false;
		}

		private void m_StandardImagesNone_CheckedChanged(object sender, System.EventArgs e)
		{
			m_SelectedStandard.Enabled = false;
		}

		private void m_StandardImagesSelected_CheckedChanged(object sender, System.EventArgs e)
		{
			m_SelectedStandard.Enabled = true;
		}

		private void m_RawImagesAll_CheckedChanged(object sender, System.EventArgs e)
		{
			m_SelectedRaw.Enabled = false;
		}

		private void m_RawImagesNone_CheckedChanged(object sender, System.EventArgs e)
		{
			m_SelectedRaw.Enabled = false;
		}

		private void m_RawImagesSelected_CheckedChanged(object sender, System.EventArgs e)
		{
			m_SelectedRaw.Enabled = true;
		}

		private void m_HDRImagesAll_CheckedChanged(object sender, System.EventArgs e)
		{
			m_SelectedHDR.Enabled = false;
		}

		private void m_HDRImagesNone_CheckedChanged(object sender, System.EventArgs e)
		{
			m_SelectedHDR.Enabled = false;
		}

		private void m_HDRImagesSelected_CheckedChanged(object sender, System.EventArgs e)
		{
			m_SelectedHDR.Enabled = true;
		}


		private void m_MoviesAll_CheckedChanged(object sender, System.EventArgs e)
		{
			m_SelectedMovies.Enabled = false;
		}

		private void m_MoviesNone_CheckedChanged(object sender, System.EventArgs e)
		{
			m_SelectedMovies.Enabled = false;
		}

		private void m_MoviesSelected_CheckedChanged(object sender, System.EventArgs e)
		{
			m_SelectedMovies.Enabled = true;
		}

		/// <summary>
		/// The help text depends only on m_Installer, because each mode keeps only one tab. The
		/// permission warning appears only in installer mode without permission. The extra
		/// paragraph is added when the OS major version is 6 or higher.
		/// </summary>
		private void DoTabControlSelected(object sender, SuperTabStripSelectedTabChangedEventArgs e)
		{
			if (m_Installer)
			{
				m_HelpText.Text = "Select which classes of files, or specifically which particular types of files, that you wish to be associated with (opened by) Imagina when using Windows Explorer. This means that Imagina will be used to view those types of files when you open them within Windows Explorer.";
			
				if (!m_PersistentState.HasPermission())
				{
					m_HelpText.Text += "\r\n\r\nYOU REQUIRE ELEVATED ADMINISTRATOR USER PRIVILEGES IN ORDER TO CHANGE WINDOWS FILE ASSOCIATIONS.";

					System.OperatingSystem os = System.Environment.OSVersion;
					if (os.Version.Major >= 6)
					{
						m_HelpText.Text += "\r\n\r\nIN WINDOWS VISTA YOU WILL NEED TO RUN IMAGINA DIRECTLY WITH 'RUN AS ADMINISTRATOR' OR (TEMPORARILY) TURN OFF 'USER ACCOUNT CONTROL' IN THE USER ACCOUNTS PART OF THE CONTROL PANEL.";
					}
				}
			}
			else
			{
				m_HelpText.Text = "Select which classes of files, or specifically which particular types of files, that you wish to browse within Imagina once it has been opened. This has no effect upon the file associations within Windows Explorer; it just filters the files that are to be viewed when opening a folder with Imagina.";
			
			}
		}

		/// <summary>
		/// Browse-tab counterparts of the association handlers, with the same rule: All and None
		/// disable the B list, and Selected enables it.
		/// </summary>
		private void m_StandardImagesAllB_CheckedChanged(object sender, System.EventArgs e)
		{
			m_SelectedStandardB.Enabled = false;
		}

		private void m_StandardImagesNoneB_CheckedChanged(object sender, System.EventArgs e)
		{
			m_SelectedStandardB.Enabled = false;
		}

		private void m_StandardImagesSelectedB_CheckedChanged(object sender, System.EventArgs e)
		{
			m_SelectedStandardB.Enabled = true;
		}

		private void m_RawImagesAllB_CheckedChanged(object sender, System.EventArgs e)
		{
			m_SelectedRawB.Enabled = false;
		}

		private void m_RawImagesNoneB_CheckedChanged(object sender, System.EventArgs e)
		{
			m_SelectedRawB.Enabled = false;
		}

		private void m_RawImagesSelectedB_CheckedChanged(object sender, System.EventArgs e)
		{
			m_SelectedRawB.Enabled = true;
		}

		private void m_HDRImagesAllB_CheckedChanged(object sender, System.EventArgs e)
		{
			m_SelectedHDRB.Enabled = false;
		}

		private void m_HDRImagesNoneB_CheckedChanged(object sender, System.EventArgs e)
		{
			m_SelectedHDRB.Enabled = false;
		}

		private void m_HDRImagesSelectedB_CheckedChanged(object sender, System.EventArgs e)
		{
			m_SelectedHDRB.Enabled = true;
		}


		private void m_MoviesAllB_CheckedChanged(object sender, System.EventArgs e)
		{
			m_SelectedMoviesB.Enabled = false;
		}

		private void m_MoviesNoneB_CheckedChanged(object sender, System.EventArgs e)
		{
			m_SelectedMoviesB.Enabled = false;
		}

		private void m_MoviesSelectedB_CheckedChanged(object sender, System.EventArgs e)
		{
			m_SelectedMoviesB.Enabled = true;
		}

		/// <summary>
		/// Precondition: each item text must end in the six-character suffix " Files" added by the
		/// constructor. For example, "JPG Files" becomes "jpg files", which has length 9, and
		/// Substring(0, 3) gives "jpg", the key passed to PersistentState.
		/// </summary>
		private void ProcessTypeList(ListViewEx listBox)
		{
			for (int i = 0; i < listBox.Items.Count; ++i)
			{
				string item = listBox.Items[i].Text;
				item = item.ToLower();
                item = item.Substring(0, item.Length-6);

				if (m_Installer)
				{
					// When installing you don't specify whether to include in browsing

					m_PersistentState.BrowseFileType(item, m_PersistentState.AssociateFileType(item));
				}
				else
				{
					// Outside installer mode the item's own check is stored as-is, whichever
					// All/None/Selected button is chosen. That group choice is saved separately as
					// m_Browse* in m_OK_Click.
					m_PersistentState.BrowseFileType(item, listBox.Items[i].Checked);
				}
			}
		}

		/// <summary>
		/// m_OK_Click passes the group's All button as button1 and its None button as button2.
		/// Without permission the whole loop is skipped, and no association flag is written.
		/// </summary>
		private void ProcessTypeList(ListViewEx listBox, CheckBoxX button1, CheckBoxX button2)
		{
			if (m_PersistentState.HasPermission())
			{
				for (int i = 0; i < listBox.Items.Count; ++i)
				{
					string item = listBox.Items[i].Text;
					item = item.ToLower();
                    // The suffix is stripped the same way as in the browse overload, so "RAW
                    // Files" becomes the key "raw".
                    item = item.Substring(0, item.Length-6);

					m_PersistentState.AssociateFileType(item, listBox.Items[i].Checked, button1.Checked, button2.Checked);
				}
			}
		}

		/// <summary>
		/// button1 is never read, because All is the fallback when neither None nor Selected is
		/// checked. For example, with Selected chosen, button2 is false and button3 is true, so 2
		/// is returned; SetSwitch(2, …) later checks button3 again.
		/// </summary>
		private int GetSwitch(CheckBoxX button1, CheckBoxX button2, CheckBoxX button3)
		{
			if (button2.Checked)
				return 1;
			else if (button3.Checked)
				return 2;
			else
				return 0;
		}

		/// <summary>
		/// This is the inverse of GetSwitch. The default branch handles 0 and any other stored
		/// value, such as 5, by choosing All. Only one button is set to true here; the others are
		/// not explicitly unchecked.
		/// </summary>
		private void SetSwitch(int button, CheckBoxX button1, CheckBoxX button2, CheckBoxX button3)
		{
			switch(button)
			{
				case 1:
					button2.Checked = true; break;

				case 2:
					button3.Checked = true; break;

				default:
					button1.Checked = true; break;
			}
		}
	}
}
