/*
 * View menu handlers for exposure development, 2D/3D visuals and the slide show. The exposure item
 * either moves to a matching RAW development file or opens the RAW or HDR development dialog and
 * applies the result through the image cache. The 2D and 3D items each remember whether best fit
 * was on in the mode being left and restore it for the mode entered. The slide show releases cache
 * and Direct3D resources; CloseSlideShow recreates them and loads the image the show ended on.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using libimage.Managed;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using Alronor.Forms;
using BrasaBex;

namespace Alronor
{
	public sealed partial class ImaginaWorkspace : DevComponents.DotNetBar.Office2007RibbonForm
	{
		// View Exposure Level item pressed event
		private void m_MenuViewExposureLevel_Click(object sender, System.EventArgs e)
		{
			ColourManageCheck();
			GeBitmap.GeFileFormat fileFormat = GeBitmap.FileFormat(m_FileName);
			// A file counts as RAW only while it has no undo history, so an edited RAW image does
			// not get the RAW dialog.
			bool isRAWFormat = fileFormat == GeBitmap.GeFileFormat.FILE_FORMAT_RAW && !m_UndoRedo.HasUndo();
			
			if (!isRAWFormat && !m_UndoRedo.HasUndo() && !m_CurrentRendering.m_RequiresExposure)
			{
				// For a plain unedited image, a matching development file is looked up. If it is
				// RAW, it becomes the current file, is added to m_KeepFileNames unless already
				// there (compared case-insensitively), and is selected in the file list.
				string developmentFileName = FileForDevelopment(m_FileName);
				fileFormat = GeBitmap.FileFormat(developmentFileName);
				isRAWFormat = fileFormat == GeBitmap.GeFileFormat.FILE_FORMAT_RAW;

				if (isRAWFormat)
				{
					m_FileName = developmentFileName;

					int i = 0;
					for (i = 0; i < m_KeepFileNames.Count; ++i)
					{
						String toCheck = m_KeepFileNames[i] as String;
						if (toCheck.ToLower().Equals(developmentFileName.ToLower()))
							break;
					}
					if (i >= m_KeepFileNames.Count)
						m_KeepFileNames.Add(m_FileName);
						
					
					int currentImage = m_CurrentImage;
					for (i = 0; i < m_FileNames.Count; ++i)
					{
						string toCheck = m_FileNames[i] as String;
						if (toCheck.ToLower().Equals(developmentFileName.ToLower()))
						{
							m_CurrentImage = m_ThumbnailImage = m_ThumbnailRenderImage = i;
							break;
						}
					}
					// If it is missing from the list, it is inserted at the current index, which
					// then points at it, so the saved index moves up one. With current image 5,
					// the new file sits at 5 and the previous image at 6.
					if (i >= m_FileNames.Count)
					{
						m_FileNames.Insert(m_CurrentImage, m_FileName);
						++currentImage;
					}
					
					PersistentState().m_DontAskRaw = false;
					PersistentState().m_DontAskTemporarilyRaw = false;
					LoadImage(1);
					
					// If the RAW file fails to load, the previously shown image is selected and
					// reloaded.
					if (!LoadCurrentRendering(true, true))
					{
						m_CurrentImage = currentImage;
						LoadImage(1);
					}
				}
			}	
			else if (isRAWFormat)
			{
				ImageDevelopment imageExposure = new ImageDevelopment(m_CurrentRendering.Bitmap, m_CurrentRendering, m_FileName, true, true, true);
				if (imageExposure.ShowDialog(this) == DialogResult.OK)
				{
					// An accepted development is applied through the image cache and the Direct3D
					// resources are rebuilt; the next rendering's 3D resources are released.
					ImageCache.RawDevelopment(PersistentState().m_RawDevelopment, m_FrameCount);
					UpdateBitmapResources(m_D3DDevice);
					if (m_NextRendering != null)
						m_NextRendering.Release3DResources();
				}
			}
			else if (m_CurrentRendering.m_RequiresExposure)
			{
				ImageHDRDevelopment imageExposure = new ImageHDRDevelopment(m_CurrentRendering.Bitmap, m_CurrentRendering, m_FileName, true, true, true);
				if (imageExposure.ShowDialog(this) == DialogResult.OK)
				{
					ImageCache.RawDevelopment(PersistentState().m_RawDevelopment, m_FrameCount);
					UpdateBitmapResources(m_D3DDevice);
					if (m_NextRendering != null)
						m_NextRendering.Release3DResources();
				}
			}
			SetupToolbar();
			UpdateScreen();
		}

		// View 2D Visuals menu item selected event
		private void m_MenuView2DVisuals_Click(object sender, System.EventArgs e)
		{
			if (PersistentState().m_3DVisuals) 
			{
				PersistentState().m_3DVisuals = false;
				m_ViewStyle = PersistentState().m_3DVisuals ? ViewStyleType.Desktop3D : ViewStyleType.Basic2D;
				// Best-fit state is stored for the mode being left and restored for the one
				// entered. Leaving 3D also straightens the rendering, stops drag inertia, and
				// recentres it when best fit applies.
				m_BestFit3D = m_ViewScale == ViewScaleType.BestFit;
				m_ViewScale = m_BestFit2D ? ViewScaleType.BestFit : ViewScaleType.ActualSize;
				m_CurrentRendering.Straighten();
                m_CurrentRendering.DragInertia(new Vector2(0, 0));
                if (m_ViewScale == ViewScaleType.BestFit)
                {
                    CalculateBestFitScale(m_CurrentRendering, m_ImageWindow);
                    m_CurrentRendering.ZoomToBestFit(true, PersistentState().m_3DVisuals);
                    m_CurrentRendering.Position(new Vector2(0, 0), true, PersistentState().m_3DVisuals);
                }
				SetupToolbar();
				UpdateScreen();
			}
		}

		// View 3D Visuals menu item selected event
		private void m_MenuView3DVisuals_Click(object sender, System.EventArgs e)
		{
			if (!PersistentState().m_3DVisuals) 
			{
				PersistentState().m_3DVisuals = true;
				m_ViewStyle = PersistentState().m_3DVisuals ? ViewStyleType.Desktop3D : ViewStyleType.Basic2D;
				m_BestFit2D = m_ViewScale == ViewScaleType.BestFit;
				m_ViewScale = m_BestFit3D ? ViewScaleType.BestFit : ViewScaleType.ActualSize;
                m_CurrentRendering.DragInertia(new Vector2(0, 0));
				PersistentState().m_3DVisuals = true;
				m_CurrentRendering.ResetZoom();
				m_CurrentRendering.ResetPosition(true, false, true);
				ResetRenderingZoom(true);
				SetupToolbar();
				UpdateScreen();
			} 
		}	

		// View slide show menu item clicked event
		private void m_MenuViewSlideShow_Click(object sender, System.EventArgs e)
		{
			if (m_SlideShow == null)
			{
				CheckSave();
				if (m_CurrentRendering != null && m_CurrentRendering.IsMovie())
					m_CurrentRendering.m_MovingImage.Stop();
				
				ImageCache.Clear();
				Release3DResources(false);
				GarbageCollect(true);
				m_SlideShow = new Imagina2DSlideShow(m_CurrentImage);
				if (m_SlideShow != null)
				{
					if (!m_SlideShow.Initialise())
					{
						m_SlideShow.Close();
						m_SlideShow = null;
					}
				}
			}
		}
		
		// Close slide show method
		public void CloseSlideShow(int currentImage)
		{
			m_SlideShow = null;
			Recreate3DResources(false, m_D3DDevice);
			// A show that ended on a different image makes that image current and loads it.
			if (m_CurrentImage != currentImage)
			{
				m_CurrentImage = m_ThumbnailImage = m_ThumbnailRenderImage = currentImage;
				LoadImage(1);
			}
		}
		
	} // Imagina class
} // Imagina namespace
