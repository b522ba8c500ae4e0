/*
 * Draws the Direct3D overlay elements of the workspace: textured ribbon-style panels, the
 * straightening horizon line, a corner zoom navigator and the scrolling thumbnail strip. It also
 * handles the resize events and the open-file dialog. UpdateThumbnails turns a change of current
 * image into a shift of m_ThumbnailOffset and resets m_ThumbnailRenderImage. RenderThumbnails then
 * lays the strip out from that image and offset. RenderThumbnails runs either as a real draw or,
 * with testAnimation, only as a poll of whether any thumbnail is still animating. The resize
 * handlers rely on the order SizeBegin, SizeEnd, SizeChanged: m_Resizing makes SizeChanged do
 * nothing until dragging ends.
 */
#region Using directives

using System;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;

using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Rendering;

using Microsoft.Win32;

using libimage;
using libimage.Managed;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;

#endregion

namespace Alronor
{
	public sealed partial class ImaginaWorkspace : Office2007RibbonForm
	{
		#region Rendering

		/// <summary>
		/// Draws a panel as four quads: a 16-pixel left cap, a 16-pixel right cap and a stretched
		/// middle from ribbonBarTexture, then a title strip of height titleHeight below them from
		/// ribbonBarTitleTexture. y1 - y0 covers body and title together. Render states are changed
		/// for the draw and put back to z-buffer on, blending off.
		/// </summary>
		public void RenderPanel(int x0, int y0, int x1, int y1, int colour, bool drawBackground, Texture ribbonBarTexture, Texture ribbonBarTitleTexture, int titleHeight)
		{
			SetupSingleTexturing(m_D3DDevice);

			m_D3DDevice.RenderState.ZBufferEnable = false;
			// colour >> 24 is an arithmetic shift of a signed int, so it is -1 exactly when the
			// alpha byte is 0xFF. 0xFF336699 gives -1 and blending stays off; 0x80336699 gives
			// -128 and blending is on.
			m_D3DDevice.RenderState.AlphaBlendEnable = (colour >> 24 != -1);
			m_D3DDevice.RenderState.SourceBlend = Blend.SourceAlpha;
			m_D3DDevice.RenderState.DestinationBlend = Blend.InvSourceAlpha;

			// With no ribbon texture nothing is drawn; only the render states are set and then
			// restored.
			if (ribbonBarTexture != null)
			{
				// Calculate the panel edges and the texture v-coordinate where the title begins
				float tu = x0 - 0.5f,
					tv = y0 - 0.5f,
					tw = x1 - x0,
					th = y1 - y0 - titleHeight,
					ctv = 1.0f - titleHeight / th;

				// The -0.5 shift on x0 and y0 lines pixel centres up with texel centres for
				// pre-transformed vertices. ctv is the fraction of the texture's height used by
				// the body: y0 = 0, y1 = 120, titleHeight = 20 gives th = 100 and ctv = 0.8.
				// Twenty-four vertices are written, six per quad, with two corners copied so each
				// quad forms two triangles.
				VertexBuffer buffer1 = m_MainVertices.NextVertexBuffer();
				CustomVertex.TransformedColoredTextured[] verts = (CustomVertex.TransformedColoredTextured[])buffer1.Lock(0, LockFlags.Discard);
				int V = 0;

				// Left cap: 16 pixels wide, sampling u 0 to 0.5 and v 0 to ctv.
				verts[V + 0].Position = new Vector4(tu, tv, 0.5f, 0.5f);
				verts[V + 0].Color = colour; verts[V + 0].Tu = 0.0f; verts[V + 0].Tv = 0.0f;
				verts[V + 1].Position = new Vector4(tu + 16, tv, 0.5f, 0.5f);
				verts[V + 1].Color = colour; verts[V + 1].Tu = 0.5f; verts[V + 1].Tv = 0.0f;
				verts[V + 2].Position = new Vector4(tu, tv + th, 0.5f, 0.5f);
				verts[V + 2].Color = colour; verts[V + 2].Tu = 0.0f; verts[V + 2].Tv = ctv;

				verts[V + 3] = verts[V + 1];
				verts[V + 4].Position = new Vector4(tu + 16, tv + th, 0.5f, 0.5f);
				verts[V + 4].Color = colour; verts[V + 4].Tu = 0.5f; verts[V + 4].Tv = ctv;
				verts[V + 5] = verts[V + 2];
				V += 6;

				// Right cap: the last 16 pixels, sampling u 0.5 to 1.
				verts[V + 0].Position = new Vector4(tu + tw - 16, tv, 0.5f, 0.5f);
				verts[V + 0].Color = colour; verts[V + 0].Tu = 0.5f; verts[V + 0].Tv = 0.0f;
				verts[V + 1].Position = new Vector4(tu + tw, tv, 0.5f, 0.5f);
				verts[V + 1].Color = colour; verts[V + 1].Tu = 1.0f; verts[V + 1].Tv = 0.0f;
				verts[V + 2].Position = new Vector4(tu + tw - 16, tv + th, 0.5f, 0.5f);
				verts[V + 2].Color = colour; verts[V + 2].Tu = 0.5f; verts[V + 2].Tv = ctv;

				verts[V + 3] = verts[V + 1];
				verts[V + 4].Position = new Vector4(tu + tw, tv + th, 0.5f, 0.5f);
				verts[V + 4].Color = colour; verts[V + 4].Tu = 1.0f; verts[V + 4].Tv = ctv;
				verts[V + 5] = verts[V + 2];
				V += 6;

				// Middle: every u is 0.5, so one texel column is stretched across the width
				// between the caps, tw - 32 pixels.
				verts[V + 0].Position = new Vector4(tu + 16, tv, 0.5f, 0.5f);
				verts[V + 0].Color = colour; verts[V + 0].Tu = 0.5f; verts[V + 0].Tv = 0.0f;
				verts[V + 1].Position = new Vector4(tu + tw - 16, tv, 0.5f, 0.5f);
				verts[V + 1].Color = colour; verts[V + 1].Tu = 0.5f; verts[V + 1].Tv = 0.0f;
				verts[V + 2].Position = new Vector4(tu + 16, tv + th, 0.5f, 0.5f);
				verts[V + 2].Color = colour; verts[V + 2].Tu = 0.5f; verts[V + 2].Tv = ctv;

				verts[V + 3] = verts[V + 1];
				verts[V + 4].Position = new Vector4(tu + tw - 16, tv + th, 0.5f, 0.5f);
				verts[V + 4].Color = colour; verts[V + 4].Tu = 0.5f; verts[V + 4].Tv = ctv;
				verts[V + 5] = verts[V + 2];
				V += 6;

				// Title strip: sits directly under the body and spans the whole title texture.
				// With th = 100 and titleHeight = 20 it runs from y0 - 0.5 + 100 to y0 - 0.5 +
				// 120.
				verts[V + 0].Position = new Vector4(tu, tv + th, 0.5f, 0.5f);
				verts[V + 0].Color = colour; verts[V + 0].Tu = 0.0f; verts[V + 0].Tv = 0.0f;
				verts[V + 1].Position = new Vector4(tu + tw, tv + th, 0.5f, 0.5f);
				verts[V + 1].Color = colour; verts[V + 1].Tu = 1.0f; verts[V + 1].Tv = 0.0f;
				verts[V + 2].Position = new Vector4(tu, tv + th + titleHeight, 0.5f, 0.5f);
				verts[V + 2].Color = colour; verts[V + 2].Tu = 0.0f; verts[V + 2].Tv = 1.0f;
				verts[V + 3] = verts[V + 1];
				verts[V + 4].Position = new Vector4(tu + tw, tv + th + titleHeight, 0.5f, 0.5f);
				verts[V + 4].Color = colour; verts[V + 4].Tu = 1.0f; verts[V + 4].Tv = 1.0f;
				verts[V + 5] = verts[V + 2];
				V += 6;

				buffer1.Unlock();

				m_D3DDevice.VertexFormat = VertexFormats.Diffuse | VertexFormats.Texture1 | VertexFormats.Transformed;
				m_D3DDevice.SetStreamSource(0, buffer1, 0);
				m_D3DDevice.SetTexture(0, ribbonBarTexture);
				// The first six triangles (vertices 0 to 17) are the three body quads; drawing
				// then starts at vertex 18 for the two title triangles with the other texture.
				m_D3DDevice.DrawPrimitives(PrimitiveType.TriangleList, 0, 6);
				m_D3DDevice.SetTexture(0, ribbonBarTitleTexture);
				m_D3DDevice.DrawPrimitives(PrimitiveType.TriangleList, 18, 2);
			}

			m_D3DDevice.RenderState.AlphaBlendEnable = false;
			m_D3DDevice.RenderState.ZBufferEnable = true;
		}

