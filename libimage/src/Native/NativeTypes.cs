using System;
using System.Runtime.InteropServices;

namespace libimage
{
	/// <summary>
	/// The native bitmap behind libimage.Managed.GeBitmap. The managed wrapper reads its fields at
	/// fixed byte offsets, so the layout is explicit: +4 valid flag (non-zero while pixels are held),
	/// +8 width, +12 height, +16 pixel format, +20..+35 red/green/blue/alpha masks, +68 bits per
	/// pixel, +76/+77/+78 alpha flags, +80/+84 exposure point/range, +88 premultiplied, +92 its
	/// factor, +96 raw development settings, +160 EXIF, +424 the pixel pointer (8-aligned for a
	/// 64-bit process), +440 the cancel flag polled by long operations.
	/// Pixels are top-down with no row padding: 32 bpp is B,G,R,A bytes; HDR is B,G,R,A floats.
	/// </summary>
	[StructLayout(LayoutKind.Explicit, Size = 448)]
	public unsafe struct GeBitmap
	{
		[FieldOffset(4)] public int m_Valid;
		[FieldOffset(8)] public int m_Width;
		[FieldOffset(12)] public int m_Height;
		[FieldOffset(16)] public GePixelFormat m_PixelFormat;
		[FieldOffset(20)] public uint m_RedMask;
		[FieldOffset(24)] public uint m_GreenMask;
		[FieldOffset(28)] public uint m_BlueMask;
		[FieldOffset(32)] public uint m_AlphaMask;
		[FieldOffset(68)] public int m_BitsPerPixel;
		[FieldOffset(76)] public byte m_UsesAlpha;
		[FieldOffset(77)] public byte m_LoadedUsingAlpha;
		[FieldOffset(78)] public byte m_TransparentAlpha;
		[FieldOffset(80)] public float m_ExposurePoint;
		[FieldOffset(84)] public float m_ExposureRange;
		[FieldOffset(88)] public byte m_Premultiplied;
		[FieldOffset(92)] public float m_PremultipliedFactor;
		[FieldOffset(96)] public GeRawDevelopment m_RawDevelopment;
		[FieldOffset(160)] public GeEXIFProperties m_EXIF;
		[FieldOffset(424)] public byte* m_Pixels;
		[FieldOffset(440)] public byte m_Cancelled;

		public enum GeColourAttribute : int
		{
			ATTRIBUTE_HUE = 0, ATTRIBUTE_SATURATION = 1, ATTRIBUTE_BRIGHTNESS = 2, ATTRIBUTE_LUMINANCE = 3,
			ATTRIBUTE_RED_GREEN_BLUE = 4, ATTRIBUTE_RED_GREEN_BLUE_ALPHA = 5, ATTRIBUTE_RED = 6,
			ATTRIBUTE_GREEN = 7, ATTRIBUTE_BLUE = 8, ATTRIBUTE_ALPHA = 9,
		}

		public enum GeConversionQuality : int
		{
			QUALITY_LOW = 0, QUALITY_MEDIUM = 1, QUALITY_HIGH = 2,
		}

		public enum GeExposureMethod : int
		{
			EXPOSURE_CLAMP = 0, EXPOSURE_NORMALISE = 1, EXPOSURE_PHOTORECEPTOR_PHYSIOLOGY = 2, EXPOSURE_NON_LINEAR_MASK = 3,
		}

		public enum GeFileFormat : int
		{
			FILE_FORMAT_TGA = 0, FILE_FORMAT_BMP = 1, FILE_FORMAT_GIF = 2, FILE_FORMAT_JPG = 3, FILE_FORMAT_PNG = 4,
			FILE_FORMAT_DDS = 5, FILE_FORMAT_EXR = 6, FILE_FORMAT_RAW = 7, FILE_FORMAT_TIF = 8, FILE_FORMAT_PCTF = 9,
			FILE_FORMAT_UNKNOWN = 10,
		}

		public enum GeNoiseType : int
		{
			NOISE_1800_TO_1950 = 0, NOISE_1960_TO_1980 = 1,
		}

		public enum GePixelFormat : int
		{
			PIXEL_FORMAT_RGBA = 0, PIXEL_FORMAT_RGBA_HDR = 1, PIXEL_FORMAT_RGBA_PALETTISED = 2, PIXEL_FORMAT_DXT1 = 3,
			PIXEL_FORMAT_DXT2 = 4, PIXEL_FORMAT_DXT3 = 5, PIXEL_FORMAT_DXT4 = 6, PIXEL_FORMAT_DXT5 = 7,
			PIXEL_FORMAT_UNKNOWN = 8,
		}

		public enum GeResizeMethod : int
		{
			RESIZE_POINT_SAMPLE = 0, RESIZE_BILINEAR_FILTER = 1, RESIZE_BICUBIC_FILTER = 2, RESIZE_OPTIMAL_QUALITY = 3,
			RESIZE_OPTIMAL_THUMBNAILS = 4,
		}

