/*
 * Handles pointer input on the image preview for cropping, straightening, rotating and panning,
 * along with menu commands for mirror, flip, monochrome, zoom, delete and navigation. Mouse move
 * and mouse up together run a state machine keyed on m_WindowOperation. For cropping it is also
 * keyed on m_CroppingStage: stage 1 draws the rectangle, stage 2 tracks which handle is under the
 * pointer, and stage 3 drags that handle, with each release moving or resetting the stage.
 * Straightening and free rotation end in SetupImageRotationCropping, which fills
 * m_CropPlanePositions and m_CropPlaneNormals and enters cropping stage 2 directly. Later handle
 * drags are clamped against those lines through ExpandPointX, ExpandPointY and ProjectPoint, and
 * best-fit zoom compares the rotated image size with a window's client area.
 */
using System;
using System.IO;
using System.ComponentModel;
using System.IO.Ports;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using libimage.Managed;
using Alronor;

namespace Alronor
{
    public sealed partial class ImaginaWorkspace : DevComponents.DotNetBar.Office2007RibbonForm
    {
        /// <summary>
        /// Runs on every pointer move. The pointer position is stored before any other test, so the
        /// 3D drag ray and window StopDrag on release read the latest coordinates even when the
        /// workspace is not active.
        /// </summary>
        private void m_Preview_MouseMove(object sender, MouseEventArgs e)
        {
            m_MouseCoordsX = e.X;
            m_MouseCoordsY = e.Y;

            if (IsActive(false, false))
            {
                if (m_WindowOperation == WindowOperation.Cropping)
                {
                    int X = e.X;
                    int Y = e.Y;

                    // Size the crop area

                    if (m_CroppingStage == 1)
                    {
                        // Work out the new ratio of the bounding area

                        int W = Math.Abs(X - m_CropX0);
                        // R stays 0 unless a ratio is locked and the drag has both width and
                        // height, and the R != 0 test below then skips clamping.
                        int H = Math.Abs(Y - m_CropY0);
                        float RR = 0, R = 0;

                        if (m_CropToRatio && W > 0 && H > 0)
                        {
                            R = Math.Abs((float)W / (float)H);
                            // RR is the locked ratio expressed as at least 1, so a stored 0.667
                            // becomes 1.5 and can be applied to whichever side is longer.
                            RR = (m_CropRatio > 1 ? m_CropRatio : 1.0f / m_CropRatio);
                        }

                        // Clamp the ratio, first to X then to Y

                        if (R != 0)
                        {
                            // A landscape drag keeps its width and takes the height as W / RR;
                            // otherwise the height is kept and the width becomes H / RR. Math.Sign
                            // keeps the drag direction. Example: anchor (100,100), pointer
                            // (400,150), ratio 1.5 gives W 300, H 50, R 6, so Y becomes 100 + 200
                            // = 300 and the rectangle is 300 by 200.
                            if (R > 1)
                                Y = m_CropY0 + (int)(W / RR) * Math.Sign(Y - m_CropY0);
                            else
                                X = m_CropX0 + (int)(H / RR) * Math.Sign(X - m_CropX0);
                        }

                        // Move the crop area around

                        m_CropX1 = X;
                        // The two corners can be in any order here; NormaliseCroppingArea orders
                        // them on mouse up.
                        m_CropY1 = Y;
                        UpdateCropStatusText();
                        return;
                    }

                    // Show the user which drag handle is under him

                    // Type of cursor
                    
                    else if (m_CroppingStage == 2)
                    {
                        // A locked ratio or a straightening crop offers only the edge-midpoint
                        // handles. This matches stage 3, where those two branches act only on
                        // handles 1, 3, 5 and 7.
                        bool ResizeAllowed = !m_CropToRatio && !m_StraighteningCropping;

                        // Handles are numbered clockwise from the top-left corner: 0 top-left, 1
                        // top-middle, 2 top-right, 3 right-middle, 4 bottom-right, 5
                        // bottom-middle, 6 bottom-left, 7 left-middle. The tests run in that order
                        // and the first hit wins, so on a rectangle small enough for handles to
                        // overlap the lower number is chosen. Midpoints halve the sum with >> 1.
                        if (ResizeAllowed && MouseOver(m_CropX0, m_CropY0))
                        {
                            RenderingWindow().Cursor = Cursors.SizeNWSE;
                            m_CroppingCorner = 0;
                        }
                        else if (MouseOver((m_CropX0 + m_CropX1) >> 1, m_CropY0))
                        {
                            RenderingWindow().Cursor = Cursors.SizeNS;
                            m_CroppingCorner = 1;
                        }
                        else if (ResizeAllowed && MouseOver(m_CropX1, m_CropY0))
                        {
                            RenderingWindow().Cursor = Cursors.SizeNESW;
                            m_CroppingCorner = 2;
                        }
                        else if (MouseOver(m_CropX1, (m_CropY0 + m_CropY1) >> 1))
                        {
                            RenderingWindow().Cursor = Cursors.SizeWE;
                            m_CroppingCorner = 3;
                        }
                        else if (ResizeAllowed && MouseOver(m_CropX1, m_CropY1))
                        {
                            RenderingWindow().Cursor = Cursors.SizeNWSE;
                            m_CroppingCorner = 4;
                        }
                        else if (MouseOver((m_CropX0 + m_CropX1) >> 1, m_CropY1))
                        {
                            RenderingWindow().Cursor = Cursors.SizeNS;
                            m_CroppingCorner = 5;
                        }
                        else if (ResizeAllowed && MouseOver(m_CropX0, m_CropY1))
                        {
                            RenderingWindow().Cursor = Cursors.SizeNESW;
                            m_CroppingCorner = 6;
                        }
                        else if (MouseOver(m_CropX0, (m_CropY0 + m_CropY1) >> 1))
                        {
                            RenderingWindow().Cursor = Cursors.SizeWE;
                            m_CroppingCorner = 7;
                        }
                        else if (MouseIn(m_CropX0, m_CropY0, m_CropX1, m_CropY1))
                        {
                            RenderingWindow().Cursor = Cursors.Default;
                            m_CroppingCorner = -1;
                        }
                        else
                        {
                            RenderingWindow().Cursor = Cursors.No;
                            m_CroppingCorner = -1;
                        }
                    }

                    // Drag the handles round

                    else if (m_CroppingStage == 3)
                    {
                        // Locked-ratio edge drag: the dragged edge follows the pointer and the
                        // other axis is rebuilt symmetrically about the old centre. Example for
                        // handle 1 with ratio 1.5, centre X 200, new top 100 and bottom 300: half
                        // height 100 times 1.5 gives X0 50 and X1 350. The corner handles 0, 2, 4
                        // and 6 change nothing here.
                        if (m_CropToRatio)
                        {
                            // The centres are taken before the switch moves any edge, so the
                            // rebuilt side stays centred where it was.
                            int HorizCentre = (m_CropX0 + m_CropX1) >> 1;
                            int VerticalCentre = (m_CropY0 + m_CropY1) >> 1;

                            switch (m_CroppingCorner)
                            {
                                case 1:
                                    {
                                        m_CropY0 = Y;
                                        // The height is halved by a shift before being multiplied
                                        // by the ratio (width over height) to give the half width.
                                        // An odd height loses one pixel in the shift.
                                        m_CropX0 = (HorizCentre - (int)((Math.Abs(m_CropY1 - m_CropY0) >> 1) * m_CropRatio));
                                        m_CropX1 = (HorizCentre + (int)((Math.Abs(m_CropY1 - m_CropY0) >> 1) * m_CropRatio));
                                        break;
                                    }
                                case 3:
                                    {
                                        m_CropX1 = X;
                                        // For a vertical edge, the half width divided by the ratio
                                        // gives the half height.
                                        m_CropY0 = (VerticalCentre - (int)((Math.Abs(m_CropX1 - m_CropX0) >> 1) / m_CropRatio));
                                        m_CropY1 = (VerticalCentre + (int)((Math.Abs(m_CropX1 - m_CropX0) >> 1) / m_CropRatio));
                                        break;
                                    }
                                case 5:
                                    {
                                        m_CropY1 = Y;
                                        m_CropX0 = HorizCentre - (int)((Math.Abs(m_CropY1 - m_CropY0) >> 1) * m_CropRatio);
                                        m_CropX1 = HorizCentre + (int)((Math.Abs(m_CropY1 - m_CropY0) >> 1) * m_CropRatio);
                                        break;
                                    }
                                case 7:
                                    {
                                        m_CropX0 = X;
                                        m_CropY0 = (VerticalCentre - (int)((Math.Abs(m_CropX1 - m_CropX0) >> 1) / m_CropRatio));
                                        m_CropY1 = (VerticalCentre + (int)((Math.Abs(m_CropX1 - m_CropX0) >> 1) / m_CropRatio));
                                        break;
                                    }
                            }

                            UpdateCropStatusText();
                            return;
                        }
                        else if (m_StraighteningCropping)
                        {
                            // The rendering's screen position is passed as the starting coordinate
                            // to ExpandPointX and ExpandPointY. Both subtract that same position,
                            // so each probe starts on the model's zero row or column.
                            Vector2 ScreenOffset = m_CurrentRendering.PositionScreenSpace(RenderingWindow(), m_ImageWindow);

                            switch (m_CroppingCorner)
                            {
                                case 0:
                                case 2:
                                case 4:
                                case 6:
                                    // Never happens: Cropping is not resizable

                                    break;

                                case 1:
                                    {
                                        // Probes up (-1) and down (+1) at the rectangle's current
                                        // left and right columns for the nearest boundary lines.
                                        // The pointer Y is then held between those two limits, so
                                        // the dragged top edge stays inside the rotated image at
                                        // both ends.
                                        int Y0 = (int)ExpandPointY(ref m_CropPlanePositions, ref m_CropPlaneNormals, ScreenOffset.Y, m_CropX0, m_CropX1, -1, true);
                                        int Y1 = (int)ExpandPointY(ref m_CropPlanePositions, ref m_CropPlaneNormals, ScreenOffset.Y, m_CropX0, m_CropX1, +1, true);
                                        Y = Math.Max(Y, Y0);
                                        Y = Math.Min(Y, Y1);
                                        m_CropY0 = Y;
                                        break;
                                    }
                                case 3:
                                    {
                                        // Same clamp horizontally: probes left and right along the
                                        // current top and bottom rows and holds the pointer X
                                        // between the two limits.
                                        int X0 = (int)ExpandPointX(ref m_CropPlanePositions, ref m_CropPlaneNormals, ScreenOffset.X, m_CropY0, m_CropY1, -1, true);
                                        int X1 = (int)ExpandPointX(ref m_CropPlanePositions, ref m_CropPlaneNormals, ScreenOffset.X, m_CropY0, m_CropY1, +1, true);
                                        X = Math.Max(X, X0);
                                        X = Math.Min(X, X1);
                                        m_CropX1 = X;
                                        break;
                                    }
                                case 5:
                                    {
                                        int Y0 = (int)ExpandPointY(ref m_CropPlanePositions, ref m_CropPlaneNormals, ScreenOffset.Y, m_CropX0, m_CropX1, -1, true);
                                        int Y1 = (int)ExpandPointY(ref m_CropPlanePositions, ref m_CropPlaneNormals, ScreenOffset.Y, m_CropX0, m_CropX1, +1, true);
                                        Y = Math.Max(Y, Y0);
                                        Y = Math.Min(Y, Y1);
                                        m_CropY1 = Y;
                                        break;
                                    }
                                case 7:
                                    {
                                        int X0 = (int)ExpandPointX(ref m_CropPlanePositions, ref m_CropPlaneNormals, ScreenOffset.X, m_CropY0, m_CropY1, -1, true);
                                        int X1 = (int)ExpandPointX(ref m_CropPlanePositions, ref m_CropPlaneNormals, ScreenOffset.X, m_CropY0, m_CropY1, +1, true);
                                        X = Math.Max(X, X0);
                                        X = Math.Min(X, X1);
                                        m_CropX0 = X;
                                        break;
                                    }
                            }

                            // This branch returns without calling UpdateCropStatusText, unlike the
                            // other stage 3 branches.
                            return;
                        }

                        // Free resize: each handle moves only the edges it touches. Edges may
                        // cross while dragging and are put back in order by NormaliseCroppingArea
                        // on release.
                        switch (m_CroppingCorner)
                        {
                            case 0:
                                m_CropX0 = X;
                                m_CropY0 = Y;
                                break;
                            case 1:
                                m_CropY0 = Y;
                                break;
                            case 2:
                                m_CropX1 = X;
                                m_CropY0 = Y;
                                break;
                            case 3:
                                m_CropX1 = X;
                                break;
                            case 4:
                                m_CropX1 = X;
                                m_CropY1 = Y;
                                break;
                            case 5:
                                m_CropY1 = Y;
                                break;
                            case 6:
                                m_CropX0 = X;
                                m_CropY1 = Y;
                                break;
                            case 7:
                                m_CropX0 = X;
                                break;
                        }
                        
                        UpdateCropStatusText();
                    }
                }
                else if (m_WindowOperation == WindowOperation.Straightening)
                {
                    // In straightening stage 1 only the second end of the horizon line follows the
                    // pointer; the first end stays where it was set.
                    if (m_StraightenStage == 1)
                    {
                        m_HorizonX1 = e.X;
                        m_HorizonY1 = e.Y;
                    }
                }
                else if (m_WindowOperation == WindowOperation.FreeRotating ||
                    m_WindowOperation == WindowOperation.SnapRotating)
                {
                    // Drag rotation compares the angles of the drag start and the current pointer
                    // about the bitmap centre. Math.Atan2 is given (X, Y), so both angles are
                    // measured from the Y axis, and their difference goes to Rotate.
                    Vector2 MouseLoc = m_CurrentRendering.MouseBitmapPosition(m_ImageWindow, false);
                    // The centre is half the bitmap size, rounded down to whole pixels by the
                    // shift.
                    Vector2 Centre = new Vector2(m_CurrentRendering.Bitmap.Width >> 1, m_CurrentRendering.Bitmap.Height >> 1);

                    Vector2 DS = m_DragRotationStart - Centre;
                    Vector2 ML = MouseLoc - Centre;

                    float DandY = (float)Math.Atan2(DS.X, DS.Y);
                    float MandY = (float)Math.Atan2(ML.X, ML.Y);

                    m_CurrentRendering.Rotate(DandY - MandY);
                }
                else if (m_WindowOperation == WindowOperation.Dragging)
                {
                    if (this.PersistentState().m_3DVisuals)
                    {
                        Vector3 Origin = new Vector3(0, 0, 0);
                        Vector3 Dir = new Vector3(0, 0, 0);
                        Vector3 Position = new Vector3(0, 0, 0);

                        // 3D mode: the pointer becomes a ray, the ray is intersected with the
                        // plane through the origin whose normal is +Y, and that hit point goes to
                        // Drag.
                        Math3D.MouseDirection(m_D3DDevice, RenderingWindow(), m_ImageWindow, new System.Drawing.Point(m_MouseCoordsX, m_MouseCoordsY), ref Origin, ref Dir);
                        Math3D.RayPlaneIntersection(Origin, Dir, new Microsoft.DirectX.Vector3(0, 0, 0), new Microsoft.DirectX.Vector3(0, 1, 0), ref Position);

                        m_CurrentRendering.Drag(Position);
                    }
                    else
                    {
                        Vector2 MousePosition = new Vector2();
                        // 2D mode: the pixel distance from the drag start, divided by the view
                        // scale, gives image units that are added to the position held at drag
                        // start. Example: at scale 2, a 100 pixel move to the left adds 50 to X; a
                        // move to the right lowers X.
                        MousePosition.X = (m_DragX - e.X) / m_CurrentRendering.Scale();
                        MousePosition.Y = (m_DragY - e.Y) / m_CurrentRendering.Scale();
                        m_CurrentRendering.Position(MousePosition + m_DragFrom, true, false);
                    }
                }
            }
        }