		/// <summary>
		/// Draws only while straightening with m_StraightenStage above zero: a line between the two
		/// horizon points, then a handle quad at each end.
		/// </summary>
		void RenderHorizon()
		{
			if (m_WindowOperation == WindowOperation.Straightening && m_StraightenStage > 0)
			{
				VertexBuffer buffer1 = m_CroppingVertices.NextVertexBuffer();
				CustomVertex.TransformedColored[] verts = (CustomVertex.TransformedColored[])buffer1.Lock(0, LockFlags.Discard);

				// Translucent lines with edges
				int line = m_UIIntensity | ((int)(m_UIIntensity * 0.8f) << 8) | ((int)(m_UIIntensity * 0.8f) << 16) | (-1 << 24);

				// line packs m_UIIntensity into the lowest byte of the ARGB value, 0.8 times it
				// into the next two bytes, and 0xFF into the alpha byte. An intensity of 200 gives
				// 0xFFA0A0C8.
				verts[0].Position = new Vector4(m_HorizonX0, m_HorizonY0, 0.5f, 0.5f);
				verts[0].Color = line;
				verts[1].Position = new Vector4(m_HorizonX1, m_HorizonY1, 0.5f, 0.5f);
				verts[1].Color = line;
				buffer1.Unlock();

				// No texture is bound, so the line takes its colour only from the vertices; the
				// z-buffer is off just for this draw.
				SetupSingleTexturing(m_D3DDevice);
				m_D3DDevice.SetTexture(0, null);
				m_D3DDevice.RenderState.ZBufferEnable = false;
				m_D3DDevice.VertexFormat = VertexFormats.Diffuse | VertexFormats.Transformed;
				m_D3DDevice.SetStreamSource(0, buffer1, 0);
				// One line-strip primitive uses exactly the two vertices written above.
				m_D3DDevice.DrawPrimitives(PrimitiveType.LineStrip, 0, 1);
				m_D3DDevice.RenderState.ZBufferEnable = true;

				// The handles are drawn after the line so they cover its ends.
				RenderQuad(m_HorizonX0, m_HorizonY0, true);
				RenderQuad(m_HorizonX1, m_HorizonY1, true);
			}
		}

