/*
 * Each test builds a small 32-bit bitmap with Make, usually coloured by Coded so that a pixel's
 * value names the coordinate it was drawn at. It then runs one libimage operation and checks
 * sizes, return values and single pixels against the source coordinates they should now hold.
 * Failing calls are checked for a false result and a bitmap left as it was. AssertCoded carries
 * the coordinate mapping, Row pulls out one row of reds for the resize checks, and Bytes copies
 * raw pixel memory for the format checks. Make is internal so that the file tests can draw their
 * pictures the same way.
 */
using System;
using libimage.Managed;
using Xunit;
using Bitmap = libimage.Managed.GeBitmap;

namespace Alronor.Tests
{
    /// <summary>
    /// libimage's own pixel work (Module1.cs): geometry, resampling, format conversion, the
    /// histogram and cancelling, checked pixel by pixel.
    /// </summary>
    public class LibImageCoreTests
    {
        /// <summary>
        /// A 32-bit bitmap of the given size, coloured pixel by pixel; the other libimage tests use it too.
        /// </summary>
        internal static Bitmap Make(int width, int height, Func<int, int, GeRGBA> colour)
        {
            // Asserting on Create stops the test at once if the 32-bit RGBA bitmap cannot be made,
            // before any Pixel write.
            Bitmap bitmap = new Bitmap();
            Assert.True(bitmap.Create(Bitmap.GePixelFormat.PIXEL_FORMAT_RGBA, 32, width, height));
            // Rows are outer and columns inner, and the colour function is called once for each
            // pixel with its x and y.
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                    bitmap.Pixel(x, y, colour(x, y));
            return bitmap;
        }

        // Every pixel differs: red = x * 10, green = y * 10, blue = 7, alpha = 255.
        private static GeRGBA Coded(int x, int y)
        {
            // Every bitmap coloured this way here is at most 8 pixels a side, so red and green
            // stay under 80 and within a byte.
            return new GeRGBA(x * 10, y * 10, 7, 255);
        }

        private static void AssertCoded(Bitmap bitmap, int x, int y, int sourceX, int sourceY)
        {
            // Compares the whole pixel, alpha included, with == on GeRGBA. The message names the
            // destination pixel, so a failure shows which pixel moved wrongly.
            Assert.True(bitmap.Pixel(x, y) == Coded(sourceX, sourceY), "pixel " + x + "," + y);
        }

        [Fact]
        public void CropKeepsTheAreaAndFailsOutside()
        {
            using (Bitmap bitmap = Make(5, 4, Coded))
            {
                // Crop takes x, y, width and height. The 3x2 block starting at (1,2) becomes the
                // whole bitmap, so its (0,0) holds source (1,2) and its (2,1) holds source (1+2,
                // 2+1) = (3,3).
                Assert.True(bitmap.Crop(1, 2, 3, 2));
                Assert.Equal(3, bitmap.Width);
                Assert.Equal(2, bitmap.Height);
                // Three by two pixels at 4 bytes each makes 24 bytes, so the pixel buffer shrinks
                // along with the size.
                Assert.Equal(3 * 2 * 4, bitmap.NumPixelBytes);
                AssertCoded(bitmap, 0, 0, 1, 2);
                AssertCoded(bitmap, 2, 1, 3, 3);
                // An area wholly outside the 3x2 picture makes Crop return false and leaves the
                // width at 3.
                Assert.False(bitmap.Crop(10, 10, 2, 2));
                Assert.Equal(3, bitmap.Width);
            }
        }

        [Fact]
        public void FlipAndMirrorTurnOnlyTheArea()
        {
            using (Bitmap bitmap = Make(4, 4, Coded))
            {
                // Flip(0, 1, 2, 3) turns upside down only the area 2 wide and 3 high starting at
                // (0,1). Its rows 1 and 3 swap and the middle row 2 stays. Pixels outside the
                // area, such as (2,1) and (0,0), keep their colours.
                Assert.True(bitmap.Flip(0, 1, 2, 3));
                AssertCoded(bitmap, 0, 1, 0, 3);
                AssertCoded(bitmap, 1, 3, 1, 1);
                AssertCoded(bitmap, 0, 2, 0, 2);
                AssertCoded(bitmap, 2, 1, 2, 1);
                AssertCoded(bitmap, 0, 0, 0, 0);
            }
            using (Bitmap bitmap = Make(3, 2, Coded))
            {
                // Mirror with no area reverses every row. In a 3-wide bitmap pixel x takes source
                // 2 - x, so the middle column stays.
                Assert.True(bitmap.Mirror());
                AssertCoded(bitmap, 0, 0, 2, 0);
                AssertCoded(bitmap, 1, 1, 1, 1);
                AssertCoded(bitmap, 2, 1, 0, 1);
            }
        }

