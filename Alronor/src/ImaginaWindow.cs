/*
 * Models a floating panel that fades, can be dragged and docks to edges, drawn with Direct3D
 * inside the workspace's rendering window or inside a parent window. Each frame, UpdateTiming
 * recomputes hover state, steps the fade and follows an active drag. It then integrates drag
 * inertia in physics-time sub-steps, with friction and an edge spring, and finishes in
 * ValidateLocationSize, which clamps the position and sets the dock flags. A drag runs StartDrag,
 * then UpdateTiming calls, then StopDrag or CancelDrag. RenderPanel rebuilds the ribbon-bar
 * textures when size or theme changes and can narrow the device viewport until RestoreViewport
 * puts the cached one back.
 */
namespace Alronor
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	using Microsoft.DirectX;
	using Microsoft.DirectX.Direct3D;
	using Microsoft.Win32;

	public class ImaginaWindow
	{
		/// <summary>
		/// Dock values are single bits, so m_DockState can hold a horizontal and a vertical side at
		/// once, e.g. DockRight|DockBottom = 0x0A; the Docked* properties each test one bit.
		/// </summary>
		private	const	int				DockUndocked				= 0x00;
		private	const	int				DockLeft					= 0x01;
		private	const	int				DockRight					= 0x02;
		private	const	int				DockTop						= 0x04;
		private	const	int				DockBottom					= 0x08;

		/// <summary>
		/// Strip types are exclusive values, not flags; StripNone makes both HorizontalStrip and
		/// VerticalStrip false.
		/// </summary>
		private	const	int				StripNone					= 0x00;
		private	const	int				StripHorizontal				= 0x01;
		private	const	int				StripVertical				= 0x02;

		public ImaginaWindow(string title)
		{
			Title = title;
		}

		/// <summary>
		/// Advances one frame. frameScale is in the same units as the workspace physics time, and
		/// mouseLocation is in the same coordinates as Location. The fade step is skipped while
		/// dragging so StartDrag's full opacity holds, and the drag position is applied before the
		/// inertia loop.
		/// </summary>
		public void UpdateTiming(float frameScale, Point mouseLocation)
		{
			// The title hit band is the bottom m_ClientBorderBottom pixels of the window; a fully
			// faded window (Transparency 0) reports no hover at all.
			m_MouseOverTitle = (Transparency > 0.0f &&
								mouseLocation.X >= m_Location.X &&
								mouseLocation.Y >= m_Location.Y + (m_Size.Height - m_ClientBorderBottom) &&
								mouseLocation.X < m_Location.X + m_Size.Width &&
								mouseLocation.Y < m_Location.Y + m_Size.Height);
			m_MouseOver = (	Transparency > 0.0f &&
							mouseLocation.X >= m_Location.X &&
							mouseLocation.Y >= m_Location.Y &&
							mouseLocation.X < m_Location.X + m_Size.Width &&
							mouseLocation.Y < m_Location.Y + m_Size.Height);

			if (m_MouseOver)
			{
				// Hover rises four times faster than it falls: at frameScale 0.05 it gains 0.4 per
				// frame but loses 0.1, so it reaches full in three frames and clears over ten.
				m_MouseOverTime += frameScale * 8.0f;
				m_MouseOverTime = Math.Min(1.0f, m_MouseOverTime);
			}
			else
			{
				m_MouseOverTime -= frameScale * 2.0f;
				m_MouseOverTime = Math.Max(0.0f, m_MouseOverTime);
			}

			float	originalTransparency	= Transparency;
			if (!m_Dragging)
			{
				// With direction 1 the step uses FadeUpScale; any other direction uses
				// FadeDownScale multiplied by the direction, so -1 fades out. With the default
				// scale 8 and frameScale 0.05, the value changes by 0.4 a frame before clamping to
				// 0..1.
				Transparency += (frameScale * (m_FadeDirection == 1 ? FadeUpScale : FadeDownScale)) * m_FadeDirection;
				Transparency = Math.Max(Transparency, 0.0f);
				Transparency = Math.Min(Transparency, 1.0f);
			}
			// Set only when this frame changed the value, so it turns false on the first frame
			// that stays at a clamp; IsAnimating reads it.
			m_Fading = (originalTransparency == Transparency ? false : true);

			UpdateDragLocation(mouseLocation);

			const	float	FrictionConstant	= 0.9935f;
			float			scale				= frameScale;
			// A held window gets no velocity, so the mouse alone places it; a free strip window is
			// snapped to its nearer edge before the physics steps.
			if (m_Dragging)
			{
				m_DragInertia.X = 0.0f;
				m_DragInertia.Y = 0.0f;
			}
			else if (Strip)
			{
				ValidateLocationSize();
			}

			Vector2	originalPosition = new Vector2(m_Position.X, m_Position.Y);
			// Runs fixed steps of the workspace physics time until no more than half a step of
			// frameScale remains, and always at least once; e.g. physics time 0.01 and frameScale
			// 0.04 leave 0.03, 0.02, 0.01, then 0.0, so four steps run.
			do 
			{
				// Velocities below 0.001 pixels per step (squared length 1e-6) are zeroed so the
				// window comes to rest; m_Position keeps sub-pixel progress while m_Location is
				// its truncation.
				if (m_DragInertia.LengthSq() > 1.0e-06f)
				{
					m_Position += m_DragInertia;
					m_Location.X = (int)m_Position.X;
					m_Location.Y = (int)m_Position.Y;
				}
				else
				{
					m_DragInertia.X = 0.0f;
					m_DragInertia.Y = 0.0f;
				}

				// reduce the inertia on the window
				m_DragInertia *= FrictionConstant;

				if (!m_Dragging)
				{
					// Within 125 pixels of a bound, a spring adds velocity toward that bound, so a
					// window released near an edge is drawn into it and then clamped.
					float	bounceArea	= 125.0f;
					float	intensity	= 0.0f;

					// Bounds are the parent's rectangle when there is one, otherwise the rendering
					// window from 0,0.
					float		leftBoundary		= Parent != null ? Parent.Location.X : 0;
					float		topBoundary			= Parent != null ? Parent.Location.Y : 0;
					float		rightBoundary		= Parent != null ? Parent.Location.X + Parent.Size.Width : ImaginaWorkspace.Instance.RenderingWindow().Width;
					float		bottomBoundary		= Parent != null ? Parent.Location.Y + Parent.Size.Height : ImaginaWorkspace.Instance.RenderingWindow().Height;
					Vector2		windowInertia		= new Vector2(0.0f, 0.0f);

					float	springConstant	= 0.0050f;

					// Intensity is 1 at the bound and 0 at 125 pixels inside it, capped at 1
					// beyond the bound; e.g. 50 pixels from the left gives 1 - 50/125 = 0.6,
					// adding -0.003 to X velocity this step.
					if (m_Position.X < leftBoundary + bounceArea)
					{
						intensity = 1.0f - ((m_Position.X - leftBoundary) / bounceArea);
						intensity = Math.Min(intensity, 1.0f);
						windowInertia.X -= intensity * springConstant;
					}
					if (m_Position.Y < topBoundary + bounceArea)
					{
						intensity = 1.0f - ((m_Position.Y - topBoundary) / bounceArea);
						intensity = Math.Min(intensity, 1.0f);
						windowInertia.Y -= intensity * springConstant;
					}
					if (rightBoundary - (m_Position.X + m_Size.Width) < bounceArea)
					{
						intensity = 1.0f - ((rightBoundary - (m_Position.X + m_Size.Width)) / bounceArea);
						intensity = Math.Min(intensity, 1.0f);
						windowInertia.X += intensity * springConstant;
					}
					if (bottomBoundary - (m_Position.Y + m_Size.Height) < bounceArea)
					{
						intensity = 1.0f - ((bottomBoundary - (m_Position.Y + m_Size.Height)) / bounceArea);
						intensity = Math.Min(intensity, 1.0f);
						windowInertia.Y += intensity * springConstant;
					}
					
					m_DragInertia += windowInertia;
				}

				// Each pass consumes one physics step of the frame time.
				scale -= (float)ImaginaWorkspace.Instance.m_PhysicsTime;
			}
			while (scale > ImaginaWorkspace.Instance.m_PhysicsTime * 0.5);

			// Finally check bofore the docking of the window
			ValidateLocationSize();

			// Compares against the position taken after the drag update and strip snap, so only
			// inertia and the final clamp count as movement here.
			m_Moving = (originalPosition != m_Position);
		}

		/// <summary>
		/// True when the last UpdateTiming moved or faded the window, or while a drag is held.
		/// </summary>
		public bool IsAnimating()
		{
			if (m_Moving)
				return true;
			if (m_Fading)
				return true;
			if (m_Dragging)
				return true;
			return false;
		}

		/// <summary>
		/// Draws the panel and, if asked, narrows the device viewport to the client rectangle; such
		/// a call needs a matching RestoreViewport afterwards. The viewport is cached even when
		/// setupViewport is false or nothing is drawn.
		/// </summary>
		public void RenderPanel(bool setupViewport)
		{
			if (Transparency > 0.0f)
			{
				// Draw the panel
				int	background	= 0xFFFFFF;

				// Packs ARGB: white RGB with alpha = RenderTransparency * 255 in the top byte;
				// e.g. 0.5 gives alpha 127, so the colour is 0x7FFFFFFF.
				background |= ((int)((RenderTransparency * 255.0f)) << 24);
				// Rebuilds the textures first if needed, so the extents passed next use the cached
				// ribbon-bar size, which matches m_Size once a texture exists.
				SetupRibbonBarBitmap(ImaginaWorkspace.Instance.RenderingDevice());
				ImaginaWorkspace.Instance.RenderPanel(	m_Location.X, m_Location.Y, m_Location.X + m_RibbonBarWidth, m_Location.Y + m_RibbonBarHeight,
														background, DrawBackground, m_RibbonBarTexture, m_RibbonBarTitleTexture, ClientBorderBottom);
			}

			// Cache the viewport
			m_Viewport = ImaginaWorkspace.Instance.RenderingDevice().Viewport;

			if (setupViewport)
			{
				// Setup the viewport to the client area
				Viewport	viewPortRestict		= m_Viewport;

				// The client area is inset by m_ClientBorder on the left, right and top and by
				// m_ClientBorderBottom at the bottom; see ClientSize.
				viewPortRestict.X				= ClientLocation.X;
				viewPortRestict.Y				= ClientLocation.Y;
				viewPortRestict.Width			= ClientSize.Width;
				viewPortRestict.Height			= ClientSize.Height;
				ImaginaWorkspace.Instance.RenderingDevice().Viewport = viewPortRestict;
			}
		}

		public void RestoreViewport()
		{
			ImaginaWorkspace.Instance.RenderingDevice().Viewport = m_Viewport;
		}


		/// <summary>
		/// Records the window and mouse positions at press; UpdateDragLocation then places the
		/// window at the start location plus the mouse offset, so the grab point stays under the
		/// cursor.
		/// </summary>
		public void StartDrag(Point mouseLocation)
		{
			m_Dragging			= true;
			m_DragStartLocation	= m_Location;
			m_DragStartMouseLocation = mouseLocation;
			// force full opacity;
			Transparency = 1.0f;
		}

		/// <summary>
		/// Applies the final mouse position, then hands over to physics. The float position is
		/// resynced from the pixel location, and the mouse delta becomes velocity at one fifteenth;
		/// e.g. a delta of 30,-15 gives 2,-1 per physics step before friction.
		/// </summary>
		public void StopDrag(Point mouseLocation, Point mouseDifference)
		{
			UpdateDragLocation(mouseLocation);

			m_Dragging		= false;
			m_Position		= new Vector2((float)m_Location.X, (float)m_Location.Y);
			m_DragInertia	= new Vector2(mouseDifference.X/15.0f, mouseDifference.Y/15.0f);
		}

		/// <summary>
		/// Returns the window to where the drag began with no velocity; opacity stays at the full
		/// value set by StartDrag until the fade step changes it.
		/// </summary>
		public void CancelDrag()
		{
			m_Dragging			= false;
			Location			= m_DragStartLocation;
			m_DragInertia		= new Vector2(0.0f, 0.0f);
		}

		/// <summary>
		/// Acts only during a drag. For a strip window, moving the mouse into the band of width
		/// WindowBorder + StripDepth along a side of the parent flips the orientation, resizes the
		/// window to span the parent less its borders and restarts the drag from the current mouse.
		/// </summary>
		void UpdateDragLocation(Point mouseLocation)
		{
			if (m_Dragging)
			{
				int newX	= m_DragStartLocation.X + (mouseLocation.X - m_DragStartMouseLocation.X);
				int newY	= m_DragStartLocation.Y + (mouseLocation.Y - m_DragStartMouseLocation.Y);
				Location	= new Point(newX, newY);

				// Check if we are near a parent window, if so, dock to its side
				if (Strip)
				{
					ImagePanel	panel		= ImaginaWorkspace.Instance.RenderingWindow();
					Size		parentSize	= panel.Size;
					if (Parent != null)
					{
						parentSize = Parent.Size;
					}

					int			border		= WindowBorder + StripDepth;	
					int			xb			= parentSize.Width - border;
					int			yb			= parentSize.Height - border;

					// A horizontal strip dragged into the left band, between the top and bottom
					// bands, becomes vertical; e.g. WindowBorder 1 and StripDepth 40 make the band
					// x < 41. The new X sets the cursor's horizontal offset in the window to its
					// old vertical offset.
					if (HorizontalStrip && mouseLocation.X < border && mouseLocation.Y > border && mouseLocation.Y < yb)
					{
						VerticalStrip	= true;
						
						Size			= new Size(StripDepth, parentSize.Height - WindowBorder * 2);
						Location		= new Point(mouseLocation.X - (mouseLocation.Y - Location.Y), Location.Y);					

						// Restarting rebases the start positions on the new geometry so later
						// mouse moves are relative to it; it also sets full opacity again.
						StartDrag(mouseLocation);
					}
					else if (VerticalStrip && mouseLocation.Y < border && mouseLocation.X > border && mouseLocation.X < xb)
					{
						HorizontalStrip	= true;
						
						Size			= new Size(parentSize.Width - WindowBorder * 2, StripDepth);
						Location		= new Point(Location.Y, mouseLocation.Y - (mouseLocation.X - Location.X));

						StartDrag(mouseLocation);
					}
					else if (HorizontalStrip && mouseLocation.X > xb && mouseLocation.Y > border && mouseLocation.Y < yb)
					{
						VerticalStrip	= true;
						
						Size			= new Size(StripDepth, parentSize.Height - WindowBorder * 2);
						Location		= new Point(mouseLocation.X - (mouseLocation.Y - Location.Y), Location.Y);

						StartDrag(mouseLocation);
					}
					else if (VerticalStrip && mouseLocation.Y > yb && mouseLocation.X > border && mouseLocation.X < xb)
					{
						HorizontalStrip	= true;
						
						Size			= new Size(parentSize.Width - WindowBorder * 2, StripDepth);
						Location		= new Point(Location.Y, mouseLocation.Y - (mouseLocation.X - Location.X));

						StartDrag(mouseLocation);
					}
				}
			}
		}

		/// <summary>
		/// Forces a strip window to span its parent, or the rendering window, less WindowBorder on
		/// both sides, with StripDepth across; a non-strip window keeps its size.
		/// </summary>
		void ValidateSize()
		{
			// Bounding box for the parent window if we have one
			int	left		= Parent != null ? Parent.Location.X : 0;
			int	top			= Parent != null ? Parent.Location.Y : 0;
			int	right		= Parent != null ? Parent.Location.X + Parent.Size.Width : ImaginaWorkspace.Instance.RenderingWindow().Width;
			int	bottom		= Parent != null ? Parent.Location.Y + Parent.Size.Height : ImaginaWorkspace.Instance.RenderingWindow().Height;

			if (Strip)
			{
				ImagePanel	panel		= ImaginaWorkspace.Instance.RenderingWindow();
				Size		parentSize	= panel.Size;
				if (Parent != null)
				{
					parentSize = Parent.Size;
				}

				int			border		= WindowBorder + StripDepth;	

				if (VerticalStrip)
				{
					Size			= new Size(StripDepth, parentSize.Height - WindowBorder * 2);
				}
				else
				{
					Size			= new Size(parentSize.Width - WindowBorder * 2, StripDepth);
				}
			}
		}

		/// <summary>
		/// Clamps m_Position inside the parent or rendering window inset by m_WindowBorder and
		/// rebuilds m_DockState from the edges it touches. A free strip without a parent first goes
		/// to the nearer edge: a horizontal strip 40 high at y 300 in a window 1000 high with
		/// border 1 is 299 from the top and 659 from the bottom, so it moves to y 1.
		/// </summary>
		public void ValidateLocationSize()
		{
			float	x	= m_Position.X;
			float	y	= m_Position.Y;
	
			// Bounding box for the parent window if we have one
			float	left		= (Parent != null ? Parent.Location.X : 0) + m_WindowBorder;
			float	top			= (Parent != null ? Parent.Location.Y : 0) + m_WindowBorder;
			float	right		= (Parent != null ? Parent.Location.X + Parent.Size.Width : ImaginaWorkspace.Instance.RenderingWindow().Width) - m_WindowBorder;
			float	bottom		= (Parent != null ? Parent.Location.Y + Parent.Size.Height : ImaginaWorkspace.Instance.RenderingWindow().Height) - m_WindowBorder;

			if (Strip)
			{
				if (Parent == null)
				{
					if (!m_Dragging)
					{
						if (HorizontalStrip)
						{
							if (Math.Abs(Location.Y-top) < Math.Abs(Location.Y+Size.Height-bottom))
								y = top;
							else
								y = bottom - Size.Height;
						}
						else
						{
							if (Math.Abs(Location.X-left) < Math.Abs(Location.X+Size.Width-right))
								x = left;
							else
								x = right - Size.Width;
						}
					}
				}
			}

			// Flags are rebuilt from scratch on each call, and only sides matching the strip
			// orientation are set, so a window with strip type StripNone ends undocked.
			m_DockState	= DockUndocked;

			// Right and bottom are clamped before left and top, so a window larger than the bounds
			// ends pinned to the left and top edges.
			if (x+Size.Width >= right)
			{
				// Dock to the right
				x = right - Size.Width;

				if (VerticalStrip)
					m_DockState |= DockRight;
			}
			if (y+Size.Height >= bottom)
			{
				// Dock to the bottom
				y = bottom - Size.Height;

				if (HorizontalStrip)
					m_DockState |= DockBottom;
			}

			if (x <= left)
			{
				// Dock to the left
				x = left;

				if (VerticalStrip)
					m_DockState |= DockLeft;
			}
			if (y <= top)
			{
				// Dock to the top
				y = top;

				if (HorizontalStrip)
					m_DockState |= DockTop;
			}

			// Writes back only when clamped, keeping sub-pixel float progress otherwise.
			if (x != m_Position.X || y != m_Position.Y)
			{
				m_Position = new Vector2(x, y);
				m_Location = new Point((int)x, (int)y);
			}

			// Size is fixed after the position, so a strip resized here is clamped against its new
			// size on the next call.
			ValidateSize();
		}

		/// <summary>
		/// For use after the rendering window is resized: a window docked only at the bottom or
		/// only at the right keeps its gap to that edge, e.g. panel height 800, border 1 and height
		/// 40 put Y at 759. A zero-sized panel skips the move but still clamps.
		/// </summary>
		public void ResizeWindow()
		{
			// Check the viewport size
			ImagePanel	panel = ImaginaWorkspace.Instance.RenderingWindow();
			if (panel.Width > 0 && panel.Height > 0)
			{
				if (!DockedTop && DockedBottom)
				{
					Location = new Point(Location.X, panel.Height - m_WindowBorder - Size.Height);
				}
				if (!DockedLeft && DockedRight)
				{
					Location = new Point(panel.Width - m_WindowBorder - Size.Width, Location.Y);
				}
			}

			ValidateLocationSize();
		}

		/// <summary>
		/// Saves placement, dock flags and strip settings under the named key in the current-user
		/// hive, creating the key when it is missing; nothing is written if it can neither be
		/// opened nor created.
		/// </summary>
		public void StoreState(string keyName)
		{
			RegistryKey	registryKey	= null;
			// Open the root key
			registryKey = Registry.CurrentUser.OpenSubKey(keyName, true);

			if (registryKey == null)
				registryKey = Registry.CurrentUser.CreateSubKey(keyName);

			if (registryKey != null)
			{
				registryKey.SetValue("m_Location.X",	m_Location.X);
				registryKey.SetValue("m_Location.Y",	m_Location.Y);
				registryKey.SetValue("m_Size.Width",	m_Size.Width);
				registryKey.SetValue("m_Size.Height",	m_Size.Height);
				registryKey.SetValue("m_DockState",		m_DockState);
				registryKey.SetValue("m_StripType",		m_StripType);
				registryKey.SetValue("m_StripDepth",	m_StripDepth);
				registryKey.Close();
			}
		}

		/// <summary>
		/// Reads back only the values present and leaves the rest as they are. Location and size go
		/// through the setters, which resync the float position; dock and strip state are written
		/// directly, and nothing is clamped until ValidateLocationSize runs. Convert.ToInt32 throws
		/// on values it cannot convert.
		/// </summary>
		public void RestoreState(string keyName)
		{
			RegistryKey registryKey = Registry.CurrentUser.OpenSubKey(keyName);
			if (registryKey != null)
			{
				Point	location	= Location;
				Size	size		= Size;

				foreach (string s in registryKey.GetValueNames())
				{
					switch (s)
					{
						case "m_Location.X":
						{
							location.X = Convert.ToInt32(registryKey.GetValue(s));
						}
						break;
						case "m_Location.Y":
						{
							location.Y = Convert.ToInt32(registryKey.GetValue(s));
						}
						break;
						case "m_Size.Width":
						{
							size.Width = Convert.ToInt32(registryKey.GetValue(s));
						}
						break;
						case "m_Size.Height":
						{
							size.Height = Convert.ToInt32(registryKey.GetValue(s));
						}
						break;
						case "m_DockState":
						{
							m_DockState = Convert.ToInt32(registryKey.GetValue(s));
						}
						break;
						case "m_StripType":
						{
							m_StripType = Convert.ToInt32(registryKey.GetValue(s));
						}
						break;
						case "m_StripDepth":
						{
							m_StripDepth = Convert.ToInt32(registryKey.GetValue(s));
						}
						break;
					}
				}
				registryKey.Close();
				Location	= location;
				Size		= size;
			}
		}

		/// <summary>
		/// Moves to the bound matching the first dock flag set, checked in the order left, right,
		/// top, bottom; with no flag it does nothing. The right and bottom targets are the far edge
		/// coordinate itself, not offset by the window size.
		/// </summary>
		public void Dock()
		{
			if (DockedLeft)
				Location = Parent != null ? Parent.Location : new Point(0, 0);
			else if (DockedRight)
				Location = Parent != null ? new Point(Parent.Location.X + Parent.Size.Width, Parent.Location.Y) : new Point(ImaginaWorkspace.Instance.RenderingWindow().Width, 0);
			else if (DockedTop)
				Location = Parent != null ? Parent.Location : new Point(0, 0);
			else if (DockedBottom)
				Location = Parent != null ? new Point(Parent.Location.X, Parent.Location.Y + Parent.Size.Height) : new Point(0, ImaginaWorkspace.Instance.RenderingWindow().Height);
		}

		/// <summary>
		/// Replaces all dock flags with the left flag without moving; ValidateLocationSize
		/// recomputes the flags from the position on its next call.
		/// </summary>
		public void DockToLeft()
		{
			m_DockState	= DockLeft;
		}


		// Docking properties
		public bool	DockedLeft
		{
			get
			{
				return ((m_DockState & DockLeft) != 0x0);
			}
		}
		public bool DockedRight
		{
			get
			{
				return ((m_DockState & DockRight) != 0x0);
			}
		}
		public bool DockedTop
		{
			get
			{
				return ((m_DockState & DockTop) != 0x0);
			}
		}
		public bool DockedBottom
		{
			get
			{
				return ((m_DockState & DockBottom) != 0x0);
			}
		}

		// Accessor properties
		public Point Location
		{
			get
			{
				return m_Location;
			}
			set
			{
				m_Location		= value;
				// Also moves the physics position, so the next UpdateTiming continues from here
				// instead of snapping back.
				m_Position.X	= value.X;
				m_Position.Y	= value.Y;
			}
		}
		public Size Size
		{
			get
			{
				return m_Size;
			}
			set
			{
				m_Size			= value;
			}
		}
		public string Title
		{
			get
			{
				return m_Title;
			}
			set
			{
				m_Title			= value;
			}
		}
		/// <summary>
		/// A window not marked Transparent always reports full opacity, whatever value is stored.
		/// </summary>
		public float Transparency
		{
			get
			{
				if (!Transparent)
					return 1.0f;
				return m_Transparency;
			}
			set
			{
				m_Transparency	= value;
			}
		}
		/// <summary>
		/// The fade end point implied by FadeDirection: 1 for direction 1, and 0 for any other
		/// value.
		/// </summary>
		public float TransparencyTarget
		{
			get
			{
				return m_FadeDirection == 1 ? 1.0f : 0.0f;
			}
		}
		public float FullTransparency
		{
			get
			{
				if (!Transparent)
					return 1.0f;
				return m_FullTransparency;
			}
			set
			{
				m_FullTransparency	= value;
			}
		}
		public float DefaultFullTransparency
		{
			get
			{
				return m_DefaultFullTransparency;
			}
			set
			{
				m_DefaultFullTransparency	= value;
			}
		}

		/// <summary>
		/// Blends from FullTransparency when not hovered to 1 when hovered, by m_MouseOverTime,
		/// then scales by the fade; e.g. FullTransparency 0.78, hover 0.5 and fade 1 give 0.78 *
		/// 0.5 + 0.5 = 0.89.
		/// </summary>
		public float RenderTransparency
		{
			get
			{
				return (FullTransparency * (1.0f - m_MouseOverTime) + 1.0f * m_MouseOverTime) * Transparency;
			}
		}
		public bool Transparent
		{
			get
			{
				return m_Transparent;
			}
			set
			{
				m_Transparent	= value;
			}
		}

		public bool DrawBackground
		{
			get
			{
				return m_DrawBackground;
			}
			set
			{
				m_DrawBackground	= value;
			}
		}

		public int FadeDirection
		{
			get
			{
				return m_FadeDirection;
			}
			set
			{
				m_FadeDirection		= value;
			}
		}
		public float FadeUpScale
		{
			get
			{
				return m_FadeUpScale;
			}
			set
			{
				m_FadeUpScale		= value;
			}
		}
		public float FadeDownScale
		{
			get
			{
				return m_FadeDownScale;
			}
			set
			{
				m_FadeDownScale		= value;
			}
		}
		public bool MouseOver
		{
			get
			{
				return m_MouseOver;
			}
		}
		public bool MouseOverTitle
		{
			get
			{
				return m_MouseOverTitle;
			}
		}

		public bool Strip
		{
			get
			{
				return m_Strip;
			}
			set
			{
				m_Strip			= value;
			}
		}

		public int StripDepth
		{
			get
			{
				return m_StripDepth;
			}
			set
			{
				m_StripDepth	= value;
			}
		}
		/// <summary>
		/// Client thickness across a strip: a vertical strip loses its left and right borders, and
		/// a horizontal one loses the top border plus the bottom title band.
		/// </summary>
		public int ClientStripDepth
		{
			get
			{
				return VerticalStrip ? m_StripDepth - ClientBorderHorizontal : m_StripDepth - ClientBorderVertical;
			}
		}

		/// <summary>
		/// Setting false selects the other orientation, not StripNone; VerticalStrip behaves the
		/// same way.
		/// </summary>
		public bool HorizontalStrip
		{
			get
			{
				return m_StripType == StripHorizontal;
			}
			set
			{
				m_StripType = value ? StripHorizontal : StripVertical;
			}
		}
		public bool VerticalStrip
		{
			get
			{
				return m_StripType == StripVertical;
			}
			set
			{
				m_StripType = value ? StripVertical : StripHorizontal;
			}
		}

		/// <summary>
		/// When set, clamping, springs, docking and strip spans use the parent's rectangle instead
		/// of the rendering window.
		/// </summary>
		public ImaginaWindow Parent
		{
			get
			{
				return m_Parent;
			}
			set
			{
				m_Parent = value;
			}
		}

		public int ClientBorder
		{
			get
			{
				return m_ClientBorder;
			}
			set
			{
				m_ClientBorder = value;
			}
		}
		public int ClientBorderHorizontal
		{
			get
			{
				return m_ClientBorder * 2;
			}
		}
		public int ClientBorderVertical
		{
			get
			{
				return m_ClientBorder + m_ClientBorderBottom;
			}
		}
		/// <summary>
		/// Recomputed from the theme's title height each time SetupRibbonBarBitmap rebuilds the
		/// textures.
		/// </summary>
		public int ClientBorderBottom
		{
			get
			{
				return m_ClientBorderBottom;
			}
		}
		public int WindowBorder
		{
			get
			{
				return m_WindowBorder;
			}
			set
			{
				m_WindowBorder = value;
			}
		}
		public bool TitleVisible
		{
			get
			{
				return m_TitleVisible;
			}
			set
			{
				m_TitleVisible = value;
			}
		}

		public Point ClientLocation
		{
			get
			{
				return new Point(Location.X + m_ClientBorder, Location.Y + m_ClientBorder);
			}
		}
		public Vector2 ClientCentreLocation
		{
			get
			{
				return new Vector2(Location.X + m_ClientBorder + ClientSize.Width * 0.5f, Location.Y + m_ClientBorder + ClientSize.Height * 0.5f);
			}
		}
		/// <summary>
		/// E.g. a 200x100 window with the default borders of 4 and 20 has a 192x76 client area.
		/// </summary>
		public Size ClientSize
		{
			get
			{
				return new Size(Size.Width - m_ClientBorder * 2, Size.Height - (m_ClientBorder + m_ClientBorderBottom));
			}
		}

		public bool Dragging
		{
			get
			{
				return m_Dragging;
			}
		}

		/// <summary>
		/// Only sets a flag; the textures are rebuilt on the next RenderPanel.
		/// </summary>
		public void ThemeChanged()
		{
			m_ThemeChanged	= true;
		}

		/// <summary>
		/// Renders the shared ribbon-bar control into a bitmap at this window's size and copies
		/// parts of it into two managed textures. It rebuilds only when no texture exists, the size
		/// differs or the theme changed, and does nothing without a workspace, a ribbon bar or a
		/// positive size. The control is shared, so its colour, text, bounds and font are set
		/// before each draw.
		/// </summary>
		void SetupRibbonBarBitmap(Microsoft.DirectX.Direct3D.Device device)
		{
			if (ImaginaWorkspace.Instance != null)
			{
				if (ImaginaWorkspace.Instance.RenderingRibbonBar() != null)
				{
					if (m_Size.Width > 0 && m_Size.Height > 0)
					{
						int	panelWidth	= m_Size.Width;
						int	panelHeight	= m_Size.Height;

						if (m_RibbonBarTexture != null)
						{
							if (panelWidth == m_RibbonBarWidth &&
								panelHeight == m_RibbonBarHeight &&
								!m_ThemeChanged)
								return;

							Release3DResources();
						}

						m_RibbonBarWidth	= panelWidth;
						m_RibbonBarHeight	= panelHeight;

						// grab the image from the panel
						Bitmap					panelBitmap			= new Bitmap(panelWidth, panelHeight, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
						DevComponents.DotNetBar.RibbonBar	ribbonBar			= ImaginaWorkspace.Instance.RenderingRibbonBar();
				
						ribbonBar.BackColor								= ImaginaWorkspace.Instance.Preferences().m_BackgroundColour;
						// A window with a parent, or a top-level window not titled Thumbnails or
						// Image, uses the window background colour; those two top-level titles
						// keep the general background.
						if (Parent != null || Title != "Thumbnails" && Title != "Image")
						{
							ribbonBar.BackColor = ImaginaWorkspace.Instance.Preferences().m_WindowBackgroundColour;
						}
						ribbonBar.Text									= Title;

						ribbonBar.SetBounds(0, 0, panelWidth, panelHeight);

						ribbonBar.Font									= ImaginaWorkspace.Instance.RibbonBarFont();

						ribbonBar.BackgroundHoverEnabled				= false;
						ribbonBar.TitleVisible							= TitleVisible;

						// Setup our client window area to the size of our active theme's title
						m_ClientBorderBottom							= m_ClientBorder + (ribbonBar.GetTitleRectangle().Height - 1);

						// Must come after the title measurement, because the title texture height
						// and the copy below both use m_ClientBorderBottom.
						ribbonBar.DrawToBitmap(panelBitmap, new Rectangle(0, 0, panelWidth, panelHeight));

						// create 3d resources
						m_RibbonBarTexture				= new Texture(device, 32, panelHeight, 1, Usage.None, Microsoft.DirectX.Direct3D.Format.A8R8G8B8, Pool.Managed);
						// allow for the title being in a separate texture so it can be managed easier
						m_RibbonBarTitleTexture			= new Texture(device, panelWidth, m_ClientBorderBottom, 1, Usage.None, Microsoft.DirectX.Direct3D.Format.A8R8G8B8, Pool.Managed);

						// create textures from the resulting bitmap
						UpdateTexture(panelBitmap, m_RibbonBarTexture, m_RibbonBarTitleTexture, m_ClientBorderBottom);
						
						panelBitmap.Dispose();
						panelBitmap		= null;
						m_ThemeChanged	= false;
					}
				}
			}
		}

		/// <summary>
		/// Builds the textures through the same path that RenderPanel uses.
		/// </summary>
		void Create3DResources(Microsoft.DirectX.Direct3D.Device device)
		{
			SetupRibbonBarBitmap(device);
		}

		/// <summary>
		/// Disposes and clears both textures so the next SetupRibbonBarBitmap rebuilds them; a
		/// second call finds nothing to release.
		/// </summary>
		public void Release3DResources()
		{
			if (m_RibbonBarTexture != null)
			{
				m_RibbonBarTexture.Dispose();
				m_RibbonBarTexture = null;
			}
			if (m_RibbonBarTitleTexture != null)
			{
				m_RibbonBarTitleTexture.Dispose();
				m_RibbonBarTitleTexture = null;
			}
		}

		// 3D support
		static bool UpdateTexture(	System.Drawing.Bitmap bitmap, Microsoft.DirectX.Direct3D.Texture texture, Microsoft.DirectX.Direct3D.Texture titleTexture, int titleHeight)
		{
			// The frame texture receives the bitmap's left 16 and right 16 pixel columns side by
			// side at full height; the title texture receives the full-width bottom band of
			// titleHeight rows.
			bool		success	= true;

			// Copies 16 pixel border on the left and right edge
			success |= UpdateTexture(bitmap, texture, new Rectangle(0, 0, 16, bitmap.Height), new Point(0, 0));
			success |= UpdateTexture(bitmap, texture, new Rectangle(bitmap.Width-16, 0, 16, bitmap.Height), new Point(16, 0));
			success |= UpdateTexture(bitmap, titleTexture, new Rectangle(0, bitmap.Height-titleHeight, bitmap.Width, titleHeight), new Point(0, 0));
			return success;
		}

		/// <summary>
		/// Copies a 32-bit ARGB rectangle of the bitmap into mip level 0 at the point to, row by
		/// row through raw pointers. After each row the bitmap pointer skips (Stride - width * 4) /
		/// 4 pixels and the texture pointer skips textureWidth - width; e.g. copying 16 columns
		/// into a 32-wide texture skips 16 texture pixels per row.
		/// </summary>
		static unsafe bool UpdateTexture(System.Drawing.Bitmap bitmap, Microsoft.DirectX.Direct3D.Texture texture, Rectangle from, Point to)
		{
			if (texture != null)
			{
				int		textureWidth	= texture.GetSurfaceLevel(0).Description.Width;
				int		textureHeight	= texture.GetSurfaceLevel(0).Description.Height;
				int		bitmapWidth		= bitmap.Width;
				int		bitmapHeight	= bitmap.Height;
				int		unlock			= -1;

				try
				{
					// Locks only the destination rectangle, with Discard; unlock then records that
					// level 0 is locked so the failure path can release it.
					GraphicsStream	stream		= texture.LockRectangle(0, new Rectangle(to.X, to.Y, from.Width, from.Height), LockFlags.Discard);

					unlock						= 0;

					uint*	textureBuffer		= (uint*)stream.InternalDataPointer;

					System.Drawing.Imaging.BitmapData	bits = bitmap.LockBits(	from, 
						System.Drawing.Imaging.ImageLockMode.ReadOnly, 
						System.Drawing.Imaging.PixelFormat.Format32bppArgb);

					uint*	bitmapBuffer		= (uint*)bits.Scan0.ToPointer();

					int	linearBitmapDelta	= (bits.Stride - (from.Width << 2)) >> 2;
					int	linearTextureDelta	= textureWidth - from.Width;

					for (int y = 0; y < from.Height; ++y)
					{
						for (int x = 0; x < from.Width; ++x)
						{
							*textureBuffer++ = *bitmapBuffer++;
						}

						textureBuffer += linearTextureDelta;
						bitmapBuffer += linearBitmapDelta;
					}

					bitmap.UnlockBits(bits);
					texture.UnlockRectangle(0);
					unlock = -1;
				}
				catch
				{
					// On any exception the level is unlocked if still locked, and the method still
					// returns true.
					if (unlock!=-1)
						texture.UnlockRectangle(unlock);
				}

				// Marks the texture dirty and preloads it so the managed pool uploads the new
				// pixels.
				texture.AddDirtyRectangle();
				texture.PreLoad();
			}
			return true;
		}

		int							m_DockState				= DockUndocked;

		int							m_StripType				= StripNone;

		Point						m_Location				= new Point(0, 0);
		Size						m_Size					= new Size(0, 0);

		string						m_Title					= "";

		Viewport					m_Viewport;

		float						m_Transparency			= 1.0f;
		bool						m_Transparent			= true;
		bool						m_DrawBackground		= true;
		bool						m_MouseOver				= false;
		bool						m_MouseOverTitle		= false;
		/// <summary>
		/// Hover blend in 0..1, raised while the mouse is over the window and lowered otherwise.
		/// </summary>
		float						m_MouseOverTime			= 0.0f;

		int							m_FadeDirection			= 1;
		float						m_FadeUpScale			= 8.0f;
		float						m_FadeDownScale			= 8.0f;

		bool						m_Dragging				= false;
		Point						m_DragStartLocation		= new Point(0, 0);
		Point						m_DragStartMouseLocation = new Point(0, 0);

		// Strip
		bool						m_Strip					= false;
		int							m_StripDepth			= 0;

		// Physics
		bool						m_Moving				= false;
		/// <summary>
		/// Float position that the physics steps accumulate into; m_Location is its truncation.
		/// </summary>
		Vector2						m_Position				= new Vector2(0.0f, 0.0f);
		/// <summary>
		/// Velocity in pixels per physics step, scaled by 0.9935 each step.
		/// </summary>
		Vector2						m_DragInertia			= new Vector2(0.0f, 0.0f);

		bool						m_Fading				= false;

		// A hierarchy for our windows (we can only handle a single level atm)
		ImaginaWindow				m_Parent;

		// 3D Stuff
		int							m_WindowBorder			= 1;
		int							m_ClientBorder			= 4;
		/// <summary>
		/// Default is the client border plus a 16 pixel title band, until a theme measurement
		/// replaces it.
		/// </summary>
		int							m_ClientBorderBottom	= 4+16;
		Texture						m_RibbonBarTexture;
		Texture						m_RibbonBarTitleTexture;
		int							m_RibbonBarWidth;
		int							m_RibbonBarHeight;

		/// <summary>
		/// 0.5 / 0.640 = 0.78125, the resting opacity used when the window is not hovered.
		/// </summary>
		float						m_DefaultFullTransparency = 0.5f / 0.640f;
		float						m_FullTransparency = 0.5f / 0.640f;

		/// <summary>
		/// Starts true and is reset after each texture rebuild.
		/// </summary>
		bool						m_ThemeChanged			= true;

		bool						m_TitleVisible			= true;
	}
}
