/*
 * Draws the image workspace's overlays onto a Direct3D device: segmented image textures in 3D, the
 * dimmed surround, border and grab handles of a crop selection, a loading checkerboard, an arrow,
 * a histogram, an accept tag and a tiled logo. Outside the 3D image path, each shape takes the
 * next buffer from one of three vertex pools, locks it with Discard, writes pre-transformed
 * screen-space vertices, unlocks it, sets texture, blending and vertex format, and issues a draw
 * call. RenderCropping passes the crop rectangle to RenderSelection, which calls RenderQuad for
 * each handle, and RenderCheckerboard calls RenderCheckerboardSection once per square. Most
 * methods switch the Z buffer off while drawing and back on before returning.
 */
#region Using directives


using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;

using Screen = System.Windows.Forms.Screen;
using Control = System.Windows.Forms.Control;
using Point = System.Drawing.Point;

#endregion

namespace Alronor
{
    public sealed partial class ImaginaWorkspace : DevComponents.DotNetBar.Office2007RibbonForm
    {
        /// <summary>
        /// Returns false only when a texture upload through UpdateTexture fails; every skip case
        /// (no rendering, nothing loaded yet, an upload in progress, no segments) returns true, so
        /// true means nothing failed, not that something was drawn.
        /// </summary>
        public static bool RenderRendering3D(ImageRendering rendering, Device device, VertexBufferArray vertexBuffer, 
            Control window, ImaginaWindow subWindow, bool alphaBlended, bool magFilter)
        {
            if (rendering == null)
                return (true);

            // Movies pass this check and the next one without a valid bitmap or texture.
            if (!rendering.BitmapIsValid() && !rendering.IsMovie())
                return (true);

            // Builds the textures on first draw, once loading has finished, for still images that
            // have none yet.
            if (!rendering.HasTexture() && !rendering.IsMovie() && rendering.LoadState == ImageRendering.LoadingState.Loaded)
            {
                if (!UpdateTexture(rendering, device, true, null))
                    return (false);
            }

            // An upload is still running, so the segment textures may be incomplete; drawing is
            // skipped for this frame.
            if (rendering.TextureUpdateIsActive)
                return (true); // Come back later.

            if (rendering.NumSegments() < 1)
                return (true);

            // Extend 3D rendering by a small fraction to ensure whole image is drawn.
            Vector2 extent3D = rendering.Extent3D(window, subWindow) + new Vector2(0.01f, 0.01f);
            // Passes the plane the grown extent, a 0xf0f0f0 colour and the rendering's alpha,
            // before any sampler state below is set.
            RenderPlane3D(rendering, device, vertexBuffer, rendering.Position3D(), extent3D,
                rendering.Matrix3D(true), null, 0xf0f0f0, rendering.m_Alpha, false);

            device.RenderState.MultiSampleAntiAlias = Instance.PersistentState().m_MultiSampleAntiAliasing;
            // The sampler and blend settings below are made after this common setup so they are
            // not overwritten by it.
            SetupSingleTexturing(device);

            // Set mipmapping filter.
            TextureFilter mipFilter = TextureFilter.None;
            // The mip filter stays None, so no mip level is sampled, unless mipmaps are enabled
            // and either the device generates them or the first segment's texture has more than
            // one level.
            if (Instance.PersistentState().m_UseMipMaps)
            {
                if (Instance.AutoMipMaps() || rendering.Segment(0).Texture().LevelCount > 1)
                {
                    device.SamplerState[0].MipMapLevelOfDetailBias = Instance.PersistentState().m_MipmapDetailBias;
                    // Smooth mipmapping uses the workspace's configured filter, otherwise the
                    // nearest mip level is taken with Point.
                    mipFilter = Instance.PersistentState().m_SmoothMipMaps ? Instance.m_MipMapFilter : TextureFilter.Point;
                }
            }
            device.SamplerState[0].MipFilter = mipFilter;

            // Set magnification filtering.
            device.SamplerState[0].MinFilter = Instance.PersistentState().m_SmoothMinification ? 
                TextureFilter.Linear : TextureFilter.Point;
            // Minification and magnification each choose Linear or Point from their own
            // preference.
            device.SamplerState[0].MagFilter = Instance.PersistentState().m_SmoothMagnification ? 
                TextureFilter.Linear : TextureFilter.Point;

            // Standard source-over blending: result = src * srcAlpha + dst * (1 - srcAlpha).
            if (alphaBlended)
            {
                device.RenderState.AlphaBlendEnable = true;
                device.RenderState.SourceBlend = Blend.SourceAlpha;
                device.RenderState.DestinationBlend = Blend.InvSourceAlpha;
            }
            else
            {
                device.RenderState.AlphaBlendEnable = false;
            }

            // With the Z buffer off, later segments simply draw over earlier ones.
            device.RenderState.ZBufferEnable = false;
            device.RenderState.Lighting = false;
            device.RenderState.ColorVertex = true;
            device.VertexFormat = ImageRendering.VertexLayout3D.Format;

            // s is the row-major segment index, s = y * m_NumSegmentsX + x; for a 3 by 2 grid, x =
            // 1, y = 1 gives s = 4.
            int s = 0;
            for (int y = 0; y < rendering.m_NumSegmentsY; y++)
            {
                // s++ sits in the loop header, so a continue still advances s and keeps it in step
                // with x and y.
                for (int x = 0; x < rendering.m_NumSegmentsX; x++, s++)
                {
                    // Only render with vertices.
                    if (s >= rendering.NumSegments() || !rendering.SetupVertices3D(device, window, subWindow, x, y))
                        continue;

                    // Transfer texture to device and render to screen.
                    Texture texture = rendering.Segment(s).Texture();

                    // A segment without a texture is skipped rather than drawn untextured.
                    if (texture == null)
                        continue;

                    device.SetTexture(0, texture);
                    device.SetStreamSource(0, rendering.Segment(s).Vertices3D(), 0);
                    // Two triangles from a four-vertex strip form the segment's quad.
                    device.DrawPrimitives(PrimitiveType.TriangleStrip, 0, 2);
                }
            }

            // Restores default sampler settings (the workspace mip filter, linear min and mag,
            // zero bias) so other drawing is not affected by the preferences applied above.
            device.SamplerState[0].MipFilter = Instance.m_MipMapFilter;
            device.SamplerState[0].MinFilter = device.SamplerState[0].MagFilter = TextureFilter.Linear;
            device.SamplerState[0].MipMapLevelOfDetailBias = 0;

            device.RenderState.ZBufferEnable = true;
            device.RenderState.AlphaBlendEnable = false;

            // Also reached when every segment was skipped.
            return (true);
        }

