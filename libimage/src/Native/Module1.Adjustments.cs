using System;
using System.Threading.Tasks;
using NativeBitmap = libimage.GeBitmap;
using PixelFormat = libimage.GeBitmap.GePixelFormat;

/// <summary>
/// The adjustments the editing tools run: invert, greyscale, sepia, brightness/contrast, gamma,
/// hue/saturation, temperature, colour balance, stretch and curves, equalise, smoothing, noise
/// reduction, film grain, paper texture, HDR exposure and background merging, plus copy, alpha
/// and normal-map helpers, blur, expand and contract.
///
/// Every edit works on the area x, y, width, height (-1 for all four = the whole bitmap), on
/// pixels read as floats B, G, R, A through DecodeRow/EncodeRow, so 32-bit, other masks and HDR
/// all take the same path (LDR results are clamped when written back). Compressed bitmaps are
/// edited uncompressed and compressed again. Each row polls the cancel flag; a cancelled or
/// failed edit returns false (rows already done keep their new values). The quality arguments
/// (0.25 for previews, 1 for the final pass) are speed hints that these exact edits do not need.
/// </summary>
internal static unsafe partial class Module1
{
	unsafe delegate void PixelEdit(float* bgra, int x, int y);
	unsafe delegate bool AreaEdit(float* pixels, int width, int height);

	//
	//	Shared helpers
	//

	/// <summary>Runs edit on every pixel of the area, row by row.</summary>
	static bool EditPixels(NativeBitmap* b, int x, int y, int width, int height, PixelEdit edit)
	{
		Restore restore;
		if(!Uncompress(b, out restore))
			return false;
		if(!Area(b, ref x, ref y, ref width, ref height))
			return Recompress(b, restore, false);
		float[] row = new float[b->m_Width * 4];
		fixed(float* pRow = row)
		{
			for(int j = y; j < y + height; j++)
			{
				if(Cancelled(b))
					return Recompress(b, restore, false);
				DecodeRow(b, j, pRow);
				for(int i = x; i < x + width; i++)
					edit(pRow + i * 4, i, j);
				EncodeRow(b, j, pRow);
			}
		}
		return Recompress(b, restore, true);
	}

	/// <summary>
	/// Hands the area to edit as one block of floats B, G, R, A (width * height * 4, row by row)
	/// and writes it back when edit returns true.
	/// </summary>
	static bool EditArea(NativeBitmap* b, int x, int y, int width, int height, AreaEdit edit)
	{
		Restore restore;
		if(!Uncompress(b, out restore))
			return false;
		if(!Area(b, ref x, ref y, ref width, ref height))
			return Recompress(b, restore, false);
		float[] pixels;
		try
		{
			pixels = new float[(long)width * height * 4];
		}
		catch(OutOfMemoryException)
		{
			return Recompress(b, restore, false);
		}
		float[] row = new float[b->m_Width * 4];
		fixed(float* pPixels = pixels, pRow = row)
		{
			for(int j = 0; j < height; j++)
			{
				DecodeRow(b, y + j, pRow);
				Buffer.MemoryCopy(pRow + x * 4, pPixels + (long)j * width * 4, width * 16L, width * 16L);
			}
			if(!edit(pPixels, width, height) || Cancelled(b))
				return Recompress(b, restore, false);
			for(int j = 0; j < height; j++)
			{
				DecodeRow(b, y + j, pRow);
				Buffer.MemoryCopy(pPixels + (long)j * width * 4, pRow + x * 4, width * 16L, width * 16L);
				EncodeRow(b, y + j, pRow);
			}
		}
		return Recompress(b, restore, true);
	}

	/// <summary>Runs row for every y below height on the worker threads (MaxThreads); false when cancelled.</summary>
	static bool ForRows(NativeBitmap* b, int height, Action<int> row)
	{
		ParallelOptions options = new ParallelOptions();
		options.MaxDegreeOfParallelism = (int)Math.Max(1u, Math.Min(64u, MaxThreads(true)));
		return Parallel.For(0, height, options, (y, state) =>
		{
			if(Cancelled(b))
			{
				state.Stop();
				return;
			}
			row(y);
		}).IsCompleted && !Cancelled(b);
	}

	static bool IsHDR(NativeBitmap* b)
	{
		return b->m_PixelFormat == PixelFormat.PIXEL_FORMAT_RGBA_HDR;
	}

	static float Luminance(float* bgra)
	{
		return bgra[2] * 0.299f + bgra[1] * 0.587f + bgra[0] * 0.114f;
	}

	static float Clamp01(float value)
	{
		return value < 0f ? 0f : value > 1f ? 1f : value;
	}

	static float SmoothStep(float edge0, float edge1, float value)
	{
		float t = Clamp01((value - edge0) / (edge1 - edge0));
		return t * t * (3f - 2f * t);
	}

	/// <summary>Scales red, green and blue so that the attribute goes from before to after.</summary>
	static void ScaleTo(float* bgra, float before, float after)
	{
		if(before > 1e-6f)
		{
			float scale = after / before;
			bgra[0] *= scale;
			bgra[1] *= scale;
			bgra[2] *= scale;
		}
		else
		{
			bgra[0] = bgra[1] = bgra[2] = after;
		}
	}

	/// <summary>Hue 0..1, saturation 0..1 and value (the largest channel) as in HSV.</summary>
	static void RgbToHsv(float* bgra, out float hue, out float saturation, out float value)
	{
		hue = ColourAttribute(bgra[2], bgra[1], bgra[0], 1f, NativeBitmap.GeColourAttribute.ATTRIBUTE_HUE);
		saturation = ColourAttribute(bgra[2], bgra[1], bgra[0], 1f, NativeBitmap.GeColourAttribute.ATTRIBUTE_SATURATION);
		value = Math.Max(bgra[2], Math.Max(bgra[1], bgra[0]));
	}

	static void HsvToRgb(float hue, float saturation, float value, float* bgra)
	{
		hue = (hue - (float)Math.Floor(hue)) * 6f;
		int sector = (int)hue % 6;
		float f = hue - (float)Math.Floor(hue);
		float p = value * (1f - saturation), q = value * (1f - saturation * f), t = value * (1f - saturation * (1f - f));
		float r, g, b;
		switch(sector)
		{
			case 0: r = value; g = t; b = p; break;
			case 1: r = q; g = value; b = p; break;
			case 2: r = p; g = value; b = t; break;
			case 3: r = p; g = q; b = value; break;
			case 4: r = t; g = p; b = value; break;
			default: r = value; g = p; b = q; break;
		}
		bgra[0] = b;
		bgra[1] = g;
		bgra[2] = r;
	}

