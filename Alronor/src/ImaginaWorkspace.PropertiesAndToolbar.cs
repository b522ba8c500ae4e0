/*
 * Fills the ribbon's property labels from the current file's dates and EXIF metadata, and builds a
 * compact one-line summary in m_ShortFileProperties. Enables or disables toolbar and menu items
 * from the loaded file, the current rendering, the undo/redo state and the active window
 * operation. Forwards toolbar button clicks to the matching menu handlers. Copies tagged file
 * paths to the clipboard as a file drop, and crops and resizes the current bitmap to the primary
 * screen's aspect ratio through the ImageProcessing dialog.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using Microsoft.DirectX.Direct3D;
using libimage.Managed;
using Alronor.Forms;

namespace Alronor
{
  public sealed partial class ImaginaWorkspace : Office2007RibbonForm
  {
    /// <summary>
    /// Clears the labels, then fills them from one of three sources: nothing when rendering is
    /// null, only file dates when bitmap is null, or file dates plus EXIF fields otherwise.
    /// m_ShortFileProperties is null in the first two cases. Otherwise it is a bracketed summary
    /// such as "[date]  [ISO 200]  [T ...]  [F/2.80]  [FL ...]  [sRGB colour]". Empty labels then
    /// get placeholder text and the ribbon is laid out again.
    /// </summary>
    void FileProperties(string fileName, libimage.Managed.GeBitmap bitmap, ImageRendering rendering)
    {
      SetupTitle(fileName);

      // Clearing first matters because later steps append with += and test Length to decide on a
      // separator, so text left from the previous file would carry over.
      m_PropertiesNotesLabel.Text = "";
      m_PropertiesFileLabel.Text = "";
      m_PropertiesCameraLabel.Text = "";
      m_PropertiesShotLabel1.Text = "";
      m_PropertiesShotLabel2.Text = "";

      m_PropertiesGPSLabel.Text = "";

      if (rendering == null)
      {
        m_ShortFileProperties = null;
      }
      else
      {
        if (bitmap == null)
        {
          System.IO.FileInfo fileInfo = new System.IO.FileInfo(fileName);
          m_PropertiesFileLabel.Text += "Created: " + fileInfo.CreationTime.ToString("f") + "\r\nModified: " + fileInfo.LastWriteTime.ToString("f");
          m_ShortFileProperties = null;
        }
        else
        {
          GeEXIFProperties exifProperties = bitmap.EXIFProperties();
          System.IO.FileInfo fileInfo = new System.IO.FileInfo(fileName);
          // A TimeTaken of 0 means no capture time. TimeTakenUtc is read as a Windows file time,
          // converted to local time and formatted with "f" (long date, short time).
          if (exifProperties.TimeTaken() != 0)
          {
            DateTime ttaken = DateTime.FromFileTimeUtc((long)exifProperties.TimeTakenUtc());
            ttaken = ttaken.ToLocalTime();
            m_PropertiesFileLabel.Text += "Taken: " + ttaken.ToString("f") + "\r\n";
          }
          m_PropertiesFileLabel.Text += "Created: " + fileInfo.CreationTime.ToString("f") + "\r\nModified: " + fileInfo.LastWriteTime.ToString("f");
          // The summary starts with the last-write date in short date form, and each EXIF field
          // that is present appends a bracketed item after two spaces.
          m_ShortFileProperties = "[" + fileInfo.LastWriteTime.ToString("d") + "]";

          // Each label uses the same pattern: a newline is added only if the label already has
          // text, so the first entry has no leading blank line. Title, Author, Make and Model are
          // passed through LimitStringSize with m_StopAnimatingFrames as the limit.
          if (exifProperties.Title().Length > 0)
          {
            if (m_PropertiesNotesLabel.Text.Length > 0)
            {
              m_PropertiesNotesLabel.Text += "\r\n";
            }
            m_PropertiesNotesLabel.Text += "Title: " + LimitStringSize(exifProperties.Title(), m_StopAnimatingFrames);
          }

          if (exifProperties.Author().Length > 0)
          {
            if (m_PropertiesNotesLabel.Text.Length > 0)
            {
              m_PropertiesNotesLabel.Text += "\r\n";
            }
            m_PropertiesNotesLabel.Text += "Author: " + LimitStringSize(exifProperties.Author(), m_StopAnimatingFrames);
          }

          if (exifProperties.CameraMake().Length > 0)
          {
            if (m_PropertiesCameraLabel.Text.Length > 0)
            {
              m_PropertiesCameraLabel.Text += "\r\n";
            }
            m_PropertiesCameraLabel.Text += "Make: " + LimitStringSize(exifProperties.CameraMake(), m_StopAnimatingFrames);
          }

          if (exifProperties.CameraModel().Length > 0)
          {
            if (m_PropertiesCameraLabel.Text.Length > 0)
            {
              m_PropertiesCameraLabel.Text += "\r\n";
            }
            m_PropertiesCameraLabel.Text += "Model: " + LimitStringSize(exifProperties.CameraModel(), m_StopAnimatingFrames);
          }

          // ISO uses -1 as its "absent" value, whereas exposure time, aperture and focal length
          // count as present only when greater than zero.
          if (exifProperties.ISO() != -1)
          {
            m_ShortFileProperties += "  [ISO " + exifProperties.ISO() + "]";

            if (m_PropertiesShotLabel1.Text.Length > 0)
            {
              m_PropertiesShotLabel1.Text += "\r\n";
            }
            m_PropertiesShotLabel1.Text += "ISO: " + exifProperties.ISO();
          }

          if (exifProperties.ExposureTime() > 0f)
          {
            m_ShortFileProperties += "  [T " + exifProperties.ExposureTimeText() + "]";

            if (m_PropertiesShotLabel1.Text.Length > 0)
            {
              m_PropertiesShotLabel1.Text += "\r\n";
            }
            m_PropertiesShotLabel1.Text += "Exposure Time: " + exifProperties.ExposureTimeText();
          }

          // A non-zero bias joins the exposure time line as ", Bias: ..." when exposure time was
          // printed, otherwise it takes its own line; a zero bias is never shown.
          if (exifProperties.ExposureBias() != 0f)
          {
            if (exifProperties.ExposureTime() > 0f)
            {
              m_PropertiesShotLabel1.Text += ", Bias: " + exifProperties.ExposureBiasText();
            }
            else
            {
              if (m_PropertiesShotLabel1.Text.Length > 0)
              {
                m_PropertiesShotLabel1.Text += "\r\n";
              }
              m_PropertiesShotLabel1.Text += "Exposure Bias: " + exifProperties.ExposureBiasText();
            }
          }

          if (exifProperties.ApertureFNumber() > 0f)
          {
            m_ShortFileProperties += "  [F/" + exifProperties.ApertureFNumber().ToString("N2") + "]";

            if (m_PropertiesShotLabel1.Text.Length > 0)
            {
              m_PropertiesShotLabel1.Text += "\r\n";
            }
            m_PropertiesShotLabel1.Text += "Aperture F Stop: " + exifProperties.ApertureFNumber().ToString("N2");
          }

          if (exifProperties.FocalLength() > 0f)
          {
            // The summary uses FocalLengthText(false) and the label uses FocalLengthText(true), so
            // the two texts can differ.
            m_ShortFileProperties += "  [FL " + exifProperties.FocalLengthText(false) + "]";

            if (m_PropertiesShotLabel1.Text.Length > 0)
            {
              m_PropertiesShotLabel1.Text += "\r\n";
            }
            m_PropertiesShotLabel1.Text += "Focal Length: " + exifProperties.FocalLengthText(true);
          }

          // The colour space always adds exactly one summary item; any value other than sRGB or
          // Adobe RGB gives "[unknown colour space]".
          if (exifProperties.ColourSpace() == GeEXIFProperties.GeColourSpace.COLOUR_SPACE_SRGB)
          {
            m_ShortFileProperties += "  [sRGB colour]";
          }
          else if (exifProperties.ColourSpace() == GeEXIFProperties.GeColourSpace.COLOUR_SPACE_ADOBE_RGB)
          {
            m_ShortFileProperties += "  [Adobe RGB colour]";
          }
          else
          {
            m_ShortFileProperties += "  [unknown colour space]";
          }

          // The GPS label gets three lines, latitude, longitude and altitude, and the last one has
          // no trailing newline.
          if (exifProperties.HasLocation())
          {
            m_PropertiesGPSLabel.Text += exifProperties.LatitudeText() + "\r\n";
            m_PropertiesGPSLabel.Text += exifProperties.LongitudeText() + "\r\n";
            m_PropertiesGPSLabel.Text += exifProperties.AltitudeText();
          }

          if (exifProperties.Comments().Length > 0)
          {
            // Format comment lines as not to go beyond the end of the display, this means adding an extra new line after so many spaces etc.

            String comments = exifProperties.Comments();

            // Counts printable non-space characters and, at the first space after the count
            // reaches m_StopAnimatingFrames, inserts "\r\n" after that space and resets the count.
            // Characters below space are neither counted nor reset the count. n += 2 skips the
            // inserted pair. Example with limit 5 and "hello world": the space at index 5 reaches
            // the limit, the text becomes "hello \r\nworld", and n moves to 7 and then to 8 ('w').
            for (int n = 0, charCount = 0; n < comments.Length; n++)
            {
              if (comments[n] == ' ')
              {
                if (charCount >= m_StopAnimatingFrames)
                {
                  comments = comments.Insert(n + 1, "\r\n");
                  charCount = 0;
                  n += 2;
                }
              }
              else if (comments[n] > ' ')
              {
                charCount++;
              }
            }
          }
        }
      }
      // The placeholders also apply on the null-rendering path. The file label and
      // m_PropertiesShotLabel2 get none, so they can stay empty.
      if (m_PropertiesNotesLabel.Text.Length == 0)
      {
        m_PropertiesNotesLabel.Text = "No notes";
      }
      m_PropertiesCameraLabel.Text = (m_PropertiesCameraLabel.Text.Length > 0) ? m_PropertiesCameraLabel.Text : "No camera data";
      m_PropertiesShotLabel1.Text = (m_PropertiesShotLabel1.Text.Length > 0) ? m_PropertiesShotLabel1.Text : "No shot data";
      m_PropertiesGPSLabel.Text = (m_PropertiesGPSLabel.Text.Length > 0) ? m_PropertiesGPSLabel.Text : "No GPS data";   

      // Each ribbon bar is laid out again first, so its size reflects the new label text before
      // the panel and the ribbon are laid out and repainted.
      m_RibbonBarPropertiesNotes.RecalcLayout();
      m_RibbonBarPropertiesDates.RecalcLayout();
      m_RibbonBarPropertiesCamera.RecalcLayout();
      m_RibbonBarPropertiesShot.RecalcLayout();
      m_RibbonBarPropertiesGPS.RecalcLayout();

      m_RibbonPanelProperties.PerformLayout();
      m_RibbonPanelProperties.Update();
      m_RibbonControl.RecalcLayout();
      m_RibbonControl.Update();
    }

    public PresentParameters PresentParams()
    {
      return m_PresentParams;
    }

    /// <summary>
    /// Each toolbar handler passes the same sender and arguments to its menu handler, so every
    /// action has a single implementation.
    /// </summary>
    private void m_ButtonPrevious_Click(object sender, EventArgs e)
    {
      m_MenuViewPrevious_Click(sender, e);
    }

    private void m_ButtonNext_Click(object sender, EventArgs e)
    {
      m_MenuViewNext_Click(sender, e);
    }

    private void m_ButtonBestFit_Click(object sender, EventArgs e)
    {
      m_MenuViewBestFit_Click(sender, e);
    }

    private void m_ButtonActualSize_Click(object sender, EventArgs e)
    {
      m_MenuViewActualSize_Click(sender, e);
    }

    private void m_ButtonZoomIn_Click(object sender, EventArgs e)
    {
      m_MenuViewZoomIn_Click(sender, e);
    }

    private void m_ButtonZoomOut_Click(object sender, EventArgs e)
    {
      m_MenuViewZoomOut_Click(sender, e);
    }

    private void m_ButtonSave_Click(object sender, EventArgs e)
    {
      m_MenuFileSave_Click(sender, e);
    }

    /// <summary>
    /// The Open button maps to folder selection, not to opening a single file.
    /// </summary>
    private void m_ButtonOpen_Click(object sender, EventArgs e)
    {
      m_MenuFileSelectFolder_Click(sender, e);
    }

    private void m_ButtonRotateClockwise_Click(object sender, EventArgs e)
    {
      m_MenuEditRotateClockwise_Click(sender, e);
    }

    private void m_ButtonRotateAntiClockwise_Click(object sender, EventArgs e)
    {
      m_MenuEditAntiClockwise_Click(sender, e);
    }

    private void m_ButtonCrop_Click(object sender, EventArgs e)
    {
      m_MenuEditCrop_Click(sender, e);
    }

    private void m_ButtonUndo_Click(object sender, EventArgs e)
    {
      m_MenuEditUndo_Click(sender, e);
    }

    private void m_ButtonSlideShow_Click(object sender, EventArgs e)
    {
      m_MenuViewSlideShow_Click(sender, e);
    }

    private void m_TagImage_Click(object sender, EventArgs e)
    {
      m_MenuFileTagImage_Click(sender, e);
    }

    private void m_ButtonBrightnessContrastGamma_Click(object sender, EventArgs e)
    {
      m_MenuEditBrightnessContrastGamma_Click(sender, e);
    }

    private void m_ButtonColourSaturation_Click(object sender, EventArgs e)
    {
      m_MenuEditColourSaturation_Click(sender, e);
    }

    /// <summary>
    /// Pressing Compare sets m_ShowUndo so the next UpdateScreen shows an earlier state. With Shift
    /// held, the index is the undo/redo save point; otherwise it is -1. The current rendering
    /// segments are released before the redraw.
    /// </summary>
    private void m_ButtonCompare_MouseDown_1(object sender, MouseEventArgs e)
    {
      m_ShowUndo = true;
      m_ShowUndoIndex = (ShiftPressed ? m_UndoRedo.GetSavePoint() : -1);
      ReleaseCurrentRenderingSegments();
      UpdateScreen();
    }

    /// <summary>
    /// On release the flag is cleared and the undo rendering segments are released before the
    /// redraw.
    /// </summary>
    private void m_ButtonCompare_MouseUp_1(object sender, MouseEventArgs e)
    {
      if (m_ShowUndo)
      {
        m_ShowUndo = false;
      }
      ReleaseLastUndoRenderingSegments();
      UpdateScreen();
    }

    /// <summary>
    /// Leaving the button clears the flag and redraws, but releases no segments, unlike the
    /// mouse-up handler.
    /// </summary>
    private void m_ButtonCompare_MouseLeave(object sender, EventArgs e)
    {
      if (m_ShowUndo)
      {
        m_ShowUndo = false;
      }
      UpdateScreen();
    }

    private void m_ButtonDelete_Click(object sender, EventArgs e)
    {
      m_MenuFileDelete_Click(sender, e);
    }

    private void m_ButtonStraightenHorizontally_Click(object sender, EventArgs e)
    {
      m_MenuEditStraightenHorizon_Click(sender, e);
    }

    private void m_ButtonSmoothMagnification_Click(object sender, EventArgs e)
    {
      m_MenuViewSmoothing_Click(sender, e);
    }

    private void m_ButtonResize_Click(object sender, EventArgs e)
    {
      m_MenuEditResize_Click(sender, e);
    }

    private void m_ButtonEmailTaggedImages_Click(object sender, EventArgs e)
    {
      m_MenuFileEMailTaggedImages_Click(sender, e);
    }   

    /// <summary>
    /// Always returns true.
    /// </summary>
    public bool HistogramVisible()
    {
      return true;
    }

    /// <summary>
    /// Only starts m_Timer; it does not change m_FrameTime or m_FrameCount.
    /// </summary>
    public void ResetTimer()
    {
      m_Timer.Start();
    }

    public float FrameTime()
    {
      return (float)m_FrameTime;
    }

    public long FrameCount()
    {
      return m_FrameCount;
    }
    /// <summary>
    /// The array is sized from TaggedList().Count before enumeration, and each tagged path is
    /// placed in order. The FileDrop data is set with autoConvert true, and SetDataObject(data,
    /// true) keeps the clipboard content after the application exits. With no tagged images, an
    /// empty drop list is placed.
    /// </summary>
    public void CopyTaggedFiles(bool showMessage)
    {
      DataObject data = new DataObject();

      String[] fileList = new String[TaggedList().Count];

      int count = 0;
      foreach (TaggedImage taggedImage in TaggedList())
      {
        fileList[count++] = taggedImage.m_FileName;
      }

      data.SetData(DataFormats.FileDrop, true, fileList);

      Clipboard.SetDataObject(data, true);

      if (showMessage)
      {
        MessageBox.Show("All tagged images have now been copied to the clipboard, ready for pasting elsewhere.", "Information", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
      }
    }

    /// <summary>
    /// processing is true while any window operation is active. isBitmap means a rendering exists
    /// that is not a movie. hasBitmap needs a file name and either a valid bitmap or a movie.
    /// Editable means a still bitmap while idle, and viewable means a movie while idle. Example:
    /// with a movie loaded and no operation running, the rotate buttons are enabled through
    /// hasViewableImage, while crop, resize and flip stay disabled.
    /// </summary>
    public void SetupToolbar()
    {
      bool processing = !(m_WindowOperation == WindowOperation.None);

      bool isBitmap = (m_CurrentRendering != null) ? (!m_CurrentRendering.IsMovie()) : false;
      bool hasBitmap = (m_FileName != null) && (m_CurrentRendering != null) && (m_CurrentRendering.BitmapIsValid() || m_CurrentRendering.IsMovie());
      bool hasEditableBitmap = hasBitmap && isBitmap && !processing;
      bool hasViewableImage = hasBitmap && !isBitmap && !processing;

      if (m_FileName != null)
      {
        libimage.Managed.GeBitmap.GeFileFormat format = libimage.Managed.GeBitmap.FileFormat(m_FileName);

        bool canDevelopRaw = (format == libimage.Managed.GeBitmap.GeFileFormat.FILE_FORMAT_RAW) && !m_UndoRedo.HasUndo();

        if (!canDevelopRaw && (!m_UndoRedo.HasUndo() && !m_CurrentRendering.m_RequiresExposure))
        {
          canDevelopRaw |= (FileForDevelopment(m_FileName) != null);
        }
      }

      // The Save menu item copies the button's state, so the button must be set first; the quick
      // access Actual Size and Best Fit buttons copy their ribbon buttons in the same way further
      // down.
      m_ButtonSave.Enabled = ((m_FileName != null) && NeedsSave());
      m_MenuFileOpenGPSTrack.Enabled = m_FileNames.Count > 0;
      m_MenuFileSave.Enabled = m_ButtonSave.Enabled;
      m_MenuFileSaveAs.Enabled = hasEditableBitmap;
      m_MenuFileExplore.Enabled = !(m_FileName == null);
      // Open With is shown only when m_Vista is false and Print only when it is true, so exactly
      // one of the two is visible.
      m_MenuFileOpenWith.Enabled = ((m_FileName != null) && (!m_Vista));
      m_MenuFileOpenWith.Visible = (!m_Vista);
      m_MenuFileRename.Enabled = (m_FileName == null) ? false : isBitmap;
      m_MenuFilePrint.Enabled = (m_FileName == null) ? false : m_Vista && isBitmap;
      m_MenuFilePrint.Visible = m_Vista;
      m_MenuFileSetDesktop.Enabled = (m_FileName == null) ? false : isBitmap;
      m_MenuFileEMail.Enabled = !(m_FileName == null);
      m_MenuFileDuplicate.Enabled = !(m_FileName == null);
      // Revert needs a still bitmap and either an undo/redo change or a changed orientation.
      m_MenuFileRevert.Enabled = m_FileName == null ? false : ((!m_UndoRedo.HasChanged() && !m_CurrentRendering.ChangedOrientation()) ? false : isBitmap);
      m_MenuFileRestore.Enabled = (m_FileName == null) ? false : isBitmap;
      m_MenuFileDelete.Enabled = !(m_FileName == null);
      m_MenuFileEMailTagged.Enabled = hasEditableBitmap && m_TaggedList.Count > 0;
      m_MenuFileDuplicateTagged.Enabled = hasEditableBitmap && m_TaggedList.Count > 0;
      m_MenuFileDeleteTagged.Enabled = hasEditableBitmap && m_TaggedList.Count > 0;
      // Previous, Next and Slide Show need at least two files in m_FileNames.
      m_ButtonPrevious.Enabled = m_FileNames.Count > 1;
      m_ButtonNext.Enabled = m_FileNames.Count > 1;
      m_ButtonZoomIn.Enabled = (m_FileName != null) && !processing;
      m_ButtonZoomOut.Enabled = (m_FileName != null) && !processing;
      m_ButtonActualSize.Enabled = (m_FileName != null) && !processing && !this.PersistentState().m_3DVisuals;
      m_ButtonBestFit.Enabled = (m_FileName != null) && !processing;
      m_ButtonQatActualSize.Enabled = m_ButtonActualSize.Enabled;
      m_ButtonQatBestFit.Enabled = m_ButtonBestFit.Enabled;
      m_ButtonCopy.Enabled = hasEditableBitmap;
      m_ButtonCopyTagged.Enabled = hasEditableBitmap && m_TaggedList.Count > 0;
      // EXIFProperties is reached only when hasEditableBitmap is true, because && short-circuits,
      // so m_CurrentRendering is non-null here.
      m_ButtonBingMaps.Enabled = hasEditableBitmap && m_CurrentRendering.Bitmap.EXIFProperties().HasLocation();
      m_ButtonGoogleMaps.Enabled = hasEditableBitmap && m_CurrentRendering.Bitmap.EXIFProperties().HasLocation();
      m_ButtonTagToggle.Enabled = hasEditableBitmap;
      m_ButtonRotateClockwise.Enabled = hasEditableBitmap ? true : hasViewableImage;
      m_ButtonRotateAntiClockwise.Enabled = hasEditableBitmap ? true : hasViewableImage;
      m_ButtonFlip.Enabled = hasEditableBitmap;
      m_ButtonMirror.Enabled = hasEditableBitmap;
      m_ButtonStraightenHorizontally.Enabled = hasEditableBitmap;
      m_ButtonStraightenVertically.Enabled = hasEditableBitmap;
      m_ButtonResize.Enabled = hasEditableBitmap;
      m_ButtonResizeTagged.Enabled = hasEditableBitmap && m_TaggedList.Count > 0;
      m_ButtonCrop.Enabled = hasEditableBitmap;

      // Develop is enabled when the rendering requires exposure or when the file is raw and has no
      // undo history. Otherwise, with no undo and no exposure requirement, it is enabled if
      // FileForDevelopment finds a raw file.
      if (hasEditableBitmap)
      {
        libimage.Managed.GeBitmap.GeFileFormat format = libimage.Managed.GeBitmap.FileFormat(m_FileName);

        bool canDevelopRaw = (format == libimage.Managed.GeBitmap.GeFileFormat.FILE_FORMAT_RAW) && !m_UndoRedo.HasUndo();

        if (!canDevelopRaw && (!m_UndoRedo.HasUndo() && !m_CurrentRendering.m_RequiresExposure))
        {
          canDevelopRaw |= (FileForDevelopment(m_FileName) != null);
        }

        m_ButtonDevelop.Enabled = (m_CurrentRendering != null) ? (m_CurrentRendering.m_RequiresExposure || canDevelopRaw) : false;
      }
      else
      {
        m_ButtonDevelop.Enabled = false;
      }

      m_ButtonBrightnessContrast.Enabled = hasEditableBitmap;
      m_ButtonCurves.Enabled = hasEditableBitmap;
      m_ButtonColourControl.Enabled = hasEditableBitmap;
      m_ButtonVintage.Enabled = hasEditableBitmap;
      m_ButtonSmooth.Enabled = hasEditableBitmap;
      m_ButtonReduceNoise.Enabled = hasEditableBitmap;
      m_ButtonQuickFixExposure.Enabled = hasEditableBitmap;
      m_ButtonQuickFixContrast.Enabled = hasEditableBitmap;
      m_ButtonSlideShow.Enabled = m_FileNames.Count > 1;
    }

    /// <summary>
    /// If the file can be opened, strips its extension to get a base name and lists the entries in
    /// ProjectLocation() that match the prefix pattern base + "*". It returns the first one, in the
    /// order GetFiles gives, that can be opened and is raw, and null otherwise. Example:
    /// "IMG_1.jpg" gives the pattern "IMG_1*".
    /// </summary>
    private string FileForDevelopment(string fileName)
    {
      if (libimage.Managed.GeBitmap.CanOpen(fileName))
      {
        String fileNameOnly = FileNameOnly(fileName);
        String fileNameBase = fileNameOnly.Substring(0, fileNameOnly.Length - ExtensionOnly(fileNameOnly).Length);

        String[] files = Directory.GetFiles(ProjectLocation(), fileNameBase + "*");
        foreach (String file in files)
        {
          if (libimage.Managed.GeBitmap.CanOpen(file))
          {
            libimage.Managed.GeBitmap.GeFileFormat format = libimage.Managed.GeBitmap.FileFormat(file);
            if (format == libimage.Managed.GeBitmap.GeFileFormat.FILE_FORMAT_RAW)
            {
              return file;
            }
          }
        }
      }
      return null;
    }

    /// <summary>
    /// Runs PrimaryScreenCropResize through the modal ImageProcessing dialog, only when a valid
    /// bitmap is loaded.
    /// </summary>
    private void m_MenuEditCropResizePrimaryScreen_Click(object sender, EventArgs e)
    {
      if (m_CurrentRendering != null && m_CurrentRendering.BitmapIsValid())
      {
        ImageProcessing processDialog = new ImageProcessing("Primary Screen Crop / Resize", m_CurrentRendering.Bitmap, null, new BackgroundProcessImageDelegate(Instance.PrimaryScreenCropResize), null, true, false, false, "Crop / Resize Image", "Cropping and resizing image, please wait ...");

        processDialog.ShowDialog(this);
      }
    }

    /// <summary>
    /// The target size is the primary screen's bounds, with width and height swapped when the
    /// rendering's orientation value is odd. The bitmap is centre-cropped to the screen's aspect
    /// ratio and then resized to exactly that size with bicubic filtering.
    /// </summary>
    public bool PrimaryScreenCropResize(GeBitmap bitmap, Object baseArguments)
    {
      bool result = true;

      // Get the ScreenSize ...

      int physicalWidth, physicalHeight;

      if ((m_CurrentRendering.Orientation() & 1) != 0)
      {
        physicalWidth = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height;
      }
      else
      {
        physicalWidth = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width;
      }

      if ((m_CurrentRendering.Orientation() & 1) != 0)
      {
        physicalHeight = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width;
      }
      else
      {
        physicalHeight = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height;
      }

      // A tolerance of 0.001 leaves nearly equal aspect ratios uncropped. Example: a 1280x1024
      // screen (1.25) and a 4000x3000 bitmap (1.333) take the second branch: croppedWidth = 3000 *
      // 1.25 = 3750 and croppedLeft = (4000 - 3750) / 2 = 125, then the bitmap is resized to
      // 1280x1024.
      float screenAspect = (float)physicalWidth / (float)physicalHeight;
      float imageAspect = (float)m_CurrentRendering.Bitmap.Width / (float)m_CurrentRendering.Bitmap.Height;

      if (screenAspect > (imageAspect + 0.001f))
      {
        int croppedHeight = (int)((float)m_CurrentRendering.Bitmap.Width / screenAspect);
        int croppedTop = (m_CurrentRendering.Bitmap.Height - croppedHeight) / 2;

        if (!m_CurrentRendering.Bitmap.Crop(0, croppedTop, m_CurrentRendering.Bitmap.Width, croppedHeight))
        {
          GeneralError();
          result = false;
        }

      }
      else if (screenAspect < (imageAspect - 0.001f))
      {
        int croppedWidth = (int)((float)m_CurrentRendering.Bitmap.Height * screenAspect);
        int croppedLeft = (m_CurrentRendering.Bitmap.Width - croppedWidth) / 2;

        if (!m_CurrentRendering.Bitmap.Crop(croppedLeft, 0, croppedWidth, m_CurrentRendering.Bitmap.Height))
        {
          GeneralError();
          result = false;
        }

      }

      // The resize runs only if cropping succeeded, and result reflects only the crop.
      if (result && !m_CurrentRendering.Bitmap.Resize(physicalWidth, physicalHeight, GeBitmap.GeResizeMethod.RESIZE_BICUBIC_FILTER))
      {
        GeneralError();
      }

      // Device resources and zoom are refreshed whatever the outcome, so the display matches what
      // the bitmap now holds.
      UpdateBitmapResources(m_D3DDevice);
      ResetRenderingZoom(false);

      return result;
    }

    /// <summary>
    /// Same as the crop/resize entry, but runs PrimaryScreenCrop.
    /// </summary>
    private void m_MenuEditCropToPrimaryScreen_Click(object sender, EventArgs e)
    {
      if (m_CurrentRendering != null && m_CurrentRendering.BitmapIsValid())
      {
        ImageProcessing processDialog = new ImageProcessing("Primary Screen Crop", m_CurrentRendering.Bitmap, null, new BackgroundProcessImageDelegate(Instance.PrimaryScreenCrop), null, true, false, false, "Crop Image", "Cropping image, please wait ...");

        processDialog.ShowDialog(this);
      }
    }
  }
}
