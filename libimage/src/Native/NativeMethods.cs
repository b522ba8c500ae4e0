/*
 * Wraps the EXIF calls on a native GeEXIFProperties record. Loading, saving, copying and clearing
 * go to Module1 with the char* file names turned into strings. Text slots are read with a shared
 * empty-string fallback and written through Module1.ExifSetText. GPS coordinates convert between
 * signed decimal degrees and the record's unsigned degree/minute/second triples plus a hemisphere
 * ref.
 */
using System;
using System.Runtime.InteropServices;

namespace libimage.Managed
{
	/// <summary>
	/// The native EXIF functions GeEXIFProperties.cs calls. Declared here (in libimage.Managed) so
	/// the name binds to this class and not to the framework's internal NativeMethods (CS0122).
	/// The string slots hold pointers to AllocHGlobal copies (Module1.CopyString, freed with Module1.FreeEXIFStrings).
	/// </summary>
	internal static unsafe class NativeMethods
	{
		/// <summary>
		/// Two zeroed bytes read as an empty ANSI string or an empty UTF-16 string alike; AnsiText
		/// and UnicodeText return them for a slot whose pointer is null.
		/// </summary>
		static readonly IntPtr s_Empty = Marshal.AllocHGlobal(2);

		static NativeMethods()
		{
			*(short*)s_Empty = 0;
		}

		public static void Destroy(libimage.GeEXIFProperties* e)
		{
			Module1.ExifClear(e);
		}

		public static void delete(void* p)
		{
			Module1.Free(p);
		}

		public static bool Load(libimage.GeEXIFProperties* e, char* file)
		{
			return Module1.ExifLoadFile(e, new string(file));
		}

		/// <summary>Copies the EXIF of fromFile into file.</summary>
		public static bool Clone(libimage.GeEXIFProperties* e, char* file, char* fromFile)
		{
			// If the load fails, && stops before ExifSaveFile, so file is not written.
			return Module1.ExifLoadFile(e, new string(fromFile)) && Module1.ExifSaveFile(e, new string(file));
		}

		public static bool Save(libimage.GeEXIFProperties* e, char* file)
		{
			return Module1.ExifSaveFile(e, new string(file));
		}

		public static sbyte* AnsiText(byte* slot)
		{
			sbyte* text = *(sbyte**)slot;
			return text != null ? text : (sbyte*)s_Empty;
		}

		public static char* UnicodeText(byte* slot)
		{
			char* text = *(char**)slot;
			return text != null ? text : (char*)s_Empty;
		}

		public static void SetTitle(libimage.GeEXIFProperties* e, char* text)
		{
			Module1.ExifSetText(&e->m_Title, text);
		}

		public static void SetAuthor(libimage.GeEXIFProperties* e, char* text)
		{
			Module1.ExifSetText(&e->m_Author, text);
		}

		public static void SetComments(libimage.GeEXIFProperties* e, char* text)
		{
			Module1.ExifSetText(&e->m_Comments, text);
		}

		public static ulong TimeTakenUtc(libimage.GeEXIFProperties* e)
		{
			return (ulong)e->m_TimeTaken;
		}

		public static void SetDecimalLatitude(libimage.GeEXIFProperties* e, float degrees)
		{
			// The sign moves into the ref (1 for a negative value) and the triple holds only the
			// magnitude; either setter marks the location as present.
			e->m_LatitudeRef = degrees < 0.0f ? 1 : 0;
			ToDegreesMinutesSeconds(degrees, e->m_Latitude);
			e->m_HasLocation = 1;
		}

		public static float GetDecimalLatitude(libimage.GeEXIFProperties* e)
		{
			return FromDegreesMinutesSeconds(e->m_Latitude, e->m_LatitudeRef);
		}

		public static void SetDecimalLongitude(libimage.GeEXIFProperties* e, float degrees)
		{
			e->m_LongitudeRef = degrees < 0.0f ? 1 : 0;
			ToDegreesMinutesSeconds(degrees, e->m_Longitude);
			e->m_HasLocation = 1;
		}

		public static float GetDecimalLongitude(libimage.GeEXIFProperties* e)
		{
			return FromDegreesMinutesSeconds(e->m_Longitude, e->m_LongitudeRef);
		}

		public static bool GetHasLocation(libimage.GeEXIFProperties* e)
		{
			return e->m_HasLocation != 0;
		}

		static void ToDegreesMinutesSeconds(float degrees, float* dms)
		{
			// Example: -33.8625 gives 33 degrees, then minutes 51.75 give 51, then seconds 0.75 ×
			// 60 = 45.
			double d = Math.Abs((double)degrees);
			dms[0] = (float)Math.Floor(d);
			double minutes = (d - dms[0]) * 60.0;
			dms[1] = (float)Math.Floor(minutes);
			dms[2] = (float)((minutes - dms[1]) * 60.0);
		}

		static float FromDegreesMinutesSeconds(float* dms, int negative)
		{
			// Example: 33 + 51/60 + 45/3600 = 33.8625, negated when the ref is non-zero; float
			// rounding can leave the last digits off the value that was set.
			float d = dms[0] + dms[1] / 60.0f + dms[2] / 3600.0f;
			return negative != 0 ? -d : d;
		}
	}
}
