using System;

/// <summary>
/// Colour management in own code (mscms.dll, the Windows colour system, is not there under Mono,
/// and the machines have no monitor profile, so the monitor is taken as sRGB). A transform is a
/// block of memory from Allocate: a 3x3 matrix from the source's linear RGB to linear sRGB and the source's
/// transfer exponent; the bits are linearised, multiplied, clipped to the sRGB gamut (relative
/// colorimetric: both spaces have the D65 white) and encoded with the sRGB curve.
/// DeleteColorTransform and CloseColorProfile free such blocks.
/// </summary>
internal static unsafe partial class Module1
{
	// Adobe RGB (1998): linear RGB to XYZ (D65), and XYZ to linear sRGB (IEC 61966-2-1).
	static readonly double[] s_AdobeRGBToXYZ =
	{
		0.5767309, 0.1855540, 0.1881852,
		0.2973769, 0.6273491, 0.0752741,
		0.0270343, 0.0706872, 0.9911085,
	};
	static readonly double[] s_XYZToLinearSRGB =
	{
		3.2404542, -1.5371385, -0.4985314,
		-0.9692660, 1.8760108, 0.0415560,
		0.0556434, -0.2040259, 1.0572252,
	};
	const float AdobeRGBGamma = 563f / 256f;

	/// <summary>
	/// A transform from the colour space (GeEXIFProperties.GeColourSpace: 1 = Adobe RGB) to the
	/// sRGB monitor, or null where none is needed (sRGB, and uncalibrated, shown as sRGB).
	/// </summary>
	internal static void* CreateColorTransform(int colourSpace)
	{
		if(colourSpace != (int)libimage.Managed.GeEXIFProperties.GeColourSpace.COLOUR_SPACE_ADOBE_RGB)
			return null;
		float* transform = (float*)Allocate(10 * sizeof(float));
		for(int row = 0; row < 3; row++)
			for(int column = 0; column < 3; column++)
			{
				double sum = 0;
				for(int k = 0; k < 3; k++)
					sum += s_XYZToLinearSRGB[row * 3 + k] * s_AdobeRGBToXYZ[k * 3 + column];
				transform[row * 3 + column] = (float)sum;
			}
		transform[9] = AdobeRGBGamma;
		return transform;
	}

	/// <summary>
	/// Converts bits in place: rows of stride bytes, pixels of B,G,R bytes (stride / width bytes
	/// each, 3 or 4; a fourth byte, alpha, is kept).
	/// </summary>
	internal static void TransformBits(void* colorTransform, byte* bits, int width, int height, int stride)
	{
		float* transform = (float*)colorTransform;
		if(transform == null || bits == null || width <= 0 || height <= 0 || stride / width < 3)
			return;
		int bytes = Math.Min(4, stride / width);
		float* linear = stackalloc float[256];
		for(int i = 0; i < 256; i++)
			linear[i] = (float)Math.Pow(i / 255.0, transform[9]);
		const int steps = 4096;
		byte* encode = stackalloc byte[steps + 1];
		for(int i = 0; i <= steps; i++)
		{
			double v = (double)i / steps;
			v = v <= 0.0031308 ? v * 12.92 : 1.055 * Math.Pow(v, 1 / 2.4) - 0.055;
			encode[i] = (byte)Math.Min(255, (int)(v * 255 + 0.5));
		}
		for(int y = 0; y < height; y++)
		{
			byte* p = bits + (long)y * stride;
			for(int x = 0; x < width; x++, p += bytes)
			{
				float b = linear[p[0]], g = linear[p[1]], r = linear[p[2]];
				for(int c = 0; c < 3; c++)
				{
					float v = transform[c * 3] * r + transform[c * 3 + 1] * g + transform[c * 3 + 2] * b;
					v = v < 0f ? 0f : v > 1f ? 1f : v;
					p[2 - c] = encode[(int)(v * steps + 0.5f)];
				}
			}
		}
	}

	public static void DeleteColorTransform(void* transform)
	{
		Free(transform);
	}

	public static void CloseColorProfile(void* profile)
	{
		Free(profile);
	}
}
