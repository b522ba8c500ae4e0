using System;
using System.IO;
using NativeBitmap = libimage.GeBitmap;
using PixelFormat = libimage.GeBitmap.GePixelFormat;

/// <summary>
/// Mipmaps: a chain of bitmaps, level 0 first, each level half the size of the one before
/// (a 2x2 box average; odd last columns and rows are dropped, a side of 1 stays 1). The chain
/// goes down while both halved sides are at least minSize; minSize -1 keeps level 0 only.
/// A mipmap owns its levels (Destroy frees them). DDS reading and writing of the levels uses the DDS
/// codec (Codecs.Dds.cs).
///
/// Collections: a list of mipmaps of one size and format, written as one DDS file: the first
/// mipmap's header, then every mipmap's chain in turn. Six mipmaps are marked as cube faces;
/// the number of mipmaps is also kept in the header's reserved word at byte 72 (after the
/// codec's own "GEBM" words), so any count loads back.
/// </summary>
internal static unsafe partial class Module1
{
	//
	//	Mipmaps
	//

	/// <summary>Frees every level and the level list; the mipmap itself stays (empty).</summary>
	public static void Destroy(libimage.GeMipmap* m)
	{
		if(m == null)
			return;
		for(int i = 0; i < m->m_Count; i++)
			delete(m->m_Levels[i]);
		Free(m->m_Levels);
		m->m_Levels = null;
		m->m_Count = 0;
	}

	/// <summary>Replaces the level list by one of count slots, keeping the first levels that fit.</summary>
	static void SetLevelCount(libimage.GeMipmap* m, int count)
	{
		NativeBitmap** levels = count > 0 ? (NativeBitmap**)Allocate((uint)(count * sizeof(NativeBitmap*))) : null;
		for(int i = 0; i < count; i++)
			levels[i] = i < m->m_Count ? m->m_Levels[i] : null;
		for(int i = count; i < m->m_Count; i++)
			delete(m->m_Levels[i]);
		Free(m->m_Levels);
		m->m_Levels = levels;
		m->m_Count = count;
	}

	/// <summary>The number of levels below a width x height level 0 for minSize (-1: none).</summary>
	static int ChainLength(int width, int height, int minSize)
	{
		if(minSize < 0)
			return 1;
		minSize = Math.Max(1, minSize);
		int count = 1;
		while((width > 1 || height > 1) && Math.Max(1, width / 2) >= minSize && Math.Max(1, height / 2) >= minSize)
		{
			width = Math.Max(1, width / 2);
			height = Math.Max(1, height / 2);
			count++;
		}
		return count;
	}

	/// <summary>A new bitmap half the size of source, each pixel the average of a 2x2 block.</summary>
	static NativeBitmap* Halve(NativeBitmap* source)
	{
		int width = Math.Max(1, source->m_Width / 2), height = Math.Max(1, source->m_Height / 2);
		PixelFormat format = source->m_PixelFormat;
		bool compressed = IsCompressed(format);
		NativeBitmap* target = NewBitmap();
		// Compressed levels are averaged as 32-bit A8R8G8B8 and compressed again.
		if(!(compressed ? AllocatePixels(target, PixelFormat.PIXEL_FORMAT_RGBA, 32, width, height) : AllocatePixels(target, format, source->m_BitsPerPixel, width, height)))
		{
			delete(target);
			return null;
		}
		if(!compressed)
		{
			target->m_RedMask = source->m_RedMask;
			target->m_GreenMask = source->m_GreenMask;
			target->m_BlueMask = source->m_BlueMask;
			target->m_AlphaMask = source->m_AlphaMask;
		}
		target->m_UsesAlpha = source->m_UsesAlpha;
		target->m_LoadedUsingAlpha = source->m_LoadedUsingAlpha;
		target->m_TransparentAlpha = source->m_TransparentAlpha;
		target->m_ExposurePoint = source->m_ExposurePoint;
		target->m_ExposureRange = source->m_ExposureRange;
		target->m_Premultiplied = source->m_Premultiplied;
		target->m_PremultipliedFactor = source->m_PremultipliedFactor;
		int sourceWidth = source->m_Width, sourceHeight = source->m_Height;
		float[] rows = new float[sourceWidth * 4 * 2 + width * 4];
		fixed(float* pRows = rows)
		{
			float* upper = pRows, lower = pRows + sourceWidth * 4, output = pRows + sourceWidth * 8;
			for(int y = 0; y < height; y++)
			{
				DecodeRow(source, Math.Min(2 * y, sourceHeight - 1), upper);
				DecodeRow(source, Math.Min(2 * y + 1, sourceHeight - 1), lower);
				for(int x = 0; x < width; x++)
				{
					int left = Math.Min(2 * x, sourceWidth - 1) * 4, right = Math.Min(2 * x + 1, sourceWidth - 1) * 4;
					for(int c = 0; c < 4; c++)
						output[x * 4 + c] = (upper[left + c] + upper[right + c] + lower[left + c] + lower[right + c]) * 0.25f;
				}
				EncodeRow(target, y, output);
			}
		}
		if(compressed && !Convert(target, NativeBitmap.GeConversionQuality.QUALITY_HIGH, format, uint.MaxValue, uint.MaxValue, uint.MaxValue, uint.MaxValue, uint.MaxValue))
		{
			delete(target);
			return null;
		}
		return target;
	}

