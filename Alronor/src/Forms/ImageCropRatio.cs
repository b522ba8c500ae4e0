/*
 * Dialog for choosing a crop aspect ratio as a width and a height, with the ratio shown as width ÷
 * height. The constructor loads the saved width and height from the workspace's persistent state.
 * Any value change, validation or focus loss on width or height recomputes the ratio. OK writes
 * all three values back and closes with Yes; Cancel closes with No and saves nothing.
 */
using System;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;

using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;

using Alronor;

namespace Alronor.Forms
{
    public partial class ImageCropRatio : Office2007Form
    {
        public ImageCropRatio()
        {
            InitializeComponent();
            RibbonPredefinedColorSchemes.ApplyOffice2007ColorTable(this);
            ImageManipulation.SetupSuperTooltips(m_ToolTip, this);

            // Setting width fires its ValueChanged while height still holds the designer value of
            // 1, so the ratio is recomputed once height is loaded, e.g. 16 and 9 give 1.778.
            m_Width.Value = (double)ImaginaWorkspace.Instance.PersistentState().m_CropRatioW;
            m_Height.Value = (double)ImaginaWorkspace.Instance.PersistentState().m_CropRatioH;
            m_Ratio.Value = m_Width.Value / m_Height.Value;
        }

        private void m_OK_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Yes;
            ImaginaWorkspace.Instance.PersistentState().m_CropRatioW = (float)m_Width.Value;
            ImaginaWorkspace.Instance.PersistentState().m_CropRatioH = (float)m_Height.Value;
            ImaginaWorkspace.Instance.PersistentState().m_CropRatio = (float)m_Ratio.Value;
            Close();
        }

        private void m_Cancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.No;
            Close();
        }

        private void m_Width_ValueChanged(object sender, EventArgs e)
        {
            m_Ratio.Value = m_Width.Value / m_Height.Value;
        }

        private void m_Height_ValueChanged(object sender, EventArgs e)
        {
            m_Ratio.Value = m_Width.Value / m_Height.Value;
        }

        /// <summary>
        /// These CancelEventArgs overloads let the designer attach the same handler names to
        /// Validating as well as to ValueChanged and Leave.
        /// </summary>
        private void m_Height_ValueChanged(object sender, CancelEventArgs e)
        {
            m_Ratio.Value = m_Width.Value / m_Height.Value;
        }

        private void m_Width_ValueChanged(object sender, CancelEventArgs e)
        {
            m_Ratio.Value = m_Width.Value / m_Height.Value;
        }
    }
}
