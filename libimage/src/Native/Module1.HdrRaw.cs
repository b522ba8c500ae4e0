using System;
using System.IO;
using System.Runtime.InteropServices;
using NativeBitmap = libimage.GeBitmap;
using PixelFormat = libimage.GeBitmap.GePixelFormat;
using WhiteBalance = libimage.Managed.GeBitmap.GeRawDevelopment.WhiteBalanceMethodEnum;

/// <summary>
/// HDR (OpenEXR) and camera raw files, decoded by the Debian libraries libopenexr-3-1-30 (its C
/// RGBA interface) and libraw20 (its C interface, which develops the raw data the way dcraw
/// does). Where a library is not installed its format cannot be opened (ExrAvailable /
/// RawAvailable false, loading returns false).
///
/// EXR files become 128-bit float bitmaps (B,G,R,A) with the exposure point and range measured.
/// Raw files are developed with the bitmap's raw development settings (+96): white balance
/// (camera multipliers for Camera and Automatic, none for None, 1 / WhiteBalanceColour for
/// Derived and Manual), highlight mode, interpolation (Automatic = AHD), output colour space,
/// gamma and toe slope, and the brightness (2^ExposureBrightness); libraw's C interface has no
/// setting for four-colour interpolation, median passes, wavelet denoising or the highlight
/// saturation point, so those are not applied. The result is a 32-bit A8R8G8B8 bitmap with the
/// camera's make, model, ISO, exposure, aperture, focal length and time in its EXIF.
/// </summary>
internal static unsafe partial class Module1
{
	const string OpenEXRLibrary = "libOpenEXR-3_1.so.30", LibRawLibrary = "libraw_r.so.20";

	[DllImport(OpenEXRLibrary)] static extern IntPtr ImfOpenInputFile(string name);
	[DllImport(OpenEXRLibrary)] static extern IntPtr ImfInputHeader(IntPtr file);
	[DllImport(OpenEXRLibrary)] static extern void ImfHeaderDataWindow(IntPtr header, out int xMin, out int yMin, out int xMax, out int yMax);
	[DllImport(OpenEXRLibrary)] static extern int ImfInputSetFrameBuffer(IntPtr file, ushort* pixels, UIntPtr xStride, UIntPtr yStride);
	[DllImport(OpenEXRLibrary)] static extern int ImfInputReadPixels(IntPtr file, int scanLine1, int scanLine2);
	[DllImport(OpenEXRLibrary)] static extern int ImfCloseInputFile(IntPtr file);
	[DllImport(OpenEXRLibrary)] static extern float ImfHalfToFloat(ushort half);

	[DllImport(LibRawLibrary)] static extern IntPtr libraw_init(uint flags);
	[DllImport(LibRawLibrary)] static extern int libraw_open_buffer(IntPtr raw, void* buffer, UIntPtr size);
	[DllImport(LibRawLibrary)] static extern int libraw_unpack(IntPtr raw);
	[DllImport(LibRawLibrary)] static extern int libraw_dcraw_process(IntPtr raw);
	[DllImport(LibRawLibrary)] static extern byte* libraw_dcraw_make_mem_image(IntPtr raw, out int error);
	[DllImport(LibRawLibrary)] static extern void libraw_dcraw_clear_mem(byte* image);
	[DllImport(LibRawLibrary)] static extern void libraw_close(IntPtr raw);
	[DllImport(LibRawLibrary)] static extern int libraw_versionNumber();
	[DllImport(LibRawLibrary)] static extern float libraw_get_cam_mul(IntPtr raw, int index);
	[DllImport(LibRawLibrary)] static extern void libraw_set_user_mul(IntPtr raw, int index, float value);
	[DllImport(LibRawLibrary)] static extern void libraw_set_demosaic(IntPtr raw, int value);
	[DllImport(LibRawLibrary)] static extern void libraw_set_output_color(IntPtr raw, int value);
	[DllImport(LibRawLibrary)] static extern void libraw_set_output_bps(IntPtr raw, int value);
	[DllImport(LibRawLibrary)] static extern void libraw_set_gamma(IntPtr raw, int index, float value);
	[DllImport(LibRawLibrary)] static extern void libraw_set_bright(IntPtr raw, float value);
	[DllImport(LibRawLibrary)] static extern void libraw_set_highlight(IntPtr raw, int value);
	[DllImport(LibRawLibrary)] static extern byte* libraw_get_iparams(IntPtr raw);
	[DllImport(LibRawLibrary)] static extern byte* libraw_get_imgother(IntPtr raw);

