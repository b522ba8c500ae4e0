/*
 * Applies an aged-photograph look to a bitmap, using one of two effect pipelines chosen by the
 * selected style index. Indices below 3 run smoothing, greyscale, a tonal stretch, noise and
 * sepia. Higher indices run smoothing, a saturation change, noise and paper texture. The
 * constructor restores slider values from the workspace's persistent state and registers
 * GatherArguments and the instance ProcessImage with an ImageProcessingForm, which drives previews
 * over the visible part of a copy of the source. OK writes the sliders back to persistent state
 * and passes the static BackgroundProcessImage and CancelProcessImage to the processing form for
 * the full render; picking a style loads its preset slider values and requests a new preview.
 */
namespace Alronor.Forms
{
    using DevComponents.DotNetBar;
    using DevComponents.DotNetBar.Controls;
    using libimage.Managed;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Drawing.Imaging;
    using System.Runtime.CompilerServices;
    using System.Windows.Forms;

    public class ImagePeriodStyle : ImageProcessingParentForm
    {
        /// <summary>
        /// Owns the tooltip and the image list, and is disposed in Dispose.
        /// </summary>
        private IContainer components;
        private ButtonX m_OK;
        private ButtonX m_Cancel;
        private PictureBox m_DestinationPreview;
        private LabelX m_HelpText;
        private ToolTip m_ToolTip;
        private LabelX label4;
        private LabelX label3;
        private Slider m_Sepia1;
        private ButtonX m_Reset;
        private LinkLabel m_How;
        private LinkLabel m_What;
        private PictureBox m_WaitIcon;
        /// <summary>
        /// Sliders for style indices 0 to 2; only this panel or m_StyleProperties2 is visible at a
        /// time.
        /// </summary>
        private GroupPanel m_StyleProperties1;
        private PanelEx m_HelpPanel;
        private GroupPanel m_ImageTypes;
        /// <summary>
        /// Lists the seven styles; the index of its selected item becomes m_StyleType, and its
        /// image list entries follow the same index order.
        /// </summary>
        private ListViewEx m_NoiseTypes;
        private Slider m_DetailLoss1;
        private LabelX labelX1;
        private LabelX labelX2;
        private Slider m_ExposureContraction1;
        private LabelX labelX3;
        private LabelX labelX4;
        private Slider m_Damage1;
        private LabelX labelX9;
        private LabelX labelX10;
        private Slider m_BlackPoint1;
        private LabelX labelX5;
        private LabelX labelX6;
        private Slider m_Noise1;
        private LabelX labelX11;
        private LabelX labelX12;
        private ImageList m_Styles;
        /// <summary>
        /// Sliders for style indices 3 and above; the constructor moves this panel onto the
        /// position of m_StyleProperties1.
        /// </summary>
        private GroupPanel m_StyleProperties2;
        private Slider m_Noise2;
        private LabelX labelX7;
        private LabelX labelX8;
        private Slider m_Damage2;
        private LabelX labelX13;
        private LabelX labelX14;
        private Slider m_Saturation2;
        private LabelX labelX15;
        private LabelX labelX16;
        private Slider m_PaperTexture2;
        private LabelX labelX17;
        private LabelX labelX18;
        private Slider m_DetailLoss2;
        private LabelX labelX19;
        private LabelX labelX20;
        /// <summary>
        /// Arguments of the last preview pass that was started. ProcessImage compares new arguments
        /// against it to skip unchanged passes, and GatherArguments copies its
        /// m_UpdateBitmapResources into every new set.
        /// </summary>
        private ProcessArguments m_LastArguments = new ProcessArguments();
        /// <summary>
        /// Selected style index, 0 to 6; values below 3 pick the monochrome pipeline and values
        /// from 3 up pick the colour pipeline.
        /// </summary>
        private int m_StyleType;
        /// <summary>
        /// Set by OnStyleChanged so that the next preview pass with changed arguments keeps the
        /// list selection; that pass clears it again.
        /// </summary>
        private bool m_LastUpdateNoiseType;
        private Slider m_EdgeFading1;
        private LabelX labelX21;
        private LabelX labelX22;
        private Slider m_EdgeFading2;
        private LabelX labelX23;
        private LabelX labelX24;
        /// <summary>
        /// Static, so it is shared by every instance and replaced whenever a dialog is constructed;
        /// each AddNoise and PaperTexturise call in the preview and background passes receives it.
        /// </summary>
        private static uint m_RandomSeed;