	/// <summary>
	/// Box filter along lines of count pixels, stride floats apart, channels floats each: every
	/// output is the mean of size inputs centred on it. Edges repeat the edge pixel, or wrap.
	/// </summary>
	static void BoxLine(float* line, float* scratch, int count, int stride, int channels, int size, bool wrap)
	{
		if(size <= 1 || count <= 0)
			return;
		for(int i = 0; i < count; i++)
			for(int c = 0; c < channels; c++)
				scratch[i * channels + c] = line[(long)i * stride + c];
		int start = -(size / 2);
		for(int c = 0; c < channels; c++)
		{
			double sum = 0;
			for(int k = start; k < start + size; k++)
				sum += scratch[Wrap(k, count, wrap) * channels + c];
			for(int i = 0; i < count; i++)
			{
				line[(long)i * stride + c] = (float)(sum / size);
				sum += scratch[Wrap(i + start + size, count, wrap) * channels + c] - scratch[Wrap(i + start, count, wrap) * channels + c];
			}
		}
	}

	static int Wrap(int index, int count, bool wrap)
	{
		if(wrap)
			return ((index % count) + count) % count;
		return index < 0 ? 0 : index >= count ? count - 1 : index;
	}

	/// <summary>Box blur of a width x height block, columns wide and rows high.</summary>
	static bool BoxBlur(NativeBitmap* b, float* pixels, int width, int height, int channels, int columns, int rows, bool wrap)
	{
		float[] scratch = new float[Math.Max(width, height) * channels];
		fixed(float* pScratch = scratch)
		{
			for(int j = 0; j < height && columns > 1; j++)
			{
				if(Cancelled(b))
					return false;
				BoxLine(pixels + (long)j * width * channels, pScratch, width, channels, channels, columns, wrap);
			}
			for(int i = 0; i < width && rows > 1; i++)
			{
				if(Cancelled(b))
					return false;
				BoxLine(pixels + (long)i * channels, pScratch, height, width * channels, channels, rows, wrap);
			}
		}
		return true;
	}

	/// <summary>A repeatable random value in -1..1 for a seed and a lattice point.</summary>
	static float Hash(uint seed, int x, int y)
	{
		uint h = seed * 0x9E3779B1u ^ (uint)x * 0x85EBCA77u ^ (uint)y * 0xC2B2AE3Du;
		h ^= h >> 15;
		h *= 0x2C1B3C6Du;
		h ^= h >> 12;
		h *= 0x297A2D39u;
		h ^= h >> 15;
		return h / 2147483647.5f - 1f;
	}

	/// <summary>Smoothly interpolated lattice noise in -1..1, one lattice cell per unit.</summary>
	static float ValueNoise(uint seed, float x, float y)
	{
		int x0 = (int)Math.Floor(x), y0 = (int)Math.Floor(y);
		float fx = x - x0, fy = y - y0;
		fx = fx * fx * (3f - 2f * fx);
		fy = fy * fy * (3f - 2f * fy);
		float top = Hash(seed, x0, y0) + (Hash(seed, x0 + 1, y0) - Hash(seed, x0, y0)) * fx;
		float bottom = Hash(seed, x0, y0 + 1) + (Hash(seed, x0 + 1, y0 + 1) - Hash(seed, x0, y0 + 1)) * fx;
		return top + (bottom - top) * fy;
	}

	//
	//	Colour
	//

	public static bool Invert(NativeBitmap* b, int areaX, int areaY, int areaWidth, int areaHeight)
	{
		// Red, green and blue turn into 1 - value (HDR values above 1 become 0); alpha stays.
		return EditPixels(b, areaX, areaY, areaWidth, areaHeight, (p, x, y) =>
		{
			for(int c = 0; c < 3; c++)
				p[c] = Math.Max(0f, 1f - p[c]);
		});
	}

	public static bool GreyScale(NativeBitmap* b, int areaX, int areaY, int areaWidth, int areaHeight)
	{
		// Each pixel becomes grey at its luminance.
		return EditPixels(b, areaX, areaY, areaWidth, areaHeight, (p, x, y) =>
		{
			p[0] = p[1] = p[2] = Luminance(p);
		});
	}

	public static bool Sepia(NativeBitmap* b, float ratio, int areaX, int areaY, int areaWidth, int areaHeight)
	{
		// Adds a warm brown tint whose luminance is zero, strongest in the mid-tones (4L(1-L)) and
		// nothing at black and white, so the luminance stays and nothing clips. Ratio 0..1 is the
		// amount; on a grey picture 1 gives a full sepia tone.
		const float red = 0.12f, green = -0.0222828f, blue = -0.2f;
		return EditPixels(b, areaX, areaY, areaWidth, areaHeight, (p, x, y) =>
		{
			float luminance = Clamp01(Luminance(p));
			float amount = ratio * 4f * luminance * (1f - luminance);
			p[0] += blue * amount;
			p[1] += green * amount;
			p[2] += red * amount;
		});
	}

