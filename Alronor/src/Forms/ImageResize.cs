/*
 * Dialog that picks a new pixel size for one bitmap or for the workspace's tagged image files, and
 * then runs the resize. Width and height in pixels and in percent are four linked inputs whose
 * change handlers recompute each other, with m_SettingValues blocking the events raised by their
 * own writes. In batch mode each tagged image's target size lives in its m_Width and m_Height,
 * where 0 means not yet chosen. RetrieveProportions copies the inputs into the current image
 * before a switch or a run, and SetupBatchBitmap loads the current file and shows its stored size.
 * OK hands ResizeImage or ResizeImages to an ImageProcessing dialog.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using libimage.Managed;

namespace Alronor.Forms
{
	/// <summary>
	/// Summary description for ImageResize.
	/// </summary>
	public class ImageResize : DevComponents.DotNetBar.Office2007Form
	{
		/// <summary>
		/// Pixel edits and list picks set m_UsePixels and clear m_UsePercent; percent edits do the
		/// reverse, so the two flags are kept opposite.
		/// </summary>
		public bool m_UsePixels = true;
		public bool m_UsePercent;
		/// <summary>
		/// When true, ResizeImage calls UpdateBitmapResources after a successful resize.
		/// </summary>
		public bool m_UpdateBitmapResources = true;

		private System.ComponentModel.IContainer components;

		private DevComponents.DotNetBar.ButtonX m_OK;
		private DevComponents.DotNetBar.ButtonX m_Cancel;
		private DevComponents.DotNetBar.Controls.CheckBoxX m_MaintainAspectRatio;
		private DevComponents.Editors.DoubleInput m_Width;
		private DevComponents.DotNetBar.LabelX label1;
		private DevComponents.DotNetBar.LabelX label2;
		private DevComponents.Editors.DoubleInput m_Height;

		/// <summary>
		/// In single mode this is the caller's bitmap that ResizeImage measures against. In batch
		/// mode it is replaced by each file loaded, the old one being disposed first.
		/// </summary>
		private GeBitmap m_Bitmap;

		/// <summary>
		/// Width divided by height of m_Bitmap, for example 1600x1200 gives 1.333. It links the
		/// width and height inputs and gives the heights of the stock sizes.
		/// </summary>
		private float m_AspectRatio;
		private DevComponents.DotNetBar.LabelX label3;
		private DevComponents.DotNetBar.LabelX label4;
		private DevComponents.DotNetBar.LabelX label5;
		private DevComponents.DotNetBar.Controls.ComboBoxEx m_StandardSizes;
		private DevComponents.Editors.DoubleInput m_HeightPercent;
		private DevComponents.Editors.DoubleInput m_WidthPercent;
		/// <summary>
		/// Re-entrancy guard, true while code writes the inputs itself, so the ValueChanged events
		/// those writes raise do not recompute in turn.
		/// </summary>
		private bool m_SettingValues;
		private DevComponents.DotNetBar.Controls.ComboBoxEx m_ScreenSizes;
		private DevComponents.DotNetBar.LabelX label6;
		/// <summary>
		/// Holds 25 slots of which the constructor fills the first 10; unfilled slots keep X at 0
		/// and are skipped, so combo item indices equal array indices.
		/// </summary>
		private Point[] m_StandardSizeList;
		private Point[] m_ScreenSizeList;
		/// <summary>
		/// Index of the image being edited, shared by the tagged list and the list view, which stay
		/// aligned; it starts at 0.
		/// </summary>
		private int m_CurrentImage;
		private bool m_BatchProcess;
		private bool m_RelativeSize;
		private bool m_SpecificSize;
		private System.Windows.Forms.ListView m_TaggedImageList;
		private System.Windows.Forms.ToolTip m_ToolTip;
		private DevComponents.DotNetBar.Controls.GroupPanel m_ResizeOptions;
		private DevComponents.DotNetBar.PanelEx m_HelpPanel;
		private DevComponents.DotNetBar.LabelX m_HelpText;
		private DevComponents.DotNetBar.ButtonX m_Remove;


		// Gets around the problem of cross-threading, and makes all calls to this function run on the main UI thread
		public void UpdateImageList( System.Windows.Forms.ImageList imageList, System.Drawing.Bitmap image, string fileName, int imageIndex )
		{
			// Calls from another thread are re-sent through Invoke, which waits until this method
			// has run on the form's thread.
			if ( InvokeRequired )
			{
				ImageManipulation.UpdateImageListDelegate updateDelegate = new ImageManipulation.UpdateImageListDelegate( UpdateImageList );
				
				object[] list = new object[ 4 ];
				list[ 0 ] = imageList;
				list[ 1 ] = image;
				list[ 2 ] = fileName;
				list[ 3 ] = imageIndex;
				
				Invoke( updateDelegate, list );
				
				return;
			}
			else
			{
				imageList.Images.Add( (Image)image.Clone() ); // Mono keeps the image given, which the caller disposes
	
				// Items are matched by file name without folder and the first match wins, so two
				// tagged files with the same name in different folders update only the first item.
				foreach( System.Windows.Forms.ListViewItem item in m_TaggedImageList.Items )
				{
					if ( item.Text.Equals( ImaginaWorkspace.FileNameOnly( fileName ) ) )
					{
						item.ImageIndex = imageIndex;
						break;
					}
				}
			}
		}	


		/// <summary>
		/// The silently flag makes the constructor run the OK path itself, resizing and closing
		/// before the form is shown; this only happens when the tagged list is not empty.
		/// </summary>
		public ImageResize( bool silently, GeBitmap bitmap, bool batchProcess, bool specific, bool relative, bool updateBitmapResources )
		{
			InitializeComponent();

			// -----------------

			DevComponents.DotNetBar.RibbonPredefinedColorSchemes.ApplyOffice2007ColorTable( this );
			ImageManipulation.SetupSuperTooltips( m_ToolTip, this );

			// -----------------

			m_Bitmap = bitmap;

			// Stays set until setup ends, so the SetWidth, SetHeight and percent writes below do
			// not trigger the linked handlers.
			m_SettingValues = true;

			if ( m_Bitmap != null)
			{
				SetWidth( m_Bitmap.Width  );
				SetHeight( m_Bitmap.Height );

				// In batch mode SetupBatchBitmap later replaces this with the ratio of the current
				// tagged file.
				m_AspectRatio = ( float ) m_Bitmap.Width / ( float ) m_Bitmap.Height;
			}

			// --------

			m_BatchProcess = batchProcess;
			m_SpecificSize = specific;
			m_RelativeSize = relative;
			m_UpdateBitmapResources = updateBitmapResources;

			bool foundOriginal = false;
			bool foundNonSaveable = false;

			// Notes whether any tagged image is an original rather than a duplicate and whether
			// any cannot be saved. It also sets each m_Width to 0, the 'no size chosen' mark that
			// OK, ResizeImages and SetupBatchBitmap test.
			if ( batchProcess )
			{
				foreach ( TaggedImage taggedImage in ImaginaWorkspace.Instance.TaggedList() )
				{
					if ( !taggedImage.m_Duplicate )
						foundOriginal = true;
						
					if ( !GeBitmap.CanSave( taggedImage.m_FileName ) )
						foundNonSaveable = true;
						
					taggedImage.m_Width = 0;
				}

				ImaginaWorkspace.Instance.RemoveNonSaveableTaggedList();
			}

			// The image list is only kept for batch mode with neither specific nor relative set,
			// where every image gets its own size. Otherwise the other controls move up by the
			// gap; with the designer layout 212 - 15 = 197, so the client height drops from 601 to
			// 404.
			if ( !( batchProcess && ! specific && ! relative ) )
			{
				// Remove the m_TaggedImageList
				
				m_TaggedImageList.Hide();
				
				Point originalLocation = m_ResizeOptions.Location;
				
				int deltaLocation = originalLocation.Y - m_TaggedImageList.Location.Y;
				
				foreach ( Control control in Controls )
				{
					if ( ( control.Name != "m_OK" ) && ( control.Name != "m_Cancel" ) && ( control.Name != "m_TaggedImageList" ) )
						control.Location = new Point( control.Location.X, control.Location.Y - deltaLocation );
				}
				
				m_Remove.Hide();
				
				ClientSize = new System.Drawing.Size( ClientSize.Width, ClientSize.Height - deltaLocation );
				
				// --------

				if ( batchProcess )
					SetupBatchBitmap();
			}
			else
			{
				// Refill the listview with the new information

				ImageManipulation.FillListViewWithImages( m_TaggedImageList, new ImageManipulation.UpdateImageListDelegate( UpdateImageList ) );

				if ( ImaginaWorkspace.Instance.TaggedList().Count > 0)
					m_TaggedImageList.SelectedIndices.Add( 0 );
			}

			// -----------

			m_MaintainAspectRatio.Checked = ImaginaWorkspace.Instance.PersistentState().m_ResizeMaintainAspectRatio;
			
			// Single mode restores the ratios ResizeImage saved last time: a saved 0.5 on a
			// 1000x800 bitmap gives 50 percent and 500x400. This branch reads the bitmap argument
			// directly.
			if ( batchProcess )
			{
				m_WidthPercent.Value = 100;
				m_HeightPercent.Value = 100;
			}
			else if ( ImaginaWorkspace.Instance.PersistentState().m_ResizeWidthPercent != 0 )
			{
				m_WidthPercent.Value = ImaginaWorkspace.Instance.PersistentState().m_ResizeWidthPercent * 100;
				m_HeightPercent.Value = ImaginaWorkspace.Instance.PersistentState().m_ResizeHeightPercent * 100;
				m_Width.Value = System.Math.Round( bitmap.Width  * ImaginaWorkspace.Instance.PersistentState().m_ResizeWidthPercent );
				m_Height.Value = System.Math.Round( bitmap.Height * ImaginaWorkspace.Instance.PersistentState().m_ResizeHeightPercent );
			}
			else 
			{
				m_WidthPercent.Value = 100;
				m_HeightPercent.Value = 100;
			}


			// -----------

			m_StandardSizes.Text = "(Select)";
			m_ScreenSizes.Text = "(Select)";

			// Each stock height is the width over the aspect ratio, truncated: with a ratio of
			// 1.5, 640 gives 426.
			m_StandardSizeList = new Point[ 25 ];

			int index = 0;

			AddStandardSize( 320, ref index );
			AddStandardSize( 640, ref index );
			AddStandardSize( 800, ref index );
			AddStandardSize( 1024, ref index );
			AddStandardSize( 1280, ref index );
			AddStandardSize( 1500, ref index );
			AddStandardSize( 2000, ref index );
			AddStandardSize( 2500, ref index );
			AddStandardSize( 3000, ref index );
			AddStandardSize( 3500, ref index );

			foreach ( Point size in m_StandardSizeList )
			{
				if ( size.X != 0 )
					m_StandardSizes.Items.Add( size.X + " x " + size.Y );
			}

			// --------

			m_ScreenSizeList = new Point[ Screen.AllScreens.Length ];

			int count = 0;

			foreach ( Screen screen in Screen.AllScreens )
			{
				m_ScreenSizeList[ count++ ] = new Point( screen.Bounds.Width, screen.Bounds.Height );
				m_ScreenSizes.Items.Add( screen.Bounds.Width + " x " + screen.Bounds.Height);
			}

			// --------

			if ( batchProcess )
			{
				// The warning depends on whether any non-duplicate image was found in the scan
				// above.
				if ( !foundOriginal )
					m_HelpText.Text += " Your original images will remain untouched; only duplicate copies will be resized.";
				else
					m_HelpText.Text += " At least some of your ORIGINAL tagged images will be resized; please be sure that this is what you want to do.";
					
				if ( specific )
					m_HelpText.Text += " All images will be resized to the size that you specify.";
				else if ( relative )
					m_HelpText.Text += " All images will be resized by the percentage that you specify.";	
			}

			// --------

			if ( foundNonSaveable )
			{		
				System.Windows.Forms.MessageBox.Show( "Some of your tagged images are in a file format that cannot be saved to\r\n(often raw format files).\r\n\r\nThese particular files will therefore not be resized.", "File Format Limitation", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information );
			}

			// ----------

			m_UsePixels = true;
			m_UsePercent = false;

			// ---------

			m_SettingValues = false;

			// -------

			if ( ImaginaWorkspace.Instance.TaggedList().Count == 0 )
				return;

			if ( silently )
				m_OK_Click( null, new System.EventArgs() );
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}

			base.Dispose( disposing );
		}

		#region Designer-generated code

		/// <summary>
		/// This method is required for Windows Forms designer support.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container( );
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( ImageResize ) );
			this.m_OK = new DevComponents.DotNetBar.ButtonX( );
			this.m_Cancel = new DevComponents.DotNetBar.ButtonX( );
			this.m_MaintainAspectRatio = new DevComponents.DotNetBar.Controls.CheckBoxX( );
			this.m_Width = new DevComponents.Editors.DoubleInput( );
			this.label1 = new DevComponents.DotNetBar.LabelX( );
			this.label2 = new DevComponents.DotNetBar.LabelX( );
			this.m_Height = new DevComponents.Editors.DoubleInput( );
			this.label3 = new DevComponents.DotNetBar.LabelX( );
			this.m_HeightPercent = new DevComponents.Editors.DoubleInput( );
			this.label4 = new DevComponents.DotNetBar.LabelX( );
			this.m_WidthPercent = new DevComponents.Editors.DoubleInput( );
			this.label5 = new DevComponents.DotNetBar.LabelX( );
			this.m_StandardSizes = new DevComponents.DotNetBar.Controls.ComboBoxEx( );
			this.m_ScreenSizes = new DevComponents.DotNetBar.Controls.ComboBoxEx( );
			this.label6 = new DevComponents.DotNetBar.LabelX( );
			this.m_TaggedImageList = new System.Windows.Forms.ListView( );
			this.m_Remove = new DevComponents.DotNetBar.ButtonX( );
			this.m_ToolTip = new System.Windows.Forms.ToolTip( this.components );
			this.m_ResizeOptions = new DevComponents.DotNetBar.Controls.GroupPanel( );
			this.m_HelpPanel = new DevComponents.DotNetBar.PanelEx( );
			this.m_HelpText = new DevComponents.DotNetBar.LabelX( );
			((System.ComponentModel.ISupportInitialize)(this.m_Width)).BeginInit( );
			((System.ComponentModel.ISupportInitialize)(this.m_Height)).BeginInit( );
			((System.ComponentModel.ISupportInitialize)(this.m_HeightPercent)).BeginInit( );
			((System.ComponentModel.ISupportInitialize)(this.m_WidthPercent)).BeginInit( );
			this.m_ResizeOptions.SuspendLayout( );
			this.m_HelpPanel.SuspendLayout( );
			this.SuspendLayout( );
			// 
			// m_OK
			// 
			this.m_OK.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.m_OK.FocusCuesEnabled = false;
			this.m_OK.Location = new System.Drawing.Point( 304, 16 );
			this.m_OK.Name = "m_OK";
			this.m_OK.Size = new System.Drawing.Size( 96, 24 );
			this.m_OK.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
			this.m_OK.TabIndex = 0;
			this.m_OK.Text = "OK";
			this.m_OK.Click += new System.EventHandler( this.m_OK_Click );
			// 
			// m_Cancel
			// 
			this.m_Cancel.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.m_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.m_Cancel.FocusCuesEnabled = false;
			this.m_Cancel.Location = new System.Drawing.Point( 304, 44 );
			this.m_Cancel.Name = "m_Cancel";
			this.m_Cancel.Size = new System.Drawing.Size( 96, 24 );
			this.m_Cancel.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
			this.m_Cancel.TabIndex = 1;
			this.m_Cancel.Text = "Cancel";
			this.m_Cancel.Click += new System.EventHandler( this.m_Cancel_Click );
			// 
			// m_MaintainAspectRatio
			// 
			// 
			// 
			// 
			this.m_MaintainAspectRatio.BackgroundStyle.Class = "";
			this.m_MaintainAspectRatio.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.m_MaintainAspectRatio.BackColor = System.Drawing.Color.Transparent;
			this.m_MaintainAspectRatio.FocusCuesEnabled = false;
			this.m_MaintainAspectRatio.Location = new System.Drawing.Point( 8, 8 );
			this.m_MaintainAspectRatio.Name = "m_MaintainAspectRatio";
			this.m_MaintainAspectRatio.Size = new System.Drawing.Size( 176, 22 );
			this.m_MaintainAspectRatio.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
			this.m_MaintainAspectRatio.TabIndex = 7;
			this.m_MaintainAspectRatio.Text = "Maintain Aspect Ratio";
			this.m_ToolTip.SetToolTip( this.m_MaintainAspectRatio, "Maintain the width to height ratio when resizing" );
			this.m_MaintainAspectRatio.CheckedChanged += new System.EventHandler( this.m_MaintainAspectRatio_CheckedChanged );
			// 
			// m_Width
			// 
			// 
			// 
			// 
			this.m_Width.BackgroundStyle.Class = "DateTimeInputBackground";
			this.m_Width.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.m_Width.DisplayFormat = "N0";
			this.m_Width.FreeTextEntryMode = true;
			this.m_Width.Increment = 1;
			this.m_Width.Location = new System.Drawing.Point( 8, 52 );
			this.m_Width.MaxValue = 20000;
			this.m_Width.MinValue = 1;
			this.m_Width.Name = "m_Width";
			this.m_Width.ButtonFreeText.Checked = true;
			this.m_Width.ShowUpDown = true;
			this.m_Width.Size = new System.Drawing.Size( 72, 20 );
			this.m_Width.TabIndex = 9;
			this.m_Width.Tag = "Width (Pixels)";
			this.m_ToolTip.SetToolTip( this.m_Width, "The new width of the image in pixels" );
			this.m_Width.Value = 1;
			this.m_Width.ValueChanged += new System.EventHandler( this.updateWidth );
			// 
			// label1
			// 
			// 
			// 
			// 
			this.label1.BackgroundStyle.Class = "";
			this.label1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.label1.BackColor = System.Drawing.Color.Transparent;
			this.label1.Location = new System.Drawing.Point( 8, 37 );
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size( 96, 15 );
			this.label1.TabIndex = 8;
			this.label1.Text = "Width (Pixels)";
			// 
			// label2
			// 
			// 
			// 
			// 
			this.label2.BackgroundStyle.Class = "";
			this.label2.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.label2.BackColor = System.Drawing.Color.Transparent;
			this.label2.Location = new System.Drawing.Point( 8, 82 );
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size( 96, 15 );
			this.label2.TabIndex = 10;
			this.label2.Text = "Height (Pixels)";
			// 
			// m_Height
			// 
			// 
			// 
			// 
			this.m_Height.BackgroundStyle.Class = "DateTimeInputBackground";
			this.m_Height.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.m_Height.DisplayFormat = "N0";
			this.m_Height.FreeTextEntryMode = true;
			this.m_Height.Increment = 1;
			this.m_Height.Location = new System.Drawing.Point( 8, 97 );
			this.m_Height.MaxValue = 20000;
			this.m_Height.MinValue = 1;
			this.m_Height.Name = "m_Height";
			this.m_Height.ButtonFreeText.Checked = true;
			this.m_Height.ShowUpDown = true;
			this.m_Height.Size = new System.Drawing.Size( 72, 20 );
			this.m_Height.TabIndex = 11;
			this.m_Height.Tag = "Height (Pixels)";
			this.m_ToolTip.SetToolTip( this.m_Height, "The new height of the image in pixels" );
			this.m_Height.Value = 1;
			this.m_Height.ValueChanged += new System.EventHandler( this.updateHeight );
			// 
			// label3
			// 
			// 
			// 
			// 
			this.label3.BackgroundStyle.Class = "";
			this.label3.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.label3.BackColor = System.Drawing.Color.Transparent;
			this.label3.Location = new System.Drawing.Point( 112, 82 );
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size( 96, 15 );
			this.label3.TabIndex = 14;
			this.label3.Text = "Height (Percent)";
			// 
			// m_HeightPercent
			// 
			// 
			// 
			// 
			this.m_HeightPercent.BackgroundStyle.Class = "DateTimeInputBackground";
			this.m_HeightPercent.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.m_HeightPercent.DisplayFormat = "N0";
			this.m_HeightPercent.FreeTextEntryMode = true;
			this.m_HeightPercent.Increment = 1;
			this.m_HeightPercent.Location = new System.Drawing.Point( 112, 97 );
			this.m_HeightPercent.MaxValue = 10000;
			this.m_HeightPercent.MinValue = 1;
			this.m_HeightPercent.Name = "m_HeightPercent";
			this.m_HeightPercent.ButtonFreeText.Checked = true;
			this.m_HeightPercent.ShowUpDown = true;
			this.m_HeightPercent.Size = new System.Drawing.Size( 72, 20 );
			this.m_HeightPercent.TabIndex = 15;
			this.m_HeightPercent.Tag = "Height (Percent)";
			this.m_ToolTip.SetToolTip( this.m_HeightPercent, "The new height of the image in percentage terms" );
			this.m_HeightPercent.Value = 1;
			this.m_HeightPercent.ValueChanged += new System.EventHandler( this.updateHeightPercent );
			// 
			// label4
			// 
			// 
			// 
			// 
			this.label4.BackgroundStyle.Class = "";
			this.label4.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.label4.BackColor = System.Drawing.Color.Transparent;
			this.label4.Location = new System.Drawing.Point( 112, 37 );
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size( 96, 15 );
			this.label4.TabIndex = 12;
			this.label4.Text = "Width (Percent)";
			// 
			// m_WidthPercent
			// 
			// 
			// 
			// 
			this.m_WidthPercent.BackgroundStyle.Class = "DateTimeInputBackground";
			this.m_WidthPercent.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.m_WidthPercent.DisplayFormat = "N0";
			this.m_WidthPercent.FreeTextEntryMode = true;
			this.m_WidthPercent.Increment = 1;
			this.m_WidthPercent.Location = new System.Drawing.Point( 112, 52 );
			this.m_WidthPercent.MaxValue = 10000;
			this.m_WidthPercent.MinValue = 1;
			this.m_WidthPercent.Name = "m_WidthPercent";
			this.m_WidthPercent.ButtonFreeText.Checked = true;
			this.m_WidthPercent.ShowUpDown = true;
			this.m_WidthPercent.Size = new System.Drawing.Size( 72, 20 );
			this.m_WidthPercent.TabIndex = 13;
			this.m_WidthPercent.Tag = "Width (Percent)";
			this.m_ToolTip.SetToolTip( this.m_WidthPercent, "The new width of the image in percentage terms" );
			this.m_WidthPercent.Value = 1;
			this.m_WidthPercent.ValueChanged += new System.EventHandler( this.updateWidthPercent );
			// 
			// label5
			// 
			// 
			// 
			// 
			this.label5.BackgroundStyle.Class = "";
			this.label5.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.label5.BackColor = System.Drawing.Color.Transparent;
			this.label5.Location = new System.Drawing.Point( 8, 126 );
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size( 96, 15 );
			this.label5.TabIndex = 16;
			this.label5.Text = "Stock Sizes";
			// 
			// m_StandardSizes
			// 
			this.m_StandardSizes.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.m_StandardSizes.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.m_StandardSizes.FocusCuesEnabled = false;
			this.m_StandardSizes.Location = new System.Drawing.Point( 8, 141 );
			this.m_StandardSizes.Name = "m_StandardSizes";
			this.m_StandardSizes.Size = new System.Drawing.Size( 176, 21 );
			this.m_StandardSizes.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
			this.m_StandardSizes.TabIndex = 17;
			this.m_StandardSizes.Tag = "Stock Sizes";
			this.m_ToolTip.SetToolTip( this.m_StandardSizes, "Select a new size from a list of stock sizes" );
			this.m_StandardSizes.SelectedIndexChanged += new System.EventHandler( this.m_StandardSizes_SelectedIndexChanged );
			// 
			// m_ScreenSizes
			// 
			this.m_ScreenSizes.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.m_ScreenSizes.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.m_ScreenSizes.FocusCuesEnabled = false;
			this.m_ScreenSizes.Location = new System.Drawing.Point( 8, 186 );
			this.m_ScreenSizes.Name = "m_ScreenSizes";
			this.m_ScreenSizes.Size = new System.Drawing.Size( 176, 21 );
			this.m_ScreenSizes.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
			this.m_ScreenSizes.TabIndex = 19;
			this.m_ScreenSizes.Tag = "Screen Sizes";
			this.m_ToolTip.SetToolTip( this.m_ScreenSizes, "Select a new size from a list of currently connected screen sizes" );
			this.m_ScreenSizes.SelectedIndexChanged += new System.EventHandler( this.m_ScreenSizes_SelectedIndexChanged );
			// 
			// label6
			// 
			// 
			// 
			// 
			this.label6.BackgroundStyle.Class = "";
			this.label6.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.label6.BackColor = System.Drawing.Color.Transparent;
			this.label6.Location = new System.Drawing.Point( 8, 171 );
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size( 96, 15 );
			this.label6.TabIndex = 18;
			this.label6.Text = "Screen Sizes";
			// 
			// m_TaggedImageList
			// 
			this.m_TaggedImageList.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.m_TaggedImageList.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
			this.m_TaggedImageList.HideSelection = false;
			this.m_TaggedImageList.Location = new System.Drawing.Point( 16, 15 );
			this.m_TaggedImageList.MultiSelect = false;
			this.m_TaggedImageList.Name = "m_TaggedImageList";
			this.m_TaggedImageList.ShowGroups = false;
			this.m_TaggedImageList.Size = new System.Drawing.Size( 276, 189 );
			this.m_TaggedImageList.TabIndex = 21;
			this.m_ToolTip.SetToolTip( this.m_TaggedImageList, "The list of images to be resized" );
			this.m_TaggedImageList.UseCompatibleStateImageBehavior = false;
			this.m_TaggedImageList.SelectedIndexChanged += new System.EventHandler( this.m_TaggedImageList_SelectedIndexChanged );
			// 
			// m_Remove
			// 
			this.m_Remove.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.m_Remove.FocusCuesEnabled = false;
			this.m_Remove.Location = new System.Drawing.Point( 304, 72 );
			this.m_Remove.Name = "m_Remove";
			this.m_Remove.Size = new System.Drawing.Size( 96, 24 );
			this.m_Remove.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
			this.m_Remove.TabIndex = 22;
			this.m_Remove.Text = "Remove";
			this.m_ToolTip.SetToolTip( this.m_Remove, "Remove the selected image from the tagged list" );
			this.m_Remove.Click += new System.EventHandler( this.m_Remove_Click );
			// 
			// m_ResizeOptions
			// 
			this.m_ResizeOptions.CanvasColor = System.Drawing.SystemColors.Control;
			this.m_ResizeOptions.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
			this.m_ResizeOptions.Controls.Add( this.m_MaintainAspectRatio );
			this.m_ResizeOptions.Controls.Add( this.m_Width );
			this.m_ResizeOptions.Controls.Add( this.label1 );
			this.m_ResizeOptions.Controls.Add( this.m_Height );
			this.m_ResizeOptions.Controls.Add( this.m_ScreenSizes );
			this.m_ResizeOptions.Controls.Add( this.label2 );
			this.m_ResizeOptions.Controls.Add( this.label6 );
			this.m_ResizeOptions.Controls.Add( this.m_WidthPercent );
			this.m_ResizeOptions.Controls.Add( this.m_StandardSizes );
			this.m_ResizeOptions.Controls.Add( this.label4 );
			this.m_ResizeOptions.Controls.Add( this.label5 );
			this.m_ResizeOptions.Controls.Add( this.m_HeightPercent );
			this.m_ResizeOptions.Controls.Add( this.label3 );
			this.m_ResizeOptions.Location = new System.Drawing.Point( 16, 212 );
			this.m_ResizeOptions.Name = "m_ResizeOptions";
			this.m_ResizeOptions.Size = new System.Drawing.Size( 276, 236 );
			// 
			// 
			// 
			this.m_ResizeOptions.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
			this.m_ResizeOptions.Style.BackColorGradientAngle = 90;
			this.m_ResizeOptions.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
			this.m_ResizeOptions.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
			this.m_ResizeOptions.Style.BorderBottomWidth = 1;
			this.m_ResizeOptions.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
			this.m_ResizeOptions.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
			this.m_ResizeOptions.Style.BorderLeftWidth = 1;
			this.m_ResizeOptions.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
			this.m_ResizeOptions.Style.BorderRightWidth = 1;
			this.m_ResizeOptions.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
			this.m_ResizeOptions.Style.BorderTopWidth = 1;
			this.m_ResizeOptions.Style.Class = "";
			this.m_ResizeOptions.Style.CornerDiameter = 4;
			this.m_ResizeOptions.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
			this.m_ResizeOptions.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
			this.m_ResizeOptions.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
			this.m_ResizeOptions.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
			// 
			// 
			// 
			this.m_ResizeOptions.StyleMouseDown.Class = "";
			this.m_ResizeOptions.StyleMouseDown.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			// 
			// 
			// 
			this.m_ResizeOptions.StyleMouseOver.Class = "";
			this.m_ResizeOptions.StyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.m_ResizeOptions.TabIndex = 23;
			this.m_ResizeOptions.Text = "Resize Properties";
			// 
			// m_HelpPanel
			// 
			this.m_HelpPanel.CanvasColor = System.Drawing.SystemColors.Control;
			this.m_HelpPanel.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
			this.m_HelpPanel.Controls.Add( this.m_HelpText );
			this.m_HelpPanel.Location = new System.Drawing.Point( 16, 460 );
			this.m_HelpPanel.Name = "m_HelpPanel";
			this.m_HelpPanel.Size = new System.Drawing.Size( 276, 124 );
			this.m_HelpPanel.Style.Alignment = System.Drawing.StringAlignment.Center;
			this.m_HelpPanel.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
			this.m_HelpPanel.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
			this.m_HelpPanel.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
			this.m_HelpPanel.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
			this.m_HelpPanel.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
			this.m_HelpPanel.Style.GradientAngle = 90;
			this.m_HelpPanel.TabIndex = 38;
			// 
			// m_HelpText
			// 
			this.m_HelpText.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom ) 
						| System.Windows.Forms.AnchorStyles.Left ) 
						| System.Windows.Forms.AnchorStyles.Right ) ) );
			// 
			// 
			// 
			this.m_HelpText.BackgroundStyle.Class = "";
			this.m_HelpText.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.m_HelpText.BackColor = System.Drawing.Color.Transparent;
			this.m_HelpText.Location = new System.Drawing.Point( 8, 8 );
			this.m_HelpText.Name = "m_HelpText";
			this.m_HelpText.Size = new System.Drawing.Size( 260, 108 );
			this.m_HelpText.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
			this.m_HelpText.TabIndex = 11;
			this.m_HelpText.Text = resources.GetString( "m_HelpText.Text" );
			this.m_HelpText.TextLineAlignment = System.Drawing.StringAlignment.Near;
			this.m_HelpText.WordWrap = true;
			// 
			// ImageResize
			// 
			this.AcceptButton = this.m_OK;
			this.AutoScaleBaseSize = new System.Drawing.Size( 5, 13 );
			this.CancelButton = this.m_Cancel;
			this.ClientSize = new System.Drawing.Size( 418, 601 );
			this.ControlBox = false;
			this.Controls.Add( this.m_HelpPanel );
			this.Controls.Add( this.m_ResizeOptions );
			this.Controls.Add( this.m_Remove );
			this.Controls.Add( this.m_TaggedImageList );
			this.Controls.Add( this.m_Cancel );
			this.Controls.Add( this.m_OK );
			this.DoubleBuffered = true;
			this.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( ( byte )( 0 ) ) );
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ( ( System.Drawing.Icon )( resources.GetObject( "$this.Icon" ) ) );
			this.MinimizeBox = false;
			this.Name = "ImageResize";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Resize";
			this.Closing += new System.ComponentModel.CancelEventHandler( this.ImageResize_Closing );
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler( this.ImageResize_FormClosing );
			((System.ComponentModel.ISupportInitialize)(this.m_Width)).EndInit( );
			((System.ComponentModel.ISupportInitialize)(this.m_Height)).EndInit( );
			((System.ComponentModel.ISupportInitialize)(this.m_HeightPercent)).EndInit( );
			((System.ComponentModel.ISupportInitialize)(this.m_WidthPercent)).EndInit( );
			this.m_ResizeOptions.ResumeLayout( false );
			this.m_HelpPanel.ResumeLayout( false );
			this.ResumeLayout( false );
		}
		#endregion

		/// <summary>
		/// In batch mode the current image's inputs are stored first. Specific applies one size to
		/// all, relative applies one percent to all, and per-image mode checks for images still at
		/// 0.
		/// </summary>
		private void m_OK_Click(object sender, System.EventArgs e)
		{
			// Do the resize

			if ( m_BatchProcess )
			{
				RetrieveProportions();

				if ( m_SpecificSize )
					AllThisSize();
				else if ( m_RelativeSize )
					AllThisPercent();
				else
				{
					foreach ( TaggedImage taggedImage in ImaginaWorkspace.Instance.TaggedList() )
					{
						if ( taggedImage.m_Width == 0 )
						{
							// Yes returns to the dialog so the user can size the missed images; No
							// goes on, and ResizeImages skips every image whose m_Width is still
							// 0.
							if ( System.Windows.Forms.MessageBox.Show( "You have not resized all of the tagged images.\r\n\r\nDo you want to resize those that you may have missed?", "Question", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question ) == DialogResult.Yes )
								return;
							else
								break;
						}
					}
				}

				// The form stays disabled while the modal processing dialog runs.
				Enabled = false;
				
				ImageProcessing imageProcessing = new ImageProcessing( "", null, null, new BackgroundProcessImageDelegate( ResizeImages ), null, false, false, false, "Resize Images", "Resizing images, please wait ..." );
				imageProcessing.ShowDialog( this );
			}
			else
			{
				Enabled = false;
				
				ImageProcessing imageProcessing = new ImageProcessing( Text, m_Bitmap, null, new BackgroundProcessImageDelegate( ResizeImage ), null, true, false, false, "Resize Image", "Resizing image, please wait ..." );
				imageProcessing.ShowDialog( this );
			}

			// The result is OK and the aspect setting is saved even when a resize failed, since
			// both workers return true.
			ImaginaWorkspace.Instance.UpdateImageStatusStatistics();

			ImaginaWorkspace.Instance.PersistentState().m_ResizeMaintainAspectRatio = m_MaintainAspectRatio.Checked;

			DialogResult = DialogResult.OK;
			Close();
		}

		public bool ResizeImage( GeBitmap bitmap, object baseArguments )
		{
			// Saves the new size as a fraction of m_Bitmap, for example 500 / 1000 = 0.5, which
			// the constructor restores next time.
			ImaginaWorkspace.Instance.PersistentState().m_ResizeWidthPercent = ( float ) m_Width.Value / m_Bitmap.Width;
			ImaginaWorkspace.Instance.PersistentState().m_ResizeHeightPercent = ( float ) m_Height.Value / m_Bitmap.Height;

			if ( !bitmap.Resize( (int)System.Math.Round( m_Width.Value ), (int)System.Math.Round( m_Height.Value ), GeBitmap.GeResizeMethod.RESIZE_BICUBIC_FILTER ) )
				ImaginaWorkspace.GeneralError();
			else if ( m_UpdateBitmapResources )
				ImaginaWorkspace.Instance.UpdateBitmapResources();

			return true;
		}

		/// <summary>
		/// The bitmap argument is not used for input; each tagged file is loaded in turn, and files
		/// that are invalid, unsized (m_Width 0) or unsaveable are skipped.
		/// </summary>
		public bool ResizeImages( GeBitmap bitmap, object baseArguments )
		{
			int index = 1;
			int image_count = ImaginaWorkspace.Instance.TaggedList().Count;

			foreach( TaggedImage taggedImage in ImaginaWorkspace.Instance.TaggedList() )
			{
				bitmap = new GeBitmap( taggedImage.m_FileName );

				if ( ( bitmap.IsValid ) && ( taggedImage.m_Width != 0 )	)
				{
					if ( GeBitmap.CanSave( taggedImage.m_FileName ) )
					{
						// index counts skipped images as well, so the status text reflects list
						// position.
						ImaginaWorkspace.Instance.StatusText( "Resizing image " + index + " of " + image_count + " ..." );

						if ( bitmap.Resize( taggedImage.m_Width, taggedImage.m_Height, GeBitmap.GeResizeMethod.RESIZE_BICUBIC_FILTER ) )
						{
							ImaginaWorkspace.Instance.LockImageFile( taggedImage.m_FileName );

							// The file is locked around the save, which uses the stored JPG
							// compression setting.
							if ( !bitmap.Save( taggedImage.m_FileName, ImaginaWorkspace.Instance.PersistentState().m_JPGFileOptions.m_Compression ) )
								System.Windows.Forms.MessageBox.Show( "Could not save to file " + ImaginaWorkspace.FileNameOnly( taggedImage.m_FileName ), "Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error );
							else if ( ImaginaWorkspace.Instance.InvalidateImage( taggedImage.m_FileName ) )
							{
								// When InvalidateImage returns true and an undo step is saved, the
								// current rendering's bitmap is resized to the same size too.
								if ( ImaginaWorkspace.Instance.SaveToUndo( Text ) )
									ImaginaWorkspace.Instance.CurrentRendering.Bitmap.Resize( taggedImage.m_Width, taggedImage.m_Height, GeBitmap.GeResizeMethod.RESIZE_BICUBIC_FILTER );
							}

							ImaginaWorkspace.Instance.UnlockImageFile( taggedImage.m_FileName );
						}
						else
						{
							ImaginaWorkspace.GeneralError();

							// A failed resize ends the whole batch after reporting the error.
							break;
						}
					}
				}

				bitmap.Dispose();

				index++;
			}

			return true;
		}

		private void m_Cancel_Click(object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.Cancel;		
			Close();
		}

		// ---------

		private void m_MaintainAspectRatio_CheckedChanged(object sender, System.EventArgs e)
		{
			// Toggling the lock runs the width handler, so checking it snaps the height to the
			// current width.
			updateWidth( sender, e );
		}

		private void updateWidth(object sender, System.EventArgs e)
		{
			if ( !m_SettingValues )
			{
				m_SettingValues = true;

				// The 1.1 pixel tolerance stops rounding from bouncing the two sides. With a ratio
				// of 1.5, width 600 and height 200 differ by 300, so the height becomes 400.
				if ( ( m_MaintainAspectRatio.Checked ) && ( System.Math.Abs( m_Width.Value - ( m_Height.Value * m_AspectRatio ) ) > 1.1 ) )
					// width = height * ( width / height)
					SetHeight( m_Width.Value / m_AspectRatio );

				// Percents are truncated: 600 / 1000 * 100 gives 60.
				SetWidthPercent( (int) ( ( ( float ) m_Width.Value / m_Bitmap.Width ) * 100 ) );
				SetHeightPercent( (int) ( ( ( float ) m_Height.Value / m_Bitmap.Height ) * 100 ) );

				m_UsePixels = true;
				m_UsePercent = false;

				m_SettingValues = false;
			}
		}

		/// <summary>
		/// Adapter that lets a CancelEventArgs handler reuse the EventArgs version.
		/// </summary>
		private void updateWidth(object sender, System.ComponentModel.CancelEventArgs e)
		{
			updateWidth( sender, e as System.EventArgs );
		}


		private void updateHeight(object sender, System.EventArgs e)
		{
			if ( !m_SettingValues )
			{
				m_SettingValues = true;

				if ( ( m_MaintainAspectRatio.Checked ) && ( System.Math.Abs( m_Height.Value - ( m_Width.Value / m_AspectRatio ) ) > 1.1 ) )
					// height = width * ( height / width)
					SetWidth( m_Height.Value * m_AspectRatio );

				SetWidthPercent( (int) ( ( ( float ) m_Width.Value / m_Bitmap.Width ) * 100 ) );
				SetHeightPercent( (int) ( ( ( float ) m_Height.Value / m_Bitmap.Height ) * 100 ) );

				m_UsePixels = true;
				m_UsePercent = false;

				m_SettingValues = false;
			}
		}

		private void updateHeight(object sender, System.ComponentModel.CancelEventArgs e)
		{
		}

		private void updateWidthPercent(object sender, System.EventArgs e)
		{
			if ( !m_SettingValues )
			{
				m_SettingValues = true;

				// Example: 50 percent of a width of 1000 gives 500; with the lock on, the height
				// becomes 500 over the ratio and the height percent mirrors 50.
				SetWidth( m_WidthPercent.Value / 100 * m_Bitmap.Width );
	
				if ( m_MaintainAspectRatio.Checked )
				{
					SetHeight( m_Width.Value / m_AspectRatio );
					SetHeightPercent(  m_WidthPercent.Value );
				}

				m_UsePixels = false;
				m_UsePercent = true;

				m_SettingValues = false;
			}
		}

		private void updateWidthPercent(object sender, System.ComponentModel.CancelEventArgs e)
		{
		}


		private void updateHeightPercent(object sender, System.EventArgs e)
		{
			if ( !m_SettingValues )
			{
				m_SettingValues = true;

				// Same as the width percent case with the axes swapped: the width becomes height
				// times the ratio.
				SetHeight( m_HeightPercent.Value / 100 * m_Bitmap.Height );

				if ( m_MaintainAspectRatio.Checked )
				{
					SetWidth( m_Height.Value * m_AspectRatio );
					SetWidthPercent(  m_HeightPercent.Value );
				}


				m_UsePixels = false;
				m_UsePercent = true;

				m_SettingValues = false;
			}
		}

		private void updateHeightPercent(object sender, System.ComponentModel.CancelEventArgs e)
		{
		}

		private void AddStandardSize( int width, ref int index )
		{
			// Advances the caller's index, so consecutive calls fill consecutive slots.
			m_StandardSizeList[ index++ ] = new Point( width, (int) ( width / m_AspectRatio ) );
		}

		/// <summary>
		/// Recomputes the stock heights for a new aspect ratio and rewrites the combo text in
		/// place. This depends on filled slots coming first so that item and slot indices match.
		/// </summary>
		private void AdjustStandardSizes()
		{
			if ( m_StandardSizeList != null )
			{
				for( int index = 0; index < m_StandardSizeList.Length; index++ )
				{
					if ( m_StandardSizeList[ index ].X != 0 )
					{
						m_StandardSizeList[ index ].Y = (int) ( m_StandardSizeList[ index ].X / m_AspectRatio );

						m_StandardSizes.Items[ index ] = ( m_StandardSizeList[ index ].X + " x " + m_StandardSizeList[ index ].Y );
					}
				}
			}
		}

		private void m_StandardSizes_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if ( !m_SettingValues )
			{
				m_SettingValues = true;
				
				if ( m_StandardSizes.SelectedIndex >= 0 )
				{
					// Both sides come from the list, which already follows the current aspect
					// ratio, so the lock does not need to adjust them.
					Point size = m_StandardSizeList[ m_StandardSizes.SelectedIndex ];

					SetWidth( size.X );
					SetHeight( size.Y );

					SetWidthPercent( ( int )( ( ( float )size.X / ( float )m_Bitmap.Width ) * 100 ) );
					SetHeightPercent( ( int )( ( ( float )size.Y / ( float )m_Bitmap.Height ) * 100 ) );
				}

				m_UsePixels = true;
				m_UsePercent = false;

				m_SettingValues = false;
			}
		}

		private void m_ScreenSizes_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if ( !m_SettingValues )
			{
				m_SettingValues = true;

				if ( m_ScreenSizes.SelectedIndex >= 0 )
				{
					// Screen sizes need not match the image ratio, so the lock is cleared. The
					// CheckedChanged event this raises reaches updateWidth but is held off by
					// m_SettingValues.
					m_MaintainAspectRatio.Checked = false;

					Point size = m_ScreenSizeList[ m_ScreenSizes.SelectedIndex ];

					SetWidth( size.X );
					SetHeight( size.Y );

					SetWidthPercent( ( int )( ( ( float )size.X / ( float )m_Bitmap.Width ) * 100 ) );
					SetHeightPercent( ( int )( ( ( float )size.Y / ( float )m_Bitmap.Height ) * 100 ) );
				}

				m_UsePixels = true;
				m_UsePercent = false;

				m_SettingValues = false;
			}
		}

		/// <summary>
		/// Clamps to the control's range, 1 to 20000 by design, so 25000 becomes 20000. The percent
		/// setters clamp to 1 to 10000 the same way.
		/// </summary>
		public void SetWidth( double width )
		{
			if ( width < m_Width.MinValue )
				width = m_Width.MinValue;
			
			if ( width > m_Width.MaxValue )
				width = m_Width.MaxValue;
				
			m_Width.Value = width;		
		}
		
		public void SetWidthPercent( double width )
		{
			if ( width < m_WidthPercent.MinValue )
				width = m_WidthPercent.MinValue;
			
			if ( width > m_WidthPercent.MaxValue )
				width = m_WidthPercent.MaxValue;
				
			m_WidthPercent.Value = width;
		}

		public void SetHeight( double height )
		{
			if ( height < m_Height.MinValue )
				height = m_Height.MinValue;
			
			if ( height > m_Height.MaxValue )
				height = m_Height.MaxValue;
				
			m_Height.Value = height;
		}
		
		public void SetHeightPercent( double height )
		{
			if ( height < m_HeightPercent.MinValue )
				height = m_HeightPercent.MinValue;
			
			if ( height > m_HeightPercent.MaxValue )
				height = m_HeightPercent.MaxValue;
				
			m_HeightPercent.Value = height;
		}

		/// <summary>
		/// Applies the entered size to every tagged image other than the current one, whose size
		/// RetrieveProportions has just stored. ratio comes from the current image loaded by
		/// SetupBatchBitmap.
		/// </summary>
		private void AllThisSize()
		{
			ImageManipulation.StartWorking();

			RetrieveProportions();

			int width = (int)System.Math.Round( m_Width.Value );
			int height = (int)System.Math.Round( m_Height.Value );

			float ratio = ( float ) m_Bitmap.Width  / ( float ) m_Bitmap.Height;

			int index = 0;
			int length = ImaginaWorkspace.Instance.TaggedList().Count;

			for( index = 0; index < length; index++ )
			{
				if ( index != m_CurrentImage )
				{
					TaggedImage taggedImage = ImaginaWorkspace.Instance.TaggedList()[ index ] as TaggedImage;

					if ( m_Bitmap != null )
						m_Bitmap.Dispose();

					// Files that load as invalid keep their earlier stored size, possibly 0, which
					// ResizeImages then skips.
					m_Bitmap = new GeBitmap( taggedImage.m_FileName );
					if ( m_Bitmap.IsValid )
					{
						float otherRatio = ( float ) m_Bitmap.Width / ( float ) m_Bitmap.Height;

						if ( !m_MaintainAspectRatio.Checked )
						{
							taggedImage.m_Width = width;
							taggedImage.m_Height = height;
						}
						else if ( ratio >= 1 )
						{
							if ( otherRatio >= 1 )
							{
								taggedImage.m_Width = width;
								taggedImage.m_Height = (int)System.Math.Round( ( double ) ( taggedImage.m_Width / otherRatio ) );
							}
							else
							{
								taggedImage.m_Height = width;
								taggedImage.m_Width = (int)System.Math.Round( ( double ) ( taggedImage.m_Height * otherRatio ) );
							}
						}
						else
						{
							if ( otherRatio >= 1 )
							{
								taggedImage.m_Width = height;
								taggedImage.m_Height = (int)System.Math.Round( ( double ) ( taggedImage.m_Width / otherRatio ) );
							}
							else
							{
								taggedImage.m_Height = height;
								taggedImage.m_Width = (int)System.Math.Round( ( double ) ( taggedImage.m_Height * otherRatio ) );
							}
						}
					}
				}
			}

			// m_Bitmap was replaced file by file in the loop, so the current image is reloaded to
			// show its stored size.
			SetupBatchBitmap();

			ImageManipulation.FinishWorking();
		}

		/// <summary>
		/// Every image, including the current one, gets its own size times the percent, truncated:
		/// 1000x750 at 50 percent gives 500x375.
		/// </summary>
		private void AllThisPercent()
		{
			ImageManipulation.StartWorking();

			RetrieveProportions();

			int index = 0;
			int length = ImaginaWorkspace.Instance.TaggedList().Count;

			for( index = 0; index < length; index++ )
			{
				TaggedImage taggedImage = ImaginaWorkspace.Instance.TaggedList()[ index ] as TaggedImage;

				if ( m_Bitmap != null )
					m_Bitmap.Dispose();

				m_Bitmap = new GeBitmap( taggedImage.m_FileName );
				if ( m_Bitmap.IsValid )
				{
					taggedImage.m_Width = ( int ) ( m_Bitmap.Width * ( ( float ) m_WidthPercent.Value / 100 ) );
					taggedImage.m_Height = ( int ) ( m_Bitmap.Height * ( ( float ) m_HeightPercent.Value / 100 ) );
				}
			}

			SetupBatchBitmap();

			ImageManipulation.FinishWorking();
		}

		/// <summary>
		/// Loads the current tagged file and gives it its real size if none is stored yet, or 1x1
		/// if the file is invalid. It then updates the ratio and stock sizes and shows the stored
		/// size.
		/// </summary>
		private void SetupBatchBitmap()
		{
			int image_count = ImaginaWorkspace.Instance.TaggedList().Count;

			if ( image_count > m_CurrentImage )
			{
			 	TaggedImage taggedImage = ImaginaWorkspace.Instance.TaggedList()[ m_CurrentImage ] as TaggedImage;

				if ( m_Bitmap != null )
					m_Bitmap.Dispose();

				m_Bitmap = new GeBitmap( taggedImage.m_FileName );
				if ( m_Bitmap.IsValid )
				{
					if ( taggedImage.m_Width == 0 )
					{
						taggedImage.m_Width = m_Bitmap.Width;
						taggedImage.m_Height = m_Bitmap.Height;
					}
				}
				else
				{
					taggedImage.m_Width = 1;
					taggedImage.m_Height = 1;
				}

				m_AspectRatio = ( float ) m_Bitmap.Width  / ( float ) m_Bitmap.Height;

				AdjustStandardSizes();

				// Unless the caller has set m_SettingValues, these writes go through the
				// value-change handlers, which also refresh the percent inputs.
				SetWidth( taggedImage.m_Width );
				SetHeight( taggedImage.m_Height );
			}
		}

		private void ImageResize_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Only batch mode owns m_Bitmap; in single mode it is the caller's bitmap and is left
			// alone.
			if ( ( m_BatchProcess ) && ( m_Bitmap != null ) )
			{
				m_Bitmap.Dispose();
				m_Bitmap = null;
			}
		}

		/// <summary>
		/// Copies the rounded inputs into the current tagged image. It must run before
		/// m_CurrentImage changes, or the edits would be lost.
		/// </summary>
		private void RetrieveProportions()
		{
			if ( m_BatchProcess )
			{
				int image_count = ImaginaWorkspace.Instance.TaggedList().Count;

				if ( image_count > m_CurrentImage )
				{
					TaggedImage taggedImage = ImaginaWorkspace.Instance.TaggedList()[ m_CurrentImage ] as TaggedImage;

					taggedImage.m_Width = (int)System.Math.Round( m_Width.Value );
					taggedImage.m_Height = (int)System.Math.Round( m_Height.Value );
				}
			}
		}

		private void m_TaggedImageList_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if ( m_TaggedImageList.SelectedIndices.Count > 0 )
			{			
				int selected = m_TaggedImageList.SelectedIndices[ 0 ];

				// Stores the sizes of the image being left before loading the new one.
				if ( selected != m_CurrentImage )
					RetrieveProportions();

				m_CurrentImage = selected;

				SetupBatchBitmap();	
			}
		}

		private void m_Remove_Click(object sender, System.EventArgs e)
		{
			if ( m_CurrentImage < ImaginaWorkspace.Instance.TaggedList().Count )
			{
				// The tagged list and the list view are kept aligned by removing the same index
				// from both.
				ImaginaWorkspace.Instance.TaggedList().RemoveAt( m_CurrentImage );
				m_TaggedImageList.Items.RemoveAt( m_CurrentImage );
				m_TaggedImageList.SelectedIndices.Clear();

				if ( m_CurrentImage >= ImaginaWorkspace.Instance.TaggedList().Count )
					m_CurrentImage = ImaginaWorkspace.Instance.TaggedList().Count - 1;

				if ( m_CurrentImage < 0 )
				{
					Close();
					return;
				}

				// This index now names the next image and equals m_CurrentImage, so the selection
				// handler loads it without storing the removed image's inputs into it.
				m_TaggedImageList.SelectedIndices.Add( m_CurrentImage );
			}
		}

		/// <summary>
		/// Runs on every close path, including Cancel and the close from Remove. It stops the list
		/// view fill and calls RestoreTaggedList after the constructor's
		/// RemoveNonSaveableTaggedList and any Remove clicks changed the tagged list.
		/// </summary>
		private void ImageResize_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
		{
			ImageManipulation.StopFillingListViewWithImages();
			ImaginaWorkspace.Instance.RestoreTaggedList();
		}
	}
}
