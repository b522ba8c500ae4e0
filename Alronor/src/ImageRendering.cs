/*
 * Holds the on-screen state of one image or movie and turns it into Direct3D quads, either as a
 * flat 2D view in screen pixels or as a card lying in a 3D scene driven by an external physics
 * world. The image is split into RenderingSegment tiles kept in m_Segments, and SetupVertices or
 * SetupVertices3D fills each tile's vertex buffer from the current position, scale, rotation and
 * fade. UpdateTiming is the per-frame driver: it eases current values toward their targets,
 * applies drag inertia, detects landing, clamps to the window, syncs the PhysicsContext with the
 * physics world and then asks ImageTexture to update the textures. GPU buffers and textures come
 * from the three allocators given to the constructor and go back to them through
 * Release3DResources, while Dispose also releases the physics body, the movie and the
 * texture-update helper.
 */
using System;
using System.Collections;
using System.Drawing;
using libimage.Managed;
using Microsoft.DirectX.Direct3D;
using Microsoft.DirectX;

namespace Alronor 
{
    public class ImageRendering : IDisposable
    {
        /// <summary>
        /// Pre-transformed vertex for the 2D path, filled by SetupVertices: Position holds screen x
        /// and y with z and rhw both 0.5, Color is packed ARGB, Tu1/Tv1 sample the tile's own
        /// texture and Tu2/Tv2 carry the fade coordinates. The field order follows the flexible
        /// vertex format order of position, diffuse and texture coordinates that Format declares.
        /// </summary>
        public struct VertexLayout
        {
            public Vector4                      Position;
            public uint                         Color;
            public float                        Tu1;
            public float                        Tv1;
            public float                        Tu2;
            public float                        Tv2;

            public static readonly VertexFormats        Format = VertexFormats.Transformed | VertexFormats.Diffuse | VertexFormats.Texture2;
            /// <summary>
            /// Computed once from the struct layout, so it follows any change to the fields, but
            /// Format has to be kept in step with such a change by hand.
            /// </summary>
            public static readonly int                  StrideSize = Microsoft.DirectX.DXHelp.GetTypeSize(typeof(VertexLayout));
        }

        /// <summary>
        /// Untransformed vertex for the 3D card filled by SetupVertices3D: world-space Position,
        /// packed ARGB colour and one texture coordinate pair, in the order Format declares.
        /// </summary>
        public struct VertexLayout3D
        {
            public Vector3                      Position;
            public uint                         Color;
            public float                        Tu1;
            public float                        Tv1;

            public static readonly VertexFormats        Format = VertexFormats.Position | VertexFormats.Diffuse | VertexFormats.Texture1;
            public static readonly int                  StrideSize = Microsoft.DirectX.DXHelp.GetTypeSize(typeof(VertexLayout3D));
        }

        /// <summary>
        /// Base tile of an image. It takes one 2D and one 3D vertex buffer from the shared
        /// allocators when constructed and gives both back in Release3DResources. It stores the
        /// tile's rectangle in image pixels and its texture coordinates; the texture members return
        /// empty values here and are overridden by StaticRenderingSegment.
        /// </summary>
        public class RenderingSegment
        {
            protected VertexBuffer2DResourceAllocator   m_vb2DAllocator;
            protected VertexBuffer3DResourceAllocator   m_vb3DAllocator;
            protected TextureResourceAllocator          m_textureAllocator;
            private VertexBuffer                        m_Vertices;
            private VertexBuffer                        m_Vertices3D;

            /// <summary>
            /// Tile bounds in unrotated image pixels; SetupVertices and SetupVertices3D subtract
            /// half the image size so the image centre becomes the origin before rotating and
            /// scaling.
            /// </summary>
            public float sx0, sx1, sy0, sy1;
            /// <summary>
            /// Texture coordinates of the tile corners, written unchanged into Tu1/Tv1 of the four
            /// vertices.
            /// </summary>
            public float u0, u1, v0, v1;

            public RenderingSegment(Device device,
                                    VertexBuffer2DResourceAllocator vb2DAllocator,
                                    VertexBuffer3DResourceAllocator vb3DAllocator,
                                    TextureResourceAllocator textureAllocator)
            {
                m_vb2DAllocator = vb2DAllocator;
                m_vb3DAllocator = vb3DAllocator;
                m_textureAllocator = textureAllocator;
                
                // The as-casts give null if an allocator returns something that is not a
                // VertexBuffer; MemoryUsed skips null buffers.
                m_Vertices = m_vb2DAllocator.GetResource(device) as VertexBuffer;
                m_Vertices3D = m_vb3DAllocator.GetResource(device) as VertexBuffer;
            }

            /// <summary>
            /// Returns both buffers to the allocators they came from and nulls the fields, so
            /// MemoryUsed reports zero afterwards and Vertices() and Vertices3D() return null.
            /// Subclasses override it to free their texture first and then call this.
            /// </summary>
            public virtual void Release3DResources()
            {
                m_vb2DAllocator.FreeResource(m_Vertices);
                m_Vertices = null;

                m_vb3DAllocator.FreeResource(m_Vertices3D);
                m_Vertices3D = null;
            }

            public VertexBuffer Vertices()                  
            {
                return m_Vertices;
            }

            public VertexBuffer Vertices3D()                  
            {
                return m_Vertices3D;
            }

            /// <summary>
            /// Defaults for a tile without a texture: no texture, zero sizes, and a setter that
            /// ignores its arguments.
            /// </summary>
            public virtual Texture Texture()                { return null; }
            public virtual void Texture(Texture texture, Device device) { }
            public virtual int TextureWidth()               { return 0; }
            public virtual int TextureHeight()              { return 0; }
            public virtual int Width()                      { return 0; }
            public virtual int Height()                     { return 0; }

            /// <summary>
            /// Sums SizeInBytes of whichever vertex buffers are still held; Diagnostics adds this
            /// up over all tiles.
            /// </summary>
            public virtual int MemoryUsed()
            {
                int bytes = 0;
                if (m_Vertices != null) bytes += m_Vertices.SizeInBytes;
                if (m_Vertices3D != null) bytes += m_Vertices3D.SizeInBytes;
                return bytes;
            }
        }

        /// <summary>
        /// Tile backed by one texture whose width and height are read from mip level 0 and cached.
        /// Width and Height report the texture size, so for a tile they give the texture's
        /// dimensions rather than the whole image's.
        /// </summary>
        public class StaticRenderingSegment : RenderingSegment
        {
            private Texture                             m_Texture;
            private int                                 m_TextureWidth;
            private int                                 m_TextureHeight;

            public StaticRenderingSegment(Texture texture, Device device, ImageRendering rendering) :
                 base(device, rendering.Vb2DAllocator, rendering.Vb3DAllocator, rendering.TextureAllocator as TextureResourceAllocator)
            {
                m_Texture = texture;
                if (texture != null)
                {
                    // Sizes stay 0 when the texture is null, so TextureWidth, Width and the
                    // texture part of MemoryUsed then report nothing.
                    m_TextureWidth = texture.GetSurfaceLevel(0).Description.Width;
                    m_TextureHeight = texture.GetSurfaceLevel(0).Description.Height;
                }
            }

            /// <summary>
            /// The texture goes back to the texture allocator taken from the owning ImageRendering
            /// in the constructor, before the base class returns the vertex buffers.
            /// </summary>
            public override void Release3DResources()
            {
                m_textureAllocator.FreeResource(m_Texture);
                m_Texture = null;
                base.Release3DResources();
            }

            public override Texture Texture()
            {
                return m_Texture;
            }

            public override int TextureWidth()
            {
                return m_TextureWidth;
            }

            public override void Texture(Texture texture, Device device)
            {
                m_Texture = texture;
                // A null texture clears m_Texture but leaves the previously cached width and
                // height in place.
                if (texture != null)
                {
                    m_TextureWidth = texture.GetSurfaceLevel(0).Description.Width;
                    m_TextureHeight = texture.GetSurfaceLevel(0).Description.Height;
                }
            }

            public override int TextureHeight()
            {
                return m_TextureHeight;
            }

            public override int Width()
            {
                return m_TextureWidth;
            }

            public override int Height()
            {
                return m_TextureHeight;
            }

            /// <summary>
            /// Estimates texture memory at 4 bytes per pixel summed over every mip level, halving
            /// both sides per level. Example: a 256x128 texture with 3 levels gives 131072 + 32768
            /// + 8192 = 172032 bytes, on top of the vertex buffer bytes from the base class.
            /// </summary>
            public override int MemoryUsed()
            {
                int bytes = base.MemoryUsed();
                if (m_Texture != null)
                {
                    int width = m_TextureWidth;
                    int height = m_TextureHeight;
                    for (int i = 0; i < m_Texture.LevelCount; i++)
                    {
                        bytes += width * height * 4; // ARGB => 4 bytes per pixel
                        // Integer shifts halve each side; once a side reaches 0 the remaining
                        // levels add nothing.
                        width >>= 1;
                        height >>= 1;
                    }
                }
                return bytes;
            }
        }

        /// <summary>
        /// Local mirror of one body in the physics world, named by the integer handle
        /// m_PhysicsRendering. Each property pairs a value with a changed flag: setters store the
        /// value and raise the flag, and UpdatePhysics pushes a flagged value to the physics world
        /// or, when unflagged, reads the simulated value back. All flags start true, so the first
        /// UpdatePhysics after creation writes every value to the body.
        /// </summary>
        public class PhysicsContext
        {
            /// <summary>
            /// Handle from RenderingCreate; 0 means no body, as CreatePhysics, ReleasePhysics and
            /// HasPhysics all test.
            /// </summary>
            private int                         m_PhysicsRendering;

            Vector3                             m_Position = new Vector3(0, 0, 0);
            bool                                m_PositionChanged = true;

            Vector3                             m_Velocity = new Vector3(0, 0, 0);
            bool                                m_VelocityChanged = true;

            Vector3                             m_AngularVelocity = new Vector3(0, 0, 0);
            bool                                m_AngularVelocityChanged = true;

            Matrix                              m_Rotation = Matrix.Identity;
            bool                                m_RotationChanged = true;

            public PhysicsContext()
            {
            }

            /// <summary>
            /// Copies the pose and motion but not the handle: CreatePhysics asks for a new body,
            /// and every changed flag is then forced true so the next UpdatePhysics seeds that new
            /// body with the copied values instead of reading its defaults over them.
            /// </summary>
            public PhysicsContext(PhysicsContext physics)
            {
                m_Position = physics.m_Position;
                m_PositionChanged = physics.m_PositionChanged;

                m_Velocity = physics.m_Velocity;
                m_VelocityChanged = physics.m_VelocityChanged;

                m_AngularVelocity = physics.m_AngularVelocity;
                m_AngularVelocityChanged = physics.m_AngularVelocityChanged;

                m_Rotation = physics.m_Rotation;
                m_RotationChanged = physics.m_RotationChanged;

                CreatePhysics();

                m_PositionChanged = true;
                m_VelocityChanged = true;
                m_AngularVelocityChanged = true;
                m_RotationChanged = true;
            }

            public Vector3 GetPosition()
            {
                return m_Position;
            }

            public void SetPosition(Vector3 position)
            {
                m_Position = position;
                m_PositionChanged = true;
            }

            public Vector3 GetVelocity()
            {
                return m_Velocity;
            }

            public void SetVelocity(Vector3 velocity)
            {
                m_Velocity = velocity;
                m_VelocityChanged = true;
            }

            public Vector3 GetAngularVelocity()
            {
                return m_AngularVelocity;
            }

            public void SetAngularVelocity(Vector3 velocity)
            {
                m_AngularVelocity = velocity;
                m_AngularVelocityChanged = true;
            }

            public Matrix GetRotation()
            {
                return m_Rotation;
            }

            public void SetRotation(Matrix rotation)
            {
                m_Rotation = rotation;
                m_RotationChanged = true;
            }

            /// <summary>
            /// Builds a rotation about Y by the negated angle; RandomiseRotation negates the angle
            /// the same way, and Rotation and Matrix3D use matching signs for the EXIF adjustments.
            /// </summary>
            public void SetRotation(float angle)
            {
                Matrix rotation = Matrix.Identity;
                rotation.RotateY(-angle);
                m_Rotation = rotation;
                m_RotationChanged = true;
            }

            /// <summary>
            /// Allocates a body only when no handle is held, so repeated calls keep the same body.
            /// </summary>
            public void CreatePhysics()
            {
                if (m_PhysicsRendering == 0)
                {
                    m_PhysicsRendering = ImaginaWorkspace.Instance.PhysicsWorld().RenderingCreate();
                }
            }

            /// <summary>
            /// Destroys the body and resets the handle to 0 so a later CreatePhysics can allocate a
            /// fresh one; a second call does nothing.
            /// </summary>
            public void ReleasePhysics()
            {
                if (m_PhysicsRendering != 0)
                {
                    ImaginaWorkspace.Instance.PhysicsWorld().RenderingDestroy(m_PhysicsRendering);
                    m_PhysicsRendering = 0;
                }
            }

            /// <summary>
            /// Two-way sync run once per frame from UpdateTiming. For each of position, velocity,
            /// angular velocity and rotation, a value changed locally since the last sync is
            /// written to the body and its flag cleared; otherwise the body's simulated value is
            /// read back by ref into the local field. A Set call made between frames therefore
            /// overrides the simulation for that property. The body's size is set last from extent.
            /// </summary>
            public void UpdatePhysics(Vector2 extent)
            {
                if (m_PositionChanged)
                {
                    m_PositionChanged = false;
                    ImaginaWorkspace.Instance.PhysicsWorld().RenderingSetPosition(m_PhysicsRendering, 
                        m_Position.X, m_Position.Y, m_Position.Z);

                }
                else
                {
                    ImaginaWorkspace.Instance.PhysicsWorld().RenderingGetPosition(m_PhysicsRendering,
                        ref m_Position.X, ref m_Position.Y, ref m_Position.Z);
                }

                if (m_VelocityChanged)
                {
                    m_VelocityChanged = false;
                    ImaginaWorkspace.Instance.PhysicsWorld().RenderingSetVelocity(m_PhysicsRendering, 
                        m_Velocity.X, m_Velocity.Y, m_Velocity.Z);

                }
                else
                {
                    ImaginaWorkspace.Instance.PhysicsWorld().RenderingGetVelocity(m_PhysicsRendering,
                        ref m_Velocity.X, ref m_Velocity.Y, ref m_Velocity.Z);
                }

                if (m_AngularVelocityChanged)
                {
                    m_AngularVelocityChanged = false;
                    ImaginaWorkspace.Instance.PhysicsWorld().RenderingSetAngularVelocity(m_PhysicsRendering, 
                        m_AngularVelocity.X, m_AngularVelocity.Y, m_AngularVelocity.Z);

                }
                else
                {
                    ImaginaWorkspace.Instance.PhysicsWorld().RenderingGetAngularVelocity(m_PhysicsRendering,
                        ref m_AngularVelocity.X, ref m_AngularVelocity.Y, ref m_AngularVelocity.Z);
                }

                if (m_RotationChanged)
                {
                    m_RotationChanged = false;
                    // Only the upper 3x3 of the matrix is exchanged; the translation travels
                    // separately as the position.
                    ImaginaWorkspace.Instance.PhysicsWorld().RenderingSetRotation(m_PhysicsRendering,
                        m_Rotation.M11, m_Rotation.M12, m_Rotation.M13,
                        m_Rotation.M21, m_Rotation.M22, m_Rotation.M23,
                        m_Rotation.M31, m_Rotation.M32, m_Rotation.M33);
                }
                else
                {
                    ImaginaWorkspace.Instance.PhysicsWorld().RenderingGetRotation(m_PhysicsRendering,
                        ref m_Rotation.M11, ref m_Rotation.M12, ref m_Rotation.M13,
                        ref m_Rotation.M21, ref m_Rotation.M22, ref m_Rotation.M23,
                        ref m_Rotation.M31, ref m_Rotation.M32, ref m_Rotation.M33);
                }

                // The physics rendering width and height is in world space, whereas rendering extent
                // is in screen space.
                if (extent.X > 0.0f && extent.Y > 0.0f)
                {
                    // extent holds half sizes (see Extent3D), so doubling gives the full size: an
                    // extent of (0.35, 0.25) sets dimensions of 0.7 by 0.5.
                    ImaginaWorkspace.Instance.PhysicsWorld().RenderingSetDimensions(m_PhysicsRendering, extent.X * 2.0f, extent.Y * 2.0f);
                }
                else
                {
                    // A zero or negative extent, as when no bitmap or movie frame size is known
                    // yet, gives a small 0.1 by 0.1 body instead of a zero-sized one.
                    ImaginaWorkspace.Instance.PhysicsWorld().RenderingSetDimensions(m_PhysicsRendering, 0.1f, 0.1f);
                }
            }

