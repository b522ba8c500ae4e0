/*
 * Reads and writes DDS images for bitmaps. DdsLevels validates the header and counts mip levels.
 * DecodeDds maps the file's pixel format onto a bitmap format, skips the data of the earlier
 * levels, then copies the requested level, or reorders it through DdsSwizzle for HDR. EncodeDds
 * writes one header from the first level, including the bitmap's own fields in the reserved words,
 * then appends every level in the same order that DecodeDds skips them.
 */
using System;
using System.IO;
using NativeBitmap = libimage.GeBitmap;
using PixelFormat = libimage.GeBitmap.GePixelFormat;

/// <summary>
/// DirectDraw Surface: DXT1..DXT5 blocks (FourCC), masked RGB/luminance/alpha of 8 to 32 bits,
/// and float HDR as D3DFMT_A16B16G16R16F (113) or D3DFMT_A32B32G32R32F (116) in the FourCC field,
/// with any number of mip levels. The writer also records the bitmap's own pixel format, masks,
/// exposure and alpha flags in the header's reserved words (after the tag "GEBM"), so a file it
/// wrote (the undo files) loads back exactly as the bitmap was; other readers ignore them.
/// </summary>
internal static unsafe partial class Module1
{
	const uint DdsMagic = 0x20534444, DdsTag = 0x4D424547; // "DDS ", "GEBM"
	const uint DdsAlphaPixels = 0x1, DdsAlpha = 0x2, DdsFourCC = 0x4, DdsRgb = 0x40, DdsLuminance = 0x20000;

	/// <summary>
	/// Packs the characters little-endian, first character in the low byte, so the last character
	/// of "DXT3" lands in the top byte.
	/// </summary>
	static uint DdsFourCCOf(string text)
	{
		return (uint)(text[0] | (text[1] << 8) | (text[2] << 16) | (text[3] << 24));
	}

	/// <summary>Number of mip levels in a DDS file (0 if it is not one).</summary>
	internal static int DdsLevels(byte* d, int length)
	{
		// Requires the 4-byte magic plus the 124-byte header that its size field declares.
		if (length < 128 || *(uint*)d != DdsMagic || *(uint*)(d + 4) != 124)
			return 0;
		uint flags = *(uint*)(d + 8), mips = *(uint*)(d + 28);
		// The mip count is trusted only when header flag 0x20000 is set and the count exceeds 1.
		// Otherwise the file is treated as a single level.
		return (flags & 0x20000) != 0 && mips > 1 ? (int)mips : 1;
	}

