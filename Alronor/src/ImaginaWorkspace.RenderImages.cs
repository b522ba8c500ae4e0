/*
 * Draws image renderings and their overlays with Direct3D for the workspace form. RenderRendering
 * draws a rendering as a grid of textured segments, picks a single, blended or thumbnail
 * texture-stage setup and sampler filters, and restores default sampler and blend state afterward.
 * RenderPlane and RenderPlane3D each draw one alpha-blended quad from the shared
 * VertexBufferArray; the shadow and reflection methods work out a position, size and orientation
 * and pass them to these. RenderTable moves one rendering around and draws it through
 * RenderRendering3D to tile it across rows, then puts it back. RenderProperties builds a text
 * diagnostics panel and draws it.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Diagnostics;
using System.Windows.Forms;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using DirectShowLib;
using DevComponents.DotNetBar;
using BrasaBex;
using libimage;
using System.Linq;

namespace Alronor
{
	public sealed partial class ImaginaWorkspace : Office2007RibbonForm
	{
    /// <summary>
    /// Draws the diagnostics text panel. Nothing is drawn unless diagnostics are on, SecretPressed
    /// holds and the body font exists.
    /// </summary>
    private void RenderProperties()
    {
      string sFile = "";
      int xMargin = 15, yMargin = 14, minWidth = 250;
      bool bDetails = false;
      Rectangle fileRect = new Rectangle(0, 0, 0, 0);
      if (m_Diagnostics && SecretPressed && m_BodyFont != null)
      {
        sFile = "Frame: " + m_FrameCount + ", " + m_FrameTime + "\r\n";
        sFile += "Animating: " + (IsAnimating() ? ("yes (" + m_AnimationReason + ")") : "no") + "\r\n";
        // The working set is shifted right by 20 to give megabytes, so 157286400 bytes shows as
        // 150. The asterisk marks that m_GarbageCollected is set.
        sFile += "Memory: " + (Process.GetCurrentProcess().WorkingSet64 >> 20) + " Mb " + (m_GarbageCollected ? "*" : "") + "\r\n";
        // Each figure is the allocator's Used plus Free count added together.
        sFile += "Used: text " + (TextureAllocator.Used + TextureAllocator.Free) + " vb2d " + (Vb2DAllocator.Used + Vb2DAllocator.Free) + " vb3d " + (Vb3DAllocator.Used + Vb3DAllocator.Free) + "\r\n";
        if (m_PreviousRendering != null)
          sFile += "Previous rendering: " + m_PreviousRendering.LoadStateText() + "; " + m_PreviousRendering.Diagnostics() + "\r\n";
        else
          sFile += "Previous rendering: null\r\n";
        if (m_CurrentRendering != null)
          sFile += "Current rendering: " + m_CurrentRendering.LoadStateText() + "; " + m_CurrentRendering.Diagnostics() + "\r\n";
        else
          sFile += "Current rendering: null\r\n";
        if (m_NextRendering != null)
          sFile += "Next rendering: " + m_NextRendering.LoadStateText() + "; " + m_NextRendering.Diagnostics() + "\r\n";
        else
          sFile += "Next rendering: null\r\n";
        sFile += "\r\n";
        sFile += m_UndoRedo.Diagnostics();

        sFile += "\r\n";
        sFile += m_ImageCache.Diagnostics();

        sFile += "\r\n";
        sFile += m_ImageThumbnails.Diagnostics();
        // With NoClip, MeasureString returns the full extent of the multi-line text, and that
        // extent sizes the panel below.
        m_FilePropertiesRectangle = m_BodyFont.MeasureString(null, sFile, DrawTextFormat.NoClip, Color.Black);
        bDetails = true;
        // Packs the panel transparency into the alpha byte over the foreground colour's RGB. A
        // transparency of 0.5 gives 127 << 24, combined with the low 24 bits of the preference
        // colour.
        int colour = ((int)(m_PropertiesWindow.RenderTransparency * 255.0f) << 24) | (Preferences().m_WindowForegroundColour.ToArgb() & 0xffffff);
        if (sFile.Length > 0)
        {
          fileRect = m_FilePropertiesRectangle;
          fileRect.Width = Math.Max(minWidth, fileRect.Width);
          // The target size is the text extent plus a margin on each side, with the width raised
          // to at least 250 first. Text of 300x180 gives 330x208.
          m_PropertiesSizeTo = new Microsoft.DirectX.Vector2(fileRect.Width + xMargin * 2, fileRect.Height + yMargin * 2);

          if (bDetails)
          {
            // Enforces a minimum panel of 425x200, so the 330x208 example becomes 425x208.
            m_PropertiesSizeTo.X = Math.Max(m_PropertiesSizeTo.X, 425);
            m_PropertiesSizeTo.Y = Math.Max(m_PropertiesSizeTo.Y, 200);
          }
          // Renderings that are not movies, and the case with no current rendering, get one more
          // yMargin of height, so 208 becomes 222.
          if (m_CurrentRendering == null || !m_CurrentRendering.IsMovie())
          {
            m_PropertiesSizeTo = new Microsoft.DirectX.Vector2(m_PropertiesSizeTo.X, m_PropertiesSizeTo.Y + yMargin);
          }
          // The panel is sized from m_PropertiesSize, which is a separate field from the
          // m_PropertiesSizeTo computed above.
          m_PropertiesWindow.Size = new Size((int)m_PropertiesSize.X, (int)m_PropertiesSize.Y);
          // The panel background is drawn before the text so the text lands on top of it.
          // RestoreViewport then closes the sequence that RenderPanel began.
          m_PropertiesWindow.RenderPanel(true);
          Rectangle bodyRect = new Rectangle(m_PropertiesWindow.Location.X + xMargin, m_PropertiesWindow.Location.Y + yMargin, 0, 0);
          m_BodyFont.DrawText(null, sFile, bodyRect, DrawTextFormat.NoClip, colour);
          m_PropertiesWindow.RestoreViewport();
        }
      }
    }

    /// <summary>
    /// Tiles one rendering across the floor by moving it and drawing it again at each step. Each
    /// row first walks +X from the start, drawing each tile including the first tile that is no
    /// longer visible. It then walks -X from the start column while tiles stay visible. The first
    /// loop steps Z up by one WorldSize per row and the second steps it down from one row below the
    /// start. A loop ends when the start column of a new row is not visible. With WorldSize 2 and a
    /// start at X=0,Z=0, row 0 draws X=2,4,... and then X=0,-2,..., after which Z moves to 2.
    /// </summary>
    public static void RenderTable(ImageRendering rendering, Device device, VertexBufferArray vertexBuffer, Control window, ImaginaWindow subWindow)
    {
      Vector3 worldPositionStart = rendering.Position3D();
      Vector3 current = worldPositionStart;
      int row = 0;
      // Tiles are tinted with the window background colour.
      rendering.Colour(ImaginaWorkspace.Instance.Preferences().m_WindowBackgroundColour);
      do
      {
        current.X += rendering.WorldSize(window, subWindow);
        rendering.Position(current, true);
        RenderRendering3D(rendering, device, vertexBuffer, window, subWindow, false);
        row++;
        // Each pass of the outer do-loop only moves one step right. The left walk and the move to
        // the next row happen only once a tile falls out of view.
        if (!rendering.Visible(device, window, subWindow))
        {
          current.X = worldPositionStart.X;
          rendering.Position(current, true);
          while (rendering.Visible(device, window, subWindow))
          {
            RenderRendering3D(rendering, device, vertexBuffer, window, subWindow, false);
            row++;
            current.X -= rendering.WorldSize(window, subWindow);
            rendering.Position(current, true);
          }
          current.X = worldPositionStart.X;
          current.Z += rendering.WorldSize(window, subWindow);
          rendering.Position(current, true);
          // The test runs at the new row's start column, so a row whose start column is off-screen
          // stops the upward sweep.
          if (!rendering.Visible(device, window, subWindow))
            break;
        }
      }
      while (true);
      current.X = worldPositionStart.X;
      // The downward sweep starts one row below the start, because row Z=start was already covered
      // by the first sweep.
      current.Z = worldPositionStart.Z - rendering.WorldSize(window, subWindow);
      do
      {
        current.X += rendering.WorldSize(window, subWindow);
        rendering.Position(current, true);
        RenderRendering3D(rendering, device, vertexBuffer, window, subWindow, false);
        row++;
        if (!rendering.Visible(device, window, subWindow))
        {
          current.X = worldPositionStart.X;
          rendering.Position(current, true);
          while (rendering.Visible(device, window, subWindow))
          {
            RenderRendering3D(rendering, device, vertexBuffer, window, subWindow, false);
            row++;
            current.X -= rendering.WorldSize(window, subWindow);
            rendering.Position(current, true);
          }
          current.X = worldPositionStart.X;
          current.Z -= rendering.WorldSize(window, subWindow);
          rendering.Position(current, true);
          if (!rendering.Visible(device, window, subWindow))
            break;
        }
      }
      while (true);
      // Puts the rendering back at its own position, since the tiling moved it.
      rendering.Position(worldPositionStart, true);
    }

    /// <summary>
    /// Returns the scalar dot product of the two vectors.
    /// </summary>
    private static float DotProduct(Vector3 p0, Vector3 p1)
    {
      return p0.X * p1.X + p0.Y * p1.Y + p0.Z * p1.Z;
    }

    /// <summary>
    /// Draws a faint mirrored copy of a rendering that is not landed. Its orientation and position
    /// are reflected through the y=0 plane, and it is drawn untextured in white at 10% of the
    /// rendering's alpha.
    /// </summary>
    public static void RenderRenderingReflection(ImageRendering rendering, Device device, VertexBufferArray vertexBuffer, Control window, ImaginaWindow subWindow)
    {
      if (rendering != null)
      {
        if (rendering.BitmapIsValid() || rendering.IsMovie())
        {
          if (!rendering.Landed())
          {
            // The extent is padded by 0.01 in each axis so the quad is slightly larger than the
            // image.
            Vector2 size = rendering.Extent3D(window, subWindow) + new Vector2(0.01f, 0.01f);
            Matrix matrix = rendering.Matrix3D(true);
            Matrix matrixReflect = Matrix.Identity;
            Vector3 position = rendering.Position3D();
            Plane plane = Plane.FromPointNormal(new Vector3(0, 0, 0), new Vector3(0, 1, 0));
            matrixReflect.Reflect(plane);
            // The reflection is applied after the rendering's own orientation, and the position is
            // mirrored the same way so that Y becomes -Y.
            matrix.Multiply(matrixReflect);
            position.TransformCoordinate(matrixReflect);
            ImaginaWorkspace.RenderPlane3D(rendering, device, vertexBuffer, position, size, matrix, null, 0xffffff, rendering.m_Alpha * 0.1f, false);
          }
        }
      }
    }

    /// <summary>
    /// Draws a soft shadow of the rendering on the y=0 floor. It grows and moves diagonally the
    /// further the rendering sits from the floor.
    /// </summary>
    public static void RenderRenderingShadow(ImageRendering rendering, Device device, VertexBufferArray vertexBuffer, Control window, ImaginaWindow subWindow, Texture shadowTexture)
    {
      if (rendering != null)
      {
        if (rendering.BitmapIsValid() || rendering.IsMovie())
        {
          Vector2 size = rendering.Extent3D(window, subWindow) + new Vector2(0.01f, 0.01f);
          Vector3 position = rendering.Position3D();
          // The offset scales with -Y/100. At Y=-50 the factor is 0.5, which gives an offset of
          // (50,0,50).
          Vector3 offset = new Vector3(100, 0, 100) * (-position.Y / 100);
          size *= 1.3f;
          // Size is first scaled by 1.3, then grown by 1.2 times that for each -Y/100. An extent
          // of 1 at Y=-50 becomes 1.3, then 1.3+0.78=2.08.
          size += size * 1.2f * (-position.Y / 100);
          ImaginaWorkspace.RenderPlane(rendering, device, vertexBuffer, new Vector3(position.X, 0, position.Z) + offset, size, rendering.Matrix3D(true), shadowTexture, rendering.m_Alpha * 0.35f, true);
        }
      }
    }

    /// <summary>
    /// Draws one textured quad lying flat on y=0. Its corners are ±extent around the origin in the
    /// XZ plane, turned by orientation and offset by centre, so extent is a half-size.
    /// </summary>
    public static void RenderPlane(ImageRendering rendering, Device device, VertexBufferArray vertexBuffer, Vector3 centre, Vector2 extent, Matrix orientation, Texture texture, float alpha, bool shadow)
    {
      // Takes the next buffer from the shared array and locks it with Discard, so the four
      // vertices written here replace its contents.
      VertexBuffer buffer = vertexBuffer.NextVertexBuffer();
      CustomVertex.PositionColoredTextured[] verts = (CustomVertex.PositionColoredTextured[])buffer.Lock(0, LockFlags.Discard);
      // Alpha goes in the top byte over white. An alpha of 0.35 gives 89, so the colour is
      // 0x59FFFFFF.
      int white = 0x00ffffff | ((int)(alpha * 255.0f) << 24);
      Vector3 topLeft = new Vector3(-extent.X, 0, -extent.Y);
      Vector3 topRight = new Vector3(extent.X, 0, -extent.Y);
      Vector3 botRight = new Vector3(extent.X, 0, extent.Y);
      Vector3 botLeft = new Vector3(-extent.X, 0, extent.Y);
      topLeft.TransformCoordinate(orientation);
      topRight.TransformCoordinate(orientation);
      botRight.TransformCoordinate(orientation);
      botLeft.TransformCoordinate(orientation);
      // Dropping Y after the orientation transform projects the turned quad straight down onto the
      // floor.
      topLeft.Y = 0;
      topRight.Y = 0;
      botRight.Y = 0;
      botLeft.Y = 0;
      // Corners go in the order top-left, top-right, bottom-right, bottom-left with UVs
      // (0,0),(1,0),(1,1),(0,1). That order lets the two-triangle fan below cover the quad.
      verts[0].Position = centre + topLeft;
      verts[0].Color = white;
      verts[0].Tu = 0;
      verts[0].Tv = 0;
      verts[1].Position = centre + topRight;
      verts[1].Color = white;
      verts[1].Tu = 1;
      verts[1].Tv = 0;
      verts[2].Position = centre + botRight;
      verts[2].Color = white;
      verts[2].Tu = 1;
      verts[2].Tv = 1;
      verts[3].Position = centre + botLeft;
      verts[3].Color = white;
      verts[3].Tu = 0;
      verts[3].Tv = 1;
      buffer.Unlock();
      SetupSingleTexturing(device);
      // With depth testing off, the quad simply blends over whatever was drawn earlier, so draw
      // order decides overlap.
      device.RenderState.ZBufferEnable = false;
      device.RenderState.Lighting = false;
      device.RenderState.ColorVertex = true;
      device.RenderState.AlphaBlendEnable = true;
      device.RenderState.SourceBlend = Blend.SourceAlpha;
      device.RenderState.DestinationBlend = Blend.InvSourceAlpha;
      device.VertexFormat = CustomVertex.PositionColoredTextured.Format;
      device.SetTexture(0, texture);
      device.SetStreamSource(0, buffer, 0);
      device.DrawPrimitives(PrimitiveType.TriangleFan, 0, 2);
    }

    /// <summary>
    /// Same as RenderPlane, except the turned corners keep their Y so the quad can tilt in 3D, and
    /// the RGB comes from the caller.
    /// </summary>
    public static void RenderPlane3D(ImageRendering rendering, Device device, VertexBufferArray vertexBuffer, Vector3 centre, Vector2 extent, Matrix orientation, Texture texture, int colour, float alpha, bool shadow)
    {
      VertexBuffer buffer = vertexBuffer.NextVertexBuffer();
      CustomVertex.PositionColoredTextured[] verts = (CustomVertex.PositionColoredTextured[])buffer.Lock(0, LockFlags.Discard);
      // Alpha is ORed into the top byte, so colour should carry only its low 24 bits. With
      // 0xffffff and alpha 0.1, the value is 25 << 24 | 0xffffff.
      colour = colour | ((int)(alpha * 255.0f) << 24);
      Vector3 topLeft = new Vector3(-extent.X, 0, -extent.Y);
      Vector3 topRight = new Vector3(extent.X, 0, -extent.Y);
      Vector3 botRight = new Vector3(extent.X, 0, extent.Y);
      Vector3 botLeft = new Vector3(-extent.X, 0, extent.Y);
      topLeft.TransformCoordinate(orientation);
      topRight.TransformCoordinate(orientation);
      botRight.TransformCoordinate(orientation);
      botLeft.TransformCoordinate(orientation);
      verts[0].Position = centre + topLeft;
      verts[0].Color = colour;
      verts[0].Tu = 0;
      verts[0].Tv = 0;
      verts[1].Position = centre + topRight;
      verts[1].Color = colour;
      verts[1].Tu = 1;
      verts[1].Tv = 0;
      verts[2].Position = centre + botRight;
      verts[2].Color = colour;
      verts[2].Tu = 1;
      verts[2].Tv = 1;
      verts[3].Position = centre + botLeft;
      verts[3].Color = colour;
      verts[3].Tu = 0;
      verts[3].Tv = 1;
      buffer.Unlock();
      SetupSingleTexturing(device);
      device.RenderState.ZBufferEnable = false;
      device.RenderState.Lighting = false;
      device.RenderState.ColorVertex = true;
      device.RenderState.AlphaBlendEnable = true;
      device.RenderState.SourceBlend = Blend.SourceAlpha;
      device.RenderState.DestinationBlend = Blend.InvSourceAlpha;
      device.VertexFormat = CustomVertex.PositionColoredTextured.Format;
      device.SetTexture(0, texture);
      device.SetStreamSource(0, buffer, 0);
      device.DrawPrimitives(PrimitiveType.TriangleFan, 0, 2);
    }

    /// <summary>
    /// Sets up stage 0 to multiply the texture by the vertex diffuse colour in both colour and
    /// alpha. Stage 1 is disabled so only one stage runs, and clamped linear sampling uses the
    /// workspace mip filter.
    /// </summary>
    private static void SetupSingleTexturing(Device device)
    {
      device.TextureState[0].ColorOperation = TextureOperation.Modulate;
      device.TextureState[0].ColorArgument1 = TextureArgument.TextureColor;
      device.TextureState[0].ColorArgument2 = TextureArgument.Diffuse;
      device.TextureState[0].AlphaOperation = TextureOperation.Modulate;
      device.TextureState[0].AlphaArgument1 = TextureArgument.TextureColor;
      device.TextureState[0].AlphaArgument2 = TextureArgument.Diffuse;
      device.TextureState[1].ColorOperation = TextureOperation.Disable;
      device.TextureState[1].AlphaOperation = TextureOperation.Disable;
      device.SamplerState[0].AddressU = TextureAddress.Clamp;
      device.SamplerState[0].AddressV = TextureAddress.Clamp;
      device.SamplerState[0].MipFilter = ImaginaWorkspace.Instance.m_MipMapFilter;
      device.SamplerState[0].MinFilter = TextureFilter.Linear;
      device.SamplerState[0].MagFilter = TextureFilter.Linear;
      device.TextureState[0].TextureCoordinateIndex = 0;
      device.TextureState[0].TextureTransform = TextureTransform.Disable;
    }

    /// <summary>
    /// Sets up two stages. Stage 0 multiplies texture 0 by the vertex diffuse colour, and stage 1
    /// multiplies that result by texture 1, the blend texture. Stage 1 reads the second set of
    /// texture coordinates, so the vertex layout must supply two sets.
    /// </summary>
    private static void SetupDoubleTexturing(Device device)
    {
      device.TextureState[0].ColorOperation = TextureOperation.Modulate;
      device.TextureState[0].ColorArgument1 = TextureArgument.TextureColor;
      device.TextureState[0].ColorArgument2 = TextureArgument.Diffuse;
      device.TextureState[0].AlphaOperation = TextureOperation.Modulate;
      device.TextureState[0].AlphaArgument1 = TextureArgument.TextureColor;
      device.TextureState[0].AlphaArgument2 = TextureArgument.Diffuse;
      device.TextureState[1].ColorOperation = TextureOperation.Modulate;
      device.TextureState[1].ColorArgument1 = TextureArgument.Current;
      device.TextureState[1].ColorArgument2 = TextureArgument.TextureColor;
      device.TextureState[1].AlphaOperation = TextureOperation.Modulate;
      device.TextureState[1].AlphaArgument1 = TextureArgument.Current;
      device.TextureState[1].AlphaArgument2 = TextureArgument.TextureColor;
      device.TextureState[2].ColorOperation = TextureOperation.Disable;
      device.TextureState[2].AlphaOperation = TextureOperation.Disable;
      device.SamplerState[0].AddressU = TextureAddress.Clamp;
      device.SamplerState[0].AddressV = TextureAddress.Clamp;
      device.SamplerState[0].MipFilter = ImaginaWorkspace.Instance.m_MipMapFilter;
      device.SamplerState[0].MinFilter = TextureFilter.Linear;
      device.SamplerState[0].MagFilter = TextureFilter.Linear;
      device.SamplerState[1].AddressU = TextureAddress.Clamp;
      device.SamplerState[1].AddressV = TextureAddress.Clamp;
      device.SamplerState[1].MipFilter = ImaginaWorkspace.Instance.m_MipMapFilter;
      device.SamplerState[1].MinFilter = TextureFilter.Linear;
      device.SamplerState[1].MagFilter = TextureFilter.Linear;
      device.TextureState[0].TextureCoordinateIndex = 0;
      device.TextureState[1].TextureCoordinateIndex = 1;
      device.TextureState[0].TextureTransform = TextureTransform.Disable;
      device.TextureState[1].TextureTransform = TextureTransform.Disable;
    }

    /// <summary>
    /// Builds the thumbnail pipeline from a texture factor and two stages that both sample at
    /// coordinate set 0.
    /// </summary>
    private static void SetupThumbnailTexturing(Device device, float brightness, float transparency)
    {
      int iBrightness = ((int)(brightness * 255.0f));
      int iTransparency = ((int)(transparency * 255.0f));
      // Packs brightness into R, G and B and transparency into A. Brightness 0.5 and transparency
      // 1.0 give 0xFF7F7F7F.
      iBrightness |= (iBrightness << 8) | (iBrightness << 16) | (iTransparency << 24);
      device.RenderState.TextureFactor = iBrightness;
      device.TextureState[0].ColorOperation = TextureOperation.Modulate;
      device.TextureState[0].ColorArgument1 = TextureArgument.TextureColor;
      device.TextureState[0].ColorArgument2 = TextureArgument.TFactor;
      device.TextureState[0].AlphaOperation = TextureOperation.Modulate;
      device.TextureState[0].AlphaArgument1 = TextureArgument.TextureColor;
      device.TextureState[0].AlphaArgument2 = TextureArgument.TFactor;
      // Stage 1 adds the texture colour to texture times factor. When RenderRendering binds the
      // same texture to stage 1, the colour becomes texture times (1 + brightness), saturated.
      // Alpha stays multiplicative.
      device.TextureState[1].ColorOperation = TextureOperation.Add;
      device.TextureState[1].ColorArgument1 = TextureArgument.Current;
      device.TextureState[1].ColorArgument2 = TextureArgument.TextureColor;
      device.TextureState[1].AlphaOperation = TextureOperation.Modulate;
      device.TextureState[1].AlphaArgument1 = TextureArgument.Current;
      device.TextureState[1].AlphaArgument2 = TextureArgument.TextureColor;
      device.TextureState[2].ColorOperation = TextureOperation.Disable;
      device.TextureState[2].AlphaOperation = TextureOperation.Disable;
      device.SamplerState[0].AddressU = TextureAddress.Clamp;
      device.SamplerState[0].AddressV = TextureAddress.Clamp;
      device.SamplerState[0].MipFilter = ImaginaWorkspace.Instance.m_MipMapFilter;
      device.SamplerState[0].MinFilter = TextureFilter.Linear;
      device.SamplerState[0].MagFilter = TextureFilter.Linear;
      device.SamplerState[1].AddressU = TextureAddress.Clamp;
      device.SamplerState[1].AddressV = TextureAddress.Clamp;
      device.SamplerState[1].MipFilter = ImaginaWorkspace.Instance.m_MipMapFilter;
      device.SamplerState[1].MinFilter = TextureFilter.Linear;
      device.SamplerState[1].MagFilter = TextureFilter.Linear;
      device.TextureState[0].TextureCoordinateIndex = 0;
      device.TextureState[1].TextureCoordinateIndex = 0;
      device.TextureState[0].TextureTransform = TextureTransform.Disable;
      device.TextureState[1].TextureTransform = TextureTransform.Disable;
    }

    /// <summary>
    /// Draws a thumbnail with forced linear filtering, the brightness-boosting stage setup and no
    /// blend texture.
    /// </summary>
    public static bool RenderThumbnail(ImageRendering rendering, Device device, Control window, ImaginaWindow subWindow, float brightness)
    {
      return ImaginaWorkspace.RenderRendering(rendering, device, window, subWindow, null, true, true, brightness);
    }

    /// <summary>
    /// Draws a normal rendering, filtered by the user's smoothing preferences, optionally blended
    /// with a second texture.
    /// </summary>
    public static bool RenderRendering(ImageRendering rendering, Device device, Control window, ImaginaWindow subWindow, Texture blendTexture)
    {
      return ImaginaWorkspace.RenderRendering(rendering, device, window, subWindow, blendTexture, false, false, 0.0f);
    }

    /// <summary>
    /// Returns false only when uploading the texture of a loaded still image fails. It returns true
    /// when there is nothing to draw, when a texture update is in progress, and after drawing.
    /// </summary>
    public static bool RenderRendering(ImageRendering rendering, Device device, Control window, ImaginaWindow subWindow, Texture blendTexture, bool filtered, bool thumbnail, float brightness)
    {
      if (rendering != null)
      {
        if (rendering.BitmapIsValid() || rendering.IsMovie())
        {
          // Movies skip the upload here. A still image gets its texture built only once it reports
          // Loaded.
          if (!rendering.HasTexture() && !rendering.IsMovie())
          {
            if (rendering.LoadState == ImageRendering.LoadingState.Loaded)
            {
              if (!UpdateTexture(rendering, device, true, null))
                return false;
            }
          }
          // This early return also makes sure that Segment(0) exists for the LevelCount check
          // below.
          if (rendering.TextureUpdateIsActive || rendering.NumSegments() < 1)
            return true;

          if (thumbnail)
            SetupThumbnailTexturing(device, brightness, subWindow.Transparency);
          else if (blendTexture != null)
            SetupDoubleTexturing(device);
          else
            SetupSingleTexturing(device);
          device.RenderState.ZBufferEnable = false;
          device.RenderState.AlphaBlendEnable = true;
          device.RenderState.SourceBlend = Blend.SourceAlpha;
          device.RenderState.DestinationBlend = Blend.InvSourceAlpha;
          device.VertexFormat = ImageRendering.VertexLayout.Format;
          device.RenderState.MultiSampleAntiAlias = ImaginaWorkspace.Instance.PersistentState().m_MultiSampleAntiAliasing;
          // The mip filter stays None when mipmaps are turned off, or when auto mipmaps are off
          // and the first segment's texture has only one level.
          TextureFilter chosenMipMapFilter = TextureFilter.None;
          if (ImaginaWorkspace.Instance.PersistentState().m_UseMipMaps)
          {
            if (ImaginaWorkspace.Instance.AutoMipMaps() || rendering.Segment(0).Texture().LevelCount > 1)
            {
              if (thumbnail)
              {
                chosenMipMapFilter = ImaginaWorkspace.Instance.m_MipMapFilter;
                device.SamplerState[0].MipMapLevelOfDetailBias = 0;
              }
              else
              {
                // Outside thumbnails, the smoothing preference picks between the workspace mip
                // filter and Point, and the user's detail bias is applied.
                chosenMipMapFilter = ImaginaWorkspace.Instance.PersistentState().m_SmoothMipMaps ? ImaginaWorkspace.Instance.m_MipMapFilter : TextureFilter.Point;
                device.SamplerState[0].MipMapLevelOfDetailBias = ImaginaWorkspace.Instance.PersistentState().m_MipmapDetailBias;
              }
            }
          }
          // Filtered drawing, as used for thumbnails, forces linear min and mag filters. Otherwise
          // each filter follows its own smoothing preference.
          if (filtered)
          {
            device.SamplerState[0].MipFilter = chosenMipMapFilter;
            device.SamplerState[0].MinFilter = TextureFilter.Linear;
            device.SamplerState[0].MagFilter = TextureFilter.Linear;
          }
          else
          {
            device.SamplerState[0].MipFilter = chosenMipMapFilter;
            device.SamplerState[0].MinFilter = ImaginaWorkspace.Instance.PersistentState().m_SmoothMinification ? TextureFilter.Linear : TextureFilter.Point;
            device.SamplerState[0].MagFilter = ImaginaWorkspace.Instance.PersistentState().m_SmoothMagnification ? TextureFilter.Linear : TextureFilter.Point;
          }
          int segmentCount = 0;
          // Stage 1 gets the blend texture, which may be null. Thumbnails override it with each
          // segment's own texture below.
          device.SetTexture(1, blendTexture);
          // Segments are visited row-major, Y outer and X inner, so the segment at column x and
          // row y is index y*m_NumSegmentsX+x.
          for (int y = 0; y < rendering.m_NumSegmentsY; ++y)
          {
            for (int x = 0; x < rendering.m_NumSegmentsX; ++x)
            {
              // The bound check guards grids that have more cells than segments.
              if (segmentCount < rendering.NumSegments())
              {
                if (rendering.SetupVertices(device, window, x, y, -0.5f, subWindow))
                {
                  Texture texture = rendering.Segment(segmentCount).Texture();
                  if (texture != null)
                  {
                    device.SetTexture(0, texture);
                    if (thumbnail)
                      device.SetTexture(1, texture);
                    device.SetStreamSource(0, rendering.Segment(segmentCount).Vertices(), 0);
                    device.DrawPrimitives(PrimitiveType.TriangleStrip, 0, 2);
                  }
                }
              }
              // The counter advances even for skipped cells, which keeps indices lined up with
              // grid positions.
              ++segmentCount;
            }
          }
          // Puts sampler 0, stage 1, depth testing and blending back to their defaults so later
          // draws start from a known state. This only happens on the path that drew.
          device.SamplerState[0].MipFilter = ImaginaWorkspace.Instance.m_MipMapFilter;
          device.SamplerState[0].MinFilter = TextureFilter.Linear;
          device.SamplerState[0].MagFilter = TextureFilter.Linear;
          device.SamplerState[0].MipMapLevelOfDetailBias = 0;
          device.TextureState[1].ColorOperation = TextureOperation.Disable;
          device.TextureState[1].AlphaOperation = TextureOperation.Disable;
          device.RenderState.ZBufferEnable = true;
          device.RenderState.AlphaBlendEnable = false;

        }
      }
      return true;
    }

    /// <summary>
    /// Forwards to the fuller RenderRendering3D overload with false for its last argument.
    /// </summary>
    public static bool RenderRendering3D(ImageRendering rendering, Device device, VertexBufferArray vertexBuffer, Control window, ImaginaWindow subWindow, bool alphaBlended)
    {
      return ImaginaWorkspace.RenderRendering3D(rendering, device, vertexBuffer, window, subWindow, alphaBlended, false);
    }
	}
}
