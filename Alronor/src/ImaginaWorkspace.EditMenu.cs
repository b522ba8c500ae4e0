/*
 * Edit menu handlers that change the current image or start an interactive edit. Resize,
 * brightness/contrast/gamma and colour/saturation open their dialogs; with Shift held, they
 * construct the same form with a first argument of true and never show it. Crop only puts the
 * window into cropping mode. The rotate items change the rendering's orientation and recompute
 * whether saving is enabled.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using libimage.Managed;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using Alronor.Forms;
using BrasaBex;

namespace Alronor 
{
	public sealed partial class ImaginaWorkspace : DevComponents.DotNetBar.Office2007RibbonForm
	{
		// Edit resize menu item pressed event
		private void m_MenuEditResize_Click(object sender, System.EventArgs e)
		{
			// After a resize the best-fit scale is recalculated on both paths, but the view is
			// re-fitted only when best fit is the active scale mode.
			if (ShiftPressed)
			{
				new ImageResize(true, m_CurrentRendering.Bitmap, false, false, false, true);
				CalculateBestFitScale(m_CurrentRendering, m_ImageWindow);
				if (m_ViewScale == ViewScaleType.BestFit)
				{
					PerformBestFit();
					ResetTimer();
				}
			}
			else if (new ImageResize(false, m_CurrentRendering.Bitmap, false, false, false, true).ShowDialog(this) == DialogResult.OK)
			{
				CalculateBestFitScale(m_CurrentRendering, m_ImageWindow);
				if (m_ViewScale == ViewScaleType.BestFit)
				{
					PerformBestFit();
					ResetTimer();
				}
			}
		}

		// Edit crop menu item pressed event
		private void m_MenuEditCrop_Click(object sender, System.EventArgs e)
		{
			// When 3D visuals are on, the view is set to best fit and switched to 2D before
			// cropping mode starts.
			if (PersistentState().m_3DVisuals)
			{
				m_MenuViewBestFit_Click(sender, e);
				m_MenuView2DVisuals_Click(sender, e);
			}
			ResetMode();
			RenderingWindow().Cursor = Cursors.Default;
			m_WindowOperation = WindowOperation.Cropping;
			// Stage 0 and the cleared straightening flag reset any earlier crop state; the only
			// difference from the restricted crop handler below is m_CropToRatio.
			m_CroppingStage = 0;
			m_CropToRatio = false;
			m_StraighteningCropping = false;
			RenderingWindow().Cursor = Cursors.Cross;
			StatusText("Click and drag a rectangle to crop the image ...");
			SetupToolbar();
		}
		// Edit crop menu item pressed event
		private void m_MenuEditCropRestricted_Click(object sender, System.EventArgs e)
		{
			if (PersistentState().m_3DVisuals)
			{
				m_MenuViewBestFit_Click(sender, e);
				m_MenuView2DVisuals_Click(sender, e);
			}
			ResetMode();
			RenderingWindow().Cursor = Cursors.Default;
			m_WindowOperation = WindowOperation.Cropping;
			m_CroppingStage = 0;
			// True here restricts the crop rectangle to a ratio; otherwise this handler matches
			// the plain crop handler.
			m_CropToRatio = true;
			m_StraighteningCropping = false;
			RenderingWindow().Cursor = Cursors.Cross;
			StatusText("Click and drag a rectangle to crop the image ...");
			SetupToolbar();
		}

		// Edit brightness / contrast (gamma) menu item pressed event
		private void m_MenuEditBrightnessContrastGamma_Click(object sender, System.EventArgs e)
		{
			ColourManageCheck();
			// The adjustment runs only when CheckBitmapExposure returns true; the rendering's
			// m_RequiresExposure flag is passed through to the form.
			if (CheckBitmapExposure())
			{
				if (ShiftPressed)
					new ImageBrightnessContrastGamma(true, m_CurrentRendering.Bitmap, m_CurrentRendering,
						m_CurrentRendering.m_RequiresExposure, true);
				else
					new ImageBrightnessContrastGamma(false, m_CurrentRendering.Bitmap, m_CurrentRendering,
						m_CurrentRendering.m_RequiresExposure, true).ShowDialog(this);				
			}
		}

		// Edit colour / saturation menu item pressed event		
		private void m_MenuEditColourSaturation_Click(object sender, System.EventArgs e)
		{
			ColourManageCheck();
			if (CheckBitmapExposure())
			{
				if (ShiftPressed)
					new ImageColourControl(true, m_CurrentRendering.Bitmap, m_CurrentRendering,
						m_CurrentRendering.m_RequiresExposure, true);
				else
					new ImageColourControl(false, m_CurrentRendering.Bitmap, m_CurrentRendering,
						m_CurrentRendering.m_RequiresExposure, true).ShowDialog(this);				
			}
		}

		// Edit rotate clockwise menu item pressed event
		private void m_MenuEditRotateClockwise_Click(object sender, System.EventArgs e)
		{
			if (m_CurrentRendering != null)
				m_CurrentRendering.RotateClockwise();
			ResetRenderingZoom(false);
			// Rotation changes only the rendering's orientation, not the undo history. Save is
			// enabled when the undo stack has changes or the orientation differs from the
			// original, and the menu item mirrors the button.
			m_ButtonSave.Enabled = m_UndoRedo.HasChanged() || m_CurrentRendering.ChangedOrientation();
            m_MenuFileSave.Enabled = m_ButtonSave.Enabled;
			ResetTimer();
		}

		private void m_MenuEditAntiClockwise_Click(object sender, System.EventArgs e)
		{
			if (m_CurrentRendering != null)
				m_CurrentRendering.RotateAntiClockwise();
			ResetRenderingZoom(false);
			m_ButtonSave.Enabled = m_UndoRedo.HasChanged() || m_CurrentRendering.ChangedOrientation();
            m_MenuFileSave.Enabled = m_ButtonSave.Enabled;
			ResetTimer();
		}
	} // Imagina class
} // Imagina namespace