        [Fact]
        public void RotationsTurnAQuarterAndBack()
        {
            using (Bitmap bitmap = Make(3, 2, Coded))
            {
                // Turning a 3x2 bitmap clockwise swaps width and height. Each new pixel (x, y)
                // takes old (y, oldHeight - 1 - x), so new (0,2) holds old (2,1).
                Assert.True(bitmap.RotateClockwise());
                Assert.Equal(2, bitmap.Width);
                Assert.Equal(3, bitmap.Height);
                // Clockwise, the bottom-left corner comes to the top-left.
                AssertCoded(bitmap, 0, 0, 0, 1);
                AssertCoded(bitmap, 1, 0, 0, 0);
                AssertCoded(bitmap, 0, 2, 2, 1);
                // The anti-clockwise turn must undo the clockwise one exactly: back to 3x2 with
                // every pixel where it started.
                Assert.True(bitmap.RotateAntiClockwise());
                for (int y = 0; y < 2; y++)
                    for (int x = 0; x < 3; x++)
                        AssertCoded(bitmap, x, y, x, y);
            }
        }

        [Fact]
        public void StraightenTurnsAboutTheAreaAndKeepsIt()
        {
            using (Bitmap square = Make(5, 5, Coded))
            using (Bitmap turned = new Bitmap(square))
            {
                // A quarter turn of the middle 3x3 is that square turned clockwise.
                Assert.True(turned.Rotate(1, 1, 3, 3, (float)(Math.PI / 2), false));
                // The reference result is the same middle 3x3 cropped from the original and turned
                // clockwise. The rotated copy must match it pixel for pixel, and its width of 3
                // shows that Rotate cropped to the area as well.
                Assert.True(square.Crop(1, 1, 3, 3));
                Assert.True(square.RotateClockwise());
                Assert.Equal(3, turned.Width);
                for (int y = 0; y < 3; y++)
                    for (int x = 0; x < 3; x++)
                        Assert.True(square.Pixel(x, y) == turned.Pixel(x, y));
            }
            // The left half is black and the right half red 200, all opaque. An eighth of a turn
            // about the centre mixes both halves and the outside into the result.
            using (Bitmap bitmap = Make(4, 4, (x, y) => new GeRGBA(x < 2 ? 0 : 200, 0, 0, 255)))
            {
                // Filtered, an eighth of a turn blends the two halves along the edge; the corners
                // come partly from outside the picture and are partly transparent.
                Assert.True(bitmap.Rotate(-1, -1, -1, -1, (float)(Math.PI / 4), true));
                // With -1 for every area value the whole 4x4 picture is turned and its width stays
                // 4.
                Assert.Equal(4, bitmap.Width);
                // Pixel (1,2) lies near the turned edge between the halves, so filtering gives a
                // red strictly between the source values 0 and 200.
                int red = bitmap.Pixel(1, 2).Red();
                Assert.InRange(red, 1, 199);
                Assert.InRange(bitmap.Pixel(0, 0).Alpha(), 1, 254);
            }
        }