	public static bool BrightnessContrast(NativeBitmap* b, float brightnessRatio, bool additiveBrightness, float contrastRatio, bool localContrast, float contrastArea, float quality, int areaX, int areaY, int areaWidth, int areaHeight)
	{
		// Brightness -1..1: additive adds it to every channel, otherwise the channels are scaled
		// by 1 + brightness. Contrast -1..1: global scales the distance from mid-grey by
		// 1 + contrast; local adds contrast times the difference between the luminance and its
		// average over a window contrastArea (0..0.5) of the bitmap's longer side across.
		int window = (int)(contrastArea * Math.Max(b != null ? b->m_Width : 0, b != null ? b->m_Height : 0)) | 1;
		return EditArea(b, areaX, areaY, areaWidth, areaHeight, (pixels, width, height) =>
		{
			long count = (long)width * height;
			for(long i = 0; i < count; i++)
			{
				float* p = pixels + i * 4;
				for(int c = 0; c < 3; c++)
					p[c] = additiveBrightness ? p[c] + brightnessRatio : p[c] * (1f + brightnessRatio);
			}
			if(contrastRatio == 0f)
				return true;
			if(!localContrast)
			{
				for(long i = 0; i < count; i++)
					for(int c = 0; c < 3; c++)
						pixels[i * 4 + c] = (pixels[i * 4 + c] - 0.5f) * (1f + contrastRatio) + 0.5f;
				return true;
			}
			if(window <= 1)
				return true;
			float[] luminance = new float[count];
			fixed(float* pLuminance = luminance)
			{
				for(long i = 0; i < count; i++)
					pLuminance[i] = Luminance(pixels + i * 4);
				float[] average = (float[])luminance.Clone();
				fixed(float* pAverage = average)
				{
					// Two box passes come close to a gaussian.
					if(!BoxBlur(b, pAverage, width, height, 1, window, window, false) || !BoxBlur(b, pAverage, width, height, 1, window, window, false))
						return false;
					for(long i = 0; i < count; i++)
					{
						float detail = contrastRatio * (pLuminance[i] - pAverage[i]);
						for(int c = 0; c < 3; c++)
							pixels[i * 4 + c] += detail;
					}
				}
			}
			return true;
		});
	}

	public static bool Gamma(NativeBitmap* b, float gammaRatio, float quality, int areaX, int areaY, int areaWidth, int areaHeight)
	{
		// Encodes with gamma level gammaRatio (0.4..2.5): each channel becomes value^(1/gamma),
		// so 2.2 brightens a linear picture and 1 changes nothing. Alpha stays.
		if(gammaRatio <= 0f)
			return false;
		double power = 1.0 / gammaRatio;
		return EditPixels(b, areaX, areaY, areaWidth, areaHeight, (p, x, y) =>
		{
			for(int c = 0; c < 3; c++)
				if(p[c] > 0f)
					p[c] = (float)Math.Pow(p[c], power);
		});
	}

	static float Saturate(float saturation, float saturationRatio)
	{
		return Clamp01(saturation * (1f + saturationRatio));
	}

	public static bool HueSaturation(NativeBitmap* b, float hueRatio, float saturationRatio, int areaX, int areaY, int areaWidth, int areaHeight)
	{
		// Hue -1..1 turns the hue by up to half the colour circle either way; saturation -1..1
		// scales it by 1 + ratio (-1 = grey). Brightness (HSV value) stays.
		return EditPixels(b, areaX, areaY, areaWidth, areaHeight, (p, x, y) =>
		{
			float hue, saturation, value;
			RgbToHsv(p, out hue, out saturation, out value);
			HsvToRgb(hue + hueRatio * 0.5f, Saturate(saturation, saturationRatio), value, p);
		});
	}

	public static bool TemperatureSaturation(NativeBitmap* b, float temperatureRatio, float saturationRatio, bool preserveWhite, int areaX, int areaY, int areaWidth, int areaHeight)
	{
		// Temperature -1..1: warm (positive) raises red and lowers blue by up to 25%, cool the
		// other way. With preserveWhite the shift fades out as a pixel nears white (its smallest
		// channel nears 1), so white stays white. Then saturation as in HueSaturation.
		return EditPixels(b, areaX, areaY, areaWidth, areaHeight, (p, x, y) =>
		{
			float shift = temperatureRatio * 0.25f;
			if(preserveWhite)
				shift *= 1f - Clamp01(Math.Min(p[0], Math.Min(p[1], p[2])));
			p[2] *= 1f + shift;
			p[0] *= 1f - shift;
			if(saturationRatio != 0f)
			{
				float hue, saturation, value;
				RgbToHsv(p, out hue, out saturation, out value);
				HsvToRgb(hue, Saturate(saturation, saturationRatio), value, p);
			}
		});
	}

	public static bool RedGreenBlueBalance(NativeBitmap* b, float redRatio, float greenRatio, float blueRatio, int areaX, int areaY, int areaWidth, int areaHeight)
	{
		// Each channel is scaled by 1 + its ratio (-1..1).
		return EditPixels(b, areaX, areaY, areaWidth, areaHeight, (p, x, y) =>
		{
			p[0] *= 1f + blueRatio;
			p[1] *= 1f + greenRatio;
			p[2] *= 1f + redRatio;
		});
	}

	//
	//	Stretch, curves, equalise
	//

	/// <summary>Luminance for ATTRIBUTE_LUMINANCE, otherwise the brightness (largest channel).</summary>
	static float BrightnessOf(float* p, NativeBitmap.GeColourAttribute attribute)
	{
		return attribute == NativeBitmap.GeColourAttribute.ATTRIBUTE_LUMINANCE ? Luminance(p) : Math.Max(p[2], Math.Max(p[1], p[0]));
	}

	/// <summary>
	/// Stretch and curves. First the brightness attribute (luminance or brightness) is mapped
	/// linearly from inputPosition +- inputRange / 2 onto outputPosition +- outputRange / 2:
	/// values below the input range go to its bottom, above it (LDR) to its top; the colour is
	/// scaled so that its hue and saturation stay. Then, with count points, the curve
	/// horizontal -> vertical (EqualiserCurve) is applied to the attribute chosen: hue,
	/// saturation, brightness, luminance, red+green+blue (each), with alpha, or one channel.
	/// monochromaticisation pulls colours that were brightened toward grey by the same factor, so
	/// faint colour differences in the dark are not amplified. The arrays are not kept.
	/// </summary>
	public static bool StretchEqualise(NativeBitmap* b, float inputPosition, float inputRange, float outputPosition, float outputRange, NativeBitmap.GeColourAttribute brightnessAttribute, float* horizontal, float* vertical, int count, NativeBitmap.GeColourAttribute attribute, bool monochromaticisation, float quality, int areaX, int areaY, int areaWidth, int areaHeight)
	{
		if(!Valid(b) || (count > 0 && (horizontal == null || vertical == null)))
			return false;
		float[] xs = new float[Math.Max(0, count)], ys = new float[Math.Max(0, count)];
		for(int i = 0; i < count; i++)
		{
			xs[i] = horizontal[i];
			ys[i] = vertical[i];
		}
		float inputStart = inputPosition - inputRange * 0.5f, outputStart = outputPosition - outputRange * 0.5f;
		bool linear = inputPosition != outputPosition || inputRange != outputRange;
		bool hdr = IsHDR(b);
		fixed(float* pXs = xs, pYs = ys)
		{
			float* curveX = pXs, curveY = pYs;
			return EditPixels(b, areaX, areaY, areaWidth, areaHeight, (p, x, y) =>
			{
				float before = Luminance(p);
				if(linear)
				{
					float value = BrightnessOf(p, brightnessAttribute);
					float t = inputRange > 0f ? (value - inputStart) / inputRange : value >= inputStart ? 1f : 0f;
					t = hdr ? Math.Max(0f, t) : Clamp01(t);
					ScaleTo(p, value, outputStart + t * outputRange);
				}
				if(count > 0)
					ApplyCurve(p, curveX, curveY, count, attribute);
				float after = Luminance(p);
				if(monochromaticisation && before > 1e-6f && after > before)
				{
					float keep = before / after;
					for(int c = 0; c < 3; c++)
						p[c] = after + (p[c] - after) * keep;
				}
			});
		}
	}