		/// <summary>
		/// Raw development settings: +0 white-balance method, +4 white-balance colour (B,G,R,A floats),
		/// +20 highlight control, +24 highlight saturation, +28 interpolation, +32 four-colour,
		/// +36 noise passes, +40 output colour space, +44 exposure method, +48 brightness,
		/// +52 gamma, +56 toe slope, +60 wavelet denoising.
		/// </summary>
		[StructLayout(LayoutKind.Explicit, Size = 64)]
		public struct GeRawDevelopment
		{
			[FieldOffset(0)] public int m_WhiteBalanceMethod;
			[FieldOffset(4)] public GeRGBAHDR m_WhiteBalanceColour;
			[FieldOffset(20)] public int m_HighlightControlMethod;
			[FieldOffset(24)] public float m_HighlightSaturationPoint;
			[FieldOffset(28)] public int m_InterpolationMethod;
			[FieldOffset(32)] public byte m_FourColourInterpolation;
			[FieldOffset(36)] public int m_NoiseReductionPasses;
			[FieldOffset(40)] public int m_OutputColourSpace;
			[FieldOffset(44)] public GeExposureMethod m_ExposureMethod;
			[FieldOffset(48)] public float m_ExposureBrightness;
			[FieldOffset(52)] public float m_GammaEncoding;
			[FieldOffset(56)] public float m_ToeSlope;
			[FieldOffset(60)] public int m_WaveletDenoising;
		}
	}

	/// <summary>
	/// EXIF properties as the managed wrapper reads them: +0 make and +28 model (each slot holds a
	/// pointer to a null-terminated ANSI string), +56 time taken (UTC FILETIME), +64 orientation,
	/// +68 width, +72 height, +76 flash, +80 focal length, +84 35 mm equivalent, +88 exposure time,
	/// +92 bias, +96 program, +100 mode, +104 f-number, +108 zoom, +112 ISO (-1 missing),
	/// +116 white balance, +120 light source, +124 metering, +128/+156/+184 title/author/comments
	/// (each slot holds a pointer to a null-terminated UTF-16 string), +224 latitude D/M/S,
	/// +236 longitude D/M/S (signed by +212/+216 refs), +248 altitude, +252 altitude ref,
	/// +256 colour space.
	/// </summary>
	[StructLayout(LayoutKind.Explicit, Size = 264)]
	public unsafe struct GeEXIFProperties
	{
		[FieldOffset(0)] public sbyte* m_Make;
		[FieldOffset(28)] public sbyte* m_Model;
		[FieldOffset(56)] public long m_TimeTaken;
		[FieldOffset(64)] public int m_Orientation;
		[FieldOffset(68)] public int m_Width;
		[FieldOffset(72)] public int m_Height;
		[FieldOffset(76)] public int m_Flash;
		[FieldOffset(80)] public float m_FocalLength;
		[FieldOffset(84)] public int m_FocalLength35mm;
		[FieldOffset(88)] public float m_ExposureTime;
		[FieldOffset(92)] public float m_ExposureBias;
		[FieldOffset(96)] public int m_ExposureProgram;
		[FieldOffset(100)] public int m_ExposureMode;
		[FieldOffset(104)] public float m_FNumber;
		[FieldOffset(108)] public float m_DigitalZoom;
		[FieldOffset(112)] public int m_ISO;
		[FieldOffset(116)] public int m_WhiteBalance;
		[FieldOffset(120)] public int m_LightSource;
		[FieldOffset(124)] public int m_MeteringMode;
		[FieldOffset(128)] public char* m_Title;
		[FieldOffset(156)] public char* m_Author;
		[FieldOffset(184)] public char* m_Comments;
		[FieldOffset(212)] public int m_LatitudeRef;
		[FieldOffset(216)] public int m_LongitudeRef;
		[FieldOffset(220)] public int m_HasLocation;
		[FieldOffset(224)] public fixed float m_Latitude[3];
		[FieldOffset(236)] public fixed float m_Longitude[3];
		[FieldOffset(248)] public float m_Altitude;
		[FieldOffset(252)] public int m_AltitudeRef;
		[FieldOffset(256)] public int m_ColourSpace;
	}

	/// <summary>
	/// A chain of bitmaps, each half the size of the one before: m_Count levels at m_Levels.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public unsafe struct GeMipmap
	{
		public int m_Count;
		public GeBitmap** m_Levels;
	}

	/// <summary>
	/// A list of mipmaps written and read as one DDS file: m_Count mipmaps at m_Mipmaps.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public unsafe struct GeMipmapCollection
	{
		public int m_Count;
		public GeMipmap** m_Mipmaps;
	}
}
