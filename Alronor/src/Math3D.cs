/*
 * Builds a world-space picking ray from a mouse position using the Direct3D device's current
 * projection and view, then intersects such a ray with a plane. MouseDirection writes the camera
 * position and a normalized direction into its ref arguments, which fit RayPlaneIntersection's
 * origin and direction. With a null device, nothing is written.
 */
using System;
using System.Drawing;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using System.Windows.Forms;

namespace Alronor
{
    class Math3D
    {
        public static void MouseDirection(Device device, Control window, ImaginaWindow subWindow, Point mouseCoordinates, ref Vector3 position, ref Vector3 direction)
        {
            if (device != null)
            {
                Vector3 mouseVector = new Vector3();
                Matrix projection = device.Transform.Projection;
                Matrix cameraView = device.Transform.View;
                // Inverting the view gives the camera-to-world matrix: its upper 3x3 rotates
                // view-space vectors into world space, and its fourth row is the camera position.
                cameraView.Invert();

                // calculate the viewport-position vector, based on the mouse-coordinates, this yields a vector poiting trough the screen into the scene
                if (subWindow != null)
                {
                    // Maps the pixel to -1..1 across the client area, then divides by the
                    // projection scale; e.g. a click at the client centre gives 0, the left edge
                    // -1/M11.
                    mouseVector.X = (((2.0f * (mouseCoordinates.X - subWindow.ClientLocation.X)) / subWindow.ClientSize.Width) - 1) / projection.M11;
                    // Negated because screen Y grows downward while view-space Y grows upward.
                    mouseVector.Y = -(((2.0f * (mouseCoordinates.Y - subWindow.ClientLocation.Y)) / subWindow.ClientSize.Height) - 1) / projection.M22;
                }
                else
                {
                    mouseVector.X = (((2.0f * mouseCoordinates.X) / window.ClientSize.Width) - 1) / projection.M11;
                    mouseVector.Y = -(((2.0f * mouseCoordinates.Y) / window.ClientSize.Height) - 1) / projection.M22;
                }
                mouseVector.Z = 1.0f;

                // transfer the mouseVector into the world-space, this yields the direction out of the scene, where the user pointed
                direction.X = (mouseVector.X * cameraView.M11) + (mouseVector.Y * cameraView.M21) + (mouseVector.Z * cameraView.M31);
                direction.Y = (mouseVector.X * cameraView.M12) + (mouseVector.Y * cameraView.M22) + (mouseVector.Z * cameraView.M32);
                direction.Z = (mouseVector.X * cameraView.M13) + (mouseVector.Y * cameraView.M23) + (mouseVector.Z * cameraView.M33);
                direction.Normalize();

                // position is the location of the camera
                position.X = cameraView.M41;
                position.Y = cameraView.M42;
                position.Z = cameraView.M43;
            }
        }

        public static bool RayPlaneIntersection(Vector3 rayOrigin, Vector3 rayDirection, Vector3 planePosition, Vector3 planeDirection, ref Vector3 intersection)
        {
            float denom = Vector3.Dot(rayDirection, planeDirection);
            // dist solves (origin + direction*dist - planePosition)·planeDirection = 0; with a
            // normalized direction it is the distance in world units.
            float dist = Vector3.Dot(planeDirection, planePosition - rayOrigin) / denom;

            // rayOrigin + rayDirection * dist = intersection
            if (dist < 0)
                return false;

            intersection = rayOrigin + rayDirection * dist;

            return true;
        }
    }
}