	static void ApplyCurve(float* p, float* xs, float* ys, int count, NativeBitmap.GeColourAttribute attribute)
	{
		float hue, saturation, value;
		switch(attribute)
		{
			case NativeBitmap.GeColourAttribute.ATTRIBUTE_HUE:
				RgbToHsv(p, out hue, out saturation, out value);
				HsvToRgb(EqualiserCurve(xs, ys, count, hue), saturation, value, p);
				break;
			case NativeBitmap.GeColourAttribute.ATTRIBUTE_SATURATION:
				RgbToHsv(p, out hue, out saturation, out value);
				HsvToRgb(hue, Clamp01(EqualiserCurve(xs, ys, count, saturation)), value, p);
				break;
			case NativeBitmap.GeColourAttribute.ATTRIBUTE_BRIGHTNESS:
			case NativeBitmap.GeColourAttribute.ATTRIBUTE_LUMINANCE:
				value = BrightnessOf(p, attribute);
				ScaleTo(p, value, EqualiserCurve(xs, ys, count, value));
				break;
			case NativeBitmap.GeColourAttribute.ATTRIBUTE_RED_GREEN_BLUE:
			case NativeBitmap.GeColourAttribute.ATTRIBUTE_RED_GREEN_BLUE_ALPHA:
				for(int c = 0; c < (attribute == NativeBitmap.GeColourAttribute.ATTRIBUTE_RED_GREEN_BLUE ? 3 : 4); c++)
					p[c] = EqualiserCurve(xs, ys, count, p[c]);
				break;
			case NativeBitmap.GeColourAttribute.ATTRIBUTE_RED:
				p[2] = EqualiserCurve(xs, ys, count, p[2]);
				break;
			case NativeBitmap.GeColourAttribute.ATTRIBUTE_GREEN:
				p[1] = EqualiserCurve(xs, ys, count, p[1]);
				break;
			case NativeBitmap.GeColourAttribute.ATTRIBUTE_BLUE:
				p[0] = EqualiserCurve(xs, ys, count, p[0]);
				break;
			case NativeBitmap.GeColourAttribute.ATTRIBUTE_ALPHA:
				p[3] = EqualiserCurve(xs, ys, count, p[3]);
				break;
		}
	}

	/// <summary>
	/// Histogram equalisation of the brightness attribute (luminance or brightness) over the
	/// area: each value goes to the fraction of the area's pixels above the darkest that are no
	/// brighter, times the top of the range (1, or the brightest HDR value), and the colour is
	/// scaled to match. A narrow histogram spreads over the whole range.
	/// </summary>
	public static bool EqualiseBrightness(NativeBitmap* b, NativeBitmap.GeColourAttribute brightnessAttribute, int areaX, int areaY, int areaWidth, int areaHeight)
	{
		const int bins = 4096;
		int x = areaX, y = areaY, width = areaWidth, height = areaHeight;
		if(!Valid(b) || !Area(b, ref x, ref y, ref width, ref height))
			return false;
		double[] counts = new double[bins];
		float top = 1f;
		float[] row = new float[b->m_Width * 4];
		fixed(float* pRow = row)
		{
			for(int pass = 0; pass < 2; pass++)
			{
				for(int j = y; j < y + height; j++)
				{
					if(Cancelled(b))
						return false;
					DecodeRow(b, j, pRow);
					for(int i = x; i < x + width; i++)
					{
						float value = BrightnessOf(pRow + i * 4, brightnessAttribute);
						if(pass == 0)
							top = Math.Max(top, value);
						else
							counts[EqualiseBin(value, top, bins)]++;
					}
				}
			}
		}
		double total = (double)width * height, below = counts[0] / total;
		float[] map = new float[bins];
		double sum = 0;
		for(int i = 0; i < bins; i++)
		{
			sum += counts[i];
			map[i] = below >= 1.0 ? 0f : (float)Math.Max(0.0, (sum / total - below) / (1.0 - below)) * top;
		}
		return EditPixels(b, x, y, width, height, (p, i, j) =>
		{
			float value = BrightnessOf(p, brightnessAttribute);
			ScaleTo(p, value, map[EqualiseBin(value, top, bins)]);
		});
	}

	static int EqualiseBin(float value, float top, int bins)
	{
		int bin = (int)(value / top * (bins - 1) + 0.5f);
		return bin < 0 ? 0 : bin >= bins ? bins - 1 : bin;
	}

	//
	//	Smoothing and noise
	//

