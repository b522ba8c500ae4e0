using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Threading;
using System.Runtime.InteropServices;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using DevComponents.DotNetBar;
using libimage.Managed;

namespace Alronor
{
    /// <summary>
    /// The app's principal form
    /// </summary>
    public sealed partial class ImaginaWorkspace : Office2007RibbonForm
    {
        #region Animation Methods
		/// <summary>
		/// Returns true if the app is animating in some way and needs to keep rendering until it finishes
		/// </summary>
		/// <returns></returns>
        public bool IsAnimating()
        {
            // slideshow
            if (m_SlideShow != null)
            {
                m_AnimationReason = "slideshow";
                return true;
            }

            // window operation
            if (m_WindowOperation != WindowOperation.None)
            {
                m_AnimationReason = "window operation";
                return true;
            }

            // thumbnails window movements
            if (Math.Abs(m_ThumbnailOffset) > 0.5f)
            {
                m_AnimationReason = "thumbnails sliding";
                return true;
            }

            // image rendering movements
            if (m_CurrentRendering != null && m_CurrentRendering.IsAnimating(PersistentState().m_3DVisuals))
            {
                m_AnimationReason = "current rendering";
                return true;
            }
            if (m_PreviousRendering != null && m_PreviousRendering.IsAnimating(PersistentState().m_3DVisuals))
            {
                m_AnimationReason = "previous rendering";
                return true;
            }

            // animate windows if any are moving
            if (m_ImageWindow.IsAnimating() ||
                m_ZoomNavigatorWindow.IsAnimating() ||
                m_ThumbnailsWindow.IsAnimating() ||
                m_PropertiesWindow.IsAnimating() ||
                ((IsIdle(false) && RenderThumbnails(true)) || m_ImageThumbnails.IsAnimating()))
            {
                m_AnimationReason = "window animation";
                return true;
            }

            // get size domain for the properties window and see if it needs to keep animating
            if ((m_PropertiesSize - m_PropertiesSizeTo).LengthSq() > 0.5f)
            {
                m_AnimationReason = "properties sizing";
                return true;
            }

            return false;
        }

        public bool SmoothPerformance()
        {
            // Smooth performance is on whenever the thumbnails-off menu item is unchecked.
            return !m_MenuViewThumbnailsOff.Checked;
        }
        #endregion
        #region Trivial Accessors
        public ImageCache ImageCache
        {
            get { return m_ImageCache; }
        }
        public ImageThumbnails ImageThumbnails
        {
            get { return m_ImageThumbnails; }
        }
        public ImaginaWindow PropertiesWindow
        {
            get { return m_PropertiesWindow; }
        }
        public ImaginaWindow ThumbnailsWindow
        {
            get { return m_ThumbnailsWindow; }
        }
        public ImaginaWindow ImageWindow
        {
            get { return m_ImageWindow; }
        }
        public bool ShiftPressed
        {
            get
            {
                // Reads the live keyboard state at the time of the call, not the state when an
                // event fired.
                return (Control.ModifierKeys & Keys.Shift) != 0;
            }
        }
        public bool ControlPressed
        {
            get
            {
                return (Control.ModifierKeys & Keys.Control) != 0;
            }
        }
        public bool SecretPressed
        {
            get
            {
                // Reads whether Num Lock is toggled on, not whether the key is held down.
                return Control.IsKeyLocked(Keys.NumLock);
            }
        }
        #endregion
        #region Image Processing Methods
		/// <summary>
		/// Process -> Exposure -> Quick Fix Exposure
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
        private void m_MenuEditQuickFixExposure_Click(object sender, System.EventArgs e)
        {
            ColourManageCheck();
            // CheckBitmapExposure returns false only when the user turns down freezing the
            // exposure. In that case nothing is changed and no dialog appears.
            if (CheckBitmapExposure())
            {
                // give the user a dialog with progress meter and interruptible background processing
                if (m_CurrentRendering != null && m_CurrentRendering.BitmapIsValid())
                {
                    (new Forms.ImageProcessing("Quick Fix Exposure", m_CurrentRendering.Bitmap, null,
                        QuickFixExposure, CancelQuickFixExposure, true, true, true, "", "")).ShowDialog(this);
                }
            }
        }

