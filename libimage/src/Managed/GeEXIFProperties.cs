/*
 * Wraps a native block of EXIF properties that the caller passes in as a pointer. Most values are
 * read or written directly at fixed byte offsets into that block. Loading, saving, cloning, UTC
 * time, decimal coordinates, the location flag and the text setters go through NativeMethods
 * instead. Strings sent to native code are copied into temporary unmanaged UTF-16 buffers that are
 * freed as soon as the call returns. The display helpers near the end build readable text from the
 * raw getters.
 */
using System;
using System.Runtime.InteropServices;

namespace libimage.Managed
{
    public unsafe class GeEXIFProperties : IDisposable
    {
        /// <summary>
        /// Every getter and setter dereferences this pointer without a null check, so it must point
        /// at a live block for as long as the wrapper is used.
        /// </summary>
        private libimage.GeEXIFProperties* m_pParent = null;
        /// <summary>
        /// Decides whether ReleaseNative destroys and deletes the block. The constructor sets it
        /// false, so a wrapper built here does not own the pointer it was given.
        /// </summary>
        private bool m_Managed = false;

        /// <summary>
        /// The numeric order matters because ColourSpace casts the raw int stored at offset 256
        /// straight to this enum: 0 is sRGB, 1 is Adobe RGB and 2 is uncalibrated.
        /// </summary>
        public enum GeColourSpace
        {
            COLOUR_SPACE_SRGB,
            COLOUR_SPACE_ADOBE_RGB,
            COLOUR_SPACE_UNCALIBRATED
        }

        
        public GeEXIFProperties(libimage.GeEXIFProperties* pParent)
        {
            this.m_pParent = pParent;
            this.m_Managed = false;
        }
        /// <summary>
        /// Only an owned block is freed: Destroy runs first, then delete, and the pointer is
        /// cleared so a second call finds null and does nothing. The flag is cleared either way,
        /// which makes repeated calls harmless.
        /// </summary>
        unsafe private void ReleaseNative()
        {
            if (m_Managed)
            {
                libimage.GeEXIFProperties* parent = m_pParent;
                if (parent != null)
                {
                    NativeMethods.Destroy(parent);
                    NativeMethods.delete(parent);
                    m_pParent = null;
                }
            }
            m_Managed = false;
        }