		/// <summary>
		/// Shown only while m_DragAlpha is positive and the current rendering has a valid bitmap.
		/// It picks a corner not covered by the properties or thumbnails windows and sizes itself
		/// to a quarter of the rendering window's width at the image's aspect ratio. It then draws
		/// a miniature of the current rendering by temporarily changing that rendering's state, and
		/// outlines the visible part of the image on top.
		/// </summary>
		void RenderZoomNavigator()
		{
			if (m_DragAlpha > 0.0f && m_CurrentRendering != null && m_CurrentRendering.BitmapIsValid())
			{
				// Render a zoom navigator in a corner which is not occupied by the properties or thumbnails windows
				int	border = m_ZoomNavigatorWindow.WindowBorder,
					wx = m_ZoomNavigatorWindow.ClientBorder,
					wy = m_ZoomNavigatorWindow.ClientBorder,
					wybot = m_ZoomNavigatorWindow.ClientBorderBottom;
				// Aspect ratio of the image: 4000 by 3000 gives 1.333, so a 300-pixel-wide
				// navigator is 225 pixels tall.
				float ar = (float)m_CurrentRendering.Width() / (float)m_CurrentRendering.Height();
				int	x0 = 0, y0 = 0, x1 = 0, y1 = 0;
				int	propOccupied = 0, thumbOccupied = 0;

				// Corner bits: bit 0 is top-left, bit 1 top-right, bit 2 bottom-left, bit 3
				// bottom-right. A window counts as being in the corner where its centre lies
				// relative to the centre of the image window.
				if (m_PropertiesWindow.Location.X + (m_PropertiesWindow.Size.Width >> 1) < m_ImageWindow.Size.Width >> 1)
					propOccupied = m_PropertiesWindow.Location.Y + (m_PropertiesWindow.Size.Height >> 1) < m_ImageWindow.Size.Height >> 1 ? 1 << 0 : 1 << 2;
				else
					propOccupied = m_PropertiesWindow.Location.Y + (m_PropertiesWindow.Size.Height >> 1) < m_ImageWindow.Size.Height >> 1 ? 1 << 1 : 1 << 3;

				// The thumbnails window counts only when it has a parent. A horizontal strip takes
				// both top corners (bits 0 and 1) or both bottom ones (2 and 3); a vertical strip
				// takes both left (0 and 2) or both right (1 and 3).
				if (m_ThumbnailsWindow.Parent != null)
					if (m_ThumbnailsWindow.HorizontalStrip)
						thumbOccupied = m_ThumbnailsWindow.Location.Y + (m_ThumbnailsWindow.Size.Height >> 1) < m_ImageWindow.Size.Height >> 1 ? 1 << 1 | 1 << 0 : 1 << 3 | 1 << 2;
					else
						thumbOccupied = m_ThumbnailsWindow.Location.X + (m_ThumbnailsWindow.Size.Width >> 1) < m_ImageWindow.Size.Width >> 1 ? 1 << 0 | 1 << 2 : 1 << 1 | 1 << 3;
				// XOR with 15 flips the four occupied bits into free ones. Properties at top-right
				// (2) plus a horizontal strip at the bottom (12) gives 14 ^ 15 = 1, so top-left is
				// used.
				int image = (propOccupied | thumbOccupied) ^ 15;

				// Position in the first free corner
				if ((image & (1 << 0)) != 0)
				{
					// Left and top corners grow right and down from the parent's origin, inset by
					// the window border plus the client border.
					x0 = m_ZoomNavigatorWindow.Parent.Location.X + border + wx;
					x1 = x0 + (int)(this.RenderingWindow().Width / 4.0f);
					y0 = m_ZoomNavigatorWindow.Parent.Location.Y + border + wy;
					y1 = y0 + (int)((x1 - x0) / ar);
				}
				else if ((image & (1 << 1)) != 0)
				{
					// Right corners anchor x1 to the parent's right edge and grow leftwards by the
					// same quarter width.
					x1 = m_ZoomNavigatorWindow.Parent.Location.X + m_ZoomNavigatorWindow.Parent.Size.Width - (border + wx);
					x0 = x1 - (int)(this.RenderingWindow().Width / 4.0f);
					y0 = m_ZoomNavigatorWindow.Parent.Location.Y + border + wy;
					y1 = y0 + (int)((x1 - x0) / ar);
				}
				else if ((image & (1 << 2)) != 0)
				{
					x0 = m_ZoomNavigatorWindow.Parent.Location.X + border + wx;
					x1 = x0 + (int)(this.RenderingWindow().Width / 4.0f);
					// Bottom corners anchor y1 using the bottom client border wybot, which can
					// differ from the top one.
					y1 = m_ZoomNavigatorWindow.Parent.Location.Y + m_ZoomNavigatorWindow.Parent.Size.Height - (border + wybot);
					y0 = y1 - (int)((x1 - x0) / ar);
				}
				else if ((image & (1 << 3)) != 0)
				{
					x1 = m_ZoomNavigatorWindow.Parent.Location.X + m_ZoomNavigatorWindow.Parent.Size.Width - (border + wx);
					x0 = x1 - (int)(this.RenderingWindow().Width / 4.0f);
					y1 = m_ZoomNavigatorWindow.Parent.Location.Y + m_ZoomNavigatorWindow.Parent.Size.Height - (border + wybot);
					y0 = y1 - (int)((x1 - x0) / ar);
				}

				// The navigator is drawn only if it fits inside the image window's client area
				// less a border on each side.
				if ((x1 - x0) < m_ImageWindow.ClientSize.Width - border * 2 && (y1 - y0) < m_ImageWindow.ClientSize.Height - border * 2)
				{
					m_ZoomNavigatorWindow.Transparency = m_DragAlpha;
					// The window is the image rectangle grown by its client borders: wx and wy on
					// the left and top, wx and wybot on the right and bottom.
					m_ZoomNavigatorWindow.Location = new Point(x0 - wx, y0 - wy);
					m_ZoomNavigatorWindow.Size = new Size(x1 + wx - m_ZoomNavigatorWindow.Location.X, y1 + wybot - m_ZoomNavigatorWindow.Location.Y);
					m_ZoomNavigatorWindow.RenderPanel(false);

					// oldView is the vector from the rendering window's centre to the navigator's
					// centre. It becomes the screen-space offset while the miniature is drawn.
					Point centre = new Point((x0 + x1) >> 1, (y0 + y1) >> 1);
					Point centreZoomed = new Point(this.RenderingWindow().ClientSize.Width >> 1, this.RenderingWindow().ClientSize.Height >> 1);
					Vector2 oldView = new Vector2(centre.X - centreZoomed.X, centre.Y - centreZoomed.Y);

					// Render rendering into viewport
					float	oldRot = m_CurrentRendering.Scale(),
							oldScale = m_CurrentRendering.ScaleTo();
					Vector2	oldSso = m_CurrentRendering.m_ScreenSpaceOffset,
							oldPos = m_CurrentRendering.Position();
					float	oldAlpha = m_CurrentRendering.m_Alpha;
					// Each of these values is written back into the rendering after
					// RenderRendering, so the main view keeps its own scale, offset, alpha,
					// position and fading.
					ImageRendering.Fading oldFade = new ImageRendering.Fading(m_CurrentRendering.m_Fading);
					// Maps the image's width onto the navigator's width: 4000 pixels into 300
					// gives 0.075.
					float	scale = (float)(x1 - x0) / (float)m_CurrentRendering.Width();
						// The rendering gets the miniature scale, the navigator offset, the drag
						// alpha as its opacity, a zero position and fixed fading before it is
						// drawn once.
						m_CurrentRendering.Scale(scale, true, false);
						m_CurrentRendering.m_ScreenSpaceOffset = oldView;
						m_CurrentRendering.m_Alpha = m_DragAlpha;
						m_CurrentRendering.Position(new Vector2(0, 0), false, false);
						m_CurrentRendering.SetFading(1, 1, true, false);
						RenderRendering(m_CurrentRendering, m_D3DDevice, this.RenderingWindow(), null, m_BlendTexture);
						m_CurrentRendering.Scale(oldRot, false, false);
						m_CurrentRendering.ScaleTo(oldScale, false);
						m_CurrentRendering.m_ScreenSpaceOffset = oldSso;
						m_CurrentRendering.m_Alpha = oldAlpha;
						m_CurrentRendering.Position(oldPos, false, false);
						m_CurrentRendering.m_Fading = oldFade;

					// Render viewport overlay
					Vector2	topLeft = m_CurrentRendering.ViewTopLeft(true),
							bottomRight = m_CurrentRendering.ViewBottomRight(true);
						// The visible view corners are scaled by the same factor and shifted by
						// the navigator's top-left, so the outline lands on the matching part of
						// the miniature.
						topLeft *= scale; bottomRight *= scale;
						topLeft += new Vector2(x0, y0); bottomRight += new Vector2(x0, y0);
						// The bottom-right corner is pulled in by one pixel on each axis.
						RenderSelection((int)topLeft.X, (int)topLeft.Y, (int)bottomRight.X - 1, (int)bottomRight.Y - 1, false,
							false, m_ZoomNavigatorWindow);

					// Clean up modified render states
					m_D3DDevice.RenderState.ZBufferEnable = true;
					m_D3DDevice.RenderState.AlphaBlendEnable = false;
				}

			}
		}

