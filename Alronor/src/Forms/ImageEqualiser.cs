/*
 * A curve-transformation dialog: it draws a brightness histogram of the source image, lets the
 * user drag input and output range markers and edit a curve of control points, and sends those
 * settings to a processing form for preview and final use. The preset effects and the custom
 * editor both write the active curve into m_BandCurvePoints, while m_UserBandCurvePoints holds the
 * editable copy that mouse drags change. GatherArguments copies the ranges, curve and combo
 * choices into a ProcessArguments object. ProcessImage compares that object with the last one to
 * skip unchanged previews, and BackgroundProcessImage applies it on OK. Settings are read from the
 * workspace's persistent state on construction and written back in m_OK_Click.
 */
namespace Alronor.Forms
{
	using System;
	using System.Collections.Generic;
	using System.Drawing;
	using System.Drawing.Imaging;
	using System.Windows.Forms;
	using Microsoft.DirectX;
	using libimage.Managed;
		
	/// <summary>
	/// Dialog for mapping brightness ranges and applying curve transformations to an image.
	/// </summary>
	public class ImageEqualiser : ImageProcessingParentForm
	{
		/// <summary>
		/// Stays true until InitializeComponent returns; EffectMagnitudeScroll does nothing while
		/// it is true.
		/// </summary>
		bool Constructing = true;
		/// <summary>
		/// Snapshot of every dialog setting that the curve processing needs, so the preview and the
		/// OK pass can work from values the user can no longer change.
		/// </summary>
		public class ProcessArguments
		{
			public int m_CurveEffect;
			/// <summary>
			/// Index into the Apply To list, later cast straight to GeBitmap.GeColourAttribute, so
			/// the list order must match that enum.
			/// </summary>
			public int m_ApplyTo;
			/// <summary>
			/// The four range ends are normalised brightness values; the dialog keeps them between
			/// 0 and 1.
			/// </summary>
			public float m_InputRangeStart;
			public float m_InputRangeEnd;
			public float m_OutputRangeStart;
			public float m_OutputRangeEnd;
			public bool m_DarkToLight;
			public bool m_UseLuminance;
			/// <summary>
			/// Sized to m_NumCurvePoints by default, but GatherArguments replaces it with an array
			/// matching the live curve's length.
			/// </summary>
			public Vector2[] m_BandCurvePoints = new Vector2[m_NumCurvePoints];
			
			/// <summary>
			/// Used by ProcessImage to skip work when nothing changed. m_UseLuminance is not
			/// compared, so a change to it alone does not count as a difference.
			/// </summary>
			public bool SameAs(ProcessArguments rhs)
			{
				if(m_CurveEffect == rhs.m_CurveEffect &&
				   m_ApplyTo == rhs.m_ApplyTo &&
				   m_InputRangeStart == rhs.m_InputRangeStart &&
				   m_InputRangeEnd == rhs.m_InputRangeEnd &&
				   m_OutputRangeStart == rhs.m_OutputRangeStart &&
				   m_OutputRangeEnd == rhs.m_OutputRangeEnd &&
				   m_DarkToLight == rhs.m_DarkToLight)
				{
					// Presets make 5 or 10 points and custom curves make a variable count, so
					// differing lengths mean different curves before any element is read.
					if(m_BandCurvePoints.Length != rhs.m_BandCurvePoints.Length)
					{
						return false;
					}
					
					for(int i = 0; i < m_BandCurvePoints.Length; i++)
					{
						// Exact comparison of each point; any float difference at all counts as a
						// change and leads to reprocessing.
						if(m_BandCurvePoints[i] != rhs.m_BandCurvePoints[i])
						{
							return false;
						}
					}
					
					return true;
				}
				
				return false;
			}
		}

		const float m_MaxGamma = 3.5f;
		/// <summary>
		/// Pixel distance from a range marker within which hovering turns the cursor into a
		/// splitter and a press starts a drag.
		/// </summary>
		const int m_RangeSlack = 8;
		/// <summary>
		/// Point count used by the contrast preset and as the default curve array size; other
		/// presets use 5 points.
		/// </summary>
		const int m_NumCurvePoints = 10;
		/// <summary>
		/// Capacity of m_UserBandCurvePoints; a press that would add a point beyond this many is
		/// ignored.
		/// </summary>
		public const int m_MaxUserCurvePoints = 12;
		/// <summary>
		/// Number of leading entries of m_UserBandCurvePoints that are in use; zero whenever the
		/// selected effect is not Custom.
		/// </summary>
		int m_NumUserBandCurvePoints;
		Vector2[] m_UserBandCurvePoints = new Vector2[m_MaxUserCurvePoints];
		Vector2[] m_BandCurvePoints = new Vector2[m_NumCurvePoints];
		/// <summary>
		/// Index of the highlighted or dragged control point, or -1 after hovering over empty
		/// space.
		/// </summary>
		int m_CurUserBandCurvePoint;
		/// <summary>
		/// Goes false while a dragged point has been pulled outside the curve picture and taken out
		/// of the curve; it goes true again when the pointer comes back in.
		/// </summary>
		bool m_CurUserBandCurvePointVisible = true;
		/// <summary>
		/// True when the dragged point is the first or last one; such points cannot be removed by
		/// dragging outside and stay pinned to X 0 or 1.
		/// </summary>
		bool m_CurUserBandCurvePointEnd;

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.PictureBox m_DestinationPreview;
        private System.Windows.Forms.Button m_OK;
        private System.Windows.Forms.Button m_Cancel;
		/// <summary>
		/// Input and output range ends default to the full 0..1 range; the constructor overwrites
		/// them from persistent state.
		/// </summary>
		float m_InputRangeEnd = 1.0f;
		float m_OutputRangeEnd = 1.0f;
		private System.Windows.Forms.GroupBox m_InputBrightness;
		private System.Windows.Forms.PictureBox m_InputBitmap;
		private System.Windows.Forms.GroupBox m_OutputBrightness;
		private System.Windows.Forms.PictureBox m_OutputBitmap;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.Label label15;
		private System.Windows.Forms.ComboBox m_ApplyTo;
		private System.Windows.Forms.Label label14;
		private System.Windows.Forms.ComboBox m_CurveEffect;
		private System.Windows.Forms.PictureBox m_CurveBitmap;
		private System.Windows.Forms.CheckBox m_DarkToLight;
		private System.Windows.Forms.Panel panel1;
		private GeBitmap m_BlackArrow;
		private GeBitmap m_WhiteArrow;
		private GeBitmap m_HistogramBitmap;
		private GeBitmap m_OutputHistogramBitmap;
		private GeBitmap m_InputSelectedBitmap;
		private GeBitmap m_OutputScaleSelectedBitmap;
		private GeBitmap m_CurveDisplayBitmap;
		private System.Windows.Forms.Label m_Description;
		private System.Windows.Forms.Label m_EMLabel2;
		private System.Windows.Forms.TrackBar m_EffectMagnitude;
		private System.Windows.Forms.Label m_EMLabel3;
		private System.Windows.Forms.Label m_EMLabel1;
		private System.Windows.Forms.CheckBox m_StretchDark;
		private System.Windows.Forms.ToolStrip m_ToolStrip;
		private System.Windows.Forms.ToolStripButton m_ZoomIn;
		private System.Windows.Forms.ToolStripButton m_ZoomOut;
		private System.Windows.Forms.ToolStripButton m_Original;
		private System.Windows.Forms.ToolStripButton m_FastScaling;
		/// <summary>
		/// Set by a press on the curve picture and cleared on release or leave; while set, mouse
		/// moves reshape the curve instead of highlighting points.
		/// </summary>
		bool m_DraggingPoint = false;
		Point m_DraggingPointCoords;
		bool m_SettingInputRange = false;
		bool m_SettingOutputRange = false;
		/// <summary>
		/// Which range marker is being moved: 0 for the start (black arrow), 1 for the end (white
		/// arrow). Input and output pictures share it.
		/// </summary>
		int m_SettingRangeEnd;
		/// <summary>
		/// Pixel columns of the two markers during a drag; both range pictures draw from these
		/// instead of the stored floats while dragging.
		/// </summary>
		int m_SettingRangeMin;
		int m_SettingRangeMax;
		float m_InputRangeStart = 0.0f;
		float m_OutputRangeStart = 0.0f;
		private System.Windows.Forms.ToolTip m_ToolTip;
		private System.Windows.Forms.CheckBox m_MagnitudeSensitivity;
		private System.Windows.Forms.Label label4;
		/// <summary>
		/// Both heights come from the black arrow image, so the scale strip is as tall as the arrow
		/// row.
		/// </summary>
		private int m_ScaleHeight;
		private int m_ArrowHeight;
		private System.Windows.Forms.CheckBox m_StretchLight;
		/// <summary>
		/// Read once when the dialog is created; the preview pass uses this field, while
		/// GatherArguments reads the workspace setting again.
		/// </summary>
		public bool m_UseLuminance = ImaginaWorkspace.Instance.UseLuminanceForBrightness();
		private int m_HistogramFooter;
		private System.Windows.Forms.ToolStripButton m_ButtonActualSize;
		private System.Windows.Forms.ToolStripButton m_ButtonBestFit;
		private System.Windows.Forms.Button m_Reset;
		private System.Windows.Forms.LinkLabel m_What;
		private System.Windows.Forms.LinkLabel m_How;
		private System.Windows.Forms.PictureBox m_WaitIcon;
		/// <summary>
		/// One bin per pixel column of the input picture, filled from the source image and reused
		/// by AutomaticallyClampInput.
		/// </summary>
		float[] m_Histogram;

		/// <summary>
		/// Arguments of the last preview that was run; ProcessImage compares new arguments against
		/// these.
		/// </summary>
		ProcessArguments m_LastArguments = new ProcessArguments();
		
		
		public ImageEqualiser(bool silently, GeBitmap bitmap, ImageRendering rendering, bool hdr)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// Cleared before any setup below, so the explicit EffectMagnitudeScroll call further
			// down does its work.
			Constructing = false;
			
			m_BlackArrow = new GeBitmap(ImaginaWorkspace.Instance.Bitmap("black arrow.tga"));
			m_WhiteArrow = new GeBitmap(ImaginaWorkspace.Instance.Bitmap("white arrow.tga"));
			// Example: if the arrow image is 8 pixels tall, the footer below the histogram is 1 +
			// 8 + 1 + 8 = 18 rows, matching the separator, scale, separator and arrow rows
			// SetupInputBitmap writes.
			m_ArrowHeight = m_ScaleHeight = m_BlackArrow.Height;
			m_HistogramFooter = 1 + m_ScaleHeight + 1 + m_ArrowHeight;
			
			// Create Input Bitmap
			m_HistogramBitmap = new GeBitmap();
			// The histogram takes the client height minus the footer, so histogram rows plus
			// footer rows fill m_InputSelectedBitmap exactly.
			m_HistogramBitmap.Create(GeBitmap.GePixelFormat.PIXEL_FORMAT_RGBA, 32, m_InputBitmap.ClientSize.Width, m_InputBitmap.ClientSize.Height - m_HistogramFooter);

			m_InputSelectedBitmap = new GeBitmap();
			// Drawing target for the whole input picture; SetupInputBitmap fills it and previews
			// it into the PictureBox image.
			m_InputSelectedBitmap.Create(GeBitmap.GePixelFormat.PIXEL_FORMAT_RGBA, 32, m_InputBitmap.ClientSize.Width, m_InputBitmap.ClientSize.Height);
			
			//Histogram

			m_Histogram = new float[m_InputBitmap.ClientSize.Width];
			
			// With no source bitmap the histogram stays all zero and the picture shows only the
			// grey ramp.
			if(bitmap != null)
			{
				bitmap.Histogram(m_Histogram, false, m_UseLuminance ? GeBitmap.GeColourAttribute.ATTRIBUTE_LUMINANCE : GeBitmap.GeColourAttribute.ATTRIBUTE_BRIGHTNESS);
				m_HistogramBitmap.FromHistogram(m_Histogram);
			}

			// The PictureBox images must exist before SetupInputBitmap, SetupOutputBitmap and
			// SetupCurveBitmap run, because each previews into them.
			m_InputBitmap.Image = new Bitmap(m_InputBitmap.ClientSize.Width, m_InputBitmap.ClientSize.Height, PixelFormat.Format32bppArgb);

			m_OutputScaleSelectedBitmap = new GeBitmap();
			m_OutputScaleSelectedBitmap.Create(GeBitmap.GePixelFormat.PIXEL_FORMAT_RGBA, 32, m_OutputBitmap.ClientSize.Width, m_OutputBitmap.ClientSize.Height);
			
			m_OutputBitmap.Image = new Bitmap(m_OutputBitmap.ClientSize.Width, m_OutputBitmap.ClientSize.Height, PixelFormat.Format32bppArgb);
			
			
			m_CurveDisplayBitmap = new GeBitmap();
			m_CurveDisplayBitmap.Create(GeBitmap.GePixelFormat.PIXEL_FORMAT_RGBA, 32, m_CurveBitmap.ClientSize.Width, m_CurveBitmap.ClientSize.Height);

			m_CurveBitmap.Image = new Bitmap(m_CurveBitmap.ClientSize.Width, m_CurveBitmap.ClientSize.Height, PixelFormat.Format32bppArgb);
			
