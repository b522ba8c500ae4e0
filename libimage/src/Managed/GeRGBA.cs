/*
 * Stores a colour as four bytes, built either from 0..1 floats through ToUInt8 or from ints by
 * plain casting. Per-channel get/set methods mirror the float HDR colour. Luminance returns a 0..1
 * grey level, AsARGB packs the channels into one int, and == and != compare all four bytes.
 */
using System;

namespace libimage.Managed
{
    public partial struct GeRGBA 
    {
        public GeRGBA(float red, float green, float blue, float alpha)
        {
            m_Red   = ToUInt8(red);
            m_Green = ToUInt8(green);
            m_Blue  = ToUInt8(blue);
            m_Alpha = ToUInt8(alpha);
        }

        /// <summary>
        /// In an unchecked context each cast keeps only the low eight bits with no clamping, so 256
        /// becomes 0 and -1 becomes 255.
        /// </summary>
        public GeRGBA(int red, int green, int blue, int alpha)
        {
            m_Red   = (Byte)red;
            m_Green = (Byte)green;
            m_Blue  = (Byte)blue;
            m_Alpha = (Byte)alpha;
        }

        //
        //	Properties
        //

        public void Red(Byte value)
        {
            m_Red = value;
        }

        public Byte Red()
        {
            return m_Red;
        }

        public void Green(Byte value)
        {
            m_Green = value;
        }

        public Byte Green()
        {
            return m_Green;
        }

        public void Blue(Byte value)
        {
            m_Blue = value;
        }

        public Byte Blue()
        {
            return m_Blue;
        }

        public void Alpha(Byte value)
        {
            m_Alpha = value;
        }

        public Byte Alpha()
        {
            return m_Alpha;
        }

        //
        //  Methods
        //
        public float Luminance()
        {
            // The weighted byte sum lies in 0..255 and is scaled to 0..1, so pure white (255, 255,
            // 255) gives about 1.0. Alpha plays no part.
            return (float)(m_Green * 0.5870000123977661
                            + m_Red * 0.29899999499320984
                            + m_Blue * 0.11400000005960464) * (1.0f/255.0f);
        }

        public int AsARGB()
        {
            // Alpha lands in the top byte, so any alpha of 128 or more makes the result negative.
            // For example, alpha 255, red 0x12, green 0x34 and blue 0x56 give 0xFF123456.
            return	(((((m_Alpha << 8) | m_Red) << 8) | m_Green) << 8) | m_Blue;
        }

        public static bool operator == (GeRGBA lhs, GeRGBA rhs)
        {
            return lhs.m_Red == rhs.m_Red && lhs.m_Green == rhs.m_Green && lhs.m_Blue == rhs.m_Blue && lhs.m_Alpha == rhs.m_Alpha;
        }

        public static bool operator != (GeRGBA lhs, GeRGBA rhs)
        {
            return !(lhs == rhs);
        }

        /// <summary>
        /// A 0..1 channel as a byte: clamped, scaled by 255 and rounded to nearest.
        /// </summary>
        public static Byte ToUInt8(float value)
        {
            // For example, 0.5 maps to (int)(127.5 + 0.5) = 128, while -0.2 and 1.3 clamp to 0 and
            // 255.
            return (Byte)(value <= 0.0f ? 0 : value >= 1.0f ? 255 : (int)(value * 255.0f + 0.5f));
        }


        //
        //	Members
        //

        private Byte m_Blue;
        private Byte m_Green;
        private Byte m_Red;
        private Byte m_Alpha;
    }
}
