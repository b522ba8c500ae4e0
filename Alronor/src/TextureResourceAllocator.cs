/*
 * Creates and disposes Direct3D textures of one fixed size for a resource pool. The size is set at
 * construction. The device can be swapped through RenderingDevice, and later allocations then go
 * to the new device.
 */
namespace Alronor
{
    // allocator crated a texture of the specified width and height
    public class TextureResourceAllocator : ResourceAllocator
    {
        Microsoft.DirectX.Direct3D.Device m_Device;

        int m_Width;
        int m_Height;

        public TextureResourceAllocator(Microsoft.DirectX.Direct3D.Device device, int width, int height)
        {
            m_Device = device; 
            m_Width = width;
            m_Height = height;
        }

        public override object Allocate()
        {
            // With automatic mipmaps on, the texture gets AutoGenerateMipMap usage and 0 levels.
            // With them off and mipmaps enabled in persistent state, it gets 9 levels. With both
            // off, it gets 0 levels and no usage flags.
            bool genMipMaps = !ImaginaWorkspace.Instance.AutoMipMaps() && ImaginaWorkspace.Instance.PersistentState().m_UseMipMaps;
            int mipMapCount = genMipMaps ? 9 : 0;
            return new Microsoft.DirectX.Direct3D.Texture(
                    m_Device,
                    m_Width,
                    m_Height,
                    mipMapCount,
                    ImaginaWorkspace.Instance.AutoMipMaps() ? Microsoft.DirectX.Direct3D.Usage.AutoGenerateMipMap : Microsoft.DirectX.Direct3D.Usage.None,
                    Microsoft.DirectX.Direct3D.Format.A8R8G8B8,
                    Microsoft.DirectX.Direct3D.Pool.Managed);
        }

        public override void Destroy(object resource)
        {
            Microsoft.DirectX.Direct3D.Texture tex = resource as Microsoft.DirectX.Direct3D.Texture;
            tex.Dispose();
        }

        public Microsoft.DirectX.Direct3D.Device RenderingDevice
        {
            get { return m_Device; }
            set { m_Device = value; }
        }
    }
}