	/// <summary>Creates the chain from a copy of bitmap (pixels, settings and EXIF) as level 0.</summary>
	public static bool Create(libimage.GeMipmap* m, NativeBitmap* bitmap, int minSize)
	{
		Destroy(m);
		if(!Valid(bitmap))
			return false;
		SetLevelCount(m, 1);
		m->m_Levels[0] = Clone(bitmap);
		return Regenerate(m, minSize);
	}

	/// <summary>Creates numBitmaps empty (zeroed) levels of halving sizes, width x height first.</summary>
	public static bool Create(libimage.GeMipmap* m, int numBitmaps, PixelFormat format, int bpp, int width, int height, uint redMask, uint greenMask, uint blueMask, uint alphaMask)
	{
		Destroy(m);
		if(numBitmaps <= 0)
			return false;
		SetLevelCount(m, numBitmaps);
		for(int i = 0; i < numBitmaps; i++)
		{
			m->m_Levels[i] = NewBitmap();
			if(!Create(m->m_Levels[i], format, bpp, Math.Max(1, width >> i), Math.Max(1, height >> i), redMask, greenMask, blueMask, alphaMask, true))
			{
				Destroy(m);
				return false;
			}
		}
		return true;
	}

	static bool Regenerate(libimage.GeMipmap* m, int minSize)
	{
		if(m->m_Count == 0 || !Valid(m->m_Levels[0]))
			return false;
		NativeBitmap* top = m->m_Levels[0];
		int count = ChainLength(top->m_Width, top->m_Height, minSize);
		SetLevelCount(m, 1);
		SetLevelCount(m, count);
		for(int i = 1; i < count; i++)
		{
			m->m_Levels[i] = Halve(m->m_Levels[i - 1]);
			if(m->m_Levels[i] == null)
			{
				SetLevelCount(m, i);
				return false;
			}
		}
		return true;
	}

	/// <summary>Makes the levels below level 0 again from level 0.</summary>
	public static void CreateMipmaps(libimage.GeMipmap* m, int minSize)
	{
		Regenerate(m, minSize);
	}

	/// <summary>Drops every level but level 0.</summary>
	public static void DestroyChildren(libimage.GeMipmap* m)
	{
		if(m->m_Count > 1)
			SetLevelCount(m, 1);
	}

	public static int NumBitmaps(libimage.GeMipmap* m)
	{
		return m == null ? 0 : m->m_Count;
	}

	public static NativeBitmap* Bitmap(libimage.GeMipmap* m)
	{
		return Bitmap(m, 0);
	}

	public static NativeBitmap* Bitmap(libimage.GeMipmap* m, int index)
	{
		if(m == null || index < 0 || index >= m->m_Count)
			return null;
		return m->m_Levels[index];
	}

	/// <summary>Loads every mip level of a DDS file.</summary>
	public static bool Load(libimage.GeMipmap* m, char* fileName)
	{
		byte[] data;
		try
		{
			data = File.ReadAllBytes(new string(fileName));
		}
		catch(Exception)
		{
			return false;
		}
		fixed(byte* pData = data)
			return LoadChain(m, pData, data.Length);
	}

	static bool LoadChain(libimage.GeMipmap* m, byte* data, int length)
	{
		Destroy(m);
		int count = DdsLevels(data, length);
		if(count == 0)
			return false;
		SetLevelCount(m, count);
		for(int i = 0; i < count; i++)
		{
			m->m_Levels[i] = NewBitmap();
			if(!DecodeDds(m->m_Levels[i], data, length, i))
			{
				Destroy(m);
				return false;
			}
			m->m_Levels[i]->m_EXIF.m_Width = m->m_Levels[i]->m_Width;
			m->m_Levels[i]->m_EXIF.m_Height = m->m_Levels[i]->m_Height;
		}
		return true;
	}

