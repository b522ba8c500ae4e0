/*
 * Saves the current image. FileSave chooses between an in-place save and Save As, then writes only
 * a changed orientation or EXIF data, or does a full save through SaveImage. Each write is handed
 * to an ImageProcessing dialog as a callback, and the callbacks report back through the shared
 * SaveParams success flag, not their return value. A full save bakes view rotation into the
 * pixels, exposes data when needed, and converts to the chosen per-format layout; on success it
 * marks the undo save point and invalidates the cached image and thumbnail.
 */
using System;
using System.ComponentModel;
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
		/// <summary>
		/// Bakes the rendering's orientation into the bitmap: 1 turns it clockwise, 2 flips and
		/// mirrors it (a half turn), 3 turns it anticlockwise, and 0 leaves it. Both orientation
		/// fields are then zeroed so the rotation is not applied again on display. The best-fit
		/// scale and Direct3D resources are rebuilt afterwards.
		/// </summary>
		private void ApplyRotation()
		{
			StatusText("Applying rotation to the image before saving ...");
			switch (m_CurrentRendering.m_Orientation)
			{
				case 1:
				{
					m_CurrentRendering.Bitmap.RotateClockwise();
					break;
				}
				case 2:
				{
					m_CurrentRendering.Bitmap.Flip();
					m_CurrentRendering.Bitmap.Mirror();
					break;
				}
				case 3:
				{
					m_CurrentRendering.Bitmap.RotateAntiClockwise();
					break;
				}
			}
			m_CurrentRendering.m_Orientation = 0;
			m_CurrentRendering.m_OriginalOrientation = 0;
			m_CurrentRendering.Straighten();
			CalculateBestFitScale(m_CurrentRendering, m_ImageWindow);
			UpdateBitmapResources(m_D3DDevice);
		}

		// File save item pressed event
		private void m_MenuFileSave_Click(object sender, System.EventArgs e)
		{
			m_StartButton.Expanded = false;
			FileSave();
		}

		/// <summary>
		/// Formats GeBitmap cannot write are routed to Save As; otherwise the file is locked around
		/// the in-place save and unlocked after it returns.
		/// </summary>
		private bool FileSave()
		{
			bool ok = false;
			if (!GeBitmap.CanSave(m_FileName))
				ok = FileSaveAs(false);
			else
			{
				LockImageFile(m_FileName);
				ok = FileSave(false);
				UnlockImageFile(m_FileName);
			}
			return ok;
		}
		
		/// <summary>
		/// When saving is disabled, this offers the purchase dialog and returns false without
		/// saving; a successful purchase closes the form.
		/// </summary>
		private bool FileSave(bool newFile)
		{
			if (!m_SaveEnabled)
			{
				if (new ImaginaPurchase(m_Random).ShowDialog(this) == DialogResult.Yes)
				{
					if (Purchase())
						Close();				
				}
				return false;
			}
			ImaginaWorkspace.SaveParams saveParams = new ImaginaWorkspace.SaveParams();
			// saveParams.newFile keeps the caller's value. The local flag is also forced true when
			// the file does not exist yet, so a missing file always takes the full save path.
			saveParams.newFile = newFile;
			if (!System.IO.File.Exists(m_FileName))
				newFile = true;
				
			// noChanges holds only for an existing file with no undoable changes; in that case
			// only orientation and EXIF data are written below.
			bool noChanges = (!newFile) && (!m_UndoRedo.HasChanged());
			bool orientationChanged = false;
			
			ImageProcessing processDialogue = null;
			saveParams.newOrientation = m_CurrentRendering.m_Orientation;
			
			if ((noChanges) && (m_CurrentRendering.ChangedOrientation()))
			{
				int degrees = 0;
				// Orientations are shifted to 1-based quarter turns. Example without EXIF:
				// original 0 and current 3 give original 1 and fresh 4, so degrees = (4 - 1) * 90
				// = 270.
				int original = m_CurrentRendering.m_OriginalOrientation + 1;
				int fresh = m_CurrentRendering.m_Orientation + 1;
				// When EXIF rotation is honoured and the file's EXIF orientation is above 1, that
				// rotation is folded into fresh: 8 adds three quarter turns, 3 adds two, 6 adds
				// one, and 7 or any other value adds none. The result is wrapped below 4, and the
				// tag is reset to 1 with m_SaveComments set so the EXIF data gets rewritten.
				if (PersistentState().m_Preferences.m_UseEXIFRotation && m_CurrentRendering.Bitmap.EXIFProperties().Orientation() > 1)
				{
					switch(m_CurrentRendering.Bitmap.EXIFProperties().Orientation())
					{
						case 8 :
						{
							fresh += 3;
							break;
						}
						case 3 :
						{
							fresh += 2;
							break;
						}
						case 6 :
						{
							++fresh;
							break;
						}
						case 7:
						default :
						{
							break;
						}
					}
					if (fresh >= 4)
						fresh -= 4;
					m_SaveComments = true;
					m_CurrentRendering.Bitmap.EXIFProperties().Orientation(1);
				}
				// A negative difference is wrapped by adding a full turn: original 3 and fresh 1
				// give -(2) * 90 + 360 = 180.
				if (original > fresh)
					degrees = -(original - fresh) * 90 + 360;
				else
					degrees = (fresh - original) * 90;
				saveParams.degrees = degrees;
				processDialogue = new ImageProcessing("", m_CurrentRendering.Bitmap, saveParams, new BackgroundProcessImageDelegate(Instance.SaveImageOrientation), null, false, false, false, "Save Image Orientation", "Saving image orientation, please wait ...");
				processDialogue.ShowDialog(this);
				// If the orientation-only write fails, noChanges is cleared so the code falls
				// through to a full save.
				if (!saveParams.success)
					noChanges = false;
				else
					orientationChanged = true;
				// This converts back to 0-based; a fresh value wrapped to 0 gives -1, which maps
				// to 3.
				saveParams.newOrientation = fresh - 1;
				if (saveParams.newOrientation < 0)
					saveParams.newOrientation = 3;
			}
			
			// EXIF data is written on its own only when nothing else changed. On failure
			// m_SaveComments stays set, so a later save tries again.
			if ((noChanges) && (m_SaveComments))
			{
				processDialogue = new ImageProcessing("", m_CurrentRendering.Bitmap, saveParams, new BackgroundProcessImageDelegate(Instance.SaveImageEXIFInformation), null, false, false, false, "Save Image EXIF Information", "Saving image EXIF information, please wait ...");
				processDialogue.ShowDialog(this);
				if (saveParams.success)
					m_SaveComments = false;
				else
				{
					MessageBox.Show("Could not save EXIF information to file " + FileNameOnly(m_FileName), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}

			
			// Nothing more to write, so Save is disabled. Only after an orientation write are the
			// cache and thumbnail invalidated and the rendering set to the saved orientation. The
			// return value reflects only that write, so an EXIF-only save returns false.
			if (noChanges)
			{
				m_ButtonSave.Enabled = false;
				m_MenuFileSave.Enabled = m_ButtonSave.Enabled;
				if (orientationChanged)
				{
					ImageCache.Invalidate(m_FileName, m_CurrentRendering);
					ImageThumbnails.Invalidate(m_FileName, false);
					m_CurrentRendering.Orientation(saveParams.newOrientation);
				}
				return orientationChanged;
			}
			
			// Compression stays 1.0 except for JPG, which uses the stored JPG option. Each
			// format's options dialog is shown unless its permanent or temporary don't-ask flag is
			// set. The dialog result is ignored; SaveImage reads the chosen options from
			// persistent state.
			saveParams.compression = 1.0f;
			bool isDDSFormat = GeBitmap.FileFormat(m_FileName) == GeBitmap.GeFileFormat.FILE_FORMAT_DDS;
			bool isPNGFormat = GeBitmap.FileFormat(m_FileName) == GeBitmap.GeFileFormat.FILE_FORMAT_PNG;
			bool isTGAFormat = GeBitmap.FileFormat(m_FileName) == GeBitmap.GeFileFormat.FILE_FORMAT_TGA;
			bool isJPGFormat = GeBitmap.FileFormat(m_FileName) == GeBitmap.GeFileFormat.FILE_FORMAT_JPG;
			if (isDDSFormat)
			{
				if (!PersistentState().m_DDSFileOptions.m_DontAsk && !PersistentState().m_DDSFileOptions.m_DontAskTemporarily)
				{
					DDSFileOptions ddsSaving = new DDSFileOptions();
					ddsSaving.ShowDialog(this);
				}
			}
			else if (isPNGFormat)
			{
				if (!PersistentState().m_PNGFileOptions.m_DontAsk && !PersistentState().m_PNGFileOptions.m_DontAskTemporarily)
				{
					PNGFileOptions pngSaving = new PNGFileOptions();
					pngSaving.ShowDialog(this);
				}
			}
			else if (isTGAFormat)
			{
				if (!PersistentState().m_TGAFileOptions.m_DontAsk && !PersistentState().m_TGAFileOptions.m_DontAskTemporarily)
				{
					TGAFileOptions tgaSaving = new TGAFileOptions();
					tgaSaving.ShowDialog(this);
				}
			}
			else if (isJPGFormat)
			{
				if (!PersistentState().m_JPGFileOptions.m_DontAsk && !PersistentState().m_JPGFileOptions.m_DontAskTemporarily)
				{
					JPGFileOptions jpgSaving = new JPGFileOptions();
					jpgSaving.ShowDialog(this);
				}
				saveParams.compression = PersistentState().m_JPGFileOptions.m_Compression;
			}
			processDialogue = new ImageProcessing("Save", m_CurrentRendering.Bitmap, saveParams, new BackgroundProcessImageDelegate(Instance.SaveImage), null, false, false, false, "Save Image", "Saving image, please wait ...");
			processDialogue.ShowDialog(this);
			if (!saveParams.success)
			{
				MessageBox.Show("Could not save to file " + FileNameOnly(m_FileName), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			return saveParams.success;
		}

		/// <summary>
		/// Writes the rotation in degrees straight to the file, working on
		/// m_CurrentRendering.Bitmap and m_FileName rather than the bitmap argument. As in the two
		/// callbacks below, the outcome goes into saveParams.success and the return value is always
		/// true.
		/// </summary>
		public bool SaveImageOrientation(GeBitmap bitmap, object baseArguments)
		{
			ImaginaWorkspace.SaveParams saveParams = baseArguments as ImaginaWorkspace.SaveParams;
			saveParams.success = m_CurrentRendering.Bitmap.SaveOrientation(m_FileName, saveParams.degrees);
			return true;
		}

		public bool SaveImageEXIFInformation(GeBitmap bitmap, object baseArguments)
		{
			ImaginaWorkspace.SaveParams saveParams = baseArguments as ImaginaWorkspace.SaveParams;
			saveParams.success = m_CurrentRendering.Bitmap.EXIFProperties().Save(m_FileName);
			return true;
		}

		public bool SaveImage(GeBitmap bitmap, object baseArguments)
		{
			ImaginaWorkspace.SaveParams saveParams = baseArguments as ImaginaWorkspace.SaveParams;
			bool ok = false;
			bool isDDSFormat = GeBitmap.FileFormat(m_FileName) == GeBitmap.GeFileFormat.FILE_FORMAT_DDS;
			bool isPNGFormat = GeBitmap.FileFormat(m_FileName) == GeBitmap.GeFileFormat.FILE_FORMAT_PNG;
			bool isTGAFormat = GeBitmap.FileFormat(m_FileName) == GeBitmap.GeFileFormat.FILE_FORMAT_TGA;
			bool isJPGFormat = GeBitmap.FileFormat(m_FileName) == GeBitmap.GeFileFormat.FILE_FORMAT_JPG;
			// Any pending or changed orientation is baked into the pixels first, using the
			// orientation FileSave computed.
			if ((m_CurrentRendering.Orientation() != 0) || (m_CurrentRendering.ChangedOrientation()))
			{
				m_CurrentRendering.Orientation(saveParams.newOrientation);
				ApplyRotation();
			}

			bool exifOk = true;
			bool exposeDeleteDuplicate = false;
			GeBitmap saveSource = m_CurrentRendering.Bitmap;
			// A bitmap needing exposure that is saved to a non-HDR file is exposed on a copy,
			// which is disposed at the end, so the displayed bitmap keeps its data. Otherwise an
			// HDR bitmap has its exposure point and range set in place to 0.5 and 1.0 before
			// saving.
			if ((m_CurrentRendering.m_RequiresExposure) && (!GeBitmap.IsFileHighDynamicRange(m_FileName)))
			{
				saveSource = new GeBitmap(m_CurrentRendering.Bitmap);
				exposeDeleteDuplicate = true;
				ImageTexture.ExposeBitmap(saveSource, true, true, true);
			}
			else if (m_CurrentRendering.Bitmap.IsHighDynamicRange)
			{
				m_CurrentRendering.Bitmap.ExposurePoint = 0.5f;
				m_CurrentRendering.Bitmap.ExposureRange = 1.0f;
			}
				
			if (isDDSFormat)
			{
				// Formats 7 and 8 (DXT1/DXT3 below) are written only when width and height are
				// multiples of 4, tested with a mask of 3. For example, a width of 1022 gives 1022
				// & 3 = 2, so nothing is written and ok stays false. A level of -1 is passed when
				// mipmap generation is off.
				int miniMapLevel = PersistentState().m_DDSFileOptions.m_Format == 7 || PersistentState().m_DDSFileOptions.m_Format == 8 ? 4 : 1;
				if ((miniMapLevel <= 1) || ((((saveSource.Width & (miniMapLevel - 1)) == 0) && ((saveSource.Height & (miniMapLevel - 1)) == 0))))
				{
					if (!PersistentState().m_DDSFileOptions.m_GenerateMipmaps)
						miniMapLevel = -1;
					GeMipmap ddsMipmap = new GeMipmap(saveSource, miniMapLevel);
					// Each format value picks a pixel layout, bit depth and channel masks; a value
					// outside 0 to 8 saves the mipmap unconverted.
					switch (PersistentState().m_DDSFileOptions.m_Format)
					{
						case 0:
						{
							ddsMipmap.Convert(GeBitmap.GeConversionQuality.QUALITY_HIGH, GeBitmap.GePixelFormat.PIXEL_FORMAT_RGBA, 16, 0xf800, 0x07e0, 0x001f, 0x0000);
							break;
						}
						case 1:
						{
							ddsMipmap.Convert(GeBitmap.GeConversionQuality.QUALITY_HIGH, GeBitmap.GePixelFormat.PIXEL_FORMAT_RGBA, 16, 0x7c00, 0x03e0, 0x001f, 0x8000);
							break;
						}
						case 2:
						{
							ddsMipmap.Convert(GeBitmap.GeConversionQuality.QUALITY_HIGH, GeBitmap.GePixelFormat.PIXEL_FORMAT_RGBA, 16, 0x0f00, 0x00f0, 0x000f, 0xf000);
							break;
						}
						case 3:
						{
							ddsMipmap.Convert(GeBitmap.GeConversionQuality.QUALITY_HIGH, GeBitmap.GePixelFormat.PIXEL_FORMAT_RGBA, 24, 0xff0000, 0x00ff00, 0x0000ff, 0x000000);
							break;
						}
						case 4:
						{
							ddsMipmap.Convert(GeBitmap.GeConversionQuality.QUALITY_HIGH, GeBitmap.GePixelFormat.PIXEL_FORMAT_RGBA, 32, 0x00ff0000, 0x0000ff00, 0x000000ff, 0xff000000);
							break;
						}
						case 5:
						{
							ddsMipmap.Convert(GeBitmap.GeConversionQuality.QUALITY_HIGH, GeBitmap.GePixelFormat.PIXEL_FORMAT_RGBA_HDR, 64, 0, 0x00000001, 0x00000002, 0x00000003);
							break;
						}
						case 6:
						{
							ddsMipmap.Convert(GeBitmap.GeConversionQuality.QUALITY_HIGH, GeBitmap.GePixelFormat.PIXEL_FORMAT_RGBA_HDR, 128, 0, 0x00000001, 0x00000002, 0x00000003);
							break;
						}
						case 7:
						{
							ddsMipmap.Convert(GeBitmap.GeConversionQuality.QUALITY_HIGH, GeBitmap.GePixelFormat.PIXEL_FORMAT_DXT1);
							break;
						}
						case 8:
						{
							ddsMipmap.Convert(GeBitmap.GeConversionQuality.QUALITY_HIGH, GeBitmap.GePixelFormat.PIXEL_FORMAT_DXT3);
							break;
						}
					}
					ok = ddsMipmap.Save(m_FileName, saveParams.compression);
					ddsMipmap.Dispose();
					ddsMipmap = null;
				}				
			}
			else if (isPNGFormat && PersistentState().m_PNGFileOptions.m_Format != 1) // 32bit
			{
				GeBitmap pngBitmap = new GeBitmap(saveSource);
				switch (PersistentState().m_PNGFileOptions.m_Format)
				{
					case 0:
					{
						pngBitmap.Convert(GeBitmap.GeConversionQuality.QUALITY_HIGH, GeBitmap.GePixelFormat.PIXEL_FORMAT_RGBA, 24, 0x000000ff, 0x0000ff00, 0x00ff0000, 0x00000000);
						break;
					}
				}
				ok = pngBitmap.Save(m_FileName, saveParams.compression);
				pngBitmap.Dispose();
				pngBitmap = null;
			}
			else if (isTGAFormat && PersistentState().m_TGAFileOptions.m_Format != 2) // 32bit
			{
				GeBitmap tgaBitmap = new GeBitmap(saveSource);
				switch (PersistentState().m_TGAFileOptions.m_Format)
				{
					case 0:
					{
						tgaBitmap.Convert(GeBitmap.GeConversionQuality.QUALITY_HIGH, GeBitmap.GePixelFormat.PIXEL_FORMAT_RGBA, 16, 0x7c00, 0x03e0, 0x001f, 0x0000);
						break;
					}
					case 1:
					{
						tgaBitmap.Convert(GeBitmap.GeConversionQuality.QUALITY_HIGH, GeBitmap.GePixelFormat.PIXEL_FORMAT_RGBA, 24, 0x000000ff, 0x0000ff00, 0x00ff0000, 0x00000000);
						break;
					}
				}
				ok = tgaBitmap.Save(m_FileName, saveParams.compression);
				tgaBitmap.Dispose();
				tgaBitmap = null;
			}
			else
			{
				ok = saveSource.Save(m_FileName, saveParams.compression);
				// Only this plain path writes EXIF data, when comments are pending or the file is
				// new. A failed EXIF write leaves m_SaveComments set but does not change ok.
				if ((m_SaveComments) || (saveParams.newFile))
				{
					exifOk = m_CurrentRendering.Bitmap.EXIFProperties().Save(m_FileName);
					if (exifOk)
						m_SaveComments = false;
				}
			}
			if (exposeDeleteDuplicate)
			{
				saveSource.Dispose();
				saveSource = null;
			}
			// A successful write sets the undo save point and drops stale cache and thumbnail
			// entries; the toolbar is refreshed in every case.
			if (ok)
			{	
				m_ButtonSave.Enabled = false;
				m_UndoRedo.SetSavePoint();
				SetupUndoInterface();
				ImageCache.Invalidate(m_FileName, m_CurrentRendering);
				ImageThumbnails.Invalidate(m_FileName, false);
			}
			SetupToolbar();
			saveParams.success = ok;
			return true;
		}

		// Add extension to the save dialogue if necessary
		public void SaveAddExtension(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// FilterIndex is 1-based and entry 1 is the combined list, so index 2 maps to
			// m_SaveAsExtensions[0]. The old extension's length is trimmed and the new one
			// appended with no dot, so pic.png with an entry for jpg becomes pic.jpg.
			SaveFileDialog objFile = sender as SaveFileDialog;
			if (objFile.FilterIndex > 1 && objFile.FilterIndex - 2 < GeBitmap.NumSupportedFormats())
			{
				string extension = m_SaveAsExtensions[objFile.FilterIndex - 2] as string;
				string newFile = new System.IO.FileInfo(objFile.FileName).FullName;
				string oldExtension = ExtensionOnly(objFile.FileName);
				newFile = newFile.Substring(0, newFile.Length - oldExtension.Length);
				newFile += extension;
				objFile.FileName = newFile;
			}
		}

		// File save as menu item selected event
		private void m_MenuFileSaveAs_Click(object sender, System.EventArgs e)
		{
			m_StartButton.Expanded = false;
			FileSaveAs(false);
		}

		/// <summary>
		/// Shows the same purchase prompt as FileSave when saving is disabled. The dialog starts at
		/// the current name, with the extension changed to jpg if GeBitmap cannot save that type.
		/// OverwritePrompt is off, so existing files are replaced without asking.
		/// </summary>
		private bool FileSaveAs(bool selectCurrentImage)
		{
			// See if upgrade is present
			
			if (!m_SaveEnabled)
			{
				if (new ImaginaPurchase(m_Random).ShowDialog(this) == DialogResult.Yes)
				{
					if (Purchase())
						Close();				
				}
				return false;
			}
			string extension = "";
			
			// Open file save dialogue
			SaveFileDialog objFile = new SaveFileDialog();
			objFile.Reset();
			objFile.AddExtension = true;
			objFile.AutoUpgradeEnabled = true;
			objFile.CheckPathExists = true;
			objFile.CreatePrompt = false;
			objFile.DefaultExt = extension.Length == 0 ? "jpg" : extension;
			objFile.DereferenceLinks = true;
			objFile.FileName = m_FileName;
			objFile.FilterIndex = 0;
			objFile.InitialDirectory = ProjectLocation();
			objFile.OverwritePrompt = false;
			objFile.RestoreDirectory = true;
			objFile.Title = "Save As File";
			objFile.ValidateNames = true;
			if (!GeBitmap.CanSave(objFile.FileName))
			{
				string newFile = new System.IO.FileInfo(objFile.FileName).FullName;
				string oldExtension = ExtensionOnly(objFile.FileName);
				newFile = newFile.Substring(0, newFile.Length - oldExtension.Length);
				newFile += "jpg";
				objFile.FileName = newFile;
			}
			objFile.FileOk += new System.ComponentModel.CancelEventHandler(SaveAddExtension);
			// The first filter entry lists every supported extension joined by semicolons; the bar
			// check keeps a semicolon from directly following it.
			objFile.Filter = "All Image Files (*.*)|";
				
			// Add in the extensions
			extension = ExtensionOnly(objFile.FileName).ToLower();		
			for (int i = 0; i < GeBitmap.NumSupportedFormats(); ++i)
			{
				string testExtension = GeBitmap.SupportedFormat(i, true);
				if (testExtension.Length != 0)
				{
					if (objFile.Filter[objFile.Filter.Length - 1] != '|')
						objFile.Filter += ";";
					objFile.Filter += "*." + testExtension;
				}
			}	
			
			// Save File Dialogue
			m_SaveAsExtensions.Clear();
			// Per-format entries start at filter index 2 and are added to m_SaveAsExtensions in
			// the same order, which SaveAddExtension relies on. The entry matching the current
			// extension is preselected.
			int filterIndex = 2;
			for (int i = 0; i < GeBitmap.NumSupportedFormats(); ++i)
			{
				string testExtension = GeBitmap.SupportedFormat(i, true);
				if (testExtension.Length != 0)
				{
					objFile.Filter += "|" + testExtension.ToUpper() + " Image Files|*." + testExtension;
					m_SaveAsExtensions.Add(testExtension);
					if (extension.Equals(testExtension))
						objFile.FilterIndex = filterIndex;
					++filterIndex;
				}
			}
			bool ok = false;
			// The dialog reopens after an unsupported name; cancel leaves ok false.
			while (objFile.ShowDialog(this) == DialogResult.OK)
			{
				if (GeBitmap.CanSave(objFile.FileName))
				{
					bool newFile = false;
					// A different target name sets newFile, which forces a full save in FileSave.
					// With the same format and an existing source, the old file is first copied to
					// the target and its attributes reset to Normal.
					bool differentFormat = GeBitmap.FileFormat(m_FileName) != GeBitmap.FileFormat(objFile.FileName);
					LockImageFile(objFile.FileName);
					if (!(m_FileName.ToLower().Equals(objFile.FileName.ToLower())))
					{
						if (System.IO.File.Exists(m_FileName) && !differentFormat)
						{
							LockImageFile(m_FileName);
							System.IO.File.Copy(m_FileName, objFile.FileName, true);
							System.IO.File.SetAttributes(objFile.FileName, System.IO.FileAttributes.Normal);
							UnlockImageFile(m_FileName);
							newFile = true; // Take this to mean it does not exist any more
						}
						else
							newFile = true; // It hasn't been saved to that name, its an export
					}
					// The cache entry for the old name is invalidated before m_FileName switches
					// to the new name.
					m_ImageCache.Invalidate(m_FileName, null);
					m_FileName = objFile.FileName;
					SetupTitle(m_FileName);
					// Do the save operation
					ok = FileSave(newFile);
					UnlockImageFile(objFile.FileName);
					if (selectCurrentImage)
						UpdateFileNames(m_FileNames[m_CurrentImage] as string);
					else
						UpdateFileNames(m_FileName);
					break;
				}
				MessageBox.Show("Please enter a valid file name using a supported file type extension.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			return ok;
		}
	} // Class
} // Namespace