			// Apply Input Settings
			if(ImaginaWorkspace.Instance.PersistentState().m_Equaliser.m_CurveEffect > (int)eCurveEffectType.CET_Custom)
			{
				ImaginaWorkspace.Instance.PersistentState().m_Equaliser.m_CurveEffect = (int)eCurveEffectType.CET_Custom;
			}
			
			// Persistent state stores each range as a centre and a width. Example: position 0.5
			// and range 0.6 give start 0.2 and end 0.8.
			m_InputRangeStart = ImaginaWorkspace.Instance.PersistentState().m_Equaliser.m_InputPosition - (ImaginaWorkspace.Instance.PersistentState().m_Equaliser.m_InputRange * 0.5f);
			m_InputRangeEnd = ImaginaWorkspace.Instance.PersistentState().m_Equaliser.m_InputPosition + (ImaginaWorkspace.Instance.PersistentState().m_Equaliser.m_InputRange * 0.5f);
			m_OutputRangeStart = ImaginaWorkspace.Instance.PersistentState().m_Equaliser.m_OutputPosition - (ImaginaWorkspace.Instance.PersistentState().m_Equaliser.m_OutputRange * 0.5f);
			m_OutputRangeEnd = ImaginaWorkspace.Instance.PersistentState().m_Equaliser.m_OutputPosition + (ImaginaWorkspace.Instance.PersistentState().m_Equaliser.m_OutputRange * 0.5f);
			
			// Setting the index raises CurveEffectChanged, which rebuilds m_BandCurvePoints for
			// the preset; the stored curve loaded below replaces that result.
			m_CurveEffect.SelectedIndex = ImaginaWorkspace.Instance.PersistentState().m_Equaliser.m_CurveEffect;
			m_ApplyTo.SelectedIndex = ImaginaWorkspace.Instance.PersistentState().m_Equaliser.m_ApplyTo;
			m_EffectMagnitude.Value = ImaginaWorkspace.Instance.PersistentState().m_Equaliser.m_EffectMagnitude;
			
			// Checking an auto-locate box raises its CheckStateChanged handler, which calls
			// AutomaticallyClampInput; the histogram and drawing bitmaps above have to exist
			// before these lines.
			m_StretchDark.Checked = ImaginaWorkspace.Instance.PersistentState().m_Equaliser.m_StretchDark;
			m_StretchLight.Checked = ImaginaWorkspace.Instance.PersistentState().m_Equaliser.m_StretchLight;
			
			m_MagnitudeSensitivity.Checked = ImaginaWorkspace.Instance.PersistentState().m_Equaliser.m_MagnitudeSensitivity;
			
			// The stored band count sets the curve size; m_BandsX and m_BandsY are indexed up to
			// that count.
			m_BandCurvePoints = new Vector2[ImaginaWorkspace.Instance.PersistentState().m_Equaliser.m_NumBands];
			
			for(int i = 0; i < m_BandCurvePoints.Length; i++)
			{
                m_BandCurvePoints[i].X = ImaginaWorkspace.Instance.PersistentState().m_Equaliser.m_BandsX[i];
                m_BandCurvePoints[i].Y = ImaginaWorkspace.Instance.PersistentState().m_Equaliser.m_BandsY[i];
			}
			
			// For a custom curve the editable user copy starts from the loaded points, so the
			// first drag edits the saved shape.
			if(m_CurveEffect.SelectedIndex == (int)eCurveEffectType.CET_Custom)
			{
				m_NumUserBandCurvePoints = m_BandCurvePoints.Length;
				for(int i = 0; i < m_BandCurvePoints.Length; i++)
				{
					m_UserBandCurvePoints[i] = m_BandCurvePoints[i];
				}
			}
			
			SetupInputBitmap();
			
			// Setting the trackbar Value in code does not raise Scroll, so this call rebuilds the
			// preset curve from the restored slider value; for presets 1 to 5 it replaces the
			// loaded points, and for other effects it leaves them alone.
			EffectMagnitudeScroll(null, new EventArgs());
			
			SetupCurveBitmap();

			// Recorded before the processing form is created, so a later non-forced ProcessImage
			// call with the same settings is skipped.
			m_LastArguments = GatherArguments() as ProcessArguments;
			// The processing form receives this dialog, the source bitmap, the ProcessImage
			// preview callback and GatherArguments as the way to get current settings.
			new ImageProcessingForm(this, silently, bitmap, ProcessImage, GatherArguments, false, hdr, true, true, rendering.CompositeOrientation());