	/// <summary>Saves every level as one DDS file (the only format with mip levels).</summary>
	public static bool Save(libimage.GeMipmap* m, char* fileName, float quality, NativeBitmap.GeFileFormat format)
	{
		if(m == null || m->m_Count == 0 || !Valid(m->m_Levels[0]))
			return false;
		if(format != NativeBitmap.GeFileFormat.FILE_FORMAT_DDS && format != NativeBitmap.GeFileFormat.FILE_FORMAT_UNKNOWN)
			return false;
		byte[] data = EncodeDds(m->m_Levels, m->m_Count);
		return data != null && WriteFile(fileName, data);
	}

	static bool WriteFile(char* fileName, byte[] data)
	{
		try
		{
			File.WriteAllBytes(new string(fileName), data);
			return true;
		}
		catch(Exception)
		{
			return false;
		}
	}

	/// <summary>
	/// Resizes every level: level i becomes (width, height) halved i times; levels that would
	/// fall below minSize are dropped.
	/// </summary>
	public static bool Resize(libimage.GeMipmap* m, int width, int height, NativeBitmap.GeResizeMethod method, int minSize)
	{
		if(m == null || m->m_Count == 0)
			return false;
		int count = Math.Min(m->m_Count, ChainLength(width, height, minSize < 0 ? 1 : minSize));
		SetLevelCount(m, count);
		bool ok = true;
		for(int i = 0; i < count && ok; i++)
			ok = Resize(m->m_Levels[i], Math.Max(1, width >> i), Math.Max(1, height >> i), method);
		return ok;
	}

	/// <summary>Converts every level (Convert).</summary>
	public static bool Convert(libimage.GeMipmap* m, NativeBitmap.GeConversionQuality quality, PixelFormat format, uint bpp, uint redMask, uint greenMask, uint blueMask, uint alphaMask)
	{
		if(m == null || m->m_Count == 0)
			return false;
		bool ok = true;
		for(int i = 0; i < m->m_Count && ok; i++)
			ok = Convert(m->m_Levels[i], quality, format, bpp, redMask, greenMask, blueMask, alphaMask);
		return ok;
	}

	//
	//	Collections
	//

	const uint DdsCubemap = 0x200, DdsAllFaces = 0xFC00;

	/// <summary>Frees every mipmap and the list; the collection itself stays (empty).</summary>
	public static void Destroy(libimage.GeMipmapCollection* c)
	{
		if(c == null)
			return;
		for(int i = 0; i < c->m_Count; i++)
		{
			Destroy(c->m_Mipmaps[i]);
			Free(c->m_Mipmaps[i]);
		}
		Free(c->m_Mipmaps);
		c->m_Mipmaps = null;
		c->m_Count = 0;
	}

	public static int NumMipmaps(libimage.GeMipmapCollection* c)
	{
		return c == null ? 0 : c->m_Count;
	}

	public static libimage.GeMipmap* Mipmap(libimage.GeMipmapCollection* c, int index)
	{
		if(c == null || index < 0 || index >= c->m_Count)
			return null;
		return c->m_Mipmaps[index];
	}

	static libimage.GeMipmap* NewMipmap()
	{
		libimage.GeMipmap* m = (libimage.GeMipmap*)Allocate((uint)sizeof(libimage.GeMipmap));
		m->m_Count = 0;
		m->m_Levels = null;
		return m;
	}

	/// <summary>Appends an empty mipmap to the list and returns it.</summary>
	static libimage.GeMipmap* AppendMipmap(libimage.GeMipmapCollection* c)
	{
		libimage.GeMipmap** mipmaps = (libimage.GeMipmap**)Allocate((uint)((c->m_Count + 1) * sizeof(libimage.GeMipmap*)));
		for(int i = 0; i < c->m_Count; i++)
			mipmaps[i] = c->m_Mipmaps[i];
		Free(c->m_Mipmaps);
		c->m_Mipmaps = mipmaps;
		return mipmaps[c->m_Count++] = NewMipmap();
	}

	/// <summary>Adds a copy of m (its owner keeps and frees the original).</summary>
	public static void Add(libimage.GeMipmapCollection* c, libimage.GeMipmap* m)
	{
		if(c == null || m == null)
			return;
		libimage.GeMipmap* copy = AppendMipmap(c);
		SetLevelCount(copy, m->m_Count);
		for(int i = 0; i < m->m_Count; i++)
			copy->m_Levels[i] = Clone(m->m_Levels[i]);
	}

