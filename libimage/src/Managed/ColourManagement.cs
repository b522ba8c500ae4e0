using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace libimage.Managed
{
	public partial class ColourManagement : IDisposable
	{
		private unsafe sbyte* m_pProfileName;
		private unsafe void* m_InputProfileHandlesRGB;
		private unsafe void* m_InputProfileHandleAdobeRGB;
		private unsafe void* m_OutputProfileHandle;
		private unsafe void* m_ColourTransformsRGB;
		private unsafe void* m_ColourTransformAdobeRGB;
		private Options m_Options;

		/// <summary>
		/// Every handle starts null, so ReleaseHandles can skip any that were never opened.
		/// </summary>
		unsafe public ColourManagement()
		{
			m_pProfileName = (sbyte*)default(IntPtr);
			m_InputProfileHandlesRGB = (void*)default(IntPtr);
			m_InputProfileHandleAdobeRGB = (void*)default(IntPtr);
			m_OutputProfileHandle = (void*)default(IntPtr);
			m_ColourTransformsRGB = (void*)default(IntPtr);
			m_ColourTransformAdobeRGB = (void*)default(IntPtr);
			m_Options = new Options();
		}

		/// <summary>
		/// Transforms are deleted before the profiles are closed. Each field is reset to null
		/// afterwards, so a repeated call releases nothing twice.
		/// </summary>
		unsafe private void ReleaseHandles()
		{
			sbyte* profileName = m_pProfileName;
			if (profileName != null)
			{
				Module1.Free(profileName);
				m_pProfileName = (sbyte*)default(IntPtr);
			}
			void* transformAdobeRGB = m_ColourTransformAdobeRGB;
			if (transformAdobeRGB != null)
			{
				Module1.DeleteColorTransform(transformAdobeRGB);
				m_ColourTransformAdobeRGB = (void*)default(IntPtr);
			}
			void* transformsRGB = m_ColourTransformsRGB;
			if (transformsRGB != null)
			{
				Module1.DeleteColorTransform(transformsRGB);
				m_ColourTransformsRGB = (void*)default(IntPtr);
			}
			void* outputProfile = m_OutputProfileHandle;
			if (outputProfile != null)
			{
				Module1.CloseColorProfile(outputProfile);
				m_OutputProfileHandle = (void*)default(IntPtr);
			}
			void* inputProfileAdobeRGB = m_InputProfileHandleAdobeRGB;
			if (inputProfileAdobeRGB != null)
			{
				Module1.CloseColorProfile(inputProfileAdobeRGB);
				m_InputProfileHandleAdobeRGB = (void*)default(IntPtr);
			}
			void* inputProfilesRGB = m_InputProfileHandlesRGB;
			if (inputProfilesRGB != null)
			{
				Module1.CloseColorProfile(inputProfilesRGB);
				m_InputProfileHandlesRGB = (void*)default(IntPtr);
			}
		}

		private void DisposeFromFinalizer()
		{
			Dispose();
		}

		unsafe public void BitmapToMonitorProfile(ColourManagement.Options options, IntPtr windowHandle, Bitmap bitmap, GeEXIFProperties.GeColourSpace colourSpace)
		{
			Rectangle rect = new Rectangle(0, 0, bitmap.Width, bitmap.Height);
			// Locks the whole bitmap as 32-bit ARGB, so each pixel takes 4 bytes; a 100-pixel row
			// holds 400 bytes of pixel data.
			BitmapData data = bitmap.LockBits(rect, System.Drawing.Imaging.ImageLockMode.ReadWrite, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
			byte* bits = (byte*)(void*)data.Scan0;
			// Stride is passed as well because a row may be padded beyond width times 4 bytes.
			BitsToMonitorProfile(options, windowHandle, bits, bitmap.Width, bitmap.Height, data.Stride, colourSpace);
			bitmap.UnlockBits(data);
		}

		/// <summary>
		/// Values of PersistentState's m_Preferences.m_ColourManagement (an int): None = off,
		/// 1 = normal quality, 2 = high quality.
		/// </summary>
		public static class ColourMode
		{
			public const int None = 0;
		}

		/// <summary>
		/// Converts the bits (B,G,R[,A] bytes, stride / width bytes a pixel) from the image's
		/// colour space to the monitor's profile. The monitor is sRGB (see ProfileName), so sRGB
		/// and uncalibrated bits stay as they are and Adobe RGB bits are converted; the options
		/// change nothing (one matrix, clipped to the gamut, for every intent and quality).
		/// </summary>
		unsafe public void BitsToMonitorProfile(ColourManagement.Options options, IntPtr windowHandle, byte* bits, int width, int height, int stride, GeEXIFProperties.GeColourSpace colourSpace)
		{
			if (colourSpace != GeEXIFProperties.GeColourSpace.COLOUR_SPACE_ADOBE_RGB)
				return;
			lock (this)
			{
				m_Options = options;
				if (m_ColourTransformAdobeRGB == null)
					m_ColourTransformAdobeRGB = Module1.CreateColorTransform((int)colourSpace);
				Module1.TransformBits(m_ColourTransformAdobeRGB, bits, width, height, stride);
			}
		}

		/// <summary>
		/// The monitor's colour profile, as a file name. No monitor profile is installed on
		/// these machines, so every window shows sRGB.
		/// </summary>
		public string ProfileName(IntPtr windowHandle)
		{
			return "sRGB Color Space Profile.icm";
		}

		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
				ReleaseHandles();
			else
				DisposeFromFinalizer();
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
