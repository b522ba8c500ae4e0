/*
 * Moves EXIF metadata between files and the libimage.GeEXIFProperties struct. ExifLocate finds the
 * TIFF-structured block inside the file, ExifParse turns it into an in-memory tree of IFDs and
 * entries, and ExifFill copies chosen tags into the struct. Saving runs the other way: the
 * existing tree, or an empty one, goes through ExifMerge, ExifSerialise writes it out as bytes,
 * and ExifSaveFile splices those bytes into the JPEG, PNG or TIFF. Entry data always stays in the
 * byte order of the tree it came from, and the Little flag travels with every read and write.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using ColourSpace = libimage.Managed.GeEXIFProperties.GeColourSpace;

/// <summary>
/// EXIF: reads the TIFF-structured block (JPEG APP1, PNG eXIf, a TIFF file itself, or the
/// trailer this library puts after a DDS file's pixels) into libimage.GeEXIFProperties, and
/// writes it back. Title, author and comments are the XPTitle,
/// XPAuthor and XPComment tags (UTF-16), falling back to ImageDescription, Artist and
/// UserComment when reading. Strings in the struct are AllocHGlobal copies owned by it
/// (freed by FreeEXIFStrings, copied by CopyString). Missing numbers are -1 (ISO, program, mode,
/// white balance, metering, flash) or 0.
/// </summary>
internal static unsafe partial class Module1
{
	/// <summary>
	/// One raw IFD entry, holding its tag, TIFF field type, component count and value bytes. Sub is
	/// set only for the Exif, GPS and Interop pointer tags; for those, Data holds only the original
	/// pointer and is never written back.
	/// </summary>
	sealed class ExifEntry
	{
		public ushort Tag, Type;
		public uint Count;
		public byte[] Data;
		public ExifIfd Sub;
	}

	/// <summary>
	/// One directory of entries. Set replaces every entry with the same tag, so a tag occurs once
	/// after Set.
	/// </summary>
	sealed class ExifIfd
	{
		public List<ExifEntry> Entries = new List<ExifEntry>();
		public ExifEntry Find(ushort tag) { return Entries.Find(e => e.Tag == tag); }
		public void Remove(ushort tag) { Entries.RemoveAll(e => e.Tag == tag); }
		public void Set(ExifEntry e) { Remove(e.Tag); Entries.Add(e); }
	}

	/// <summary>
	/// A parsed TIFF structure. Ifd0Next is the next-IFD offset read from IFD0, kept so that a TIFF
	/// rewrite can chain to the file's later IFDs.
	/// </summary>
	sealed class ExifTiff
	{
		public bool Little = true;
		public ExifIfd Ifd0 = new ExifIfd();
		public uint Ifd0Next;
	}

	/// <summary>
	/// Bytes per component, indexed by TIFF field type code 1 to 13; index 0 is not a valid type.
	/// For example, type 5 (RATIONAL) is 8 bytes: a numerator and a denominator of 4 bytes each.
	/// </summary>
	static readonly int[] s_ExifTypeSize = { 0, 1, 1, 2, 4, 8, 1, 1, 2, 4, 8, 4, 8, 4 };
	const ushort TagExif = 0x8769, TagGps = 0x8825, TagInterop = 0xA005;

	/// <summary>
	/// Assembles size bytes from b[p] as an unsigned value. For example, bytes 01 02 give 0x0201
	/// when little and 0x0102 when not.
	/// </summary>
	static uint ExifRead(byte[] b, int p, int size, bool little)
	{
		uint v = 0;
		for (int i = 0; i < size; ++i)
			v |= (uint)b[p + i] << (8 * (little ? i : size - 1 - i));
		return v;
	}

	/// <summary>
	/// The inverse of ExifRead. It overwrites bytes already present in the list, so the caller must
	/// reserve the space first.
	/// </summary>
	static void ExifPut(List<byte> o, int p, uint v, int size, bool little)
	{
		for (int i = 0; i < size; ++i)
			o[p + i] = (byte)(v >> (8 * (little ? i : size - 1 - i)));
	}

	/// <summary>Parses a TIFF structure starting at b[start]; offsets are relative to start.</summary>
	static ExifTiff ExifParse(byte[] b, int start, int length)
	{
		// Needs at least the 8-byte header and a byte-order mark of "II" or "MM"; the version word
		// is not checked.
		if (length < 8 || !((b[start] == 'I' && b[start + 1] == 'I') || (b[start] == 'M' && b[start + 1] == 'M')))
			return null;
		ExifTiff t = new ExifTiff();
		t.Little = b[start] == 'I';
		uint first = ExifRead(b, start + 4, 4, t.Little);
		t.Ifd0 = ExifParseIfd(b, start, length, first, t.Little, 0, out t.Ifd0Next);
		return t.Ifd0 == null ? null : t;
	}

	static ExifIfd ExifParseIfd(byte[] b, int start, int length, uint offset, bool little, int depth, out uint next)
	{
		next = 0;
		// The depth limit stops pointer tags that refer back to a parent from recursing without
		// end. An offset below 8 would land inside the header.
		if (depth > 3 || offset < 8 || offset + 2 > length)
			return null;
		int p = start + (int)offset;
		int n = (int)ExifRead(b, p, 2, little);
		// The entry count, 12 bytes per entry and the 4-byte next pointer must all fit. For n = 3
		// that is offset + 2 + 36 + 4 bytes.
		if (offset + 2 + 12 * n + 4 > length)
			return null;
		ExifIfd ifd = new ExifIfd();
		for (int i = 0; i < n; ++i)
		{
			int e = p + 2 + 12 * i;
			ExifEntry entry = new ExifEntry { Tag = (ushort)ExifRead(b, e, 2, little), Type = (ushort)ExifRead(b, e + 2, 2, little), Count = ExifRead(b, e + 4, 4, little) };
			// Entries with an unknown type are dropped, so they are lost if the tree is written
			// back.
			if (entry.Type == 0 || entry.Type >= s_ExifTypeSize.Length)
				continue;
			long size = (long)s_ExifTypeSize[entry.Type] * entry.Count;
			// Values of 4 bytes or less sit in the entry's last 4 bytes; longer values sit at an
			// offset relative to start. For example, one RATIONAL (8 bytes) is out of line, while
			// two SHORTs (4 bytes) are inline.
			long at = size <= 4 ? e + 8 : start + ExifRead(b, e + 8, 4, little);
			if (at < start || at + size > start + length)
				continue;
			entry.Data = new byte[size];
			Array.Copy(b, at, entry.Data, 0, size);
			if (entry.Tag == TagExif || entry.Tag == TagGps || entry.Tag == TagInterop)
			{
				uint unused;
				// For pointer tags, the 4-byte value is the sub-IFD offset. If that directory
				// cannot be parsed, the pointer entry itself is skipped.
				entry.Sub = ExifParseIfd(b, start, length, ExifRead(b, e + 8, 4, little), little, depth + 1, out unused);
				if (entry.Sub == null)
					continue;
			}
			ifd.Entries.Add(entry);
		}
		next = ExifRead(b, p + 2 + 12 * n, 4, little);
		return ifd;
	}

	/// <summary>
	/// Serialises IFD0 and its sub-IFDs. Offsets are written as baseOffset + position; with a
	/// header the block starts with the TIFF header and IFD0 follows at 8.
	/// </summary>
	static byte[] ExifSerialise(ExifTiff t, bool header, uint baseOffset, uint next)
	{
		List<byte> o = new List<byte>();
		if (header)
		{
			o.AddRange(t.Little ? new byte[] { (byte)'I', (byte)'I', 42, 0, 8, 0, 0, 0 } : new byte[] { (byte)'M', (byte)'M', 0, 42, 0, 0, 0, 8 });
		}
		ExifWriteIfd(o, t.Ifd0, t.Little, baseOffset, next);
		return o.ToArray();
	}

	static void ExifWriteIfd(List<byte> o, ExifIfd ifd, bool little, uint baseOffset, uint next)
	{
		// TIFF readers expect entries in ascending tag order. This sorts the caller's list in
		// place.
		ifd.Entries.Sort((x, y) => x.Tag.CompareTo(y.Tag));
		int table = o.Count;
		int n = ifd.Entries.Count;
		// Reserves the count, the 12-byte entries and the next pointer, then fills them in by
		// position.
		o.AddRange(new byte[2 + 12 * n + 4]);
		ExifPut(o, table, (uint)n, 2, little);
		ExifPut(o, table + 2 + 12 * n, next, 4, little);
		for (int i = 0; i < n; ++i)
		{
			ExifEntry e = ifd.Entries[i];
			int p = table + 2 + 12 * i;
			ExifPut(o, p, e.Tag, 2, little);
			// A pointer entry is always written as one LONG; its offset is patched in by the
			// second loop once the sub-IFD's position is known.
			ExifPut(o, p + 2, e.Sub != null ? 4u : e.Type, 2, little);
			ExifPut(o, p + 4, e.Sub != null ? 1u : e.Count, 4, little);
			if (e.Sub == null && e.Data.Length <= 4)
			{
				for (int k = 0; k < e.Data.Length; ++k)
					o[p + 8 + k] = e.Data[k];
			}
			else if (e.Sub == null)
			{
				// Out-of-line data is appended after the table, and its offset is the absolute
				// position baseOffset + o.Count. Padding keeps the next value at an even offset.
				ExifPut(o, p + 8, baseOffset + (uint)o.Count, 4, little);
				o.AddRange(e.Data);
				if ((o.Count & 1) != 0)
					o.Add(0);
			}
		}
		// Sub-IFDs are appended only after all of this directory's data, each written recursively
		// with a next pointer of 0.
		for (int i = 0; i < n; ++i)
		{
			if (ifd.Entries[i].Sub == null)
				continue;
			ExifPut(o, table + 2 + 12 * i + 8, baseOffset + (uint)o.Count, 4, little);
			ExifWriteIfd(o, ifd.Entries[i].Sub, little, baseOffset, 0);
		}
	}

	/// <summary>
	/// Reads component index of an entry as a double. A null entry, missing data or too few bytes
	/// gives 0, and so do ASCII and IFD types, which fall through the switch.
	/// </summary>
	static double ExifNumber(ExifEntry e, bool little, int index = 0)
	{
		if (e == null || e.Data == null)
			return 0.0;
		int size = s_ExifTypeSize[e.Type];
		if ((index + 1) * size > e.Data.Length)
			return 0.0;
		int p = index * size;
		switch (e.Type)
		{
			case 1: case 7: return e.Data[p];
			case 6: return (sbyte)e.Data[p];
			case 3: return ExifRead(e.Data, p, 2, little);
			case 8: return (short)ExifRead(e.Data, p, 2, little);
			case 4: return ExifRead(e.Data, p, 4, little);
			case 9: return (int)ExifRead(e.Data, p, 4, little);
			case 5:
			{
				// Unsigned RATIONAL: numerator / denominator, with a zero denominator giving 0
				// instead of dividing. For example, 28 / 10 gives 2.8.
				uint d = ExifRead(e.Data, p + 4, 4, little);
				return d == 0 ? 0.0 : (double)ExifRead(e.Data, p, 4, little) / d;
			}
			case 10:
			{
				int d = (int)ExifRead(e.Data, p + 4, 4, little);
				return d == 0 ? 0.0 : (double)(int)ExifRead(e.Data, p, 4, little) / d;
			}
			case 11:
			{
				uint bits = ExifRead(e.Data, p, 4, little);
				// Reinterprets the 32 bits as an IEEE float without converting.
				return *(float*)&bits;
			}
			case 12:
			{
				// The first 4 bytes go in the low half. In big-endian data those bytes are the
				// high word, so the halves are swapped back before the bits are reinterpreted.
				ulong bits = ExifRead(e.Data, p, 4, little) | ((ulong)ExifRead(e.Data, p + 4, 4, little) << 32);
				if (!little)
					bits = (bits << 32) | (bits >> 32);
				return *(double*)&bits;
			}
		}
		return 0.0;
	}

	/// <summary>An integer tag, -1 when missing.</summary>
	static int ExifInt(ExifEntry e, bool little)
	{
		// Unlike ExifNumber, this lets callers tell an absent tag (-1) from a tag stored as 0.
		return e == null ? -1 : (int)ExifNumber(e, little);
	}

	static string ExifText(ExifEntry e)
	{
		if (e == null || e.Data == null)
			return null;
		string s;
		// The XP* tags 0x9C9B to 0x9C9F hold UTF-16LE text.
		if (e.Tag >= 0x9C9B && e.Tag <= 0x9C9F)
			s = Encoding.Unicode.GetString(e.Data);
		else if (e.Tag == 0x9286)
		{
			// UserComment: an 8-byte character code, then the text.
			if (e.Data.Length < 8)
				return null;
			string code = Encoding.ASCII.GetString(e.Data, 0, 8);
			s = code.StartsWith("UNICODE") ? Encoding.Unicode.GetString(e.Data, 8, e.Data.Length - 8) : Encoding.UTF8.GetString(e.Data, 8, e.Data.Length - 8);
		}
		else
			s = Encoding.UTF8.GetString(e.Data);
		// Text stops at the first NUL and surrounding white space is trimmed. Text that ends up
		// empty is reported as null, the same as a missing tag.
		int end = s.IndexOf('\0');
		s = (end >= 0 ? s.Substring(0, end) : s).Trim();
		return s.Length == 0 ? null : s;
	}

	static ExifEntry ExifAscii(ushort tag, string s)
	{
		// The NUL terminator is included in Count, as TIFF ASCII requires. The text is stored as
		// UTF-8 bytes.
		byte[] d = Encoding.UTF8.GetBytes(s + "\0");
		return new ExifEntry { Tag = tag, Type = 2, Count = (uint)d.Length, Data = d };
	}

	static ExifEntry ExifInts(ushort tag, ushort type, bool little, params uint[] values)
	{
		// Each value is packed at its type's size in the given byte order. For example, type 3
		// with values 1 and 2 gives 4 bytes.
		int size = s_ExifTypeSize[type];
		List<byte> d = new List<byte>(new byte[size * values.Length]);
		for (int i = 0; i < values.Length; ++i)
			ExifPut(d, i * size, values[i], size, little);
		return new ExifEntry { Tag = tag, Type = type, Count = (uint)values.Length, Data = d.ToArray() };
	}

	static ExifEntry ExifRationals(ushort tag, bool signed, bool little, params double[] values)
	{
		uint[] parts = new uint[values.Length * 2];
		for (int i = 0; i < values.Length; ++i)
		{
			double v = values[i];
			uint den = 10000;
			// Values of the form 1/n are kept exact. For example, 0.004 gives 1/v = 250, so the
			// result is 1/250; 2.8 instead becomes 28000/10000.
			if (Math.Abs(v) > 0.0 && Math.Abs(v) < 1.0 && Math.Abs(1.0 / v - Math.Round(1.0 / v)) < 1e-3)
			{
				den = (uint)Math.Round(Math.Abs(1.0 / v));
				v = Math.Sign(v);
			}
			else
				v *= den;
			// Keeps the numerator within int range by giving up decimal places. For example,
			// 500000 would be 5e9/10000 and becomes 5e8/1000.
			while (Math.Abs(v) > int.MaxValue && den > 1)
			{
				v /= 10;
				den /= 10;
			}
			// A negative signed value goes through int, so it is stored as its two's-complement
			// bit pattern.
			parts[2 * i] = signed ? (uint)(int)Math.Round(v) : (uint)Math.Round(v);
			parts[2 * i + 1] = den;
		}
		// Packs the numerator and denominator as 2n LONGs, then relabels the entry as n RATIONAL
		// or SRATIONAL values of the same bytes.
		ExifEntry e = ExifInts(tag, 4, little, parts);
		e.Type = signed ? (ushort)10 : (ushort)5;
		e.Count = (uint)values.Length;
		return e;
	}

	static ExifIfd ExifSub(ExifIfd parent, ushort tag, bool create)
	{
		ExifEntry e = parent.Find(tag);
		if (e == null && create)
		{
			// A new pointer entry holds a placeholder value; ExifWriteIfd writes the real offset.
			e = new ExifEntry { Tag = tag, Type = 4, Count = 1, Data = new byte[4], Sub = new ExifIfd() };
			parent.Entries.Add(e);
		}
		return e == null ? null : e.Sub;
	}

	/// <summary>
	/// A null string stays a null pointer. Otherwise the returned memory is AllocHGlobal-owned and
	/// must be freed by the struct's owner.
	/// </summary>
	static IntPtr AnsiCopy(string s) { return s == null ? IntPtr.Zero : Marshal.StringToHGlobalAnsi(s); }
	static IntPtr WideCopy(string s) { return s == null ? IntPtr.Zero : Marshal.StringToHGlobalUni(s); }

	/// <summary>
	/// Frees the strings of an EXIF block and resets it to "nothing known", the values NewBitmap
	/// starts with (-1 = missing).
	/// </summary>
	internal static void ExifClear(libimage.GeEXIFProperties* e)
	{
		// Freeing must happen before the struct is zeroed, or the string pointers would be lost.
		FreeEXIFStrings(e);
		*e = default(libimage.GeEXIFProperties);
		e->m_ISO = e->m_ExposureProgram = e->m_ExposureMode = e->m_WhiteBalance = e->m_MeteringMode = e->m_Flash = -1;
		e->m_ColourSpace = (int)ColourSpace.COLOUR_SPACE_UNCALIBRATED;
	}

	/// <summary>
	/// Replaces an owned string slot: the old copy is freed, and null or empty text leaves the slot
	/// null.
	/// </summary>
	internal static void ExifSetText(char** slot, char* text)
	{
		if (*slot != null)
			Free(*slot);
		*slot = text == null || *text == 0 ? null : CopyString(text);
	}

	/// <summary>Fills e from a parsed TIFF structure (e must have been freed/cleared).</summary>
	static void ExifFill(libimage.GeEXIFProperties* e, ExifTiff t)
	{
		bool l = t.Little;
		ExifIfd i0 = t.Ifd0;
		ExifIfd ex = ExifSub(i0, TagExif, false) ?? new ExifIfd();
		ExifIfd gps = ExifSub(i0, TagGps, false);
		e->m_Make = (sbyte*)AnsiCopy(ExifText(i0.Find(0x010F)));
		e->m_Model = (sbyte*)AnsiCopy(ExifText(i0.Find(0x0110)));
		// XP tags win; the legacy ImageDescription, Artist and UserComment tags are used only when
		// the XP tag is missing or empty.
		e->m_Title = (char*)WideCopy(ExifText(i0.Find(0x9C9B)) ?? ExifText(i0.Find(0x010E)));
		e->m_Author = (char*)WideCopy(ExifText(i0.Find(0x9C9D)) ?? ExifText(i0.Find(0x013B)));
		e->m_Comments = (char*)WideCopy(ExifText(i0.Find(0x9C9C)) ?? ExifText(ex.Find(0x9286)));
		// The tags are tried in order 0x9003, 0x9004, then IFD0's 0x0132. The text is read as
		// local time and stored as a UTC FILETIME, and m_TimeTaken stays 0 if parsing fails.
		string date = ExifText(ex.Find(0x9003)) ?? ExifText(ex.Find(0x9004)) ?? ExifText(i0.Find(0x0132));
		DateTime taken;
		if (date != null && DateTime.TryParseExact(date, "yyyy:MM:dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.AssumeLocal, out taken))
			e->m_TimeTaken = taken.ToFileTimeUtc();
		// Tags read with ExifNumber give 0 when missing; the ExifInt ones give -1.
		e->m_Orientation = (int)ExifNumber(i0.Find(0x0112), l);
		e->m_Width = (int)ExifNumber(ex.Find(0xA002), l);
		e->m_Height = (int)ExifNumber(ex.Find(0xA003), l);
		e->m_Flash = ExifInt(ex.Find(0x9209), l);
		e->m_FocalLength = (float)ExifNumber(ex.Find(0x920A), l);
		e->m_FocalLength35mm = (int)ExifNumber(ex.Find(0xA405), l);
		e->m_ExposureTime = (float)ExifNumber(ex.Find(0x829A), l);
		e->m_ExposureBias = (float)ExifNumber(ex.Find(0x9204), l);
		e->m_ExposureProgram = ExifInt(ex.Find(0x8822), l);
		e->m_ExposureMode = ExifInt(ex.Find(0xA402), l);
		e->m_FNumber = (float)ExifNumber(ex.Find(0x829D), l);
		e->m_DigitalZoom = (float)ExifNumber(ex.Find(0xA404), l);
		e->m_ISO = ExifInt(ex.Find(0x8827), l);
		e->m_WhiteBalance = ExifInt(ex.Find(0xA403), l);
		e->m_LightSource = (int)ExifNumber(ex.Find(0x9208), l);
		e->m_MeteringMode = ExifInt(ex.Find(0x9207), l);
		int space = (int)ExifNumber(ex.Find(0xA001), l);
		ExifIfd interop = ExifSub(ex, TagInterop, false);
		string index = interop == null ? null : ExifText(interop.Find(0x0001));
		// A ColorSpace of 1 means sRGB. A value of 2, or an Interop index of "R03", means Adobe
		// RGB. Anything else, including 0xFFFF, means uncalibrated.
		e->m_ColourSpace = (int)(space == 1 ? ColourSpace.COLOUR_SPACE_SRGB : (space == 2 || index == "R03" ? ColourSpace.COLOUR_SPACE_ADOBE_RGB : ColourSpace.COLOUR_SPACE_UNCALIBRATED));
		// A location is taken only when both latitude (2) and longitude (4) exist, each read as
		// degrees, minutes and seconds. The reference tags decide the hemisphere.
		if (gps != null && gps.Find(2) != null && gps.Find(4) != null)
		{
			for (int k = 0; k < 3; ++k)
			{
				e->m_Latitude[k] = (float)ExifNumber(gps.Find(2), l, k);
				e->m_Longitude[k] = (float)ExifNumber(gps.Find(4), l, k);
			}
			e->m_LatitudeRef = ExifText(gps.Find(1)) == "S" ? 1 : 0;
			e->m_LongitudeRef = ExifText(gps.Find(3)) == "W" ? 1 : 0;
			e->m_HasLocation = 1;
			e->m_Altitude = (float)ExifNumber(gps.Find(6), l);
			e->m_AltitudeRef = (int)ExifNumber(gps.Find(5), l);
		}
	}

	/// <summary>
	/// Puts e's values into t. The fields the program edits (orientation, title, author,
	/// comments, location) always replace what t has; the others fill in only tags t lacks, so an
	/// existing file keeps its camera data exactly.
	/// </summary>
	static void ExifMerge(libimage.GeEXIFProperties* e, ExifTiff t, bool size)
	{
		bool l = t.Little;
		ExifIfd i0 = t.Ifd0;
		// Created up front so tags can be added; it is removed again at the end if nothing ends up
		// in it.
		ExifIfd ex = ExifSub(i0, TagExif, true);
		List<ExifEntry> fresh = new List<ExifEntry>();
		List<ExifEntry> freshExif = new List<ExifEntry>();
		if (e->m_Make != null) fresh.Add(ExifAscii(0x010F, new string(e->m_Make)));
		if (e->m_Model != null) fresh.Add(ExifAscii(0x0110, new string(e->m_Model)));
		// Converted back to local time, the inverse of ExifFill.
		if (e->m_TimeTaken != 0)
			freshExif.Add(ExifAscii(0x9003, DateTime.FromFileTimeUtc(e->m_TimeTaken).ToLocalTime().ToString("yyyy:MM:dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture)));
		if (e->m_Flash >= 0) freshExif.Add(ExifInts(0x9209, 3, l, (uint)e->m_Flash));
		if (e->m_FocalLength > 0) freshExif.Add(ExifRationals(0x920A, false, l, e->m_FocalLength));
		if (e->m_FocalLength35mm > 0) freshExif.Add(ExifInts(0xA405, 3, l, (uint)e->m_FocalLength35mm));
		if (e->m_ExposureTime > 0) freshExif.Add(ExifRationals(0x829A, false, l, e->m_ExposureTime));
		if (e->m_ExposureBias != 0) freshExif.Add(ExifRationals(0x9204, true, l, e->m_ExposureBias));
		if (e->m_ExposureProgram >= 0) freshExif.Add(ExifInts(0x8822, 3, l, (uint)e->m_ExposureProgram));
		if (e->m_ExposureMode >= 0) freshExif.Add(ExifInts(0xA402, 3, l, (uint)e->m_ExposureMode));
		if (e->m_FNumber > 0) freshExif.Add(ExifRationals(0x829D, false, l, e->m_FNumber));
		if (e->m_DigitalZoom > 0) freshExif.Add(ExifRationals(0xA404, false, l, e->m_DigitalZoom));
		if (e->m_ISO >= 0) freshExif.Add(ExifInts(0x8827, 3, l, (uint)e->m_ISO));
		if (e->m_WhiteBalance >= 0) freshExif.Add(ExifInts(0xA403, 3, l, (uint)e->m_WhiteBalance));
		if (e->m_LightSource != 0) freshExif.Add(ExifInts(0x9208, 3, l, (uint)e->m_LightSource));
		if (e->m_MeteringMode >= 0) freshExif.Add(ExifInts(0x9207, 3, l, (uint)e->m_MeteringMode));
		// The colour space is written only when the file has none. 1 marks sRGB and 0xFFFF marks
		// anything else, with Adobe RGB further marked by Interop index "R03".
		if (ex.Find(0xA001) == null)
		{
			freshExif.Add(ExifInts(0xA001, 3, l, e->m_ColourSpace == (int)ColourSpace.COLOUR_SPACE_SRGB ? 1u : 0xFFFFu));
			if (e->m_ColourSpace == (int)ColourSpace.COLOUR_SPACE_ADOBE_RGB)
				ExifSub(ex, TagInterop, true).Set(ExifAscii(0x0001, "R03"));
		}
		// Camera fields are added only where the tag is absent, so existing values win.
		foreach (ExifEntry f in fresh)
			if (i0.Find(f.Tag) == null)
				i0.Entries.Add(f);
		foreach (ExifEntry f in freshExif)
			if (ex.Find(f.Tag) == null)
				ex.Entries.Add(f);

		// Edited fields.
		if (e->m_Width > 0 && e->m_Height > 0 && (size || ex.Find(0xA002) == null))
		{
			ex.Set(ExifInts(0xA002, 4, l, (uint)e->m_Width));
			ex.Set(ExifInts(0xA003, 4, l, (uint)e->m_Height));
		}
		if (e->m_Orientation > 0)
			i0.Set(ExifInts(0x0112, 3, l, (uint)e->m_Orientation));
		char*[] texts = { e->m_Title, e->m_Author, e->m_Comments };
		ushort[] xpTags = { 0x9C9B, 0x9C9D, 0x9C9C };
		ushort[] oldTags = { 0x010E, 0x013B, 0 };
		// Both the XP tag and its legacy tag are removed, so the reader's fallback cannot bring
		// back old text. Empty text leaves neither.
		for (int k = 0; k < 3; ++k)
		{
			i0.Remove(xpTags[k]);
			if (oldTags[k] != 0)
				i0.Remove(oldTags[k]);
			else
				ex.Remove(0x9286);
			if (texts[k] == null || *texts[k] == 0)
				continue;
			byte[] d = Encoding.Unicode.GetBytes(new string(texts[k]) + "\0");
			// Written as BYTE data holding UTF-16LE with a trailing NUL, the form ExifText decodes
			// for XP tags.
			i0.Entries.Add(new ExifEntry { Tag = xpTags[k], Type = 1, Count = (uint)d.Length, Data = d });
		}
		if (e->m_HasLocation != 0)
		{
			ExifIfd gps = ExifSub(i0, TagGps, true);
			// GPSVersionID 2.3.0.0.
			gps.Set(new ExifEntry { Tag = 0, Type = 1, Count = 4, Data = new byte[] { 2, 3, 0, 0 } });
			gps.Set(ExifAscii(1, e->m_LatitudeRef != 0 ? "S" : "N"));
			gps.Set(ExifRationals(2, false, l, e->m_Latitude[0], e->m_Latitude[1], e->m_Latitude[2]));
			gps.Set(ExifAscii(3, e->m_LongitudeRef != 0 ? "W" : "E"));
			gps.Set(ExifRationals(4, false, l, e->m_Longitude[0], e->m_Longitude[1], e->m_Longitude[2]));
			gps.Set(new ExifEntry { Tag = 5, Type = 1, Count = 1, Data = new byte[] { (byte)(e->m_AltitudeRef != 0 ? 1 : 0) } });
			// Altitude is stored unsigned; AltitudeRef carries whether it is below sea level.
			gps.Set(ExifRationals(6, false, l, Math.Abs(e->m_Altitude)));
		}
		if (ex.Entries.Count == 0)
			i0.Remove(TagExif);
	}

	/// <summary>Reads the EXIF of a JPEG, PNG, TIFF or DDS file into e (cleared first).</summary>
	internal static bool ExifLoadFile(libimage.GeEXIFProperties* e, string path)
	{
		byte[] data;
		try { data = File.ReadAllBytes(path); }
		catch (Exception) { ExifClear(e); return false; }
		return ExifLoad(e, data);
	}

	/// <summary>Reads the EXIF of a JPEG, PNG, TIFF or DDS file's bytes into e (cleared first).</summary>
	internal static bool ExifLoad(libimage.GeEXIFProperties* e, byte[] data)
	{
		ExifClear(e);
		int start, length;
		if (!ExifLocate(data, out start, out length))
			return false;
		ExifTiff t = ExifParse(data, start, length);
		if (t == null)
			return false;
		ExifFill(e, t);
		return true;
	}

	/// <summary>Finds the TIFF structure holding EXIF inside a JPEG, PNG, TIFF or DDS file.</summary>
	static bool ExifLocate(byte[] d, out int start, out int length)
	{
		start = length = 0;
		if (d.Length > 4 && d[0] == 0xFF && d[1] == 0xD8)
		{
			int p = 2;
			// Walks the marker segments until start of scan or end of image, looking for an APP1
			// segment whose payload begins with "Exif".
			while (p + 4 <= d.Length && d[p] == 0xFF)
			{
				int marker = d[p + 1];
				if (marker == 0xDA || marker == 0xD9)
					break;
				// The big-endian segment length includes its own 2 bytes but not the marker.
				int len = (d[p + 2] << 8) | d[p + 3];
				if (marker == 0xE1 && len >= 8 && p + 2 + len <= d.Length && Encoding.ASCII.GetString(d, p + 4, 4) == "Exif")
				{
					// Skips the marker (2), length (2) and "Exif\0\0" (6). The 6 header bytes plus
					// the 2 length bytes are why length is len - 8.
					start = p + 10;
					length = len - 8;
					return true;
				}
				p += 2 + len;
			}
			return false;
		}
		if (d.Length > 8 && d[0] == 0x89 && d[1] == 'P' && d[2] == 'N' && d[3] == 'G')
		{
			for (int p = 8; p + 12 <= d.Length;)
			{
				// Each chunk is a 4-byte big-endian length, a 4-byte type, the data and a 4-byte
				// CRC, which makes 12 bytes of overhead. A length above int.MaxValue turns
				// negative and stops the walk.
				int len = (int)ExifRead(d, p, 4, false);
				if (len < 0 || p + 12 + len > d.Length)
					break;
				if (Encoding.ASCII.GetString(d, p + 4, 4) == "eXIf")
				{
					start = p + 8;
					length = len;
					return true;
				}
				p += 12 + len;
			}
			return false;
		}
		if (d.Length > 136 && d[0] == 'D' && d[1] == 'D' && d[2] == 'S' && Encoding.ASCII.GetString(d, d.Length - 4, 4) == "GEEX")
		{
			// The trailer layout is [DDS file][TIFF block][4-byte little-endian length]["GEEX"].
			// The block must start after the 128-byte DDS magic and header.
			length = (int)ExifRead(d, d.Length - 8, 4, true);
			start = d.Length - 8 - length;
			return length > 0 && start >= 128;
		}
		if (d.Length > 8 && ((d[0] == 'I' && d[1] == 'I' && d[2] == 42) || (d[0] == 'M' && d[1] == 'M' && d[3] == 42)))
		{
			// A TIFF file is the TIFF structure itself, so start stays 0.
			length = d.Length;
			return true;
		}
		return false;
	}

	/// <summary>
	/// Writes e into an existing JPEG (replacing the APP1 segment, keeping the compressed data),
	/// PNG (replacing the eXIf chunk) or TIFF (appending a new IFD0 that points at the same
	/// strips). Existing tags the program does not edit are kept.
	/// </summary>
	/// With a source (the bytes of an earlier JPEG or PNG of the same picture), its tags are kept
	/// instead of the file's; size says whether e's width and height replace the file's.
	internal static bool ExifSaveFile(libimage.GeEXIFProperties* e, string path, byte[] source = null, bool size = false)
	{
		byte[] d;
		try { d = File.ReadAllBytes(path); }
		catch (Exception) { return false; }
		int start, length;
		bool found = ExifLocate(d, out start, out length);
		ExifTiff t = found ? ExifParse(d, start, length) : null;
		int sourceStart, sourceLength;
		// A source's tags are used for JPEG and PNG targets only; for a TIFF target (start == 0),
		// the file's own tags are kept.
		if (source != null && !(found && start == 0) && ExifLocate(source, out sourceStart, out sourceLength))
			t = ExifParse(source, sourceStart, sourceLength);
		if (t == null)
			t = new ExifTiff();
		ExifMerge(e, t, size);
		MemoryStream o = new MemoryStream();
		if (d.Length > 4 && d[0] == 0xFF && d[1] == 0xD8)
		{
			byte[] block = ExifSerialise(t, true, 0, 0);
			// A segment length field holds at most 0xFFFF, which counts its own 2 bytes, the 6
			// "Exif" header bytes and the block.
			if (block.Length + 8 > 0xFFFF)
				return false;
			// Drop the old APP1, then put the new one after SOI and any APP0 (JFIF).
			int p = 2;
			o.Write(d, 0, 2);
			// Only an APP0 directly after SOI is kept ahead of the new APP1.
			if (d[p] == 0xFF && d[p + 1] == 0xE0)
			{
				int len = (d[p + 2] << 8) | d[p + 3];
				o.Write(d, p, 2 + len);
				p += 2 + len;
			}
			int segment = block.Length + 8;
			o.Write(new byte[] { 0xFF, 0xE1, (byte)(segment >> 8), (byte)segment, (byte)'E', (byte)'x', (byte)'i', (byte)'f', 0, 0 }, 0, 10);
			o.Write(block, 0, block.Length);
			// Copies up to the old APP1 marker (start - 10), then skips past the old segment.
			// Without an old segment, everything after APP0 is copied.
			if (found)
			{
				o.Write(d, p, start - 10 - p);
				p = start + length;
			}
			o.Write(d, p, d.Length - p);
		}
		else if (d.Length > 8 && d[0] == 0x89 && d[1] == 'P')
		{
			byte[] block = ExifSerialise(t, true, 0, 0);
			// eXIf goes before the first IDAT; an old one is dropped.
			int p = 8;
			o.Write(d, 0, 8);
			bool written = false;
			while (p + 12 <= d.Length)
			{
				int len = (int)ExifRead(d, p, 4, false);
				string type = Encoding.ASCII.GetString(d, p + 4, 4);
				// The new chunk goes in before the first IDAT, or before IEND if there is no IDAT.
				// Every old eXIf chunk is left out.
				if (!written && (type == "IDAT" || type == "IEND"))
				{
					PngChunk(o, "eXIf", block);
					written = true;
				}
				if (type != "eXIf")
					o.Write(d, p, 12 + len);
				p += 12 + len;
			}
		}
		else if (found && start == 0)
		{
			// Rounds the file length up to even, so the new IFD0 is word-aligned. For example, a
			// length of 1001 gives 1002 and one pad byte.
			uint at = (uint)((d.Length + 1) & ~1);
			// No header is written, and offsets are absolute in the file. Chaining to the old next
			// IFD keeps later pages reachable.
			byte[] block = ExifSerialise(t, false, at, t.Ifd0Next);
			o.Write(d, 0, d.Length);
			if (at > d.Length)
				o.WriteByte(0);
			o.Write(block, 0, block.Length);
			byte[] all = o.ToArray();
			// Points the header's first-IFD offset, bytes 4 to 7, at the appended IFD0, using the
			// file's byte order. The old IFD0 stays in the file but is no longer referenced.
			for (int k = 0; k < 4; ++k)
				all[4 + k] = (byte)(at >> (8 * (t.Little ? k : 3 - k)));
			o = new MemoryStream(all);
		}
		else
			return false;
		try { File.WriteAllBytes(path, o.ToArray()); }
		catch (Exception) { return false; }
		return true;
	}

	/// <summary>
	/// e as a TIFF block followed by its length and "GEEX", for the end of a DDS file (undo files
	/// keep the picture's EXIF this way; DDS readers ignore what follows the pixels).
	/// </summary>
	internal static byte[] ExifTrailer(libimage.GeEXIFProperties* e)
	{
		ExifTiff t = new ExifTiff();
		// Starting from an empty tree with size true writes every known value of e, including
		// width and height.
		ExifMerge(e, t, true);
		byte[] block = ExifSerialise(t, true, 0, 0);
		byte[] trailer = new byte[block.Length + 8];
		block.CopyTo(trailer, 0);
		// The length is little-endian, matching what ExifLocate reads from just before "GEEX".
		for (int k = 0; k < 4; ++k)
			trailer[block.Length + k] = (byte)(block.Length >> (8 * k));
		Encoding.ASCII.GetBytes("GEEX", 0, 4, trailer, block.Length + 4);
		return trailer;
	}

	static uint[] s_Crc;

	static void PngChunk(Stream o, string type, byte[] data)
	{
		// The CRC-32 table (reflected polynomial 0xEDB88320) that PNG uses is built once, on first
		// use.
		if (s_Crc == null)
		{
			uint[] table = new uint[256];
			for (uint n = 0; n < 256; ++n)
			{
				uint c = n;
				for (int k = 0; k < 8; ++k)
					c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
				table[n] = c;
			}
			s_Crc = table;
		}
		byte[] head = new byte[8];
		// The chunk length is big-endian and counts only the data.
		for (int k = 0; k < 4; ++k)
			head[k] = (byte)(data.Length >> (24 - 8 * k));
		Encoding.ASCII.GetBytes(type, 0, 4, head, 4);
		// The CRC covers the type and the data, not the length.
		uint crc = 0xFFFFFFFF;
		for (int k = 4; k < 8; ++k)
			crc = s_Crc[(crc ^ head[k]) & 0xFF] ^ (crc >> 8);
		foreach (byte b in data)
			crc = s_Crc[(crc ^ b) & 0xFF] ^ (crc >> 8);
		crc ^= 0xFFFFFFFF;
		o.Write(head, 0, 8);
		o.Write(data, 0, data.Length);
		o.Write(new byte[] { (byte)(crc >> 24), (byte)(crc >> 16), (byte)(crc >> 8), (byte)crc }, 0, 4);
	}
}