	/// <summary>Decodes mip level `level` of a DDS file into b, keeping its format.</summary>
	internal static bool DecodeDds(NativeBitmap* b, byte* d, int length, int level)
	{
		if (level >= DdsLevels(d, length))
			return false;
		// h starts after the magic: h[2] is height, h[3] is width, the reserved words start at
		// h[7], and the pixel format starts at h[18].
		uint* h = (uint*)(d + 4);
		int height = (int)h[2], width = (int)h[3];
		uint* reserved = h + 7;
		uint* pf = h + 18;
		uint pfFlags = pf[1], fourCC = pf[2], bitCount = pf[3];
		uint red = pf[4], green = pf[5], blue = pf[6], alpha = pf[7];
		PixelFormat format = PixelFormat.PIXEL_FORMAT_RGBA;
		int bpp = (int)bitCount;
		if ((pfFlags & DdsFourCC) != 0)
		{
			if (fourCC == 113 || fourCC == 116)
			{
				format = PixelFormat.PIXEL_FORMAT_RGBA_HDR;
				// 64 bits is four 16-bit channels and 128 bits is four 32-bit floats.
				bpp = fourCC == 113 ? 64 : 128;
			}
			else if (fourCC >= DdsFourCCOf("DXT1") && fourCC <= DdsFourCCOf("DXT5") && (fourCC & 0x00FFFFFF) == (DdsFourCCOf("DXT1") & 0x00FFFFFF))
			{
				format = PixelFormat.PIXEL_FORMAT_DXT1 + (int)((fourCC >> 24) - '1');
				bpp = DefaultBitsPerPixel(format);
			}
			else
				return false;
		}
		else if ((pfFlags & (DdsRgb | DdsLuminance | DdsAlpha)) != 0)
		{
			// A luminance file has one mask, copied to red, green and blue. A file with neither
			// luminance nor RGB flags keeps alpha only.
			if ((pfFlags & DdsLuminance) != 0)
				green = blue = red;
			else if ((pfFlags & DdsRgb) == 0)
				red = green = blue = 0;
			if ((pfFlags & (DdsAlphaPixels | DdsAlpha)) == 0)
				alpha = 0;
		}
		else
			return false;
		bool ours = reserved[0] == DdsTag;
		long offset = 128;
		// Each earlier level is skipped at half the size of the one before, never below 1. Level 2
		// of a 256x64 file skips 256x64 and 128x32 and reads 64x16.
		for (int i = 0; i < level; ++i)
			offset += PixelBytes(format, bpp, Math.Max(1, width >> i), Math.Max(1, height >> i));
		width = Math.Max(1, width >> level);
		height = Math.Max(1, height >> level);
		long size = PixelBytes(format, bpp, width, height);
		// Short-circuits, so a truncated file fails before any allocation.
		if (offset + size > length || !AllocatePixels(b, format, bpp, width, height))
			return false;
		// Only masked RGBA takes its masks from the file. HDR and DXT keep the masks
		// AllocatePixels set.
		if (format == PixelFormat.PIXEL_FORMAT_RGBA)
		{
			b->m_RedMask = red;
			b->m_GreenMask = green;
			b->m_BlueMask = blue;
			b->m_AlphaMask = alpha;
		}
		// Files written by EncodeDds override those masks and restore exposure, the four alpha
		// bytes and the premultiply factor. The floats are stored as raw bits.
		if (ours)
		{
			b->m_RedMask = reserved[2];
			b->m_GreenMask = reserved[3];
			b->m_BlueMask = reserved[4];
			b->m_AlphaMask = reserved[5];
			b->m_ExposurePoint = *(float*)&reserved[6];
			b->m_ExposureRange = *(float*)&reserved[7];
			b->m_UsesAlpha = (byte)reserved[8];
			b->m_LoadedUsingAlpha = (byte)(reserved[8] >> 8);
			b->m_TransparentAlpha = (byte)(reserved[8] >> 16);
			b->m_Premultiplied = (byte)(reserved[8] >> 24);
			b->m_PremultipliedFactor = *(float*)&reserved[9];
		}
		else
			b->m_UsesAlpha = b->m_LoadedUsingAlpha = (byte)(b->m_AlphaMask != 0 && format != PixelFormat.PIXEL_FORMAT_RGBA_HDR ? 1 : 0);
		if (format == PixelFormat.PIXEL_FORMAT_RGBA_HDR)
			DdsSwizzle(d + offset, b->m_Pixels, width, height, bpp, b, false);
		else
			Buffer.MemoryCopy(d + offset, b->m_Pixels, size, size);
		// Foreign HDR files get their exposure computed from the pixels, while EncodeDds output
		// restores the stored exposure instead.
		if (format == PixelFormat.PIXEL_FORMAT_RGBA_HDR && !ours)
			DetermineExposure(b);
		return true;
	}

	/// <summary>
	/// Moves HDR channels between the file's R,G,B,A order and the bitmap's (its masks are
	/// channel indices).
	/// </summary>
	static void DdsSwizzle(byte* from, byte* to, int width, int height, int bpp, NativeBitmap* b, bool toFile)
	{
		// Bytes per channel: 2 at 64 bpp and 4 at 128 bpp.
		int size = bpp / 32;
		int* index = stackalloc int[4];
		// A mask up to 3 is a channel slot. A larger mask falls back to B,G,R,A order, with red in
		// slot 2.
		index[0] = b->m_RedMask <= 3 ? (int)b->m_RedMask : 2;
		index[1] = b->m_GreenMask <= 3 ? (int)b->m_GreenMask : 1;
		index[2] = b->m_BlueMask <= 3 ? (int)b->m_BlueMask : 0;
		index[3] = b->m_AlphaMask <= 3 ? (int)b->m_AlphaMask : 3;
		long count = (long)width * height;
		for (long n = 0; n < count; ++n)
		{
			byte* f = from + n * size * 4, t = to + n * size * 4;
			for (int c = 0; c < 4; ++c)
			{
				// File channel c pairs with bitmap slot index[c]. With red at slot 2 and floats,
				// file bytes 0 to 3 map to bitmap bytes 8 to 11.
				byte* source = toFile ? f + index[c] * size : f + c * size;
				byte* target = toFile ? t + c * size : t + index[c] * size;
				for (int k = 0; k < size; ++k)
					target[k] = source[k];
			}
		}
	}