		/// <summary>
		/// Perform the quick fix exposure processing on a different thread
		/// </summary>
		/// <param name="bitmap"></param>
		/// <param name="baseArguments"></param>
		/// <returns></returns>
        public static bool QuickFixExposure(GeBitmap bitmap, object baseArguments)
        {
            // One bin per 8-bit level, so bin i covers brightness i/256 to (i+1)/256.
            float[]             histogram = new float[256];
            bitmap.Histogram(histogram, false, Instance.UseLuminanceForBrightness() ? GeBitmap.GeColourAttribute.ATTRIBUTE_LUMINANCE : GeBitmap.GeColourAttribute.ATTRIBUTE_BRIGHTNESS);
            float               minValue = 0,
                                maxValue = 1.0f;
            float               oldTotal = 0;
            // Walks down from the brightest bin, summing counts until m_HistogramMax is reached;
            // that bin sets the new white point and the black point stays at 0. For example,
            // reaching the limit at bin 204 gives maxValue = 204/256 ≈ 0.797.
            for (int i = histogram.Length - 1; i >= 0; i--)
            {
                oldTotal += histogram[i];
                if (oldTotal >= Instance.PersistentState().m_HistogramMax)
                {
                    maxValue = (float)i / (float)histogram.Length;
                    break;
                }
            }

            // Stretch is skipped only when the loop never reached the limit and maxValue stays 1,
            // giving a range of 1. Even the top bin (255/256 ≈ 0.996) gives a range under 0.999,
            // so the image is stretched. With maxValue 0.797 the call maps centre 0.398 and range
            // 0.797 onto centre 0.5 and range 1.
            if (Math.Abs(maxValue - minValue) < 0.999f)
            { bitmap.Stretch((maxValue + minValue) * 0.5f, maxValue - minValue, 0.5f, 1.0f, Instance.UseLuminanceForBrightness() ? GeBitmap.GeColourAttribute.ATTRIBUTE_LUMINANCE : GeBitmap.GeColourAttribute.ATTRIBUTE_BRIGHTNESS); }
            
            // The image is changed in place on the worker thread, so the display resources must be
            // rebuilt from it before the dialog returns.
            Instance.UpdateBitmapResources();
            return true;
        }

		/// <summary>
		/// Perform the query to cancel this image processing
		/// </summary>
		/// <param name="bitmap"></param>
		/// <returns></returns>
        public static bool CancelQuickFixExposure(GeBitmap bitmap)
        {
            // Passed to the processing dialog so that cancelling can stop the bitmap's own
            // long-running operation.
            return bitmap.Cancel();
        }

		/// <summary>
		/// Process -> Exposure -> Freeze Exposure
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
        private void m_MenuEditFreezeExposure_Click(object sender, System.EventArgs e)
        {
            if (m_CurrentRendering != null && m_CurrentRendering.BitmapIsValid())
            {
                string action = "Freeze Exposure";
                (new Forms.ImageProcessing(action, m_CurrentRendering.Bitmap, null,
                    FreezeExposure, null, true, true, true, "", "")).ShowDialog(this);
            }

            // Runs even when there was no valid bitmap, so the toolbar and histogram always match
            // the state after the dialog.
            SetupToolbar();
            if (m_CurrentRendering != null)
            { m_CurrentRendering.SetupHistogram(m_CurrentRendering.Bitmap, null); }
            UpdateScreen();
        }

        public static bool FreezeExposure(GeBitmap bitmap, object baseArguments)
        {
            // Bakes the current exposure into the pixel data. It works on the current rendering's
            // bitmap, not on the bitmap argument.
            if (!ImageTexture.ExposeBitmap(Instance.m_CurrentRendering.Bitmap, true, false, true))
            {
                GeneralError();
                return false;
            }

            // Once baked, the neutral point 0.5 and full range 1 leave the frozen pixels looking
            // the same as before.
            Instance.m_CurrentRendering.m_RequiresExposure = false;
            Instance.m_CurrentRendering.Bitmap.ExposurePoint = 0.5f;
            Instance.m_CurrentRendering.Bitmap.ExposureRange = 1.0f;
            return true;
        }