            public bool HasPhysics()
            {
                return m_PhysicsRendering != 0;
            }

            public bool IsAnimating()
            {
                // A squared speed above 0.0001 means a linear or angular speed above 0.01.
                return m_Velocity.LengthSq() > 0.0001f || m_AngularVelocity.LengthSq() > 0.0001f;
            }

            public int PhysicsObject()
            {
                return m_PhysicsRendering;
            }
        }

        /// <summary>
        /// Fade settings of one rendering: the effect types for fading in and out, which
        /// SetupVertices reads (0 and 3 slide, 1 fades alpha, 2 crossfades), and whether a fade in
        /// or out is in progress. UpdateTiming overwrites the two in-progress flags every frame
        /// from the sign of fadeTime.
        /// </summary>
        public class Fading
        {
            /// <summary>
            /// Defaults: fade in with type 0, fade out with type 1, and a fade-in already running.
            /// </summary>
            public int                          m_FadeInType = 0;
            public bool                         m_FadingOut = false;
            public int                          m_FadeOutType = 1;
            public bool                         m_FadingIn = true;

            public Fading()
            {
            }

            public Fading(Fading fading)
            {
                m_FadeInType = fading.m_FadeInType;
                m_FadeOutType = fading.m_FadeOutType;
                m_FadingIn = fading.m_FadingIn;
                m_FadingOut = fading.m_FadingOut;
            }
        }

        /// <summary>
        /// Pixel size of the bitmap SetupHistogram draws; HistogramWidth is also the number of bins
        /// passed to GeBitmap.Histogram.
        /// </summary>
        public enum HistogramDimensions
        {
            HistogramWidth = 256,
            HistogramHeight = 64
        }

        /// <summary>
        /// Loading progress kept in m_LoadingState, exposed through LoadState and turned into text
        /// by LoadStateText; this class copies it but does not advance it.
        /// </summary>
        public enum LoadingState
        {
            Unknown,
            WaitingForCache,
            WaitingForTextures,
            Loaded
        }

        /// <summary>
        /// Shared allocators; tiles built for this rendering take their buffers and textures from
        /// these and hand them back on release.
        /// </summary>
        protected VertexBuffer2DResourceAllocator   m_vb2DAllocator;
        protected VertexBuffer3DResourceAllocator   m_vb3DAllocator;
        protected TextureResourceAllocator          m_textureAllocator;

        private GeBitmap                            m_Bitmap;
        /// <summary>
        /// RenderingSegment tiles in row-major order, m_NumSegmentsX per row, so tile (column, row)
        /// sits at row * m_NumSegmentsX + column.
        /// </summary>
        public ArrayList                            m_Segments = new ArrayList();
        /// <summary>
        /// Passed to ImageTexture.UpdateTexture; while true, SetupHistogram builds no histogram.
        /// </summary>
        public bool                                 m_RequiresExposure;

        public int                                  m_NumSegmentsX;
        public int                                  m_NumSegmentsY;

        public GeBitmap                             m_HistogramBitmap = null;
        public Texture                              m_HistogramTexture = null;

        private bool                                m_Dragging;
        /// <summary>
        /// 2D pan in image pixels: the image centre is drawn m_Position * m_Scale2D pixels up and
        /// left of the window centre (see PositionScreenSpace); m_PositionTo is the target that
        /// UpdateTiming eases it toward.
        /// </summary>
        private Vector2                             m_Position = new Vector2(0, 0);
        private Vector2                             m_PositionTo = new Vector2(0, 0);
        /// <summary>
        /// World-space target that the landed body is eased toward; kept equal to the body position
        /// while dragging and after each landing frame.
        /// </summary>
        private Vector3                             m_PositionTo3D = new Vector3(0, 0, 0);

        private Vector3                             m_DragOffset = new Vector3(0, 0, 0);
        /// <summary>
        /// Grab point in the body's local frame; while m_Dragging is set, UpdateTiming rotates it
        /// into world space and pulls it toward m_DragTo.
        /// </summary>
        private Vector3                             m_DragOffsetLocal = new Vector3(0, 0, 0);
        private Vector3                             m_DragTo = new Vector3(0, 0, 0);
        /// <summary>
        /// Pan velocity applied once per physics step: subtracted from m_Position in 2D, or scaled
        /// by 0.0005 onto world X and Z in 3D, then multiplied by 0.994 until it drops below the
        /// stop threshold.
        /// </summary>
        private Vector2                             m_DragInertia = new Vector2(0, 0);

        /// <summary>
        /// m_BestFitScale is the 2D fit scale supplied through BestFitScale(float); m_WorldScale
        /// converts image size into world units; m_BestFitScale3D is the 3D best-fit zoom and the
        /// upper bound ResetPosition applies to the 3D zoom.
        /// </summary>
        private float                               m_BestFitScale = 1.0f;
        private const float                         m_WorldScale = 0.7f;
        private const float                         m_BestFitScale3D = 1.6f;
        /// <summary>
        /// Each scale comes as a current value and a target; UpdateTiming moves the current value
        /// 0.6% of the remaining gap toward the target per physics step.
        /// </summary>
        private float                               m_Scale2D = 1.0f;
        private float                               m_ScaleTo2D = 1.0f;
        private float                               m_Scale3D = 1.0f;
        private float                               m_ScaleTo3D = 1.0f;
        /// <summary>
        /// Factor in WorldSize and WorldScale3D; it keeps its initial value here apart from being
        /// copied between renderings.
        /// </summary>
        private float                               m_BaseScale3D = 1.0f;
        /// <summary>
        /// Anchors for 2D zoom easing, honoured in the order cursor, rendering centre, window
        /// centre; ZoomTo and BoostZoom set them.
        /// </summary>
        private bool                                m_ZoomAroundCursor;
        private bool                                m_ZoomAroundRendering;
        private bool                                m_ZoomAroundCentre;
        /// <summary>
        /// Once set by BoostZoom, keeps later calls from anchoring on the cursor until the zoom is
        /// again within 10% of its target.
        /// </summary>
        private bool                                m_ZoomAroundCursorBlocked;

        /// <summary>
        /// Displayed angle in radians; m_RotateTo is its target, m_Orientation the quarter-turn
        /// count that Angle maps to radians, and m_OriginalOrientation the baseline stored by
        /// Orientation(int).
        /// </summary>
        public float                                m_Rotation;
        private float                               m_RotateTo;
        public int                                  m_Orientation;
        public int                                  m_OriginalOrientation;

        public Fading                               m_Fading = new Fading();
        public ImageRenderingTextureUpdate          m_TextureUpdate = new ImageRenderingTextureUpdate();
        /// <summary>
        /// Fade amount 0..1, advanced by fadeTime in UpdateTiming and read by both vertex setups.
        /// </summary>
        public float                                m_Alpha;
        /// <summary>
        /// Frames counted with the body at rest at or above y = -0.001; Landed is true from the
        /// third such frame and counting stops at 3.
        /// </summary>
        private int                                 m_LandCount;

        public MovingImage                          m_MovingImage;
        private PhysicsContext                      m_Physics = new PhysicsContext();

        private bool                                m_GenerateHistogram = true;

        private Color                               m_Colour = Color.White;

        private LoadingState                        m_LoadingState = LoadingState.Unknown;
        private bool                                m_TexturesFailed = false;

        public string                               m_WaitingFor = "";

        /// <summary>
        /// Extra screen-pixel offset of the image centre, added by PositionScreenSpace and
        /// BitmapPosition.
        /// </summary>
        public Vector2                              m_ScreenSpaceOffset = new Vector2(0.0f, 0.0f);

        public ImageRendering(VertexBuffer2DResourceAllocator vb2DAllocator,
                              VertexBuffer3DResourceAllocator vb3DAllocator,
                              TextureResourceAllocator textureAllocator)
        {
            m_vb2DAllocator = vb2DAllocator;
            m_vb3DAllocator = vb3DAllocator;
            m_textureAllocator = textureAllocator;
        }

        /// <summary>
        /// Copies view state from another rendering. The bitmap is wrapped in a new GeBitmap built
        /// from the source's, the fading and physics get their own copies (the physics copy
        /// allocates its own body), and the movie reference is shared. With transplantSegments the
        /// tiles, histogram and failure flag move over: the source's list is emptied and its counts
        /// and histogram fields cleared, so its later Release3DResources or Dispose does not free
        /// what now belongs to this instance.
        /// </summary>
        public ImageRendering(ImageRendering rendering, bool transplantSegments)
        {
            m_vb2DAllocator = rendering.m_vb2DAllocator;
            m_vb3DAllocator = rendering.m_vb3DAllocator;
            m_textureAllocator = rendering.m_textureAllocator;

            m_ScreenSpaceOffset = rendering.m_ScreenSpaceOffset;

            m_Bitmap = new GeBitmap(rendering.m_Bitmap);
            m_RequiresExposure = rendering.m_RequiresExposure;

            m_Position = rendering.m_Position;
            m_PositionTo = rendering.m_PositionTo;
            m_PositionTo3D = rendering.m_PositionTo3D;

            m_BestFitScale = rendering.m_BestFitScale;
            
            m_Scale2D = rendering.m_Scale2D;
            m_ScaleTo2D = rendering.m_ScaleTo2D;
            
            m_BaseScale3D = rendering.m_BaseScale3D;
            m_Scale3D = rendering.m_Scale3D;
            m_ScaleTo3D = rendering.m_ScaleTo3D;

            m_Rotation = rendering.m_Rotation;
            m_RotateTo = rendering.m_RotateTo;
            m_Orientation = rendering.m_Orientation;
            m_OriginalOrientation = rendering.m_OriginalOrientation;

            m_Alpha = rendering.m_Alpha;

            m_LandCount = rendering.m_LandCount;
            
            // Both renderings now reference the same MovingImage, and Dispose on either one
            // disposes it.
            m_MovingImage = rendering.m_MovingImage;

            m_Fading = new Fading(rendering.m_Fading);
            m_Physics = new PhysicsContext(rendering.m_Physics);

            m_GenerateHistogram = rendering.m_GenerateHistogram;

            m_LoadingState = rendering.LoadState;
            m_WaitingFor = rendering.m_WaitingFor;

            if (transplantSegments)
            {
                foreach (RenderingSegment segment in rendering.m_Segments)
                {
                    m_Segments.Add(segment);
                }
                m_NumSegmentsX = rendering.m_NumSegmentsX;
                m_NumSegmentsY = rendering.m_NumSegmentsY;
                rendering.m_Segments.Clear();
                rendering.m_NumSegmentsX = 0;
                rendering.m_NumSegmentsY = 0;

                m_HistogramBitmap = rendering.m_HistogramBitmap;
                m_HistogramTexture = rendering.m_HistogramTexture;

                m_TexturesFailed = rendering.m_TexturesFailed;

                rendering.m_HistogramBitmap = null;
                rendering.m_HistogramTexture = null;
            }
        }

        /// <summary>
        /// Dispose does not suppress finalization, so this also runs after an explicit Dispose; by
        /// then the nulled fields, empty tile list and zero physics handle leave nothing further to
        /// release.
        /// </summary>
        ~ImageRendering()
        {
            Dispose();
        }

        /// <summary>
        /// Drops the reference without disposing, so the bitmap stays usable by any other holder.
        /// </summary>
        public void DisassociateBitmap()
        {
            m_Bitmap = null;
        }

        /// <summary>
        /// Releases in this order: GPU resources (movie, histogram texture, tiles), the histogram
        /// bitmap reference, the physics body, the movie, the texture-update helper and finally the
        /// bitmap reference. The bitmap itself is not disposed, since DisposeBitmap(false) treats
        /// it as shared.
        /// </summary>
        public void Dispose()
        {
            Release3DResources();
            m_HistogramBitmap = null;

            Physics().ReleasePhysics();

            if (m_MovingImage != null)
            {
                m_MovingImage.Dispose(true);
                m_MovingImage = null;
            }

            if (m_TextureUpdate != null)
            {
                m_TextureUpdate.Dispose();
                m_TextureUpdate = null;
            }

            DisposeBitmap(false);
        }

        /// <summary>
        /// Disposes the GeBitmap only when the caller says this rendering is its sole owner; the
        /// reference is cleared either way, so BitmapIsValid turns false and Width and Height
        /// return 0 unless a movie is present.
        /// </summary>
        public void DisposeBitmap(bool singleOwner)
        {
            if (m_Bitmap != null)
            {
                if (singleOwner)
                {
                    m_Bitmap.Dispose();
                }
                m_Bitmap = null;
            }
        }

        /// <summary>
        /// Frees GPU-side resources but keeps bitmap, physics and view state, so
        /// Recreate3DResources can rebuild them from the bitmap later.
        /// </summary>
        public void Release3DResources()
        {
            if (m_MovingImage != null)
            {
                m_MovingImage.Release3DResources();
            }
            if (m_HistogramTexture != null)
            {
                m_HistogramTexture.Dispose();
                m_HistogramTexture = null;
            }
            DisposeSegments();
        }

        /// <summary>
        /// Each tile releases its buffers and texture before the list is cleared; the counts are
        /// zeroed to match the empty list.
        /// </summary>
        public void DisposeSegments()
        {
            foreach (RenderingSegment segment in m_Segments)
            {
                segment.Release3DResources();
            }
            m_Segments.Clear();

            m_NumSegmentsX = 0;
            m_NumSegmentsY = 0;
        }

        /// <summary>
        /// Does nothing without a device; otherwise hands this rendering to
        /// ImageTexture.UpdateTexture with m_RequiresExposure.
        /// </summary>
        public void Recreate3DResources(Device device)
        {
            if (device != null)
            {
                ImageTexture.UpdateTexture(this, device, 3, m_RequiresExposure, true, null);
            }
        }

