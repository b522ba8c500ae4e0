/*
 * Uploads libimage bitmaps into Direct3D textures for display. A small image gets one texture
 * through CreateTexture or the public UpdateTexture. A large image is split by
 * UpdateTexture(rendering, ...) into a grid of segments laid out as 512-pixel tiles, each with a
 * one-pixel replicated border. UpdateTextureCollection then either fills every tile at once or
 * hands a deferred update to the per-frame overload, which fills a few tiles at a time within a
 * time budget. High dynamic range bitmaps are first exposed or converted to 32-bit RGBA by
 * ExposeBitmap. The private UpdateTexture does all pixel copying, and a static colour manager and
 * timer are shared by every call.
 */
namespace Alronor {
    using Microsoft.DirectX.Direct3D;
    using System;
    using Alronor.Forms;
    using System.Windows.Forms;
    using libimage.Managed;
    public class ImageTexture {
        /// <summary>
        /// Upper bound on any texture edge this class requests, and the tile size assumed when
        /// laying out segments in UpdateTextureCollection.
        /// </summary>
        public const int m_MaxTextureSize = 0x200;
        /// <summary>
        /// Shared by every upload. CreateTexture passes it only when manageColour is set, while the
        /// other paths always pass it.
        /// </summary>
        private static ColourManagement m_ColourManagement = new ColourManagement();
        /// <summary>
        /// Static, so there is one timer for the whole process. It is restarted and stopped around
        /// each segment in the per-frame UpdateTextureCollection.
        /// </summary>
        private static AccurateTimer m_Timer = new AccurateTimer();
        /// <summary>
        /// Returns the smallest n with 2^n &gt;= f, so 300 gives 9 (512), 256 gives 8, and any f of
        /// 1 or less gives 0.
        /// </summary>
        private static int Log2(int f) {
            int n = 0;
            while ((1 << n) < f) {
                n++;
            }
            return n;
        }
        /// <summary>
        /// Shrinks the requested size in place to what the device and this class allow. The device
        /// maximum is treated as at least 256, and the result is capped at 512. On square-only
        /// devices both edges become the larger one. When power-of-two rules apply, each edge is
        /// rounded up, so 300x200 becomes 512x256.
        /// </summary>
        private static void GetTextureBounds(Microsoft.DirectX.Direct3D.Device device, ref int width, ref int height) {
            width = Math.Min(width, Math.Max(device.DeviceCaps.MaxTextureWidth, 0x100));
            height = Math.Min(height, Math.Max(device.DeviceCaps.MaxTextureHeight, 0x100));
            width = Math.Min(width, m_MaxTextureSize);
            height = Math.Min(height, m_MaxTextureSize);
            if (device.DeviceCaps.TextureCaps.SupportsSquareOnly) {
                if (height > width) {
                    width = height;
                } else {
                    height = width;
                }
            }
            if (device.DeviceCaps.TextureCaps.SupportsPower2 || device.DeviceCaps.TextureCaps.SupportsNonPower2Conditional) {
                width = 1 << Log2(width);
                height = 1 << Log2(height);
            }
        }
        /// <summary>
        /// Returns null when the device or bitmap is null or the bitmap is invalid. Otherwise it
        /// takes a texture from the allocator or makes a managed A8R8G8B8 texture with a full mip
        /// chain (0 levels), then fills it with the bitmap scaled to the texture size.
        /// </summary>
        public static Texture CreateTexture(libimage.Managed.GeBitmap bitmap, Microsoft.DirectX.Direct3D.Device device, int viewChannels, TextureResourceAllocator textureAllocator, bool manageColour) {
            Texture resource = null;
            if (((device != null) && (bitmap != null)) && bitmap.IsValid) {
                int width = bitmap.Width;
                int height = bitmap.Height;
                GetTextureBounds(device, ref width, ref height);
                if (textureAllocator != null) {
                    resource = textureAllocator.GetResource() as Texture;
                } else {
                    // Automatic mipmap generation is requested only when the workspace reports it
                    // is enabled. Otherwise the private UpdateTexture builds mip levels itself.
                    resource = new Texture(device, width, height, 0, ImaginaWorkspace.Instance.AutoMipMaps() ? Usage.AutoGenerateMipMap : Usage.None, Format.A8R8G8B8, Pool.Managed);
                }
                if (resource != null) {
                    resource.AutoGenerateFilterType = TextureFilter.Linear;
                    // Level of detail 0 makes sampling start from the full-size top level.
                    resource.LevelOfDetail = 0;
                    UpdateTexture(bitmap, resource, 0, 0, true, viewChannels, false, manageColour ? m_ColourManagement : null);
                }
            }
            return resource;
        }
        /// <summary>
        /// Refills an existing texture from the bitmap, scaling it to the texture size and always
        /// applying the shared colour manager. It does nothing if any argument is null or the
        /// bitmap is invalid.
        /// </summary>
        public static void UpdateTexture(libimage.Managed.GeBitmap bitmap, Microsoft.DirectX.Direct3D.Device device, int viewChannels, Texture texture) {
            if (((device != null) && (bitmap != null)) && (bitmap.IsValid && (texture != null))) {
                texture.AutoGenerateFilterType = TextureFilter.Linear;
                UpdateTexture(bitmap, texture, 0, 0, true, viewChannels, false, m_ColourManagement);
            }
        }
        /// <summary>
        /// Converts a high dynamic range bitmap in place to a displayable form and returns whether
        /// that succeeded. A bitmap that is not high dynamic range is left untouched and true is
        /// returned. When requiresExposure is false, a plain high-quality conversion to 32-bit RGBA
        /// is used instead of an exposure operator.
        /// </summary>
        public static bool ExposeBitmap(libimage.Managed.GeBitmap bitmap, bool requiresExposure, bool forceldr, bool reportErrors) {
            libimage.Managed.GeBitmap.GeExposureMethod method;
            bool got = true;
            if (bitmap.IsHighDynamicRange) {
                Cursor current = Cursor.Current;
                // Marks the application busy for the duration of the conversion. The saved cursor
                // is restored at the end.
                ImageManipulation.StartWorking();
                if (requiresExposure) {
                    method = libimage.Managed.GeBitmap.GeExposureMethod.EXPOSURE_CLAMP;
                    // Persistent settings are stored as percentages, so a stored range of 150
                    // becomes 1.5 here.
                    float range = ((float) ImaginaWorkspace.Instance.PersistentState().m_ExposureRange) / 100f;
                    float point = ((float) ImaginaWorkspace.Instance.PersistentState().m_ExposurePoint) / 100f;
                    // Index 0, or any value not listed, keeps the clamp method with the range
                    // setting. Indexes 1 to 3 select another operator and use the adjustment
                    // setting as its range instead.
                    switch (ImaginaWorkspace.Instance.PersistentState().m_ExposureIndex) {
                        case 1:
                            method = libimage.Managed.GeBitmap.GeExposureMethod.EXPOSURE_NORMALISE;
                            range = ((float) ImaginaWorkspace.Instance.PersistentState().m_ExposureAdjustment) / 100f;
                            break;

                        case 2:
                            method = libimage.Managed.GeBitmap.GeExposureMethod.EXPOSURE_PHOTORECEPTOR_PHYSIOLOGY;
                            range = ((float) ImaginaWorkspace.Instance.PersistentState().m_ExposureAdjustment) / 100f;
                            break;

                        case 3:
                            method = libimage.Managed.GeBitmap.GeExposureMethod.EXPOSURE_NON_LINEAR_MASK;
                            range = ((float) ImaginaWorkspace.Instance.PersistentState().m_ExposureAdjustment) / 100f;
                            break;
                    }
                    // Makes at most two attempts, reclaiming workspace memory after each failure
                    // before trying again.
                    for (int i = 0; i < 2; i++) {
                        if (forceldr) {
                            // With forceldr the result is forced to 32 bits per pixel with alpha
                            // in the top byte, then red, green and blue. This layout is the one
                            // the texture copy reads as ARGB words.
                            got = bitmap.Expose(method, range, point, 0f, 0f, true, libimage.Managed.GeBitmap.GePixelFormat.PIXEL_FORMAT_RGBA, 0x20, 0xff0000, 0xff00, 0xff, 0xff000000);
                        } else {
                            got = bitmap.Expose(method, range, point, 0f, 0f, true);
                        }
                        if (got) {
                            break;
                        }
                        ImaginaWorkspace.Instance.ReclaimMemory();
                    }
                    if (!got && reportErrors) {
                        ImaginaWorkspace.GeneralError();
                    }
                    // The gamma step runs only after a successful exposure and only when the
                    // stored gamma is not 1. Its result replaces the success flag.
                    if (got && (ImaginaWorkspace.Instance.PersistentState().m_ExposureAbsoluteGamma != 1f)) {
                        got = bitmap.Gamma(ImaginaWorkspace.Instance.PersistentState().m_ExposureAbsoluteGamma, 0.25f);
                    }
                } else {
                    // Sets a neutral exposure before converting, so no exposure setting from an
                    // earlier call affects the output.
                    bitmap.ExposurePoint = 0.5f;
                    bitmap.ExposureRange = 1f;
                    got = bitmap.Convert(libimage.Managed.GeBitmap.GeConversionQuality.QUALITY_HIGH, libimage.Managed.GeBitmap.GePixelFormat.PIXEL_FORMAT_RGBA, 0x20, 0xff0000, 0xff00, 0xff, 0xff000000);
                }
                ImageManipulation.FinishWorking();
                Cursor.Current = current;
            }
            return got;
        }
        /// <summary>
        /// Core copy from bitmap to texture level 0. startColumn and startRow give the source pixel
        /// placed at texel (0,0). A value of -1 leaves one texel of padding that is filled by
        /// replicating the nearest edge. Unless scale is set, the source must already be 32-bit,
        /// uncompressed and not high dynamic range, or false is returned. Later failures are
        /// swallowed, and true is still returned.
        /// </summary>
        private static unsafe bool UpdateTexture(libimage.Managed.GeBitmap bitmap, Texture texture, int startColumn, int startRow, bool scale, int viewChannels, bool edgeReplicate, libimage.Managed.ColourManagement colourManagement) {
            if (texture != null) {
                libimage.Managed.GeBitmap source = bitmap;
                bool ownsSource = false;
                // With scale on, a bilinear resized copy matching level 0 is made. This call owns
                // that copy and disposes of it at the end.
                if (scale && ((texture.GetSurfaceLevel(0).Description.Width != bitmap.Width) || (texture.GetSurfaceLevel(0).Description.Height != bitmap.Height))) {
                    source = new libimage.Managed.GeBitmap(bitmap, texture.GetSurfaceLevel(0).Description.Width, texture.GetSurfaceLevel(0).Description.Height, libimage.Managed.GeBitmap.GeResizeMethod.RESIZE_BILINEAR_FILTER);
                    ownsSource = true;
                }
                if (((source == null) || !source.IsValid) || (source.IsCompressed || source.IsHighDynamicRange)) {
                    return false;
                }
                int width = texture.GetSurfaceLevel(0).Description.Width;
                int height = texture.GetSurfaceLevel(0).Description.Height;
                // Negative start coordinates become padding, e.g. startColumn -1 gives padLeft 1
                // and starts copying at source column 0.
                int padTop = Math.Max(0, -startRow);
                int padLeft = Math.Max(0, -startColumn);
                // Clips the copy to the source pixels remaining from the start point. For a
                // 512-wide texture with padLeft 1 and a 300-wide source, copyWidth becomes 300 and
                // the other 211 texels of each row are filled from the last copied pixel.
                int copyWidth = width - padLeft;
                int copyHeight = height - padTop;
                startRow = Math.Max(0, startRow);
                startColumn = Math.Max(0, startColumn);
                if (copyWidth > (source.Width - startColumn)) {
                    copyWidth = source.Width - startColumn;
                }
                if (copyHeight > (source.Height - startRow)) {
                    copyHeight = source.Height - startRow;
                }
                // sourceSkip moves src from the end of a copied run to the start of the next
                // source row.
                int sourceSkip = source.Width - copyWidth;
                int rowWidth = width - padLeft;
                int rowCount = height - padTop;
                // level and parentLevel record which levels are currently locked, with -1 meaning
                // none. The catch block uses them to unlock exactly what is still held.
                int level = -1;
                int parentLevel = -1;
                try {
                    // Discard lock on level 0, since every texel is rewritten. All pointer
                    // stepping below treats the locked surface as rows of exactly width 32-bit
                    // texels.
                    Microsoft.DirectX.GraphicsStream pixels = texture.LockRectangle(0, LockFlags.Discard);
                    level = 0;
                    uint* previousLevel = null;
                    uint* dest = (uint*) pixels.InternalDataPointer;
                    uint* src = (uint*) source.Pixels();
                    previousLevel = dest;
                    dest += padTop * width;
                    src += (startRow * source.Width) + startColumn;
                    int row;
                    for (row = 0; row < copyHeight; row++) {
                        dest += padLeft;
                        int column;
                        // viewChannels 3 copies ARGB unchanged, 1 forces alpha to opaque, and any
                        // other value shows alpha as an opaque grey by copying it into red, green
                        // and blue.
                        if (viewChannels == 3) {
                            for (column = 0; column < copyWidth; column++) {
                                *dest++ = *src++;
                            }
                        } else if (viewChannels == 1) {
                            for (column = 0; column < copyWidth; column++) {
                                *dest++ = *src++ | 0xff000000;
                            }
                        } else {
                            for (column = 0; column < copyWidth; column++) {
                                uint alpha = *src++ >> 0x18;
                                *dest++ = (((alpha | (alpha << 8)) | (alpha << 0x10)) | 0xff000000);
                            }
                        }
                        // Fills the rest of the row past the source edge by repeating the last
                        // written texel.
                        for (; column < rowWidth; column++) {
                            *dest = dest[-1];
                            dest++;
                        }
                        src += sourceSkip;
                    }
                    // Rows below the source are filled by copying the row directly above, so the
                    // bottom edge is replicated downward.
                    for (; row < rowCount; row++) {
                        for (int n = 0; n < width; n++) {
                            *dest = dest[-width];
                            dest++;
                        }
                    }
                    // Top padding rows are copied from the first copied row. firstRow is rewound
                    // after each row so every padding row gets that same row.
                    if (padTop > 0) {
                        dest = (uint*) pixels.InternalDataPointer;
                        uint* firstRow = (uint*) pixels.InternalDataPointer;
                        firstRow += padTop * width;
                        row = 0;
                        while (row < padTop) {
                            for (int n = 0; n < width; n++) {
                                *dest++ = *firstRow++;
                            }
                            firstRow -= width;
                            row++;
                        }
                    }
                    // Left padding columns in every row, including the padding rows, repeat the
                    // first real texel of that row.
                    if (padLeft > 0) {
                        dest = (uint*) pixels.InternalDataPointer;
                        uint* firstColumn = dest + padLeft;
                        row = 0;
                        while (row < height) {
                            for (int n = 0; n < padLeft; n++) {
                                *dest++ = *firstColumn;
                            }
                            dest += width - padLeft;
                            firstColumn += width;
                            row++;
                        }
                    }
                    // Converts level 0 in place to the monitor profile only when colour management
                    // is enabled in preferences, the bitmap is not tagged sRGB, and a colour
                    // manager was passed. The stride is width*4 bytes.
                    if (((ImaginaWorkspace.Instance.PersistentState().m_Preferences.m_ColourManagement != 0) && (bitmap.EXIFProperties().ColourSpace() != libimage.Managed.GeEXIFProperties.GeColourSpace.COLOUR_SPACE_SRGB)) && (colourManagement != null)) {
                        colourManagement.BitsToMonitorProfile(ImaginaWorkspace.Instance.PersistentState().ColourManagementOptions(), ImaginaWorkspace.Instance.WindowHandle(), (byte*) pixels.InternalDataPointer, width, height, width * 4, bitmap.EXIFProperties().ColourSpace());
                    }
                    texture.UnlockRectangle(0);
                    level = -1;
                    // Mip levels are built here only when the device is not generating them
                    // automatically and the user has mipmaps enabled.
                    if (!ImaginaWorkspace.Instance.AutoMipMaps() && ImaginaWorkspace.Instance.PersistentState().m_UseMipMaps) {
                        int levelCount = texture.LevelCount;
                        // Each level is a 2x2 box filter of the level above it, which is locked
                        // read-only while the child is locked for writing.
                        for (int mip = 1; mip < levelCount; mip++) {
                            Microsoft.DirectX.GraphicsStream parentStream = texture.LockRectangle(mip - 1, LockFlags.ReadOnly);
                            parentLevel = mip - 1;
                            Microsoft.DirectX.GraphicsStream stream = texture.LockRectangle(mip, LockFlags.None);
                            level = mip;
                            uint* target = (uint*) stream.InternalDataPointer;
                            uint* parent = (uint*) parentStream.InternalDataPointer;
                            previousLevel = target;
                            // Assumes each parent is exactly twice the child's size. parentWidth
                            // is the parent row length in texels.
                            int levelWidth = width >> mip;
                            int parentWidth = levelWidth << 1;
                            int levelHeight = height >> mip;
                            for (int y = 0; y < levelHeight; y++) {
                                for (int x = 0; x < levelWidth; x++) {
                                    uint topLeft = *parent;
                                    uint topRight = parent[1];
                                    uint bottomLeft = parent[parentWidth];
                                    uint bottomRight = parent[parentWidth + 1];
                                    // Sums each channel over the four parent texels, then divides
                                    // by 4. For example, red values 255, 255, 0, 0 sum to 510 and
                                    // give 127.
                                    uint blue = topLeft & 0xff;
                                    uint green = (topLeft >> 8) & 0xff;
                                    uint alpha = topLeft >> 0x18;
                                    uint red = (topLeft >> 0x10) & 0xff;
                                    blue += topRight & 0xff;
                                    green += (topRight >> 8) & 0xff;
                                    red += (topRight >> 0x10) & 0xff;
                                    alpha += topRight >> 0x18;
                                    blue += bottomLeft & 0xff;
                                    green += (bottomLeft >> 8) & 0xff;
                                    red += (bottomLeft >> 0x10) & 0xff;
                                    alpha += bottomLeft >> 0x18;
                                    blue += bottomRight & 0xff;
                                    green += (bottomRight >> 8) & 0xff;
                                    red += (bottomRight >> 0x10) & 0xff;
                                    alpha += bottomRight >> 0x18;
                                    // Moves two parent texels right for each child texel. Adding
                                    // parentWidth after the row skips the second parent row
                                    // already read through the [parentWidth] offset.
                                    parent += 2;
                                    *target++ = ((((blue >> 2) | ((green >> 2) << 8)) | ((red >> 2) << 0x10)) | ((alpha >> 2) << 0x18));
                                }
                                parent += parentWidth;
                            }
                            texture.UnlockRectangle(mip);
                            level = -1;
                            texture.UnlockRectangle(mip - 1);
                            parentLevel = -1;
                        }
                    }
                }
                catch {
                    // On any failure, releases whatever locks are still held and stops the
                    // workspace from producing mipmaps. The exception is not rethrown.
                    if (level != -1) {
                        texture.UnlockRectangle(level);
                    }
                    if (parentLevel != -1) {
                        texture.UnlockRectangle(parentLevel);
                    }
                    ImaginaWorkspace.Instance.DontProduceMipmaps();
                }
                // With automatic mipmaps the device rebuilds the chain from the new level 0.
                if (ImaginaWorkspace.Instance.AutoMipMaps()) {
                    texture.GenerateMipSubLevels();
                }
                // Marks the whole managed texture as changed and asks for it to be loaded into
                // video memory.
                texture.AddDirtyRectangle();
                if (ownsSource) {
                    source.Dispose();
                }
                texture.PreLoad();
            }
            return true;
        }
        /// <summary>
        /// Brings every segment texture of the rendering up to date from bitmap. A high dynamic
        /// range bitmap is exposed into a private copy first. With immediately set, every segment
        /// is filled now. Otherwise a deferred update that holds the exposed bitmap is installed.
        /// In both cases each segment's screen rectangle and texture coordinates are recomputed.
        /// </summary>
        private static bool UpdateTextureCollection(libimage.Managed.GeBitmap bitmap, ImageRendering rendering, int viewChannels, bool requiresExposure, bool immediately, libimage.Managed.GeBitmap histogramBitmap) {
            bool ownsExposed = false;
            libimage.Managed.GeBitmap exposed = bitmap;
            bool got = true;
            if (exposed.IsHighDynamicRange) {
                // Two attempts, each on a fresh copy. The exposure is forced to 32-bit RGBA and
                // reports no error itself, and workspace memory is reclaimed between attempts.
                for (int i = 0; i < 2; i++) {
                    got = false;
                    exposed = new libimage.Managed.GeBitmap(bitmap);
                    ownsExposed = true;
                    if ((exposed != null) && exposed.IsValid) {
                        got = ExposeBitmap(exposed, requiresExposure, true, false);
                        if (!got) {
                            exposed.Dispose();
                        }
                    }
                    if (got) {
                        break;
                    }
                    ImaginaWorkspace.Instance.ReclaimMemory();
                }
            }
            if (!got) {
                return false;
            }
            // Immediate mode finishes any pending deferred update. Deferred mode discards it and
            // installs a new one, passing the exposed bitmap with its ownership flag, and marks
            // the rendering as waiting for textures.
            if (immediately) {
                rendering.m_TextureUpdate.Complete();
                rendering.LoadState = ImageRendering.LoadingState.Loaded;
            } else {
                rendering.m_TextureUpdate.Dispose();
                rendering.m_TextureUpdate = new ImageRenderingTextureUpdate(exposed, ownsExposed, viewChannels);
                rendering.LoadState = ImageRendering.LoadingState.WaitingForTextures;
            }
            // left and top start at -1, so each tile's texel 0 is one source pixel before the area
            // it shows. Tiles step by 510, so neighbours overlap by two source pixels and
            // filtering at the seams reads real neighbours.
            int index = 0;
            int top = -1;
            ImageRendering.RenderingSegment segment = rendering.Segment(0);
            for (int j = 0; j < rendering.m_NumSegmentsY; j++) {
                int left = -1;
                int segmentWidth = m_MaxTextureSize;
                int segmentHeight = m_MaxTextureSize;
                for (int k = 0; k < rendering.m_NumSegmentsX; k++) {
                    segment = rendering.Segment(index);
                    // Copies without scaling and starts at (left, top). Each tile with a negative
                    // start gets the replicated border. A failed copy marks the result false but
                    // does not stop the layout.
                    if (immediately && !UpdateTexture(exposed, segment.Texture(), left, top, false, viewChannels, true, m_ColourManagement)) {
                        got = false;
                    }
                    // The tile shows source pixels sx0 to sx1, which is 510 pixels, mapped from
                    // texel 1 to texel 511. For tile 0 that is 0 to 510, with u0 = 1/512 and u1 =
                    // 511/512.
                    segment.sx0 = left + 1;
                    segment.sy0 = top + 1;
                    segment.sx1 = segment.sx0 + (segmentWidth - 2);
                    segment.sy1 = segment.sy0 + (segmentHeight - 2);
                    segment.u0 = 1f / ((float) segmentWidth);
                    segment.v0 = 1f / ((float) segmentHeight);
                    segment.u1 = 1f - segment.u0;
                    segment.v1 = 1f - segment.v0;
                    // The last tile is trimmed to the bitmap edge. For a 600-wide bitmap, tile 1
                    // has sx0 510 and sx1 1020, so fraction is 90/510, sx1 becomes 600 and u1
                    // becomes 91/512.
                    if (segment.sx1 > bitmap.Width) {
                        float fraction = (bitmap.Width - segment.sx0) / (segment.sx1 - segment.sx0);
                        segment.sx1 = segment.sx0 + ((segment.sx1 - segment.sx0) * fraction);
                        segment.u1 = segment.u0 + ((segment.sx1 - segment.sx0) * segment.u0);
                    }
                    if (segment.sy1 > bitmap.Height) {
                        float fraction = (bitmap.Height - segment.sy0) / (segment.sy1 - segment.sy0);
                        segment.sy1 = segment.sy0 + ((segment.sy1 - segment.sy0) * fraction);
                        segment.v1 = segment.v0 + ((segment.sy1 - segment.sy0) * segment.v0);
                    }
                    left += segmentWidth - 2;
                    index++;
                }
                top += segmentHeight - 2;
            }
            rendering.SetupHistogram(bitmap, histogramBitmap);
            // In deferred mode the exposed copy is not disposed here, because the pending update
            // now holds it.
            if (ownsExposed && immediately) {
                exposed.Dispose();
            }
            return got;
        }
        /// <summary>
        /// Called per frame to continue a deferred update, filling segments in order from the
        /// update's index. It stops once at least the time budget has passed and the minimum extra
        /// segment count has been done. When all segments are filled, it completes the update and
        /// marks the rendering loaded. The return value is always true.
        /// </summary>
        public static bool UpdateTextureCollection(ImageRendering rendering, Microsoft.DirectX.Direct3D.Device device, double frameTime, bool in3DView, bool slideShow) {
            if (rendering.TextureUpdateIsActive && (rendering.m_TextureUpdate.Bitmap != null)) {
                int updates = 0;
                // minimumUpdates grows with frame time and segment count. For example, 0.1 seconds
                // with 20 segments gives 1.
                int minimumUpdates = (int) ((frameTime * rendering.NumSegments()) * 0.5);
                double elapsed = 0.0;
                // Allows 12.5 ms of upload time per call while the workspace is animating, and 40
                // ms otherwise.
                double budget = 0.0125;
                if (!ImaginaWorkspace.Instance.IsAnimating()) {
                    budget = 0.04;
                }
                while (true) {
                    m_Timer.Start();
                    if (rendering.m_TextureUpdate.UpdateIndex < rendering.NumSegments()) {
                        ImageRendering.RenderingSegment segment = rendering.Segment(rendering.m_TextureUpdate.UpdateIndex);
                        // Deferred segments are created without textures. A texture is taken from
                        // the allocator the first time that segment is filled.
                        if (segment.Texture() == null) {
                            Texture resource = rendering.TextureAllocator.GetResource() as Texture;
                            resource.AutoGenerateFilterType = TextureFilter.Linear;
                            segment.Texture(resource, device);
                        }
                        if (segment.Texture() != null) {
                            // Starts one pixel before the segment's first shown source pixel,
                            // matching the bordered layout set up in UpdateTextureCollection.
                            UpdateTexture(rendering.m_TextureUpdate.Bitmap, segment.Texture(), (int) (segment.sx0 - 1f), (int) (segment.sy0 - 1f), false, rendering.m_TextureUpdate.ViewChannels, true, m_ColourManagement);
                        }
                        rendering.m_TextureUpdate.Update();
                    } else {
                        rendering.m_TextureUpdate.Complete();
                        if (in3DView) {
                            rendering.ResetPosition(in3DView, slideShow, true);
                        }
                        break;
                    }
                    m_Timer.Stop();
                    elapsed += m_Timer.Duration;
                    // updates only counts once the budget is spent, so after the segment that
                    // crosses the budget, minimumUpdates more segments are filled before stopping.
                    // With minimumUpdates 1, that is one more segment.
                    if ((elapsed >= budget) && (updates++ >= minimumUpdates)) {
                        break;
                    }
                }
            }
            if (!rendering.TextureUpdateIsActive) {
                rendering.LoadState = ImageRendering.LoadingState.Loaded;
            }
            return true;
        }
        /// <summary>
        /// Entry point for a whole rendering. It returns false for a zero-sized bitmap, and true
        /// without doing anything when the device or rendering is missing, an image is moving, or
        /// the bitmap is not valid. Otherwise it sizes the segment grid, rebuilds segments when the
        /// grid changes, and fills them through UpdateTextureCollection.
        /// </summary>
        public static bool UpdateTexture(ImageRendering rendering, Microsoft.DirectX.Direct3D.Device device, int viewChannels, bool requiresExposure, bool immediately, libimage.Managed.GeBitmap histogramBitmap) {
            if (((device != null) && (rendering != null)) && ((rendering.m_MovingImage == null) && rendering.BitmapIsValid())) {
                int width = rendering.Bitmap.Width;
                int height = rendering.Bitmap.Height;
                if ((width == 0) || (height == 0)) {
                    return false;
                }
                // Each tile keeps one pixel of border on each side, so 510 of its 512 texels show
                // image.
                int border = 2;
                int textureWidth = width;
                int textureHeight = height;
                int paddedWidth = width + border;
                int paddedHeight = height + border;
                GetTextureBounds(device, ref textureWidth, ref textureHeight);
                GetTextureBounds(device, ref paddedWidth, ref paddedHeight);
                int segmentsX = 1;
                int segmentsY = 1;
                // A single tile is used while the image plus border fits in 512. Otherwise the
                // count is width divided by 510, rounded up. For example, 1200 gives 3 and 511
                // gives 2, while 510 still gives 1.
                if ((width + border) > 0x200 || (height + border) > 0x200) {
                    int usableWidth = 0x200 - border;
                    int usableHeight = 0x200 - border;
                    if (usableWidth < width) {
                        segmentsX = width / usableWidth;
                        int wholeX = segmentsX;
                        int extraX;
                        if ((segmentsX * usableWidth) == width) {
                            extraX = 0;
                        } else {
                            extraX = 1;
                        }
                        segmentsX = wholeX + extraX;
                    }
                    if (usableHeight < height) {
                        segmentsY = height / usableHeight;
                        int wholeY = segmentsY;
                        int extraY;
                        if ((segmentsY * usableHeight) == height) {
                            extraY = 0;
                        } else {
                            extraY = 1;
                        }
                        segmentsY = wholeY + extraY;
                    }
                }
                // Existing segments and their textures are reused when the grid shape is
                // unchanged. Otherwise they are disposed and recreated row by row, which matches
                // the index order used in UpdateTextureCollection.
                if (((rendering.m_Segments.Count == 0) || (rendering.m_NumSegmentsX != segmentsX)) || (rendering.m_NumSegmentsY != segmentsY)) {
                    rendering.DisposeSegments();
                    rendering.m_NumSegmentsX = segmentsX;
                    rendering.m_NumSegmentsY = segmentsY;
                    for (int i = 0; i < rendering.m_NumSegmentsY; i++) {
                        for (int j = 0; j < rendering.m_NumSegmentsX; j++) {
                            Texture texture = null;
                            // Textures are taken from the allocator up front only for immediate
                            // updates. Deferred segments start with none and get one when first
                            // filled.
                            if (immediately) {
                                texture = rendering.TextureAllocator.GetResource() as Texture;
                                texture.AutoGenerateFilterType = TextureFilter.Linear;
                            }
                            rendering.m_Segments.Add(new ImageRendering.StaticRenderingSegment(texture, device, rendering));
                        }
                    }
                }
                return UpdateTextureCollection(rendering.Bitmap, rendering, viewChannels, requiresExposure, immediately, histogramBitmap);
            }
            return true;
        }
    }
}
