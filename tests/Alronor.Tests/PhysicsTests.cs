using System;
using BrasaBex;
using Xunit;

namespace Alronor.Tests
{
    /// <summary>
    /// The 3D table view's physics, driven as ImageRendering drives BrasaBex.GaWorld: a fixed step of
    /// 0.01 s, Update with 1.5 times the frame time, the plate's size pushed and its state read back
    /// every frame.
    /// </summary>
    public class PhysicsTests
    {
        private const float FrameTime = 1.0f / 60.0f;

        private static int Drop(GaWorld world)
        {
            int plate = world.RenderingCreate();
            float speed = 0.00375f / world.UpdateStep();
            float direction = 0.3f;
            world.RenderingSetPosition(plate, (float)Math.Sin(direction) * 0.86f, -0.5f, (float)Math.Cos(direction) * -0.86f);
            world.RenderingSetVelocity(plate, (float)Math.Sin(direction) * -speed, 0, (float)Math.Cos(direction) * speed);
            // A 0.4 rad tilt about X, as RandomiseRotation starts a drop, spinning about Y.
            float c = (float)Math.Cos(0.4), s = (float)Math.Sin(0.4);
            world.RenderingSetRotation(plate, 1, 0, 0, 0, c, s, 0, -s, c);
            world.RenderingSetAngularVelocity(plate, 0, 1.5f, 0);
            return plate;
        }

        [Fact]
        public void DroppedPictureLandsFlatAndComesToRest()
        {
            using (GaWorld world = new GaWorld(0.01f))
            {
                int plate = Drop(world);
                int landCount = 0;
                float x = 0, y = 0, z = 0, vx = 0, vy = 0, vz = 0;
                for (int frame = 0; frame < 600 && landCount < 3; ++frame)
                {
                    world.RenderingSetDimensions(plate, 0.4f, 0.3f);
                    world.Update(FrameTime * 1.5f);
                    world.RenderingGetPosition(plate, ref x, ref y, ref z);
                    world.RenderingGetVelocity(plate, ref vx, ref vy, ref vz);
                    // ImageRendering's landing rule.
                    if (y >= -0.001f && vx * vx + vy * vy + vz * vz < 0.0001f)
                    {
                        ++landCount;
                    }
                }
                Assert.Equal(3, landCount);
                Assert.True(Math.Abs(x) < 0.86f && Math.Abs(z) < 0.86f, "the plate slid toward the middle");

                float m11 = 0, m12 = 0, m13 = 0, m21 = 0, m22 = 0, m23 = 0, m31 = 0, m32 = 0, m33 = 0;
                world.RenderingGetRotation(plate, ref m11, ref m12, ref m13, ref m21, ref m22, ref m23, ref m31, ref m32, ref m33);
                Assert.True(Math.Abs(m22) > 0.999f, "the plate lies flat on the table, m22 = " + m22);
            }
        }

        [Fact]
        public void DraggedPlateFollowsItsGrabPoint()
        {
            using (GaWorld world = new GaWorld(0.01f))
            {
                int plate = world.RenderingCreate();
                world.RenderingSetDimensions(plate, 0.4f, 0.3f);
                float[] target = { 0.3f, 0.0f, 0.2f };
                float x = 0, y = 0, z = 0;
                float m11 = 1, m12 = 0, m13 = 0, m21 = 0, m22 = 1, m23 = 0, m31 = 0, m32 = 0, m33 = 1;
                for (int frame = 0; frame < 300; ++frame)
                {
                    world.RenderingGetPosition(plate, ref x, ref y, ref z);
                    world.RenderingGetRotation(plate, ref m11, ref m12, ref m13, ref m21, ref m22, ref m23, ref m31, ref m32, ref m33);
                    // The grab point is a corner of the plate, turned by its rotation; the cursor
                    // is cast onto the table, as in the 3D view.
                    float gx = x + 0.2f * m11 + 0.15f * m31, gy = y + 0.2f * m12 + 0.15f * m32, gz = z + 0.2f * m13 + 0.15f * m33;
                    world.RenderingSetVelocityOffset(plate, target[0] - gx, target[1] - gy, target[2] - gz, gx, gy, gz);
                    world.Update(FrameTime * 1.5f);
                }
                world.RenderingGetPosition(plate, ref x, ref y, ref z);
                world.RenderingGetRotation(plate, ref m11, ref m12, ref m13, ref m21, ref m22, ref m23, ref m31, ref m32, ref m33);
                float dx = x + 0.2f * m11 + 0.15f * m31 - target[0];
                float dy = y + 0.2f * m12 + 0.15f * m32 - target[1];
                float dz = z + 0.2f * m13 + 0.15f * m33 - target[2];
                Assert.True(Math.Sqrt(dx * dx + dy * dy + dz * dz) < 0.05, "grab point off by " + Math.Sqrt(dx * dx + dy * dy + dz * dz));
            }
        }

        [Fact]
        public void DestroyedHandleNoLongerReachesAnyBody()
        {
            using (GaWorld world = new GaWorld(0.01f))
            {
                int first = world.RenderingCreate();
                Assert.NotEqual(0, first);
                world.RenderingDestroy(first);
                int second = world.RenderingCreate();
                Assert.NotEqual(first, second);

                world.RenderingSetPosition(first, 5, -5, 5);
                float x = 7, y = 7, z = 7;
                world.RenderingGetPosition(first, ref x, ref y, ref z);
                Assert.Equal(new[] { 7f, 7f, 7f }, new[] { x, y, z });
                world.RenderingGetPosition(second, ref x, ref y, ref z);
                Assert.Equal(new[] { 0f, 0f, 0f }, new[] { x, y, z });
            }
        }
    }
}