        [Fact]
        public void ResizeSamplesAsAsked()
        {
            // Red is 0 on the left and 255 on the right. Scaled up from 2x1, the point sample
            // copies each source pixel into a 2x2 block, so row 1 reads 0, 0, 255, 255.
            using (Bitmap bitmap = Make(2, 1, (x, y) => new GeRGBA(x * 255, 0, 0, 255)))
            using (Bitmap point = new Bitmap(bitmap, 4, 2, Bitmap.GeResizeMethod.RESIZE_POINT_SAMPLE))
            {
                Assert.Equal(new byte[] { 0, 0, 255, 255 }, Row(point, 1));
                Assert.True(bitmap.Resize(4, 1, Bitmap.GeResizeMethod.RESIZE_BILINEAR_FILTER));
                // Bilinear filtering mixes the two sources. The inner pixels take 0.25 and 0.75 of
                // 255, which are 63.75 and 191.25, rounded to 64 and 191, while the outer pixels
                // keep the end values.
                Assert.Equal(new byte[] { 0, 64, 191, 255 }, Row(bitmap, 0));
            }
            // Shrinking averages every source pixel: a 1-pixel checkerboard becomes flat grey.
            foreach (Bitmap.GeResizeMethod method in new[] { Bitmap.GeResizeMethod.RESIZE_BICUBIC_FILTER, Bitmap.GeResizeMethod.RESIZE_OPTIMAL_QUALITY, Bitmap.GeResizeMethod.RESIZE_OPTIMAL_THUMBNAILS })
            {
                // Each 4x4 block of the 16x16 board holds eight white and eight black pixels, so a
                // shrink to 4x4 should give about 127.5 in every channel. The range 120 to 135
                // leaves room for each method's rounding.
                using (Bitmap board = Make(16, 16, (x, y) => ((x + y) & 1) == 0 ? new GeRGBA(255, 255, 255, 255) : new GeRGBA(0, 0, 0, 255)))
                {
                    Assert.True(board.Resize(4, 4, method));
                    Assert.InRange(board.Pixel(1, 2).Green(), 120, 135);
                }
            }
            // A zero width is refused, and Resize returns false.
            using (Bitmap bitmap = Make(2, 2, Coded))
                Assert.False(bitmap.Resize(0, 3, Bitmap.GeResizeMethod.RESIZE_BILINEAR_FILTER));
        }

        /// <summary>
        /// Collects the red channel of one row, which is enough for the resize pictures, since they
        /// vary only in red.
        /// </summary>
        private static byte[] Row(Bitmap bitmap, int y)
        {
            byte[] reds = new byte[bitmap.Width];
            for (int x = 0; x < bitmap.Width; x++)
                reds[x] = bitmap.Pixel(x, y).Red();
            return reds;
        }

        [Fact]
        public unsafe void HighDynamicRangeResizesWithoutClamping()
        {
            // At 128 bits per pixel each channel is a 32-bit float, so values above 1 can be
            // stored.
            using (Bitmap bitmap = new Bitmap())
            {
                Assert.True(bitmap.Create(Bitmap.GePixelFormat.PIXEL_FORMAT_RGBA_HDR, 128, 2, 1));
                bitmap.PixelHDR(0, 0, new GeRGBAHDR(0f, 0f, 0f, 1f));
                bitmap.PixelHDR(1, 0, new GeRGBAHDR(8f, 4f, 2f, 1f));
                // A bilinear resize from 2 to 4 pixels wide puts pixel 2 three quarters of the way
                // from 0 to 8, giving 6, and pixel 3 keeps 8. Neither value is clamped to 1.
                Assert.True(bitmap.Resize(4, 1, Bitmap.GeResizeMethod.RESIZE_BILINEAR_FILTER));
                Assert.Equal(6f, bitmap.PixelHDR(2, 0).Red(), 3);
                Assert.Equal(8f, bitmap.PixelHDR(3, 0).Red(), 3);
                // Read through the 8-bit accessor, the same red of 8 comes back as 255, the top of
                // the byte range.
                Assert.Equal(255, bitmap.Pixel(3, 0).Red());
            }
        }

