/*
 * Applies an image as the Windows desktop wallpaper. It works on a copy of the bitmap, which it
 * rotates to the requested orientation, optionally center-crops to the primary screen's aspect
 * ratio, scales to the screen size and colour-corrects if needed. It then saves the copy as a BMP
 * in the user's application data folder. Finally it writes the style to the registry and passes
 * the file path to SystemParametersInfo.
 */
using System;
using Microsoft.Win32;
using System.Runtime.InteropServices;
using libimage.Managed;
using System.Windows.Forms;

namespace Alronor
{
	public class Wallpaper
	{
		public enum Style : int
		{
			Tiled,
			Centered,
			Stretched
		}

		[DllImport("user32.dll", CharSet=CharSet.Auto)]
		static extern int SystemParametersInfo (int uAction, int uParam, string lpvParam, int fuWinIni);

		private const int SPI_SETDESKWALLPAPER = 20;
		private const int SPIF_UPDATEINIFILE = 0x01;
		private const int SPIF_SENDWININICHANGE = 0x02;

		public unsafe static void Set (GeBitmap bitmap, int orientation, Style style, bool crop)
		{
			// A null or invalid bitmap makes the call do nothing, with no registry change and no
			// file written.
			if (bitmap != null && bitmap.IsValid)
			{
				// create a copy of the bitmap so we don't rotate the original!
				GeBitmap w = new GeBitmap (bitmap);

				// need 24bpp for rotate operations
				w.Convert (GeBitmap.GeConversionQuality.QUALITY_LOW, GeBitmap.GePixelFormat.PIXEL_FORMAT_RGBA);

				// Orientation 1 turns the image clockwise, 3 turns it anticlockwise, and 2 flips
				// and mirrors it; any other value leaves it as it is.
				switch (orientation)
				{
					case 1:
						w.RotateClockwise ();
						break;

					case 2:
						w.Flip ();
						w.Mirror ();
						break;

					case 3:
						w.RotateAntiClockwise ();
						break;
				}

				RegistryKey key;
				// The key is opened writable and created if it is absent; if neither succeeds,
				// nothing below runs, not even the save.
				key = Registry.CurrentUser.OpenSubKey("Control Panel\\Desktop", true);
				if (key == null)
				{
					key = Registry.CurrentUser.CreateSubKey("Control Panel\\Desktop");
				}

				if (key != null)
				{
					// The registry strings are written in pairs, so each style sets both values.
					switch (style)
					{
						case Style.Stretched:
							key.SetValue ("WallpaperStyle", "2");
							key.SetValue ("TileWallpaper", "0");
							break;

						case Style.Centered:
							key.SetValue ("WallpaperStyle", "1");
							key.SetValue ("TileWallpaper", "0");
							break;

						case Style.Tiled:
							key.SetValue ("WallpaperStyle", "1");
							key.SetValue ("TileWallpaper", "1");
							break;
					}
					key.Close ();

					Forms.ImageManipulation.StartWorking ();

					// The same file name is reused on every call, so each new wallpaper overwrites
					// the last.
					string path = System.IO.Path.Combine(Application.UserAppDataPath, Application.ProductName + ".bmp");

					int sw = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width;
					int sh = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height;

					if (crop)
					{
						float aspectScreen = (float) sw / (float) sh;
						float aspectImage = (float) w.Width / (float) w.Height;

						// The 0.001 margin stops a near-equal ratio from cropping. For example, a
						// 1920x1080 screen (1.777) and a 1000x1000 image give ch = 562 and cy =
						// 219, trimming the top and bottom.
						if (aspectScreen > aspectImage + 0.001f)
						{
							int ch = (int) (w.Width / aspectScreen);
							int cy = (w.Height - ch) / 2;
							w.Crop (0, cy, w.Width, ch);
						}
						else if (aspectScreen < aspectImage - 0.001f)
						{
							int cw = (int) (w.Height * aspectScreen);
							int cx = (w.Width - cw) / 2;
							w.Crop (cx, 0, cw, w.Height);
						}
					}

					// Without crop, the image is stretched to the screen size whatever its aspect
					// ratio.
					w.Resize (sw, sh, GeBitmap.GeResizeMethod.RESIZE_BILINEAR_FILTER);

					// Correction runs only when it is enabled and the source's EXIF colour space
					// is not sRGB; it reads the source bitmap's profile, not the copy's.
					if (ImaginaWorkspace.Instance.PersistentState().m_Preferences.m_ColourManagement != ColourManagement.ColourMode.None &&
						bitmap.EXIFProperties().ColourSpace() != GeEXIFProperties.GeColourSpace.COLOUR_SPACE_SRGB)
					{
						ColourManagement colours = new ColourManagement();
						// The pixels are corrected in place in the copy, with a row stride of
						// Width * BytesPerPixel.
						byte * src = w.Pixels();
						colours.BitsToMonitorProfile (ImaginaWorkspace.Instance.PersistentState().ColourManagementOptions(), 
													  ImaginaWorkspace.Instance.WindowHandle(), 
													  src, 
													  w.Width, 
													  w.Height, 
													  w.Width * w.BytesPerPixel, 
													  bitmap.EXIFProperties().ColourSpace());
					}

					if (!w.Save(path))
					{
						System.Windows.Forms.MessageBox.Show("Could not save to file " + ImaginaWorkspace.FileNameOnly(path), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
					}

					w.Dispose();

					// The flags store the setting in the user profile and broadcast the change so
					// the desktop updates.
					SystemParametersInfo (SPI_SETDESKWALLPAPER, 0, path, SPIF_UPDATEINIFILE | SPIF_SENDWININICHANGE);
					Forms.ImageManipulation.FinishWorking ();
				}
			}
		}
	}
}