        /// <summary>
        /// Leaving the preview during a pan ends it with zero inertia, so the image stops where it
        /// is instead of sliding on. Other operations are left as they are.
        /// </summary>
        private void m_Preview_MouseLeave(object sender, EventArgs e)
        {
            if (m_WindowOperation == WindowOperation.Dragging)
            {
                m_WindowOperation = WindowOperation.None;

                if (m_CurrentRendering != null)
                {
                    m_CurrentRendering.StopDragging();
                    m_CurrentRendering.DragInertia(new Vector2(0, 0));
                }
            }
        }

        // From the point, push the point along the normal until it intersects
        // with the line segment described by the plane position and normal.
        // The intersection reveals the point we want, which is projectd along
        // the normal.
        // Returns true if there was an intersection, and thus a projected
        // position as well

        private bool ProjectPoint(Vector2 point, Vector2 normal, Vector2 planePosition, Vector2 planeNormal, ref Vector2 intersection)
        {
            // The 2D inputs are lifted into Vector3 with Z set to 0; the dot products below use
            // only X and Y.
            Microsoft.DirectX.Vector3 P = new Microsoft.DirectX.Vector3(point.X, point.Y, 0);
            Microsoft.DirectX.Vector3 P_ = new Microsoft.DirectX.Vector3(normal.X, normal.Y, 0);
            Microsoft.DirectX.Vector3 V = new Microsoft.DirectX.Vector3(planePosition.X, planePosition.Y, 0);
            Microsoft.DirectX.Vector3 VN = new Microsoft.DirectX.Vector3(planeNormal.X, planeNormal.Y, 0);

            // Dot(D, V') = 0? //
            float DotDV_ = P_.X * VN.X + P_.Y * VN.Y;
            // A zero dot product means the probe runs parallel to the boundary line, so there is
            // no single intersection.
            if (DotDV_ == 0)
                return false;
            
            // Example: point (0,0), direction (1,0), line through (5,0) with normal (-1,0). The
            // dot product is -1 and N . (V - P) is -5, so Lambda is 5 and the hit is (5,0).
            Microsoft.DirectX.Vector3 DV = V - P;

            // Calculate what Lambda needs to be to make the equation true:
            // Lambda = (N . (V - P)) / (V' . N)

            float Lambda = (VN.X * DV.X + VN.Y * DV.Y) / DotDV_;

            // Make sure we are looking forward

            if (Lambda < 0)
                return false;

            // Find intersection

            Microsoft.DirectX.Vector3 IntersectionPoint = P + P_ * Lambda;

            // Only X and Y are written back, and intersection is left untouched whenever false is
            // returned.
            intersection.X = IntersectionPoint.X;
            intersection.Y = IntersectionPoint.Y;
            return true;
        }

