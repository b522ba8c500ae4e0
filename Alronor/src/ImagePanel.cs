using System.Windows.Forms;

namespace Alronor
{
    public class ImagePanel : Panel
    {
        public ImagePanel()
            : base()
        {
            // Painting happens only in OnPaint, with no separate background erase, so the renderer
            // draws the whole panel each time.
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.Opaque | ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.EnableNotifyMessage, true);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // No frame is drawn while a tool's worker changes the current image on its own thread.
            if (ImaginaWorkspace.Instance != null && !Alronor.Forms.ImageProcessing.Working())
                ImaginaWorkspace.Instance.Render(true);
        }

        /// <summary>
        /// Left empty so the background is not cleared before the renderer draws over it.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
        }
    }
}
