/*
 * Checks libimage's pixel adjustments on tiny bitmaps whose expected results can be worked out by
 * hand. Bitmaps come from LibImageCoreTests.Make for 8-bit RGBA, or from MakeHDR for
 * floating-point pixels. Each test runs one or more GeBitmap calls, asserts that they return true,
 * and reads pixels back through Pixel, Reds or Snapshot. Near allows a one-level rounding
 * difference where the expected value is a computed fraction. Seeded effects are compared run
 * against run by whole-bitmap snapshots.
 */
using System;
using libimage.Managed;
using Xunit;

namespace Alronor.Tests
{
    /// <summary>
    /// The adjustments the editing tools run, called through libimage.Managed.GeBitmap as 002
    /// calls them: a small bitmap with known pixels, the call, and the pixels checked against what
    /// the adjustment means.
    /// </summary>
    public class LibImageAdjustmentTests
    {
        /// <summary>
        /// Builds a floating-point RGBA bitmap at 128 bits per pixel (four 32-bit floats), grey in
        /// every colour channel with alpha 1. The single loop index i walks the rows, with x = i %
        /// width and y = i / width.
        /// </summary>
        private static GeBitmap MakeHDR(int width, int height, Func<int, int, float> grey)
        {
            GeBitmap bitmap = new GeBitmap();
            Assert.True(bitmap.Create(GeBitmap.GePixelFormat.PIXEL_FORMAT_RGBA_HDR, 128, width, height));
            for (int i = 0; i < width * height; i++)
                bitmap.PixelHDR(i % width, i / width, new GeRGBAHDR(grey(i % width, i / width), grey(i % width, i / width), grey(i % width, i / width), 1f));
            return bitmap;
        }

        private static GeRGBA Grey(int value) => new GeRGBA(value, value, value, 255);

        /// <summary>
        /// The range is inclusive: with the default tolerance, an expected 151 accepts 150 to 152.
        /// </summary>
        private static void Near(int expected, int actual, int tolerance = 1) => Assert.InRange(actual, expected - tolerance, expected + tolerance);

        private static int[] Rgb(GeRGBA c) => new int[] { c.Red(), c.Green(), c.Blue() };

        // The red of each pixel of the top row.
        private static int[] Reds(GeBitmap bitmap)
        {
            int[] reds = new int[bitmap.Width];
            for (int x = 0; x < reds.Length; x++)
                reds[x] = bitmap.Pixel(x, 0).Red();
            return reds;
        }

        private static uint[] Snapshot(GeBitmap bitmap)
        {
            uint[] pixels = new uint[bitmap.Width * bitmap.Height];
            for (int y = 0; y < bitmap.Height; y++)
                for (int x = 0; x < bitmap.Width; x++)
                {
                    GeRGBA c = bitmap.Pixel(x, y);
                    // Packs each pixel as ARGB in one uint, row by row, so whole bitmaps compare
                    // with a single Equal. p & 0xFF is blue and (p >> 16) & 0xFF is red.
                    pixels[y * bitmap.Width + x] = (uint)(c.Alpha() << 24 | c.Red() << 16 | c.Green() << 8 | c.Blue());
                }
            return pixels;
        }

        // Grey levels scattered around 128 by a fixed pattern.
        private static GeBitmap Noisy(int size) => LibImageCoreTests.Make(size, size, (x, y) => Grey(128 + ((x * 7 + y * 13) % 5 - 2) * 20));