        // Size a crop area bounded by four corners along the X
        // For the signature of parameter planePositions, see BoundingPlanes

        public float ExpandPointX(
            ref Vector2[] planePositions, 
            ref Vector2[] planeNormals, 
            float x0, float y0, float y1, 
            int direction, bool screenSpace)
        {
            // Finds how far a vertical edge at column x0, spanning rows y0 to y1, can reach left
            // (direction -1) or right (+1) before meeting a boundary line, probing from both ends
            // of the edge. The starting ±1,000,000 comes back unchanged (only scaled in screen
            // space) when no probe hits. The loop reads indexes 0 to 3, so both arrays need at
            // least four entries.
            float Intersection = 1000000.0f * (float)direction;
            Vector2 ScreenDirection = new Vector2((float)direction, 0.0f);
            Vector2 ScreenPosition = m_CurrentRendering.PositionScreenSpace(RenderingWindow(), m_ImageWindow);

            // Bring the input into model space

            if (screenSpace)
            {
                // Screen to model: subtract the rendering's screen position, then divide by
                // ScaleTo. The result is converted back the same way below.
                x0 -= ScreenPosition.X;
                y0 -= ScreenPosition.Y;
                y1 -= ScreenPosition.Y;
                x0 /= m_CurrentRendering.ScaleTo();
                y0 /= m_CurrentRendering.ScaleTo();
                y1 /= m_CurrentRendering.ScaleTo();
            }

            for (int i = 0; i < 4; i++)
            {
                Vector2 ProjectedPoint = new Vector2();

                if (ProjectPoint(
                    new Vector2(x0, y0), ScreenDirection, 
                    planePositions[i], planeNormals[i], 
                    ref ProjectedPoint))
                {
                    // ProjectPoint rejects a negative Lambda, so every hit lies on the probe side
                    // of the start. Max when going left and Min when going right therefore keep
                    // the nearest line, which is the tightest limit across both ends.
                    if (direction < 0)
                        Intersection = Math.Max(Intersection, ProjectedPoint.X);
                    else
                        Intersection = Math.Min(Intersection, ProjectedPoint.X);
                }

                if (ProjectPoint(
                    new Vector2(x0, y1), ScreenDirection, 
                    planePositions[i], planeNormals[i],
                    ref ProjectedPoint))
                {
                    if (direction < 0)
                        Intersection = Math.Max(Intersection, ProjectedPoint.X);
                    else
                        Intersection = Math.Min(Intersection, ProjectedPoint.X);
                }
            }

            // Back to screen space

            if (screenSpace)
            {
                Intersection *= m_CurrentRendering.ScaleTo();
                Intersection += ScreenPosition.X;

                // Rounds inward, with Ceiling for a left limit and Floor for a right one, so the
                // whole-pixel edge stays inside the boundary. Example: a left limit of 120.3
                // becomes 121.
                if (direction < 0)
                    Intersection = (float)Math.Ceiling(Intersection);
                else
                    Intersection = (float)Math.Floor(Intersection);
            }

            return Intersection;
        }

