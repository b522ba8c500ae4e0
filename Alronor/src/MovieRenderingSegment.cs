using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using libimage.Managed;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using DirectShowLib;


namespace Alronor
{
    /// <summary>
    /// Renders video frames from a VMR9 renderless allocator. Setup creates three render-target
    /// textures of the allocation size and sets up the rendering's first segment so that only the
    /// real video area is drawn. NewFrame copies each presented surface into the next texture in a
    /// ring and marks that texture as the current one. Texture returns the current texture, or null
    /// before the first frame. Setup must run before NewFrame does anything, and Release3DResources
    /// disposes the textures and clears the flag so that a later Setup builds them again.
    /// </summary>
    public class MovieRenderingSegment : ImageRendering.RenderingSegment
    {
        public MovieRenderingSegment(Microsoft.DirectX.Direct3D.Device device, ImageRendering rendering) : base(device, rendering.Vb2DAllocator, rendering.Vb3DAllocator, rendering.TextureAllocator)
        {
            // Empty slots let Release3DResources skip textures that were never created.
            for (int i = 0; i < m_Textures.Length; ++i)
                m_Textures[i] = null;
        }

        public override void Release3DResources()
        {
            if (m_ResourcesCreated)
            {
                for (int i = 0; i < m_Textures.Length; ++i)
                {
                    if (m_Textures[i] != null)
                    {
                        m_Textures[i].Dispose();
                        m_Textures[i] = null;
                    }
                }
                m_ResourcesCreated = false;
            }

            base.Release3DResources();
        }

        public override Microsoft.DirectX.Direct3D.Texture Texture()
        {
            if (m_RenderIndex != -1)
                return m_Textures[m_RenderIndex];
            else
                return null;
        }

        public override int TextureWidth()
        {
            return m_TextureWidth;
        }

        public override int TextureHeight()
        {
            return m_TextureHeight;
        }

        /// <summary>
        /// u1 is the fraction of the texture width that the video fills. For example, a 640-wide
        /// video in a 1024-wide texture gives u1 = 0.625 and Width = 640.
        /// </summary>
        public override int Width()
        {
            return (int)(m_TextureWidth * u1);
        }

        public override int Height()
        {
            return (int)(m_TextureHeight * v1);
        }

        public void Setup(ref VMR9AllocationInfo allocationInfo, Microsoft.DirectX.Direct3D.Device device, ImageRendering rendering, int originalWidth, int originalHeight)
        {
            // Runs only once per resource lifetime. Calls with new sizes are ignored until
            // Release3DResources resets m_ResourcesCreated.
            if (!m_ResourcesCreated)
            {
                m_ResourcesCreated = true;

                for (int i = 0; i < m_Textures.Length; ++i)
                    m_Textures[i] = new Microsoft.DirectX.Direct3D.Texture(device, allocationInfo.dwWidth, allocationInfo.dwHeight, 1, Usage.RenderTarget, Format.X8R8G8B8, Pool.Default);

                m_TextureWidth = allocationInfo.dwWidth;
                m_TextureHeight = allocationInfo.dwHeight;

                // The rendering is forced to a single 1x1 segment, and segment 0 is set up as the
                // movie segment.
                rendering.m_NumSegmentsX = 1;
                rendering.m_NumSegmentsY = 1;
                MovieRenderingSegment segment = rendering.Segment(0) as MovieRenderingSegment;
                segment.sx0 = 0;
                segment.sy0 = 0;
                segment.sx1 = originalWidth;
                segment.sy1 = originalHeight;
                segment.u0 = 0;
                segment.v0 = 0;
                // The texture can be larger than the video, so u1 and v1 crop to the used area.
                // For example, a 720x480 video in a 1024x512 allocation gives u1 = 720/1024 ≈
                // 0.703 and v1 = 480/512 = 0.9375.
                segment.u1 = (float)originalWidth / (float)allocationInfo.dwWidth;
                segment.v1 = (float)originalHeight / (float)allocationInfo.dwHeight;
            }
        }

        public void NewFrame(ref VMR9PresentationInfo presentationInfo, Microsoft.DirectX.Direct3D.Device device)
        {
            if (m_ResourcesCreated)
            {
                // This takes an extra COM reference on the VMR's surface, which pairs with the
                // wrapper that the using block disposes.
                Marshal.AddRef(presentationInfo.lpSurf);

                using (var presentationSurface = new Microsoft.DirectX.Direct3D.Surface(presentationInfo.lpSurf))
                {
                    // Advances the ring index through -1, 0, 1, 2, 0 and so on, so each frame
                    // overwrites the oldest of the three textures.
                    m_LastUpdated++;
                    if (m_LastUpdated >= m_Textures.Length)
                        m_LastUpdated = 0;

                    using (var renderSurface = m_Textures[m_LastUpdated].GetSurfaceLevel(0))
                    {
                        try
                        {
                            // Copies the whole presented surface onto the whole texture surface. A
                            // DirectX failure here is reported and the frame is skipped.
                            device.StretchRectangle(presentationSurface, new System.Drawing.Rectangle(0, 0, presentationSurface.Description.Width, presentationSurface.Description.Height), renderSurface, new System.Drawing.Rectangle(0, 0, renderSurface.Description.Width, renderSurface.Description.Height), TextureFilter.None);
                        }
                        catch (Microsoft.DirectX.DirectXException)
                        {
                            ImaginaWorkspace.SomethingBadHappened();
                        }
                    }
                    // The render index moves to the slot just written even when the copy threw.
                    m_RenderIndex = m_LastUpdated;
                }
            }
        }

        /// <summary>
        /// Three textures form the ring that NewFrame cycles through.
        /// </summary>
        private Microsoft.DirectX.Direct3D.Texture[] m_Textures = new Microsoft.DirectX.Direct3D.Texture[3];
        private int m_LastUpdated = -1;
        private int m_RenderIndex = -1;
        private int m_TextureWidth, m_TextureHeight;
        private bool m_ResourcesCreated;
    }
}