        [Fact]
        public void InvertGreyScaleAndBalanceChangeEachChannelAsTheyMean()
        {
            using (GeBitmap bitmap = LibImageCoreTests.Make(2, 1, (x, y) => new GeRGBA(10, 200, 30, 255)))
            {
                Assert.True(bitmap.Invert());
                // Inverting subtracts each colour from 255, so 10, 200, 30 become 245, 55, 225,
                // while alpha stays 255.
                Assert.Equal(new[] { 245, 55, 225 }, Rgb(bitmap.Pixel(0, 0)));
                Assert.Equal(255, bitmap.Pixel(0, 0).Alpha());
            }
            using (GeBitmap bitmap = LibImageCoreTests.Make(2, 1, (x, y) => new GeRGBA(200, 100, 50, 255)))
            {
                Assert.True(bitmap.GreyScale());
                // Grey uses the luminance weights 0.299, 0.587 and 0.114: 59.8 + 58.7 + 5.7 =
                // 124.2, so 124 in all three channels.
                Assert.Equal(new[] { 124, 124, 124 }, Rgb(bitmap.Pixel(1, 0)));
            }
            using (GeBitmap bitmap = LibImageCoreTests.Make(2, 1, (x, y) => Grey(100)))
            {
                Assert.True(bitmap.RedGreenBlueBalance(0.5f, 0f, -0.5f));
                // Red at +0.5 raises 100 to 150, blue at −0.5 lowers it to 50, and green at 0
                // stays 100.
                Assert.Equal(new[] { 150, 100, 50 }, Rgb(bitmap.Pixel(0, 0)));
            }
        }

        [Fact]
        public void SepiaOfGreyKeepsLuminanceAndTintsWarm()
        {
            using (GeBitmap bitmap = LibImageCoreTests.Make(3, 1, (x, y) => Grey(new[] { 0, 128, 255 }[x])))
            {
                Assert.True(bitmap.Sepia(1f));
                GeRGBA mid = bitmap.Pixel(1, 0);
                Assert.True(mid.Red() > mid.Green() && mid.Green() > mid.Blue(), "mid-grey turns brown");
                // The tinted mid-grey's luminance, with the same weights as grey scale, must stay
                // within 1.5 of 128. Black keeps red at 0 and white keeps blue at 255.
                Assert.InRange(mid.Red() * 0.299f + mid.Green() * 0.587f + mid.Blue() * 0.114f, 126.5f, 129.5f);
                Assert.Equal(0, bitmap.Pixel(0, 0).Red());
                Assert.Equal(255, bitmap.Pixel(2, 0).Blue());
            }
        }

        [Fact]
        public void BrightnessIsAddedOrMultiplied()
        {
            using (GeBitmap bitmap = LibImageCoreTests.Make(2, 1, (x, y) => Grey(100)))
            {
                // true adds: 0.2 × 255 = 51 raises 100 to 151. The second call, with false,
                // multiplies: 151 × (1 − 0.5) = 75.5, about 76. Contrast 0 leaves both untouched.
                Assert.True(bitmap.BrightnessContrast(0.2f, true, 0f, true, 0.25f, 0.25f));
                Near(151, bitmap.Pixel(0, 0).Green());
                Assert.True(bitmap.BrightnessContrast(-0.5f, false, 0f, true, 0.25f, 0.25f));
                Near(76, bitmap.Pixel(0, 0).Green());
            }
        }

        [Fact]
        public void LocalContrastDeepensEdgesButLeavesFlatAreas()
        {
            // Left half 100, right half 150, 16 x 4: pixels by the edge move apart.
            using (GeBitmap bitmap = LibImageCoreTests.Make(16, 4, (x, y) => Grey(x < 8 ? 100 : 150)))
            {
                // Contrast 1 pushes apart the pixels either side of the edge at x 7 and 8, while x
                // 0, far from the edge, keeps exactly 100.
                Assert.True(bitmap.BrightnessContrast(0f, true, 1f, true, 0.25f, 0.25f));
                Assert.True(bitmap.Pixel(7, 1).Red() < 100);
                Assert.True(bitmap.Pixel(8, 1).Red() > 150);
                Assert.Equal(100, bitmap.Pixel(0, 1).Red());
            }
        }

        [Fact]
        public void GammaEncodesAnHDRBitmap()
        {
            using (GeBitmap bitmap = MakeHDR(2, 1, (x, y) => x == 0 ? 0.25f : 4f))
            {
                // Gamma 2 takes the square root of each value: 0.25 becomes 0.5 and 4 becomes 2,
                // so values above 1 survive in an HDR bitmap.
                Assert.True(bitmap.Gamma(2f, 0.25f));
                Assert.Equal(0.5f, bitmap.PixelHDR(0, 0).Red(), 4);
                Assert.Equal(2f, bitmap.PixelHDR(1, 0).Green(), 4);
            }
        }

