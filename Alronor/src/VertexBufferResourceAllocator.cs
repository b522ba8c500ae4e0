/*
 * Two allocators create and dispose dynamic, write-only Direct3D vertex buffers of four vertices
 * each, one using the 2D vertex layout and one the 3D layout. Apart from the layout type and its
 * vertex format, the two classes are the same. Each holds one device and allocates on it. Each
 * also hands out pooled resources through a GetResource overload that checks the device.
 */
namespace Alronor
{
    public class VertexBuffer2DResourceAllocator : ResourceAllocator
    {
        Microsoft.DirectX.Direct3D.Device m_Device;

        public VertexBuffer2DResourceAllocator(Microsoft.DirectX.Direct3D.Device device)
        {
            m_Device = device;
        }

        public override object Allocate()
        {
            // Dynamic buffers need the default pool, and Direct3D does not restore default-pool
            // buffers after device loss, unlike the managed-pool textures.
            return new Microsoft.DirectX.Direct3D.VertexBuffer(
                    typeof(ImageRendering.VertexLayout),
                    4,
                    m_Device,
                    Microsoft.DirectX.Direct3D.Usage.Dynamic | Microsoft.DirectX.Direct3D.Usage.WriteOnly,
                    ImageRendering.VertexLayout.Format,
                    Microsoft.DirectX.Direct3D.Pool.Default);
        }

        public override void Destroy(object resource)
        {
            Microsoft.DirectX.Direct3D.VertexBuffer vb = resource as Microsoft.DirectX.Direct3D.VertexBuffer;
            vb.Dispose();
        }

        public object GetResource(Microsoft.DirectX.Direct3D.Device device)
        {
            // A caller holding another device gets null instead of a buffer made for this one.
            // After RenderingDevice is reassigned, only the new device matches.
            if (device == m_Device)
                return GetResource();

            return null;
        }

        public Microsoft.DirectX.Direct3D.Device RenderingDevice
        {
            get { return m_Device; }
            set { m_Device = value; }
        }
    }

    // this allocator create resources that are 3D, use a 3D Layout
    public class VertexBuffer3DResourceAllocator : ResourceAllocator
    {
        Microsoft.DirectX.Direct3D.Device m_Device;

        public VertexBuffer3DResourceAllocator(Microsoft.DirectX.Direct3D.Device device)
        {
            m_Device = device;
        }

        public override object Allocate()
        {
            return new Microsoft.DirectX.Direct3D.VertexBuffer(
                    typeof(ImageRendering.VertexLayout3D),
                    4,
                    m_Device,
                    Microsoft.DirectX.Direct3D.Usage.Dynamic | Microsoft.DirectX.Direct3D.Usage.WriteOnly,
                    ImageRendering.VertexLayout3D.Format,
                    Microsoft.DirectX.Direct3D.Pool.Default);
        }

        public override void Destroy(object resource)
        {
            // The resource must be a VertexBuffer, because any other object makes the cast yield
            // null and Dispose then throw.
            Microsoft.DirectX.Direct3D.VertexBuffer vb = resource as Microsoft.DirectX.Direct3D.VertexBuffer;
            vb.Dispose();
        }

        public object GetResource(Microsoft.DirectX.Direct3D.Device device)
        {
            if (device == m_Device)
                return GetResource();

            return null;
        }

        public Microsoft.DirectX.Direct3D.Device RenderingDevice
        {
            get { return m_Device; }
            set { m_Device = value; }
        }
    }
}