        public bool BitmapIsValid()
        {
            return m_Bitmap != null && m_Bitmap.IsValid;
        }

        public int NumSegments()
        {
            return m_Segments.Count;
        }

        /// <summary>
        /// Returns null instead of throwing for an index outside the list, and null too if the
        /// entry is not a RenderingSegment.
        /// </summary>
        public RenderingSegment Segment(int index)
        {
            if (index >= 0 && index < m_Segments.Count)
            {
                return m_Segments[index] as RenderingSegment;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Builds the histogram texture only when histograms are enabled for this rendering and
        /// shown by the workspace, the bitmap is valid and no exposure is pending. Without a
        /// sourceBitmap it bins the bitmap into 256 buckets by luminance or brightness and draws
        /// them into a 256x64 bitmap created once and reused. With a sourceBitmap that bitmap is
        /// adopted as it is. Either way the old texture is disposed and a new one made on the
        /// workspace device.
        /// </summary>
        public void SetupHistogram(GeBitmap bitmap, GeBitmap sourceBitmap)
        {
            if (GenerateHistogram &&
                ImaginaWorkspace.Instance.HistogramVisible() &&
                bitmap != null &&
                bitmap.IsValid &&
                !m_RequiresExposure)
            {
                if (sourceBitmap == null)
                {
                    if (m_HistogramBitmap == null)
                    {
                        m_HistogramBitmap = new GeBitmap();
                        m_HistogramBitmap.Create(GeBitmap.GePixelFormat.PIXEL_FORMAT_RGBA, 32, (int)HistogramDimensions.HistogramWidth, (int)HistogramDimensions.HistogramHeight);
                    }
                    float[] histogram = new float[(int)HistogramDimensions.HistogramWidth];
                    GeBitmap.GeColourAttribute colourAttribute = ImaginaWorkspace.Instance.UseLuminanceForBrightness() ?
                                GeBitmap.GeColourAttribute.ATTRIBUTE_LUMINANCE :
                                GeBitmap.GeColourAttribute.ATTRIBUTE_BRIGHTNESS;

                    bitmap.Histogram(histogram, ImaginaWorkspace.Instance.AccurateHistograms(), colourAttribute);
                    m_HistogramBitmap.FromHistogram(histogram);
                }
                else
                {
                    // The given bitmap replaces the stored one by reference, so a later call
                    // without a source draws into it.
                    m_HistogramBitmap = sourceBitmap;
                }

                if (m_HistogramTexture != null)
                {
                    m_HistogramTexture.Dispose();
                    m_HistogramTexture = null;
                }

                m_HistogramTexture = ImageTexture.CreateTexture(m_HistogramBitmap,
                                                                ImaginaWorkspace.Instance.RenderingDevice(),
                                                                3,
                                                                null,
                                                                false);
            }
        }

        /// <summary>
        /// Returns the enum name as text; a value outside the enum gives an empty string.
        /// </summary>
        public string LoadStateText()
        {
            switch (m_LoadingState)
            {
                case LoadingState.Loaded:           return "Loaded";
                case LoadingState.Unknown:          return "Unknown";
                case LoadingState.WaitingForCache:  return "WaitingForCache";
                case LoadingState.WaitingForTextures:  return "WaitingForTextures";
            }

            return "";
        }

        /// <summary>
        /// Fills the caller's arrays, which need at least four entries, with the image edges as
        /// planes in image-centred pixels: normals +X, -X, +Y, -Y sit on the left, right, top and
        /// bottom edges, so each points into the image. Both arrays are then rotated about Z by the
        /// target angle m_RotateTo, not the animated one. Needs a valid bitmap.
        /// </summary>
        public void BoundingPlanes(ref Vector2[] planePositions, ref Vector2[] planeNormals)
        {
            Matrix rotation = Matrix.Identity;
            rotation.RotateZ(m_RotateTo);

            planeNormals[0] = new Vector2(1, 0);
            planeNormals[1] = new Vector2(-1, 0);
            planeNormals[2] = new Vector2(0, 1);
            planeNormals[3] = new Vector2(0, -1);

            planePositions[0] = new Vector2(-m_Bitmap.Width * 0.5f, 0);
            planePositions[1] = new Vector2(m_Bitmap.Width * 0.5f, 0);
            planePositions[2] = new Vector2(0, -m_Bitmap.Height * 0.5f);
            planePositions[3] = new Vector2(0, m_Bitmap.Height * 0.5f);

            for (int i = 0; i < 4; i++)
            {
                planeNormals[i].TransformCoordinate(rotation);
                planePositions[i].TransformCoordinate(rotation);
            }
        }

        /// <summary>
        /// Produces the same planes as BoundingPlanes, in image-centred pixels rotated by
        /// m_RotateTo.
        /// </summary>
        public void BoundingPlanesWorldSpace(ref Vector2[] planePositions, ref Vector2[] planeNormals)
        {
            Matrix rotation = Matrix.Identity;
            rotation.RotateZ(m_RotateTo);

            planeNormals[0] = new Vector2(1, 0);
            planeNormals[1] = new Vector2(-1, 0);
            planeNormals[2] = new Vector2(0, 1);
            planeNormals[3] = new Vector2(0, -1);

            planePositions[0] = new Vector2(-m_Bitmap.Width * 0.5f, 0);
            planePositions[1] = new Vector2(m_Bitmap.Width * 0.5f, 0);
            planePositions[2] = new Vector2(0, -m_Bitmap.Height * 0.5f);
            planePositions[3] = new Vector2(0, m_Bitmap.Height * 0.5f);

            for (int i = 0; i < 4; i++)
            {
                planeNormals[i].TransformCoordinate(rotation);
                planePositions[i].TransformCoordinate(rotation);
            }
        }

        /// <summary>
        /// Aims at the given offset from the current quarter turn's angle; m_Rotation eases there
        /// in UpdateTiming.
        /// </summary>
        public void Rotate(float angle)
        {
            m_RotateTo = Angle(m_Orientation) + angle;
        }

        /// <summary>
        /// Steps the quarter turn only when the target already sits on the current orientation's
        /// angle (within 0.01 rad); if a free angle from Rotate(float) is pending, the first call
        /// just snaps the target back to the current quarter turn. Example: orientation 3 with
        /// target -PI/2 becomes orientation 0 with target 0.
        /// </summary>
        public void RotateClockwise()
        {
            if (Math.Abs(m_RotateTo - Angle(m_Orientation)) < 0.01f)
            {
                m_Orientation += 1;
                if (m_Orientation >= 4)
                {
                    m_Orientation -= 4;
                }
            }
            m_RotateTo = Angle(m_Orientation);
        }

        /// <summary>
        /// Mirror of RotateClockwise: orientation 0 steps back to 3, whose angle is -PI/2.
        /// </summary>
        public void RotateAntiClockwise()
        {
            if (Math.Abs(m_RotateTo - Angle(m_Orientation)) < 0.01f)
            {
                m_Orientation -= 1;
                if (m_Orientation < 0)
                {
                    m_Orientation += 4;
                }
            }
            m_RotateTo = Angle(m_Orientation);
        }

        public void RotateToOrientation(int orientation)
        {
            m_Orientation = orientation;
            m_RotateTo = Angle(m_Orientation);
        }

        public void ResetRotation(bool immediately)
        {
            // change to nearest 90 degree step
            m_RotateTo = Angle(m_Orientation);
            // With immediately the displayed angle jumps too; otherwise UpdateTiming eases it.
            if (immediately)
            {
                m_Rotation = m_RotateTo;
            }
        }

        /// <summary>
        /// Maps quarter turns to radians: 1 gives PI/2, 2 gives PI, 3 gives -PI/2, and 0 or any
        /// other value gives 0.
        /// </summary>
        public float Angle(int orientation)
        {
            switch (orientation)
            {
                case 0: // normal
                default:
                    return 0.0f;
                case 1: //rotated right
                    return (float)Math.PI * 0.5f;
                case 2: //rotated 180 degrees
                    return (float)Math.PI;
                case 3: //rotated left
                    return -(float)Math.PI * 0.5f;
            }
        }

        /// <summary>
        /// Per-frame update. The sign of fadeTime picks fading in or out, and fadeTime is added to
        /// m_Alpha, clamped to 0..1, but only while a bitmap or movie exists and no texture update
        /// is running. The easing loop then runs one pass per physics time slice in frameTime, so
        /// smoothing speed does not depend on frame rate. After the loop it detects landing, clamps
        /// to the window, syncs the physics body, applies the drag, copies the body's heading into
        /// m_Rotation in 3D and updates textures.
        /// </summary>
        public virtual void UpdateTiming(double frameTime,
                                         double fadeTime,
                                         Device device, 
                                         System.Windows.Forms.Control window,
                                         ImaginaWindow subWindow,
                                         bool in3DView,
                                         bool slideShow)
        {
            double updateTime = frameTime;
            // Each step keeps 99.4% of the current value and takes 0.6% of the target: a scale of
            // 1 heading for 2 becomes 1.006 after one step, and after n steps the gap is 0.994^n
            // of its start.
            const float zoomFilter = 0.994f;
            const float filter = 0.994f;

            m_Fading.m_FadingIn  = fadeTime >= 0 ? true : false;
            m_Fading.m_FadingOut = fadeTime < 0 ? true : false;

            if (BitmapIsValid() || IsMovie())
            {
                if (!TextureUpdateIsActive)
                {
                    m_Alpha += (float)fadeTime;
                    if (m_Alpha < 0)
                    {
                        m_Alpha = 0;
                    }
                    if (m_Alpha > 1)
                    {
                        m_Alpha = 1;
                        // Full opacity ends the fade-in, after which SetupVertices applies no fade
                        // effect.
                        m_Fading.m_FadingIn = false;
                    }
                }
            }

            // One pass per physics slice: updateTime starts at frameTime, loses m_PhysicsTime each
            // pass, and the loop repeats while more than half a slice remains. Example: frameTime
            // 0.05 with a 0.01 slice gives five passes; a frameTime under half a slice still gets
            // one pass.
            do
            {
                // Takes a full turn off m_Rotation, toward zero, so easing goes the short way
                // round. Example: rotation PI toward target -PI/2 has a gap of 1.5 PI, so rotation
                // becomes -PI and the gap is PI/2.
                if (Math.Abs(m_Rotation - m_RotateTo) > Math.PI)
                {
                    m_Rotation -= (float)(Math.PI * 2.0 * Math.Sign(m_Rotation));
                }
                // Eases until within 0.0005 rad, then snaps, so m_Rotation ends exactly equal to
                // m_RotateTo as IsAnimating expects; each eased step also pushes the unadjusted
                // angle to the body as a Y rotation.
                if (Math.Abs(m_Rotation - m_RotateTo) > 0.0005f)
                {
                    m_Rotation = m_Rotation * filter + m_RotateTo * (1.0f - filter);
                    Physics().SetRotation(Rotation(false));
                }
                else
                {
                    m_Rotation = m_RotateTo;
                }

                if (in3DView)
                {
                    // Same ease-then-snap pattern for the 3D zoom, with the tolerance relative to
                    // the target (0.05% of m_ScaleTo3D).
                    if (Math.Abs(m_Scale3D - m_ScaleTo3D) > m_ScaleTo3D * 0.0005f)
                    {
                        float scaleTo = m_Scale3D * zoomFilter + m_ScaleTo3D * (1.0f - zoomFilter);

                        // Keeps the ground point under the cursor fixed: the mouse ray is cut with
                        // the y = 0 plane and the body moves by its offset from that point times
                        // (scaleTo - m_Scale3D) / m_Scale3D. Example: an offset of 0.2 while the
                        // scale goes from 1 to 1.1 moves the body 0.02 further out. m_PositionTo3D
                        // moves by the same amount so the landed easing does not pull it back.
                        if (m_ZoomAroundCursor)
                        {
                            Vector3 cameraPosition = new Vector3(0, 0, 0);
                            Vector3 inverseRayDirection = new Vector3(0, 0, 0);
                            Vector3 frontPlaneIntersection = new Vector3(0, 0, 0);
                            Point mouseCoords = new Point(ImaginaWorkspace.Instance.m_MouseCoordsX,
                                                          ImaginaWorkspace.Instance.m_MouseCoordsY);

                            Math3D.MouseDirection(device, window, subWindow, mouseCoords, ref cameraPosition, ref inverseRayDirection);
                            Math3D.RayPlaneIntersection(cameraPosition, inverseRayDirection, new Vector3(0, 0, 0), new Vector3(0, 1, 0), ref frontPlaneIntersection);

                            Vector3 oldPosition = Physics().GetPosition() - frontPlaneIntersection;
                            Vector3 newPosition = oldPosition;
                            oldPosition *= m_Scale3D;
                            newPosition *= scaleTo;
                            newPosition -= oldPosition;
                            newPosition *= 1.0f / m_Scale3D;

                            Physics().SetPosition(Physics().GetPosition() + newPosition);
                            m_PositionTo3D += newPosition;
                        }

                        // If the filtered value equals the current float because the gap is too
                        // small to change it, jump to the target so the easing cannot stall short
                        // of it.
                        if (m_Scale3D != scaleTo)
                        {
                            m_Scale3D = scaleTo;
                        }
                        else
                        {
                            m_Scale3D = m_ScaleTo3D;
                        }
                    }
                    else
                    {
                        m_Scale3D = m_ScaleTo3D;
                    }

                    // Once landed and not dragged, the body is eased toward m_PositionTo3D until
                    // the squared gap is 0.00001 or less.
                    if (Landed() && !m_Dragging)
                    {
                        Vector3 delta = Physics().GetPosition() - m_PositionTo3D;
                        if (delta.LengthSq() > 0.00001f)
                        {
                            Physics().SetPosition(Physics().GetPosition() * filter + m_PositionTo3D * (1.0f - filter));
                        }
                    }
                }
                else
                {
                    if (Math.Abs(m_Scale2D - m_ScaleTo2D) > m_ScaleTo2D * 0.0005f)
                    {
                        float scaleTo = m_Scale2D * zoomFilter + m_ScaleTo2D * (1.0f - zoomFilter);
                        if (m_ZoomAroundCursor)
                        {
                            // keeep mouse point steady
                            Vector2 centre = new Vector2();
                            if (subWindow != null)
                            {
                                centre.X = ImaginaWorkspace.Instance.m_MouseCoordsX - subWindow.ClientCentreLocation.X;
                                centre.Y = ImaginaWorkspace.Instance.m_MouseCoordsY - subWindow.ClientCentreLocation.Y;
                            }
                            else
                            {
                                centre.X = ImaginaWorkspace.Instance.m_MouseCoordsX - (window.ClientSize.Width >> 1);
                                centre.Y = ImaginaWorkspace.Instance.m_MouseCoordsY - (window.ClientSize.Height >> 1);
                            }
                            // centre is the cursor's offset from the view centre in screen pixels;
                            // moving the pan by centre * (1/old - 1/new) keeps the image pixel
                            // under it on the same screen point. Example: cursor 100 px right of
                            // centre, scale 1 toward 2, pan grows by 100 - 50 = 50 image pixels.
                            // force also moves m_PositionTo so the pan easing below does not undo
                            // it.
                            Position(Position() + centre * (1.0f / Scale()) - centre * (1.0f / scaleTo), true, false);
                        }
                        else if (m_ZoomAroundRendering)
                        {
                            // keeep rendering centre steady
                            Vector2 centre = new Vector2();
                            // Same formula with the image's own screen centre in place of the
                            // cursor, so the image centre stays put while the zoom eases.
                            Vector2 renderingCentreScreenSpace = PositionScreenSpace(window, subWindow);
                            if (subWindow != null)
                            {
                                centre.X = renderingCentreScreenSpace.X - subWindow.ClientCentreLocation.X;
                                centre.Y = renderingCentreScreenSpace.Y - subWindow.ClientCentreLocation.Y;
                            }
                            else
                            {
                                centre.X = renderingCentreScreenSpace.X - (window.ClientSize.Width >> 1);
                                centre.Y = renderingCentreScreenSpace.Y - (window.ClientSize.Height >> 1);
                            }
                            Position(Position() + centre * (1.0f / Scale()) - centre * (1.0f / scaleTo), true, false);
                        }
                        else if (m_ZoomAroundCentre)
                        {
                            // Uses the negated offset between the sub-window's geometric centre
                            // and its ClientCentreLocation; applied only when a sub-window is
                            // given.
                            Vector2 centre = new Vector2();
                            if (subWindow != null)
                            {
                                Vector2 subWindowCentreScreenSpace = new Vector2(subWindow.ClientLocation.X + (subWindow.ClientSize.Width >> 1),
                                                                                 subWindow.ClientLocation.Y + (subWindow.ClientSize.Height >> 1));
                                centre.X = -(subWindowCentreScreenSpace.X - subWindow.ClientCentreLocation.X);
                                centre.Y = -(subWindowCentreScreenSpace.Y - subWindow.ClientCentreLocation.Y);
                                Position(Position() + centre * (1.0f / Scale()) - centre * (1.0f / scaleTo), true, false);
                            }
                        }

                        if (m_Scale2D != scaleTo)
                        {
                            m_Scale2D = scaleTo;
                        }
                        else
                        {
                            m_Scale2D = m_ScaleTo2D;
                        }
                    }
                    else
                    {
                        m_Scale2D = m_ScaleTo2D;
                    }

                    // The pan eases toward m_PositionTo until the squared gap is 0.001 pixels or
                    // less, then snaps to it.
                    Vector2 positionDelta = m_Position - m_PositionTo;
                    if (positionDelta.LengthSq() > 0.001f)
                    {
                        m_Position = m_Position * filter + m_PositionTo * (1.0f - filter);
                    }
                    else
                    {
                        m_Position = m_PositionTo;
                    }
                }

                // The stop threshold is 0.01 screen pixels expressed in image pixels: at zoom 2
                // inertia stops below 0.005; in 3D zoom counts as 1.
                float zoom = in3DView ? 1.0f : m_Scale2D;
                if (Math.Abs(m_DragInertia.X) > 0.01f / zoom || Math.Abs(m_DragInertia.Y) > 0.01f / zoom)
                {
                    if (in3DView)
                    {
                        Physics().SetPosition(Physics().GetPosition() + new Vector3(m_DragInertia.X * 0.0005f, 0, m_DragInertia.Y * 0.0005f));
                        m_PositionTo3D += new Vector3(m_DragInertia.X * 0.0005f, 0, m_DragInertia.Y * 0.0005f);
                    }
                    else
                    {
                        // Inertia moves the pan directly and carries the target along, so the pan
                        // easing does not pull the image back.
                        m_Position -= m_DragInertia;
                        m_PositionTo = m_Position;
                    }
                    m_DragInertia *= filter;
                }
                else
                {
                    m_DragInertia.X = 0;
                    m_DragInertia.Y = 0;

                    // At 1:1 zoom with the pan settled, the pan is rounded to whole pixels so
                    // image pixels map exactly onto screen pixels.
                    if (m_Scale2D == 1.0f)
                    {
                        if ((m_PositionTo - m_Position).LengthSq() < 0.01f)
                        {
                            m_Position.X = (float)Math.Round(m_Position.X);
                            m_Position.Y = (float)Math.Round(m_Position.Y);
                            m_PositionTo = m_Position;
                        }
                    }
                }

                updateTime -= ImaginaWorkspace.Instance.m_PhysicsTime;
            }
            while (updateTime > ImaginaWorkspace.Instance.m_PhysicsTime * 0.5);

            // Checked once per frame rather than per step: a body at or above y = -0.001 with
            // squared speed under 0.0001 counts toward m_LandCount, and each counted frame sets
            // m_PositionTo3D to where it came to rest so the landed easing holds it there.
            if (Physics().GetPosition().Y >= -0.001f)
            {
                if (Physics().GetVelocity().LengthSq() < 0.0001f && m_LandCount <= 2)
                {
                    m_PositionTo3D = Physics().GetPosition();
                    ++m_LandCount;
                }
            }

            // Order matters: clamping may call SetPosition, and UpdatePhysics then pushes that
            // flagged position to the body before the drag velocity is applied.
            ClampToWindow(device, window, subWindow);
            Physics().UpdatePhysics(Extent3D(window, subWindow));

            // While dragging, the grab point is the local offset rotated by the body's rotation
            // and moved to its position; the body is given a velocity equal to the world-space gap
            // to m_DragTo, applied at that point, and m_PositionTo3D follows the body so easing
            // does not resist.
            if (m_Dragging)
            {
                m_PositionTo3D = Physics().GetPosition();
                Vector3 grabPosition = m_DragOffsetLocal;
                grabPosition.TransformNormal(Physics().GetRotation());
                grabPosition += Physics().GetPosition();
                Vector3 dragDelta = m_DragTo - grabPosition;
                ImaginaWorkspace.Instance.PhysicsWorld().RenderingSetVelocityOffset(Physics().PhysicsObject(),
                                                                  dragDelta.X,
                                                                  dragDelta.Y,
                                                                  dragDelta.Z,
                                                                  grabPosition.X,
                                                                  grabPosition.Y,
                                                                  grabPosition.Z);
            }

            if (in3DView)
            {
                // While the body is flying or being dragged, the shown angle comes from the
                // simulated rotation: atan2 of the third-row X and Z terms, negated and wrapped
                // into 0..2PI. Both current and target get it, so no easing follows.
                if (!Landed() || m_Dragging)
                {
                    Matrix matrix = Physics().GetRotation();
                    float angle = -(float)Math.Atan2(matrix.M31, matrix.M33);
                    if (angle < 0)
                    {
                        angle = (float)(2.0f * Math.PI) + angle;
                    }
                    m_Rotation = m_RotateTo = angle;
                }
            }

            UpdateTextures(device, frameTime, in3DView, slideShow);
        }

        /// <summary>
        /// Delegates to ImageTexture; a failure sets TexturesFailed and returns false, and a later
        /// success leaves the flag set.
        /// </summary>
        public bool UpdateTextures(Device device, double frameTime, bool in3DView, bool slideShow)
        {
            if (!ImageTexture.UpdateTextureCollection(this, device, frameTime, in3DView, slideShow))
            {
                TexturesFailed = true;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Keeps part of the image inside the window. In 2D the scaled image box must overlap an
        /// inner rectangle inset by a fifth of the window width on every side: in an 800x600 window
        /// the inset is 160, giving -240..240 across and -140..140 down. Work is done in screen
        /// pixels and converted back through the scale. In 3D, once landed, the body is kept
        /// overlapping the ground area seen between the window's corners.
        /// </summary>
        public void ClampToWindow(Device device, System.Windows.Forms.Control window, ImaginaWindow subWindow)
        {
            float halfWidth = Width() * Scale() * 0.5f;
            float halfHeight = Height() * Scale() * 0.5f;
            Vector2 position = Position() * Scale();

            // clip to window
            int boundary = window.ClientSize.Width / 5;
            int minX = (-window.ClientSize.Width >> 1) + boundary;
            int maxX = -minX;
            int minY = (-window.ClientSize.Height >> 1) + boundary;
            int maxY = -minY;

            // The image's right edge may not lie left of minX; the next three tests apply the same
            // rule to the other sides.
            if (position.X + halfWidth < minX)
            {
                position.X = minX - halfWidth;
            }
            if (position.Y + halfHeight < minY)
            {
                position.Y = minY - halfHeight;
            }

            if (position.X - halfWidth > maxX)
            {
                position.X = maxX + halfWidth;
            }
            if (position.Y - halfHeight > maxY)
            {
                position.Y = maxY + halfHeight;
            }

            Vector2 newPosition = position * (1.0f / Scale());
            // Moves only for a noticeable change; with force false the target follows only if the
            // image was at rest.
            if ((m_Position - newPosition).LengthSq() > 0.001f)
            {
                Position(newPosition, false, false);
            }

            if (Landed())
            {
                Vector2 extent = Extent3D(window, subWindow);
                // Corners of the card's half extents rotated by the target angle; the largest X
                // and Y among them are the half sizes of the axis-aligned box around the rotated
                // card.
                Vector2 pos0 = RotateTo(new Vector2(-extent.X, -extent.Y));
                Vector2 pos1 = RotateTo(new Vector2(extent.X, -extent.Y));
                Vector2 pos2 = RotateTo(new Vector2(-extent.X, extent.Y));
                Vector2 pos3 = RotateTo(new Vector2(extent.X, extent.Y));

                float xOff = Math.Max(pos3.X, Math.Max(pos2.X, Math.Max(pos1.X, pos0.X)));
                float zOff = Math.Max(pos3.Y, Math.Max(pos2.Y, Math.Max(pos1.Y, pos0.Y)));

                Vector3 cameraPosition = new Vector3(0, 0, 0);
                Vector3 inverseRayDirection = new Vector3(0, 0, 0);
                Vector3 frontPlaneIntersection = new Vector3(0, 0, 0);

                // Rays through the client area's top-left and bottom-right corners are cut with
                // the y = 0 ground plane and scaled by m_WorldScale to give the visible ground
                // range.
                Math3D.MouseDirection(device, window, subWindow, new Point(0, 0), ref cameraPosition, ref inverseRayDirection);
                Math3D.RayPlaneIntersection(cameraPosition, inverseRayDirection, new Vector3(0, 0, 0), new Vector3(0, 1, 0), ref frontPlaneIntersection);
                Vector2 topLeft = new Vector2(frontPlaneIntersection.X * m_WorldScale, frontPlaneIntersection.Z * m_WorldScale);

                Math3D.MouseDirection(device, window, subWindow, new Point(window.ClientSize.Width, window.ClientSize.Height), ref cameraPosition, ref inverseRayDirection);
                Math3D.RayPlaneIntersection(cameraPosition, inverseRayDirection, new Vector3(0, 0, 0), new Vector3(0, 1, 0), ref frontPlaneIntersection);
                Vector2 bottomRight = new Vector2(frontPlaneIntersection.X * m_WorldScale, frontPlaneIntersection.Z * m_WorldScale);

                // clip to window
                Vector3 physicsPosition = Physics().GetPosition();
                {
                    if (physicsPosition.X + xOff < topLeft.X)
                    {
                        physicsPosition.X = topLeft.X - xOff;
                    }

                    if (physicsPosition.X - xOff > bottomRight.X)
                    {
                        physicsPosition.X = bottomRight.X + xOff;
                    }

                    if (physicsPosition.Z + zOff < topLeft.Y)
                    {
                        physicsPosition.Z = topLeft.Y - zOff;
                    }

                    if (physicsPosition.Z - zOff > bottomRight.Y)
                    {
                        physicsPosition.Z = bottomRight.Y + zOff;
                    }
                }
                // Tiny corrections are skipped, so SetPosition, which overrides the simulated
                // position at the next sync, runs only when the clamp really moves the body.
                if ((physicsPosition - Physics().GetPosition()).LengthSq() >= 0.0000005f)
                {
                    Physics().SetPosition(physicsPosition);
                }
            }
        }

        /// <summary>
        /// Writes the four pre-transformed corners of tile (column, row) into its 2D vertex buffer.
        /// Corners are taken relative to the image centre, rotated, scaled and moved to the image's
        /// screen position; the second coordinate pair holds screen-relative coordinates reworked
        /// per fade effect. Returns false without touching the buffer when all four corners lie
        /// beyond the same window edge. The index must name an existing tile, since Segment returns
        /// null otherwise.
        /// </summary>
        public bool SetupVertices(Device device, System.Windows.Forms.Control window, int column, int row, float pixelOffset, ImaginaWindow subWindow)
        {
            int index = row * m_NumSegmentsX + column;
            RenderingSegment segment = Segment(index);
            VertexBuffer vertices = segment.Vertices();
            uint colour = 0xFFFFFFFF;
            float u0 = segment.u0;
            float v0 = segment.v0;
            float u1 = segment.u1;
            float v1 = segment.v1;
            Vector2[] vectors = new Vector2[4];
            Vector2[] texCoords = new Vector2[4];

            int width = 0;
            int height = 0;
            WidthHeight(ref width, ref height);
            Vector2 center = new Vector2(width * 0.5f, height * 0.5f);

            // Pixel-exact drawing applies at 1:1 zoom with the pan settled and no inertia; the
            // image centre and the screen position are then rounded so texels fall on whole
            // pixels.
            bool pixelExact = m_Scale2D == 1.0f && m_PositionTo == m_Position && m_DragInertia.LengthSq() == 0;
            if (pixelExact)
            {
                center.X = (float)Math.Round(center.X);
                center.Y = (float)Math.Round(center.Y);
            }

            vectors[0] = new Vector2(segment.sx0, segment.sy0) - center;
            vectors[1] = new Vector2(segment.sx1, segment.sy0) - center;
            vectors[2] = new Vector2(segment.sx0, segment.sy1) - center;
            vectors[3] = new Vector2(segment.sx1, segment.sy1) - center;

            // The angle includes the EXIF adjustment; at exactly 0 the corners are used unrotated.
            if (Rotation(true) != 0)
            {
                for (int i = 0; i < 4; ++i)
                {
                    vectors[i] = Rotate(vectors[i]);
                }
            }

            Vector2 pos = PositionScreenSpace(window, subWindow);
            if (pixelExact)
            {
                pos.X = (float)Math.Round(pos.X);
                pos.Y = (float)Math.Round(pos.Y);
            }
            // pixelOffset shifts every corner by the same amount in both axes.
            pos += new Vector2(pixelOffset, pixelOffset);

            int culledTop = 0;
            int culledBottom = 0;
            int culledLeft = 0;
            int culledRight = 0;

            // Counts corners beyond each window edge; a tile is dropped only when all four lie
            // beyond one and the same edge.
            for (int i = 0; i < 4; ++i)
            {
                vectors[i] *= m_Scale2D;
                vectors[i] += pos;

                if (vectors[i].X < 0)
                {
                    ++culledLeft;
                }
                else if (vectors[i].X > window.ClientSize.Width)
                {
                    ++culledRight;
                }

                if (vectors[i].Y < 0)
                {
                    ++culledTop;
                }
                else if (vectors[i].Y > window.ClientSize.Height)
                {
                    ++culledBottom;
                }

                // The second coordinates start as the corner position divided by the window size,
                // 0..1 across the client area.
                texCoords[i] = vectors[i];
                texCoords[i].X /= window.ClientSize.Width;
                texCoords[i].Y /= window.ClientSize.Height;
            }

            if (culledTop == 4 || culledBottom == 4 || culledLeft == 4 || culledRight == 4)
            {
                return false;
            }

            // Fade-out takes priority over fade-in; with neither active fadeType is -1 and all
            // second coordinates become zero.
            int fadeType = m_Fading.m_FadingOut ? m_Fading.m_FadeOutType : m_Fading.m_FadingIn ? m_Fading.m_FadeInType : -1;

            if (fadeType == -1)
            {
                for (int i = 0; i < 4; ++i)
                {
                    texCoords[i] = new Vector2(0, 0);
                }
            }
            else if (fadeType == 0) // slide
            {
                if (m_Fading.m_FadingOut)
                {
                    for (int i = 0; i < 4; ++i)
                    {
                        // The slide out mirrors X and adds 0.75 - 1.5 * alpha, which runs from
                        // 0.75 at alpha 0 to -0.75 at alpha 1. Example: at alpha 0.5 a corner at
                        // 0.25 gets 1 - 0.25 + 0 = 0.75.
                        texCoords[i].X = 1 - texCoords[i].X + (0.75f - m_Alpha * 1.5f);
                    }
                }
                else
                {
                    for (int i = 0; i < 4; ++i)
                    {
                        // The slide in shifts unmirrored coordinates by the same offset; at alpha
                        // 1 a corner at 0.25 ends at -0.5.
                        texCoords[i].X += 0.75f - m_Alpha * 1.5f;
                    }
                }
            }
            else if (fadeType == 1) // fade
            {
                for (int i = 0; i < 4; ++i)
                {
                    texCoords[i] = new Vector2(0, 0);
                }
                // Keeps white RGB and puts alpha * 255 in the top byte: alpha 0.5 truncates to
                // 127, so the colour is 0x7FFFFFFF.
                colour = 0x00FFFFFF | ((uint)(m_Alpha * 255.0f) << 24);
            }
            else if (fadeType == 2) // crossfade
            {
                // Crossfade uses image-relative coordinates, the tile bounds over the displayed
                // image size, instead of screen ones, with the same alpha colour.
                texCoords[0] = new Vector2(segment.sx0 / Width(), segment.sy0 / Height());
                texCoords[1] = new Vector2(segment.sx1 / Width(), segment.sy0 / Height());
                texCoords[2] = new Vector2(segment.sx0 / Width(), segment.sy1 / Height());
                texCoords[3] = new Vector2(segment.sx1 / Width(), segment.sy1 / Height());
                colour = 0x00FFFFFF | ((uint)(m_Alpha * 255.0f) << 24);
            }
            else if (fadeType == 3) // slide
            {
                if (m_Fading.m_FadingOut)
                {
                    for (int i = 0; i < 4; ++i)
                    {
                        texCoords[i].X = 1 - texCoords[i].X + (0.75f - m_Alpha * 1.5f);
                    }
                }
                else
                {
                    for (int i = 0; i < 4; ++i)
                    {
                        // Type 3 mirrors X on the way in as well, so both directions use the
                        // mirrored form.
                        texCoords[i].X = 1 - texCoords[i].X;
                        texCoords[i].X += 0.75f - m_Alpha * 1.5f;
                    }
                }
            }

            // The discard lock gives a buffer whose old contents need not be kept; it must hold at
            // least four VertexLayout entries, in the order top-left, top-right, bottom-left,
            // bottom-right.
            VertexLayout[] data = (VertexLayout[])vertices.Lock(0, LockFlags.Discard);

            // Every corner gets z and rhw of 0.5; Tu1/Tv1 take the tile's own u/v and Tu2/Tv2 the
            // fade coordinates.
            data[0].Position = new Vector4(vectors[0].X, vectors[0].Y, 0.5f, 0.5f);
            data[0].Color = colour;
            data[0].Tu1 = u0;
            data[0].Tv1 = v0;
            data[0].Tu2 = texCoords[0].X;
            data[0].Tv2 = texCoords[0].Y;
            data[1].Position = new Vector4(vectors[1].X, vectors[1].Y, 0.5f, 0.5f);
            data[1].Color = colour;
            data[1].Tu1 = u1;
            data[1].Tv1 = v0;
            data[1].Tu2 = texCoords[1].X;
            data[1].Tv2 = texCoords[1].Y;
            data[2].Position = new Vector4(vectors[2].X, vectors[2].Y, 0.5f, 0.5f);
            data[2].Color = colour;
            data[2].Tu1 = u0;
            data[2].Tv1 = v1;
            data[2].Tu2 = texCoords[2].X;
            data[2].Tv2 = texCoords[2].Y;
            data[3].Position = new Vector4(vectors[3].X, vectors[3].Y, 0.5f, 0.5f);
            data[3].Color = colour;
            data[3].Tu1 = u1;
            data[3].Tv1 = v1;
            data[3].Tu2 = texCoords[3].X;
            data[3].Tv2 = texCoords[3].Y;

            vertices.Unlock();
            return true;
        }

        /// <summary>
        /// World-space length that the image height spans in 3D. It is m_WorldScale * m_BaseScale3D
        /// * Scale3D, reduced by windowAspect / aspect when the image is wider than the window's
        /// aspect. Example: a 2:1 image in a 4:3 window gives 1.333 / 2 = 0.667, so at unit scales
        /// the result is 0.7 * 0.667, about 0.467.
        /// </summary>
        public float WorldSize(System.Windows.Forms.Control window, ImaginaWindow subWindow)
        {
            int width = 0;
            int height = 0;
            WidthHeight(ref width, ref height);

            float widthMultiplier = 1;
            float windowAspect;
            if (subWindow == null)
            {
                windowAspect = (float)window.ClientSize.Width / (float)window.ClientSize.Height;
            }
            else
            {
                windowAspect = (float)subWindow.ClientSize.Width / (float)subWindow.ClientSize.Height;
            }

            float aspect = (float)width / (float)height;
            if (aspect > windowAspect)
            {
                widthMultiplier *= windowAspect / aspect;
            }

            return widthMultiplier * ImageRendering.m_WorldScale * m_BaseScale3D * Scale3D();
        }

        /// <summary>
        /// Builds the tile's card in world space: centred tile corners lie in the XZ plane with
        /// image Y as world Z, are turned by the body's rotation plus any EXIF quarter turn, scaled
        /// so the image height spans WorldSize and moved to the body position. The colour carries
        /// m_Colour's RGB and an eased alpha. Always returns true.
        /// </summary>
        public bool SetupVertices3D(Device device, System.Windows.Forms.Control window, ImaginaWindow subWindow, int column, int row)
        {
            int index = row * m_NumSegmentsX + column;
            RenderingSegment segment = Segment(index);
            VertexBuffer vertices = segment.Vertices3D();
            uint colour = 0xFFFFFFFF;
            float u0 = segment.u0;
            float v0 = segment.v0;
            float u1 = segment.u1;
            float v1 = segment.v1;
            Vector3[] vectors = new Vector3[4];

            int width = 0;
            int height = 0;
            WidthHeight(ref width, ref height);
            Vector3 center = new Vector3(width * 0.5f, 0, height * 0.5f);

            vectors[0] = new Vector3(segment.sx0, 0, segment.sy0) - center;
            vectors[1] = new Vector3(segment.sx1, 0, segment.sy0) - center;
            vectors[2] = new Vector3(segment.sx0, 0, segment.sy1) - center;
            vectors[3] = new Vector3(segment.sx1, 0, segment.sy1) - center;

            // Matrix3D(true) depends only on the body rotation and EXIF data, so all four corners
            // get the same transform.
            vectors[0].TransformCoordinate(Matrix3D(true));
            vectors[1].TransformCoordinate(Matrix3D(true));
            vectors[2].TransformCoordinate(Matrix3D(true));
            vectors[3].TransformCoordinate(Matrix3D(true));


            // Pixels to world units: dividing WorldSize by the pixel height makes the whole height
            // span WorldSize; height 300 with WorldSize 0.6 gives 0.002 per pixel.
            float worldSize = WorldSize(window, subWindow) / height;
            for (int i = 0; i < 4; ++i)
            {
                vectors[i] *= worldSize;
                vectors[i] += Physics().GetPosition();
            }

            colour = 0;
            colour |= m_Colour.B;
            colour |= (uint)m_Colour.G << 8;
            colour |= (uint)m_Colour.R << 16;
            // Alpha rises slowly at first: m_Alpha 0.5 gives 1 - cos(PI/4), about 0.293, stored as
            // 74 of 255, and m_Alpha 1 gives 255.
            colour |= (uint)((1.0 - Math.Cos(m_Alpha * Math.PI * 0.5)) * 255.0) << 24;

            VertexLayout3D[] data = (VertexLayout3D[])vertices.Lock(0, LockFlags.Discard);

            data[0].Position = vectors[0];
            data[0].Color = colour;
            data[0].Tu1 = u0;
            data[0].Tv1 = v0;

            data[1].Position = vectors[1];
            data[1].Color = colour;
            data[1].Tu1 = u1;
            data[1].Tv1 = v0;

            data[2].Position = vectors[2];
            data[2].Color = colour;
            data[2].Tu1 = u0;
            data[2].Tv1 = v1;

            data[3].Position = vectors[3];
            data[3].Color = colour;
            data[3].Tu1 = u1;
            data[3].Tv1 = v1;

            vertices.Unlock();
            return true;
        }

        /// <summary>
        /// Displayed width: for a movie the frame width from WidthHeight; for a bitmap its width,
        /// or its height when m_Orientation is odd (a quarter turn); 0 when neither exists. The
        /// EXIF orientation is not taken into account here.
        /// </summary>
        public int Width()
        {
            if (IsMovie())
            {
                int width = 0;
                int height = 0;
                WidthHeight(ref width, ref height);
                return width;
            }
            else if (BitmapIsValid())
            {
                if ((m_Orientation & 1) == 0)
                {
                    return m_Bitmap.Width;
                }
                else
                {
                    return m_Bitmap.Height;
                }
            }
            return 0;
        }

        /// <summary>
        /// Counterpart of Width with the axes swapped for odd orientations.
        /// </summary>
        public int Height()
        {
            if (IsMovie())
            {
                int width = 0;
                int height = 0;
                WidthHeight(ref width, ref height);
                return height;
            }
            else if (BitmapIsValid())
            {
                if ((m_Orientation & 1) == 0)
                {
                    return m_Bitmap.Height;
                }
                else
                {
                    return m_Bitmap.Width;
                }
            }
            return 0;
        }

        /// <summary>
        /// Width of the axis-aligned box around the unscaled image turned by the target angle, EXIF
        /// included, rounded up. Example: a 100x50 image at 45 degrees spans (100 + 50) * 0.707,
        /// about 106.07, so 107.
        /// </summary>
        public int RotatedWidth()
        {
            int width = 0;
            int height = 0;
            WidthHeight(ref width, ref height);
            Vector2 pos0 = RotateTo(new Vector2(-width * 0.5f, -height * 0.5f));
            Vector2 pos1 = RotateTo(new Vector2(width * 0.5f, -height * 0.5f));
            Vector2 pos2 = RotateTo(new Vector2(-width * 0.5f, height * 0.5f));
            Vector2 pos3 = RotateTo(new Vector2(width * 0.5f, height * 0.5f));

            float min = Math.Min(pos3.X, Math.Min(pos2.X, Math.Min(pos1.X, pos0.X)));
            float max = Math.Max(pos3.X, Math.Max(pos2.X, Math.Max(pos1.X, pos0.X)));

            return (int)Math.Ceiling(max - min);
        }

        public int RotatedHeight()
        {
            int width = 0;
            int height = 0;
            WidthHeight(ref width, ref height);
            Vector2 pos0 = RotateTo(new Vector2(-width * 0.5f, -height * 0.5f));
            Vector2 pos1 = RotateTo(new Vector2(width * 0.5f, -height * 0.5f));
            Vector2 pos2 = RotateTo(new Vector2(-width * 0.5f, height * 0.5f));
            Vector2 pos3 = RotateTo(new Vector2(width * 0.5f, height * 0.5f));

            float min = Math.Min(pos3.Y, Math.Min(pos2.Y, Math.Min(pos1.Y, pos0.Y)));
            float max = Math.Max(pos3.Y, Math.Max(pos2.Y, Math.Max(pos1.Y, pos0.Y)));

            return (int)Math.Ceiling(max - min);
        }

        /// <summary>
        /// Visible part of the preview window in unrotated image pixels: the view centre maps to
        /// the image centre plus the pan, and each half of the window divides by the scale.
        /// Example: 800x600 preview, 1000x800 image, no pan, scale 2 gives x 300..700 and y
        /// 250..550.
        /// </summary>
        public void CalculateWindow(ImaginaWindow preview, out float x0, out float x1, out float y0, out float y1)
        {
            int centreX = preview.ClientSize.Width >> 1;
            int centreY = preview.ClientSize.Height >> 1;

            Vector2 imageCentre = new Vector2(Width() * 0.5f, Height() * 0.5f);
            imageCentre.X = (float)Math.Round(imageCentre.X);
            imageCentre.Y = (float)Math.Round(imageCentre.Y);
            x0 = imageCentre.X + m_Position.X - centreX / m_Scale2D;
            y0 = imageCentre.Y + m_Position.Y - centreY / m_Scale2D;
            x1 = imageCentre.X + m_Position.X + (preview.ClientSize.Width - centreX) / m_Scale2D;
            y1 = imageCentre.Y + m_Position.Y + (preview.ClientSize.Height - centreY) / m_Scale2D;
        }

        /// <summary>
        /// Clips that region to the displayed image, 0..Width() and 0..Height().
        /// </summary>
        public void CropWindow(ref float x0, ref float x1, ref float y0, ref float y1)
        {
            x0 = Math.Max(x0, 0.0f);
            y0 = Math.Max(y0, 0.0f);
            x1 = Math.Min(x1, Width());
            y1 = Math.Min(y1, Height());
        }

        public Vector2 Position()
        {
            return m_Position;
        }

        /// <summary>
        /// Sets the position at once: in 3D the vector's X and Y become the body's X and Z with its
        /// height kept, in 2D it sets the pan. The target follows only if it already matched the
        /// old position, so a move during an animation keeps the old destination; force makes the
        /// target follow in every case.
        /// </summary>
        public void Position(Vector2 position, bool force, bool in3DView)
        {
            if (in3DView)
            {
                Vector3 physicsPosition = Physics().GetPosition();
                if (Physics().GetPosition() == m_PositionTo3D)
                {
                    m_PositionTo3D.X = position.X;
                    m_PositionTo3D.Z = position.Y;
                }
                physicsPosition.X = position.X;
                physicsPosition.Z = position.Y;
                Physics().SetPosition(physicsPosition);
            }
            else
            {
                if (m_PositionTo == m_Position)
                {
                    m_PositionTo = position;
                }
                m_Position = position;
            }
            if (force)
            {
                PositionTo(position, in3DView);
            }
        }

        /// <summary>
        /// World-position form of the 3D case, with the same rule for the target.
        /// </summary>
        public void Position(Vector3 position, bool force)
        {
            Vector3 physicsPosition = Physics().GetPosition();
            if (Physics().GetPosition() == m_PositionTo3D)
            {
                m_PositionTo3D = position;
            }
            physicsPosition = position;
            Physics().SetPosition(physicsPosition);
            if (force)
            {
                PositionTo(position);
            }
        }

        /// <summary>
        /// Prepares a drop into the 3D scene. The 2D pan is zeroed, and the body is placed 0.86
        /// from the origin at a random heading within half a radian either way, at height -0.5, and
        /// sent toward the origin at 0.00375 divided by the physics update step. About one time in
        /// ten, outside slide shows, unrotated and not preserving rotation, the drop is sloppy: 5%
        /// slower and spinning harder. m_LandCount is reset so the body flies until it rests again.
        /// </summary>
        public void ResetPosition(bool in3DView, bool slideShow, bool preserveRotation)
        {
            bool sloppy = ImaginaWorkspace.m_Random.NextDouble() < 0.1 && !slideShow && !preserveRotation && m_Orientation == 0;
            m_Position = new Vector2(0.0f, 0.0f);
            m_PositionTo = new Vector2(0.0f, 0.0f);

            const float dropDistance = 0.86f;
            const float windowWidth = 1.0f;
            float xDirection = (float)ImaginaWorkspace.m_Random.NextDouble() * windowWidth - windowWidth * 0.5f;
            float speed = 0.00375f / ImaginaWorkspace.Instance.PhysicsWorld().UpdateStep();
            if (sloppy)
            {
                speed *= 0.95f;
            }
            Physics().SetPosition(new Vector3((float)Math.Sin(xDirection) * dropDistance, -0.5f, (float)Math.Cos((double)xDirection) * -dropDistance));
            Physics().SetVelocity(new Vector3((float)Math.Sin(xDirection) * -speed, 0, (float)Math.Cos((double)xDirection) * speed));
            m_PositionTo3D = Physics().GetPosition();
            m_LandCount = 0;

            RandomiseRotation(in3DView, slideShow, sloppy);

            // In 3D a zoom above the best-fit value is brought down to it at once.
            if (in3DView && m_ScaleTo3D > m_BestFitScale3D)
            {
                m_Scale3D = m_ScaleTo3D = m_BestFitScale3D;
            }
        }

        public float Scale()
        {
            return m_Scale2D;
        }

        public float Scale3D()
        {
            return m_Scale3D;
        }

        public float WorldScale3D()
        {
            return m_WorldScale * m_BaseScale3D;
        }

        public float ScaleTo()
        {
            return m_ScaleTo2D;
        }

        /// <summary>
        /// Sets the current 2D or 3D scale at once; force also sets the target so no easing
        /// follows.
        /// </summary>
        public void Scale(float scale, bool force, bool in3DView)
        {
            if (in3DView)
            {
                m_Scale3D = scale;
            }
            else
            {
                m_Scale2D = scale;
            }
            if (force)
            {
                ScaleTo(scale, in3DView);
            }
        }

        public void ScaleTo(float scaleTo, bool in3DView)
        {
            if (in3DView)
            {
                m_ScaleTo3D = scaleTo;
            }
            else
            {
                m_ScaleTo2D = scaleTo;
            }
        }

        /// <summary>
        /// Stops a 2D zoom in progress by making its target the current scale; 3D is left alone.
        /// </summary>
        public void CancelZoom()
        {
            m_ScaleTo2D = m_Scale2D;
        }

        /// <summary>
        /// Returns the 2D view to 1:1 at once and clears all zoom anchors and inertia.
        /// </summary>
        public void ResetZoom()
        {
            m_ScaleTo2D = m_Scale2D = 1.0f;
            m_ZoomAroundCursor = false;
            m_ZoomAroundRendering = false;
            m_ZoomAroundCentre = false;
            m_DragInertia.X = 0;
            m_DragInertia.Y = 0;
        }

        /// <summary>
        /// Sets a target scale, optionally jumping to it, and chooses the anchor that UpdateTiming
        /// uses while easing; the window-centre anchor is always cleared.
        /// </summary>
        public void ZoomTo(float scale, bool immediately, bool aroundCursor, bool aroundRendering, bool in3DView)
        {
            if (in3DView)
            {
                m_ScaleTo3D = scale;
                if (immediately)
                {
                    m_Scale3D = m_ScaleTo3D;
                }
            }
            else
            {
                m_ScaleTo2D = scale;
                if (immediately)
                {
                    m_Scale2D = m_ScaleTo2D;
                }
            }
            m_ZoomAroundCursor = aroundCursor;
            m_ZoomAroundRendering = aroundRendering;
            m_ZoomAroundCentre = false;
        }

        /// <summary>
        /// 3D uses the fixed 1.6 and 2D the value from BestFitScale(float); neither anchors on the
        /// cursor or the image.
        /// </summary>
        public void ZoomToBestFit(bool immediately, bool in3DView)
        {
            if (in3DView)
            {
                ZoomTo(m_BestFitScale3D, immediately, false, false, true);
            }
            else
            {
                ZoomTo(BestFitScale(), immediately, false, false, false);
            }
        }

        /// <summary>
        /// In 2D zooms to 1:1 anchored on the image centre; in 3D the target is ActualSizeScale,
        /// which is the current 3D scale.
        /// </summary>
        public void ZoomToActualSize(bool immediately, Device device, System.Windows.Forms.Control window, ImaginaWindow subWindow, bool in3DView)
        {
            if (in3DView)
            {
                ZoomTo(ActualSizeScale(device, window, subWindow), immediately, false, false, true);
            }
            else
            {
                ZoomTo(1.0f, immediately, false, true, false);
            }
        }

        public float BestFitScale()
        {
            return m_BestFitScale;
        }

        public void BestFitScale(float scale)
        {
            m_BestFitScale = scale;
        }

        /// <summary>
        /// Hit-tests the workspace's current mouse coordinates; in 2D discardMargin shrinks the hit
        /// box by that many pixels on each side.
        /// </summary>
        public bool MouseIn(Device device, System.Windows.Forms.Control window, ImaginaWindow subWindow, bool in3DView, int discardMargin)
        {
            Point position = new Point(ImaginaWorkspace.Instance.m_MouseCoordsX, ImaginaWorkspace.Instance.m_MouseCoordsY);
            return ContainsPointWindowSpace(position, device, window, subWindow, in3DView, discardMargin);
        }

        /// <summary>
        /// Zooms the target by (1 + increment) when increment is positive and by (1 + increment /
        /// 2) otherwise, clamped to 0.1..25 in 3D, where it only acts once landed, and to a quarter
        /// of best fit..25 in 2D. Example: target 2 with +0.2 gives 2.4, with -0.2 gives 1.8. When
        /// the zoom has nearly settled (within 10% of target) and the cursor is off the image,
        /// cursor anchoring turns into image anchoring and stays so until the zoom settles again.
        /// </summary>
        public void BoostZoom(Device device, System.Windows.Forms.Control window, ImaginaWindow subWindow, bool in3DView, float increment, bool aroundCursor, bool aroundRendering)
        {
            bool mouseIn = ContainsPointWindowSpace(new Point(ImaginaWorkspace.Instance.m_MouseCoordsX, ImaginaWorkspace.Instance.m_MouseCoordsY),
                                                    device, window, subWindow, in3DView, 0);
            bool speedyZoom = true;

            if (in3DView)
            {
                if (Landed())
                {
                    speedyZoom = Math.Abs(m_Scale3D - m_ScaleTo3D) < m_ScaleTo3D * 0.1f;
                    if (speedyZoom)
                    {
                        m_ZoomAroundCursorBlocked = false;
                    }
                    
                    if (m_ZoomAroundCursorBlocked ||
                        (speedyZoom && !mouseIn && aroundCursor == true))
                    {
                        aroundCursor = false;
                        aroundRendering = true;
                        m_ZoomAroundCursorBlocked = true;
                    }

                    if (increment > 0.0f)
                    {
                        m_ScaleTo3D += m_ScaleTo3D * (1.0f * increment);
                    }
                    else
                    {
                        m_ScaleTo3D += m_ScaleTo3D * (0.5f * increment);
                    }

                    m_ScaleTo3D = Math.Max(0.1f, m_ScaleTo3D);
                    m_ScaleTo3D = Math.Min(25.0f, m_ScaleTo3D);
                }
            }
            else
            {
                speedyZoom = Math.Abs(m_Scale2D - m_ScaleTo2D) < m_ScaleTo2D * 0.1f;
                if (speedyZoom)
                {
                    m_ZoomAroundCursorBlocked = false;
                }

                if (m_ZoomAroundCursorBlocked ||
                    (speedyZoom && !mouseIn && aroundCursor == true))
                {
                    aroundCursor = false;
                    aroundRendering = true;
                    m_ZoomAroundCursorBlocked = true;
                }

                if (increment > 0.0f)
                {
                    m_ScaleTo2D += m_ScaleTo2D * (1.0f * increment);
                }
                else
                {
                    m_ScaleTo2D += m_ScaleTo2D * (0.5f * increment);
                }

                m_ScaleTo2D = Math.Max(m_BestFitScale * 0.25f, m_ScaleTo2D);
                m_ScaleTo2D = Math.Min(25.0f, m_ScaleTo2D);
            }

		    m_ZoomAroundCursor = aroundCursor;
		    // With image anchoring a new choice is made when the zoom has nearly settled or no
		    // anchor is active: if the window centre lies on the image, zoom around the window
		    // centre, otherwise around the image centre. During quick repeated zooming the earlier
		    // choice is kept so the anchor does not jump.
		    if (aroundRendering)
		    {
			    if (speedyZoom || (!m_ZoomAroundCentre && !m_ZoomAroundRendering))
			    {
				    bool isCentreInside = ContainsPointWindowSpace(new Point(window.ClientSize.Width >> 1, window.ClientSize.Height >> 1),
                                                                   device, window, subWindow, in3DView, 0);

				    m_ZoomAroundRendering = !isCentreInside;
				    m_ZoomAroundCentre = isCentreInside;
			    }
		    }
		    else
		    {
			    m_ZoomAroundRendering = false;
			    m_ZoomAroundCentre = false;
		    }
        }

        public void DragInertia(Vector2 inertia)
        {
            m_DragInertia = inertia;
        }

        /// <summary>
        /// Sets only the target and cancels inertia; in 3D the vector's X and Y go to the target's
        /// X and Z.
        /// </summary>
        public void PositionTo(Vector2 position, bool in3DView)
        {
            m_DragInertia = new Vector2(0, 0);
            if (in3DView)
            {
                m_PositionTo3D.X = position.X;
                m_PositionTo3D.Z = position.Y;
            }
            else
            {
                m_PositionTo = position;
            }
        }

        public void PositionTo(Vector3 position)
        {
            m_DragInertia = new Vector2(0, 0);
            m_PositionTo3D = position;
        }

        /// <summary>
        /// Screen pixel of the image centre in the main client area: window centre minus pan times
        /// scale, plus the screen offset, moved to the sub-window's centre if one is given.
        /// Example: 1000x800 window, 600x400 sub-window at (100, 50), no pan: 500 - 100 = 400 and
        /// 400 - 150 = 250, the sub-window's centre.
        /// </summary>
        public Vector2 PositionScreenSpace(System.Windows.Forms.Control window, ImaginaWindow subWindow)
        {
            Vector2 position = new Vector2(window.ClientSize.Width >> 1, window.ClientSize.Height >> 1);
            position -= m_Position * m_Scale2D;
            position += m_ScreenSpaceOffset;
            if (subWindow != null)
            {
                position.X -= (window.ClientSize.Width - subWindow.ClientSize.Width) * 0.5f - subWindow.ClientLocation.X;
                position.Y -= (window.ClientSize.Height - subWindow.ClientSize.Height) * 0.5f - subWindow.ClientLocation.Y;
            }
            return position;
        }

        /// <summary>
        /// True when testPoint lies on the plane or on the side its normal points to.
        /// </summary>
        private static bool PointInPlane(Vector3 testPoint, Vector3 point, Vector3 normal)
        {
            Vector3 delta = testPoint - point;
            float dot = delta.X * normal.X + delta.Y * normal.Y + delta.Z * normal.Z;
            return dot >= 0;
        }

        /// <summary>
        /// Hit test for a window point. A point outside a given sub-window fails at once. In 3D the
        /// ray through the point is cut with the ground plane and tested against four planes
        /// through the midpoints of the card's edges, turned by its angle and facing inward, using
        /// a half extent grown by 0.01. In 2D, or without a device, the point must lie inside the
        /// screen box from ScreenSpaceArea2D with discardMargin to spare.
        /// </summary>
        public bool ContainsPointWindowSpace(Point point, Device device, System.Windows.Forms.Control window, ImaginaWindow subWindow, bool in3DView, int discardMargin)
        {
            bool inSubwindow = true;
            if (subWindow != null)
            {
                inSubwindow =
                    point.X >= subWindow.ClientLocation.X &&
                    point.Y >= subWindow.ClientLocation.Y &&
                    point.X < subWindow.ClientLocation.X + subWindow.ClientSize.Width &&
                    point.Y < subWindow.ClientLocation.Y + subWindow.ClientSize.Height;
            }

            if (inSubwindow)
            {
                if (in3DView && device != null)
                {
                    Vector2 extent3D = Extent3D(window, subWindow) + new Vector2(0.01f, 0.01f);
                    Vector3 position3D = Position3D();
                    float angle3D = Rotation(true);

                    Vector3[] rotatedPoints = new Vector3[4];
                    Vector3[] normals = new Vector3[4];
                    // Each point sits at an edge midpoint and its normal, listed below in the same
                    // order, faces the card's centre.
                    rotatedPoints[0] = position3D + Rotate(new Vector3( 0, 0,-extent3D.Y));
                    rotatedPoints[1] = position3D + Rotate(new Vector3( extent3D.X, 0, 0));
                    rotatedPoints[2] = position3D + Rotate(new Vector3( 0, 0, extent3D.Y));
                    rotatedPoints[3] = position3D + Rotate(new Vector3(-extent3D.X, 0, 0));
                    normals[0] = Rotate(new Vector3(0, 0, 1));
                    normals[1] = Rotate(new Vector3(-1, 0, 0));
                    normals[2] = Rotate(new Vector3(0, 0, -1));
                    normals[3] = Rotate(new Vector3(1, 0, 0));

                    Vector3 cameraPosition = new Vector3(0, 0, 0);
                    Vector3 inverseRayDirection = new Vector3(0, 0, 0);
                    Vector3 frontPlaneIntersection = new Vector3(0, 0, 0);

                    Math3D.MouseDirection(device, window, subWindow, point, ref cameraPosition, ref inverseRayDirection);
                    Math3D.RayPlaneIntersection(cameraPosition, inverseRayDirection, new Vector3(0, 0, 0), new Vector3(0, 1, 0), ref frontPlaneIntersection);

                    for (int i = 0; i < 4; ++i)
                    {
                        if (!PointInPlane(frontPlaneIntersection, rotatedPoints[i], normals[i]))
                        {
                            return false;
                        }
                    }
                    return true;
                }
                else
                {
                    Vector2 topLeft = new Vector2(0, 0);
                    Vector2 bottomRight = new Vector2(0, 0);

                    // The box is shifted half a pixel up and left.
                    ScreenSpaceArea2D(window, subWindow, -0.5f, out topLeft, out bottomRight);

                    return
                        point.X - discardMargin >= topLeft.X &&
                        point.X + discardMargin <= bottomRight.X &&
                        point.Y - discardMargin >= topLeft.Y &&
                        point.Y + discardMargin <= bottomRight.Y;
                }
            }
            return false;
        }

        /// <summary>
        /// Ground point under a sub-window-relative point: the point is first moved into
        /// main-window coordinates by the sub-window's location, then its ray is cut with y = 0.
        /// </summary>
        private Vector3 PositionOnPlane(Point point, Device device, System.Windows.Forms.Control window, ImaginaWindow subWindow)
        {
            if (subWindow != null)
            {
                point.X += subWindow.ClientLocation.X;
                point.Y += subWindow.ClientLocation.Y;
            }

            Vector3 cameraPosition = new Vector3(0, 0, 0);
            Vector3 inverseRayDirection = new Vector3(0, 0, 0);
            Vector3 frontPlaneIntersection = new Vector3(0, 0, 0);

            Math3D.MouseDirection(device, window, subWindow, point, ref cameraPosition, ref inverseRayDirection);
            Math3D.RayPlaneIntersection(cameraPosition, inverseRayDirection, new Vector3(0, 0, 0), new Vector3(0, 1, 0), ref frontPlaneIntersection);

            return frontPlaneIntersection;
        }

        /// <summary>
        /// 3D visibility test against the ground seen at the window's top-left, top-right and
        /// bottom-left corners: the body counts as a square of side WorldSize around its position
        /// and is hidden only when it lies wholly beyond one of those edges.
        /// </summary>
        public bool Visible(Device device, System.Windows.Forms.Control window, ImaginaWindow subWindow)
        {
            Vector3 topLeft = PositionOnPlane(new Point(0, 0), device, window, subWindow);
            Vector3 topRight = PositionOnPlane(new Point(subWindow != null ? subWindow.ClientSize.Width : window.Width, 0), device, window, subWindow);
            Vector3 bottomLeft = PositionOnPlane(new Point(0, subWindow != null ? subWindow.ClientSize.Height : window.Height), device, window, subWindow);
            Vector3 position = Physics().GetPosition();
            float size = WorldSize(window, subWindow);

            if (position.X + size * 0.5f < topLeft.X)      return false;
            if (position.X - size * 0.5f > topRight.X)     return false;
            if (position.Z + size * 0.5f < topLeft.Z)      return false;
            if (position.Z - size * 0.5f > bottomLeft.Z)   return false;
            return true;
        }

        /// <summary>
        /// Returns the current 3D scale whether or not a bitmap is present.
        /// </summary>
        private float ActualSizeScale(Device device, System.Windows.Forms.Control window, ImaginaWindow subWindow)
        {
            if (BitmapIsValid())
            {
                return m_Scale3D;
            }
            else
            {
                return m_Scale3D;
            }
        }

        public Vector2 MouseBitmapPosition(ImaginaWindow subWindow, bool rotated)
        {
            return BitmapPosition(subWindow, new Vector2(ImaginaWorkspace.Instance.m_MouseCoordsX, ImaginaWorkspace.Instance.m_MouseCoordsY), rotated);
        }

        /// <summary>
        /// Maps a point, in the same coordinates as the sub-window's ClientCentreLocation, to
        /// bitmap pixels: the image centre is the sub-window centre moved by pan and screen offset,
        /// the point is optionally turned back about it, then measured from the image's top-left
        /// and divided by the scale. Example: 400x300 bitmap at scale 2 with its centre at the
        /// point maps that point to (200, 150). Uses the bitmap's own, unoriented size.
        /// </summary>
        public Vector2 BitmapPosition(ImaginaWindow subWindow, Vector2 point, bool rotated)
        {
            Vector2 centre = subWindow.ClientCentreLocation;
            int width = m_Bitmap.Width;
            int height = m_Bitmap.Height;
            centre -= m_Position * m_Scale2D;
            centre += m_ScreenSpaceOffset;

            Vector2 offset = new Vector2(width * m_Scale2D * 0.5f, height * m_Scale2D * 0.5f);

            Vector2 topLeft = centre - offset;
            Vector2 bottomRight = centre + offset;

            if (rotated)
            {
                point -= centre;
                point = InverseRotate(point);
                point += centre;
            }

            point.X -= topLeft.X;
            point.Y -= topLeft.Y;
            point *= 1.0f / m_Scale2D;

            return point;
        }

        /// <summary>
        /// Converts a window point to bitmap pixels: optional clamping to the client area, offset
        /// from the image's screen centre, rotation by the negated display angle, division by the
        /// scale and a shift by half the bitmap size. The rotation is always applied here.
        /// </summary>
        public Vector2 ViewPixel(Point position, bool cropped, System.Windows.Forms.Control window, ImaginaWindow subWindow)
        {
            Size size = window.ClientSize;
            Point location = window.Location;

            Point point = new Point(position.X, position.Y);

            if (cropped)
            {
                point.X = Math.Max(point.X, 0);
                point.Y = Math.Max(point.Y, 0);
                point.X = Math.Min(point.X, size.Width - 1);
                point.Y = Math.Min(point.Y, size.Height - 1);
            }

            Vector2 centre = PositionScreenSpace(
                window,
                subWindow
                );
            Vector2 viewPosition = new Vector2(point.X - centre.X,
                                               point.Y - centre.Y);

            float x = viewPosition.X * (float)Math.Cos(-Rotation(true)) - viewPosition.Y * (float)Math.Sin(-Rotation(true));
            float y = viewPosition.X * (float)Math.Sin(-Rotation(true)) + viewPosition.Y * (float)Math.Cos(-Rotation(true));
            x /= m_Scale2D;
            y /= m_Scale2D;

            x += m_Bitmap.Width * 0.5f;
            y += m_Bitmap.Height * 0.5f;
            return new Vector2(x, y);
        }

        /// <summary>
        /// True when every rotated, scaled corner lies inside the sub-window's client rectangle,
        /// right and bottom edges excluded, or when there is no bitmap or movie. Needs a non-null
        /// subWindow whenever there is something to show.
        /// </summary>
        public bool FullyVisible(System.Windows.Forms.Control window, ImaginaWindow subWindow)
        {
            Vector2 origin = PositionScreenSpace(window, subWindow);

            if (BitmapIsValid() || IsMovie())
            {
                int width = 0;
                int height = 0;
                WidthHeight(ref width, ref height);

                Vector2 pos0 = Rotate(new Vector2(-width * 0.5f, -height * 0.5f)) * m_Scale2D + origin;
                Vector2 pos1 = Rotate(new Vector2(width * 0.5f, -height * 0.5f)) * m_Scale2D + origin;
                Vector2 pos2 = Rotate(new Vector2(-width * 0.5f, height * 0.5f)) * m_Scale2D + origin;
                Vector2 pos3 = Rotate(new Vector2(width * 0.5f, height * 0.5f)) * m_Scale2D + origin;

                if (pos0.X < subWindow.ClientLocation.X ||
                    pos0.Y < subWindow.ClientLocation.Y ||
                    pos0.X >= subWindow.ClientLocation.X + subWindow.ClientSize.Width ||
                    pos0.Y >= subWindow.ClientLocation.Y + subWindow.ClientSize.Height)
                {
                    return false;
                }

                if (pos1.X < subWindow.ClientLocation.X ||
                    pos1.Y < subWindow.ClientLocation.Y ||
                    pos1.X >= subWindow.ClientLocation.X + subWindow.ClientSize.Width ||
                    pos1.Y >= subWindow.ClientLocation.Y + subWindow.ClientSize.Height)
                {
                    return false;
                }

                if (pos2.X < subWindow.ClientLocation.X ||
                    pos2.Y < subWindow.ClientLocation.Y ||
                    pos2.X >= subWindow.ClientLocation.X + subWindow.ClientSize.Width ||
                    pos2.Y >= subWindow.ClientLocation.Y + subWindow.ClientSize.Height)
                {
                    return false;
                }

                if (pos3.X < subWindow.ClientLocation.X ||
                    pos3.Y < subWindow.ClientLocation.Y ||
                    pos3.X >= subWindow.ClientLocation.X + subWindow.ClientSize.Width ||
                    pos3.Y >= subWindow.ClientLocation.Y + subWindow.ClientSize.Height)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Standard rotation by the displayed angle with EXIF included: (x cos a - y sin a, x sin a
        /// + y cos a); at a = PI/2, (1, 0) becomes about (0, 1).
        /// </summary>
        public Vector2 Rotate(Vector2 position)
        {
            float x = position.X * (float)Math.Cos(Rotation(true)) - position.Y * (float)Math.Sin(Rotation(true));
            float y = position.X * (float)Math.Sin(Rotation(true)) + position.Y * (float)Math.Cos(Rotation(true));
            return new Vector2(x, y);
        }

        /// <summary>
        /// Rotates by the negated angle, undoing Rotate.
        /// </summary>
        public Vector2 InverseRotate(Vector2 position)
        {
            float x = position.X * (float)Math.Cos(-Rotation(true)) - position.Y * (float)Math.Sin(-Rotation(true));
            float y = position.X * (float)Math.Sin(-Rotation(true)) + position.Y * (float)Math.Cos(-Rotation(true));
            return new Vector2(x, y);
        }

        /// <summary>
        /// Same rotation in the XZ plane, leaving Y unchanged.
        /// </summary>
        public Vector3 Rotate(Vector3 position)
        {
            float x = position.X * (float)Math.Cos(Rotation(true)) - position.Z * (float)Math.Sin(Rotation(true));
            float z = position.X * (float)Math.Sin(Rotation(true)) + position.Z * (float)Math.Cos(Rotation(true));
            return new Vector3(x, position.Y, z);
        }

        public Vector3 InverseRotate(Vector3 position)
        {
            float x = position.X * (float)Math.Cos(-Rotation(true)) - position.Z * (float)Math.Sin(-Rotation(true));
            float z = position.X * (float)Math.Sin(-Rotation(true)) + position.Z * (float)Math.Cos(-Rotation(true));
            return new Vector3(x, position.Y, z);
        }

        /// <summary>
        /// Like Rotate but with the target angle, so clamping and box sizes use where the image is
        /// heading rather than its animated angle.
        /// </summary>
        public Vector2 RotateTo(Vector2 position)
        {
            float x = position.X * (float)Math.Cos(RotationTo(true)) - position.Y * (float)Math.Sin(RotationTo(true));
            float y = position.X * (float)Math.Sin(RotationTo(true)) + position.Y * (float)Math.Cos(RotationTo(true));
            return new Vector2(x, y);
        }

        public Vector3 Position3D()
        {
            return Physics().GetPosition();
        }

        /// <summary>
        /// Unoriented source size: the bitmap's own width and height when valid, otherwise the
        /// first tile's size for a movie with tiles, otherwise 0x0; m_Orientation is not applied.
        /// </summary>
        public void WidthHeight(ref int width, ref int height)
        {
            width = 0;
            height = 0;

            if (BitmapIsValid())
            {
                width = m_Bitmap.Width;
                height = m_Bitmap.Height;
            }
            else if (IsMovie() && NumSegments() > 0)
            {
                width = Segment(0).Width();
                height = Segment(0).Height();
            }
        }

        /// <summary>
        /// Half the image's world-space width and depth: half the pixel size times WorldSize /
        /// height. Example: a 400x300 image with WorldSize 0.6 gives (200, 150) * 0.002 = (0.4,
        /// 0.3). With zero height the unscaled pixel half size is returned.
        /// </summary>
        public Vector2 Extent3D(System.Windows.Forms.Control window, ImaginaWindow subWindow)
        {
            int width = 0;
            int height = 0;
            WidthHeight(ref width, ref height);
            Vector2 extent3D = new Vector2(width * 0.5f, height * 0.5f);

            if (height > 0)
            {
                float worldSize = WorldSize(window, subWindow) / height;
                extent3D *= worldSize;
            }

            return extent3D;
        }

        private void Swap(ref float v0, ref float v1)
        {
            float t = v0;
            v0 = v1;
            v1 = t;
        }

        /// <summary>
        /// Screen box of the image: corners (-w/2, -h/2) and (w/2, h/2) are rotated when needed,
        /// scaled, moved to the screen centre plus pixelOffset, then reordered so topLeft holds the
        /// smaller coordinates. The box is spanned by these two opposite corners only.
        /// </summary>
        public void ScreenSpaceArea2D(System.Windows.Forms.Control window, ImaginaWindow subWindow, float pixelOffset, out Vector2 topLeft, out Vector2 bottomRight)
        {
            int width = 0;
            int height = 0;
            WidthHeight(ref width, ref height);

            Vector2 offset = new Vector2(width * 0.5f, height * 0.5f);
            topLeft = new Vector2(-offset.X, -offset.Y);
            bottomRight = new Vector2(offset.X, offset.Y);
            if (Rotation(true) != 0)
            {
                topLeft = Rotate(topLeft);
                bottomRight = Rotate(bottomRight);
            }
            Vector2 origin = PositionScreenSpace(window, subWindow);
            origin += new Vector2(pixelOffset, pixelOffset);
            topLeft *= m_Scale2D;
            topLeft += origin;
            bottomRight *= m_Scale2D;
            bottomRight += origin;
            if (topLeft.X > bottomRight.X) Swap(ref topLeft.X, ref bottomRight.X);
            if (topLeft.Y > bottomRight.Y) Swap(ref topLeft.Y, ref bottomRight.Y);
        }

        /// <summary>
        /// Top-left of the visible image region in the workspace's image window, optionally cropped
        /// to the image.
        /// </summary>
        public Vector2 ViewTopLeft(bool cropped)
        {
            float x0 = 0, x1 = 0, y0 = 0, y1 = 0;

            CalculateWindow(ImaginaWorkspace.Instance.ImageWindow, out x0, out x1, out y0, out y1);
            if (cropped)
            {
                CropWindow(ref x0, ref x1, ref y0, ref y1);
            }
            return new Vector2(x0, y0);
        }

        public Vector2 ViewBottomRight(bool cropped)
        {
            float x0 = 0, x1 = 0, y0 = 0, y1 = 0;

            CalculateWindow(ImaginaWorkspace.Instance.ImageWindow, out x0, out x1, out y0, out y1);
            if (cropped)
            {
                CropWindow(ref x0, ref x1, ref y0, ref y1);
            }
            return new Vector2(x1, y1);
        }

        /// <summary>
        /// True as soon as any tile exists, whether or not its texture has loaded.
        /// </summary>
        public bool HasTexture()
        {
            return m_Segments.Count > 0;
        }

        /// <summary>
        /// Three counted resting frames in UpdateTiming make the body count as landed.
        /// </summary>
        public bool Landed()
        {
            return m_LandCount > 2;
        }

        /// <summary>
        /// Snaps both current and target angle to the current quarter turn with no easing.
        /// </summary>
        public void Straighten()
        {
            m_Rotation = m_RotateTo = Angle(m_Orientation);
        }

        public int Orientation()
        {
            return m_Orientation;
        }

        /// <summary>
        /// Adds quarter turns for the EXIF orientation when EXIF rotation is enabled: 8 adds 3, 3
        /// adds 2, 6 adds 1, 7 or others add nothing. The sum is at most 6, so one subtraction of 4
        /// wraps it into 0..3. Example: orientation 2 with EXIF 8 gives 5, wrapped to 1.
        /// </summary>
        public int CompositeOrientation()
        {
            int orientation = m_Orientation;

            if (BitmapIsValid() && ImaginaWorkspace.Instance.PersistentState().m_Preferences.m_UseEXIFRotation && Bitmap.EXIFProperties().Orientation() > 1)
            {
                switch (Bitmap.EXIFProperties().Orientation())
                {
                    case 8: orientation += 3; break;
                    case 3: orientation += 2; break;     // 180 degrees rotate
                    case 6: orientation += 1; break;
                    case 7: break;
                }
                if (orientation >= 4)
                {
                    orientation -= 4;
                }
            }
            return orientation;
        }

        /// <summary>
        /// Sets the orientation as the baseline for ChangedOrientation and ResetOrientation and
        /// snaps both angles to it.
        /// </summary>
        public void Orientation(int orientation)
        {
            m_Orientation = orientation;
            m_OriginalOrientation = orientation;
            m_Rotation = m_RotateTo = Angle(m_Orientation);
        }

        public bool ChangedOrientation()
        {
            return m_Orientation != m_OriginalOrientation;
        }

        /// <summary>
        /// Restores the baseline quarter turn but leaves the angles; m_RotateTo changes only when
        /// ResetRotation, Straighten or a rotate call next runs.
        /// </summary>
        public void ResetOrientation()
        {
            m_Orientation = m_OriginalOrientation;
        }

        /// <summary>
        /// Converts the bitmap in place to GePixelFormat.PIXEL_FORMAT_RGBA_HDR. Bitmaps that are
        /// already high dynamic range are left as they are.
        /// </summary>
        public void MakeHighDynamicRange()
        {
            // Without a valid bitmap nothing happens.
            if (BitmapIsValid())
            {
                if (!m_Bitmap.IsHighDynamicRange)
                {
                    m_Bitmap.Convert(GeBitmap.GeConversionQuality.QUALITY_HIGH, GeBitmap.GePixelFormat.PIXEL_FORMAT_RGBA_HDR);
                }
            }
        }

        /// <summary>
        /// A null file name leaves the current movie, if any, in place.
        /// </summary>
        public void Movie(Device device, String fileName)
        {
            if (fileName != null)
            {
                m_MovingImage = new MovingImage(this, device, fileName);
            }
        }

        public bool IsMovie()
        {
            return m_MovingImage != null;
        }

        public void PauseMovie()
        {
            if (m_MovingImage != null)
            {
                m_MovingImage.Pause();
            }
        }

        public void ResumeMovie()
        {
            if (m_MovingImage != null)
            {
                m_MovingImage.Resume();
            }
        }

        public void PauseResumeMovie()
        {
            if (m_MovingImage != null)
            {
                m_MovingImage.PauseResume();
            }
        }

        /// <summary>
        /// UpdateTiming recomputes both flags from fadeTime on its next call, so the flags set here
        /// last only until then.
        /// </summary>
        public void SetFading(int fadeIn, int fadeOut, bool fadingIn, bool fadingOut)
        {
            m_Fading.m_FadeInType = fadeIn;
            m_Fading.m_FadeOutType = fadeOut;
            m_Fading.m_FadingIn = fadingIn;
            m_Fading.m_FadingOut = fadingOut;
        }

        /// <summary>
        /// Picks the drop pose. In 3D only, the heading is a random turn within 0.0625 rad either
        /// way, plus 2 rad in the same direction when sloppy, and the bank is random within 0.25
        /// rad; the orientation angle is then added. The body is tilted 0.4 rad about X, banked
        /// about Z and turned by the negated heading about Y, and spins about Y at three times the
        /// random turn, plus 2.4 the other way when sloppy.
        /// </summary>
        private void RandomiseRotation(bool in3DView, bool slideShow, bool sloppy)
        {
            const float rotationWindow = 0.125f;
            const float bankingVariation = 0.5f;
            float sloppyRotation = 0.0f;
            float randomRotation = (float)ImaginaWorkspace.m_Random.NextDouble() * rotationWindow - rotationWindow * 0.5f;
            float randomBanking = (float)ImaginaWorkspace.m_Random.NextDouble() * bankingVariation - bankingVariation * 0.5f;
            if (sloppy)
            {
                sloppyRotation = 2.0f * Math.Sign(randomRotation);
            }
            if (!in3DView)
            {
                sloppyRotation = 0;
                randomRotation = 0;
                randomBanking = 0;
            }

            sloppyRotation += Angle(m_Orientation);

            m_Rotation = m_RotateTo = randomRotation + sloppyRotation;
            float angle = -m_Rotation;
            ImaginaWorkspace.Instance.PhysicsWorld();
            Matrix rotation = Matrix.Identity;
            Matrix yRotation = Matrix.Identity;
            Matrix zRotation = Matrix.Identity;
            yRotation.RotateY(angle);
            zRotation.RotateZ(randomBanking);
            rotation.RotateX(0.4f);
            rotation.Multiply(zRotation);
            rotation.Multiply(yRotation);
            Physics().SetRotation(rotation);

            float angularRandomness = sloppy ? 2.4f * -Math.Sign(randomRotation) : 0.0f;
            Physics().SetAngularVelocity(new Vector3(0, randomRotation * 3.0f + angularRandomness, 0));
        }

        /// <summary>
        /// Replaces the bitmap reference without disposing the old one; with createPhysics it also
        /// makes sure a body exists and resets its pose.
        /// </summary>
        public void SetBitmap(GeBitmap bitmap, bool createPhysics)
        {
            m_Bitmap = bitmap;
            if (createPhysics)
            {
                CreatePhysics();
            }
        }

        /// <summary>
        /// Needs a physics world; an existing body is reused, and its pose is always reset to the
        /// origin at height -0.5 with no rotation.
        /// </summary>
        public void CreatePhysics()
        {
            if (ImaginaWorkspace.Instance.PhysicsWorld() != null)
            {
                Physics().CreatePhysics();
                Matrix rotation = Matrix.Identity;
                Physics().SetPosition(new Vector3(0, -0.5f, 0));
                Physics().SetRotation(rotation);
            }
        }

        public PhysicsContext Physics()
        {
            return m_Physics;
        }

        /// <summary>
        /// Takes another context by reference and retargets m_PositionTo3D to its position, so the
        /// landed easing does not move it.
        /// </summary>
        public void Physics(PhysicsContext physics)
        {
            m_Physics = physics;
            m_PositionTo3D = Physics().GetPosition();
        }

        public bool HasPhysics()
        {
            return Physics().HasPhysics();
        }

        public GeBitmap Bitmap
        {
            get
            {
                return m_Bitmap;
            }
        }

        public GeBitmap HistogramBitmap
        {
            get
            {
                return m_HistogramBitmap;
            }
            set
            {
                m_HistogramBitmap = value;
            }
        }

        /// <summary>
        /// Body rotation, pre-multiplied by a Y rotation for the EXIF orientation when enabled: 8
        /// gives PI/2, 3 gives PI, 6 gives 1.5 PI, other values none. Rotation(true) subtracts the
        /// same angles, matching the negated Y angle used by PhysicsContext.SetRotation(float).
        /// </summary>
        public Matrix Matrix3D(bool adjustForEXIF)
        {
            if (adjustForEXIF && Bitmap != null && Bitmap.EXIFProperties().Orientation() > 1 && ImaginaWorkspace.Instance.PersistentState().m_Preferences.m_UseEXIFRotation)
            {
                float rotation = 0;
                switch (Bitmap.EXIFProperties().Orientation())
                {
                    case 7: break;
                    case 8: rotation = (float)Math.PI * 0.5f; break;
                    case 3: rotation = (float)Math.PI; break;           // 180 degrees rotate
                    case 6: rotation = (float)Math.PI * 1.5f; break;
                }
                if (rotation != 0)
                {
                    Matrix matrix = Matrix.Identity;
                    matrix.RotateY(rotation);
                    matrix.Multiply(Physics().GetRotation());
                    return matrix;
                }
            }
            return Physics().GetRotation();
        }

        /// <summary>
        /// Takes over another rendering's pan, scales, 3D target, body position and rotation, and
        /// its angles when includeRotation is set; otherwise the angle snaps to this rendering's
        /// own orientation. A null source changes nothing.
        /// </summary>
        public void InheritAppearance(ImageRendering rendering, bool includeRotation)
        {
            if (rendering != null)
            {
                if (includeRotation)
                {
                    m_Rotation = rendering.m_Rotation;
                    m_RotateTo = rendering.m_RotateTo;
                }
                else
                {
                    ResetRotation(true);
                }

                m_Position = rendering.m_Position;
                m_PositionTo = rendering.m_PositionTo;
                m_PositionTo3D = rendering.m_PositionTo3D;

                m_Scale2D = rendering.m_Scale2D;
                m_ScaleTo2D = rendering.m_ScaleTo2D;
                m_Scale3D = rendering.m_Scale3D;
                m_ScaleTo3D = rendering.m_ScaleTo3D;

                Physics().SetPosition(rendering.Physics().GetPosition());
                Physics().SetRotation(rendering.Physics().GetRotation());
            }
        }

        /// <summary>
        /// True while another frame is needed: always for a movie, never at alpha 0, always
        /// mid-fade. Otherwise in 3D when inertia, rotation or zoom is not at rest, or the body
        /// moves or has not landed; in 2D when inertia, pan, rotation or zoom is not at rest. Exact
        /// comparisons work because UpdateTiming snaps each value onto its target.
        /// </summary>
        public bool IsAnimating(bool in3DView)
        {
            if (IsMovie())
            {
                return true;
            }
            if (m_Alpha <= 0.0f)
            {
                return false;
            }
            if (m_Alpha < 1.0f)
            {
                return true;
            }

            if (in3DView)
            {
                if (m_DragInertia.LengthSq() != 0.0f)
                {
                    return true;
                }
                if (m_Rotation != m_RotateTo)
                {
                    return true;
                }
                if (m_Scale3D != m_ScaleTo3D)
                {
                    return true;
                }
                return HasPhysics() && (Physics().IsAnimating() || !Landed());
            }

            if (m_DragInertia.LengthSq() != 0.0f)
            {
                return true;
            }
            if (m_Position != m_PositionTo)
            {
                return true;
            }
            if (m_Rotation != m_RotateTo)
            {
                return true;
            }
            if (m_Scale2D != m_ScaleTo2D)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Stores the grab offset from the body to the world point; Drag keeps that offset, moving
        /// body and target through Position with force.
        /// </summary>
        public void StartDragging(Vector3 position)
        {
            m_DragOffset = position - Physics().GetPosition();
        }

        public void Drag(Vector3 position)
        {
            Position(new Vector2(position.X - m_DragOffset.X, position.Z -m_DragOffset.Z), true, true);
        }

        public void StopDragging()
        {
        }

        /// <summary>
        /// Memory summary in whole MiB, rounded down by shifting 20 bits: the bitmap's pixel bytes,
        /// plus the summed tile estimates when tiles exist. Example: 12582912 bytes shows as 12 Mb.
        /// </summary>
        public string Diagnostics()
        {
            String text = "";
            if (Bitmap != null)
            {
                text += "bitmap " + (Bitmap.NumPixelBytes >> 20) + " Mb";
            }

            if (m_NumSegmentsX > 0)
            {
                int memoryUsage = 0;
                foreach (RenderingSegment segment in m_Segments)
                {
                    memoryUsage += segment.MemoryUsed();
                }

                if (text.Length > 0) text += " ";
                text += "segments " + (memoryUsage >> 20) + " Mb";
            }

            return text;
        }

        /// <summary>
        /// Displayed angle with the EXIF orientation optionally folded in when EXIF rotation is
        /// enabled: 8 subtracts PI/2, 3 subtracts PI, 6 subtracts 1.5 PI, other values nothing.
        /// </summary>
        public float Rotation(bool adjustForEXIF)
        {
            float rotation = m_Rotation;
            if (adjustForEXIF && Bitmap != null && Bitmap.EXIFProperties().Orientation() > 1 && ImaginaWorkspace.Instance.PersistentState().m_Preferences.m_UseEXIFRotation)
            {
                switch (Bitmap.EXIFProperties().Orientation())
                {
                    case 7: break;
                    case 8: rotation += -(float)Math.PI * 0.5f; break;
                    case 3: rotation += -(float)Math.PI; break;         // 180 degrees rotate
                    case 6: rotation += -(float)Math.PI * 1.5f; break;
                }
            }
            return rotation;
        }

        /// <summary>
        /// Same EXIF adjustment applied to the target angle.
        /// </summary>
        public float RotationTo(bool adjustForEXIF)
        {
            float rotationTo = m_RotateTo;
            if (adjustForEXIF && Bitmap != null && Bitmap.EXIFProperties().Orientation() > 1 && ImaginaWorkspace.Instance.PersistentState().m_Preferences.m_UseEXIFRotation)
            {
                switch (Bitmap.EXIFProperties().Orientation())
                {
                    case 7: break;
                    case 8: rotationTo += -(float)Math.PI * 0.5f; break;
                    case 3: rotationTo += -(float)Math.PI; break;         // 180 degrees rotate
                    case 6: rotationTo += -(float)Math.PI * 1.5f; break;
                }
            }
            return rotationTo;
        }

        /// <summary>
        /// Tint whose RGB goes into the 3D vertices; the 2D path draws white.
        /// </summary>
        public void Colour(Color colour)
        {
            m_Colour = colour;
        }

        public bool GenerateHistogram
        {
            get
            {
                return m_GenerateHistogram;
            }
            set
            {
                m_GenerateHistogram = value;
            }
        }

        public VertexBuffer2DResourceAllocator Vb2DAllocator
        {
            get
            {
                return m_vb2DAllocator;
            }
        }

        public VertexBuffer3DResourceAllocator Vb3DAllocator
        {
            get
            {
                return m_vb3DAllocator;
            }
        }

        public TextureResourceAllocator TextureAllocator
        {
            get
            {
                // The cast is to the field's own type, so the field is returned as it is.
                return (m_textureAllocator as TextureResourceAllocator);
            }
        }

        /// <summary>
        /// While true, UpdateTiming leaves m_Alpha unchanged; after Dispose the helper is null and
        /// this reads false.
        /// </summary>
        public bool TextureUpdateIsActive
        {
            get
            {
                return m_TextureUpdate != null && m_TextureUpdate.IsActive();
            }
        }

        public LoadingState LoadState
        {
            get
            {
                return m_LoadingState;
            }
            set
            {
                m_LoadingState = value;
            }
        }

        /// <summary>
        /// Set by UpdateTextures on failure and carried over by a transplanting copy; nothing in
        /// this class clears it.
        /// </summary>
        public bool TexturesFailed
        {
            get
            {
                return m_TexturesFailed;
            }
            set
            {
                m_TexturesFailed = value;
            }
        }
    }
}
