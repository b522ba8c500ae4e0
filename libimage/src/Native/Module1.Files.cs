using System;
using System.IO;
using System.Runtime.InteropServices;
using NativeBitmap = libimage.GeBitmap;
using FileFormat = libimage.GeBitmap.GeFileFormat;

/// <summary>
/// Files: the formats by extension (GetFileFormat, CanOpen, CanSave, IsFileHighDynamicRange,
/// NumSupportedFormats, SupportedFormat), load (Load, LoadMemory), save (Save) and the rotation
/// of a saved file (SaveOrientation). The codecs are in the Codecs.*.cs files; EXR and raw files
/// are decoded in Module1.HdrRaw.cs where their libraries are installed (else they cannot be opened).
/// </summary>
internal static unsafe partial class Module1
{
	static readonly string[] s_Extensions =
	{
		"jpg", "jpeg", "jpe", "png", "bmp", "gif", "tif", "tiff", "tga", "dds", "exr",
		"crw", "cr2", "nef", "nrw", "dng", "arw", "srf", "sr2", "orf", "raf", "rw2", "pef", "srw", "mrw", "kdc", "dcr", "x3f", "erf", "mef", "3fr",
	};

	static readonly IntPtr[] s_ExtensionText = new IntPtr[s_Extensions.Length];
	static readonly IntPtr s_NoExtension = Marshal.StringToHGlobalUni("");

	static FileFormat FormatOf(string extension)
	{
		switch (extension)
		{
			case "jpg": case "jpeg": case "jpe": return FileFormat.FILE_FORMAT_JPG;
			case "png": return FileFormat.FILE_FORMAT_PNG;
			case "bmp": return FileFormat.FILE_FORMAT_BMP;
			case "gif": return FileFormat.FILE_FORMAT_GIF;
			case "tif": case "tiff": return FileFormat.FILE_FORMAT_TIF;
			case "tga": return FileFormat.FILE_FORMAT_TGA;
			case "dds": return FileFormat.FILE_FORMAT_DDS;
			case "exr": return FileFormat.FILE_FORMAT_EXR;
		}
		return Array.IndexOf(s_Extensions, extension) >= 0 ? FileFormat.FILE_FORMAT_RAW : FileFormat.FILE_FORMAT_UNKNOWN;
	}

	static FileFormat FormatOf(char* file)
	{
		string name = new string(file);
		int dot = name.LastIndexOf('.');
		if (dot < 0 || dot < name.LastIndexOfAny(new[] { '/', '\\' }))
			return FileFormat.FILE_FORMAT_UNKNOWN;
		return FormatOf(name.Substring(dot + 1).ToLowerInvariant());
	}

	static bool Saveable(FileFormat format)
	{
		return format != FileFormat.FILE_FORMAT_EXR && format != FileFormat.FILE_FORMAT_RAW && format != FileFormat.FILE_FORMAT_UNKNOWN;
	}

	public static FileFormat GetFileFormat(char* file, uint unused)
	{
		return FormatOf(file);
	}

	public static bool CanOpen(char* file)
	{
		FileFormat format = FormatOf(file);
		return format != FileFormat.FILE_FORMAT_UNKNOWN && (format != FileFormat.FILE_FORMAT_EXR || ExrAvailable()) && (format != FileFormat.FILE_FORMAT_RAW || RawAvailable());
	}

	public static bool CanSave(char* file)
	{
		return Saveable(FormatOf(file));
	}

	public static bool IsFileHighDynamicRange(char* file)
	{
		return FormatOf(file) == FileFormat.FILE_FORMAT_EXR;
	}

	public static int NumSupportedFormats()
	{
		return s_Extensions.Length;
	}

	/// <summary>Extension `index` without the dot ("" when saving and the format is load-only).</summary>
	public static char* SupportedFormat(int index, bool forSaving)
	{
		if (index < 0 || index >= s_Extensions.Length || (forSaving && !Saveable(FormatOf(s_Extensions[index]))))
			return (char*)s_NoExtension;
		lock (s_ExtensionText)
		{
			if (s_ExtensionText[index] == IntPtr.Zero)
				s_ExtensionText[index] = Marshal.StringToHGlobalUni(s_Extensions[index]);
			return (char*)s_ExtensionText[index];
		}
	}

	/// <summary>Decodes an image of the given format from memory into b (pixels only).</summary>
	static bool Decode(NativeBitmap* b, FileFormat format, byte* data, int length)
	{
		switch (format)
		{
			case FileFormat.FILE_FORMAT_TGA:
				return DecodeTga(b, data, length);
			case FileFormat.FILE_FORMAT_DDS:
				return DecodeDds(b, data, length, 0);
			case FileFormat.FILE_FORMAT_BMP:
				return DecodeGdi(b, new UnmanagedMemoryStream(data, length)) || DecodeBmp(b, data, length);
			case FileFormat.FILE_FORMAT_GIF:
			case FileFormat.FILE_FORMAT_JPG:
			case FileFormat.FILE_FORMAT_PNG:
			case FileFormat.FILE_FORMAT_TIF:
				return DecodeGdi(b, new UnmanagedMemoryStream(data, length));
			case FileFormat.FILE_FORMAT_EXR:
				return DecodeExr(b, data, length);
			case FileFormat.FILE_FORMAT_RAW:
				return DecodeRaw(b, data, length);
		}
		return false;
	}