        public ImagePeriodStyle(bool silently, GeBitmap bitmap, ImageRendering rendering, bool hdr, bool updateBitmapResources)
        {
            this.InitializeComponent();
            RibbonPredefinedColorSchemes.ApplyOffice2007ColorTable(this);
            ImageManipulation.SetupSuperTooltips(this.m_ToolTip, this);
            // Both property panels occupy the same spot, and OnStyleChanged toggles their
            // visibility.
            this.m_StyleProperties2.Location = this.m_StyleProperties1.Location;
            this.m_StyleProperties2.Visible = false;
            this.m_StyleType = ImaginaWorkspace.Instance.PersistentState().m_PeriodStyleType;
            // The stored slider values are assigned after this selection, so they are what the
            // dialog shows, even if the selection change has loaded preset values.
            this.m_NoiseTypes.SelectedIndices.Add(this.m_StyleType);
            this.m_Sepia1.Value = ImaginaWorkspace.Instance.PersistentState().m_PeriodStyleSepia1;
            this.m_DetailLoss1.Value = ImaginaWorkspace.Instance.PersistentState().m_PeriodStyleDetailLoss1;
            this.m_ExposureContraction1.Value = ImaginaWorkspace.Instance.PersistentState().m_PeriodStyleExposureRange1;
            this.m_BlackPoint1.Value = ImaginaWorkspace.Instance.PersistentState().m_PeriodStyleBlackPoint1;
            this.m_Noise1.Value = ImaginaWorkspace.Instance.PersistentState().m_PeriodStyleNoise1;
            this.m_EdgeFading1.Value = ImaginaWorkspace.Instance.PersistentState().m_PeriodStyleEdgeFading1;
            this.m_Damage1.Value = ImaginaWorkspace.Instance.PersistentState().m_PeriodStyleDamage1;
            this.m_DetailLoss2.Value = ImaginaWorkspace.Instance.PersistentState().m_PeriodStyleDetailLoss2;
            this.m_Saturation2.Value = ImaginaWorkspace.Instance.PersistentState().m_PeriodStyleSaturation2;
            this.m_PaperTexture2.Value = ImaginaWorkspace.Instance.PersistentState().m_PeriodStylePaperTexture2;
            this.m_Noise2.Value = ImaginaWorkspace.Instance.PersistentState().m_PeriodStyleNoise2;
            this.m_EdgeFading2.Value = ImaginaWorkspace.Instance.PersistentState().m_PeriodStyleEdgeFading2;
            this.m_Damage2.Value = ImaginaWorkspace.Instance.PersistentState().m_PeriodStyleDamage2;
            // Takes the restored values as the baseline, so the first preview pass only runs if
            // forced or if something has changed.
            this.m_LastArguments = this.GatherArguments() as ProcessArguments;
            // From here on, GatherArguments copies this flag into every argument set it builds.
            this.m_LastArguments.m_UpdateBitmapResources = updateBitmapResources;
            // The explicit cast keeps only the low 32 bits of the file time.
            m_RandomSeed = (uint) DateTime.Now.ToFileTime();
            // The processing form receives this.ProcessImage and GatherArguments as callbacks for
            // building previews.
            ImageProcessingForm form = new ImageProcessingForm(this, silently, bitmap, this.ProcessImage, this.GatherArguments, false, hdr, true, true, rendering.CompositeOrientation());
            // Silent mode applies the restored settings straight away by running the OK handler
            // without user input.
            if (silently)
            {
                this.m_OK_Click(null, new EventArgs());
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls. The seven list items use image indices 0 to 6, matching the style
        /// indices handled in OnStyleChanged. Both Detail Loss sliders have a Maximum of 8, because
        /// their values are used as smoothing pass counts. Both Damage sliders and their labels
        /// start disabled. Selecting a list item calls OnStyleChanged, and Reset calls ResetClick.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ImagePeriodStyle));
            ListViewItem item = new ListViewItem("Nineteenth Century Sepia", 0);
            ListViewItem item2 = new ListViewItem("Nineteenth Century Monochrome", 1);
            ListViewItem item3 = new ListViewItem("Early Twentieth Century Monochrome", 2);
            ListViewItem item4 = new ListViewItem("1960s Colour", 3);
            ListViewItem item5 = new ListViewItem("1970s Colour Professional", 4);
            ListViewItem item6 = new ListViewItem("1970s Colour Instamatic", 5);
            ListViewItem item7 = new ListViewItem("1980s Colour Instamatic", 6);
            this.m_OK = new ButtonX();
            this.m_Cancel = new ButtonX();
            this.m_HelpText = new LabelX();
            this.m_ToolTip = new ToolTip(this.components);
            this.m_Reset = new ButtonX();
            this.m_NoiseTypes = new ListViewEx();
            this.m_Styles = new ImageList(this.components);
            this.m_Sepia1 = new Slider();
            this.m_Noise1 = new Slider();
            this.m_Damage1 = new Slider();
            this.m_BlackPoint1 = new Slider();
            this.m_ExposureContraction1 = new Slider();
            this.m_DetailLoss1 = new Slider();
            this.m_Noise2 = new Slider();
            this.m_Damage2 = new Slider();
            this.m_Saturation2 = new Slider();
            this.m_PaperTexture2 = new Slider();
            this.m_DetailLoss2 = new Slider();
            this.m_EdgeFading1 = new Slider();
            this.m_EdgeFading2 = new Slider();
            this.label4 = new LabelX();
            this.label3 = new LabelX();
            this.m_How = new LinkLabel();
            this.m_What = new LinkLabel();
            this.m_StyleProperties1 = new GroupPanel();
            this.labelX21 = new LabelX();
            this.labelX22 = new LabelX();
            this.labelX11 = new LabelX();
            this.labelX12 = new LabelX();
            this.labelX9 = new LabelX();
            this.labelX10 = new LabelX();
            this.labelX5 = new LabelX();
            this.labelX6 = new LabelX();
            this.labelX3 = new LabelX();
            this.labelX4 = new LabelX();
            this.labelX1 = new LabelX();
            this.labelX2 = new LabelX();
            this.m_HelpPanel = new PanelEx();
            this.m_WaitIcon = new PictureBox();
            this.m_DestinationPreview = new PictureBox();
            this.m_ImageTypes = new GroupPanel();
            this.m_StyleProperties2 = new GroupPanel();
            this.labelX23 = new LabelX();
            this.labelX24 = new LabelX();
            this.labelX7 = new LabelX();
            this.labelX8 = new LabelX();
            this.labelX13 = new LabelX();
            this.labelX14 = new LabelX();
            this.labelX15 = new LabelX();
            this.labelX16 = new LabelX();
            this.labelX17 = new LabelX();
            this.labelX18 = new LabelX();
            this.labelX19 = new LabelX();
            this.labelX20 = new LabelX();
            this.m_StyleProperties1.SuspendLayout();
            this.m_HelpPanel.SuspendLayout();
            ((ISupportInitialize) this.m_WaitIcon).BeginInit();
            ((ISupportInitialize) this.m_DestinationPreview).BeginInit();
            this.m_ImageTypes.SuspendLayout();
            this.m_StyleProperties2.SuspendLayout();
            base.SuspendLayout();
            this.m_OK.AccessibleRole = AccessibleRole.PushButton;
            this.m_OK.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.m_OK.FocusCuesEnabled = false;
            this.m_OK.Location = new Point(0x25c, 0x10);
            this.m_OK.Name = "m_OK";
            this.m_OK.Size = new Size(0x60, 0x18);
            this.m_OK.Style = eDotNetBarStyle.Office2007;
            this.m_OK.TabIndex = 0;
            this.m_OK.Text = "OK";
            this.m_OK.Click += new EventHandler(this.m_OK_Click);
            this.m_Cancel.AccessibleRole = AccessibleRole.PushButton;
            this.m_Cancel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.m_Cancel.FocusCuesEnabled = false;
            this.m_Cancel.Location = new Point(0x25c, 0x2c);
            this.m_Cancel.Name = "m_Cancel";
            this.m_Cancel.Size = new Size(0x60, 0x18);
            this.m_Cancel.Style = eDotNetBarStyle.Office2007;
            this.m_Cancel.TabIndex = 1;
            this.m_Cancel.Text = "Cancel";
            this.m_HelpText.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.m_HelpText.BackColor = Color.Transparent;
            this.m_HelpText.BackgroundStyle.Class = "";
            this.m_HelpText.BackgroundStyle.CornerType = eCornerType.Square;
            this.m_HelpText.Location = new Point(8, 8);
            this.m_HelpText.Name = "m_HelpText";
            this.m_HelpText.Size = new Size(0x100, 140);
            this.m_HelpText.Style = eDotNetBarStyle.Office2007;
            this.m_HelpText.TabIndex = 11;
            this.m_HelpText.Text = resources.GetString("m_HelpText.Text");
            this.m_HelpText.TextLineAlignment = StringAlignment.Near;
            this.m_HelpText.WordWrap = true;
            this.m_Reset.AccessibleRole = AccessibleRole.PushButton;
            this.m_Reset.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.m_Reset.FocusCuesEnabled = false;
            this.m_Reset.Location = new Point(0x25c, 0x48);
            this.m_Reset.Name = "m_Reset";
            this.m_Reset.Size = new Size(0x60, 0x18);
            this.m_Reset.Style = eDotNetBarStyle.Office2007;
            this.m_Reset.TabIndex = 3;
            this.m_Reset.Text = "Reset";
            this.m_ToolTip.SetToolTip(this.m_Reset, "Reset adjustments back to default settings");
            this.m_Reset.Click += new EventHandler(this.ResetClick);
            this.m_NoiseTypes.Alignment = ListViewAlignment.Left;
            this.m_NoiseTypes.BackColor = SystemColors.Window;
            this.m_NoiseTypes.Border.Class = "ListViewBorder";
            this.m_NoiseTypes.Border.CornerType = eCornerType.Square;
            this.m_NoiseTypes.HeaderStyle = ColumnHeaderStyle.None;
            this.m_NoiseTypes.Items.AddRange(new ListViewItem[] { item, item2, item3, item4, item5, item6, item7 });
            this.m_NoiseTypes.LargeImageList = this.m_Styles;
            this.m_NoiseTypes.Location = new Point(8, 8);
            this.m_NoiseTypes.MultiSelect = false;
            this.m_NoiseTypes.Name = "m_NoiseTypes";
            this.m_NoiseTypes.ShowGroups = false;
            this.m_NoiseTypes.Size = new Size(0x108, 0x88);
            this.m_NoiseTypes.TabIndex = 0;
            this.m_NoiseTypes.Tag = "Noise Type";
            this.m_NoiseTypes.TileSize = new Size(230, 80);
            this.m_ToolTip.SetToolTip(this.m_NoiseTypes, "Choose the general period and style that you want to apply to your image");
            this.m_NoiseTypes.UseCompatibleStateImageBehavior = false;
            this.m_NoiseTypes.SelectedIndexChanged += new EventHandler(this.OnStyleChanged);
            this.m_Styles.ImageStream = (ImageListStreamer) resources.GetObject("m_Styles.ImageStream");
            this.m_Styles.TransparentColor = Color.Transparent;
            this.m_Styles.Images.SetKeyName(0, "Nineteenth Century Sepia.bmp");
            this.m_Styles.Images.SetKeyName(1, "Nineteenth Century Monochrome.bmp");
            this.m_Styles.Images.SetKeyName(2, "Early Twentieth Century Monochrome.bmp");
            this.m_Styles.Images.SetKeyName(3, "1960s Colour.bmp");
            this.m_Styles.Images.SetKeyName(4, "1970s Colour Professional.bmp");
            this.m_Styles.Images.SetKeyName(5, "1970s Colour Instamatic.bmp");
            this.m_Styles.Images.SetKeyName(6, "1980s Colour Instamatic.bmp");
            this.m_Sepia1.BackColor = Color.Transparent;
            this.m_Sepia1.BackgroundStyle.Class = "";
            this.m_Sepia1.BackgroundStyle.CornerType = eCornerType.Square;
            this.m_Sepia1.FocusCuesEnabled = false;
            this.m_Sepia1.LabelPosition = eSliderLabelPosition.Bottom;
            this.m_Sepia1.Location = new Point(0x34, 0xf8);
            this.m_Sepia1.Name = "m_Sepia1";
            this.m_Sepia1.Size = new Size(0xb0, 30);
            this.m_Sepia1.Style = eDotNetBarStyle.Office2007;
            this.m_Sepia1.TabIndex = 4;
            this.m_Sepia1.Tag = "";
            this.m_Sepia1.Text = "Sepia Tone";
            this.m_ToolTip.SetToolTip(this.m_Sepia1, "The amount of sepia tone to use on the image");
            this.m_Sepia1.Value = 0;
            this.m_Noise1.BackColor = Color.Transparent;
            this.m_Noise1.BackgroundStyle.Class = "";
            this.m_Noise1.BackgroundStyle.CornerType = eCornerType.Square;
            this.m_Noise1.FocusCuesEnabled = false;
            this.m_Noise1.LabelPosition = eSliderLabelPosition.Bottom;
            this.m_Noise1.Location = new Point(0x34, 0x80);
            this.m_Noise1.Name = "m_Noise1";
            this.m_Noise1.Size = new Size(0xb0, 30);
            this.m_Noise1.Style = eDotNetBarStyle.Office2007;
            this.m_Noise1.TabIndex = 0x16;
            this.m_Noise1.Tag = "";
            this.m_Noise1.Text = "Noise";
            this.m_ToolTip.SetToolTip(this.m_Noise1, "The amount of noise accumulated through time to apply to the image");
            this.m_Noise1.Value = 0;
            this.m_Damage1.BackColor = Color.Transparent;
            this.m_Damage1.BackgroundStyle.Class = "";
            this.m_Damage1.BackgroundStyle.CornerType = eCornerType.Square;
            this.m_Damage1.Enabled = false;
            this.m_Damage1.FocusCuesEnabled = false;
            this.m_Damage1.LabelPosition = eSliderLabelPosition.Bottom;
            this.m_Damage1.Location = new Point(0x34, 0xa8);
            this.m_Damage1.Name = "m_Damage1";
            this.m_Damage1.Size = new Size(0xb0, 30);
            this.m_Damage1.Style = eDotNetBarStyle.Office2007;
            this.m_Damage1.TabIndex = 0x13;
            this.m_Damage1.Tag = "";
            this.m_Damage1.Text = "Damage";
            this.m_ToolTip.SetToolTip(this.m_Damage1, "The amount of apparent physical damage to apply to the image");
            this.m_Damage1.Value = 0;
            this.m_BlackPoint1.BackColor = Color.Transparent;
            this.m_BlackPoint1.BackgroundStyle.Class = "";
            this.m_BlackPoint1.BackgroundStyle.CornerType = eCornerType.Square;
            this.m_BlackPoint1.FocusCuesEnabled = false;
            this.m_BlackPoint1.LabelPosition = eSliderLabelPosition.Bottom;
            this.m_BlackPoint1.Location = new Point(0x34, 0x30);
            this.m_BlackPoint1.Name = "m_BlackPoint1";
            this.m_BlackPoint1.Size = new Size(0xb0, 30);
            this.m_BlackPoint1.Style = eDotNetBarStyle.Office2007;
            this.m_BlackPoint1.TabIndex = 13;
            this.m_BlackPoint1.Tag = "";
            this.m_BlackPoint1.Text = "Black Point";
            this.m_ToolTip.SetToolTip(this.m_BlackPoint1, "The black point level of the image");
            this.m_BlackPoint1.Value = 0;
            this.m_ExposureContraction1.BackColor = Color.Transparent;
            this.m_ExposureContraction1.BackgroundStyle.Class = "";
            this.m_ExposureContraction1.BackgroundStyle.CornerType = eCornerType.Square;
            this.m_ExposureContraction1.FocusCuesEnabled = false;
            this.m_ExposureContraction1.LabelPosition = eSliderLabelPosition.Bottom;
            this.m_ExposureContraction1.Location = new Point(0x34, 0x58);
            this.m_ExposureContraction1.Name = "m_ExposureContraction1";
            this.m_ExposureContraction1.Size = new Size(0xb0, 30);
            this.m_ExposureContraction1.Style = eDotNetBarStyle.Office2007;
            this.m_ExposureContraction1.TabIndex = 10;
            this.m_ExposureContraction1.Tag = "";
            this.m_ExposureContraction1.Text = "Exposure Range";
            this.m_ToolTip.SetToolTip(this.m_ExposureContraction1, "The exposure range to give to the image");
            this.m_ExposureContraction1.Value = 0;
            this.m_DetailLoss1.BackColor = Color.Transparent;
            this.m_DetailLoss1.BackgroundStyle.Class = "";
            this.m_DetailLoss1.BackgroundStyle.CornerType = eCornerType.Square;
            this.m_DetailLoss1.FocusCuesEnabled = false;
            this.m_DetailLoss1.LabelPosition = eSliderLabelPosition.Bottom;
            this.m_DetailLoss1.Location = new Point(0x34, 8);
            this.m_DetailLoss1.Maximum = 8;
            this.m_DetailLoss1.Name = "m_DetailLoss1";
            this.m_DetailLoss1.Size = new Size(0xb0, 30);
            this.m_DetailLoss1.Style = eDotNetBarStyle.Office2007;
            this.m_DetailLoss1.TabIndex = 7;
            this.m_DetailLoss1.Tag = "";
            this.m_DetailLoss1.Text = "Detail Loss";
            this.m_ToolTip.SetToolTip(this.m_DetailLoss1, "The amount of detail loss to apply to the image");
            this.m_DetailLoss1.Value = 0;
            this.m_Noise2.BackColor = Color.Transparent;
            this.m_Noise2.BackgroundStyle.Class = "";
            this.m_Noise2.BackgroundStyle.CornerType = eCornerType.Square;
            this.m_Noise2.FocusCuesEnabled = false;
            this.m_Noise2.LabelPosition = eSliderLabelPosition.Bottom;
            this.m_Noise2.Location = new Point(0x34, 0x80);
            this.m_Noise2.Name = "m_Noise2";
            this.m_Noise2.Size = new Size(0xb0, 30);
            this.m_Noise2.Style = eDotNetBarStyle.Office2007;
            this.m_Noise2.TabIndex = 0x16;
            this.m_Noise2.Tag = "";
            this.m_Noise2.Text = "Noise";
            this.m_ToolTip.SetToolTip(this.m_Noise2, "The amount of capture noise to apply to the image");
            this.m_Noise2.Value = 0;
            this.m_Damage2.BackColor = Color.Transparent;
            this.m_Damage2.BackgroundStyle.Class = "";
            this.m_Damage2.BackgroundStyle.CornerType = eCornerType.Square;
            this.m_Damage2.Enabled = false;
            this.m_Damage2.FocusCuesEnabled = false;
            this.m_Damage2.LabelPosition = eSliderLabelPosition.Bottom;
            this.m_Damage2.Location = new Point(0x34, 0xa8);
            this.m_Damage2.Name = "m_Damage2";
            this.m_Damage2.Size = new Size(0xb0, 30);
            this.m_Damage2.Style = eDotNetBarStyle.Office2007;
            this.m_Damage2.TabIndex = 0x13;
            this.m_Damage2.Tag = "";
            this.m_Damage2.Text = "Damage";
            this.m_ToolTip.SetToolTip(this.m_Damage2, "The amount of apparent physical damage to apply to the image");
            this.m_Damage2.Value = 0;
            this.m_Saturation2.BackColor = Color.Transparent;
            this.m_Saturation2.BackgroundStyle.Class = "";
            this.m_Saturation2.BackgroundStyle.CornerType = eCornerType.Square;
            this.m_Saturation2.FocusCuesEnabled = false;
            this.m_Saturation2.LabelPosition = eSliderLabelPosition.Bottom;
            this.m_Saturation2.Location = new Point(0x34, 0x30);
            this.m_Saturation2.Name = "m_Saturation2";
            this.m_Saturation2.Size = new Size(0xb0, 30);
            this.m_Saturation2.Style = eDotNetBarStyle.Office2007;
            this.m_Saturation2.TabIndex = 13;
            this.m_Saturation2.Tag = "";
            this.m_Saturation2.Text = "Saturation";
            this.m_ToolTip.SetToolTip(this.m_Saturation2, "The saturation of the colours in the image");
            this.m_Saturation2.Value = 0;
            this.m_PaperTexture2.BackColor = Color.Transparent;
            this.m_PaperTexture2.BackgroundStyle.Class = "";
            this.m_PaperTexture2.BackgroundStyle.CornerType = eCornerType.Square;
            this.m_PaperTexture2.FocusCuesEnabled = false;
            this.m_PaperTexture2.LabelPosition = eSliderLabelPosition.Bottom;
            this.m_PaperTexture2.Location = new Point(0x34, 0x58);
            this.m_PaperTexture2.Name = "m_PaperTexture2";
            this.m_PaperTexture2.Size = new Size(0xb0, 30);
            this.m_PaperTexture2.Style = eDotNetBarStyle.Office2007;
            this.m_PaperTexture2.TabIndex = 10;
            this.m_PaperTexture2.Tag = "";
            this.m_PaperTexture2.Text = "Paper Texture";
            this.m_ToolTip.SetToolTip(this.m_PaperTexture2, "How much paper texture to apply to the image");
            this.m_PaperTexture2.Value = 0;
            this.m_DetailLoss2.BackColor = Color.Transparent;
            this.m_DetailLoss2.BackgroundStyle.Class = "";
            this.m_DetailLoss2.BackgroundStyle.CornerType = eCornerType.Square;
            this.m_DetailLoss2.FocusCuesEnabled = false;
            this.m_DetailLoss2.LabelPosition = eSliderLabelPosition.Bottom;
            this.m_DetailLoss2.Location = new Point(0x34, 8);
            this.m_DetailLoss2.Maximum = 8;
            this.m_DetailLoss2.Name = "m_DetailLoss2";
            this.m_DetailLoss2.Size = new Size(0xb0, 30);
            this.m_DetailLoss2.Style = eDotNetBarStyle.Office2007;
            this.m_DetailLoss2.TabIndex = 7;
            this.m_DetailLoss2.Tag = "";
            this.m_DetailLoss2.Text = "Detail Loss";
            this.m_ToolTip.SetToolTip(this.m_DetailLoss2, "The amount of detail loss to apply to the image");
            this.m_DetailLoss2.Value = 0;
            this.m_EdgeFading1.BackColor = Color.Transparent;
            this.m_EdgeFading1.BackgroundStyle.Class = "";
            this.m_EdgeFading1.BackgroundStyle.CornerType = eCornerType.Square;
            this.m_EdgeFading1.FocusCuesEnabled = false;
            this.m_EdgeFading1.LabelPosition = eSliderLabelPosition.Bottom;
            this.m_EdgeFading1.Location = new Point(0x34, 0xd0);
            this.m_EdgeFading1.Name = "m_EdgeFading1";
            this.m_EdgeFading1.Size = new Size(0xb0, 30);
            this.m_EdgeFading1.Style = eDotNetBarStyle.Office2007;
            this.m_EdgeFading1.TabIndex = 0x19;
            this.m_EdgeFading1.Tag = "";
            this.m_EdgeFading1.Text = "Edge Fading";
            this.m_ToolTip.SetToolTip(this.m_EdgeFading1, "The amount of edge fading to use on the image");
            this.m_EdgeFading1.Value = 0;
            this.m_EdgeFading2.BackColor = Color.Transparent;
            this.m_EdgeFading2.BackgroundStyle.Class = "";
            this.m_EdgeFading2.BackgroundStyle.CornerType = eCornerType.Square;
            this.m_EdgeFading2.FocusCuesEnabled = false;
            this.m_EdgeFading2.LabelPosition = eSliderLabelPosition.Bottom;
            this.m_EdgeFading2.Location = new Point(0x34, 0xd0);
            this.m_EdgeFading2.Name = "m_EdgeFading2";
            this.m_EdgeFading2.Size = new Size(0xb0, 30);
            this.m_EdgeFading2.Style = eDotNetBarStyle.Office2007;
            this.m_EdgeFading2.TabIndex = 0x1c;
            this.m_EdgeFading2.Tag = "";
            this.m_EdgeFading2.Text = "Edge Fading";
            this.m_ToolTip.SetToolTip(this.m_EdgeFading2, "The amount of edge fading to use on the image");
            this.m_EdgeFading2.Value = 0;
            this.label4.BackColor = Color.Transparent;
            this.label4.BackgroundStyle.Class = "";
            this.label4.BackgroundStyle.CornerType = eCornerType.Square;
            this.label4.Location = new Point(0xec, 0x104);
            this.label4.Name = "label4";
            this.label4.Size = new Size(40, 14);
            this.label4.Style = eDotNetBarStyle.Office2007;
            this.label4.TabIndex = 5;
            this.label4.Text = "More";
            this.label3.BackColor = Color.Transparent;
            this.label3.BackgroundStyle.Class = "";
            this.label3.BackgroundStyle.CornerType = eCornerType.Square;
            this.label3.Location = new Point(4, 0x104);
            this.label3.Name = "label3";
            this.label3.Size = new Size(40, 14);
            this.label3.Style = eDotNetBarStyle.Office2007;
            this.label3.TabIndex = 3;
            this.label3.Text = "Less";
            this.label3.TextAlignment = StringAlignment.Far;
            this.m_How.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.m_How.AutoSize = true;
            this.m_How.BackColor = Color.Transparent;
            this.m_How.Location = new Point(0x25c, 0x7e);
            this.m_How.Name = "m_How";
            this.m_How.Size = new Size(0x5f, 13);
            this.m_How.TabIndex = 0x1b;
            this.m_How.TabStop = true;
            this.m_How.Text = "How does it work?";
            this.m_What.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.m_What.AutoSize = true;
            this.m_What.BackColor = Color.Transparent;
            this.m_What.Location = new Point(0x25c, 0x6c);
            this.m_What.Name = "m_What";
            this.m_What.Size = new Size(0x5d, 13);
            this.m_What.TabIndex = 0x1a;
            this.m_What.TabStop = true;
            this.m_What.Text = "What is all of this?";
            this.m_StyleProperties1.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.m_StyleProperties1.CanvasColor = SystemColors.Control;
            this.m_StyleProperties1.ColorSchemeStyle = eDotNetBarStyle.Office2007;
            this.m_StyleProperties1.Controls.Add(this.m_EdgeFading1);
            this.m_StyleProperties1.Controls.Add(this.labelX21);
            this.m_StyleProperties1.Controls.Add(this.labelX22);
            this.m_StyleProperties1.Controls.Add(this.m_Noise1);
            this.m_StyleProperties1.Controls.Add(this.labelX11);
            this.m_StyleProperties1.Controls.Add(this.labelX12);
            this.m_StyleProperties1.Controls.Add(this.m_Damage1);
            this.m_StyleProperties1.Controls.Add(this.labelX9);
            this.m_StyleProperties1.Controls.Add(this.labelX10);
            this.m_StyleProperties1.Controls.Add(this.m_BlackPoint1);
            this.m_StyleProperties1.Controls.Add(this.labelX5);
            this.m_StyleProperties1.Controls.Add(this.m_Sepia1);
            this.m_StyleProperties1.Controls.Add(this.label4);
            this.m_StyleProperties1.Controls.Add(this.labelX6);
            this.m_StyleProperties1.Controls.Add(this.label3);
            this.m_StyleProperties1.Controls.Add(this.m_ExposureContraction1);
            this.m_StyleProperties1.Controls.Add(this.labelX3);
            this.m_StyleProperties1.Controls.Add(this.labelX4);
            this.m_StyleProperties1.Controls.Add(this.m_DetailLoss1);
            this.m_StyleProperties1.Controls.Add(this.labelX1);
            this.m_StyleProperties1.Controls.Add(this.labelX2);
            this.m_StyleProperties1.Location = new Point(0x130, 0xcc);
            this.m_StyleProperties1.Name = "m_StyleProperties1";
            this.m_StyleProperties1.Size = new Size(0x11c, 0x134);
            this.m_StyleProperties1.Style.BackColor2SchemePart = eColorSchemePart.PanelBackground2;
            this.m_StyleProperties1.Style.BackColorGradientAngle = 90;
            this.m_StyleProperties1.Style.BackColorSchemePart = eColorSchemePart.PanelBackground;
            this.m_StyleProperties1.Style.BorderBottom = eStyleBorderType.Solid;
            this.m_StyleProperties1.Style.BorderBottomWidth = 1;
            this.m_StyleProperties1.Style.BorderColorSchemePart = eColorSchemePart.PanelBorder;
            this.m_StyleProperties1.Style.BorderLeft = eStyleBorderType.Solid;
            this.m_StyleProperties1.Style.BorderLeftWidth = 1;
            this.m_StyleProperties1.Style.BorderRight = eStyleBorderType.Solid;
            this.m_StyleProperties1.Style.BorderRightWidth = 1;
            this.m_StyleProperties1.Style.BorderTop = eStyleBorderType.Solid;
            this.m_StyleProperties1.Style.BorderTopWidth = 1;
            this.m_StyleProperties1.Style.Class = "";
            this.m_StyleProperties1.Style.CornerDiameter = 4;
            this.m_StyleProperties1.Style.CornerType = eCornerType.Rounded;
            this.m_StyleProperties1.Style.TextAlignment = eStyleTextAlignment.Center;
            this.m_StyleProperties1.Style.TextColorSchemePart = eColorSchemePart.PanelText;
            this.m_StyleProperties1.Style.TextLineAlignment = eStyleTextAlignment.Near;
            this.m_StyleProperties1.StyleMouseDown.Class = "";
            this.m_StyleProperties1.StyleMouseDown.CornerType = eCornerType.Square;
            this.m_StyleProperties1.StyleMouseOver.Class = "";
            this.m_StyleProperties1.StyleMouseOver.CornerType = eCornerType.Square;
            this.m_StyleProperties1.TabIndex = 30;
            this.m_StyleProperties1.Text = "Style Properties";
            this.labelX21.BackColor = Color.Transparent;
            this.labelX21.BackgroundStyle.Class = "";
            this.labelX21.BackgroundStyle.CornerType = eCornerType.Square;
            this.labelX21.Location = new Point(4, 220);
            this.labelX21.Name = "labelX21";
            this.labelX21.Size = new Size(40, 14);
            this.labelX21.Style = eDotNetBarStyle.Office2007;
            this.labelX21.TabIndex = 0x18;
            this.labelX21.Text = "Less";
            this.labelX21.TextAlignment = StringAlignment.Far;
            this.labelX22.BackColor = Color.Transparent;
            this.labelX22.BackgroundStyle.Class = "";
            this.labelX22.BackgroundStyle.CornerType = eCornerType.Square;
            this.labelX22.Location = new Point(0xec, 220);
            this.labelX22.Name = "labelX22";
            this.labelX22.Size = new Size(40, 14);
            this.labelX22.Style = eDotNetBarStyle.Office2007;
            this.labelX22.TabIndex = 0x1a;
            this.labelX22.Text = "More";
            this.labelX11.BackColor = Color.Transparent;
            this.labelX11.BackgroundStyle.Class = "";
            this.labelX11.BackgroundStyle.CornerType = eCornerType.Square;
            this.labelX11.Location = new Point(4, 0x8c);
            this.labelX11.Name = "labelX11";
            this.labelX11.Size = new Size(40, 14);
            this.labelX11.Style = eDotNetBarStyle.Office2007;
            this.labelX11.TabIndex = 0x15;
            this.labelX11.Text = "Less";
            this.labelX11.TextAlignment = StringAlignment.Far;
            this.labelX12.BackColor = Color.Transparent;
            this.labelX12.BackgroundStyle.Class = "";
            this.labelX12.BackgroundStyle.CornerType = eCornerType.Square;
            this.labelX12.Location = new Point(0xec, 0x8c);
            this.labelX12.Name = "labelX12";
            this.labelX12.Size = new Size(40, 14);
            this.labelX12.Style = eDotNetBarStyle.Office2007;
            this.labelX12.TabIndex = 0x17;
            this.labelX12.Text = "More";
            this.labelX9.BackColor = Color.Transparent;
            this.labelX9.BackgroundStyle.Class = "";
            this.labelX9.BackgroundStyle.CornerType = eCornerType.Square;
            this.labelX9.Enabled = false;
            this.labelX9.Location = new Point(4, 180);
            this.labelX9.Name = "labelX9";
            this.labelX9.Size = new Size(40, 14);
            this.labelX9.Style = eDotNetBarStyle.Office2007;
            this.labelX9.TabIndex = 0x12;
            this.labelX9.Text = "Less";
            this.labelX9.TextAlignment = StringAlignment.Far;
            this.labelX10.BackColor = Color.Transparent;
            this.labelX10.BackgroundStyle.Class = "";
            this.labelX10.BackgroundStyle.CornerType = eCornerType.Square;
            this.labelX10.Enabled = false;
            this.labelX10.Location = new Point(0xec, 180);
            this.labelX10.Name = "labelX10";
            this.labelX10.Size = new Size(40, 14);
            this.labelX10.Style = eDotNetBarStyle.Office2007;
            this.labelX10.TabIndex = 20;
            this.labelX10.Text = "More";
            this.labelX5.BackColor = Color.Transparent;
            this.labelX5.BackgroundStyle.Class = "";
            this.labelX5.BackgroundStyle.CornerType = eCornerType.Square;
            this.labelX5.Location = new Point(4, 100);
            this.labelX5.Name = "labelX5";
            this.labelX5.Size = new Size(40, 14);
            this.labelX5.Style = eDotNetBarStyle.Office2007;
            this.labelX5.TabIndex = 12;
            this.labelX5.Text = "Low";
            this.labelX5.TextAlignment = StringAlignment.Far;
            this.labelX6.BackColor = Color.Transparent;
            this.labelX6.BackgroundStyle.Class = "";
            this.labelX6.BackgroundStyle.CornerType = eCornerType.Square;
            this.labelX6.Location = new Point(0xec, 100);
            this.labelX6.Name = "labelX6";
            this.labelX6.Size = new Size(40, 14);
            this.labelX6.Style = eDotNetBarStyle.Office2007;
            this.labelX6.TabIndex = 14;
            this.labelX6.Text = "High";
            this.labelX3.BackColor = Color.Transparent;
            this.labelX3.BackgroundStyle.Class = "";
            this.labelX3.BackgroundStyle.CornerType = eCornerType.Square;
            this.labelX3.Location = new Point(4, 60);
            this.labelX3.Name = "labelX3";
            this.labelX3.Size = new Size(40, 14);
            this.labelX3.Style = eDotNetBarStyle.Office2007;
            this.labelX3.TabIndex = 9;
            this.labelX3.Text = "Low";
            this.labelX3.TextAlignment = StringAlignment.Far;
            this.labelX4.BackColor = Color.Transparent;
            this.labelX4.BackgroundStyle.Class = "";
            this.labelX4.BackgroundStyle.CornerType = eCornerType.Square;
            this.labelX4.Location = new Point(0xec, 60);
            this.labelX4.Name = "labelX4";
            this.labelX4.Size = new Size(40, 14);
            this.labelX4.Style = eDotNetBarStyle.Office2007;
            this.labelX4.TabIndex = 11;
            this.labelX4.Text = "High";
            this.labelX1.BackColor = Color.Transparent;
            this.labelX1.BackgroundStyle.Class = "";
            this.labelX1.BackgroundStyle.CornerType = eCornerType.Square;
            this.labelX1.Location = new Point(4, 20);
            this.labelX1.Name = "labelX1";
            this.labelX1.Size = new Size(40, 14);
            this.labelX1.Style = eDotNetBarStyle.Office2007;
            this.labelX1.TabIndex = 6;
            this.labelX1.Text = "Low";
            this.labelX1.TextAlignment = StringAlignment.Far;
            this.labelX2.BackColor = Color.Transparent;
            this.labelX2.BackgroundStyle.Class = "";
            this.labelX2.BackgroundStyle.CornerType = eCornerType.Square;
            this.labelX2.Location = new Point(0xec, 20);
            this.labelX2.Name = "labelX2";
            this.labelX2.Size = new Size(40, 14);
            this.labelX2.Style = eDotNetBarStyle.Office2007;
            this.labelX2.TabIndex = 8;
            this.labelX2.Text = "High";
            this.m_HelpPanel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.m_HelpPanel.CanvasColor = SystemColors.Control;
            this.m_HelpPanel.ColorSchemeStyle = eDotNetBarStyle.Office2007;
            this.m_HelpPanel.Controls.Add(this.m_HelpText);
            this.m_HelpPanel.Location = new Point(0x10, 0x164);
            this.m_HelpPanel.Name = "m_HelpPanel";
            this.m_HelpPanel.Size = new Size(0x110, 0x9c);
            this.m_HelpPanel.Style.Alignment = StringAlignment.Center;
            this.m_HelpPanel.Style.BackColor1.ColorSchemePart = eColorSchemePart.PanelBackground;
            this.m_HelpPanel.Style.BackColor2.ColorSchemePart = eColorSchemePart.PanelBackground2;
            this.m_HelpPanel.Style.Border = eBorderType.SingleLine;
            this.m_HelpPanel.Style.BorderColor.ColorSchemePart = eColorSchemePart.PanelBorder;
            this.m_HelpPanel.Style.ForeColor.ColorSchemePart = eColorSchemePart.PanelText;
            this.m_HelpPanel.Style.GradientAngle = 90;
            this.m_HelpPanel.TabIndex = 0x1f;
            this.m_WaitIcon.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.m_WaitIcon.Image = Alronor.Properties.Resources.loader1;
            this.m_WaitIcon.Location = new Point(0x29c, 0x1e7);
            this.m_WaitIcon.Name = "m_WaitIcon";
            this.m_WaitIcon.Size = new Size(0x20, 30);
            this.m_WaitIcon.TabIndex = 0x1d;
            this.m_WaitIcon.TabStop = false;
            this.m_DestinationPreview.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.m_DestinationPreview.BorderStyle = BorderStyle.FixedSingle;
            this.m_DestinationPreview.Location = new Point(0x10, 15);
            this.m_DestinationPreview.Name = "m_DestinationPreview";
            this.m_DestinationPreview.Size = new Size(0x110, 0x131);
            this.m_DestinationPreview.TabIndex = 9;
            this.m_DestinationPreview.TabStop = false;
            this.m_ImageTypes.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.m_ImageTypes.CanvasColor = SystemColors.Control;
            this.m_ImageTypes.ColorSchemeStyle = eDotNetBarStyle.Office2007;
            this.m_ImageTypes.Controls.Add(this.m_NoiseTypes);
            this.m_ImageTypes.Location = new Point(0x130, 0x10);
            this.m_ImageTypes.Name = "m_ImageTypes";
            this.m_ImageTypes.Size = new Size(0x11c, 0xac);
            this.m_ImageTypes.Style.BackColor2SchemePart = eColorSchemePart.PanelBackground2;
            this.m_ImageTypes.Style.BackColorGradientAngle = 90;
            this.m_ImageTypes.Style.BackColorSchemePart = eColorSchemePart.PanelBackground;
            this.m_ImageTypes.Style.BorderBottom = eStyleBorderType.Solid;
            this.m_ImageTypes.Style.BorderBottomWidth = 1;
            this.m_ImageTypes.Style.BorderColorSchemePart = eColorSchemePart.PanelBorder;
            this.m_ImageTypes.Style.BorderLeft = eStyleBorderType.Solid;
            this.m_ImageTypes.Style.BorderLeftWidth = 1;
            this.m_ImageTypes.Style.BorderRight = eStyleBorderType.Solid;
            this.m_ImageTypes.Style.BorderRightWidth = 1;
            this.m_ImageTypes.Style.BorderTop = eStyleBorderType.Solid;
            this.m_ImageTypes.Style.BorderTopWidth = 1;
            this.m_ImageTypes.Style.Class = "";
            this.m_ImageTypes.Style.CornerDiameter = 4;
            this.m_ImageTypes.Style.CornerType = eCornerType.Rounded;
            this.m_ImageTypes.Style.TextAlignment = eStyleTextAlignment.Center;
            this.m_ImageTypes.Style.TextColorSchemePart = eColorSchemePart.PanelText;
            this.m_ImageTypes.Style.TextLineAlignment = eStyleTextAlignment.Near;
            this.m_ImageTypes.StyleMouseDown.Class = "";
            this.m_ImageTypes.StyleMouseDown.CornerType = eCornerType.Square;
            this.m_ImageTypes.StyleMouseOver.Class = "";
            this.m_ImageTypes.StyleMouseOver.CornerType = eCornerType.Square;
            this.m_ImageTypes.TabIndex = 0x20;
            this.m_ImageTypes.Text = "Style";
            this.m_StyleProperties2.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.m_StyleProperties2.CanvasColor = SystemColors.Control;
            this.m_StyleProperties2.ColorSchemeStyle = eDotNetBarStyle.Office2007;
            this.m_StyleProperties2.Controls.Add(this.m_EdgeFading2);
            this.m_StyleProperties2.Controls.Add(this.labelX23);
            this.m_StyleProperties2.Controls.Add(this.labelX24);
            this.m_StyleProperties2.Controls.Add(this.m_Noise2);
            this.m_StyleProperties2.Controls.Add(this.labelX7);
            this.m_StyleProperties2.Controls.Add(this.labelX8);
            this.m_StyleProperties2.Controls.Add(this.m_Damage2);
            this.m_StyleProperties2.Controls.Add(this.labelX13);
            this.m_StyleProperties2.Controls.Add(this.labelX14);
            this.m_StyleProperties2.Controls.Add(this.m_Saturation2);
            this.m_StyleProperties2.Controls.Add(this.labelX15);
            this.m_StyleProperties2.Controls.Add(this.labelX16);
            this.m_StyleProperties2.Controls.Add(this.m_PaperTexture2);
            this.m_StyleProperties2.Controls.Add(this.labelX17);
            this.m_StyleProperties2.Controls.Add(this.labelX18);
            this.m_StyleProperties2.Controls.Add(this.m_DetailLoss2);
            this.m_StyleProperties2.Controls.Add(this.labelX19);
            this.m_StyleProperties2.Controls.Add(this.labelX20);
            this.m_StyleProperties2.Location = new Point(0x178, 0xc0);
            this.m_StyleProperties2.Name = "m_StyleProperties2";
            this.m_StyleProperties2.Size = new Size(0x11c, 0x134);
            this.m_StyleProperties2.Style.BackColor2SchemePart = eColorSchemePart.PanelBackground2;
            this.m_StyleProperties2.Style.BackColorGradientAngle = 90;
            this.m_StyleProperties2.Style.BackColorSchemePart = eColorSchemePart.PanelBackground;
            this.m_StyleProperties2.Style.BorderBottom = eStyleBorderType.Solid;
            this.m_StyleProperties2.Style.BorderBottomWidth = 1;
            this.m_StyleProperties2.Style.BorderColorSchemePart = eColorSchemePart.PanelBorder;
            this.m_StyleProperties2.Style.BorderLeft = eStyleBorderType.Solid;
            this.m_StyleProperties2.Style.BorderLeftWidth = 1;
            this.m_StyleProperties2.Style.BorderRight = eStyleBorderType.Solid;
            this.m_StyleProperties2.Style.BorderRightWidth = 1;
            this.m_StyleProperties2.Style.BorderTop = eStyleBorderType.Solid;
            this.m_StyleProperties2.Style.BorderTopWidth = 1;
            this.m_StyleProperties2.Style.Class = "";
            this.m_StyleProperties2.Style.CornerDiameter = 4;
            this.m_StyleProperties2.Style.CornerType = eCornerType.Rounded;
            this.m_StyleProperties2.Style.TextAlignment = eStyleTextAlignment.Center;
            this.m_StyleProperties2.Style.TextColorSchemePart = eColorSchemePart.PanelText;
            this.m_StyleProperties2.Style.TextLineAlignment = eStyleTextAlignment.Near;
            this.m_StyleProperties2.StyleMouseDown.Class = "";
            this.m_StyleProperties2.StyleMouseDown.CornerType = eCornerType.Square;
            this.m_StyleProperties2.StyleMouseOver.Class = "";
            this.m_StyleProperties2.StyleMouseOver.CornerType = eCornerType.Square;
            this.m_StyleProperties2.TabIndex = 0x21;
            this.m_StyleProperties2.Text = "Style Properties";
            this.labelX23.BackColor = Color.Transparent;
            this.labelX23.BackgroundStyle.Class = "";
            this.labelX23.BackgroundStyle.CornerType = eCornerType.Square;
            this.labelX23.Location = new Point(4, 220);
            this.labelX23.Name = "labelX23";
            this.labelX23.Size = new Size(40, 14);
            this.labelX23.Style = eDotNetBarStyle.Office2007;
            this.labelX23.TabIndex = 0x1b;
            this.labelX23.Text = "Less";
            this.labelX23.TextAlignment = StringAlignment.Far;
            this.labelX24.BackColor = Color.Transparent;
            this.labelX24.BackgroundStyle.Class = "";
            this.labelX24.BackgroundStyle.CornerType = eCornerType.Square;
            this.labelX24.Location = new Point(0xec, 220);
            this.labelX24.Name = "labelX24";
            this.labelX24.Size = new Size(40, 14);
            this.labelX24.Style = eDotNetBarStyle.Office2007;
            this.labelX24.TabIndex = 0x1d;
            this.labelX24.Text = "More";
            this.labelX7.BackColor = Color.Transparent;
            this.labelX7.BackgroundStyle.Class = "";
            this.labelX7.BackgroundStyle.CornerType = eCornerType.Square;
            this.labelX7.Location = new Point(4, 0x8c);
            this.labelX7.Name = "labelX7";
            this.labelX7.Size = new Size(40, 14);
            this.labelX7.Style = eDotNetBarStyle.Office2007;
            this.labelX7.TabIndex = 0x15;
            this.labelX7.Text = "Less";
            this.labelX7.TextAlignment = StringAlignment.Far;
            this.labelX8.BackColor = Color.Transparent;
            this.labelX8.BackgroundStyle.Class = "";
            this.labelX8.BackgroundStyle.CornerType = eCornerType.Square;
            this.labelX8.Location = new Point(0xec, 0x8c);
            this.labelX8.Name = "labelX8";
            this.labelX8.Size = new Size(40, 14);
            this.labelX8.Style = eDotNetBarStyle.Office2007;
            this.labelX8.TabIndex = 0x17;
            this.labelX8.Text = "More";
            this.labelX13.BackColor = Color.Transparent;
            this.labelX13.BackgroundStyle.Class = "";
            this.labelX13.BackgroundStyle.CornerType = eCornerType.Square;
            this.labelX13.Enabled = false;
            this.labelX13.Location = new Point(4, 180);
            this.labelX13.Name = "labelX13";
            this.labelX13.Size = new Size(40, 14);
            this.labelX13.Style = eDotNetBarStyle.Office2007;
            this.labelX13.TabIndex = 0x12;
            this.labelX13.Text = "Less";
            this.labelX13.TextAlignment = StringAlignment.Far;
            this.labelX14.BackColor = Color.Transparent;
            this.labelX14.BackgroundStyle.Class = "";
            this.labelX14.BackgroundStyle.CornerType = eCornerType.Square;
            this.labelX14.Enabled = false;
            this.labelX14.Location = new Point(0xec, 180);
            this.labelX14.Name = "labelX14";
            this.labelX14.Size = new Size(40, 14);
            this.labelX14.Style = eDotNetBarStyle.Office2007;
            this.labelX14.TabIndex = 20;
            this.labelX14.Text = "More";
            this.labelX15.BackColor = Color.Transparent;
            this.labelX15.BackgroundStyle.Class = "";
            this.labelX15.BackgroundStyle.CornerType = eCornerType.Square;
            this.labelX15.Location = new Point(4, 100);
            this.labelX15.Name = "labelX15";
            this.labelX15.Size = new Size(40, 14);
            this.labelX15.Style = eDotNetBarStyle.Office2007;
            this.labelX15.TabIndex = 12;
            this.labelX15.Text = "Low";
            this.labelX15.TextAlignment = StringAlignment.Far;
            this.labelX16.BackColor = Color.Transparent;
            this.labelX16.BackgroundStyle.Class = "";
            this.labelX16.BackgroundStyle.CornerType = eCornerType.Square;
            this.labelX16.Location = new Point(0xec, 100);
            this.labelX16.Name = "labelX16";
            this.labelX16.Size = new Size(40, 14);
            this.labelX16.Style = eDotNetBarStyle.Office2007;
            this.labelX16.TabIndex = 14;
            this.labelX16.Text = "High";
            this.labelX17.BackColor = Color.Transparent;
            this.labelX17.BackgroundStyle.Class = "";
            this.labelX17.BackgroundStyle.CornerType = eCornerType.Square;
            this.labelX17.Location = new Point(4, 60);
            this.labelX17.Name = "labelX17";
            this.labelX17.Size = new Size(40, 14);
            this.labelX17.Style = eDotNetBarStyle.Office2007;
            this.labelX17.TabIndex = 9;
            this.labelX17.Text = "Low";
            this.labelX17.TextAlignment = StringAlignment.Far;
            this.labelX18.BackColor = Color.Transparent;
            this.labelX18.BackgroundStyle.Class = "";
            this.labelX18.BackgroundStyle.CornerType = eCornerType.Square;
            this.labelX18.Location = new Point(0xec, 60);
            this.labelX18.Name = "labelX18";
            this.labelX18.Size = new Size(40, 14);
            this.labelX18.Style = eDotNetBarStyle.Office2007;
            this.labelX18.TabIndex = 11;
            this.labelX18.Text = "High";
            this.labelX19.BackColor = Color.Transparent;
            this.labelX19.BackgroundStyle.Class = "";
            this.labelX19.BackgroundStyle.CornerType = eCornerType.Square;
            this.labelX19.Location = new Point(4, 20);
            this.labelX19.Name = "labelX19";
            this.labelX19.Size = new Size(40, 14);
            this.labelX19.Style = eDotNetBarStyle.Office2007;
            this.labelX19.TabIndex = 6;
            this.labelX19.Text = "Low";
            this.labelX19.TextAlignment = StringAlignment.Far;
            this.labelX20.BackColor = Color.Transparent;
            this.labelX20.BackgroundStyle.Class = "";
            this.labelX20.BackgroundStyle.CornerType = eCornerType.Square;
            this.labelX20.Location = new Point(0xec, 20);
            this.labelX20.Name = "labelX20";
            this.labelX20.Size = new Size(40, 14);
            this.labelX20.Style = eDotNetBarStyle.Office2007;
            this.labelX20.TabIndex = 8;
            this.labelX20.Text = "High";
            base.AutoScaleBaseSize = new Size(5, 13);
            base.ClientSize = new Size(0x2cb, 0x211);
            base.ControlBox = false;
            base.Controls.Add(this.m_StyleProperties2);
            base.Controls.Add(this.m_ImageTypes);
            base.Controls.Add(this.m_HelpPanel);
            base.Controls.Add(this.m_StyleProperties1);
            base.Controls.Add(this.m_WaitIcon);
            base.Controls.Add(this.m_How);
            base.Controls.Add(this.m_What);
            base.Controls.Add(this.m_Reset);
            base.Controls.Add(this.m_Cancel);
            base.Controls.Add(this.m_OK);
            base.Controls.Add(this.m_DestinationPreview);
            this.DoubleBuffered = true;
            this.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            base.Icon = (Icon) resources.GetObject("$this.Icon");
            base.MinimizeBox = false;
            base.Name = "ImagePeriodStyle";
            base.ShowInTaskbar = false;
            base.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Period Style";
            this.m_StyleProperties1.ResumeLayout(false);
            this.m_HelpPanel.ResumeLayout(false);
            ((ISupportInitialize) this.m_WaitIcon).EndInit();
            ((ISupportInitialize) this.m_DestinationPreview).EndInit();
            this.m_ImageTypes.ResumeLayout(false);
            this.m_StyleProperties2.ResumeLayout(false);
            base.ResumeLayout(false);
            base.PerformLayout();
        }

        /// <summary>
        /// Stores the raw integer slider values, not the normalised fractions, so the constructor
        /// can put them straight back into the sliders next time. The full render then receives a
        /// fresh GatherArguments set and the static delegates.
        /// </summary>
        private void m_OK_Click(object sender, EventArgs e)
        {
            ImaginaWorkspace.Instance.PersistentState().m_PeriodStyleType = this.m_StyleType;
            ImaginaWorkspace.Instance.PersistentState().m_PeriodStyleSepia1 = this.m_Sepia1.Value;
            ImaginaWorkspace.Instance.PersistentState().m_PeriodStyleDetailLoss1 = this.m_DetailLoss1.Value;
            ImaginaWorkspace.Instance.PersistentState().m_PeriodStyleExposureRange1 = this.m_ExposureContraction1.Value;
            ImaginaWorkspace.Instance.PersistentState().m_PeriodStyleBlackPoint1 = this.m_BlackPoint1.Value;
            ImaginaWorkspace.Instance.PersistentState().m_PeriodStyleNoise1 = this.m_Noise1.Value;
            ImaginaWorkspace.Instance.PersistentState().m_PeriodStyleEdgeFading1 = this.m_EdgeFading1.Value;
            ImaginaWorkspace.Instance.PersistentState().m_PeriodStyleDamage1 = this.m_Damage1.Value;
            ImaginaWorkspace.Instance.PersistentState().m_PeriodStyleDetailLoss2 = this.m_DetailLoss2.Value;
            ImaginaWorkspace.Instance.PersistentState().m_PeriodStyleSaturation2 = this.m_Saturation2.Value;
            ImaginaWorkspace.Instance.PersistentState().m_PeriodStylePaperTexture2 = this.m_PaperTexture2.Value;
            ImaginaWorkspace.Instance.PersistentState().m_PeriodStyleNoise2 = this.m_Noise2.Value;
            ImaginaWorkspace.Instance.PersistentState().m_PeriodStyleEdgeFading2 = this.m_EdgeFading2.Value;
            ImaginaWorkspace.Instance.PersistentState().m_PeriodStyleDamage2 = this.m_Damage2.Value;
            this.m_ProcessingForm.OKClick(this.GatherArguments(), new BackgroundProcessImageDelegate(ImagePeriodStyle.BackgroundProcessImage), new CancelProcessImageDelegate(ImagePeriodStyle.CancelProcessImage));
        }

        /// <summary>
        /// Renders the whole bitmap with no region limits. It reads only the argument set and
        /// m_RandomSeed, never the form's controls. It returns false as soon as any library step
        /// fails, which leaves the later steps unapplied.
        /// </summary>
        public static bool BackgroundProcessImage(GeBitmap bitmap, object baseArguments)
        {
            ProcessArguments arguments = baseArguments as ProcessArguments;
            // exposureShare is the share of the range that exposure controls. inputRange =
            // exposure*0.5 + 0.5, so it runs from 0.5 to 1. For exposure 0.75: inputRange = 0.875,
            // inputMargin = 0.0625, and the first Stretch argument is 0.5 - 0.0625*0.7 = 0.45625.
            float exposureShare = 0.5f;
            float inputRange = (arguments.m_ExposureContraction1 * exposureShare) + (1f - exposureShare);
            float inputMargin = (1f - inputRange) * 0.5f;
            // Black point is scaled to at most 0.25. For 0.2: blackPoint = 0.05, the third Stretch
            // argument is 0.05 + 0.95*0.5 = 0.525, and the fourth is 0.95.
            float blackPoint = arguments.m_BlackPoint1 * 0.25f;
            // Style indices 0 to 2 use the monochrome pipeline; all others use the colour
            // pipeline.
            if (arguments.m_StyleType < 3)
            {
                // Detail loss is a count of one-step smoothing passes, from 0 to 8; 0 skips
                // smoothing entirely.
                for (int j = 0; j < arguments.m_DetailLoss1; j++)
                {
                    if (!bitmap.Smooth(1f, 0f))
                    {
                        return false;
                    }
                }
                if (!bitmap.GreyScale())
                {
                    return false;
                }
                // The workspace setting captured in m_UseLuminance chooses whether the stretch
                // works on luminance or brightness.
                if (!bitmap.Stretch((0.5f - (inputMargin * 0.7f)), inputRange, (blackPoint + ((1f - blackPoint) * 0.5f)), (1f - blackPoint), arguments.m_UseLuminance ? GeBitmap.GeColourAttribute.ATTRIBUTE_LUMINANCE : GeBitmap.GeColourAttribute.ATTRIBUTE_BRIGHTNESS))
                {
                    return false;
                }
                // The third argument is the reciprocal of the longer side, e.g. 1/4000 = 0.00025
                // for a 4000x3000 image, so it tracks the image size.
                if (!bitmap.AddNoise(arguments.m_Noise1, 0f, 1f / ((float) Math.Max(bitmap.Width, bitmap.Height)), m_RandomSeed, GeBitmap.GeNoiseType.NOISE_1800_TO_1950, arguments.m_EdgeFading1))
                {
                    return false;
                }
                if (!bitmap.Sepia(arguments.m_Sepia1))
                {
                    return false;
                }
            }
            else
            {
                for (int j = 0; j < arguments.m_DetailLoss2; j++)
                {
                    if (!bitmap.Smooth(1f, 0f))
                    {
                        return false;
                    }
                }
                // Maps the normalised saturation from the range 0 to 1 onto -1 to 1: 0.5 gives 0
                // and 0.4 gives -0.2.
                if (!bitmap.TemperatureSaturation(0f, (arguments.m_Saturation2 - 0.5f) * 2f, true))
                {
                    return false;
                }
                if (!bitmap.AddNoise(arguments.m_Noise2, 0f, 1f / ((float) Math.Max(bitmap.Width, bitmap.Height)), m_RandomSeed, GeBitmap.GeNoiseType.NOISE_1960_TO_1980, arguments.m_EdgeFading2))
                {
                    return false;
                }
                // The full-size render passes a scale of 1, while preview passes use the ratio of
                // the original width to the preview width.
                if (!bitmap.PaperTexturise(arguments.m_PaperTexture2, 1f, m_RandomSeed))
                {
                    return false;
                }
            }
            // The workspace bitmap resources are refreshed only when the constructor's flag asked
            // for it.
            if (arguments.m_UpdateBitmapResources)
            {
                ImaginaWorkspace.Instance.UpdateBitmapResources();
            }
            return true;
        }

        public static bool CancelProcessImage(GeBitmap bitmap)
        {
            return bitmap.Cancel();
        }

        /// <summary>
        /// Turns each slider into a fraction, Value divided by Maximum: for example, 75 with a
        /// Maximum of 100 gives 0.75. The detail loss values stay integers because they count
        /// smoothing passes. The result is a new object each call, so later slider moves do not
        /// alter a set already handed to a pass.
        /// </summary>
        public object GatherArguments()
        {
            ProcessArguments arguments = new ProcessArguments();
            arguments.m_StyleType = this.m_StyleType;
            arguments.m_Sepia1 = ((float) this.m_Sepia1.Value) / ((float) this.m_Sepia1.Maximum);
            arguments.m_DetailLoss1 = this.m_DetailLoss1.Value;
            arguments.m_ExposureContraction1 = ((float) this.m_ExposureContraction1.Value) / ((float) this.m_ExposureContraction1.Maximum);
            arguments.m_BlackPoint1 = ((float) this.m_BlackPoint1.Value) / ((float) this.m_BlackPoint1.Maximum);
            arguments.m_Noise1 = ((float) this.m_Noise1.Value) / ((float) this.m_Noise1.Maximum);
            arguments.m_EdgeFading1 = ((float) this.m_EdgeFading1.Value) / ((float) this.m_EdgeFading1.Maximum);
            arguments.m_Damage1 = ((float) this.m_Damage1.Value) / ((float) this.m_Damage1.Maximum);
            arguments.m_DetailLoss2 = this.m_DetailLoss2.Value;
            arguments.m_Saturation2 = ((float) this.m_Saturation2.Value) / ((float) this.m_Saturation2.Maximum);
            arguments.m_PaperTexture2 = ((float) this.m_PaperTexture2.Value) / ((float) this.m_PaperTexture2.Maximum);
            arguments.m_Noise2 = ((float) this.m_Noise2.Value) / ((float) this.m_Noise2.Maximum);
            arguments.m_EdgeFading2 = ((float) this.m_EdgeFading2.Value) / ((float) this.m_EdgeFading2.Maximum);
            arguments.m_Damage2 = ((float) this.m_Damage2.Value) / ((float) this.m_Damage2.Maximum);
            arguments.m_UseLuminance = ImaginaWorkspace.Instance.UseLuminanceForBrightness();
            arguments.m_UpdateBitmapResources = this.m_LastArguments.m_UpdateBitmapResources;
            return arguments;
        }

        /// <summary>
        /// Returns true without processing when the arguments equal the last pass and force is
        /// false. Otherwise it records the new set and queues the container overload through the
        /// processor.
        /// </summary>
        public bool ProcessImage(ImageProcessor processor, ScalingArguments scalingArguments, bool force)
        {
            ProcessArguments arguments = this.GatherArguments() as ProcessArguments;
            if (force || !arguments.SameAs(this.m_LastArguments))
            {
                this.m_LastArguments = arguments;
                // A changed set that did not come from picking a style means the sliders were
                // moved by hand, so no list entry is left selected.
                if (!this.m_LastUpdateNoiseType)
                {
                    this.m_NoiseTypes.SelectedItems.Clear();
                }
                this.m_LastUpdateNoiseType = false;
                return processor.Process(null, new ProcessImageDelegate(this.ProcessImage), arguments, scalingArguments);
            }
            return true;
        }

        /// <summary>
        /// Builds a preview by working on a copy of the source, limited to the visible rectangle.
        /// It returns true when there is no valid source to work on, and false when the copy is
        /// invalid or any step fails.
        /// </summary>
        public bool ProcessImage(ProcessImageContainer processImageContainer)
        {
            if ((processImageContainer.m_SourceBitmap != null) && processImageContainer.m_SourceBitmap.IsValid)
            {
                GeBitmap bitmap = null;
                // The copy is made while holding the source bitmap's lock, so code that locks the
                // same object cannot modify it during the copy.
                lock (processImageContainer.m_SourceBitmap)
                {
                    bitmap = new GeBitmap(processImageContainer.m_SourceBitmap);
                }
                if ((bitmap != null) && bitmap.IsValid)
                {
                    int left = -1;
                    int top = -1;
                    int right = -1;
                    int bottom = -1;
                    // The -1 values are replaced by GetVisiblePortion with the rectangle each
                    // following step is limited to.
                    this.m_ProcessingForm.GetVisiblePortion(ref left, ref top, ref right, ref bottom, true, bitmap);
                    ProcessArguments arguments = processImageContainer.m_ProcessingArguments as ProcessArguments;
                    float exposureShare = 0.5f;
                    float inputRange = (arguments.m_ExposureContraction1 * exposureShare) + (1f - exposureShare);
                    float inputMargin = (1f - inputRange) * 0.5f;
                    float blackPoint = arguments.m_BlackPoint1 * 0.25f;
                    if (arguments.m_StyleType < 3)
                    {
                        // Smoothing runs only when the preview scale is within 0.1 of 1: a scale
                        // of 0.95 smooths, while 0.5 skips detail loss entirely.
                        if (Math.Abs(this.m_ProcessingForm.Scale() - 1f) < 0.1f)
                        {
                            for (int j = 0; j < arguments.m_DetailLoss1; j++)
                            {
                                if (!bitmap.Smooth(1f, 0f, left, top, right, bottom))
                                {
                                    return false;
                                }
                            }
                        }
                        if (!bitmap.GreyScale(left, top, right, bottom))
                        {
                            return false;
                        }
                        if (!bitmap.Stretch((0.5f - (inputMargin * 0.7f)), inputRange, (blackPoint + ((1f - blackPoint) * 0.5f)), (1f - blackPoint), arguments.m_UseLuminance ? GeBitmap.GeColourAttribute.ATTRIBUTE_LUMINANCE : GeBitmap.GeColourAttribute.ATTRIBUTE_BRIGHTNESS, left, top, right, bottom))
                        {
                            return false;
                        }
                        if (!bitmap.AddNoise(arguments.m_Noise1, 0f, 1f / ((float) Math.Max(bitmap.Width, bitmap.Height)), m_RandomSeed, GeBitmap.GeNoiseType.NOISE_1800_TO_1950, arguments.m_EdgeFading1, left, top, right, bottom))
                        {
                            return false;
                        }
                        if (!bitmap.Sepia(arguments.m_Sepia1, left, top, right, bottom))
                        {
                            return false;
                        }
                    }
                    else
                    {
                        if (Math.Abs(this.m_ProcessingForm.Scale() - 1f) < 0.1f)
                        {
                            for (int j = 0; j < arguments.m_DetailLoss2; j++)
                            {
                                if (!bitmap.Smooth(1f, 0f, left, top, right, bottom))
                                {
                                    return false;
                                }
                            }
                        }
                        if (!bitmap.TemperatureSaturation(0f, (arguments.m_Saturation2 - 0.5f) * 2f, true, left, top, right, bottom))
                        {
                            return false;
                        }
                        if (!bitmap.AddNoise(arguments.m_Noise2, 0f, 1f / ((float) Math.Max(bitmap.Width, bitmap.Height)), m_RandomSeed, GeBitmap.GeNoiseType.NOISE_1960_TO_1980, arguments.m_EdgeFading2, left, top, right, bottom))
                        {
                            return false;
                        }
                        // Scales the texture by the ratio of the original width to the working
                        // width: an original 4000 pixels wide with a 1000-pixel preview gives 4.
                        if (!bitmap.PaperTexturise(arguments.m_PaperTexture2, ((float) this.m_ProcessingForm.OriginalBitmap().Width) / ((float) bitmap.Width), m_RandomSeed, left, top, right, bottom))
                        {
                            return false;
                        }
                    }
                    // Returns the processing form's result for the finished preview bitmap.
                    return this.m_ProcessingForm.UpdateProcessedBitmap(bitmap);
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// With nothing selected, it re-selects the stored style so the selection-change event runs
        /// OnStyleChanged. With the style already selected, re-adding its index would change
        /// nothing, so the handler is called directly; either way the preset values are reloaded.
        /// </summary>
        private void ResetClick(object sender, EventArgs e)
        {
            if (this.m_StyleType >= 0)
            {
                if (this.m_NoiseTypes.SelectedItems.Count == 0)
                {
                    this.m_NoiseTypes.SelectedIndices.Add(this.m_StyleType);
                }
                else
                {
                    this.OnStyleChanged(sender, e);
                }
            }
        }

        /// <summary>
        /// Returns at once when the selection is empty, for example after ProcessImage clears it.
        /// The preset assignments happen between BlockProperties and UnblockProperties, and then a
        /// single unforced preview is requested.
        /// </summary>
        private void OnStyleChanged(object sender, EventArgs e)
        {
            if (this.m_NoiseTypes.SelectedItems.Count != 0)
            {
                this.m_ProcessingForm.BlockProperties();
                this.m_StyleType = this.m_NoiseTypes.SelectedIndices[0];
                if (this.m_NoiseTypes.SelectedIndices[0] < 3)
                {
                    this.m_StyleProperties1.Visible = true;
                    this.m_StyleProperties2.Visible = false;
                }
                else if (this.m_NoiseTypes.SelectedIndices[0] >= 3)
                {
                    this.m_StyleProperties1.Visible = false;
                    this.m_StyleProperties2.Visible = true;
                }
                // Styles 0, 1 and 2 share the same presets, except that only style 0 sets Sepia to
                // 75; for the others it is 0.
                if (this.m_NoiseTypes.SelectedIndices[0] == 0)
                {
                    this.m_DetailLoss1.Value = 3;
                    this.m_ExposureContraction1.Value = 0x4b;
                    this.m_BlackPoint1.Value = 20;
                    this.m_Noise1.Value = 50;
                    this.m_EdgeFading1.Value = 50;
                    this.m_Damage1.Value = 50;
                    this.m_Sepia1.Value = 0x4b;
                }
                if (this.m_NoiseTypes.SelectedIndices[0] == 1)
                {
                    this.m_DetailLoss1.Value = 3;
                    this.m_ExposureContraction1.Value = 0x4b;
                    this.m_BlackPoint1.Value = 20;
                    this.m_Noise1.Value = 50;
                    this.m_EdgeFading1.Value = 50;
                    this.m_Damage1.Value = 50;
                    this.m_Sepia1.Value = 0;
                }
                if (this.m_NoiseTypes.SelectedIndices[0] == 2)
                {
                    this.m_DetailLoss1.Value = 3;
                    this.m_ExposureContraction1.Value = 0x4b;
                    this.m_BlackPoint1.Value = 20;
                    this.m_Noise1.Value = 50;
                    this.m_EdgeFading1.Value = 50;
                    this.m_Damage1.Value = 50;
                    this.m_Sepia1.Value = 0;
                }
                // Styles 3 to 6 differ only in saturation, paper texture, noise and edge fading.
                // For example, style 4 uses paper texture 50 with no noise or fading, and style 6
                // raises saturation to 50.
                if (this.m_NoiseTypes.SelectedIndices[0] == 3)
                {
                    this.m_DetailLoss2.Value = 2;
                    this.m_Saturation2.Value = 40;
                    this.m_PaperTexture2.Value = 0;
                    this.m_Noise2.Value = 50;
                    this.m_EdgeFading2.Value = 50;
                    this.m_Damage2.Value = 50;
                }
                if (this.m_NoiseTypes.SelectedIndices[0] == 4)
                {
                    this.m_DetailLoss2.Value = 2;
                    this.m_Saturation2.Value = 40;
                    this.m_PaperTexture2.Value = 50;
                    this.m_Noise2.Value = 0;
                    this.m_EdgeFading2.Value = 0;
                    this.m_Damage2.Value = 50;
                }
                if (this.m_NoiseTypes.SelectedIndices[0] == 5)
                {
                    this.m_DetailLoss2.Value = 2;
                    this.m_Saturation2.Value = 40;
                    this.m_PaperTexture2.Value = 0;
                    this.m_Noise2.Value = 50;
                    this.m_EdgeFading2.Value = 0;
                    this.m_Damage2.Value = 50;
                }
                if (this.m_NoiseTypes.SelectedIndices[0] == 6)
                {
                    this.m_DetailLoss2.Value = 2;
                    this.m_Saturation2.Value = 50;
                    this.m_PaperTexture2.Value = 0;
                    this.m_Noise2.Value = 50;
                    this.m_EdgeFading2.Value = 0;
                    this.m_Damage2.Value = 50;
                }
                this.m_ProcessingForm.UnblockProperties();
                // Keeps the list selection through the preview pass that these new slider values
                // trigger.
                this.m_LastUpdateNoiseType = true;
                this.m_ProcessingForm.ProcessImage(null, false);
            }
        }

        /// <summary>
        /// Normalised snapshot of the dialog settings, passed to the preview and background passes.
        /// Fields ending in 1 serve styles 0 to 2, and fields ending in 2 serve styles 3 and above.
        /// </summary>
        public class ProcessArguments
        {
            public int m_StyleType;
            public float m_Sepia1;
            public int m_DetailLoss1;
            public float m_Noise1;
            public float m_EdgeFading1;
            public float m_ExposureContraction1;
            public float m_BlackPoint1;
            public float m_Damage1;
            public int m_DetailLoss2;
            public float m_Noise2;
            public float m_EdgeFading2;
            public float m_Saturation2;
            public float m_PaperTexture2;
            public float m_Damage2;
            /// <summary>
            /// The default of true applies to the first GatherArguments call in the constructor,
            /// before the constructor's flag replaces it.
            /// </summary>
            public bool m_UpdateBitmapResources = true;
            public bool m_UseLuminance = false;

            /// <summary>
            /// Compares the style, all slider fields and the damage fields with exact float
            /// equality. Identical slider positions produce identical fractions, because both sides
            /// use the same division. m_UpdateBitmapResources and m_UseLuminance are not compared,
            /// so a change to either of them alone does not trigger an unforced pass.
            /// </summary>
            public bool SameAs(ImagePeriodStyle.ProcessArguments rhs)
            {
                return ((((((this.m_StyleType == rhs.m_StyleType) && (this.m_Sepia1 == rhs.m_Sepia1)) && ((this.m_DetailLoss1 == rhs.m_DetailLoss1) && (this.m_ExposureContraction1 == rhs.m_ExposureContraction1))) && (((this.m_BlackPoint1 == rhs.m_BlackPoint1) && (this.m_Noise1 == rhs.m_Noise1)) && (this.m_EdgeFading1 == rhs.m_EdgeFading1))) && ((((this.m_Damage1 == rhs.m_Damage1) && (this.m_DetailLoss2 == rhs.m_DetailLoss2)) && ((this.m_Noise2 == rhs.m_Noise2) && (this.m_EdgeFading2 == rhs.m_EdgeFading2))) && (this.m_Saturation2 == rhs.m_Saturation2))) && ((this.m_PaperTexture2 == rhs.m_PaperTexture2) && (this.m_Damage2 == rhs.m_Damage2)));
            }
        }
    }
}