        // Quadrilateral rendering for window grabbers.
        private void RenderQuad(int x, int y, bool shadow)
        {
            // Draws a small square grab handle centred on pixel (x, y). When shadow is set, a
            // black square one pixel larger on each side is drawn first, then the handle in the
            // opaque window background colour on top of it.
            VertexBuffer vertexBuffer = m_QuadVertices.NextVertexBuffer();
            m_D3DDevice.RenderState.ZBufferEnable = false;
            // No texture is bound, so the quad takes its colour from the vertex diffuse colour.
            m_D3DDevice.SetTexture(0, null);

            // Runs i = 1 (shadow) before i = 0 (handle) so that the handle overdraws the middle of
            // the shadow.
            for (int i = 1; i >= 0; i--)
            {
                if (i != 1 || shadow)
                {
                    // Both colours are forced fully opaque by setting the alpha byte to 0xff.
                    int colour = i != 0 ? unchecked((int)0xff000000) : unchecked(Preferences().m_WindowBackgroundColour.ToArgb() | (int)0xff000000);

                    // Pad quad for when the window is on a high definition monitor.
                    int pad = 2;
                    // On render windows wider than 1280 pixels the handle grows by one pixel on
                    // each side.
                    if (RenderingWindow().ClientSize.Width > 1280)
                        pad += 1;

                    // Expand with borders.
                    int x0 = x - pad - i, x1 = x + pad + 1 + i, y0 = y - pad - i, y1 = y + pad + 1 + i;

                    // x1 and y1 are exclusive: with x = 100, pad = 2 and i = 0, x0 = 98 and x1 =
                    // 103 cover pixels 98 to 102, centred on 100; the shadow pass (i = 1) covers
                    // 97 to 103.
                    unsafe
                    {
                        // Discard hands back a fresh buffer, so all vertices must be written
                        // again.
                        CustomVertex.TransformedColored[] data = (CustomVertex.TransformedColored[])
                            vertexBuffer.Lock(0, LockFlags.Discard);
                        // Centered on 0.5, 0.5.
                        data[0].Position = new Vector4(x0 - 0.5f, y0 - 0.5f, 0.5f, 0.5f);
                        // Subtracting 0.5 aligns the quad edges with pixel boundaries for
                        // pre-transformed vertices, so whole pixels are filled.
                        data[0].Color = colour;

                        data[1].Position = new Vector4(x1 - 0.5f, y0 - 0.5f, 0.5f, 0.5f);
                        data[1].Color = colour;

                        data[2].Position = new Vector4(x1 - 0.5f, y1 - 0.5f, 0.5f, 0.5f);
                        data[2].Color = colour;

                        data[3].Position = new Vector4(x0 - 0.5f, y1 - 0.5f, 0.5f, 0.5f);
                        data[3].Color = colour;

                        data[4].Position = new Vector4(x0 - 0.5f, y0 - 0.5f, 0.5f, 0.5f);
                        data[4].Color = colour;

                        vertexBuffer.Unlock();

                        // Pre-transformed coloured vertices bypass the transform and lighting
                        // stages, so positions are screen pixels.
                        m_D3DDevice.VertexFormat = VertexFormats.Diffuse | VertexFormats.Transformed;
                        m_D3DDevice.SetStreamSource(0, vertexBuffer, 0);
                        // A fan of two triangles reads only the first four vertices; the fifth, a
                        // copy of the first, is not used by this draw.
                        m_D3DDevice.DrawPrimitives(PrimitiveType.TriangleFan, 0, 2);
                    }
                }
            }

            // Restores the Z buffer for the caller; RenderSelection depends on this between
            // handles.
            m_D3DDevice.RenderState.ZBufferEnable = true;
        }
        private void RenderCropping(ImaginaWindow subWindow)
        {            
            // Stage 0 draws nothing; any later stage draws the selection, and stages above 1 add
            // the drag handles.
            if (m_WindowOperation == WindowOperation.Cropping && m_CroppingStage > 0)
            {
                // Corner handles are hidden while cropping to a fixed ratio or while
                // straightening.
                RenderSelection(m_CropX0, m_CropY0, m_CropX1, m_CropY1, m_CroppingStage > 1,
                    !m_CropToRatio && !m_StraighteningCropping, subWindow);
            }
        }
        private void RenderSelection(int x0, int y0, int x1, int y1, bool dragHandles, bool dragCorners, ImaginaWindow subWindow)
        {
            // Draws with the border on.
            RenderSelection(x0, y0, x1, y1, dragHandles, dragCorners, true, subWindow);
        }
        /// <summary>
        /// Dims everything in the sub window outside the rectangle x0..x1, y0..y1, optionally
        /// outlines it and draws grab handles on its edges and corners. The corners may be given in
        /// any order.
        /// </summary>
        private void RenderSelection(int x0, int y0, int x1, int y1, bool dragHandles, bool dragCorners, bool border, ImaginaWindow subWindow)
        {
            // Semi-transparent cropping effect on the outer area.
            VertexBuffer vertexBuffer = m_CroppingVertices.NextVertexBuffer();
            CustomVertex.TransformedColored[] data;
            // The top byte is alpha, 0x40 of 0xff, so the dimming tint is about a quarter opaque.
            int colour = 0x408080ff;

            // Make sure points are consistent.
            if (x1 < x0)
            {
                // Swapping makes x0 <= x1 and y0 <= y1, which the band layout and handle midpoints
                // below expect.
                int tmp = x0;
                x0 = x1;
                x1 = tmp;
            }
            if (y1 < y0)
            {
                int tmp = y0;
                y0 = y1;
                y1 = tmp;
            }

            data = (CustomVertex.TransformedColored[])
                vertexBuffer.Lock(0, LockFlags.Discard);

            // The bands span the sub window's client rectangle, in the same coordinates as the
            // selection corners.
            int vleft, vtop, vright, vbottom, step;
            Point point = subWindow.ClientLocation;
            vleft = point.X;
            vtop = subWindow.ClientLocation.Y;
            vright = vleft + subWindow.ClientSize.Width;
            vbottom = vtop + subWindow.ClientSize.Height;

            // Each band is six vertices, two triangles (top-left, top-right, bottom-left) and
            // (top-right, bottom-right, bottom-left), with the shared corners copied.
            step = 0;
            // Top band: the full width from the window top down to y0.
            data[step + 0].Position = new Vector4(vleft, vtop, 0.5f, 0.5f);                        data[step + 0].Color = colour;
            data[step + 1].Position = new Vector4(vright, vtop, 0.5f, 0.5f);                       data[step + 1].Color = colour;
            data[step + 2].Position = new Vector4(vleft, y0, 0.5f, 0.5f);                          data[step + 2].Color = colour;
            data[step + 3] = data[step + 1];
            data[step + 4].Position = new Vector4(vright, y0, 0.5f, 0.5f);                         data[step + 4].Color = colour;
            data[step + 5] = data[step + 2];

            step += 6;
            // Bottom band: the full width from y1 to the window bottom.
            data[step + 0].Position = new Vector4(vleft, y1, 0.5f, 0.5f);                          data[step + 0].Color = colour;
            data[step + 1].Position = new Vector4(vright, y1, 0.5f, 0.5f);                         data[step + 1].Color = colour;
            data[step + 2].Position = new Vector4(vleft, vbottom, 0.5f, 0.5f);                     data[step + 2].Color = colour;
            data[step + 3] = data[step + 1];
            data[step + 4].Position = new Vector4(vright, vbottom, 0.5f, 0.5f);                    data[step + 4].Color = colour;
            data[step + 5] = data[step + 2];

            step += 6;
            // Left band: between y0 and y1 only, from the window's left edge to x0, so it does not
            // overlap the top and bottom bands.
            data[step + 0].Position = new Vector4(vleft, y0, 0.5f, 0.5f);                          data[step + 0].Color = colour;
            data[step + 1].Position = new Vector4(x0, y0, 0.5f, 0.5f);                             data[step + 1].Color = colour;
            data[step + 2].Position = new Vector4(vleft, y1, 0.5f, 0.5f);                          data[step + 2].Color = colour;
            data[step + 3] = data[step + 1];
            data[step + 4].Position = new Vector4(x0, y1, 0.5f, 0.5f);                             data[step + 4].Color = colour;
            data[step + 5] = data[step + 2];

            step += 6;
            // Right band: between y0 and y1, from x1 to the window's right edge.
            data[step + 0].Position = new Vector4(x1, y0, 0.5f, 0.5f);                             data[step + 0].Color = colour;
            data[step + 1].Position = new Vector4(vright, y0, 0.5f, 0.5f);                         data[step + 1].Color = colour;
            data[step + 2].Position = new Vector4(x1, y1, 0.5f, 0.5f);                             data[step + 2].Color = colour;
            data[step + 3] = data[step + 1];
            data[step + 4].Position = new Vector4(vright, y1, 0.5f, 0.5f);                         data[step + 4].Color = colour;
            data[step + 5] = data[step + 2];

            vertexBuffer.Unlock();

            SetupSingleTexturing(m_D3DDevice);
            m_D3DDevice.SetTexture(0, null);
            m_D3DDevice.RenderState.ZBufferEnable = false;
            m_D3DDevice.RenderState.AlphaBlendEnable = true;
            m_D3DDevice.RenderState.SourceBlend = Blend.SourceAlpha;
            m_D3DDevice.RenderState.DestinationBlend = Blend.InvSourceAlpha;
            m_D3DDevice.VertexFormat = VertexFormats.Diffuse | VertexFormats.Transformed;
            m_D3DDevice.SetStreamSource(0, vertexBuffer, 0);
            // Four bands of two triangles give 8 triangles from the 24 vertices.
            m_D3DDevice.DrawPrimitives(PrimitiveType.TriangleList, 0, 8);

            // Blending is turned off so the border and handles draw opaque.
            m_D3DDevice.RenderState.AlphaBlendEnable = false;

            // A second buffer from the pool holds the border, leaving the band vertices untouched.
            if (border)
            {
                // Thin border around cropping rectangle.
                vertexBuffer = m_CroppingVertices.NextVertexBuffer();
                data = (CustomVertex.TransformedColored[])vertexBuffer.Lock(0, LockFlags.Discard);
                // The border uses the window background colour forced fully opaque.
                colour = unchecked(Preferences().m_WindowBackgroundColour.ToArgb() | (int)0xff000000);

                // Five points close the outline: the fifth repeats the first, and a line strip
                // over five points draws four lines.
                data[0].Position = new Vector4(x0, y0, 0.5f, 0.5f);           data[0].Color = colour;
                data[1].Position = new Vector4(x1, y0, 0.5f, 0.5f);           data[1].Color = colour;
                data[2].Position = new Vector4(x1, y1, 0.5f, 0.5f);           data[2].Color = colour;
                data[3].Position = new Vector4(x0, y1, 0.5f, 0.5f);           data[3].Color = colour;
                data[4].Position = new Vector4(x0, y0, 0.5f, 0.5f);           data[4].Color = colour;

                vertexBuffer.Unlock();

                m_D3DDevice.VertexFormat = VertexFormats.Diffuse | VertexFormats.Transformed;
                m_D3DDevice.SetStreamSource(0, vertexBuffer, 0);
                m_D3DDevice.DrawPrimitives(PrimitiveType.LineStrip, 0, 4);
            }

            // Handles are drawn after the bands and border so that they appear on top.
            m_D3DDevice.RenderState.ZBufferEnable = true;
        
            if (dragHandles)
            {
                if (dragCorners)
                {
                    // Render corner grabbers.
                    RenderQuad(x0, y0, true);
                    // Order is top-left, top-right, bottom-right, bottom-left.
                    RenderQuad(x1, y0, true);
                    RenderQuad(x1, y1, true);
                    RenderQuad(x0, y1, true);
                }

                // Render side grabbers.
                RenderQuad((x0 + x1) >> 1, y0, true);
                // Midpoints use a right shift, which rounds down; x0 = 10 and x1 = 21 give 15.
                RenderQuad(x1, (y0 + y1) >> 1, true);
                RenderQuad((x0 + x1) >> 1, y1, true);
                RenderQuad(x0, (y0 + y1) >> 1, true);
            }
        }

