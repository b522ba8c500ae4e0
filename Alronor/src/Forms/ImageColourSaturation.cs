/*
 * A dialog that adjusts a bitmap's colour, either with basic saturation and temperature sliders or
 * with advanced hue, saturation and red/green/blue balance sliders, and shows a live preview.
 * Slider positions are loaded from the workspace's persistent state (stored value × 100) and saved
 * back on OK, while GatherArguments turns them into floats from -1 to 1. The constructor hands
 * ProcessImage and GatherArguments to an ImageProcessingForm, which calls back whenever a preview
 * is needed. ProcessImage skips work when the arguments equal m_LastArguments, unless forced. On
 * OK, the same arguments drive BackgroundProcessImage over the whole bitmap, and
 * m_UsingAdvancedControls decides which filters run.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Alronor.Forms {
	/// <summary>
	/// Summary description for ImageColourSaturation.
	/// </summary>
	public class ImageColourSaturation : Alronor.Forms.ImageProcessingParentForm{		
		private System.Windows.Forms.Button m_OK;
		private System.Windows.Forms.Button m_Cancel;
		private System.Windows.Forms.PictureBox m_DestinationPreview;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.ToolStrip m_ToolStrip;
		private System.Windows.Forms.ToolStripButton m_FastScaling;
		private System.Windows.Forms.ToolStripButton m_ZoomIn;
		private System.Windows.Forms.ToolStripButton m_ZoomOut;
		private System.Windows.Forms.ToolStripButton m_Original;
		private System.Windows.Forms.ToolTip m_ToolTip;
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Snapshot of every slider position, each scaled to -1..1, together with which mode was
		/// active; it is passed through the processing form as a plain object and cast back with
		/// "as".
		/// </summary>
		public class ProcessArguments {
			public bool		m_AdvancedControls;
			// basic
			public float	m_ColourSaturation;
			public float	m_ColourTemperature;
			// advanced
			public float	m_Saturation;
			public float	m_Hue;
			public float	m_Red;
			public float	m_Green;
			public float	m_Blue;

			/// <summary>
			/// Compares all fields exactly, including those of the inactive mode, so a change to a
			/// hidden slider still counts as different; rhs must not be null.
			/// </summary>
			public bool		SameAs( ProcessArguments rhs ){
				return	m_AdvancedControls	== rhs.m_AdvancedControls &&
						m_ColourSaturation	== rhs.m_ColourSaturation &&
						m_ColourTemperature == rhs.m_ColourTemperature &&
						m_Saturation		== rhs.m_Saturation &&
						m_Hue				== rhs.m_Hue &&
						m_Red				== rhs.m_Red &&
						m_Green				== rhs.m_Green && 
						m_Blue				== rhs.m_Blue;
			}
		}

		private System.Windows.Forms.ToolStripButton m_ButtonActualSize;
		private System.Windows.Forms.ToolStripButton m_ButtonBestFit;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.TrackBar m_ColourTemperature;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.TrackBar m_ColourSaturation;
		private System.Windows.Forms.Button m_Reset;
		private System.Windows.Forms.GroupBox m_BasicControls;
		private System.Windows.Forms.Button m_Advanced;
		private System.Windows.Forms.GroupBox m_AdvancedControls;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TrackBar m_Red;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label11;
		private System.Windows.Forms.Label label12;
		private System.Windows.Forms.Label label13;
		private System.Windows.Forms.TrackBar m_Green;
		private System.Windows.Forms.Label label20;
		private System.Windows.Forms.TrackBar m_Saturation;
		private System.Windows.Forms.Label label21;
		private System.Windows.Forms.Label label22;
		private System.Windows.Forms.Label label14;
		private System.Windows.Forms.TrackBar m_Blue;
		private System.Windows.Forms.Label label15;
		private System.Windows.Forms.Label label16;
		private System.Windows.Forms.Label label17;
		private System.Windows.Forms.Label label18;
		private System.Windows.Forms.Label label19;
		private System.Windows.Forms.TrackBar m_Hue;
		private System.Windows.Forms.LinkLabel m_How;
		private System.Windows.Forms.LinkLabel m_What;
		private System.Windows.Forms.PictureBox m_WaitIcon;
		/// <summary>
		/// True while the advanced group is shown; it selects which sliders are saved on OK and
		/// which filters are applied.
		/// </summary>
		private bool		m_UsingAdvancedControls;

		/// <summary>
		/// arguments used for last update, to determine if we would actually be updating anything useful
		/// </summary>
		private ProcessArguments				m_LastArguments = new ProcessArguments();

		public ImageColourSaturation( bool silently, libimage.Managed.GeBitmap bitmap, Alronor.ImageRendering rendering, bool hdr ) {
			InitializeComponent();

			// Persisted values are fractions, so 0.35 becomes slider position 35; a value outside
			// -1..1 would fall outside the TrackBar's -100..100 range, which TrackBar.Value
			// rejects with an exception.
			m_ColourSaturation.Value		= (int)( ImaginaWorkspace.Instance.PersistentState().m_ColourSaturation * 100f );
			m_ColourTemperature.Value		= (int)( ImaginaWorkspace.Instance.PersistentState().m_ColourTemperature * 100f );

			m_Hue.Value						= (int)( ImaginaWorkspace.Instance.PersistentState().m_ColourHue * 100f );
			// Basic and advanced saturation both start from the same persisted saturation value.
			m_Saturation.Value				= (int)( ImaginaWorkspace.Instance.PersistentState().m_ColourSaturation * 100f );
			m_Red.Value						= (int)( ImaginaWorkspace.Instance.PersistentState().m_ColourRed * 100f );
			m_Green.Value					= (int)( ImaginaWorkspace.Instance.PersistentState().m_ColourGreen * 100f );
			m_Blue.Value					= (int)( ImaginaWorkspace.Instance.PersistentState().m_ColourBlue * 100f );

			// ensure that this still overlaps in the centre
			m_AdvancedControls.Location		= m_BasicControls.Location;
			m_AdvancedControls.Visible		= false;

			m_LastArguments					= GatherArguments() as ProcessArguments;
			// Stored inverted so that the toggle on the next line flips it back to the persisted
			// mode; for example, persisted true is set to false here and toggled to true. The
			// toggle also syncs saturation and sets which group is visible.
			m_UsingAdvancedControls			= ! ImaginaWorkspace.Instance.PersistentState().m_ColourAdvanced;
			// Runs before the ImageProcessingForm is created, which is why m_Advanced_Click checks
			// m_ProcessingForm for null.
			m_Advanced_Click( null, new System.EventArgs() );

			new ImageProcessingForm( this, silently, bitmap, new UpdateImageDelegate( ProcessImage ), new ProcessArgumentsDelegate( GatherArguments ), false, hdr, true, true, rendering.CompositeOrientation() );

			// In silent mode the dialog accepts the restored settings at once, without waiting for
			// user input.
			if( silently ) {
				m_OK_Click( null, new System.EventArgs() );
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			if( disposing ) {
				if(components != null) {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent(){
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Alronor.Forms.ImageColourSaturation));
			this.m_OK = new System.Windows.Forms.Button();
			this.m_Cancel = new System.Windows.Forms.Button();
			this.m_DestinationPreview = new System.Windows.Forms.PictureBox();
			this.panel1 = new System.Windows.Forms.Panel();
			this.label2 = new System.Windows.Forms.Label();
			this.m_ToolStrip = new System.Windows.Forms.ToolStrip();
			this.m_FastScaling = new System.Windows.Forms.ToolStripButton();
			this.m_ZoomIn = new System.Windows.Forms.ToolStripButton();
			this.m_ZoomOut = new System.Windows.Forms.ToolStripButton();
			this.m_ButtonActualSize = new System.Windows.Forms.ToolStripButton();
			this.m_ButtonBestFit = new System.Windows.Forms.ToolStripButton();
			this.m_Original = new System.Windows.Forms.ToolStripButton();
			this.m_ToolTip = new System.Windows.Forms.ToolTip(this.components);
			this.m_Reset = new System.Windows.Forms.Button();
			this.m_Advanced = new System.Windows.Forms.Button();
			this.label8 = new System.Windows.Forms.Label();
			this.label9 = new System.Windows.Forms.Label();
			this.label10 = new System.Windows.Forms.Label();
			this.m_ColourTemperature = new System.Windows.Forms.TrackBar();
			this.label5 = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.label7 = new System.Windows.Forms.Label();
			this.m_ColourSaturation = new System.Windows.Forms.TrackBar();
			this.m_BasicControls = new System.Windows.Forms.GroupBox();
			this.m_AdvancedControls = new System.Windows.Forms.GroupBox();
			this.label20 = new System.Windows.Forms.Label();
			this.label14 = new System.Windows.Forms.Label();
			this.m_Blue = new System.Windows.Forms.TrackBar();
			this.m_Saturation = new System.Windows.Forms.TrackBar();
			this.label16 = new System.Windows.Forms.Label();
			this.label18 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.m_Red = new System.Windows.Forms.TrackBar();
			this.label21 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.label11 = new System.Windows.Forms.Label();
			this.label12 = new System.Windows.Forms.Label();
			this.label22 = new System.Windows.Forms.Label();
			this.label15 = new System.Windows.Forms.Label();
			this.label13 = new System.Windows.Forms.Label();
			this.m_Green = new System.Windows.Forms.TrackBar();
			this.label19 = new System.Windows.Forms.Label();
			this.label17 = new System.Windows.Forms.Label();
			this.m_Hue = new System.Windows.Forms.TrackBar();
			this.m_How = new System.Windows.Forms.LinkLabel();
			this.m_What = new System.Windows.Forms.LinkLabel();
			this.m_WaitIcon = new System.Windows.Forms.PictureBox();
			((System.ComponentModel.ISupportInitialize)(this.m_DestinationPreview)).BeginInit();
			this.panel1.SuspendLayout();
			this.m_ToolStrip.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_ColourTemperature)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.m_ColourSaturation)).BeginInit();
			this.m_BasicControls.SuspendLayout();
			this.m_AdvancedControls.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_Blue)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.m_Saturation)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.m_Red)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.m_Green)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.m_Hue)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.m_WaitIcon)).BeginInit();
			this.SuspendLayout();
			// 
			// m_OK
			// 
			this.m_OK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.m_OK.Location = new System.Drawing.Point(604, 16);
			this.m_OK.Name = "m_OK";
			this.m_OK.Size = new System.Drawing.Size(96, 23);
			this.m_OK.TabIndex = 0;
			this.m_OK.Text = "OK";
			this.m_OK.Click += new System.EventHandler(this.m_OK_Click);
			// 
			// m_Cancel
			// 
			this.m_Cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.m_Cancel.Location = new System.Drawing.Point(604, 48);
			this.m_Cancel.Name = "m_Cancel";
			this.m_Cancel.Size = new System.Drawing.Size(96, 23);
			this.m_Cancel.TabIndex = 1;
			this.m_Cancel.Text = "Cancel";
			// 
			// m_DestinationPreview
			// 
			this.m_DestinationPreview.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.m_DestinationPreview.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.m_DestinationPreview.Location = new System.Drawing.Point(16, 16);
			this.m_DestinationPreview.Name = "m_DestinationPreview";
			this.m_DestinationPreview.Size = new System.Drawing.Size(272, 252);
			this.m_DestinationPreview.TabIndex = 9;
			this.m_DestinationPreview.TabStop = false;
			// 
			// panel1
			// 
			this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.panel1.Controls.Add(this.label2);
			this.panel1.Location = new System.Drawing.Point(16, 308);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(272, 168);
			this.panel1.TabIndex = 15;
			// 
			// label2
			// 
			this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.label2.Location = new System.Drawing.Point(8, 8);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(256, 152);
			this.label2.TabIndex = 11;
			this.label2.Text = resources.GetString("label2.Text");
			// 
			// m_ToolStrip
			// 
			this.m_ToolStrip.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.m_ToolStrip.AutoSize = false;
			this.m_ToolStrip.Dock = System.Windows.Forms.DockStyle.None;
			this.m_ToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.m_ToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_FastScaling,
            this.m_ZoomIn,
            this.m_ZoomOut,
            this.m_ButtonActualSize,
            this.m_ButtonBestFit,
            this.m_Original});
			this.m_ToolStrip.Location = new System.Drawing.Point(16, 268);
			this.m_ToolStrip.Name = "m_ToolStrip";
			this.m_ToolStrip.Size = new System.Drawing.Size(272, 25);
			this.m_ToolStrip.TabIndex = 18;
			this.m_ToolStrip.Text = "toolStrip1";
			// 
			// m_FastScaling
			// 
			this.m_FastScaling.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.m_FastScaling.Image = ((System.Drawing.Image)(resources.GetObject("m_FastScaling.Image")));
			this.m_FastScaling.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.m_FastScaling.Name = "m_FastScaling";
			this.m_FastScaling.Size = new System.Drawing.Size(23, 22);
			this.m_FastScaling.Text = "toolStripButton1";
			this.m_FastScaling.ToolTipText = "Toggle high quality preview on / off";
			// 
			// m_ZoomIn
			// 
			this.m_ZoomIn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.m_ZoomIn.Image = ((System.Drawing.Image)(resources.GetObject("m_ZoomIn.Image")));
			this.m_ZoomIn.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.m_ZoomIn.Name = "m_ZoomIn";
			this.m_ZoomIn.Size = new System.Drawing.Size(23, 22);
			this.m_ZoomIn.Text = "toolStripButton1";
			this.m_ZoomIn.ToolTipText = "Zoom in to the image";
			// 
			// m_ZoomOut
			// 
			this.m_ZoomOut.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.m_ZoomOut.Image = ((System.Drawing.Image)(resources.GetObject("m_ZoomOut.Image")));
			this.m_ZoomOut.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.m_ZoomOut.Name = "m_ZoomOut";
			this.m_ZoomOut.Size = new System.Drawing.Size(23, 22);
			this.m_ZoomOut.Text = "toolStripButton2";
			this.m_ZoomOut.ToolTipText = "Zoom away from the image";
			// 
			// m_ButtonActualSize
			// 
			this.m_ButtonActualSize.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.m_ButtonActualSize.Image = ((System.Drawing.Image)(resources.GetObject("m_ButtonActualSize.Image")));
			this.m_ButtonActualSize.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.m_ButtonActualSize.Name = "m_ButtonActualSize";
			this.m_ButtonActualSize.Size = new System.Drawing.Size(23, 22);
			this.m_ButtonActualSize.Text = "View the image at actual size within the window";
			// 
			// m_ButtonBestFit
			// 
			this.m_ButtonBestFit.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.m_ButtonBestFit.Image = ((System.Drawing.Image)(resources.GetObject("m_ButtonBestFit.Image")));
			this.m_ButtonBestFit.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.m_ButtonBestFit.Name = "m_ButtonBestFit";
			this.m_ButtonBestFit.Size = new System.Drawing.Size(23, 22);
			this.m_ButtonBestFit.Text = "View the image at best fit, or optimum size for the window";
			// 
			// m_Original
			// 
			this.m_Original.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.m_Original.Image = ((System.Drawing.Image)(resources.GetObject("m_Original.Image")));
			this.m_Original.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.m_Original.Name = "m_Original";
			this.m_Original.Size = new System.Drawing.Size(23, 22);
			this.m_Original.Text = "toolStripButton3";
			this.m_Original.ToolTipText = "Compare with the image prior to being changed";
			// 
			// m_Reset
			// 
			this.m_Reset.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.m_Reset.Location = new System.Drawing.Point(604, 80);
			this.m_Reset.Name = "m_Reset";
			this.m_Reset.Size = new System.Drawing.Size(96, 23);
			this.m_Reset.TabIndex = 2;
			this.m_Reset.Text = "Reset";
			this.m_ToolTip.SetToolTip(this.m_Reset, "Reset adjustments back to default settings");
			this.m_Reset.Click += new System.EventHandler(this.ResetClick);
			// 
			// m_Advanced
			// 
			this.m_Advanced.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.m_Advanced.Location = new System.Drawing.Point(604, 112);
			this.m_Advanced.Name = "m_Advanced";
			this.m_Advanced.Size = new System.Drawing.Size(96, 23);
			this.m_Advanced.TabIndex = 3;
			this.m_Advanced.Text = "Advanced";
			this.m_ToolTip.SetToolTip(this.m_Advanced, "Toggle between basic and advanced features");
			this.m_Advanced.Click += new System.EventHandler(this.m_Advanced_Click);
			// 
			// label8
			// 
			this.label8.Location = new System.Drawing.Point(240, 100);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(40, 16);
			this.label8.TabIndex = 6;
			this.label8.Text = "Warm";
			// 
			// label9
			// 
			this.label9.Location = new System.Drawing.Point(8, 100);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(40, 16);
			this.label9.TabIndex = 4;
			this.label9.Text = "Cool";
			this.label9.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// label10
			// 
			this.label10.Location = new System.Drawing.Point(56, 72);
			this.label10.Name = "label10";
			this.label10.Size = new System.Drawing.Size(176, 16);
			this.label10.TabIndex = 5;
			this.label10.Text = "Temperature";
			this.label10.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// m_ColourTemperature
			// 
			this.m_ColourTemperature.AutoSize = false;
			this.m_ColourTemperature.LargeChange = 10;
			this.m_ColourTemperature.Location = new System.Drawing.Point(56, 88);
			this.m_ColourTemperature.Maximum = 100;
			this.m_ColourTemperature.Minimum = -100;
			this.m_ColourTemperature.Name = "m_ColourTemperature";
			this.m_ColourTemperature.Size = new System.Drawing.Size(176, 32);
			this.m_ColourTemperature.TabIndex = 7;
			this.m_ColourTemperature.TickFrequency = 10;
			this.m_ColourTemperature.TickStyle = System.Windows.Forms.TickStyle.TopLeft;
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(240, 48);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(40, 16);
			this.label5.TabIndex = 2;
			this.label5.Text = "High";
			// 
			// label6
			// 
			this.label6.Location = new System.Drawing.Point(8, 48);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(40, 16);
			this.label6.TabIndex = 0;
			this.label6.Text = "Low";
			this.label6.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// label7
			// 
			this.label7.Location = new System.Drawing.Point(56, 20);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(176, 16);
			this.label7.TabIndex = 1;
			this.label7.Text = "Saturation";
			this.label7.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// m_ColourSaturation
			// 
			this.m_ColourSaturation.AutoSize = false;
			this.m_ColourSaturation.LargeChange = 10;
			this.m_ColourSaturation.Location = new System.Drawing.Point(56, 36);
			this.m_ColourSaturation.Maximum = 100;
			this.m_ColourSaturation.Minimum = -100;
			this.m_ColourSaturation.Name = "m_ColourSaturation";
			this.m_ColourSaturation.Size = new System.Drawing.Size(176, 32);
			this.m_ColourSaturation.TabIndex = 3;
			this.m_ColourSaturation.TickFrequency = 10;
			this.m_ColourSaturation.TickStyle = System.Windows.Forms.TickStyle.TopLeft;
			// 
			// m_BasicControls
			// 
			this.m_BasicControls.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.m_BasicControls.Controls.Add(this.label7);
			this.m_BasicControls.Controls.Add(this.m_ColourSaturation);
			this.m_BasicControls.Controls.Add(this.label8);
			this.m_BasicControls.Controls.Add(this.label6);
			this.m_BasicControls.Controls.Add(this.label9);
			this.m_BasicControls.Controls.Add(this.label5);
			this.m_BasicControls.Controls.Add(this.label10);
			this.m_BasicControls.Controls.Add(this.m_ColourTemperature);
			this.m_BasicControls.ForeColor = System.Drawing.SystemColors.ControlText;
			this.m_BasicControls.Location = new System.Drawing.Point(304, 12);
			this.m_BasicControls.Name = "m_BasicControls";
			this.m_BasicControls.Size = new System.Drawing.Size(284, 132);
			this.m_BasicControls.TabIndex = 4;
			this.m_BasicControls.TabStop = false;
			this.m_BasicControls.Text = "Basic";
			// 
			// m_AdvancedControls
			// 
			this.m_AdvancedControls.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.m_AdvancedControls.Controls.Add(this.label20);
			this.m_AdvancedControls.Controls.Add(this.label14);
			this.m_AdvancedControls.Controls.Add(this.m_Blue);
			this.m_AdvancedControls.Controls.Add(this.m_Saturation);
			this.m_AdvancedControls.Controls.Add(this.label16);
			this.m_AdvancedControls.Controls.Add(this.label18);
			this.m_AdvancedControls.Controls.Add(this.label1);
			this.m_AdvancedControls.Controls.Add(this.m_Red);
			this.m_AdvancedControls.Controls.Add(this.label21);
			this.m_AdvancedControls.Controls.Add(this.label3);
			this.m_AdvancedControls.Controls.Add(this.label4);
			this.m_AdvancedControls.Controls.Add(this.label11);
			this.m_AdvancedControls.Controls.Add(this.label12);
			this.m_AdvancedControls.Controls.Add(this.label22);
			this.m_AdvancedControls.Controls.Add(this.label15);
			this.m_AdvancedControls.Controls.Add(this.label13);
			this.m_AdvancedControls.Controls.Add(this.m_Green);
			this.m_AdvancedControls.Controls.Add(this.label19);
			this.m_AdvancedControls.Controls.Add(this.label17);
			this.m_AdvancedControls.Controls.Add(this.m_Hue);
			this.m_AdvancedControls.ForeColor = System.Drawing.SystemColors.ControlText;
			this.m_AdvancedControls.Location = new System.Drawing.Point(304, 156);
			this.m_AdvancedControls.Name = "m_AdvancedControls";
			this.m_AdvancedControls.Size = new System.Drawing.Size(284, 288);
			this.m_AdvancedControls.TabIndex = 5;
			this.m_AdvancedControls.TabStop = false;
			this.m_AdvancedControls.Text = "Advanced";
			// 
			// label20
			// 
			this.label20.Location = new System.Drawing.Point(56, 20);
			this.label20.Name = "label20";
			this.label20.Size = new System.Drawing.Size(176, 16);
			this.label20.TabIndex = 1;
			this.label20.Text = "Saturation";
			this.label20.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// label14
			// 
			this.label14.Location = new System.Drawing.Point(56, 228);
			this.label14.Name = "label14";
			this.label14.Size = new System.Drawing.Size(176, 16);
			this.label14.TabIndex = 17;
			this.label14.Text = "Blue";
			this.label14.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// m_Blue
			// 
			this.m_Blue.AutoSize = false;
			this.m_Blue.LargeChange = 10;
			this.m_Blue.Location = new System.Drawing.Point(56, 244);
			this.m_Blue.Maximum = 100;
			this.m_Blue.Minimum = -100;
			this.m_Blue.Name = "m_Blue";
			this.m_Blue.Size = new System.Drawing.Size(176, 32);
			this.m_Blue.TabIndex = 19;
			this.m_Blue.TickFrequency = 10;
			this.m_Blue.TickStyle = System.Windows.Forms.TickStyle.TopLeft;
			// 
			// m_Saturation
			// 
			this.m_Saturation.AutoSize = false;
			this.m_Saturation.LargeChange = 10;
			this.m_Saturation.Location = new System.Drawing.Point(56, 36);
			this.m_Saturation.Maximum = 100;
			this.m_Saturation.Minimum = -100;
			this.m_Saturation.Name = "m_Saturation";
			this.m_Saturation.Size = new System.Drawing.Size(176, 32);
			this.m_Saturation.TabIndex = 3;
			this.m_Saturation.TickFrequency = 10;
			this.m_Saturation.TickStyle = System.Windows.Forms.TickStyle.TopLeft;
			// 
			// label16
			// 
			this.label16.Location = new System.Drawing.Point(8, 256);
			this.label16.Name = "label16";
			this.label16.Size = new System.Drawing.Size(40, 16);
			this.label16.TabIndex = 16;
			this.label16.Text = "Low";
			this.label16.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// label18
			// 
			this.label18.Location = new System.Drawing.Point(240, 256);
			this.label18.Name = "label18";
			this.label18.Size = new System.Drawing.Size(40, 16);
			this.label18.TabIndex = 18;
			this.label18.Text = "High";
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(56, 124);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(176, 16);
			this.label1.TabIndex = 9;
			this.label1.Text = "Red";
			this.label1.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// m_Red
			// 
			this.m_Red.AutoSize = false;
			this.m_Red.LargeChange = 10;
			this.m_Red.Location = new System.Drawing.Point(56, 140);
			this.m_Red.Maximum = 100;
			this.m_Red.Minimum = -100;
			this.m_Red.Name = "m_Red";
			this.m_Red.Size = new System.Drawing.Size(176, 32);
			this.m_Red.TabIndex = 11;
			this.m_Red.TickFrequency = 10;
			this.m_Red.TickStyle = System.Windows.Forms.TickStyle.TopLeft;
			// 
			// label21
			// 
			this.label21.Location = new System.Drawing.Point(8, 48);
			this.label21.Name = "label21";
			this.label21.Size = new System.Drawing.Size(40, 16);
			this.label21.TabIndex = 0;
			this.label21.Text = "Low";
			this.label21.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(240, 204);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(40, 16);
			this.label3.TabIndex = 14;
			this.label3.Text = "High";
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(8, 152);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(40, 16);
			this.label4.TabIndex = 8;
			this.label4.Text = "Low";
			this.label4.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// label11
			// 
			this.label11.Location = new System.Drawing.Point(8, 204);
			this.label11.Name = "label11";
			this.label11.Size = new System.Drawing.Size(40, 16);
			this.label11.TabIndex = 12;
			this.label11.Text = "Low";
			this.label11.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// label12
			// 
			this.label12.Location = new System.Drawing.Point(240, 152);
			this.label12.Name = "label12";
			this.label12.Size = new System.Drawing.Size(40, 16);
			this.label12.TabIndex = 10;
			this.label12.Text = "High";
			// 
			// label22
			// 
			this.label22.Location = new System.Drawing.Point(240, 48);
			this.label22.Name = "label22";
			this.label22.Size = new System.Drawing.Size(40, 16);
			this.label22.TabIndex = 2;
			this.label22.Text = "High";
			// 
			// label15
			// 
			this.label15.Location = new System.Drawing.Point(240, 100);
			this.label15.Name = "label15";
			this.label15.Size = new System.Drawing.Size(40, 16);
			this.label15.TabIndex = 6;
			this.label15.Text = "Right";
			// 
			// label13
			// 
			this.label13.Location = new System.Drawing.Point(56, 176);
			this.label13.Name = "label13";
			this.label13.Size = new System.Drawing.Size(176, 16);
			this.label13.TabIndex = 13;
			this.label13.Text = "Green";
			this.label13.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// m_Green
			// 
			this.m_Green.AutoSize = false;
			this.m_Green.LargeChange = 10;
			this.m_Green.Location = new System.Drawing.Point(56, 192);
			this.m_Green.Maximum = 100;
			this.m_Green.Minimum = -100;
			this.m_Green.Name = "m_Green";
			this.m_Green.Size = new System.Drawing.Size(176, 32);
			this.m_Green.TabIndex = 15;
			this.m_Green.TickFrequency = 10;
			this.m_Green.TickStyle = System.Windows.Forms.TickStyle.TopLeft;
			// 
			// label19
			// 
			this.label19.Location = new System.Drawing.Point(56, 72);
			this.label19.Name = "label19";
			this.label19.Size = new System.Drawing.Size(176, 16);
			this.label19.TabIndex = 5;
			this.label19.Text = "Hue";
			this.label19.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// label17
			// 
			this.label17.Location = new System.Drawing.Point(8, 100);
			this.label17.Name = "label17";
			this.label17.Size = new System.Drawing.Size(40, 16);
			this.label17.TabIndex = 4;
			this.label17.Text = "Left";
			this.label17.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// m_Hue
			// 
			this.m_Hue.AutoSize = false;
			this.m_Hue.LargeChange = 10;
			this.m_Hue.Location = new System.Drawing.Point(56, 88);
			this.m_Hue.Maximum = 100;
			this.m_Hue.Minimum = -100;
			this.m_Hue.Name = "m_Hue";
			this.m_Hue.Size = new System.Drawing.Size(176, 32);
			this.m_Hue.TabIndex = 7;
			this.m_Hue.TickFrequency = 10;
			this.m_Hue.TickStyle = System.Windows.Forms.TickStyle.TopLeft;
			// 
			// m_How
			// 
			this.m_How.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.m_How.AutoSize = true;
			this.m_How.Location = new System.Drawing.Point(604, 168);
			this.m_How.Name = "m_How";
			this.m_How.Size = new System.Drawing.Size(94, 13);
			this.m_How.TabIndex = 27;
			this.m_How.TabStop = true;
			this.m_How.Text = "How does it work?";
			// 
			// m_What
			// 
			this.m_What.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.m_What.AutoSize = true;
			this.m_What.Location = new System.Drawing.Point(604, 148);
			this.m_What.Name = "m_What";
			this.m_What.Size = new System.Drawing.Size(94, 13);
			this.m_What.TabIndex = 26;
			this.m_What.TabStop = true;
			this.m_What.Text = "What is all of this?";
			// 
			// m_WaitIcon
			// 
			this.m_WaitIcon.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.m_WaitIcon.Image = global::Alronor.Properties.Resources.loader1;
			this.m_WaitIcon.Location = new System.Drawing.Point(672, 448);
			this.m_WaitIcon.Name = "m_WaitIcon";
			this.m_WaitIcon.Size = new System.Drawing.Size(32, 32);
			this.m_WaitIcon.TabIndex = 29;
			this.m_WaitIcon.TabStop = false;
			// 
			// ImageColourSaturation
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.ClientSize = new System.Drawing.Size(718, 495);
			this.ControlBox = false;
			this.Controls.Add(this.m_WaitIcon);
			this.Controls.Add(this.m_How);
			this.Controls.Add(this.m_What);
			this.Controls.Add(this.m_AdvancedControls);
			this.Controls.Add(this.m_Advanced);
			this.Controls.Add(this.m_BasicControls);
			this.Controls.Add(this.m_Reset);
			this.Controls.Add(this.m_ToolStrip);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.m_DestinationPreview);
			this.Controls.Add(this.m_Cancel);
			this.Controls.Add(this.m_OK);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MinimizeBox = false;
			this.Name = "ImageColourSaturation";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Colour Saturation / Temperature";
			((System.ComponentModel.ISupportInitialize)(this.m_DestinationPreview)).EndInit();
			this.panel1.ResumeLayout(false);
			this.m_ToolStrip.ResumeLayout(false);
			this.m_ToolStrip.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_ColourTemperature)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.m_ColourSaturation)).EndInit();
			this.m_BasicControls.ResumeLayout(false);
			this.m_AdvancedControls.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.m_Blue)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.m_Saturation)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.m_Red)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.m_Green)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.m_Hue)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.m_WaitIcon)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		/// <summary>
		/// The OK button has been pressed - save the processing arguments and continue
		/// </summary>
		private	void	m_OK_Click(object sender, System.EventArgs e) {
			// Only the active mode's sliders are persisted, so the inactive mode keeps its earlier
			// stored values, except saturation, which both modes write to the same field.
			ImaginaWorkspace.Instance.PersistentState().m_ColourAdvanced = m_UsingAdvancedControls;
			if( m_UsingAdvancedControls ){
				ImaginaWorkspace.Instance.PersistentState().m_ColourHue				= (float)( m_Hue.Value ) / 100f;
				ImaginaWorkspace.Instance.PersistentState().m_ColourSaturation		= (float)( m_Saturation.Value ) / 100f;
				ImaginaWorkspace.Instance.PersistentState().m_ColourRed				= (float)( m_Red.Value ) / 100f;
				ImaginaWorkspace.Instance.PersistentState().m_ColourGreen			= (float)( m_Green.Value ) / 100f;
				ImaginaWorkspace.Instance.PersistentState().m_ColourBlue			= (float)( m_Blue.Value ) / 100f;
			}else{
				ImaginaWorkspace.Instance.PersistentState().m_ColourSaturation		= (float)( m_ColourSaturation.Value ) / 100f;
				ImaginaWorkspace.Instance.PersistentState().m_ColourTemperature		= (float)( m_ColourTemperature.Value ) / 100f;
			}
			// Fresh arguments and the two static delegates are passed on, so the full-size
			// processing needs nothing from this form's controls.
			m_ProcessingForm.OKClick( GatherArguments(), new BackgroundProcessImageDelegate( BackgroundProcessImage ), new CancelProcessImageDelegate( CancelProcessImage ) );
		}

		/// <summary>
		/// Applies the chosen filters to the whole bitmap. In advanced mode hue/saturation runs
		/// first and RGB balance only runs if it succeeded, and any failed step returns false.
		/// baseArguments must be a ProcessArguments, because any other type casts to null.
		/// </summary>
		static public bool	BackgroundProcessImage( libimage.Managed.GeBitmap bitmap, object baseArguments ){
			ProcessArguments	arguments = baseArguments as ProcessArguments;
			if( arguments.m_AdvancedControls ){
				if( bitmap.HueSaturation( arguments.m_Hue, arguments.m_Saturation ) ){
					if( ! bitmap.RedGreenBlueBalance( arguments.m_Red, arguments.m_Green, arguments.m_Blue ) ){
						return	false;
					}
				}else{
					return	false;
				}
			} else if( !bitmap.TemperatureSaturation( arguments.m_ColourTemperature, arguments.m_ColourSaturation ) ){
				return false;
			}
			return true;
		}

		/// <summary>
		/// Passes the bitmap's own Cancel result straight through to the caller.
		/// </summary>
		static public bool	CancelProcessImage( libimage.Managed.GeBitmap bitmap ){
			return bitmap.Cancel();
		}

		/// <summary>
		/// Each slider value is divided by its Maximum of 100, so the -100..100 range maps to
		/// -1..1; for example, -40 becomes -0.4. This matches the /100 used when persisting only
		/// because Maximum is 100.
		/// </summary>
		public object		GatherArguments(){
			ProcessArguments	res = new ProcessArguments();
			res.m_AdvancedControls						= m_UsingAdvancedControls;
			res.m_ColourSaturation						= (float)( m_ColourSaturation.Value )	/ (float)( m_ColourSaturation.Maximum );
			res.m_ColourTemperature						= (float)( m_ColourTemperature.Value )	/ (float)( m_ColourTemperature.Maximum );
			res.m_Hue									= (float)( m_Hue.Value )				/ (float)( m_Hue.Maximum );
			res.m_Saturation							= (float)( m_Saturation.Value )			/ (float)( m_Saturation.Maximum );
			res.m_Red									= (float)( m_Red.Value )				/ (float)( m_Red.Maximum );
			res.m_Green									= (float)( m_Green.Value )				/ (float)( m_Green.Maximum );
			res.m_Blue									= (float)( m_Blue.Value )				/ (float)( m_Blue.Maximum );
			return res;
		}

		/// <summary>
		/// Entry point for preview requests. Returns true without processing when the arguments are
		/// unchanged and force is false; otherwise it records the new arguments and queues the
		/// container-based overload with them.
		/// </summary>
		public	bool		ProcessImage( ImageProcessor processor, ScalingArguments scalingArguments, bool force ){
			ProcessArguments	arguments = GatherArguments() as ProcessArguments;
			if( force || ! arguments.SameAs( m_LastArguments ) ){
				// updating image
				m_LastArguments		= arguments;
				return	processor.Process( null, new ProcessImageDelegate( ProcessImage ), arguments, scalingArguments );
			}
			return	true;	// no need to update
		}

		/// <summary>
		/// Filters a private copy of the source, so the shared source bitmap is never altered; the
		/// copy is made under a lock on the source. Returns true when there is no valid source, and
		/// false when the copy is invalid or a filter fails.
		/// </summary>
		public	bool		ProcessImage( ProcessImageContainer processImageContainer ){
			if( processImageContainer.m_SourceBitmap != null && processImageContainer.m_SourceBitmap.IsValid ){
				// retrieve image data - from local source copy
				libimage.Managed.GeBitmap	inputBitmap = null;
				lock( processImageContainer.m_SourceBitmap ){
					inputBitmap = new libimage.Managed.GeBitmap( processImageContainer.m_SourceBitmap );
				}
				if( inputBitmap != null && inputBitmap.IsValid ){
					// determine extents of visible region
					int		x = -1, y = -1, w = -1, h = -1;
					// Fills x, y, w and h with the visible region, so only that rectangle is
					// filtered for the preview.
					m_ProcessingForm.GetVisiblePortion( ref x, ref y, ref w, ref h, true, inputBitmap );
					// process image
					ProcessArguments	arguments = processImageContainer.m_ProcessingArguments as ProcessArguments;
					if( arguments.m_AdvancedControls ){
						// Short-circuit evaluation means RGB balance is skipped when
						// hue/saturation fails, giving false.
						if(	inputBitmap.HueSaturation( arguments.m_Hue, arguments.m_Saturation, x, y, w, h )
							&& inputBitmap.RedGreenBlueBalance( arguments.m_Red, arguments.m_Green, arguments.m_Blue, x, y, w, h ) ){
							return	m_ProcessingForm.UpdateProcessedBitmap( inputBitmap );
						}
					} else if( inputBitmap.TemperatureSaturation( arguments.m_ColourTemperature, arguments.m_ColourSaturation, x, y, w, h ) ) {
						return m_ProcessingForm.UpdateProcessedBitmap( inputBitmap );
					}
				}
				return	false;
			}
			return	true;
		}

		/// <summary>
		/// Zeroes only the active mode's sliders. The changes sit between BlockProperties and
		/// UnblockProperties, and then one unforced preview is requested.
		/// </summary>
		private void ResetClick(object sender, System.EventArgs e) {
			m_ProcessingForm.BlockProperties();
			if( m_UsingAdvancedControls ){
				m_Red.Value					= 0;
				m_Green.Value				= 0;
				m_Blue.Value				= 0;

				m_Hue.Value					= 0;
				m_Saturation.Value			= 0;
			}else{
				m_ColourSaturation.Value	= 0;
				m_ColourTemperature.Value	= 0;
			}
			m_ProcessingForm.UnblockProperties();
			m_ProcessingForm.ProcessImage( null, false );
		}

		/// <summary>
		/// Copies saturation into the group being shown so the value carries over between modes. It
		/// then forces a preview because the active filter set has changed.
		/// </summary>
		private void m_Advanced_Click(object sender, System.EventArgs e) {
			m_UsingAdvancedControls			= ! m_UsingAdvancedControls;
			m_Advanced.Text					= m_UsingAdvancedControls ? "Basic" : "Advanced";
			if( m_UsingAdvancedControls ){
				m_Saturation.Value			= m_ColourSaturation.Value;		// transfer this
			}else{
				m_ColourSaturation.Value	= m_Saturation.Value;
			}
			m_BasicControls.Visible			= ! m_UsingAdvancedControls;
			m_AdvancedControls.Visible		= m_UsingAdvancedControls;

			if( m_ProcessingForm != null ){
				m_ProcessingForm.ProcessImage( null, true );	// just supply null image, rather than processing current one
			} 
		}
	}
}