        /// <summary>
        /// The same search as ExpandPointX turned a quarter: a horizontal edge at row y0 spanning
        /// x0 to x1 is probed up (-1) or down (+1). Note that y0 comes first in the parameter list.
        /// </summary>
        public float ExpandPointY(
            ref Vector2[] planePositions,
            ref Vector2[] planeNormals, 
            float y0, float x0, float x1, 
            int direction, bool screenSpace)
        {
            float Intersection = 1000000.0f * (float)direction;
            Vector2 ScreenDirection = new Vector2(0.0f, (float)direction);
            Vector2 ScreenPosition = m_CurrentRendering.PositionScreenSpace(RenderingWindow(), m_ImageWindow);

            // Bring the input into model space

            if (screenSpace)
            {
                y0 -= ScreenPosition.Y;
                x0 -= ScreenPosition.X;
                x1 -= ScreenPosition.X;
                y0 /= m_CurrentRendering.ScaleTo();
                x0 /= m_CurrentRendering.ScaleTo();
                x1 /= m_CurrentRendering.ScaleTo();
            }

            for (int i = 0; i < 4; i++)
            {
                Vector2 ProjectedPoint = new Vector2();

                if (ProjectPoint(
                    new Vector2(x0, y0), ScreenDirection, 
                    planePositions[i], planeNormals[i],
                    ref ProjectedPoint))
                {
                    if (direction < 0)
                        Intersection = Math.Max(Intersection, ProjectedPoint.Y);
                    else
                        Intersection = Math.Min(Intersection, ProjectedPoint.Y);
                }

                if (ProjectPoint(
                    new Vector2(x1, y0), ScreenDirection, 
                    planePositions[i], planeNormals[i],
                    ref ProjectedPoint))
                {
                    if (direction < 0)
                        Intersection = Math.Max(Intersection, ProjectedPoint.Y);
                    else
                        Intersection = Math.Min(Intersection, ProjectedPoint.Y);
                }
            }

            // Back to screen space

            if (screenSpace)
            {
                // Back to screen space, then rounded inward: Ceiling for a top limit and Floor for
                // a bottom one.
                Intersection *= m_CurrentRendering.ScaleTo();
                Intersection += ScreenPosition.Y;

                if (direction < 0)
                    Intersection = (float)Math.Ceiling(Intersection);
                else
                    Intersection = (float)Math.Floor(Intersection);
            }

            return Intersection;
        }