	public static bool Smooth(NativeBitmap* b, float smoothRatio, float preserveEdgesRatio, int areaX, int areaY, int areaWidth, int areaHeight)
	{
		// A 3x3 gaussian (1 2 1) whose result is mixed in by smoothRatio (0..1). With
		// preserveEdgesRatio (0..1) each neighbour also counts less the more its colour differs
		// (bilateral), so edges blur less.
		float sigma = 0.02f + 0.5f * (1f - Clamp01(preserveEdgesRatio)) * (1f - Clamp01(preserveEdgesRatio));
		return EditArea(b, areaX, areaY, areaWidth, areaHeight, (pixels, width, height) =>
		{
			float[] copy = new float[(long)width * height * 4];
			fixed(float* pCopy = copy)
			{
				float* source = pCopy;
				Buffer.MemoryCopy(pixels, source, copy.Length * 4L, copy.Length * 4L);
				return ForRows(b, height, y =>
				{
					float* sum = stackalloc float[4];
					for(int x = 0; x < width; x++)
					{
						float* centre = source + ((long)y * width + x) * 4;
						float total = 0f;
						sum[0] = sum[1] = sum[2] = sum[3] = 0f;
						for(int dy = -1; dy <= 1; dy++)
						{
							for(int dx = -1; dx <= 1; dx++)
							{
								float* n = source + ((long)Wrap(y + dy, height, false) * width + Wrap(x + dx, width, false)) * 4;
								float weight = (2 - Math.Abs(dx)) * (2 - Math.Abs(dy));
								if(preserveEdgesRatio > 0f)
								{
									float difference = Math.Max(Math.Abs(n[0] - centre[0]), Math.Max(Math.Abs(n[1] - centre[1]), Math.Abs(n[2] - centre[2])));
									weight *= (float)Math.Exp(-difference * difference / (2f * sigma * sigma));
								}
								for(int c = 0; c < 4; c++)
									sum[c] += n[c] * weight;
								total += weight;
							}
						}
						float* output = pixels + ((long)y * width + x) * 4;
						for(int c = 0; c < 4; c++)
							output[c] = centre[c] + (sum[c] / total - centre[c]) * smoothRatio;
					}
				});
			}
		});
	}

	public static bool ReduceNoise(NativeBitmap* b, float ratio, int numIterations, int areaX, int areaY, int areaWidth, int areaHeight)
	{
		// Median filter: each channel becomes the median of the square of radius ratio (1..4,
		// whole pixels) around it; repeated numIterations times.
		int radius = Math.Max(1, (int)ratio), side = radius * 2 + 1;
		return EditArea(b, areaX, areaY, areaWidth, areaHeight, (pixels, width, height) =>
		{
			float[] copy = new float[(long)width * height * 4];
			fixed(float* pCopy = copy)
			{
				float* source = pCopy;
				for(int iteration = 0; iteration < Math.Max(1, numIterations); iteration++)
				{
					Buffer.MemoryCopy(pixels, source, copy.Length * 4L, copy.Length * 4L);
					bool completed = ForRows(b, height, y =>
					{
						float[] window = new float[side * side];
						long* rows = stackalloc long[side];
						for(int k = 0; k < side; k++)
							rows[k] = (long)Wrap(y + k - radius, height, false) * width;
						for(int x = 0; x < width; x++)
						{
							for(int c = 0; c < 4; c++)
							{
								int n = 0;
								for(int k = 0; k < side; k++)
									for(int dx = -radius; dx <= radius; dx++)
										window[n++] = source[(rows[k] + Wrap(x + dx, width, false)) * 4 + c];
								pixels[((long)y * width + x) * 4 + c] = Median(window, n);
							}
						}
					});
					if(!completed)
						return false;
				}
			}
			return true;
		});
	}

	/// <summary>The middle of the first count values (reorders them): quickselect.</summary>
	static float Median(float[] values, int count)
	{
		int low = 0, high = count - 1, middle = count / 2;
		while(low < high)
		{
			float pivot = values[(low + high) / 2];
			int i = low, j = high;
			while(i <= j)
			{
				while(values[i] < pivot)
					i++;
				while(values[j] > pivot)
					j--;
				if(i <= j)
				{
					float t = values[i];
					values[i++] = values[j];
					values[j--] = t;
				}
			}
			if(middle <= j)
				high = j;
			else if(middle >= i)
				low = i;
			else
				break;
		}
		return values[middle];
	}

	public static bool ReduceNoiseIntelligently(NativeBitmap* b, float noiseSize, float smoothness, float structurePreservation, float generalSmoothing, float directionalSmoothing, int numIterations, int areaX, int areaY, int areaWidth, int areaHeight)
	{
		// Anisotropic diffusion: colour flows between neighbours, less across edges. noiseSize
		// (0..10) sets the steps per iteration, smoothness (0..10) the step, structurePreservation
		// (0..2) how small a luminance step already counts as an edge, generalSmoothing (0..100)
		// the share that flows regardless of edges, directionalSmoothing (0..1) how much the edge
		// test looks along each direction rather than at the whole gradient.
		int steps = Math.Max(1, numIterations) * (1 + (int)(Math.Max(0f, noiseSize) * 2f));
		float step = 0.25f * Clamp01(0.25f + smoothness / 4f);
		float edge = 0.02f + 0.2f / (1f + 2f * Math.Max(0f, structurePreservation));
		float general = Clamp01(generalSmoothing / 100f), directional = Clamp01(directionalSmoothing);
		return EditArea(b, areaX, areaY, areaWidth, areaHeight, (pixels, width, height) =>
		{
			float[] copy = new float[(long)width * height * 4];
			float[] luminances = new float[(long)width * height];
			fixed(float* pCopy = copy, pLuminances = luminances)
			{
				float* source = pCopy, luminance = pLuminances;
				for(int s = 0; s < steps; s++)
				{
					Buffer.MemoryCopy(pixels, source, copy.Length * 4L, copy.Length * 4L);
					for(long i = 0; i < luminances.Length; i++)
						luminance[i] = Luminance(source + i * 4);
					bool completed = ForRows(b, height, y =>
					{
						for(int x = 0; x < width; x++)
						{
							long index = (long)y * width + x;
							int left = Wrap(x - 1, width, false), right = Wrap(x + 1, width, false), up = Wrap(y - 1, height, false), down = Wrap(y + 1, height, false);
							float gx = (luminance[(long)y * width + right] - luminance[(long)y * width + left]) * 0.5f;
							float gy = (luminance[(long)down * width + x] - luminance[(long)up * width + x]) * 0.5f;
							float gradient = (float)Math.Sqrt(gx * gx + gy * gy);
							float* output = pixels + index * 4;
							for(int d = 0; d < 4; d++)
							{
								long neighbour = d == 0 ? (long)y * width + right : d == 1 ? (long)y * width + left : d == 2 ? (long)down * width + x : (long)up * width + x;
								float difference = Math.Abs(luminance[neighbour] - luminance[index]);
								float strength = (directional * difference + (1f - directional) * gradient) / edge;
								float conduction = general + (1f - general) * (float)Math.Exp(-strength * strength);
								for(int c = 0; c < 4; c++)
									output[c] += step * conduction * (source[neighbour * 4 + c] - source[index * 4 + c]);
							}
						}
					});
					if(!completed)
						return false;
				}
			}
			return true;
		});
	}

