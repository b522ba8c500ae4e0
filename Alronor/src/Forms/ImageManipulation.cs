/*
 * Holds display helpers shared by the image forms. FitBitmap scales an image to fit a preview
 * control while keeping its aspect ratio. FillListViewWithImages fills a list view with the tagged
 * file names, then a BackgroundWorker builds an 80x64 thumbnail for each entry and hands it to a
 * caller-supplied delegate. The thumbnail state lives in static fields, so only one fill runs at a
 * time, and StopFillingListViewWithImages should be called when its form closes. The remaining
 * helpers swap the wait cursor in and out and replace plain tooltips with super tooltips.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using libimage.Managed;
using DevComponents.DotNetBar;

namespace Alronor.Forms
{
    /// <summary>
    /// Simple static class for handling some image manipulation functionality 
    /// such as sharing display code.
    /// </summary>
    public class ImageManipulation
    {
        /// <summary>
        /// Shared signature for the thumbnail callback; callers also use it to marshal the call
        /// back onto their UI thread.
        /// </summary>
        public delegate void UpdateImageListDelegate(ImageList imageList, Bitmap image, string fileName, int imageIndex);
        /// <summary>
        /// Static state linking FillListViewWithImages, the worker and
        /// StopFillingListViewWithImages; a second fill overwrites it.
        /// </summary>
        private static UpdateImageListDelegate m_UpdateImageListDelegate = null;
        private static BackgroundWorker m_ImageListThread = null;
        private static ListView m_ImageListView = null;

        /// <summary>
        /// Work out the dimensions required for the preview control in which the image
        /// will be rendered.
        /// </summary>
        /// <param name="preview">The preview control.</param>
        /// <param name="bitmap">The image.</param>
        /// <param name="width">The preview width.</param>
        /// <param name="height">The preview height</param>
        public static void FitBitmap(PictureBox preview, GeBitmap bitmap, ref int width, ref int height)
        {
            // A null or invalid bitmap leaves width and height as the caller passed them.
            if (bitmap != null && bitmap.IsValid)
            {
                // Work out how the image should fit into the preview window
                float imageAspect = ((float)(bitmap.Width)) / ((float)(bitmap.Height));
                float windowAspect = ((float)(preview.ClientSize.Width)) / ((float)(preview.ClientSize.Height));
                // A 400x200 image (aspect 2) in a 300x300 preview (aspect 1) takes the width
                // branch: 300 wide, 150 high.
                if (imageAspect < windowAspect)
                {
                    // Fit height
                    height = preview.ClientSize.Height;
                    width = (int)(((float)(preview.ClientSize.Height)) * imageAspect);
                }
                else
                {
                    // Fit width
                    width = preview.ClientSize.Width;
                    height = (int)(((float)(preview.ClientSize.Width)) / imageAspect);
                }
            }
        }

        /// <summary>
        /// Fill a list view control with images.
        /// </summary>
        /// <param name="listView">The list view control.</param>
        /// <param name="updateImageListDelegate">Called for each thumbnail that has been generated.</param>
        public static void FillListViewWithImages(ListView listView, UpdateImageListDelegate updateImageListDelegate)
        {
            const int width = 80;
            const int height = 64;
            m_UpdateImageListDelegate = updateImageListDelegate;

            // Create a thumbnails image list.
            ImageList imageList = new ImageList();
            imageList.ColorDepth = ColorDepth.Depth32Bit;
            imageList.ImageSize = new Size(width, height);

            // Attach this list to the list view.
            listView.LargeImageList = imageList;

            int imageIndex = 0;
            foreach (TaggedImage taggedImage in ImaginaWorkspace.Instance.TaggedList())
            {
                // Numbers entries in list order; the worker walks the tagged list by these
                // indexes.
                taggedImage.m_Index = imageIndex++;
                listView.Items.Add(ImaginaWorkspace.FileNameOnly(taggedImage.m_FileName));
            }

            m_ImageListView = listView;
            m_ImageListThread = new BackgroundWorker();
            m_ImageListThread.DoWork += ImageListThread;
            m_ImageListThread.WorkerSupportsCancellation = true;
            // DoWork runs on a thread-pool thread, so the delegate is called off the UI thread.
            m_ImageListThread.RunWorkerAsync();
        }

        public static void StopFillingListViewWithImages()
        {
            if (m_ImageListThread != null)
            {
                // CancelAsync only sets a flag that the worker checks between images; it does not
                // wait for the worker to finish.
                m_ImageListThread.CancelAsync();
                m_ImageListThread = null;
            }
            m_ImageListView = null;
            m_UpdateImageListDelegate = null;
        }

        static void ImageListThread(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker worker = sender as BackgroundWorker;
            // The list view and image list are read into locals once at start, so later clearing
            // of m_ImageListView does not affect this run.
            ImageList imageList = m_ImageListView.LargeImageList;
            ListView listView = m_ImageListView;
            int width = imageList.ImageSize.Width;
            int height = imageList.ImageSize.Height;
            int imageIndex = 0;
            int taggedListIndex = 0;

            // Each pass rescans the tagged list for the first entry numbered at or after
            // imageIndex, so entries removed in the meantime are skipped; the loop ends when none
            // remains.
            while (!worker.CancellationPending)
            {
                string fileName = null;
                foreach (TaggedImage taggedImage in ImaginaWorkspace.Instance.TaggedList())
                {
                    if (taggedImage.m_Index >= imageIndex)
                    {
                        fileName = taggedImage.m_FileName;
                        imageIndex = taggedImage.m_Index;
                        break;
                    }
                }

                if (fileName == null)
                {
                    break;
                }

                // Create a bitmap for this thumbnail.
                Bitmap thumbnail = new Bitmap(width, height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
                GeBitmap bitmap = null;
                try
                {
                    bitmap = new GeBitmap(fileName);
                }
                catch (Exception)
                {
                    // An image that cannot be loaded gets no thumbnail; move on to the next one.
                    thumbnail.Dispose();
                    // imageIndex moves past the failed entry but taggedListIndex does not.
                    imageIndex++;
                    continue;
                }

                // Work out how the image should fit into the preview window
                float imageAspect = ((float)(bitmap.Width)) / ((float)(bitmap.Height));
                float windowAspect = ((float)(width)) / ((float)(height));
                int x1 = 0;
                int y1 = 0;
                // The 80x64 cell has aspect 1.25. A 1600x900 image (aspect about 1.78) fits the
                // width: 80x45.
                if (imageAspect > windowAspect)
                {
                    // Fit width
                    x1 = width;
                    y1 = (int)(((float)(x1)) / imageAspect);
                }
                else
                {
                    // Fit height
                    y1 = height;
                    x1 = (int)(((float)(y1)) * imageAspect);
                }

                // Convert the bitmap to 32bpp display format so that we can get it into an 
                // ImageList which only accepts 32bpp ARGB format images.
                bitmap.Convert(GeBitmap.GeConversionQuality.QUALITY_MEDIUM, GeBitmap.GePixelFormat.PIXEL_FORMAT_RGBA, 32);

                // Generate a thumbnail.
                bitmap.Resize(x1, y1, GeBitmap.GeResizeMethod.RESIZE_BICUBIC_FILTER);
                // Draws the resized image centred in the cell; for 80x45 the offsets are (0, 9),
                // since (64 - 45) / 2 truncates to 9.
                bitmap.Preview(0, 0, width, height, thumbnail, (width - x1) / 2, (height - y1) / 2);

                // If cancellation arrived while this image was being built, the callback is
                // skipped.
                if (!worker.CancellationPending)
                {
                    m_UpdateImageListDelegate(imageList, thumbnail, fileName, taggedListIndex);

                    // Get ready for the next image.
                    taggedListIndex++;
                    imageIndex++;
                }

                bitmap.Dispose();
                thumbnail.Dispose();
            }

            // Runs once after the loop, whether it ended by cancellation or by running out of
            // entries.
            ImaginaWorkspace.GarbageCollect(false);
        }

        public static void StartWorking()
        {
            // Pair with FinishWorking to restore the cursor.
            Cursor.Current = Cursors.WaitCursor;
        }

        public static void FinishWorking()
        {
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Visits every control directly on the form and inside its group boxes and group panels.
        /// </summary>
        public static void SetupSuperTooltips(ToolTip tooltip, Control parent)
        {
            SuperTooltip superTooltip = new SuperTooltip();
            superTooltip.LicenseKey = "YOUR-DOTNETBAR-LICENSE-KEY";
            superTooltip.MinimumTooltipSize = new Size(250, 24);
            SetupSuperTooltips(tooltip, superTooltip, parent.Controls, parent);
        }

        private static string StripAmpersands(string text)
        {
            // Drops the mnemonic markers from labels, so "&Open" becomes "Open".
            text = text.Replace("&", "");
            return text;
        }

        /// <summary>
        /// Each control with a plain tooltip gets a super tooltip. Its header is the control's
        /// string Tag if it has one, otherwise its Text, and its body is the tooltip text plus a
        /// full stop. For example, the rename box's Tag "File Name" becomes the header. The plain
        /// tooltip is then cleared, even when neither header source exists. Only GroupBox and
        /// GroupPanel are descended into, so controls inside other containers keep their plain
        /// tooltips.
        /// </summary>
        public static void SetupSuperTooltips(ToolTip tooltip, SuperTooltip superTooltip, Control.ControlCollection controlCollection, Control parent)
        {
            foreach (Control control in controlCollection)
            {
                if (control is GroupBox)
                {
                    GroupBox groupBox = control as GroupBox;
                    SetupSuperTooltips(tooltip, superTooltip, groupBox.Controls, control);
                }
                else if (control is DevComponents.DotNetBar.Controls.GroupPanel)
                {
                    DevComponents.DotNetBar.Controls.GroupPanel panel = control as DevComponents.DotNetBar.Controls.GroupPanel;
                    SetupSuperTooltips(tooltip, superTooltip, panel.Controls, control);
                }
                else if (tooltip.GetToolTip(control).Length > 0)
                {
                    if (control.Tag is string)
                    {
                        superTooltip.SetSuperTooltip(control, new SuperTooltipInfo(StripAmpersands(control.Tag as string), "", tooltip.GetToolTip(control) + ".", null, null, eTooltipColor.Lemon));
                    }
                    else if (control.Text.Length > 0)
                    {
                        superTooltip.SetSuperTooltip(control, new SuperTooltipInfo(StripAmpersands(control.Text), "", tooltip.GetToolTip(control) + ".", null, null, eTooltipColor.Lemon));
                    }
                    tooltip.SetToolTip(control, "");
                }
            }
        }

    }
}