        // Render grid of semi-transparent squares before loading done.
        private void RenderCheckerboard()
        {
            // Nothing is drawn while the intensity is zero or less.
            if (m_CheckerIntensity > 0)
            {
                SetupSingleTexturing(m_D3DDevice);
                m_D3DDevice.SetTexture(0, null);
                m_D3DDevice.RenderState.ZBufferEnable = false;
                m_D3DDevice.RenderState.AlphaBlendEnable = true;
                m_D3DDevice.RenderState.SourceBlend = Blend.SourceAlpha;
                m_D3DDevice.RenderState.DestinationBlend = Blend.InvSourceAlpha;

                // Square size comes from the working area of the screen showing the workspace, not
                // from the image window.
                Screen screen = Screen.FromControl(Instance);
                float screenAspect = (float)screen.WorkingArea.Width / (float)screen.WorkingArea.Height;
                // The longer side of the working area is divided by m_StopAnimatingFrames: a 1920
                // by 1040 area and a value of 16 give divisions = 120.
                int divisions = (screenAspect < 1.0f) ? screen.WorkingArea.Height / m_StopAnimatingFrames :
                    screen.WorkingArea.Width / m_StopAnimatingFrames;

                // cy and cx are square centres, spaced 2 * divisions apart, starting one
                // half-square in from the window's corner.
                int cy = divisions;
                // Rows continue while a square's top edge is still above the bottom of the image
                // window; i flips each row to offset the pattern.
                for (int i = 0; cy - divisions < m_ImageWindow.Size.Height; cy += divisions * 2, i ^= 1)
                {
                    // c starts from the row's i and flips each column, so neighbouring squares
                    // alternate in both directions.
                    for (int c = i, cx = divisions; cx - divisions < m_ImageWindow.Size.Width; cx += divisions * 2, c ^= 1)
                    {
                        // A half-size of divisions + 1 makes each square one pixel wider on each
                        // side than its spacing, so neighbours overlap and no gaps appear between
                        // them.
                        RenderCheckerboardSection(cx + m_ImageWindow.ClientLocation.X, cy + m_ImageWindow.ClientLocation.Y,
                            divisions + 1, divisions + 1, c);
                    }
                }

                // Alpha blending is left on when this returns.
                m_D3DDevice.RenderState.ZBufferEnable = true;
            }
        }
        /// <summary>
        /// Draws a tinted square centred on (x, y) whose half-width and half-height are width and
        /// height; half (0 or 1) chooses the lighter or darker alpha.
        /// </summary>
        private void RenderCheckerboardSection(int x, int y, int width, int height, int half)
        {
            VertexBuffer vertexBuffer = m_QuadVertices.NextVertexBuffer();
            // The shift binds tighter than the OR, so the product lands in the alpha byte: an
            // intensity of 1 gives alpha 48 when half is 0 and 96 when half is 1.
            int colour = (0x8080ff | (int)(m_CheckerIntensity * 48 * (half + 1)) << 24);
            // The square spans twice the given half-sizes: width 121 around x = 200 runs from 79
            // to 321.
            int x0 = x - width, x1 = x + width, y0 = y - height, y1 = y + height;

            unsafe
            {
                CustomVertex.TransformedColored[] data = (CustomVertex.TransformedColored[])
                    vertexBuffer.Lock(0, LockFlags.Discard);

                // Centered on 0.5, 0.5.
                data[0].Position = new Vector4(x0 - 0.5f, y0 - 0.5f, 0.5f, 0.5f);
                data[0].Color = colour;

                data[1].Position = new Vector4(x1 - 0.5f, y0 - 0.5f, 0.5f, 0.5f);
                data[1].Color = colour;                

                data[2].Position = new Vector4(x1 - 0.5f, y1 - 0.5f, 0.5f, 0.5f);
                data[2].Color = colour;

                data[3].Position = new Vector4(x0 - 0.5f, y1 - 0.5f, 0.5f, 0.5f);
                data[3].Color = colour;

                data[4].Position = new Vector4(x0 - 0.5f, y0 - 0.5f, 0.5f, 0.5f);
                data[4].Color = colour;

                vertexBuffer.Unlock();

                m_D3DDevice.VertexFormat = VertexFormats.Diffuse | VertexFormats.Transformed;
                m_D3DDevice.SetStreamSource(0, vertexBuffer, 0);
                // Uses the first four of the five vertices as two fan triangles, as in RenderQuad.
                m_D3DDevice.DrawPrimitives(PrimitiveType.TriangleFan, 0, 2);
            }
        }

