/*
 * Reads and writes the common raster formats through System.Drawing and converts between them and
 * the library's bitmaps. GetBgra8 flattens any bitmap to 8-bit B,G,R,A through DecodeRow, and
 * EncodeGdi copies that buffer into a GDI+ bitmap before saving. DecodeGdi copies GDI+'s 32-bit
 * ARGB rows straight into newly allocated pixels. DecodeBmp parses 32-bit masked BMPs by hand and
 * rescales each mask to 8 bits.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using NativeBitmap = libimage.GeBitmap;
using PixelFormat = libimage.GeBitmap.GePixelFormat;

/// <summary>
/// BMP, GIF, JPEG, PNG and TIFF through System.Drawing (libgdiplus under Mono). Pictures load as
/// 32-bit B,G,R,A; saving writes 24-bit for bitmaps without alpha (and always for JPEG), 32-bit
/// otherwise. 32-bit BMPs with colour masks, which libgdiplus refuses, are read here.
/// </summary>
internal static unsafe partial class Module1
{
	/// <summary>The bitmap's pixels as 32-bit B,G,R,A bytes (HDR clamped, DXT decoded).</summary>
	internal static byte[] GetBgra8(NativeBitmap* b)
	{
		int width = b->m_Width, height = b->m_Height;
		byte[] result = new byte[(long)width * height * 4];
		// Each row is decoded to floats, four per pixel, then clamped and rounded. For example,
		// 0.5 becomes (int)(127.5 + 0.5) = 128, and values of 1 or more become 255.
		float[] row = new float[width * 4];
		fixed (float* pRow = row)
		{
			for (int y = 0; y < height; ++y)
			{
				DecodeRow(b, y, pRow);
				for (int i = 0; i < width * 4; ++i)
				{
					float v = pRow[i];
					result[(long)y * width * 4 + i] = (byte)(v <= 0f ? 0 : v >= 1f ? 255 : (int)(v * 255f + 0.5f));
				}
			}
		}
		return result;
	}

	internal static bool DecodeGdi(NativeBitmap* b, Stream stream)
	{
		try
		{
			using (Bitmap image = new Bitmap(stream))
			{
				int width = image.Width, height = image.Height;
				if (!AllocatePixels(b, PixelFormat.PIXEL_FORMAT_RGBA, 32, width, height))
					return false;
				// Format32bppArgb is laid out in memory as B,G,R,A, the same order as the
				// allocated pixels. Rows are copied one at a time because Stride may be wider than
				// width * 4.
				BitmapData data = image.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadOnly, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
				for (int y = 0; y < height; ++y)
					Buffer.MemoryCopy((byte*)data.Scan0 + (long)y * data.Stride, b->m_Pixels + (long)y * width * 4, width * 4, width * 4);
				image.UnlockBits(data);
				// Alpha is flagged only when the source's own pixel format has alpha.
				b->m_UsesAlpha = b->m_LoadedUsingAlpha = (byte)(Image.IsAlphaPixelFormat(image.PixelFormat) ? 1 : 0);
			}
			return true;
		}
		catch (Exception)
		{
			// Any failure, including an unreadable stream, releases any pixels already allocated
			// and reports false.
			FreePixels(b);
			return false;
		}
	}

	static uint BmpChannel(uint v, uint mask)
	{
		// Scales a masked field to 0 to 255. For example, with mask 0xFF00 and field 0x8000, 32768
		// * 255 / 65280 gives 128. A zero mask gives 0.
		return mask == 0 ? 0 : (uint)((ulong)(v & mask) * 255 / mask);
	}

	/// <summary>Decodes an uncompressed 32-bit BMP with BI_BITFIELDS or BI_ALPHABITFIELDS masks into b as 32-bit B,G,R,A.</summary>
	internal static bool DecodeBmp(NativeBitmap* b, byte* d, int length)
	{
		// The header fields are at fixed offsets: data offset at 10, info header size at 14, width
		// and height at 18 and 22, bit count at 28, compression at 30. The four masks follow at
		// 54, so 70 bytes are needed.
		uint compression = length < 70 ? 0 : *(uint*)(d + 30);
		if ((compression != 3 && compression != 6) || *(ushort*)(d + 28) != 32)
			return false;
		int width = *(int*)(d + 18), height = *(int*)(d + 22), rows = Math.Abs(height);
		uint* masks = (uint*)(d + 54);
		// An alpha mask exists only in info headers of 56 bytes or more, or with compression 6.
		uint alpha = *(uint*)(d + 14) >= 56 || compression == 6 ? masks[3] : 0;
		long offset = *(uint*)(d + 10), count = (long)width * rows;
		if (width <= 0 || rows == 0 || offset + count * 4 > length || !AllocatePixels(b, PixelFormat.PIXEL_FORMAT_RGBA, 32, width, rows))
			return false;
		uint* source = (uint*)(d + offset), pixels = (uint*)b->m_Pixels;
		for (long n = 0; n < count; ++n)
		{
			// A negative height means rows are stored top-down; otherwise the first stored row is
			// the bottom one.
			long y = height < 0 ? n / width : rows - 1 - n / width;
			uint v = source[n];
			pixels[y * width + n % width] = (alpha == 0 ? 0xFF000000u : BmpChannel(v, alpha) << 24) | (BmpChannel(v, masks[0]) << 16) | (BmpChannel(v, masks[1]) << 8) | BmpChannel(v, masks[2]);
		}
		b->m_UsesAlpha = b->m_LoadedUsingAlpha = (byte)(alpha != 0 ? 1 : 0);
		return true;
	}

	internal static bool EncodeGdi(NativeBitmap* b, string file, NativeBitmap.GeFileFormat format, float quality)
	{
		int width = b->m_Width, height = b->m_Height;
		// JPEG always drops alpha, and so does an RGBA bitmap with no alpha mask. Both are saved
		// as 24-bit.
		bool opaque = format == NativeBitmap.GeFileFormat.FILE_FORMAT_JPG || (b->m_PixelFormat == PixelFormat.PIXEL_FORMAT_RGBA && b->m_AlphaMask == 0);
		byte[] source = GetBgra8(b);
		try
		{
			using (Bitmap image = new Bitmap(width, height, opaque ? System.Drawing.Imaging.PixelFormat.Format24bppRgb : System.Drawing.Imaging.PixelFormat.Format32bppArgb))
			{
				BitmapData data = image.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.WriteOnly, image.PixelFormat);
				for (int y = 0; y < height; ++y)
				{
					byte* row = (byte*)data.Scan0 + (long)y * data.Stride;
					for (int x = 0; x < width; ++x)
					{
						long s = ((long)y * width + x) * 4;
						if (opaque)
						{
							// A 24-bit GDI+ row is B,G,R, so the first three bytes of each source
							// pixel are taken and alpha is dropped.
							row[x * 3] = source[s];
							row[x * 3 + 1] = source[s + 1];
							row[x * 3 + 2] = source[s + 2];
						}
						else
						{
							for (int c = 0; c < 4; ++c)
								row[x * 4 + c] = source[s + c];
						}
					}
				}
				image.UnlockBits(data);
				ImageFormat imageFormat = format == NativeBitmap.GeFileFormat.FILE_FORMAT_BMP ? ImageFormat.Bmp : format == NativeBitmap.GeFileFormat.FILE_FORMAT_GIF ? ImageFormat.Gif :
					format == NativeBitmap.GeFileFormat.FILE_FORMAT_PNG ? ImageFormat.Png : format == NativeBitmap.GeFileFormat.FILE_FORMAT_TIF ? ImageFormat.Tiff : ImageFormat.Jpeg;
				if (imageFormat == ImageFormat.Jpeg)
				{
					ImageCodecInfo codec = Array.Find(ImageCodecInfo.GetImageEncoders(), c => c.FormatID == ImageFormat.Jpeg.Guid);
					EncoderParameters parameters = new EncoderParameters(1);
					// Quality is taken as 0 to 1 and mapped to the encoder's 0 to 100. For
					// example, 0.85 becomes 85.
					parameters.Param[0] = new EncoderParameter(Encoder.Quality, (long)Math.Round(Math.Max(0f, Math.Min(1f, quality)) * 100f));
					image.Save(file, codec, parameters);
				}
				else
					image.Save(file, imageFormat);
			}
			return true;
		}
		catch (Exception)
		{
			return false;
		}
	}
}