        [Fact]
        public unsafe void ConvertWritesTheMasksAndChannelOrder()
        {
            // Two pixels of red 255, green 128, blue 0, all opaque. Each copy below is converted
            // from this same source.
            using (Bitmap bitmap = Make(2, 1, (x, y) => new GeRGBA(255, 128, 0, 255)))
            {
                using (Bitmap copy = new Bitmap(bitmap))
                {
                    // R5G6B5: red 31, green 32, blue 0.
                    Assert.True(copy.Convert(Bitmap.GeConversionQuality.QUALITY_HIGH, Bitmap.GePixelFormat.PIXEL_FORMAT_RGBA, 16, 0xf800, 0x07e0, 0x001f, 0));
                    // Two pixels at 16 bits take 4 bytes. In the expected word, red 255 in 5 bits
                    // is 31 at bit 11, green 128 in 6 bits is 32 at bit 5, and blue is 0.
                    Assert.Equal(4, copy.NumPixelBytes);
                    Assert.Equal((31 << 11) | (32 << 5), *(ushort*)copy.Pixels());
                }
                using (Bitmap copy = new Bitmap(bitmap))
                {
                    // 24 bits with red in the first byte.
                    Assert.True(copy.Convert(Bitmap.GeConversionQuality.QUALITY_HIGH, Bitmap.GePixelFormat.PIXEL_FORMAT_RGBA, 24, 0x0000ff, 0x00ff00, 0xff0000, 0));
                    // With the red mask on the lowest byte, each 3-byte pixel reads red, green,
                    // blue in memory, and the alpha is dropped.
                    Assert.Equal(new byte[] { 255, 128, 0, 255, 128, 0 }, Bytes(copy.Pixels(), 6));
                }
                using (Bitmap copy = new Bitmap(bitmap))
                {
                    // Half floats in the order red, green, blue, alpha (masks are channel indices).
                    Assert.True(copy.Convert(Bitmap.GeConversionQuality.QUALITY_HIGH, Bitmap.GePixelFormat.PIXEL_FORMAT_RGBA_HDR, 64, 0, 1, 2, 3));
                    Assert.True(copy.IsHighDynamicRange);
                    // The buffer is read as 16-bit halves. 0x3C00 is 1.0 in IEEE half precision,
                    // which is red 255 scaled to 1, and index 2, blue, is 0.
                    ushort* halves = (ushort*)copy.Pixels();
                    Assert.Equal(0x3C00, halves[0]);
                    Assert.Equal(0, halves[2]);
                    // Green 128 becomes 128/255 as a float.
                    Assert.Equal(128f / 255f, copy.PixelHDR(1, 0).Green(), 3);
                    // Converting back to 32-bit RGBA must give the original pixel again, so the
                    // half-float round trip loses nothing for these values.
                    Assert.True(copy.Convert(Bitmap.GeConversionQuality.QUALITY_HIGH, Bitmap.GePixelFormat.PIXEL_FORMAT_RGBA, 32));
                    Assert.True(copy.Pixel(1, 0) == bitmap.Pixel(1, 0));
                }
            }
        }

        /// <summary>
        /// Copies count bytes from unmanaged pixel memory into an array so that Assert.Equal can
        /// compare them. The caller must keep count within the buffer.
        /// </summary>
        private static unsafe byte[] Bytes(byte* pixels, int count)
        {
            byte[] bytes = new byte[count];
            for (int i = 0; i < count; i++)
                bytes[i] = pixels[i];
            return bytes;
        }

        /// <summary>
        /// The byte counts follow from the block layout. 8x8 pixels make four 4x4 blocks, at 8
        /// bytes a block for DXT1 (32 bytes) and 16 bytes for DXT3 and DXT5 (64 bytes).
        /// </summary>
        [Theory]
        [InlineData(Bitmap.GePixelFormat.PIXEL_FORMAT_DXT1, 32)]
        [InlineData(Bitmap.GePixelFormat.PIXEL_FORMAT_DXT3, 64)]
        [InlineData(Bitmap.GePixelFormat.PIXEL_FORMAT_DXT5, 64)]
        public void DxtCompressesAndDecompresses(Bitmap.GePixelFormat format, int bytes)
        {
            // Two colours a block that 5:6:5 holds exactly; the right half a quarter opaque
            // (DXT1: transparent).
            Func<int, int, GeRGBA> colour = (x, y) => new GeRGBA(y < 4 ? 255 : 0, x % 2 == 0 ? 0 : 255, 0, x < 4 ? 255 : 68);
            // Alpha 68 on the right half is 4 times 17, one of the levels that DXT3's 4-bit alpha
            // holds exactly.
            using (Bitmap bitmap = Make(8, 8, colour))
            {
                Assert.True(bitmap.Convert(Bitmap.GeConversionQuality.QUALITY_HIGH, format));
                Assert.True(bitmap.IsCompressed);
                Assert.Equal(bytes, bitmap.NumPixelBytes);
                // Decompressing to 32-bit RGBA lets every pixel be compared with the colour it was
                // drawn with.
                Assert.True(bitmap.Convert(Bitmap.GeConversionQuality.QUALITY_HIGH, Bitmap.GePixelFormat.PIXEL_FORMAT_RGBA, 32));
                for (int y = 0; y < 8; y++)
                {
                    for (int x = 0; x < 8; x++)
                    {
                        GeRGBA expected = colour(x, y), got = bitmap.Pixel(x, y);
                        // DXT1 keeps no partial alpha, so on the right half, drawn at alpha 68,
                        // only the alpha of 0 is checked. Every other pixel must match exactly.
                        if (format == Bitmap.GePixelFormat.PIXEL_FORMAT_DXT1 && x >= 4)
                        {
                            Assert.Equal(0, got.Alpha());
                            continue;
                        }
                        Assert.True(expected == got, format + " pixel " + x + "," + y + " alpha " + got.Alpha());
                    }
                }
            }
        }

