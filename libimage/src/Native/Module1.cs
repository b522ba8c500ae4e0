/*
 * Native bitmaps live in unmanaged memory, and almost every operation passes through one common
 * form: rows of floats B, G, R, A read by DecodeRow and written back by EncodeRow. Operations that
 * change size or layout fill a bare pixel holder from NewPixelsLike, and TakePixels then moves the
 * holder's pixels into the original bitmap, which keeps its EXIF and other settings. DXT bitmaps
 * are decompressed by Uncompress before geometry work, and Recompress converts them back
 * afterwards, on failure too. Long loops poll the bitmap's m_Cancelled byte and drop the
 * half-built holder. Resize runs two separable filter passes through Parallel.For, capped by
 * MaxThreads.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using NativeBitmap = libimage.GeBitmap;
using PixelFormat = libimage.GeBitmap.GePixelFormat;

/// <summary>
/// The native side of libimage, written in C#: memory, creation and copying of native bitmaps,
/// conversion between pixel formats, crop, flip, mirror, rotate, straighten, resize and the
/// histogram. Module1.Files.cs and the codec files hold loading and saving.
///
/// Helpers for the other Module1 files (all memory is Marshal.AllocHGlobal, freed with Free):
///   NewBitmap()                          a zeroed native bitmap, EXIF values marked missing (-1);
///                                        free it with delete(), which also frees pixels and strings.
///   AllocatePixels(b, format, bpp, w, h) frees any old pixels, allocates w*h*bpp/8 zeroed bytes
///                                        (DXT: 4x4 blocks of 8 or 16 bytes), sets width, height,
///                                        format, bpp, the default masks and the valid flag (+4).
///                                        Set other masks after it. Returns false on a bad size.
///   FreePixels(b)                        frees the pixels and clears the valid flag.
///   PixelBytes(format, bpp, w, h)        byte count of such pixels.
///   DefaultMasks(format, bpp, ...)       32: A8R8G8B8, 24: R8G8B8, 16: R5G6B5, 8: grey; HDR masks
///                                        are channel indices, default B,G,R,A = r 2, g 1, b 0, a 3.
///   CopyString(sbyte*) / CopyString(char*)  an AllocHGlobal copy (null stays null); EXIF make,
///                                        model, title, author and comments are held this way.
///   FreeEXIFStrings(e)                   frees and nulls those five strings.
///   DecodeRow(b, y, float* bgra) / EncodeRow(b, y, float* bgra)  one row as floats B,G,R,A
///                                        (LDR 0..1) for any format and masks (DecodeRow reads DXT).
///   GetPixel / SetPixel(b, x, y, float* bgra), ColourAttribute(r, g, b, a, attribute),
///   RawDevelopment / EXIFProperties (raw settings set by copy, get / EXIF: pointers into b) are here too.
///   EqualiserCurve(xs, ys, n, x)         the curve FromEqualiser draws (piecewise linear).
/// </summary>
internal static unsafe partial class Module1
{
	//
	//	Memory
	//

	public static void* Allocate(uint size)
	{
		// AllocHGlobal does not zero the block; NewBitmap, AllocatePixels and NewPixelsLike call
		// Clear themselves where zeros are needed.
		return (void*)Marshal.AllocHGlobal((IntPtr)(long)size);
	}

	public static void Free(void* memory)
	{
		// The null test lets callers free fields that were never allocated, for example FreePixels
		// on a bitmap fresh from NewBitmap.
		if(memory != null)
			Marshal.FreeHGlobal((IntPtr)memory);
	}

	/// <summary>
	/// A plain free of the block; the bitmap overload below also frees what the bitmap owns.
	/// </summary>
	public static void delete(void* memory)
	{
		Free(memory);
	}

	public static void delete(NativeBitmap* b)
	{
		if(b == null)
			return;
		// Owned memory is freed first because its pointers are read through b, which is gone after
		// the last step.
		FreePixels(b);
		FreeEXIFStrings(&b->m_EXIF);
		Free(b);
	}

	internal static NativeBitmap* NewBitmap()
	{
		NativeBitmap* b = (NativeBitmap*)Allocate((uint)sizeof(NativeBitmap));
		// Zeroing first makes every pointer null and every flag 0, so delete and FreePixels on a
		// bitmap that never got pixels free nothing.
		Clear(b, sizeof(NativeBitmap));
		b->m_EXIF.m_ISO = -1;
		b->m_EXIF.m_ExposureProgram = -1;
		b->m_EXIF.m_ExposureMode = -1;
		b->m_EXIF.m_WhiteBalance = -1;
		b->m_EXIF.m_MeteringMode = -1;
		b->m_EXIF.m_Flash = -1;
		// The colour space starts as uncalibrated rather than 0.
		b->m_EXIF.m_ColourSpace = (int)libimage.Managed.GeEXIFProperties.GeColourSpace.COLOUR_SPACE_UNCALIBRATED;
		return b;
	}

	/// <summary>
	/// Zeroes eight bytes per store, then the remainder one byte at a time; for size 13 that is one
	/// ulong store over bytes 0..7 and five byte stores over 8..12.
	/// </summary>
	static void Clear(void* memory, long size)
	{
		byte* p = (byte*)memory;
		long i = 0;
		for(; i + 8 <= size; i += 8)
			*(ulong*)(p + i) = 0;
		for(; i < size; i++)
			p[i] = 0;
	}

	/// <summary>
	/// Counts up to the terminating zero and copies length + 1 bytes so the copy is terminated too;
	/// "hi" gives a 3-byte block. The result must be released with Free.
	/// </summary>
	internal static sbyte* CopyString(sbyte* text)
	{
		if(text == null)
			return null;
		int length = 0;
		while(text[length] != 0)
			length++;
		sbyte* copy = (sbyte*)Allocate((uint)length + 1);
		Buffer.MemoryCopy(text, copy, length + 1, length + 1);
		return copy;
	}

	/// <summary>
	/// Same as the sbyte version but two bytes per character: "hi" gives a 6-byte block including
	/// the terminating zero char.
	/// </summary>
	internal static char* CopyString(char* text)
	{
		if(text == null)
			return null;
		int length = 0;
		while(text[length] != 0)
			length++;
		char* copy = (char*)Allocate((uint)(length + 1) * 2);
		Buffer.MemoryCopy(text, copy, (length + 1) * 2, (length + 1) * 2);
		return copy;
	}

	/// <summary>
	/// Each pointer is nulled after freeing, so a second call, or delete after this, frees nothing
	/// twice.
	/// </summary>
	internal static void FreeEXIFStrings(libimage.GeEXIFProperties* e)
	{
		Free(e->m_Make); e->m_Make = null;
		Free(e->m_Model); e->m_Model = null;
		Free(e->m_Title); e->m_Title = null;
		Free(e->m_Author); e->m_Author = null;
		Free(e->m_Comments); e->m_Comments = null;
	}

	internal static bool IsCompressed(PixelFormat format)
	{
		// Every enum value from DXT1 through DXT5 counts as compressed, so the DXT members must
		// stay consecutive.
		return format >= PixelFormat.PIXEL_FORMAT_DXT1 && format <= PixelFormat.PIXEL_FORMAT_DXT5;
	}

	/// <summary>
	/// DXT sizes round each side up to whole 4x4 blocks and ignore bpp: DXT1 at 10x6 is 3 x 2
	/// blocks of 8 bytes, 48 bytes. Uncompressed is width*height*bpp/8, so 10x6 at 24 bpp is 180
	/// bytes; the long cast on the first factor keeps large images from overflowing int.
	/// </summary>
	internal static long PixelBytes(PixelFormat format, int bpp, int width, int height)
	{
		if(IsCompressed(format))
			return (long)((width + 3) / 4) * ((height + 3) / 4) * (format == PixelFormat.PIXEL_FORMAT_DXT1 ? 8 : 16);
		return (long)width * height * bpp / 8;
	}

	/// <summary>
	/// DXT1 is 4 bits per pixel, the other DXT formats 8, HDR 128 (four floats), palettised 8 and
	/// everything else 32. For DXT the value is nominal, since PixelBytes sizes those by blocks.
	/// </summary>
	internal static int DefaultBitsPerPixel(PixelFormat format)
	{
		switch(format)
		{
			case PixelFormat.PIXEL_FORMAT_RGBA_HDR: return 128;
			case PixelFormat.PIXEL_FORMAT_DXT1: return 4;
			case PixelFormat.PIXEL_FORMAT_RGBA_PALETTISED: return 8;
			default: return IsCompressed(format) ? 8 : 32;
		}
	}

	/// <summary>
	/// For HDR the "masks" are indices of the four channel slots in a pixel, not bit masks. DXT,
	/// palettised and RGBA at any bpp other than 32, 24, 16 or 8 get all-zero masks. At 8 bits all
	/// three colour masks cover the same byte, so that byte decodes as grey.
	/// </summary>
	internal static void DefaultMasks(PixelFormat format, int bpp, out uint red, out uint green, out uint blue, out uint alpha)
	{
		red = green = blue = alpha = 0;
		if(format == PixelFormat.PIXEL_FORMAT_RGBA_HDR)
		{
			red = 2; green = 1; blue = 0; alpha = 3;
		}
		else if(format == PixelFormat.PIXEL_FORMAT_RGBA)
		{
			switch(bpp)
			{
				case 32: red = 0x00FF0000; green = 0x0000FF00; blue = 0x000000FF; alpha = 0xFF000000; break;
				case 24: red = 0xFF0000; green = 0x00FF00; blue = 0x0000FF; break;
				case 16: red = 0xF800; green = 0x07E0; blue = 0x001F; break;
				case 8: red = green = blue = 0xFF; break;
			}
		}
	}

	internal static bool AllocatePixels(NativeBitmap* b, PixelFormat format, int bpp, int width, int height)
	{
		// The old pixels are freed before any check, so a false return leaves b without pixels and
		// marked invalid.
		FreePixels(b);
		if(width <= 0 || height <= 0 || bpp <= 0 || format == PixelFormat.PIXEL_FORMAT_UNKNOWN)
			return false;
		// HDR must be 64 (four halves) or 128 (four floats); uncompressed LDR must be whole bytes
		// up to 32, so 12 or 40 are refused; DXT formats accept any positive bpp.
		if(format == PixelFormat.PIXEL_FORMAT_RGBA_HDR ? bpp != 64 && bpp != 128 : !IsCompressed(format) && ((bpp & 7) != 0 || bpp > 32))
			return false;
		long size = PixelBytes(format, bpp, width, height);
		byte* pixels = (byte*)Marshal.AllocHGlobal((IntPtr)size);
		Clear(pixels, size);
		b->m_Pixels = pixels;
		b->m_Valid = 1;
		b->m_Width = width;
		b->m_Height = height;
		b->m_PixelFormat = format;
		b->m_BitsPerPixel = bpp;
		DefaultMasks(format, bpp, out b->m_RedMask, out b->m_GreenMask, out b->m_BlueMask, out b->m_AlphaMask);
		return true;
	}

	/// <summary>
	/// Size, format and masks are left as they were; only the pixels and the valid flag go.
	/// </summary>
	internal static void FreePixels(NativeBitmap* b)
	{
		Free(b->m_Pixels);
		b->m_Pixels = null;
		b->m_Valid = 0;
	}

	/// <summary>Hands the pixels of from over to b (whose own are freed) and frees from.</summary>
	static void TakePixels(NativeBitmap* b, NativeBitmap* from)
	{
		FreePixels(b);
		b->m_Pixels = from->m_Pixels;
		b->m_Valid = from->m_Valid;
		b->m_Width = from->m_Width;
		b->m_Height = from->m_Height;
		b->m_PixelFormat = from->m_PixelFormat;
		b->m_BitsPerPixel = from->m_BitsPerPixel;
		b->m_RedMask = from->m_RedMask;
		b->m_GreenMask = from->m_GreenMask;
		b->m_BlueMask = from->m_BlueMask;
		b->m_AlphaMask = from->m_AlphaMask;
		from->m_Pixels = null;
		from->m_Valid = 0;
		Free(from);
	}

	/// <summary>
	/// A bare holder for new pixels, zeroed with Clear rather than made by NewBitmap, so its EXIF
	/// integers stay 0. The masks are copied after AllocatePixels because that call writes the
	/// defaults for the format.
	/// </summary>
	static NativeBitmap* NewPixelsLike(NativeBitmap* b, int width, int height)
	{
		NativeBitmap* result = (NativeBitmap*)Allocate((uint)sizeof(NativeBitmap));
		Clear(result, sizeof(NativeBitmap));
		if(!AllocatePixels(result, b->m_PixelFormat, b->m_BitsPerPixel, width, height))
		{
			Free(result);
			return null;
		}
		result->m_RedMask = b->m_RedMask;
		result->m_GreenMask = b->m_GreenMask;
		result->m_BlueMask = b->m_BlueMask;
		result->m_AlphaMask = b->m_AlphaMask;
		return result;
	}

	/// <summary>
	/// Discards a holder that will not be handed to TakePixels, after a failure or a cancel.
	/// </summary>
	static void DropPixels(NativeBitmap* pixels)
	{
		FreePixels(pixels);
		Free(pixels);
	}

	/// <summary>
	/// Nonzero asks the running operation to stop; Convert, Rotate90, Rotate, Resize and Histogram
	/// check it once per row or per row of blocks.
	/// </summary>
	static bool Cancelled(NativeBitmap* b)
	{
		return b->m_Cancelled != 0;
	}

	static bool Valid(NativeBitmap* b)
	{
		// Both the valid flag and the pixel pointer must be set; a clone of an invalid bitmap has
		// a null pointer whatever its flag held.
		return b != null && b->m_Valid != 0 && b->m_Pixels != null;
	}

	//
	//	Create, copy, destroy, size
	//

	public static bool Create(NativeBitmap* b, PixelFormat format, int bpp, int width, int height, uint redMask, uint greenMask, uint blueMask, uint alphaMask, bool clear)
	{
		// bpp -1 picks the format's default from DefaultBitsPerPixel.
		if(bpp == -1)
			bpp = DefaultBitsPerPixel(format);
		if(!AllocatePixels(b, format, bpp, width, height))
			return false;
		// redMask uint.MaxValue keeps the defaults AllocatePixels chose; any other value replaces
		// all four masks at once. The pixels are already zeroed by AllocatePixels.
		if(redMask != uint.MaxValue)
		{
			b->m_RedMask = redMask;
			b->m_GreenMask = greenMask;
			b->m_BlueMask = blueMask;
			b->m_AlphaMask = alphaMask;
		}
		return true;
	}

	/// <summary>
	/// A null source yields an empty bitmap from NewBitmap, with EXIF integers marked missing.
	/// </summary>
	public static NativeBitmap* Clone(NativeBitmap* source)
	{
		NativeBitmap* b = NewBitmap();
		if(source == null)
			return b;
		// The raw copy duplicates every pointer too, so the pixel pointer and the five EXIF
		// strings are replaced below; otherwise both bitmaps would share them and deleting both
		// would free them twice.
		Buffer.MemoryCopy(source, b, sizeof(NativeBitmap), sizeof(NativeBitmap));
		b->m_Pixels = null;
		// The copy starts uncancelled even if the source was being cancelled.
		b->m_Cancelled = 0;
		if(Valid(source))
		{
			long size = PixelBytes(source->m_PixelFormat, source->m_BitsPerPixel, source->m_Width, source->m_Height);
			b->m_Pixels = (byte*)Marshal.AllocHGlobal((IntPtr)size);
			Buffer.MemoryCopy(source->m_Pixels, b->m_Pixels, size, size);
		}
		else
		{
			// An invalid source gives an invalid copy without pixels, whatever size and format
			// fields came across.
			b->m_Valid = 0;
		}
		b->m_EXIF.m_Make = CopyString(source->m_EXIF.m_Make);
		b->m_EXIF.m_Model = CopyString(source->m_EXIF.m_Model);
		b->m_EXIF.m_Title = CopyString(source->m_EXIF.m_Title);
		b->m_EXIF.m_Author = CopyString(source->m_EXIF.m_Author);
		b->m_EXIF.m_Comments = CopyString(source->m_EXIF.m_Comments);
		return b;
	}

	/// <summary>
	/// Unlike delete, the struct and its EXIF strings stay; only the pixels go and the size becomes
	/// 0 x 0.
	/// </summary>
	public static void Destroy(NativeBitmap* b)
	{
		FreePixels(b);
		b->m_Width = 0;
		b->m_Height = 0;
	}

	/// <summary>
	/// An invalid bitmap reports 0 bytes; the long size is narrowed to int.
	/// </summary>
	public static int NumPixelBytes(NativeBitmap* b, int unused0, int unused1, int unused2)
	{
		if(!Valid(b))
			return 0;
		return (int)PixelBytes(b->m_PixelFormat, b->m_BitsPerPixel, b->m_Width, b->m_Height);
	}

	/// <summary>The settings are copied into b's own.</summary>
	public static void RawDevelopment(NativeBitmap* b, NativeBitmap.GeRawDevelopment* rawDevelopment)
	{
		// The settings are copied by value, so later changes to the caller's struct do not reach
		// b.
		b->m_RawDevelopment = *rawDevelopment;
	}

	public static NativeBitmap.GeRawDevelopment* RawDevelopment(NativeBitmap* b)
	{
		// A pointer into b itself; it is usable only while b is alive, and writes through it
		// change b.
		return &b->m_RawDevelopment;
	}

	public static libimage.GeEXIFProperties* EXIFProperties(NativeBitmap* b)
	{
		return &b->m_EXIF;
	}

	/// <summary>
	/// Looks at the alpha of every pixel: UsesAlpha (+76) when any is below opaque,
	/// TransparentAlpha (+78) when any is fully transparent. Returns UsesAlpha.
	/// </summary>
	public static bool DetermineAlphaUsage(NativeBitmap* b)
	{
		// Uncompressed LDR bitmaps without an alpha mask decode alpha as 1, so both flags end
		// clear for them. A pixel with alpha 128/255 (about 0.502) sets only UsesAlpha; alpha 0
		// sets both.
		if(!Valid(b))
			return false;
		bool uses = false, transparent = false;
		// One row buffer of four floats per pixel is reused for every row.
		float[] buffer = new float[b->m_Width * 4];
		fixed(float* pRow = buffer)
		{
			for(int y = 0; y < b->m_Height; y++)
			{
				DecodeRow(b, y, pRow);
				for(int x = 0; x < b->m_Width; x++)
				{
					float alpha = pRow[x * 4 + 3];
					uses |= alpha < 1f;
					transparent |= alpha <= 0f;
				}
			}
		}
		b->m_UsesAlpha = (byte)(uses ? 1 : 0);
		b->m_TransparentAlpha = (byte)(transparent ? 1 : 0);
		return uses;
	}

	/// <summary>
	/// Sets the exposure of the picture from its luminance: point (+80) the log-average, range
	/// (+84) the brightest value.
	/// </summary>
	public static void DetermineExposure(NativeBitmap* b)
	{
		if(!Valid(b))
			return;
		double logSum = 0;
		float brightest = 0;
		float[] buffer = new float[b->m_Width * 4];
		fixed(float* pRow = buffer)
		{
			for(int y = 0; y < b->m_Height; y++)
			{
				DecodeRow(b, y, pRow);
				for(int x = 0; x < b->m_Width; x++)
				{
					// DecodeRow leaves floats in B, G, R, A order, so index 2 is red and index 0
					// blue.
					float luminance = ColourAttribute(pRow[x * 4 + 2], pRow[x * 4 + 1], pRow[x * 4], 1f, NativeBitmap.GeColourAttribute.ATTRIBUTE_LUMINANCE);
					// The 1e-4 offset keeps black pixels from giving log(0); negative HDR
					// luminance is clamped to 0 first.
					logSum += Math.Log(1e-4 + Math.Max(0f, luminance));
					brightest = Math.Max(brightest, luminance);
				}
			}
		}
		// The exponent of the mean log is the geometric mean: two pixels of luminance 0.25 and 1
		// give exp((ln 0.2501 + ln 1.0001) / 2), about 0.5.
		b->m_ExposurePoint = (float)Math.Exp(logSum / ((double)b->m_Width * b->m_Height));
		b->m_ExposureRange = brightest;
	}

	//
	//	Pixels as floats B, G, R, A
	//

	static float HalfToFloat(ushort h)
	{
		// A half is 1 sign bit, 5 exponent bits (bias 15) and 10 mantissa bits; 0x3C00 has
		// exponent 15 and mantissa 0, so it is 1.0.
		int sign = (h >> 15) & 1, exponent = (h >> 10) & 31, mantissa = h & 1023;
		float value;
		// Exponent 0 is zero or subnormal, mantissa times 2^-24; exponent 31 is infinity or NaN.
		if(exponent == 0)
			value = mantissa * (1f / 16777216f);
		else if(exponent == 31)
			value = mantissa == 0 ? float.PositiveInfinity : float.NaN;
		else
			value = (float)((1 + mantissa / 1024.0) * Math.Pow(2, exponent - 15));
		return sign != 0 ? -value : value;
	}

	static ushort FloatToHalf(float f)
	{
		uint bits = *(uint*)&f;
		uint sign = (bits >> 16) & 0x8000;
		// The float exponent (bias 127) is rebased to the half bias 15: 1.0f is 0x3F800000,
		// exponent 127 - 127 + 15 = 15, which gives 0x3C00.
		int exponent = (int)((bits >> 23) & 0xFF) - 127 + 15;
		uint mantissa = bits & 0x7FFFFF;
		// Infinity stays infinity; a NaN gets a mantissa bit set so it stays NaN rather than
		// becoming infinity.
		if(((bits >> 23) & 0xFF) == 0xFF)
			return (ushort)(sign | 0x7C00 | (mantissa != 0 ? 0x200u : 0));
		// Values too large for a half become infinity of the same sign.
		if(exponent >= 31)
			return (ushort)(sign | 0x7C00);
		// Results below the smallest normal half become subnormals: the hidden bit is restored and
		// the mantissa shifted down with half-up rounding; below 2^-25 the result is signed zero.
		if(exponent <= 0)
		{
			if(exponent < -10)
				return (ushort)sign;
			mantissa |= 0x800000;
			return (ushort)(sign | ((mantissa + (1u << (13 - exponent))) >> (14 - exponent)));
		}
		// The top ten mantissa bits are kept and bit 12 rounds half up; a carry out of the
		// mantissa rolls into the exponent, which gives the next power of two or, from exponent
		// 30, infinity.
		uint half = sign | ((uint)exponent << 10) | (mantissa >> 13);
		if((mantissa & 0x1000) != 0)
			half++;
		return (ushort)half;
	}

	/// <summary>
	/// Counts trailing zero bits: 0x07E0 gives 5. A zero mask returns at once, as the loop would
	/// never end on it.
	/// </summary>
	static int Shift(uint mask)
	{
		int shift = 0;
		if(mask == 0)
			return 0;
		while((mask & 1) == 0)
		{
			mask >>= 1;
			shift++;
		}
		return shift;
	}

	/// <summary>
	/// Extracts a field and divides by its full-scale value: 0xF81F with mask 0xF800 gives 31/31 =
	/// 1, with mask 0x07E0 gives 0. A missing mask yields the given default (0 for colours, 1 for
	/// alpha).
	/// </summary>
	static float Channel(uint value, uint mask, float missing)
	{
		if(mask == 0)
			return missing;
		int shift = Shift(mask);
		return ((value & mask) >> shift) / (float)(mask >> shift);
	}

	/// <summary>
	/// Clamps to 0..1, scales to the field's maximum and rounds: 0.5 with 0x07E0 is 0.5 * 63 + 0.5
	/// = 32, stored as 32 &lt;&lt; 5 = 0x400.
	/// </summary>
	static uint Channel(float value, uint mask)
	{
		if(mask == 0)
			return 0;
		int shift = Shift(mask);
		uint maximum = mask >> shift;
		float clamped = value < 0f ? 0f : value > 1f ? 1f : value;
		return ((uint)(clamped * maximum + 0.5f) << shift) & mask;
	}

	/// <summary>
	/// Masks 0..3 are read as slot indices; any larger value, such as a bit mask, falls back to the
	/// default B, G, R, A layout.
	/// </summary>
	static int HDRIndex(uint mask, int fallback)
	{
		return mask <= 3 ? (int)mask : fallback;
	}

	/// <summary>Reads one row of any format into floats B, G, R, A (LDR in 0..1).</summary>
	internal static void DecodeRow(NativeBitmap* b, int y, float* bgra)
	{
		int width = b->m_Width;
		PixelFormat format = b->m_PixelFormat;
		// DXT rows are decoded block by block; every 4x4 block touched is fully decoded and only
		// the needed row of it is kept.
		if(IsCompressed(format))
		{
			uint* block = stackalloc uint[16];
			int blockBytes = format == PixelFormat.PIXEL_FORMAT_DXT1 ? 8 : 16;
			// Blocks are stored row of blocks by row of blocks, so pixel row y lies in block row y
			// / 4.
			byte* blockRow = b->m_Pixels + (long)(y / 4) * ((width + 3) / 4) * blockBytes;
			for(int bx = 0; bx * 4 < width; bx++)
			{
				DecodeBlock(blockRow + bx * blockBytes, format, block);
				// The last block may stick out past the right edge; width 10 gives three blocks,
				// the last supplying only 2 pixels.
				for(int i = 0; i < 4 && bx * 4 + i < width; i++)
				{
					// The block holds its pixels row by row, so y & 3 selects the row inside it.
					uint c = block[(y & 3) * 4 + i];
					float* o = bgra + (bx * 4 + i) * 4;
					o[0] = (c & 0xFF) / 255f;
					o[1] = ((c >> 8) & 0xFF) / 255f;
					o[2] = ((c >> 16) & 0xFF) / 255f;
					o[3] = (c >> 24) / 255f;
				}
			}
			return;
		}
		int bytes = b->m_BitsPerPixel / 8;
		byte* p = b->m_Pixels + (long)y * width * bytes;
		// 32-bit A8R8G8B8 stores its bytes in memory as B, G, R, A, the output order, so each byte
		// is just scaled by 1/255.
		if(bytes == 4 && format == PixelFormat.PIXEL_FORMAT_RGBA && b->m_RedMask == 0x00FF0000 && b->m_GreenMask == 0x0000FF00 && b->m_BlueMask == 0x000000FF && b->m_AlphaMask == 0xFF000000)
		{
			for(int i = 0; i < width * 4; i++)
				bgra[i] = p[i] * (1f / 255f);
			return;
		}
		if(format == PixelFormat.PIXEL_FORMAT_RGBA_HDR)
		{
			for(int x = 0; x < width; x++, p += bytes, bgra += 4)
				DecodePixel(b, p, bgra);
			return;
		}
		// Shifts and scales are worked out once per row instead of once per pixel.
		Masks masks = new Masks(b);
		for(int x = 0; x < width; x++, p += bytes, bgra += 4)
		{
			uint value = 0;
			// Pixel bytes are assembled little-endian, so a 24-bit pixel fills the low three bytes
			// of value.
			for(int i = 0; i < bytes; i++)
				value |= (uint)p[i] << (i * 8);
			for(int c = 0; c < 4; c++)
				bgra[c] = masks.m_Mask[c] == 0 ? (c == 3 ? 1f : 0f) : ((value & masks.m_Mask[c]) >> masks.m_Shift[c]) * masks.m_Scale[c];
		}
	}

	/// <summary>The masks of an LDR bitmap in the order B, G, R, A with their shifts.</summary>
	unsafe struct Masks
	{
		public fixed uint m_Mask[4];
		public fixed int m_Shift[4];
		/// <summary>
		/// The reciprocal of each field's full-scale value, so the shifted field times it lands in
		/// 0..1: mask 0xF800 has maximum 31 and scale 1/31; 0 for a missing mask.
		/// </summary>
		public fixed float m_Scale[4];

		public Masks(NativeBitmap* b)
		{
			m_Mask[0] = b->m_BlueMask;
			m_Mask[1] = b->m_GreenMask;
			m_Mask[2] = b->m_RedMask;
			m_Mask[3] = b->m_AlphaMask;
			for(int c = 0; c < 4; c++)
			{
				m_Shift[c] = Shift(m_Mask[c]);
				m_Scale[c] = m_Mask[c] == 0 ? 0f : 1f / (m_Mask[c] >> m_Shift[c]);
			}
		}
	}

	/// <summary>Reads the uncompressed pixel at p of bitmap b.</summary>
	static void DecodePixel(NativeBitmap* b, byte* p, float* bgra)
	{
		if(b->m_PixelFormat == PixelFormat.PIXEL_FORMAT_RGBA_HDR)
		{
			// HDR masks are slot indices; a 128-bit pixel holds four floats, a 64-bit pixel four
			// halves.
			int ri = HDRIndex(b->m_RedMask, 2), gi = HDRIndex(b->m_GreenMask, 1), bi = HDRIndex(b->m_BlueMask, 0), ai = HDRIndex(b->m_AlphaMask, 3);
			if(b->m_BitsPerPixel == 128)
			{
				float* f = (float*)p;
				bgra[0] = f[bi]; bgra[1] = f[gi]; bgra[2] = f[ri]; bgra[3] = f[ai];
			}
			else
			{
				ushort* h = (ushort*)p;
				bgra[0] = HalfToFloat(h[bi]); bgra[1] = HalfToFloat(h[gi]); bgra[2] = HalfToFloat(h[ri]); bgra[3] = HalfToFloat(h[ai]);
			}
			return;
		}
		// LDR pixels are assembled little-endian from bpp/8 bytes and split by the masks; a
		// missing alpha mask reads as 1.
		uint value = 0;
		for(int i = 0; i < b->m_BitsPerPixel / 8; i++)
			value |= (uint)p[i] << (i * 8);
		bgra[0] = Channel(value, b->m_BlueMask, 0f);
		bgra[1] = Channel(value, b->m_GreenMask, 0f);
		bgra[2] = Channel(value, b->m_RedMask, 0f);
		bgra[3] = Channel(value, b->m_AlphaMask, 1f);
	}

	/// <summary>Writes one row of floats B, G, R, A into an uncompressed bitmap (LDR clamped).</summary>
	internal static void EncodeRow(NativeBitmap* b, int y, float* bgra)
	{
		// The bitmap must be uncompressed: rows are addressed as width * bpp/8 bytes. Callers that
		// need DXT write 32-bit rows and compress afterwards through Convert.
		int bytes = b->m_BitsPerPixel / 8;
		byte* p = b->m_Pixels + (long)y * b->m_Width * bytes;
		if(b->m_PixelFormat == PixelFormat.PIXEL_FORMAT_RGBA_HDR)
		{
			for(int x = 0; x < b->m_Width; x++, p += bytes, bgra += 4)
				EncodePixel(b, p, bgra);
			return;
		}
		Masks masks = new Masks(b);
		for(int x = 0; x < b->m_Width; x++, p += bytes, bgra += 4)
		{
			uint value = 0;
			for(int c = 0; c < 4; c++)
			{
				// Channels without a mask leave their bits zero.
				if(masks.m_Mask[c] == 0)
					continue;
				// LDR values are clamped to 0..1 before scaling, so HDR highlights saturate at
				// full scale.
				float v = bgra[c] <= 0f ? 0f : bgra[c] >= 1f ? 1f : bgra[c];
				uint maximum = masks.m_Mask[c] >> masks.m_Shift[c];
				value |= ((uint)(v * maximum + 0.5f) << masks.m_Shift[c]) & masks.m_Mask[c];
			}
			// Bytes are written little-endian, matching DecodeRow; a 16-bit pixel writes only the
			// low two bytes of value.
			for(int i = 0; i < bytes; i++)
				p[i] = (byte)(value >> (i * 8));
		}
	}

	/// <summary>Writes the uncompressed pixel at p of bitmap b.</summary>
	static void EncodePixel(NativeBitmap* b, byte* p, float* bgra)
	{
		if(b->m_PixelFormat == PixelFormat.PIXEL_FORMAT_RGBA_HDR)
		{
			int ri = HDRIndex(b->m_RedMask, 2), gi = HDRIndex(b->m_GreenMask, 1), bi = HDRIndex(b->m_BlueMask, 0), ai = HDRIndex(b->m_AlphaMask, 3);
			if(b->m_BitsPerPixel == 128)
			{
				float* f = (float*)p;
				f[bi] = bgra[0]; f[gi] = bgra[1]; f[ri] = bgra[2]; f[ai] = bgra[3];
			}
			else
			{
				ushort* h = (ushort*)p;
				h[bi] = FloatToHalf(bgra[0]); h[gi] = FloatToHalf(bgra[1]); h[ri] = FloatToHalf(bgra[2]); h[ai] = FloatToHalf(bgra[3]);
			}
			return;
		}
		// Each Channel result is already masked into place, so OR-ing them builds the pixel.
		uint value = Channel(bgra[0], b->m_BlueMask) | Channel(bgra[1], b->m_GreenMask) | Channel(bgra[2], b->m_RedMask) | Channel(bgra[3], b->m_AlphaMask);
		for(int i = 0; i < b->m_BitsPerPixel / 8; i++)
			p[i] = (byte)(value >> (i * 8));
	}

	/// <summary>One pixel as floats B, G, R, A; false (and nothing read) outside the bitmap.</summary>
	internal static bool GetPixel(NativeBitmap* b, int x, int y, float* bgra)
	{
		if(!Valid(b) || x < 0 || y < 0 || x >= b->m_Width || y >= b->m_Height)
			return false;
		// A compressed pixel costs a whole decoded row, since its block row is decoded to reach
		// it.
		if(IsCompressed(b->m_PixelFormat))
		{
			float[] row = new float[b->m_Width * 4];
			fixed(float* pRow = row)
			{
				DecodeRow(b, y, pRow);
				for(int i = 0; i < 4; i++)
					bgra[i] = pRow[x * 4 + i];
			}
			return true;
		}
		DecodePixel(b, b->m_Pixels + ((long)y * b->m_Width + x) * (b->m_BitsPerPixel / 8), bgra);
		return true;
	}

	/// <summary>Sets one pixel from floats B, G, R, A; false outside the bitmap or when compressed.</summary>
	internal static bool SetPixel(NativeBitmap* b, int x, int y, float* bgra)
	{
		// Compressed bitmaps are refused because one pixel cannot be written without re-encoding
		// its whole block.
		if(!Valid(b) || x < 0 || y < 0 || x >= b->m_Width || y >= b->m_Height || IsCompressed(b->m_PixelFormat))
			return false;
		EncodePixel(b, b->m_Pixels + ((long)y * b->m_Width + x) * (b->m_BitsPerPixel / 8), bgra);
		return true;
	}

	//
	//	DXT blocks
	//

	static uint Expand565(ushort c)
	{
		// Each 5- or 6-bit field is widened by repeating its top bits in the low bits, so 31
		// becomes (31 << 3) | (31 >> 2) = 255 and 0 stays 0; alpha is set opaque.
		uint r = (uint)(c >> 11) & 31, g = (uint)(c >> 5) & 63, b = (uint)c & 31;
		return 0xFF000000 | (((r << 3) | (r >> 2)) << 16) | (((g << 2) | (g >> 4)) << 8) | ((b << 3) | (b >> 2));
	}

	static uint Mix(uint c0, uint c1, int w0, int w1, int total)
	{
		// A weighted, rounded average of each colour byte with opaque alpha: red 255 and red 0
		// with weights 2 and 1 give (510 + 1) / 3 = 170.
		uint result = 0xFF000000;
		for(int shift = 0; shift < 24; shift += 8)
			result |= (uint)((((c0 >> shift) & 0xFF) * w0 + ((c1 >> shift) & 0xFF) * w1 + total / 2) / total) << shift;
		return result;
	}

	/// <summary>Decodes one 4x4 block into 16 A8R8G8B8 values, row by row.</summary>
	static void DecodeBlock(byte* block, PixelFormat format, uint* pixels)
	{
		// In DXT2 to DXT5 the first 8 bytes hold alpha and the colour half follows; DXT1 is colour
		// only.
		byte* colour = format == PixelFormat.PIXEL_FORMAT_DXT1 ? block : block + 8;
		ushort c0 = *(ushort*)colour, c1 = *(ushort*)(colour + 2);
		uint* palette = stackalloc uint[4];
		palette[0] = Expand565(c0);
		palette[1] = Expand565(c1);
		// Four-colour mode is used when c0 > c1, or always outside DXT1; DXT1 with c0 <= c1 has
		// three colours and entry 3 is transparent black (alpha 0 too).
		if(c0 > c1 || format != PixelFormat.PIXEL_FORMAT_DXT1)
		{
			palette[2] = Mix(palette[0], palette[1], 2, 1, 3);
			palette[3] = Mix(palette[0], palette[1], 1, 2, 3);
		}
		else
		{
			palette[2] = Mix(palette[0], palette[1], 1, 1, 2);
			palette[3] = 0;
		}
		// Sixteen 2-bit indices, pixel 0 in the lowest two bits, row by row.
		uint indices = *(uint*)(colour + 4);
		for(int i = 0; i < 16; i++)
			pixels[i] = palette[(indices >> (i * 2)) & 3];
		// DXT2 and DXT3 are decoded alike: explicit 4-bit alpha, and times 17 maps 15 to 255.
		if(format == PixelFormat.PIXEL_FORMAT_DXT2 || format == PixelFormat.PIXEL_FORMAT_DXT3)
		{
			ulong alphas = *(ulong*)block;
			for(int i = 0; i < 16; i++)
				pixels[i] = (pixels[i] & 0xFFFFFF) | ((uint)((alphas >> (i * 4)) & 15) * 17 << 24);
		}
		else if(format == PixelFormat.PIXEL_FORMAT_DXT4 || format == PixelFormat.PIXEL_FORMAT_DXT5)
		{
			// DXT4 and DXT5 are decoded alike. With a0 > a1 the table has six even steps between
			// the endpoints: for a0 255 and a1 0, alpha[2] is (6 * 255 + 3) / 7 = 219. Otherwise
			// four steps plus 0 and 255.
			int a0 = block[0], a1 = block[1];
			int* alpha = stackalloc int[8];
			alpha[0] = a0;
			alpha[1] = a1;
			for(int i = 1; i < 7; i++)
				alpha[i + 1] = a0 > a1 ? ((7 - i) * a0 + i * a1 + 3) / 7 : i < 5 ? ((5 - i) * a0 + i * a1 + 2) / 5 : i == 5 ? 0 : 255;
			// The six index bytes form 48 bits of 3-bit indices, pixel 0 lowest.
			ulong bits = 0;
			for(int i = 0; i < 6; i++)
				bits |= (ulong)block[2 + i] << (i * 8);
			for(int i = 0; i < 16; i++)
				pixels[i] = (pixels[i] & 0xFFFFFF) | ((uint)alpha[(int)((bits >> (i * 3)) & 7)] << 24);
		}
	}

	static ushort To565(float r, float g, float b)
	{
		return (ushort)((Channel(r, 0xF800) | Channel(g, 0x07E0) | Channel(b, 0x001F)));
	}

	/// <summary>Compresses 16 pixels (floats B, G, R, A, row by row) into one block.</summary>
	static void EncodeBlock(float* pixels, PixelFormat format, byte* block)
	{
		bool dxt1 = format == PixelFormat.PIXEL_FORMAT_DXT1;
		bool transparent = false;
		// The endpoints are the two opaque pixels farthest apart.
		int first = -1, second = -1;
		float farthest = -1f;
		// Every pair of pixels is tried (136 pairs) and the pair with the largest RGB distance
		// becomes the endpoints; in DXT1, pixels with alpha below 0.5 are left out and switch the
		// block to transparent mode.
		for(int i = 0; i < 16; i++)
		{
			if(dxt1 && pixels[i * 4 + 3] < 0.5f)
			{
				transparent = true;
				continue;
			}
			// j starts at i, so a block with one opaque pixel pairs that pixel with itself.
			for(int j = i; j < 16; j++)
			{
				if(dxt1 && pixels[j * 4 + 3] < 0.5f)
					continue;
				float distance = 0f;
				for(int c = 0; c < 3; c++)
				{
					float d = pixels[i * 4 + c] - pixels[j * 4 + c];
					distance += d * d;
				}
				if(distance > farthest)
				{
					farthest = distance;
					first = i;
					second = j;
				}
			}
		}
		float* zero = stackalloc float[4];
		// When every pixel is transparent, both endpoints are black.
		float* high = first < 0 ? zero : pixels + first * 4;
		float* low = first < 0 ? zero : pixels + second * 4;
		ushort c0 = To565(high[2], high[1], high[0]), c1 = To565(low[2], low[1], low[0]);
		// The decoder's mode depends on the endpoint order: transparent blocks need c0 <= c1
		// (three colours plus transparent), opaque ones c0 > c1 (four colours).
		if(transparent ? c0 > c1 : c0 < c1)
		{
			ushort t = c0; c0 = c1; c1 = t;
		}
		// Equal endpoints would read as three-colour mode in DXT1, so they are pushed one step
		// apart; when c1 is 0, c0 is 0 too and becomes 1.
		if(!transparent && c0 == c1)
		{
			if(c1 > 0) c1--; else c0++;
		}
		byte* colour = dxt1 ? block : block + 8;
		*(ushort*)colour = c0;
		*(ushort*)(colour + 2) = c1;
		// The palette is rebuilt from the quantised endpoints with the decoder's own mixes, so
		// index choice matches what decoding will show.
		uint* palette = stackalloc uint[4];
		palette[0] = Expand565(c0);
		palette[1] = Expand565(c1);
		palette[2] = transparent ? Mix(palette[0], palette[1], 1, 1, 2) : Mix(palette[0], palette[1], 2, 1, 3);
		palette[3] = transparent ? 0 : Mix(palette[0], palette[1], 1, 2, 3);
		uint indices = 0;
		for(int i = 0; i < 16; i++)
		{
			float* p = pixels + i * 4;
			int best = 0;
			// Transparent pixels take index 3, which the decoder reads as transparent black.
			if(transparent && p[3] < 0.5f)
			{
				best = 3;
			}
			else
			{
				float bestDistance = float.MaxValue;
				// In transparent mode opaque pixels may use only entries 0 to 2, since entry 3
				// would make them transparent.
				for(int j = 0; j < (transparent ? 3 : 4); j++)
				{
					float distance = 0;
					for(int c = 0; c < 3; c++)
					{
						// Palette byte 0 is blue, the same order as the float pixels, so channel c
						// compares like with like.
						float d = ((palette[j] >> (c * 8)) & 0xFF) / 255f - p[c];
						distance += d * d;
					}
					if(distance < bestDistance)
					{
						bestDistance = distance;
						best = j;
					}
				}
			}
			indices |= (uint)best << (i * 2);
		}
		*(uint*)(colour + 4) = indices;
		if(format == PixelFormat.PIXEL_FORMAT_DXT2 || format == PixelFormat.PIXEL_FORMAT_DXT3)
		{
			ulong alphas = 0;
			for(int i = 0; i < 16; i++)
				alphas |= (ulong)Channel(pixels[i * 4 + 3], 0xF) << (i * 4);
			*(ulong*)block = alphas;
		}
		else if(format == PixelFormat.PIXEL_FORMAT_DXT4 || format == PixelFormat.PIXEL_FORMAT_DXT5)
		{
			// a0 ends as the largest alpha and a1 as the smallest, so a0 > a1 selects the
			// eight-value table the decoder builds.
			int a0 = 0, a1 = 255;
			for(int i = 0; i < 16; i++)
			{
				int a = (int)Channel(pixels[i * 4 + 3], 0xFF);
				a0 = Math.Max(a0, a);
				a1 = Math.Min(a1, a);
			}
			// Equal endpoints would select the six-value table, so they are pushed one apart: both
			// at 255 give a0 255, a1 254.
			if(a0 == a1)
			{
				if(a0 < 255) a0++; else a1--;
			}
			block[0] = (byte)a0;
			block[1] = (byte)a1;
			ulong bits = 0;
			for(int i = 0; i < 16; i++)
			{
				int a = (int)Channel(pixels[i * 4 + 3], 0xFF);
				int best = 0, bestDistance = int.MaxValue;
				for(int j = 0; j < 8; j++)
				{
					// Entries 2 to 7 use the decoder's formula: j = 2 is (6 * a0 + a1 + 3) / 7,
					// the same as the decoder's alpha[2].
					int value = j == 0 ? a0 : j == 1 ? a1 : ((8 - j) * a0 + (j - 1) * a1 + 3) / 7;
					if(Math.Abs(value - a) < bestDistance)
					{
						bestDistance = Math.Abs(value - a);
						best = j;
					}
				}
				bits |= (ulong)best << (i * 3);
			}
			for(int i = 0; i < 6; i++)
				block[2 + i] = (byte)(bits >> (i * 8));
		}
	}

	//
	//	Conversion
	//

	public static bool Convert(NativeBitmap* b, NativeBitmap.GeConversionQuality quality, PixelFormat format, uint bpp, uint redMask, uint greenMask, uint blueMask, uint alphaMask)
	{
		// Palettised bitmaps are refused on either side.
		if(!Valid(b) || format == PixelFormat.PIXEL_FORMAT_RGBA_PALETTISED || b->m_PixelFormat == PixelFormat.PIXEL_FORMAT_RGBA_PALETTISED)
			return false;
		if(format == PixelFormat.PIXEL_FORMAT_UNKNOWN)
			format = PixelFormat.PIXEL_FORMAT_RGBA;
		// For DXT the bpp argument is ignored and the format default used; uint.MaxValue asks for
		// the default too.
		int bits = bpp == uint.MaxValue || IsCompressed(format) ? DefaultBitsPerPixel(format) : (int)bpp;
		if(redMask == uint.MaxValue || IsCompressed(format))
			DefaultMasks(format, bits, out redMask, out greenMask, out blueMask, out alphaMask);
		// When nothing would change the bitmap is left as it is and the call succeeds.
		if(format == b->m_PixelFormat && bits == b->m_BitsPerPixel && redMask == b->m_RedMask && greenMask == b->m_GreenMask && blueMask == b->m_BlueMask && alphaMask == b->m_AlphaMask)
			return true;
		int width = b->m_Width, height = b->m_Height;
		NativeBitmap* target = (NativeBitmap*)Allocate((uint)sizeof(NativeBitmap));
		Clear(target, sizeof(NativeBitmap));
		if(!AllocatePixels(target, format, bits, width, height))
		{
			Free(target);
			return false;
		}
		target->m_RedMask = redMask;
		target->m_GreenMask = greenMask;
		target->m_BlueMask = blueMask;
		target->m_AlphaMask = alphaMask;
		bool compress = IsCompressed(format);
		// DXT targets are filled four rows at a time, one row of blocks per pass.
		int rows = compress ? 4 : 1;
		float[] buffer = new float[width * 4 * rows];
		float* block = stackalloc float[64];
		fixed(float* pRows = buffer)
		{
			for(int y = 0; y < height; y += rows)
			{
				// On cancel the holder is dropped and b keeps its original pixels and format.
				if(Cancelled(b))
				{
					DropPixels(target);
					return false;
				}
				for(int r = 0; r < rows; r++)
					DecodeRow(b, Math.Min(y + r, height - 1), pRows + r * width * 4);
				if(!compress)
				{
					EncodeRow(target, y, pRows);
					continue;
				}
				int blockBytes = format == PixelFormat.PIXEL_FORMAT_DXT1 ? 8 : 16;
				for(int bx = 0; bx * 4 < width; bx++)
				{
					for(int r = 0; r < 4; r++)
						for(int i = 0; i < 4; i++)
							for(int c = 0; c < 4; c++)
								block[(r * 4 + i) * 4 + c] = pRows[r * width * 4 + Math.Min(bx * 4 + i, width - 1) * 4 + c];
					EncodeBlock(block, format, target->m_Pixels + ((long)(y / 4) * ((width + 3) / 4) + bx) * blockBytes);
				}
			}
		}
		// b takes the new pixels, format, bpp and masks; its other settings stay.
		TakePixels(b, target);
		return true;
	}

	/// <summary>
	/// Compressed bitmaps are edited as 32-bit A8R8G8B8 and compressed again afterwards; this
	/// decompresses when needed and remembers the format to go back to.
	/// </summary>
	struct Restore
	{
		/// <summary>
		/// Set only when the bitmap was compressed and has been decompressed by Uncompress.
		/// </summary>
		public bool m_Needed;
		public PixelFormat m_Format;
	}

	/// <summary>
	/// An invalid bitmap fails; an uncompressed one is left alone with nothing to restore; a DXT
	/// one becomes 32-bit A8R8G8B8 and its format is remembered.
	/// </summary>
	static bool Uncompress(NativeBitmap* b, out Restore restore)
	{
		restore = new Restore();
		if(!Valid(b))
			return false;
		if(!IsCompressed(b->m_PixelFormat))
			return true;
		restore.m_Needed = true;
		restore.m_Format = b->m_PixelFormat;
		return Convert(b, NativeBitmap.GeConversionQuality.QUALITY_HIGH, PixelFormat.PIXEL_FORMAT_RGBA, 32, uint.MaxValue, uint.MaxValue, uint.MaxValue, uint.MaxValue);
	}

	static bool Recompress(NativeBitmap* b, Restore restore, bool result)
	{
		if(restore.m_Needed)
		{
			// The cancel flag is cleared during recompression, as Convert would otherwise stop at
			// once and leave the bitmap uncompressed; it is put back afterwards so the caller
			// still sees the cancel.
			byte cancelled = b->m_Cancelled;
			b->m_Cancelled = 0;
			Convert(b, NativeBitmap.GeConversionQuality.QUALITY_HIGH, restore.m_Format, uint.MaxValue, uint.MaxValue, uint.MaxValue, uint.MaxValue, uint.MaxValue);
			b->m_Cancelled = cancelled;
		}
		// The caller's result is passed through, so each operation can end with one return through
		// here on success and on failure.
		return result;
	}

	//
	//	Geometry
	//

	/// <summary>Turns an area into one inside the bitmap; all -1 means the whole bitmap.</summary>
	static bool Area(NativeBitmap* b, ref int x, ref int y, ref int width, ref int height)
	{
		// All four -1 select the whole bitmap.
		if(x == -1 && y == -1 && width == -1 && height == -1)
		{
			x = y = 0;
			width = b->m_Width;
			height = b->m_Height;
		}
		// The area is clipped to the bitmap: in a 100x50 bitmap, x -10, y 40, width 30, height 20
		// gives right 20 and bottom 50, hence x 0, y 40, width 20, height 10.
		int right = Math.Min(b->m_Width, x + width), bottom = Math.Min(b->m_Height, y + height);
		x = Math.Max(0, x);
		y = Math.Max(0, y);
		width = right - x;
		height = bottom - y;
		return width > 0 && height > 0;
	}

	public static bool Crop(NativeBitmap* b, int x, int y, int width, int height)
	{
		Restore restore;
		if(!Uncompress(b, out restore))
			return false;
		// A failed call still goes through Recompress so a DXT bitmap returns to its format.
		if(!Area(b, ref x, ref y, ref width, ref height))
			return Recompress(b, restore, false);
		NativeBitmap* target = NewPixelsLike(b, width, height);
		if(target == null)
			return Recompress(b, restore, false);
		int bytes = b->m_BitsPerPixel / 8;
		// Rows are copied straight as bytes; the bitmap is uncompressed here, so bytes per pixel
		// is whole.
		for(int row = 0; row < height; row++)
			Buffer.MemoryCopy(b->m_Pixels + ((long)(y + row) * b->m_Width + x) * bytes, target->m_Pixels + (long)row * width * bytes, (long)width * bytes, (long)width * bytes);
		TakePixels(b, target);
		return Recompress(b, restore, true);
	}

	public static bool Flip(NativeBitmap* b, int x, int y, int width, int height)
	{
		Restore restore;
		if(!Uncompress(b, out restore))
			return false;
		if(!Area(b, ref x, ref y, ref width, ref height))
			return Recompress(b, restore, false);
		int bytes = b->m_BitsPerPixel / 8;
		// One row of the area is the swap buffer for exchanging a top row with the matching bottom
		// row.
		byte[] swap = new byte[width * bytes];
		fixed(byte* pSwap = swap)
		{
			// Only height / 2 pairs are swapped; the middle row of an odd height stays put.
			for(int row = 0; row < height / 2; row++)
			{
				byte* top = b->m_Pixels + ((long)(y + row) * b->m_Width + x) * bytes;
				byte* bottom = b->m_Pixels + ((long)(y + height - 1 - row) * b->m_Width + x) * bytes;
				Buffer.MemoryCopy(top, pSwap, swap.Length, swap.Length);
				Buffer.MemoryCopy(bottom, top, swap.Length, swap.Length);
				Buffer.MemoryCopy(pSwap, bottom, swap.Length, swap.Length);
			}
		}
		return Recompress(b, restore, true);
	}

	public static bool Mirror(NativeBitmap* b, int x, int y, int width, int height)
	{
		Restore restore;
		if(!Uncompress(b, out restore))
			return false;
		if(!Area(b, ref x, ref y, ref width, ref height))
			return Recompress(b, restore, false);
		int bytes = b->m_BitsPerPixel / 8;
		for(int row = 0; row < height; row++)
		{
			byte* left = b->m_Pixels + ((long)(y + row) * b->m_Width + x) * bytes;
			// Pixels are swapped byte by byte from both ends until the pointers meet; an odd width
			// leaves the middle pixel in place.
			byte* right = left + (long)(width - 1) * bytes;
			for(; left < right; left += bytes, right -= bytes)
			{
				for(int i = 0; i < bytes; i++)
				{
					byte t = left[i];
					left[i] = right[i];
					right[i] = t;
				}
			}
		}
		return Recompress(b, restore, true);
	}

	static bool Rotate90(NativeBitmap* b, bool clockwise)
	{
		Restore restore;
		if(!Uncompress(b, out restore))
			return false;
		int width = b->m_Width, height = b->m_Height, bytes = b->m_BitsPerPixel / 8;
		// The target has the sides exchanged: height wide and width tall.
		NativeBitmap* target = NewPixelsLike(b, height, width);
		if(target == null)
			return Recompress(b, restore, false);
		for(int y = 0; y < height; y++)
		{
			if(Cancelled(b))
			{
				DropPixels(target);
				return Recompress(b, restore, false);
			}
			byte* source = b->m_Pixels + (long)y * width * bytes;
			for(int x = 0; x < width; x++, source += bytes)
			{
				// Clockwise, source (x, y) goes to (height - 1 - y, x): in a 3x2 source, (0, 0)
				// lands at column 1, row 0, the top right of the 2-wide result. Anticlockwise it
				// goes to (y, width - 1 - x).
				long tx = clockwise ? height - 1 - y : y, ty = clockwise ? x : width - 1 - x;
				// Target rows are height pixels long, hence ty * height.
				byte* destination = target->m_Pixels + (ty * height + tx) * bytes;
				// Four-byte pixels are copied as one uint.
				if(bytes == 4)
					*(uint*)destination = *(uint*)source;
				else
					for(int i = 0; i < bytes; i++)
						destination[i] = source[i];
			}
		}
		TakePixels(b, target);
		return Recompress(b, restore, true);
	}

	public static bool RotateClockwise(NativeBitmap* b)
	{
		return Rotate90(b, true);
	}

	public static bool RotateAntiClockwise(NativeBitmap* b)
	{
		return Rotate90(b, false);
	}

	/// <summary>
	/// Straighten: the picture turns by angle radians (clockwise on screen for a positive angle)
	/// about the centre of the area, and the bitmap becomes that area. Parts that come from
	/// outside the picture are transparent black. filtered samples bilinearly, else the nearest.
	/// </summary>
	public static bool Rotate(NativeBitmap* b, int x, int y, int width, int height, float angle, bool filtered)
	{
		Restore restore;
		if(!Uncompress(b, out restore))
			return false;
		if(!Area(b, ref x, ref y, ref width, ref height))
			return Recompress(b, restore, false);
		NativeBitmap* target = NewPixelsLike(b, width, height);
		if(target == null)
			return Recompress(b, restore, false);
		int sourceWidth = b->m_Width, sourceHeight = b->m_Height;
		double cos = Math.Cos(angle), sin = Math.Sin(angle);
		// The turn is about the area's centre, and the result has the area's size.
		double centreX = x + width * 0.5, centreY = y + height * 0.5;
		float[] output = new float[width * 4];
		fixed(float* pOutput = output)
		{
			float* sample = stackalloc float[4];
			for(int row = 0; row < height; row++)
			{
				if(Cancelled(b))
				{
					DropPixels(target);
					return Recompress(b, restore, false);
				}
				for(int column = 0; column < width; column++)
				{
					// The offset of the output pixel centre from the area centre.
					double dx = column + 0.5 - width * 0.5, dy = row + 0.5 - height * 0.5;
					// Rotating the offset back by the angle gives its source position, and -0.5
					// turns pixel-centre coordinates into indices. With angle 0 this is x +
					// column, y + row, a plain copy of the area.
					double sx = centreX + dx * cos + dy * sin - 0.5, sy = centreY - dx * sin + dy * cos - 0.5;
					float* o = pOutput + column * 4;
					// Each output starts as transparent black, so samples outside the picture
					// contribute nothing.
					o[0] = o[1] = o[2] = o[3] = 0f;
					if(!filtered)
					{
						// Nearest sampling rounds to the closest pixel; GetPixel returns false
						// outside the bitmap and the pixel stays transparent black.
						int ix = (int)Math.Floor(sx + 0.5), iy = (int)Math.Floor(sy + 0.5);
						if(GetPixel(b, ix, iy, sample))
							for(int c = 0; c < 4; c++)
								o[c] = sample[c];
						continue;
					}
					// Bilinear sampling weights the four surrounding pixels by their distance;
					// taps outside the picture add nothing, so edges fade towards transparent
					// black.
					int x0 = (int)Math.Floor(sx), y0 = (int)Math.Floor(sy);
					float fx = (float)(sx - x0), fy = (float)(sy - y0);
					for(int j = 0; j < 2; j++)
					{
						for(int i = 0; i < 2; i++)
						{
							float weight = (i == 0 ? 1 - fx : fx) * (j == 0 ? 1 - fy : fy);
							// Zero-weight taps are skipped, which spares a GetPixel when the
							// sample falls exactly on a pixel.
							if(weight > 0f && GetPixel(b, x0 + i, y0 + j, sample))
								for(int c = 0; c < 4; c++)
									o[c] += sample[c] * weight;
						}
					}
				}
				EncodeRow(target, row, pOutput);
			}
		}
		TakePixels(b, target);
		return Recompress(b, restore, true);
	}

	//
	//	Resize
	//

	struct Contributions
	{
		/// <summary>
		/// For each destination pixel, the first of m_Count consecutive source pixels it reads.
		/// </summary>
		public int[] m_First;
		public int m_Count;
		/// <summary>
		/// Destination count times m_Count weights, one run per destination pixel, each run summing
		/// to 1.
		/// </summary>
		public float[] m_Weights;
	}

	static double Kernel(NativeBitmap.GeResizeMethod method, double t)
	{
		t = Math.Abs(t);
		switch(method)
		{
			case NativeBitmap.GeResizeMethod.RESIZE_BICUBIC_FILTER:
				// Catmull-Rom.
				return t < 1 ? 1.5 * t * t * t - 2.5 * t * t + 1 : t < 2 ? -0.5 * t * t * t + 2.5 * t * t - 4 * t + 2 : 0;
			case NativeBitmap.GeResizeMethod.RESIZE_OPTIMAL_QUALITY:
				// Lanczos, three lobes.
				return t < 1e-6 ? 1 : t < 3 ? 3 * Math.Sin(Math.PI * t) * Math.Sin(Math.PI * t / 3) / (Math.PI * Math.PI * t * t) : 0;
			default:
				// RESIZE_POINT_SAMPLE never reaches the kernel; every other method not named above
				// gets this triangle (linear) filter.
				return t < 1 ? 1 - t : 0;
		}
	}

	static double Support(NativeBitmap.GeResizeMethod method)
	{
		// The kernel's half-width in source pixels before any widening for shrinking.
		return method == NativeBitmap.GeResizeMethod.RESIZE_BICUBIC_FILTER ? 2 : method == NativeBitmap.GeResizeMethod.RESIZE_OPTIMAL_QUALITY ? 3 : 1;
	}

	/// <summary>Source pixels and weights for each destination pixel along one axis.</summary>
	static Contributions Weights(int source, int destination, NativeBitmap.GeResizeMethod method)
	{
		Contributions result = new Contributions();
		result.m_First = new int[destination];
		// scale is source pixels per destination pixel: 2.5 when 10 become 4.
		double scale = (double)source / destination;
		if(method == NativeBitmap.GeResizeMethod.RESIZE_POINT_SAMPLE)
		{
			result.m_Count = 1;
			result.m_Weights = new float[destination];
			for(int i = 0; i < destination; i++)
			{
				// Point sampling takes the source pixel under each destination centre: for 10 to
				// 4, destination 0 reads (int)1.25 = 1 and destination 3 reads (int)8.75 = 8.
				result.m_First[i] = Math.Min(source - 1, (int)((i + 0.5) * scale));
				result.m_Weights[i] = 1f;
			}
			return result;
		}
		// Shrinking widens the filter so that every source pixel counts.
		double stretch = Math.Max(1.0, scale);
		// Triangle from 10 to 5: scale 2, stretch 2, support 2, so m_Count is 5 taps per pixel.
		double support = Support(method) * stretch;
		result.m_Count = (int)Math.Ceiling(support * 2) + 1;
		result.m_Weights = new float[destination * result.m_Count];
		double[] weights = new double[result.m_Count];
		for(int i = 0; i < destination; i++)
		{
			// Destination pixel centres mapped into source coordinates: pixel 0 of 10 to 5 has
			// centre 0.5.
			double centre = (i + 0.5) * scale - 0.5;
			int first = (int)Math.Floor(centre - support) + 1;
			double total = 0;
			for(int j = 0; j < result.m_Count; j++)
			{
				// Distances are divided by stretch so the kernel spans more source pixels. For
				// that pixel 0, first is -1 and the taps at -1, 0, 1, 2, 3 weigh 0.25, 0.75, 0.75,
				// 0.25, 0, totalling 2.
				weights[j] = Kernel(method, (first + j - centre) / stretch);
				total += weights[j];
			}
			// Samples beyond the edges fold onto the edge pixels.
			int low = Math.Max(0, Math.Min(first, source - result.m_Count));
			result.m_First[i] = low;
			for(int j = 0; j < result.m_Count; j++)
			{
				int index = Math.Min(source - 1, Math.Max(0, first + j)) - low;
				// Folded taps may share a slot, so weights are added rather than stored; the check
				// keeps writes inside this pixel's run.
				if(index >= 0 && index < result.m_Count)
					result.m_Weights[i * result.m_Count + index] += (float)(weights[j] / total);
			}
		}
		return result;
	}

	/// <summary>
	/// stride is the float distance between successive source pixels: 4 along a row, width * 4 down
	/// a column of the intermediate buffer.
	/// </summary>
	static void Accumulate(float* sources, int stride, Contributions weights, int i, float* output)
	{
		output[0] = output[1] = output[2] = output[3] = 0f;
		for(int j = 0; j < weights.m_Count; j++)
		{
			float weight = weights.m_Weights[i * weights.m_Count + j];
			// Zero weights are skipped; when the source is shorter than m_Count, the slots past
			// its end stay zero and are never read.
			if(weight == 0f)
				continue;
			float* source = sources + (long)(weights.m_First[i] + j) * stride;
			output[0] += source[0] * weight;
			output[1] += source[1] * weight;
			output[2] += source[2] * weight;
			output[3] += source[3] * weight;
		}
	}

	public static bool Resize(NativeBitmap* b, int width, int height, NativeBitmap.GeResizeMethod method)
	{
		if(!Valid(b) || width <= 0 || height <= 0)
			return false;
		// Same size returns at once without filtering.
		if(width == b->m_Width && height == b->m_Height)
			return true;
		Restore restore;
		if(!Uncompress(b, out restore))
			return false;
		int sourceWidth = b->m_Width, sourceHeight = b->m_Height;
		// Weights are built once per axis and only read by the parallel loops.
		Contributions across = Weights(sourceWidth, width, method);
		Contributions down = Weights(sourceHeight, height, method);
		NativeBitmap* target = NewPixelsLike(b, width, height);
		if(target == null)
			return Recompress(b, restore, false);
		float[] middle;
		try
		{
			// The intermediate holds the horizontally resized rows at full source height:
			// 4000x3000 to 1000x750 needs 1000 * 3000 * 4 floats, 48 MB. A failed allocation
			// returns false instead of throwing.
			middle = new float[(long)width * sourceHeight * 4];
		}
		catch(OutOfMemoryException)
		{
			DropPixels(target);
			return Recompress(b, restore, false);
		}
		ParallelOptions options = new ParallelOptions();
		// The per-thread limit, or else the global one, capped to 1..64 threads.
		options.MaxDegreeOfParallelism = (int)Math.Max(1u, Math.Min(64u, MaxThreads(true)));
		fixed(float* pMiddle = middle)
		{
			// The fixed pointer is copied to a plain local because a fixed local cannot be used
			// inside the lambdas below.
			float* middlePixels = pMiddle;
			// Each worker gets its own source-row buffer through the local-init delegate; each
			// iteration writes only its own intermediate row, so workers never overlap.
			ParallelLoopResult horizontal = Parallel.For(0, sourceHeight, options, () => new float[sourceWidth * 4], (y, state, row) =>
			{
				if(Cancelled(b))
				{
					// Stopping leaves IsCompleted false, which skips the vertical pass and
					// discards the result.
					state.Stop();
					return row;
				}
				fixed(float* pRow = row)
				{
					DecodeRow(b, y, pRow);
					for(int x = 0; x < width; x++)
						Accumulate(pRow, 4, across, x, middlePixels + ((long)y * width + x) * 4);
				}
				return row;
			}, row => { });
			// The vertical pass runs only after every horizontal row is finished, as each output
			// row reads a whole column of the intermediate.
			ParallelLoopResult vertical = !horizontal.IsCompleted ? horizontal : Parallel.For(0, height, options, () => new float[width * 4], (y, state, row) =>
			{
				if(Cancelled(b))
				{
					state.Stop();
					return row;
				}
				fixed(float* pRow = row)
				{
					for(int x = 0; x < width; x++)
						Accumulate(middlePixels + x * 4, width * 4, down, y, pRow + x * 4);
					EncodeRow(target, y, pRow);
				}
				return row;
			}, row => { });
			// On cancel b keeps its original pixels.
			if(!vertical.IsCompleted)
			{
				DropPixels(target);
				return Recompress(b, restore, false);
			}
		}
		TakePixels(b, target);
		return Recompress(b, restore, true);
	}

	//
	//	Histogram
	//

	/// <summary>
	/// A colour attribute of a pixel, 0..1 for LDR: hue, saturation and brightness as in HSV
	/// (brightness = the largest of red, green and blue), luminance with Rec. 601 weights, and the
	/// single channels. For RGB and RGBA this gives the brightness; the histogram counts those
	/// channels one by one instead.
	/// </summary>
	internal static float ColourAttribute(float red, float green, float blue, float alpha, NativeBitmap.GeColourAttribute attribute)
	{
		// max and min drive hue, saturation and the default brightness.
		float max = Math.Max(red, Math.Max(green, blue)), min = Math.Min(red, Math.Min(green, blue));
		switch(attribute)
		{
			case NativeBitmap.GeColourAttribute.ATTRIBUTE_HUE:
				if(max <= min)
					return 0f;
				// The hue sector follows the largest channel: red 1, green 0.5, blue 0 gives 0.5 /
				// 6, about 0.083 (30 degrees).
				float hue = max == red ? (green - blue) / (max - min) : max == green ? 2f + (blue - red) / (max - min) : 4f + (red - green) / (max - min);
				hue /= 6f;
				// Negative hues wrap: red 1, green 0, blue 0.5 gives -0.5 / 6 + 1, about 0.917.
				return hue < 0f ? hue + 1f : hue;
			case NativeBitmap.GeColourAttribute.ATTRIBUTE_SATURATION:
				// Black has saturation 0 rather than a division by zero.
				return max <= 0f ? 0f : (max - min) / max;
			case NativeBitmap.GeColourAttribute.ATTRIBUTE_LUMINANCE:
				return red * 0.299f + green * 0.587f + blue * 0.114f;
			case NativeBitmap.GeColourAttribute.ATTRIBUTE_RED:
				return red;
			case NativeBitmap.GeColourAttribute.ATTRIBUTE_GREEN:
				return green;
			case NativeBitmap.GeColourAttribute.ATTRIBUTE_BLUE:
				return blue;
			case NativeBitmap.GeColourAttribute.ATTRIBUTE_ALPHA:
				return alpha;
			default:
				return max;
		}
	}

	/// <summary>
	/// Histogram of an attribute over the area as fractions of the values counted (they add up to
	/// 1). RGB counts red, green and blue separately, RGBA alpha too. Values are clamped to 0..1.
	/// Unless accurate, a large area is sampled on a grid of about 256K pixels.
	/// </summary>
	public static bool Histogram(NativeBitmap* b, float* analysis, int bins, bool accurate, NativeBitmap.GeColourAttribute attribute, int x, int y, int width, int height)
	{
		if(!Valid(b) || bins <= 0 || analysis == null || !Area(b, ref x, ref y, ref width, ref height))
			return false;
		// The step aims at about 262144 samples: a 2048x2048 area has 4M pixels, the square root
		// of 16 is 4, and every fourth pixel on both axes gives 512 x 512.
		int step = accurate ? 1 : Math.Max(1, (int)Math.Sqrt((double)width * height / 262144.0));
		double[] counts = new double[bins];
		double total = 0;
		float[] row = new float[b->m_Width * 4];
		fixed(float* pRow = row)
		{
			for(int j = y; j < y + height; j += step)
			{
				// A cancel returns false with analysis not written.
				if(Cancelled(b))
					return false;
				// The whole row is decoded, even when the area covers only part of it.
				DecodeRow(b, j, pRow);
				for(int i = x; i < x + width; i += step)
				{
					float* p = pRow + i * 4;
					if(attribute == NativeBitmap.GeColourAttribute.ATTRIBUTE_RED_GREEN_BLUE || attribute == NativeBitmap.GeColourAttribute.ATTRIBUTE_RED_GREEN_BLUE_ALPHA)
					{
						int channels = attribute == NativeBitmap.GeColourAttribute.ATTRIBUTE_RED_GREEN_BLUE ? 3 : 4;
						for(int c = 0; c < channels; c++)
							counts[Bin(p[c], bins)]++;
						total += channels;
					}
					else
					{
						// Row floats are reordered to the red, green, blue, alpha arguments.
						counts[Bin(ColourAttribute(p[2], p[1], p[0], p[3], attribute), bins)]++;
						total++;
					}
				}
			}
		}
		// The area is not empty, so at least one value was counted and total is above 0.
		for(int i = 0; i < bins; i++)
			analysis[i] = (float)(counts[i] / total);
		return true;
	}

	static int Bin(float value, int bins)
	{
		// The value times bins, truncated and clamped: with 256 bins 1.0 gives 256 and is clamped
		// to 255, and negatives go to bin 0.
		int bin = (int)(value * bins);
		return bin < 0 ? 0 : bin >= bins ? bins - 1 : bin;
	}

	/// <summary>
	/// Draws a histogram as bars rising from the bottom, the fullest bin as high as the bitmap:
	/// bar pixels opaque white, the rest transparent black. An invalid bitmap is created 32-bit,
	/// n wide and 64 high; otherwise the bins spread over its width.
	/// </summary>
	public static bool FromHistogram(NativeBitmap* b, float* analysis, int bins)
	{
		if(bins <= 0 || analysis == null)
			return false;
		// An invalid bitmap becomes a new 32-bit bitmap, bins wide and 64 high; a valid one keeps
		// its size.
		if(!Valid(b) && !AllocatePixels(b, PixelFormat.PIXEL_FORMAT_RGBA, 32, bins, 64))
			return false;
		Restore restore;
		if(!Uncompress(b, out restore))
			return false;
		int width = b->m_Width, height = b->m_Height;
		float largest = 0f;
		for(int i = 0; i < bins; i++)
			largest = Math.Max(largest, analysis[i]);
		float[] row = new float[width * 4];
		fixed(float* pRow = row)
		{
			for(int y = 0; y < height; y++)
			{
				for(int x = 0; x < width; x++)
				{
					// Columns are spread evenly over the bins: width 512 with 256 bins gives two
					// columns per bin.
					float value = analysis[(int)((long)x * bins / width)];
					// The fullest bin reaches the full height; an all-zero histogram draws
					// nothing.
					int bar = largest > 0f ? (int)Math.Round(value / largest * height) : 0;
					// Bars rise from the bottom: the last row (y = height - 1) is lit when the bar
					// is at least 1 pixel.
					float on = height - y <= bar ? 1f : 0f;
					// All four channels are set alike, giving opaque white or transparent black.
					pRow[x * 4] = pRow[x * 4 + 1] = pRow[x * 4 + 2] = pRow[x * 4 + 3] = on;
				}
				EncodeRow(b, y, pRow);
			}
		}
		return Recompress(b, restore, true);
	}

	/// <summary>
	/// The equaliser curve through the points (xs[i], ys[i]), taken in order of x: straight lines
	/// between them, flat beyond the ends; with no points the identity.
	/// </summary>
	internal static float EqualiserCurve(float* xs, float* ys, int count, float x)
	{
		if(count <= 0)
			return x;
		int below = -1, above = -1;
		// A single pass finds the nearest point at or below x and the nearest at or above, so the
		// points need no sorting.
		for(int i = 0; i < count; i++)
		{
			if(xs[i] <= x && (below < 0 || xs[i] > xs[below]))
				below = i;
			if(xs[i] >= x && (above < 0 || xs[i] < xs[above]))
				above = i;
		}
		// Left of every point the curve is flat at the y of the lowest-x point.
		if(below < 0)
			return ys[above];
		// Right of every point, or exactly on one, the curve takes that point's y.
		if(above < 0 || xs[above] <= xs[below])
			return ys[below];
		// Points (0, 0), (0.5, 0.8), (1, 1) at x 0.25 give 0 + 0.8 * 0.25 / 0.5 = 0.4.
		return ys[below] + (ys[above] - ys[below]) * (x - xs[below]) / (xs[above] - xs[below]);
	}

	/// <summary>
	/// Copies an area into 32-bit A8R8G8B8 rows (stride bytes apart), each channel scaled by the
	/// matching channel of tint (0xFFFFFFFF leaves the colours as they are).
	/// </summary>
	internal static bool PreviewRows(NativeBitmap* b, int x, int y, int width, int height, byte* destination, int stride, uint tint)
	{
		if(!Valid(b))
			return false;
		// The area is used as given, not clipped, so it must lie inside the bitmap; one full-width
		// row is decoded per output row.
		float[] row = new float[b->m_Width * 4];
		float* scale = stackalloc float[4];
		for(int c = 0; c < 4; c++)
			scale[c] = ((tint >> (c * 8)) & 0xFF) / 255f;
		fixed(float* pRow = row)
		{
			for(int j = 0; j < height; j++)
			{
				DecodeRow(b, y + j, pRow);
				byte* output = destination + (long)j * stride;
				for(int i = 0; i < width * 4; i++)
				{
					// i & 3 picks the channel, since the row floats run B, G, R, A like the output
					// bytes.
					float value = pRow[x * 4 + i] * scale[i & 3];
					// Values are clamped and rounded to bytes, written B, G, R, A, which is
					// A8R8G8B8 read as little-endian uints.
					output[i] = (byte)(value <= 0f ? 0 : value >= 1f ? 255 : (int)(value * 255f + 0.5f));
				}
			}
		}
		return true;
	}

	//
	//	Threads
	//

	static uint s_MaxThreads = (uint)Environment.ProcessorCount;
	/// <summary>
	/// Each thread has its own copy, starting at 0, which means no per-thread limit is set.
	/// </summary>
	[ThreadStatic] static uint s_ThreadMaxThreads;

	/// <summary>
	/// The most worker threads an operation may use (resize runs its rows on them); with
	/// currentThread the limit holds only for operations started on the calling thread.
	/// </summary>
	public static void MaxThreads(uint maxThreads, bool currentThread)
	{
		// Setting 0 for the current thread removes its own limit, so the global one applies again.
		if(currentThread)
			s_ThreadMaxThreads = maxThreads;
		else
			s_MaxThreads = maxThreads;
	}

	public static uint MaxThreads(bool currentThread)
	{
		// Without currentThread, or with no per-thread value, the global limit is returned; Resize
		// raises 0 to 1.
		return currentThread && s_ThreadMaxThreads != 0 ? s_ThreadMaxThreads : s_MaxThreads;
	}
}