        // Render arrow.
        private void RenderArrow(int x0, int y0, int x1, int y1, int corner)
        {
            // The arrow takes the window background's RGB and the thumbnails window's transparency
            // as its alpha; a transparency of 0.5 gives alpha 127.
            int colour = 0;
            colour |= Preferences().m_WindowBackgroundColour.R << 16;
            colour |= Preferences().m_WindowBackgroundColour.G << 8;
            colour |= Preferences().m_WindowBackgroundColour.B;
            colour |= ((int)(m_ThumbnailsWindow.Transparency * 255) << 24);

            // These vertices carry texture coordinates as well as colour, so they come from the
            // main vertex pool.
            VertexBuffer vertexBuffer = m_MainVertices.NextVertexBuffer();
            unsafe
            {
                CustomVertex.TransformedColoredTextured[] data = (CustomVertex.TransformedColoredTextured[])
                    vertexBuffer.Lock(0, LockFlags.Discard);

                // The quad starts with the texture upright: u runs 0 to 1 left to right and v runs
                // 0 to 1 top to bottom.
                data[0].Position = new Vector4(x0 - 0.5f, y0 - 0.5f, 0.5f, 0.5f);
                data[0].Color = colour;
                data[0].Tu = 0;
                data[0].Tv = 0;

                data[1].Position = new Vector4(x1 - 0.5f, y0 - 0.5f, 0.5f, 0.5f);
                data[1].Color = colour;
                data[1].Tu = 1;
                data[1].Tv = 0;

                data[2].Position = new Vector4(x1 - 0.5f, y1 - 0.5f, 0.5f, 0.5f);
                data[2].Color = colour;
                data[2].Tu = 1;
                data[2].Tv = 1;

                data[3].Position = new Vector4(x0 - 0.5f, y1 - 0.5f, 0.5f, 0.5f);
                data[3].Color = colour;
                data[3].Tu = 0;
                data[3].Tv = 1;

                // Bits above the low two choose a mirror. A value of exactly 4 swaps the left and
                // right u, and exactly 8 swaps the top and bottom v. Any other combination of
                // these bits, such as 12, mirrors nothing.
                if ((corner & (~3)) == 4)
                {
                    // Swaps u between the left and right vertices of each row.
                    float swap0 = data[0].Tu, swap3 = data[3].Tu;
                    data[0].Tu = data[1].Tu;
                    data[3].Tu = data[2].Tu;
                    data[1].Tu = swap0;
                    data[2].Tu = swap3;
                }
                if ((corner & (~3)) == 8)
                {
                    float swap0 = data[0].Tv, swap1 = data[1].Tv;
                    data[0].Tv = data[3].Tv;
                    data[1].Tv = data[2].Tv;
                    data[3].Tv = swap0;
                    data[2].Tv = swap1;
                }

                // The low two bits of corner give the number of quarter turns, applied after any
                // mirror.
                for (int c = 0; c < (corner & 3); c++)
                {
                    // Each turn moves every vertex's coordinates one vertex forward round the
                    // quad, vertex 3's wrapping to vertex 0. With corner = 1, the top-left vertex
                    // shows texel (0, 1), so the arrow turns 90 degrees clockwise; 2 and 3 give
                    // 180 and 270 degrees.
                    float tmp_u = data[3].Tu;
                    float tmp_v = data[3].Tv;

                    for (int r = 3; r > 0; r--)
                    {
                        data[r].Tu = data[r - 1].Tu;
                        data[r].Tv = data[r - 1].Tv;
                    }

                    data[0].Tu = tmp_u;
                    data[0].Tv = tmp_v;
                }

                vertexBuffer.Unlock();

                SetupSingleTexturing(m_D3DDevice);
                m_D3DDevice.RenderState.ZBufferEnable = false;
                // The arrow texture is bound; the vertex colour and alpha written above go with
                // it.
                m_D3DDevice.SetTexture(0, m_ArrowTexture);
                m_D3DDevice.RenderState.AlphaBlendEnable = true;
                m_D3DDevice.RenderState.SourceBlend = Blend.SourceAlpha;
                m_D3DDevice.RenderState.DestinationBlend = Blend.InvSourceAlpha;
                // Texture1 adds the single pair of coordinates each vertex carries.
                m_D3DDevice.VertexFormat = VertexFormats.Transformed | VertexFormats.Diffuse | VertexFormats.Texture1;
                m_D3DDevice.SetStreamSource(0, vertexBuffer, 0);
                m_D3DDevice.DrawPrimitives(PrimitiveType.TriangleFan, 0, 2);
                m_D3DDevice.RenderState.AlphaBlendEnable = false;
            }
        }

