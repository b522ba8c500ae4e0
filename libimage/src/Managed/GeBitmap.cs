/*
 * Wraps a native image object in a managed class: each instance holds a pointer to the native
 * bitmap and a flag saying whether it owns that object, and most methods pass the pointer and
 * their arguments to a Module1 function, casting managed enums to the native ones by value. The
 * simple properties make no native call; they read or write fixed byte offsets in the native
 * object, so those offsets must match the native layout. Strings go across as temporary UTF-16
 * copies that are freed right after each call, and float arrays are copied into Module1.Allocate
 * buffers. Ownership decides disposal: objects made or cloned here are deleted, and borrowed
 * pointers are left alone. A nested settings class uses the same pattern for raw development
 * options.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace libimage.Managed {
    public partial class GeBitmap : IDisposable {

        /// <summary>
        /// The native bitmap that every call works on. ReleaseNative sets it to null only for an
        /// owned object, and most members read through it with no null check, so a disposed wrapper
        /// must not be used again.
        /// </summary>
        private unsafe libimage.GeBitmap *m_pParent;
        /// <summary>
        /// True when this wrapper made the native object and must delete it. False for a pointer
        /// handed in by the caller, which the caller must still free. ReleaseNative sets it to
        /// false after the first release.
        /// </summary>
        private bool m_Managed;

        /// <summary>
        /// Takes ownership of the object Module1.Clone returns for rhs's native bitmap, so Dispose
        /// deletes that object. rhs's pointer is only passed as the source, and rhs must not be
        /// null.
        /// </summary>
        public unsafe GeBitmap(GeBitmap rhs) {
            libimage.GeBitmap *source = rhs.m_pParent;
            m_pParent = Module1.Clone(source);
            m_Managed = true;
        }

        /// <summary>
        /// Borrows an existing native bitmap without owning it: Dispose leaves it alive, so the
        /// caller must keep it valid while this wrapper is used and free it afterwards.
        /// </summary>
        public unsafe GeBitmap(libimage.GeBitmap *pParent) {
            m_pParent = pParent;
            m_Managed = false;
        }

        public unsafe GeBitmap() {
            // A new empty native object, owned by this wrapper.
            m_pParent = Module1.NewBitmap();
            m_Managed = true;
        }

        /// <summary>
        /// Starts from the owned empty object that the parameterless constructor makes, then loads
        /// the file into it. Load's bool result is not kept, so the constructor gives no sign of
        /// whether loading worked.
        /// </summary>
        public GeBitmap(string fileName) : this() {
            Load(fileName);
        }

        public unsafe GeBitmap(string name, byte[] data, int length) : this() {
            // Decodes an image file held in memory; name gives its type by its extension.
            IntPtr namePtr = Marshal.StringToHGlobalUni(name);
            fixed(byte *pData = data) {
                Module1.LoadMemory(m_pParent, (char *)namePtr.ToPointer(), pData, length);
            }
            Marshal.FreeHGlobal(namePtr);
        }

        /// <summary>
        /// Copies rhs through the cloning constructor, then resizes only the copy it owns, so rhs
        /// is read and not changed here.
        /// </summary>
        public GeBitmap(GeBitmap rhs, int width, int height, GeResizeMethod method) : this(rhs) {
            Resize(width, height, method);
        }

        // IDisposable.
        private void DisposeFromFinaliser() {
            // Calls Dispose(), which leads to Dispose(true) and ReleaseNative; Dispose(false) is
            // the only caller.
            Dispose();
        }

        private unsafe void ReleaseNative() {
            // Frees the native object only when this wrapper made it. The pointer is cleared, so a
            // second call frees nothing.
            if(m_Managed) {
                libimage.GeBitmap *parent = m_pParent;
                if(parent != null) {
                    Module1.delete(parent);
                    m_pParent = null;
                }
            }
            // Set to false even for a borrowed object, so after Dispose this wrapper never frees
            // anything. For a borrowed object the pointer itself is left as it was.
            m_Managed = false;
        }

        /// <summary>
        /// Both Create overloads pass true as the last native argument; this one also passes the
        /// caller's four masks.
        /// </summary>
        public unsafe bool Create(GePixelFormat format, int bitsPerPixel, int width, int height, uint redMask, uint greenMask, uint blueMask, uint alphaMask) {
            return Module1.Create(m_pParent, (libimage.GeBitmap.GePixelFormat)format, bitsPerPixel, width, height, redMask, greenMask, blueMask, alphaMask, true);
        }

        /// <summary>
        /// Passes uint.MaxValue for all four masks, the same value the shorter Convert and Expose
        /// overloads use for each value they leave out.
        /// </summary>
        public unsafe bool Create(GePixelFormat format, int bitsPerPixel, int width, int height) {
            return Module1.Create(m_pParent, (libimage.GeBitmap.GePixelFormat)format, bitsPerPixel, width, height, uint.MaxValue, uint.MaxValue, uint.MaxValue, uint.MaxValue, true);
        }

        /// <summary>
        /// Works on the native object through the same pointer. The wrapper, its pointer and its
        /// ownership stay as they are, unlike with Dispose.
        /// </summary>
        public unsafe void Destroy() {
            Module1.Destroy(m_pParent);
        }

        /// <summary>
        /// The path is copied to a null-terminated UTF-16 buffer in unmanaged memory and freed as
        /// soon as the native call returns, so the native side can use it only during the call. The
        /// false argument is the one LoadThumbnail sets to true.
        /// </summary>
        public unsafe bool Load(string fileName) {
            IntPtr fileNamePtr = Marshal.StringToHGlobalUni(fileName);
            char *pFileName = (char *)fileNamePtr.ToPointer();
            bool result = Module1.Load(m_pParent, pFileName, false);
            Marshal.FreeHGlobal(fileNamePtr);
            return result;
        }

        /// <summary>
        /// The same native call as Load, with the last argument true.
        /// </summary>
        public unsafe bool LoadThumbnail(string fileName) {
            IntPtr fileNamePtr = Marshal.StringToHGlobalUni(fileName);
            char *pFileName = (char *)fileNamePtr.ToPointer();
            bool result = Module1.Load(m_pParent, pFileName, true);
            Marshal.FreeHGlobal(fileNamePtr);
            return result;
        }

        /// <summary>
        /// All three Save overloads pass FILE_FORMAT_UNKNOWN, not a chosen format. They differ only
        /// in quality and the EXIF flag.
        /// </summary>
        public unsafe bool Save(string fileName, float quality, bool preserveEXIF) {
            IntPtr fileNamePtr = Marshal.StringToHGlobalUni(fileName);
            char *pFileName = (char *)fileNamePtr.ToPointer();
            bool result = Module1.Save(m_pParent, pFileName, quality, (libimage.GeBitmap.GeFileFormat)GeFileFormat.FILE_FORMAT_UNKNOWN, preserveEXIF);
            Marshal.FreeHGlobal(fileNamePtr);
            return result;
        }

        /// <summary>
        /// preserveEXIF defaults to true here.
        /// </summary>
        public unsafe bool Save(string fileName, float quality) {
            IntPtr fileNamePtr = Marshal.StringToHGlobalUni(fileName);
            char *pFileName = (char *)fileNamePtr.ToPointer();
            bool result = Module1.Save(m_pParent, pFileName, quality, (libimage.GeBitmap.GeFileFormat)GeFileFormat.FILE_FORMAT_UNKNOWN, true);
            Marshal.FreeHGlobal(fileNamePtr);
            return result;
        }

        /// <summary>
        /// Quality defaults to 1 and preserveEXIF to true.
        /// </summary>
        public unsafe bool Save(string fileName) {
            IntPtr fileNamePtr = Marshal.StringToHGlobalUni(fileName);
            char *pFileName = (char *)fileNamePtr.ToPointer();
            bool result = Module1.Save(m_pParent, pFileName, 1f, (libimage.GeBitmap.GeFileFormat)GeFileFormat.FILE_FORMAT_UNKNOWN, true);
            Marshal.FreeHGlobal(fileNamePtr);
            return result;
        }

        /// <summary>
        /// Same string handling as Save; degrees is passed on unchanged.
        /// </summary>
        public unsafe bool SaveOrientation(string fileName, int degrees) {
            IntPtr fileNamePtr = Marshal.StringToHGlobalUni(fileName);
            char *pFileName = (char *)fileNamePtr.ToPointer();
            bool result = Module1.SaveOrientation(m_pParent, pFileName, degrees);
            Marshal.FreeHGlobal(fileNamePtr);
            return result;
        }

        /// <summary>
        /// Read directly from the int at byte offset 68 of the native object, with no native call.
        /// BytesPerPixel reads the same field.
        /// </summary>
        public unsafe int BitsPerPixel {
            get {
                return *(int *)((nint)m_pParent + 68);
            }
        }

        /// <summary>
        /// The same field as BitsPerPixel shifted right by 3, so it counts whole bytes only: 32
        /// gives 4, 24 gives 3, and any value below 8 gives 0.
        /// </summary>
        public unsafe int BytesPerPixel {
            get {
                return *(int *)((nint)m_pParent + 68) >> 3;
            }
        }

        /// <summary>
        /// The int at offset 8; Height reads the next int, at 12.
        /// </summary>
        public unsafe int Width {
            get {
                return *(int *)((nint)m_pParent + 8);
            }
        }

        public unsafe int Height {
            get {
                return *(int *)((nint)m_pParent + 12);
            }
        }

        /// <summary>
        /// UsesAlpha, LoadedUsingAlpha and TransparentAlpha read the one-byte flags at offsets 76,
        /// 77 and 78, each true when non-zero.
        /// </summary>
        public unsafe bool UsesAlpha {
            get {
                return *(byte *)((nint)m_pParent + 76) != 0;
            }
        }

        public unsafe bool LoadedUsingAlpha {
            get {
                return *(byte *)((nint)m_pParent + 77) != 0;
            }
        }

        public unsafe bool TransparentAlpha {
            get {
                return *(byte *)((nint)m_pParent + 78) != 0;
            }
        }

        /// <summary>
        /// A one-byte flag at offset 88, read as true when non-zero.
        /// </summary>
        public unsafe bool UsesPremultipliedAlpha {
            get {
                return *(byte *)((nint)m_pParent + 88) != 0;
            }

            // Each set, whether true or false, also writes 1.0 into the float at offset 92.
            set {
                libimage.GeBitmap *parent = m_pParent;
                *(bool *)((nint)parent + 88) = value;
                *(float *)((nint)parent + 92) = 1f;
            }
        }

        /// <summary>
        /// Casts the int at offset 16 to the managed enum, so the numbering must match the native
        /// one. IsCompressed, IsPalettised and IsHighDynamicRange test the same field.
        /// </summary>
        public unsafe GePixelFormat PixelFormat() {
            return (GePixelFormat)(*(int *)((nint)m_pParent + 16));
        }

        public unsafe bool IsCompressed {
            get {
                int format = *(int *)((nint)m_pParent + 16);
                // This test depends on PIXEL_FORMAT_DXT1 to PIXEL_FORMAT_DXT5 staying contiguous.
                return format >= (int)GePixelFormat.PIXEL_FORMAT_DXT1 && format <= (int)GePixelFormat.PIXEL_FORMAT_DXT5;
            }
        }

        public unsafe bool IsPalettised {
            get {
                return *(int *)((nint)m_pParent + 16) == (int)GePixelFormat.PIXEL_FORMAT_RGBA_PALETTISED;
            }
        }

        public unsafe bool IsHighDynamicRange {
            get {
                return *(int *)((nint)m_pParent + 16) == (int)GePixelFormat.PIXEL_FORMAT_RGBA_HDR;
            }
        }

        public unsafe bool IsValid {
            get {
                libimage.GeBitmap *parent = m_pParent;
                // Reads the valid flag at +4, non-zero while pixels are held. A bitmap counts as
                // valid only when the wrapper has a native object and that flag is non-zero.
                return parent != null && *(int *)((nint)parent + 4) != 0;
            }
        }

        /// <summary>
        /// Reads the byte at offset 440, which Cancel sets and ResetCancelled clears. A null
        /// pointer reads as not cancelled.
        /// </summary>
        public unsafe bool IsCancelled {
            get {
                libimage.GeBitmap *parent = m_pParent;
                return parent != null && *(byte *)((nint)parent + 440) != 0;
            }
        }

        public unsafe byte *Pixels() {
            // No copy is made; writes through this pointer change the native bitmap's pixels
            // directly. The pointer is at +424 (8-aligned for 64 bits; +4 holds the valid flag).
            return *(byte **)((nint)m_pParent + 424);
        }

        /// <summary>
        /// One pixel of any pixel format; HDR values are clamped to 0..255. Outside the bitmap the
        /// getter gives transparent black and the setter does nothing.
        /// </summary>
        public unsafe GeRGBA Pixel(int x, int y) {
            // Both Pixel overloads use a four-float buffer in blue, green, red, alpha order, as
            // the setter fills it. The getter passes the values to the constructor as indices 2,
            // 1, 0 and 3.
            float *colour = stackalloc float[4];
            Module1.GetPixel(m_pParent, x, y, colour);
            return new GeRGBA(colour[2], colour[1], colour[0], colour[3]);
        }

        public unsafe void Pixel(int x, int y, GeRGBA colour) {
            float *bgra = stackalloc float[4];
            // Each 0..255 channel is divided by 255 for the native float buffer: 255 becomes 1.0
            // and 128 about 0.502.
            bgra[0] = colour.Blue() / 255f;
            bgra[1] = colour.Green() / 255f;
            bgra[2] = colour.Red() / 255f;
            bgra[3] = colour.Alpha() / 255f;
            Module1.SetPixel(m_pParent, x, y, bgra);
        }

        /// <summary>
        /// The same pixel as floats, 0..1 for 32-bit bitmaps; writes to them are clamped.
        /// </summary>
        public unsafe GeRGBAHDR PixelHDR(int x, int y) {
            // The same native read as Pixel; only the wrapper type built from the four floats
            // differs.
            float *colour = stackalloc float[4];
            Module1.GetPixel(m_pParent, x, y, colour);
            return new GeRGBAHDR(colour[2], colour[1], colour[0], colour[3]);
        }

        public unsafe void PixelHDR(int x, int y, GeRGBAHDR colour) {
            float *bgra = stackalloc float[4];
            // Unlike Pixel's setter, this one passes the floats unscaled, so values above 1 reach
            // the native call as they are.
            bgra[0] = colour.Blue();
            bgra[1] = colour.Green();
            bgra[2] = colour.Red();
            bgra[3] = colour.Alpha();
            Module1.SetPixel(m_pParent, x, y, bgra);
        }

        /// <summary>
        /// A float at offset 80, read and written directly; ExposureRange uses the next float, at
        /// offset 84.
        /// </summary>
        public unsafe float ExposurePoint {
            get {
                return *(float *)((nint)m_pParent + 80);
            }

            set {
                *(float *)((nint)m_pParent + 80) = value;
            }
        }

        public unsafe float ExposureRange {
            get {
                return *(float *)((nint)m_pParent + 84);
            }

            set {
                *(float *)((nint)m_pParent + 84) = value;
            }
        }

        /// <summary>
        /// Passes -1 for all three further native arguments and returns the native count unchanged.
        /// </summary>
        public unsafe int NumPixelBytes {
            get {
                return Module1.NumPixelBytes(m_pParent, -1, -1, -1);
            }
        }

        public unsafe bool DetermineAlphaUsage() {
            return Module1.DetermineAlphaUsage(m_pParent);
        }

        public unsafe void DetermineExposure() {
            Module1.DetermineExposure(m_pParent);
        }

        /// <summary>
        /// The enum is cast by value to the native one, so the two numberings must agree.
        /// </summary>
        public unsafe bool Resize(int width, int height, GeResizeMethod method) {
            return Module1.Resize(m_pParent, width, height, (libimage.GeBitmap.GeResizeMethod)method);
        }

        public unsafe bool Resize(int width, int height, bool filtered) {
            // Bilinear when filtered, otherwise the nearest pixel.
            return Module1.Resize(m_pParent, width, height, filtered);
        }

        /// <summary>
        /// Forwards with colour -1, which has every bit set.
        /// </summary>
        public Bitmap Preview(int areaX, int areaY, int areaWidth, int areaHeight, Bitmap destinationBitmap, int destinationX, int destinationY) {
            return Preview(areaX, areaY, areaWidth, areaHeight, destinationBitmap, destinationX, destinationY, -1);
        }

        public unsafe Bitmap Preview(int areaX, int areaY, int areaWidth, int areaHeight, Bitmap destinationBitmap, int destinationX, int destinationY, int colour) {
            // Copies the area, clipped to both bitmaps, into destinationBitmap at destinationX,
            // destinationY, each channel scaled by colour (0xAARRGGBB; -1 leaves it as it is).
            // Returns destinationBitmap, or null when nothing could be copied.
            if(!IsValid || destinationBitmap == null) {
                return null;
            }
            // A negative width or height selects the whole bitmap and ignores the origin passed
            // in.
            if(areaWidth < 0 || areaHeight < 0) {
                areaX = areaY = 0;
                areaWidth = Width;
                areaHeight = Height;
            }
            // Clips the source rectangle three ways: to this bitmap, to the requested area, and to
            // the part that lands inside destinationBitmap. Example: areaX 10 and destinationX -5
            // give left = max(0, 10, 15) = 15, the first column whose destination x is 0. With a
            // 100-pixel-wide destination, right is at most 10 + 5 + 100 = 115.
            int left = Math.Max(Math.Max(0, areaX), areaX - destinationX);
            int top = Math.Max(Math.Max(0, areaY), areaY - destinationY);
            int right = Math.Min(Math.Min(Width, areaX + areaWidth), areaX - destinationX + destinationBitmap.Width);
            int bottom = Math.Min(Math.Min(Height, areaY + areaHeight), areaY - destinationY + destinationBitmap.Height);
            // True when the clipped rectangle is empty, which includes an area wholly outside
            // either bitmap.
            if(right <= left || bottom <= top) {
                return null;
            }
            // The whole bitmap is locked: libgdiplus also writes a locked part back at the origin.
            Rectangle rectangle = new Rectangle(0, 0, destinationBitmap.Width, destinationBitmap.Height);
            // Locked as 32-bit ARGB, so each destination pixel takes 4 bytes and Stride is the row
            // length in bytes, which may include padding.
            System.Drawing.Imaging.BitmapData data = destinationBitmap.LockBits(rectangle, System.Drawing.Imaging.ImageLockMode.ReadWrite, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            bool result;
            try {
                // Starts at the place in the destination where the clipped top-left pixel goes:
                // row destinationY + (top - areaY) and column destinationX + (left - areaX), times
                // 4 bytes. In the example above the column is -5 + 15 - 10 = 0.
                byte *destination = (byte *)data.Scan0 + (destinationY + top - areaY) * data.Stride + (destinationX + left - areaX) * 4;
                // colour's bits are reinterpreted as uint, so -1 arrives as 0xFFFFFFFF.
                result = Module1.PreviewRows(m_pParent, left, top, right - left, bottom - top, destination, data.Stride, (uint)colour);
            } finally {
                // Unlocking in finally writes the pixels back and ends the lock even when the
                // native call throws.
                destinationBitmap.UnlockBits(data);
            }
            return result ? destinationBitmap : null;
        }

        /// <summary>
        /// The shorter Convert overloads pass uint.MaxValue for the bit depth and for each mask
        /// they leave out.
        /// </summary>
        public unsafe bool Convert(GeConversionQuality quality, GePixelFormat pixelFormat, uint bitsPerPixel, uint redMask, uint greenMask, uint blueMask, uint alphaMask) {
            return Module1.Convert(m_pParent, (libimage.GeBitmap.GeConversionQuality)quality, (libimage.GeBitmap.GePixelFormat)pixelFormat, bitsPerPixel, redMask, greenMask, blueMask, alphaMask);
        }

        public unsafe bool Convert(GeConversionQuality quality, GePixelFormat pixelFormat, uint bitsPerPixel) {
            return Module1.Convert(m_pParent, (libimage.GeBitmap.GeConversionQuality)quality, (libimage.GeBitmap.GePixelFormat)pixelFormat, bitsPerPixel, uint.MaxValue, uint.MaxValue, uint.MaxValue, uint.MaxValue);
        }

        public unsafe bool Convert(GeConversionQuality quality, GePixelFormat pixelFormat) {
            return Module1.Convert(m_pParent, (libimage.GeBitmap.GeConversionQuality)quality, (libimage.GeBitmap.GePixelFormat)pixelFormat, uint.MaxValue, uint.MaxValue, uint.MaxValue, uint.MaxValue, uint.MaxValue);
        }

        /// <summary>
        /// The Expose overloads differ only in what they fill in: uint.MaxValue for an omitted bit
        /// depth or mask, and PIXEL_FORMAT_UNKNOWN for an omitted format.
        /// </summary>
        public unsafe bool Expose(GeExposureMethod method, float p0, float p1, float p2, float p3, bool clamp, GePixelFormat pixelFormat, uint bitsPerPixel, uint redMask, uint greenMask, uint blueMask, uint alphaMask) {
            return Module1.Expose(m_pParent, (libimage.GeBitmap.GeExposureMethod)method, p0, p1, p2, p3, clamp, (libimage.GeBitmap.GePixelFormat)pixelFormat, bitsPerPixel, redMask, greenMask, blueMask, alphaMask);
        }

        public unsafe bool Expose(GeExposureMethod method, float p0, float p1, float p2, float p3, bool clamp, GePixelFormat pixelFormat, uint bitsPerPixel) {
            return Module1.Expose(m_pParent, (libimage.GeBitmap.GeExposureMethod)method, p0, p1, p2, p3, clamp, (libimage.GeBitmap.GePixelFormat)pixelFormat, bitsPerPixel, uint.MaxValue, uint.MaxValue, uint.MaxValue, uint.MaxValue);
        }

        public unsafe bool Expose(GeExposureMethod method, float p0, float p1, float p2, float p3, bool clamp, GePixelFormat pixelFormat) {
            return Module1.Expose(m_pParent, (libimage.GeBitmap.GeExposureMethod)method, p0, p1, p2, p3, clamp, (libimage.GeBitmap.GePixelFormat)pixelFormat, uint.MaxValue, uint.MaxValue, uint.MaxValue, uint.MaxValue, uint.MaxValue);
        }

        public unsafe bool Expose(GeExposureMethod method, float p0, float p1, float p2, float p3, bool clamp) {
            return Module1.Expose(m_pParent, (libimage.GeBitmap.GeExposureMethod)method, p0, p1, p2, p3, clamp, (libimage.GeBitmap.GePixelFormat)GePixelFormat.PIXEL_FORMAT_UNKNOWN, uint.MaxValue, uint.MaxValue, uint.MaxValue, uint.MaxValue, uint.MaxValue);
        }

        public unsafe bool Crop(int x, int y, int width, int height) {
            return Module1.Crop(m_pParent, x, y, width, height);
        }

        /// <summary>
        /// Reads bitmap.m_pParent directly, so bitmap must not be null. That pointer is the second
        /// native argument, and this object's pointer is the first.
        /// </summary>
        public unsafe bool Copy(GeBitmap bitmap, int x, int y, int areaX, int areaY, int areaWidth, int areaHeight) {
            return Module1.Copy(m_pParent, bitmap.m_pParent, x, y, areaX, areaY, areaWidth, areaHeight);
        }

        public unsafe bool Invert(int areaX, int areaY, int areaWidth, int areaHeight) {
            return Module1.Invert(m_pParent, areaX, areaY, areaWidth, areaHeight);
        }

        /// <summary>
        /// The parameterless overloads of Invert and of the filters below pass -1 for all four area
        /// values. In this class's own code, a negative width or height means the whole bitmap.
        /// </summary>
        public unsafe bool Invert() {
            return Module1.Invert(m_pParent, -1, -1, -1, -1);
        }

        public unsafe bool GreyScale(int areaX, int areaY, int areaWidth, int areaHeight) {
            return Module1.GreyScale(m_pParent, areaX, areaY, areaWidth, areaHeight);
        }

        public unsafe bool GreyScale() {
            return Module1.GreyScale(m_pParent, -1, -1, -1, -1);
        }

        public unsafe bool Sepia(float ratio, int areaX, int areaY, int areaWidth, int areaHeight) {
            return Module1.Sepia(m_pParent, ratio, areaX, areaY, areaWidth, areaHeight);
        }

        public unsafe bool Sepia(float ratio) {
            return Module1.Sepia(m_pParent, ratio, -1, -1, -1, -1);
        }

        public unsafe bool Flip(int areaX, int areaY, int areaWidth, int areaHeight) {
            return Module1.Flip(m_pParent, areaX, areaY, areaWidth, areaHeight);
        }

        public unsafe bool Flip() {
            return Module1.Flip(m_pParent, -1, -1, -1, -1);
        }

        public unsafe bool Mirror(int areaX, int areaY, int areaWidth, int areaHeight) {
            return Module1.Mirror(m_pParent, areaX, areaY, areaWidth, areaHeight);
        }

        public unsafe bool Mirror() {
            return Module1.Mirror(m_pParent, -1, -1, -1, -1);
        }

        /// <summary>
        /// Has no whole-bitmap overload; the quarter turns below take no area at all.
        /// </summary>
        public unsafe bool Rotate(int areaX, int areaY, int areaWidth, int areaHeight, float angle, bool filtered) {
            return Module1.Rotate(m_pParent, areaX, areaY, areaWidth, areaHeight, angle, filtered);
        }

        public unsafe bool RotateClockwise() {
            return Module1.RotateClockwise(m_pParent);
        }

        public unsafe bool RotateAntiClockwise() {
            return Module1.RotateAntiClockwise(m_pParent);
        }

        public unsafe bool LuminanceToAlpha(int areaX, int areaY, int areaWidth, int areaHeight) {
            return Module1.LuminanceToAlpha(m_pParent, areaX, areaY, areaWidth, areaHeight);
        }

        public unsafe bool LuminanceToAlpha() {
            return Module1.LuminanceToAlpha(m_pParent, -1, -1, -1, -1);
        }

        /// <summary>
        /// Works on the whole bitmap; this call has no area arguments.
        /// </summary>
        public unsafe bool NormalMap(float multiplier, bool getAlphaChannelAsHeightMap, bool setAlphaChannelAsHeightMap) {
            return Module1.NormalMap(m_pParent, multiplier, getAlphaChannelAsHeightMap, setAlphaChannelAsHeightMap);
        }

        public unsafe bool Blur(int columns, int rows, bool wrap, int areaX, int areaY, int areaWidth, int areaHeight) {
            return Module1.Blur(m_pParent, columns, rows, wrap, areaX, areaY, areaWidth, areaHeight);
        }

        public unsafe bool Blur(int columns, int rows, bool wrap) {
            return Module1.Blur(m_pParent, columns, rows, wrap, -1, -1, -1, -1);
        }

        public unsafe bool Smooth(float smoothRatio, float preserveEdgesRatio, int areaX, int areaY, int areaWidth, int areaHeight) {
            return Module1.Smooth(m_pParent, smoothRatio, preserveEdgesRatio, areaX, areaY, areaWidth, areaHeight);
        }

        public unsafe bool Smooth(float smoothRatio, float preserveEdgesRatio) {
            return Module1.Smooth(m_pParent, smoothRatio, preserveEdgesRatio, -1, -1, -1, -1);
        }

        public unsafe bool AddNoise(float darkenRatio, float lightenRatio, float scale, uint randomSeed, GeNoiseType type, float edgeFading, int areaX, int areaY, int areaWidth, int areaHeight) {
            return Module1.AddNoise(m_pParent, darkenRatio, lightenRatio, scale, randomSeed, (libimage.GeBitmap.GeNoiseType)type, edgeFading, areaX, areaY, areaWidth, areaHeight);
        }

        public unsafe bool AddNoise(float darkenRatio, float lightenRatio, float scale, uint randomSeed, GeNoiseType type, float edgeFading) {
            return Module1.AddNoise(m_pParent, darkenRatio, lightenRatio, scale, randomSeed, (libimage.GeBitmap.GeNoiseType)type, edgeFading, -1, -1, -1, -1);
        }

        public unsafe bool ReduceNoise(float ratio, int numIterations, int areaX, int areaY, int areaWidth, int areaHeight) {
            return Module1.ReduceNoise(m_pParent, ratio, numIterations, areaX, areaY, areaWidth, areaHeight);
        }

        public unsafe bool ReduceNoise(float ratio, int numIterations) {
            return Module1.ReduceNoise(m_pParent, ratio, numIterations, -1, -1, -1, -1);
        }

        public unsafe bool ReduceNoiseIntelligently(float noiseSize, float smoothness, float structurePreservation, float generalSmoothing, float directionalSmoothing, int numIterations, int areaX, int areaY, int areaWidth, int areaHeight) {
            return Module1.ReduceNoiseIntelligently(m_pParent, noiseSize, smoothness, structurePreservation, generalSmoothing, directionalSmoothing, numIterations, areaX, areaY, areaWidth, areaHeight);
        }

        public unsafe bool ReduceNoiseIntelligently(float noiseSize, float smoothness, float structurePreservation, float generalSmoothing, float directionalSmoothing, int numIterations) {
            return Module1.ReduceNoiseIntelligently(m_pParent, noiseSize, smoothness, structurePreservation, generalSmoothing, directionalSmoothing, numIterations, -1, -1, -1, -1);
        }

        public unsafe bool PaperTexturise(float ratio, float scale, uint randomSeed, int areaX, int areaY, int areaWidth, int areaHeight) {
            return Module1.PaperTexturise(m_pParent, ratio, scale, randomSeed, areaX, areaY, areaWidth, areaHeight);
        }

        public unsafe bool PaperTexturise(float ratio, float scale, uint randomSeed) {
            return Module1.PaperTexturise(m_pParent, ratio, scale, randomSeed, -1, -1, -1, -1);
        }

        public unsafe bool BrightnessContrast(float brightnessRatio, bool additiveBrightness, float contrastRatio, bool localContrast, float contrastArea, float quality, int areaX, int areaY, int areaWidth, int areaHeight) {
            return Module1.BrightnessContrast(m_pParent, brightnessRatio, additiveBrightness, contrastRatio, localContrast, contrastArea, quality, areaX, areaY, areaWidth, areaHeight);
        }

        public unsafe bool BrightnessContrast(float brightnessRatio, bool additiveBrightness, float contrastRatio, bool localContrast, float contrastArea, float quality) {
            return Module1.BrightnessContrast(m_pParent, brightnessRatio, additiveBrightness, contrastRatio, localContrast, contrastArea, quality, -1, -1, -1, -1);
        }

        public unsafe bool Gamma(float gammaRatio, float quality, int areaX, int areaY, int areaWidth, int areaHeight) {
            return Module1.Gamma(m_pParent, gammaRatio, quality, areaX, areaY, areaWidth, areaHeight);
        }

        public unsafe bool Gamma(float gammaRatio, float quality) {
            return Module1.Gamma(m_pParent, gammaRatio, quality, -1, -1, -1, -1);
        }

        public unsafe bool Stretch(float inputPosition, float inputRange, float outputPosition, float outputRange, GeColourAttribute brightnessAttribute, int areaX, int areaY, int areaWidth, int areaHeight) {
            // The plain stretch passes no curve: null horizontal and vertical pointers with count
            // 0, ATTRIBUTE_BRIGHTNESS as the second attribute, no monochromaticisation and quality
            // 1.
            return Module1.StretchEqualise(m_pParent, inputPosition, inputRange, outputPosition, outputRange, (libimage.GeBitmap.GeColourAttribute)brightnessAttribute, (float *)0, (float *)0, 0, (libimage.GeBitmap.GeColourAttribute)GeColourAttribute.ATTRIBUTE_BRIGHTNESS, false, 1f, areaX, areaY, areaWidth, areaHeight);
        }

        public unsafe bool Stretch(float inputPosition, float inputRange, float outputPosition, float outputRange, GeColourAttribute brightnessAttribute) {
            return Module1.StretchEqualise(m_pParent, inputPosition, inputRange, outputPosition, outputRange, (libimage.GeBitmap.GeColourAttribute)brightnessAttribute, (float *)0, (float *)0, 0, (libimage.GeBitmap.GeColourAttribute)GeColourAttribute.ATTRIBUTE_BRIGHTNESS, false, 1f, -1, -1, -1, -1);
        }

        public unsafe bool StretchEqualise(float inputPosition, float inputRange, float outputPosition, float outputRange, GeColourAttribute brightnessAttribute, float[] horizontal, float[] vertical, GeColourAttribute attribute, bool monochromaticisation, float quality, int areaX, int areaY, int areaWidth, int areaHeight) {
            // The curve length comes from horizontal alone, and vertical is read at the same
            // indices, so vertical must be at least as long.
            int count = horizontal.Length;
            // Bytes for count floats. Counts up to 1073741823 still fit in a uint after the 4x
            // shift, and larger counts become uint.MaxValue rather than wrapping. Example: 256
            // points need 1024 bytes.
            uint size = (uint)count <= 1073741823 ? (uint)count << 2 : uint.MaxValue;
            float *horizontalData = (float *)Module1.Allocate(size);
            float *verticalData = (float *)Module1.Allocate(size);
            // Both arrays are copied into native buffers, and each buffer is freed below only when
            // non-null and only after the native call returns.
            for(int i = 0; i < count; i++) {
                horizontalData[i] = horizontal[i];
                verticalData[i] = vertical[i];
            }
            bool result = Module1.StretchEqualise(m_pParent, inputPosition, inputRange, outputPosition, outputRange, (libimage.GeBitmap.GeColourAttribute)brightnessAttribute, horizontalData, verticalData, count, (libimage.GeBitmap.GeColourAttribute)attribute, monochromaticisation, quality, areaX, areaY, areaWidth, areaHeight);
            if(verticalData != null) {
                Module1.Free(verticalData);
            }
            if(horizontalData != null) {
                Module1.Free(horizontalData);
            }
            return result;
        }

        public bool StretchEqualise(float inputPosition, float inputRange, float outputPosition, float outputRange, GeColourAttribute brightnessAttribute, float[] horizontal, float[] vertical, GeColourAttribute attribute, bool monochromaticisation, float quality) {
            return StretchEqualise(inputPosition, inputRange, outputPosition, outputRange, brightnessAttribute, horizontal, vertical, attribute, monochromaticisation, quality, -1, -1, -1, -1);
        }

        public unsafe bool EqualiseBrightness(GeColourAttribute brightnessAttribute, int areaX, int areaY, int areaWidth, int areaHeight) {
            return Module1.EqualiseBrightness(m_pParent, (libimage.GeBitmap.GeColourAttribute)brightnessAttribute, areaX, areaY, areaWidth, areaHeight);
        }

        public unsafe bool EqualiseBrightness(GeColourAttribute brightnessAttribute) {
            return Module1.EqualiseBrightness(m_pParent, (libimage.GeBitmap.GeColourAttribute)brightnessAttribute, -1, -1, -1, -1);
        }

        public unsafe bool FromEqualiser(float[] horizontal, float[] vertical, GeRGBA colour, int areaX, int areaY, int areaWidth, int areaHeight) {
            // Draws the equaliser curve through the points (horizontal[i], vertical[i]), both 0..1,
            // across the area in colour: input left to right, output bottom to top. Each column
            // is joined to the one before, so steep parts stay unbroken.
            if(!IsValid) {
                return false;
            }
            // As in Preview, a negative width or height uses the whole bitmap.
            if(areaWidth < 0 || areaHeight < 0) {
                areaX = areaY = 0;
                areaWidth = Width;
                areaHeight = Height;
            }
            // Only points present in both arrays are used, so extra entries in the longer array
            // are ignored.
            int count = Math.Min(horizontal.Length, vertical.Length);
            int previous = -1;
            fixed(float *pHorizontal = horizontal, pVertical = vertical) {
                // One curve sample per column. input spreads the columns evenly over 0..1, and a
                // single column gets 0. Example: areaWidth 5 gives inputs 0, 0.25, 0.5, 0.75 and
                // 1.
                for(int i = 0; i < areaWidth; i++) {
                    float input = areaWidth > 1 ? (float)i / (areaWidth - 1) : 0f;
                    // The curve value is clamped to 0..1 before it is mapped to a row.
                    float output = Math.Min(1f, Math.Max(0f, Module1.EqualiserCurve(pHorizontal, pVertical, count, input)));
                    // Output 1 maps to the top row and 0 to the bottom row. Example: areaHeight 11
                    // and output 0.3 give row 10 - round(3.0) = 7.
                    int row = (areaHeight - 1) - (int)Math.Round(output * (areaHeight - 1));
                    // The first column has no previous row, so it draws one pixel. Later columns
                    // fill every row from the previous column's row to this one.
                    int from = previous < 0 ? row : previous;
                    for(int j = Math.Min(from, row); j <= Math.Max(from, row); j++) {
                        // Goes through Pixel's setter, so any part of the area outside the bitmap
                        // is skipped rather than written.
                        Pixel(areaX + i, areaY + j, colour);
                    }
                    previous = row;
                }
            }
            // Any valid bitmap gives true, whatever the curve; only an invalid bitmap returns
            // false above.
            return true;
        }

        public bool FromEqualiser(float[] horizontal, float[] vertical, GeRGBA colour) {
            return FromEqualiser(horizontal, vertical, colour, -1, -1, -1, -1);
        }

        public unsafe bool HueSaturation(float hueRatio, float saturationRatio, int areaX, int areaY, int areaWidth, int areaHeight) {
            return Module1.HueSaturation(m_pParent, hueRatio, saturationRatio, areaX, areaY, areaWidth, areaHeight);
        }

        public unsafe bool HueSaturation(float hueRatio, float saturationRatio) {
            return Module1.HueSaturation(m_pParent, hueRatio, saturationRatio, -1, -1, -1, -1);
        }

        public unsafe bool TemperatureSaturation(float temperatureRatio, float saturationRatio, bool preserveWhite, int areaX, int areaY, int areaWidth, int areaHeight) {
            return Module1.TemperatureSaturation(m_pParent, temperatureRatio, saturationRatio, preserveWhite, areaX, areaY, areaWidth, areaHeight);
        }

        public unsafe bool TemperatureSaturation(float temperatureRatio, float saturationRatio, bool preserveWhite) {
            return Module1.TemperatureSaturation(m_pParent, temperatureRatio, saturationRatio, preserveWhite, -1, -1, -1, -1);
        }

        public unsafe bool TemperatureSaturation(float temperatureRatio, float saturationRatio, int areaX, int areaY, int areaWidth, int areaHeight) {
            // Without the flag, white is preserved, as the settings default to.
            return Module1.TemperatureSaturation(m_pParent, temperatureRatio, saturationRatio, true, areaX, areaY, areaWidth, areaHeight);
        }

        public unsafe bool TemperatureSaturation(float temperatureRatio, float saturationRatio) {
            return Module1.TemperatureSaturation(m_pParent, temperatureRatio, saturationRatio, true, -1, -1, -1, -1);
        }

        public unsafe bool MergeBackground(GeBitmap background, GeRGBAHDR colour, float minimumHue, float maximumHue, float minimumSaturation, float maximumSaturation, float minimumBrightness, float maximumBrightness, int areaX, int areaY, int areaWidth, int areaHeight) {
            // The key colour goes to the native side as four floats in its order: blue, green,
            // red, alpha. Reads background.m_pParent directly, so background must not be null.
            float *nativeColour = stackalloc float[4];
            nativeColour[0] = colour.Blue();
            nativeColour[1] = colour.Green();
            nativeColour[2] = colour.Red();
            nativeColour[3] = colour.Alpha();
            return Module1.MergeBackground(m_pParent, background.m_pParent, (libimage.GeRGBAHDR *)nativeColour, minimumHue, maximumHue, minimumSaturation, maximumSaturation, minimumBrightness, maximumBrightness, areaX, areaY, areaWidth, areaHeight);
        }

        public bool MergeBackground(GeBitmap background, GeRGBAHDR colour, float minimumHue, float maximumHue, float minimumSaturation, float maximumSaturation, float minimumBrightness, float maximumBrightness) {
            return MergeBackground(background, colour, minimumHue, maximumHue, minimumSaturation, maximumSaturation, minimumBrightness, maximumBrightness, -1, -1, -1, -1);
        }

        public unsafe bool RedGreenBlueBalance(float redRatio, float greenRatio, float blueRatio, int areaX, int areaY, int areaWidth, int areaHeight) {
            return Module1.RedGreenBlueBalance(m_pParent, redRatio, greenRatio, blueRatio, areaX, areaY, areaWidth, areaHeight);
        }

        public unsafe bool RedGreenBlueBalance(float redRatio, float greenRatio, float blueRatio) {
            return Module1.RedGreenBlueBalance(m_pParent, redRatio, greenRatio, blueRatio, -1, -1, -1, -1);
        }

        public unsafe bool MultiplyColourByAlpha(float power) {
            return Module1.MultiplyColourByAlpha(m_pParent, power);
        }

        public unsafe bool Histogram(float[] analysis, bool accurate, GeColourAttribute attribute, int areaX, int areaY, int areaWidth, int areaHeight) {
            // The same saturating size as in StretchEqualise, 4 bytes per float.
            uint count = (uint)analysis.Length;
            uint size = count <= 1073741823 ? count << 2 : uint.MaxValue;
            float *data = (float *)Module1.Allocate(size);
            // The native call gets room for analysis.Length values. They are copied back only on
            // success, so after a failure analysis keeps its old contents.
            bool result = Module1.Histogram(m_pParent, data, analysis.Length, accurate, (libimage.GeBitmap.GeColourAttribute)attribute, areaX, areaY, areaWidth, areaHeight);
            if(result) {
                for(int i = 0; i < analysis.Length; i++) {
                    analysis[i] = data[i];
                }
            }
            Module1.Free(data);
            return result;
        }

        public bool Histogram(float[] analysis, bool accurate, GeColourAttribute attribute) {
            return Histogram(analysis, accurate, attribute, -1, -1, -1, -1);
        }

        public unsafe bool FromHistogram(float[] analysis) {
            uint count = (uint)analysis.Length;
            uint size = count <= 1073741823 ? count << 2 : uint.MaxValue;
            float *data = (float *)Module1.Allocate(size);
            // The caller's values are copied in before the call, the reverse of Histogram.
            for(int i = 0; i < analysis.Length; i++) {
                data[i] = analysis[i];
            }
            bool result = Module1.FromHistogram(m_pParent, data, analysis.Length);
            Module1.Free(data);
            return result;
        }

        public unsafe bool Expand(int horizontalPixels, int verticalPixels) {
            return Module1.Expand(m_pParent, horizontalPixels, verticalPixels);
        }

        public unsafe bool Contract(int horizontalPixels, int verticalPixels) {
            return Module1.Contract(m_pParent, horizontalPixels, verticalPixels);
        }

        /// <summary>
        /// Passes the settings object's own native pointer, so rawDevelopment must not be null.
        /// </summary>
        public unsafe void RawDevelopment(GeRawDevelopment rawDevelopment) {
            Module1.RawDevelopment(m_pParent, rawDevelopment.Parent());
        }

        public unsafe GeRawDevelopment RawDevelopment() {
            // Wraps the returned pointer with the borrowing constructor, so disposing the result
            // does not free the native settings.
            return new GeRawDevelopment(Module1.RawDevelopment(m_pParent));
        }

        public unsafe GeEXIFProperties EXIFProperties() {
            return new GeEXIFProperties(Module1.EXIFProperties(m_pParent));
        }

        /// <summary>
        /// Returns whether the flag was already set, then sets it; ResetCancelled returns the same
        /// and clears it. Both work on the byte at offset 440 that IsCancelled reads, with no null
        /// check on the pointer.
        /// </summary>
        public unsafe bool Cancel() {
            libimage.GeBitmap *parent = m_pParent;
            bool wasCancelled = *(byte *)((nint)parent + 440) != 0;
            *(sbyte *)((nint)parent + 440) = 1;
            return wasCancelled;
        }

        public unsafe bool ResetCancelled() {
            libimage.GeBitmap *parent = m_pParent;
            bool wasCancelled = *(byte *)((nint)parent + 440) != 0;
            *(sbyte *)((nint)parent + 440) = 0;
            return wasCancelled;
        }

        /// <summary>
        /// Gives out the raw pointer without passing on ownership. For an owned object, it is no
        /// longer valid once this wrapper releases that object.
        /// </summary>
        public unsafe libimage.GeBitmap* Parent() {
            return m_pParent;
        }

        /// <summary>
        /// The static helpers use the same string pattern, a temporary UTF-16 copy freed after the
        /// call. The second argument to GetFileFormat is 0 in this method.
        /// </summary>
        public static unsafe GeFileFormat FileFormat(string fileName) {
            IntPtr fileNamePtr = System.Runtime.InteropServices.Marshal.StringToHGlobalUni(fileName);
            char *pFileName = (char *)fileNamePtr.ToPointer();
            libimage.GeBitmap.GeFileFormat format = Module1.GetFileFormat(pFileName, 0u);
            System.Runtime.InteropServices.Marshal.FreeHGlobal(fileNamePtr);
            return (GeFileFormat)format;
        }

        public static unsafe bool CanOpen(string fileName) {
            IntPtr fileNamePtr = Marshal.StringToHGlobalUni(fileName);
            char *pFileName = (char *)fileNamePtr.ToPointer();
            bool result = Module1.CanOpen(pFileName);
            Marshal.FreeHGlobal(fileNamePtr);
            return result;
        }

        public static unsafe bool CanSave(string fileName) {
            IntPtr fileNamePtr = Marshal.StringToHGlobalUni(fileName);
            char *pFileName = (char *)fileNamePtr.ToPointer();
            bool result = Module1.CanSave(pFileName);
            Marshal.FreeHGlobal(fileNamePtr);
            return result;
        }

        public static unsafe bool IsFileHighDynamicRange(string fileName) {
            IntPtr fileNamePtr = Marshal.StringToHGlobalUni(fileName);
            char *pFileName = (char *)fileNamePtr.ToPointer();
            bool result = Module1.IsFileHighDynamicRange(pFileName);
            Marshal.FreeHGlobal(fileNamePtr);
            return result;
        }

        public static int NumSupportedFormats() {
            return Module1.NumSupportedFormats();
        }

        public static unsafe string SupportedFormat(int index, bool forSaving) {
            // Reads the native result as a null-terminated UTF-16 string and copies it into a
            // managed string. index and forSaving are passed on unchanged.
            return new string(Module1.SupportedFormat(index, forSaving));
        }

        /// <summary>
        /// Both MaxThreads overloads are static pass-throughs, and currentThread is forwarded as
        /// given.
        /// </summary>
        public static void MaxThreads(uint maxThreads, bool currentThread) {
            Module1.MaxThreads(maxThreads, currentThread);
        }

        public static uint MaxThreads(bool currentThread) {
            return Module1.MaxThreads(currentThread);
        }

        protected virtual void Dispose(bool disposing) {
            // A call with disposing false goes through DisposeFromFinaliser to Dispose(), which
            // comes back here with true. Both paths therefore reach ReleaseNative() and suppress
            // finalisation.
            if (!disposing)
            {
                DisposeFromFinaliser();
                return;
            }
            ReleaseNative();
        }

        public void Dispose() {
            Dispose(true);
            // Supress finalisation.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Settings for developing raw camera images, held in a native struct reached through a
        /// pointer. Each accessor reads or writes a fixed offset, from the int at 0 to the int at
        /// 60, so those offsets must match the native struct.
        /// </summary>
        public class GeRawDevelopment : IDisposable {

            /// <summary>
            /// Owned when made by the parameterless constructor and borrowed when a pointer is
            /// passed in; ReleaseParent deletes only owned settings.
            /// </summary>
            private unsafe libimage.GeBitmap.GeRawDevelopment *m_pParent;
            private bool m_Managed;

            /// <summary>
            /// The numbers are dcraw's: white balance none / camera (-w) / automatic (-a) /
            /// derived from an area / manual multipliers (WhiteBalanceColour); highlights -H 1, 0,
            /// 2 and the rebuilding modes; interpolation -q; output colour space -o.
            /// </summary>
            public enum WhiteBalanceMethodEnum : int {
                /// <summary>
                /// Passed to the int at offset 0 as a plain int, so these numbers must keep the
                /// meanings the native side gives them.
                /// </summary>
                None = 0, Camera = 1, Automatic = 2, Derived = 3, Manual = 4,
            }

            /// <summary>
            /// Stored through HighlightControlMethod as the int at offset 20.
            /// </summary>
            public enum HighlightControlMethodEnum : int {
                None = 0, ClipToWhite = 1, BlendClippedToNearestUnclipped = 2, ReconstructHighlightsFavouringWhite = 3,
                ReconstructHighlightsFavouringAllColours = 4, ReconstructHighlightsWithoutFavour = 5,
            }

            /// <summary>
            /// Stored through InterpolationMethod as the int at offset 28.
            /// </summary>
            public enum InterpolationMethodEnum : int {
                Automatic = 0, BiLinear = 1, VariableNumberOfGradients = 2, PatternedPixelGrouping = 3, AdaptiveHomogeneityDirected = 4,
            }

            /// <summary>
            /// Stored through OutputColourSpace as the int at offset 40.
            /// </summary>
            public enum OutputColourSpaceEnum : int {
                Raw = 0, sRGBD65 = 1, AdobeRGBD65 = 2, WideGamutRGBD65 = 3, KodakProPhotoD65 = 4, CIEXYZ1931 = 5,
            }

            /// <summary>
            /// Borrows a pointer, as GeBitmap.RawDevelopment() does, and ReleaseParent leaves it
            /// alone.
            /// </summary>
            public unsafe GeRawDevelopment(libimage.GeBitmap.GeRawDevelopment *pParent) {
                m_pParent = pParent;
                m_Managed = false;
            }

            /// <summary>
            /// New settings owned by this wrapper, at their defaults: the camera's white balance
            /// (multipliers 1), highlights clipped to white, automatic interpolation, sRGB output,
            /// BT.709 gamma (0.45 with toe slope 4.5), exposure clamped at brightness 0, no noise
            /// reduction.
            /// </summary>
            public unsafe GeRawDevelopment() {
                // The struct is allocated with Module1.Allocate at its native size and zeroed
                // before the setters run, so the fields they skip, at offsets 32, 36, 48 and 60,
                // stay 0.
                m_pParent = (libimage.GeBitmap.GeRawDevelopment *)Module1.Allocate((uint)sizeof(libimage.GeBitmap.GeRawDevelopment));
                *m_pParent = default(libimage.GeBitmap.GeRawDevelopment);
                m_Managed = true;
                // The order of these calls does not matter, because each setter writes a different
                // offset.
                WhiteBalanceMethod((int)WhiteBalanceMethodEnum.Camera);
                WhiteBalanceColour(new GeRGBAHDR(1.0f, 1.0f, 1.0f, 1.0f));
                HighlightControlMethod((int)HighlightControlMethodEnum.ClipToWhite);
                HighlightSaturationPoint(1.0f);
                InterpolationMethod((int)InterpolationMethodEnum.Automatic);
                OutputColourSpace((int)OutputColourSpaceEnum.sRGBD65);
                ExposureMethod(GeExposureMethod.EXPOSURE_CLAMP);
                GammaEncoding(0.45f);
                ToeSlope(4.5f);
            }

            /// <summary>Copies every setting of rhs into these settings.</summary>
            public unsafe void Assign(GeRawDevelopment rhs) {
                *m_pParent = *rhs.m_pParent;
            }

            public unsafe void WhiteBalanceColour(GeRGBAHDR whiteBalanceColour) {
                // Native order: blue, green, red, alpha at +4.
                float *colour = (float *)((nint)m_pParent + 4);
                colour[0] = whiteBalanceColour.Blue();
                colour[1] = whiteBalanceColour.Green();
                colour[2] = whiteBalanceColour.Red();
                colour[3] = whiteBalanceColour.Alpha();
            }

            /// <summary>
            /// Built from a pointer to the four floats at offset 4, where the setter writes them.
            /// </summary>
            public unsafe GeRGBAHDR WhiteBalanceColour() {
                return new GeRGBAHDR((libimage.GeRGBAHDR *)((nint)m_pParent + 4));
            }

            /// <summary>
            /// Follows the release rule of GeBitmap.ReleaseNative: deletes only owned settings,
            /// clears the pointer so a second call does nothing, and drops ownership either way.
            /// </summary>
            private unsafe void ReleaseParent() {
                if(m_Managed) {
                    libimage.GeBitmap.GeRawDevelopment *parent = m_pParent;
                    if(parent != (libimage.GeBitmap.GeRawDevelopment *)0) {
                        Module1.delete(parent);
                        m_pParent = (libimage.GeBitmap.GeRawDevelopment *)0;
                    }
                }
                m_Managed = false;
            }

            // IDisposable.
            private void DisposeFromFinaliser() {
                Dispose();
            }

            public unsafe libimage.GeBitmap.GeRawDevelopment* Parent() {
                return m_pParent;
            }

            /// <summary>
            /// The int at offset 0; the enum values are cast to int to fit it.
            /// </summary>
            public unsafe void WhiteBalanceMethod(int whiteBalanceMethod) {
                *(int *)m_pParent = whiteBalanceMethod;
            }

            public unsafe int WhiteBalanceMethod() {
                return *(int *)m_pParent;
            }

            public unsafe void HighlightControlMethod(int highlightControlMethod) {
                *(int *)((nint)m_pParent + 20) = highlightControlMethod;
            }

            public unsafe int HighlightControlMethod() {
                return *(int *)((nint)m_pParent + 20);
            }

            public unsafe void HighlightSaturationPoint(float highlightSaturationPoint) {
                *(float *)((nint)m_pParent + 24) = highlightSaturationPoint;
            }

            public unsafe float HighlightSaturationPoint() {
                return *(float *)((nint)m_pParent + 24);
            }

            public unsafe void InterpolationMethod(int interpolationMethod) {
                *(int *)((nint)m_pParent + 28) = interpolationMethod;
            }

            public unsafe int InterpolationMethod() {
                return *(int *)((nint)m_pParent + 28);
            }

            /// <summary>
            /// Written as a one-byte bool at offset 32; the getter reads any non-zero byte as true.
            /// </summary>
            public unsafe void FourColourInterpolation(bool fourColourInterpolation) {
                *(bool *)((nint)m_pParent + 32) = fourColourInterpolation;
            }

            public unsafe bool FourColourInterpolation() {
                return *(byte *)((nint)m_pParent + 32) != 0;
            }

            public unsafe void NoiseReductionPasses(int noiseReductionPasses) {
                *(int *)((nint)m_pParent + 36) = noiseReductionPasses;
            }

            public unsafe int NoiseReductionPasses() {
                return *(int *)((nint)m_pParent + 36);
            }

            public unsafe void OutputColourSpace(int outputColourSpace) {
                *(int *)((nint)m_pParent + 40) = outputColourSpace;
            }

            public unsafe int OutputColourSpace() {
                return *(int *)((nint)m_pParent + 40);
            }

            /// <summary>
            /// Stored as an int, so the native side sees the GeExposureMethod numbering.
            /// </summary>
            public unsafe void ExposureMethod(GeExposureMethod exposureMethod) {
                *(int *)((nint)m_pParent + 44) = (int)exposureMethod;
            }

            public unsafe GeExposureMethod ExposureMethod() {
                return (GeExposureMethod)(*(int *)((nint)m_pParent + 44));
            }

            public unsafe void ExposureBrightness(float exposureBrightness) {
                *(float *)((nint)m_pParent + 48) = exposureBrightness;
            }

            public unsafe float ExposureBrightness() {
                return *(float *)((nint)m_pParent + 48);
            }

            public unsafe void GammaEncoding(float gammaEncoding) {
                *(float *)((nint)m_pParent + 52) = gammaEncoding;
            }

            public unsafe float GammaEncoding() {
                return *(float *)((nint)m_pParent + 52);
            }

            public unsafe void ToeSlope(float toeSlope) {
                *(float *)((nint)m_pParent + 56) = toeSlope;
            }

            public unsafe float ToeSlope() {
                return *(float *)((nint)m_pParent + 56);
            }

            public unsafe void WaveletDenoising(int waveletDenoising) {
                *(int *)((nint)m_pParent + 60) = waveletDenoising;
            }

            public unsafe int WaveletDenoising() {
                return *(int *)((nint)m_pParent + 60);
            }

            /// <summary>
            /// Dispose(false) goes through DisposeFromFinaliser to Dispose() and comes back here
            /// with true, so both routes end in ReleaseParent.
            /// </summary>
            protected virtual void Dispose(bool disposing) {
                if (!disposing)
                {
                    DisposeFromFinaliser();
                }
                else ReleaseParent();
            }

            public void Dispose() {
                Dispose(true);
                // Supress finalisation.
                GC.SuppressFinalize(this);
            }

        }

        /// <summary>
        /// Cast by value to the native attribute enum at each use, so each number must equal its
        /// native counterpart. Stretch uses ATTRIBUTE_BRIGHTNESS as its second attribute.
        /// </summary>
        public enum GeColourAttribute : int {
            ATTRIBUTE_ALPHA  =  9,
            ATTRIBUTE_BLUE  =  8,
            ATTRIBUTE_GREEN  =  7,
            ATTRIBUTE_RED  =  6,
            ATTRIBUTE_RED_GREEN_BLUE_ALPHA  =  5,
            ATTRIBUTE_RED_GREEN_BLUE  =  4,
            ATTRIBUTE_LUMINANCE  =  3,
            ATTRIBUTE_BRIGHTNESS  =  2,
            ATTRIBUTE_SATURATION  =  1,
            ATTRIBUTE_HUE  =  0,
        }

        /// <summary>
        /// Passed to Convert by value.
        /// </summary>
        public enum GeConversionQuality : int {
            QUALITY_HIGH  =  2,
            QUALITY_MEDIUM  =  1,
            QUALITY_LOW  =  0,
        }

        /// <summary>
        /// Also stored in the raw settings at offset 44, where EXPOSURE_CLAMP, value 0, is the
        /// default.
        /// </summary>
        public enum GeExposureMethod : int {
            EXPOSURE_NON_LINEAR_MASK  =  3,
            EXPOSURE_PHOTORECEPTOR_PHYSIOLOGY  =  2,
            EXPOSURE_NORMALISE  =  1,
            EXPOSURE_CLAMP  =  0,
        }

        /// <summary>
        /// Returned by FileFormat and passed by Save as FILE_FORMAT_UNKNOWN, so the numbers must
        /// match the native file-format enum.
        /// </summary>
        public enum GeFileFormat : int {
            FILE_FORMAT_UNKNOWN  =  10,
            FILE_FORMAT_PCTF  =  9,
            FILE_FORMAT_TIF  =  8,
            FILE_FORMAT_RAW  =  7,
            FILE_FORMAT_EXR  =  6,
            FILE_FORMAT_DDS  =  5,
            FILE_FORMAT_PNG  =  4,
            FILE_FORMAT_JPG  =  3,
            FILE_FORMAT_GIF  =  2,
            FILE_FORMAT_BMP  =  1,
            FILE_FORMAT_TGA  =  0,
        }

        /// <summary>
        /// Cast to the native noise enum by AddNoise.
        /// </summary>
        public enum GeNoiseType : int {
            NOISE_1960_TO_1980  =  1,
            NOISE_1800_TO_1950  =  0,
        }

        /// <summary>
        /// PixelFormat casts the native int at offset 16 straight into this enum, so a native value
        /// with no name here comes back as an unnamed enum value, not as PIXEL_FORMAT_UNKNOWN.
        /// </summary>
        public enum GePixelFormat : int {
            PIXEL_FORMAT_UNKNOWN  =  8,
            PIXEL_FORMAT_DXT5  =  7,
            PIXEL_FORMAT_DXT4  =  6,
            PIXEL_FORMAT_DXT3  =  5,
            PIXEL_FORMAT_DXT2  =  4,
            PIXEL_FORMAT_DXT1  =  3,
            PIXEL_FORMAT_RGBA_PALETTISED  =  2,
            PIXEL_FORMAT_RGBA_HDR  =  1,
            PIXEL_FORMAT_RGBA  =  0,
        }

        /// <summary>
        /// Cast by value in the three-argument Resize, which the resizing constructor calls.
        /// </summary>
        public enum GeResizeMethod : int {
            RESIZE_OPTIMAL_THUMBNAILS  =  4,
            RESIZE_OPTIMAL_QUALITY  =  3,
            RESIZE_BICUBIC_FILTER  =  2,
            RESIZE_BILINEAR_FILTER  =  1,
            RESIZE_POINT_SAMPLE  =  0,
        }
    }

}