        [Fact]
        public void HueTurnsAndSaturationScales()
        {
            using (GeBitmap bitmap = LibImageCoreTests.Make(1, 1, (x, y) => new GeRGBA(255, 0, 0, 255)))
            {
                // Two thirds of half the circle: red becomes green.
                Assert.True(bitmap.HueSaturation(2f / 3f, 0f));
                Assert.Equal(new[] { 0, 255, 0 }, Rgb(bitmap.Pixel(0, 0)));
                // Saturation −1 removes all colour. The expected white from pure green fits a
                // model that keeps the largest channel, 255, as the grey level.
                Assert.True(bitmap.HueSaturation(0f, -1f));
                Assert.Equal(new[] { 255, 255, 255 }, Rgb(bitmap.Pixel(0, 0)));
            }
        }

        [Fact]
        public void TemperatureWarmsAndPreservesWhiteByDefault()
        {
            Func<int, int, GeRGBA> greyAndWhite = (x, y) => Grey(x == 0 ? 128 : 255);
            using (GeBitmap bitmap = LibImageCoreTests.Make(2, 1, greyAndWhite))
            {
                // The two-argument overload the older colour form calls.
                Assert.True(bitmap.TemperatureSaturation(1f, 0f));
                GeRGBA grey = bitmap.Pixel(0, 0), white = bitmap.Pixel(1, 0);
                Assert.True(grey.Red() > grey.Green() && grey.Green() > grey.Blue(), "grey turns warm");
                // By default white keeps its full blue, so the warming does not tint it.
                Assert.Equal(255, white.Blue());
            }
            using (GeBitmap bitmap = LibImageCoreTests.Make(2, 1, greyAndWhite))
            {
                // A third argument of false turns off white preservation, so the cooled white
                // loses red.
                Assert.True(bitmap.TemperatureSaturation(-1f, 0f, false));
                Assert.True(bitmap.Pixel(0, 0).Blue() > bitmap.Pixel(0, 0).Red(), "grey turns cool");
                Assert.True(bitmap.Pixel(1, 0).Red() < 255, "white is not preserved");
            }
        }

        [Fact]
        public void StretchMapsTheInputRangeOntoTheOutputRangeAndCurvesTheChosenChannel()
        {
            using (GeBitmap bitmap = LibImageCoreTests.Make(4, 1, (x, y) => Grey(new[] { 60, 102, 128, 190 }[x])))
            {
                // Input 0.3..0.7 onto 0..1; below the range goes to black, above it to white.
                Assert.True(bitmap.Stretch(0.5f, 0.4f, 0.5f, 1f, GeBitmap.GeColourAttribute.ATTRIBUTE_BRIGHTNESS));
                // 0.3 × 255 = 76.5 and 0.7 × 255 = 178.5. 102 is 0.4, a quarter of the way into
                // the range, so it maps to 64; 128 is 0.502, so about 129. 60 and 190 lie outside
                // the range and go to 0 and 255.
                Assert.Equal(new[] { 0, 64, 129, 255 }, Reds(bitmap));
            }
            // With curve points the curve is applied to the attribute chosen, here red only.
            using (GeBitmap bitmap = LibImageCoreTests.Make(2, 1, (x, y) => new GeRGBA(64, 64, 64, 255)))
            {
                // Input and output centre 0.5 with width 1 leave the levels alone. The two curve
                // points map 0 to 1 and 1 to 0, inverting red only: 255 − 64 = 191.
                Assert.True(bitmap.StretchEqualise(0.5f, 1f, 0.5f, 1f, GeBitmap.GeColourAttribute.ATTRIBUTE_BRIGHTNESS,
                    new[] { 0f, 1f }, new[] { 1f, 0f }, GeBitmap.GeColourAttribute.ATTRIBUTE_RED, false, 1f));
                Assert.Equal(new[] { 191, 64, 64 }, Rgb(bitmap.Pixel(0, 0)));
            }
        }

