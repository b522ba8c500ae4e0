/*
 * Runs when the form closes: unsaved work is offered for saving first. Window placement, size,
 * zoom navigator state and the most recent file are then written to persistent state and
 * committed. Thumbnail and cache work is stopped, and every child window reference is cleared.
 */
using System.ComponentModel;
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
		private void Imagina_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			CheckSave();
			Cursor.Current = Cursors.WaitCursor;
			Visible = false;
			// The file name is stored only when one is open, so a null name leaves the last stored
			// name in place.
			if (m_FileName != null)
				PersistentState().m_LastFileName = m_FileName;
			PersistentState().m_ZoomNavigator = m_ViewZoomNavigator.Checked;
			PersistentState().m_WindowMaximised = WindowState == FormWindowState.Maximized;
			PersistentState().m_WindowX = Location.X;
			PersistentState().m_WindowY = Location.Y;
			PersistentState().m_WindowWidth = ClientSize.Width;
			PersistentState().m_WindowHeight = ClientSize.Height;
			++PersistentState().m_LRUIndex;
			PersistentState().AddLRUFile(m_FileName);
			UpdateLRUFiles();
			PersistentState().Commit(false);

			if (ImageThumbnails != null)
			{
				ImageThumbnails.Stop();
				m_ImageThumbnails = null;
			}
			m_UndoRedo.Reset();
			ImageCache.Stop();
			
			DoUpdateCheck();
			
			m_PropertiesWindow = null;
			m_ZoomNavigatorWindow = null;
			m_ThumbnailsWindow = null;
			m_Closing = true;
		}
	} // Class
} // Namespace
