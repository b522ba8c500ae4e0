/*
 * Declares a callback type that receives an ImageScaled value and returns a bool.
 */
using System.Windows.Forms;
using System.Threading;
using Timer = System.Windows.Forms.Timer;

namespace Alronor.Forms
{
	public delegate bool ImageScaledDelegate(ImageScaled imageScaled);
}