	/// <summary>Creates numMipMaps mipmaps of one empty width x height level each.</summary>
	public static bool Create(libimage.GeMipmapCollection* c, int numMipMaps, PixelFormat format, int bpp, int width, int height, uint redMask, uint greenMask, uint blueMask, uint alphaMask)
	{
		Destroy(c);
		if(numMipMaps <= 0)
			return false;
		for(int i = 0; i < numMipMaps; i++)
		{
			if(!Create(AppendMipmap(c), 1, format, bpp, width, height, redMask, greenMask, blueMask, alphaMask))
			{
				Destroy(c);
				return false;
			}
		}
		return true;
	}

	/// <summary>Loads every mipmap (cube face, or as many as the file says) of a DDS file.</summary>
	public static bool Load(libimage.GeMipmapCollection* c, char* fileName)
	{
		Destroy(c);
		byte[] data;
		try
		{
			data = File.ReadAllBytes(new string(fileName));
		}
		catch(Exception)
		{
			return false;
		}
		fixed(byte* pData = data)
		{
			int levels = DdsLevels(pData, data.Length);
			if(levels == 0)
				return false;
			uint* header = (uint*)pData;
			int count = 1;
			if(header[8] == DdsTag && header[18] > 0)
				count = (int)header[18];
			else if((header[28] & DdsCubemap) != 0)
			{
				count = 0;
				for(uint face = 0x400; face <= 0x8000; face <<= 1)
					if((header[28] & face) != 0)
						count++;
			}
			// Each mipmap's chain is decoded from a copy of the header followed by that chain.
			long chain = DdsChainBytes(pData, data.Length, levels);
			if(chain <= 0 || 128 + chain * count > data.Length)
				return false;
			byte[] one = new byte[128 + chain];
			fixed(byte* pOne = one)
			{
				Buffer.MemoryCopy(pData, pOne, 128, 128);
				for(int i = 0; i < count; i++)
				{
					Buffer.MemoryCopy(pData + 128 + chain * i, pOne + 128, chain, chain);
					if(!LoadChain(AppendMipmap(c), pOne, one.Length))
					{
						Destroy(c);
						return false;
					}
				}
			}
		}
		return true;
	}

	/// <summary>Bytes of one chain of levels of the DDS file's size and format.</summary>
	static long DdsChainBytes(byte* data, int length, int levels)
	{
		NativeBitmap* probe = NewBitmap();
		bool ok = DecodeDds(probe, data, length, 0);
		long total = 0;
		if(ok)
		{
			for(int i = 0; i < levels; i++)
				total += PixelBytes(probe->m_PixelFormat, probe->m_BitsPerPixel, Math.Max(1, probe->m_Width >> i), Math.Max(1, probe->m_Height >> i));
		}
		delete(probe);
		return ok ? total : -1;
	}

	/// <summary>
	/// Saves every mipmap in one DDS file; all must have the size, format and level count of
	/// the first.
	/// </summary>
	public static bool Save(libimage.GeMipmapCollection* c, char* fileName, NativeBitmap.GeFileFormat format)
	{
		if(c == null || c->m_Count == 0 || (format != NativeBitmap.GeFileFormat.FILE_FORMAT_DDS && format != NativeBitmap.GeFileFormat.FILE_FORMAT_UNKNOWN))
			return false;
		libimage.GeMipmap* first = c->m_Mipmaps[0];
		if(first->m_Count == 0 || !Valid(first->m_Levels[0]))
			return false;
		MemoryStream output = new MemoryStream();
		for(int i = 0; i < c->m_Count; i++)
		{
			libimage.GeMipmap* m = c->m_Mipmaps[i];
			if(m->m_Count != first->m_Count || !Valid(m->m_Levels[0]) || m->m_Levels[0]->m_Width != first->m_Levels[0]->m_Width || m->m_Levels[0]->m_Height != first->m_Levels[0]->m_Height)
				return false;
			if(m->m_Levels[0]->m_PixelFormat != first->m_Levels[0]->m_PixelFormat || m->m_Levels[0]->m_BitsPerPixel != first->m_Levels[0]->m_BitsPerPixel)
				return false;
			byte[] one = EncodeDds(m->m_Levels, m->m_Count);
			if(one == null)
				return false;
			output.Write(one, i == 0 ? 0 : 128, one.Length - (i == 0 ? 0 : 128));
		}
		byte[] data = output.ToArray();
		fixed(byte* pData = data)
		{
			uint* header = (uint*)pData;
			header[18] = (uint)c->m_Count;
			if(c->m_Count == 6)
			{
				header[27] |= 0x8;
				header[28] = DdsCubemap | DdsAllFaces;
			}
		}
		return WriteFile(fileName, data);
	}
}