        [Fact]
        public void EqualiseSpreadsANarrowHistogram()
        {
            // Sixteen levels from 110 to 140 in steps of 2, all within a narrow band.
            using (GeBitmap bitmap = LibImageCoreTests.Make(4, 4, (x, y) => Grey(110 + (x + y * 4) * 2)))
            {
                Assert.True(bitmap.EqualiseBrightness(GeBitmap.GeColourAttribute.ATTRIBUTE_LUMINANCE));
                Assert.True(bitmap.Pixel(0, 0).Red() < 20, "darkest goes near black");
                Near(255, bitmap.Pixel(3, 3).Red());
                for (int i = 1; i < 16; i++)
                    Assert.True(bitmap.Pixel(i % 4, i / 4).Red() > bitmap.Pixel((i - 1) % 4, (i - 1) / 4).Red(), "order is kept");
            }
        }

        [Fact]
        public void SmoothSpreadsASpotAndEdgePreservationHoldsIt()
        {
            Func<int, int, GeRGBA> spot = (x, y) => Grey(x == 2 && y == 2 ? 255 : 0);
            using (GeBitmap bitmap = LibImageCoreTests.Make(5, 5, spot))
            {
                Assert.True(bitmap.Smooth(1f, 0f));
                // The values fit a 3 × 3 kernel of 1, 2, 1 by 1, 2, 1 over 16: the centre keeps
                // 4/16 of 255, about 64; side neighbours get 2/16, about 32; corners get 1/16,
                // about 16.
                Near(64, bitmap.Pixel(2, 2).Red());
                Near(32, bitmap.Pixel(1, 2).Red());
                Near(16, bitmap.Pixel(1, 1).Red());
            }
            using (GeBitmap bitmap = LibImageCoreTests.Make(5, 5, spot))
            {
                // Edge preservation 1 leaves the lone bright spot almost untouched.
                Assert.True(bitmap.Smooth(1f, 1f));
                Assert.True(bitmap.Pixel(2, 2).Red() > 250);
            }
        }

        [Fact]
        public void AnAreaSmallerThanTheImageLeavesTheRestUntouched()
        {
            using (GeBitmap bitmap = Noisy(8))
            {
                uint[] before = Snapshot(bitmap);
                // The last four arguments give the area as x 2, y 3, width 4, height 2, that is
                // columns 2..5 and rows 3..4. The loop checks that every pixel outside that area
                // is unchanged, and (3, 3), inside it, must differ.
                Assert.True(bitmap.Smooth(1f, 0f, 2, 3, 4, 2));
                uint[] after = Snapshot(bitmap);
                for (int i = 0; i < 64; i++)
                    if (i % 8 < 2 || i % 8 >= 6 || i / 8 < 3 || i / 8 >= 5)
                        Assert.Equal(before[i], after[i]);
                Assert.NotEqual(before[3 * 8 + 3], after[3 * 8 + 3]);
            }
        }

        [Fact]
        public void ACancelledBitmapFailsAndIsLeftAlone()
        {
            using (GeBitmap bitmap = Noisy(6))
            {
                uint[] before = Snapshot(bitmap);
                // After Cancel, each operation returns false and leaves the pixels as they were;
                // ResetCancelled lets work run again.
                bitmap.Cancel();
                Assert.False(bitmap.Invert());
                Assert.False(bitmap.ReduceNoiseIntelligently(1f, 2f, 0.9f, 40f, 0.15f, 1));
                Assert.Equal(before, Snapshot(bitmap));
                bitmap.ResetCancelled();
                Assert.True(bitmap.Invert());
            }
        }

        private static double Variance(GeBitmap bitmap)
        {
            uint[] pixels = Snapshot(bitmap);
            double mean = 0;
            // Population variance of the blue channel, which equals every channel in these grey
            // images: the mean first, then the mean squared distance from it.
            foreach (uint p in pixels) mean += (p & 0xFF) / (double)pixels.Length;
            double sum = 0;
            foreach (uint p in pixels) sum += ((p & 0xFF) - mean) * ((p & 0xFF) - mean);
            return sum / pixels.Length;
        }

