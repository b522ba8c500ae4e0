/*
 * Implements a dialog for developing a high-dynamic-range bitmap. The user picks one of four
 * exposure methods, an exposure range or adjustment, an exposure point and a gamma level, and the
 * processed bitmap is rebuilt from those settings. The constructor loads the bitmap if needed,
 * restores the last settings from the workspace persistent state, and hands this form,
 * ProcessImage and GatherArguments to a new ImageProcessingForm. Each control change is read by
 * GatherArguments; the three-argument ProcessImage reprocesses only when the arguments differ from
 * the last set, and its container overload exposes a copy of the source and applies gamma. OK
 * writes the settings back and, when Freeze Exposure is checked, runs BackgroundProcessImage to
 * expose the original bitmap.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using libimage.Managed;

using Alronor.Forms;

namespace Alronor.Forms
{
    public class ImageHDRDevelopment : ImageProcessingParentForm
    {
        #region constructor
        public ImageHDRDevelopment(GeBitmap bitmap, ImageRendering rendering, string fileName, bool fromMenu, 
            bool restoreOnCancel, bool updateBitmapResources)
        {
            //
            // Required Windows Form Designer support
            //
            InitializeComponent();
            DevComponents.DotNetBar.RibbonPredefinedColorSchemes.ApplyOffice2007ColorTable(this);
            ImageManipulation.SetupSuperTooltips(m_ToolTip, this);

            // A bitmap that is not yet valid is loaded from fileName here, wrapped in StartWorking
            // and FinishWorking.
            if (bitmap.IsValid == false)
            {
                ImageManipulation.StartWorking();
                bitmap.Load(fileName);
                ImageManipulation.FinishWorking();

                // The rendering needs exposure only when the loaded bitmap is high dynamic range
                // and the file named by rendering.m_WaitingFor is also a high-dynamic-range file.
                rendering.m_RequiresExposure = bitmap.IsHighDynamicRange && GeBitmap.IsFileHighDynamicRange(rendering.m_WaitingFor);
            }

            m_Rendering = rendering;

            m_FromMenu = fromMenu;
            m_RestoreOnCancel = restoreOnCancel;

            // set various defaults from the last known state
            m_Brightness = ImaginaWorkspace.Instance.PersistentState().m_ExposureAdjustment;

            // Setting the slider fires OnExposureRangeChanged. Manual is the designer default, so
            // the range is stored and the exposure point may be raised to it; the exposure point
            // is then overwritten on the next statement.
            m_Range = ImaginaWorkspace.Instance.PersistentState().m_ExposureRange;
            m_EMBrightness.Value = m_Range;

            m_ExposurePoint.Value = ImaginaWorkspace.Instance.PersistentState().m_ExposurePoint;

            // The stored gamma is an absolute power, and the slider encodes it symmetrically.
            // Values at or above 1 map to positive positions and their reciprocals map to negative
            // positions. With a Maximum of 100, a gamma of 2.2 gives round(1.2 / 1.5 * 100) = 80,
            // and 0.5 becomes 2 and gives -67. GatherArguments reverses this mapping.
            float fGELevel = ImaginaWorkspace.Instance.PersistentState().m_ExposureAbsoluteGamma;
            if (fGELevel >= 1.0f)
            {
                m_GELevel.Value = (int)Math.Round((fGELevel - 1.0f) / 1.5f * m_GELevel.Maximum);
            }
            else
            {
                fGELevel = (1.0f / fGELevel);
                m_GELevel.Value = -(int)Math.Round((fGELevel - 1.0f) / 1.5f * m_GELevel.Maximum);
            }

            // The freeze choice is remembered separately for the menu path and the on-load path;
            // m_OK_Click writes back to the same slot.
            if (fromMenu)
            {
                m_FreezeExposure.Checked = ImaginaWorkspace.Instance.PersistentState().m_ExposureFreeze;
            }
            else
            {
                m_FreezeExposure.Checked = ImaginaWorkspace.Instance.PersistentState().m_ExposureFreezeOnLoad;
            }

            // The persisted index uses the same numbering as OptionSelected. Any other value falls
            // back to Manual. Checking a radio fires OnExposureMethodChanged, which switches the
            // shared slider to the matching stored value.
            switch (ImaginaWorkspace.Instance.PersistentState().m_ExposureIndex)
            {
                case 1: m_EMNormalise.Checked = true; break;
                case 2: m_EMPhotoreceptorPhysiology.Checked = true; break;
                case 3: m_EMNonLinearMasking.Checked = true; break;
                default: m_EMNone.Checked = true; break;
            }
            m_DontAsk.Checked = ImaginaWorkspace.Instance.PersistentState().m_DontAskRaw;
            m_DontAskTemporarily.Checked = ImaginaWorkspace.Instance.PersistentState().m_DontAskTemporarilyRaw;

            // ProcessImage copies m_UpdateBitmapResources from m_LastArguments, so this flag is
            // set before the delegates are handed to the processing form.
            m_LastArguments = GatherArguments() as ProcessArguments;
            m_LastArguments.m_UpdateBitmapResources = updateBitmapResources;
            new ImageProcessingForm(this, false, bitmap, 
                new UpdateImageDelegate(ProcessImage), new ProcessArgumentsDelegate(GatherArguments), 
                false, true, true, false, rendering.CompositeOrientation());

            // The don't-ask boxes are only shown when the dialog appears on load. On load, the
            // title also names the file and Cancel reads Skip.
            if (fromMenu)
            {
                m_DontAsk.Visible = false;
                m_DontAskTemporarily.Visible = false;
            }
            else
            {
                Text += " for " + ImaginaWorkspace.FileNameOnly(fileName);
                m_Cancel.Text = "Skip";
            }
        }
        #endregion

        #region dispose
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only the designer container is disposed here. Every other resource is left to the
            // base class.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #endregion

        #region control management
        /// <summary>
        /// Returns the exposure method index: 0 Manual, 1 Normalise, 2 Photoreceptor Physiology, 3
        /// Non Linear Logarithm. This numbering is shared with the persisted m_ExposureIndex and
        /// with the switch in the container ProcessImage.
        /// </summary>
        private int OptionSelected()
        {
            if (m_EMNone.Checked) return 0;
            if (m_EMNormalise.Checked) return 1;
            if (m_EMPhotoreceptorPhysiology.Checked) return 2;
            if (m_EMNonLinearMasking.Checked) return 3;
            return -1; // never happens
        }
        #endregion

        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components;
        private DevComponents.DotNetBar.ButtonX m_OK;
        private DevComponents.DotNetBar.ButtonX m_Cancel;
        private System.Windows.Forms.PictureBox m_DestinationPreview;
        private System.Windows.Forms.ToolTip m_ToolTip;
        private DevComponents.DotNetBar.Controls.GroupPanel m_GammaCorrection;
        private DevComponents.DotNetBar.LabelX label1;
        private DevComponents.DotNetBar.Controls.Slider m_GELevel;
        private DevComponents.DotNetBar.LabelX label3;
        private DevComponents.DotNetBar.Controls.GroupPanel m_ExposureMethod;
        private DevComponents.DotNetBar.Controls.CheckBoxX m_EMNone;
        private DevComponents.DotNetBar.Controls.CheckBoxX m_EMNormalise;
        private DevComponents.DotNetBar.Controls.CheckBoxX m_EMNonLinearMasking;
        private DevComponents.DotNetBar.Controls.CheckBoxX m_EMPhotoreceptorPhysiology;
        private DevComponents.DotNetBar.Controls.CheckBoxX m_DontAskTemporarily;
        private DevComponents.DotNetBar.Controls.CheckBoxX m_DontAsk;
        private DevComponents.DotNetBar.ButtonX m_Reset;
        private DevComponents.DotNetBar.Controls.CheckBoxX m_FreezeExposure;
        private ImageRendering m_Rendering;
        private LinkLabel m_What;
        private LinkLabel m_How;
        private PictureBox m_WaitIcon;
        /// <summary>
        /// The m_EMBrightness slider has two roles. In Manual mode it edits the range, and in every
        /// other mode it edits the adjustment. These two fields keep each role's raw slider value
        /// across method switches.
        /// </summary>
        private int m_Brightness = 0;
        private int m_Range = 100;
        /// <summary>
        /// Holds the arguments of the most recent reprocess. ProcessImage compares new arguments
        /// against it to skip unchanged requests.
        /// </summary>
        private ProcessArguments m_LastArguments = new ProcessArguments();

        /// <summary>
        /// Carries the exposure settings to the processing code, with slider positions already
        /// converted to fractions and an absolute gamma.
        /// </summary>
        public class ProcessArguments
        {
            public int m_OptionSelected;
            public float m_Brightness;
            public float m_ExposurePoint;
            public float m_Gamma;
            public bool m_UpdateBitmapResources = true;

            /// <summary>
            /// Exact float comparison of the four exposure fields. m_UpdateBitmapResources is
            /// deliberately not compared, so toggling it alone never triggers a reprocess.
            /// </summary>
            public bool SameAs(ProcessArguments rhs)
            {
                return m_OptionSelected == rhs.m_OptionSelected &&
                       m_Brightness == rhs.m_Brightness &&
                       m_ExposurePoint == rhs.m_ExposurePoint &&
                       m_Gamma == rhs.m_Gamma;
            }
        }

        private bool m_FromMenu;
        private bool m_RestoreOnCancel;
		private DevComponents.DotNetBar.PanelEx m_HelpPanel;
		private DevComponents.DotNetBar.LabelX m_HelpText;
        private DevComponents.DotNetBar.Controls.Slider m_ExposurePoint;
        private DevComponents.DotNetBar.LabelX labelX5;
        private DevComponents.DotNetBar.LabelX labelX6;
        private DevComponents.DotNetBar.Controls.Slider m_EMBrightness;
        private DevComponents.DotNetBar.LabelX labelX3;
        private DevComponents.DotNetBar.LabelX labelX4;

        /// <summary>
        /// Builds the layout and wires the handlers. The m_GELevel slider runs from -100, the
        /// radios share the OnExposureMethodChanged handler, and the two sliders in the parameters
        /// group use the range and point handlers.
        /// </summary>
        private void InitializeComponent()
        {
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Alronor.Forms.ImageHDRDevelopment));
			this.m_OK = new DevComponents.DotNetBar.ButtonX();
			this.m_Cancel = new DevComponents.DotNetBar.ButtonX();
			this.m_DestinationPreview = new System.Windows.Forms.PictureBox();
			this.m_ToolTip = new System.Windows.Forms.ToolTip(this.components);
			this.m_GELevel = new DevComponents.DotNetBar.Controls.Slider();
			this.m_EMNone = new DevComponents.DotNetBar.Controls.CheckBoxX();
			this.m_EMNormalise = new DevComponents.DotNetBar.Controls.CheckBoxX();
			this.m_EMNonLinearMasking = new DevComponents.DotNetBar.Controls.CheckBoxX();
			this.m_EMPhotoreceptorPhysiology = new DevComponents.DotNetBar.Controls.CheckBoxX();
			this.m_Reset = new DevComponents.DotNetBar.ButtonX();
			this.m_FreezeExposure = new DevComponents.DotNetBar.Controls.CheckBoxX();
			this.m_ExposurePoint = new DevComponents.DotNetBar.Controls.Slider();
			this.m_EMBrightness = new DevComponents.DotNetBar.Controls.Slider();
			this.m_GammaCorrection = new DevComponents.DotNetBar.Controls.GroupPanel();
			this.labelX5 = new DevComponents.DotNetBar.LabelX();
			this.labelX6 = new DevComponents.DotNetBar.LabelX();
			this.labelX3 = new DevComponents.DotNetBar.LabelX();
			this.labelX4 = new DevComponents.DotNetBar.LabelX();
			this.label1 = new DevComponents.DotNetBar.LabelX();
			this.label3 = new DevComponents.DotNetBar.LabelX();
			this.m_ExposureMethod = new DevComponents.DotNetBar.Controls.GroupPanel();
			this.m_DontAskTemporarily = new DevComponents.DotNetBar.Controls.CheckBoxX();
			this.m_DontAsk = new DevComponents.DotNetBar.Controls.CheckBoxX();
			this.m_What = new System.Windows.Forms.LinkLabel();
			this.m_How = new System.Windows.Forms.LinkLabel();
			this.m_WaitIcon = new System.Windows.Forms.PictureBox();
			this.m_HelpPanel = new DevComponents.DotNetBar.PanelEx();
			this.m_HelpText = new DevComponents.DotNetBar.LabelX();
			((System.ComponentModel.ISupportInitialize)(this.m_DestinationPreview)).BeginInit();
			this.m_GammaCorrection.SuspendLayout();
			this.m_ExposureMethod.SuspendLayout();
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
			this.m_OK.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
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
			this.m_Cancel.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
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
			this.m_DestinationPreview.Size = new System.Drawing.Size(272, 290);
			this.m_DestinationPreview.TabIndex = 9;
			this.m_DestinationPreview.TabStop = false;
			// 
			// m_GELevel
			// 
			this.m_GELevel.BackColor = System.Drawing.Color.Transparent;
			// 
			// 
			// 
			this.m_GELevel.BackgroundStyle.Class = "";
			this.m_GELevel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.m_GELevel.FocusCuesEnabled = false;
			this.m_GELevel.LabelPosition = DevComponents.DotNetBar.eSliderLabelPosition.Right;
			this.m_GELevel.Location = new System.Drawing.Point(52, 88);
			this.m_GELevel.Minimum = -100;
			this.m_GELevel.Name = "m_GELevel";
			this.m_GELevel.Size = new System.Drawing.Size(176, 30);
			this.m_GELevel.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
			this.m_GELevel.TabIndex = 0;
			this.m_GELevel.Tag = "Power";
			this.m_GELevel.Text = "Gamma Level";
			this.m_ToolTip.SetToolTip(this.m_GELevel, "Adjust the gamma encoding level (leave at 1 for no gamma encoding, use 2.2 for st" +
                    "andard PC displays)");
			this.m_GELevel.Value = -100;
			this.m_GELevel.ValueChanged += new System.EventHandler(this.m_GELevel_ValueChanged);
			this.m_GELevel.MouseHover += new System.EventHandler(this.m_GammaCorrection_MouseHover);
			// 
			// m_EMNone
			// 
			this.m_EMNone.AutoSize = true;
			this.m_EMNone.BackColor = System.Drawing.Color.Transparent;
			// 
			// 
			// 
			this.m_EMNone.BackgroundStyle.Class = "";
			this.m_EMNone.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.m_EMNone.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.RadioButton;
			this.m_EMNone.Checked = true;
			this.m_EMNone.CheckState = System.Windows.Forms.CheckState.Checked;
			this.m_EMNone.CheckValue = "Y";
			this.m_EMNone.FocusCuesEnabled = false;
			this.m_EMNone.Location = new System.Drawing.Point(8, 8);
			this.m_EMNone.Name = "m_EMNone";
			this.m_EMNone.Size = new System.Drawing.Size(59, 15);
			this.m_EMNone.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
			this.m_EMNone.TabIndex = 0;
			this.m_EMNone.Text = "Manual";
			this.m_ToolTip.SetToolTip(this.m_EMNone, "Perform manual exposure on the image, just use colours in a linear scale");
			this.m_EMNone.MouseHover += new System.EventHandler(this.m_ExposureMethod_MouseHover);
			this.m_EMNone.CheckedChanged += new System.EventHandler(this.OnExposureMethodChanged);
			// 
			// m_EMNormalise
			// 
			this.m_EMNormalise.AutoSize = true;
			this.m_EMNormalise.BackColor = System.Drawing.Color.Transparent;
			// 
			// 
			// 
			this.m_EMNormalise.BackgroundStyle.Class = "";
			this.m_EMNormalise.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.m_EMNormalise.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.RadioButton;
			this.m_EMNormalise.FocusCuesEnabled = false;
			this.m_EMNormalise.Location = new System.Drawing.Point(8, 26);
			this.m_EMNormalise.Name = "m_EMNormalise";
			this.m_EMNormalise.Size = new System.Drawing.Size(72, 15);
			this.m_EMNormalise.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
			this.m_EMNormalise.TabIndex = 1;
			this.m_EMNormalise.Text = "Normalise";
			this.m_ToolTip.SetToolTip(this.m_EMNormalise, "Normalise the image to fit the entire range linearly into the screen range");
			this.m_EMNormalise.MouseHover += new System.EventHandler(this.m_ExposureMethod_MouseHover);
			this.m_EMNormalise.CheckedChanged += new System.EventHandler(this.OnExposureMethodChanged);
			// 
			// m_EMNonLinearMasking
			// 
			this.m_EMNonLinearMasking.AutoSize = true;
			this.m_EMNonLinearMasking.BackColor = System.Drawing.Color.Transparent;
			// 
			// 
			// 
			this.m_EMNonLinearMasking.BackgroundStyle.Class = "";
			this.m_EMNonLinearMasking.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.m_EMNonLinearMasking.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.RadioButton;
			this.m_EMNonLinearMasking.FocusCuesEnabled = false;
			this.m_EMNonLinearMasking.Location = new System.Drawing.Point(8, 63);
			this.m_EMNonLinearMasking.Name = "m_EMNonLinearMasking";
			this.m_EMNonLinearMasking.Size = new System.Drawing.Size(128, 15);
			this.m_EMNonLinearMasking.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
			this.m_EMNonLinearMasking.TabIndex = 3;
			this.m_EMNonLinearMasking.Text = "Non Linear Logarithm";
			this.m_ToolTip.SetToolTip(this.m_EMNonLinearMasking, "Use a logarithmic algorithm to map the range to the screen range");
			this.m_EMNonLinearMasking.MouseHover += new System.EventHandler(this.m_ExposureMethod_MouseHover);
			this.m_EMNonLinearMasking.CheckedChanged += new System.EventHandler(this.OnExposureMethodChanged);
			// 
			// m_EMPhotoreceptorPhysiology
			// 
			this.m_EMPhotoreceptorPhysiology.AutoSize = true;
			this.m_EMPhotoreceptorPhysiology.BackColor = System.Drawing.Color.Transparent;
			// 
			// 
			// 
			this.m_EMPhotoreceptorPhysiology.BackgroundStyle.Class = "";
			this.m_EMPhotoreceptorPhysiology.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.m_EMPhotoreceptorPhysiology.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.RadioButton;
			this.m_EMPhotoreceptorPhysiology.FocusCuesEnabled = false;
			this.m_EMPhotoreceptorPhysiology.Location = new System.Drawing.Point(8, 45);
			this.m_EMPhotoreceptorPhysiology.Name = "m_EMPhotoreceptorPhysiology";
			this.m_EMPhotoreceptorPhysiology.Size = new System.Drawing.Size(148, 15);
			this.m_EMPhotoreceptorPhysiology.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
			this.m_EMPhotoreceptorPhysiology.TabIndex = 2;
			this.m_EMPhotoreceptorPhysiology.Text = "Photoreceptor Physiology";
			this.m_ToolTip.SetToolTip(this.m_EMPhotoreceptorPhysiology, "Emulate the physiology of the human eye to produce a life-like image");
			this.m_EMPhotoreceptorPhysiology.MouseHover += new System.EventHandler(this.m_ExposureMethod_MouseHover);
			this.m_EMPhotoreceptorPhysiology.CheckedChanged += new System.EventHandler(this.OnExposureMethodChanged);
			// 
			// m_Reset
			// 
			this.m_Reset.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.m_Reset.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.m_Reset.FocusCuesEnabled = false;
			this.m_Reset.Location = new System.Drawing.Point(604, 72);
			this.m_Reset.Name = "m_Reset";
			this.m_Reset.Size = new System.Drawing.Size(96, 24);
			this.m_Reset.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
			this.m_Reset.TabIndex = 2;
			this.m_Reset.Text = "Reset";
			this.m_ToolTip.SetToolTip(this.m_Reset, "Reset adjustments back to default settings");
			this.m_Reset.Click += new System.EventHandler(this.m_Reset_Click);
			// 
			// m_FreezeExposure
			// 
			this.m_FreezeExposure.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.m_FreezeExposure.AutoSize = true;
			this.m_FreezeExposure.BackColor = System.Drawing.Color.Transparent;
			// 
			// 
			// 
			this.m_FreezeExposure.BackgroundStyle.Class = "";
			this.m_FreezeExposure.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.m_FreezeExposure.FocusCuesEnabled = false;
			this.m_FreezeExposure.Location = new System.Drawing.Point(304, 303);
			this.m_FreezeExposure.Name = "m_FreezeExposure";
			this.m_FreezeExposure.Size = new System.Drawing.Size(106, 15);
			this.m_FreezeExposure.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
			this.m_FreezeExposure.TabIndex = 23;
			this.m_FreezeExposure.Text = "Freeze Exposure";
			this.m_ToolTip.SetToolTip(this.m_FreezeExposure, "Freeze the exposure at this setting, converting it to intermediate dynamic range " +
                    "and allowing full editing");
			// 
			// m_ExposurePoint
			// 
			this.m_ExposurePoint.BackColor = System.Drawing.Color.Transparent;
			// 
			// 
			// 
			this.m_ExposurePoint.BackgroundStyle.Class = "";
			this.m_ExposurePoint.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.m_ExposurePoint.FocusCuesEnabled = false;
			this.m_ExposurePoint.LabelPosition = DevComponents.DotNetBar.eSliderLabelPosition.Right;
			this.m_ExposurePoint.Location = new System.Drawing.Point(52, 8);
			this.m_ExposurePoint.Name = "m_ExposurePoint";
			this.m_ExposurePoint.Size = new System.Drawing.Size(176, 30);
			this.m_ExposurePoint.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
			this.m_ExposurePoint.TabIndex = 19;
			this.m_ExposurePoint.Tag = "Exposure Point";
			this.m_ExposurePoint.Text = "Exposure Point";
			this.m_ToolTip.SetToolTip(this.m_ExposurePoint, "The exposure point of the image");
			this.m_ExposurePoint.Value = 0;
			this.m_ExposurePoint.ValueChanged += new System.EventHandler(this.OnExposurePointChanged);
			// 
			// m_EMBrightness
			// 
			this.m_EMBrightness.BackColor = System.Drawing.Color.Transparent;
			// 
			// 
			// 
			this.m_EMBrightness.BackgroundStyle.Class = "";
			this.m_EMBrightness.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.m_EMBrightness.FocusCuesEnabled = false;
			this.m_EMBrightness.LabelPosition = DevComponents.DotNetBar.eSliderLabelPosition.Right;
			this.m_EMBrightness.Location = new System.Drawing.Point(52, 48);
			this.m_EMBrightness.Name = "m_EMBrightness";
			this.m_EMBrightness.Size = new System.Drawing.Size(176, 30);
			this.m_EMBrightness.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
			this.m_EMBrightness.TabIndex = 16;
			this.m_EMBrightness.Tag = "Exposure Range";
			this.m_EMBrightness.Text = "Exposure Range";
			this.m_ToolTip.SetToolTip(this.m_EMBrightness, "The exposure range to give to the image");
			this.m_EMBrightness.Value = 0;
			this.m_EMBrightness.ValueChanged += new System.EventHandler(this.OnExposureRangeChanged);
			// 
			// m_GammaCorrection
			// 
			this.m_GammaCorrection.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			// 
			// 
			// 
			this.m_GammaCorrection.CanvasColor = System.Drawing.SystemColors.Control;
			this.m_GammaCorrection.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
			this.m_GammaCorrection.Controls.Add(this.m_ExposurePoint);
			this.m_GammaCorrection.Controls.Add(this.labelX5);
			this.m_GammaCorrection.Controls.Add(this.labelX6);
			this.m_GammaCorrection.Controls.Add(this.m_EMBrightness);
			this.m_GammaCorrection.Controls.Add(this.labelX3);
			this.m_GammaCorrection.Controls.Add(this.labelX4);
			this.m_GammaCorrection.Controls.Add(this.label1);
			this.m_GammaCorrection.Controls.Add(this.m_GELevel);
			this.m_GammaCorrection.Controls.Add(this.label3);
			this.m_GammaCorrection.Location = new System.Drawing.Point(304, 140);
			this.m_GammaCorrection.Name = "m_GammaCorrection";
			this.m_GammaCorrection.Size = new System.Drawing.Size(284, 147);
			// 
			// 
			// 
			this.m_GammaCorrection.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
			this.m_GammaCorrection.Style.BackColorGradientAngle = 90;
			this.m_GammaCorrection.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
			this.m_GammaCorrection.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
			this.m_GammaCorrection.Style.BorderBottomWidth = 1;
			this.m_GammaCorrection.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
			this.m_GammaCorrection.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
			this.m_GammaCorrection.Style.BorderLeftWidth = 1;
			this.m_GammaCorrection.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
			this.m_GammaCorrection.Style.BorderRightWidth = 1;
			this.m_GammaCorrection.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
			this.m_GammaCorrection.Style.BorderTopWidth = 1;
			this.m_GammaCorrection.Style.Class = "";
			this.m_GammaCorrection.Style.CornerDiameter = 4;
			this.m_GammaCorrection.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
			this.m_GammaCorrection.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
			this.m_GammaCorrection.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
			this.m_GammaCorrection.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
			// 
			// 
			// 
			this.m_GammaCorrection.StyleMouseDown.Class = "";
			this.m_GammaCorrection.StyleMouseDown.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			// 
			// 
			// 
			this.m_GammaCorrection.StyleMouseOver.Class = "";
			this.m_GammaCorrection.StyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.m_GammaCorrection.TabIndex = 20;
			this.m_GammaCorrection.Text = "Exposure Parameters";
			this.m_GammaCorrection.MouseHover += new System.EventHandler(this.m_GammaCorrection_MouseHover);
			// 
			// labelX5
			// 
			this.labelX5.BackColor = System.Drawing.Color.Transparent;
			// 
			// 
			// 
			this.labelX5.BackgroundStyle.Class = "";
			this.labelX5.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.labelX5.Location = new System.Drawing.Point(4, 60);
			this.labelX5.Name = "labelX5";
			this.labelX5.Size = new System.Drawing.Size(40, 14);
			this.labelX5.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
			this.labelX5.TabIndex = 18;
			this.labelX5.Text = "Low";
			this.labelX5.TextAlignment = System.Drawing.StringAlignment.Far;
			// 
			// labelX6
			// 
			this.labelX6.BackColor = System.Drawing.Color.Transparent;
			// 
			// 
			// 
			this.labelX6.BackgroundStyle.Class = "";
			this.labelX6.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.labelX6.Location = new System.Drawing.Point(236, 60);
			this.labelX6.Name = "labelX6";
			this.labelX6.Size = new System.Drawing.Size(40, 14);
			this.labelX6.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
			this.labelX6.TabIndex = 20;
			this.labelX6.Text = "High";
			// 
			// labelX3
			// 
			this.labelX3.BackColor = System.Drawing.Color.Transparent;
			// 
			// 
			// 
			this.labelX3.BackgroundStyle.Class = "";
			this.labelX3.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.labelX3.Location = new System.Drawing.Point(4, 20);
			this.labelX3.Name = "labelX3";
			this.labelX3.Size = new System.Drawing.Size(40, 14);
			this.labelX3.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
			this.labelX3.TabIndex = 15;
			this.labelX3.Text = "Low";
			this.labelX3.TextAlignment = System.Drawing.StringAlignment.Far;
			// 
			// labelX4
			// 
			this.labelX4.BackColor = System.Drawing.Color.Transparent;
			// 
			// 
			// 
			this.labelX4.BackgroundStyle.Class = "";
			this.labelX4.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.labelX4.Location = new System.Drawing.Point(236, 20);
			this.labelX4.Name = "labelX4";
			this.labelX4.Size = new System.Drawing.Size(40, 14);
			this.labelX4.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
			this.labelX4.TabIndex = 17;
			this.labelX4.Text = "High";
			// 
			// label1
			// 
			this.label1.BackColor = System.Drawing.Color.Transparent;
			// 
			// 
			// 
			this.label1.BackgroundStyle.Class = "";
			this.label1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.label1.Location = new System.Drawing.Point(4, 100);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(40, 14);
			this.label1.TabIndex = 11;
			this.label1.Text = "Low";
			this.label1.TextAlignment = System.Drawing.StringAlignment.Far;
			this.label1.MouseHover += new System.EventHandler(this.m_GammaCorrection_MouseHover);
			// 
			// label3
			// 
			this.label3.BackColor = System.Drawing.Color.Transparent;
			// 
			// 
			// 
			this.label3.BackgroundStyle.Class = "";
			this.label3.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.label3.Location = new System.Drawing.Point(236, 100);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(40, 14);
			this.label3.TabIndex = 13;
			this.label3.Text = "High";
			this.label3.MouseHover += new System.EventHandler(this.m_GammaCorrection_MouseHover);
			// 
			// m_ExposureMethod
			// 
			this.m_ExposureMethod.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			// 
			// 
			// 
			this.m_ExposureMethod.CanvasColor = System.Drawing.SystemColors.Control;
			this.m_ExposureMethod.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
			this.m_ExposureMethod.Controls.Add(this.m_EMNone);
			this.m_ExposureMethod.Controls.Add(this.m_EMNormalise);
			this.m_ExposureMethod.Controls.Add(this.m_EMNonLinearMasking);
			this.m_ExposureMethod.Controls.Add(this.m_EMPhotoreceptorPhysiology);
			this.m_ExposureMethod.Location = new System.Drawing.Point(304, 16);
			this.m_ExposureMethod.Name = "m_ExposureMethod";
			this.m_ExposureMethod.Size = new System.Drawing.Size(284, 108);
			// 
			// 
			// 
			this.m_ExposureMethod.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
			this.m_ExposureMethod.Style.BackColorGradientAngle = 90;
			this.m_ExposureMethod.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
			this.m_ExposureMethod.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
			this.m_ExposureMethod.Style.BorderBottomWidth = 1;
			this.m_ExposureMethod.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
			this.m_ExposureMethod.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
			this.m_ExposureMethod.Style.BorderLeftWidth = 1;
			this.m_ExposureMethod.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
			this.m_ExposureMethod.Style.BorderRightWidth = 1;
			this.m_ExposureMethod.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
			this.m_ExposureMethod.Style.BorderTopWidth = 1;
			this.m_ExposureMethod.Style.Class = "";
			this.m_ExposureMethod.Style.CornerDiameter = 4;
			this.m_ExposureMethod.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
			this.m_ExposureMethod.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
			this.m_ExposureMethod.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
			this.m_ExposureMethod.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
			// 
			// 
			// 
			this.m_ExposureMethod.StyleMouseDown.Class = "";
			this.m_ExposureMethod.StyleMouseDown.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			// 
			// 
			// 
			this.m_ExposureMethod.StyleMouseOver.Class = "";
			this.m_ExposureMethod.StyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.m_ExposureMethod.TabIndex = 19;
			this.m_ExposureMethod.Text = "Exposure Method";
			this.m_ExposureMethod.MouseHover += new System.EventHandler(this.m_ExposureMethod_MouseHover);
			// 
			// m_DontAskTemporarily
			// 
			this.m_DontAskTemporarily.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.m_DontAskTemporarily.AutoSize = true;
			this.m_DontAskTemporarily.BackColor = System.Drawing.Color.Transparent;
			// 
			// 
			// 
			this.m_DontAskTemporarily.BackgroundStyle.Class = "";
			this.m_DontAskTemporarily.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.m_DontAskTemporarily.FocusCuesEnabled = false;
			this.m_DontAskTemporarily.Location = new System.Drawing.Point(304, 343);
			this.m_DontAskTemporarily.Name = "m_DontAskTemporarily";
			this.m_DontAskTemporarily.Size = new System.Drawing.Size(145, 15);
			this.m_DontAskTemporarily.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
			this.m_DontAskTemporarily.TabIndex = 22;
			this.m_DontAskTemporarily.Text = "Don\'t Ask Again For Now";
			// 
			// m_DontAsk
			// 
			this.m_DontAsk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.m_DontAsk.AutoSize = true;
			this.m_DontAsk.BackColor = System.Drawing.Color.Transparent;
			// 
			// 
			// 
			this.m_DontAsk.BackgroundStyle.Class = "";
			this.m_DontAsk.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.m_DontAsk.FocusCuesEnabled = false;
			this.m_DontAsk.Location = new System.Drawing.Point(304, 323);
			this.m_DontAsk.Name = "m_DontAsk";
			this.m_DontAsk.Size = new System.Drawing.Size(147, 15);
			this.m_DontAsk.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
			this.m_DontAsk.TabIndex = 21;
			this.m_DontAsk.Text = "Don\'t Ask Again In Future";
			// 
			// m_What
			// 
			this.m_What.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.m_What.AutoSize = true;
			this.m_What.BackColor = System.Drawing.Color.Transparent;
			this.m_What.Location = new System.Drawing.Point(604, 108);
			this.m_What.Name = "m_What";
			this.m_What.Size = new System.Drawing.Size(93, 13);
			this.m_What.TabIndex = 24;
			this.m_What.TabStop = true;
			this.m_What.Text = "What is all of this?";
			// 
			// m_How
			// 
			this.m_How.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.m_How.AutoSize = true;
			this.m_How.BackColor = System.Drawing.Color.Transparent;
			this.m_How.Location = new System.Drawing.Point(604, 126);
			this.m_How.Name = "m_How";
			this.m_How.Size = new System.Drawing.Size(95, 13);
			this.m_How.TabIndex = 25;
			this.m_How.TabStop = true;
			this.m_How.Text = "How does it work?";
			// 
			// m_WaitIcon
			// 
			this.m_WaitIcon.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.m_WaitIcon.Image = global::Alronor.Properties.Resources.loader1;
			this.m_WaitIcon.Location = new System.Drawing.Point(668, 484);
			this.m_WaitIcon.Name = "m_WaitIcon";
			this.m_WaitIcon.Size = new System.Drawing.Size(32, 29);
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
			this.m_HelpPanel.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
			this.m_HelpPanel.Controls.Add(this.m_HelpText);
			this.m_HelpPanel.Location = new System.Drawing.Point(16, 352);
			this.m_HelpPanel.Name = "m_HelpPanel";
			this.m_HelpPanel.Size = new System.Drawing.Size(272, 156);
			// 
			// 
			// 
			this.m_HelpPanel.Style.Alignment = System.Drawing.StringAlignment.Center;
			this.m_HelpPanel.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
			this.m_HelpPanel.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
			this.m_HelpPanel.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
			this.m_HelpPanel.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
			this.m_HelpPanel.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
			this.m_HelpPanel.Style.GradientAngle = 90;
			this.m_HelpPanel.TabIndex = 33;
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
			this.m_HelpText.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
			this.m_HelpText.TabIndex = 11;
			this.m_HelpText.Text = resources.GetString("m_HelpText.Text");
			this.m_HelpText.TextLineAlignment = System.Drawing.StringAlignment.Near;
			this.m_HelpText.WordWrap = true;
			// 
			// ImageHDRDevelopment
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(714, 525);
			this.ControlBox = false;
			this.Controls.Add(this.m_HelpPanel);
			this.Controls.Add(this.m_WaitIcon);
			this.Controls.Add(this.m_How);
			this.Controls.Add(this.m_What);
			this.Controls.Add(this.m_FreezeExposure);
			this.Controls.Add(this.m_Reset);
			this.Controls.Add(this.m_DontAskTemporarily);
			this.Controls.Add(this.m_DontAsk);
			this.Controls.Add(this.m_GammaCorrection);
			this.Controls.Add(this.m_ExposureMethod);
			this.Controls.Add(this.m_DestinationPreview);
			this.Controls.Add(this.m_Cancel);
			this.Controls.Add(this.m_OK);
			this.DoubleBuffered = true;
			this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MinimizeBox = false;
			this.Name = "ImageExposure";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "High Dynamic Range Development";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ImageExposure_FormClosing);
			((System.ComponentModel.ISupportInitialize)(this.m_DestinationPreview)).EndInit();
			this.m_GammaCorrection.ResumeLayout(false);
			this.m_ExposureMethod.ResumeLayout(false);
			this.m_ExposureMethod.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_WaitIcon)).EndInit();
			this.m_HelpPanel.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

        }

        /// <summary>
        /// Persists the raw slider positions and the absolute gamma so the constructor can restore
        /// them next time.
        /// </summary>
        private void m_OK_Click(object sender, System.EventArgs e)
        {
            ProcessArguments arguments = GatherArguments() as ProcessArguments;

            // save these parameters for next time
            ImaginaWorkspace.Instance.PersistentState().m_ExposureIndex = arguments.m_OptionSelected;
            // m_Brightness and m_Range are saved rather than the slider itself, because the slider
            // only shows one of them at a time.
            ImaginaWorkspace.Instance.PersistentState().m_ExposureAdjustment = m_Brightness;
            ImaginaWorkspace.Instance.PersistentState().m_ExposureRange = m_Range;
            ImaginaWorkspace.Instance.PersistentState().m_ExposurePoint = m_ExposurePoint.Value;
            ImaginaWorkspace.Instance.PersistentState().m_ExposureAbsoluteGamma = arguments.m_Gamma;
            if (m_FromMenu)
            {
                ImaginaWorkspace.Instance.PersistentState().m_ExposureFreeze = m_FreezeExposure.Checked;
            }
            else
            {
                ImaginaWorkspace.Instance.PersistentState().m_ExposureFreezeOnLoad = m_FreezeExposure.Checked;
            }
            ImaginaWorkspace.Instance.PersistentState().m_DontAskRaw = m_DontAsk.Checked;
            ImaginaWorkspace.Instance.PersistentState().m_DontAskTemporarilyRaw = m_DontAskTemporarily.Checked;

            // With freeze checked, this form is passed as the argument of the static
            // BackgroundProcessImage delegate. Without freeze, no background work is requested.
            if (m_FreezeExposure.Checked)
            {
                m_ProcessingForm.OKClick(this, new BackgroundProcessImageDelegate(BackgroundProcessImage), null, false);
            }
            else
            {
                m_ProcessingForm.OKClick(null, null, null, false);
            }
        }

        /// <summary>
        /// Static adapter for the delegate. It casts the argument back to the dialog that
        /// m_OK_Click passed and runs its instance method.
        /// </summary>
        public static bool BackgroundProcessImage(GeBitmap bitmap, object baseArguments)
        {
            ImageHDRDevelopment arguments = baseArguments as ImageHDRDevelopment;
            return arguments.BackgroundProcessImage();
        }

        /// <summary>
        /// Runs only if freeze is checked. The user is asked to confirm unless the persistent
        /// don't-ask flag is set, and the dialog's answer for that flag is written back through
        /// ref. The method returns true whether or not the freeze happened.
        /// </summary>
        private bool BackgroundProcessImage()
        {
            if (m_FreezeExposure.Checked)
            {
                bool okToExpose = ImaginaWorkspace.Instance.PersistentState().m_DontAskFreezeExposure;
                if (okToExpose == false)
                {
                    QuestionYesNo question = new QuestionYesNo("Freeze Exposure", 
                        "This will freeze the exposure of the image and reduce the range of the colours that are then "
                        + "available; down from a large range to a normalised range that can be edited properly.\r\n\r\n"
                        + "Are you sure that this is what you want to do?", 
                        ImaginaWorkspace.Instance.PersistentState().m_DontAskFreezeExposure, 
                        ImaginaWorkspace.Instance.PersistentState().m_DontAskFreezeExposure, false);
                    okToExpose = (question.ShowDialog() == DialogResult.Yes);
                    question.Result(ref ImaginaWorkspace.Instance.PersistentState().m_DontAskFreezeExposure,
                                    ref ImaginaWorkspace.Instance.PersistentState().m_DontAskFreezeExposure);
                }

                if (okToExpose)
                {
                    ImageManipulation.StartWorking();
                    // The freeze goes ahead only if an undo point titled Freeze Exposure can be
                    // saved.
                    if (ImaginaWorkspace.Instance.SaveToUndo("Freeze Exposure"))
                    {
                        // expose the image 

                        // this updates the original bitmap that was loaded with the new values
                        if (ImageTexture.ExposeBitmap(m_ProcessingForm.OriginalBitmap(), true, false, false) == false)
                        {
                            ImaginaWorkspace.GeneralError();
                        }
                        else
                        {
                            // Once the original bitmap has been exposed, the rendering no longer
                            // needs exposure. Its exposure point and range are reset to 0.5 and
                            // 1.0.
                            m_Rendering.m_RequiresExposure = false;
                            m_Rendering.Bitmap.ExposurePoint = 0.5f;
                            m_Rendering.Bitmap.ExposureRange = 1.0f;
                        }
                    }
                    ImageManipulation.FinishWorking();
                }
                else
                {
                    // don't freeze on load anyway
                    ImaginaWorkspace.Instance.PersistentState().m_ExposureFreezeOnLoad = false;
                }
            }

            return true;
        }

		#endregion

        #region processing
        /// <summary>
        /// Turns the slider positions into fractions of each slider's Maximum. For example, with a
        /// Maximum of 100, a position of 50 gives 0.5.
        /// </summary>
        public object GatherArguments()
        {
            ProcessArguments arguments = new ProcessArguments();

            arguments.m_OptionSelected = OptionSelected();
            arguments.m_Brightness = (float)m_EMBrightness.Value / (float)m_EMBrightness.Maximum;
            arguments.m_ExposurePoint = (float)m_ExposurePoint.Value / (float)m_ExposurePoint.Maximum;

            arguments.m_Gamma = (float)m_GELevel.Value / (float)m_GELevel.Maximum;
            // Positive positions give gammas from 1 to 2.5, and negative positions give their
            // reciprocals. With a Maximum of 100, +80 gives 1 + 0.8 * 1.5 = 2.2, and -67 gives 1 /
            // (1 + 1.005) ≈ 0.499. A position of 0 gives exactly 1.
            if (m_GELevel.Value > 0)
            {
                arguments.m_Gamma = 1.0f + ((float)m_GELevel.Value / (float)m_GELevel.Maximum * 1.5f);
            }
            else
            {
                arguments.m_Gamma = 1.0f / (1.0f + ((float)m_GELevel.Value / (float)m_GELevel.Maximum * -1.5f));
            }
            // Values within 0.01 of 1 are snapped to exactly 1.
            if (Math.Abs(arguments.m_Gamma - 1.0f) < 0.01f)
            {
                arguments.m_Gamma = 1.0f;
            }

            return arguments;
        }

        #region control processing
        /// <summary>
        /// Reads the current controls but keeps the update-resources flag from the previous
        /// request. Processing runs when force is set or any exposure field changed.
        /// m_LastArguments is replaced before processing, so a failed run is not retried unless
        /// forced.
        /// </summary>
        public bool ProcessImage(ImageProcessor processor, ScalingArguments scalingArguments, bool force)
        {
            ProcessArguments arguments = GatherArguments() as ProcessArguments;
            arguments.m_UpdateBitmapResources = m_LastArguments.m_UpdateBitmapResources;
            if (force || arguments.SameAs(m_LastArguments) == false)
            {
                m_LastArguments = arguments;
                if (processor.Process(null, new ProcessImageDelegate(ProcessImage), arguments, scalingArguments) == false)
                {
                    return false;
                }
            }
            return true;
        }
        #endregion

        #region background processing
        /// <summary>
        /// Runs with the container's arguments rather than the controls. A missing source or an
        /// invalid source counts as success with nothing to do. Only a failed copy, exposure, gamma
        /// step or update returns false.
        /// </summary>
        public bool ProcessImage(ProcessImageContainer processImageContainer)
        {
            if (processImageContainer.m_SourceBitmap == null) return true;

            if (processImageContainer.m_SourceBitmap.IsValid)
            {
                GeBitmap destination = null;

                // The source is locked only while it is copied; the exposure then works on the
                // private copy.
                lock (processImageContainer.m_SourceBitmap)
                {
                    destination = new GeBitmap(processImageContainer.m_SourceBitmap);
                }

                if (destination != null && destination.IsValid)
                {
                    ProcessArguments parameters = processImageContainer.m_ProcessingArguments as ProcessArguments;

                    // expose it
                    bool result = true;
                    // Each case calls Expose with the same arguments apart from the method,
                    // producing 32-bit RGBA with the masks shown. An index outside 0 to 3 matches
                    // no case, so result stays true and only gamma is applied.
                    switch (parameters.m_OptionSelected)
                    {
                        case 0:
                            result = destination.Expose(GeBitmap.GeExposureMethod.EXPOSURE_CLAMP, 
                                                        parameters.m_Brightness, 
                                                        parameters.m_ExposurePoint,
                                                        0, 0, false, GeBitmap.GePixelFormat.PIXEL_FORMAT_RGBA, 
                                                        32, 0x00ff0000, 0x0000ff00, 0x000000ff, 0xff000000);
                            break;
                        case 1:
                            result = destination.Expose(GeBitmap.GeExposureMethod.EXPOSURE_NORMALISE, 
                                                        parameters.m_Brightness, 
                                                        parameters.m_ExposurePoint,
                                                        0, 0, false, GeBitmap.GePixelFormat.PIXEL_FORMAT_RGBA,
                                                        32, 0x00ff0000, 0x0000ff00, 0x000000ff, 0xff000000);
                            break;
                        case 2:
                            result = destination.Expose(GeBitmap.GeExposureMethod.EXPOSURE_PHOTORECEPTOR_PHYSIOLOGY, 
                                                        parameters.m_Brightness, 
                                                        parameters.m_ExposurePoint,
                                                        0, 0, false, GeBitmap.GePixelFormat.PIXEL_FORMAT_RGBA, 
                                                        32, 0x00ff0000, 0x0000ff00, 0x000000ff, 0xff000000);
                            break;
                        case 3:
                            result = destination.Expose(GeBitmap.GeExposureMethod.EXPOSURE_NON_LINEAR_MASK, 
                                                        parameters.m_Brightness, 
                                                        parameters.m_ExposurePoint,  
                                                        0, 0, false, GeBitmap.GePixelFormat.PIXEL_FORMAT_RGBA, 
                                                        32, 0x00ff0000, 0x0000ff00, 0x000000ff, 0xff000000);
                            break;
                    }

                    if (result)
                    {
                        // GatherArguments never produces 0, so gamma is applied on every normal
                        // run, including a gamma of exactly 1.
                        if (parameters.m_Gamma != 0.0f)
                        {
                            result = destination.Gamma(parameters.m_Gamma, 0.25f);
                        }
                        if (result)
                        {
                            // The result of the run is whatever UpdateProcessedBitmap returns for
                            // the exposed copy.
                            return m_ProcessingForm.UpdateProcessedBitmap(destination);
                        }
                    }
                }

                return false;
            }

            return true;
        }
        #endregion
        #endregion

        #region superview stuff

        /// <summary>
        /// Forces a reprocess when a check box becomes checked. The uncheck event from the radio
        /// being cleared is ignored, so one switch triggers one run.
        /// </summary>
        private void ChangeExposure(object sender, System.EventArgs e)
        {
            DevComponents.DotNetBar.Controls.CheckBoxX check = sender as DevComponents.DotNetBar.Controls.CheckBoxX;
            if (check != null && check.Checked == true && m_ProcessingForm != null)
            {
                m_ProcessingForm.ProcessImage(null, true);
            }
        }

        /// <summary>
        /// Updates the slider caption with the power from the same mapping as GatherArguments, plus
        /// its reciprocal. For example, position 80 with a Maximum of 100 reads "Power 2.20 (0.45
        /// correction)".
        /// </summary>
        private void m_GELevel_ValueChanged(object sender, System.EventArgs e)
        {
            float power = 1.0f;
            if (m_GELevel.Value != 0)
            {
                if (m_GELevel.Value > 0)
                {
                    power = 1.0f + (float)m_GELevel.Value / (float)m_GELevel.Maximum * 1.5f;
                }
                else
                {
                    power = 1.0f / (1.0f + (float)m_GELevel.Value / (float)m_GELevel.Maximum * -1.5f);
                }
            }
            m_GELevel.Text = "Power " + power.ToString("F02") + " (" + (1.0f / power).ToString("F02") + " correction)";
        }

        /// <summary>
        /// Hovering over the method group or any method radio replaces the help panel text with
        /// guidance on choosing a method.
        /// </summary>
        private void m_ExposureMethod_MouseHover(object sender, System.EventArgs e)
        {
            m_HelpText.Text = "For raw images that are stored in high-dynamic-range, some special exposure control "
                + "can sometimes be required. Almost all cameras currently available will not require any kind of "
                + "exposure and you can therefore set the exposure method to none. For images shot with specialist "
                + "equipmment you can choose an alternative exposure method here, and photoreceptor physiology is "
                + "often the best in this case. You can then alter the brightness to fine-tune the exposure results.";
        }

        /// <summary>
        /// Hovering over the gamma slider, its labels or the parameters group shows guidance on
        /// gamma encoding.
        /// </summary>
        private void m_GammaCorrection_MouseHover(object sender, System.EventArgs e)
        {
            m_HelpText.Text = "Most high-dynamic-range images are stored with a linear scale. This linear scale "
                + "will need to be adjusted to compensate for the scale of the equipment on which it will eventually "
				+ "be rendered. For instance, you will usually want to encode your images with a gamma level of "
                + "2.2 in order to compensate for the gamma level that most PC monitors exhibit (in general this will "
                + "be 2.2 for CRT monitors and 2.5 for LCD monitors). In some cases though you will want your image "
                + "to retain a linear colour scale to fit in with your workflow method, in which case you should "
                + "choose a gamma level of 1.";
        }

        #endregion

        /// <summary>
        /// BlockProperties and UnblockProperties bracket the control changes, and a single
        /// ProcessImage call follows.
        /// </summary>
        private void m_Reset_Click(object sender, System.EventArgs e)
        {
            m_ProcessingForm.BlockProperties();

            // Photoreceptor Physiology is checked first so the slider is already in its adjustment
            // role. The value set next is then stored in m_Brightness, and the new m_Range of 50
            // is kept for Manual mode.
            m_EMPhotoreceptorPhysiology.Checked = true;
            m_Brightness = 0;
            m_Range = 50;
            m_EMBrightness.Value = m_Brightness;
            m_ExposurePoint.Value = 50;
            m_GELevel.Value = 0;

            m_ProcessingForm.UnblockProperties();
            m_ProcessingForm.ProcessImage(null, false);
        }

        /// <summary>
        /// Drops the reference to the rendering when the dialog closes.
        /// </summary>
        private void ImageExposure_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            m_Rendering = null;
        }

        /// <summary>
        /// The exposure point is only editable in Manual mode. The shared slider's caption changes
        /// and it reloads the value stored for the new role.
        /// </summary>
        private void OnExposureMethodChanged(object sender, System.EventArgs e)
        {
            m_ExposurePoint.Enabled = m_EMNone.Checked;
            if (m_EMNormalise.Checked || m_EMPhotoreceptorPhysiology.Checked || m_EMNonLinearMasking.Checked)
            {
                m_EMBrightness.Text = "Exposure Adjustment";
                m_EMBrightness.Value = m_Brightness;
            }
            else
            {
                m_EMBrightness.Text = "Exposure Range";
                m_EMBrightness.Value = m_Range;
            }
        }

        /// <summary>
        /// Stores the slider value in the field for the current role. In Manual mode the exposure
        /// point is kept at or above the range; for example, a range of 60 with a point of 40
        /// raises the point to 60.
        /// </summary>
        private void OnExposureRangeChanged(object sender, System.EventArgs e)
        {
            if (m_EMNormalise.Checked || m_EMPhotoreceptorPhysiology.Checked || m_EMNonLinearMasking.Checked)
            {
                m_Brightness = m_EMBrightness.Value;
            }
            else
            {
                m_Range = m_EMBrightness.Value;
                if (m_ExposurePoint.Value < m_Range)
                {
                    m_ExposurePoint.Value = m_Range;
                }
            }
        }

        /// <summary>
        /// The counterpart of OnExposureRangeChanged. In Manual mode, lowering the point below the
        /// range pulls the range down with it, so the range never exceeds the point.
        /// </summary>
        private void OnExposurePointChanged(object sender, System.EventArgs e)
        {
            if (m_EMNone.Checked && m_EMBrightness.Value > m_ExposurePoint.Value)
            {
                m_EMBrightness.Value = m_ExposurePoint.Value;
                m_Range = m_EMBrightness.Value;
            }
        }
    }
}
