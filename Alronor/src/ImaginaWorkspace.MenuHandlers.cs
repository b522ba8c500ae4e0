/*
 * Menu, toolbar, mouse and shell handlers for the main viewer window, all sharing the window's
 * current file (m_FileName), the file list (m_FileNames), the tagged list and the current,
 * previous and next renderings. Most handlers collapse the start menu, then either open a modal
 * dialog or call the Windows shell through ShellExecuteEx. Playing movies are paused around many
 * of the dialogs and resumed after them. Image edits are run by passing PrimaryScreenCrop,
 * PrimaryScreenResize or RevertCurrentRendering as a delegate to the ImageProcessing dialog, which
 * calls them back. File operations keep the file list, title, status bar and caches in step with
 * the disk.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Threading;
using System.Windows.Forms;
using System.IO;
using System.IO.Compression;

namespace Alronor
{
	// no class declarations permitted here,
	// this is simply the definition of a partial class

	public sealed partial class ImaginaWorkspace : DevComponents.DotNetBar.Office2007RibbonForm
	{
		// these methods are used as callbacks for targeted processing of file names in a foreach swine

		public bool PrimaryScreenCrop(libimage.Managed.GeBitmap bitmap, object baseArguments)
		{
			// Callback for ImageProcessing: it works on m_CurrentRendering.Bitmap, not on the
			// bitmap argument. It centre-crops the image to the primary screen's aspect ratio.
			// Example: a 2000x1000 screen has aspect 2.0 and a 3000x2000 image has 1.5, so the
			// height becomes 3000/2 = 1500 and the offset (2000-1500)/2 = 250, giving Crop(0, 250,
			// 3000, 1500).
			float DisplayAspect = (float)((double)System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width / (double)System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height);
			float ImageAspect = (float)((double)m_CurrentRendering.Bitmap.Width / (double)m_CurrentRendering.Bitmap.Height);

			// The 0.001 tolerance leaves aspects that already match uncropped, so only the texture
			// refresh below runs.
			if (DisplayAspect > ImageAspect + 0.001f)
			{
				// display wider than image, keep width and crop the height
				int ImageHeight = (int)((float)m_CurrentRendering.Bitmap.Width / DisplayAspect);
				int Offset = (m_CurrentRendering.Bitmap.Height - ImageHeight) / 2;
				if (!m_CurrentRendering.Bitmap.Crop(0, Offset, m_CurrentRendering.Bitmap.Width, ImageHeight))
					GeneralError();
			}
			else if (DisplayAspect < ImageAspect - 0.001f)
			{
				// display higher than image, keep height and crop the width
				int ImageWidth = (int)((float)m_CurrentRendering.Bitmap.Height * DisplayAspect);
				// Example: a 1600x1200 screen (aspect 1.333) with a 3000x1500 image (aspect 2.0)
				// gives a width of 1500*1.333 = 2000 and an offset of (3000-2000)/2 = 500.
				int Offset = (m_CurrentRendering.Bitmap.Width - ImageWidth) / 2;
				if (!m_CurrentRendering.Bitmap.Crop(Offset, 0, ImageWidth, m_CurrentRendering.Bitmap.Height))
					GeneralError();
			}

			// GPU resources are rebuilt from the changed bitmap, and the zoom is reset to suit its
			// new size. It returns true even when GeneralError was raised.
			UpdateBitmapResources(m_D3DDevice);
			ResetRenderingZoom(false);

			return true;
		}
		public bool PrimaryScreenResize(libimage.Managed.GeBitmap bitmap, object baseArguments)
		{
			// Stretches the current bitmap to the exact pixel size of the primary screen with
			// bilinear filtering, without keeping its aspect ratio.
			if (!m_CurrentRendering.Bitmap.Resize(System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width, System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height, libimage.Managed.GeBitmap.GeResizeMethod.RESIZE_BILINEAR_FILTER))
				GeneralError();

			UpdateBitmapResources(m_D3DDevice);
			ResetRenderingZoom(false);

			return true;
		}

		// resizing events
		private void eachIndividuallyToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			// The three resize entries differ only in the fourth and fifth constructor flags. The
			// toolbar is rebuilt once the modal dialog closes.
			Form dialog = new Alronor.Forms.ImageResize(false, null, true, false, false, true);
			dialog.ShowDialog(this);
			SetupToolbar();
		}
		private void allSpecificSizeToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			Form dialog = new Alronor.Forms.ImageResize(false, null, true, true, false, true);
			dialog.ShowDialog(this);
			SetupToolbar();
		}
		private void allRelativeSizeToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			Form dialog = new Alronor.Forms.ImageResize(false, null, true, false, true, true);
			dialog.ShowDialog(this);
			SetupToolbar();
		}

		// set flag for any changes to project location
		private void UpdateProjectLocation(object sender, System.EventArgs e)
		{
			// Event handler that marks the project location as changed. UpdateFileNames clears the
			// flag again once the list has been reread.
			m_ProjectLocationChanged = true;
		}
		public bool ProjectLocationChanged()
		{
			return m_ProjectLocationChanged;
		}
		public void UpdateFileNames()
		{
			UpdateFileNames(m_FileName);
		}
		public void UpdateFileNames(string fileName)
		{
			// The list is reread with fileName as the file to select. The flag is cleared first,
			// so changes raised during the reread set it again.
			AccurateTimer Timer = new AccurateTimer();
			Timer.Start();

			m_ProjectLocationChanged = false;
			m_SelectFile = fileName;

			ReadFileNames(false, false);

			Timer.Stop();
		}

		// file operation events
		private void m_MenuFileEMail_Click(object sender, System.EventArgs e)
		{
			// Does nothing without a current file. Any playing movie is paused while the e-mail
			// dialog is open and resumed afterwards.
			m_StartButton.Expanded = false;
			if (m_FileName != null)
			{
				if (m_CurrentRendering != null)
					m_CurrentRendering.PauseMovie();
				Form dialog = new Alronor.Forms.ImageEMail(false);
				dialog.ShowDialog(this);
				if (m_CurrentRendering != null)
					m_CurrentRendering.ResumeMovie();
			}
		}
		private void m_MenuFileRename_Click(object sender, System.EventArgs e)
		{
			m_StartButton.Expanded = false;
			if (m_FileName != null)
			{
				Form dialog = new Alronor.Forms.ImageRename();
				dialog.ShowDialog(this);
			}
		}
		private void m_MenuFilePrint_Click(object sender, System.EventArgs e)
		{
			m_StartButton.Expanded = false;
			// Asks the shell for the "printto" verb on the current file. If ShellExecuteEx fails,
			// the same structure is sent again with the plain "print" verb.
			ShellExecuteInfo Info = new ShellExecuteInfo();
			Info.Size = Marshal.SizeOf(Info);
			Info.Mask = 0x400;
			Info.Verb = "printto";
			Info.File = m_FileName;
			Info.Parameters = "";
			Info.Directory = FolderOnly(m_FileName);
			Info.Show = SW_SHOW;
			if (!ShellExecuteEx(ref Info))
			{
				// if printto was not supported, try to print it
				Info.Verb = "print";
				ShellExecuteEx(ref Info);
			}
		}
		private void m_MenuFileOpenWith_Click(object sender, System.EventArgs e)
		{
			m_StartButton.Expanded = false;

			if (m_CurrentRendering != null)
				m_CurrentRendering.PauseMovie();

			// Opens the shell's "Open with" chooser for the current file; the movie is paused
			// first.
			ShellExecuteInfo Info = new ShellExecuteInfo();
			Info.Size = Marshal.SizeOf(Info);
			Info.Mask = 0;
			Info.Verb = "openas";
			Info.File = m_FileName;
			Info.Parameters = "";
			Info.Directory = FolderOnly(m_FileName);
			Info.Show = SW_SHOW;
			ShellExecuteEx(ref Info);
		}
		private void m_MenuFileExplore_Click(object sender, System.EventArgs e)
		{
			m_StartButton.Expanded = false;
			// Opens the folder of the current file in the shell's explorer view; the folder is
			// passed as both the target and the working directory.
			ShellExecuteInfo Info = new ShellExecuteInfo();
			Info.Size = Marshal.SizeOf(Info);
			Info.Mask = 0x400;
			Info.Verb = "explore";
			Info.File = FolderOnly(m_FileName);
			Info.Parameters = "";
			Info.Directory = Info.File;
			Info.Show = SW_SHOW;
			ShellExecuteEx(ref Info);
		}

		// file name actions
		public void RenameFile(string from, string to)
		{
			// make sure that the source file exists
			FileInfo OldFile = new FileInfo(from);
			// Nothing happens if the source is missing. FileInfo.MoveTo throws if the destination
			// exists, and it does so before any state below is updated.
			if (OldFile.Exists)
			{
				OldFile.MoveTo(to);

				// update the current bitmap name if necessary
				if (m_FileName.Equals(from))
				{
					m_FileName = to;

					// update the name in the main list too
					for (int Loop = 0; Loop < m_FileNames.Count; Loop++)
					{
						// Stops at the first list entry that matches, so only one entry is
						// rewritten.
						string Filename = m_FileNames[Loop] as string;
						if (Filename != null && Filename.Equals(from))
						{
							m_FileNames[Loop] = m_FileName.Clone();
							break;
						}
					}

					// update title bar
					SetupTitle(to);

					// update status bar
					StatusText("Displaying " + FileNameOnly(to));
				}

				// invalidate cache entries
				ImageCache.Invalidate(from);
				// The old name is dropped from the image cache, but the thumbnail entry is moved
				// to the new name.
				ImageThumbnails.Rename(from, to);
			}
		}

		// editing events
		private void DoDuplicateFileDifferentFolder(System.Object sender, System.EventArgs e)
		{
			m_StartButton.Expanded = false;
			System.Windows.Forms.FolderBrowserDialog Folder = new System.Windows.Forms.FolderBrowserDialog();
			Folder.SelectedPath = ProjectLocation();
			Folder.Description = "Please select a folder in which to place the duplicate.";
			Folder.ShowNewFolderButton = true;
			if (Folder.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
			{
				// Copies the current file into the chosen folder under the same file name.
				// Answering No to the overwrite prompt returns before the copy and without the
				// confirmation message.
				string ExistingFile = m_FileName;
				string NewFile = Folder.SelectedPath + "\\" + FileNameOnly(ExistingFile);
				if (File.Exists(ExistingFile))
				{
					// file already exists, can we overwrite it?
					FileInfo TargetFile = new FileInfo(NewFile);
					if (TargetFile.Exists)
					{
						if (System.Windows.Forms.MessageBox.Show(FileNameOnly(NewFile) + " already exists, do you want to overwrite it?", "Confirm", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.No)
							return;
					}
					File.Copy(ExistingFile, NewFile, true);
				}
				System.Windows.Forms.MessageBox.Show("The image has now been duplicated to the chosen folder.", "Information", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
			}
		}

		private void DoDuplicateTaggedFilesDifferentFolder(System.Object sender, System.EventArgs e)
		{
			m_StartButton.Expanded = false;
			System.Windows.Forms.FolderBrowserDialog Folder = new System.Windows.Forms.FolderBrowserDialog();
			Folder.SelectedPath = ProjectLocation();
			Folder.Description = "Please select a folder in which to place the duplicates.";
			Folder.ShowNewFolderButton = true;
			if (Folder.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
			{
				// do the tagged files only
				bool Tagging = false;
				if (System.Windows.Forms.MessageBox.Show("Do you want to untag the original images and tag the new duplicates instead?\r\n\r\nThis will involve opening the folder with the new duplicates.", "Confirm", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes)
					Tagging = true;

				// A snapshot of the tagged list, taken before the loop. It holds the same
				// TaggedImage objects, so the name changes made in the loop show through it.
				ArrayList TaggedList = new ArrayList(m_TaggedList);

				foreach (TaggedImage Item in m_TaggedList)
				{
					string ExistingFile = Item.m_FileName;
					string NewFile = Folder.SelectedPath + "\\" + FileNameOnly(ExistingFile);
					// Missing source files are skipped silently. Declining an overwrite skips that
					// item, which keeps its original name and flag.
					if (File.Exists(ExistingFile))
					{
						// file already exists, can we overwrite it?
						FileInfo TargetFile = new FileInfo(NewFile);
						if (TargetFile.Exists)
						{
							if (System.Windows.Forms.MessageBox.Show(FileNameOnly(NewFile) + " already exists, do you want to overwrite it?", "Confirm", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.No)
								continue;
						}

						File.Copy(ExistingFile, NewFile, true);

						if (Tagging)
						{
							// this will be the new duplicate for external exposure path
							Item.m_FileName = NewFile;
							Item.m_Duplicate = true;
						}
					}
				}

				// The current file is recorded in the recent-files list before the project
				// location moves to the destination folder. After that, m_TaggedList is set to the
				// snapshot, which holds the items that now point at the copies.
				if (Tagging)
				{
					// switch to the duplicate folder and also re-point the tagged files there instead of the original folder
					this.PersistentState().AddLRUFile(m_FileName);
					UpdateLRUFiles();
					ProjectLocation(Folder.SelectedPath);

					m_TaggedList = TaggedList;
				}

				System.Windows.Forms.MessageBox.Show("The images have now been duplicated to the chosen folder.", "Information", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
			}
		}

		private void DoDuplicateFileSameFolder(System.Object sender, System.EventArgs e)
		{
			m_StartButton.Expanded = false;
			string ExistingFile = m_FileName;
			string ShortName = FileNameOnly(ExistingFile);
			// Strips from the last dot onward. For example, "a.b.jpg" becomes "a.b", and a name
			// with no dot is kept whole.
			for (int Loop = ShortName.Length - 1; Loop >= 0; Loop--)
			{
				if (ShortName[Loop] == '.')
				{
					ShortName = ShortName.Substring(0, Loop);
					break;
				}
			}
			string FolderName = FolderOnly(ExistingFile);
			string Extension = ExtensionOnly(ExistingFile);
			// The new name is the base name plus " Copy." and the extension, in the same folder,
			// e.g. "photo Copy." + extension.
			string NewFile = FolderName + "\\" + ShortName + " Copy." + Extension;
			if (File.Exists(ExistingFile))
			{
				// file already exists, can we overwrite it?
				FileInfo TargetFile = new FileInfo(NewFile);
				if (TargetFile.Exists)
				{
					if (System.Windows.Forms.MessageBox.Show(FileNameOnly(NewFile) + " already exists, do you want to overwrite it?", "Confirm", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.No)
						return;
				}
				File.Copy(ExistingFile, NewFile, true);
			}
			System.Windows.Forms.MessageBox.Show("The image has now been duplicated with 'Copy' appended to its original file name.", "Information", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);

			// re-read the directory
			ReadFileNames(false, false);
			// After the reread, list positions may have shifted. The current file is found again
			// by a case-insensitive match, and both the main and thumbnail indices are reset to
			// it. If it is not found, both indices stay as they were.
			int Position = 0;
			foreach (string Name in m_FileNames)
			{
				if (Name.ToLower().Equals(m_FileName.ToLower()))
				{
					m_CurrentImage = Position;
					m_ThumbnailImage = Position;
					break;
				}
				Position++;
			}
			UpdateScreen();
		}

		private void DoDuplicateTaggedFilesSameFolder(System.Object sender, System.EventArgs e)
		{
			// With an empty tagged list nothing happens, and the start menu is not collapsed.
			if (m_TaggedList.Count != 0)
			{
				m_StartButton.Expanded = false;

				// do the tagged files only
				bool Tagging = false;
				if (System.Windows.Forms.MessageBox.Show("Do you want to untag the original images and tag the new duplicates instead?", "Confirm", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes)
					Tagging = true;

				// Each tagged file gets the same " Copy" naming and overwrite prompt as the
				// single-file version. With tagging on, each item that was copied is moved over to
				// its duplicate.
				foreach (TaggedImage Item in m_TaggedList)
				{
					string ExistingFile = Item.m_FileName;
					string ShortName = FileNameOnly(ExistingFile);
					for (int Loop = ShortName.Length - 1; Loop >= 0; Loop--)
					{
						if (ShortName[Loop] == '.')
						{
							ShortName = ShortName.Substring(0, Loop);
							break;
						}
					}
					string FolderName = FolderOnly(ExistingFile);
					string Extension = ExtensionOnly(ExistingFile);
					string NewFile = FolderName + "\\" + ShortName + " Copy." + Extension;
					if (File.Exists(ExistingFile))
					{
						// file already exists, can we overwrite it?
						FileInfo TargetFile = new FileInfo(NewFile);
						if (TargetFile.Exists)
						{
							if (System.Windows.Forms.MessageBox.Show(FileNameOnly(NewFile) + " already exists, do you want to overwrite it?", "Confirm", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.No)
								continue;
						}

						File.Copy(ExistingFile, NewFile, true);

						if (Tagging)
						{
							// this will be the new duplicate for external exposure path
							Item.m_FileName = NewFile;
							Item.m_Duplicate = true;
						}
					}
				}
				System.Windows.Forms.MessageBox.Show("The images have now been duplicated with 'Copy' appended to their original file names.", "Information", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);

				// re-read the directory
				ReadFileNames(false, false);
				int Position = 0;
				foreach (string Name in m_FileNames)
				{
					if (Name.ToLower().Equals(m_FileName.ToLower()))
					{
						m_CurrentImage = Position;
						m_ThumbnailImage = Position;
						break;
					}
					Position++;
				}
				UpdateScreen();
			}
		}

		private void SetupTitle(string fileName)
		{
			// The title is the last folder of the file's path plus " - " and ProductName. For
			// example, if FolderOnly gives "C:\Pics\Trip", the title is "Trip - " + ProductName.
			// An empty file name shows ProductName alone.
			string Title = "";
			string FixedTitle = " - " + ProductName;
			if (fileName.Length > 0)
			{
				string Folder = FolderOnly(fileName);
				if (Folder.Length > 0)
				{
					// Both separator kinds are searched, so paths using either '\' or '/' give
					// their last segment.
					int Index = Folder.LastIndexOfAny(new char[] { '\\', '/' });
					if (Index >= 0)
						Folder = Folder.Substring(Index+1);
					Title = Folder + FixedTitle;
				}
				else
				{
					// no trailing folder name?! bizarre!
					Title = FixedTitle;
				}
			}
			else
				Title = ProductName;

			// The form text is only assigned when it actually differs from the new title.
			if (!Text.Equals(Title))
			{
				Text = Title;
			}
		}

		private void m_MenuEditCropFree_Click(object sender, System.EventArgs e)
		{
			m_MenuEditCrop_Click(sender, e);
		}

		private void m_MenuEditStraightenHorizontally_Click(object sender, System.EventArgs e)
		{
			m_MenuEditStraightenHorizon_Click(sender, e);
		}
		private void m_MenuEditStraightenVertically_Click_1(object sender, EventArgs e)
		{
			m_MenuEditStraightenVertically_Click(sender, e);
		}

		private void m_MenuEditResizeToPrimaryScreenStretched_Click(object sender, EventArgs e)
		{
			// stretch
			if ((m_CurrentRendering != null) && m_CurrentRendering.BitmapIsValid())
			{
				ArrayList Files = null;
				// Files is null, so the processing dialog works on the single current bitmap and
				// calls PrimaryScreenResize back to do the stretch.
				Form Dialog = new Alronor.Forms.ImageProcessing("Primary Screen Resize", m_CurrentRendering.Bitmap, Files, new Alronor.Forms.BackgroundProcessImageDelegate(Instance.PrimaryScreenResize), null, true, false, false, "Resize Image", "Resizing image, please wait ...");
				Dialog.ShowDialog(this);
			}
		}
		private void m_MenuEditResizeToPrimaryScreenCropped_Click(object sender, EventArgs e)
		{
			m_MenuEditCropResizePrimaryScreen_Click(sender, e);
		}

		private void m_MenuEditResizeFree_Click(object sender, EventArgs e)
		{
			m_MenuEditResize_Click(sender, e);
		}

		private void m_ButtonStraightenVertically_Click(object sender, EventArgs e)
		{
			m_MenuEditStraightenVertically_Click(sender, e);
		}

		private void m_MenuFileSetDesktopStretched_Click(object sender, System.EventArgs e)
		{
			m_StartButton.Expanded = false;
			if (m_CurrentRendering != null)
				Wallpaper.Set(m_CurrentRendering.Bitmap, m_CurrentRendering.Orientation(), Wallpaper.Style.Stretched, false);
		}
		private void m_MenuFileSetDesktopCropped_Click(object sender, System.EventArgs e)
		{
			m_StartButton.Expanded = false;
			if (m_CurrentRendering != null)
				Wallpaper.Set(m_CurrentRendering.Bitmap, m_CurrentRendering.Orientation(), Wallpaper.Style.Stretched, true);
		}

		private void m_SizeA1_Click(object sender, EventArgs e)
		{
			// Stores the fixed ratio that the restricted-crop handler will read, then starts that
			// crop.
			m_CropRatio = 0.707f;
			m_MenuEditCropRestricted_Click(sender, e);
		}
		private void m_SizeOther_Click(object sender, EventArgs e)
		{
			if (m_FileName != null)
			{
				Alronor.Forms.ImageCropRatio Dialog = new Alronor.Forms.ImageCropRatio();
				Dialog.ShowDialog(this);
				// The chosen ratio is applied only when the dialog closes with Yes. The result is
				// read back from persistent state, and the "last ratio" button is shown with its W
				// x H text so that m_SizeLastOther can reuse it.
				if (Dialog.DialogResult == DialogResult.Yes)
				{
					m_CropRatio = this.PersistentState().m_CropRatio;
					m_ButtonCropLast.Text = this.PersistentState().m_CropRatioW + " x " + this.PersistentState().m_CropRatioH;
					m_ButtonCropLast.Visible = true;
					m_MenuEditCropRestricted_Click(sender, e);
				}
			}
		}
		private void m_SizeLastOther_Click(object sender, EventArgs e)
		{
			m_CropRatio = this.PersistentState().m_CropRatio;
			m_MenuEditCropRestricted_Click(sender, e);
		}

		private void ImaginaWorkspace_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
		{
			// The Delete key acts like the delete menu entry, but only while a file is loaded.
			if ((e.KeyCode == Keys.Delete) && (m_FileName != null))
			{
				m_MenuFileDelete_Click(sender, e);
			}
		}

		// mouse events
		private void m_Preview_DoubleClick(object sender, EventArgs e)
		{
			// Order matters: a double click over a visible properties window edits comments and
			// stops there. Otherwise it zooms in at the pointer, then cancels any drag in
			// progress.
			if (m_CurrentRendering == null)
				return;

			// properties window double click
			if (m_PropertiesWindow.Transparency > 0)
			{
				if (m_PropertiesWindow.MouseOver)
				{
					m_MenuEditComments_Click(sender, e);
					return;
				}
			}

			// warp zoom
			if ((m_WindowOperation == WindowOperation.None) ||
				(m_WindowOperation == WindowOperation.Dragging))
			{
				m_ViewScale = ViewScaleType.Free;
				// The zoom is boosted only when the mouse position lies inside the rendered image.
				// The view scale is switched to Free even when the pointer is outside the image.
				if (m_CurrentRendering.ContainsPointWindowSpace(new Point(m_MouseCoordsX, m_MouseCoordsY), m_D3DDevice, RenderingWindow(), m_ImageWindow, this.PersistentState().m_3DVisuals, 0))
				{
					m_CurrentRendering.BoostZoom(m_D3DDevice, RenderingWindow(), m_ImageWindow, this.PersistentState().m_3DVisuals, 1, true, false);
				}
			}

			// cancel drag
			if (m_WindowOperation == WindowOperation.Dragging)
			{
				// m_DoubleClick records that the drag ended because of a double click, and the
				// dragging window is told to cancel and then released.
				m_DoubleClick = true;
				m_WindowOperation = WindowOperation.None;
				if (m_DraggingWindow != null)
				{
					m_DraggingWindow.CancelDrag();
					m_DraggingWindow = null;
				}
			}
		}

		private void m_Preview_DragDrop(object sender, DragEventArgs e)
		{
			if ((e != null) && (e.Data != null) && e.Data.GetDataPresent(DataFormats.FileDrop))
			{
				string[] DroppedFiles = (string[])e.Data.GetData(DataFormats.FileDrop, false);
				// Only the first dropped path that is not a directory and is an openable image or
				// a movie is used. The break ignores the rest.
				foreach (string FileName in DroppedFiles)
				{
					// make sure it's a file
					FileAttributes Attributes = File.GetAttributes(FileName);
					if ((Attributes & FileAttributes.Directory) == 0)
					{
						// make sure that we support it
						if (libimage.Managed.GeBitmap.CanOpen(FileName) || IsMovie(FileName))
						{
							// if we already have a current file then save it now
							CheckSave();

							// add the new file and make it current
							this.PersistentState().AddLRUFile(m_FileName);
							UpdateLRUFiles();
							// Pending edits are saved first. The current file is pushed onto the
							// recent-files list, then the dropped file becomes the project
							// location, and the window is activated so that it gains focus from
							// the drag source.
							ProjectLocation(FileName);

							// bring the window to focus?
							Instance.Activate();
							Instance.Focus();
							break;
						}
					}
				}
			}
		}

		private void m_Preview_DragEnter(object sender, DragEventArgs e)
		{
			// Drops are only allowed (Copy effect) when the data carries file paths. With the
			// effect set to None, WinForms raises no DragDrop event.
			if (e.Data.GetDataPresent(DataFormats.FileDrop))
				e.Effect = DragDropEffects.Copy;
			else
				e.Effect = DragDropEffects.None;
		}

		private void m_MenuViewSmoothing_Click(object sender, System.EventArgs e)
		{
			if (m_CurrentRendering != null)
				m_CurrentRendering.PauseMovie();
			// Explicit mipmaps count as in use only when automatic mipmaps are off and the user
			// setting is on. They are regenerated only when this changes from off to on across the
			// dialog. Both renderings are updated, and either failure shows one error.
			bool PreviousState = !AutoMipMaps() && this.PersistentState().m_UseMipMaps;
			Form dialog = new Alronor.Forms.ImaginaSmoothing(true, m_D3DDeviceName);
			dialog.ShowDialog(this);
			bool NewState = !AutoMipMaps() && this.PersistentState().m_UseMipMaps;
			if (NewState && (PreviousState != NewState))
			{
				// regenerate mipmaps here as the user has just requested this
				bool Success = UpdateTexture(m_CurrentRendering, m_D3DDevice, true, null);
				if (m_PreviousRendering != null)
					Success &= UpdateTexture(m_PreviousRendering, m_D3DDevice, true, null);
				if (!Success)
					GeneralError();
			}
			// The texture filter follows the settings: Linear when explicit mipmaps are used,
			// Linear when automatic mipmaps exist, None otherwise.
			NewState = !AutoMipMaps() && this.PersistentState().m_UseMipMaps;
			if (NewState)
				m_MipMapFilter = Microsoft.DirectX.Direct3D.TextureFilter.Linear;
			else
				m_MipMapFilter = AutoMipMaps() ? Microsoft.DirectX.Direct3D.TextureFilter.Linear : Microsoft.DirectX.Direct3D.TextureFilter.None;
			if (m_CurrentRendering != null)
				m_CurrentRendering.ResumeMovie();
			// The ribbon check states are synced back from persistent state because the dialog may
			// have changed them.
			m_AntiAliasing.Checked = this.PersistentState().m_MultiSampleAntiAliasing;
			m_FilterZoomingIn.Checked = this.PersistentState().m_SmoothMagnification;
			m_FilterZoomingOut.Checked = this.PersistentState().m_SmoothMinification;

			UpdateScreen();
		}

		private void m_MenuHelpShortcuts_Click(object sender, System.EventArgs e)
		{
			if (m_CurrentRendering != null)
				m_CurrentRendering.PauseMovie();
			System.Windows.Forms.Form dialog = new Alronor.Forms.Shortcuts();
			dialog.ShowDialog(this);
			if (m_CurrentRendering != null)
				m_CurrentRendering.ResumeMovie();
		}

		// accessors to window and bitmaps
		public IntPtr WindowHandle()
		{
			// The window that the 3D device presents to.
			return m_PresentParams.DeviceWindowHandle;
		}
		public void StatusText(string text)
		{
			// Calls from other threads are sent to the UI thread through Invoke, which comes back
			// into this same method. Update forces an immediate repaint so that the text shows
			// during long synchronous work.
			if (m_MainStatusBar != null)
			{
				// does this control need invoking?
				if (m_MainStatusBar.InvokeRequired == true)
				{
					// invoke the delegate in the Forms thread context
					m_MainStatusBar.Invoke(new StatusTextDelegate(StatusText), new object[] { text });
				}
				else
				{
					// text displayed on left of status bar
					m_StatusBarDescription.Text = text;
					m_MainStatusBar.Update();
				}
			}
		}

		// app level events
		private void ImaginaClosing(object sender, FormClosingEventArgs e)
		{
			// destroy any rendered bitmaps etc
			if (m_NextRendering != null)
			{
				// The next, current and previous renderings and the font are disposed first. Then
				// the shared 3D resources are released, and the device is disposed last and marked
				// invalid.
				m_NextRendering.Dispose();
				m_NextRendering = null;
			}
			if (m_CurrentRendering != null)
			{
				m_CurrentRendering.Dispose();
				m_CurrentRendering = null;
			}
			if (m_PreviousRendering != null)
			{
				m_PreviousRendering.Dispose();
				m_PreviousRendering = null;
			}
			if (m_BodyFont != null)
			{
				m_BodyFont.Dispose();
				m_BodyFont = null;
			}
			Release3DResources(false);
			if (m_D3DDevice != null)
			{
				m_D3DDevice.Dispose();
				m_D3DDevice = null;
				m_D3DDeviceValid = false;
			}
		}

		// count of number of supported formats
		public static int NumSupportedVideoFormats()
		{
			// Must equal the number of cases in SupportedVideoFormat: indices 0 to 10 give 11
			// extensions.
			return 11;
		}
		public static string SupportedVideoFormat(int index)
		{
			switch (index)
			{
				case 0:
					return "asf";
				case 1:
					return "avi";
				case 2:
					return "ivf";
				case 3:
					return "m1v";
				case 4:
					return "mp2";
				case 5:
					return "mpe";
				case 6:
					return "mpg";
				case 7:
					return "mpeg";
				case 8:
					return "mov";
				case 9:
					return "wm";
				case 10:
					return "wmv";
			}
			// Any index outside 0 to 10 returns an empty string.
			return "";
		}

		private void m_MenuEditHighlightsMidtonesShadows_Click(object sender, EventArgs e)
		{
			ColourManageCheck();
			if (CheckBitmapExposure())
			{
				// With Shift held, the curve form is constructed with a first argument of true and
				// is not shown modally from here. Otherwise it is shown as a modal dialog.
				if (ShiftPressed == true)
				{
					// temporary - used until all changes are finalised by use of "OK" button
					new Alronor.Forms.ImageCurveTransformations(true, m_CurrentRendering.Bitmap, m_CurrentRendering, m_CurrentRendering.m_RequiresExposure, true);
				}
				else
				{
					Form dialog = new Alronor.Forms.ImageCurveTransformations(false, m_CurrentRendering.Bitmap, m_CurrentRendering, m_CurrentRendering.m_RequiresExposure, true);
					dialog.ShowDialog(this);
				}
			}
		}

		// slide show events
		private void m_SlideShowStaticFade_Click(object sender, EventArgs e)
		{
			// Each slide-show entry stores its type index (0 to 4) in persistent state before
			// starting the shared slide-show handler, which reads it.
			this.PersistentState().m_SlideShowType = 0;
			m_MenuViewSlideShow_Click(sender, e);
		}
		private void m_SlideShowMovingFade_Click(object sender, EventArgs e)
		{
			this.PersistentState().m_SlideShowType = 1;
			m_MenuViewSlideShow_Click(sender, e);
		}
		private void m_SlideShowStaticSweep_Click(object sender, EventArgs e)
		{
			this.PersistentState().m_SlideShowType = 2;
			m_MenuViewSlideShow_Click(sender, e);
		}
		private void m_SlideShowMovingSweep_Click(object sender, EventArgs e)
		{
			this.PersistentState().m_SlideShowType = 3;
			m_MenuViewSlideShow_Click(sender, e);
		}
		private void m_SlideShowDesktop_Click(object sender, EventArgs e)
		{
			this.PersistentState().m_SlideShowType = 4;
			m_MenuViewSlideShow_Click(sender, e);
		}

		public BrasaBex.GaWorld PhysicsWorld()
		{
			return m_PhysicsWorld;
		}

		private void m_MenuViewFileTypes_Click(object sender, EventArgs e)
		{
			if (m_CurrentRendering != null)
				m_CurrentRendering.PauseMovie();
			// On OK, the kept names are cleared, the list is rebuilt under the new file-type
			// settings and the image is reloaded in the current direction. On cancel, only the
			// paused movie is resumed.
			Form dialog = new Alronor.Forms.ImaginaAssociations(1, this.PersistentState(), false);
			if (dialog.ShowDialog(this) == DialogResult.OK)
			{
				m_KeepFileNames.Clear();
				UpdateFileNames();
				LoadImage(m_NavigationDirection);
			}
			else
			{
				if (m_CurrentRendering != null)
					m_CurrentRendering.ResumeMovie();
			}
		}

		private void m_MenuViewIgnore_Click(object sender, EventArgs e)
		{
			if (m_FileName != null)
			{
				if (m_CurrentRendering != null)
					m_CurrentRendering.PauseMovie();
				// Stops browsing of the current file's lowercase extension and sets its category
				// flag to 2. Movies are checked first, then RAW, then EXR, and anything else
				// counts as standard. The list and image are then rebuilt as for the file-type
				// dialog.
				string Extension = ExtensionOnly(m_FileName).ToLower();
				this.PersistentState().BrowseFileType(Extension, false);
				if (IsMovie(m_FileName))
					this.PersistentState().m_BrowseMovies = 2;
				else
				{
					libimage.Managed.GeBitmap.GeFileFormat FileFormat = libimage.Managed.GeBitmap.FileFormat(m_FileName);
					if (FileFormat == libimage.Managed.GeBitmap.GeFileFormat.FILE_FORMAT_RAW)
						this.PersistentState().m_BrowseRaw = 2;
					else if (FileFormat == libimage.Managed.GeBitmap.GeFileFormat.FILE_FORMAT_EXR)
						this.PersistentState().m_BrowseHDR = 2;
					else
						this.PersistentState().m_BrowseStandard = 2;
				}
				m_KeepFileNames.Clear();
				UpdateFileNames();
				LoadImage(m_NavigationDirection);
			}
		}

		public libimage.Managed.GeBitmap ThumbnailPreview()
		{
			return m_ThumbnailPreview;
		}

		private void m_MenuFileRevert_Click(object sender, EventArgs e)
		{
			m_StartButton.Expanded = false;
			if (System.Windows.Forms.MessageBox.Show("Are you sure that you want to revert all changes to this image?", "Question", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes)
			{
				ArrayList Files = null;
				// Runs RevertCurrentRendering through the processing dialog, only after a Yes to
				// the confirmation.
				Form Dialog = new Alronor.Forms.ImageProcessing("", m_CurrentRendering.Bitmap, Files, new Alronor.Forms.BackgroundProcessImageDelegate(Instance.RevertCurrentRendering), null, false, false, false, "Revert Image", "Reverting image, please wait ...");
				Dialog.ShowDialog(this);
			}
		}

		private void m_ButtonRedo_Click(object sender, EventArgs e)
		{
			m_MenuEditRedo_Click(sender, e);
		}

		private void m_ButtonIllumination_Click(object sender, EventArgs e)
		{
			m_MenuEditHighlightsMidtonesShadows_Click(sender, e);
		}

		// create a URL and launch it
		private static bool Purchase()
		{
			// Opens the fixed purchase address through the shell "open" verb. It always returns
			// true, not the result of ShellExecuteEx.
			ShellExecuteInfo Info = new ShellExecuteInfo();
			Info.Size = Marshal.SizeOf(Info);
			Info.Mask = 0x400;
			Info.Verb = "open";
			Info.File = "https://www.paypal.com/cgi-bin/webscr?cmd=_s-xclick&hosted_button_id=YOUR_BUTTON_ID";
			Info.Parameters = "";
			Info.Show = SW_SHOW;
			ShellExecuteEx(ref Info);
			return true;
		}

		// open a web page
		public static void WebSite(string subURL)
		{
			// subURL is appended directly to the fixed base address and opened with the shell
			// "open" verb.
			ShellExecuteInfo Info = new ShellExecuteInfo();
			Info.Size = Marshal.SizeOf(Info);
			Info.Mask = 0x400;
			Info.Verb = "open";
			Info.File = "http://www.photoviewer.example/" + subURL;
			Info.Parameters = "";
			Info.Show = SW_SHOW;
			ShellExecuteEx(ref Info);
		}

		// test for idle time
		public bool IsIdle(bool includingDiagnostics)
		{
			// The window counts as idle once the count of frames without animation reaches the
			// threshold. When diagnostics are included, it is also not idle while diagnostics are
			// on and SecretPressed is true.
			if (includingDiagnostics)
				return((m_StoppedAnimatingFrames >= m_StopAnimatingFrames) && !(m_Diagnostics && SecretPressed));
			else
				return(m_StoppedAnimatingFrames >= m_StopAnimatingFrames);
		}
	}
}