        /// <summary>
        /// Ends the current pointer operation. A release that follows a double click does nothing,
        /// and the flag is cleared at the end. The early return when there is no rendering or
        /// device leaves m_DoubleClick as it was.
        /// </summary>
        private void m_Preview_MouseUp(object sender, MouseEventArgs e)
        {
            if (m_CurrentRendering == null || D3DDevice() == null)
                return;

            if (!m_DoubleClick)
            {
                if (m_DraggingWindow != null)
                {
                    // Passes the release point and the movement since the last recorded pointer
                    // position, then drops the window reference so later releases fall through to
                    // the operation tests.
                    m_DraggingWindow.StopDrag(new System.Drawing.Point(m_MouseCoordsX, m_MouseCoordsY), new System.Drawing.Point(e.X - m_LastMouseCoordsX, e.Y - m_LastMouseCoordsY));
                    m_DraggingWindow = null;
                }
                else if (m_WindowOperation == WindowOperation.Splitting)
                {
                    m_WindowOperation = WindowOperation.None;
                }
                else if (m_WindowOperation == WindowOperation.Cropping)
                {
                    // Runs on every cropping release, whichever stage is ending.
                    NormaliseCroppingArea();

                    if (m_CroppingStage == 1)
                    {
                        // The first release finishes drawing the rectangle and moves to handle
                        // tracking.
                        m_CroppingStage = 2;

                        StatusText("Drag the handles on the rectangle to refine the cropping area, or complete by clicking the rectangle ...");

                        RenderingWindow().Cursor = Cursors.Default;

                        // Work out which ratio we selected

                        if (m_CropToRatio)
                        {
                            // The normalised rectangle is measured rather than the pointer,
                            // because it is the clamped stage 1 rectangle and its corners are
                            // now ordered.
                            int W = Math.Abs(m_CropX1 - m_CropX0);
                            int H = Math.Abs(m_CropY1 - m_CropY0);

                            if (W > 0 && H > 0)
                            {
                                // When the drawn shape's landscape or portrait sense differs from
                                // the stored ratio's, the ratio is inverted, so m_CropRatio
                                // becomes width over height for the drawn shape as stage 3
                                // expects. Example: ratio 1.5 and a 100 by 200 rectangle give R
                                // 0.5; the signs +1 and -1 differ, so the ratio becomes about
                                // 0.667.
                                float R = Math.Abs((float)W / (float)H);

                                // [R > 1] != [m_CropRatio > 1]

                                if (Math.Sign(m_CropRatio - 1) != Math.Sign(R - 1))
                                    m_CropRatio = 1.0f / m_CropRatio;
                            }
                            else
                            {
                                // With a locked ratio, a rectangle of zero width or height cancels
                                // cropping and restores the toolbar.
                                m_WindowOperation = WindowOperation.None;
                                StatusText("");
                                SetupToolbar();
                            }
                        }
                    }
                    else if (m_CroppingStage == 3)
                        m_CroppingStage = 2;
                }
                else if (m_WindowOperation == WindowOperation.Straightening)
                {
                    // Works on copies, so the swaps below leave the stored horizon line unchanged.
                    int X0 = m_HorizonX0;
                    int Y0 = m_HorizonY0;
                    int X1 = m_HorizonX1;
                    int Y1 = m_HorizonY1;
                    float A;

                    // Have to work these angles out

                    if (m_StraightenType == 0)
                    {
                        // For a horizontal guide (type 0) the endpoints are put in left-to-right
                        // order, so the angle is the same whichever way the line was drawn.
                        // Example: (300,220) to (100,200) swaps to (100,200)-(300,220), and
                        // Atan2(20, 200) gives about 0.0997 rad.
                        if (X1 < X0)
                        {
                            int T = X0;
                            X0 = X1;
                            X1 = T;
                            T = Y0;
                            Y0 = Y1;
                            Y1 = T;
                        }

                        A = (float)Math.Atan2(Y1 - Y0, X1 - X0);
                    }
                    else
                    {
                        // Any other type treats the guide as vertical: the endpoints go top to
                        // bottom, and the angle is the negated lean from vertical, Atan2(dx, dy).
                        if (Y1 < Y0)
                        {
                            int T = Y0;
                            Y0 = Y1;
                            Y1 = T;
                            T = X0;
                            X0 = X1;
                            X1 = T;
                        }

                        A = -(float)Math.Atan2(X1 - X0, Y1 - Y0);
                    }

                    // Wrap

                    if (A <= -Math.PI)
                        A += (float)Math.PI;
                    // Adding or subtracting pi treats a line and its reverse as the same
                    // direction.
                    if (A >= Math.PI)
                        A -= (float)Math.PI;

                    // Only tilts above 0.0001 rad and below a quarter of pi (45 degrees) start
                    // rotation cropping. Any other angle applies nothing, and the operation stays
                    // Straightening.
                    if (Math.Abs(A) > 0.0001f && Math.Abs(A) < Math.PI / 4)
                        SetupImageRotationCropping(A);
                }
                else if (m_WindowOperation == WindowOperation.FreeRotating)
                {
                    // The angle between the current rotation and the base angle of the current
                    // orientation is handed on negated, as the straightening angle.
                    float Angle = m_CurrentRendering.Rotation(false) - m_CurrentRendering.Angle(m_CurrentRendering.Orientation());

                    SetupImageRotationCropping(-Angle);
                }
                else if (m_WindowOperation == WindowOperation.SnapRotating)
                {
                    // Calculate the angle of dragging

                    Vector2 MouseLoc = m_CurrentRendering.MouseBitmapPosition(m_ImageWindow, false);
                    Vector2 Centre = new Vector2(m_CurrentRendering.Bitmap.Width >> 1, m_CurrentRendering.Bitmap.Height >> 1);

                    Vector2 DS = m_DragRotationStart - Centre;
                    Vector2 ML = MouseLoc -Centre;

                    float DandY = (float)Math.Atan2(DS.X, DS.Y);
                    float MandY = (float)Math.Atan2(ML.X, ML.Y);

                    // The change in angle, divided by a quarter turn and rounded, gives whole
                    // orientation steps. Example: a change of 1.2 rad gives 0.76, which rounds to
                    // 1 step.
                    MandY = DandY - MandY;

                    // Go from -1 to +1 orientation steps

                    MandY /= (float)Math.PI / 2;

                    int Desired = (int)Math.Round(MandY);

                    // In addition to where we started, so as not to rotate relatively

                    Desired += m_CurrentRendering.Orientation();

                    // Wrap around 0 .. 4 where 4 is the same as zero

                    while (Desired < 0)
                        Desired += 4;
                    // After wrapping the value lies between 0 and 4; 4 is not reduced to 0.
                    while (Desired > 4)
                        Desired -= 4;

                    // Apply that rotation

                    m_CurrentRendering.RotateToOrientation(Desired);

                    // Update best fit since we are rotated now

                    if (m_ViewScale == ViewScaleType.BestFit)
                        PerformBestFit();

                    m_WindowOperation = WindowOperation.None;

                    // Save is enabled when the undo history or the orientation has changed.
                    m_ButtonSave.Enabled = m_UndoRedo.HasChanged() || m_CurrentRendering.ChangedOrientation();
                    m_MenuFileSave.Enabled = m_ButtonSave.Enabled;
                }
                else if (m_WindowOperation == WindowOperation.Dragging)
                {
                    // Release velocity is the movement since the last recorded pointer position
                    // divided by 15, then scaled by m_3DScale in 3D or by 1 / scale in 2D.
                    // Example: a 30 px move at 2D scale 2 gives 30 / 15 = 2, times 0.5, which is
                    // 1.
                    int DX = e.X - m_LastMouseCoordsX;
                    int DY = e.Y - m_LastMouseCoordsY;
                    Vector2 Position = new Vector2(DX / 15.0f, DY / 15.0f);

                    if (this.PersistentState().m_3DVisuals)
                        Position *= m_3DScale;
                    else
                        Position *= (1.0f / m_CurrentRendering.Scale());

                    // Dragging stops before the inertia is set.
                    m_CurrentRendering.StopDragging();
                    m_CurrentRendering.DragInertia(Position);
                    m_WindowOperation = WindowOperation.None;
                }
            }

            m_DoubleClick = false;
        }