        [Fact]
        public void NoiseReductionRemovesSpecksAndNoiseButKeepsAStrongEdge()
        {
            using (GeBitmap bitmap = LibImageCoreTests.Make(5, 5, (x, y) => Grey(x == 2 && y == 2 ? 255 : 100)))
            {
                Assert.True(bitmap.ReduceNoise(1f, 1));
                // A single 255 speck among 100s is put back to exactly 100.
                Assert.Equal(100, bitmap.Pixel(2, 2).Red());
            }
            using (GeBitmap bitmap = Noisy(12))
            {
                double before = Variance(bitmap);
                Assert.True(bitmap.ReduceNoiseIntelligently(5f, 5f, 0f, 50f, 0.5f, 2));
                // The scattered 88..168 levels must lose more than three quarters of their
                // variance.
                Assert.True(Variance(bitmap) < before / 4);
            }
            using (GeBitmap bitmap = LibImageCoreTests.Make(12, 4, (x, y) => Grey(x < 6 ? 0 : 255)))
            {
                // A black-and-white edge at x 6 must stay sharp: the pixels either side stay
                // within 10 of 0 and of 255.
                Assert.True(bitmap.ReduceNoiseIntelligently(5f, 5f, 2f, 0f, 0.5f, 2));
                Assert.True(bitmap.Pixel(5, 1).Red() < 10 && bitmap.Pixel(6, 1).Red() > 245);
            }
        }

        [Fact]
        public void FilmGrainIsSeededOnlyDarkensWhenLightenIsZeroAndFadesAtTheEdges()
        {
            Func<uint, GeBitmap.GeNoiseType, uint[]> grain = (seed, type) =>
            {
                using (GeBitmap bitmap = LibImageCoreTests.Make(16, 16, (x, y) => Grey(128)))
                {
                    // Strength 0.8 with lighten 0 and edge fading 0, so the grain only darkens and
                    // applies evenly. The lambda returns one snapshot per seed and type.
                    Assert.True(bitmap.AddNoise(0.8f, 0f, 1f / 16f, seed, type, 0f));
                    return Snapshot(bitmap);
                }
            };
            foreach (GeBitmap.GeNoiseType type in new[] { GeBitmap.GeNoiseType.NOISE_1800_TO_1950, GeBitmap.GeNoiseType.NOISE_1960_TO_1980 })
            {
                uint[] first = grain(7, type);
                Assert.Equal(first, grain(7, type));
                Assert.NotEqual(first, grain(8, type));
                // The same seed gives identical grain and another seed differs. No pixel rises
                // above its starting 128, and some drop below 120.
                Assert.All(first, p => Assert.True((p & 0xFF) <= 128));
                Assert.Contains(first, p => (p & 0xFF) < 120);
            }
            // The old style is grey grain, the later one coloured.
            Assert.All(grain(7, GeBitmap.GeNoiseType.NOISE_1800_TO_1950), p => Assert.Equal(p & 0xFF, (p >> 16) & 0xFF));
            Assert.Contains(grain(7, GeBitmap.GeNoiseType.NOISE_1960_TO_1980), p => (p & 0xFF) != ((p >> 16) & 0xFF));
            // Edge fading darkens the corners, not the centre.
            using (GeBitmap bitmap = LibImageCoreTests.Make(16, 16, (x, y) => Grey(200)))
            {
                // Grain strength 0 with fading 1 isolates the edge fade: the centre (8, 8) keeps
                // 200, while the corner (0, 0) falls below 100.
                Assert.True(bitmap.AddNoise(0f, 0f, 1f / 16f, 1, GeBitmap.GeNoiseType.NOISE_1800_TO_1950, 1f));
                Assert.Equal(200, bitmap.Pixel(8, 8).Red());
                Assert.True(bitmap.Pixel(0, 0).Red() < 100);
            }
        }

        [Fact]
        public void PaperTextureIsSeeded()
        {
            Func<uint, uint[]> paper = seed =>
            {
                using (GeBitmap bitmap = LibImageCoreTests.Make(16, 16, (x, y) => Grey(128)))
                {
                    Assert.True(bitmap.PaperTexturise(1f, 1f, seed));
                    return Snapshot(bitmap);
                }
            };
            uint[] first = paper(3);
            // Seed 3 twice gives the same texture and seed 4 gives another; the texture moves at
            // least one pixel off 128.
            Assert.Equal(first, paper(3));
            Assert.NotEqual(first, paper(4));
            Assert.Contains(first, p => (p & 0xFF) != 128);
        }

