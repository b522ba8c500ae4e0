/*
 * Decodes TGA files into 32-bit B,G,R,A bitmaps and encodes bitmaps as RLE TGA. DecodeTga reads
 * the header and any colour map, then walks pixels in file order, placing each one according to
 * the origin bits; TgaPixel and TgaColour turn raw bytes or palette indices into packed colours.
 * EncodeTga picks 16, 24 or 32 bits, builds each row bottom-up and passes it to TgaRle for packet
 * coding.
 */
using System;
using System.IO;
using NativeBitmap = libimage.GeBitmap;
using PixelFormat = libimage.GeBitmap.GePixelFormat;

/// <summary>
/// Truevision TGA: reads colour-mapped, true-colour and grey images, uncompressed or RLE, with
/// 8/15/16/24/32 bits, from either origin (descriptor bit 5 = top-down, bit 4 = right-to-left),
/// into 32-bit B,G,R,A. Writes RLE, bottom-up: 16-bit for X1R5G5B5/A1R5G5B5 bitmaps, 24-bit for
/// bitmaps without alpha, 32-bit otherwise.
/// </summary>
internal static unsafe partial class Module1
{
	static uint TgaColour(byte* p, int bits, bool alpha)
	{
		switch (bits)
		{
			case 8:
				// Grey is copied into all three colour bytes and made opaque.
				return 0xFF000000u | (uint)p[0] * 0x010101u;
			case 15:
			case 16:
			{
				int v = p[0] | (p[1] << 8);
				uint r = (uint)((v >> 10) & 31), g = (uint)((v >> 5) & 31), b = (uint)(v & 31);
				uint a = !alpha || (v & 0x8000) != 0 ? 255u : 0u;
				// 5-bit channels widen to 8 bits by repeating the high bits. For example, 31
				// becomes 255 and 16 becomes 132. The top bit counts as alpha only when alpha is
				// wanted.
				return (a << 24) | (((r << 3) | (r >> 2)) << 16) | (((g << 3) | (g >> 2)) << 8) | ((b << 3) | (b >> 2));
			}
			case 24:
				return 0xFF000000u | ((uint)p[2] << 16) | ((uint)p[1] << 8) | p[0];
			default:
				return ((uint)p[3] << 24) | ((uint)p[2] << 16) | ((uint)p[1] << 8) | p[0];
		}
	}

	/// <summary>Decodes a TGA image into b as 32-bit B,G,R,A.</summary>
	internal static bool DecodeTga(NativeBitmap* b, byte* d, int length)
	{
		if (length < 18)
			return false;
		// The low 3 bits of the image type are 1 (colour-mapped), 2 (true colour) or 3 (grey); bit
		// 3 means RLE, as in types 9, 10 and 11. The low 4 descriptor bits give the alpha bit
		// count.
		int type = d[2] & 7, bits = d[16], descriptor = d[17];
		bool rle = (d[2] & 8) != 0;
		int mapFirst = d[3] | (d[4] << 8), mapLength = d[5] | (d[6] << 8), mapBits = d[7];
		int width = d[12] | (d[13] << 8), height = d[14] | (d[15] << 8);
		bool alpha = (descriptor & 15) != 0;
		if (type < 1 || type > 3 || width == 0 || height == 0 || (type == 2 ? bits != 15 && bits != 16 && bits != 24 && bits != 32 : bits != 8))
			return false;
		// Pixel data starts after the 18-byte header and the image ID field, whose length is in
		// byte 0.
		long p = 18 + d[0];
		uint[] palette = null;
		if (d[1] == 1)
		{
			int entry = (mapBits + 7) / 8;
			if ((mapBits != 15 && mapBits != 16 && mapBits != 24 && mapBits != 32) || p + (long)mapLength * entry > length)
				return false;
			palette = new uint[mapLength];
			for (int i = 0; i < mapLength; ++i)
				palette[i] = TgaColour(d + p + i * entry, mapBits, alpha);
			p += mapLength * entry;
		}
		int bytes = (bits + 7) / 8;
		long count = (long)width * height;
		// The RLE check is only a lower bound: every packet covers at most 128 pixels and takes at
		// least 1 + bytes bytes. Truncated data is handled in the loop.
		if ((type == 1 && palette == null) || p + (rle ? (count + 127) / 128 * (1 + bytes) : count * bytes) > length)
			return false;
		if (!AllocatePixels(b, PixelFormat.PIXEL_FORMAT_RGBA, 32, width, height))
			return false;
		bool topDown = (descriptor & 0x20) != 0, rightToLeft = (descriptor & 0x10) != 0;
		uint* pixels = (uint*)b->m_Pixels;
		int packet = 0;
		bool repeat = false;
		uint colour = 0, alphaSeen = 0;
		for (long n = 0; n < count; ++n)
		{
			if (rle && packet == 0)
			{
				if (p >= length)
					break;
				// A packet header such as 0x83 means a repeat packet of 4 pixels. Packets may run
				// across row ends, since the loop counts pixels, not rows.
				repeat = (d[p] & 0x80) != 0;
				packet = (d[p] & 0x7F) + 1;
				++p;
				if (repeat)
				{
					if (p + bytes > length)
						break;
					colour = TgaPixel(d + p, type, bits, alpha, palette, mapFirst);
					p += bytes;
				}
			}
			if (!rle || !repeat)
			{
				// Running out of data stops decoding; pixels not yet reached are left as
				// allocated.
				if (p + bytes > length)
					break;
				colour = TgaPixel(d + p, type, bits, alpha, palette, mapFirst);
				p += bytes;
			}
			if (rle)
				--packet;
			long row = n / width, column = n % width;
			// Origin bits map file order to buffer position. Bottom-up files fill from the last
			// row, and right-to-left files from the last column.
			long y = topDown ? row : height - 1 - row, x = rightToLeft ? width - 1 - column : column;
			pixels[y * width + x] = colour;
			alphaSeen |= colour >> 24;
		}
		// A 32-bit file whose alpha is all zero stores no alpha: show it opaque.
		bool usesAlpha = alpha || (bits == 32 && alphaSeen != 0);
		if (bits == 32 && alphaSeen == 0)
		{
			for (long n = 0; n < count; ++n)
				pixels[n] |= 0xFF000000u;
		}
		b->m_UsesAlpha = b->m_LoadedUsingAlpha = (byte)(usesAlpha ? 1 : 0);
		return true;
	}