        [Fact]
        public void HistogramGivesFractionsOfPixels()
        {
            // Red 0, 0, 0, 255 on grey 0; RGB counts each channel.
            using (Bitmap bitmap = Make(4, 1, (x, y) => new GeRGBA(x == 3 ? 255 : 0, 0, 0, 255)))
            {
                // There are four bins over 0..255. In red the three zeros fall in bin 0 and the
                // single 255 in bin 3, each bin holding a fraction of the 4 pixels.
                float[] bins = new float[4];
                Assert.True(bitmap.Histogram(bins, true, Bitmap.GeColourAttribute.ATTRIBUTE_RED));
                Assert.Equal(new[] { 0.75f, 0f, 0f, 0.25f }, bins);
                // The RGB histogram counts 4 pixels times 3 channels, 12 values. Eleven are 0 and
                // one is 255, so bins 0 and 3 hold 11/12 and 1/12.
                Assert.True(bitmap.Histogram(bins, true, Bitmap.GeColourAttribute.ATTRIBUTE_RED_GREEN_BLUE));
                Assert.Equal(11f / 12f, bins[0], 5);
                Assert.Equal(1f / 12f, bins[3], 5);
                // The area (2, 0, 2, 1) holds only the black pixel and the pure red one. With the
                // four bins still in use, black lands in bin 0 and red in bin 1, the quarter from
                // 64 to 127, so red's luminance lies in that range.
                Assert.True(bitmap.Histogram(bins, true, Bitmap.GeColourAttribute.ATTRIBUTE_LUMINANCE, 2, 0, 2, 1));
                Assert.Equal(0.5f, bins[0], 5);
                Assert.Equal(0.5f, bins[1], 5);
                // An area outside the 4x1 picture makes Histogram return false.
                Assert.False(bitmap.Histogram(bins, true, Bitmap.GeColourAttribute.ATTRIBUTE_RED, 9, 9, 2, 2));
            }
            // Not accurate: a million pixels are sampled on every other row and column.
            using (Bitmap big = Make(1024, 1024, (x, y) => new GeRGBA(x < 256 ? 255 : 0, 0, 0, 255)))
            {
                // Two bins split 0..255 at the middle. The red quarter, x < 256 of 1024 columns,
                // is expected in bin 1 at about 0.25, within two decimal places despite the
                // sampling.
                float[] bins = new float[2];
                Assert.True(big.Histogram(bins, false, Bitmap.GeColourAttribute.ATTRIBUTE_RED));
                Assert.Equal(0.25f, bins[1], 2);
            }
        }

        [Fact]
        public void HistogramIsDrawnAsBarsFromTheBottom()
        {
            using (Bitmap bitmap = new Bitmap())
            {
                // The target is 2 wide and 4 high: one column per bin, with the bar height taken
                // from the bin value.
                Assert.True(bitmap.Create(Bitmap.GePixelFormat.PIXEL_FORMAT_RGBA, 32, 2, 4));
                // The 0.2 bar fills only the bottom row of column 0 with opaque white and leaves
                // the row above it transparent. The 0.8 bar reaches the top row of column 1.
                Assert.True(bitmap.FromHistogram(new[] { 0.2f, 0.8f }));
                Assert.Equal(0, bitmap.Pixel(0, 2).Alpha());
                Assert.True(bitmap.Pixel(0, 3) == new GeRGBA(255, 255, 255, 255));
                Assert.Equal(255, bitmap.Pixel(1, 0).Alpha());
            }
        }

        [Fact]
        public void CancelStopsLongOperationsUntilReset()
        {
            using (Bitmap bitmap = Make(8, 8, Coded))
            {
                // Cancel sets a flag on this bitmap that each following long operation checks.
                // Each one returns false, and the width and a sample pixel show that nothing was
                // changed.
                bitmap.Cancel();
                Assert.False(bitmap.Resize(4, 4, Bitmap.GeResizeMethod.RESIZE_BILINEAR_FILTER));
                Assert.False(bitmap.Convert(Bitmap.GeConversionQuality.QUALITY_HIGH, Bitmap.GePixelFormat.PIXEL_FORMAT_RGBA_HDR));
                Assert.False(bitmap.RotateClockwise());
                Assert.False(bitmap.Histogram(new float[4], true, Bitmap.GeColourAttribute.ATTRIBUTE_RED));
                Assert.Equal(8, bitmap.Width);
                AssertCoded(bitmap, 3, 5, 3, 5);
                // The flag stays set until ResetCancelled clears it, and only then does the same
                // resize work.
                bitmap.ResetCancelled();
                Assert.True(bitmap.Resize(4, 4, Bitmap.GeResizeMethod.RESIZE_BILINEAR_FILTER));
                Assert.Equal(4, bitmap.Width);
            }
        }