		/// <summary>
		/// Scales a thumbnail so its size across the strip equals ClientStripDepth: height for a
		/// horizontal strip, width for a vertical one. Depth 80 with a rotated height of 600 gives
		/// 0.1333. Null or invalid renderings are left alone.
		/// </summary>
		void ScaleThumbnail(ImageRendering rendering)
		{
			if (rendering != null && rendering.BitmapIsValid())
				if (m_ThumbnailsWindow.HorizontalStrip)
					rendering.Scale((float)m_ThumbnailsWindow.ClientStripDepth / (float)rendering.RotatedHeight(), true, false);
				else
					rendering.Scale((float)m_ThumbnailsWindow.ClientStripDepth / (float)rendering.RotatedWidth(), true, false);
		}

		void UpdateThumbnails()
		{
			if (this.ImageThumbnails != null && m_FileNames.Count > 0)
			{
				// Clamp the thumbnail index to the list of files
				m_ThumbnailImage = Math.Max(m_ThumbnailImage, 0);
				m_ThumbnailImage = Math.Min(m_ThumbnailImage, m_FileNames.Count - 1);

				// If the next image is different and there's a thumbnail strip, animate the strip to move to the start of the next
				if (m_ThumbnailsWindow.Transparency != 0)
				{
					// The walk starts at the old thumbnail image and steps by
					// m_NavigationDirection, wrapping at either end of the list, until it reaches
					// m_CurrentImage. Each thumbnail visited adds its length along the strip plus
					// a 4-pixel gap.
					if (m_CurrentImage >= 0 && m_CurrentImage < m_FileNames.Count && m_CurrentImage != m_ThumbnailImage)
					{
						int wanted = m_ThumbnailImage;
						float dist = 0;
						while (true)
						{
							ImageThumbnails.ImageThumbnail thumb = ImageThumbnails.GetThumbnail((string)m_FileNames[wanted], true, false, true);
							ImageRendering render = thumb != null ? thumb.Rendering() : null;
							// The two end images count half, because the distance runs centre to
							// centre. Going from 5 to 7 with widths 100, 120 and 80 gives 50 + 4 +
							// 120 + 4 + 40 + 4 = 222.
							float scale = wanted == m_ThumbnailImage || wanted == m_CurrentImage ? 0.5f : 1.0f;
							// Scaling first makes Scale() match the current strip depth before the
							// length is read.
							ScaleThumbnail(render);
							dist += m_ThumbnailsWindow.HorizontalStrip ? (render != null && render.BitmapIsValid() ? (int)(render.RotatedWidth() * render.Scale() * scale) : 0) : (render != null && render.BitmapIsValid() ? (int)(render.RotatedHeight() * render.Scale() * scale) : 0);
							dist += 4;

							if (wanted == m_CurrentImage)
								break;
							wanted += m_NavigationDirection;
							if (wanted < 0)
								wanted += m_FileNames.Count;
							else if (wanted >= m_FileNames.Count)
								wanted -= m_FileNames.Count;
						}
						
						m_ThumbnailOffset += dist * m_NavigationDirection;
					}
				}
				else
					m_ThumbnailOffset = 0;
			}
			m_ThumbnailImage = m_ThumbnailRenderImage = m_CurrentImage;
		}

