/*
 * Holds an unclamped float colour in managed code. It is filled either from four channel values or
 * from a native libimage.GeRGBAHDR, read through a pointer as four consecutive floats. Paired
 * get/set methods expose each channel, and Luminance weights the channels into one grey value,
 * which Brightness returns unchanged. == and != compare all four channels exactly.
 */
namespace libimage
{
    namespace Managed
    {
        public partial struct GeRGBAHDR
        {
            public GeRGBAHDR(float red, float green, float blue, float alpha)
            {
                m_Red   = red;
                m_Green = green;
                m_Blue  = blue;
                m_Alpha = alpha;
            }

            /// <summary>
            /// Reads the native struct as a float array and reorders it into the named channels;
            /// rhs must point at four readable floats, since no null or bounds check is made.
            /// </summary>
            unsafe public GeRGBAHDR(libimage.GeRGBAHDR* rhs)
            {
                // native layout: blue, green, red, alpha
                float* components = (float*)rhs;
                m_Red    = components[2];
                m_Green  = components[1];
                m_Blue   = components[0];
                m_Alpha  = components[3];
            }


            //
            //  Properties
            //

            public void Red(float value)
            {
                m_Red = value;
            }

            public float Red()
            {
                return m_Red;
            }

            public void Green(float value)
            {
                m_Green = value;
            }

            public float Green()
            {
                return m_Green;
            }

            public void Blue(float value)
            {
                m_Blue = value;
            }

            public float Blue()
            {
                return m_Blue;
            }

            public void Alpha(float value)
            {
                m_Alpha = value;
            }

            public float Alpha()
            {
                return m_Alpha;
            }


            /// <summary>
            /// Weights green, red and blue by about 0.587, 0.299 and 0.114 and ignores alpha.
            /// Values are not clamped, so (1, 1, 1) gives about 1.0 and (2, 0, 0) about 0.598.
            /// </summary>
            public float Luminance()
            {
                return (float)(m_Green * 0.5870000123977661
                                + m_Red * 0.29899999499320984
                                + m_Blue * 0.11400000005960464);    
            }

            /// <summary>
            /// The brightness is the luminance.
            /// </summary>
            public float Brightness()
            {
                return Luminance();
            }

            /// <summary>
            /// Uses exact float comparison, so a channel holding NaN makes a colour unequal even to
            /// itself, while 0 and -0 compare equal.
            /// </summary>
            static public bool operator == (GeRGBAHDR lhs, GeRGBAHDR rhs)
            {
                return lhs.m_Red == rhs.m_Red && lhs.m_Green == rhs.m_Green && lhs.m_Blue == rhs.m_Blue && lhs.m_Alpha == rhs.m_Alpha;
            }

            static public bool operator != (GeRGBAHDR lhs, GeRGBAHDR rhs)
            {
                return !(lhs == rhs);
            }

            //
            //  Members
            //

            private float m_Blue;
            private float m_Green;
            private float m_Red;
            private float m_Alpha;
        }
    }
}