        [Fact]
        public void CopiesAreDeepAndDestroyEmpties()
        {
            // Constructing from another bitmap copies the pixels, so a write to the copy leaves
            // the original's pixel (1,1) as drawn.
            using (Bitmap bitmap = Make(2, 2, Coded))
            using (Bitmap copy = new Bitmap(bitmap))
            {
                copy.Pixel(1, 1, new GeRGBA(1, 2, 3, 4));
                AssertCoded(bitmap, 1, 1, 1, 1);
                // After Destroy the bitmap is invalid and refuses to convert. The copy keeps its
                // own pixels, including its edit.
                bitmap.Destroy();
                Assert.False(bitmap.IsValid);
                Assert.False(bitmap.Convert(Bitmap.GeConversionQuality.QUALITY_HIGH, Bitmap.GePixelFormat.PIXEL_FORMAT_RGBA_HDR));
                Assert.True(copy.Pixel(1, 1) == new GeRGBA(1, 2, 3, 4));
            }
        }

        [Fact]
        public void PreviewCopiesIntoADrawingBitmapTinted()
        {
            // A new 4x4 System.Drawing ARGB bitmap is all zero, so pixels that Preview does not
            // write read back as 0.
            using (Bitmap bitmap = Make(3, 2, Coded))
            using (System.Drawing.Bitmap picture = new System.Drawing.Bitmap(4, 4, System.Drawing.Imaging.PixelFormat.Format32bppArgb))
            {
                // Preview copies the 2x2 source area at (1,0) to the target at (2,1) and returns
                // the target it was given. Target (3,1) is source (2,0): Coded red 20, green 0,
                // blue 7.
                Assert.Same(picture, bitmap.Preview(1, 0, 2, 2, picture, 2, 1));
                Assert.Equal(System.Drawing.Color.FromArgb(255, 20, 0, 7).ToArgb(), picture.GetPixel(3, 1).ToArgb());
                Assert.Equal(0, picture.GetPixel(1, 1).ToArgb());
                // Half-strength green tint: red and blue go, green halves.
                bitmap.Preview(0, 0, 3, 2, picture, 0, 0, unchecked((int)0xFF008000));
                // With the tint, target (2,1) shows source (2,1), which is red 20, green 10, blue
                // 7. Red and blue drop to 0, and green 10 halves to 5.
                Assert.Equal(System.Drawing.Color.FromArgb(255, 0, 5, 0).ToArgb(), picture.GetPixel(2, 1).ToArgb());
                // A destination offset of 9,9 lies outside the 4x4 target, so Preview returns
                // null.
                Assert.Null(bitmap.Preview(0, 0, 3, 2, picture, 9, 9));
            }
        }

        [Fact]
        public void EqualiserCurveIsDrawnJoinedUp()
        {
            using (Bitmap bitmap = new Bitmap())
            {
                // On the 5x5 target, x runs 0..4 across the curve and y runs from 4 at the bottom
                // to 0 at the top.
                Assert.True(bitmap.Create(Bitmap.GePixelFormat.PIXEL_FORMAT_RGBA, 32, 5, 5));
                GeRGBA black = new GeRGBA(0, 0, 0, 255);
                // Flat at 0 up to the middle, then straight up to 1.
                Assert.True(bitmap.FromEqualiser(new[] { 0f, 0.5f, 1f }, new[] { 0f, 0f, 1f }, black));
                // The flat part at 0 covers the bottom row from x 0 to 2, which is 0.5 of 4. The
                // rise to (4,0) climbs four rows in two columns, so column 3 needs both rows 2 and
                // 3 for the line to have no gap. Pixels off the curve, like (0,0), stay
                // transparent.
                Assert.True(bitmap.Pixel(0, 4) == black);
                Assert.True(bitmap.Pixel(2, 4) == black);
                Assert.True(bitmap.Pixel(3, 2) == black);
                Assert.True(bitmap.Pixel(3, 3) == black);
                Assert.True(bitmap.Pixel(4, 0) == black);
                Assert.Equal(0, bitmap.Pixel(0, 0).Alpha());
            }
        }
    }
}
