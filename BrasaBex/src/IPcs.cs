/*
 * Wraps a native world object behind a pointer that is created in the constructor and released by
 * Dispose. Every public method forwards its arguments, together with that pointer, to a matching
 * Module1 native function. Bodies are named by the int handles that RenderingCreate returns, and
 * the other Rendering methods take those handles. NativeValue exposes only a static Assign that
 * forwards two pointers to a native copy routine.
 */
namespace BrasaBex
{
    using System;
    using Microsoft.VisualC;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    public class GaWorld : IDisposable
    {
        /// <summary>
        /// Native world owned by this wrapper. Forwarding methods pass it without checking, so once
        /// Dispose has cleared it, they hand null to the native side.
        /// </summary>
        private unsafe NativeBrasaBex.GaWorld* m_pParent;

        /// <summary>
        /// Creates the native world, which integrates in fixed steps of stepSeconds.
        /// </summary>
        public unsafe GaWorld(float stepSeconds)
        {
            // The returned pointer is stored as is, with no null check.
            this.m_pParent = Module1.nativeBrasaBex_GaWorld_Create(stepSeconds);
        }

        /// <summary>
        /// The null test lets this run more than once. A second Dispose finds the field already
        /// null and skips the flush.
        /// </summary>
        private unsafe void ReleaseNative()
        {
            NativeBrasaBex.GaWorld* parent = this.m_pParent;
            if (parent != null)
            {
                Module1.nativeBrasaBex_GaWorld_FlushMyResources(parent, 1u);
                // Clearing the field here is what makes a repeated release a no-op.
                this.m_pParent = null;
            }
        }

        /// <summary>
        /// Native memory is released only when disposing is true. No finalizer is declared, so a
        /// world that is never disposed keeps its native resources.
        /// </summary>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                this.ReleaseNative();
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            // There is no finalizer of its own, so this only matters for subclasses that add one.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The contact is placed at x, y, z against the given rendering. ContactSetPosition and
        /// DetachContact take no handle, so they act on whichever contact the native world
        /// currently holds.
        /// </summary>
        public unsafe void AttachContact(int rendering, float x, float y, float z)
        {
            Module1.nativeBrasaBex_GaWorld_AttachContact(this.m_pParent, rendering, x, y, z);
        }

        public unsafe void ContactSetPosition(float x, float y, float z)
        {
            Module1.nativeBrasaBex_GaWorld_ContactSetPosition(this.m_pParent, x, y, z);
        }

        public unsafe void DetachContact()
        {
            Module1.nativeBrasaBex_GaWorld_DetachContact(this.m_pParent);
        }

        /// <summary>
        /// The int handle returned here is the value every other Rendering method expects as its
        /// rendering argument.
        /// </summary>
        public unsafe int RenderingCreate()
        {
            return Module1.nativeBrasaBex_GaWorld_RenderingCreate(this.m_pParent);
        }

        public unsafe void RenderingDestroy(int rendering)
        {
            Module1.nativeBrasaBex_GaWorld_RenderingDestroy(this.m_pParent, rendering);
        }

        /// <summary>
        /// The three ref arguments are filled by the native call, and any values they held before
        /// are ignored.
        /// </summary>
        public unsafe void RenderingGetAngularVelocity(int rendering, ref float x, ref float y, ref float z)
        {
            Module1.nativeBrasaBex_GaWorld_RenderingGetAngularVelocity(this.m_pParent, rendering, ref x, ref y, ref z);
        }

        public unsafe void RenderingGetPosition(int rendering, ref float x, ref float y, ref float z)
        {
            Module1.nativeBrasaBex_GaWorld_RenderingGetPosition(this.m_pParent, rendering, ref x, ref y, ref z);
        }

        /// <summary>
        /// Rotation is read back as a 3x3 matrix, row by row, m11 to m13 first.
        /// </summary>
        public unsafe void RenderingGetRotation(int rendering, ref float m11, ref float m12, ref float m13, ref float m21, ref float m22, ref float m23, ref float m31, ref float m32, ref float m33)
        {
            // The nine ref arguments are filled in the row order given in the summary above.
            Module1.nativeBrasaBex_GaWorld_RenderingGetRotation(this.m_pParent, rendering, ref m11, ref m12, ref m13, ref m21, ref m22, ref m23, ref m31, ref m32, ref m33);
        }

        public unsafe void RenderingGetVelocity(int rendering, ref float x, ref float y, ref float z)
        {
            Module1.nativeBrasaBex_GaWorld_RenderingGetVelocity(this.m_pParent, rendering, ref x, ref y, ref z);
        }

        public unsafe void RenderingSetAngularVelocity(int rendering, float x, float y, float z)
        {
            Module1.nativeBrasaBex_GaWorld_RenderingSetAngularVelocity(this.m_pParent, rendering, x, y, z);
        }

        public unsafe void RenderingSetDimensions(int rendering, float width, float height)
        {
            Module1.nativeBrasaBex_GaWorld_RenderingSetDimensions(this.m_pParent, rendering, width, height);
        }

        public unsafe void RenderingSetPosition(int rendering, float x, float y, float z)
        {
            Module1.nativeBrasaBex_GaWorld_RenderingSetPosition(this.m_pParent, rendering, x, y, z);
        }

        /// <summary>
        /// Arguments use the same row order as RenderingGetRotation, so a matrix read from one
        /// rendering can be passed straight to another.
        /// </summary>
        public unsafe void RenderingSetRotation(int rendering, float m11, float m12, float m13, float m21, float m22, float m23, float m31, float m32, float m33)
        {
            Module1.nativeBrasaBex_GaWorld_RenderingSetRotation(this.m_pParent, rendering, m11, m12, m13, m21, m22, m23, m31, m32, m33);
        }

        public unsafe void RenderingSetVelocity(int rendering, float x, float y, float z)
        {
            Module1.nativeBrasaBex_GaWorld_RenderingSetVelocity(this.m_pParent, rendering, x, y, z);
        }

        /// <summary>
        /// The native call receives both the velocity and the offset, alongside the rendering
        /// handle.
        /// </summary>
        public unsafe void RenderingSetVelocityOffset(int rendering, float x, float y, float z, float offsetx, float offsety, float offsetz)
        {
            Module1.nativeBrasaBex_GaWorld_RenderingSetVelocityOffset(this.m_pParent, rendering, x, y, z, offsetx, offsety, offsetz);
        }

        public unsafe void Update(float frameTime)
        {
            // frameTime is passed unchanged; the summary on the constructor says the native world
            // integrates in fixed steps.
            Module1.nativeBrasaBex_GaWorld_Update(this.m_pParent, frameTime);
        }

        public unsafe float UpdateStep()
        {
            // Returns the float produced by the native step call.
            return Module1.nativeBrasaBex_GaWorld_UpdateStep(this.m_pParent);
        }
    }
}

namespace std
{
    using System;
    using Microsoft.VisualC;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// No managed fields are declared, so the struct is used only through pointers to native
    /// memory.
    /// </summary>
    [StructLayout(LayoutKind.Sequential), MiscellaneousBits(0x40), DebugInfoInPDB, NativeCppClass]
    internal struct NativeValue
    {
        [SpecialName]
        public static unsafe void Assign(NativeValue* target, NativeValue* source)
        {
            // Both arguments are raw pointers with no check here. The native routine copies source
            // into target.
            Module1.nativeStd_Value_Assign(target, source);
        }
    }
}