        // Render histogram.
        private void RenderHistogram(int x0, int y0, int x1, int y1, Texture texture, int colour)
        {
            // Draws the histogram texture stretched over x0..x1, y0..y1, with the given colour
            // written to each vertex; a null texture draws nothing.
            if (texture != null)
            {
                // The texture covers the quad exactly once, corner to corner.
                VertexBuffer vertexBuffer = m_MainVertices.NextVertexBuffer();
                CustomVertex.TransformedColoredTextured[] data = (CustomVertex.TransformedColoredTextured[])
                    vertexBuffer.Lock(0, LockFlags.Discard);

                data[0].Position = new Vector4(x0 - 0.5f, y0 - 0.5f, 0.5f, 0.5f);
                data[0].Color = colour;
                data[0].Tu = 0;
                data[0].Tv = 0;

                data[1].Position = new Vector4(x1 - 0.5f, y0 - 0.5f, 0.5f, 0.5f);
                data[1].Color = colour;
                data[1].Tu = 1;
                data[1].Tv = 0;

                data[2].Position = new Vector4(x1 - 0.5f, y1 - 0.5f, 0.5f, 0.5f);
                data[2].Color = colour;
                data[2].Tu = 1;
                data[2].Tv = 1;

                data[3].Position = new Vector4(x0 - 0.5f, y1 - 0.5f, 0.5f, 0.5f);
                data[3].Color = colour;
                data[3].Tu = 0;
                data[3].Tv = 1;

                vertexBuffer.Unlock();

                // The linear filters set here stay in place after the call.
                SetupSingleTexturing(m_D3DDevice);
                // Histogram is very small so always set to smooth filtering.
                m_D3DDevice.SamplerState[0].MipFilter = TextureFilter.Linear;
                m_D3DDevice.SamplerState[0].MinFilter = TextureFilter.Linear;
                m_D3DDevice.SamplerState[0].MagFilter = TextureFilter.Linear;

                m_D3DDevice.RenderState.ZBufferEnable = false;
                m_D3DDevice.SetTexture(0, texture);
                m_D3DDevice.RenderState.AlphaBlendEnable = true;
                m_D3DDevice.RenderState.SourceBlend = Blend.SourceAlpha;
                m_D3DDevice.RenderState.DestinationBlend = Blend.InvSourceAlpha;
                m_D3DDevice.VertexFormat = VertexFormats.Transformed | VertexFormats.Diffuse | VertexFormats.Texture1;
                m_D3DDevice.SetStreamSource(0, vertexBuffer, 0);
                // Blending is turned off and the Z buffer turned back on once the quad is drawn.
                m_D3DDevice.DrawPrimitives(PrimitiveType.TriangleFan, 0, 2);
                m_D3DDevice.RenderState.AlphaBlendEnable = false;

                m_D3DDevice.RenderState.ZBufferEnable = true;
            }
        }