        /// <summary>
        /// Routes through the public Dispose, so the finalizer path also ends in ReleaseNative.
        /// </summary>
        private void DisposeFromFinalizer()
        {
            Dispose();
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool Load(string fileName)
        {
            // StringToHGlobalUni makes a null-terminated UTF-16 copy, and a null fileName becomes
            // a null pointer. The copy is freed right after the native call, so it lives only for
            // that call.
            char* nativeFileName = (char*)Marshal.StringToHGlobalUni(fileName).ToPointer();

            bool retval = NativeMethods.Load(m_pParent, nativeFileName);


            Marshal.FreeHGlobal(new IntPtr(nativeFileName));
            return retval;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool Save(string fileName)
        {
            char* nativeFileName = (char*)Marshal.StringToHGlobalUni(fileName).ToPointer();

            bool retval = NativeMethods.Save(m_pParent, nativeFileName);


            Marshal.FreeHGlobal(new IntPtr(nativeFileName));
            return retval;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool Clone(string fileName, string fromFileName)
        {
            // Each path gets its own buffer, and both are released once Clone returns.
            char* nativeFileName = (char*)Marshal.StringToHGlobalUni(fileName).ToPointer();
            char* nativeFromFileName = (char*)Marshal.StringToHGlobalUni(fromFileName).ToPointer();

            bool retval = NativeMethods.Clone(m_pParent, nativeFileName, nativeFromFileName);


            Marshal.FreeHGlobal(new IntPtr(nativeFromFileName));
            Marshal.FreeHGlobal(new IntPtr(nativeFileName));
            return retval;
        }

        public string CameraMake()
        {
            // The make is read as ANSI text starting at offset 0, taking the 28 bytes before the
            // model field.
            return new string(NativeMethods.AnsiText((byte*)m_pParent));
        }

        public string CameraModel()
        {
            // The model starts at offset 28 and runs up to the timestamp at 56.
            return new string(NativeMethods.AnsiText((byte*)m_pParent + 28));
        }

        public UInt64 TimeTaken()
        {
            // Reads the signed 64-bit value at offset 56 and reinterprets it as unsigned, so a
            // negative stored value comes back as a very large number.
            return (UInt64)(*((long*)((byte*)(m_pParent) + 56)));
        }

        public UInt64 TimeTakenUtc()
        {
            return NativeMethods.TimeTakenUtc(m_pParent);
        }

        /// <summary>
        /// Writes the int at offset 64 in place, with no native call.
        /// </summary>
        public void Orientation(int orientation)
        {
            *((int*)((byte*)(m_pParent) + 64)) = orientation;
        }
        public int Orientation()
        {
            return *((int*)((byte*)(m_pParent) + 64));
        }

        public int Width()
        {
            return *((int*)((byte*)(m_pParent) + 68));
        }

        public int Height()
        {
            return *((int*)((byte*)(m_pParent) + 72));
        }

        public int FlashUsed()
        {
            return *((int*)((byte*)(m_pParent) + 76));
        }

        public float FocalLength()
        {
            return *((float*)((byte*)(m_pParent) + 80));
        }

        public int FocalLength35mmEquiv()
        {
            return *((int*)((byte*)(m_pParent) + 84));
        }

        public float ExposureTime()
        {
            return *((float*)((byte*)(m_pParent) + 88));
        }

        public float ExposureBias()
        {
            return *((float*)((byte*)(m_pParent) + 92));
        }

        public int ExposureProgram()
        {
            return *((int*)((byte*)(m_pParent) + 96));
        }

        public int ExposureMode()
        {
            return *((int*)((byte*)(m_pParent) + 100));
        }

        public float ApertureFNumber()
        {
            return *((float*)((byte*)(m_pParent) + 104));
        }

        public float DigitalZoomRatio()
        {
            return *((float*)((byte*)(m_pParent) + 108));
        }

        public int ISO()
        {
            return *((int*)((byte*)(m_pParent) + 112));
        }

        public int Whitebalance()
        {
            return *((int*)((byte*)(m_pParent) + 116));
        }

        public int LightSource()
        {
            return *((int*)((byte*)(m_pParent) + 120));
        }

        public int MeteringMode()
        {
            return *((int*)((byte*)(m_pParent) + 124));
        }

        /// <summary>
        /// Reads three consecutive floats starting at offset 224, one per index. For example, index
        /// 2 reads offset 224 + 2 * 4 = 232. The index is not range checked.
        /// </summary>
        public float Latitude(int index)
        {
            return *((float*)((byte*)(m_pParent) + 224 + ((index)) * 4));
        }
        /// <summary>
        /// Sets the coordinate through native code, unlike the raw component floats read by
        /// Latitude.
        /// </summary>
        public void DecimalLatitude(float latitude)
        {
            NativeMethods.SetDecimalLatitude(m_pParent, latitude);
        }

        public float DecimalLatitude()
        {
            return NativeMethods.GetDecimalLatitude(m_pParent);
        }

        /// <summary>
        /// Works the same way as Latitude, but the base offset is 236, so index 0 to 2 reads
        /// offsets 236, 240 and 244.
        /// </summary>
        public float Longitude(int index)
        {
            return *((float*)((byte*)(m_pParent) + 236 + ((index)) * 4));
        }
        public void DecimalLongitude(float longitude)
        {
            NativeMethods.SetDecimalLongitude(m_pParent, longitude);
        }

        public float DecimalLongitude()
        {
            return NativeMethods.GetDecimalLongitude(m_pParent);
        }

        /// <summary>
        /// Stores the value at 248 and a reference flag at 252: 0 for zero or above, 1 for below.
        /// For example, -12.5 stores -12.5 with flag 1.
        /// </summary>
        public void Altitude(float altitude)
        {
            (*(float*)((byte*)(m_pParent) + 248)) = altitude;
            (*(int*)((byte*)(m_pParent) + 252)) = (altitude >= 0.0f ? 0 : 1);
        }

        /// <summary>
        /// When the flag is nonzero, the result is the negated absolute value, so it is negative
        /// whether the stored float was 12.5 or -12.5. When the flag is zero, the stored float is
        /// returned unchanged.
        /// </summary>
        public float Altitude()
        {
            return ((*((int*)((byte*)(m_pParent) + 252))) != 0 ? -Math.Abs(*(float*)((byte*)(m_pParent) + 248)) : (*(float*)((byte*)(m_pParent) + 248)));
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool HasLocation()
        {
            return NativeMethods.GetHasLocation(m_pParent);
        }

        /// <summary>
        /// The cast does not validate the value, so any int other than 0 to 2 yields an unnamed
        /// enum value.
        /// </summary>
        public GeColourSpace ColourSpace()
        {
            return (GeColourSpace)(((*((int*)((byte*)(m_pParent) + 256)))));
        }

        /// <summary>
        /// Goes through native code rather than writing at offset 128. The temporary copy is freed
        /// after SetTitle returns.
        /// </summary>
        public void Title(string title)
        {
            char* nativeText = (char*)Marshal.StringToHGlobalUni(title).ToPointer();

            NativeMethods.SetTitle(m_pParent, nativeText);


            Marshal.FreeHGlobal(new IntPtr(nativeText));
        }

        public string Title()
        {
            // Reads UTF-16 text at offset 128. Author follows at 156 and comments at 184, so each
            // field spans 28 bytes.
            return new string(NativeMethods.UnicodeText((byte*)m_pParent + 128));
        }

        public void Author(string author)
        {
            char* nativeText = (char*)Marshal.StringToHGlobalUni(author).ToPointer();

            NativeMethods.SetAuthor(m_pParent, nativeText);


            Marshal.FreeHGlobal(new IntPtr(nativeText));
        }

        public string Author()
        {
            return new string(NativeMethods.UnicodeText((byte*)m_pParent + 156));
        }

        public void Comments(string comments)
        {
            char* nativeText = (char*)Marshal.StringToHGlobalUni(comments).ToPointer();

            NativeMethods.SetComments(m_pParent, nativeText);


            Marshal.FreeHGlobal(new IntPtr(nativeText));
        }

        public string Comments()
        {
            return new string(NativeMethods.UnicodeText((byte*)m_pParent + 184));
        }

        //
        //  Text for display, e.g. "1/125 s", "+0.7 EV", "50 mm (75 mm in 35 mm)".
        //

        public string ExposureTimeText()
        {
            // Exposure times under half a second are shown as a reciprocal. For example, 0.008
            // becomes 1/0.008 = 125, giving "1/125 s". A time of 2 gives "2 s", and 0 or a
            // negative value takes the plain form.
            float time = ExposureTime();
            if (time > 0.0f && time < 0.5f)
                return "1/" + Math.Round(1.0 / time).ToString() + " s";
            return time.ToString("0.#") + " s";
        }

        public string ExposureBiasText()
        {
            // The three-section format prints an explicit sign: 0.7 gives "+0.7 EV", -0.3 gives
            // "-0.3 EV" and zero gives "0 EV".
            return ExposureBias().ToString("+0.0;-0.0;0") + " EV";
        }

        public string FocalLengthText(bool with35mmEquivalent)
        {
            string text = FocalLength().ToString("0.#") + " mm";
            // The equivalent is appended only when it is positive. For example, 50 and 75 give "50
            // mm (75 mm in 35 mm)".
            if (with35mmEquivalent && FocalLength35mmEquiv() > 0)
                text += " (" + FocalLength35mmEquiv() + " mm in 35 mm)";
            return text;
        }

        public string ExposureProgramText()
        {
            string[] names = { "Not defined", "Manual", "Normal program", "Aperture priority", "Shutter priority", "Creative program", "Action program", "Portrait mode", "Landscape mode" };
            int program = ExposureProgram();
            // Values 0 to 8 index the table directly, and anything else, including negatives,
            // gives "Unknown".
            return program >= 0 && program < names.Length ? names[program] : "Unknown";
        }

        public string ExposureModeText()
        {
            string[] names = { "Auto exposure", "Manual exposure", "Auto bracket" };
            int mode = ExposureMode();
            return mode >= 0 && mode < names.Length ? names[mode] : "Unknown";
        }

        public string LightSourceText()
        {
            switch (LightSource())
            {
                case 1: return "Daylight";
                case 2: return "Fluorescent";
                case 3: return "Tungsten";
                case 4: return "Flash";
                case 9: return "Fine weather";
                case 10: return "Cloudy weather";
                case 11: return "Shade";
                case 12: return "Daylight fluorescent";
                case 13: return "Day white fluorescent";
                case 14: return "Cool white fluorescent";
                case 15: return "White fluorescent";
                case 17: return "Standard light A";
                case 18: return "Standard light B";
                case 19: return "Standard light C";
                case 20: return "D55";
                case 21: return "D65";
                case 22: return "D75";
                case 23: return "D50";
                case 24: return "ISO studio tungsten";
                case 255: return "Other";
                default: return "Unknown";
            }
        }

        public string MeteringModeText()
        {
            string[] names = { "Unknown", "Average", "Centre weighted average", "Spot", "Multi-spot", "Pattern", "Partial" };
            int mode = MeteringMode();
            // Values 0 to 6 index the table, 255 maps to "Other", and any other value gives
            // "Unknown".
            return mode >= 0 && mode < names.Length ? names[mode] : mode == 255 ? "Other" : "Unknown";
        }

        public string FlashUsedText()
        {
            // Bit 0 of the EXIF flash value tells whether the flash fired.
            return (FlashUsed() & 1) != 0 ? "Yes" : "No";
        }

        public string LatitudeText()
        {
            // Degrees, minutes and seconds come from the raw component floats. The hemisphere
            // letter comes from the sign of the decimal value, because the components themselves
            // carry no sign.
            return "Latitude: " + DegreesText(Latitude(0), Latitude(1), Latitude(2)) + (DecimalLatitude() < 0.0f ? " S" : " N");
        }

        public string LongitudeText()
        {
            return "Longitude: " + DegreesText(Longitude(0), Longitude(1), Longitude(2)) + (DecimalLongitude() < 0.0f ? " W" : " E");
        }

        public string AltitudeText()
        {
            return "Altitude: " + Altitude().ToString("0.#") + " m";
        }

        private static string DegreesText(float degrees, float minutes, float seconds)
        {
            // Degrees and minutes are rounded to whole numbers and seconds to two places. For
            // example, 51, 30 and 26.4 give 51° 30' 26.40".
            return degrees.ToString("0") + "\u00b0 " + minutes.ToString("0") + "' " + seconds.ToString("0.00") + "\"";
        }

        /// <summary>
        /// With disposing true, the native block is released directly. The false branch reaches the
        /// same release through DisposeFromFinalizer.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                ReleaseNative();
            }
            else
            {
                DisposeFromFinalizer();
            }
        }

        #region IDisposable Members

        /// <summary>
        /// Suppressing finalization after the release keeps the finalizer path from running again
        /// for this object.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }
        #endregion
    }
}
