/*
 * A DotNetBar Office2007Form subclass that holds one public ImageProcessingForm reference.
 */
namespace Alronor.Forms
{
    public class ImageProcessingParentForm : DevComponents.DotNetBar.Office2007Form
    {
        /// <summary>
        /// Starts null, because nothing here assigns it.
        /// </summary>
        public ImageProcessingForm m_ProcessingForm;

        public ImageProcessingParentForm()
        {

        }
    }
}