        [Fact]
        public void ExposureToneMapsHDRIntoThirtyTwoBits()
        {
            // Every exposure method must turn the HDR ramp 0, 0.5, 2, 8 into a 32-bit non-HDR
            // bitmap, keeping the order and bringing the brightest near 255.
            foreach (GeBitmap.GeExposureMethod method in Enum.GetValues(typeof(GeBitmap.GeExposureMethod)))
            {
                using (GeBitmap bitmap = MakeHDR(4, 1, (x, y) => new[] { 0f, 0.5f, 2f, 8f }[x]))
                {
                    Assert.True(bitmap.Expose(method, 0f, 0f, 0f, 0f, true, GeBitmap.GePixelFormat.PIXEL_FORMAT_RGBA, 32, 0xff0000, 0xff00, 0xff, 0xff000000));
                    Assert.False(bitmap.IsHighDynamicRange);
                    Assert.Equal(32, bitmap.BitsPerPixel);
                    int[] reds = Reds(bitmap);
                    Assert.True(reds[0] < reds[1] && reds[1] < reds[2] && reds[2] < reds[3], method + " keeps the order");
                    Near(255, reds[3]);
                }
            }
            // CLAMP with an exposure point: the window point - range .. point of the brightest
            // value becomes 0..255; no format given still gives 32-bit ARGB.
            using (GeBitmap bitmap = MakeHDR(4, 1, (x, y) => new[] { 0f, 2f, 4f, 8f }[x]))
            {
                // Worked through with a brightest value of 8: the point is 0.75 × 8 = 6 and the
                // range 0.5 × 8 = 4, so the window is 2..6. 0 and 2 map to 0, 4 to half (128), and
                // 8 clamps to 255.
                Assert.True(bitmap.Expose(GeBitmap.GeExposureMethod.EXPOSURE_CLAMP, 0.5f, 0.75f, 0f, 0f, true));
                Assert.Equal(GeBitmap.GePixelFormat.PIXEL_FORMAT_RGBA, bitmap.PixelFormat());
                Assert.Equal(32, bitmap.BitsPerPixel);
                Assert.Equal(new[] { 0, 0, 128, 255 }, Reds(bitmap));
            }
        }

        [Fact]
        public void MergeBackgroundReplacesTheKeyColour()
        {
            using (GeBitmap bitmap = LibImageCoreTests.Make(4, 2, (x, y) => x < 2 ? new GeRGBA(0, 255, 0, 255) : new GeRGBA(255, 0, 0, 255)))
            using (GeBitmap background = LibImageCoreTests.Make(2, 1, (x, y) => new GeRGBA(0, 0, 255, 255)))
            {
                GeRGBAHDR green = new GeRGBAHDR(0f, 1f, 0f, 1f);
                // Green within the tolerances is replaced by the background's blue, while the red
                // pixels stay as they were.
                Assert.True(bitmap.MergeBackground(background, green, 0.05f, 0.25f, 0.04f, 0.2f, 0.04f, 0.2f));
                Assert.Equal(new[] { 0, 0, 255 }, Rgb(bitmap.Pixel(0, 1)));
                Assert.Equal(new[] { 255, 0, 0 }, Rgb(bitmap.Pixel(3, 1)));
            }
        }

        [Fact]
        public void ResizeWithAFilterFlagChangesTheSize()
        {
            using (GeBitmap bitmap = LibImageCoreTests.Make(4, 2, (x, y) => Grey(x < 2 ? 0 : 200)))
            {
                // Down from 4 × 2 to 2 × 2; the left half's 0 and the right half's 200 stay
                // unmixed in the two columns.
                Assert.True(bitmap.Resize(2, 2, false));
                Assert.Equal(2, bitmap.Width);
                Assert.Equal(new[] { 0, 200 }, Reds(bitmap));
            }
        }

