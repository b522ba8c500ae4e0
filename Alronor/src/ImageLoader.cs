/*
 * Holds the state of one image file load: the file name, the progress of the load, the loaded
 * bitmap and a flag set by other code.
 */
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using libimage.Managed;

namespace Alronor
{
    public class ImageLoader
    {
        public enum LoadState
        {
            Queued,
            Loading,
            Loaded,
            LoadFailed
        };

        public LoadState m_LoadState;
        public GeBitmap m_Bitmap;
        public string m_FileName = "";
        public bool m_RequiresExposure;

        public ImageLoader(string fileName)
        {
            m_FileName = fileName;
        }
    }
}
