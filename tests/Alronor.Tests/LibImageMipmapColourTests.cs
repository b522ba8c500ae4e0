using System;
using System.IO;
using System.Linq;
using System.Text;
using libimage.Managed;
using Xunit;
using Bitmap = libimage.Managed.GeBitmap;
using RawDevelopment = libimage.Managed.GeBitmap.GeRawDevelopment;

namespace Alronor.Tests
{
    /// <summary>
    /// libimage's mipmaps (Module1.Mipmaps.cs), raw development settings, colour management
    /// (Module1.Colour.cs) and the EXR and camera raw decoders (Module1.HdrRaw.cs).
    /// </summary>
    public class LibImageMipmapColourTests
    {
        private static GeRGBA Coded(int x, int y)
        {
            return new GeRGBA(x * 20, y * 30, 200 - x * 10, 255);
        }

        private static string TempFile(string extension)
        {
            return Path.Combine(Path.GetTempPath(), "libimage-mip-" + Guid.NewGuid().ToString("N") + extension);
        }

        // Each level's size and bits per pixel, e.g. "8x6:32 4x3:32".
        private static string Levels(GeMipmap mipmap)
        {
            return string.Join(" ", Enumerable.Range(0, mipmap.NumBitmaps()).Select(i => mipmap.Bitmap(i).Width + "x" + mipmap.Bitmap(i).Height + ":" + mipmap.Bitmap(i).BitsPerPixel));
        }

        [Fact]
        public void MipChainHalvesDownToTheMinimumAndAveragesLevelOne()
        {
            using (Bitmap source = LibImageCoreTests.Make(8, 6, Coded))
            {
                using (GeMipmap mipmap = new GeMipmap(source, 1))
                {
                    // Each level halves both sides, rounding down, until 1x1: 3 / 2 = 1 gives 2x1,
                    // then 1x1.
                    Assert.Equal("8x6:32 4x3:32 2x1:32 1x1:32", Levels(mipmap));
                    // Level 1 (x, y) is the mean of level 0's 2x2 block at (2x, 2y).
                    GeRGBA level1 = mipmap.Bitmap(1).Pixel(1, 2);
                    // The block covers x 2..3, y 4..5. Red is (40 + 60 + 40 + 60) / 4 = 50, green
                    // (120 + 150 + 120 + 150) / 4 = 135, blue 200 - 25 = 175.
                    Assert.Equal((2 + 3) * 20 / 2, level1.Red());
                    Assert.Equal((4 + 5) * 30 / 2, level1.Green());
                    Assert.Equal(200 - (2 + 3) * 10 / 2, level1.Blue());
                    // Level 0 is a copy: changing the source leaves it alone.
                    source.Pixel(0, 0, new GeRGBA(1, 2, 3, 255));
                    Assert.True(mipmap.Bitmap().Pixel(0, 0) == Coded(0, 0));
                }
                // A larger second argument ends the chain earlier; a negative one keeps level 0
                // alone.
                using (GeMipmap mipmap = new GeMipmap(source, 3)) // 8x6, 4x3
                    Assert.Equal(2, mipmap.NumBitmaps());
                using (GeMipmap mipmap = new GeMipmap(source, -1))
                    Assert.Equal(1, mipmap.NumBitmaps());
            }
        }

        [Fact]
        public void MipLevelsAreResizedAndConvertedTogether()
        {
            using (Bitmap source = LibImageCoreTests.Make(8, 8, Coded))
            using (GeMipmap mipmap = new GeMipmap(source, 1))
            {
                // Resizing level 0 to 4x2 rebuilds the chain from it. That gives 4x2, 2x1, 1x1:
                // three levels instead of the four an 8x8 chain has.
                Assert.True(mipmap.Resize(4, 2, Bitmap.GeResizeMethod.RESIZE_BILINEAR_FILTER));
                // The 5-6-5 conversion reaches every level, hence 16 bits on each.
                Assert.True(mipmap.Convert(Bitmap.GeConversionQuality.QUALITY_HIGH, Bitmap.GePixelFormat.PIXEL_FORMAT_RGBA, 16, 0xf800, 0x07e0, 0x001f, 0));
                Assert.Equal("4x2:16 2x1:16 1x1:16", Levels(mipmap));
            }
        }

