/*
 * Declares the callback signatures the image forms pass around: refreshing a scaled view, building
 * argument objects, running or cancelling bitmap processing, and signalling exit.
 */
using System.Drawing.Imaging;
using System.Windows.Forms;
using libimage.Managed;

namespace Alronor.Forms
{
	public delegate bool UpdateImageDelegate(ImageProcessor processor, ScalingArguments scalingArguments, bool force);
	public delegate object ProcessArgumentsDelegate();
	public delegate bool ProcessImageDelegate(ProcessImageContainer processImageContainer);
	public delegate bool BackgroundProcessImageDelegate(GeBitmap bitmap, object baseArguments);
	public delegate bool CancelProcessImageDelegate(GeBitmap bitmap);
	public delegate void ProcessExitDelegate();
}