        /// <summary>
        /// Rotates the view by -angle, stores the angle and refits before ScaleTo is read. It then
        /// builds an axis-aligned crop rectangle from the image corners and boundary lines, and
        /// enters cropping stage 2 with straightening limits switched on.
        /// </summary>
        private void SetupImageRotationCropping(float angle)
        {
            // Render the bitmap rotated

            m_CurrentRendering.Rotate(-angle);
            m_StraighteningAngle = angle;
            PerformBestFit();

            // Work out an inner rectangle we can crop to that is bounded and not craggy, and has no rotation

            // Work out the location of the four corners of the image
            float HalfW = m_CurrentRendering.Width() * 0.5f;
            float HalfH = m_CurrentRendering.Height() * 0.5f;
            Matrix AntiRot = Matrix.Identity;
            Matrix Rot = Matrix.Identity;

            // Both branches give AntiRot a rotation of -|angle| and Rot one of +|angle|, so the
            // corner test below depends only on the size of the tilt.
            if (angle < 0)
            {
                AntiRot.RotateZ(angle);
                Rot.RotateZ(-angle);
            }
            else
            {
                AntiRot.RotateZ(-angle);
                Rot.RotateZ(angle);
            }

            Vector2[] Bounds = new Vector2[4];

            // The rotated image's boundary lines are stored in the crop plane fields. They are
            // used here and by the stage 3 straightening drags in mouse move.
            m_CurrentRendering.BoundingPlanes(ref m_CropPlanePositions, ref m_CropPlaneNormals);

            // The image corners in bitmap space, centred on zero, turned by AntiRot.
            Bounds[0] = new Vector2(-HalfW, -HalfH);
            Bounds[0].TransformCoordinate(AntiRot);
            Bounds[1] = new Vector2(+HalfW, -HalfH);
            Bounds[1].TransformCoordinate(AntiRot);
            Bounds[2] = new Vector2(-HalfW, +HalfH);
            Bounds[2].TransformCoordinate(AntiRot);
            Bounds[3] = new Vector2(+HalfW, +HalfH);
            Bounds[3].TransformCoordinate(AntiRot);

            // Intersection at zero-X (Bitmap space)

            Vector2 MinY = new Vector2(0.0f, -HalfH);
            Vector2 MaxY = new Vector2(0.0f, +HalfH);

            // Narrows the vertical span to the rotated corners nearest the centre line. The
            // highest corner at or above zero sets the top and the lowest corner at or below zero
            // sets the bottom, starting from the full half height.
            for (int i = 0; i < 4; i++)
            {
                if (Bounds[i].Y <= 0 && MinY.Y < Bounds[i].Y)
                    MinY.Y = Bounds[i].Y;
                if (Bounds[i].Y >= 0 && MaxY.Y > Bounds[i].Y)
                    MaxY.Y = Bounds[i].Y;
            }

            // Expand to find the X coordinate

            MinY.X = ExpandPointX(ref m_CropPlanePositions, ref m_CropPlaneNormals, 
                0.0f, MinY.Y, MaxY.Y, 
                -1, false);

            // With the top and bottom rows fixed, probes left and right in model space from X zero
            // along both rows. This gives the widest span that stays inside the boundary lines.
            MaxY.X = ExpandPointX(ref m_CropPlanePositions, ref m_CropPlaneNormals,
                0.0f, MinY.Y, MaxY.Y,
                +1, false);

            // Return back to screen space

            MinY *= m_CurrentRendering.ScaleTo();
            // The model-to-screen scale is applied to both components.
            MaxY *= m_CurrentRendering.ScaleTo();

            // Rounds inward, as ExpandPointX does.
            m_CropX0 = (int)Math.Ceiling(MinY.X);
            m_CropX1 = (int)Math.Floor(MaxY.X);
            m_CropY0 = (int)Math.Ceiling(MinY.Y);
            m_CropY1 = (int)Math.Floor(MaxY.Y);

            // Adding the image window's client location plus half its client size puts model zero
            // at the window centre. Example: model X -180 at ScaleTo 0.5 gives -90; with client X
            // 10 and width 800 the result is 320.
            m_CropX0 += m_ImageWindow.ClientLocation.X + (m_ImageWindow.ClientSize.Width >> 1);
            m_CropX1 += m_ImageWindow.ClientLocation.X + (m_ImageWindow.ClientSize.Width >> 1);
            m_CropY0 += m_ImageWindow.ClientLocation.Y + (m_ImageWindow.ClientSize.Height >> 1);
            m_CropY1 += m_ImageWindow.ClientLocation.Y + (m_ImageWindow.ClientSize.Height >> 1);

            // Cropping starts at stage 2, skipping the drawing stage, with no ratio lock. The
            // straightening flag limits handles to the edge midpoints, clamped against the
            // boundary lines.
            m_WindowOperation = WindowOperation.Cropping;
            m_CropToRatio = false;
            m_CroppingStage = 2;
            m_StraighteningCropping = true;

            StatusText("Drag the handles on the rectangle to refine the cropping area, or complete by clicking the rectangle ...");

            RenderingWindow().Cursor = Cursors.Default;
        }