	/// <summary>
	/// Load: the picture replaces b's pixels, its EXIF replaces b's. b's raw development settings
	/// stay (they are for raw files). thumbnail asks for a quick preview; every format here is
	/// decoded whole either way.
	/// </summary>
	public static bool Load(NativeBitmap* b, char* file, bool thumbnail)
	{
		FileFormat format = FormatOf(file);
		string path = new string(file);
		byte[] data;
		try
		{
			data = File.ReadAllBytes(path);
		}
		catch (Exception)
		{
			return false;
		}
		Destroy(b);
		ExifClear(&b->m_EXIF);
		b->m_UsesAlpha = b->m_LoadedUsingAlpha = b->m_TransparentAlpha = 0;
		bool loaded;
		fixed (byte* pData = data)
			loaded = Decode(b, format, pData, data.Length);
		if (!loaded)
		{
			Destroy(b);
			return false;
		}
		if (format == FileFormat.FILE_FORMAT_JPG || format == FileFormat.FILE_FORMAT_PNG || format == FileFormat.FILE_FORMAT_TIF || format == FileFormat.FILE_FORMAT_DDS)
			ExifLoad(&b->m_EXIF, data);
		if (b->m_EXIF.m_Width <= 0 || b->m_EXIF.m_Height <= 0)
		{
			b->m_EXIF.m_Width = b->m_Width;
			b->m_EXIF.m_Height = b->m_Height;
		}
		return true;
	}

	/// <summary>Decodes an embedded resource (TGA or DDS, by the name's extension) into b.</summary>
	internal static bool LoadMemory(NativeBitmap* b, char* name, byte* data, int length)
	{
		Destroy(b);
		ExifClear(&b->m_EXIF);
		b->m_UsesAlpha = b->m_LoadedUsingAlpha = b->m_TransparentAlpha = 0;
		if (!Decode(b, FormatOf(name), data, length))
		{
			Destroy(b);
			return false;
		}
		b->m_EXIF.m_Width = b->m_Width;
		b->m_EXIF.m_Height = b->m_Height;
		return true;
	}

	/// <summary>
	/// Save in the format of the file's extension (format is always UNKNOWN), quality 0..1 for
	/// JPEG. JPEG, PNG and TIFF get b's EXIF when keepEXIF, with the picture's current size; DDS
	/// carries it after the pixels (so undo keeps it).
	/// </summary>
	public static bool Save(NativeBitmap* b, char* file, float quality, FileFormat unused, bool keepEXIF)
	{
		if (!Valid(b))
			return false;
		FileFormat format = FormatOf(file);
		string path = new string(file);
		byte[] data = null;
		switch (format)
		{
			case FileFormat.FILE_FORMAT_TGA:
				data = EncodeTga(b);
				break;
			case FileFormat.FILE_FORMAT_DDS:
				data = EncodeDds(&b, 1);
				if (data != null && keepEXIF)
				{
					byte[] trailer = ExifTrailer(&b->m_EXIF);
					Array.Resize(ref data, data.Length + trailer.Length);
					trailer.CopyTo(data, data.Length - trailer.Length);
				}
				break;
			case FileFormat.FILE_FORMAT_BMP:
			case FileFormat.FILE_FORMAT_GIF:
			case FileFormat.FILE_FORMAT_JPG:
			case FileFormat.FILE_FORMAT_PNG:
			case FileFormat.FILE_FORMAT_TIF:
				if (!EncodeGdi(b, path, format, quality))
					return false;
				break;
			default:
				return false;
		}
		if (data != null)
		{
			try
			{
				File.WriteAllBytes(path, data);
			}
			catch (Exception)
			{
				return false;
			}
		}
		else if (format == FileFormat.FILE_FORMAT_TGA || format == FileFormat.FILE_FORMAT_DDS)
			return false;
		if (keepEXIF && (format == FileFormat.FILE_FORMAT_JPG || format == FileFormat.FILE_FORMAT_PNG || format == FileFormat.FILE_FORMAT_TIF))
		{
			libimage.GeEXIFProperties exif = b->m_EXIF;
			exif.m_Width = b->m_Width;
			exif.m_Height = b->m_Height;
			return ExifSaveFile(&exif, path, null, true);
		}
		return true;
	}

	/// <summary>
	/// Turns the saved file by 90, 180 or 270 degrees clockwise: it is decoded, turned and written
	/// again in its format (JPEG at quality 0.95), keeping its EXIF with the orientation reset to 1.
	/// b is not changed; 0 degrees leaves the file as it is.
	/// </summary>
	public static bool SaveOrientation(NativeBitmap* b, char* file, int degrees)
	{
		degrees = ((degrees % 360) + 360) % 360;
		if (degrees == 0)
			return true;
		if (degrees % 90 != 0)
			return false;
		NativeBitmap* turned = NewBitmap();
		bool ok = Load(turned, file, false);
		byte[] original = null;
		try
		{
			original = ok ? File.ReadAllBytes(new string(file)) : null;
		}
		catch (Exception)
		{
			ok = false;
		}
		if (ok && degrees == 90)
			ok = RotateClockwise(turned);
		else if (ok && degrees == 270)
			ok = RotateAntiClockwise(turned);
		else if (ok && degrees == 180)
			ok = Flip(turned, -1, -1, -1, -1) && Mirror(turned, -1, -1, -1, -1);
		if (ok)
		{
			if (turned->m_EXIF.m_Orientation > 0)
				turned->m_EXIF.m_Orientation = 1;
			// The file's own EXIF block is kept (all its tags), only orientation and size change.
			ok = Save(turned, file, 0.95f, FileFormat.FILE_FORMAT_UNKNOWN, false);
			FileFormat format = FormatOf(file);
			if (ok && (format == FileFormat.FILE_FORMAT_JPG || format == FileFormat.FILE_FORMAT_PNG || format == FileFormat.FILE_FORMAT_TIF))
			{
				libimage.GeEXIFProperties exif = turned->m_EXIF;
				exif.m_Width = turned->m_Width;
				exif.m_Height = turned->m_Height;
				ok = ExifSaveFile(&exif, new string(file), original, true);
			}
		}
		delete(turned);
		return ok;
	}
}