        [Fact]
        public void CopyBlurAndAlphaHelpersDoTheirPlainJob()
        {
            using (GeBitmap target = LibImageCoreTests.Make(4, 4, (x, y) => Grey(0)))
            using (GeBitmap source = LibImageCoreTests.Make(2, 2, (x, y) => new GeRGBA(10 * (x + 1), 20 * (y + 1), 30, 255)))
            {
                // The source's top-left goes at (3, 2), so only its left column falls inside the
                // 4-wide target. (3, 2) gets red 10 and (3, 3) gets green 40, while (2, 2) is not
                // written.
                Assert.True(target.Copy(source, 3, 2, -1, -1, -1, -1));
                Assert.Equal(10, target.Pixel(3, 2).Red());
                Assert.Equal(40, target.Pixel(3, 3).Green());
                Assert.Equal(0, target.Pixel(2, 2).Red());
            }
            using (GeBitmap bitmap = LibImageCoreTests.Make(3, 1, (x, y) => Grey(x == 1 ? 240 : 0)))
            {
                // A box of width 3: 240 / 3 = 80 at the centre, and the end pixels also reach 80.
                Assert.True(bitmap.Blur(3, 1, true));
                Assert.Equal(new[] { 80, 80, 80 }, Reds(bitmap));
            }
            using (GeBitmap bitmap = LibImageCoreTests.Make(1, 1, (x, y) => new GeRGBA(200, 100, 50, 128)))
            {
                Assert.True(bitmap.LuminanceToAlpha());
                // Alpha becomes the luminance of 200, 100, 50, which is 124.2. Multiplying colour
                // by that alpha gives 200 × 124 / 255 ≈ 97.
                Near(124, bitmap.Pixel(0, 0).Alpha());
                Assert.True(bitmap.MultiplyColourByAlpha(1f));
                Near(97, bitmap.Pixel(0, 0).Red());
            }
        }

        [Fact]
        public void NormalMapPointsUpOnFlatGroundAndLeansOnASlope()
        {
            using (GeBitmap bitmap = LibImageCoreTests.Make(4, 4, (x, y) => Grey(x * 60)))
            {
                // A ramp rising 60 per column to the right. The normal's x leans below 128, y
                // stays level at 128, and alpha keeps the column's height of 60.
                Assert.True(bitmap.NormalMap(4f, false, true));
                GeRGBA c = bitmap.Pixel(1, 1);
                Assert.True(c.Red() < 128, "rising to the right leans left");
                Near(128, c.Green());
                Near(60, c.Alpha());
            }
            using (GeBitmap bitmap = LibImageCoreTests.Make(2, 2, (x, y) => Grey(90)))
            {
                Assert.True(bitmap.NormalMap(4f, false, false));
                // Flat ground points straight up: 128, 128, 255.
                Assert.Equal(new[] { 128, 128, 255 }, Rgb(bitmap.Pixel(0, 0)));
            }
        }

        [Fact]
        public void ExpandAndContractAddAndRemoveBorders()
        {
            using (GeBitmap bitmap = LibImageCoreTests.Make(2, 2, (x, y) => Grey(200)))
            {
                // One column on each side and two rows at top and bottom turn 2 × 2 into 4 × 6.
                // The new border pixels are transparent, and the old top-left moves to (1, 2).
                Assert.True(bitmap.Expand(1, 2));
                Assert.Equal(4, bitmap.Width);
                Assert.Equal(6, bitmap.Height);
                Assert.Equal(0, bitmap.Pixel(0, 0).Alpha());
                Assert.Equal(200, bitmap.Pixel(1, 2).Red());
                Assert.True(bitmap.Contract(1, 2));
                Assert.Equal(2, bitmap.Width);
                // 0xFFC8C8C8 is opaque grey 200 in the packed snapshot, so contracting gives back
                // the original pixels.
                Assert.Equal(new uint[] { 0xFFC8C8C8, 0xFFC8C8C8, 0xFFC8C8C8, 0xFFC8C8C8 }, Snapshot(bitmap));
                // Removing one column from each side of a width of 2 would leave none, and the
                // call returns false.
                Assert.False(bitmap.Contract(1, 0));
            }
        }
    }
}