		/// <summary>
		/// Edit -> Crop Viewing Window
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
        private void m_MenuEditCropViewingWindow_Click(object sender, System.EventArgs e)
        {
            // Put a processing window up saying please wait to user whilst the processing takes place
            StatusText("Cropping image ...");
            Forms.ImageManipulation.StartWorking();

            // Save now the current settings for viewing in case user hits undo
            m_CropX0 = m_ImageWindow.ClientLocation.X;
            m_CropY0 = m_ImageWindow.ClientLocation.Y;
            m_CropX1 = m_CropX0 + m_ImageWindow.ClientSize.Width;
            m_CropY1 = m_CropY0 + m_ImageWindow.ClientSize.Height;

            // Cropping goes ahead only after the undo snapshot succeeds, so a crop can always be
            // undone.
            if (SaveToUndo("Crop"))
            {
                // Use current rendering position ... convert from window coords to pixel coords
                Vector2 min = m_CurrentRendering.ViewPixel(new Point(m_CropX0, m_CropY0), false, RenderingWindow(), m_ImageWindow);
                Vector2 max = m_CurrentRendering.ViewPixel(new Point(m_CropX1, m_CropY1), false, RenderingWindow(), m_ImageWindow);

                // Ensure the rectable is correct the right way round
                if (min.X > max.X)
                {
                    float               tmp = min.X;
                    min.X = max.X;
                    max.X = tmp;
                }
                if (min.Y > max.Y)
                {
                    float               tmp = min.Y;
                    min.Y = max.Y;
                    max.Y = tmp;
                }

                // Ensure the rectangle is entirely within the image
                min.X = (float)Math.Floor(Math.Max(0.0f, min.X));
                min.Y = (float)Math.Floor(Math.Max(0.0f, min.Y));
                max.X = (float)Math.Floor(Math.Max(0.0f, max.X));
                max.Y = (float)Math.Floor(Math.Max(0.0f, max.Y));
                max.X = (float)Math.Floor(Math.Min(m_CurrentRendering.Bitmap.Width - 1, max.X));
                max.Y = (float)Math.Floor(Math.Min(m_CurrentRendering.Bitmap.Height - 1, max.Y));

                // Centre of image should be consistent after cropping, so move the rendering to keep the centre of the cropped part in place
                Vector2 pos = m_CurrentRendering.Position();
                Vector2 cent = new Vector2(
                                    (min.X + max.X) * 0.5f,
                                    (min.Y + max.Y) * 0.5f);
                cent -= new Vector2(
                    m_CurrentRendering.Bitmap.Width * 0.5f,
                    m_CurrentRendering.Bitmap.Height * 0.5f);
                cent = m_CurrentRendering.Rotate(cent);
                m_CurrentRendering.Position(pos - cent, true, false);

                // Do the cropping and update view
                if (!m_CurrentRendering.Bitmap.Crop((int)min.X, (int)min.Y, (int)(max.X - min.X) + 1, (int)(max.Y - min.Y) + 1))
                { GeneralError(); }
                // The best-fit scale and GPU resources must be rebuilt after the bitmap size
                // changes and before any best-fit view is done.
                CalculateBestFitScale(m_CurrentRendering, m_ImageWindow);
                UpdateBitmapResources(m_D3DDevice);

                // Stop the processing window, clear status text and perform a best fit if in the right viewing mode
                Forms.ImageManipulation.FinishWorking();
                StatusText("");
                // Best fit and the timer reset only happen in best-fit mode; in other modes the
                // view keeps its current scale.
                if (m_ViewScale == ViewScaleType.BestFit)
                {
                    PerformBestFit();

                    // give us the full animation time available (triggering fluid repaint fresh after load)
                    ResetTimer();
                }
            }
        }