	public static bool AddNoise(NativeBitmap* b, float darkenRatio, float lightenRatio, float scale, uint randomSeed, NativeBitmap.GeNoiseType type, float edgeFading, int areaX, int areaY, int areaWidth, int areaHeight)
	{
		// Film grain from the seed, laid on the bitmap's own pixel grid so that any area gets the
		// same grain as the whole. scale is the grain size as a fraction of the longer side.
		// NOISE_1800_TO_1950: coarse grey grain with clumps; NOISE_1960_TO_1980: fine colour
		// grain, each channel its own. Negative grain darkens by up to darkenRatio, positive
		// lightens toward white by up to lightenRatio. edgeFading (0..1) darkens toward the edges.
		if(!Valid(b))
			return false;
		int bitmapWidth = b->m_Width, bitmapHeight = b->m_Height;
		float cell = Math.Max(1f, scale * Math.Max(bitmapWidth, bitmapHeight));
		bool old = type == NativeBitmap.GeNoiseType.NOISE_1800_TO_1950;
		bool hdr = IsHDR(b);
		return EditPixels(b, areaX, areaY, areaWidth, areaHeight, (p, x, y) =>
		{
			float grey = old ? Math.Max(-1f, Math.Min(1f, 1.5f * (0.7f * ValueNoise(randomSeed, x / cell, y / cell) + 0.3f * ValueNoise(randomSeed + 1, x / (cell * 4f), y / (cell * 4f))))) : 0f;
			for(int c = 0; c < 3; c++)
			{
				float noise = old ? grey : Math.Max(-1f, Math.Min(1f, 1.5f * ValueNoise(randomSeed + 2 + (uint)c, x / (cell * 0.5f), y / (cell * 0.5f))));
				p[c] = noise < 0f ? p[c] * (1f + noise * darkenRatio) : hdr ? p[c] * (1f + noise * lightenRatio) : p[c] + noise * lightenRatio * (1f - p[c]);
			}
			if(edgeFading > 0f)
			{
				float dx = (x + 0.5f) / bitmapWidth * 2f - 1f, dy = (y + 0.5f) / bitmapHeight * 2f - 1f;
				float fade = 1f - edgeFading * SmoothStep(0.5f, 1.4142f, (float)Math.Sqrt(dx * dx + dy * dy));
				for(int c = 0; c < 3; c++)
					p[c] *= fade;
			}
		});
	}

	public static bool PaperTexturise(NativeBitmap* b, float ratio, float scale, uint randomSeed, int areaX, int areaY, int areaWidth, int areaHeight)
	{
		// Paper texture: a seeded height field (three octaves of noise, the finest 4 * scale
		// pixels across, stretched along x like fibres) lit from the top left; the light and shade
		// scale the colour by up to 0.3 * ratio (0..1) either way.
		float cell = Math.Max(1f, 4f * scale);
		return EditPixels(b, areaX, areaY, areaWidth, areaHeight, (p, x, y) =>
		{
			float shade = (PaperHeight(randomSeed, x + 1, y + 1, cell) - PaperHeight(randomSeed, x - 1, y - 1, cell)) * 2f;
			shade = Math.Max(-1f, Math.Min(1f, shade));
			for(int c = 0; c < 3; c++)
				p[c] *= 1f + ratio * 0.3f * shade;
		});
	}

	static float PaperHeight(uint seed, int x, int y, float cell)
	{
		float height = 0f, amplitude = 0.5f;
		for(int octave = 0; octave < 3; octave++, cell *= 2f, amplitude *= 0.5f)
			height += amplitude * ValueNoise(seed + (uint)octave, x / (cell * 2f), y / cell);
		return height;
	}

	//
	//	HDR exposure
	//