        // Render accept tag.
        private void RenderTag()
        {
            // Opaque white vertices.
            int colour = unchecked((int)0xffffffff);

            VertexBuffer vertexBuffer = m_MainVertices.NextVertexBuffer();
            CustomVertex.TransformedColoredTextured[] data = (CustomVertex.TransformedColoredTextured[])
                    vertexBuffer.Lock(0, LockFlags.Discard);

            // A 32 by 32 pixel tag placed 10 pixels in from the image window's top-right corner:
            // at client X 0 and width 800, x1 = 790 and x0 = 758.
            int x1 = m_ImageWindow.ClientLocation.X + m_ImageWindow.ClientSize.Width - 10;
            int x0 = x1 - 32;
            // y0 is 10 pixels below the client top and y1 is 32 pixels below that.
            int y0 = m_ImageWindow.ClientLocation.Y + 10;
            int y1 = y0 + 32;

            data[0].Position = new Vector4(x0 - 0.5f, y0 - 0.5f, 0.5f, 0.5f);
            data[0].Color = colour;
            data[0].Tu = 0;
            data[0].Tv = 0;

            data[1].Position = new Vector4(x1 - 0.5f, y0 - 0.5f, 0.5f, 0.5f);
            data[1].Color = colour;
            data[1].Tu = 1;
            data[1].Tv = 0;

            data[2].Position = new Vector4(x1 - 0.5f, y1 - 0.5f, 0.5f, 0.5f);
            data[2].Color = colour;
            data[2].Tu = 1;
            data[2].Tv = 1;

            data[3].Position = new Vector4(x0 - 0.5f, y1 - 0.5f, 0.5f, 0.5f);
            data[3].Color = colour;
            data[3].Tu = 0;
            data[3].Tv = 1;

            vertexBuffer.Unlock();

            SetupSingleTexturing(m_D3DDevice);
            m_D3DDevice.RenderState.ZBufferEnable = false;
            // Draws the accept texture on the quad; all other state matches the arrow and
            // histogram.
            m_D3DDevice.SetTexture(0, m_AcceptTexture);
            m_D3DDevice.RenderState.AlphaBlendEnable = true;
            m_D3DDevice.RenderState.SourceBlend = Blend.SourceAlpha;
            m_D3DDevice.RenderState.DestinationBlend = Blend.InvSourceAlpha;
            m_D3DDevice.VertexFormat = VertexFormats.Transformed | VertexFormats.Diffuse | VertexFormats.Texture1;
            m_D3DDevice.SetStreamSource(0, vertexBuffer, 0);
            m_D3DDevice.DrawPrimitives(PrimitiveType.TriangleFan, 0, 2);
            m_D3DDevice.RenderState.AlphaBlendEnable = false;

            m_D3DDevice.RenderState.ZBufferEnable = true;
        }

