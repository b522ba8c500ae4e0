/*
 * A smoothing dialog with two sliders from 0 to 10, each mapped to an amount in tenths. The
 * constructor seeds the sliders from workspace persistent state, records baseline arguments, then
 * creates an ImageProcessingForm that receives this form, the ProcessImage callback and
 * GatherArguments. Previews smooth a copy of the source over the visible portion only. They re-run
 * only when the arguments change or a run is forced. OK saves the slider values and hands off to
 * BackgroundProcessImage, which smooths the whole bitmap. In HDR mode edge preservation is
 * disabled and always sent as zero.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using libimage.Managed;
using Alronor;

namespace Alronor.Forms
{
	public class ImageSmooth : Alronor.Forms.ImageProcessingParentForm
	{
		private System.ComponentModel.IContainer components;
		private DevComponents.DotNetBar.ButtonX m_OK;
		private DevComponents.DotNetBar.ButtonX m_Cancel;
		private System.Windows.Forms.PictureBox m_DestinationPreview;
		private System.Windows.Forms.ToolTip m_ToolTip;
		private DevComponents.DotNetBar.ButtonX m_Reset;
		private DevComponents.DotNetBar.Controls.GroupPanel groupBox3;
		private DevComponents.DotNetBar.LabelX m_EdgeLabel3;
		private DevComponents.DotNetBar.LabelX m_EdgeLabel1;
		private DevComponents.DotNetBar.Controls.Slider m_EdgePreservation;
		private DevComponents.DotNetBar.LabelX label4;
		private DevComponents.DotNetBar.LabelX label3;
		private DevComponents.DotNetBar.Controls.Slider m_Smooth;
		private System.Windows.Forms.LinkLabel m_How;
		private System.Windows.Forms.LinkLabel m_What;
		private System.Windows.Forms.PictureBox m_WaitIcon;
		/// <summary>
		/// When true, GatherArguments sends edge preservation as 0 whatever the slider shows.
		/// </summary>
		private bool m_HDR;
		private bool m_UpdateBitmapResources = true;
		private DevComponents.DotNetBar.PanelEx m_HelpPanel;
		private DevComponents.DotNetBar.LabelX m_HelpText;
		/// <summary>
		/// Arguments of the last preview run; ProcessImage compares new arguments against these to
		/// skip repeat work.
		/// </summary>
		private ProcessArguments m_LastArguments = new ProcessArguments();
    
		#region Constructor
		public ImageSmooth(bool silently, GeBitmap bitmap, ImageRendering rendering, bool hdr, bool updateBitmapResources)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			DevComponents.DotNetBar.RibbonPredefinedColorSchemes.ApplyOffice2007ColorTable(this);
			ImageManipulation.SetupSuperTooltips(m_ToolTip, this);

			// initial state
			m_HDR = hdr;
			m_UpdateBitmapResources = updateBitmapResources;
			// Persistent values are fractions; multiplying by 10 and truncating turns 0.5 into
			// position 5, and 0.37 into 3.
			m_Smooth.Value = (int) (ImaginaWorkspace.Instance.PersistentState().m_Smooth * 10.0f);
			m_EdgePreservation.Value = (int) (ImaginaWorkspace.Instance.PersistentState().m_EdgePreservation * 10.0f);
			if (hdr)
			{
				m_EdgePreservation.Enabled = false;
				m_EdgeLabel1.Enabled = false;
				m_EdgeLabel3.Enabled = false;
			}
			// GatherArguments builds a new object carrying the updateBitmapResources flag, so this
			// baseline copy used for the preview comparison and the arguments passed to OKClick
			// both honour it.
			m_LastArguments = GatherArguments() as ProcessArguments;
			m_LastArguments.m_UpdateBitmapResources = updateBitmapResources;
			// Created after the sliders and baseline are set, so any callbacks it makes through
			// these delegates see the initial values.
			new ImageProcessingForm(this, silently, bitmap, new UpdateImageDelegate(ProcessImage),
			   new ProcessArgumentsDelegate(GatherArguments), true, hdr, false, true, rendering.CompositeOrientation());

			// slightly odd but possible with a silent run
			if (silently)
			{
				m_OK_Click(null, new System.EventArgs());
			}
		}
		#endregion
		#region Destructor
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ImageSmooth));
			this.m_OK = new DevComponents.DotNetBar.ButtonX();
			this.m_Cancel = new DevComponents.DotNetBar.ButtonX();
			this.m_DestinationPreview = new System.Windows.Forms.PictureBox();
			this.m_ToolTip = new System.Windows.Forms.ToolTip(this.components);
			this.m_Reset = new DevComponents.DotNetBar.ButtonX();
			this.m_EdgePreservation = new DevComponents.DotNetBar.Controls.Slider();
			this.m_Smooth = new DevComponents.DotNetBar.Controls.Slider();
			this.groupBox3 = new DevComponents.DotNetBar.Controls.GroupPanel();
			this.m_EdgeLabel3 = new DevComponents.DotNetBar.LabelX();
			this.m_EdgeLabel1 = new DevComponents.DotNetBar.LabelX();
			this.label4 = new DevComponents.DotNetBar.LabelX();
			this.label3 = new DevComponents.DotNetBar.LabelX();
			this.m_How = new System.Windows.Forms.LinkLabel();
			this.m_What = new System.Windows.Forms.LinkLabel();
			this.m_WaitIcon = new System.Windows.Forms.PictureBox();
			this.m_HelpPanel = new DevComponents.DotNetBar.PanelEx();
			this.m_HelpText = new DevComponents.DotNetBar.LabelX();
			((System.ComponentModel.ISupportInitialize)(this.m_DestinationPreview)).BeginInit();
			this.groupBox3.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_WaitIcon)).BeginInit();
			this.m_HelpPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// m_OK
			// 
			this.m_OK.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.m_OK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.m_OK.FocusCuesEnabled = false;
			this.m_OK.Location = new System.Drawing.Point(604, 16);
			this.m_OK.Name = "m_OK";
			this.m_OK.Size = new System.Drawing.Size(96, 24);
			this.m_OK.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.m_OK.TabIndex = 0;
			this.m_OK.Text = "OK";
			this.m_OK.Click += new System.EventHandler(this.m_OK_Click);
			// 
			// m_Cancel
			// 
			this.m_Cancel.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.m_Cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.m_Cancel.FocusCuesEnabled = false;
			this.m_Cancel.Location = new System.Drawing.Point(604, 44);
			this.m_Cancel.Name = "m_Cancel";
			this.m_Cancel.Size = new System.Drawing.Size(96, 24);
			this.m_Cancel.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.m_Cancel.TabIndex = 1;
			this.m_Cancel.Text = "Cancel";
			// 
			// m_DestinationPreview
			// 
			this.m_DestinationPreview.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.m_DestinationPreview.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.m_DestinationPreview.Location = new System.Drawing.Point(16, 15);
			this.m_DestinationPreview.Name = "m_DestinationPreview";
			this.m_DestinationPreview.Size = new System.Drawing.Size(272, 269);
			this.m_DestinationPreview.TabIndex = 9;
			this.m_DestinationPreview.TabStop = false;
			// 
			// m_Reset
			// 
			this.m_Reset.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.m_Reset.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.m_Reset.FocusCuesEnabled = false;
			this.m_Reset.Location = new System.Drawing.Point(604, 72);
			this.m_Reset.Name = "m_Reset";
			this.m_Reset.Size = new System.Drawing.Size(96, 24);
			this.m_Reset.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.m_Reset.TabIndex = 2;
			this.m_Reset.Text = "Reset";
			this.m_ToolTip.SetToolTip(this.m_Reset, "Reset adjustments back to default settings");
			this.m_Reset.Click += new System.EventHandler(this.ResetClick);
			// 
			// m_EdgePreservation
			// 
			this.m_EdgePreservation.BackColor = System.Drawing.Color.Transparent;
			// 
			// 
			// 
			this.m_EdgePreservation.BackgroundStyle.Class = "";
			this.m_EdgePreservation.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.m_EdgePreservation.FocusCuesEnabled = false;
			this.m_EdgePreservation.LabelPosition = DevComponents.DotNetBar.eSliderLabelPosition.Bottom;
			this.m_EdgePreservation.Location = new System.Drawing.Point(52, 48);
			this.m_EdgePreservation.Maximum = 10;
			this.m_EdgePreservation.Name = "m_EdgePreservation";
			this.m_EdgePreservation.Size = new System.Drawing.Size(176, 29);
			this.m_EdgePreservation.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.m_EdgePreservation.TabIndex = 17;
			this.m_EdgePreservation.Tag = "Edge Preservation Level";
			this.m_EdgePreservation.Text = "Edge Preservation Level";
			this.m_ToolTip.SetToolTip(this.m_EdgePreservation, "The amount of edge preservation to apply to the smoothing");
			this.m_EdgePreservation.Value = 0;
			// 
			// m_Smooth
			// 
			this.m_Smooth.BackColor = System.Drawing.Color.Transparent;
			// 
			// 
			// 
			this.m_Smooth.BackgroundStyle.Class = "";
			this.m_Smooth.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.m_Smooth.FocusCuesEnabled = false;
			this.m_Smooth.LabelPosition = DevComponents.DotNetBar.eSliderLabelPosition.Bottom;
			this.m_Smooth.Location = new System.Drawing.Point(52, 8);
			this.m_Smooth.Maximum = 10;
			this.m_Smooth.Name = "m_Smooth";
			this.m_Smooth.Size = new System.Drawing.Size(176, 30);
			this.m_Smooth.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.m_Smooth.TabIndex = 13;
			this.m_Smooth.Tag = "Smoothing Level";
			this.m_Smooth.Text = "Smoothing Level";
			this.m_ToolTip.SetToolTip(this.m_Smooth, "The amount of smoothing to apply to each pixel in the image");
			this.m_Smooth.Value = 0;
			// 
			// groupBox3
			// 
			this.groupBox3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			// 
			// 
			// 
			this.groupBox3.CanvasColor = System.Drawing.SystemColors.Control;
			this.groupBox3.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.groupBox3.Controls.Add(this.m_EdgeLabel3);
			this.groupBox3.Controls.Add(this.m_EdgeLabel1);
			this.groupBox3.Controls.Add(this.m_EdgePreservation);
			this.groupBox3.Controls.Add(this.label4);
			this.groupBox3.Controls.Add(this.label3);
			this.groupBox3.Controls.Add(this.m_Smooth);
			this.groupBox3.Location = new System.Drawing.Point(304, 16);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new System.Drawing.Size(284, 105);
			// 
			// 
			// 
			this.groupBox3.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground2;
			this.groupBox3.Style.BackColorGradientAngle = 90;
			this.groupBox3.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground;
			this.groupBox3.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
			this.groupBox3.Style.BorderBottomWidth = 1;
			this.groupBox3.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemSeparator;
			this.groupBox3.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
			this.groupBox3.Style.BorderLeftWidth = 1;
			this.groupBox3.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
			this.groupBox3.Style.BorderRightWidth = 1;
			this.groupBox3.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
			this.groupBox3.Style.BorderTopWidth = 1;
			this.groupBox3.Style.Class = "";
			this.groupBox3.Style.CornerDiameter = 4;
			this.groupBox3.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
			this.groupBox3.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
			this.groupBox3.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
			this.groupBox3.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
			// 
			// 
			// 
			this.groupBox3.StyleMouseDown.Class = "";
			this.groupBox3.StyleMouseDown.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			// 
			// 
			// 
			this.groupBox3.StyleMouseOver.Class = "";
			this.groupBox3.StyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.groupBox3.TabIndex = 20;
			this.groupBox3.Text = "Smooth Properties";
			// 
			// m_EdgeLabel3
			// 
			this.m_EdgeLabel3.BackColor = System.Drawing.Color.Transparent;
			// 
			// 
			// 
			this.m_EdgeLabel3.BackgroundStyle.Class = "";
			this.m_EdgeLabel3.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.m_EdgeLabel3.Location = new System.Drawing.Point(236, 59);
			this.m_EdgeLabel3.Name = "m_EdgeLabel3";
			this.m_EdgeLabel3.Size = new System.Drawing.Size(40, 15);
			this.m_EdgeLabel3.TabIndex = 18;
			this.m_EdgeLabel3.Text = "High";
			// 
			// m_EdgeLabel1
			// 
			this.m_EdgeLabel1.BackColor = System.Drawing.Color.Transparent;
			// 
			// 
			// 
			this.m_EdgeLabel1.BackgroundStyle.Class = "";
			this.m_EdgeLabel1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.m_EdgeLabel1.Location = new System.Drawing.Point(4, 60);
			this.m_EdgeLabel1.Name = "m_EdgeLabel1";
			this.m_EdgeLabel1.Size = new System.Drawing.Size(40, 15);
			this.m_EdgeLabel1.TabIndex = 16;
			this.m_EdgeLabel1.Text = "Low";
			this.m_EdgeLabel1.TextAlignment = System.Drawing.StringAlignment.Far;
			// 
			// label4
			// 
			this.label4.BackColor = System.Drawing.Color.Transparent;
			// 
			// 
			// 
			this.label4.BackgroundStyle.Class = "";
			this.label4.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.label4.Location = new System.Drawing.Point(236, 20);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(40, 14);
			this.label4.TabIndex = 14;
			this.label4.Text = "High";
			// 
			// label3
			// 
			this.label3.BackColor = System.Drawing.Color.Transparent;
			// 
			// 
			// 
			this.label3.BackgroundStyle.Class = "";
			this.label3.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.label3.Location = new System.Drawing.Point(4, 20);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(40, 14);
			this.label3.TabIndex = 12;
			this.label3.Text = "Low";
			this.label3.TextAlignment = System.Drawing.StringAlignment.Far;
			// 
			// m_How
			// 
			this.m_How.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.m_How.AutoSize = true;
			this.m_How.BackColor = System.Drawing.Color.Transparent;
			this.m_How.Location = new System.Drawing.Point(604, 126);
			this.m_How.Name = "m_How";
			this.m_How.Size = new System.Drawing.Size(95, 13);
			this.m_How.TabIndex = 27;
			this.m_How.TabStop = true;
			this.m_How.Text = "How does it work?";
			// 
			// m_What
			// 
			this.m_What.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.m_What.AutoSize = true;
			this.m_What.BackColor = System.Drawing.Color.Transparent;
			this.m_What.Location = new System.Drawing.Point(604, 108);
			this.m_What.Name = "m_What";
			this.m_What.Size = new System.Drawing.Size(93, 13);
			this.m_What.TabIndex = 26;
			this.m_What.TabStop = true;
			this.m_What.Text = "What is all of this?";
			// 
			// m_WaitIcon
			// 
			this.m_WaitIcon.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.m_WaitIcon.Image = ((System.Drawing.Image)(global::Alronor.Properties.Resources.loader1));
			this.m_WaitIcon.Location = new System.Drawing.Point(668, 451);
			this.m_WaitIcon.Name = "m_WaitIcon";
			this.m_WaitIcon.Size = new System.Drawing.Size(32, 30);
			this.m_WaitIcon.TabIndex = 29;
			this.m_WaitIcon.TabStop = false;
			// 
			// m_HelpPanel
			// 
			this.m_HelpPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			// 
			// 
			// 
			this.m_HelpPanel.CanvasColor = System.Drawing.SystemColors.Control;
			this.m_HelpPanel.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.m_HelpPanel.Controls.Add(this.m_HelpText);
			this.m_HelpPanel.Location = new System.Drawing.Point(16, 320);
			this.m_HelpPanel.Name = "m_HelpPanel";
			this.m_HelpPanel.Size = new System.Drawing.Size(272, 156);
			// 
			// 
			// 
			this.m_HelpPanel.Style.Alignment = System.Drawing.StringAlignment.Center;
			this.m_HelpPanel.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground;
			this.m_HelpPanel.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground2;
			this.m_HelpPanel.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
			this.m_HelpPanel.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemSeparator;
			this.m_HelpPanel.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
			this.m_HelpPanel.Style.GradientAngle = 90;
			this.m_HelpPanel.TabIndex = 32;
			// 
			// m_HelpText
			// 
			this.m_HelpText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.m_HelpText.BackColor = System.Drawing.Color.Transparent;
			// 
			// 
			// 
			this.m_HelpText.BackgroundStyle.Class = "";
			this.m_HelpText.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.m_HelpText.Location = new System.Drawing.Point(8, 8);
			this.m_HelpText.Name = "m_HelpText";
			this.m_HelpText.Size = new System.Drawing.Size(256, 140);
			this.m_HelpText.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.m_HelpText.TabIndex = 11;
			this.m_HelpText.Text = resources.GetString("m_HelpText.Text");
			this.m_HelpText.TextLineAlignment = System.Drawing.StringAlignment.Near;
			this.m_HelpText.WordWrap = true;
			// 
			// ImageSmooth
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(714, 494);
			this.ControlBox = false;
			this.Controls.Add(this.m_HelpPanel);
			this.Controls.Add(this.m_WaitIcon);
			this.Controls.Add(this.m_How);
			this.Controls.Add(this.m_What);
			this.Controls.Add(this.groupBox3);
			this.Controls.Add(this.m_Reset);
			this.Controls.Add(this.m_DestinationPreview);
			this.Controls.Add(this.m_Cancel);
			this.Controls.Add(this.m_OK);
			this.DoubleBuffered = true;
			this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MinimizeBox = false;
			this.Name = "ImageSmooth";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Smooth";
			((System.ComponentModel.ISupportInitialize)(this.m_DestinationPreview)).EndInit();
			this.groupBox3.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.m_WaitIcon)).EndInit();
			this.m_HelpPanel.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		#region Event handlers
		private void m_OK_Click(object sender, System.EventArgs e)
		{
			// Dividing by 10 reverses the constructor's mapping, so position 7 is saved as 0.7 and
			// the next dialog opens at the same position.
			ImaginaWorkspace.Instance.PersistentState().m_Smooth = m_Smooth.Value / 10.0f;
			ImaginaWorkspace.Instance.PersistentState().m_EdgePreservation = m_EdgePreservation.Value / 10.0f;
			m_ProcessingForm.OKClick(GatherArguments(), new BackgroundProcessImageDelegate(BackgroundProcessImage), new CancelProcessImageDelegate(CancelProcessImage));
		}
		#endregion

		#region SelectBitmap machinary
		/// <summary>
		/// Smooths the full bitmap with no rectangle. On failure it returns false before the
		/// resource update, so the workspace is only refreshed after a successful smooth.
		/// </summary>
		static public bool BackgroundProcessImage(GeBitmap bitmap, object baseArguments)
		{
			ProcessArguments arguments = baseArguments as ProcessArguments;
			bool success = bitmap.Smooth(arguments.m_Smooth, arguments.m_EdgePreservation);
			if (!success)
			{
				return false;
			}
			if (arguments.m_UpdateBitmapResources)
			{
				ImaginaWorkspace.Instance.UpdateBitmapResources();
			}
			return true;
		}
		static public bool CancelProcessImage(GeBitmap bitmap)
		{
			return bitmap.Cancel();
		}
		#endregion

		#region Object management
		public object GatherArguments()
		{
			ProcessArguments args = new ProcessArguments();
			args.m_Smooth = m_Smooth.Value / 10.0f;
			args.m_EdgePreservation = m_HDR ? 0.0f : m_EdgePreservation.Value/10.0f;
			args.m_UpdateBitmapResources = m_UpdateBitmapResources;
			return args;
		}
		#endregion

       #region Image management
		/// <summary>
		/// Preview entry point. Unless force is set, identical arguments return true without work.
		/// Changed arguments become the new baseline before the processor runs the worker overload.
		/// </summary>
		public bool ProcessImage(ImageProcessor processor, ScalingArguments scalingArguments, bool force)
		{
			ProcessArguments args = GatherArguments() as ProcessArguments;
			if(force || !args.SameAs(m_LastArguments))
			{
				m_LastArguments = args;
				return processor.Process(null, new ProcessImageDelegate(ProcessImage), args, scalingArguments);
			}
			return true;
		}
		/// <summary>
		/// Worker overload: it returns true when there is no valid source to preview. It returns
		/// false when the copy is invalid or smoothing fails.
		/// </summary>
		public bool ProcessImage(ProcessImageContainer processImageContainer)
		{
			if(processImageContainer.m_SourceBitmap!=null && processImageContainer.m_SourceBitmap.IsValid)
			{
				// copy the source
				GeBitmap copy = null;
				// The copy is taken under a lock on the source, so it cannot overlap other code
				// that locks the same bitmap.
				lock(processImageContainer.m_SourceBitmap)
				{
					copy = new GeBitmap(processImageContainer.m_SourceBitmap);
				}
				if(copy!=null && copy.IsValid)
				{
					// get the source rect
					int x1 = -1, y1 = -1, x2 = -1, y2 = -1;
					// The -1 values are placeholders that GetVisiblePortion overwrites with the
					// visible rectangle. Smoothing only that rectangle keeps previews cheap.
					m_ProcessingForm.GetVisiblePortion(ref x1, ref y1, ref x2, ref y2, true, copy);
					ProcessArguments arguments = processImageContainer.m_ProcessingArguments as ProcessArguments;
					if(copy.Smooth(arguments.m_Smooth,arguments.m_EdgePreservation, x1, y1, x2, y2))
					{
						return m_ProcessingForm.UpdateProcessedBitmap(copy);
					}
				}
				return false;
			}
			return true;
		}
		#endregion

		#region Reset
		private void ResetClick(object sender, System.EventArgs e)
		{
			// Both slider changes are made between BlockProperties and UnblockProperties, and a
			// single ProcessImage request follows.
			m_ProcessingForm.BlockProperties();

			// Position 5 on each slider maps to an amount of 0.5.
			m_Smooth.Value = 5;
			m_EdgePreservation.Value = 5;

			m_ProcessingForm.UnblockProperties();
			m_ProcessingForm.ProcessImage(null, false);
		}
		#endregion

		public class ProcessArguments
		{
			public float m_Smooth;
			public float m_EdgePreservation;
			/// <summary>
			/// Only the two amounts are compared, so m_UpdateBitmapResources never triggers a
			/// re-preview. Both sides come from the same Value / 10.0f division, so exact float
			/// equality holds for equal slider positions.
			/// </summary>
			public bool SameAs(ProcessArguments rhs)
			{
				return m_Smooth == rhs.m_Smooth &&
					   m_EdgePreservation == rhs.m_EdgePreservation;
			}

            // flag for if the down stream needs to know that image processing has finished
			public bool m_UpdateBitmapResources = true;
		}
	}
}