	/// <summary>
	/// Tone-maps the picture (any format, usually HDR) into the given format (UNKNOWN = 32-bit
	/// A8R8G8B8; 0xFFFFFFFF bits and masks = that format's defaults). M is the brightest channel
	/// value in the picture, F = 2^(2 * p0) a brightness factor for p0 -1..1.
	///   CLAMP: with an exposure point p1 > 0 the window p1 - p0 .. p1 (fractions of M, p0 the
	///          range) becomes 0..1; without one (p1 = 0) the picture is divided by M and scaled by F.
	///   NORMALISE: divided by M, scaled by F.
	///   PHOTORECEPTOR: each channel I becomes I / (I + s), s = (La / F)^m, La the log-average
	///          luminance, m from the spread of luminances (Reinhard and Devlin); M maps to 1.
	///   NON_LINEAR_MASK: divided by M and scaled by F, then raised to 2^(1 - 2 * mask), mask the
	///          blurred inverted luminance, so dark parts are lifted and bright parts held back.
	/// clamp limits the result to 0..1 (LDR formats always are). p2 and p3 are unused.
	/// </summary>
	public static bool Expose(NativeBitmap* b, NativeBitmap.GeExposureMethod method, float p0, float p1, float p2, float p3, bool clamp, PixelFormat format, uint bpp, uint redMask, uint greenMask, uint blueMask, uint alphaMask)
	{
		if(!Valid(b) || format == PixelFormat.PIXEL_FORMAT_RGBA_PALETTISED || b->m_PixelFormat == PixelFormat.PIXEL_FORMAT_RGBA_PALETTISED)
			return false;
		int width = b->m_Width, height = b->m_Height;
		NativeBitmap* target = (NativeBitmap*)Allocate((uint)sizeof(NativeBitmap));
		Clear(target, sizeof(NativeBitmap));
		if(!AllocatePixels(target, PixelFormat.PIXEL_FORMAT_RGBA_HDR, 128, width, height))
		{
			Free(target);
			return false;
		}
		float* pixels = (float*)target->m_Pixels;
		long count = (long)width * height;
		for(int y = 0; y < height; y++)
			DecodeRow(b, y, pixels + (long)y * width * 4);
		float brightest = 0f, smallest = float.MaxValue;
		double logSum = 0;
		for(long i = 0; i < count; i++)
		{
			float* p = pixels + i * 4;
			brightest = Math.Max(brightest, Math.Max(p[0], Math.Max(p[1], p[2])));
			float luminance = Math.Max(0f, Luminance(p));
			smallest = Math.Min(smallest, luminance);
			logSum += Math.Log(1e-4 + luminance);
		}
		if(brightest <= 0f)
			brightest = 1f;
		float factor = (float)Math.Pow(2.0, 2.0 * p0);
		if(method == NativeBitmap.GeExposureMethod.EXPOSURE_PHOTORECEPTOR_PHYSIOLOGY)
		{
			double average = Math.Exp(logSum / count), logMaximum = Math.Log(1e-4 + brightest), logMinimum = Math.Log(1e-4 + smallest);
			double spread = logMaximum - logMinimum > 1e-6 ? (logMaximum - Math.Log(1e-4 + average)) / (logMaximum - logMinimum) : 0.5;
			double m = 0.3 + 0.7 * Math.Pow(Math.Max(0.0, spread), 1.4);
			float s = (float)Math.Pow(average / factor, m);
			float top = brightest / (brightest + s);
			for(long i = 0; i < count; i++)
				for(int c = 0; c < 3; c++)
				{
					float value = Math.Max(0f, pixels[i * 4 + c]);
					pixels[i * 4 + c] = value / (value + s) / top;
				}
		}
		else if(method == NativeBitmap.GeExposureMethod.EXPOSURE_CLAMP && p1 > 0f)
		{
			float range = Math.Max(1e-6f, p0), bottom = (p1 - range) * brightest;
			for(long i = 0; i < count; i++)
				for(int c = 0; c < 3; c++)
					pixels[i * 4 + c] = (pixels[i * 4 + c] - bottom) / (range * brightest);
		}
		else
		{
			for(long i = 0; i < count; i++)
				for(int c = 0; c < 3; c++)
					pixels[i * 4 + c] = pixels[i * 4 + c] / brightest * factor;
			if(method == NativeBitmap.GeExposureMethod.EXPOSURE_NON_LINEAR_MASK)
			{
				float[] mask = new float[count];
				fixed(float* pMask = mask)
				{
					for(long i = 0; i < count; i++)
						pMask[i] = 1f - Clamp01(Luminance(pixels + i * 4));
					int window = Math.Max(width, height) / 30 | 1;
					if(!BoxBlur(b, pMask, width, height, 1, window, window, false) || !BoxBlur(b, pMask, width, height, 1, window, window, false))
					{
						DropPixels(target);
						return false;
					}
					for(long i = 0; i < count; i++)
					{
						double power = Math.Pow(2.0, 1.0 - 2.0 * pMask[i]);
						for(int c = 0; c < 3; c++)
							if(pixels[i * 4 + c] > 0f)
								pixels[i * 4 + c] = (float)Math.Pow(pixels[i * 4 + c], power);
					}
				}
			}
		}
		if(Cancelled(b))
		{
			DropPixels(target);
			return false;
		}
		if(clamp)
			for(long i = 0; i < count * 4; i++)
				pixels[i] = Clamp01(pixels[i]);
		TakePixels(b, target);
		return Convert(b, NativeBitmap.GeConversionQuality.QUALITY_HIGH, format == PixelFormat.PIXEL_FORMAT_UNKNOWN ? PixelFormat.PIXEL_FORMAT_RGBA : format, bpp, redMask, greenMask, blueMask, alphaMask);
	}

	//
	//	Merging, resizing, copying
	//

	/// <summary>
	/// Keys the picture against colour and puts background behind it (stretched to the picture's
	/// size, nearest pixel). For each pixel the hue (around the circle, weighted by the smaller
	/// saturation of the two), saturation and brightness differ from the key colour's by some
	/// amount: under the minimum that attribute says background, over the maximum foreground,
	/// in between a blend. A pixel is as much foreground as its most different attribute says.
	/// </summary>
	public static bool MergeBackground(NativeBitmap* b, NativeBitmap* background, libimage.GeRGBAHDR* colour, float minimumHue, float maximumHue, float minimumSaturation, float maximumSaturation, float minimumBrightness, float maximumBrightness, int areaX, int areaY, int areaWidth, int areaHeight)
	{
		if(!Valid(background) || colour == null)
			return false;
		float keyHue, keySaturation, keyValue;
		RgbToHsv((float*)colour, out keyHue, out keySaturation, out keyValue);
		int width = b != null ? b->m_Width : 0, height = b != null ? b->m_Height : 0;
		int backgroundWidth = background->m_Width, backgroundHeight = background->m_Height;
		float[] backgroundRow = new float[backgroundWidth * 4];
		int decodedRow = -1;
		return EditPixels(b, areaX, areaY, areaWidth, areaHeight, (p, x, y) =>
		{
			int by = Math.Min(backgroundHeight - 1, (int)((y + 0.5) * backgroundHeight / height));
			int bx = Math.Min(backgroundWidth - 1, (int)((x + 0.5) * backgroundWidth / width));
			fixed(float* pBackground = backgroundRow)
			{
				if(by != decodedRow)
				{
					DecodeRow(background, by, pBackground);
					decodedRow = by;
				}
				float hue, saturation, value;
				RgbToHsv(p, out hue, out saturation, out value);
				float hueDifference = Math.Abs(hue - keyHue);
				hueDifference = Math.Min(hueDifference, 1f - hueDifference) * Math.Min(saturation, keySaturation);
				float foreground = Math.Max(KeyWeight(hueDifference, minimumHue, maximumHue), Math.Max(KeyWeight(Math.Abs(saturation - keySaturation), minimumSaturation, maximumSaturation), KeyWeight(Math.Abs(value - keyValue), minimumBrightness, maximumBrightness)));
				float* under = pBackground + bx * 4;
				for(int c = 0; c < 4; c++)
					p[c] = under[c] + (p[c] - under[c]) * foreground;
			}
		});
	}

	static float KeyWeight(float difference, float minimum, float maximum)
	{
		if(maximum <= minimum)
			return difference > minimum ? 1f : 0f;
		return Clamp01((difference - minimum) / (maximum - minimum));
	}

