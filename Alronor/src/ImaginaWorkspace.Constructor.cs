using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Alronor
{
	public sealed partial class ImaginaWorkspace
	{
		#region Construction

		/// <summary>
		/// Slide show types as stored in PersistentState.m_SlideShowType, in the order of the
		/// slide show handlers: static fade, moving fade, static sweep, moving sweep, desktop.
		/// </summary>
		public enum SlideShowMemento
		{
			kContactSheet	= 0,
			kSlideShow		= 1,
			kZoomSlideShow	= 2,
			kHDSlideShow	= 3,
			kTable			= 4
		}

		private const uint SW_SHOW = 5;

		[DllImport("shell32.dll")]
		public static extern bool ShellExecuteEx(ref ShellExecuteInfo lpExecInfo);

		/// <summary>
		/// Made once, through Instance. The windows drawn inside the rendering panel exist before
		/// the persistent state is read, because it restores their layout.
		/// </summary>
		private ImaginaWorkspace()
		{
			instance = this;
			InitializeComponent();

			m_ImageWindow = new ImaginaWindow("Image");
			m_ThumbnailsWindow = new ImaginaWindow("Thumbnails");
			m_ThumbnailsWindow.Strip = true;
			m_PropertiesWindow = new ImaginaWindow("Properties");
			m_ZoomNavigatorWindow = new ImaginaWindow("Zoom Navigator");
			m_ZoomNavigatorWindow.Parent = m_ImageWindow;

			m_PersistentState = new PersistentState(this);
			// The trial rule of Main: saving is enabled only while m_LRUIndex is below 20.
			m_SaveEnabled = (m_PersistentState.m_LRUIndex < 20);
		}

		/// <summary>
		/// Shows the workspace; OnShown then opens the given file or folder.
		/// </summary>
		public void ShowWindow(string location)
		{
			m_StartLocation = location;
			m_Initialising = 1;
			m_Preview.Visible = true;
			Show();
		}

		/// <summary>
		/// The rendering panel fills the client area between the ribbon and the status bar. With
		/// updateWindows the windows inside it and the best fit follow the new size.
		/// </summary>
		private void SetupViewport(bool updateWindows)
		{
			int top = m_RibbonControl.Bottom;
			int bottom = m_ViewStatusBar.Checked ? m_MainStatusBar.Top : ClientSize.Height;
			m_Preview.SetBounds(0, top, ClientSize.Width, Math.Max(1, bottom - top));

			if (updateWindows)
			{
				CalculateBestFitScale(m_CurrentRendering, m_ImageWindow);
				CalculateBestFitScale(m_PreviousRendering, m_ImageWindow);
				UpdateWindows(false);
			}
		}

		/// <summary>
		/// Zooms the current rendering to the view scale in use: best fit or actual size. A free
		/// zoom is kept.
		/// </summary>
		private void ResetRenderingZoom(bool immediately)
		{
			if (m_CurrentRendering != null)
			{
				CalculateBestFitScale(m_CurrentRendering, m_ImageWindow);
				if (m_ViewScale == ViewScaleType.BestFit)
					m_CurrentRendering.ZoomToBestFit(immediately, PersistentState().m_3DVisuals);
				else if (m_ViewScale == ViewScaleType.ActualSize)
					m_CurrentRendering.ZoomToActualSize(immediately, m_D3DDevice, RenderingWindow(), m_ImageWindow, PersistentState().m_3DVisuals);
			}
		}

		public bool UseLuminanceForBrightness()
		{
			return !Preferences().m_BrightnessForHistograms;
		}

		public bool AccurateHistograms()
		{
			return Preferences().m_QualityOverSpeed;
		}

		public DevComponents.DotNetBar.RibbonBar RenderingRibbonBar()
		{
			return m_RenderingRibbonBar;
		}

		/// <summary>
		/// The Segoe UI loaded from the program folder stands in where the system lacks it.
		/// </summary>
		public Font RibbonBarFont()
		{
			if (m_PrivateFonts != null)
			{
				foreach (FontFamily family in m_PrivateFonts.Families)
				{
					if (family.Name.Equals("Segoe UI"))
						return new Font(family, m_RibbonControl.Font.Size);
				}
			}
			return m_RibbonControl.Font;
		}

		#endregion

		#region Accessors

		public ImageRendering CurrentRendering
		{
			get { return m_CurrentRendering; }
		}

		/// <summary>
		/// True while the current image waits for the cache to load it.
		/// </summary>
		public bool WaitingForImage
		{
			get { return m_CurrentRendering != null && m_CurrentRendering.LoadState == ImageRendering.LoadingState.WaitingForCache; }
		}

		public DevComponents.DotNetBar.Bar StatusBar
		{
			get { return m_MainStatusBar; }
		}

		public bool StatusBarVisible
		{
			get { return m_ViewStatusBar.Checked; }
			set { m_ViewStatusBar.Checked = value; }
		}

		public DevComponents.DotNetBar.RibbonControl RibbonControl
		{
			get { return m_RibbonControl; }
		}

		public VertexBuffer2DResourceAllocator Vb2DAllocator
		{
			get { return m_vb2DAllocator; }
		}

		public VertexBuffer3DResourceAllocator Vb3DAllocator
		{
			get { return m_vb3DAllocator; }
		}

		public TextureResourceAllocator TextureAllocator
		{
			get { return m_textureAllocator; }
		}

		#endregion
	}
}