		/// <summary>
		/// Work out if we need to ask the user to ensure the exposure of the image
		/// </summary>
		/// <returns></returns>
        private bool CheckBitmapExposure()
        {
            // don't complain about exposure on a movie as we are not quite ready to support this specific operations on a movie
            if (m_CurrentRendering != null && m_CurrentRendering.IsMovie())
            { return true; }

            // this is an initial test for whether or not we should complain to the user
            if (m_FileName != null && m_CurrentRendering != null && m_CurrentRendering.m_RequiresExposure)
            {
                // unless we are told not to bug the user about this it's about to bug him/her
                bool                complain = Instance.PersistentState().m_DontAskFreezeExposureIndirect;
                // The same stored flag serves as the "don't ask" setting and, when set, as the
                // automatic yes.
                if (!complain)
                {
                    // run up the query dialog
                    Forms.QuestionYesNo question = new Forms.QuestionYesNo("Freeze Exposure",
                        "The image needs to have its exposure frozen in order to do this, which will reduce the range of the colours that are then available; down from a large range to a normalised range that can be edited properly.\r\n\r\nAre you sure that this is what you want to do?",
                        Instance.PersistentState().m_DontAskFreezeExposureIndirect, Instance.PersistentState().m_DontAskFreezeExposureIndirect, false);
                    complain = question.ShowDialog() == System.Windows.Forms.DialogResult.Yes;
                    question.Result(ref Instance.PersistentState().m_DontAskFreezeExposureIndirect, ref Instance.PersistentState().m_DontAskFreezeExposureIndirect);
                }

                // Yes freezes the exposure at once, before the caller's processing runs. No stops
                // the caller.
                if (complain)
                { m_MenuEditFreezeExposure_Click(null, new EventArgs()); }
                else
                { return false; }
            }
            return true;
        }
        #endregion
        #region Process Idle Methods
        /// <summary>
        /// Tell the app to update display if needed.
        /// </summary>
        public void UpdateScreen()
        {
            UpdateScreen(false);
        }
        /// <summary>
        /// With oneFrameOnly, the stopped-frame count only drops by 3, floored at 0; for example 5
        /// becomes 2 and 1 becomes 0. Without it, the count resets to 0 and the full animation
        /// period starts again.
        /// </summary>
        public void UpdateScreen(bool oneFrameOnly)
        {
            if (oneFrameOnly)
            {
                m_StoppedAnimatingFrames = Math.Max(m_StoppedAnimatingFrames - 3, 0);
                return;
            }
            m_StoppedAnimatingFrames = 0;
        }
        #endregion
        #region File Methods
        private void DoRestoreThis(object sender, System.EventArgs e)
        {
            m_StartButton.Expanded = false;

            bool                restored = false;
            // is the shift key down? If so see if we have something to restore from our last restore
            if (ShiftPressed && PersistentState().m_LastRestoredFromFileName.Length > 0)
            {
                // see if the name of the file is the same as our last one if so, let this happen without complaint
                string          lastFolder = FolderOnly(PersistentState().m_LastRestoredFromFileName);
                lastFolder += "\\";
                lastFolder += FileNameOnly(m_FileName);
                if (File.Exists(lastFolder))
                {
                    restored = true;
                    RestoreFile(lastFolder, m_FileName);
                }
            }

            // else not shifted or user wants to restore another file
            if (!restored)
            {
                // this is a straightforward file selection dialog box
                OpenFileDialog open = new OpenFileDialog();
                open.Reset();
                open.Filter = "Similar Files|";
                // The filter lists only files with the current file's extension, in lower case.
                open.Filter += "*." + ExtensionOnly(m_FileName).ToLower();
                open.AddExtension = true;
                open.AutoUpgradeEnabled = true;
                open.CheckPathExists = true;
                open.DefaultExt = ExtensionOnly(m_FileName).ToLower();
                open.DereferenceLinks = true;
                open.FileName = FileNameOnly(m_FileName);
                open.FilterIndex = 0;
                open.Multiselect = false;
                open.RestoreDirectory = true;
                open.Title = "Restore From File";
                open.ValidateNames = true;
                open.InitialDirectory = Directory.Exists(FolderOnly(PersistentState().m_LastRestoredFromFileName))
                    ? FolderOnly(PersistentState().m_LastRestoredFromFileName)
                    : ProjectLocation();

                // Show dialog to user and find out if we are to load the file or not
                // Ask the user to confirm that (s)he would like to restore the file from this location to our current filename
                if (open.ShowDialog(this) == DialogResult.OK)
                {
                    bool            overwrite = true;
                    // File names are compared without case. A different name needs confirmation
                    // because it may put another image's contents over this file.
                    if (!FileNameOnly(open.FileName).ToLower().Equals(FileNameOnly(m_FileName).ToLower()))
                    {
                        // a quick check has revealed that the pick filename is not the same filename
                        // in so doing, the user is quite possibly trying to restore an old file over a new one -- bot cool, let's check it's what is wanted
                        overwrite = MessageBox.Show("This source file name is not the same as the file whose contents we want to restore.\r\n\r\nDo you want to continue restoring the file regardless?",
                            "Question", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
                    }

                    if (overwrite)
                    { RestoreFile(open.FileName, m_FileName); }
                }
            }
        }

		/// <summary>
		/// Restore a file called from to,
		/// overwriting any bitmaps we have currently cached
		/// </summary>
		/// <param name="from"></param>
		/// <param name="to"></param>
        private void RestoreFile(string from, string to)
        {
            // Overwrites the target. Any failure in the copy throws before the caches or the
            // stored history are touched.
            File.Copy(from, to, true);
            // Both caches are cleared before reloading, so LoadImage cannot show the old pixels or
            // thumbnail.
            ImageCache.Invalidate(to);
            ImageThumbnails.Invalidate(to, false);
            // Remembered so a later restore with Shift held can reuse this source folder.
            PersistentState().m_LastRestoredFromFileName = from;
            PersistentState().m_LastRestoredToFileName = to;
            LoadImage(1);
        }
        #endregion
        #region Process Contrast Methods
        /// <summary>
        /// Process -> Brightness -> Quick Fix Brightness Distribution
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_MenuEditQuickFixBrightnessDistribution_Click(object sender, System.EventArgs e)
        {
            ColourManageCheck();
            if (CheckBitmapExposure())
            {
                // give the user a dialog with progress meter and interruptible background processing
                if (m_CurrentRendering != null && m_CurrentRendering.BitmapIsValid())
                {
                    string              action = "Quick Fix Contrast";
                    (new Forms.ImageProcessing(action, m_CurrentRendering.Bitmap, null,
                        QuickFixBrightnessDistribution, CancelQuickFixBrightnessDistribution, true, true, true, "", "")).ShowDialog(this);
                }
            }
        }

        public static bool QuickFixBrightnessDistribution(GeBitmap bitmap, object baseArguments)
        {
            // Equalises the histogram in place, using luminance or combined channels to match the
            // brightness preference.
            bitmap.EqualiseBrightness(Instance.UseLuminanceForBrightness() ? GeBitmap.GeColourAttribute.ATTRIBUTE_LUMINANCE : GeBitmap.GeColourAttribute.ATTRIBUTE_BRIGHTNESS);

            Instance.UpdateBitmapResources();
            return true;
        }

        public static bool CancelQuickFixBrightnessDistribution(GeBitmap bitmap)
        {
            return bitmap.Cancel();
        }
        #endregion
        #region EXIF Methods
		/// <summary>
		/// Just to catch mouse movement anywhere in the app so we can reset screen refresh time
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
        private void ImaginaWorkspace_MouseMove(object sender, MouseEventArgs e)
        {
            // Any mouse move resets the stopped-frame count so rendering picks up again.
            UpdateScreen();
        }
        /// <summary>
        /// Edit Image Notes
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_MenuEditComments_Click(object sender, System.EventArgs e)
        {
            Forms.ImageNotes         notes = new Forms.ImageNotes(
                m_CurrentRendering.Bitmap.EXIFProperties().Title(),
                m_CurrentRendering.Bitmap.EXIFProperties().Author(),
                m_CurrentRendering.Bitmap.EXIFProperties().Comments());
            if (notes.ShowDialog(this) == DialogResult.OK)
            {
                // Resave title, author and comments
                m_CurrentRendering.Bitmap.EXIFProperties().Title(notes.Title());
                m_CurrentRendering.Bitmap.EXIFProperties().Author(notes.Author());
                m_CurrentRendering.Bitmap.EXIFProperties().Comments(notes.Comments());

                // Force a resave next time the file is saved
                m_SaveComments = true;

                // Update the display if it's the current file we are working in
                if (m_CurrentRendering != null && m_FileName != null)
                { FileProperties(m_FileName, m_CurrentRendering.Bitmap, m_CurrentRendering); }
                SetupToolbar();
            }
        }
        /// <summary>
        /// Embed GPS Information
        /// </summary>
        private void EmbedGPSInformation()
        {
            // Show the GPS options first unless the user doesn't want to be asked
            if (!PersistentState().m_GPSOptions.m_DontAsk && !PersistentState().m_GPSOptions.m_DontAskTemporarily)
            {
                Forms.GPSOptions     options = new Forms.GPSOptions();
                options.ShowDialog(this);
            }

            // Works through the whole open folder; the current bitmap is only needed by the
            // dialog.
            Forms.ImageProcessing processing = new Forms.ImageProcessing("Embed GPS Information", m_CurrentRendering.Bitmap, null,
                ProcessEmbedGPSInformation, CancelEmbedGPSInformation, false, true, false, "", "Embedding GPS information into the images of the open folder ...");
            processing.ShowDialog(this);

            SetupToolbar();
            if (CurrentRendering != null)
            { FileProperties(FileName(), CurrentRendering.Bitmap, CurrentRendering); }
        }
        #endregion
        #region Upload Methods
		/// <summary>
		/// Send image to web
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
        private void m_MenuFileUploadImage_Click(object sender, System.EventArgs e)
        {
            m_StartButton.Expanded = false;

            Forms.ImageProcessing  upload = new Forms.ImageProcessing("Upload Image", m_CurrentRendering.Bitmap, null,
                UploadFile, CancelUpload, false, true, true, "", "");
            upload.ShowDialog(this);
        }
        /// <summary>
        /// Send tagged images to web
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_MenuFileUploadTaggedImages_Click(object sender, System.EventArgs e)
        {
            m_StartButton.Expanded = false;

            Forms.ImageProcessing  upload = new Forms.ImageProcessing("Upload Tagged Images", m_CurrentRendering.Bitmap, null,
                UploadTaggedFiles, CancelUpload, false, true, true, "", "");
            upload.ShowDialog(this);
        }
        /// <summary>
        /// Upload the entire folder that is open
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_MenuFileUploadFolder_Click(object sender, System.EventArgs e)
        {
            m_StartButton.Expanded = false;

            Forms.ImageProcessing  upload = new Forms.ImageProcessing("Upload Folder", m_CurrentRendering.Bitmap, null,
                UploadFolder, CancelUpload, false, true, true, "", "");
            upload.ShowDialog(this);
        }


        public static bool UploadFile(GeBitmap bitmap, object baseArguments)
        {
            Upload(Instance.FileName(), "ftp://ftp.pictures.example/htdocs/pictures/upload/" + FileNameOnly(Instance.FileName()));
            return true;
        }

        public static bool UploadTaggedFiles(GeBitmap bitmap, object baseArguments)
        {
            int                 count = 1;
            // Clearing the flag before the loop keeps an earlier cancel from ending this run. A
            // cancel or a failed upload stops the rest of the list.
            m_CancelUpload = false;
            foreach (TaggedImage tagged in Instance.TaggedList())
            {
                Instance.StatusText("Uploading file " + count++ + " of " + Instance.TaggedList().Count + " (" + FileNameOnly(tagged.m_FileName) + ")");
                if (m_CancelUpload || !Upload(tagged.m_FileName, "ftp://ftp.pictures.example/htdocs/pictures/upload/" + FileNameOnly(tagged.m_FileName)))
                {
                    Instance.StatusText("");
                    return true;
                }
            }

            Instance.StatusText("");
            return true;
        }

        public static bool UploadFolder(GeBitmap bitmap, object baseArguments)
        {
            int                 count = 1;
            m_CancelUpload = false;
            // FileNames() is called again for every status line, so the total shown reflects the
            // list at that moment.
            foreach (string fileName in Instance.FileNames())
            {
                Instance.StatusText("Uploading file " + count++ + " of " + Instance.FileNames().Count + " (" + FileNameOnly(fileName) + ")");
                if (m_CancelUpload || !Upload(fileName, "ftp://ftp.pictures.example/htdocs/pictures/upload/" + FileNameOnly(fileName)))
                {
                    Instance.StatusText("");
                    return true;
                }
            }

            Instance.StatusText("");
            return true;
        }

        public static bool CancelUpload(GeBitmap bitmap)
        {
            CancelUpload();
            return true;
        }

        private static void CancelUpload()
        {
            m_CancelUpload = true;
        }

        private static bool Upload(string fileName, string uploadUrl)
        {
            return false;
        }

        /// <summary>
        /// Embed GPS information into the images of the open folder
        /// </summary>
        /// <param name="bitmap"></param>
        /// <param name="baseArguments"></param>
        public static bool ProcessEmbedGPSInformation(GeBitmap bitmap, object baseArguments)
        {
            int                 count = 1;
            // Shares the upload cancel flag, so CancelEmbedGPSInformation and CancelUpload stop
            // this loop the same way. It is checked only after each file has been finished.
            m_CancelUpload = false;
            foreach (string fileName in Instance.FileNames())
            {
                Instance.StatusText("Embedding GPS into file " + count++ + " of " + Instance.FileNames().Count + " (" + FileNameOnly(fileName) + ")");

                // Does this file need GPS locating and embedding?
                GeBitmap            thisBitmap = new GeBitmap(fileName);
                if (thisBitmap.IsValid)
                {
                    // The time taken is read as a Windows file time, meaning 100-nanosecond ticks
                    // since 1601 UTC. It is matched to the track log with the configured hour
                    // offset.
                    DateTime timeTaken = DateTime.FromFileTimeUtc((long)thisBitmap.EXIFProperties().TimeTakenUtc());
                    GPSPoint location = Instance.LocateGPS(timeTaken, Instance.PersistentState().m_GPSOptions.m_Hours);

                    // Apply the embedded location to the EXIF properties of the most appropriate image
                    if (!thisBitmap.EXIFProperties().HasLocation() && location != null)
                    {
                        thisBitmap.EXIFProperties().DecimalLatitude((float)location.m_Latitude);
                        thisBitmap.EXIFProperties().DecimalLongitude((float)location.m_Longitude);
                        // A negative altitude is left out, and only latitude and longitude are
                        // written.
                        if (location.m_Altitude >= 0.0)
                        { thisBitmap.EXIFProperties().Altitude((float)location.m_Altitude); }
                        thisBitmap.EXIFProperties().Save(fileName);

                        // Quickly update the image cache for this image so it will be visible the next time it's loaded
                        if (Instance.InvalidateImage(fileName))
                        {
                            // Start with the data on disc -- it must be valid as we just updated it fine
                            thisBitmap.Dispose();

                            // Continue with any copy in memory if there is one -- it might either be old if it's not the current image or be the same thing from disc if it is
                            GeBitmap            currentBitmap = Instance.CurrentRendering.Bitmap;
                            if (!currentBitmap.EXIFProperties().HasLocation())
                            {
                                currentBitmap.EXIFProperties().DecimalLatitude((float)location.m_Latitude);
                                currentBitmap.EXIFProperties().DecimalLongitude((float)location.m_Longitude);
                                if (location.m_Altitude >= 0.0)
                                { currentBitmap.EXIFProperties().Altitude((float)location.m_Altitude); }
                            }
                        }
                    }
                }
                thisBitmap.Dispose();

                // Chance to leave early
                if (m_CancelUpload)
                {
                    Instance.StatusText("");
                    return true;
                }
            }

            Instance.StatusText("");
            return true;
        }

        public static bool CancelEmbedGPSInformation(GeBitmap bitmap)
        {
            CancelUpload();
            return true;
        }

        private static void CancelEmbedGPSInformation()
        {
            m_CancelUpload = true;
        }
        #endregion
        #region Maps Methods
        private string CurrentImageTitle()
        {
            // Falls back to the file name when the image has no title or no valid bitmap.
            if (m_CurrentRendering != null && m_CurrentRendering.BitmapIsValid() &&
                m_CurrentRendering.Bitmap.EXIFProperties().Title().Length > 0)
            { return m_CurrentRendering.Bitmap.EXIFProperties().Title(); }
            return FileNameOnly(m_FileName);
        }

        private void DoGoogleMapsSatellite(object sender, EventArgs e)
        {
            // Opens the map only when the image holds a location. The map services differ only in
            // the URL built below.
            if (m_CurrentRendering != null && m_CurrentRendering.BitmapIsValid() && m_CurrentRendering.Bitmap.EXIFProperties().HasLocation())
            {
                // Create the struct for the process start
                ShellExecuteInfo    info = new ShellExecuteInfo();
                info.Size = Marshal.SizeOf(info);
                info.Mask = (uint)0x00000400;
                info.Verb = "open";
                float               lat = m_CurrentRendering.Bitmap.EXIFProperties().DecimalLatitude();
                float               lon = m_CurrentRendering.Bitmap.EXIFProperties().DecimalLongitude();
                // Latitude, longitude and title go into the query, with zoom 15; the t parameter
                // picks the map type.
                info.File = "http://maps.google.com/maps?q=" + lat + "," + lon + "+(" + CurrentImageTitle() + ")&z=15&t=k";
                info.Parameters = "";
                info.Show = (uint)1;
                ShellExecuteEx(ref info);
            }
        }

        private void DoGoogleMapsTopographic(object sender, EventArgs e)
        {
            if (m_CurrentRendering != null && m_CurrentRendering.BitmapIsValid() && m_CurrentRendering.Bitmap.EXIFProperties().HasLocation())
            {
                // Create the struct for the process start
                ShellExecuteInfo    info = new ShellExecuteInfo();
                info.Size = Marshal.SizeOf(info);
                info.Mask = (uint)0x00000400;
                info.Verb = "open";
                float               lat = m_CurrentRendering.Bitmap.EXIFProperties().DecimalLatitude();
                float               lon = m_CurrentRendering.Bitmap.EXIFProperties().DecimalLongitude();
                info.File = "http://maps.google.com/maps?q=" + lat + "," + lon + "+(" + CurrentImageTitle() + ")&z=15&t=p";
                info.Parameters = "";
                info.Show = (uint)1;
                ShellExecuteEx(ref info);
            }
        }

        private void DoGoogleMapsEarth(object sender, EventArgs e)
        {
            if (m_CurrentRendering != null && m_CurrentRendering.BitmapIsValid() && m_CurrentRendering.Bitmap.EXIFProperties().HasLocation())
            {
                // Create the struct for the process start
                ShellExecuteInfo    info = new ShellExecuteInfo();
                info.Size = Marshal.SizeOf(info);
                info.Mask = (uint)0x00000400;
                info.Verb = "open";
                float               lat = m_CurrentRendering.Bitmap.EXIFProperties().DecimalLatitude();
                float               lon = m_CurrentRendering.Bitmap.EXIFProperties().DecimalLongitude();
                info.File = "http://maps.google.com/maps?q=" + lat + "," + lon + "+(" + CurrentImageTitle() + ")&z=15&t=e";
                info.Parameters = "";
                info.Show = (uint)1;
                ShellExecuteEx(ref info);
            }
        }

        public void ColourManageCheck()
        {
            // Asks only while colour management is off. A stored or temporary "don't ask" reuses
            // the last answer without showing a dialog.
            if (PersistentState().m_Preferences.m_ColourManagement == 0)
            {
                if (PersistentState().m_DontAskColourManage || PersistentState().m_DontAskTemporarilyColourManage)
                {
                    if (PersistentState().m_AutoColourManageAnswer)
                    { m_ButtonViewColourManagementNormalQuality.Checked = true; }
                }
                else
                {
                    // Run up the query dialog
                    Forms.QuestionYesNo question = new Forms.QuestionYesNo("Image Colour Management",
                        "You are about to make changes to the colours in an image without colour management being switched on. This may give rise to inconsistent results when viewed on other monitors or printed on different printers. Do you want to switch colour management on now?",
                        PersistentState().m_DontAskColourManage, PersistentState().m_DontAskTemporarilyColourManage, true);
                    // Yes is remembered as the automatic answer for later calls that skip the
                    // question.
                    Instance.PersistentState().m_AutoColourManageAnswer = question.ShowDialog(this) == System.Windows.Forms.DialogResult.Yes;
                    question.Result(ref PersistentState().m_DontAskColourManage, ref PersistentState().m_DontAskTemporarilyColourManage);
                    if (Instance.PersistentState().m_AutoColourManageAnswer)
                    { m_ButtonViewColourManagementNormalQuality.Checked = true; }
                }
            }
        }

        private void DoBingMapsSatellite(object sender, EventArgs e)
        {
            if (m_CurrentRendering != null && m_CurrentRendering.BitmapIsValid() && m_CurrentRendering.Bitmap.EXIFProperties().HasLocation())
            {
                // Create the struct for the process start
                ShellExecuteInfo    info = new ShellExecuteInfo();
                info.Size = Marshal.SizeOf(info);
                info.Mask = (uint)0x00000400;
                info.Verb = "open";
                float               lat = m_CurrentRendering.Bitmap.EXIFProperties().DecimalLatitude();
                float               lon = m_CurrentRendering.Bitmap.EXIFProperties().DecimalLongitude();
                info.File = "http://www.bing.com/maps/default.aspx?cp=" + lat + "~" + lon + "&lvl=15&style=a";
                info.Parameters = "";
                info.Show = (uint)1;
                ShellExecuteEx(ref info);
            }
        }

        private void DoBingMapsTopographic(object sender, EventArgs e)
        {
            if (m_CurrentRendering != null && m_CurrentRendering.BitmapIsValid() && m_CurrentRendering.Bitmap.EXIFProperties().HasLocation())
            {
                // Create the struct for the process start
                ShellExecuteInfo    info = new ShellExecuteInfo();
                info.Size = Marshal.SizeOf(info);
                info.Mask = (uint)0x00000400;
                info.Verb = "open";
                float               lat = m_CurrentRendering.Bitmap.EXIFProperties().DecimalLatitude();
                float               lon = m_CurrentRendering.Bitmap.EXIFProperties().DecimalLongitude();
                info.File = "http://www.bing.com/maps/default.aspx?cp=" + lat + "~" + lon + "&lvl=15&style=r";
                info.Parameters = "";
                info.Show = (uint)1;
                ShellExecuteEx(ref info);
            }
        }
        #endregion
        #region Garbage Collect Methods
        /// <summary>
        /// Garbage Collect
        /// </summary>
        /// <param name="wait"></param>
        public static void GarbageCollect(bool wait)
        {
            GC.Collect();
            if (wait)
            { GC.WaitForPendingFinalizers(); }
            // Only records that a collection was requested. Without wait, finalizers may still be
            // running when this returns.
            m_GarbageCollected = true;
        }
        #endregion
        #region Locked Image Methods
        public void LockImageFile(string fileName)
        {
            if (fileName != null)
            {
                // Lock to add new file
                m_LockedImagesLock.AcquireWriterLock(-1);
                m_LockedImages.Add(fileName.ToLower());
                m_LockedImagesLock.ReleaseWriterLock();

                // We must wait for the work thread to get itself out from of using an invalidated image
                // Workspace thread to release the lock
                while (m_ImageThumbnails.LockedImageFile().Equals(fileName))
                { Thread.Sleep(0); }

                // Idle thread to release the lock
                while (m_ImageCache.LockedImageFile().Equals(fileName))
                { Thread.Sleep(0); }
            }
        }

        public void UnlockImageFile(string fileName)
        {
            if (fileName != null)
            {
                // Lower case for ease of comparison
                fileName = fileName.ToLower();

                // Lock to unlock current image
                m_LockedImagesLock.AcquireWriterLock(-1);
                // Removes just one matching entry. A name locked twice stays locked until it has
                // been unlocked twice.
                for (int i = m_LockedImages.Count - 1; i >= 0; i--)
                {
                    string          compFileName = m_LockedImages[i] as string;
                    if (compFileName != null && compFileName.Equals(fileName))
                    {
                        m_LockedImages.RemoveAt(i);
                        break;
                    }
                }
                m_LockedImagesLock.ReleaseWriterLock();
            }
        }

        public bool ImageFileLocked(string fileName)
        {
            if (fileName != null)
            {
                // Lower case for ease of comparison
                fileName = fileName.ToLower();

                // just test the file to find out if we are locked it or not
                m_LockedImagesLock.AcquireReaderLock(-1);
                for (int i = m_LockedImages.Count - 1; i >= 0; i--)
                {
                    string          compFileName = m_LockedImages[i] as string;
                    if (compFileName != null && compFileName.Equals(fileName))
                    {
                        // The reader lock is released before the early return, so a match does not
                        // leave it held.
                        m_LockedImagesLock.ReleaseReaderLock();
                        return true;
                    }
                }
                m_LockedImagesLock.ReleaseReaderLock();
            }
            return false;
        }
        #endregion
        #region Misc. Methods
        private void AppCommandTheme_Executed(object sender, System.EventArgs e)
        {
            // Set the new theme and update the viewport to relate ...
            ICommandSource source = sender as ICommandSource;
            // A string parameter must name an eStyle member exactly, otherwise Enum.Parse throws.
            // A Color parameter only changes the tint and leaves the theme alone.
            if (source.CommandParameter is string)
            {
                eStyle style = (eStyle)Enum.Parse(typeof(eStyle), source.CommandParameter.ToString());
                ApplyTheme(style);

                // update the viewport so that the correct actions can take place
                SetupViewport(true);
            }
            else if (source.CommandParameter is Color)
            {
                StyleManager.ColorTint = (Color)source.CommandParameter;
            }
        }
        #endregion
    }
}