	/// <summary>Resample to width x height, bilinear when filtered, else nearest pixel.</summary>
	public static bool Resize(NativeBitmap* b, int width, int height, bool filtered)
	{
		return Resize(b, width, height, filtered ? NativeBitmap.GeResizeMethod.RESIZE_BILINEAR_FILTER : NativeBitmap.GeResizeMethod.RESIZE_POINT_SAMPLE);
	}

	/// <summary>
	/// Copies the area of source (-1 x4 = all of it) into b with its top left at x, y; what falls
	/// outside b is left out. The formats may differ.
	/// </summary>
	public static bool Copy(NativeBitmap* b, NativeBitmap* source, int x, int y, int areaX, int areaY, int areaWidth, int areaHeight)
	{
		if(!Valid(source) || !Area(source, ref areaX, ref areaY, ref areaWidth, ref areaHeight))
			return false;
		float[] sourceRow = new float[source->m_Width * 4];
		return EditPixels(b, x, y, areaWidth, areaHeight, (p, i, j) =>
		{
			fixed(float* pSource = sourceRow)
			{
				if(i == Math.Max(0, x))
					DecodeRow(source, areaY + j - y, pSource);
				float* from = pSource + (areaX + i - x) * 4;
				for(int c = 0; c < 4; c++)
					p[c] = from[c];
			}
		});
	}

	public static bool LuminanceToAlpha(NativeBitmap* b, int areaX, int areaY, int areaWidth, int areaHeight)
	{
		// Alpha becomes the luminance; the colour stays.
		return EditPixels(b, areaX, areaY, areaWidth, areaHeight, (p, x, y) =>
		{
			p[3] = Luminance(p);
		});
	}

	/// <summary>
	/// Turns the picture into a normal map of its height (the luminance, or the alpha when
	/// getAlphaChannelAsHeightMap): slopes from a Sobel filter times multiplier, the unit normal
	/// stored as red = x, green = y, blue = z, each 0.5 + n / 2. With setAlphaChannelAsHeightMap
	/// the alpha becomes the height, otherwise it stays.
	/// </summary>
	public static bool NormalMap(NativeBitmap* b, float multiplier, bool getAlphaChannelAsHeightMap, bool setAlphaChannelAsHeightMap)
	{
		return EditArea(b, -1, -1, -1, -1, (pixels, width, height) =>
		{
			float[] heights = new float[(long)width * height];
			for(long i = 0; i < heights.Length; i++)
				heights[i] = getAlphaChannelAsHeightMap ? pixels[i * 4 + 3] : Luminance(pixels + i * 4);
			for(int y = 0; y < height; y++)
			{
				if(Cancelled(b))
					return false;
				for(int x = 0; x < width; x++)
				{
					int left = Wrap(x - 1, width, false), right = Wrap(x + 1, width, false), up = Wrap(y - 1, height, false), down = Wrap(y + 1, height, false);
					float dx = (heights[(long)up * width + right] + 2f * heights[(long)y * width + right] + heights[(long)down * width + right]
						- heights[(long)up * width + left] - 2f * heights[(long)y * width + left] - heights[(long)down * width + left]) * 0.125f;
					float dy = (heights[(long)down * width + left] + 2f * heights[(long)down * width + x] + heights[(long)down * width + right]
						- heights[(long)up * width + left] - 2f * heights[(long)up * width + x] - heights[(long)up * width + right]) * 0.125f;
					float nx = -dx * multiplier, ny = -dy * multiplier, length = (float)Math.Sqrt(nx * nx + ny * ny + 1f);
					float* p = pixels + ((long)y * width + x) * 4;
					p[2] = 0.5f + 0.5f * nx / length;
					p[1] = 0.5f + 0.5f * ny / length;
					p[0] = 0.5f + 0.5f / length;
					if(setAlphaChannelAsHeightMap)
						p[3] = heights[(long)y * width + x];
				}
			}
			return true;
		});
	}

	public static bool Blur(NativeBitmap* b, int columns, int rows, bool wrap, int areaX, int areaY, int areaWidth, int areaHeight)
	{
		// Box blur, columns pixels wide and rows high; the edges of the area repeat, or wrap round.
		return EditArea(b, areaX, areaY, areaWidth, areaHeight, (pixels, width, height) => BoxBlur(b, pixels, width, height, 4, columns, rows, wrap));
	}

	public static bool MultiplyColourByAlpha(NativeBitmap* b, float power)
	{
		// Red, green and blue are multiplied by alpha^power.
		return EditPixels(b, -1, -1, -1, -1, (p, x, y) =>
		{
			float scale = (float)Math.Pow(Clamp01(p[3]), power);
			p[0] *= scale;
			p[1] *= scale;
			p[2] *= scale;
		});
	}

	/// <summary>Adds horizontalPixels of transparent black on the left and right, verticalPixels on top and bottom.</summary>
	public static bool Expand(NativeBitmap* b, int horizontalPixels, int verticalPixels)
	{
		if(!Valid(b) || horizontalPixels < 0 || verticalPixels < 0)
			return false;
		Restore restore;
		if(!Uncompress(b, out restore))
			return false;
		int width = b->m_Width, height = b->m_Height, bytes = b->m_BitsPerPixel / 8;
		NativeBitmap* target = NewPixelsLike(b, width + horizontalPixels * 2, height + verticalPixels * 2);
		if(target == null)
			return Recompress(b, restore, false);
		for(int y = 0; y < height; y++)
			Buffer.MemoryCopy(b->m_Pixels + (long)y * width * bytes, target->m_Pixels + ((long)(y + verticalPixels) * target->m_Width + horizontalPixels) * bytes, (long)width * bytes, (long)width * bytes);
		TakePixels(b, target);
		return Recompress(b, restore, true);
	}

	/// <summary>Removes horizontalPixels on the left and right, verticalPixels on top and bottom.</summary>
	public static bool Contract(NativeBitmap* b, int horizontalPixels, int verticalPixels)
	{
		if(!Valid(b) || horizontalPixels < 0 || verticalPixels < 0 || b->m_Width <= horizontalPixels * 2 || b->m_Height <= verticalPixels * 2)
			return false;
		return Crop(b, horizontalPixels, verticalPixels, b->m_Width - horizontalPixels * 2, b->m_Height - verticalPixels * 2);
	}
}
