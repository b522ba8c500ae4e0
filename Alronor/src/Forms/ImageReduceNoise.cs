/*
 * Runs a noise-reduction dialog that loads saved settings into sliders and shows a live preview.
 * GatherArguments turns slider positions into a ProcessArguments object. The preview goes through
 * ProcessImage(processor, …), which calls ProcessImage(container) on a copy of the source limited
 * to its visible portion. OK saves the settings back to the workspace state and hands
 * BackgroundProcessImage to m_ProcessingForm for the full image. Reset and the preset list rewrite
 * the sliders between BlockProperties and UnblockProperties, then request a single non-forced
 * preview; m_LastArguments and m_LastUpdateNoiseType carry state between these calls.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar.Controls;
using DevComponents.DotNetBar;
using System.Diagnostics;

namespace Alronor.Forms {
  public class ImageReduceNoise : ImageProcessingParentForm {
    /// <summary>
    /// Upper bounds of the float values the sliders map to: a slider at position p of Maximum M
    /// yields p / M * max. For example, m_DirectionalSmoothing (Maximum 20) at 10 yields 10 / 20 *
    /// 1.0 = 0.5.
    /// </summary>
    const float m_MaxNoiseSize = 10.0f;
    const float m_MaxImageSmoothness = 10.0f;
    const float m_MaxStructurePreservation = 2.0f;
    const float m_MaxGeneralSmoothing = 100.0f;
    const float m_MaxDirectionalSmoothing = 1.0f;

    private System.ComponentModel.IContainer components;
    private ButtonX m_OK;
    private ButtonX m_Cancel;
    private System.Windows.Forms.PictureBox m_DestinationPreview;
    private System.Windows.Forms.ToolTip m_ToolTip;
    private DevComponents.DotNetBar.Controls.Slider m_NoiseReduction;
    private DevComponents.DotNetBar.LabelX label3;
    private DevComponents.DotNetBar.LabelX label4;
    private ButtonX m_Reset;
    private DevComponents.DotNetBar.Controls.GroupPanel m_ReductionProperties;
    private DevComponents.DotNetBar.Controls.Slider m_NoiseSize;
    private DevComponents.DotNetBar.LabelX label6;
    private DevComponents.DotNetBar.LabelX label7;
    private DevComponents.DotNetBar.Controls.Slider m_ImageSmoothness;
    private DevComponents.DotNetBar.LabelX label9;
    private DevComponents.DotNetBar.LabelX label10;
    private DevComponents.DotNetBar.Controls.Slider m_StructurePreservation;
    private DevComponents.DotNetBar.LabelX label12;
    private DevComponents.DotNetBar.LabelX label13;
    private DevComponents.DotNetBar.LabelX label17;
    private DevComponents.DotNetBar.Controls.Slider m_DirectionalSmoothing;
    private DevComponents.DotNetBar.LabelX label18;
    private DevComponents.DotNetBar.LabelX label19;
    private DevComponents.DotNetBar.Controls.Slider m_GeneralSmoothing;
    private DevComponents.DotNetBar.LabelX label15;
    private DevComponents.DotNetBar.LabelX label16;
    private DevComponents.DotNetBar.Controls.CheckBoxX m_IntelligentFilter;
    private DevComponents.DotNetBar.Controls.CheckBoxX m_MedianFilter;
    private DevComponents.DotNetBar.Controls.GroupPanel m_ImageTypes;
    private DevComponents.DotNetBar.Controls.ListViewEx m_NoiseTypes;
    private System.Windows.Forms.ImageList m_NoiseTypeImages;
    private DevComponents.DotNetBar.Controls.GroupPanel m_IntelligentFilterProperties;
    private System.Windows.Forms.LinkLabel m_How;
    private System.Windows.Forms.LinkLabel m_What;
    private PictureBox m_WaitIcon;
    /// <summary>
    /// Set only by the preset handler so that the next preview keeps the chosen list item selected;
    /// ProcessImage clears it again after one use.
    /// </summary>
    private bool m_LastUpdateNoiseType = false;
    private PanelEx m_HelpPanel;
    private LabelX m_HelpText;
    /// <summary>
    /// Arguments of the last preview that ran. ProcessImage compares against them to skip unchanged
    /// previews, and GatherArguments copies m_UpdateBitmapResources from them, so the flag set in
    /// the constructor reaches every later argument set.
    /// </summary>
    private ProcessArguments m_LastArguments = new ProcessArguments();

    /// <summary>
    /// When silently is true, the dialog clicks OK itself straight after setup, so the saved
    /// settings are applied without user input.
    /// </summary>
    public ImageReduceNoise(bool silently, libimage.Managed.GeBitmap bitmap, ImageRendering rendering, 
                            bool hdr, bool updateBitmapResources) {
      InitializeComponent();
      DevComponents.DotNetBar.RibbonPredefinedColorSchemes.ApplyOffice2007ColorTable(this);
      ImageManipulation.SetupSuperTooltips(m_ToolTip, this);
      m_IntelligentFilter.Checked = ImaginaWorkspace.Instance.PersistentState().m_NoiseReduction.m_IntelligentFilter;
      // Both radio buttons are written so that exactly one filter choice matches the saved flag.
      m_MedianFilter.Checked = !m_IntelligentFilter.Checked;
      // The saved level is a slider index (0 to 3), not the pass count; m_OK_Click subtracts the 1
      // that GatherArguments adds.
      m_NoiseReduction.Value = ImaginaWorkspace.Instance.PersistentState().m_NoiseReduction.m_NoiseReduction;
      // Inverse of ScaleValue. The int cast truncates: a saved 3.7 with a slider Maximum of 10
      // gives 3.7 and becomes 3, so saved values round down to the slider's steps.
      m_NoiseSize.Value = (int)(ImaginaWorkspace.Instance.PersistentState().m_NoiseReduction.m_NoiseSize / m_MaxNoiseSize *
                                m_NoiseSize.Maximum);
      m_ImageSmoothness.Value = (int)(ImaginaWorkspace.Instance.PersistentState().m_NoiseReduction.m_ImageSmoothness / m_MaxImageSmoothness *
                                      m_ImageSmoothness.Maximum);
      m_StructurePreservation.Value = (int)(ImaginaWorkspace.Instance.PersistentState().m_NoiseReduction.m_StructurePreservation / m_MaxStructurePreservation *
                                            m_StructurePreservation.Maximum);
      m_GeneralSmoothing.Value = (int)(ImaginaWorkspace.Instance.PersistentState().m_NoiseReduction.m_GeneralSmoothing / m_MaxGeneralSmoothing *
                                       m_GeneralSmoothing.Maximum);
      m_DirectionalSmoothing.Value = (int)(ImaginaWorkspace.Instance.PersistentState().m_NoiseReduction.m_DirectionalSmoothing / m_MaxDirectionalSmoothing *
                                           m_DirectionalSmoothing.Maximum);
      m_LastArguments = GatherArguments() as ProcessArguments;
      m_LastArguments.m_UpdateBitmapResources = updateBitmapResources;

      new ImageProcessingForm(this, silently, bitmap, new UpdateImageDelegate(ProcessImage), new ProcessArgumentsDelegate(GatherArguments), true, hdr, false, true,
                              rendering.CompositeOrientation());
      
      // Runs the same path as the OK button, so persisted state is rewritten with the
      // slider-rounded values before processing.
      if (silently) {
        m_OK_Click(null, new EventArgs());
      }
    }

    /// <summary>
    /// Disposes the designer container, which owns the tooltip and image list, before the base form
    /// cleanup.
    /// </summary>
    protected override void Dispose(bool disposing) {
      if (disposing && (components != null)) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Designer layout. The preset handler matches list items by their Text, so renaming an item
    /// silently drops its preset. Each item's image index points into m_NoiseTypeImages by
    /// position. m_NoiseReduction has Maximum 3, giving four levels. The directional slider and its
    /// labels are created hidden with Maximum 20.
    /// </summary>
    private void InitializeComponent() {
      this.components = new System.ComponentModel.Container();
      System.Windows.Forms.ListViewItem listViewItem1 = new System.Windows.Forms.ListViewItem("Digital SLR Camera Photograph", 2);
      System.Windows.Forms.ListViewItem listViewItem2 = new System.Windows.Forms.ListViewItem("Digital Bridge Camera Photograph", 0);
      System.Windows.Forms.ListViewItem listViewItem3 = new System.Windows.Forms.ListViewItem("Digital Compact Camera Photograph", 1);
      System.Windows.Forms.ListViewItem listViewItem4 = new System.Windows.Forms.ListViewItem("Camera Phone Photograph", 5);
      System.Windows.Forms.ListViewItem listViewItem5 = new System.Windows.Forms.ListViewItem("Half-Tone Magazine Scan", 6);
      System.Windows.Forms.ListViewItem listViewItem6 = new System.Windows.Forms.ListViewItem("Decayed Dust and Scratches", 3);
      System.Windows.Forms.ListViewItem listViewItem7 = new System.Windows.Forms.ListViewItem("Heavy JPEG Compression Artefacts", 4);
      System.Windows.Forms.ListViewItem listViewItem8 = new System.Windows.Forms.ListViewItem("Speckled Salt and Pepper Noise", 7);
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ImageReduceNoise));
      this.m_OK = new ButtonX();
      this.m_Cancel = new ButtonX();
      this.m_DestinationPreview = new System.Windows.Forms.PictureBox();
      this.m_ToolTip = new System.Windows.Forms.ToolTip(this.components);
      this.m_NoiseReduction = new DevComponents.DotNetBar.Controls.Slider();
      this.label3 = new DevComponents.DotNetBar.LabelX();
      this.label4 = new DevComponents.DotNetBar.LabelX();
      this.m_Reset = new ButtonX();
      this.m_ReductionProperties = new DevComponents.DotNetBar.Controls.GroupPanel();
      this.m_NoiseSize = new DevComponents.DotNetBar.Controls.Slider();
      this.label6 = new DevComponents.DotNetBar.LabelX();
      this.label7 = new DevComponents.DotNetBar.LabelX();
      this.m_ImageSmoothness = new DevComponents.DotNetBar.Controls.Slider();
      this.label9 = new DevComponents.DotNetBar.LabelX();
      this.label10 = new DevComponents.DotNetBar.LabelX();
      this.m_StructurePreservation = new DevComponents.DotNetBar.Controls.Slider();
      this.label12 = new DevComponents.DotNetBar.LabelX();
      this.label13 = new DevComponents.DotNetBar.LabelX();
      this.label17 = new DevComponents.DotNetBar.LabelX();
      this.m_DirectionalSmoothing = new DevComponents.DotNetBar.Controls.Slider();
      this.label18 = new DevComponents.DotNetBar.LabelX();
      this.label19 = new DevComponents.DotNetBar.LabelX();
      this.m_GeneralSmoothing = new DevComponents.DotNetBar.Controls.Slider();
      this.label15 = new DevComponents.DotNetBar.LabelX();
      this.label16 = new DevComponents.DotNetBar.LabelX();
      this.m_IntelligentFilter = new DevComponents.DotNetBar.Controls.CheckBoxX();
      this.m_MedianFilter = new DevComponents.DotNetBar.Controls.CheckBoxX();
      this.m_ImageTypes = new DevComponents.DotNetBar.Controls.GroupPanel();
      this.m_NoiseTypes = new DevComponents.DotNetBar.Controls.ListViewEx();
      this.m_NoiseTypeImages = new System.Windows.Forms.ImageList(this.components);
      this.m_IntelligentFilterProperties = new DevComponents.DotNetBar.Controls.GroupPanel();
      this.m_How = new System.Windows.Forms.LinkLabel();
      this.m_What = new System.Windows.Forms.LinkLabel();
      this.m_WaitIcon = new System.Windows.Forms.PictureBox();
      this.m_HelpPanel = new DevComponents.DotNetBar.PanelEx();
      this.m_HelpText = new LabelX();
      this.m_ReductionProperties.SuspendLayout();
      this.m_ImageTypes.SuspendLayout();
      this.m_IntelligentFilterProperties.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.m_WaitIcon)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.m_DestinationPreview)).BeginInit();
      this.m_HelpPanel.SuspendLayout();
      this.SuspendLayout();
      // m_OK
      this.m_OK.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
      this.m_OK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.m_OK.FocusCuesEnabled = false;
      this.m_OK.Location = new System.Drawing.Point(592, 16);
      this.m_OK.Name = "m_OK";
      this.m_OK.Size = new System.Drawing.Size(96, 24);
      this.m_OK.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
      this.m_OK.TabIndex = 0;
      this.m_OK.Text = "OK";
      this.m_OK.Click += new System.EventHandler(this.m_OK_Click);
      // m_Cancel
      this.m_Cancel.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
      this.m_Cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.m_Cancel.FocusCuesEnabled = false;
      this.m_Cancel.Location = new System.Drawing.Point(592, 44);
      this.m_Cancel.Name = "m_Cancel";
      this.m_Cancel.Size = new System.Drawing.Size(96, 24);
      this.m_Cancel.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
      this.m_Cancel.TabIndex = 1;
      this.m_Cancel.Text = "Cancel";
      // m_DestinationPreview
      this.m_DestinationPreview.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
      this.m_DestinationPreview.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.m_DestinationPreview.Location = new System.Drawing.Point(16, 16);
      this.m_DestinationPreview.Name = "m_DestinationPreview";
      this.m_DestinationPreview.Size = new System.Drawing.Size(260, 321);
      this.m_DestinationPreview.TabIndex = 9;
      this.m_DestinationPreview.TabStop = false;
      // m_NoiseReduction
      this.m_NoiseReduction.BackColor = System.Drawing.Color.Transparent;
      this.m_NoiseReduction.BackgroundStyle.Class = "";
      this.m_NoiseReduction.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
      this.m_NoiseReduction.FocusCuesEnabled = false;
      this.m_NoiseReduction.LabelPosition = DevComponents.DotNetBar.eSliderLabelPosition.Left;
      this.m_NoiseReduction.Location = new System.Drawing.Point(52, 32);
      this.m_NoiseReduction.Maximum = 3;
      this.m_NoiseReduction.Name = "m_NoiseReduction";
      this.m_NoiseReduction.Size = new System.Drawing.Size(176, 30);
      this.m_NoiseReduction.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
      this.m_NoiseReduction.TabIndex = 4;
      this.m_NoiseReduction.Tag = "Reduction Level";
      this.m_NoiseReduction.Text = "Reduction Level";
      this.m_ToolTip.SetToolTip(this.m_NoiseReduction, "How many iterations to apply to the noise reduction");
      this.m_NoiseReduction.Value = 0;
      // label3
      this.label3.BackColor = System.Drawing.Color.Transparent;
      this.label3.BackgroundStyle.Class = "";
      this.label3.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
      this.label3.Location = new System.Drawing.Point(4, 44);
      this.label3.Name = "label3";
      this.label3.Size = new System.Drawing.Size(40, 14);
      this.label3.TabIndex = 3;
      this.label3.Text = "Low";
      this.label3.TextAlignment = System.Drawing.StringAlignment.Far;
      // label4
      this.label4.BackColor = System.Drawing.Color.Transparent;
      this.label4.BackgroundStyle.Class = "";
      this.label4.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
      this.label4.Location = new System.Drawing.Point(236, 44);
      this.label4.Name = "label4";
      this.label4.Size = new System.Drawing.Size(40, 14);
      this.label4.TabIndex = 5;
      this.label4.Text = "High";
      // m_Reset
      this.m_Reset.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
      this.m_Reset.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.m_Reset.FocusCuesEnabled = false;
      this.m_Reset.Location = new System.Drawing.Point(592, 72);
      this.m_Reset.Name = "m_Reset";
      this.m_Reset.Size = new System.Drawing.Size(96, 24);
      this.m_Reset.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
      this.m_Reset.TabIndex = 2;
      this.m_Reset.Text = "Reset";
      this.m_ToolTip.SetToolTip(this.m_Reset, "Reset adjustments back to default settings");
      this.m_Reset.Click += new System.EventHandler(this.ResetClick);
      // m_ReductionProperties
      this.m_ReductionProperties.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.m_ReductionProperties.CanvasColor = System.Drawing.SystemColors.Control;
      this.m_ReductionProperties.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
      this.m_ReductionProperties.Controls.Add(this.label7);
      this.m_ReductionProperties.Controls.Add(this.m_IntelligentFilter);
      this.m_ReductionProperties.Controls.Add(this.m_MedianFilter);
      this.m_ReductionProperties.Controls.Add(this.label6);
      this.m_ReductionProperties.Controls.Add(this.m_NoiseReduction);
      this.m_ReductionProperties.Controls.Add(this.label4);
      this.m_ReductionProperties.Controls.Add(this.label3);
      this.m_ReductionProperties.Controls.Add(this.m_NoiseSize);
      this.m_ReductionProperties.Location = new System.Drawing.Point(292, 204);
      this.m_ReductionProperties.Name = "m_ReductionProperties";
      this.m_ReductionProperties.Size = new System.Drawing.Size(284, 129);
      this.m_ReductionProperties.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
      this.m_ReductionProperties.Style.BackColorGradientAngle = 90;
      this.m_ReductionProperties.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
      this.m_ReductionProperties.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
      this.m_ReductionProperties.Style.BorderBottomWidth = 1;
      this.m_ReductionProperties.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
      this.m_ReductionProperties.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
      this.m_ReductionProperties.Style.BorderLeftWidth = 1;
      this.m_ReductionProperties.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
      this.m_ReductionProperties.Style.BorderRightWidth = 1;
      this.m_ReductionProperties.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
      this.m_ReductionProperties.Style.BorderTopWidth = 1;
      this.m_ReductionProperties.Style.Class = "";
      this.m_ReductionProperties.Style.CornerDiameter = 4;
      this.m_ReductionProperties.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
      this.m_ReductionProperties.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
      this.m_ReductionProperties.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
      this.m_ReductionProperties.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
      this.m_ReductionProperties.StyleMouseDown.Class = "";
      this.m_ReductionProperties.StyleMouseDown.CornerType = DevComponents.DotNetBar.eCornerType.Square;
      this.m_ReductionProperties.StyleMouseOver.Class = "";
      this.m_ReductionProperties.StyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
      this.m_ReductionProperties.TabIndex = 19;
      this.m_ReductionProperties.Text = "Reduction Properties";
      // m_NoiseSize
      this.m_NoiseSize.BackColor = System.Drawing.Color.Transparent;
      this.m_NoiseSize.BackgroundStyle.Class = "";
      this.m_NoiseSize.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
      this.m_NoiseSize.FocusCuesEnabled = false;
      this.m_NoiseSize.LabelPosition = DevComponents.DotNetBar.eSliderLabelPosition.Left;
      this.m_NoiseSize.Location = new System.Drawing.Point(52, 72);
      this.m_NoiseSize.Name = "m_NoiseSize";
      this.m_NoiseSize.Size = new System.Drawing.Size(176, 30);
      this.m_NoiseSize.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
      this.m_NoiseSize.TabIndex = 8;
      this.m_NoiseSize.Tag = "Image Noise Size";
      this.m_NoiseSize.Text = "Image Noise Size";
      this.m_ToolTip.SetToolTip(this.m_NoiseSize, "The relative size of the noise within the image");
      this.m_NoiseSize.Value = 0;
      // label6
      this.label6.BackColor = System.Drawing.Color.Transparent;
      this.label6.BackgroundStyle.Class = "";
      this.label6.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
      this.label6.Location = new System.Drawing.Point(236, 84);
      this.label6.Name = "label6";
      this.label6.Size = new System.Drawing.Size(40, 14);
      this.label6.TabIndex = 9;
      this.label6.Text = "Large";
      // label7
      this.label7.BackColor = System.Drawing.Color.Transparent;
      this.label7.BackgroundStyle.Class = "";
      this.label7.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
      this.label7.Location = new System.Drawing.Point(4, 84);
      this.label7.Name = "label7";
      this.label7.Size = new System.Drawing.Size(40, 14);
      this.label7.TabIndex = 7;
      this.label7.Text = "Small";
      this.label7.TextAlignment = System.Drawing.StringAlignment.Far;
      // m_ImageSmoothness
      this.m_ImageSmoothness.BackColor = System.Drawing.Color.Transparent;
      this.m_ImageSmoothness.BackgroundStyle.Class = "";
      this.m_ImageSmoothness.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
      this.m_ImageSmoothness.FocusCuesEnabled = false;
      this.m_ImageSmoothness.LabelPosition = DevComponents.DotNetBar.eSliderLabelPosition.Left;
      this.m_ImageSmoothness.Location = new System.Drawing.Point(52, 8);
      this.m_ImageSmoothness.Name = "m_ImageSmoothness";
      this.m_ImageSmoothness.Size = new System.Drawing.Size(176, 30);
      this.m_ImageSmoothness.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
      this.m_ImageSmoothness.TabIndex = 12;
      this.m_ImageSmoothness.Tag = "Image Smoothness (or Bluriness)";
      this.m_ImageSmoothness.Text = "Image Smoothness (or Bluriness)";
      this.m_ToolTip.SetToolTip(this.m_ImageSmoothness, "How smooth (or blurry) the real (non noisy) structure image is");
      this.m_ImageSmoothness.Value = 0;
      // label9
      this.label9.BackColor = System.Drawing.Color.Transparent;
      this.label9.BackgroundStyle.Class = "";
      this.label9.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
      this.label9.Location = new System.Drawing.Point(236, 20);
      this.label9.Name = "label9";
      this.label9.Size = new System.Drawing.Size(40, 14);
      this.label9.TabIndex = 13;
      this.label9.Text = "High";
      // label10
      this.label10.BackColor = System.Drawing.Color.Transparent;
      this.label10.BackgroundStyle.Class = "";
      this.label10.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
      this.label10.Location = new System.Drawing.Point(4, 20);
      this.label10.Name = "label10";
      this.label10.Size = new System.Drawing.Size(40, 14);
      this.label10.TabIndex = 11;
      this.label10.Text = "Low";
      this.label10.TextAlignment = System.Drawing.StringAlignment.Far;
      // m_StructurePreservation
      this.m_StructurePreservation.BackColor = System.Drawing.Color.Transparent;
      this.m_StructurePreservation.BackgroundStyle.Class = "";
      this.m_StructurePreservation.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
      this.m_StructurePreservation.FocusCuesEnabled = false;
      this.m_StructurePreservation.LabelPosition = DevComponents.DotNetBar.eSliderLabelPosition.Left;
      this.m_StructurePreservation.Location = new System.Drawing.Point(52, 48);
      this.m_StructurePreservation.Name = "m_StructurePreservation";
      this.m_StructurePreservation.Size = new System.Drawing.Size(176, 30);
      this.m_StructurePreservation.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
      this.m_StructurePreservation.TabIndex = 16;
      this.m_StructurePreservation.Tag = "Structure Preservation Level";
      this.m_StructurePreservation.Text = "Structure Preservation Level";
      this.m_ToolTip.SetToolTip(this.m_StructurePreservation, "The level of preservation from smoothing to apply to the real structure of the im" +
        "age");
      this.m_StructurePreservation.Value = 0;
      // label12
      this.label12.BackColor = System.Drawing.Color.Transparent;
      this.label12.BackgroundStyle.Class = "";
      this.label12.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
      this.label12.Location = new System.Drawing.Point(236, 60);
      this.label12.Name = "label12";
      this.label12.Size = new System.Drawing.Size(40, 14);
      this.label12.TabIndex = 17;
      this.label12.Text = "High";
      // label13
      this.label13.BackColor = System.Drawing.Color.Transparent;
      this.label13.BackgroundStyle.Class = "";
      this.label13.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
      this.label13.Location = new System.Drawing.Point(4, 60);
      this.label13.Name = "label13";
      this.label13.Size = new System.Drawing.Size(40, 14);
      this.label13.TabIndex = 15;
      this.label13.Text = "Low";
      this.label13.TextAlignment = System.Drawing.StringAlignment.Far;
      // label17
      this.label17.BackgroundStyle.Class = "";
      this.label17.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
      this.label17.Location = new System.Drawing.Point(44, 175);
      this.label17.Name = "label17";
      this.label17.Size = new System.Drawing.Size(200, 14);
      this.label17.TabIndex = 22;
      this.label17.Text = "Directional Smoothing Level";
      this.label17.Visible = false;
      // m_DirectionalSmoothing
      this.m_DirectionalSmoothing.BackgroundStyle.Class = "";
      this.m_DirectionalSmoothing.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
      this.m_DirectionalSmoothing.Location = new System.Drawing.Point(56, 189);
      this.m_DirectionalSmoothing.Maximum = 20;
      this.m_DirectionalSmoothing.Name = "m_DirectionalSmoothing";
      this.m_DirectionalSmoothing.Size = new System.Drawing.Size(176, 30);
      this.m_DirectionalSmoothing.TabIndex = 24;
      this.m_ToolTip.SetToolTip(this.m_DirectionalSmoothing, "How directional the smoothing is when applied to the image");
      this.m_DirectionalSmoothing.Value = 0;
      this.m_DirectionalSmoothing.Visible = false;
      // label18
      this.label18.BackgroundStyle.Class = "";
      this.label18.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
      this.label18.Location = new System.Drawing.Point(240, 201);
      this.label18.Name = "label18";
      this.label18.Size = new System.Drawing.Size(40, 14);
      this.label18.TabIndex = 25;
      this.label18.Text = "High";
      this.label18.Visible = false;
      // label19
      this.label19.BackgroundStyle.Class = "";
      this.label19.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
      this.label19.Location = new System.Drawing.Point(8, 201);
      this.label19.Name = "label19";
      this.label19.Size = new System.Drawing.Size(40, 14);
      this.label19.TabIndex = 23;
      this.label19.Text = "Low";
      this.label19.Visible = false;
      // m_GeneralSmoothing
      this.m_GeneralSmoothing.BackColor = System.Drawing.Color.Transparent;
      this.m_GeneralSmoothing.BackgroundStyle.Class = "";
      this.m_GeneralSmoothing.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
      this.m_GeneralSmoothing.FocusCuesEnabled = false;
      this.m_GeneralSmoothing.LabelPosition = DevComponents.DotNetBar.eSliderLabelPosition.Left;
      this.m_GeneralSmoothing.Location = new System.Drawing.Point(52, 88);
      this.m_GeneralSmoothing.Name = "m_GeneralSmoothing";
      this.m_GeneralSmoothing.Size = new System.Drawing.Size(176, 30);
      this.m_GeneralSmoothing.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
      this.m_GeneralSmoothing.TabIndex = 20;
      this.m_GeneralSmoothing.Tag = "Smoothing Level";
      this.m_GeneralSmoothing.Text = "Smoothing Level";
      this.m_ToolTip.SetToolTip(this.m_GeneralSmoothing, "The amount of general smoothing to apply to the image");
      this.m_GeneralSmoothing.Value = 0;
      // label15
      this.label15.BackColor = System.Drawing.Color.Transparent;
      this.label15.BackgroundStyle.Class = "";
      this.label15.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
      this.label15.Location = new System.Drawing.Point(236, 100);
      this.label15.Name = "label15";
      this.label15.Size = new System.Drawing.Size(40, 14);
      this.label15.TabIndex = 21;
      this.label15.Text = "High";
      // label16
      this.label16.BackColor = System.Drawing.Color.Transparent;
      this.label16.BackgroundStyle.Class = "";
      this.label16.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
      this.label16.Location = new System.Drawing.Point(4, 100);
      this.label16.Name = "label16";
      this.label16.Size = new System.Drawing.Size(40, 14);
      this.label16.TabIndex = 19;
      this.label16.Text = "Low";
      this.label16.TextAlignment = System.Drawing.StringAlignment.Far;
      // m_IntelligentFilter
      this.m_IntelligentFilter.AutoSize = true;
      this.m_IntelligentFilter.BackColor = System.Drawing.Color.Transparent;
      this.m_IntelligentFilter.BackgroundStyle.Class = "";
      this.m_IntelligentFilter.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
      this.m_IntelligentFilter.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.RadioButton;
      this.m_IntelligentFilter.FocusCuesEnabled = false;
      this.m_IntelligentFilter.Location = new System.Drawing.Point(8, 8);
      this.m_IntelligentFilter.Name = "m_IntelligentFilter";
      this.m_IntelligentFilter.Size = new System.Drawing.Size(97, 15);
      this.m_IntelligentFilter.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
      this.m_IntelligentFilter.TabIndex = 27;
      this.m_IntelligentFilter.Text = "Intelligent Filter";
      this.m_ToolTip.SetToolTip(this.m_IntelligentFilter, "Use a very intelligent custom filter to reduce image noise");
      this.m_IntelligentFilter.CheckedChanged += new System.EventHandler(this.m_IntelligentFilter_CheckedChanged);
      // m_MedianFilter
      this.m_MedianFilter.AutoSize = true;
      this.m_MedianFilter.BackColor = System.Drawing.Color.Transparent;
      this.m_MedianFilter.BackgroundStyle.Class = "";
      this.m_MedianFilter.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
      this.m_MedianFilter.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.RadioButton;
      this.m_MedianFilter.FocusCuesEnabled = false;
      this.m_MedianFilter.Location = new System.Drawing.Point(136, 8);
      this.m_MedianFilter.Name = "m_MedianFilter";
      this.m_MedianFilter.Size = new System.Drawing.Size(86, 15);
      this.m_MedianFilter.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
      this.m_MedianFilter.TabIndex = 26;
      this.m_MedianFilter.Text = "Median Filter";
      this.m_ToolTip.SetToolTip(this.m_MedianFilter, "Use a very simple median filter to reduce image noise");
      this.m_MedianFilter.CheckedChanged += new System.EventHandler(this.m_MedianFilter_CheckedChanged);
      // m_ImageTypes
      this.m_ImageTypes.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.m_ImageTypes.CanvasColor = System.Drawing.SystemColors.Control;
      this.m_ImageTypes.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
      this.m_ImageTypes.Controls.Add(this.m_NoiseTypes);
      this.m_ImageTypes.Location = new System.Drawing.Point(292, 16);
      this.m_ImageTypes.Name = "m_ImageTypes";
      this.m_ImageTypes.Size = new System.Drawing.Size(284, 172);
      this.m_ImageTypes.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
      this.m_ImageTypes.Style.BackColorGradientAngle = 90;
      this.m_ImageTypes.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
      this.m_ImageTypes.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
      this.m_ImageTypes.Style.BorderBottomWidth = 1;
      this.m_ImageTypes.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
      this.m_ImageTypes.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
      this.m_ImageTypes.Style.BorderLeftWidth = 1;
      this.m_ImageTypes.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
      this.m_ImageTypes.Style.BorderRightWidth = 1;
      this.m_ImageTypes.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
      this.m_ImageTypes.Style.BorderTopWidth = 1;
      this.m_ImageTypes.Style.Class = "";
      this.m_ImageTypes.Style.CornerDiameter = 4;
      this.m_ImageTypes.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
      this.m_ImageTypes.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
      this.m_ImageTypes.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
      this.m_ImageTypes.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
      this.m_ImageTypes.StyleMouseDown.Class = "";
      this.m_ImageTypes.StyleMouseDown.CornerType = DevComponents.DotNetBar.eCornerType.Square;
      this.m_ImageTypes.StyleMouseOver.Class = "";
      this.m_ImageTypes.StyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
      this.m_ImageTypes.TabIndex = 21;
      this.m_ImageTypes.Text = "Noise Type";
      // m_NoiseTypes
      this.m_NoiseTypes.Alignment = System.Windows.Forms.ListViewAlignment.Left;
      this.m_NoiseTypes.BackColor = System.Drawing.SystemColors.Window;
      this.m_NoiseTypes.Border.Class = "ListViewBorder";
      this.m_NoiseTypes.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
      this.m_NoiseTypes.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
      listViewItem4.ToolTipText = "Image with the characteristics of a camera phone";
      listViewItem5.ToolTipText = "Image with the characteristics of having being scanned";
      this.m_NoiseTypes.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem1,
            listViewItem2,
            listViewItem3,
            listViewItem4,
            listViewItem5,
            listViewItem6,
            listViewItem7,
            listViewItem8});
      this.m_NoiseTypes.LargeImageList = this.m_NoiseTypeImages;
      this.m_NoiseTypes.Location = new System.Drawing.Point(8, 8);
      this.m_NoiseTypes.MultiSelect = false;
      this.m_NoiseTypes.Name = "m_NoiseTypes";
      this.m_NoiseTypes.ShowGroups = false;
      this.m_NoiseTypes.Size = new System.Drawing.Size(264, 136);
      this.m_NoiseTypes.TabIndex = 0;
      this.m_NoiseTypes.Tag = "Noise Type";
      this.m_NoiseTypes.TileSize = new System.Drawing.Size(230, 80);
      this.m_ToolTip.SetToolTip(this.m_NoiseTypes, "Choose the type of noise that your image exhibits to set the reduction properties" +
        " automatically");
      this.m_NoiseTypes.UseCompatibleStateImageBehavior = false;
      this.m_NoiseTypes.SelectedIndexChanged += new System.EventHandler(this.m_NoiseTypes_SelectedIndexChanged);
      // m_NoiseTypeImages
      this.m_NoiseTypeImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("m_NoiseTypeImages.ImageStream")));
      this.m_NoiseTypeImages.TransparentColor = System.Drawing.Color.Transparent;
      this.m_NoiseTypeImages.Images.SetKeyName(0, "Bridge.bmp");
      this.m_NoiseTypeImages.Images.SetKeyName(1, "Compact.bmp");
      this.m_NoiseTypeImages.Images.SetKeyName(2, "DSLR.bmp");
      this.m_NoiseTypeImages.Images.SetKeyName(3, "Dust.bmp");
      this.m_NoiseTypeImages.Images.SetKeyName(4, "jpeg.bmp");
      this.m_NoiseTypeImages.Images.SetKeyName(5, "Mobile.bmp");
      this.m_NoiseTypeImages.Images.SetKeyName(6, "Scanner.bmp");
      this.m_NoiseTypeImages.Images.SetKeyName(7, "speckled.bmp");
      // m_IntelligentFilterProperties
      this.m_IntelligentFilterProperties.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.m_IntelligentFilterProperties.CanvasColor = System.Drawing.SystemColors.Control;
      this.m_IntelligentFilterProperties.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
      this.m_IntelligentFilterProperties.Controls.Add(this.label17);
      this.m_IntelligentFilterProperties.Controls.Add(this.m_DirectionalSmoothing);
      this.m_IntelligentFilterProperties.Controls.Add(this.label18);
      this.m_IntelligentFilterProperties.Controls.Add(this.label10);
      this.m_IntelligentFilterProperties.Controls.Add(this.label19);
      this.m_IntelligentFilterProperties.Controls.Add(this.label9);
      this.m_IntelligentFilterProperties.Controls.Add(this.m_ImageSmoothness);
      this.m_IntelligentFilterProperties.Controls.Add(this.m_GeneralSmoothing);
      this.m_IntelligentFilterProperties.Controls.Add(this.label15);
      this.m_IntelligentFilterProperties.Controls.Add(this.label13);
      this.m_IntelligentFilterProperties.Controls.Add(this.label16);
      this.m_IntelligentFilterProperties.Controls.Add(this.label12);
      this.m_IntelligentFilterProperties.Controls.Add(this.m_StructurePreservation);
      this.m_IntelligentFilterProperties.Location = new System.Drawing.Point(292, 348);
      this.m_IntelligentFilterProperties.Name = "m_IntelligentFilterProperties";
      this.m_IntelligentFilterProperties.Size = new System.Drawing.Size(284, 144);
      this.m_IntelligentFilterProperties.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
      this.m_IntelligentFilterProperties.Style.BackColorGradientAngle = 90;
      this.m_IntelligentFilterProperties.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
      this.m_IntelligentFilterProperties.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
      this.m_IntelligentFilterProperties.Style.BorderBottomWidth = 1;
      this.m_IntelligentFilterProperties.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
      this.m_IntelligentFilterProperties.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
      this.m_IntelligentFilterProperties.Style.BorderLeftWidth = 1;
      this.m_IntelligentFilterProperties.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
      this.m_IntelligentFilterProperties.Style.BorderRightWidth = 1;
      this.m_IntelligentFilterProperties.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
      this.m_IntelligentFilterProperties.Style.BorderTopWidth = 1;
      this.m_IntelligentFilterProperties.Style.Class = "";
      this.m_IntelligentFilterProperties.Style.CornerDiameter = 4;
      this.m_IntelligentFilterProperties.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
      this.m_IntelligentFilterProperties.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
      this.m_IntelligentFilterProperties.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
      this.m_IntelligentFilterProperties.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
      this.m_IntelligentFilterProperties.StyleMouseDown.Class = "";
      this.m_IntelligentFilterProperties.StyleMouseDown.CornerType = DevComponents.DotNetBar.eCornerType.Square;
      this.m_IntelligentFilterProperties.StyleMouseOver.Class = "";
      this.m_IntelligentFilterProperties.StyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
      this.m_IntelligentFilterProperties.TabIndex = 22;
      this.m_IntelligentFilterProperties.Text = "Intelligent Filter Additional Properties";
      // m_How
      this.m_How.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.m_How.AutoSize = true;
      this.m_How.BackColor = System.Drawing.Color.Transparent;
      this.m_How.Location = new System.Drawing.Point(592, 126);
      this.m_How.Name = "m_How";
      this.m_How.Size = new System.Drawing.Size(95, 13);
      this.m_How.TabIndex = 27;
      this.m_How.TabStop = true;
      this.m_How.Text = "How does it work?";
      // m_What
      this.m_What.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.m_What.AutoSize = true;
      this.m_What.BackColor = System.Drawing.Color.Transparent;
      this.m_What.Location = new System.Drawing.Point(592, 108);
      this.m_What.Name = "m_What";
      this.m_What.Size = new System.Drawing.Size(93, 13);
      this.m_What.TabIndex = 26;
      this.m_What.TabStop = true;
      this.m_What.Text = "What is all of this?";
      // m_WaitIcon
      this.m_WaitIcon.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.m_WaitIcon.Image = global::Alronor.Properties.Resources.loader1;
      this.m_WaitIcon.Location = new System.Drawing.Point(651, 503);
      this.m_WaitIcon.Name = "m_WaitIcon";
      this.m_WaitIcon.Size = new System.Drawing.Size(32, 30);
      this.m_WaitIcon.TabIndex = 29;
      this.m_WaitIcon.TabStop = false;
      // m_HelpPanel
      this.m_HelpPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.m_HelpPanel.CanvasColor = System.Drawing.SystemColors.Control;
      this.m_HelpPanel.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
      this.m_HelpPanel.Controls.Add(this.m_HelpText);
      this.m_HelpPanel.Location = new System.Drawing.Point(16, 375);
      this.m_HelpPanel.Name = "m_HelpPanel";
      this.m_HelpPanel.Size = new System.Drawing.Size(260, 153);
      this.m_HelpPanel.Style.Alignment = System.Drawing.StringAlignment.Center;
      this.m_HelpPanel.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
      this.m_HelpPanel.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
      this.m_HelpPanel.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
      this.m_HelpPanel.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
      this.m_HelpPanel.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
      this.m_HelpPanel.Style.GradientAngle = 90;
      this.m_HelpPanel.TabIndex = 33;
      // m_HelpText
      this.m_HelpText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
              | System.Windows.Forms.AnchorStyles.Right)));
      this.m_HelpText.BackColor = System.Drawing.Color.Transparent;
      this.m_HelpText.BackgroundStyle.Class = "";
      this.m_HelpText.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
      this.m_HelpText.Location = new System.Drawing.Point(8, 5);
      this.m_HelpText.Name = "m_HelpText";
      this.m_HelpText.Size = new System.Drawing.Size(244, 139);
      this.m_HelpText.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
      this.m_HelpText.TabIndex = 11;
      this.m_HelpText.Text = resources.GetString("m_HelpText.Text");
      this.m_HelpText.TextLineAlignment = System.Drawing.StringAlignment.Near;
      this.m_HelpText.WordWrap = true;
      // ImageReduceNoise
      this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
      this.ClientSize = new System.Drawing.Size(697, 545);
      this.ControlBox = false;
      this.Controls.Add(this.m_HelpPanel);
      this.Controls.Add(this.m_WaitIcon);
      this.Controls.Add(this.m_How);
      this.Controls.Add(this.m_What);
      this.Controls.Add(this.m_IntelligentFilterProperties);
      this.Controls.Add(this.m_ImageTypes);
      this.Controls.Add(this.m_ReductionProperties);
      this.Controls.Add(this.m_Reset);
      this.Controls.Add(this.m_DestinationPreview);
      this.Controls.Add(this.m_Cancel);
      this.Controls.Add(this.m_OK);
      this.DoubleBuffered = true;
      this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
      this.MinimizeBox = false;
      this.Name = "ImageReduceNoise";
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "Reduce Noise";
      this.m_ReductionProperties.ResumeLayout(false);
      this.m_ReductionProperties.PerformLayout();
      this.m_ImageTypes.ResumeLayout(false);
      this.m_IntelligentFilterProperties.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.m_WaitIcon)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.m_DestinationPreview)).EndInit();
      this.m_HelpPanel.ResumeLayout(false);
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    /// <summary>
    /// Reads the final slider state, saves every parameter to persistent state, then passes the
    /// arguments together with the static process and cancel delegates to m_ProcessingForm.OKClick.
    /// </summary>
    private void m_OK_Click(object sender, EventArgs e) {
      ProcessArguments arguments = GatherArguments() as ProcessArguments;
      ImaginaWorkspace.Instance.PersistentState().m_NoiseReduction.m_IntelligentFilter = arguments.m_IntelligentFilter;
      // Undoes the +1 from GatherArguments so the stored value is a slider position again, which
      // the constructor reads back directly.
      ImaginaWorkspace.Instance.PersistentState().m_NoiseReduction.m_NoiseReduction = (arguments.m_NoiseReduction - 1);
      ImaginaWorkspace.Instance.PersistentState().m_NoiseReduction.m_NoiseSize = arguments.m_NoiseSize;
      ImaginaWorkspace.Instance.PersistentState().m_NoiseReduction.m_ImageSmoothness = arguments.m_ImageSmoothness;
      ImaginaWorkspace.Instance.PersistentState().m_NoiseReduction.m_StructurePreservation = arguments.m_StructurePreservation;
      ImaginaWorkspace.Instance.PersistentState().m_NoiseReduction.m_GeneralSmoothing = arguments.m_GeneralSmoothing;
      ImaginaWorkspace.Instance.PersistentState().m_NoiseReduction.m_DirectionalSmoothing = arguments.m_DirectionalSmoothing;
      m_ProcessingForm.OKClick(arguments, new BackgroundProcessImageDelegate(BackgroundProcessImage),
                               new CancelProcessImageDelegate(CancelProcessImage));
    }

    /// <summary>
    /// Static, so it relies only on its arguments and works on the whole bitmap, unlike the preview
    /// overload. A false result from either filter returns false before the workspace resources are
    /// refreshed. The level (1 to 4) goes in as the last filter argument.
    /// </summary>
    public static bool BackgroundProcessImage(libimage.Managed.GeBitmap bitmap, object baseArguments) {
      ProcessArguments arguments = baseArguments as ProcessArguments;
      if (arguments.m_IntelligentFilter) {
        if (!bitmap.ReduceNoiseIntelligently(arguments.m_NoiseSize, arguments.m_ImageSmoothness, arguments.m_StructurePreservation,
                                      arguments.m_GeneralSmoothing, arguments.m_DirectionalSmoothing, arguments.m_NoiseReduction)) {
          return false;
        }
        if (arguments.m_UpdateBitmapResources) {
          ImaginaWorkspace.Instance.UpdateBitmapResources();
        }
      } else {
        // The median parameter maps noise size 0..10 onto 1..3.99: for example, size 5 gives 1 + 5
        // / 10 * 2.99 = 2.495.
        if (!bitmap.ReduceNoise(1 + (arguments.m_NoiseSize / m_MaxNoiseSize * 2.99f), arguments.m_NoiseReduction)) {
          return false;
        }
        if (arguments.m_UpdateBitmapResources) {
          ImaginaWorkspace.Instance.UpdateBitmapResources();
        }
      }
      return true;
    }

    /// <summary>
    /// Forwards cancellation to the bitmap and returns its result.
    /// </summary>
    public static bool CancelProcessImage(libimage.Managed.GeBitmap bitmap) {
      return bitmap.Cancel();
    }

    /// <summary>
    /// Float division so that small positions are not truncated to zero; position 3 of Maximum 4
    /// with maxValue 2 gives 0.75 * 2 = 1.5.
    /// </summary>
    private float ScaleValue(DevComponents.DotNetBar.Controls.Slider trackBar, float maxValue) {
      return ((float)trackBar.Value / (float)trackBar.Maximum) * maxValue;
    }

    /// <summary>
    /// Builds a fresh object on each call, so callers may keep it as a snapshot. The level becomes
    /// Value + 1, so slider positions 0..3 become 1..4.
    /// </summary>
    public object GatherArguments() {
      ProcessArguments arguments = new ProcessArguments();
      arguments.m_UpdateBitmapResources = m_LastArguments.m_UpdateBitmapResources;
      arguments.m_IntelligentFilter = m_IntelligentFilter.Checked;
      arguments.m_NoiseReduction = m_NoiseReduction.Value + 1;

      arguments.m_NoiseSize = ScaleValue(m_NoiseSize, m_MaxNoiseSize);
      arguments.m_ImageSmoothness = ScaleValue(m_ImageSmoothness, m_MaxImageSmoothness);
      arguments.m_StructurePreservation = ScaleValue(m_StructurePreservation, m_MaxStructurePreservation);
      arguments.m_GeneralSmoothing = ScaleValue(m_GeneralSmoothing, m_MaxGeneralSmoothing);
      arguments.m_DirectionalSmoothing = ScaleValue(m_DirectionalSmoothing, m_MaxDirectionalSmoothing);
      return arguments;
    }

    /// <summary>
    /// Runs the preview only when forced or when an argument differs from the last run; otherwise
    /// it returns true without work. A change that did not come from the preset list clears the
    /// list selection, because the sliders no longer match that preset.
    /// </summary>
    public bool ProcessImage(ImageProcessor processor, ScalingArguments scalingArguments, bool force) {
      ProcessArguments arguments = GatherArguments() as ProcessArguments;
  
      if (force || !arguments.SameAs(m_LastArguments)) {
        m_LastArguments = arguments;
        if (!m_LastUpdateNoiseType) {
          m_NoiseTypes.SelectedItems.Clear();
        }
        m_LastUpdateNoiseType = false;
        // Hands the container overload below to the processor as the work to run on the snapshot
        // arguments.
        return processor.Process(null, new ProcessImageDelegate(ProcessImage), arguments, scalingArguments);
      }
      return true;
    }

    /// <summary>
    /// A missing or invalid source returns true, meaning nothing to do, while a failed copy or a
    /// failed filter returns false. The source is locked only while it is copied, so filtering runs
    /// on a private copy without holding the lock.
    /// </summary>
    public bool ProcessImage(ProcessImageContainer processImageContainer) {
      if (processImageContainer.m_SourceBitmap != null && processImageContainer.m_SourceBitmap.IsValid) {
        libimage.Managed.GeBitmap clipboard = null;
        lock (processImageContainer.m_SourceBitmap)
        {
          clipboard = new libimage.Managed.GeBitmap(processImageContainer.m_SourceBitmap);
        }
        if (clipboard != null && clipboard.IsValid) {
          // Filled by GetVisiblePortion, so both filters only process the region currently shown
          // in the preview.
          int startx = -1, endx = -1, 
              starty = -1, endy = -1;
          m_ProcessingForm.GetVisiblePortion(ref startx, ref endx,
                                             ref starty, ref endy, true, clipboard);

          ProcessArguments arguments = processImageContainer.m_ProcessingArguments as ProcessArguments;

          if (arguments.m_IntelligentFilter) {
            if (!clipboard.ReduceNoiseIntelligently(arguments.m_NoiseSize, arguments.m_ImageSmoothness, arguments.m_StructurePreservation, arguments.m_GeneralSmoothing,
                                                    arguments.m_DirectionalSmoothing, arguments.m_NoiseReduction,
                                                    startx, endx, starty, endy)) {
              return false;
            }
            // The filtered copy becomes the preview image, and its result is returned as this
            // method's result.
            return m_ProcessingForm.UpdateProcessedBitmap(clipboard);
          } else {
            if (!clipboard.ReduceNoise(1 + (arguments.m_NoiseSize / m_MaxNoiseSize * 2.99f), arguments.m_NoiseReduction,
                                       startx, endx, starty, endy)) {
              return false;
            }
            return m_ProcessingForm.UpdateProcessedBitmap(clipboard);
          }
        }
        return false;
      }
      return true;
    }

    /// <summary>
    /// Snapshot of one run's filter settings, shared by the preview and the final processing.
    /// </summary>
    public class ProcessArguments {
      public bool m_IntelligentFilter;
      public int m_NoiseReduction;
      public float m_NoiseSize;
      public float m_ImageSmoothness;
      public float m_StructurePreservation;
      public float m_GeneralSmoothing;
      public float m_DirectionalSmoothing;

      /// <summary>
      /// Exact float equality works here because both sides come from the same ScaleValue formula
      /// on integer slider positions. m_UpdateBitmapResources is left out because it never changes
      /// after the constructor.
      /// </summary>
      public bool SameAs(ProcessArguments rhs) {
        return this.m_IntelligentFilter == rhs.m_IntelligentFilter &&
               this.m_NoiseReduction == rhs.m_NoiseReduction &&
               this.m_NoiseSize == rhs.m_NoiseSize &&
               this.m_ImageSmoothness == rhs.m_ImageSmoothness &&
               this.m_StructurePreservation == rhs.m_StructurePreservation &&
               this.m_GeneralSmoothing == rhs.m_GeneralSmoothing &&
               this.m_DirectionalSmoothing == rhs.m_DirectionalSmoothing;
      }

      /// <summary>
      /// Defaults to true, so the static path refreshes workspace resources unless the constructor
      /// was told otherwise.
      /// </summary>
      public bool m_UpdateBitmapResources = true;
    }

    /// <summary>
    /// Restores a fresh PersistentState.NoiseReduction, but always selects the intelligent filter
    /// whatever the default holds. The slider writes are bracketed by Block/UnblockProperties, then
    /// one non-forced preview runs. It is skipped if nothing changed, and because
    /// m_LastUpdateNoiseType is not set, it clears any preset selection.
    /// </summary>
    private void ResetClick(object sender, EventArgs e) {
      m_ProcessingForm.BlockProperties();
      PersistentState.NoiseReduction defaultValues = new PersistentState.NoiseReduction();
      m_IntelligentFilter.Checked = true;
      m_NoiseReduction.Value = defaultValues.m_NoiseReduction;
      m_NoiseSize.Value = (int)(defaultValues.m_NoiseSize / m_MaxNoiseSize * m_NoiseSize.Maximum);
      m_ImageSmoothness.Value = (int)(defaultValues.m_ImageSmoothness / m_MaxImageSmoothness * m_ImageSmoothness.Maximum);
      m_StructurePreservation.Value = (int)(defaultValues.m_StructurePreservation / m_MaxStructurePreservation * m_StructurePreservation.Maximum);
      m_GeneralSmoothing.Value = (int)(defaultValues.m_GeneralSmoothing / m_MaxGeneralSmoothing * m_GeneralSmoothing.Maximum);
      m_DirectionalSmoothing.Value = (int)(defaultValues.m_DirectionalSmoothing / m_MaxDirectionalSmoothing * m_DirectionalSmoothing.Maximum);
      m_ProcessingForm.UnblockProperties();
      m_ProcessingForm.ProcessImage(null, false);
    }

    /// <summary>
    /// Greys out the extra sliders whenever the median filter is chosen, since only the intelligent
    /// filter reads them.
    /// </summary>
    private void m_IntelligentFilter_CheckedChanged(object sender, EventArgs e) {
      m_IntelligentFilterProperties.Enabled = m_IntelligentFilter.Checked;
    }

    private void m_MedianFilter_CheckedChanged(object sender, EventArgs e) {
    }

    /// <summary>
    /// Ignores the selection-cleared event (count 0), so clearing the list in ProcessImage never
    /// reapplies a preset. Each preset starts from the defaults and then overrides a few sliders,
    /// picked by item text; text with no matching case leaves plain defaults.
    /// </summary>
    private void m_NoiseTypes_SelectedIndexChanged(object sender, EventArgs e) {
      if (m_NoiseTypes.SelectedItems.Count != 0) {
        m_ProcessingForm.BlockProperties();
        PersistentState.NoiseReduction defaultValues = new PersistentState.NoiseReduction();
        m_IntelligentFilter.Checked = true;
        m_NoiseReduction.Value = defaultValues.m_NoiseReduction;
        m_NoiseSize.Value = (int)(defaultValues.m_NoiseSize / m_MaxNoiseSize * m_NoiseSize.Maximum);
        m_ImageSmoothness.Value = (int)(defaultValues.m_ImageSmoothness / m_MaxImageSmoothness * m_ImageSmoothness.Maximum);
        m_StructurePreservation.Value = (int)(defaultValues.m_StructurePreservation / m_MaxStructurePreservation * m_StructurePreservation.Maximum);
        m_GeneralSmoothing.Value = (int)(defaultValues.m_GeneralSmoothing / m_MaxGeneralSmoothing * m_GeneralSmoothing.Maximum);
        m_DirectionalSmoothing.Value = (int)(defaultValues.m_DirectionalSmoothing / m_MaxDirectionalSmoothing * m_DirectionalSmoothing.Maximum);
        switch (m_NoiseTypes.SelectedItems[0].Text) {
        case "Camera Phone Photograph":
            // Multipliers scale the defaults before the usual slider mapping; for example, a
            // default noise size of 2 × 1.5 = 3 gives 3 / 10 of Maximum.
            m_NoiseSize.Value = (int)(defaultValues.m_NoiseSize * 1.5f / m_MaxNoiseSize * m_NoiseSize.Maximum);
            m_GeneralSmoothing.Value = (int)(defaultValues.m_GeneralSmoothing * 1.0f / m_MaxGeneralSmoothing * m_GeneralSmoothing.Maximum);
            break;
        case "Digital Compact Camera Photograph":
            m_NoiseSize.Value = (int)(defaultValues.m_NoiseSize * 1.25f / m_MaxNoiseSize * m_NoiseSize.Maximum);
            m_GeneralSmoothing.Value = (int)(defaultValues.m_GeneralSmoothing * 0.8f / m_MaxGeneralSmoothing * m_GeneralSmoothing.Maximum);
            break;
        case "Digital Bridge Camera Photograph":
            m_NoiseSize.Value = (int)(defaultValues.m_NoiseSize * 1.0f / m_MaxNoiseSize * m_NoiseSize.Maximum);
            m_GeneralSmoothing.Value = (int)(defaultValues.m_GeneralSmoothing * 0.6f / m_MaxGeneralSmoothing * m_GeneralSmoothing.Maximum);
            break;
        case "Digital SLR Camera Photograph":
            m_NoiseSize.Value = (int)(defaultValues.m_NoiseSize * 0.75f / m_MaxNoiseSize * m_NoiseSize.Maximum);
            m_GeneralSmoothing.Value = (int)(defaultValues.m_GeneralSmoothing * 0.4f / m_MaxGeneralSmoothing * m_GeneralSmoothing.Maximum);
            break;
         case "Decayed Dust and Scratches":
            m_MedianFilter.Checked = true;
            // Slider index 1 becomes two passes once GatherArguments adds 1.
            m_NoiseReduction.Value = 1;
            // Full noise size gives the largest median parameter, 1 + 10 / 10 * 2.99 = 3.99.
            m_NoiseSize.Value = m_NoiseSize.Maximum;
            break;
         case "Half-Tone Magazine Scan":
            m_NoiseReduction.Value = 1;
            // Absolute fractions of Maximum rather than defaults: 0.28 of the noise-size slider
            // maps back to 0.28 * 10 = 2.8.
            m_NoiseSize.Value = (int)(0.28f * m_NoiseSize.Maximum);
            m_ImageSmoothness.Value = (int)((0.95 / m_MaxImageSmoothness) * m_ImageSmoothness.Maximum);
            m_StructurePreservation.Value = (int)(0.28f * m_StructurePreservation.Maximum);
            // 28 / 100 of Maximum maps back to a general smoothing of 28.
            m_GeneralSmoothing.Value = (int)((28 / m_MaxGeneralSmoothing) * m_GeneralSmoothing.Maximum);
            break;
         case "Heavy JPEG Compression Artefacts":
            m_NoiseSize.Value = (int)(0.4f * m_NoiseSize.Maximum);
            m_GeneralSmoothing.Value = (int)(0.35f * m_GeneralSmoothing.Maximum);
            break;
         case "Speckled Salt and Pepper Noise":
            m_MedianFilter.Checked = true;
            break;
        }
        m_ProcessingForm.UnblockProperties();
        // Set after the writes so the upcoming preview keeps this item selected instead of
        // clearing it.
        m_LastUpdateNoiseType = true;
        m_ProcessingForm.ProcessImage(null, false);
      }
    }
  }
}
