/*
 * Drives the workspace's per-frame cycle: UpdateTiming advances clocks, physics, fades, layout,
 * movie playback and loading, and Render draws the resulting state through Direct3D.
 * Create3DResources must run with a live device first, because Render only draws once
 * m_MainVertices holds data and otherwise falls back to a plain GDI background fill. Fields that
 * UpdateTiming ramps each frame, such as m_DragAlpha, m_CheckerIntensity, m_UIIntensity and the
 * renderings' alpha, are read back by the render helpers. The memory helpers below share one
 * working-set ceiling of 750 MB and free resources in escalating steps, with a garbage collection
 * after each step so the next check sees its effect.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Diagnostics;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using DevComponents.DotNetBar;
using libimage.Managed;

namespace Alronor
{
  public sealed partial class ImaginaWorkspace : Office2007RibbonForm
  {
    #region Initialisation
    /// <summary>
    /// Builds the shared vertex buffers (128, 64, 8 and 256 vertices in three vertex formats) and
    /// loads the overlay textures with mip levels. With a null device nothing is created, and every
    /// field keeps its previous value.
    /// </summary>
    private void Create3DResources(Microsoft.DirectX.Direct3D.Device device)
    {
      if(device != null)
      {
        int vertexCount = 128;
        m_MainVertices = new VertexBufferArray(vertexCount, typeof(CustomVertex.TransformedColoredTextured), CustomVertex.TransformedColoredTextured.Format, 24, device);
        vertexCount = 64;
        m_MainVertices3D = new VertexBufferArray(vertexCount, typeof(CustomVertex.PositionColoredTextured), CustomVertex.PositionColoredTextured.Format, 4, device);
        vertexCount = 8;
        m_CroppingVertices = new VertexBufferArray(vertexCount, typeof(CustomVertex.TransformedColored), CustomVertex.TransformedColored.Format, 24, device);
        vertexCount = 256;
        m_QuadVertices = new VertexBufferArray(vertexCount, typeof(CustomVertex.TransformedColored), CustomVertex.TransformedColored.Format, 5, device);
        m_BlendTexture = ImageTexture.CreateTexture(Bitmap("Blend 02.tga"), device, MipMapMode.WithMipLevels, null, false);
        m_ThumbnailTexture = ImageTexture.CreateTexture(Bitmap("thumbnail matte.tga"), device, MipMapMode.WithMipLevels, null, false);
        m_ShadowTexture = ImageTexture.CreateTexture(Bitmap("shadow.tga"), device, MipMapMode.WithMipLevels, null, false);
        m_AcceptTexture = ImageTexture.CreateTexture(Bitmap("accept.tga"), device, MipMapMode.WithMipLevels, null, false);
        m_ArrowTexture = ImageTexture.CreateTexture(Bitmap("white arrow 2.tga"), device, MipMapMode.WithMipLevels, null, false);
        m_LogoTexture = ImageTexture.CreateTexture(Bitmap("imagina.tga"), device, MipMapMode.WithMipLevels, null, false);
      }
    }
    #endregion

    #region Per-frame processing
    /// <summary>
    /// Called once per frame. It measures the last frame, advances the animation state and, while
    /// the pixel readout is active, owns the status text.
    /// </summary>
    private void UpdateTiming()
    {
      m_GarbageCollected = false;
      m_Timer.Stop();
      // The timer is stopped, read, then restarted by ResetTimer, so each reading covers exactly
      // one call-to-call interval.
      m_FrameTime = m_Timer.Duration;
      // The frame time is clamped to [0.0001, 0.1] seconds, so a 0.5 s stall is treated as 0.1 s
      // and fades and physics never jump far in one step.
      m_FrameTime = Math.Max(0.0001, m_FrameTime);
      m_FrameTime = Math.Min(0.1, m_FrameTime);
      m_FrameCount++;
      ResetTimer();

      // Without a device only the frame count advances. Elapsed time, physics and every animation
      // below stay frozen.
      if(D3DDevice() == null) return;
      m_ElapsedTime += m_FrameTime;

      // Physics runs 1.5 times faster than wall-clock time.
      PhysicsWorld().Update((float)m_FrameTime * 1.5f);

      // During a slide show the slide show drives its own timing, and all the editor-side updates
      // in the else branch are skipped.
      if(m_SlideShow != null)
      {
        m_SlideShow.UpdateTiming();
      }
      else
      {
        {
          bool pasteValid = false;
          // Paste is allowed only when the clipboard holds an image (or Copy's PNG copy) and the
          // current image has a valid bitmap. The button is written only when its state changes.
          if(m_CurrentRendering != null && m_CurrentRendering.BitmapIsValid() && (Clipboard.ContainsImage() || Clipboard.ContainsData("PNG"))) pasteValid = true;
          // UpdateWindows does real work only while initialising (see its guard), so calling it
          // every frame is cheap.
          if(m_ButtonPaste.Enabled != pasteValid)
          {
            m_ButtonPaste.Enabled = pasteValid;
          }
        }

        // Update windows for mouse position highlights
        m_PropertiesWindow.UpdateTiming((float)m_FrameTime, new System.Drawing.Point(m_MouseCoordsX, m_MouseCoordsY));
        m_ZoomNavigatorWindow.UpdateTiming((float)m_FrameTime, new System.Drawing.Point(m_MouseCoordsX, m_MouseCoordsY));
        m_ThumbnailsWindow.UpdateTiming((float)m_FrameTime, new System.Drawing.Point(m_MouseCoordsX, m_MouseCoordsY));

        UpdateSplit();

        UpdateWindows(false);

        // At 2 per second, a rendering fades fully in or out in about 0.5 s. For example, a 0.016
        // s frame moves alpha by 0.032.
        float fadeRate = (float)m_FrameTime * 2.0f;
        if(m_CurrentRendering != null)
        {
          // The image cache gets higher priority only while the UI is idle, so background loading
          // yields to user interaction.
          if(IsIdle(false)) 
          {
            ImageCache.ElevatePriority();
          }
          else
          {
            ImageCache.LowerPriority();
          }
          // A rendering still waiting for textures is stepped here. The frame on which it reaches
          // Loaded finishes the switch to it, and ordinary timing updates start on the next frame.
          if(m_CurrentRendering.LoadState == ImageRendering.LoadingState.WaitingForTextures)
          {
            m_CurrentRendering.UpdateTextures(m_D3DDevice, m_FrameTime, PersistentState().m_3DVisuals, false);
            if(m_CurrentRendering.LoadState == ImageRendering.LoadingState.Loaded)
            {
              FinishNewCurrentRendering();
            }
          }
          else if(m_CurrentRendering.LoadState == ImageRendering.LoadingState.Loaded)
          {
            m_CurrentRendering.UpdateTiming(m_FrameTime, fadeRate, m_D3DDevice, RenderingWindow(), m_ImageWindow, PersistentState().m_3DVisuals, false);
          }
        }
        if(m_PreviousRendering != null)
        {
          // The outgoing rendering fades with a negative rate. Once its alpha reaches zero it is
          // disposed, and only then is the next image load attempted.
          if(m_PreviousRendering.BitmapIsValid() || m_PreviousRendering.IsMovie())
          {
            m_PreviousRendering.UpdateTiming(m_FrameTime, -fadeRate, m_D3DDevice, RenderingWindow(), m_ImageWindow, PersistentState().m_3DVisuals, false);
            if(m_PreviousRendering.m_Alpha <= 0.0f)
            {
              m_PreviousRendering.Dispose();
              m_PreviousRendering = null;
              AttemptLoadNextImage();
            }
          }
        }

        m_PropertiesWindow.FadeDirection = m_Diagnostics && SecretPressed ? 1 : -1;
        // The navigation timer counts down and stops at zero. Thumbnails stay faded in while it is
        // positive or while a thumbnail is selected, unless thumbnails are switched off.
        m_ThumbnailsNavTimer -=  (float)m_FrameTime;
        m_ThumbnailsNavTimer = Math.Max (m_ThumbnailsNavTimer, 0.0f);
        m_ThumbnailsWindow.FadeDownScale = 1.0f;
        if(m_MenuViewThumbnailsAlways.Checked)
        {
          m_ThumbnailsWindow.Transparency = 1.0f;
          m_ThumbnailsWindow.FadeDirection = 1;
        }
        else
        {
          m_ThumbnailsWindow.FadeDirection = (!m_MenuViewThumbnailsOff.Checked && m_ThumbnailsNavTimer > 0.0f) || m_ImageThumbnails.SelectedThumbnail() != null ? 1 : -1;
        }
        UpdateThumbnails();

        // To get the smooth animation accurately working we need to run the update at least once for each physics update
        {
          // The easing steps once per physics interval and always at least once. With frameTime
          // 0.05 and m_PhysicsTime 0.01 the loop runs 5 times (remainders 0.04, 0.03, 0.02, 0.01,
          // 0.00), so the smoothing speed follows time rather than frame rate.
          double frameTime = m_FrameTime;
          do
          {
            // Each step decays the thumbnail offset by 1% and moves m_PropertiesSize 1% of the way
            // towards m_PropertiesSizeTo.
            m_ThumbnailOffset *= 0.99f;
            m_PropertiesSize = 0.99f * m_PropertiesSize + 0.01f * m_PropertiesSizeTo;
            frameTime -= Instance.m_PhysicsTime;
          }while(frameTime > Instance.m_PhysicsTime * 0.5);
        }

        // Pulses between (int)(0.8*255)=204 and 255, with a period of 2*pi/7, about 0.9 s.
        m_UIIntensity = (int)((0.9f + System.Math.Sin(m_ElapsedTime * 7.0) * 0.1f) * 255);

        // The drag overlay ramps at 8 per second, so 0 to 1 takes 0.125 s. It rises only while
        // dragging an image that does not fit fully in the window, and falls otherwise.
        if(m_WindowOperation == WindowOperation.Dragging)
        {
          if(m_CurrentRendering != null && m_CurrentRendering.FullyVisible(RenderingWindow(), m_ImageWindow))
          {
            m_DragAlpha -= (float)m_FrameTime * 8.0f;
            if(m_DragAlpha < 0.0f) m_DragAlpha = 0.0f;
          }
          else
          {
            m_DragAlpha += (float)m_FrameTime * 8.0f;
            if(m_DragAlpha > 1.0f) m_DragAlpha = 1.0f;
          }
        }
        else
        {
          m_DragAlpha -= (float)m_FrameTime * 8.0f;
          if(m_DragAlpha < 0.0f) m_DragAlpha = 0.0f;
        }  

        if(m_WindowOperation == WindowOperation.FreeRotating)
        {
          m_CheckerIntensity += (float)m_FrameTime * 8.0f;
          if(m_CheckerIntensity > 1.0f) m_CheckerIntensity = 1.0f;
        }
        else
        {
          m_CheckerIntensity -= (float)m_FrameTime * 8.0f;
          if(m_CheckerIntensity < 0.0f) m_CheckerIntensity = 0.0f;
        }  

        // Placed after the ramp so that a hidden zoom navigator overrides whatever the ramp
        // produced this frame.
        if(!m_ViewZoomNavigator.Checked)
        {
          m_DragAlpha = 0.0f;
        }

        // Both loaders are polled every frame, so loading advances one step per call.
        LoadCurrentRendering(false, false);
        LoadNextRendering();

        if(m_CurrentRendering != null && m_CurrentRendering.IsMovie())
        {
          TimeSpan pos = m_CurrentRendering.m_MovingImage.PlayPosition();
          TimeSpan duration = m_CurrentRendering.m_MovingImage.PlayDuration();
          int percent = 0;
          // Zero-length media leaves the percentage at 0 instead of dividing by zero. For example,
          // 30 s into a 120 s clip gives 25.
          if(duration.Ticks > 0)
          {
            percent = (int)(((float)(pos.Ticks) / (float)(duration.Ticks)) * 100.0f);
          }

          // Progress and the position/duration status appear only once playback has moved past the
          // start.
          if(pos.Ticks > 0)
          {
            string posString = String.Format("{0:00}:{1:00}:{2:00}", pos.Hours, pos.Minutes, pos.Seconds);
            string durationString = String.Format("{0:00}:{1:00}:{2:00}", duration.Hours, duration.Minutes, duration.Seconds);
            // Set the graph control's value based on the current position 
            // and duration.
            m_StatusBarProgress.Visible = true;
            m_StatusBarProgress.Value = percent;
            StatusText("Streaming " + FileNameOnly(m_FileName) + " - " + posString + " / " + durationString + "   ");
          }

          // A finished movie advances in the current navigation direction and wraps at both ends:
          // -1 becomes the last index and Count becomes 0. File names are refreshed first so that
          // the wrap uses the current list length.
          if(m_CurrentRendering.m_MovingImage.Finished())
          {
            if(ProjectLocationChanged())
            {
              UpdateFileNames();
            }
            m_CurrentImage += m_NavigationDirection;
            if(m_CurrentImage < 0)
            {
              m_CurrentImage = m_FileNames.Count - 1;
            }
            else if(m_CurrentImage >= m_FileNames.Count)
            {
              m_CurrentImage = 0;
            }
            LoadImage(m_NavigationDirection);
          }
        }
        else
        {
          m_StatusBarProgress.Visible = false;
        }
      }

      // While animating, the screen is redrawn. Otherwise a count of quiet frames climbs and is
      // capped at m_StopAnimatingFrames.
      if(IsAnimating())
      {
        UpdateScreen();
      }
      else
      {
        m_StoppedAnimatingFrames++;
        m_StoppedAnimatingFrames = Math.Min(m_StoppedAnimatingFrames, m_StopAnimatingFrames);
      }

      // The thumbnail thread runs only when the UI is idle and the current image is fully loaded,
      // so it never competes with image loading or interaction.
      if(IsIdle(false) && m_CurrentRendering != null && m_CurrentRendering.LoadState == ImageRendering.LoadingState.Loaded)
      {
        ImageThumbnails.ResumeThread();
      }
      else
      {
        ImageThumbnails.SuspendThread();
      }

      // Show the pixel under the mouse when shift and control are held down
      if(ShiftPressed && ControlPressed && !PersistentState().m_3DVisuals && m_WindowOperation == WindowOperation.None && m_CurrentRendering != null && !m_CurrentRendering.IsMovie())
      {
        if(m_CurrentRendering.MouseIn(m_D3DDevice, RenderingWindow(), m_ImageWindow, PersistentState().m_3DVisuals, 0))
        {
          Vector2 mousePosition = m_CurrentRendering.MouseBitmapPosition(m_ImageWindow, true);
          // Floor rather than a cast, so a position of -0.5 becomes -1 and is rejected instead of
          // truncating to pixel 0.
          int pixelX = (int)Math.Floor(mousePosition.X);
          int pixelY = (int)Math.Floor(mousePosition.Y);
          if(pixelX >= 0 && pixelY >= 0 && pixelX < m_CurrentRendering.Bitmap.Width && pixelY < m_CurrentRendering.Bitmap.Height)
          {
            GeRGBAHDR pixel = m_CurrentRendering.Bitmap.PixelHDR(pixelX, pixelY);
            GeRGBAHDR white = new GeRGBAHDR(1.0f, 1.0f, 1.0f, 1.0f);
            // Brightness is divided by white's brightness, so pure white reads 1.000.
            float whiteBrightness = white.Brightness();
            StatusText("X: " + pixelX + ", Y: " + pixelY + ", Red: " + pixel.Red().ToString("N3") + ", Green: " + pixel.Green().ToString("N3") + ", Blue: " + pixel.Blue().ToString("N3") + ", Alpha: " + pixel.Alpha().ToString("N3") + ", Brightness: " + (pixel.Brightness() / whiteBrightness).ToString("N3"));
            // The early returns keep the pixel text from being cleared again at the end of the
            // method. The status is cleared only when the mouse is outside the bitmap or outside
            // the image.
            return;
          }
          StatusText("");
          return;
        }
        StatusText("");
      }
    }
    
    /// <summary>
    /// With a visible window and device, invalidating the rendering window schedules a repaint.
    /// Otherwise an active slide show is drawn immediately.
    /// </summary>
    public void ProvokeRender()
    {
      if(Visible && m_D3DDevice != null && RenderingWindow() != null)
      {
        RenderingWindow().Invalidate();
      }
      else if(m_SlideShow != null)
      {
        m_SlideShow.Render();
      }
    }
    
    /// <summary>
    /// Draws one frame. renderCurrentRendering false leaves out the current image (and its
    /// reflection and shadow) but still draws everything else.
    /// </summary>
    public void Render(bool renderCurrentRendering)
    {
      // Drawing is allowed while hidden only during the early initialisation stages
      // (m_Initialising below 2).
      if((Visible || m_Initialising < 2) && !m_StopVSCrashing)
      {
        if(m_MainVertices.IsEmpty == false && m_D3DDevice != null)
        {
          int arbitraryCode = 0;
          // A lost device is reset with the stored presentation parameters and checked again. A
          // failed reset is treated as still needing a reset, so the frame is skipped and the
          // reset is retried on the next call.
          bool okToReset = m_D3DDevice.CheckCooperativeLevel(out arbitraryCode);
          if(!okToReset && (arbitraryCode == unchecked((int)0x88760869))) // D3DERR_DEVICENOTRESET
          {
            try
            {
              m_D3DDevice.Reset(new PresentParameters[1] {m_PresentParams});
              okToReset = m_D3DDevice.CheckCooperativeLevel(out arbitraryCode);
            }
            catch
            {
              okToReset = false;
              arbitraryCode = unchecked((int)0x88760869); // D3DERR_DEVICENOTRESET
            }
          }

          // m_D3DDeviceValid is true only for frames where the device reported a usable state with
          // code 0.
          m_D3DDeviceValid = false;
          if(okToReset && (arbitraryCode == 0))
          {
            m_D3DDeviceValid = true;

            try
            {
              m_D3DDevice.Clear(ClearFlags.Target, Preferences().m_BackgroundColour, 1.0f, 0);
              // Both renderings are clamped to the window before the scene begins, so drawing uses
              // positions already kept inside the view.
              if(m_PreviousRendering != null) m_PreviousRendering.ClampToWindow(m_D3DDevice, RenderingWindow(), m_ImageWindow);
              if(m_CurrentRendering != null) m_CurrentRendering.ClampToWindow(m_D3DDevice, RenderingWindow(), m_ImageWindow);

              bool renderedCorrectly = true;

              m_D3DDevice.BeginScene();
              m_D3DDevice.RenderState.CullMode = Cull.None;

              m_ImageWindow.RenderPanel(true);
              if(PersistentState().m_3DVisuals)
              {
                m_D3DDevice.Transform.World = Matrix.Identity;
                // The camera sits at (0, -1, 0.2) scaled by m_3DScale, looking at a point just
                // above the origin, with -Z as up. The field of view is pi/7 (about 25.7 degrees),
                // and the aspect comes from the image window's client size.
                Vector3 from = new Vector3(0.0f, -1.0f, 0.2f);
                from *= m_3DScale;
                m_D3DDevice.Transform.View = Matrix.LookAtLH(from, new Vector3(0.0f, 0.0f, 0.015f), new Vector3(0.0f, 0.0f, -1.0f));
                m_D3DDevice.Transform.Projection = Matrix.PerspectiveFovLH((float)(Math.PI / 7.0), (float)(m_ImageWindow.ClientSize.Width) / (float)(m_ImageWindow.ClientSize.Height), 0.01f, 100.0f);
                
                RenderTable(m_Table, m_D3DDevice, m_MainVertices3D, RenderingWindow(), m_ImageWindow);
                // When the undo preview is on, the undo rendering takes the place of the current
                // rendering. Reflections are drawn first, then shadows, then the images, so the
                // images end up on top.
                if(m_ShowUndo && m_UndoRedo.HasUndo())
                {
                  if(m_CurrentRendering != null && m_CurrentRendering.BitmapIsValid())
                  {
                    // Pan and zoom are copied from the current rendering only when the undo bitmap
                    // has the same dimensions, so an undo of a resize is not forced into the new
                    // layout.
                    if(m_UndoRedo.LastUndoBitmap(m_ShowUndoIndex).Width == m_CurrentRendering.Bitmap.Width && m_UndoRedo.LastUndoBitmap(m_ShowUndoIndex).Height == m_CurrentRendering.Bitmap.Height)
                    {
                      m_UndoRedo.LastUndoRendering(m_ShowUndoIndex).InheritAppearance(m_CurrentRendering, true);
                    }
                  }
                  RenderRenderingReflection(m_PreviousRendering, m_D3DDevice, m_MainVertices3D, RenderingWindow(), m_ImageWindow);
                  RenderRenderingReflection(m_UndoRedo.LastUndoRendering(m_ShowUndoIndex), m_D3DDevice, m_MainVertices3D, RenderingWindow(), m_ImageWindow);
                  RenderRenderingShadow(m_PreviousRendering, m_D3DDevice, m_MainVertices3D, RenderingWindow(), m_ImageWindow, m_ShadowTexture);
                  RenderRenderingShadow(m_UndoRedo.LastUndoRendering(m_ShowUndoIndex), m_D3DDevice, m_MainVertices3D, RenderingWindow(), m_ImageWindow, m_ShadowTexture);
                  // renderedCorrectly accumulates with &=, so a single failed draw is enough to
                  // trigger the error status after the scene ends.
                  renderedCorrectly &= RenderRendering3D(m_PreviousRendering, m_D3DDevice, m_MainVertices3D, RenderingWindow(), m_ImageWindow, true);
                  renderedCorrectly &= RenderRendering3D(m_UndoRedo.LastUndoRendering(m_ShowUndoIndex), m_D3DDevice, m_MainVertices3D, RenderingWindow(), m_ImageWindow, true);
                }
                else
                {
                  RenderRenderingReflection(m_PreviousRendering, m_D3DDevice, m_MainVertices3D, RenderingWindow(), m_ImageWindow);
                  if(renderCurrentRendering) RenderRenderingReflection(m_CurrentRendering, m_D3DDevice, m_MainVertices3D, RenderingWindow(), m_ImageWindow);
                  RenderRenderingShadow(m_PreviousRendering, m_D3DDevice, m_MainVertices3D, RenderingWindow(), m_ImageWindow, m_ShadowTexture);
                  if(renderCurrentRendering) RenderRenderingShadow(m_CurrentRendering, m_D3DDevice, m_MainVertices3D, RenderingWindow(), m_ImageWindow, m_ShadowTexture);
                  renderedCorrectly &= RenderRendering3D(m_PreviousRendering, m_D3DDevice, m_MainVertices3D, RenderingWindow(), m_ImageWindow, true);
                  if(renderCurrentRendering) renderedCorrectly &= RenderRendering3D(m_CurrentRendering, m_D3DDevice, m_MainVertices3D, RenderingWindow(), m_ImageWindow, true);
                }
                if(IsTagged(m_FileName)) RenderTag();
              }
              else
              {
                // In the 2D path the logo is drawn first, then the outgoing image, then the undo
                // or current image, with the crop, horizon, checkerboard, tag and zoom navigator
                // overlays after them.
                RenderLogo();
                renderedCorrectly &= RenderRendering(m_PreviousRendering, m_D3DDevice, RenderingWindow(), m_ImageWindow, m_BlendTexture);
                if(m_ShowUndo && m_UndoRedo.HasUndo())
                {
                  if(m_CurrentRendering != null && m_CurrentRendering.BitmapIsValid())
                  {
                    if(m_UndoRedo.LastUndoBitmap(m_ShowUndoIndex).Width == m_CurrentRendering.Bitmap.Width && m_UndoRedo.LastUndoBitmap(m_ShowUndoIndex).Height == m_CurrentRendering.Bitmap.Height)
                    {
                      m_UndoRedo.LastUndoRendering(m_ShowUndoIndex).InheritAppearance(m_CurrentRendering, true);
                    }
                  }
                  renderedCorrectly &= RenderRendering(m_UndoRedo.LastUndoRendering(m_ShowUndoIndex), m_D3DDevice, RenderingWindow(), m_ImageWindow, m_BlendTexture);
                }
                else if(renderCurrentRendering)
                {
                  renderedCorrectly &= RenderRendering(m_CurrentRendering, m_D3DDevice, RenderingWindow(), m_ImageWindow, m_BlendTexture);
                }
                RenderCropping(m_ImageWindow);
                RenderHorizon();
                RenderCheckerboard();
                if(IsTagged(m_FileName)) RenderTag();
                RenderZoomNavigator();
              }
              // Properties and thumbnails are drawn after the viewport is restored, so they cover
              // the whole rendering window and sit above the image.
              m_ImageWindow.RestoreViewport();
              if(m_PostInitialised)
              {
                RenderProperties();
              }
              RenderThumbnails(false);
              try
              {
                // Direct3D exceptions from EndScene and Present are ignored for this frame. Any
                // other exception inside the scene goes to FatalError.
                m_D3DDevice.EndScene();
              }
              catch(Microsoft.DirectX.Direct3D.Direct3DXException){}
              if(!renderedCorrectly)
              {
                GeneralErrorStatus();
              }
              try
              {
                m_D3DDevice.Present();
              }
              catch(Microsoft.DirectX.Direct3D.Direct3DXException){}
              catch(Microsoft.DirectX.Direct3D.DeviceLostException){}
            }
            catch(Exception exception)
            {
              FatalError(exception);
            }
          }
          // The zoom text is kept as it was while a zoom is still animating. It is replaced only
          // once Scale is within 0.001 of ScaleTo, for example 1.5 shows "Zoom: 150%". The 3D view
          // shows "Zoom: ...".
          string statusBarZoomText = m_StatusBarZoom.Text;
          if(PersistentState().m_3DVisuals)
          {
            statusBarZoomText = "Zoom: ...";
          }
          else if(m_CurrentRendering != null && m_CurrentRendering.LoadState == ImageRendering.LoadingState.Loaded && System.Math.Abs(m_CurrentRendering.Scale() - m_CurrentRendering.ScaleTo()) < 0.001f)
          {
            float scalePercent = m_CurrentRendering.Scale() * 100;
            statusBarZoomText = String.Format("Zoom: {0}%", scalePercent.ToString("0."));
          }
          // The text is assigned only when it changes, which avoids resetting the status bar every
          // frame.
          if(!m_StatusBarZoom.Text.Equals(statusBarZoomText)) m_StatusBarZoom.Text = statusBarZoomText;
        }
        else
        {
          // Without vertex buffers or a device, the rendering window is just filled with the
          // background colour through GDI.
          Graphics graphics = System.Drawing.Graphics.FromHwnd(RenderingWindow().Handle);
          SolidBrush backgroundBrush = new SolidBrush(Preferences().m_BackgroundColour);
          Rectangle rect = RenderingWindow().ClientRectangle;
          graphics.FillRectangle(backgroundBrush, rect); 
        }
      }
    }
    #endregion

    /// <summary>
    /// Each of these three checks is true when the working set is below its limit, so true means
    /// the process is using less memory than the limit.
    /// </summary>
    public static bool LotsOfMemory()
    {
      return Process.GetCurrentProcess().WorkingSet64 < 524288000; // 500 MB
    }

    public static bool GoodAmountOfMemory()
    {
      return Process.GetCurrentProcess().WorkingSet64 < 655360000; // 625 MB
    }

    public static bool SomeMemory()
    {
      return Process.GetCurrentProcess().WorkingSet64 < 786432000; // 750 MB
    }

    public void ReclaimMemory()
    {
      ReclaimMemory(false);
    }

    /// <summary>
    /// Frees memory in escalating steps before an image comparison: first a light collection, then
    /// cached images if the working set is still at or above 750 MB, then the current rendering's
    /// segments if it is still above.
    /// </summary>
    private void ReleaseCurrentRenderingSegments()
    {
      GarbageCollect(false);
      if(!SomeMemory())
      {
        StatusText("Releasing memory for image comparison ...");

        m_ImageCache.ReclaimMemory();
        GarbageCollect(true);
      }
      if(!SomeMemory() && m_CurrentRendering != null)
      {
        m_CurrentRendering.DisposeSegments();
        GarbageCollect(true);
      }
      StatusText("");
    }

    /// <summary>
    /// Drops the segments of the shown undo rendering only when an undo exists and the working set
    /// is at or above 750 MB.
    /// </summary>
    private void ReleaseLastUndoRenderingSegments()
    {
      GarbageCollect(false);
      if(!SomeMemory() && m_UndoRedo.HasUndo())
      {
        m_UndoRedo.LastUndoRendering(m_ShowUndoIndex).DisposeSegments();
        GarbageCollect(true);
      }
    }

    /// <summary>
    /// Trims the texture and both vertex-buffer allocators.
    /// </summary>
    public void ShrinkAllocators()
    {
      TextureAllocator.ReclaimMemory();
      Vb2DAllocator.ReclaimMemory();
      Vb3DAllocator.ReclaimMemory();
    }

    /// <summary>
    /// Each step runs only while the working set is still at or above 750 MB. While editing, the
    /// outgoing rendering is dropped first and undo history last, so undo is the last thing given
    /// up. Otherwise undo history goes first and the outgoing rendering last.
    /// </summary>
    public void ReclaimMemory(bool editing)
    {
      GarbageCollect(true);

      if(editing)
      {
        if(!SomeMemory() && m_PreviousRendering != null)
        {
          m_PreviousRendering.Dispose();
          m_PreviousRendering = null;
          GarbageCollect(true);
        }

        if(!SomeMemory())
        {
          ShrinkAllocators();
          GarbageCollect(true);
        }

        if(!SomeMemory())
        {
          m_ImageCache.ReclaimMemory();
          GarbageCollect(true);
        }

        if(!SomeMemory())
        {
          m_UndoRedo.ReclaimMemory();
          GarbageCollect(true);
          return;
        }
      }
      else
      {
        if(!SomeMemory())
        {
          m_UndoRedo.ReclaimMemory();
          GarbageCollect(true);
        }

        if(!SomeMemory())
        {
          ShrinkAllocators();
          GarbageCollect(true);
        }

        if(!SomeMemory())
        {
          m_ImageCache.ReclaimMemory();
          GarbageCollect(true);
        }

        if(!SomeMemory() && m_PreviousRendering != null)
        {
          m_PreviousRendering.Dispose();
          m_PreviousRendering = null;
          GarbageCollect(true);
        }
      }
    }

    public static void SomethingBadHappened()
    {
    }

    /// <summary>
    /// The cursor is reset first so that a wait cursor is not left showing over the modal message
    /// box.
    /// </summary>
    public static void GeneralError()
    {
      Cursor.Current = Cursors.Default;
      System.Windows.Forms.MessageBox.Show("A general error has occurred during this operation." + "\r\n" + "\r\n" + "This is normally due to insufficient memory and probably because you are currently working on a very, very large image." + "\r\n" + "\r\n" + "Please exit the program and try again, or reduce the size of the image that you are working on if that fails.", "Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Stop);
    }

    public void GeneralErrorStatus()
    {
      StatusText("An error occurred rendering image, this is normally due to insufficient memory, please exit the program and try again");
    }

    /// <summary>
    /// Only the first fatal error sets the message. Later calls leave it unchanged.
    /// </summary>
    public void FatalError(Exception exception)
    {
      if(m_FatalError == null)
      {
        m_FatalError = "A fatal error within " + ProductName + " has just occurred." + "\r\n" + "\r\n" + "The program will now exit.";
      }
    }

    /// <summary>
    /// Lays out the image and thumbnail windows. This runs only on the initial call or while
    /// initialising, so the per-frame call from UpdateTiming otherwise does nothing.
    /// </summary>
    private void UpdateWindows(bool initial)
    {
      if(initial || m_Initialising > 0)
      {
        Size sizeBefore = m_ImageWindow.Size;
        // With always-visible thumbnails the strip becomes a top-level window at full opacity with
        // the image window's border. Otherwise it is a child overlay of the image window with a
        // border of 10.
        if(m_MenuViewThumbnailsAlways.Checked)
        {
          m_ThumbnailsWindow.FullTransparency = 1.0f;
          m_ThumbnailsWindow.Parent = null;
          m_ThumbnailsWindow.WindowBorder = m_ImageWindow.WindowBorder;
        }
        else
        {
          m_ThumbnailsWindow.FullTransparency = m_ThumbnailsWindow.DefaultFullTransparency;
          m_ThumbnailsWindow.Parent = m_ImageWindow;
          m_ThumbnailsWindow.WindowBorder = 10;
        }
        if(initial)
        {
          m_ThumbnailsWindow.Dock();
        }
        if(m_ThumbnailsWindow.Parent == null)
        {
          m_ThumbnailsWindow.ValidateLocationSize();
        }

        // The image window first fills the rendering window minus the border on each side. It is
        // then shrunk by the docked strip plus a 5 px gap. For example, with a 1000x800 window and
        // border 8 the window is 984x784 at (8,8). A 100 px strip docked at top y=8 moves it to
        // y=113 and reduces its height to 679.
        m_ImageWindow.Location = new System.Drawing.Point(m_ImageWindow.WindowBorder, m_ImageWindow.WindowBorder);
        m_ImageWindow.Size = new System.Drawing.Size(RenderingWindow().Width - m_ImageWindow.WindowBorder * 2, RenderingWindow().Height - m_ImageWindow.WindowBorder * 2);

        if(m_MenuViewThumbnailsAlways.Checked)
        {
          if(m_ThumbnailsWindow.HorizontalStrip)
          {
            if(m_ThumbnailsWindow.DockedTop)
            {
              m_ImageWindow.Location = new System.Drawing.Point(m_ImageWindow.WindowBorder, m_ThumbnailsWindow.Location.Y + m_ThumbnailsWindow.Size.Height + 5);
              m_ImageWindow.Size = new System.Drawing.Size(m_ImageWindow.Size.Width, m_ImageWindow.Size.Height - (m_ThumbnailsWindow.Size.Height + 5));
            }
            else if(m_ThumbnailsWindow.DockedBottom)
            {
              m_ImageWindow.Location = new System.Drawing.Point(m_ImageWindow.WindowBorder, m_ImageWindow.WindowBorder);
              // When the strip is docked at the bottom, the height runs from the border down to 5
              // px above the strip's top edge.
              m_ImageWindow.Size = new System.Drawing.Size(m_ImageWindow.Size.Width, m_ThumbnailsWindow.Location.Y - 5 - m_ImageWindow.Location.Y);
            }
          }
          else
          {
            if(m_ThumbnailsWindow.DockedLeft)
            {
              m_ImageWindow.Location = new System.Drawing.Point(m_ThumbnailsWindow.Location.X + m_ThumbnailsWindow.Size.Width + 5, m_ImageWindow.WindowBorder);
              m_ImageWindow.Size = new System.Drawing.Size(m_ImageWindow.Size.Width - (m_ThumbnailsWindow.Size.Width + 5), m_ImageWindow.Size.Height);
            }
            else if(m_ThumbnailsWindow.DockedRight)
            {
              m_ImageWindow.Location = new System.Drawing.Point(m_ImageWindow.WindowBorder, m_ImageWindow.WindowBorder);
              m_ImageWindow.Size = new System.Drawing.Size(m_ThumbnailsWindow.Location.X - 5 - m_ImageWindow.Location.X, m_ImageWindow.Size.Height);
            }
          }
        }
        if(m_Initialising > 1)
        {
          if(m_ThumbnailsWindow.Parent != null)
          {
            m_ThumbnailsWindow.ValidateLocationSize();
          }
        }

        // Only a real size change recomputes best-fit scales and resets zoom, so repeated calls
        // with the same size leave the user's zoom untouched.
        if(sizeBefore != m_ImageWindow.Size)
        {
          CalculateBestFitScale(m_CurrentRendering, m_ImageWindow);
          CalculateBestFitScale(m_PreviousRendering, m_ImageWindow);
          ResetRenderingZoom(true);
        }
      }
    }
  }
}
