using System;
using System.Drawing;
using System.Windows.Forms;
using Alronor;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using Xunit;

namespace Alronor.Tests
{
    // Math3D.MouseDirection + RayPlaneIntersection: a screen point, through the camera the 3D table view sets up
    // (LookAtLH from (0,-1,0.2) at (0,0,0.015), up (0,0,-1); PerspectiveFovLH(PI/7, aspect, 0.01, 100)),
    // must land on the table plane y = 0 where the camera really looks. Needs a display (xvfb-run) for the Control.
    public class Math3DTests
    {
        const int Width = 800, Height = 600;
        static readonly Vector3 Eye = new Vector3(0.0f, -1.0f, 0.2f);
        static readonly Vector3 Target = new Vector3(0.0f, 0.0f, 0.015f);

        static Vector3 Hit(Device device, Control window, int x, int y)
        {
            Vector3 position = new Vector3(), direction = new Vector3(), hit = new Vector3();
            Math3D.MouseDirection(device, window, null, new Point(x, y), ref position, ref direction);
            Assert.True(Math3D.RayPlaneIntersection(position, direction, new Vector3(0, 0, 0), new Vector3(0, 1, 0), ref hit));
            return hit;
        }

        static void WithCamera(Action<Device, Control> check)
        {
            using (Control window = new Control())
            {
                window.ClientSize = new Size(Width, Height);
                Device device = new Device(0, DeviceType.Hardware, window, CreateFlags.SoftwareVertexProcessing, new PresentParameters { Windowed = true });
                device.Transform.View = Matrix.LookAtLH(Eye, Target, new Vector3(0.0f, 0.0f, -1.0f));
                device.Transform.Projection = Matrix.PerspectiveFovLH((float)(Math.PI / 7.0), (float)Width / Height, 0.01f, 100.0f);
                check(device, window);
            }
        }

        [Fact]
        public void ScreenPointsLandOnTheTablePlaneWhereTheCameraLooks()
        {
            WithCamera((device, window) =>
            {
                // The ray starts at the camera.
                Vector3 position = new Vector3(), direction = new Vector3();
                Math3D.MouseDirection(device, window, null, new Point(Width / 2, Height / 2), ref position, ref direction);
                Assert.Equal(Eye.X, position.X, 4);
                Assert.Equal(Eye.Y, position.Y, 4);
                Assert.Equal(Eye.Z, position.Z, 4);
                Assert.Equal(1.0f, direction.LengthSq(), 4);

                // The centre of the window hits the look-at point.
                Vector3 centre = Hit(device, window, Width / 2, Height / 2);
                Assert.Equal(Target.X, centre.X, 4);
                Assert.Equal(0.0f, centre.Y, 4);
                Assert.Equal(Target.Z, centre.Z, 4);

                // A quarter width to the right: ndc x = 0.5, so the hit is |at - eye| * 0.5 * tan(fov/2) * aspect
                // along +X (up is -Z, so screen right is world +X in a left-handed view), on the same depth.
                Vector3 right = Hit(device, window, Width * 3 / 4, Height / 2);
                Vector3 toTarget = Target - Eye;
                double expectedX = Math.Sqrt(toTarget.LengthSq()) * 0.5 * Math.Tan(Math.PI / 14.0) * Width / Height;
                Assert.Equal(expectedX, right.X, 4);
                Assert.Equal(0.0f, right.Y, 4);
                Assert.Equal(Target.Z, right.Z, 4);
                Assert.Equal(-right.X, Hit(device, window, Width / 4, Height / 2).X, 4);

                // Towards the top of the window is towards -Z (world up), further from the camera.
                Vector3 top = Hit(device, window, Width / 2, Height / 10);
                Assert.True(top.Z < Target.Z);
                Assert.Equal(0.0f, top.Y, 4);
            });
        }

        [Fact]
        public void AHitProjectsBackOntoThePixelItCameFrom()
        {
            WithCamera((device, window) =>
            {
                Matrix viewProjection = device.Transform.View;
                viewProjection.Multiply(device.Transform.Projection);
                foreach (Point pixel in new[] { new Point(600, 150), new Point(37, 512), new Point(790, 590) })
                {
                    Vector3 hit = Hit(device, window, pixel.X, pixel.Y);
                    hit.TransformCoordinate(viewProjection);
                    Assert.Equal(pixel.X, (hit.X + 1.0f) * 0.5f * Width, 1);
                    Assert.Equal(pixel.Y, (1.0f - hit.Y) * 0.5f * Height, 1);
                }
            });
        }

        [Fact]
        public void ARayPointingAwayFromThePlaneMissesIt()
        {
            Vector3 hit = new Vector3(5, 5, 5);
            Assert.False(Math3D.RayPlaneIntersection(new Vector3(0, -1, 0), new Vector3(0, -1, 0), new Vector3(0, 0, 0), new Vector3(0, 1, 0), ref hit));
            Assert.True(hit == new Vector3(5, 5, 5));
        }
    }
}
