/*
 * Lets the user remap the brightness of an image through an input brightness range, an output
 * range and a tone curve, previewing the result on the visible part of the image and applying it
 * to the whole bitmap on OK. The constructor restores settings from the workspace's persistent
 * state, hands ProcessImage and GatherArguments to a new ImageProcessingForm, and defers bitmap
 * setup to the Load event. Control handlers edit shared fields (the four range floats,
 * m_BandCurvePoints and the user point list), then call m_ProcessingForm.ProcessImage. That call
 * snapshots the settings with GatherArguments and reprocesses only when they differ from
 * m_LastArguments. Redrawing the input strip always redraws the output strip. A successful preview
 * redraws the curve, and OK writes the settings back and passes them to the static
 * BackgroundProcessImage.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace Alronor.Forms
{
    public partial class ImageCurveTransformations : ImageProcessingParentForm
    {
        const float m_MaxGamma = 3.5f;
        /// <summary>
        /// Pixel distance within which the mouse counts as being on a range boundary. With the
        /// start boundary at column 52, a mouse at column 58 is 6 away, which is under 8, so the
        /// strip shows the split cursor and a drag would move that boundary.
        /// </summary>
        const int m_RangeSlack = 8;
        /// <summary>
        /// Length of the default curve arrays, and the number of points the S-curve preset
        /// generates.
        /// </summary>
        const int m_NumCurvePoints = 10;
        /// <summary>
        /// Capacity of m_UserBandCurvePoints. A click that finds no nearby point is ignored once
        /// this many points exist.
        /// </summary>
        public const int m_MaxUserCurvePoints = 12;

        /// <summary>
        /// Count of valid entries at the front of m_UserBandCurvePoints. CurveEffectChanged sets it
        /// to zero whenever the preset is not custom.
        /// </summary>
        int m_NumUserBandCurvePoints;
        /// <summary>
        /// Editable points of the custom curve, kept sorted by X by SortUserCurvePoints. Slots at
        /// or beyond m_NumUserBandCurvePoints hold stale data and are only used as spare room for a
        /// new point.
        /// </summary>
        Microsoft.DirectX.Vector2[] m_UserBandCurvePoints = new Microsoft.DirectX.Vector2[m_MaxUserCurvePoints];
        /// <summary>
        /// The curve that is drawn, copied into ProcessArguments and saved on OK. Handlers replace
        /// the whole array rather than editing it. Its length varies: 5 for most presets,
        /// m_NumCurvePoints for the S-curve, the user point count for custom, or the saved count
        /// after construction.
        /// </summary>
        Microsoft.DirectX.Vector2[] m_BandCurvePoints = new Microsoft.DirectX.Vector2[m_NumCurvePoints];
        /// <summary>
        /// Index of the highlighted or dragged point, or -1 when the mouse is over no point.
        /// SetupCurveBitmap compares it against indices into m_BandCurvePoints, and the drag code
        /// uses it as an index into m_UserBandCurvePoints, which is valid because both arrays are
        /// kept in the same order.
        /// </summary>
        int m_CurUserBandCurvePoint;
        /// <summary>
        /// Becomes false while a dragged point is temporarily removed because the mouse has left
        /// the curve bitmap. It turns true again when the point is re-added.
        /// </summary>
        bool m_CurUserBandCurvePointVisible = true;
        /// <summary>
        /// True when the dragged point is the first or last one. Those points are never removed by
        /// dragging outside the bitmap, and their X stays pinned to 0 or 1.
        /// </summary>
        bool m_CurUserBandCurvePointEnd = false;

        private DevComponents.DotNetBar.Controls.GroupPanel m_InputBrightness;
        private PictureBox m_InputBitmap;
        private DevComponents.DotNetBar.Controls.GroupPanel m_OutputBrightness;
        private PictureBox m_OutputBitmap;
        private DevComponents.DotNetBar.Controls.GroupPanel groupBox2;
        private PictureBox m_CurveBitmap;
        private DevComponents.DotNetBar.LabelX label15;
        private DevComponents.DotNetBar.Controls.ComboBoxEx m_ApplyTo;
        private DevComponents.DotNetBar.LabelX label14;
        private DevComponents.DotNetBar.Controls.ComboBoxEx m_CurveEffect;
        private DevComponents.DotNetBar.Controls.CheckBoxX m_DarkToLight;

        private libimage.Managed.GeBitmap m_BlackArrow;
        private libimage.Managed.GeBitmap m_WhiteArrow;
        private libimage.Managed.GeBitmap m_HistogramBitmap;
        private libimage.Managed.GeBitmap m_OutputHistogramBitmap;
        private libimage.Managed.GeBitmap m_InputSelectedBitmap;
        private libimage.Managed.GeBitmap m_OutputScaleSelectedBitmap;
        private libimage.Managed.GeBitmap m_CurveDisplayBitmap;
        private DevComponents.DotNetBar.Controls.Slider m_EffectMagnitude;
        private DevComponents.DotNetBar.LabelX m_EMLabel3;
        private DevComponents.DotNetBar.LabelX m_EMLabel1;
        private DevComponents.DotNetBar.Controls.CheckBoxX m_StretchDark;

        /// <summary>
        /// True from a mouse-down on the curve until mouse-up or mouse-leave. While true, mouse
        /// moves reshape the curve instead of only highlighting points.
        /// </summary>
        bool m_DraggingPoint = false;
        System.Drawing.Point m_DraggingPointCoords;

        /// <summary>
        /// Range-drag state shared by the input and output strips. m_SettingRangeEnd is 0 while the
        /// start boundary is being moved and 1 for the end boundary. Min and Max are the boundary
        /// columns in strip pixels.
        /// </summary>
        bool m_SettingInputRange = false;
        bool m_SettingOutputRange = false;
        int m_SettingRangeEnd;
        int m_SettingRangeMin;
        int m_SettingRangeMax;

        /// <summary>
        /// While true, DoEffectScaleChanged does nothing. The constructor clears it before
        /// restoring saved values, so setting the effect combo and the slider there already
        /// regenerates preset curves.
        /// </summary>
        bool Constructing = true;

        /// <summary>
        /// Normalised 0..1 brightness ranges. They are persisted as a centre position plus a width
        /// and rebuilt from those on construction.
        /// </summary>
        float m_InputRangeStart;
        float m_InputRangeEnd = 1.0f;
        float m_OutputRangeStart;
        float m_OutputRangeEnd = 1.0f;
        private DevComponents.DotNetBar.LabelX label4;
        /// <summary>
        /// Heights in pixels of the gradient scale row and the arrow row drawn under each
        /// histogram. m_HistogramFooter adds a one-pixel separator above each of them.
        /// </summary>
        int m_ScaleHeight;
        int m_ArrowHeight;
        private DevComponents.DotNetBar.Controls.CheckBoxX m_StretchLight;
        int m_HistogramFooter;

        /// <summary>
        /// Read once when the form is created and used by the preview path. BackgroundProcessImage
        /// instead uses the flag captured in the arguments, which GatherArguments rereads from the
        /// workspace.
        /// </summary>
        public bool m_UseLuminance = ImaginaWorkspace.Instance.UseLuminanceForBrightness();

        /// <summary>
        /// Load handler. It runs after the controls have their client sizes, which every working
        /// bitmap here is sized from.
        /// </summary>
        private void SetupBitmaps(object sender, EventArgs e)
        {
            m_BlackArrow = new libimage.Managed.GeBitmap(ImaginaWorkspace.Instance.Bitmap("black arrow.tga"));
            m_WhiteArrow = new libimage.Managed.GeBitmap(ImaginaWorkspace.Instance.Bitmap("white arrow.tga"));
            // The black arrow image sets both the scale and arrow row heights. With 8-pixel arrows
            // the footer is 1 + 8 + 1 + 8 = 18 rows, so a 57-row client area leaves 39 rows for
            // the histogram bars.
            m_ArrowHeight = m_ScaleHeight = m_BlackArrow.Height;
            m_HistogramFooter = 1 + m_ScaleHeight + 1 + m_ArrowHeight;

            m_HistogramBitmap = new libimage.Managed.GeBitmap();
            m_HistogramBitmap.Create(libimage.Managed.GeBitmap.GePixelFormat.PIXEL_FORMAT_RGBA, 32, m_InputBitmap.ClientSize.Width, m_InputBitmap.ClientSize.Height - m_HistogramFooter);
            m_InputSelectedBitmap = new libimage.Managed.GeBitmap();
            m_InputSelectedBitmap.Create(libimage.Managed.GeBitmap.GePixelFormat.PIXEL_FORMAT_RGBA, 32, m_InputBitmap.ClientSize.Width, m_InputBitmap.ClientSize.Height);
            // One histogram bucket per column of the histogram bitmap, so bucket i is drawn in
            // column i. AutomaticallyClampInput converts a bucket index to a range value by
            // dividing by this length.
            m_Histogram = new float[m_HistogramBitmap.Width];
            // Without an original bitmap the histogram stays all zeros and no bars are drawn.
            if (m_ProcessingForm.OriginalBitmap() != null)
            {
                m_ProcessingForm.OriginalBitmap().Histogram(m_Histogram, false, m_UseLuminance ? libimage.Managed.GeBitmap.GeColourAttribute.ATTRIBUTE_LUMINANCE : libimage.Managed.GeBitmap.GeColourAttribute.ATTRIBUTE_BRIGHTNESS);
                m_HistogramBitmap.FromHistogram(m_Histogram);
            }
            // .NET bitmaps that the Preview calls copy into. The PictureBoxes show these, and the
            // Ge bitmaps are the working copies.
            m_InputBitmap.Image = new Bitmap(m_InputBitmap.ClientSize.Width, m_InputBitmap.ClientSize.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);

            m_OutputScaleSelectedBitmap = new libimage.Managed.GeBitmap();
            m_OutputScaleSelectedBitmap.Create(libimage.Managed.GeBitmap.GePixelFormat.PIXEL_FORMAT_RGBA, 32, m_OutputBitmap.ClientSize.Width, m_OutputBitmap.ClientSize.Height);
            m_OutputBitmap.Image = new Bitmap(m_OutputBitmap.ClientSize.Width, m_OutputBitmap.ClientSize.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);

            m_CurveDisplayBitmap = new libimage.Managed.GeBitmap();
            m_CurveDisplayBitmap.Create(libimage.Managed.GeBitmap.GePixelFormat.PIXEL_FORMAT_RGBA, 32, m_CurveBitmap.ClientSize.Width, m_CurveBitmap.ClientSize.Height);
            m_CurveBitmap.Image = new Bitmap(m_CurveBitmap.ClientSize.Width, m_CurveBitmap.ClientSize.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);

            // Order matters here. Clamping needs m_Histogram and draws both range strips.
            // DoEffectScaleChanged then rebuilds a preset curve from the restored slider value and
            // leaves custom curves alone. Only after that is the curve bitmap drawn.
            AutomaticallyClampInput();
            DoEffectScaleChanged(null, new EventArgs());

            SetupCurveBitmap();
        }

        /// <summary>
        /// Null until Load runs. AutomaticallyClampInput skips both clamping and drawing while it
        /// is null.
        /// </summary>
        float[] m_Histogram;

        /// <summary>
        /// Controls kept in this part of the class, next to the fields their handlers use.
        /// </summary>
        DevComponents.DotNetBar.PanelEx m_HelpPanel;
        private DevComponents.DotNetBar.LabelX m_HelpText;
        private LinkLabel m_How;
        private LinkLabel m_What;
        private PictureBox m_WaitIcon;

        /// <summary>
        /// Snapshot of every setting a processing pass needs. It is passed to both the preview and
        /// the background path, and compared with SameAs to skip reprocessing when nothing has
        /// changed.
        /// </summary>
        public class ProcessArguments
        {
            public int m_CurveEffect;
            public int m_ApplyTo;
            public float m_InputRangeStart;
            public float m_InputRangeEnd;
            public float m_OutputRangeStart;
            public float m_OutputRangeEnd;
            public bool m_DarkToLight;
            public bool m_UseLuminance;

            /// <summary>
            /// Whether BackgroundProcessImage calls UpdateBitmapResources after success. The
            /// constructor sets it, and GatherArguments carries it forward from m_LastArguments.
            /// </summary>
            public bool m_UpdateBitmapResources = true;

            public Microsoft.DirectX.Vector2[] m_BandCurvePoints = new Microsoft.DirectX.Vector2[m_NumCurvePoints];

            /// <summary>
            /// Compares every setting except m_UseLuminance and m_UpdateBitmapResources. Floats use
            /// exact equality, and curve arrays are compared by length and then point by point. For
            /// example, identical ranges with a 5-point curve against a 10-point curve return false
            /// at the length check.
            /// </summary>
            public bool SameAs(ProcessArguments rhs)
            {
                if ((m_CurveEffect == rhs.m_CurveEffect) &&
                    (m_ApplyTo == rhs.m_ApplyTo) &&
                    (m_InputRangeStart == rhs.m_InputRangeStart) &&
                    (m_InputRangeEnd == rhs.m_InputRangeEnd) &&
                    (m_OutputRangeStart == rhs.m_OutputRangeStart) &&
                    (m_OutputRangeEnd == rhs.m_OutputRangeEnd) &&
                    (m_DarkToLight == rhs.m_DarkToLight))
                {
                    if (m_BandCurvePoints.Length != rhs.m_BandCurvePoints.Length)
                    {
                        return false;
                    }
                    for (int i = 0; i < m_BandCurvePoints.Length; i++)
                    {
                        if (m_BandCurvePoints[i] != rhs.m_BandCurvePoints[i])
                        {
                            return false;
                        }
                    }
                    return true;
                }
                return false;
            }
        }
        /// <summary>
        /// Arguments of the last preview that was started. The default here is replaced in the
        /// constructor before any processing.
        /// </summary>
        ProcessArguments m_LastArguments = new ProcessArguments();

        /// <summary>
        /// Order matters in the constructor. InitializeComponent creates the controls, and
        /// Constructing is cleared so that restoring the combo and slider fires their handlers
        /// normally. The saved curve points are loaded afterwards, so they override any curve those
        /// handlers generated.
        /// </summary>
        public ImageCurveTransformations(bool silently, libimage.Managed.GeBitmap bitmap, ImageRendering rendering, bool hdr, bool updateBitmapResources)
        {
            InitializeComponent();

            DevComponents.DotNetBar.RibbonPredefinedColorSchemes.ApplyOffice2007ColorTable(this);

            ImageManipulation.SetupSuperTooltips(m_ToolTip, this);

            Constructing = false;

            // A saved effect index above CET_Custom is treated as custom, so the combo assignment
            // below stays in range.
            if (ImaginaWorkspace.Instance.PersistentState().m_Equaliser.m_CurveEffect > (int)eCurveEffectType.CET_Custom)
            {
                ImaginaWorkspace.Instance.PersistentState().m_Equaliser.m_CurveEffect = (int)eCurveEffectType.CET_Custom;
            }
            
            // Ranges are rebuilt from the saved centre and width. A position of 0.5 with a range
            // of 0.6 gives 0.2..0.8.
            m_InputRangeStart = ImaginaWorkspace.Instance.PersistentState().m_Equaliser.m_InputPosition - ImaginaWorkspace.Instance.PersistentState().m_Equaliser.m_InputRange * 0.5f;
            m_InputRangeEnd = ImaginaWorkspace.Instance.PersistentState().m_Equaliser.m_InputPosition + ImaginaWorkspace.Instance.PersistentState().m_Equaliser.m_InputRange * 0.5f;
            m_OutputRangeStart = ImaginaWorkspace.Instance.PersistentState().m_Equaliser.m_OutputPosition - ImaginaWorkspace.Instance.PersistentState().m_Equaliser.m_OutputRange * 0.5f;
            m_OutputRangeEnd = ImaginaWorkspace.Instance.PersistentState().m_Equaliser.m_OutputPosition + ImaginaWorkspace.Instance.PersistentState().m_Equaliser.m_OutputRange * 0.5f;
            m_CurveEffect.SelectedIndex = ImaginaWorkspace.Instance.PersistentState().m_Equaliser.m_CurveEffect;
            m_ApplyTo.SelectedIndex = ImaginaWorkspace.Instance.PersistentState().m_Equaliser.m_ApplyTo;
            m_EffectMagnitude.Value = ImaginaWorkspace.Instance.PersistentState().m_Equaliser.m_EffectMagnitude;
            m_StretchDark.Checked = ImaginaWorkspace.Instance.PersistentState().m_Equaliser.m_StretchDark;
            m_StretchLight.Checked = ImaginaWorkspace.Instance.PersistentState().m_Equaliser.m_StretchLight;

            // m_BandsX and m_BandsY need at least m_NumBands entries for this loop.
            m_BandCurvePoints = new Microsoft.DirectX.Vector2[ImaginaWorkspace.Instance.PersistentState().m_Equaliser.m_NumBands];
            for (int i = 0; i < m_BandCurvePoints.Length; i++)
            {
                m_BandCurvePoints[i].X = ImaginaWorkspace.Instance.PersistentState().m_Equaliser.m_BandsX[i];
                m_BandCurvePoints[i].Y = ImaginaWorkspace.Instance.PersistentState().m_Equaliser.m_BandsY[i];
            }

            // A restored custom curve is copied into the user points, so dragging continues from
            // the saved shape. The saved count has to fit within m_MaxUserCurvePoints for this
            // copy.
            if (m_CurveEffect.SelectedIndex == (int)eCurveEffectType.CET_Custom)
            {
                m_NumUserBandCurvePoints = m_BandCurvePoints.Length;
                for (int i = 0; i < m_BandCurvePoints.Length; i++)
                {
                    m_UserBandCurvePoints[i] = m_BandCurvePoints[i];
                }
            }

            // GatherArguments reads m_UpdateBitmapResources from m_LastArguments, which here is
            // still the default. The real value is stored right after, so later snapshots inherit
            // it.
            m_LastArguments = GatherArguments() as ProcessArguments;
            m_LastArguments.m_UpdateBitmapResources = updateBitmapResources;

            // The processing form receives ProcessImage for previews and GatherArguments for
            // snapshots.
            new ImageProcessingForm(this, silently, bitmap, new UpdateImageDelegate(ProcessImage), new ProcessArgumentsDelegate(GatherArguments), false, hdr, true, true, rendering.CompositeOrientation());

            // Bitmap setup waits for Load because it needs the control client sizes.
            this.Load += new System.EventHandler(this.SetupBitmaps);

            // Silent mode applies the restored settings immediately, without user interaction.
            if (silently)
            {
                m_OK_Click(null, new EventArgs());
            }
        }

        /// <summary>
        /// Saves the current settings back as centre and width plus fresh curve arrays, then starts
        /// the full-image pass. Range 0.2..0.8 is stored as position 0.5 and range 0.6.
        /// </summary>
        private void m_OK_Click(object sender, System.EventArgs e)
        {
            ImaginaWorkspace.Instance.PersistentState().m_Equaliser.m_InputRange = m_InputRangeEnd - m_InputRangeStart;
            ImaginaWorkspace.Instance.PersistentState().m_Equaliser.m_InputPosition = (m_InputRangeEnd + m_InputRangeStart) * 0.5f;
            ImaginaWorkspace.Instance.PersistentState().m_Equaliser.m_OutputRange = m_OutputRangeEnd - m_OutputRangeStart;
            ImaginaWorkspace.Instance.PersistentState().m_Equaliser.m_OutputPosition = (m_OutputRangeEnd + m_OutputRangeStart) * 0.5f;
            ImaginaWorkspace.Instance.PersistentState().m_Equaliser.m_CurveEffect = m_CurveEffect.SelectedIndex;
            ImaginaWorkspace.Instance.PersistentState().m_Equaliser.m_ApplyTo = m_ApplyTo.SelectedIndex;
            ImaginaWorkspace.Instance.PersistentState().m_Equaliser.m_EffectMagnitude = m_EffectMagnitude.Value;
            ImaginaWorkspace.Instance.PersistentState().m_Equaliser.m_StretchDark = m_StretchDark.Checked;
            ImaginaWorkspace.Instance.PersistentState().m_Equaliser.m_StretchLight = m_StretchLight.Checked;

            ImaginaWorkspace.Instance.PersistentState().m_Equaliser.m_NumBands = m_BandCurvePoints.Length;
            ImaginaWorkspace.Instance.PersistentState().m_Equaliser.m_BandsX = new float[m_BandCurvePoints.Length];
            ImaginaWorkspace.Instance.PersistentState().m_Equaliser.m_BandsY = new float[m_BandCurvePoints.Length];

            for (int i = 0; i < m_BandCurvePoints.Length; i++)
            {
                ImaginaWorkspace.Instance.PersistentState().m_Equaliser.m_BandsX[i] = m_BandCurvePoints[i].X;
                ImaginaWorkspace.Instance.PersistentState().m_Equaliser.m_BandsY[i] = m_BandCurvePoints[i].Y;
            }

            // A new snapshot is taken for the background pass, together with the delegates that
            // run it and cancel it.
            m_ProcessingForm.OKClick(GatherArguments(), new BackgroundProcessImageDelegate(BackgroundProcessImage), new CancelProcessImageDelegate(CancelProcessImage));
        }

        /// <summary>
        /// Applies the stored settings to a whole bitmap without touching the form, which is why it
        /// is static and reads everything from the arguments. It returns false if StretchEqualise
        /// fails, and bitmap resources are then not updated.
        /// </summary>
        public static bool BackgroundProcessImage(libimage.Managed.GeBitmap bitmap, object baseArguments)
        {
            ImageCurveTransformations.ProcessArguments arguments = baseArguments as ImageCurveTransformations.ProcessArguments;

            // The curve is split into parallel X and Y arrays for StretchEqualise.
            float[] x = new float[arguments.m_BandCurvePoints.Length];
            float[] y = new float[arguments.m_BandCurvePoints.Length];
            for (int i = 0; i < arguments.m_BandCurvePoints.Length; i++)
            {
                x[i] = arguments.m_BandCurvePoints[i].X;
                y[i] = arguments.m_BandCurvePoints[i].Y;
            }
            // Ranges are passed as centre and width. The Apply To combo index is cast straight to
            // GeColourAttribute, so the combo's item order has to match that enum. The last
            // argument is 1.0 here, while the preview passes 0.25.
            if (!bitmap.StretchEqualise((arguments.m_InputRangeEnd + arguments.m_InputRangeStart) * 0.5f,
                arguments.m_InputRangeEnd - arguments.m_InputRangeStart,
                (arguments.m_OutputRangeEnd + arguments.m_OutputRangeStart) * 0.5f,
                arguments.m_OutputRangeEnd - arguments.m_OutputRangeStart,
                arguments.m_UseLuminance ? libimage.Managed.GeBitmap.GeColourAttribute.ATTRIBUTE_LUMINANCE : libimage.Managed.GeBitmap.GeColourAttribute.ATTRIBUTE_BRIGHTNESS, x, y,
                (libimage.Managed.GeBitmap.GeColourAttribute)arguments.m_ApplyTo,
                arguments.m_DarkToLight, 1.0f))
            {
                return false;
            }
            if (arguments.m_UpdateBitmapResources)
            {
                ImaginaWorkspace.Instance.UpdateBitmapResources();
            }
            return true;
        }

        /// <summary>
        /// Cancellation is left to the bitmap itself, and its result is returned unchanged.
        /// </summary>
        public static bool CancelProcessImage(libimage.Managed.GeBitmap bitmap)
        {
            return bitmap.Cancel();
        }

        /// <summary>
        /// Builds a ProcessArguments from the current controls and fields. The curve is copied
        /// point by point into a new array, so the snapshot is detached from later replacements or
        /// edits of m_BandCurvePoints.
        /// </summary>
        public object GatherArguments()
        {
            ProcessArguments arguments = new ProcessArguments();

            arguments.m_CurveEffect = m_CurveEffect.SelectedIndex;
            arguments.m_ApplyTo = m_ApplyTo.SelectedIndex;
            arguments.m_InputRangeStart = m_InputRangeStart;
            arguments.m_InputRangeEnd = m_InputRangeEnd;
            arguments.m_OutputRangeStart = m_OutputRangeStart;
            arguments.m_OutputRangeEnd = m_OutputRangeEnd;
            arguments.m_DarkToLight = m_DarkToLight.Checked;
            // The workspace setting is read fresh here rather than taken from the m_UseLuminance
            // field.
            arguments.m_UseLuminance = ImaginaWorkspace.Instance.UseLuminanceForBrightness();

            arguments.m_BandCurvePoints = new Microsoft.DirectX.Vector2[m_BandCurvePoints.Length];
            for (int i = 0; i < m_BandCurvePoints.Length; i++)
            {
                arguments.m_BandCurvePoints[i] = m_BandCurvePoints[i];
            }
            arguments.m_UpdateBitmapResources = m_LastArguments.m_UpdateBitmapResources;

            return arguments;
        }

        /// <summary>
        /// Change detection for previews. Processing is queued only when force is set or the
        /// snapshot differs from m_LastArguments. Because SameAs ignores m_UseLuminance, a change
        /// to that setting alone is reprocessed only when forced.
        /// </summary>
        public bool ProcessImage(ImageProcessor processor, ScalingArguments scalingArguments, bool force)
        {
            ProcessArguments newArguments = GatherArguments() as ProcessArguments;

            if (force || !newArguments.SameAs(m_LastArguments))
            {
                m_LastArguments = newArguments;

                return processor.Process(null, new ProcessImageDelegate(ProcessImage), newArguments, scalingArguments);
            }
            return true;
        }

        /// <summary>
        /// Preview worker. It works on a copy of the source bitmap, restricted to the portion
        /// currently visible, and passes the result to the processing form. It returns true when
        /// there is no valid source (nothing to do) and false when the copy is invalid or
        /// StretchEqualise fails.
        /// </summary>
        public bool ProcessImage(ProcessImageContainer processImageContainer)
        {
			if (processImageContainer.m_SourceBitmap != null && processImageContainer.m_SourceBitmap.IsValid)
			{
				libimage.Managed.GeBitmap bitmap = null;
                if (processImageContainer.m_SourceBitmap != null)
                {
                    // The copy is taken while holding the source bitmap's lock, and the processing
                    // below works on that copy.
                    lock (processImageContainer.m_SourceBitmap)
                    {
                        bitmap = new libimage.Managed.GeBitmap(processImageContainer.m_SourceBitmap);
                    }
                }

				if (bitmap != null && bitmap.IsValid)
				{
					// The -1 values are inputs to GetVisiblePortion, which fills in the rectangle
					// that StretchEqualise then limits itself to.
					int x = -1;
					int y = -1;
					int width = -1;
					int height = -1;
					m_ProcessingForm.GetVisiblePortion(ref x, ref y, ref width, ref height, true, bitmap);

                    ProcessArguments arguments = processImageContainer.m_ProcessingArguments as ProcessArguments;
                    float[] cx = new float[arguments.m_BandCurvePoints.Length];
                    float[] cy = new float[arguments.m_BandCurvePoints.Length];
                    for (int i = 0; i < arguments.m_BandCurvePoints.Length; i++)
                    {
                        cx[i] = arguments.m_BandCurvePoints[i].X;
                        cy[i] = arguments.m_BandCurvePoints[i].Y;
                    }
                    // The arguments are the ones queued by ProcessImage, but the luminance flag
                    // comes from the form's field.
                    if (bitmap.StretchEqualise((arguments.m_InputRangeEnd + arguments.m_InputRangeStart) * 0.5f,
                                arguments.m_InputRangeEnd - arguments.m_InputRangeStart,
                                (arguments.m_OutputRangeEnd + arguments.m_OutputRangeStart) * 0.5f,
                                arguments.m_OutputRangeEnd - arguments.m_OutputRangeStart,
                                m_UseLuminance ? libimage.Managed.GeBitmap.GeColourAttribute.ATTRIBUTE_LUMINANCE : libimage.Managed.GeBitmap.GeColourAttribute.ATTRIBUTE_BRIGHTNESS, cx, cy,
                                (libimage.Managed.GeBitmap.GeColourAttribute)arguments.m_ApplyTo,
                                arguments.m_DarkToLight, 0.25f, x, y, width, height))
                    {

                        // The curve is not redrawn while a range boundary is being dragged,
                        // because those drags reprocess on every mouse move. SetupCurveBitmap
                        // moves itself onto the UI thread when needed.
                        if (!m_SettingInputRange && !m_SettingOutputRange)
                        {
                            SetupCurveBitmap();
                        }
                        return m_ProcessingForm.UpdateProcessedBitmap(bitmap);
                    }
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// Resets the effect, slider and output range, and resets the input range only when neither
        /// auto-locate box is checked, so an automatically located range survives. The changes are
        /// bracketed by Block and UnblockProperties and followed by one ProcessImage call, then
        /// both strips are redrawn.
        /// </summary>
        private void ResetClick(object sender, System.EventArgs e)
        {

            m_ProcessingForm.BlockProperties();
            // Setting the index raises CurveEffectChanged, which replaces the curve with the
            // identity preset.
            m_CurveEffect.SelectedIndex = (int)eCurveEffectType.CET_NoEffect;
            m_EffectMagnitude.Value = 0;

            // Just do output range.
            m_OutputRangeStart = 0.0f;
            m_OutputRangeEnd = 1.0f;

            if (!m_StretchDark.Checked && !m_StretchLight.Checked)
            {
                m_InputRangeStart = 0.0f;
                m_InputRangeEnd = 1.0f;
            }

            m_ProcessingForm.UnblockProperties();
            m_ProcessingForm.ProcessImage(null, false);

            SetupInputBitmap();
        }

        /// <summary>
        /// Draws the input strip column by column: histogram rows, a grey separator, the gradient
        /// scale, another separator, and the arrow row, with the boundary arrows on top. It then
        /// copies the result into the PictureBox and redraws the output strip.
        /// </summary>
        private void SetupInputBitmap()
        {
            int start, end;
            RangeValues(m_InputRangeStart, m_InputRangeEnd, out start, out end, m_InputBitmap.Image.Width);

            // During a drag the raw pixel boundaries are used, not values rebuilt from the floats,
            // so the drawn arrows follow the mouse exactly.
            if (m_SettingInputRange)
            {
                start = m_SettingRangeMin;
                end = m_SettingRangeMax;
            }

            libimage.Managed.GeRGBAHDR white = new libimage.Managed.GeRGBAHDR(0.25f, 0.25f, 0.75f, 0.5f);
            libimage.Managed.GeRGBAHDR black = new libimage.Managed.GeRGBAHDR(0.5f, 0.5f, 0.875f, 0.5f);
            libimage.Managed.GeRGBAHDR red = new libimage.Managed.GeRGBAHDR(0.75f, 0.75f, 1.0f, 1.0f);

            // The arrow row is filled with the system control colour, so the arrow images appear
            // on the dialog background.
            libimage.Managed.GeRGBA magenta = new libimage.Managed.GeRGBA(System.Drawing.SystemColors.Control.R, System.Drawing.SystemColors.Control.G, System.Drawing.SystemColors.Control.B, 255);

            // Colours come from the form's ForeColor and BackColor. The black colour is half of
            // the BackColor-based one.
            white = new libimage.Managed.GeRGBAHDR(ForeColor.R / 255.0f, ForeColor.G / 255.0f, ForeColor.B / 255.0f, 0.5f);
            red = new libimage.Managed.GeRGBAHDR(BackColor.R / 255.0f, BackColor.G / 255.0f, BackColor.B / 255.0f, 0.5f);
            black = new libimage.Managed.GeRGBAHDR(red.Red() * 0.5f, red.Green() * 0.5f, red.Blue() * 0.5f, 0.5f);

            for (int x = 0; x < m_HistogramBitmap.Width; x++)
            {
                int y = 0;

                float blackAndWhite = (float)x / (float)m_HistogramBitmap.Width;

                libimage.Managed.GeRGBAHDR unselected = new libimage.Managed.GeRGBAHDR(blackAndWhite, blackAndWhite, blackAndWhite, 1.0f);

                for (y = 0; y < m_HistogramBitmap.Height; y++)
                {
                    libimage.Managed.GeRGBAHDR pixel = m_HistogramBitmap.PixelHDR(x, y);
                    // Opaque histogram pixels are bars. Inside the range they use the BackColor
                    // tint and outside it the darker half tint. Empty pixels inside the range use
                    // ForeColor, and outside it a grey that rises from black at the left to nearly
                    // white at the right.
                    if (pixel.Alpha() != 0.0f)
                    {
                        if (x < start || x > end)
                        {
                            pixel = black;
                        }
                        else
                        {
                            pixel = red;
                        }
                    }
                    else
                    {
                        if (x < start || x > end)
                        {
                            pixel = unselected;
                        }
                        else
                        {
                            pixel = white;
                        }
                    }
                    m_InputSelectedBitmap.PixelHDR(x, y, pixel);
                }
                // y now points just below the histogram rows, and each later write advances it row
                // by row.
                m_InputSelectedBitmap.Pixel(x, y++, new libimage.Managed.GeRGBA(192, 192, 192, 255));

                // The scale reads 0 left of the range, ramps inside it, and reads 1 right of it.
                // With start 50 and end 150, column 100 gives (100 - 50) / 100 = 0.5.
                blackAndWhite = 0.0f;
                if (x >= start && x <= end)
                {
                    blackAndWhite = (float)(x - start) / (float)(end - start);
                }
                else if (x > end)
                {
                    blackAndWhite = 1.0f;
                }
                unselected = new libimage.Managed.GeRGBAHDR(blackAndWhite, blackAndWhite, blackAndWhite, 1.0f);

                for (int i = 0; i < m_ScaleHeight; i++)
                {
                    m_InputSelectedBitmap.PixelHDR(x, y++, unselected);
                }
                m_InputSelectedBitmap.Pixel(x, y++, new libimage.Managed.GeRGBA(192, 192, 192, 255));

                for (int i = 0; i < m_ArrowHeight; i++)
                {
                    m_InputSelectedBitmap.Pixel(x, y++, magenta);
                }
            }

            // Each arrow is drawn starting 4 pixels left of its boundary column, and DrawBitmap
            // clips it at the strip edges.
            DrawBitmap(m_InputSelectedBitmap, m_BlackArrow, start - 4, m_InputSelectedBitmap.Height - m_ArrowHeight);
            DrawBitmap(m_InputSelectedBitmap, m_WhiteArrow, end - 4, m_InputSelectedBitmap.Height - m_ArrowHeight);

            System.Drawing.Bitmap destinationBitmap = m_InputBitmap.Image as Bitmap;

            // Copies the working bitmap into the displayed .NET bitmap, then repaints the control.
            m_InputSelectedBitmap.Preview(0, 0, destinationBitmap.Width, destinationBitmap.Height, destinationBitmap, 0, 0);
            m_InputBitmap.Refresh();

            // The output strip shows the cropped input range, so it is redrawn whenever the input
            // strip changes.
            SetupOutputBitmap();
        }

        /// <summary>
        /// Shows where the selected input histogram lands in the output range. The input columns
        /// are cropped and resized by point sampling to the output width, then placed at the output
        /// start column. For width 260, input 0.25..0.75 crops columns 65..195 (131 wide), and
        /// output 0..0.5 squeezes them to 130 columns starting at column 0.
        /// </summary>
        private void SetupOutputBitmap(object sender, System.EventArgs e)
        {
            // The previous copy is released before a new one is made from the input histogram on
            // each redraw.
            if (m_OutputHistogramBitmap != null)
            {
                m_OutputHistogramBitmap.Dispose();
            }
            m_OutputHistogramBitmap = new libimage.Managed.GeBitmap(m_HistogramBitmap);

            int inputStart = (int)(m_InputRangeStart * m_InputBitmap.Image.Width);
            int inputEnd = (int)(m_InputRangeEnd * m_InputBitmap.Image.Width);
            // The crop bounds are clamped to valid columns, so an end of 1.0 (column 260) becomes
            // 259.
            inputStart = Math.Max(0, inputStart);
            inputEnd = Math.Min(m_InputBitmap.Image.Width - 1, inputEnd);

            m_OutputHistogramBitmap.Crop(inputStart, 0, inputEnd - inputStart + 1, m_OutputHistogramBitmap.Height);

            float newBrightnessScale = (m_OutputRangeEnd - m_OutputRangeStart);

            int outputBitmapWidth = (int)((m_OutputBitmap.Image.Width) * newBrightnessScale);
            m_OutputHistogramBitmap.Resize(outputBitmapWidth, m_OutputHistogramBitmap.Height, libimage.Managed.GeBitmap.GeResizeMethod.RESIZE_POINT_SAMPLE);

            int start, end;
            RangeValues(m_OutputRangeStart, m_OutputRangeEnd, out start, out end, m_OutputBitmap.Image.Width);
            start = Math.Max(0, start);
            end = Math.Min(m_OutputBitmap.Image.Width - 1, end);

            // During a drag the raw pixel boundaries are used, as in the input strip.
            if (m_SettingOutputRange)
            {
                start = m_SettingRangeMin;
                end = m_SettingRangeMax;
            }

            libimage.Managed.GeRGBAHDR white = new libimage.Managed.GeRGBAHDR(0.25f, 0.25f, 0.75f, 0.5f);
            libimage.Managed.GeRGBAHDR red = new libimage.Managed.GeRGBAHDR(0.75f, 0.75f, 1.0f, 1.0f);
            libimage.Managed.GeRGBA magenta = new libimage.Managed.GeRGBA(System.Drawing.SystemColors.Control.R, System.Drawing.SystemColors.Control.G, System.Drawing.SystemColors.Control.B, 255);

            white = new libimage.Managed.GeRGBAHDR(ForeColor.R / 255.0f, ForeColor.G / 255.0f, ForeColor.B / 255.0f, 0.5f);
            red = new libimage.Managed.GeRGBAHDR(BackColor.R / 255.0f, BackColor.G / 255.0f, BackColor.B / 255.0f, 0.5f);

            for (int x = 0; x < m_OutputBitmap.Image.Width; x++)
            {
                int y = 0;

                float blackAndWhite = (float)x / (float)m_OutputBitmap.Image.Width;
                libimage.Managed.GeRGBAHDR unselected = new libimage.Managed.GeRGBAHDR(blackAndWhite, blackAndWhite, blackAndWhite, 1.0f);

                for (y = 0; y < m_OutputHistogramBitmap.Height; y++)
                {
                    // Columns covered by the resized histogram copy its bars, shifted by start.
                    // Every other column shows the plain grey gradient.
                    if (x >= start && (x - start) < m_OutputHistogramBitmap.Width)
                    {
                        libimage.Managed.GeRGBA pixel = m_OutputHistogramBitmap.Pixel(x - start, y);
                        if (pixel.Alpha() != 0)
                        {
                            m_OutputScaleSelectedBitmap.PixelHDR(x, y, red);
                        }
                        else
                        {
                            m_OutputScaleSelectedBitmap.PixelHDR(x, y, white);
                        }
                    }
                    else
                    {
                        m_OutputScaleSelectedBitmap.PixelHDR(x, y, unselected);
                    }
                }
                // The output scale is a straight gradient across the whole width, unlike the ramp
                // in the input strip.
                m_OutputScaleSelectedBitmap.Pixel(x, y++, new libimage.Managed.GeRGBA(192, 192, 192, 255));
                for (int i = 0; i < m_ScaleHeight; i++)
                {
                    m_OutputScaleSelectedBitmap.PixelHDR(x, y++, unselected);
                }

                m_OutputScaleSelectedBitmap.Pixel(x, y++, new libimage.Managed.GeRGBA(192, 192, 192, 255));

                for (int i = 0; i < m_ArrowHeight; i++)
                {
                    m_OutputScaleSelectedBitmap.Pixel(x, y++, magenta);
                }
            }
            DrawBitmap(m_OutputScaleSelectedBitmap, m_BlackArrow, start - 4, m_OutputScaleSelectedBitmap.Height - m_ArrowHeight);
            DrawBitmap(m_OutputScaleSelectedBitmap, m_WhiteArrow, end - 4, m_OutputScaleSelectedBitmap.Height - m_ArrowHeight);

            System.Drawing.Bitmap destinationBitmap = m_OutputBitmap.Image as Bitmap;
            m_OutputScaleSelectedBitmap.Preview(0, 0, destinationBitmap.Width, destinationBitmap.Height, destinationBitmap, 0, 0);
            m_OutputBitmap.Refresh();
        }

        /// <summary>
        /// Convenience overload for callers that have no event arguments.
        /// </summary>
        private void SetupOutputBitmap()
        {
            SetupOutputBitmap(null, new EventArgs());
        }

        private delegate void SetupCurveBitmapDelegate();

        /// <summary>
        /// Redraws the curve panel: a white background, a grey grid and diagonal, the curve, then a
        /// marker at each point, with the current one in blue. It does nothing before Load has
        /// created m_CurveDisplayBitmap or after closing has cleared it. When called from another
        /// thread it re-invokes itself on the control's thread and returns.
        /// </summary>
        private unsafe void SetupCurveBitmap()
        {
            if (m_CurveDisplayBitmap != null)
            {
                if (m_CurveBitmap.InvokeRequired)
                {
                    m_CurveBitmap.Invoke(new SetupCurveBitmapDelegate(SetupCurveBitmap));
                    return;
                }
                libimage.Managed.GeRGBA white = new libimage.Managed.GeRGBA(255, 255, 255, 255);
                libimage.Managed.GeRGBA grey = new libimage.Managed.GeRGBA(210, 210, 210, 255);
                libimage.Managed.GeRGBA black = new libimage.Managed.GeRGBA(128, 128, 128, 255);
                libimage.Managed.GeRGBA blue = new libimage.Managed.GeRGBA(64, 64, 255, 255);
                {
                    // Clears by writing whole 32-bit words straight into the pixel buffer. This
                    // relies on the bitmap being created with 32 bits per pixel in SetupBitmaps
                    // and on GeRGBA matching that size.
                    uint whiteDWord = *(uint*)&white;
                    uint* pixels = (uint*)m_CurveDisplayBitmap.Pixels();
                    for (int i = m_CurveDisplayBitmap.Width * m_CurveDisplayBitmap.Height; i-- > 0; )
                    {
                        *pixels++ = whiteDWord;
                    }
                }
                // Grid lines step outward from the centre every eighth of the size. For a width of
                // 256 they fall at 127, 95, 63 and 31, and at 128, 160, 192 and 224.
                for (int i = (m_CurveDisplayBitmap.Width >> 1) - 1; i > 0; i -= m_CurveDisplayBitmap.Width >> 3)
                {
                    DrawVerticalLine(m_CurveDisplayBitmap, grey, i);
                }
                for (int i = m_CurveDisplayBitmap.Width >> 1; i < m_CurveDisplayBitmap.Width; i += m_CurveDisplayBitmap.Width >> 3)
                {
                    DrawVerticalLine(m_CurveDisplayBitmap, grey, i);
                }
                for (int i = (m_CurveDisplayBitmap.Height >> 1) - 1; i > 0; i -= m_CurveDisplayBitmap.Height >> 3)
                {
                    DrawHorizontalLine(m_CurveDisplayBitmap, grey, i);
                }
                for (int i = m_CurveDisplayBitmap.Height >> 1; i < m_CurveDisplayBitmap.Height; i += m_CurveDisplayBitmap.Height >> 3)
                {
                    DrawHorizontalLine(m_CurveDisplayBitmap, grey, i);
                }
                // The grey diagonal runs from bottom-left to top-right as the identity reference.
                // DrawDiagonalLine skips it if the bitmap is not square.
                DrawDiagonalLine(m_CurveDisplayBitmap, grey, 0, m_CurveDisplayBitmap.Height - 1, 1, -1);

                float[] x = new float[m_BandCurvePoints.Length];
                float[] y = new float[m_BandCurvePoints.Length];
                for (int i = 0; i < m_BandCurvePoints.Length; i++)
                {
                    x[i] = m_BandCurvePoints[i].X;
                    y[i] = m_BandCurvePoints[i].Y;
                }
                m_CurveDisplayBitmap.FromEqualiser(x, y, black);

                for (int i = 0; i < m_BandCurvePoints.Length; i++)
                {
                    // Points map to pixels with X scaled by the width and Y flipped, so Y = 1
                    // lands on row 0 and Y = 0 on the bottom row.
                    DrawControlPoint(m_CurveDisplayBitmap, i != m_CurUserBandCurvePoint ? black : blue, (int)Math.Floor(m_BandCurvePoints[i].X * (m_CurveDisplayBitmap.Width) - 1), (int)Math.Floor(m_CurveDisplayBitmap.Height - 1 - m_BandCurvePoints[i].Y * (m_CurveDisplayBitmap.Height - 1)));
                }

                System.Drawing.Bitmap destinationBitmap = m_CurveBitmap.Image as Bitmap;

                m_CurveDisplayBitmap.Preview(0, 0, destinationBitmap.Width, destinationBitmap.Height, destinationBitmap, 0, 0);
                m_CurveBitmap.Refresh();
            }
        }

        /// <summary>
        /// When an auto-locate box is fully checked, moves the matching input boundary to where the
        /// cumulative histogram reaches the workspace's threshold, snaps values within 0.01 of the
        /// ends to 0 or 1, redraws the strips, and then reprocesses. The indeterminate state, set
        /// by manual dragging, does not count as checked.
        /// </summary>
        private void AutomaticallyClampInput()
        {
            if (m_ProcessingForm != null)
            {
                m_ProcessingForm.BlockProperties();
            }
            if (m_Histogram != null)
            {
                if (m_StretchDark.CheckState == CheckState.Checked || m_StretchLight.CheckState == CheckState.Checked)
                {
                    float tot = 0.0f;
                    float endSlack = 0.01f;
                    if (m_StretchDark.CheckState == CheckState.Checked)
                    {
                        // Counts up from the dark end. If the total first reaches m_HistogramMin
                        // at bucket 10 of 256, the start becomes 10 / 256, about 0.039.
                        for (int i = 0; i < m_Histogram.Length; i++)
                        {
                            tot += m_Histogram[i];
                            if (tot >= ImaginaWorkspace.Instance.PersistentState().m_HistogramMin)
                            {
                                m_InputRangeStart = (float)i / m_Histogram.Length;
                                break;
                            }
                        }
                        if (m_InputRangeStart < endSlack)
                        {
                            m_InputRangeStart = 0.0f;
                        }
                    }
                    tot = 0.0f;
                    if (m_StretchLight.CheckState == CheckState.Checked)
                    {
                        // Mirrors the dark search, accumulating from the bright end against
                        // m_HistogramMax.
                        for (int i = m_Histogram.Length - 1; i >= 0; i--)
                        {
                            tot += m_Histogram[i];
                            if (tot >= ImaginaWorkspace.Instance.PersistentState().m_HistogramMax)
                            {
                                m_InputRangeEnd = (float)i / m_Histogram.Length;
                                break;
                            }
                        }
                        if (m_InputRangeEnd > 1.0f - endSlack)
                        {
                            m_InputRangeEnd = 1.0f;
                        }
                    }
                }
                // The strips are redrawn even when neither box is checked, because Load relies on
                // this call for the first drawing.
                SetupInputBitmap();
            }
            if (m_ProcessingForm != null)
            {
                m_ProcessingForm.UnblockProperties();
                m_ProcessingForm.ProcessImage(null, false);
            }
        }

        /// <summary>
        /// Not clipped: callers pass a column inside the bitmap.
        /// </summary>
        private void DrawVerticalLine(libimage.Managed.GeBitmap bitmap, libimage.Managed.GeRGBA colour, int x)
        {
            for (int y = 0; y < bitmap.Height; y++)
            {
                bitmap.Pixel(x, y, colour);
            }
        }

        /// <summary>
        /// Not clipped: callers pass a row inside the bitmap.
        /// </summary>
        private void DrawHorizontalLine(libimage.Managed.GeBitmap bitmap, libimage.Managed.GeRGBA colour, int y)
        {
            for (int x = 0; x < bitmap.Width; x++)
            {
                bitmap.Pixel(x, y, colour);
            }
        }

        /// <summary>
        /// Steps one pixel at a time until leaving the bitmap. It draws nothing on a non-square
        /// bitmap, since a unit step then would not reach the opposite corner.
        /// </summary>
        private void DrawDiagonalLine(libimage.Managed.GeBitmap bitmap, libimage.Managed.GeRGBA colour, int x, int y, int xDelta, int yDelta)
        {
            if (bitmap.Width != bitmap.Height)
            {
                return;
            }
            while (x >= 0 && y >= 0 && x < bitmap.Width && y < bitmap.Height)
            {
                bitmap.Pixel(x, y, colour);
                x += xDelta;
                y += yDelta;
            }
        }

        /// <summary>
        /// Draws a filled 3×3 centre inside a ring whose edge pixels are 3 away on the axes and 2
        /// away on the diagonals. DrawPixel clips every pixel, so markers at the panel edges are
        /// drawn partially.
        /// </summary>
        private void DrawControlPoint(libimage.Managed.GeBitmap bitmap, libimage.Managed.GeRGBA colour, int x, int y)
        {
            for (int i = -1; i <= 1; i++)
            {
                for (int j = -1; j <= 1; j++)
                {
                    DrawPixel(bitmap, colour, x + j, y + i);
                }
            }
            for (int i = -1; i <= 1; i++)
            {
                DrawPixel(bitmap, colour, x + i, y - 3);
                DrawPixel(bitmap, colour, x + i, y + 3);
            }
            for (int i = -1; i <= 1; i++)
            {
                DrawPixel(bitmap, colour, x - 3, y + i);
                DrawPixel(bitmap, colour, x + 3, y + i);
            }
            DrawPixel(bitmap, colour, x - 2, y - 2);
            DrawPixel(bitmap, colour, x + 2, y + 2);
            DrawPixel(bitmap, colour, x - 2, y + 2);
            DrawPixel(bitmap, colour, x + 2, y - 2);
        }

        /// <summary>
        /// Copies the source bitmap at the given offset, clipped to the destination, and skips
        /// fully transparent pixels so the background shows around the arrow shape.
        /// </summary>
        private void DrawBitmap(libimage.Managed.GeBitmap bitmap, libimage.Managed.GeBitmap sourceBitmap, int x, int y)
        {
            for (int i = 0; i < sourceBitmap.Height; i++)
            {
                if (y + i >= 0 && y + i < bitmap.Height)
                {
                    for (int j = 0; j < sourceBitmap.Width; j++)
                    {
                        if (x + j >= 0 && x + j < bitmap.Width)
                        {
                            if (sourceBitmap.Pixel(j, i).Alpha() != 0)
                            {
                                bitmap.Pixel(x + j, y + i, sourceBitmap.Pixel(j, i));
                            }
                        }
                    }
                }
            }
        }

        private void DrawPixel(libimage.Managed.GeBitmap bitmap, libimage.Managed.GeRGBA colour, int x, int y)
        {
            if (x >= 0 && y >= 0 && x < bitmap.Width && y < bitmap.Height)
            {
                bitmap.Pixel(x, y, colour);
            }
        }

        /// <summary>
        /// Applies the chosen preset. Leaving custom discards the user points, and entering custom
        /// seeds them from the current curve, so editing starts from what is shown. Then it builds
        /// the preset's curve, enables the slider only for the parametric presets, and reprocesses.
        /// Custom has no case in the switch, so the curve stays as it is.
        /// </summary>
        private void CurveEffectChanged(object sender, System.EventArgs e)
        {
            if (m_ProcessingForm != null)
            {
                m_ProcessingForm.BlockProperties();
            }
            if (m_CurveEffect.SelectedIndex != (int)eCurveEffectType.CET_Custom)
            {
                m_NumUserBandCurvePoints = 0;
            }
            else
            {
                m_NumUserBandCurvePoints = m_BandCurvePoints.Length;
                for (int i = 0; i < m_BandCurvePoints.Length; i++)
                {
                    m_UserBandCurvePoints[i] = m_BandCurvePoints[i];
                }
            }

            switch (m_CurveEffect.SelectedIndex)
            {
                case (int)eCurveEffectType.CET_NoEffect:
                    {
                        // No effect is a 5-point identity: (0,0), (0.25,0.25) and so on up to
                        // (1,1).
                        m_BandCurvePoints = new Microsoft.DirectX.Vector2[5];

                        for (int i = 0; i < m_BandCurvePoints.Length; i++)
                        {
                            float v = (float)i / (float)(m_BandCurvePoints.Length - 1);
                            m_BandCurvePoints[i].X = v;
                            m_BandCurvePoints[i].Y = v;
                        }

                        m_EffectMagnitude.Value = 0;
                    }
                    break;
                case (int)eCurveEffectType.CET_Contrast:
                    // The parametric presets start at a quarter of the slider maximum (the S-curve
                    // at a half). The explicit call regenerates the curve whether or not setting
                    // Value raised ValueChanged.
                    m_EffectMagnitude.Value = m_EffectMagnitude.Maximum >> 2;
                    DoEffectScaleChanged(null, new EventArgs());
                    break;
                case (int)eCurveEffectType.CET_Drama:
                    m_EffectMagnitude.Value = m_EffectMagnitude.Maximum >> 2;
                    DoEffectScaleChanged(null, new EventArgs());
                    break;
                case (int)eCurveEffectType.CET_Ripple:
                    m_EffectMagnitude.Value = m_EffectMagnitude.Maximum >> 2;
                    DoEffectScaleChanged(null, new EventArgs());
                    break;
                case (int)eCurveEffectType.CET_Magic:
                    m_EffectMagnitude.Value = m_EffectMagnitude.Maximum >> 2;
                    DoEffectScaleChanged(null, new EventArgs());
                    break;
                case (int)eCurveEffectType.CET_SCurve:
                    m_EffectMagnitude.Value = m_EffectMagnitude.Maximum >> 1;
                    DoEffectScaleChanged(null, new EventArgs());
                    break;
                case (int)eCurveEffectType.CET_BrightnessNegative:
                    {
                        // Both negatives use a falling 5-point line from (0,1) to (1,0). They
                        // differ only in forcing Apply To to brightness or to RGB, and that
                        // assignment raises the Apply To handler.
                        m_BandCurvePoints = new Microsoft.DirectX.Vector2[5];

                        for (int i = 0; i < m_BandCurvePoints.Length; i++)
                        {
                            float v = (float)i / (float)(m_BandCurvePoints.Length - 1);
                            m_BandCurvePoints[i].X = v;
                            m_BandCurvePoints[i].Y = 1 - v;
                        }
                        m_ApplyTo.SelectedIndex = (int)eImageBrightnessFeature.EBF_BRIGHTNESS;
                        m_EffectMagnitude.Value = 0;
                    }
                    break;
                case (int)eCurveEffectType.CET_ColourNegative:
                    {
                        m_BandCurvePoints = new Microsoft.DirectX.Vector2[5];

                        for (int i = 0; i < m_BandCurvePoints.Length; i++)
                        {
                            float v = (float)i / (float)(m_BandCurvePoints.Length - 1);
                            m_BandCurvePoints[i].X = v;
                            m_BandCurvePoints[i].Y = 1 - v;
                        }
                        m_ApplyTo.SelectedIndex = (int)eImageBrightnessFeature.EBF_RGB;
                        m_EffectMagnitude.Value = 0;
                    }
                    break;
            }
            // This range test relies on the parametric preset values running contiguously from
            // CET_Contrast to CET_SCurve.
            EnableEffectMagnitude(m_CurveEffect.SelectedIndex >= (int)eCurveEffectType.CET_Contrast && m_CurveEffect.SelectedIndex <= (int)eCurveEffectType.CET_SCurve);
            if (m_ProcessingForm != null)
            {
                m_ProcessingForm.UnblockProperties();
                m_ProcessingForm.ProcessImage(null, false);
            }
        }

        /// <summary>
        /// Rebuilds a preset curve from the slider. delta is Value divided by Maximum, so with
        /// Value 25 and Maximum 100 it is 0.25. Each preset uses its sign differently, often by
        /// swapping X and Y, which mirrors the curve about the diagonal. Custom and the fixed
        /// presets match no branch and keep their curve.
        /// </summary>
        private void DoEffectScaleChanged(object sender, System.EventArgs e)
        {
            if (Constructing == false)
            {
                float m_CurveScale = 1.0f;
                if (m_CurveEffect.SelectedIndex == (int)eCurveEffectType.CET_Contrast)
                {
                    float delta = ((float)m_EffectMagnitude.Value / (float)m_EffectMagnitude.Maximum) * m_CurveScale;
                    m_BandCurvePoints = new Microsoft.DirectX.Vector2[5];
                    // Negative contrast lowers the top: Y = v(1 - d), ending at (1, 1 - d).
                    // Positive contrast raises the bottom: Y = d + v(1 - d). With d = 0.25 the Y
                    // values are 0.25, 0.4375, 0.625, 0.8125 and 1.
                    if (delta < 0.0f)
                    {
                        delta = -delta;
                        for (int i = 0; i < m_BandCurvePoints.Length; i++)
                        {
                            float v = (float)i / (float)(m_BandCurvePoints.Length - 1);
                            m_BandCurvePoints[i].X = v;
                            v *= 1.0f - delta;
                            m_BandCurvePoints[i].Y = v;
                        }
                    }
                    else
                    {
                        for (int i = 0; i < m_BandCurvePoints.Length; i++)
                        {
                            float v = (float)i / (float)(m_BandCurvePoints.Length - 1);
                            m_BandCurvePoints[i].X = v;
                            v = delta + v * (1.0f - delta);
                            m_BandCurvePoints[i].Y = v;
                        }
                    }
                }
                else if (m_CurveEffect.SelectedIndex == (int)eCurveEffectType.CET_Drama)
                {
                    float delta = Math.Abs((float)m_EffectMagnitude.Value / (float)m_EffectMagnitude.Maximum) * m_CurveScale;
                    m_BandCurvePoints = new Microsoft.DirectX.Vector2[5];
                    for (int i = 0; i < m_BandCurvePoints.Length; i++)
                    {
                        float v = (float)i / (float)(m_BandCurvePoints.Length - 1);
                        m_BandCurvePoints[i].X = v;
                        // Y = v² + w(1 - v) with w = v to the power 1 + 3.375d. At d = 0 this
                        // reduces to v, the identity. At d = 1 and v = 0.5, w is about 0.048 and Y
                        // about 0.274, well below the diagonal.
                        float w = (float)Math.Pow(v, 1.0f + delta * 3.375f);
                        v = v * v + w * (1.0f - v);
                        m_BandCurvePoints[i].Y = v;
                    }
                    // A positive slider value swaps X and Y, which turns the curve into its mirror
                    // above the diagonal.
                    if (m_EffectMagnitude.Value > 0)
                    {
                        for (int i = 0; i < m_BandCurvePoints.Length; i++)
                        {
                            float temp = m_BandCurvePoints[i].X;
                            m_BandCurvePoints[i].X = m_BandCurvePoints[i].Y;
                            m_BandCurvePoints[i].Y = temp;
                        }
                    }
                }
                else if (m_CurveEffect.SelectedIndex == (int)eCurveEffectType.CET_Ripple)
                {
                    float delta = Math.Abs((float)m_EffectMagnitude.Value / (float)m_EffectMagnitude.Maximum) * m_CurveScale;
                    m_BandCurvePoints = new Microsoft.DirectX.Vector2[5];
                    // Points are laid along a horizontal line of length √2 with a sine bump of
                    // height 0.35d, then rotated 45°. The ends map to (0,0) and (1,1) because the
                    // sine is zero there, and at d = 1 the middle point lands near (0.25, 0.75).
                    Microsoft.DirectX.Matrix m = new Microsoft.DirectX.Matrix();
                    m = Microsoft.DirectX.Matrix.Identity;
                    m.RotateZ((float)(Math.PI / 4.0));
                    float rt = (float)Math.Sqrt(2.0);
                    for (int i = 0; i < m_BandCurvePoints.Length; i++)
                    {
                        float v = (float)i / (float)(m_BandCurvePoints.Length - 1);
                        Microsoft.DirectX.Vector3 pos;
                        pos.X = v * rt;
                        pos.Y = (float)Math.Sin(v * Math.PI) * delta * 0.35f;
                        pos.Z = 0.0f;
                        pos.TransformCoordinate(m);
                        m_BandCurvePoints[i].X = pos.X;
                        m_BandCurvePoints[i].Y = pos.Y;
                    }
                    // A negative value swaps X and Y, moving the bump below the diagonal.
                    if (m_EffectMagnitude.Value < 0)
                    {
                        for (int i = 0; i < m_BandCurvePoints.Length; i++)
                        {
                            float temp = m_BandCurvePoints[i].X;
                            m_BandCurvePoints[i].X = m_BandCurvePoints[i].Y;
                            m_BandCurvePoints[i].Y = temp;
                        }
                    }
                }
                else if (m_CurveEffect.SelectedIndex == (int)eCurveEffectType.CET_Magic)
                {
                    float delta = Math.Abs((float)m_EffectMagnitude.Value / (float)m_EffectMagnitude.Maximum) * m_CurveScale;
                    m_BandCurvePoints = new Microsoft.DirectX.Vector2[5];
                    for (int i = 0; i < m_BandCurvePoints.Length; i++)
                    {
                        float v = (float)i / (float)(m_BandCurvePoints.Length - 1);
                        m_BandCurvePoints[i].X = v;
                        float w = (float)Math.Pow(v, 1.0f + delta * 3.375f);
                        v = v * v + w * (1.0f - v);
                        // Each drama value is written at the mirrored index and X is added
                        // afterwards. That gives Y[j] = 1 - f(1 - X[j]), the drama curve turned
                        // 180° about the centre, which still passes through (0,0) and (1,1).
                        m_BandCurvePoints[m_BandCurvePoints.Length - 1 - i].Y = m_BandCurvePoints[i].X - v;
                    }
                    for (int i = 0; i < m_BandCurvePoints.Length; i++)
                    {
                        m_BandCurvePoints[i].Y += m_BandCurvePoints[i].X;
                    }
                    // A negative value mirrors the result about the diagonal.
                    if (m_EffectMagnitude.Value < 0)
                    {
                        for (int i = 0; i < m_BandCurvePoints.Length; i++)
                        {
                            float temp = m_BandCurvePoints[i].X;
                            m_BandCurvePoints[i].X = m_BandCurvePoints[i].Y;
                            m_BandCurvePoints[i].Y = temp;
                        }
                    }
                }
                else if (m_CurveEffect.SelectedIndex == (int)eCurveEffectType.CET_SCurve)
                {
                    m_CurveScale = 1.0f;
                    // Up to 85% of a cubic curve is blended with the identity. The cubic ((2v -
                    // 1)³ + 1) / 2 is flat in the middle: at v = 0.25 it gives 0.4375.
                    float delta = Math.Abs((float)m_EffectMagnitude.Value / (float)m_EffectMagnitude.Maximum) * m_CurveScale * 0.85f;
                    m_BandCurvePoints = new Microsoft.DirectX.Vector2[m_NumCurvePoints];
                    for (int i = 0; i < m_BandCurvePoints.Length; i++)
                    {
                        float v = (float)i / (float)(m_BandCurvePoints.Length - 1);
                        m_BandCurvePoints[i].X = v;
                        float w = -1 + v * 2.0f;
                        w = ((float)Math.Pow(w, 3f) + 1) * 0.5f;
                        w = v * (1.0f - delta) + w * delta;
                        m_BandCurvePoints[i].Y = w;
                    }
                    // A positive value swaps X and Y, making the curve steep in the middle instead
                    // of flat.
                    if (m_EffectMagnitude.Value > 0)
                    {
                        for (int i = 0; i < m_BandCurvePoints.Length; i++)
                        {
                            float temp = m_BandCurvePoints[i].X;
                            m_BandCurvePoints[i].X = m_BandCurvePoints[i].Y;
                            m_BandCurvePoints[i].Y = temp;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The Apply To choice is read only by GatherArguments, so this handler just requests
        /// reprocessing.
        /// </summary>
        private void m_ApplyTo_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (m_ProcessingForm != null)
            {
                m_ProcessingForm.BlockProperties();
            }
            if (m_ProcessingForm != null)
            {
                m_ProcessingForm.UnblockProperties();
                m_ProcessingForm.ProcessImage(null, false);
            }
        }

        /// <summary>
        /// Clamping runs only when at least one box is checked. Unchecking both leaves the input
        /// range where it was.
        /// </summary>
        private void AutoStretchCheckStateChanged(object sender, System.EventArgs e)
        {
            if (m_StretchDark.CheckState == CheckState.Checked || m_StretchLight.CheckState == CheckState.Checked)
            {
                AutomaticallyClampInput();
            }
        }

        /// <summary>
        /// Enables or disables the slider together with its two end labels.
        /// </summary>
        private void EnableEffectMagnitude(bool enabled)
        {
            this.m_EMLabel1.Enabled = enabled;
            this.m_EMLabel3.Enabled = enabled;
            this.m_EffectMagnitude.Enabled = enabled;
        }

        private void m_InputRange_Scroll(object sender, System.EventArgs e)
        {
        }

        private void m_InputPosition_Scroll(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// Starts a drag on the curve. The mouse is converted to normalised coordinates with Y
        /// flipped, so (64, 192) on 256 pixels becomes (0.25, 0.25). A preset curve is first turned
        /// into user points. A point within a squared distance of 0.002 (about 11 pixels on 256) is
        /// grabbed; otherwise a new point is added if there is room.
        /// </summary>
        private void CurveBitmapMouseDown(object sender, MouseEventArgs e)
        {
            int saveIndex = -1;
            Microsoft.DirectX.Vector2 coords = new Microsoft.DirectX.Vector2((float)e.Location.X / (float)m_CurveDisplayBitmap.Width, 1.0f - (float)e.Location.Y / (float)m_CurveDisplayBitmap.Height);

            if (m_CurveEffect.SelectedIndex != (int)eCurveEffectType.CET_Custom)
            {
                // Setting the index raises CurveEffectChanged, which also seeds the user points.
                // The copy below then repeats it from the same curve.
                m_CurveEffect.SelectedIndex = (int)eCurveEffectType.CET_Custom;

                m_NumUserBandCurvePoints = m_BandCurvePoints.Length;
                for (int i = 0; i < m_BandCurvePoints.Length; i++)
                {
                    m_UserBandCurvePoints[i] = m_BandCurvePoints[i];
                }
            }

            // Grab any that are close enough.
            for (int i = 0; i < m_NumUserBandCurvePoints; i++)
            {
                if ((m_UserBandCurvePoints[i] - coords).LengthSq() < 0.002f)
                {
                    saveIndex = i;
                    break;
                }
            }
            if (saveIndex == -1 && m_NumUserBandCurvePoints >= m_MaxUserCurvePoints)
            {
                return;
            }
            if (saveIndex == -1)
            {
                // Add a new one. Move the existing one to the end, and replace 
                // Whichever one that was with the new one.
                m_NumUserBandCurvePoints++;
                // The last point moves one slot up and the new point takes its old slot. That
                // keeps the end point last until SortUserCurvePoints places the new point by X.
                saveIndex = m_NumUserBandCurvePoints - 2;
                m_UserBandCurvePoints[m_NumUserBandCurvePoints - 1] = m_UserBandCurvePoints[m_NumUserBandCurvePoints - 2];
            }
            m_UserBandCurvePoints[saveIndex] = coords;

            m_CurUserBandCurvePoint = saveIndex;
            m_CurUserBandCurvePointVisible = true;
            // End points are flagged so that dragging outside never removes them.
            m_CurUserBandCurvePointEnd = m_CurUserBandCurvePoint == 0 || m_CurUserBandCurvePoint == m_NumUserBandCurvePoints - 1;
            m_DraggingPoint = true;
            // The move handler is run at once, so the point jumps to the mouse and reprocessing
            // starts without waiting for motion.
            CurveBitmapMouseMove(sender, e);
            // We've changed this to custom.

            if (m_CurveEffect.SelectedIndex != (int)eCurveEffectType.CET_Custom)
            {
                m_CurveEffect.SelectedIndex = (int)eCurveEffectType.CET_Custom;
            }
        }

        private void CurveBitmapMouseUp(object sender, MouseEventArgs e)
        {
            m_DraggingPoint = false;
        }

        /// <summary>
        /// While dragging, the point follows the mouse, clamped to the panel. Dragging outside
        /// removes an inner point (only while more than 4 points exist), and coming back re-adds it
        /// in the slot before the last point. The curve is then re-sorted, copied to
        /// m_BandCurvePoints and reprocessed. Without a drag it only updates the hovered point and
        /// its cursor.
        /// </summary>
        private void CurveBitmapMouseMove(object sender, MouseEventArgs e)
        {
            Microsoft.DirectX.Vector2 coords = new Microsoft.DirectX.Vector2((float)e.Location.X / (float)m_CurveDisplayBitmap.Width, 1.0f - (float)e.Location.Y / (float)m_CurveDisplayBitmap.Height);

            if (m_DraggingPoint)
            {
                int dx = Math.Min(e.Location.X, m_CurveDisplayBitmap.Width);
                int dy = Math.Min(e.Location.Y, m_CurveDisplayBitmap.Height);
                dx = Math.Max(dx, 0);
                dy = Math.Max(dy, 0);

                // newState is false exactly when clamping changed the coordinates, that is, when
                // the mouse is outside the panel.
                bool newState = dx == e.Location.X && dy == e.Location.Y;

                if (m_CurUserBandCurvePointEnd)
                {
                    newState = true;
                }

                if (newState != m_CurUserBandCurvePointVisible)
                {
                    if (newState)
                    {
                        // Add the new point.
                        m_NumUserBandCurvePoints++;
                        m_CurUserBandCurvePoint = m_NumUserBandCurvePoints - 2;
                        m_UserBandCurvePoints[m_NumUserBandCurvePoints - 1] = m_UserBandCurvePoints[m_NumUserBandCurvePoints - 2];
                        m_CurUserBandCurvePointVisible = true;
                    }
                    else
                    {
                        // Removal shifts later points down over the dragged one. With 4 or fewer
                        // points the point stays and keeps following the clamped position.
                        if (m_NumUserBandCurvePoints > 4)
                        {
                            // Remove the new point.
                            m_CurUserBandCurvePointVisible = false;
                            m_NumUserBandCurvePoints--;
                            for (int i = m_CurUserBandCurvePoint; i < m_NumUserBandCurvePoints; i++)
                            {
                                m_UserBandCurvePoints[i] = m_UserBandCurvePoints[i + 1];
                            }
                        }
                        else
                        {
                            m_CurUserBandCurvePointVisible = true;
                        }
                    }
                }

                // The first point stays at X = 0 and the last at X = 1, so the curve always covers
                // the full input range.
                if (m_CurUserBandCurvePoint == 0)
                {
                    dx = 0;
                    coords.X = 0.0f;
                }
                if (m_CurUserBandCurvePoint == m_NumUserBandCurvePoints - 1)
                {
                    dx = m_CurveDisplayBitmap.Width;
                    coords.X = 1.0f;
                }

                m_DraggingPointCoords.X = dx;
                m_DraggingPointCoords.Y = dy;
                Microsoft.DirectX.Vector2 newPoint = new Microsoft.DirectX.Vector2((float)dx / (float)m_CurveDisplayBitmap.Width, 1.0f - (float)dy / (float)m_CurveDisplayBitmap.Height);
                if (m_CurUserBandCurvePointVisible)
                {
                    m_UserBandCurvePoints[m_CurUserBandCurvePoint] = newPoint;
                    SortUserCurvePoints();
                }

                // A new array is built from the valid user points, so snapshots already taken keep
                // their own copy.
                m_BandCurvePoints = new Microsoft.DirectX.Vector2[m_NumUserBandCurvePoints];
                for (int i = 0; i < m_NumUserBandCurvePoints; i++)
                {
                    m_BandCurvePoints[i] = m_UserBandCurvePoints[i];
                }

                m_CurveBitmap.Cursor = m_CurUserBandCurvePointVisible ? Cursors.Hand : Cursors.No;

                // The curve panel is redrawn by the preview pass after processing, not here.
                m_ProcessingForm.ProcessImage(null, false);
            }
            else
            {
                // Hover hit test against the current curve. The bitmap is redrawn only when the
                // highlighted point changes.
                int minPoint = -1;
                for (int i = 0; i < m_BandCurvePoints.Length; i++)
                {
                    if ((m_BandCurvePoints[i] - coords).LengthSq() < 0.002f)
                    {
                        minPoint = i;
                        break;
                    }
                }
                if (minPoint != m_CurUserBandCurvePoint)
                {
                    m_CurUserBandCurvePoint = minPoint;
                    m_CurveBitmap.Cursor = minPoint == -1 ? Cursors.Cross : Cursors.Hand;

                    SetupCurveBitmap();
                }
            }
        }

        /// <summary>
        /// Leaving the panel ends the drag and keeps the point at its last position.
        /// </summary>
        private void CurveBitmapMouseLeave(object sender, EventArgs e)
        {
            m_DraggingPoint = false;
        }

        /// <summary>
        /// Sorts the valid user points by X with a bubble sort, then finds the dragged point again
        /// by value so that m_CurUserBandCurvePoint follows it. If two points are identical, the
        /// first match wins.
        /// </summary>
        private void SortUserCurvePoints()
        {
            Microsoft.DirectX.Vector2 curSel = m_UserBandCurvePoints[m_CurUserBandCurvePoint];

            // Bubble sort.
            for (int i = m_NumUserBandCurvePoints - 2; i >= 0; i--)
            {
                for (int j = 1; j <= i; j++)
                {
                    if (m_UserBandCurvePoints[j - 1].X > m_UserBandCurvePoints[j].X)
                    {
                        Microsoft.DirectX.Vector2 temp = m_UserBandCurvePoints[j - 1];
                        m_UserBandCurvePoints[j - 1] = m_UserBandCurvePoints[j];
                        m_UserBandCurvePoints[j] = temp;
                    }
                }
            }

            for (int i = 0; i < m_NumUserBandCurvePoints; i++)
            {
                if (m_UserBandCurvePoints[i] == curSel)
                {
                    m_CurUserBandCurvePoint = i;
                    break;
                }
            }
        }

        /// <summary>
        /// Hover handler that puts the input-range help into the shared help panel.
        /// </summary>
        private void InputBrightnessDescription(object sender, EventArgs e)
        {
            m_HelpText.Text = "Use the brightness range control to determine which range of brightness in the image that you want to focus attention upon, expanding that, and only that, into the output range, losing colours whose brightness level is outside of that range. This will make colours whose brightness is to the left of the input range turn to black, wherease colours whose brightness is to the right of the input range will be converted to maximum brightness. Use the automatic adjustments to shrink the range to only those brightness levels that have actually been used, often increasing the contrast of the image as a result if only a small range has been used.";
        }

        /// <summary>
        /// Hover handler for the output-range help.
        /// </summary>
        private void OutputBrightnessDescription(object sender, EventArgs e)
        {
            m_HelpText.Text = "You will not usually need to modify the output brightness range to anything other than the full range. However, you can use the range and position controls to determine which range of brightness values the input range of the image will get mapped to in the output image. For instance, if you never want to your image to become very bright, then reduce the range down towards to the darker (leftmost) band in the output. Conversely, if you want to make your image a little brighter, then reduce the range down towards to the lighter (rightmost) band in the output.";
        }

        /// <summary>
        /// Hover handler for the curve controls' help.
        /// </summary>
        private void CurvesDescription(object sender, EventArgs e)
        {
            m_HelpText.Text = "Use the curves to manipulate different attributes of the colours used in your image. The curve works only on the input range of brightness levels that you have chosen. Choose the general type of effect that you are after and then move the effect scale slider to set how much of that effect you require. You can then fine-tune the curve by dragging the control points on the curve itself to produce the exact result that you are looking for. Often you will only concentrate on manipulating the brightness level of different parts of your image, but you can also manipulate other attributes such as saturation by changing the apply to attribute.";
        }

        /// <summary>
        /// Converts normalised bounds to pixel columns by truncation: 0.333 on a width of 260 gives
        /// 86.
        /// </summary>
        private void RangeValues(float normalisedStart, float normalisedEnd, out int start, out int end, int scale)
        {
            start = (int)(normalisedStart * scale);
            end = (int)(normalisedEnd * scale);
        }

        /// <summary>
        /// Clamps the pixel bounds to 0..scale, writing them back through ref so the drag state
        /// stays in range, and stores them as normalised floats before reprocessing. A column of
        /// 300 on width 260 becomes 260, which is 1.0.
        /// </summary>
        private void ToRangeValues(ref float normalisedStart, ref float normalisedEnd, ref int start, ref int end, int scale)
        {
            start = Math.Max(start, 0);
            start = Math.Min(start, scale);
            end = Math.Max(end, 0);
            end = Math.Min(end, scale);

            float newStart = (float)start / (float)scale;
            float newEnd = (float)end / (float)scale;

            m_ProcessingForm.BlockProperties();
            normalisedStart = newStart;
            normalisedEnd = newEnd;
            m_ProcessingForm.UnblockProperties();
            m_ProcessingForm.ProcessImage(null, false);
        }

        /// <summary>
        /// A drag starts only if hovering has already set the split cursor, meaning the mouse is
        /// near a boundary. Moving an auto-located boundary marks its box indeterminate to record
        /// the manual override. m_SettingInputRange is set first, so the checkbox handlers ignore
        /// that change.
        /// </summary>
        private void InputBitmapMouseDown(object sender, MouseEventArgs e)
        {
            if (m_InputBitmap.Cursor == Cursors.VSplit)
            {
                m_SettingInputRange = true;
                if (m_SettingRangeEnd == 0 && m_StretchDark.CheckState == CheckState.Checked)
                {
                    m_StretchDark.CheckState = CheckState.Indeterminate;
                }
                if (m_SettingRangeEnd != 0 && m_StretchLight.CheckState == CheckState.Checked)
                {
                    m_StretchLight.CheckState = CheckState.Indeterminate;
                }
            }
        }

        /// <summary>
        /// Leaving the strip cancels the drag and redraws from the stored floats.
        /// </summary>
        private void InputBitmapMouseLeave(object sender, EventArgs e)
        {
            if (m_InputBitmap != null)
            {
                m_SettingInputRange = false;
                m_InputBitmap.Cursor = Cursors.Default;
                SetupInputBitmap();
            }
        }

        /// <summary>
        /// While dragging, the chosen boundary follows the mouse but stays at least 2 pixels from
        /// the other one (with the end at 100, a start at 99 becomes 98), then the range is stored
        /// and the strip redrawn. Otherwise it shows the split cursor near either boundary and
        /// records which one is nearer, with ties going to the end. It also seeds the Min and Max
        /// columns.
        /// </summary>
        private void InputBitmapMouseMove(object sender, MouseEventArgs e)
        {
            int startRange, endRange;

            RangeValues(m_InputRangeStart, m_InputRangeEnd, out startRange, out endRange, m_InputBitmap.Image.Width);

            if (m_SettingInputRange)
            {
                // Setup then...
                if (m_SettingRangeEnd == 0)
                {
                    m_SettingRangeMin = e.Location.X;
                    if (m_SettingRangeMin > m_SettingRangeMax - 2)
                    {
                        m_SettingRangeMin = m_SettingRangeMax - 2;
                    }
                }
                else
                {
                    m_SettingRangeMax = e.Location.X;
                    if (m_SettingRangeMax < m_SettingRangeMin + 2)
                    {
                        m_SettingRangeMax = m_SettingRangeMin + 2;
                    }
                }

                ToRangeValues(ref m_InputRangeStart, ref m_InputRangeEnd, ref m_SettingRangeMin, ref m_SettingRangeMax, m_InputBitmap.Image.Width);

                SetupInputBitmap();
            }
            else
            {
                if (Math.Abs(e.Location.X - startRange) < m_RangeSlack || Math.Abs(e.Location.X - endRange) < m_RangeSlack)
                {
                    m_InputBitmap.Cursor = Cursors.VSplit;
                    m_SettingRangeEnd = Math.Abs(e.Location.X - startRange) < Math.Abs(e.Location.X - endRange) ? 0 : 1;
                    m_SettingRangeMin = startRange;
                    m_SettingRangeMax = endRange;
                }
                else
                {
                    m_InputBitmap.Cursor = Cursors.Default;
                }
            }
        }

        /// <summary>
        /// Ends the drag and redraws from the stored floats.
        /// </summary>
        private void InputBitmapMouseUp(object sender, MouseEventArgs e)
        {
            m_SettingInputRange = false;

            SetupInputBitmap();
        }

        /// <summary>
        /// Same drag start as the input strip, but the output range has no auto-locate boxes to
        /// update.
        /// </summary>
        private void OutputBitmapMouseDown(object sender, MouseEventArgs e)
        {
            if (m_OutputBitmap.Cursor == Cursors.VSplit)
            { // Setup then...
                m_SettingOutputRange = true;
            }
        }

        private void OutputBitmapMouseLeave(object sender, EventArgs e)
        {
            if (m_OutputBitmap != null)
            {
                m_SettingOutputRange = false;
                m_OutputBitmap.Cursor = Cursors.Default;
                SetupOutputBitmap();
            }
        }

        /// <summary>
        /// Mirrors InputBitmapMouseMove for the output range, sharing the same drag fields.
        /// </summary>
        private void OutputBitmapMouseMove(object sender, MouseEventArgs e)
        {
            int startRange, endRange;
            RangeValues(m_OutputRangeStart, m_OutputRangeEnd, out startRange, out endRange, m_OutputBitmap.Image.Width);

            if (m_SettingOutputRange)
            {
                // Setup then...
                if (m_SettingRangeEnd == 0)
                {
                    m_SettingRangeMin = e.Location.X;
                    if (m_SettingRangeMin > m_SettingRangeMax - 2)
                    {
                        m_SettingRangeMin = m_SettingRangeMax - 2;
                    }
                }
                else
                {
                    m_SettingRangeMax = e.Location.X;
                    if (m_SettingRangeMax < m_SettingRangeMin + 2)
                    {
                        m_SettingRangeMax = m_SettingRangeMin + 2;
                    }
                }
                ToRangeValues(ref m_OutputRangeStart, ref m_OutputRangeEnd, ref m_SettingRangeMin, ref m_SettingRangeMax, m_OutputBitmap.Image.Width);

                SetupOutputBitmap();
            }
            else
            {
                if (Math.Abs(e.Location.X - startRange) < m_RangeSlack || Math.Abs(e.Location.X - endRange) < m_RangeSlack)
                {
                    m_OutputBitmap.Cursor = Cursors.VSplit;
                    m_SettingRangeEnd = Math.Abs(e.Location.X - startRange) < Math.Abs(e.Location.X - endRange) ? 0 : 1;
                    m_SettingRangeMin = startRange;
                    m_SettingRangeMax = endRange;
                }
                else
                {
                    m_OutputBitmap.Cursor = Cursors.Default;
                }
            }
        }

        /// <summary>
        /// Ends the output drag and redraws from the stored floats.
        /// </summary>
        private void OutputBitmapMouseUp(object sender, MouseEventArgs e)
        {
            m_SettingOutputRange = false;
            SetupOutputBitmap();
        }

        private void m_MagnitudeSensitivity_CheckedChanged(object sender, System.EventArgs e)
        {
            DoEffectScaleChanged(sender, e);
        }

        /// <summary>
        /// Ignored during a range drag, when the code itself sets the indeterminate state. A user
        /// click that cycles the three-state box to indeterminate is turned into unchecked, so only
        /// dragging ever leaves the box in the override state.
        /// </summary>
        private void AutoStretchDarkCheckStateChanged(object sender, System.EventArgs e)
        {
            if (!m_SettingInputRange)
            {
                if (m_StretchDark.CheckState == CheckState.Indeterminate)
                {
                    m_StretchDark.CheckState = CheckState.Unchecked;
                }
                else
                {
                    AutoStretchCheckStateChanged(sender, e);
                }
            }
        }
        private void AutoStretchLightCheckStateChanged(object sender, System.EventArgs e)
        {
            if (!m_SettingInputRange)
            {
                if (m_StretchLight.CheckState == CheckState.Indeterminate)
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
        /// A double click on the strip makes the most recently chosen boundary automatic again. The
        /// drag flag is cleared first so the checkbox handler does not ignore the change and clamps
        /// the range.
        /// </summary>
        private void InputBitmapDoubleClick(object sender, MouseEventArgs e)
        {
            m_SettingInputRange = false;
            if (m_SettingRangeEnd == 0)
            {
                m_StretchDark.CheckState = CheckState.Checked;
            }
            else
            {
                m_StretchLight.CheckState = CheckState.Checked;
            }
        }

        /// <summary>
        /// Releases the native bitmaps and detaches the PictureBox images. The nulled fields make
        /// SetupCurveBitmap and the mouse-leave handlers skip any work that arrives after closing.
        /// </summary>
        private void ImageEqualiser_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (m_BlackArrow != null)
            {
                m_BlackArrow.Dispose();
                m_BlackArrow = null;
            }
            if (m_WhiteArrow != null)
            {
                m_WhiteArrow.Dispose();
                m_WhiteArrow = null;
            }
            if (m_HistogramBitmap != null)
            {
                m_HistogramBitmap.Dispose();
                m_HistogramBitmap = null;
            }
            if (m_InputSelectedBitmap != null)
            {
                m_InputSelectedBitmap.Dispose();
                m_InputSelectedBitmap = null;
            }
            if (m_OutputScaleSelectedBitmap != null)
            {
                m_OutputScaleSelectedBitmap.Dispose();
                m_OutputScaleSelectedBitmap = null;
            }
            if (m_CurveDisplayBitmap != null)
            {
                m_CurveDisplayBitmap.Dispose();
                m_CurveDisplayBitmap = null;
            }

            m_InputBitmap.Image = null;
            m_InputBitmap = null;
            m_OutputBitmap.Image = null;
            m_OutputBitmap = null;
            m_CurveBitmap.Image = null;
            m_CurveBitmap = null;
        }
    }
}