        [Theory]
        [InlineData(0)]
        [InlineData(1)]
        public void DdsWithMipLevelsRoundTrips(int hdr)
        {
            string file = TempFile(".dds");
            try
            {
                using (Bitmap source = LibImageCoreTests.Make(8, 4, Coded))
                using (GeMipmap mipmap = new GeMipmap(source, 1))
                {
                    if (hdr != 0)
                        Assert.True(mipmap.Convert(Bitmap.GeConversionQuality.QUALITY_HIGH, Bitmap.GePixelFormat.PIXEL_FORMAT_RGBA_HDR, 64, 0, 1, 2, 3));
                    Assert.True(mipmap.Save(file, 1f));
                    byte[] data = File.ReadAllBytes(file);
                    // The DDS header follows the 4-byte magic. Its mip count field sits 24 bytes
                    // in, at file offset 28.
                    Assert.Equal(4, BitConverter.ToInt32(data, 28)); // the header's mip count
                    using (Bitmap other = LibImageCoreTests.Make(2, 2, Coded))
                    using (GeMipmap loaded = new GeMipmap(other, -1))
                    {
                        // Load must replace the whole chain, not only the 2x2 level 0 it starts
                        // with.
                        Assert.True(loaded.Load(file));
                        Assert.Equal(hdr != 0 ? "8x4:64 4x2:64 2x1:64 1x1:64" : "8x4:32 4x2:32 2x1:32 1x1:32", Levels(loaded));
                        for (int i = 0; i < 4; i++)
                        {
                            Bitmap saved = mipmap.Bitmap(i), read = loaded.Bitmap(i);
                            for (int y = 0; y < saved.Height; y++)
                                for (int x = 0; x < saved.Width; x++)
                                    Assert.True(saved.PixelHDR(x, y) == read.PixelHDR(x, y), "level " + i + " pixel " + x + "," + y);
                        }
                    }
                }
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void RawSettingsAreSetCopiedIntoTheBitmapAndAssigned()
        {
            using (RawDevelopment settings = new RawDevelopment())
            using (Bitmap bitmap = new Bitmap())
            {
                settings.WhiteBalanceMethod((int)RawDevelopment.WhiteBalanceMethodEnum.Manual);
                settings.WhiteBalanceColour(new GeRGBAHDR(0.9f, 0.6f, 0.3f, 1f));
                settings.InterpolationMethod((int)RawDevelopment.InterpolationMethodEnum.PatternedPixelGrouping);
                settings.ToeSlope(7f);
                bitmap.RawDevelopment(settings);
                // The bitmap holds a copy: later changes to settings do not reach it.
                settings.ToeSlope(1f);
                settings.WhiteBalanceColour(new GeRGBAHDR(0f, 0f, 0f, 0f));
                // This is the bitmap's own settings object, not a copy, as the
                // NoiseReductionPasses edit below shows.
                RawDevelopment own = bitmap.RawDevelopment();
                Assert.Equal(7f, own.ToeSlope());
                Assert.Equal((int)RawDevelopment.InterpolationMethodEnum.PatternedPixelGrouping, own.InterpolationMethod());
                Assert.True(own.WhiteBalanceColour() == new GeRGBAHDR(0.9f, 0.6f, 0.3f, 1f));
                // Edits through the bitmap's own settings stay in the bitmap.
                own.NoiseReductionPasses(3);
                Assert.Equal(3, bitmap.RawDevelopment().NoiseReductionPasses());
                using (RawDevelopment copy = new RawDevelopment())
                {
                    copy.Assign(bitmap.RawDevelopment());
                    Assert.Equal(7f, copy.ToeSlope());
                    Assert.Equal(0.6f, copy.WhiteBalanceColour().Green());
                    Assert.Equal((int)RawDevelopment.WhiteBalanceMethodEnum.Manual, copy.WhiteBalanceMethod());
                }
            }
        }

        /// <summary>
        /// Converts in place and returns the same array. It is one row: width = bytes /
        /// bytesPerPixel, stride = the whole array, bytes in B, G, R(, A) order.
        /// </summary>
        private static byte[] Convert(byte[] bgra, GeEXIFProperties.GeColourSpace space, int bytesPerPixel)
        {
            using (ColourManagement colours = new ColourManagement())
            {
                unsafe
                {
                    fixed (byte* bits = bgra)
                        colours.BitsToMonitorProfile(new ColourManagement.Options(), IntPtr.Zero, bits, bgra.Length / bytesPerPixel, 1, bgra.Length, space);
                }
            }
            return bgra;
        }

        [Fact]
        public void AdobeRGBGreenConvertsToTheSRGBMonitor()
        {
            // Pure Adobe RGB green lies outside sRGB and clips to sRGB green; sRGB's own green,
            // which is Adobe RGB (144, 255, 60), comes back as (0, 255, 0); alpha stays.
            byte[] bits = Convert(new byte[] { 0, 255, 0, 77, 60, 255, 144, 200 }, GeEXIFProperties.GeColourSpace.COLOUR_SPACE_ADOBE_RGB, 4);
            // First pixel: B 0, G 255, R 0.
            Assert.Equal(new byte[] { 0, 255, 0, 77 }, new ArraySegment<byte>(bits, 0, 4));
            Assert.InRange(bits[4], 0, 2);
            Assert.InRange(bits[5], 253, 255);
            Assert.InRange(bits[6], 0, 2);
            Assert.Equal(200, bits[7]);
            // Adobe RGB mid grey stays grey: (128,128,128) -> 129 in each channel, 3 bytes a pixel.
            Assert.Equal(new byte[] { 129, 129, 129 }, Convert(new byte[] { 128, 128, 128 }, GeEXIFProperties.GeColourSpace.COLOUR_SPACE_ADOBE_RGB, 3));
            Assert.Equal(new byte[] { 60, 255, 144, 200 }, Convert(new byte[] { 60, 255, 144, 200 }, GeEXIFProperties.GeColourSpace.COLOUR_SPACE_SRGB, 4));
        }

        // An uncompressed scanline OpenEXR file of half-float R, G, B pixels.
        private static byte[] Exr(int width, int height, Func<int, int, float[]> rgb)
        {
            MemoryStream o = new MemoryStream();
            BinaryWriter w = new BinaryWriter(o);
            // Each channel entry is the name, a NUL, then this 16-byte tail. A NUL byte ends the
            // list.
            byte[] half = { 1, 0, 0, 0, 0, 0, 0, 0, 1, 0, 0, 0, 1, 0, 0, 0 }; // type half, sampling 1x1
            // Channels are listed alphabetically (B, G, R), as OpenEXR requires, and each scanline
            // stores them in that order.
            byte[] channels = new[] { "B", "G", "R" }.SelectMany(name => new byte[] { (byte)name[0], 0 }.Concat(half)).Concat(new byte[1]).ToArray();
            // The box holds xMin = yMin = 0 and inclusive xMax, yMax, hence width - 1 and height -
            // 1.
            byte[] window = new byte[8].Concat(BitConverter.GetBytes(width - 1)).Concat(BitConverter.GetBytes(height - 1)).ToArray();
            w.Write(20000630);
            w.Write(2);
            foreach (Tuple<string, string, byte[]> attribute in new[] {
                Tuple.Create("channels", "chlist", channels), Tuple.Create("compression", "compression", new byte[1]),
                Tuple.Create("dataWindow", "box2i", window), Tuple.Create("displayWindow", "box2i", window),
                Tuple.Create("lineOrder", "lineOrder", new byte[1]), Tuple.Create("pixelAspectRatio", "float", BitConverter.GetBytes(1f)),
                Tuple.Create("screenWindowCenter", "v2f", new byte[8]), Tuple.Create("screenWindowWidth", "float", BitConverter.GetBytes(1f)) })
            {
                // Each attribute is name, NUL, type, NUL, a 4-byte size and the value. A lone NUL
                // after the last one ends the header.
                w.Write(Encoding.ASCII.GetBytes(attribute.Item1 + "\0" + attribute.Item2 + "\0"));
                w.Write(attribute.Item3.Length);
                w.Write(attribute.Item3);
            }
            w.Write((byte)0);
            // One 8-byte offset per line. Each chunk is a 4-byte line number, a 4-byte size and
            // the data. For 3x2: size = 3 x 3 x 2 = 18 and chunk = table + 16.
            long table = o.Position, chunk = table + 8L * height, size = width * 3 * 2;
            for (int y = 0; y < height; y++)
                w.Write(chunk + y * (8 + size));
            for (int y = 0; y < height; y++)
            {
                w.Write(y);
                w.Write((int)size);
                // rgb returns R, G, B, so index 2 (blue) goes first to match the channel list.
                for (int c = 2; c >= 0; c--) // B, G, R
                    for (int x = 0; x < width; x++)
                        w.Write(Half(rgb(x, y)[c]));
            }
            return o.ToArray();
        }

        // Exact for the values used here (0 and powers of two times 1, 1.5).
        private static ushort Half(float value)
        {
            if (value == 0f)
                return 0;
            int bits = BitConverter.ToInt32(BitConverter.GetBytes(value), 0);
            // Rebiases the exponent from 127 to 15 (127 - 15 = 112) and keeps the top 10 mantissa
            // bits, with no rounding and no subnormals. So 1.5f becomes 0x3E00 and 6f becomes
            // 0x4600.
            return (ushort)(((bits >> 16) & 0x8000) | ((((bits >> 23) & 0xFF) - 112) << 10) | ((bits >> 13) & 0x3FF));
        }

        [Fact]
        public void ExrFilesLoadAsHighDynamicRange()
        {
            string file = TempFile(".exr");
            try
            {
                // R is 6 only in column 0; G is 1.5 in row 1, else 0.5; B is x / 4.
                File.WriteAllBytes(file, Exr(3, 2, (x, y) => new[] { x == 0 ? 6f : 0f, y == 1 ? 1.5f : 0.5f, x * 0.25f }));
                Assert.True(Bitmap.CanOpen(file));
                Assert.True(Bitmap.IsFileHighDynamicRange(file));
                using (Bitmap bitmap = new Bitmap(file))
                {
                    Assert.True(bitmap.IsValid);
                    Assert.Equal(3, bitmap.Width);
                    Assert.Equal(2, bitmap.Height);
                    // The file has no alpha channel, so alpha reads as 1.
                    Assert.True(bitmap.PixelHDR(0, 1) == new GeRGBAHDR(6f, 1.5f, 0f, 1f));
                    Assert.True(bitmap.PixelHDR(2, 0) == new GeRGBAHDR(0f, 0.5f, 0.5f, 1f));
                }
            }
            finally
            {
                File.Delete(file);
            }
        }

        // A minimal DNG: one IFD holding a 32x32 16-bit Bayer (RGGB) picture of one grey level.
        private static byte[] Dng(ushort level)
        {
            // The strip offset 10 + 15 * 12 + 4 = 194 is where pixels start: the 8-byte header,
            // 2-byte entry count, 15 entries of 12 bytes and the 4-byte next-IFD link. The strip
            // holds 32 x 32 x 2 = 2048 bytes.
            const int size = 32;
            // Tag, type (1 byte, 2 text, 3 short, 4 long), count, the value (all fit in 4 bytes).
            int[][] tags =
            {
                new[] { 254, 4, 1, 0 }, new[] { 256, 4, 1, size }, new[] { 257, 4, 1, size }, new[] { 258, 3, 1, 16 },
                new[] { 259, 3, 1, 1 }, new[] { 262, 3, 1, 32803 }, new[] { 271, 2, 4, 0x006D6143 /* Cam */ },
                new[] { 272, 2, 4, 0x00776152 /* Raw */ }, new[] { 273, 4, 1, 10 + 15 * 12 + 4 }, new[] { 277, 3, 1, 1 },
                new[] { 278, 4, 1, size }, new[] { 279, 4, 1, size * size * 2 }, new[] { 33421, 3, 2, 0x00020002 },
                new[] { 33422, 1, 4, 0x02010100 }, new[] { 50706, 1, 4, 0x00000401 },
            };
            MemoryStream o = new MemoryStream();
            BinaryWriter w = new BinaryWriter(o);
            w.Write(0x002A4949); // "II*"
            w.Write(8);
            // Entry count, then 12-byte entries of tag, type, count and value.
            w.Write((ushort)tags.Length);
            foreach (int[] t in tags)
            {
                w.Write((ushort)t[0]);
                w.Write((ushort)t[1]);
                w.Write(t[2]);
                w.Write(t[3]);
            }
            // Zero means no further IFD; the pixels follow at 194.
            w.Write(0);
            for (int i = 0; i < size * size; i++)
                w.Write(level);
            return o.ToArray();
        }

        private static GeRGBA Develop(string file, RawDevelopment settings)
        {
            using (Bitmap bitmap = new Bitmap())
            {
                // Set before Load: the raw is developed during the load with these settings.
                bitmap.RawDevelopment(settings);
                Assert.True(bitmap.Load(file));
                Assert.Equal(32, bitmap.BitsPerPixel);
                Assert.Equal("Cam", bitmap.EXIFProperties().CameraMake());
                // The centre pixel of the 32x32 picture.
                return bitmap.Pixel(16, 16);
            }
        }

        [Fact]
        public void RawFilesAreDevelopedWithTheBitmapsSettings()
        {
            string file = TempFile(".dng");
            try
            {
                File.WriteAllBytes(file, Dng(8000));
                Assert.True(Bitmap.CanOpen(file));
                using (RawDevelopment settings = new RawDevelopment())
                {
                    settings.WhiteBalanceMethod((int)RawDevelopment.WhiteBalanceMethodEnum.None);
                    GeRGBA grey = Develop(file, settings);
                    // With no white balance, an even grey stays grey, each channel within 3 of
                    // blue.
                    Assert.InRange(grey.Red() - grey.Blue(), -3, 3);
                    Assert.InRange(grey.Green() - grey.Blue(), -3, 3);
                    // White balanced for a blue-less light: blue is doubled.
                    settings.WhiteBalanceMethod((int)RawDevelopment.WhiteBalanceMethodEnum.Manual);
                    settings.WhiteBalanceColour(new GeRGBAHDR(1f, 1f, 0.5f, 1f));
                    GeRGBA balanced = Develop(file, settings);
                    Assert.True(balanced.Blue() > balanced.Red() + 20, balanced.Red() + " " + balanced.Blue());
                }
                // Five bytes under a .dng name must fail to load and leave the bitmap invalid.
                File.WriteAllBytes(file, new byte[] { 1, 2, 3, 4, 5 });
                using (Bitmap bitmap = new Bitmap())
                {
                    Assert.False(bitmap.Load(file));
                    Assert.False(bitmap.IsValid);
                }
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