		/// <summary>
		/// When m_RereadThumbnails is set, requests every file's thumbnail with -1 as the last
		/// argument, then clears the flag so this happens once per request.
		/// </summary>
		void ReadAllThumbnails(int priority)
		{
			if (m_RereadThumbnails)
			{
				foreach (string one in m_FileNames)
					ImageThumbnails.GetThumbnail(one, true, false, false, -1);
				m_RereadThumbnails = false;
			}
		}
		/// <summary>
		/// Lays out the thumbnail strip around m_ThumbnailRenderImage. It walks forwards until past
		/// half the window, then backwards until before minus half. Forward requests get odd
		/// priorities and backward ones even, both rising with distance. With testAnimation it
		/// skips the panel, selection reset, arrows and cleanup, and only returns whether any
		/// thumbnail reports animating.
		/// </summary>
		bool RenderThumbnails(bool testAnimation)
		{
			int	maxPriority = 0;
			// m_ViewChannels is forced to 3 for the thumbnails and restored at the end, whichever
			// branch ran.
			int maskedChannels = Instance.m_ViewChannels;
			Instance.m_ViewChannels = 3;
			bool animating = false;

			if (!testAnimation)
				this.ImageThumbnails.ResetSelectedThumbnail();

			if (m_ThumbnailsWindow.Transparency != 0)
			{
				if (!testAnimation)
					m_ThumbnailsWindow.RenderPanel(true);

				// Nothing is laid out until m_Initialising is above 1; half is half the rendering
				// window's extent along the strip.
				if (m_Initialising > 1)
				{
					// Show the centre of this thumbnail as opposed to the topleft
					int half = (m_ThumbnailsWindow.HorizontalStrip ? this.RenderingWindow().Width : this.RenderingWindow().Height) / 2;

					// Build from the selected image forwards
					float	offset = m_ThumbnailOffset;
					int		first = m_ThumbnailRenderImage;

					if (m_FileNames.Count > 0)
					{
						// The forward loop stops once offset less the strip depth reaches half. A
						// null rendering ends it early; a rendering with an invalid bitmap adds no
						// length but the walk goes on.
						int priority;

						// Render images until they're off the end of the window
						for (priority = 1; (offset - m_ThumbnailsWindow.ClientStripDepth) < half; priority += 2)
						{
							// Get the next pair of thumbnails up front
							ImageThumbnails.ImageThumbnail thumb = ImageThumbnails.GetThumbnail((string)m_FileNames[first], true, m_RereadThumbnails, true, priority);
							ImageRendering render = thumb != null ? thumb.Rendering() : null;
							// The next thumbnail is fetched with priority + 2, wrapping from the
							// last file to the first, so its half size can be used for spacing.
							ImageThumbnails.ImageThumbnail nextThumb = ImageThumbnails.GetThumbnail((string)m_FileNames[(first + 1) % m_FileNames.Count], true, m_RereadThumbnails, true, priority + 2);
							ImageRendering nextRender = nextThumb != null ? nextThumb.Rendering() : null;

							// They may no longer have zero size if the window has been enlarged, so make sure they aren't getting too big
							ScaleThumbnail(render);
							ScaleThumbnail(nextRender);

							// Render even if off the screen if not in the least rendered mode
							if (render != null && render.BitmapIsValid())
							{
								// Thumbnails fade with the strip's own transparency.
								render.m_Alpha = m_ThumbnailsWindow.Transparency;
								render.SetFading(2, 0, true, false);

								if (m_ThumbnailsWindow.HorizontalStrip)
									render.Position(new Vector2(-offset, 0) * (1.0f / render.Scale()), true, false);
								else
									render.Position(new Vector2(0, -offset) * (1.0f / render.Scale()), true, false);

								if (testAnimation)
									animating |= ImageThumbnails.IsAnimating(thumb, m_D3DDevice, this.RenderingWindow(), m_ThumbnailsWindow);
								else
									ImageThumbnails.Render(thumb, m_D3DDevice, this.RenderingWindow(), m_ThumbnailsWindow, m_ThumbnailTexture, m_WindowOperation == WindowOperation.None);
							}
							else if (render == null)
								break;

							// Using the next one means that if it comes into view, it is only moved aside as much as was needed at the time
							if (m_ThumbnailsWindow.HorizontalStrip)
							{
								// The offset moves centre to centre: half this thumbnail plus a
								// 4-pixel gap plus half the next. Widths 100 and 60 give 50 + 4 +
								// 30 = 84.
								offset += render != null && render.BitmapIsValid() ? (int)(render.RotatedWidth() * render.Scale() * 0.5f) + 4 : 0;
								offset += nextRender != null && nextRender.BitmapIsValid() ? (int)(nextRender.RotatedWidth() * nextRender.Scale() * 0.5f) : 0;
							}
							else
							{
								offset += render != null && render.BitmapIsValid() ? (int)(render.RotatedHeight() * render.Scale() * 0.5f) + 4 : 0;
								offset += nextRender != null && nextRender.BitmapIsValid() ? (int)(nextRender.RotatedHeight() * nextRender.Scale() * 0.5f) : 0;
							}
							if (++first >= m_FileNames.Count)
								first -= m_FileNames.Count;
						}

						// priority here is the first value the loop did not use; the highest is
						// passed on to ReadAllThumbnails.
						maxPriority = Math.Max(maxPriority, priority);

						// Build from the selected image backwards
						offset = m_ThumbnailOffset;
						// The backward walk starts at the image before the anchor, wrapping from 0
						// to the last file.
						first = m_ThumbnailRenderImage - 1;
						if (first < 0)
							first += m_FileNames.Count;
						// selRender is always the neighbour nearer the anchor. Half of it plus the
						// gap, and half of the new thumbnail, are subtracted before drawing; the
						// new thumbnail then takes its place at the end of each step.
						ImageThumbnails.ImageThumbnail selThumb = ImageThumbnails.GetThumbnail((string)m_FileNames[m_ThumbnailRenderImage], true, m_RereadThumbnails, true);
						ImageRendering selRender = selThumb != null ? selThumb.Rendering() : null;
						ScaleThumbnail(selRender);

						// Render images until they're off the end of the window
						for (priority = 2; offset > -half; priority += 2)
						{
							// Get the next pair of thumbnails up front
							ImageThumbnails.ImageThumbnail thumb = ImageThumbnails.GetThumbnail((string)m_FileNames[first], true, m_RereadThumbnails, true, priority);
							ImageRendering render = thumb != null ? thumb.Rendering() : null;

							// They may no longer have zero size if the window has been enlarged, so make sure they aren't getting too big
							ScaleThumbnail(render);

							// Change offset first so that the window boundaries are respected and this render calls are all in one place
							if (m_ThumbnailsWindow.HorizontalStrip)
							{
								// Heights or widths of 100 and 60 move the offset back by 50 + 4 +
								// 30 = 84.
								offset -= selRender != null && selRender.BitmapIsValid() ? (int)(selRender.RotatedWidth() * selRender.Scale() * 0.5f) + 4 : 0;
								offset -= render != null && render.BitmapIsValid() ? (int)(render.RotatedWidth() * render.Scale() * 0.5f) : 0;
							}
							else
							{
								offset -= selRender != null && selRender.BitmapIsValid() ? (int)(selRender.RotatedHeight() * selRender.Scale() * 0.5f) + 4 : 0;
								offset -= render != null && render.BitmapIsValid() ? (int)(render.RotatedHeight() * render.Scale() * 0.5f) : 0;
							}

							// Render even if off the screen if not in the least rendered mode
							if (render != null && render.BitmapIsValid())
							{
								render.m_Alpha = m_ThumbnailsWindow.Transparency;
								render.SetFading(2, 0, true, false);

								if (m_ThumbnailsWindow.HorizontalStrip)
									render.Position(new Vector2(-offset, 0) * (1.0f / render.Scale()), true, false);
								else
									render.Position(new Vector2(0, -offset) * (1.0f / render.Scale()), true, false);

								if (testAnimation)
									animating |= ImageThumbnails.IsAnimating(thumb, m_D3DDevice, this.RenderingWindow(), m_ThumbnailsWindow);
								else
									ImageThumbnails.Render(thumb, m_D3DDevice, this.RenderingWindow(), m_ThumbnailsWindow, m_ThumbnailTexture, m_WindowOperation == WindowOperation.None);
							}
							else if (render == null)
								break;

							// Adjust offsets and indexes
							if (--first < 0)
								first = m_FileNames.Count - 1;
							selRender = render;
						}

						maxPriority = Math.Max(maxPriority, priority);
					}


					// Render scroll markers (after rendering to show above the image)
					if (!testAnimation)
					{
						// Scroll arrows are 16 pixels square, inset by margin from the strip's
						// edges and centred on the strip's client centre.
						int	margin = 2;
						if (m_ThumbnailsWindow.HorizontalStrip)
						{
							// The far arrow is also pulled in by the difference between the bottom
							// and top client borders.
							int	tbottom = margin, ttop = m_ThumbnailsWindow.ClientBorderBottom - m_ThumbnailsWindow.ClientBorder + margin;
							int x = (int)m_ThumbnailsWindow.ClientCentreLocation.X - 8;
							RenderArrow(x, m_ThumbnailsWindow.Location.Y + tbottom, x + 16, m_ThumbnailsWindow.Location.Y + tbottom + 16, 2);
							RenderArrow(x, m_ThumbnailsWindow.Location.Y + m_ThumbnailsWindow.Size.Height - (ttop + 16),
								x + 16, m_ThumbnailsWindow.Location.Y + m_ThumbnailsWindow.Size.Height - ttop, 0);
						}
						else
						{
							int	lleft = margin, lright = margin;
							int y = (int)m_ThumbnailsWindow.ClientCentreLocation.Y - 8;
							RenderArrow(m_ThumbnailsWindow.Location.X + lleft, y,
								m_ThumbnailsWindow.Location.X + lleft + 16, y + 16, 1);
							RenderArrow(m_ThumbnailsWindow.Location.X + m_ThumbnailsWindow.Size.Width - lright - 16, y,
								m_ThumbnailsWindow.Location.X + m_ThumbnailsWindow.Size.Width - lright, y + 16, 3);
						}

						// Remove old thumbnails and reread all thumbnails if required
						this.ImageThumbnails.Rationalise();
						// Rationalise and the reread run after drawing, only on real draws.
						ReadAllThumbnails(maxPriority);
					}
				}

				// Paired with RenderPanel(true) above, under the same condition.
				if (!testAnimation)
					m_ThumbnailsWindow.RestoreViewport();
			}

			Instance.m_ViewChannels = maskedChannels;
			return animating;
		}
		#endregion
		#region File menu

