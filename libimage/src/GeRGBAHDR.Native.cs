/*
 * Defines a 16-byte value laid out as four floats at offsets 0, 4, 8 and 12. A static Move copies
 * them between native pointers.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Microsoft.VisualC;

namespace libimage
{
	[StructLayout(LayoutKind.Sequential, Size = 16)]
	[MiscellaneousBits(64)]
	[DebugInfoInPDB]
	[NativeCppClass]
	public struct GeRGBAHDR
	{
		/// <summary>
		/// Copies each of the four floats from x into t. Other bytes are not touched, so t and x
		/// can both point into native arrays.
		/// </summary>
		[SpecialName]
		unsafe public static void Move(GeRGBAHDR* t, GeRGBAHDR* x)
		{
			*(float*)t = *(float*)x;
			*(float*)((IntPtr)t + 4) = *(float*)((IntPtr)x + 4);
			*(float*)((IntPtr)t + 8) = *(float*)((IntPtr)x + 8);
			*(float*)((IntPtr)t + 12) = *(float*)((IntPtr)x + 12);
		}
	}
}