        // Render logo when no image available.
        private void RenderLogo()
        {
            // Alpha byte 0x0c is 12 of 255, so the logo tiles are only faintly visible.
            int colour = 0x0cffffff;
            // Rows start 32 pixels down; even selects the half-tile offset for alternate rows.
            int y = 32, even = 0;

            // State is set once for all tiles, since each tile only needs a new buffer and draw
            // call.
            SetupSingleTexturing(m_D3DDevice);
            m_D3DDevice.RenderState.ZBufferEnable = false;
            m_D3DDevice.SetTexture(0, m_LogoTexture);
            m_D3DDevice.RenderState.AlphaBlendEnable = true;
            m_D3DDevice.RenderState.SourceBlend = Blend.SourceAlpha;
            m_D3DDevice.RenderState.DestinationBlend = Blend.InvSourceAlpha;
            m_D3DDevice.VertexFormat = VertexFormats.Transformed | VertexFormats.Diffuse | VertexFormats.Texture1;

            // Each row is 128 pixels high and rows continue until they pass the bottom of the
            // render window.
            for (; y < RenderingWindow().Height; y += 128)
            {
                // Tile logo across window.
                int y1 = y + 128;
                // Tiles are 256 wide with a 256 gap, and every other row is shifted by 256, giving
                // a staggered pattern: for width 1000, tiles start at 0 and 512 on one row and 256
                // and 768 on the next.
                for (int x = even != 0 ? 256 : 0; x < RenderingWindow().Width; x += 512)
                {
                    // Each tile locks its own buffer from the pool, since Discard would throw away
                    // the previous tile's vertices.
                    VertexBuffer vertexBuffer = m_MainVertices.NextVertexBuffer();
                    CustomVertex.TransformedColoredTextured[] data = (CustomVertex.TransformedColoredTextured[])
                        vertexBuffer.Lock(0, LockFlags.Discard);

                    int x1 = x + 256;
                    data[0].Position = new Vector4(x - 0.5f, y - 0.5f, 0.5f, 0.5f);
                    data[0].Color = colour;
                    data[0].Tu = 0;
                    data[0].Tv = 0;

                    data[1].Position = new Vector4(x1 - 0.5f, y - 0.5f, 0.5f, 0.5f);
                    data[1].Color = colour;
                    data[1].Tu = 1;
                    data[1].Tv = 0;

                    data[2].Position = new Vector4(x1 - 0.5f, y1 - 0.5f, 0.5f, 0.5f);
                    data[2].Color = colour;
                    data[2].Tu = 1;
                    data[2].Tv = 1;

                    data[3].Position = new Vector4(x - 0.5f, y1 - 0.5f, 0.5f, 0.5f);
                    data[3].Color = colour;
                    data[3].Tu = 0;
                    data[3].Tv = 1;

                    vertexBuffer.Unlock();

                    m_D3DDevice.SetStreamSource(0, vertexBuffer, 0);
                    m_D3DDevice.DrawPrimitives(PrimitiveType.TriangleFan, 0, 2);
                }

                // Flips the offset for the next row.
                even ^= 1;
            }

            m_D3DDevice.RenderState.AlphaBlendEnable = false;

            m_D3DDevice.RenderState.ZBufferEnable = true;
        }
    }
}
