/*
 * Exposes each simulated world to native callers as a small unmanaged struct whose only content is
 * an integer key into a static table of PlateWorld instances. Create allocates the struct and
 * registers the world, and every other entry point resolves the key through World before acting on
 * the world or on one body found by its rendering handle. A call naming an unknown body does
 * nothing, so getters leave their outputs as the caller set them. FlushMyResources unregisters the
 * world, and any later call with that struct throws.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace NativeBrasaBex
{
    /// <summary>
    /// The native world behind BrasaBex.GaWorld: a handle into the table of simulated worlds.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct GaWorld
    {
        /// <summary>
        /// The key into s_Worlds. It is taken from s_NextWorld, which starts at 1 and only grows,
        /// so an id is not handed out twice while the process runs.
        /// </summary>
        public int m_Id;
    }
}

/// <summary>
/// The native side of BrasaBex: a small rigid-body world of thin rectangular plates that fall
/// toward +Y onto the table, the plane Y = 0.
/// </summary>
internal static unsafe class Module1
{
    /// <summary>
    /// Shared by every caller, so each read and write happens under a lock on the dictionary
    /// itself.
    /// </summary>
    private static readonly Dictionary<int, BrasaBex.PlateWorld> s_Worlds = new Dictionary<int, BrasaBex.PlateWorld>();
    /// <summary>
    /// Incremented inside the same lock as the insertion, so two concurrent Create calls cannot get
    /// the same id.
    /// </summary>
    private static int s_NextWorld = 1;

    /// <summary>
    /// The Dictionary indexer throws KeyNotFoundException for an id that is not in the table, for
    /// example after FlushMyResources. The lock covers only this lookup, not the work done on the
    /// returned world.
    /// </summary>
    private static BrasaBex.PlateWorld World(NativeBrasaBex.GaWorld* world)
    {
        lock (s_Worlds)
        {
            return s_Worlds[world->m_Id];
        }
    }

    public static NativeBrasaBex.GaWorld* nativeBrasaBex_GaWorld_Create(float step)
    {
        // AllocHGlobal memory is not zeroed, so m_Id is written under the lock before the pointer
        // is returned. PlateWorld replaces a step of zero or less with 0.01.
        NativeBrasaBex.GaWorld* world = (NativeBrasaBex.GaWorld*)Marshal.AllocHGlobal(sizeof(NativeBrasaBex.GaWorld));
        lock (s_Worlds)
        {
            world->m_Id = s_NextWorld++;
            s_Worlds[world->m_Id] = new BrasaBex.PlateWorld(step);
        }
        return world;
    }

    public static void nativeBrasaBex_GaWorld_FlushMyResources(NativeBrasaBex.GaWorld* world, uint flags)
    {
        lock (s_Worlds)
        {
            s_Worlds.Remove(world->m_Id);
        }
        // Bit 0 of flags also frees the handle's memory. Without it, the struct stays allocated
        // and belongs to the caller, but its id no longer resolves.
        if ((flags & 1) != 0)
        {
            Marshal.FreeHGlobal((IntPtr)world);
        }
    }

    /// <summary>
    /// The world-space grab position is stored as an offset along the body's rows, so the grabbed
    /// point turns with the body. An unknown handle clears any current contact, because the contact
    /// body becomes null.
    /// </summary>
    public static void nativeBrasaBex_GaWorld_AttachContact(NativeBrasaBex.GaWorld* world, int rendering, float x, float y, float z)
    {
        World(world).AttachContact(rendering, new BrasaBex.PlateWorld.Vec(x, y, z));
    }

    /// <summary>
    /// Sets the target even with no body attached. On each step the grabbed point is driven at
    /// (target - point) * 10, so a gap of 0.05 asks for 0.5.
    /// </summary>
    public static void nativeBrasaBex_GaWorld_ContactSetPosition(NativeBrasaBex.GaWorld* world, float x, float y, float z)
    {
        World(world).m_ContactTarget = new BrasaBex.PlateWorld.Vec(x, y, z);
    }

    public static void nativeBrasaBex_GaWorld_DetachContact(NativeBrasaBex.GaWorld* world)
    {
        // Only the body is cleared. The local offset and target stay, but they are unused until
        // the next attach.
        World(world).m_ContactBody = null;
    }

    public static int nativeBrasaBex_GaWorld_RenderingCreate(NativeBrasaBex.GaWorld* world)
    {
        // Handles start at 1. A new body has identity rotation and is 0.1 by 0.1.
        return World(world).Create();
    }

    public static void nativeBrasaBex_GaWorld_RenderingDestroy(NativeBrasaBex.GaWorld* world, int rendering)
    {
        World(world).Destroy(rendering);
    }

    public static void nativeBrasaBex_GaWorld_RenderingSetPosition(NativeBrasaBex.GaWorld* world, int rendering, float x, float y, float z)
    {
        // Unknown handles are ignored silently here and in the setters and getters below.
        BrasaBex.PlateWorld.Body body = World(world).Find(rendering);
        if (body != null)
        {
            body.m_Position = new BrasaBex.PlateWorld.Vec(x, y, z);
        }
    }

    public static void nativeBrasaBex_GaWorld_RenderingSetVelocity(NativeBrasaBex.GaWorld* world, int rendering, float x, float y, float z)
    {
        BrasaBex.PlateWorld.Body body = World(world).Find(rendering);
        if (body != null)
        {
            body.m_Velocity = new BrasaBex.PlateWorld.Vec(x, y, z);
        }
    }

    public static void nativeBrasaBex_GaWorld_RenderingSetAngularVelocity(NativeBrasaBex.GaWorld* world, int rendering, float x, float y, float z)
    {
        BrasaBex.PlateWorld.Body body = World(world).Find(rendering);
        if (body != null)
        {
            body.m_AngularVelocity = new BrasaBex.PlateWorld.Vec(x, y, z);
        }
    }

    public static void nativeBrasaBex_GaWorld_RenderingSetRotation(NativeBrasaBex.GaWorld* world, int rendering, float m11, float m12, float m13, float m21, float m22, float m23, float m31, float m32, float m33)
    {
        BrasaBex.PlateWorld.Body body = World(world).Find(rendering);
        if (body != null)
        {
            // Each row is one local axis in world space: m11 to m13 is local X. The rows are not
            // orthonormalised here; the next step does that.
            body.m_Row0 = new BrasaBex.PlateWorld.Vec(m11, m12, m13);
            body.m_Row1 = new BrasaBex.PlateWorld.Vec(m21, m22, m23);
            body.m_Row2 = new BrasaBex.PlateWorld.Vec(m31, m32, m33);
        }
    }

    public static void nativeBrasaBex_GaWorld_RenderingSetDimensions(NativeBrasaBex.GaWorld* world, int rendering, float width, float height)
    {
        BrasaBex.PlateWorld.Body body = World(world).Find(rendering);
        if (body != null)
        {
            body.m_Width = width;
            body.m_Height = height;
        }
    }

    public static void nativeBrasaBex_GaWorld_RenderingSetVelocityOffset(NativeBrasaBex.GaWorld* world, int rendering, float x, float y, float z, float offsetx, float offsety, float offsetz)
    {
        BrasaBex.PlateWorld.Body body = World(world).Find(rendering);
        if (body != null)
        {
            // MovePoint subtracts the body position from its first argument, so the offset values
            // act as a world position. Four rounds of impulses along X, Y and Z are applied there.
            body.MovePoint(new BrasaBex.PlateWorld.Vec(offsetx, offsety, offsetz), new BrasaBex.PlateWorld.Vec(x, y, z));
        }
    }

    public static void nativeBrasaBex_GaWorld_RenderingGetPosition(NativeBrasaBex.GaWorld* world, int rendering, ref float x, ref float y, ref float z)
    {
        BrasaBex.PlateWorld.Body body = World(world).Find(rendering);
        if (body != null)
        {
            body.m_Position.Get(ref x, ref y, ref z);
        }
    }

    public static void nativeBrasaBex_GaWorld_RenderingGetVelocity(NativeBrasaBex.GaWorld* world, int rendering, ref float x, ref float y, ref float z)
    {
        BrasaBex.PlateWorld.Body body = World(world).Find(rendering);
        if (body != null)
        {
            body.m_Velocity.Get(ref x, ref y, ref z);
        }
    }

    public static void nativeBrasaBex_GaWorld_RenderingGetAngularVelocity(NativeBrasaBex.GaWorld* world, int rendering, ref float x, ref float y, ref float z)
    {
        BrasaBex.PlateWorld.Body body = World(world).Find(rendering);
        if (body != null)
        {
            body.m_AngularVelocity.Get(ref x, ref y, ref z);
        }
    }

    public static void nativeBrasaBex_GaWorld_RenderingGetRotation(NativeBrasaBex.GaWorld* world, int rendering, ref float m11, ref float m12, ref float m13, ref float m21, ref float m22, ref float m23, ref float m31, ref float m32, ref float m33)
    {
        BrasaBex.PlateWorld.Body body = World(world).Find(rendering);
        if (body != null)
        {
            body.m_Row0.Get(ref m11, ref m12, ref m13);
            body.m_Row1.Get(ref m21, ref m22, ref m23);
            body.m_Row2.Get(ref m31, ref m32, ref m33);
        }
    }

    public static void nativeBrasaBex_GaWorld_Update(NativeBrasaBex.GaWorld* world, float frameTime)
    {
        // Frame time accumulates and only whole steps run. With a step of 0.01 and a frame time of
        // 0.025, two steps run and 0.005 carries into the next call.
        World(world).Update(frameTime);
    }

    public static float nativeBrasaBex_GaWorld_UpdateStep(NativeBrasaBex.GaWorld* world)
    {
        // The step after PlateWorld's substitution, so never zero or less.
        return World(world).m_Step;
    }

    /// <summary>
    /// A bitwise struct copy.
    /// </summary>
    public static void nativeStd_Value_Assign(std.NativeValue* target, std.NativeValue* source)
    {
        *target = *source;
    }
}