		private void m_MenuFileExit_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		/// <summary>
		/// Resizing disposes the previous rendering's movie and pauses the current one; playback
		/// resumes in Imagina_SizeChanged.
		/// </summary>
		private void Imagina_Resize(object sender, System.EventArgs e)
		{
			// Resizing invalidates DirectShow resources
			if (m_PreviousRendering != null && m_PreviousRendering.IsMovie())
			{
				// The field is cleared after Dispose so the disposed object is not reached through
				// this rendering again.
				m_PreviousRendering.m_MovingImage.Dispose(true);
				m_PreviousRendering.m_MovingImage = null;
			}
			if (m_CurrentRendering != null && m_CurrentRendering.IsMovie())
			{
				// Resume called on idle once dragging stops
				m_CurrentRendering.m_MovingImage.Pause(true);
			}
		}

		/// <summary>
		/// Same movie handling as Imagina_Resize. It also sets m_Resizing, so layout work waits
		/// until Imagina_SizeEnd.
		/// </summary>
		private void Imagina_SizeBegin(object sender, System.EventArgs e)
		{
			m_Resizing = true;
			if (m_PreviousRendering != null && m_PreviousRendering.IsMovie())
			{
				m_PreviousRendering.m_MovingImage.Dispose(true);
				m_PreviousRendering.m_MovingImage = null;
			}
			if (m_CurrentRendering != null && m_CurrentRendering.IsMovie())
			{
				// Resume called on idle once dragging stops
				m_CurrentRendering.m_MovingImage.Pause(true);
			}
		}