        private void m_MenuEditMirror_Click(object sender, EventArgs e)
        {
            // MirrorImage is run through the ImageProcessing dialog, which shows the given title
            // and progress text.
            new Alronor.Forms.ImageProcessing("Mirror", m_CurrentRendering.Bitmap, null, new Alronor.Forms.BackgroundProcessImageDelegate(Instance.MirrorImage), null, true, false, false, "Mirror Image", "Mirroring image, please wait ...").ShowDialog(this);
        }

        /// <summary>
        /// Mirrors the current rendering's bitmap rather than the bitmap argument. It refreshes
        /// device resources on success, reports a general error on failure, and returns true in
        /// both cases.
        /// </summary>
        public bool MirrorImage(GeBitmap bitmap, object baseArguments)
        {
            if (!m_CurrentRendering.Bitmap.Mirror())
                GeneralError();
            else
                UpdateBitmapResources(m_D3DDevice);

            return true;
        }

        private void m_MenuEditFlip_Click(object sender, EventArgs e)
        {
            // FlipImage is run through the ImageProcessing dialog in the same way as the mirror
            // command.
            new Alronor.Forms.ImageProcessing("Flip", m_CurrentRendering.Bitmap, null, new Alronor.Forms.BackgroundProcessImageDelegate(Instance.FlipImage), null, true, false, false, "Flip Image", "Flipping image, please wait ...").ShowDialog(this);
        }

        /// <summary>
        /// Works like MirrorImage but calls Flip on the current rendering's bitmap; returns true
        /// whether or not Flip succeeds.
        /// </summary>
        public bool FlipImage(GeBitmap bitmap, object baseArguments)
        {
            if (!m_CurrentRendering.Bitmap.Flip())
                GeneralError();
            else
                UpdateBitmapResources(m_D3DDevice);

            return true;
        }

        private void m_MenuEditMonochrome_Click(object sender, EventArgs e)
        {
            // The colour management check runs first, and nothing opens unless CheckBitmapExposure
            // returns true.
            ColourManageCheck();

            if (CheckBitmapExposure())
            {
                // With Shift held, ImagePeriodStyle is constructed with true as its first argument
                // and never shown. Otherwise it is constructed with false and shown modally.
                if (ShiftPressed)
                {
                    new Forms.ImagePeriodStyle(true, m_CurrentRendering.Bitmap, m_CurrentRendering, m_CurrentRendering.m_RequiresExposure, true);
                    return;
                }
                else
                    new Forms.ImagePeriodStyle(false, m_CurrentRendering.Bitmap, m_CurrentRendering, m_CurrentRendering.m_RequiresExposure, true).ShowDialog(this);
            }
        }

        private void m_MenuHelpAbout_Click(object sender, EventArgs e)
        {
            // Any movie is paused while the modal About box is open and resumed afterwards; both
            // steps are skipped when nothing is loaded.
            if (m_CurrentRendering != null)
                m_CurrentRendering.PauseMovie();

            new About().ShowDialog(this);

            if (m_CurrentRendering != null)
                m_CurrentRendering.ResumeMovie();
        }

        private void m_MenuViewZoomIn_Click(object sender, EventArgs e)
        {
            // Zooming works only when no operation is running. It switches to free scale, so later
            // best-fit refits such as the one after snap rotation no longer apply, then zooms in
            // by one step.
            if (m_WindowOperation == WindowOperation.None)
            {
                m_ViewScale = ViewScaleType.Free;
                m_CurrentRendering.BoostZoom(m_D3DDevice, RenderingWindow(), m_ImageWindow, this.PersistentState().m_3DVisuals, 1.0f, false, true);
            }
        }

