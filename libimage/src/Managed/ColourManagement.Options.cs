/*
 * Gives the colour management settings a value equality. Quality starts at 1 and GamutChecking at
 * true. The other fields start at zero or false.
 */
using System.Runtime.InteropServices;

namespace libimage.Managed
{
	public partial class ColourManagement
	{
		public class Options
		{
			public int RenderingIntent;
			public bool RelativeColorimetric;
			public bool FastTranslate;
			public bool PreserveBlack;
			public int Quality = 1;
			public bool GamutChecking = true;

			[return: MarshalAs(UnmanagedType.U1)]
			public static bool operator ==(Options lhs, Options rhs)
			{
				// Compares all six fields in turn, so two separate instances with equal settings
				// compare equal.
				return lhs.RenderingIntent == rhs.RenderingIntent && lhs.Quality == rhs.Quality && lhs.GamutChecking == rhs.GamutChecking && lhs.RelativeColorimetric == rhs.RelativeColorimetric && lhs.FastTranslate == rhs.FastTranslate && lhs.PreserveBlack == rhs.PreserveBlack;
			}

			[return: MarshalAs(UnmanagedType.U1)]
			public static bool operator !=(Options lhs, Options rhs)
			{
				// Defined as the negation of ==, so the two operators always agree.
				return !(lhs == rhs);
			}
		}
	}
}