		/// <summary>
		/// The flag must be cleared before the call, or Imagina_SizeChanged would do nothing.
		/// </summary>
		private void Imagina_SizeEnd(object sender, System.EventArgs e)
		{
			m_Resizing = false;
			Imagina_SizeChanged(sender, e);
		}

		/// <summary>
		/// While a drag is in progress this returns at once. Otherwise it rebuilds the viewport
		/// first, unpauses the movie, refits both renderings to the image window, resizes the three
		/// child windows, then refreshes the windows and the screen.
		/// </summary>
		private void Imagina_SizeChanged(object sender, System.EventArgs e)
		{
			if (!m_Resizing)
			{
				// Sometimes the rendering will be too big, so it gets scaled down dramatically
				SetupViewport(false);

				// Continue paused playback
				if (m_CurrentRendering != null && m_CurrentRendering.IsMovie())
					m_CurrentRendering.m_MovingImage.Pause(false);

				CalculateBestFitScale(m_CurrentRendering, m_ImageWindow);
				CalculateBestFitScale(m_PreviousRendering, m_ImageWindow);

				m_PropertiesWindow.ResizeWindow();
				m_ZoomNavigatorWindow.ResizeWindow();
				m_ThumbnailsWindow.ResizeWindow();

				UpdateWindows(false);
				UpdateScreen();
			}
		}