			// Silent use skips user interaction and runs the OK path at once with the restored
			// settings.
			if(silently)
			{
				m_OK_Click(null, new EventArgs());
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// components holds the tooltip created by InitializeComponent.
			if( disposing )
			{
				if(components != null)
				{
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
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ImageEqualiser));
			this.m_DestinationPreview = new System.Windows.Forms.PictureBox();
			this.m_OK = new System.Windows.Forms.Button();
			this.m_Cancel = new System.Windows.Forms.Button();
			this.panel1 = new System.Windows.Forms.Panel();
			this.m_Description = new System.Windows.Forms.Label();
			this.m_ToolStrip = new System.Windows.Forms.ToolStrip();
			this.m_FastScaling = new System.Windows.Forms.ToolStripButton();
			this.m_ZoomIn = new System.Windows.Forms.ToolStripButton();
			this.m_ZoomOut = new System.Windows.Forms.ToolStripButton();
			this.m_ButtonActualSize = new System.Windows.Forms.ToolStripButton();
			this.m_ButtonBestFit = new System.Windows.Forms.ToolStripButton();
			this.m_Original = new System.Windows.Forms.ToolStripButton();
			this.m_ToolTip = new System.Windows.Forms.ToolTip(this.components);
			this.m_Reset = new System.Windows.Forms.Button();
			this.m_InputBitmap = new System.Windows.Forms.PictureBox();
			this.m_OutputBitmap = new System.Windows.Forms.PictureBox();
			this.m_DarkToLight = new System.Windows.Forms.CheckBox();
			this.m_ApplyTo = new System.Windows.Forms.ComboBox();
			this.m_CurveEffect = new System.Windows.Forms.ComboBox();
			this.m_StretchDark = new System.Windows.Forms.CheckBox();
			this.m_MagnitudeSensitivity = new System.Windows.Forms.CheckBox();
			this.m_EffectMagnitude = new System.Windows.Forms.TrackBar();
			this.m_StretchLight = new System.Windows.Forms.CheckBox();
			this.m_InputBrightness = new System.Windows.Forms.GroupBox();
			this.m_OutputBrightness = new System.Windows.Forms.GroupBox();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.label4 = new System.Windows.Forms.Label();
			this.m_EMLabel2 = new System.Windows.Forms.Label();
			this.m_EMLabel3 = new System.Windows.Forms.Label();
			this.m_EMLabel1 = new System.Windows.Forms.Label();
			this.label15 = new System.Windows.Forms.Label();
			this.label14 = new System.Windows.Forms.Label();
			this.m_CurveBitmap = new System.Windows.Forms.PictureBox();
			this.m_How = new System.Windows.Forms.LinkLabel();
			this.m_What = new System.Windows.Forms.LinkLabel();
			this.m_WaitIcon = new System.Windows.Forms.PictureBox();
			((System.ComponentModel.ISupportInitialize)(this.m_DestinationPreview)).BeginInit();
			this.panel1.SuspendLayout();
			this.m_ToolStrip.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_InputBitmap)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.m_OutputBitmap)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.m_EffectMagnitude)).BeginInit();
			this.m_InputBrightness.SuspendLayout();
			this.m_OutputBrightness.SuspendLayout();
			this.groupBox2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_CurveBitmap)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.m_WaitIcon)).BeginInit();
			this.SuspendLayout();
			// 
			// m_DestinationPreview
			// 
			this.m_DestinationPreview.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			            | System.Windows.Forms.AnchorStyles.Left) 
			            | System.Windows.Forms.AnchorStyles.Right);
			this.m_DestinationPreview.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.m_DestinationPreview.Location = new System.Drawing.Point(16, 16);
			this.m_DestinationPreview.Name = "m_DestinationPreview";
			this.m_DestinationPreview.Size = new System.Drawing.Size(262, 292);
			this.m_DestinationPreview.TabIndex = 1;
			this.m_DestinationPreview.TabStop = false;
			// 
			// m_OK
			// 
			this.m_OK.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.m_OK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.m_OK.Location = new System.Drawing.Point(896, 16);
			this.m_OK.Name = "m_OK";
			this.m_OK.Size = new System.Drawing.Size(96, 23);
			this.m_OK.TabIndex = 0;
			this.m_OK.Text = "OK";
			this.m_OK.Click += new System.EventHandler(this.m_OK_Click);
			// 
			// m_Cancel
			// 
			this.m_Cancel.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.m_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.m_Cancel.Location = new System.Drawing.Point(896, 48);
			this.m_Cancel.Name = "m_Cancel";
			this.m_Cancel.Size = new System.Drawing.Size(96, 23);
			this.m_Cancel.TabIndex = 1;
			this.m_Cancel.Text = "Cancel";
			// 
			// panel1
			// 
			this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
			            | System.Windows.Forms.AnchorStyles.Right);
			this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.panel1.Controls.Add(this.m_Description);
			this.panel1.Location = new System.Drawing.Point(16, 348);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(262, 172);
			this.panel1.TabIndex = 16;
			// 
			// m_Description
			// 
			this.m_Description.Anchor = ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
			            | System.Windows.Forms.AnchorStyles.Right);
			this.m_Description.Location = new System.Drawing.Point(8, 8);
			this.m_Description.Name = "m_Description";
			this.m_Description.Size = new System.Drawing.Size(246, 156);
			this.m_Description.TabIndex = 11;
			this.m_Description.Text = resources.GetString("m_Description.Text");
			// 
			// m_ToolStrip
			// 
			this.m_ToolStrip.Anchor = ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
			            | System.Windows.Forms.AnchorStyles.Right);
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
			this.m_ToolStrip.Location = new System.Drawing.Point(16, 308);
			this.m_ToolStrip.Name = "m_ToolStrip";
			this.m_ToolStrip.Size = new System.Drawing.Size(262, 25);
			this.m_ToolStrip.TabIndex = 17;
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
			this.m_Reset.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.m_Reset.Location = new System.Drawing.Point(896, 80);
			this.m_Reset.Name = "m_Reset";
			this.m_Reset.Size = new System.Drawing.Size(96, 23);
			this.m_Reset.TabIndex = 2;
			this.m_Reset.Text = "Reset";
			this.m_ToolTip.SetToolTip(this.m_Reset, "Reset adjustments back to default settings");
			this.m_Reset.Click += new System.EventHandler(this.ResetClick);
			// 
			// m_InputBitmap
			// 
			this.m_InputBitmap.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.m_InputBitmap.Location = new System.Drawing.Point(12, 20);
			this.m_InputBitmap.Name = "m_InputBitmap";
			this.m_InputBitmap.Size = new System.Drawing.Size(260, 64);
			this.m_InputBitmap.TabIndex = 17;
			this.m_InputBitmap.TabStop = false;
			this.m_ToolTip.SetToolTip(this.m_InputBitmap, "Range of brightness to use from the input image");
			this.m_InputBitmap.MouseLeave += new System.EventHandler(this.InputBitmapMouseLeave);
			this.m_InputBitmap.MouseMove += new System.Windows.Forms.MouseEventHandler(this.InputBitmapMouseMove);
			this.m_InputBitmap.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.InputBitmapDoubleClick);
			this.m_InputBitmap.MouseDown += new System.Windows.Forms.MouseEventHandler(this.InputBitmapMouseDown);
			this.m_InputBitmap.MouseHover += new System.EventHandler(this.InputBrightnessDescription);
			this.m_InputBitmap.MouseUp += new System.Windows.Forms.MouseEventHandler(this.InputBitmapMouseUp);
			// 
			// m_OutputBitmap
			// 
			this.m_OutputBitmap.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.m_OutputBitmap.Location = new System.Drawing.Point(12, 20);
			this.m_OutputBitmap.Name = "m_OutputBitmap";
			this.m_OutputBitmap.Size = new System.Drawing.Size(260, 64);
			this.m_OutputBitmap.TabIndex = 17;
			this.m_OutputBitmap.TabStop = false;
			this.m_ToolTip.SetToolTip(this.m_OutputBitmap, "The output range of brightness that the selected input range will be mapped onto");
			this.m_OutputBitmap.MouseLeave += new System.EventHandler(this.OutputBitmapMouseLeave);
			this.m_OutputBitmap.MouseMove += new System.Windows.Forms.MouseEventHandler(this.OutputBitmapMouseMove);
			this.m_OutputBitmap.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OutputBitmapMouseDown);
			this.m_OutputBitmap.MouseHover += new System.EventHandler(this.OutputBrightnessDescription);
			this.m_OutputBitmap.MouseUp += new System.Windows.Forms.MouseEventHandler(this.OutputBitmapMouseUp);
			// 
			// m_DarkToLight
			// 
			this.m_DarkToLight.AutoSize = true;
			this.m_DarkToLight.Location = new System.Drawing.Point(12, 192);
			this.m_DarkToLight.Name = "m_DarkToLight";
			this.m_DarkToLight.Size = new System.Drawing.Size(187, 17);
			this.m_DarkToLight.TabIndex = 4;
			this.m_DarkToLight.Text = "Dark To Light Colour Preservation";
			this.m_ToolTip.SetToolTip(this.m_DarkToLight, "Minor colour differences in dark colours can get amplified horribly when you incr" +
					"ease the brightness of the colour significantly, this option will attempt to re" +
					"duce this amplification problem");
			this.m_DarkToLight.UseVisualStyleBackColor = true;
			this.m_DarkToLight.MouseHover += new System.EventHandler(this.CurvesDescription);
			// 
			// m_ApplyTo
			// 
			this.m_ApplyTo.DropDownHeight = 200;
			this.m_ApplyTo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.m_ApplyTo.FormattingEnabled = true;
			this.m_ApplyTo.IntegralHeight = false;
			this.m_ApplyTo.Items.AddRange(new object[] {
									"Hue",
									"Saturation",
									"Brightness",
									"Luminance",
									"Red, Green, Blue",
									"Red, Green, Blue, Alpha",
									"Red",
									"Green",
									"Blue",
									"Alpha"});
			this.m_ApplyTo.Location = new System.Drawing.Point(12, 80);
			this.m_ApplyTo.Name = "m_ApplyTo";
			this.m_ApplyTo.Size = new System.Drawing.Size(260, 21);
			this.m_ApplyTo.TabIndex = 3;
			this.m_ToolTip.SetToolTip(this.m_ApplyTo, "The channels or image feature that you wish to apply the curve to");
			this.m_ApplyTo.MouseHover += new System.EventHandler(this.CurvesDescription);
			this.m_ApplyTo.SelectedIndexChanged += new System.EventHandler(this.m_ApplyTo_SelectedIndexChanged);
			// 
			// m_CurveEffect
			// 
			this.m_CurveEffect.DropDownHeight = 200;
			this.m_CurveEffect.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.m_CurveEffect.FormattingEnabled = true;
			this.m_CurveEffect.IntegralHeight = false;
			this.m_CurveEffect.Items.AddRange(new object[] {
									"No Effect",
									"Darken / Lighten",
									"Darken / Lighten Shadows",
									"Darken / Lighten Midtones",
									"Darken / Lighten Highlights",
									"Weak / Strong Contrast",
									"Brightness Negative",
									"Colour Negative",
									"Custom"});
			this.m_CurveEffect.Location = new System.Drawing.Point(12, 36);
			this.m_CurveEffect.Name = "m_CurveEffect";
			this.m_CurveEffect.Size = new System.Drawing.Size(260, 21);
			this.m_CurveEffect.TabIndex = 1;
			this.m_ToolTip.SetToolTip(this.m_CurveEffect, "The type of effect that you want to achieve with the curve");
			this.m_CurveEffect.MouseHover += new System.EventHandler(this.CurvesDescription);
			this.m_CurveEffect.SelectedIndexChanged += new System.EventHandler(this.CurveEffectChanged);
			// 
			// m_StretchDark
			// 
			this.m_StretchDark.AutoSize = true;
			this.m_StretchDark.Location = new System.Drawing.Point(12, 92);
			this.m_StretchDark.Name = "m_StretchDark";
			this.m_StretchDark.Size = new System.Drawing.Size(124, 17);
			this.m_StretchDark.TabIndex = 8;
			this.m_StretchDark.Text = "Auto Locate Darkest";
			this.m_StretchDark.ThreeState = true;
			this.m_ToolTip.SetToolTip(this.m_StretchDark, "Detect the minimum brightness automatically and clamp to that location");
			this.m_StretchDark.UseVisualStyleBackColor = true;
			this.m_StretchDark.CheckStateChanged += new System.EventHandler(this.AutoStretchDarkCheckStateChanged);
			this.m_StretchDark.MouseHover += new System.EventHandler(this.InputBrightnessDescription);
			// 
			// m_MagnitudeSensitivity
			// 
			this.m_MagnitudeSensitivity.AutoSize = true;
			this.m_MagnitudeSensitivity.Location = new System.Drawing.Point(12, 172);
			this.m_MagnitudeSensitivity.Name = "m_MagnitudeSensitivity";
			this.m_MagnitudeSensitivity.Size = new System.Drawing.Size(144, 17);
			this.m_MagnitudeSensitivity.TabIndex = 5;
			this.m_MagnitudeSensitivity.Text = "Fine Effect Scale Control";
			this.m_ToolTip.SetToolTip(this.m_MagnitudeSensitivity, "Use low sensitivity to limit the effect scale");
			this.m_MagnitudeSensitivity.UseVisualStyleBackColor = true;
			this.m_MagnitudeSensitivity.CheckedChanged += new System.EventHandler(this.m_MagnitudeSensitivity_CheckedChanged);
			this.m_MagnitudeSensitivity.MouseHover += new System.EventHandler(this.CurvesDescription);
			// 
			// m_EffectMagnitude
			// 
			this.m_EffectMagnitude.AutoSize = false;
			this.m_EffectMagnitude.LargeChange = 10;
			this.m_EffectMagnitude.Location = new System.Drawing.Point(56, 128);
			this.m_EffectMagnitude.Maximum = 100;
			this.m_EffectMagnitude.Minimum = -100;
			this.m_EffectMagnitude.Name = "m_EffectMagnitude";
			this.m_EffectMagnitude.Size = new System.Drawing.Size(176, 32);
			this.m_EffectMagnitude.TabIndex = 9;
			this.m_EffectMagnitude.TickFrequency = 10;
			this.m_EffectMagnitude.TickStyle = System.Windows.Forms.TickStyle.TopLeft;
			this.m_ToolTip.SetToolTip(this.m_EffectMagnitude, "Select how much, and in which direction, that your require of the current effect");
			this.m_EffectMagnitude.Scroll += new System.EventHandler(this.EffectMagnitudeScroll);
			this.m_EffectMagnitude.MouseHover += new System.EventHandler(this.CurvesDescription);
			// 
			// m_StretchLight
			// 
			this.m_StretchLight.AutoSize = true;
			this.m_StretchLight.Location = new System.Drawing.Point(144, 92);
			this.m_StretchLight.Name = "m_StretchLight";
			this.m_StretchLight.Size = new System.Drawing.Size(125, 17);
			this.m_StretchLight.TabIndex = 18;
			this.m_StretchLight.Text = "Auto Locate Lightest";
			this.m_StretchLight.ThreeState = true;
			this.m_ToolTip.SetToolTip(this.m_StretchLight, "Detect the maximum brightness automatically and clamp to that location (good for" +
					" automatic exposure correction)");
			this.m_StretchLight.UseVisualStyleBackColor = true;
			this.m_StretchLight.CheckStateChanged += new System.EventHandler(this.AutoStretchLightCheckStateChanged);
			this.m_StretchLight.MouseHover += new System.EventHandler(this.InputBrightnessDescription);
			// 
			// m_InputBrightness
			// 
			this.m_InputBrightness.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.m_InputBrightness.Controls.Add(this.m_StretchLight);
			this.m_InputBrightness.Controls.Add(this.m_StretchDark);
			this.m_InputBrightness.Controls.Add(this.m_InputBitmap);
			this.m_InputBrightness.ForeColor = System.Drawing.SystemColors.ControlText;
			this.m_InputBrightness.Location = new System.Drawing.Point(295, 12);
			this.m_InputBrightness.Name = "m_InputBrightness";
			this.m_InputBrightness.Size = new System.Drawing.Size(284, 120);
			this.m_InputBrightness.TabIndex = 4;
			this.m_InputBrightness.TabStop = false;
			this.m_InputBrightness.Text = "Input Brightness Range";
			this.m_InputBrightness.MouseHover += new System.EventHandler(this.InputBrightnessDescription);
			// 
			// m_OutputBrightness
			// 
			this.m_OutputBrightness.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.m_OutputBrightness.Controls.Add(this.m_OutputBitmap);
			this.m_OutputBrightness.ForeColor = System.Drawing.SystemColors.ControlText;
			this.m_OutputBrightness.Location = new System.Drawing.Point(296, 144);
			this.m_OutputBrightness.Name = "m_OutputBrightness";
			this.m_OutputBrightness.Size = new System.Drawing.Size(284, 96);
			this.m_OutputBrightness.TabIndex = 6;
			this.m_OutputBrightness.TabStop = false;
			this.m_OutputBrightness.Text = "Output Brightness Range";
			this.m_OutputBrightness.MouseHover += new System.EventHandler(this.OutputBrightnessDescription);
			// 
			// groupBox2
			// 
			this.groupBox2.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.groupBox2.Controls.Add(this.label4);
			this.groupBox2.Controls.Add(this.m_MagnitudeSensitivity);
			this.groupBox2.Controls.Add(this.m_EMLabel2);
			this.groupBox2.Controls.Add(this.m_EffectMagnitude);
			this.groupBox2.Controls.Add(this.m_EMLabel3);
			this.groupBox2.Controls.Add(this.m_EMLabel1);
			this.groupBox2.Controls.Add(this.m_DarkToLight);
			this.groupBox2.Controls.Add(this.label15);
			this.groupBox2.Controls.Add(this.m_ApplyTo);
			this.groupBox2.Controls.Add(this.label14);
			this.groupBox2.Controls.Add(this.m_CurveEffect);
			this.groupBox2.Controls.Add(this.m_CurveBitmap);
			this.groupBox2.ForeColor = System.Drawing.SystemColors.ControlText;
			this.groupBox2.Location = new System.Drawing.Point(596, 12);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(284, 508);
			this.groupBox2.TabIndex = 0;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Curves";
			this.groupBox2.MouseHover += new System.EventHandler(this.CurvesDescription);
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(12, 220);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(260, 16);
			this.label4.TabIndex = 18;
			this.label4.Text = "Fine-Tune Curve";
			// 
			// m_EMLabel2
			// 
			this.m_EMLabel2.Location = new System.Drawing.Point(56, 112);
			this.m_EMLabel2.Name = "m_EMLabel2";
			this.m_EMLabel2.Size = new System.Drawing.Size(176, 16);
			this.m_EMLabel2.TabIndex = 7;
			this.m_EMLabel2.Text = "Effect Scale";
			this.m_EMLabel2.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			this.m_EMLabel2.MouseHover += new System.EventHandler(this.CurvesDescription);
			// 
			// m_EMLabel3
			// 
			this.m_EMLabel3.Location = new System.Drawing.Point(240, 140);
			this.m_EMLabel3.Name = "m_EMLabel3";
			this.m_EMLabel3.Size = new System.Drawing.Size(40, 16);
			this.m_EMLabel3.TabIndex = 8;
			this.m_EMLabel3.Text = "Pos";
			this.m_EMLabel3.MouseHover += new System.EventHandler(this.CurvesDescription);
			// 
			// m_EMLabel1
			// 
			this.m_EMLabel1.Location = new System.Drawing.Point(8, 140);
			this.m_EMLabel1.Name = "m_EMLabel1";
			this.m_EMLabel1.Size = new System.Drawing.Size(40, 16);
			this.m_EMLabel1.TabIndex = 6;
			this.m_EMLabel1.Text = "Neg";
			this.m_EMLabel1.TextAlign = System.Drawing.ContentAlignment.TopRight;
			this.m_EMLabel1.MouseHover += new System.EventHandler(this.CurvesDescription);
			// 
			// label15
			// 
			this.label15.Location = new System.Drawing.Point(12, 64);
			this.label15.Name = "label15";
			this.label15.Size = new System.Drawing.Size(260, 16);
			this.label15.TabIndex = 2;
			this.label15.Text = "Apply To";
			this.label15.MouseHover += new System.EventHandler(this.CurvesDescription);
			// 
			// label14
			// 
			this.label14.Location = new System.Drawing.Point(12, 20);
			this.label14.Name = "label14";
			this.label14.Size = new System.Drawing.Size(260, 16);
			this.label14.TabIndex = 0;
			this.label14.Text = "Effect";
			this.label14.MouseHover += new System.EventHandler(this.CurvesDescription);
			// 
			// m_CurveBitmap
			// 
			this.m_CurveBitmap.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.m_CurveBitmap.Location = new System.Drawing.Point(12, 236);
			this.m_CurveBitmap.Name = "m_CurveBitmap";
			this.m_CurveBitmap.Size = new System.Drawing.Size(260, 260);
			this.m_CurveBitmap.TabIndex = 17;
			this.m_CurveBitmap.TabStop = false;
			this.m_CurveBitmap.MouseLeave += new System.EventHandler(this.CurveBitmapMouseLeave);
			this.m_CurveBitmap.MouseMove += new System.Windows.Forms.MouseEventHandler(this.CurveBitmapMouseMove);
			this.m_CurveBitmap.MouseDown += new System.Windows.Forms.MouseEventHandler(this.CurveBitmapMouseDown);
			this.m_CurveBitmap.MouseHover += new System.EventHandler(this.CurvesDescription);
			this.m_CurveBitmap.MouseUp += new System.Windows.Forms.MouseEventHandler(this.CurveBitmapMouseUp);
			// 
			// m_How
			// 
			this.m_How.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.m_How.AutoSize = true;
			this.m_How.Location = new System.Drawing.Point(896, 136);
			this.m_How.Name = "m_How";
			this.m_How.Size = new System.Drawing.Size(94, 13);
			this.m_How.TabIndex = 27;
			this.m_How.TabStop = true;
			this.m_How.Text = "How does it work?";
			// 
			// m_What
			// 
			this.m_What.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.m_What.AutoSize = true;
			this.m_What.Location = new System.Drawing.Point(896, 116);
			this.m_What.Name = "m_What";
			this.m_What.Size = new System.Drawing.Size(94, 13);
			this.m_What.TabIndex = 26;
			this.m_What.TabStop = true;
			this.m_What.Text = "What is all of this?";
			// 
			// m_WaitIcon
			// 
			this.m_WaitIcon.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.m_WaitIcon.Image = global::Alronor.Properties.Resources.loader1;
			this.m_WaitIcon.Location = new System.Drawing.Point(960, 492);
			this.m_WaitIcon.Name = "m_WaitIcon";
			this.m_WaitIcon.Size = new System.Drawing.Size(32, 32);
			this.m_WaitIcon.TabIndex = 29;
			this.m_WaitIcon.TabStop = false;
			// 
			// ImageEqualiser
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.ClientSize = new System.Drawing.Size(1006, 538);
			this.ControlBox = false;
			this.Controls.Add(this.m_WaitIcon);
			this.Controls.Add(this.m_How);
			this.Controls.Add(this.m_What);
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.m_OutputBrightness);
			this.Controls.Add(this.m_InputBrightness);
			this.Controls.Add(this.m_Reset);
			this.Controls.Add(this.m_ToolStrip);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.m_Cancel);
			this.Controls.Add(this.m_OK);
			this.Controls.Add(this.m_DestinationPreview);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MinimizeBox = false;
			this.Name = "ImageEqualiser";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Curve Transformations";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ImageEqualiser_FormClosing);
			((System.ComponentModel.ISupportInitialize)(this.m_DestinationPreview)).EndInit();
			this.panel1.ResumeLayout(false);
			this.m_ToolStrip.ResumeLayout(false);
			this.m_ToolStrip.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_InputBitmap)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.m_OutputBitmap)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.m_EffectMagnitude)).EndInit();
			this.m_InputBrightness.ResumeLayout(false);
			this.m_InputBrightness.PerformLayout();
			this.m_OutputBrightness.ResumeLayout(false);
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_CurveBitmap)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.m_WaitIcon)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		/// <summary>
		/// Saves every setting to persistent state, then hands a fresh snapshot with the background
		/// and cancel callbacks to the processing form's OK handling.
		/// </summary>
		private void m_OK_Click(object sender, System.EventArgs e)
		{
			// Start and end are stored back as width and centre. Example: start 0.2 and end 0.6
			// give range 0.4 and position 0.4.
			ImaginaWorkspace.Instance.PersistentState().m_Equaliser.m_InputRange = m_InputRangeEnd - m_InputRangeStart;
			ImaginaWorkspace.Instance.PersistentState().m_Equaliser.m_InputPosition = (m_InputRangeEnd + m_InputRangeStart) * 0.5f;
			ImaginaWorkspace.Instance.PersistentState().m_Equaliser.m_OutputRange = m_OutputRangeEnd - m_OutputRangeStart;
			ImaginaWorkspace.Instance.PersistentState().m_Equaliser.m_OutputPosition = (m_OutputRangeEnd + m_OutputRangeStart) * 0.5f;
			ImaginaWorkspace.Instance.PersistentState().m_Equaliser.m_CurveEffect = m_CurveEffect.SelectedIndex;
			ImaginaWorkspace.Instance.PersistentState().m_Equaliser.m_ApplyTo = m_ApplyTo.SelectedIndex;
			ImaginaWorkspace.Instance.PersistentState().m_Equaliser.m_EffectMagnitude = m_EffectMagnitude.Value;
			ImaginaWorkspace.Instance.PersistentState().m_Equaliser.m_StretchDark = m_StretchDark.Checked;
			ImaginaWorkspace.Instance.PersistentState().m_Equaliser.m_StretchLight = m_StretchLight.Checked;
			
			// The band arrays are reallocated to the exact curve length so the constructor's read
			// loop, bounded by m_NumBands, reads matching entries.
			ImaginaWorkspace.Instance.PersistentState().m_Equaliser.m_NumBands = m_BandCurvePoints.Length;
            ImaginaWorkspace.Instance.PersistentState().m_Equaliser.m_BandsX = new float[m_BandCurvePoints.Length];
			ImaginaWorkspace.Instance.PersistentState().m_Equaliser.m_BandsY = new float[m_BandCurvePoints.Length];
			
			for(int i = 0; i < m_BandCurvePoints.Length; i++)
			{
                ImaginaWorkspace.Instance.PersistentState().m_Equaliser.m_BandsX[i] = m_BandCurvePoints[i].X;
                ImaginaWorkspace.Instance.PersistentState().m_Equaliser.m_BandsY[i] = m_BandCurvePoints[i].Y;
			}

			m_ProcessingForm.OKClick(GatherArguments(), new BackgroundProcessImageDelegate(BackgroundProcessImage), new CancelProcessImageDelegate(CancelProcessImage));
		}
		
		/// <summary>
		/// Static so it can run apart from the dialog's state; everything it uses comes from the
		/// snapshot, including m_UseLuminance.
		/// </summary>
		public static bool BackgroundProcessImage(GeBitmap bitmap, object baseArguments)
		{
			ProcessArguments arguments = baseArguments as ProcessArguments;
			
			// StretchEqualise takes the curve as two parallel arrays, X positions and Y
			// magnitudes, built from the points in order.
			float[] inputPositions = new float[arguments.m_BandCurvePoints.Length];
			float[] outputMagnitudes = new float[arguments.m_BandCurvePoints.Length];
			for(int i = 0; i < arguments.m_BandCurvePoints.Length; i++)
			{
				inputPositions[i] = arguments.m_BandCurvePoints[i].X;
				outputMagnitudes[i] = arguments.m_BandCurvePoints[i].Y;
			}
			
			// Ranges are converted to centre and width as StretchEqualise expects. This pass gives
			// 1.0f as the final argument and no sample rectangle, while the preview gives 0.25f
			// and the visible portion.
			if(bitmap.StretchEqualise(
				(arguments.m_InputRangeEnd + arguments.m_InputRangeStart) * 0.5f,
				arguments.m_InputRangeEnd - arguments.m_InputRangeStart,
				(arguments.m_OutputRangeEnd + arguments.m_OutputRangeStart) * 0.5f,
				arguments.m_OutputRangeEnd - arguments.m_OutputRangeStart,
				arguments.m_UseLuminance ? GeBitmap.GeColourAttribute.ATTRIBUTE_LUMINANCE : GeBitmap.GeColourAttribute.ATTRIBUTE_BRIGHTNESS,
				inputPositions,
				outputMagnitudes,
				(GeBitmap.GeColourAttribute)arguments.m_ApplyTo,
				arguments.m_DarkToLight,
				1.0f) == false)
			{
				return false;
			}
			
			return true;
		}
		
		/// <summary>
		/// Forwards a cancel request to the bitmap being processed and returns its result.
		/// </summary>
		public static bool CancelProcessImage(GeBitmap bitmap)
		{
			return bitmap.Cancel();
		}

		/// <summary>
		/// Builds a new snapshot each call; the curve is copied element by element, so later edits
		/// to m_BandCurvePoints do not change an earlier snapshot.
		/// </summary>
		public object GatherArguments()
		{
			ProcessArguments processArguments = new ProcessArguments();
			
			processArguments.m_CurveEffect = m_CurveEffect.SelectedIndex;
			processArguments.m_ApplyTo = m_ApplyTo.SelectedIndex;
			processArguments.m_InputRangeStart = m_InputRangeStart;
			processArguments.m_InputRangeEnd = m_InputRangeEnd;
			processArguments.m_OutputRangeStart = m_OutputRangeStart;
			processArguments.m_OutputRangeEnd = m_OutputRangeEnd;
			processArguments.m_DarkToLight = m_DarkToLight.Checked;
			// Read from the workspace at this moment, not from the m_UseLuminance field captured
			// at construction.
			processArguments.m_UseLuminance = ImaginaWorkspace.Instance.UseLuminanceForBrightness();
			processArguments.m_BandCurvePoints = new Vector2[m_BandCurvePoints.Length];
			for(int i = 0; i < m_BandCurvePoints.Length; i++)
			{
				processArguments.m_BandCurvePoints[i] = m_BandCurvePoints[i];
			}
			
			return processArguments;
		}

		/// <summary>
		/// Preview entry point: a new snapshot goes to the processor only when forced or when it
		/// differs from the last one, and it then becomes the new baseline.
		/// </summary>
		public bool ProcessImage(ImageProcessor processor, ScalingArguments scalingArguments, bool force)
		{
			ProcessArguments processArguments = GatherArguments() as ProcessArguments;
			
			if(force || !processArguments.SameAs(m_LastArguments))
			{
				m_LastArguments = processArguments;
				// The callback passed here is the container overload below, which does the actual
				// preview work.
				return processor.Process(null, ProcessImage, processArguments, scalingArguments);
			}
			
			// Unchanged settings count as success without any processing.
			return true;
		}

		/// <summary>
		/// Runs one preview pass on a copy of the source bitmap, limited to the visible portion. It
		/// returns true when there is no valid source, false when the copy or the curve step fails,
		/// otherwise the result of UpdateProcessedBitmap.
		/// </summary>
		public bool ProcessImage(ProcessImageContainer processImageContainer)
		{
			if(processImageContainer.m_SourceBitmap != null && processImageContainer.m_SourceBitmap.IsValid)
			{
				GeBitmap bitmapCopy = null;
				// The source bitmap is locked only while it is copied, so other users of the
				// source wait only for the duplication.
				lock(processImageContainer.m_SourceBitmap)
				{
					// Duplicate bitmap
					bitmapCopy = new GeBitmap(processImageContainer.m_SourceBitmap);
				}
				
				// Apply image modifications
				if(bitmapCopy != null && bitmapCopy.IsValid)
				{
					// Get Scaled Portion
					int sampleX = -1;
					int sampleY = -1;
					int sampleWidth = -1;
					int sampleHeight = -1;
					// The -1 values are overwritten by GetVisiblePortion with the rectangle
					// currently shown, so only that region is processed.
					m_ProcessingForm.GetVisiblePortion(ref sampleX, ref sampleY, ref sampleWidth, ref sampleHeight, true, bitmapCopy);

					ProcessArguments arguments = processImageContainer.m_ProcessingArguments as ProcessArguments;

					float[] inputPositions = new float[arguments.m_BandCurvePoints.Length];
					float[] outputMagnitudes = new float[arguments.m_BandCurvePoints.Length];
					for(int i = 0; i < arguments.m_BandCurvePoints.Length; i++)
					{
						inputPositions[i] = arguments.m_BandCurvePoints[i].X;
						outputMagnitudes[i] = arguments.m_BandCurvePoints[i].Y;
					}

					// Modify Image
					if(bitmapCopy.StretchEqualise(
								(arguments.m_InputRangeEnd + arguments.m_InputRangeStart) * 0.5f,
								arguments.m_InputRangeEnd - arguments.m_InputRangeStart,
								(arguments.m_OutputRangeEnd + arguments.m_OutputRangeStart) * 0.5f,
								arguments.m_OutputRangeEnd - arguments.m_OutputRangeStart,
								m_UseLuminance ? GeBitmap.GeColourAttribute.ATTRIBUTE_LUMINANCE : GeBitmap.GeColourAttribute.ATTRIBUTE_BRIGHTNESS,
								inputPositions,
								outputMagnitudes,
								(GeBitmap.GeColourAttribute)arguments.m_ApplyTo,
								arguments.m_DarkToLight,
								0.25f,
								sampleX,
								sampleY,
								sampleWidth,
								sampleHeight) == true)
					{
						// The curve picture is not redrawn while a range marker is being dragged.
						if(!m_SettingInputRange && !m_SettingOutputRange)
						{
							SetupCurveBitmap();
						}

						return m_ProcessingForm.UpdateProcessedBitmap(bitmapCopy);
					}
				}
				
				return false;
			}
			
			return true;
		}
		

		/// <summary>
		/// Returns the effect, slider and output range to defaults. The input range is reset only
		/// when neither auto-locate box is checked, since those boxes set it themselves.
		/// </summary>
		private void ResetClick(object sender, System.EventArgs e)
		{
			// Changes are made between BlockProperties and UnblockProperties, and one non-forced
			// ProcessImage call follows.
			m_ProcessingForm.BlockProperties();

			// Switching to No Effect raises CurveEffectChanged, which sets the curve to the
			// straight 5-point identity; if No Effect was already selected the event does not
			// fire.
			m_CurveEffect.SelectedIndex = (int)eCurveEffectType.CET_NoEffect;
			m_EffectMagnitude.Value = 0;	
			m_OutputRangeStart = 0.0f;
			m_OutputRangeEnd = 1.0f;
			if(!m_StretchDark.Checked && !m_StretchLight.Checked)
			{
				m_InputRangeStart = 0.0f;
				m_InputRangeEnd = 1.0f;
			}

			m_ProcessingForm.UnblockProperties();

			m_ProcessingForm.ProcessImage(null, false);

			SetupInputBitmap();
		}

		/// <summary>
		/// Draws the input picture from top to bottom: histogram area, grey separator, greyscale
		/// scale, grey separator, arrow background, then the two arrows at the range markers. It
		/// then redraws the output picture, which depends on the input range.
		/// </summary>
		void SetupInputBitmap()
		{
			int start = 0;
			int end = 0;
			// Example: start 0.2 and end 0.8 on a 260-wide picture give columns 52 and 208 (values
			// truncated).
			RangeValues(m_InputRangeStart, m_InputRangeEnd, out start, out end, m_InputBitmap.ClientSize.Width);
			
			// During a drag the pixel columns are drawn directly, so the markers follow the mouse
			// without the float round trip.
			if(m_SettingInputRange == true)
			{
				start = m_SettingRangeMin;
				end = m_SettingRangeMax;
			}
			
			GeRGBAHDR unselectedColour = new GeRGBAHDR(0.25f, 0.25f, 0.75f, 0.5f);
			GeRGBAHDR selectedColour = new GeRGBAHDR(0.5f, 0.5f, 0.875f, 0.5f);
			GeRGBAHDR histogramColour = new GeRGBAHDR(0.75f, 0.75f, 1.0f, 1.0f);
			GeRGBA arrowColour = new GeRGBA(SystemColors.Control.R, SystemColors.Control.G, SystemColors.Control.B, 255);
			for(int x = 0; x < m_HistogramBitmap.Width; x++)
			{
				int y = 0;
				
				float f = (float)x / (float)m_HistogramBitmap.Width;
				GeRGBAHDR geColour = new GeRGBAHDR(f, f, f, 1);
				
				y = 0;
				
				for(; y < m_HistogramBitmap.Height; y++)
				{
					GeRGBAHDR selectedColourPixel = m_HistogramBitmap.PixelHDR(x, y);
					
					// Non-transparent histogram pixels are bars. Inside the range bars get
					// histogramColour and empty space unselectedColour; outside the range bars get
					// selectedColour and empty space the grey ramp for that column.
					if(selectedColourPixel.Alpha() != 0.0f)
					{
						if(x >= start && x <= end)
						{
							selectedColourPixel = histogramColour;
						}
						else
						{
							selectedColourPixel = selectedColour;
						}
					}
					else
					{
						if(x >= start && x <= end)
						{
							selectedColourPixel = unselectedColour;
						}
						else
						{
							selectedColourPixel = geColour;
						}
					}
					
					
					m_InputSelectedBitmap.PixelHDR(x, y, selectedColourPixel);
				}
				
				// y now equals the histogram height, so these footer writes fill exactly the
				// m_HistogramFooter rows below it.
				m_InputSelectedBitmap.Pixel(x, y++, new GeRGBA(192,192,192,255));
				
				
				f = 0.0f;
				// The scale is black left of start, white right of end and a ramp between.
				// Example: start 52, end 208, x 130 gives (130 - 52) / 156 = 0.5.
				if(x >= start && x <= end)
				{
					f = (float)(x - start) / (float)(end - start);
				}
				else if(x > end)
				{
					f = 1.0f;
				}
				
				geColour = new GeRGBAHDR(f, f, f, 1);
				
				for(int scaleIndex = 0; scaleIndex < m_ScaleHeight; scaleIndex++)
				{
					m_InputSelectedBitmap.PixelHDR(x, y++, geColour);
				}
				
				m_InputSelectedBitmap.Pixel(x, y++, new GeRGBA(192,192,192,255));
				
				for(int arrowIndex = 0; arrowIndex < m_ArrowHeight; arrowIndex++)
				{
					m_InputSelectedBitmap.Pixel(x, y++, arrowColour);
				}
			}
			
			// Arrows are placed 4 pixels left of their marker column at the bottom row band;
			// DrawBitmap clips any part that falls off the picture.
			DrawBitmap(m_InputSelectedBitmap, m_BlackArrow, start - 4, m_InputSelectedBitmap.Height - m_ArrowHeight);
			DrawBitmap(m_InputSelectedBitmap, m_WhiteArrow, end - 4, m_InputSelectedBitmap.Height - m_ArrowHeight);
			
			Bitmap bitmap = m_InputBitmap.Image as Bitmap;
			m_InputSelectedBitmap.Preview(0, 0, bitmap.Width, bitmap.Height, bitmap, 0, 0);
			
			m_InputBitmap.Refresh();
			
			SetupOutputBitmap();
		}

		/// <summary>
		/// Draws the output picture: the slice of the input histogram inside the input range,
		/// stretched to the width of the output range and placed at the output start, over the same
		/// footer layout as the input picture.
		/// </summary>
		void SetupOutputBitmap(object sender, System.EventArgs e)
		{
			// The stretched copy is rebuilt on each call, so the previous one is disposed first.
			if(m_OutputHistogramBitmap != null)
			{
				m_OutputHistogramBitmap.Dispose();
			}
			
			m_OutputHistogramBitmap = new GeBitmap(m_HistogramBitmap);
			
			// Example: input range 0.25..0.75 on 260 columns crops columns 65 through 195, a
			// 131-column slice.
			int cropWidth = (int)(m_InputRangeStart * m_InputBitmap.ClientSize.Width);
			int cropEndX = (int)(m_InputRangeEnd * m_InputBitmap.ClientSize.Width);
			cropWidth = Math.Max(0, cropWidth);
			cropEndX = Math.Min(cropEndX, m_InputBitmap.ClientSize.Width - 1);
			m_OutputHistogramBitmap.Crop(cropWidth, 0, cropEndX - cropWidth + 1, m_OutputHistogramBitmap.Height);
			
			float scale = (m_OutputRangeEnd - m_OutputRangeStart);
			
			// Example: output range 0..0.5 on a 260-wide picture resizes the slice to 130 columns.
			int width = (int)(m_OutputBitmap.ClientSize.Width * scale);
			
			m_OutputHistogramBitmap.Resize(width, m_OutputHistogramBitmap.Height, false);
			
			int start = 0;
			int end = 0;
			RangeValues(m_OutputRangeStart, m_OutputRangeEnd, out start, out end, m_OutputBitmap.ClientSize.Width);
			// The output marker columns are clamped into the picture before drawing.
			start = Math.Max(0, start);
			end = Math.Min(end, m_OutputBitmap.ClientSize.Width - 1);
			
			if(m_SettingOutputRange == true)
			{
				start = m_SettingRangeMin;
				end = m_SettingRangeMax;
			}
			
			GeRGBAHDR unselectedColour = new GeRGBAHDR(0.25f, 0.25f, 0.75f, 0.5f);
			GeRGBAHDR histogramColour = new GeRGBAHDR(0.75f, 0.75f, 1.0f, 1.0f);
			GeRGBA arrowColour = new GeRGBA(SystemColors.Control.R, SystemColors.Control.G, SystemColors.Control.B, 255);
			for(int x = 0; x < m_OutputBitmap.ClientSize.Width; x++)
			{
				int y = 0;
				
				float f = (float)x / (float)m_OutputBitmap.ClientSize.Width;
				GeRGBAHDR geColour = new GeRGBAHDR(f, f, f, 1);
				
				y = 0;
				
				for(; y < m_OutputHistogramBitmap.Height; y++)
				{
					// Columns from start covered by the stretched slice show its bars or
					// background; every other column shows the grey ramp.
					if(x >= start && (x - start) < m_OutputHistogramBitmap.Width)
					{
						if(m_OutputHistogramBitmap.Pixel(x - start, y).Alpha() != 0)
						{
							m_OutputScaleSelectedBitmap.PixelHDR(x, y, histogramColour);
						}
						else
						{
							m_OutputScaleSelectedBitmap.PixelHDR(x, y, unselectedColour);
						}
					}
					else
					{
						m_OutputScaleSelectedBitmap.PixelHDR(x, y, geColour);
					}
				}
				
				m_OutputScaleSelectedBitmap.Pixel(x, y++, new GeRGBA(192,192,192,255));

				// Unlike the input picture, the output scale is a plain ramp across the whole
				// width, independent of the range.
				for(int scaleIndex = 0; scaleIndex < m_ScaleHeight; scaleIndex++)
				{
					m_OutputScaleSelectedBitmap.PixelHDR(x, y++, geColour);
				}
				
				m_OutputScaleSelectedBitmap.Pixel(x, y++, new GeRGBA(192,192,192,255));

				for(int arrowIndex = 0; arrowIndex < m_ArrowHeight; arrowIndex++)
				{
					m_OutputScaleSelectedBitmap.Pixel(x, y++, arrowColour);
				}
			}
			
			DrawBitmap(m_OutputScaleSelectedBitmap, m_BlackArrow, start - 4, m_OutputScaleSelectedBitmap.Height - m_ArrowHeight);
			DrawBitmap(m_OutputScaleSelectedBitmap, m_WhiteArrow, end - 4, m_OutputScaleSelectedBitmap.Height - m_ArrowHeight);
			
			Bitmap bitmap = m_OutputBitmap.Image as Bitmap;
			m_OutputScaleSelectedBitmap.Preview(0, 0, bitmap.Width, bitmap.Height, bitmap, 0, 0);
			
			m_OutputBitmap.Refresh();
		}

		/// <summary>
		/// Parameterless form for internal callers of the event-style overload above.
		/// </summary>
		void SetupOutputBitmap()
		{
			SetupOutputBitmap(null, new EventArgs());
		}
		
		delegate void SetupCurveBitmapDelegate();
		/// <summary>
		/// Redraws the curve picture: white fill, grid, reference diagonal, the curve from
		/// FromEqualiser, then the control points with the current one in blue. After form closing
		/// m_CurveDisplayBitmap is null and nothing is drawn.
		/// </summary>
		void SetupCurveBitmap()
		{
			if(m_CurveDisplayBitmap != null)
			{
				// When called from a thread other than the one owning m_CurveBitmap, the call is
				// passed to that thread and this one returns.
				if(m_CurveBitmap.InvokeRequired)
				{
				    m_CurveBitmap.Invoke(new SetupCurveBitmapDelegate(SetupCurveBitmap));
					return;
				}
				
				unsafe
				{
					GeRGBA white = new GeRGBA(255, 255, 255, 255);
					// Reads the colour's memory as one 32-bit value so the fill loop writes a
					// whole pixel per store into the 32-bit bitmap.
					uint white32 = *(uint*)&white;
					
					uint* pixels = (uint*) m_CurveDisplayBitmap.Pixels();
	                int numPixels = m_CurveDisplayBitmap.Width * m_CurveDisplayBitmap.Height;
	
	                while (numPixels-- > 0)
	                {
	                    *(pixels++) = white32;
	                }
				}
				
				GeRGBA halfGrayColour = new GeRGBA(210, 210, 210, 255);
				GeRGBA grayColour = new GeRGBA(128, 128, 128, 255);
				GeRGBA userColour = new GeRGBA(64, 64, 255, 255);

                int x;
				
				// Grid lines run outward from the centre every eighth of the width. Example: width
				// 260 gives left lines at 129, 97, 65, 33, 1 and right lines at 130, 162, 194,
				// 226, 258, a double line at the centre.
				for(x = (m_CurveDisplayBitmap.Width >> 1) - 1; x > 0; x -= m_CurveDisplayBitmap.Width >> 3)
				{
					DrawVerticalLine(m_CurveDisplayBitmap, halfGrayColour, x);
				}
				
				for(x = (m_CurveDisplayBitmap.Width >> 1); x < m_CurveDisplayBitmap.Width; x += m_CurveDisplayBitmap.Width >> 3)
				{
					DrawVerticalLine(m_CurveDisplayBitmap, halfGrayColour, x);
				}

                int y;
				for(y = (m_CurveDisplayBitmap.Height >> 1) - 1; y > 0; y -= m_CurveDisplayBitmap.Height >> 3)
				{
					DrawHorizontalLine(m_CurveDisplayBitmap, halfGrayColour, y);
				}

				for(y = (m_CurveDisplayBitmap.Height >> 1); y < m_CurveDisplayBitmap.Height; y += m_CurveDisplayBitmap.Height >> 3)
				{
					DrawHorizontalLine(m_CurveDisplayBitmap, halfGrayColour, y);
				}
				
				// Reference diagonal from bottom-left to top-right, where an identity curve lies.
				DrawDiagonalLine(m_CurveDisplayBitmap, halfGrayColour, 0, m_CurveDisplayBitmap.Height - 1, 1, -1);
				
				float[] inputPositions = new float[m_BandCurvePoints.Length];
				float[] outputMagnitudes = new float[m_BandCurvePoints.Length];
				for(int i = 0; i < m_BandCurvePoints.Length; i++)
				{
					inputPositions[i] = m_BandCurvePoints[i].X;
					outputMagnitudes[i] = m_BandCurvePoints[i].Y;
				}
				
				m_CurveDisplayBitmap.FromEqualiser(inputPositions, outputMagnitudes, grayColour);
				
				for(int i = 0; i < m_BandCurvePoints.Length; i++)
				{
					// Points map to pixels with Y flipped so 0 is the bottom row; an index of -1
					// highlights no point.
					DrawControlPoint(
						m_CurveDisplayBitmap,
						i == m_CurUserBandCurvePoint ? userColour : grayColour,
						(int)Math.Floor(m_BandCurvePoints[i].X * m_CurveDisplayBitmap.Width) - 1,
						(int)Math.Floor(m_CurveDisplayBitmap.Height - 1 - (m_BandCurvePoints[i].Y * (m_CurveDisplayBitmap.Height - 1))));
				}
				
				Bitmap bitmap = m_CurveBitmap.Image as Bitmap;
				m_CurveDisplayBitmap.Preview(0, 0, bitmap.Width, bitmap.Height, bitmap, 0, 0);
				
				m_CurveBitmap.Refresh();
			}
		}

		/// <summary>
		/// When an auto-locate box is fully checked, it moves the matching input range end to where
		/// the cumulative histogram first reaches the workspace threshold, counted from that end.
		/// It then redraws and requests a preview when a processing form exists.
		/// </summary>
		void AutomaticallyClampInput()
		{
			if(m_ProcessingForm != null)
			{
				m_ProcessingForm.BlockProperties();
			}

			// Indeterminate, set after a manual drag, does not count as checked, so a manually
			// placed marker is kept.
			if(m_StretchDark.CheckState == CheckState.Checked || m_StretchLight.CheckState == CheckState.Checked)
			{
				float total = 0;
				if(m_StretchDark.CheckState == CheckState.Checked)
				{
					// Counted from the dark end. Example: on 260 bins, if the running total first
					// reaches m_HistogramMin at bin 26, the start becomes 26 / 260 = 0.1. If it
					// never reaches the threshold the start is unchanged.
					for(int x = 0; x < m_Histogram.Length; x++)
					{
						total += m_Histogram[x];
						
						if(total >= ImaginaWorkspace.Instance.PersistentState().m_HistogramMin)
						{
							m_InputRangeStart = (float)x / (float)m_Histogram.Length;
							break;
						}
					}
				}
				
				// The running total is reset so the light-end search counts only from its own end.
				total = 0;
				if(m_StretchLight.CheckState == CheckState.Checked)
				{
					for(int x = m_Histogram.Length - 1; x >= 0; x--)
					{
						total += m_Histogram[x];
						
						if(total >= ImaginaWorkspace.Instance.PersistentState().m_HistogramMax)
						{
							m_InputRangeEnd = (float)x / (float)m_Histogram.Length;
							break;
						}
					}
				}
			}
			
			// Called even when neither box is checked, so the picture always matches the current
			// range.
			SetupInputBitmap();
			
			if(m_ProcessingForm != null)
			{
				m_ProcessingForm.UnblockProperties();
				
				m_ProcessingForm.ProcessImage(null, false);
			}
		}
		
		void DrawVerticalLine(GeBitmap bitmap, GeRGBA colour, int x)
		{
			for(int y = 0; y < bitmap.Height; y++)
			{
				bitmap.Pixel(x, y, colour);
			}
		}
		
		void DrawHorizontalLine(GeBitmap bitmap, GeRGBA colour, int y)
		{
			for(int x = 0; x < bitmap.Width; x++)
			{
				bitmap.Pixel(x, y, colour);
			}
		}
		
		/// <summary>
		/// Plots from (x, y) in steps of (xDelta, yDelta) until the position leaves the bitmap.
		/// </summary>
		void DrawDiagonalLine(GeBitmap bitmap, GeRGBA colour, int x, int y, int xDelta, int yDelta)
		{
			while(x >= 0 && y >= 0 && x < bitmap.Width && y < bitmap.Height)
			{
				bitmap.Pixel(x, y, colour);
				
				x += xDelta;
				y += yDelta;
			}
		}
		
		/// <summary>
		/// Draws a filled 3×3 centre with a broken outline at distance 3 plus four diagonal dots at
		/// distance 2; every pixel goes through DrawPixel, so points near an edge are clipped.
		/// </summary>
		void DrawControlPoint(GeBitmap bitmap, GeRGBA colour, int x, int y)
		{
			for(int yStep = -1; yStep <= 1; yStep++)
			{
				for(int xStep = -1; xStep <= 1; xStep++)
				{
					DrawPixel(bitmap, colour, x + xStep, y + yStep);
				}
			}
			
			for(int xStep = -1; xStep <= 1; xStep++)
			{
				DrawPixel(bitmap, colour, x + xStep, y - 3);
				DrawPixel(bitmap, colour, x + xStep, y + 3);
			}
			
			for(int yStep = -1; yStep <= 1; yStep++)
			{
				DrawPixel(bitmap, colour, x - 3, y + yStep);
				DrawPixel(bitmap, colour, x + 3, y + yStep);
			}
			
			DrawPixel(bitmap, colour, x - 2, y - 2);
			DrawPixel(bitmap, colour, x + 2, y + 2);
			DrawPixel(bitmap, colour, x - 2, y + 2);
			DrawPixel(bitmap, colour, x + 2, y - 2);
		}
		
		/// <summary>
		/// Copies sourceBitmap onto bitmap with its top-left at (x, y), skipping fully transparent
		/// source pixels and any that fall outside the target.
		/// </summary>
		void DrawBitmap(GeBitmap bitmap, GeBitmap sourceBitmap, int x, int y)
		{
			for(int sourceY = 0; sourceY < sourceBitmap.Height; sourceY++)
			{
				if(y + sourceY >= 0 && y + sourceY < bitmap.Height)
				{
					for(int sourceX = 0; sourceX < sourceBitmap.Width; sourceX++)
					{
						if(x + sourceX >= 0 && x + sourceX < bitmap.Width)
						{
							if(sourceBitmap.Pixel(sourceX, sourceY).Alpha() != 0)
							{
								bitmap.Pixel(x + sourceX, y + sourceY, sourceBitmap.Pixel(sourceX, sourceY));
							}
						}
					}
				}
			}
		}
		
		void DrawPixel(GeBitmap bitmap, GeRGBA colour, int x, int y)
		{
			if(x >= 0 && y >= 0 && x < bitmap.Width && y < bitmap.Height)
			{
				bitmap.Pixel(x, y, colour);
			}
		}

		/// <summary>
		/// Rebuilds the active curve for the chosen preset, enables the slider only for the
		/// scalable presets 1 to 5, and requests a preview when a processing form exists.
		/// </summary>
		void CurveEffectChanged(object sender, System.EventArgs e)
		{
			if(m_ProcessingForm != null)
			{
				m_ProcessingForm.BlockProperties();
			}
			
			// Leaving Custom empties the user point list. Entering Custom copies the current curve
			// into it, so editing starts from whatever shape was active.
			if(m_CurveEffect.SelectedIndex != (int)eCurveEffectType.CET_Custom)
			{
				m_NumUserBandCurvePoints = 0;
			}
			else
			{
				m_NumUserBandCurvePoints = m_BandCurvePoints.Length;
				for(int i = 0; i < m_BandCurvePoints.Length; i++)
				{
					m_UserBandCurvePoints[i] = m_BandCurvePoints[i];
				}
			}
			
			switch(m_CurveEffect.SelectedIndex)
			{
				case 0: // None
				{
					// Five points on the diagonal: (0,0), (0.25,0.25), (0.5,0.5), (0.75,0.75),
					// (1,1).
					m_BandCurvePoints = new Vector2[5];
					for(int i = 0; i < m_BandCurvePoints.Length; i++)
					{
						float pos = (float) i / (float) (m_BandCurvePoints.Length - 1);
						m_BandCurvePoints[i].X = pos;
						m_BandCurvePoints[i].Y = pos;
					}
					
					m_EffectMagnitude.Value = 0;
					
					break;
				}
				case 1: // Lighten & Darken
				{
					// Setting Value in code does not raise Scroll, so the curve is rebuilt
					// explicitly. Maximum >> 2 is 25 on the 100-step slider.
					m_EffectMagnitude.Value = m_EffectMagnitude.Maximum >> 2;
					EffectMagnitudeScroll(null, new EventArgs());
					
					break;
				}
				case 2: // Lighten & Darken Shadows
				{
					m_EffectMagnitude.Value = m_EffectMagnitude.Maximum >> 2;
					EffectMagnitudeScroll(null, new EventArgs());
					
					break;
				}
				case 3: // Lighten & Darken Midtones
				{
					m_EffectMagnitude.Value = m_EffectMagnitude.Maximum >> 2;
					EffectMagnitudeScroll(null, new EventArgs());
					
					break;
				}
				case 4: // Lighten & Darken Highlights
				{
					m_EffectMagnitude.Value = m_EffectMagnitude.Maximum >> 2;
					EffectMagnitudeScroll(null, new EventArgs());
					
					break;
				}
				case 5: // Weaken & Strenghten Contrast
				{
					// The contrast preset starts at Maximum >> 1, which is 50.
					m_EffectMagnitude.Value = m_EffectMagnitude.Maximum >> 1;
					EffectMagnitudeScroll(null, new EventArgs());
					
					break;
				}
				case 6: // Brightness Negative
				{
					// Points run from (0,1) down to (1,0), inverting the value; Brightness
					// Negative forces Apply To to brightness.
					m_BandCurvePoints = new Vector2[5];
					for(int i = 0; i < m_BandCurvePoints.Length; i++)
					{
						float pos = (float) i / (float) (m_BandCurvePoints.Length - 1);
						m_BandCurvePoints[i].X = pos;
						m_BandCurvePoints[i].Y = 1.0f - pos;
					}
					
					m_ApplyTo.SelectedIndex = (int)eImageBrightnessFeature.EBF_BRIGHTNESS;
					m_EffectMagnitude.Value = 0;
					
					break;
				}
				case 7: // Colour Negative
				{
					m_BandCurvePoints = new Vector2[5];
					for(int i = 0; i < m_BandCurvePoints.Length; i++)
					{
						float pos = (float) i / (float) (m_BandCurvePoints.Length - 1);
						m_BandCurvePoints[i].X = pos;
						m_BandCurvePoints[i].Y = 1.0f - pos;
					}
					
					// Same inverted curve, with Apply To set to the RGB channels.
					m_ApplyTo.SelectedIndex = (int)eImageBrightnessFeature.EBF_RGB;
					m_EffectMagnitude.Value = 0;
					
					break;
				}
				// Custom keeps the points copied above unchanged.
				case 8: // User
				{
					break;
				}
			}
			
			EnableEffectMagnitude(m_CurveEffect.SelectedIndex >= 1 && m_CurveEffect.SelectedIndex <= 5);
			
			if(m_ProcessingForm != null)
			{
				m_ProcessingForm.UnblockProperties();
				
				m_ProcessingForm.ProcessImage(null, false);
			}
		}   

		/// <summary>
		/// Rebuilds m_BandCurvePoints for presets 1 to 5 from the slider value; other effects are
		/// left alone. It does not redraw the curve picture or call ProcessImage.
		/// </summary>
		void EffectMagnitudeScroll(object sender, System.EventArgs e)
		{
			if(Constructing == false)
			{
				// Fine control limits the magnitude to a quarter of the slider value; the contrast
				// preset uses a half instead.
				float magnitudeSensitivity = m_MagnitudeSensitivity.Checked ? 0.25f : 1;
				
				if(m_CurveEffect.SelectedIndex == 1) // Lighten & Darken
				{
					// Negative values scale the diagonal down toward 0; positive values lift it
					// toward 1. Example: slider 25 gives 0.25, so Y at X 0, 0.25, 0.5, 0.75, 1
					// becomes 0.25, 0.4375, 0.625, 0.8125, 1.
					float magnitude = ((float) m_EffectMagnitude.Value / (float) m_EffectMagnitude.Maximum) * magnitudeSensitivity;
					
					m_BandCurvePoints = new Vector2[5];
					if(magnitude < 0)
					{
						magnitude = -magnitude;
						for(int i = 0; i < m_BandCurvePoints.Length; i++)
						{
							float pos = (float) i / (float) (m_BandCurvePoints.Length - 1);
							
							m_BandCurvePoints[i].X = pos;
							
							pos *= (1.0f - magnitude);
							m_BandCurvePoints[i].Y = pos;
						}
					}
					else
					{
						for(int i = 0; i < m_BandCurvePoints.Length; i++)
						{
							float pos = (float) i / (float) (m_BandCurvePoints.Length - 1);
							
							m_BandCurvePoints[i].X = pos;

							pos = magnitude + pos * (1.0f - magnitude);
							m_BandCurvePoints[i].Y = pos;
						}
					}
				}
				else if(m_CurveEffect.SelectedIndex == 2) // Lighten & Darken Shadows
				{
					float magnitude = Math.Abs((float) m_EffectMagnitude.Value / (float) m_EffectMagnitude.Maximum) * magnitudeSensitivity;
					
					m_BandCurvePoints = new Vector2[5];
					for(int i = 0; i < m_BandCurvePoints.Length; i++)
					{
						float pos = (float) i / (float) (m_BandCurvePoints.Length - 1);
						
						m_BandCurvePoints[i].X = pos;

						// The blend pos² + pos^k·(1 - pos) with k ≥ 1 never rises above pos, so
						// the curve sags below the diagonal; at magnitude 0 it is exactly the
						// diagonal. Example: magnitude 0.25 gives k = 1.84375 and Y about 0.389 at
						// X 0.5.
						float maxDiffPos = (float) Math.Pow(pos, 1.0f + (magnitude * 3.375f));
						
						pos = pos * pos + maxDiffPos * (1.0f - pos);
						m_BandCurvePoints[i].Y = pos;
					}
					
					// A positive slider value swaps X and Y, mirroring the curve across the
					// diagonal so it lies above it.
					if(m_EffectMagnitude.Value > 0)
					{
						for(int i = 0; i < m_BandCurvePoints.Length; i++)
						{
							float tempX = m_BandCurvePoints[i].X;
							m_BandCurvePoints[i].X = m_BandCurvePoints[i].Y;
							m_BandCurvePoints[i].Y = tempX;
						}
					}
				}
				else if(m_CurveEffect.SelectedIndex == 3) // Lighten & Darken Midtones
				{
					float magnitude = Math.Abs((float) m_EffectMagnitude.Value / (float) m_EffectMagnitude.Maximum) * magnitudeSensitivity;
					
					m_BandCurvePoints = new Vector2[5];
					
					// Points are laid along a line of length √2 with a sine bump of height
					// magnitude × 0.35, then rotated by a quarter of π so the ends land on (0,0)
					// and (1,1) with the bump pushing the middle to one side of the diagonal.
					Matrix matrixRotate = new Matrix();
					matrixRotate = Matrix.Identity;
					matrixRotate.RotateZ((float) Math.PI * 0.25f);
					
					float maxDistanceX = (float) Math.Sqrt(2.0);
					
					for(int i = 0; i < m_BandCurvePoints.Length; i++)
					{
						Vector3 vector = new Vector3();

						float pos = (float) i / (float) (m_BandCurvePoints.Length - 1);
						
						vector.X = pos * maxDistanceX;
						vector.Y = (float) Math.Sin(pos * Math.PI) * magnitude * 0.35f;
						vector.Z = 0;
						
						vector.TransformCoordinate(matrixRotate);
						
						m_BandCurvePoints[i].X = vector.X;
						m_BandCurvePoints[i].Y = vector.Y;
					}
					
					// A negative slider value swaps X and Y, moving the bump to the other side of
					// the diagonal.
					if(m_EffectMagnitude.Value < 0)
					{
						for(int i = 0; i < m_BandCurvePoints.Length; i++)
						{
							float tempX = m_BandCurvePoints[i].X;
							m_BandCurvePoints[i].X = m_BandCurvePoints[i].Y;
							m_BandCurvePoints[i].Y = tempX;
						}
					}
				}
				else if(m_CurveEffect.SelectedIndex == 4) // Lighten & Darken Highlights
				{
					float magnitude = Math.Abs((float) m_EffectMagnitude.Value / (float) m_EffectMagnitude.Maximum) * magnitudeSensitivity;
					
					m_BandCurvePoints = new Vector2[5];
					for(int i = 0; i < m_BandCurvePoints.Length; i++)
					{
						float pos = (float) i / (float) (m_BandCurvePoints.Length - 1);
						
						m_BandCurvePoints[i].X = pos;
						
						// The same sagging shadow curve is reflected through the centre: each
						// point's drop below the diagonal is stored at the mirrored index and
						// added back to that index's X below, giving Y(x) = 1 - s(1 - x), which
						// never drops below the diagonal.
						float maxDiffPos = (float) Math.Pow(pos, 1.0f + (magnitude * 3.375f));
						
						pos = pos * pos + maxDiffPos * (1.0f - pos);
						m_BandCurvePoints[m_BandCurvePoints.Length - 1 - i].Y = m_BandCurvePoints[i].X - pos;
					}
					
					// Runs after every X is set, because the loop above writes Y values into
					// indices whose X has not been assigned yet.
					for(int i = 0; i < m_BandCurvePoints.Length; i++)
					{
						m_BandCurvePoints[i].Y += m_BandCurvePoints[i].X;
					}
					
					if(m_EffectMagnitude.Value < 0)
					{
						for(int i = 0; i < m_BandCurvePoints.Length; i++)
						{
							float tempX = m_BandCurvePoints[i].X;
							m_BandCurvePoints[i].X = m_BandCurvePoints[i].Y;
							m_BandCurvePoints[i].Y = tempX;
						}
					}
				}
				else if(m_CurveEffect.SelectedIndex == 5) // Weaken & Strenghten Contrast
				{
					magnitudeSensitivity = m_MagnitudeSensitivity.Checked ? 0.5f : 1;
					
					// Magnitude is scaled by 0.85 and uses ten points, so this preset is smoother
					// than the 5-point ones.
					float magnitude = Math.Abs(((float) m_EffectMagnitude.Value / (float) m_EffectMagnitude.Maximum) * magnitudeSensitivity) * 0.85f;
					
					m_BandCurvePoints = new Vector2[m_NumCurvePoints];
					for(int i = 0; i < m_BandCurvePoints.Length; i++)
					{
						float pos = (float) i / (float) (m_BandCurvePoints.Length - 1);
						
						m_BandCurvePoints[i].X = pos;
						
						float maxDiffPos = -1.0f + pos * 2.0f; // Keep within -1.0f..1.0f range.
						// Maps -1..1 through a cube and back to 0..1, giving a curve that is flat
						// at the midpoint. Example: X 0.25 gives 0.4375; at magnitude 0.425 the
						// blend makes Y about 0.330.
						maxDiffPos = ((float)Math.Pow(maxDiffPos, 3) + 1.0f) * 0.5f; // Cubic interpolate it
						
						pos = pos * (1.0f - magnitude) + maxDiffPos * magnitude;
						m_BandCurvePoints[i].Y = pos;
					}
					
					// Negative values keep the flattening curve; positive values swap X and Y,
					// making the middle steeper instead.
					if(m_EffectMagnitude.Value > 0)
					{
						for(int i = 0; i < m_BandCurvePoints.Length; i++)
						{
							float tempX = m_BandCurvePoints[i].X;
							m_BandCurvePoints[i].X = m_BandCurvePoints[i].Y;
							m_BandCurvePoints[i].Y = tempX;
						}
					}
				}
			}
		}
		
		/// <summary>
		/// GatherArguments reads the combo box directly, so the only work needed is a preview
		/// request.
		/// </summary>
		private void m_ApplyTo_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(m_ProcessingForm != null)
			{
				m_ProcessingForm.BlockProperties();
			}


			
			if(m_ProcessingForm != null)
			{
				m_ProcessingForm.UnblockProperties();
				
				m_ProcessingForm.ProcessImage(null, false);
			}
		}

		/// <summary>
		/// Runs the clamp only when at least one box is fully checked; unchecking both leaves the
		/// input range where it was.
		/// </summary>
		void AutoStretchCheckStateChanged(object sender, System.EventArgs e)
		{
			if(m_StretchDark.CheckState == CheckState.Checked || m_StretchLight.CheckState == CheckState.Checked)
			{
				AutomaticallyClampInput();
			}
		}
		
		private void EnableEffectMagnitude(bool enabled)
		{
			m_EMLabel1.Enabled = enabled;
            m_EMLabel2.Enabled = enabled;
            m_EMLabel3.Enabled = enabled;
			m_EffectMagnitude.Enabled = enabled;
		}
		
		private void m_InputRange_Scroll(object sender, System.EventArgs e)
		{

		}

		private void m_InputPosition_Scroll(object sender, System.EventArgs e)
		{

		}
		
		/// <summary>
		/// A press on the curve picture switches to Custom if needed, then grabs the point within
		/// hit distance or, with room left, inserts a new one just before the end point, and starts
		/// a drag.
		/// </summary>
		void CurveBitmapMouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			int foundPointIndex = -1;
			
			// Pixel position to curve space, with Y flipped so the bottom of the picture is 0.
			Vector2 pointCoords = new Vector2((float)e.Location.X / m_CurveDisplayBitmap.Width, 1.0f - ((float)e.Location.Y / m_CurveDisplayBitmap.Height));
			
			// If the user curve isn't already being used, then make it the curve that is used.
			if(m_CurveEffect.SelectedIndex != (int)eCurveEffectType.CET_Custom)
			{
				// This raises CurveEffectChanged, which already copies the current curve into the
				// user list; the copy here repeats it.
				m_CurveEffect.SelectedIndex = (int)eCurveEffectType.CET_Custom;
				m_NumUserBandCurvePoints = m_BandCurvePoints.Length;
				for(int i = 0; i < m_BandCurvePoints.Length; i++)
				{
					m_UserBandCurvePoints[i] = m_BandCurvePoints[i];
				}
			}
			
			// Determine whether an existing point is being selected
			for(int i = 0; i < m_NumUserBandCurvePoints; i++)
			{
				double diff = (m_UserBandCurvePoints[i] - pointCoords).LengthSq();
				// Squared distance below 0.002 is a radius of about 0.045, around 11 pixels on a
				// 260-wide picture.
				if(diff < 0.002f)
				{
					foundPointIndex = i;
					break;
				}
			}
			
			// Add a new point in if a new one is being drawn
			if(foundPointIndex != -1 || m_NumUserBandCurvePoints < m_MaxUserCurvePoints)
			{
				// The end point is duplicated one slot up and the new point takes its old slot, so
				// the last point stays last; sorting during the move puts the new point in order.
				if(foundPointIndex == -1)
				{
					m_NumUserBandCurvePoints++;
					foundPointIndex = m_NumUserBandCurvePoints - 2;
					m_UserBandCurvePoints[m_NumUserBandCurvePoints - 1] = m_UserBandCurvePoints[m_NumUserBandCurvePoints - 2];
				}
				
				// Drag the new point
				m_UserBandCurvePoints[foundPointIndex] = pointCoords;
				m_CurUserBandCurvePoint = foundPointIndex;
				m_CurUserBandCurvePointVisible = true;
				m_CurUserBandCurvePointEnd = m_CurUserBandCurvePoint == 0 || m_CurUserBandCurvePoint == m_NumUserBandCurvePoints - 1;
				
				m_DraggingPoint = true;
				
				// Running the move handler at once places and sorts the point and commits the
				// curve without waiting for the mouse to move.
				CurveBitmapMouseMove(sender, e);
				
				if(m_CurveEffect.SelectedIndex != (int)eCurveEffectType.CET_Custom)
				{
					m_CurveEffect.SelectedIndex = (int)eCurveEffectType.CET_Custom;
				}
			}
		}
		
		void CurveBitmapMouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			m_DraggingPoint = false;
		}
		
		/// <summary>
		/// While dragging, it moves the selected user point, takes it out of the curve when pulled
		/// outside the picture or puts it back when it returns, then commits the user list as the
		/// active curve and asks for a preview. Otherwise it highlights the point under the
		/// pointer.
		/// </summary>
		void CurveBitmapMouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			Vector2 pointCoords = new Vector2((float) e.Location.X / m_CurveDisplayBitmap.Width, 1.0f - ((float)e.Location.Y / m_CurveDisplayBitmap.Height));
			
			if(m_DraggingPoint)
			{
				// The position is clamped to 0..Width and 0..Height inclusive, so normalised
				// coordinates stay within 0..1.
				int x = Math.Min(e.Location.X, m_CurveDisplayBitmap.Width);
				int y = Math.Min(e.Location.Y, m_CurveDisplayBitmap.Height);
				x = Math.Max(x, 0);
				y = Math.Max(y, 0);

				// Remove or add a control point
				bool belongsOnCurve = x == e.Location.X && y == e.Location.Y;

				if(m_CurUserBandCurvePointEnd)
				{
					belongsOnCurve = true;
				}

				if(belongsOnCurve != m_CurUserBandCurvePointVisible)
				{
					if(belongsOnCurve)
					{
						// Returning inside puts the point back just before the end point, the same
						// way a new point is added on press.
						m_NumUserBandCurvePoints++;
						m_CurUserBandCurvePoint = m_NumUserBandCurvePoints - 2;
						m_UserBandCurvePoints[m_NumUserBandCurvePoints - 1] = m_UserBandCurvePoints[m_NumUserBandCurvePoints - 2];
						m_CurUserBandCurvePointVisible = true;
					}
					else if(m_NumUserBandCurvePoints > 4)
					{
						m_CurUserBandCurvePointVisible = false;
						m_NumUserBandCurvePoints--;
						for(int i = m_CurUserBandCurvePoint; i < m_NumUserBandCurvePoints; i++)
						{
							m_UserBandCurvePoints[i] = m_UserBandCurvePoints[i + 1];
						}
					}
					else
					{
						m_CurUserBandCurvePointVisible = true;
					}
				}
				
				// Constrain sides
				if(m_CurUserBandCurvePoint == 0) // User Priority
				{
					x = 0;
					pointCoords.X = 0;
				}
				if(m_CurUserBandCurvePoint == m_NumUserBandCurvePoints - 1) // User Priority
				{
					x = m_CurveDisplayBitmap.Width;
					pointCoords.X = 1;
				}
				
				m_DraggingPointCoords.X = x;
				m_DraggingPointCoords.Y = y;
				
				Vector2 convertPointCoord = new Vector2((float)x / m_CurveDisplayBitmap.Width, 1.0f - ((float)y / m_CurveDisplayBitmap.Height));
				
				// A point outside the curve is not moved or sorted; the list committed below
				// simply lacks it.
				if(m_CurUserBandCurvePointVisible)
				{
					// Move the point
					m_UserBandCurvePoints[m_CurUserBandCurvePoint] = convertPointCoord;
					
					// Sort the points
					SortUserCurvePoints();
				}
				
				// Commit user curve points as the ones that will be used
				m_BandCurvePoints = new Vector2[m_NumUserBandCurvePoints];
				for(int i = 0; i < m_NumUserBandCurvePoints; i++)
				{
					m_BandCurvePoints[i] = m_UserBandCurvePoints[i];
				}
				
				m_CurveBitmap.Cursor = m_CurUserBandCurvePointVisible ? Cursors.Hand : Cursors.No;
				
				m_ProcessingForm.ProcessImage(null, false);
			}
			else
			{
				// Highlight point at location
				
				int foundPointIndex = -1;
				
				// Determine whether an existing point is being selected
				for(int i = 0; i < m_BandCurvePoints.Length; i++)
				{
					double diff = (m_BandCurvePoints[i] - pointCoords).LengthSq();
					if(diff < 0.002f)
					{
						foundPointIndex = i;
						break;
					}
				}
				
				// Redraws only when the highlighted point changes, so plain hovering does not
				// redraw on every move.
				if(foundPointIndex != m_CurUserBandCurvePoint)
				{
					m_CurUserBandCurvePoint = foundPointIndex;
					m_CurveBitmap.Cursor = foundPointIndex == -1 ? Cursors.Cross : Cursors.Hand;
					SetupCurveBitmap();
				}
			}
		}
		
		/// <summary>
		/// Leaving the picture ends any drag, so moves after re-entry only highlight.
		/// </summary>
		void CurveBitmapMouseLeave(object sender, System.EventArgs e)
		{
			m_DraggingPoint = false;
		}
		
		/// <summary>
		/// Sorts the used user points by X with a bubble sort, then finds the dragged point again
		/// so m_CurUserBandCurvePoint follows it to its new index.
		/// </summary>
		void SortUserCurvePoints()
		{
			// Bubble sort
			Vector2 selected = m_UserBandCurvePoints[m_CurUserBandCurvePoint];
			for(int i = m_NumUserBandCurvePoints - 2; i >= 0; i--)
			{
				for(int j = 1; j <= i; j++)
				{
					if(m_UserBandCurvePoints[j - 1].X > m_UserBandCurvePoints[j].X)
					{
						Vector2 tempPosition = m_UserBandCurvePoints[j - 1];
						m_UserBandCurvePoints[j - 1] = m_UserBandCurvePoints[j];
						m_UserBandCurvePoints[j] = tempPosition;
					}
				}
			}
			
			// Re-acquire selected index
			for(int i = 0; i < m_NumUserBandCurvePoints; i++)
			{
				// Found by value equality; if another point has identical coordinates, the first
				// match is taken.
				if(m_UserBandCurvePoints[i] == selected)
				{
					m_CurUserBandCurvePoint = i;
					break;
				}
			}
		}

		/// <summary>
		/// Hover text for the input range controls, shown in the description panel.
		/// </summary>
		void InputBrightnessDescription(object sender, System.EventArgs e)
		{
			m_Description.Text =
				"Use the brightness range control to determine which range of brightness in the image " +
				"that you want to focus attention upon, expanding that, and only that, into the output " +
				"range, losing colours whose brightness level is outside of that range. This will make " +
				"colours whose brightness is to the left of the input range turn to black, wherease colours " +
				"whose brightness is to the right of the input range will be converted to maximum brightness. " +
				"Use the automatic adjustments to shrink the range to only those brightness levels that have " +
				"actually been used, often increasing the contrast of the image as a result if only a small " +
				"range has been used.";
		}

		/// <summary>
		/// Hover text for the output range controls.
		/// </summary>
		void OutputBrightnessDescription(object sender, System.EventArgs e)
		{
			m_Description.Text =
				"You will not usually need to modify the output brightness range to anything other than " +
				"the full range. However, you can use the range and position controls to determine which " +
				"range of brightness values the input range of the image will get mapped to in the output " + 
				"image. For instance, if you never want to your image to become very bright, then reduce the " +
				"range down towards to the darker (leftmost) band in the output. Conversely, if you want to " +
				"make your image a little brighter, then reduce the range down towards to the lighter (rightmost) " +
				"band in the output.";
		}

		/// <summary>
		/// Hover text for the curve controls.
		/// </summary>
		void CurvesDescription(object sender, System.EventArgs e)
		{
			m_Description.Text =
				"Use the curves to manipulate different attributes of the colours used in your image. The curve " +
				"works only on the input range of brightness levels that you have chosen. Choose the general " +
				"type of effect that you are after and then move the effect scale slider to set how much of that " +
				"effect you require. You can then fine-tune the curve by dragging the control points on the " +
				"curve itself to produce the exact result that you are looking for. Often you will only concentrate " +
				"on manipulating the brightness level of different parts of your image, but you can also manipulate " +
				"other attributes such as saturation by changing the apply to attribute.";
		}

		/// <summary>
		/// Normalised range to pixel columns, truncated toward zero. Example: 0.5 on a width of 260
		/// gives column 130.
		/// </summary>
		void RangeValues(float normalisedStart, float normalisedEnd, out int start, out int end, int scale)
		{
			start = (int)(normalisedStart * scale);
			end = (int)(normalisedEnd * scale);
		}

		/// <summary>
		/// Clamps the drag columns to 0..scale and writes them back through the refs, then stores
		/// the matching normalised values and asks for a preview. Example: dragging to x -10 on a
		/// 260-wide picture gives column 0 and value 0.
		/// </summary>
		void ToRangeValues(ref float normalisedStart, ref float normalisedEnd, ref int start, ref int end, int scale)
		{
			start = Math.Max(start, 0);
			start = Math.Min(start, scale);
			
			end = Math.Max(end, 0);
			end = Math.Min(end, scale);
			
			float finalNormalisedStart = (float)start / (float)scale;
			float finalNormalisedEnd = (float)end / (float)scale;
			
			m_ProcessingForm.BlockProperties();

			normalisedStart = finalNormalisedStart;
			normalisedEnd = finalNormalisedEnd;
			
			m_ProcessingForm.UnblockProperties();

			m_ProcessingForm.ProcessImage(null, false);
		}
		
		/// <summary>
		/// A drag starts only when hovering has already set the splitter cursor near a marker.
		/// </summary>
		void InputBitmapMouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if(m_InputBitmap.Cursor == Cursors.VSplit)
			{
				// m_SettingInputRange is set before the check state changes below, so the
				// auto-locate handlers see the drag and leave Indeterminate in place to mark a
				// manual override.
				m_SettingInputRange = true;
				if(m_SettingRangeEnd == 0 && m_StretchDark.CheckState == CheckState.Checked)
				{
					m_StretchDark.CheckState = CheckState.Indeterminate;
				}
				if(m_SettingRangeEnd != 0 && m_StretchLight.CheckState == CheckState.Checked)
				{
					m_StretchLight.CheckState = CheckState.Indeterminate;
				}
			}
		}

		void InputBitmapMouseLeave(object sender, System.EventArgs e)
		{
			// Guards against mouse events after form closing has set the field to null.
			if(m_InputBitmap != null)
			{
				m_SettingInputRange = false;
				m_InputBitmap.Cursor = Cursors.Default;
				SetupInputBitmap();
			}
		}

		void InputBitmapMouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			int start = 0;
			int end = 0;
			RangeValues(m_InputRangeStart, m_InputRangeEnd, out start, out end, m_InputBitmap.ClientSize.Width);
			
			if(m_SettingInputRange == true)
			{
				// The dragged marker follows the mouse but stays at least 2 columns from the
				// other, so start and end never meet and the scale ramp never divides by zero.
				if(m_SettingRangeEnd == 0)
				{
					m_SettingRangeMin = e.Location.X;
					if(m_SettingRangeMin > m_SettingRangeMax - 2)
					{
						m_SettingRangeMin = m_SettingRangeMax - 2;
					}
				}
				else
				{
					m_SettingRangeMax = e.Location.X;
					if(m_SettingRangeMax < m_SettingRangeMin + 2)
					{
						m_SettingRangeMax = m_SettingRangeMin + 2;
					}
				}
				
				ToRangeValues(ref m_InputRangeStart, ref m_InputRangeEnd, ref m_SettingRangeMin, ref m_SettingRangeMax, m_InputBitmap.ClientSize.Width);
				
				SetupInputBitmap();
			}
			else
			{
				// Within 8 pixels of either marker the cursor becomes a splitter and the nearer
				// marker is picked for dragging. Example: markers at 52 and 208 with the mouse at
				// 55 pick the start; on a tie the end is picked.
				if(Math.Abs(e.Location.X - start) < m_RangeSlack || Math.Abs(e.Location.X - end) < m_RangeSlack)
				{
					m_InputBitmap.Cursor = Cursors.VSplit;
					
					m_SettingRangeEnd = Math.Abs(e.Location.X - start) < Math.Abs(e.Location.X - end) ? 0 : 1;
					m_SettingRangeMin = start;
					m_SettingRangeMax = end;
				}
				else
				{
					m_InputBitmap.Cursor = Cursors.Default;
				}
			}
		}
		
		void InputBitmapMouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			m_SettingInputRange = false;
			SetupInputBitmap();
		}
		
		/// <summary>
		/// Output drags start the same way as input drags but have no auto-locate boxes to
		/// override.
		/// </summary>
		void OutputBitmapMouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if(m_OutputBitmap.Cursor == Cursors.VSplit)
			{
				m_SettingOutputRange = true;
			}
		}

		void OutputBitmapMouseLeave(object sender, System.EventArgs e)
		{
			if(m_OutputBitmap != null)
			{
				m_SettingOutputRange = false;
				m_OutputBitmap.Cursor = Cursors.Default;
				SetupOutputBitmap();
			}
		}

		/// <summary>
		/// Same hover and drag logic as the input picture, applied to the output range.
		/// </summary>
		void OutputBitmapMouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			int start = 0;
			int end = 0;
			RangeValues(m_OutputRangeStart, m_OutputRangeEnd, out start, out end, m_OutputBitmap.ClientSize.Width);
			
			if(m_SettingOutputRange == true)
			{
				if(m_SettingRangeEnd == 0)
				{
					m_SettingRangeMin = e.Location.X;
					if(m_SettingRangeMin > m_SettingRangeMax - 2)
					{
						m_SettingRangeMin = m_SettingRangeMax - 2;
					}
				}
				else
				{
					m_SettingRangeMax = e.Location.X;
					if(m_SettingRangeMax < m_SettingRangeMin + 2)
					{
						m_SettingRangeMax = m_SettingRangeMin + 2;
					}
				}
				
				ToRangeValues(ref m_OutputRangeStart, ref m_OutputRangeEnd, ref m_SettingRangeMin, ref m_SettingRangeMax, m_OutputBitmap.ClientSize.Width);
				
				SetupOutputBitmap();
			}
			else
			{
				if(Math.Abs(e.Location.X - start) < m_RangeSlack || Math.Abs(e.Location.X - end) < m_RangeSlack)
				{
					m_OutputBitmap.Cursor = Cursors.VSplit;
					
					m_SettingRangeEnd = Math.Abs(e.Location.X - start) < Math.Abs(e.Location.X - end) ? 0 : 1;
					m_SettingRangeMin = start;
					m_SettingRangeMax = end;
				}
				else
				{
					m_OutputBitmap.Cursor = Cursors.Default;
				}
			}
		}
		
		void OutputBitmapMouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			m_SettingOutputRange = false;
			SetupOutputBitmap();
		}

		/// <summary>
		/// Rebuilds the preset curve with the other sensitivity factor.
		/// </summary>
		void m_MagnitudeSensitivity_CheckedChanged(object sender, System.EventArgs e)
		{
			EffectMagnitudeScroll(sender, e);
		}

		/// <summary>
		/// Ignored during a drag, which sets Indeterminate on purpose. Otherwise a click that lands
		/// on Indeterminate is turned into Unchecked, so clicking the box only switches it on or
		/// off, and any other state re-runs the clamp.
		/// </summary>
		void AutoStretchDarkCheckStateChanged(object sender, System.EventArgs e)
		{
			if(m_SettingInputRange == false)
			{
				if(m_StretchDark.CheckState == CheckState.Indeterminate)
				{
					m_StretchDark.CheckState = CheckState.Unchecked;
				}
				else
				{
					AutoStretchCheckStateChanged(sender, e);
				}
			}
		}

		void AutoStretchLightCheckStateChanged(object sender, System.EventArgs e)
		{
			if(m_SettingInputRange == false)
			{
				if(m_StretchLight.CheckState == CheckState.Indeterminate)
				{
					m_StretchLight.CheckState = CheckState.Unchecked;
				}
				else
				{
					AutoStretchCheckStateChanged(sender, e);
				}
			}
		}

		/// <summary>
		/// Double-clicking turns auto-locate back on for the marker last picked by hovering. The
		/// drag flag is cleared first so the state change handler is not skipped.
		/// </summary>
		void InputBitmapDoubleClick(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			m_SettingInputRange = false;
			if(m_SettingRangeEnd == 0)
			{
				m_StretchDark.CheckState = CheckState.Checked;
			}
			else
			{
				m_StretchLight.CheckState = CheckState.Checked;
			}
		}

		/// <summary>
		/// Releases the drawing bitmaps and detaches and clears the picture boxes; handlers that
		/// run later check these fields for null and return without drawing.
		/// </summary>
		private void ImageEqualiser_FormClosing(object sender, FormClosingEventArgs e)
		{
			m_BlackArrow.Dispose();
			m_BlackArrow = null;
			
			m_WhiteArrow.Dispose();
			m_WhiteArrow = null;
			
			m_HistogramBitmap.Dispose();
			
			m_InputSelectedBitmap.Dispose();
			m_InputSelectedBitmap = null;
			
			m_OutputScaleSelectedBitmap.Dispose();
			m_OutputScaleSelectedBitmap = null;
			
			m_CurveDisplayBitmap.Dispose();
			m_CurveDisplayBitmap = null;
			
			m_InputBitmap.Image = null;
			m_InputBitmap = null;
			
			m_OutputBitmap.Image = null;
			m_OutputBitmap = null;
			
			m_CurveBitmap.Image = null;
			m_CurveBitmap = null;
		}
	}
}