	/// <summary>Encodes the levels (largest first, all of one format) as one DDS file.</summary>
	internal static byte[] EncodeDds(NativeBitmap** levels, int count)
	{
		NativeBitmap* b = levels[0];
		PixelFormat format = b->m_PixelFormat;
		if (format == PixelFormat.PIXEL_FORMAT_RGBA_PALETTISED || format == PixelFormat.PIXEL_FORMAT_UNKNOWN)
			return null;
		uint[] h = new uint[32];
		h[0] = DdsMagic;
		h[1] = 124;
		// Standard DDS flags for caps, height, width and pixel format, plus linear size for
		// compressed data or pitch otherwise, and the mip count when there are several levels.
		h[2] = 0x1007 | (IsCompressed(format) ? 0x80000u : 0x8u) | (count > 1 ? 0x20000u : 0);
		h[3] = (uint)b->m_Height;
		h[4] = (uint)b->m_Width;
		// For compressed formats this is the top level's byte count; otherwise it is the row
		// length, so 100 pixels at 32 bpp give 400.
		h[5] = IsCompressed(format) ? (uint)PixelBytes(format, b->m_BitsPerPixel, b->m_Width, b->m_Height) : (uint)(b->m_Width * b->m_BitsPerPixel / 8);
		h[7] = (uint)count;
		// h[8] to h[17] are the reserved words that DecodeDds reads as reserved[0] to reserved[9].
		h[8] = DdsTag;
		h[9] = (uint)format;
		h[10] = b->m_RedMask;
		h[11] = b->m_GreenMask;
		h[12] = b->m_BlueMask;
		h[13] = b->m_AlphaMask;
		h[14] = *(uint*)&b->m_ExposurePoint;
		h[15] = *(uint*)&b->m_ExposureRange;
		h[16] = (uint)(b->m_UsesAlpha | (b->m_LoadedUsingAlpha << 8) | (b->m_TransparentAlpha << 16) | (b->m_Premultiplied << 24));
		h[17] = *(uint*)&b->m_PremultipliedFactor;
		h[19] = 32;
		if (format == PixelFormat.PIXEL_FORMAT_RGBA_HDR)
		{
			h[20] = DdsFourCC;
			// Any depth other than 64 bpp is labelled 116.
			h[21] = b->m_BitsPerPixel == 64 ? 113u : 116u;
		}
		else if (IsCompressed(format))
		{
			h[20] = DdsFourCC;
			// Adds the format's distance from DXT1 to the last character, so DXT4 gets '1' + 3.
			h[21] = DdsFourCCOf("DXT1") + ((uint)(format - PixelFormat.PIXEL_FORMAT_DXT1) << 24);
		}
		else
		{
			// An 8-bit bitmap with equal, non-zero colour masks is written as luminance with only
			// the red mask, which the decoder copies back to all three.
			bool luminance = b->m_BitsPerPixel == 8 && b->m_RedMask != 0 && b->m_RedMask == b->m_GreenMask && b->m_RedMask == b->m_BlueMask;
			h[20] = (luminance ? DdsLuminance : b->m_RedMask | b->m_GreenMask | b->m_BlueMask) != 0 ? (luminance ? DdsLuminance : DdsRgb) : 0;
			// Alpha alone gets the alpha-only flag; alongside colour it gets the alpha-pixels
			// flag.
			if (b->m_AlphaMask != 0)
				h[20] |= h[20] == 0 ? DdsAlpha : DdsAlphaPixels;
			h[22] = (uint)b->m_BitsPerPixel;
			h[23] = b->m_RedMask;
			h[24] = luminance ? 0 : b->m_GreenMask;
			h[25] = luminance ? 0 : b->m_BlueMask;
			h[26] = b->m_AlphaMask;
		}
		// Standard texture caps, plus complex and mipmap when there are several levels.
		h[27] = 0x1000 | (count > 1 ? 0x400008u : 0);
		MemoryStream o = new MemoryStream();
		BinaryWriter w = new BinaryWriter(o);
		foreach (uint v in h)
			w.Write(v);
		for (int i = 0; i < count; ++i)
		{
			NativeBitmap* level = levels[i];
			// Any level that differs in format or depth, or is invalid, aborts the encode and
			// discards the partly written stream.
			if (level->m_PixelFormat != format || level->m_BitsPerPixel != b->m_BitsPerPixel || level->m_Valid == 0)
				return null;
			long size = PixelBytes(format, level->m_BitsPerPixel, level->m_Width, level->m_Height);
			byte[] data = new byte[size];
			fixed (byte* pData = data)
			{
				if (format == PixelFormat.PIXEL_FORMAT_RGBA_HDR)
					DdsSwizzle(level->m_Pixels, pData, level->m_Width, level->m_Height, level->m_BitsPerPixel, level, true);
				else
					Buffer.MemoryCopy(level->m_Pixels, pData, size, size);
			}
			w.Write(data);
		}
		// Pushes the writer's data into the stream before it is copied out.
		w.Flush();
		return o.ToArray();
	}
}