	static uint TgaPixel(byte* p, int type, int bits, bool alpha, uint[] palette, int mapFirst)
	{
		if (type != 1)
			return TgaColour(p, bits, alpha || bits == 32);
		int index = p[0] - mapFirst;
		// Palette indices are relative to the first map entry; an index outside the map gives
		// opaque black.
		return index >= 0 && index < palette.Length ? palette[index] : 0xFF000000u;
	}

	/// <summary>Encodes b as an RLE TGA file.</summary>
	internal static byte[] EncodeTga(NativeBitmap* b)
	{
		int width = b->m_Width, height = b->m_Height;
		// Only a 16-bit RGBA bitmap with exactly the 5-5-5 masks, and either no alpha or a top-bit
		// alpha, is written as 16-bit from its raw pixels.
		bool x1r5g5b5 = b->m_PixelFormat == PixelFormat.PIXEL_FORMAT_RGBA && b->m_BitsPerPixel == 16 && b->m_RedMask == 0x7C00 && b->m_GreenMask == 0x03E0 && b->m_BlueMask == 0x001F && (b->m_AlphaMask == 0 || b->m_AlphaMask == 0x8000);
		bool opaque = b->m_PixelFormat == PixelFormat.PIXEL_FORMAT_RGBA && b->m_AlphaMask == 0;
		int bits = x1r5g5b5 ? 16 : opaque ? 24 : 32;
		int bytes = bits / 8;
		byte[] source = x1r5g5b5 ? null : GetBgra8(b);
		MemoryStream o = new MemoryStream();
		byte[] header = new byte[18];
		// Type 10 is RLE true colour. Descriptor bit 5 is left clear, so rows are stored
		// bottom-up. The alpha bit count is 8 for 32-bit and 1 for A1R5G5B5.
		header[2] = 10;
		header[12] = (byte)width;
		header[13] = (byte)(width >> 8);
		header[14] = (byte)height;
		header[15] = (byte)(height >> 8);
		header[16] = (byte)bits;
		header[17] = (byte)(bits == 32 ? 8 : x1r5g5b5 && b->m_AlphaMask != 0 ? 1 : 0);
		o.Write(header, 0, 18);
		byte[] row = new byte[width * bytes];
		// Rows go out from the last to the first to match the bottom-up origin. Each row is coded
		// separately, so no packet crosses a row end.
		for (int y = height - 1; y >= 0; --y)
		{
			for (int x = 0; x < width; ++x)
			{
				if (x1r5g5b5)
				{
					row[x * 2] = b->m_Pixels[((long)y * width + x) * 2];
					row[x * 2 + 1] = b->m_Pixels[((long)y * width + x) * 2 + 1];
				}
				else
					Array.Copy(source, ((long)y * width + x) * 4, row, x * bytes, bytes);
			}
			TgaRle(o, row, width, bytes);
		}
		return o.ToArray();
	}

	static bool TgaSame(byte[] row, int a, int b, int bytes)
	{
		for (int k = 0; k < bytes; ++k)
			if (row[a * bytes + k] != row[b * bytes + k])
				return false;
		return true;
	}

	static void TgaRle(Stream o, byte[] row, int width, int bytes)
	{
		int i = 0;
		while (i < width)
		{
			int run = 1;
			// A run packet takes up to 128 equal pixels. For example, the row A A A B C C codes as
			// 0x82 A, then 0x00 B, then 0x81 C.
			while (i + run < width && run < 128 && TgaSame(row, i, i + run, bytes))
				++run;
			if (run > 1)
			{
				o.WriteByte((byte)(0x80 | (run - 1)));
				o.Write(row, i * bytes, bytes);
				i += run;
				continue;
			}
			int raw = 1;
			// A raw packet grows until the next two pixels are equal, leaving them to start a run
			// packet.
			while (i + raw < width && raw < 128 && !(i + raw + 1 < width && TgaSame(row, i + raw, i + raw + 1, bytes)))
				++raw;
			o.WriteByte((byte)(raw - 1));
			o.Write(row, i * bytes, raw * bytes);
			i += raw;
		}
	}
}