        private void m_MenuViewZoomOut_Click(object sender, EventArgs e)
        {
            if (m_WindowOperation == WindowOperation.None)
            {
                m_ViewScale = ViewScaleType.Free;
                // Same as zooming in, with a step of -1.
                m_CurrentRendering.BoostZoom(m_D3DDevice, RenderingWindow(), m_ImageWindow, this.PersistentState().m_3DVisuals, -1.0f, false, true);
            }
        }

        // Find the best fit zoom level for a rendering in the selected window

        public void CalculateBestFitScale(ImageRendering rendering, Control window)
        {
            // Fits the rotated image inside the client area while keeping its aspect ratio. An
            // image relatively taller than the window fills the window height; otherwise it fills
            // the width. Example: window 800x600 (ratio 1.33) and image 2000x1000 (ratio 2) fill
            // the width, so W is 800 and the scale is 800 / 2000 = 0.4.
            if (rendering != null)
                if (rendering.BitmapIsValid() || rendering.IsMovie())
                {
                    int W, H;

                    float WindowRatio = ((float)window.ClientSize.Width / (float)window.ClientSize.Height);
                    float ImageWidth = rendering.RotatedWidth();
                    float ImageHeight = rendering.RotatedHeight();
                    float ImageRatio = 1; // It'll be size to fit anyway if zero

                    // If either rotated dimension is zero the scale falls back to 1.
                    if (ImageWidth != 0 && ImageHeight != 0)
                    {
                        ImageRatio = (ImageWidth / ImageHeight);

                        if (ImageRatio < WindowRatio)
                        {
                            W = (int)(window.ClientSize.Height * ImageRatio);
                            H = (int)(window.ClientSize.Height);
                        }
                        else
                        {
                            H = (int)(window.ClientSize.Width / ImageRatio);
                            W = (int)(window.ClientSize.Width);
                        }

                        rendering.BestFitScale((float)W / (float)ImageWidth);
                    }
                    else
                        rendering.BestFitScale(1);
                }
        }

        /// <summary>
        /// The same fit as the Control overload, measured against an ImaginaWindow, with an added
        /// null check on the window.
        /// </summary>
        public void CalculateBestFitScale(ImageRendering rendering, ImaginaWindow imageWindow)
        {
            if (imageWindow != null)
                if (rendering != null)
                    if (rendering.BitmapIsValid() || rendering.IsMovie())
                    {
                        int W, H;

                        float WindowRatio = ((float)imageWindow.ClientSize.Width / (float)imageWindow.ClientSize.Height);
                        float ImageWidth = rendering.RotatedWidth();
                        float ImageHeight = rendering.RotatedHeight();
                        float ImageRatio = 1; // It'll be size to fit anyway if zero

                        if (ImageWidth != 0 && ImageHeight != 0)
                        {
                            ImageRatio = (ImageWidth / ImageHeight);

                            if (ImageRatio < WindowRatio)
                            {
                                W = (int)(imageWindow.ClientSize.Height * ImageRatio);
                                H = (int)(imageWindow.ClientSize.Height);
                            }
                            else
                            {
                                H = (int)(imageWindow.ClientSize.Width / ImageRatio);
                                W = (int)(imageWindow.ClientSize.Width);
                            }

                            rendering.BestFitScale((float)W / (float)ImageWidth);
                        }
                        else
                            rendering.BestFitScale(1);
                    }
        }

        private void CalculateBestFitScale(ImageRendering rendering)
        {
            // Measures against the main rendering window.
            CalculateBestFitScale(rendering, RenderingWindow());
        }

        private void m_MenuFileDelete_Click(object sender, EventArgs e)
        {
            // Collapses the start button menu before the confirmation box opens.
            m_StartButton.Expanded = false;

            if (MessageBox.Show("Are you sure that you want to send this image to the Recycle Bin?", "Question", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                // The current index is checked against the list, and only a file that still exists
                // is removed.
                if (m_CurrentImage < m_FileNames.Count)
                {
                    string FileName = (m_FileNames[m_CurrentImage] as string);

                    if (System.IO.File.Exists(FileName))
                    {
                        // Delete this file, and if it's just been deleted we'll use the next one instead

                        File.SetAttributes(FileName, File.GetAttributes(FileName) & ~(FileAttributes.ReadOnly));

                        // The read-only attribute is cleared first, then the file goes to the
                        // Recycle Bin.
                        RecycleBin.Delete(FileName);

                        // Remove invalid cache and thumbnails entries

                        ImageCache.Invalidate(FileName);
                        // Cache and thumbnail entries for the removed path are invalidated.
                        ImageThumbnails.Invalidate(FileName, true);

                        // Remove this file from the file list if it's still there

                        m_FileNames.RemoveAt(m_CurrentImage);

                        // Removing the last file in the list wraps the index back to the first.
                        if (m_CurrentImage >= m_FileNames.Count)
                            m_CurrentImage = 0;

                        // Update cache queue

                        ImageCache.NumImages(m_FileNames.Count);

                        // Remove from tagging if it was in there

                        if (IsTagged(m_FileName))
                            DoUntagImage(sender, e);

                        // Re-write LRU and show another image

                        PersistentState().RemoveLRUFile(FileName);
                        // The removed path is dropped from the recent-files list, the list is
                        // updated, and then LoadImage(1, false) shows another image.
                        UpdateLRUFiles();
                        LoadImage(1, false);
                    }
                }
            }
        }

        private void m_MenuViewPrevious_Click(object sender, EventArgs e)
        {
            // Steps back through the file list with both flags false.
            PrevImage(false, false);
        }

        private void m_MenuViewNext_Click(object sender, EventArgs e)
        {
            // Steps forward through the file list with both flags false.
            NextImage(false, false);
        }
    }

}
