/*
 * Each test works in its own folder under the temporary path, made in the constructor and deleted
 * with its files in Dispose. Pictures come from LibImageCoreTests.Make or are written byte by byte
 * for TGA, BMP and an EXIF block. They are saved and loaded through GeBitmap, by path or from
 * memory, and compared pixel by pixel, within a tolerance for lossy codecs. EXIF checks read
 * fields, change some, write them with GeEXIFProperties.Save and reload, and for JPEG the scan
 * data is compared to show the pixels were not recompressed. The last test covers missing files,
 * unknown extensions and the static format queries.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using libimage.Managed;
using Xunit;
using Bitmap = libimage.Managed.GeBitmap;

namespace Alronor.Tests
{
    /// <summary>
    /// libimage's files (Module1.Files.cs, Codecs.*.cs, NativeMethods.cs): each codec through
    /// load, edit, save and load again, EXIF read and written back, the DDS files undo relies on,
    /// and the failure paths.
    /// </summary>
    public class LibImageFilesTests : IDisposable
    {
        /// <summary>
        /// A fresh GUID in the name keeps the folders of parallel or repeated runs apart. xUnit
        /// builds a new instance for each test, so each test has its own folder.
        /// </summary>
        private readonly string m_Folder = Path.Combine(Path.GetTempPath(), "libimage-files-" + Guid.NewGuid().ToString("N"));

        public LibImageFilesTests()
        {
            Directory.CreateDirectory(m_Folder);
        }

        public void Dispose()
        {
            // The recursive delete removes every file a test wrote, and it runs after each test.
            Directory.Delete(m_Folder, true);
        }

        private string FilePath(string name)
        {
            return Path.Combine(m_Folder, name);
        }

        // Every pixel differs; alpha varies too.
        private static GeRGBA Coded(int x, int y)
        {
            // On the 6x4 picture these stay in range: red up to 200, green up to 150, blue down to
            // 150 and alpha down to 165, so alpha differs from row to row.
            return new GeRGBA(x * 40, y * 50, 200 - x * 10, 255 - y * 30);
        }

        // Colours a palette or a JPEG keeps: 8x8 squares of primaries.
        private static GeRGBA Squares(int x, int y)
        {
            // The square index is x/8 + 2*(y/8). On a 16x16 picture, 0 is blue at top left, 1 red
            // at top right, 2 green at bottom left and 3 red plus green at bottom right. Wider
            // pictures give higher indices, and any index other than 0 to 3 comes out black.
            int square = (x / 8) + 2 * (y / 8);
            return new GeRGBA(square == 1 || square == 3 ? 255 : 0, square == 2 || square == 3 ? 255 : 0, square == 0 ? 255 : 0, 255);
        }

        private static void AssertNear(GeRGBA expected, GeRGBA actual, int tolerance, string where)
        {
            // Each channel, alpha included, may differ by up to the tolerance, and the message
            // shows both colours as ARGB hex.
            Assert.True(Math.Abs(expected.Red() - actual.Red()) <= tolerance && Math.Abs(expected.Green() - actual.Green()) <= tolerance && Math.Abs(expected.Blue() - actual.Blue()) <= tolerance && Math.Abs(expected.Alpha() - actual.Alpha()) <= tolerance,
                where + ": expected " + expected.AsARGB().ToString("X8") + " got " + actual.AsARGB().ToString("X8"));
        }

        private static unsafe byte[] PixelBytes(Bitmap bitmap)
        {
            // Copies the whole pixel buffer, NumPixelBytes long, so that formats can be compared
            // byte for byte.
            byte[] bytes = new byte[bitmap.NumPixelBytes];
            Marshal.Copy((IntPtr)bitmap.Pixels(), bytes, 0, bytes.Length);
            return bytes;
        }

        [Theory]
        [InlineData("png", true, 0)]
        [InlineData("tif", true, 0)]
        [InlineData("tga", true, 0)]
        [InlineData("bmp", false, 0)]
        [InlineData("gif", false, 8)]
        [InlineData("jpg", false, 40)]
        public void EachCodecLoadsEditsSavesAndLoadsAgain(string extension, bool keepsAlpha, int tolerance)
        {
            // Lossless codecs get the 6x4 picture where every pixel differs. A tolerance above 0
            // marks palette or JPEG loss, so those codecs get the 16x16 squares, whose colours
            // survive it.
            bool exact = tolerance == 0;
            Func<int, int, GeRGBA> colour = exact ? (Func<int, int, GeRGBA>)Coded : Squares;
            int width = exact ? 6 : 16, height = exact ? 4 : 16;
            string first = FilePath("first." + extension), second = FilePath("second." + extension);
            // The first file is written by libimage itself, then loaded, turned clockwise and
            // saved again. This way both the loader and the saver of each codec run on an edited
            // bitmap.
            using (Bitmap drawn = LibImageCoreTests.Make(width, height, colour))
                Assert.True(drawn.Save(first, 0.95f));
            using (Bitmap loaded = new Bitmap(first))
            {
                Assert.True(loaded.IsValid);
                Assert.True(loaded.RotateClockwise());
                Assert.True(loaded.Save(second, 0.95f));
            }
            using (Bitmap again = new Bitmap(second))
            {
                // After the turn, width and height swap, and pixel (x, y) of the second file holds
                // source (y, height - 1 - x). For the 6x4 picture, (3,0) comes from (0,0).
                Assert.Equal(height, again.Width);
                Assert.Equal(width, again.Height);
                for (int y = 0; y < width; y++)
                {
                    for (int x = 0; x < height; x++)
                    {
                        GeRGBA expected = colour(y, height - 1 - x);
                        // Codecs that keep no alpha are expected to load fully opaque.
                        if (!keepsAlpha)
                            expected.Alpha(255);
                        AssertNear(expected, again.Pixel(x, y), tolerance, extension + " " + x + "," + y);
                    }
                }
            }
        }

        /// <summary>
        /// Each row gives a format, the bits per pixel and the red, green, blue and alpha masks for
        /// Convert. The rows cover 32 and 24 bits, three 16-bit layouts (5:6:5, 1:5:5:5 with alpha
        /// in the top bit, and 4:4:4:4), 128-bit and 64-bit HDR (the latter with channel indices as
        /// masks), and the three DXT formats.
        /// </summary>
        public static IEnumerable<object[]> DdsFormats()
        {
            yield return new object[] { Bitmap.GePixelFormat.PIXEL_FORMAT_RGBA, 32u, uint.MaxValue, uint.MaxValue, uint.MaxValue, uint.MaxValue };
            yield return new object[] { Bitmap.GePixelFormat.PIXEL_FORMAT_RGBA, 24u, 0x0000FFu, 0x00FF00u, 0xFF0000u, 0u };
            yield return new object[] { Bitmap.GePixelFormat.PIXEL_FORMAT_RGBA, 16u, 0xF800u, 0x07E0u, 0x001Fu, 0u };
            yield return new object[] { Bitmap.GePixelFormat.PIXEL_FORMAT_RGBA, 16u, 0x7C00u, 0x03E0u, 0x001Fu, 0x8000u };
            yield return new object[] { Bitmap.GePixelFormat.PIXEL_FORMAT_RGBA, 16u, 0x0F00u, 0x00F0u, 0x000Fu, 0xF000u };
            yield return new object[] { Bitmap.GePixelFormat.PIXEL_FORMAT_RGBA_HDR, 128u, uint.MaxValue, uint.MaxValue, uint.MaxValue, uint.MaxValue };
            yield return new object[] { Bitmap.GePixelFormat.PIXEL_FORMAT_RGBA_HDR, 64u, 0u, 1u, 2u, 3u };
            yield return new object[] { Bitmap.GePixelFormat.PIXEL_FORMAT_DXT1, uint.MaxValue, uint.MaxValue, uint.MaxValue, uint.MaxValue, uint.MaxValue };
            yield return new object[] { Bitmap.GePixelFormat.PIXEL_FORMAT_DXT3, uint.MaxValue, uint.MaxValue, uint.MaxValue, uint.MaxValue, uint.MaxValue };
            yield return new object[] { Bitmap.GePixelFormat.PIXEL_FORMAT_DXT5, uint.MaxValue, uint.MaxValue, uint.MaxValue, uint.MaxValue, uint.MaxValue };
        }

        // Undo saves the bitmap to a .dds file and loads it back: whatever the format, the
        // reloaded bitmap must be the same, byte for byte, with the same masks, exposure and EXIF.
        [Theory]
        [MemberData(nameof(DdsFormats))]
        public unsafe void DdsKeepsEveryFormatExactly(Bitmap.GePixelFormat format, uint bpp, uint red, uint green, uint blue, uint alpha)
        {
            string file = FilePath("undo.dds");
            using (Bitmap bitmap = LibImageCoreTests.Make(10, 6, Coded))
            {
                // The picture is converted to the row's format before saving, so the DDS writer
                // sees that format's own bytes.
                Assert.True(bitmap.Convert(Bitmap.GeConversionQuality.QUALITY_HIGH, format, bpp, red, green, blue, alpha));
                // Only the HDR formats get this pixel. Its negative, large and fractional values,
                // which no byte format could hold, must come back unchanged.
                if (format == Bitmap.GePixelFormat.PIXEL_FORMAT_RGBA_HDR)
                    bitmap.PixelHDR(3, 2, new GeRGBAHDR(7.5f, -0.25f, 1000f, 0.5f));
                // The exposure point, EXIF orientation and title are set as well, so the DDS file
                // must carry them alongside the pixels.
                bitmap.ExposurePoint = 0.3f;
                bitmap.EXIFProperties().Orientation(6);
                bitmap.EXIFProperties().Title("Before the edit");
                Assert.True(bitmap.Save(file));
                using (Bitmap loaded = new Bitmap(file))
                {
                    // Parent gives the underlying libimage.GeBitmap structs, and the four masks
                    // are compared through their fields.
                    libimage.GeBitmap* expected = bitmap.Parent(), actual = loaded.Parent();
                    Assert.Equal(bitmap.PixelFormat(), loaded.PixelFormat());
                    Assert.Equal(bitmap.BitsPerPixel, loaded.BitsPerPixel);
                    Assert.Equal(10, loaded.Width);
                    Assert.Equal(6, loaded.Height);
                    Assert.Equal(new[] { expected->m_RedMask, expected->m_GreenMask, expected->m_BlueMask, expected->m_AlphaMask }, new[] { actual->m_RedMask, actual->m_GreenMask, actual->m_BlueMask, actual->m_AlphaMask });
                    Assert.Equal(0.3f, loaded.ExposurePoint);
                    Assert.Equal(6, loaded.EXIFProperties().Orientation());
                    Assert.Equal("Before the edit", loaded.EXIFProperties().Title());
                    // The final check is that the entire pixel buffer of the reloaded bitmap
                    // equals the one saved.
                    Assert.Equal(PixelBytes(bitmap), PixelBytes(loaded));
                }
            }
        }

        // The program's own art is TGA, read from memory: an uncompressed 24-bit picture stored
        // bottom-up (origin bit clear) and a 32-bit one stored top-down (origin bit set).
        [Fact]
        public void TgaFromMemoryHonoursTheOrigin()
        {
            foreach (bool topDown in new[] { false, true })
            {
                // The bottom-up file uses three bytes per pixel, and the top-down one four, with
                // alpha.
                int bytes = topDown ? 4 : 3;
                // This is the 18-byte TGA header: no ID, no colour map, image type 2 (uncompressed
                // true colour), a zero origin, width 3 and height 2 as little-endian words, the
                // bit depth, and then the descriptor. In the descriptor, 0x28 sets the top-left
                // origin bit 0x20 plus 8 alpha bits.
                List<byte> file = new List<byte> { 0, 0, 2, 0, 0, 0, 0, 0, 0, 0, 0, 0, 3, 0, 2, 0, (byte)(bytes * 8), (byte)(topDown ? 0x28 : 0) };
                for (int row = 0; row < 2; row++)
                {
                    // Bottom-up files store the last row first, so row 0 of the data is picture
                    // row 1.
                    int y = topDown ? row : 1 - row;
                    for (int x = 0; x < 3; x++)
                    {
                        GeRGBA c = Coded(x, y);
                        // TGA keeps each pixel as blue, green, red, then alpha when there is one.
                        file.AddRange(new[] { c.Blue(), c.Green(), c.Red() });
                        if (topDown)
                            file.Add(c.Alpha());
                    }
                }
                // The bitmap is built from the byte array and its length, with a file name ending
                // in .tga instead of a path on disk.
                using (Bitmap bitmap = new Bitmap("resource.tga", file.ToArray(), file.Count))
                {
                    Assert.True(bitmap.IsValid);
                    for (int y = 0; y < 2; y++)
                        for (int x = 0; x < 3; x++)
                        {
                            GeRGBA expected = Coded(x, y);
                            // The 24-bit file has no alpha, so every pixel is expected to be
                            // opaque.
                            if (!topDown)
                                expected.Alpha(255);
                            AssertNear(expected, bitmap.Pixel(x, y), 0, "tga " + topDown + " " + x + "," + y);
                        }
                }
            }
        }

        // libgdiplus refuses 32-bit BMPs whose pixels are described by colour masks (as written for
        // pictures with alpha): a bottom-up one with a 56-byte header, BI_BITFIELDS and R,G,B,A masks.
        [Fact]
        public void Bmp32WithColourMasksLoads()
        {
            // A BMP built by hand: the 14-byte file header, a 56-byte info header and 3x2 pixels
            // of 4 bytes each, all little-endian.
            List<byte> file = new List<byte> { (byte)'B', (byte)'M' };
            Action<uint, int> put = (v, n) => { for (int i = 0; i < n; i++) file.Add((byte)(v >> (8 * i))); };
            // The file size is 94 = 14 + 56 + 24 pixel bytes, followed by the reserved word and
            // the pixel data offset 70 = 14 + 56.
            put(94, 4); put(0, 4); put(70, 4);
            // The info header holds size 56, width 3, height 2 (positive, so rows run bottom-up),
            // 1 plane, 32 bits and compression 3 (BI_BITFIELDS). Then come the image size 24 and
            // 16 zero bytes for resolution and colour counts.
            put(56, 4); put(3, 4); put(2, 4); put(1, 2); put(32, 2); put(3, 4); put(24, 4); put(0, 16);
            // The four masks put red in the lowest byte and alpha in the highest.
            put(0x000000FF, 4); put(0x0000FF00, 4); put(0x00FF0000, 4); put(0xFF000000, 4);
            // Rows are written from y = 1 down to 0 to match the bottom-up height.
            for (int y = 1; y >= 0; y--)
                for (int x = 0; x < 3; x++)
                {
                    GeRGBA c = Coded(x, y);
                    // Each pixel is packed to match the masks: red in bits 0-7, green in 8-15,
                    // blue in 16-23 and alpha in 24-31.
                    put((uint)(c.Alpha() << 24 | c.Blue() << 16 | c.Green() << 8 | c.Red()), 4);
                }
            File.WriteAllBytes(FilePath("masks.bmp"), file.ToArray());
            using (Bitmap bitmap = new Bitmap(FilePath("masks.bmp")))
            {
                Assert.True(bitmap.IsValid);
                for (int y = 0; y < 2; y++)
                    for (int x = 0; x < 3; x++)
                        AssertNear(Coded(x, y), bitmap.Pixel(x, y), 0, "bmp " + x + "," + y);
            }
        }

        // An EXIF block as a camera writes it (big-endian): IFD0 with make, model and
        // orientation, an EXIF IFD with exposure, aperture, ISO, date and focal length.
        private static byte[] CameraExif()
        {
            List<byte> b = new List<byte>();
            // Writes n bytes of v, most significant first, the big-endian order that the 'MM'
            // header declares.
            Action<uint, int> put = (v, n) => { for (int i = n - 1; i >= 0; i--) b.Add((byte)(v >> (8 * i))); };
            byte[] make = Encoding.ASCII.GetBytes("Acme\0"), model = Encoding.ASCII.GetBytes("Snapper 9\0"), date = Encoding.ASCII.GetBytes("2020:06:15 12:30:45\0");
            // The TIFF header: 'MM' byte order, the magic number 42, and then the offset 8 of the
            // first IFD.
            b.AddRange(new byte[] { (byte)'M', (byte)'M', 0, 42 });
            put(8, 4);
            // IFD0 at 8: 4 entries, data after it at 8 + 2 + 48 + 4 = 62.
            put(4, 2);
            // Each entry is a tag, a type, a count, and then the value or an offset to it. Make
            // and model are ASCII (type 2) at offsets 62 and 67, 5 and 10 bytes long.
            put(0x010F, 2); put(2, 2); put((uint)make.Length, 4); put(62, 4);
            put(0x0110, 2); put(2, 2); put((uint)model.Length, 4); put(67, 4);
            // Orientation is one SHORT (type 3) stored in the value field itself, left-aligned and
            // padded with two zero bytes.
            put(0x0112, 2); put(3, 2); put(1, 4); put(6, 2); put(0, 2);
            // Tag 0x8769 is the pointer to the EXIF IFD, a LONG (type 4) giving offset 78.
            put(0x8769, 2); put(4, 2); put(1, 4); put(78, 4);
            // A next-IFD offset of 0 ends the chain after IFD0.
            put(0, 4);
            b.AddRange(make);
            b.AddRange(model);
            // One padding byte after make and model (62 + 5 + 10 = 77) makes the EXIF IFD start on
            // the even offset 78.
            b.Add(0);
            // EXIF IFD at 78: 5 entries, data at 78 + 2 + 60 + 4 = 144.
            put(5, 2);
            // Exposure time and aperture are RATIONALs (type 5) of 8 bytes each, at 144 and 152.
            // The date string follows at 160 and is 20 bytes long, which puts the focal length at
            // 180.
            put(0x829A, 2); put(5, 2); put(1, 4); put(144, 4);
            put(0x829D, 2); put(5, 2); put(1, 4); put(152, 4);
            // ISO is a SHORT held in the entry itself, like the orientation.
            put(0x8827, 2); put(3, 2); put(1, 4); put(400, 2); put(0, 2);
            put(0x9003, 2); put(2, 2); put((uint)date.Length, 4); put(160, 4);
            put(0x920A, 2); put(5, 2); put(1, 4); put(180, 4);
            put(0, 4);
            // The rational data follows in entry order: 1/125 for the exposure and 28/10 = 2.8 for
            // the aperture. The focal length, 50/1, comes after the date string.
            put(1, 4); put(125, 4);
            put(28, 4); put(10, 4);
            b.AddRange(date);
            put(50, 4); put(1, 4);
            return b.ToArray();
        }

        private static byte[] WithApp1(byte[] jpeg, byte[] tiff)
        {
            // A JPEG SOI marker is followed by an APP1 marker. Its big-endian length of 8 + the
            // TIFF size counts the two length bytes and the six-byte Exif identifier.
            List<byte> result = new List<byte> { 0xFF, 0xD8, 0xFF, 0xE1, (byte)((tiff.Length + 8) >> 8), (byte)(tiff.Length + 8) };
            result.AddRange(Encoding.ASCII.GetBytes("Exif\0\0"));
            result.AddRange(tiff);
            // Starting at index 2 skips the source JPEG's own SOI marker, so the result has only
            // one.
            for (int i = 2; i < jpeg.Length; i++)
                result.Add(jpeg[i]);
            return result.ToArray();
        }

        private static byte[] FromScan(byte[] jpeg)
        {
            // Finds the first start-of-scan marker FF DA and returns everything from it onward, or
            // null when there is none. Comparing this part before and after an EXIF save shows
            // whether the compressed image data was rewritten.
            for (int i = 2; i + 1 < jpeg.Length; i++)
                if (jpeg[i] == 0xFF && jpeg[i + 1] == 0xDA)
                    return jpeg.Skip(i).ToArray();
            return null;
        }

        [Fact]
        public void JpegExifIsReadAndWrittenBackWithoutReencoding()
        {
            string file = FilePath("camera.jpg");
            using (Bitmap drawn = LibImageCoreTests.Make(16, 16, Squares))
                Assert.True(drawn.Save(file, 0.9f, false));
            // Puts the camera EXIF block into the JPEG that libimage wrote, as the first segment
            // after SOI.
            File.WriteAllBytes(file, WithApp1(File.ReadAllBytes(file), CameraExif()));
            // Kept so that, after the EXIF save, the scan data can be checked as unchanged.
            byte[] scan = FromScan(File.ReadAllBytes(file));

            using (Bitmap bitmap = new Bitmap(file))
            {
                GeEXIFProperties exif = bitmap.EXIFProperties();
                Assert.Equal("Acme", exif.CameraMake());
                Assert.Equal("Snapper 9", exif.CameraModel());
                // These values come back from the hand-built block: orientation 6 and ISO 400 from
                // the SHORT entries, and 1/125 s, f/2.8 and 50 mm from the rationals.
                Assert.Equal(6, exif.Orientation());
                Assert.Equal(400, exif.ISO());
                Assert.Equal(1f / 125f, exif.ExposureTime(), 6);
                Assert.Equal(2.8f, exif.ApertureFNumber(), 4);
                Assert.Equal(50f, exif.FocalLength(), 4);
                // The EXIF date has no time zone. The test expects it to be read as local time and
                // returned by TimeTakenUtc as a UTC file time.
                Assert.Equal(new DateTime(2020, 6, 15, 12, 30, 45, DateTimeKind.Local).ToUniversalTime(), DateTime.FromFileTimeUtc((long)exif.TimeTakenUtc()));
                Assert.False(exif.HasLocation());

                // A title with a non-ASCII character, plus author, comment and location fields
                // that the camera block lacks, so the save must add new entries.
                exif.Title("Harbour \u00e0 l'aube");
                exif.Author("Ann");
                exif.Comments("Low tide");
                exif.DecimalLatitude(-33.8568f);
                exif.DecimalLongitude(151.2153f);
                // A negative altitude is read back with its sign before it is replaced by 12.5,
                // the value that gets saved.
                exif.Altitude(-12.5f);
                Assert.Equal(-12.5f, exif.Altitude(), 3);
                exif.Altitude(12.5f);
                // Setting orientation 1 replaces the camera's 6.
                exif.Orientation(1);
                // EXIF Save writes into the existing file, which still holds the camera block.
                Assert.True(exif.Save(file));
            }

            // The scan data is identical byte for byte, so only the metadata changed and the
            // picture was not re-encoded.
            Assert.Equal(scan, FromScan(File.ReadAllBytes(file)));
            using (Bitmap bitmap = new Bitmap(file))
            {
                GeEXIFProperties exif = bitmap.EXIFProperties();
                Assert.Equal("Harbour \u00e0 l'aube", exif.Title());
                Assert.Equal("Ann", exif.Author());
                Assert.Equal("Low tide", exif.Comments());
                Assert.True(exif.HasLocation());
                Assert.Equal(-33.8568f, exif.DecimalLatitude(), 3);
                Assert.Equal(151.2153f, exif.DecimalLongitude(), 3);
                Assert.Equal(12.5f, exif.Altitude(), 3);
                // The edited fields come back, and the untouched camera fields (make, ISO and
                // exposure) survive the rewrite.
                Assert.Equal(1, exif.Orientation());
                Assert.Equal("Acme", exif.CameraMake());
                Assert.Equal(400, exif.ISO());
                Assert.Equal(1f / 125f, exif.ExposureTime(), 6);
            }
        }

        // PNG keeps EXIF in an eXIf chunk, TIFF in its first IFD: saving EXIF leaves the pixels.
        [Theory]
        [InlineData("png")]
        [InlineData("tif")]
        public void ExifWriteBackKeepsLosslessPixels(string extension)
        {
            // The lossless picture is saved first, and then only EXIF is written into that same
            // file.
            string file = FilePath("notes." + extension);
            using (Bitmap drawn = LibImageCoreTests.Make(6, 4, Coded))
                Assert.True(drawn.Save(file));
            using (Bitmap bitmap = new Bitmap(file))
            {
                bitmap.EXIFProperties().Comments("Seen from the pier");
                bitmap.EXIFProperties().DecimalLatitude(51.5f);
                Assert.True(bitmap.EXIFProperties().Save(file));
            }
            using (Bitmap bitmap = new Bitmap(file))
            {
                Assert.Equal("Seen from the pier", bitmap.EXIFProperties().Comments());
                Assert.Equal(51.5f, bitmap.EXIFProperties().DecimalLatitude(), 3);
                // Every pixel must still be exact after the EXIF rewrite.
                for (int y = 0; y < 4; y++)
                    for (int x = 0; x < 6; x++)
                        AssertNear(Coded(x, y), bitmap.Pixel(x, y), 0, extension + " " + x + "," + y);
            }
        }

        [Fact]
        public void SaveOrientationTurnsTheFileAndResetsTheTag()
        {
            string file = FilePath("turn.jpg");
            // In a 32x16 JPEG of squares, the square index x/8 + 2*(y/8) runs from 0 to 3 along
            // the top and from 2 to 5 along the bottom.
            using (Bitmap drawn = LibImageCoreTests.Make(32, 16, Squares))
                Assert.True(drawn.Save(file, 0.95f, false));
            // The camera block carries orientation 6 before SaveOrientation runs.
            File.WriteAllBytes(file, WithApp1(File.ReadAllBytes(file), CameraExif()));
            using (Bitmap bitmap = new Bitmap(file))
                Assert.True(bitmap.SaveOrientation(file, 90));
            using (Bitmap turned = new Bitmap(file))
            {
                Assert.Equal(16, turned.Width);
                Assert.Equal(32, turned.Height);
                Assert.Equal(1, turned.EXIFProperties().Orientation());
                Assert.Equal("Snapper 9", turned.EXIFProperties().CameraModel());
                // Clockwise: the top-left blue square goes to the top right, green to the top left.
                AssertNear(Squares(0, 0), turned.Pixel(12, 3), 40, "top right");
                // Turned pixel (x, y) holds source (y, 15 - x). So (3,3) comes from (3,12) in the
                // green square, and (12,28) comes from (28,3), square 3 on the top row. The
                // tolerance of 40 allows for JPEG loss.
                AssertNear(Squares(3, 12), turned.Pixel(3, 3), 40, "top left");
                AssertNear(Squares(28, 3), turned.Pixel(12, 28), 40, "bottom right");
            }
        }

        [Fact]
        public void MissingFilesAndUnknownExtensionsFail()
        {
            // A missing file gives a bitmap that is not valid, and the constructor raises no
            // exception.
            using (Bitmap bitmap = new Bitmap(FilePath("absent.png")))
                Assert.False(bitmap.IsValid);
            string unknown = FilePath("picture.xyz");
            // Real bytes under an unknown extension still make Load fail.
            File.WriteAllBytes(unknown, new byte[] { 1, 2, 3 });
            using (Bitmap bitmap = new Bitmap())
                Assert.False(bitmap.Load(unknown));
            using (Bitmap bitmap = LibImageCoreTests.Make(2, 2, Coded))
            {
                // Save fails both for an unknown extension and for a folder that does not exist.
                Assert.False(bitmap.Save(unknown));
                Assert.False(bitmap.Save(Path.Combine(m_Folder, "no such folder", "a.png")));
            }
            // FileFormat works from the name alone, with any case and a full path, so a .JPEG file
            // that does not exist still maps to JPG. Raw camera files such as .nef are recognised
            // but cannot be saved, and .exr is reported as high dynamic range but cannot be saved
            // either.
            Assert.Equal(Bitmap.GeFileFormat.FILE_FORMAT_UNKNOWN, Bitmap.FileFormat(unknown));
            Assert.False(Bitmap.CanOpen(unknown));
            Assert.Equal(Bitmap.GeFileFormat.FILE_FORMAT_JPG, Bitmap.FileFormat("C:\\photos\\Holiday.JPEG"));
            Assert.Equal(Bitmap.GeFileFormat.FILE_FORMAT_RAW, Bitmap.FileFormat("x.nef"));
            Assert.True(!Bitmap.CanSave("x.nef") && !Bitmap.CanSave("x.exr") && Bitmap.CanSave("x.dds"));
            Assert.True(Bitmap.IsFileHighDynamicRange("x.exr"));
            List<string> saving = new List<string>();
            // SupportedFormat(i, true) lists the extensions offered for saving. tga is among them
            // and exr is not.
            for (int i = 0; i < Bitmap.NumSupportedFormats(); i++)
                saving.Add(Bitmap.SupportedFormat(i, true));
            Assert.Contains("tga", saving);
            Assert.Contains("", saving);
            Assert.DoesNotContain("exr", saving);
        }
    }
}
