using System;
using System.Collections.Generic;
using System.IO;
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
        private static Bitmap Make(int width, int height, Func<int, int, GeRGBA> colour)
        {
            Bitmap bitmap = new Bitmap();
            Assert.True(bitmap.Create(Bitmap.GePixelFormat.PIXEL_FORMAT_RGBA, 32, width, height));
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                    bitmap.Pixel(x, y, colour(x, y));
            return bitmap;
        }

        private static GeRGBA Coded(int x, int y)
        {
            return new GeRGBA(x * 20, y * 30, 200 - x * 10, 255);
        }

        private static string TempFile(string extension)
        {
            return Path.Combine(Path.GetTempPath(), "libimage-mip-" + Guid.NewGuid().ToString("N") + extension);
        }

        [Fact]
        public void MipChainHalvesDownToTheMinimumAndAveragesLevelOne()
        {
            using (Bitmap source = Make(8, 6, Coded))
            {
                using (GeMipmap mipmap = new GeMipmap(source, 1))
                {
                    int[,] sizes = { { 8, 6 }, { 4, 3 }, { 2, 1 }, { 1, 1 } };
                    Assert.Equal(4, mipmap.NumBitmaps());
                    for (int i = 0; i < 4; i++)
                    {
                        Assert.Equal(sizes[i, 0], mipmap.Bitmap(i).Width);
                        Assert.Equal(sizes[i, 1], mipmap.Bitmap(i).Height);
                    }
                    // Level 1 (x, y) is the mean of level 0's 2x2 block at (2x, 2y).
                    GeRGBA level1 = mipmap.Bitmap(1).Pixel(1, 2);
                    Assert.Equal((2 + 3) * 20 / 2, level1.Red());
                    Assert.Equal((4 + 5) * 30 / 2, level1.Green());
                    Assert.Equal(200 - (2 + 3) * 10 / 2, level1.Blue());
                    // Level 0 is a copy: changing the source leaves it alone.
                    source.Pixel(0, 0, new GeRGBA(1, 2, 3, 255));
                    Assert.True(mipmap.Bitmap().Pixel(0, 0) == Coded(0, 0));
                }
                using (GeMipmap mipmap = new GeMipmap(source, 3)) // 8x6, 4x3
                    Assert.Equal(2, mipmap.NumBitmaps());
                using (GeMipmap mipmap = new GeMipmap(source, -1))
                    Assert.Equal(1, mipmap.NumBitmaps());
            }
        }

        [Fact]
        public void MipLevelsAreResizedAndConvertedTogether()
        {
            using (Bitmap source = Make(8, 8, Coded))
            using (GeMipmap mipmap = new GeMipmap(source, 1))
            {
                Assert.True(mipmap.Resize(4, 2, Bitmap.GeResizeMethod.RESIZE_BILINEAR_FILTER));
                Assert.Equal(3, mipmap.NumBitmaps());
                Assert.Equal(2, mipmap.Bitmap(1).Width);
                Assert.Equal(1, mipmap.Bitmap(1).Height);
                Assert.True(mipmap.Convert(Bitmap.GeConversionQuality.QUALITY_HIGH, Bitmap.GePixelFormat.PIXEL_FORMAT_RGBA, 16, 0xf800, 0x07e0, 0x001f, 0));
                for (int i = 0; i < mipmap.NumBitmaps(); i++)
                    Assert.Equal(16, mipmap.Bitmap(i).BitsPerPixel);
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
                using (Bitmap source = Make(8, 4, Coded))
                using (GeMipmap mipmap = new GeMipmap(source, 1))
                {
                    if (hdr != 0)
                        Assert.True(mipmap.Convert(Bitmap.GeConversionQuality.QUALITY_HIGH, Bitmap.GePixelFormat.PIXEL_FORMAT_RGBA_HDR, 64, 0, 1, 2, 3));
                    Assert.True(mipmap.Save(file, 1f));
                    byte[] data = File.ReadAllBytes(file);
                    Assert.Equal(4, BitConverter.ToInt32(data, 28)); // the header's mip count
                    using (Bitmap other = Make(2, 2, Coded))
                    using (GeMipmap loaded = new GeMipmap(other, -1))
                    {
                        Assert.True(loaded.Load(file));
                        Assert.Equal(4, loaded.NumBitmaps());
                        for (int i = 0; i < 4; i++)
                        {
                            Bitmap saved = mipmap.Bitmap(i), read = loaded.Bitmap(i);
                            Assert.Equal(saved.Width, read.Width);
                            Assert.Equal(saved.Height, read.Height);
                            Assert.Equal(saved.BitsPerPixel, read.BitsPerPixel);
                            for (int y = 0; y < saved.Height; y++)
                                for (int x = 0; x < saved.Width; x++)
                                    Assert.True(saved.PixelHDR(x, y) == read.PixelHDR(x, y), "level " + i + " pixel " + x + "," + y);
                        }
                        Assert.True(loaded.Bitmap(2).Pixel(1, 0) == mipmap.Bitmap(2).Pixel(1, 0));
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
                Assert.Equal((int)RawDevelopment.OutputColourSpaceEnum.sRGBD65, settings.OutputColourSpace());
                Assert.True(settings.GammaEncoding() > 0f);
                settings.WhiteBalanceMethod((int)RawDevelopment.WhiteBalanceMethodEnum.Manual);
                settings.WhiteBalanceColour(new GeRGBAHDR(0.9f, 0.6f, 0.3f, 1f));
                settings.InterpolationMethod((int)RawDevelopment.InterpolationMethodEnum.PatternedPixelGrouping);
                settings.ToeSlope(7f);
                bitmap.RawDevelopment(settings);
                // The bitmap holds a copy: later changes to settings do not reach it.
                settings.ToeSlope(1f);
                settings.WhiteBalanceColour(new GeRGBAHDR(0f, 0f, 0f, 0f));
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
            Assert.Equal(new byte[] { 0, 255, 0, 77 }, new ArraySegment<byte>(bits, 0, 4));
            Assert.InRange(bits[4], 0, 2);
            Assert.InRange(bits[5], 253, 255);
            Assert.InRange(bits[6], 0, 2);
            Assert.Equal(200, bits[7]);
            // Adobe RGB mid grey stays grey: (128,128,128) -> 129 in each channel, 3 bytes a pixel.
            Assert.Equal(new byte[] { 129, 129, 129 }, Convert(new byte[] { 128, 128, 128 }, GeEXIFProperties.GeColourSpace.COLOUR_SPACE_ADOBE_RGB, 3));
            Assert.Equal(new byte[] { 60, 255, 144, 200 }, Convert(new byte[] { 60, 255, 144, 200 }, GeEXIFProperties.GeColourSpace.COLOUR_SPACE_SRGB, 4));
            Assert.Equal("sRGB Color Space Profile.icm", new ColourManagement().ProfileName(IntPtr.Zero));
            Assert.Equal(0, ColourManagement.ColourMode.None);
        }

        // An uncompressed scanline OpenEXR file of half-float R, G, B pixels.
        private static byte[] Exr(int width, int height, Func<int, int, float[]> rgb)
        {
            MemoryStream o = new MemoryStream();
            BinaryWriter w = new BinaryWriter(o);
            Action<string, string, byte[]> attribute = (name, type, value) =>
            {
                w.Write(Encoding.ASCII.GetBytes(name + "\0" + type + "\0"));
                w.Write(value.Length);
                w.Write(value);
            };
            MemoryStream channels = new MemoryStream();
            foreach (string name in new[] { "B", "G", "R" })
            {
                channels.Write(Encoding.ASCII.GetBytes(name + "\0"), 0, 2);
                channels.Write(new byte[] { 1, 0, 0, 0, 0, 0, 0, 0, 1, 0, 0, 0, 1, 0, 0, 0 }, 0, 16);
            }
            channels.WriteByte(0);
            byte[] window = new byte[16];
            BitConverter.GetBytes(width - 1).CopyTo(window, 8);
            BitConverter.GetBytes(height - 1).CopyTo(window, 12);
            w.Write(20000630);
            w.Write(2);
            attribute("channels", "chlist", channels.ToArray());
            attribute("compression", "compression", new byte[] { 0 });
            attribute("dataWindow", "box2i", window);
            attribute("displayWindow", "box2i", window);
            attribute("lineOrder", "lineOrder", new byte[] { 0 });
            attribute("pixelAspectRatio", "float", BitConverter.GetBytes(1f));
            attribute("screenWindowCenter", "v2f", new byte[8]);
            attribute("screenWindowWidth", "float", BitConverter.GetBytes(1f));
            w.Write((byte)0);
            long table = o.Position, chunk = table + 8L * height, size = width * 3 * 2;
            for (int y = 0; y < height; y++)
                w.Write(chunk + y * (8 + size));
            for (int y = 0; y < height; y++)
            {
                w.Write(y);
                w.Write((int)size);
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
            return (ushort)(((bits >> 16) & 0x8000) | ((((bits >> 23) & 0xFF) - 112) << 10) | ((bits >> 13) & 0x3FF));
        }

        [Fact]
        public void ExrFilesLoadAsHighDynamicRange()
        {
            string file = TempFile(".exr");
            try
            {
                File.WriteAllBytes(file, Exr(3, 2, (x, y) => new[] { x == 0 ? 6f : 0f, y == 1 ? 1.5f : 0.5f, x * 0.25f }));
                Assert.True(Bitmap.CanOpen(file));
                Assert.True(Bitmap.IsFileHighDynamicRange(file));
                using (Bitmap bitmap = new Bitmap(file))
                {
                    Assert.True(bitmap.IsValid);
                    Assert.Equal(3, bitmap.Width);
                    Assert.Equal(2, bitmap.Height);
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
            const int size = 32;
            List<KeyValuePair<int, byte[]>> tags = new List<KeyValuePair<int, byte[]>>();
            List<int> types = new List<int>();
            Action<int, int, byte[]> tag = (id, type, value) => { tags.Add(new KeyValuePair<int, byte[]>(id, value)); types.Add(type); };
            Func<int[], byte[]> shorts = values => { byte[] b = new byte[values.Length * 2]; for (int i = 0; i < values.Length; i++) BitConverter.GetBytes((ushort)values[i]).CopyTo(b, i * 2); return b; };
            Func<int, byte[]> one = value => BitConverter.GetBytes(value);
            int entries = 15, dataStart = 8 + 2 + entries * 12 + 4 + 64, pixels = size * size * 2;
            tag(254, 4, one(0)); tag(256, 4, one(size)); tag(257, 4, one(size)); tag(258, 3, shorts(new[] { 16 }));
            tag(259, 3, shorts(new[] { 1 })); tag(262, 3, shorts(new[] { 32803 })); tag(271, 2, Encoding.ASCII.GetBytes("Test\0"));
            tag(272, 2, Encoding.ASCII.GetBytes("Raw\0")); tag(273, 4, one(dataStart)); tag(277, 3, shorts(new[] { 1 }));
            tag(278, 4, one(size)); tag(279, 4, one(pixels)); tag(33421, 3, shorts(new[] { 2, 2 }));
            tag(33422, 1, new byte[] { 0, 1, 1, 2 }); tag(50706, 1, new byte[] { 1, 4, 0, 0 });
            byte[] file = new byte[dataStart + pixels];
            Encoding.ASCII.GetBytes("II*\0").CopyTo(file, 0);
            BitConverter.GetBytes(8).CopyTo(file, 4);
            BitConverter.GetBytes((ushort)entries).CopyTo(file, 8);
            int extra = 8 + 2 + entries * 12 + 4;
            for (int i = 0; i < entries; i++)
            {
                byte[] value = tags[i].Value;
                int unit = types[i] == 3 ? 2 : types[i] == 4 ? 4 : 1, at = 10 + i * 12;
                BitConverter.GetBytes((ushort)tags[i].Key).CopyTo(file, at);
                BitConverter.GetBytes((ushort)types[i]).CopyTo(file, at + 2);
                BitConverter.GetBytes(value.Length / unit).CopyTo(file, at + 4);
                if (value.Length <= 4)
                    value.CopyTo(file, at + 8);
                else
                {
                    BitConverter.GetBytes(extra).CopyTo(file, at + 8);
                    value.CopyTo(file, extra);
                    extra += value.Length;
                }
            }
            for (int i = 0; i < size * size; i++)
                BitConverter.GetBytes(level).CopyTo(file, dataStart + i * 2);
            return file;
        }

        private static GeRGBA Develop(string file, RawDevelopment settings)
        {
            using (Bitmap bitmap = new Bitmap())
            {
                bitmap.RawDevelopment(settings);
                Assert.True(bitmap.Load(file));
                Assert.Equal(32, bitmap.BitsPerPixel);
                Assert.Equal("Test", bitmap.EXIFProperties().CameraMake());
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
                    Assert.InRange(grey.Red() - grey.Blue(), -3, 3);
                    Assert.InRange(grey.Green() - grey.Blue(), -3, 3);
                    // White balanced for a blue-less light: blue is doubled.
                    settings.WhiteBalanceMethod((int)RawDevelopment.WhiteBalanceMethodEnum.Manual);
                    settings.WhiteBalanceColour(new GeRGBAHDR(1f, 1f, 0.5f, 1f));
                    GeRGBA balanced = Develop(file, settings);
                    Assert.True(balanced.Blue() > balanced.Red() + 20, balanced.Red() + " " + balanced.Blue());
                }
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