	static int s_ExrAvailable, s_RawAvailable; // 0 unknown, 1 yes, -1 no

	/// <summary>True where the OpenEXR library can be called.</summary>
	internal static bool ExrAvailable()
	{
		if(s_ExrAvailable == 0)
		{
			try
			{
				ImfHalfToFloat(0);
				s_ExrAvailable = 1;
			}
			catch(Exception)
			{
				s_ExrAvailable = -1;
			}
		}
		return s_ExrAvailable > 0;
	}

	/// <summary>True where the LibRaw library can be called.</summary>
	internal static bool RawAvailable()
	{
		if(s_RawAvailable == 0)
		{
			try
			{
				libraw_versionNumber();
				s_RawAvailable = 1;
			}
			catch(Exception)
			{
				s_RawAvailable = -1;
			}
		}
		return s_RawAvailable > 0;
	}

	/// <summary>Decodes an OpenEXR file (any compression, RGB/RGBA/luminance) into b.</summary>
	internal static bool DecodeExr(NativeBitmap* b, byte* data, int length)
	{
		if(!ExrAvailable() || length < 4 || *(uint*)data != 20000630)
			return false;
		// The C interface reads files only, so the bytes go through a temporary file.
		string path = Path.GetTempFileName();
		IntPtr file = IntPtr.Zero;
		try
		{
			using(FileStream stream = new FileStream(path, FileMode.Create, FileAccess.Write))
			using(UnmanagedMemoryStream source = new UnmanagedMemoryStream(data, length))
				source.CopyTo(stream);
			file = ImfOpenInputFile(path);
			if(file == IntPtr.Zero)
				return false;
			int xMin, yMin, xMax, yMax;
			ImfHeaderDataWindow(ImfInputHeader(file), out xMin, out yMin, out xMax, out yMax);
			int width = xMax - xMin + 1, height = yMax - yMin + 1;
			if(width <= 0 || height <= 0 || !AllocatePixels(b, PixelFormat.PIXEL_FORMAT_RGBA_HDR, 128, width, height))
				return false;
			ushort[] halves = new ushort[(long)width * height * 4];
			fixed(ushort* pHalves = halves)
			{
				// Pixel (x, y) of the data window is at base + x * 1 + y * width ImfRgba units.
				ushort* origin = pHalves - ((long)xMin + (long)yMin * width) * 4;
				if(ImfInputSetFrameBuffer(file, origin, (UIntPtr)1, (UIntPtr)(uint)width) == 0 || ImfInputReadPixels(file, yMin, yMax) == 0)
					return false;
				float* p = (float*)b->m_Pixels;
				long count = (long)width * height;
				for(long i = 0; i < count; i++, p += 4)
				{
					ushort* rgba = pHalves + i * 4;
					p[0] = HalfToFloat(rgba[2]);
					p[1] = HalfToFloat(rgba[1]);
					p[2] = HalfToFloat(rgba[0]);
					p[3] = HalfToFloat(rgba[3]);
				}
			}
			DetermineExposure(b);
			return true;
		}
		catch(Exception)
		{
			return false;
		}
		finally
		{
			if(file != IntPtr.Zero)
				ImfCloseInputFile(file);
			try
			{
				File.Delete(path);
			}
			catch(Exception)
			{
			}
		}
	}

	/// <summary>Develops a camera raw file with b's raw development settings into b.</summary>
	internal static bool DecodeRaw(NativeBitmap* b, byte* data, int length)
	{
		if(!RawAvailable())
			return false;
		IntPtr raw = libraw_init(0);
		if(raw == IntPtr.Zero)
			return false;
		byte* image = null;
		try
		{
			if(libraw_open_buffer(raw, data, (UIntPtr)(uint)length) != 0)
				return false;
			ApplyRawDevelopment(raw, &b->m_RawDevelopment);
			int error;
			if(libraw_unpack(raw) != 0 || libraw_dcraw_process(raw) != 0 || (image = libraw_dcraw_make_mem_image(raw, out error)) == null)
				return false;
			// libraw_processed_image_t: int type, ushort height, width, colours, bits, uint size, data.
			int height = *(ushort*)(image + 4), width = *(ushort*)(image + 6), colours = *(ushort*)(image + 8), bits = *(ushort*)(image + 10);
			if(*(int*)image != 2 || bits != 8 || (colours != 3 && colours != 1) || !AllocatePixels(b, PixelFormat.PIXEL_FORMAT_RGBA, 32, width, height))
				return false;
			byte* source = image + 16, target = b->m_Pixels;
			long count = (long)width * height;
			for(long i = 0; i < count; i++, source += colours, target += 4)
			{
				target[0] = source[colours - 1];
				target[1] = source[colours == 3 ? 1 : 0];
				target[2] = source[0];
				target[3] = 255;
			}
			RawEXIF(raw, &b->m_EXIF);
			return true;
		}
		catch(Exception)
		{
			return false;
		}
		finally
		{
			if(image != null)
				libraw_dcraw_clear_mem(image);
			libraw_close(raw);
		}
	}