		/// <summary>
		/// The first filter entry joins every image extension, and movie extensions when allowed,
		/// with semicolons; one entry per format follows. Formats jpg and png plus movie avi give
		/// "All Supported Files (*.*)|*.jpg;*.png;*.avi|JPG Image Files|*.jpg|PNG Image
		/// Files|*.png|AVI Movie Files|*.avi".
		/// </summary>
		public string	OpenFile(bool allowMovies, string fileName)
		{
			OpenFileDialog	dialog = new OpenFileDialog();

			dialog.Reset();
			dialog.Filter = "All Supported Files (*.*)|";
			for (int format = 0; format < libimage.Managed.GeBitmap.NumSupportedFormats(); ++format)
			{
				string	extension = libimage.Managed.GeBitmap.SupportedFormat(format, false);
				if (format != 0)
					dialog.Filter += ";";
				dialog.Filter += "*." + extension;
			}

			if (allowMovies)
			{
				for (int format = 0; format < NumSupportedVideoFormats(); ++format)
				{
					string extension = SupportedVideoFormat(format);
					// Movie extensions always take a leading semicolon because they follow the
					// image extensions.
					dialog.Filter += ";";
					dialog.Filter += "*." + extension;
				}
			}

			for (int format = 0; format < libimage.Managed.GeBitmap.NumSupportedFormats(); ++format)
			{
				string	extension = libimage.Managed.GeBitmap.SupportedFormat(format, false);
				dialog.Filter += "|" + extension.ToUpper() + " Image Files|*." + extension;
			}

			if (allowMovies)
			{
				for (int format = 0; format < NumSupportedVideoFormats(); ++format)
				{
					string	extension = SupportedVideoFormat(format);
					dialog.Filter += "|" + extension.ToUpper() + " Movie Files|*." + extension;
				}
			}

			dialog.DefaultExt = "jpg";
			dialog.DereferenceLinks = true;
			dialog.FileName = fileName;
			dialog.Multiselect = false;
			dialog.InitialDirectory = this.ProjectLocation();
			dialog.RestoreDirectory = true;
			dialog.Title = "Open File";
			// The dialog reopens until the user picks a file that can be opened as an image, or as
			// a movie when allowed; cancelling returns null.
			while (dialog.ShowDialog(this) == DialogResult.OK)
				if (libimage.Managed.GeBitmap.CanOpen(dialog.FileName) ||
					(allowMovies && IsMovie(dialog.FileName)))
					return dialog.FileName;

			// No file returned
			return null;
		}

		/// <summary>
		/// Pauses any movie and runs CheckSave before the dialog. If no file is chosen, the movie
		/// is resumed.
		/// </summary>
		private void m_MenuFileSelectFolder_Click(object sender, System.EventArgs e)
		{
			m_StartButton.Expanded = false;

			if (m_CurrentRendering != null)
				m_CurrentRendering.PauseMovie();
			CheckSave();
			string newName = OpenFile(true, m_FileName);
			if (newName != null)
			{
				// The current file name goes onto the recent list before the project location
				// moves to the new file.
				this.PersistentState().AddLRUFile(m_FileName);
				this.ProjectLocation(newName);
			}
			else if (m_CurrentRendering != null)
				m_CurrentRendering.ResumeMovie();
		}

		/// <summary>
		/// Returns the stored location, which OpenFile uses as the dialog's starting directory.
		/// </summary>
		private string ProjectLocation()
		{
			return m_ProjectLocation;
		}
		#endregion
	}
}