	static void ApplyRawDevelopment(IntPtr raw, NativeBitmap.GeRawDevelopment* settings)
	{
		float* multipliers = stackalloc float[4];
		multipliers[0] = multipliers[1] = multipliers[2] = multipliers[3] = 1f;
		if(settings->m_WhiteBalanceMethod == (int)WhiteBalance.Camera || settings->m_WhiteBalanceMethod == (int)WhiteBalance.Automatic)
		{
			for(int i = 0; i < 4; i++)
				multipliers[i] = libraw_get_cam_mul(raw, i);
			if(multipliers[3] <= 0f)
				multipliers[3] = multipliers[1];
		}
		else if(settings->m_WhiteBalanceMethod == (int)WhiteBalance.Derived || settings->m_WhiteBalanceMethod == (int)WhiteBalance.Manual)
		{
			float* colour = (float*)&settings->m_WhiteBalanceColour;
			multipliers[0] = 1f / Math.Max(1e-3f, colour[2]);
			multipliers[1] = multipliers[3] = 1f / Math.Max(1e-3f, colour[1]);
			multipliers[2] = 1f / Math.Max(1e-3f, colour[0]);
		}
		if(multipliers[0] > 0f && multipliers[1] > 0f && multipliers[2] > 0f)
			for(int i = 0; i < 4; i++)
				libraw_set_user_mul(raw, i, multipliers[i]);
		// HighlightControlMethodEnum None, ClipToWhite, Blend, rebuild favouring white / all
		// colours / neither, as dcraw's -H 1, 0, 2, 3, 8, 5.
		int[] highlight = { 1, 0, 2, 3, 8, 5 };
		int method = settings->m_HighlightControlMethod;
		libraw_set_highlight(raw, method >= 0 && method < highlight.Length ? highlight[method] : 0);
		// InterpolationMethodEnum Automatic (AHD), bilinear, VNG, PPG, AHD as dcraw's -q.
		int interpolation = settings->m_InterpolationMethod;
		libraw_set_demosaic(raw, interpolation >= 1 && interpolation <= 4 ? interpolation - 1 : 3);
		if(settings->m_OutputColourSpace >= 0 && settings->m_OutputColourSpace <= 5)
			libraw_set_output_color(raw, settings->m_OutputColourSpace);
		if(settings->m_GammaEncoding > 0f)
		{
			libraw_set_gamma(raw, 0, settings->m_GammaEncoding);
			libraw_set_gamma(raw, 1, Math.Max(0f, settings->m_ToeSlope));
		}
		libraw_set_bright(raw, (float)Math.Pow(2, settings->m_ExposureBrightness));
		libraw_set_output_bps(raw, 8);
	}

	/// <summary>Make, model, ISO, exposure, aperture, focal length and time from libraw.</summary>
	static void RawEXIF(IntPtr raw, libimage.GeEXIFProperties* e)
	{
		// libraw_iparams_t: char guard[4], make[64], model[64] ...
		byte* parameters = libraw_get_iparams(raw);
		if(parameters != null)
		{
			Free(e->m_Make);
			Free(e->m_Model);
			e->m_Make = CopyString((sbyte*)(parameters + 4));
			e->m_Model = CopyString((sbyte*)(parameters + 68));
		}
		// libraw_imgother_t: float iso_speed, shutter, aperture, focal_len, time_t timestamp ...
		float* other = (float*)libraw_get_imgother(raw);
		if(other == null)
			return;
		if(other[0] > 0f)
			e->m_ISO = (int)(other[0] + 0.5f);
		e->m_ExposureTime = other[1];
		e->m_FNumber = other[2];
		e->m_FocalLength = other[3];
		long seconds = *(long*)(other + 4);
		if(seconds > 0)
			e->m_TimeTaken = (seconds + 11644473600L) * 10000000L;
	}
}
