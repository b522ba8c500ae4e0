using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using DevComponents.AdvTree;
using DevComponents.Tree;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Input;
using DevComponents.DotNetBar.Metro;
using DevComponents.DotNetBar.Rendering;
using DevComponents.Editors;
using DevComponents.Editors.DateTimeAdv;
using BrasaBex;
using DirectShowLib;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using System.Media;

namespace Alronor
{
    public sealed partial class ImaginaWorkspace
    {
        #region Designer Code

        /// <summary>
        /// Wires the File menu, toolbar, status bar and preview, then resumes layout; add new setup
        /// above the closing ResumeLayout and EndInit calls.
        /// </summary>
        private void InitializeComponentPart4()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ImaginaWorkspace));

            // 
            // m_MenuFileSave
            // 
            this.m_MenuFileSave.Click += new System.EventHandler(this.m_MenuFileSave_Click);
            // 
            // m_MenuFileSaveAs
            // 
            this.m_MenuFileSaveAs.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.m_MenuFileSaveAs.Image = ((System.Drawing.Image)(resources.GetObject("m_MenuFileSaveAs.Image")));
            this.m_MenuFileSaveAs.Name = "m_MenuFileSaveAs";
            this.m_SuperTooltip.SetSuperTooltip(this.m_MenuFileSaveAs, new DevComponents.DotNetBar.SuperTooltipInfo("Save As", "", "Save changes to the image using a different file name.", null, null, DevComponents.DotNetBar.eTooltipColor.Office2007));
            this.m_MenuFileSaveAs.Text = "Save As";
            this.m_MenuFileSaveAs.Click += new System.EventHandler(this.m_MenuFileSaveAs_Click);
            // 
            // m_MenuFileExplore
            // 
            this.m_MenuFileExplore.BeginGroup = true;
            this.m_MenuFileExplore.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.m_MenuFileExplore.Image = ((System.Drawing.Image)(resources.GetObject("m_MenuFileExplore.Image")));
            this.m_MenuFileExplore.Name = "m_MenuFileExplore";
            this.m_MenuFileExplore.Shortcuts.Add(DevComponents.DotNetBar.eShortcut.CtrlE);
            this.m_SuperTooltip.SetSuperTooltip(this.m_MenuFileExplore, new DevComponents.DotNetBar.SuperTooltipInfo("Explore", "", "Open the folder containing the image with Windows Explorer.", null, null, DevComponents.DotNetBar.eTooltipColor.Office2007));
            this.m_MenuFileExplore.Text = "Explore";
            this.m_MenuFileExplore.Click += new System.EventHandler(this.m_MenuFileExplore_Click);
            // 
            // m_MenuFileOpenWith
            // 
            this.m_MenuFileOpenWith.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.m_MenuFileOpenWith.Image = ((System.Drawing.Image)(resources.GetObject("m_MenuFileOpenWith.Image")));
            this.m_MenuFileOpenWith.Name = "m_MenuFileOpenWith";
            this.m_SuperTooltip.SetSuperTooltip(this.m_MenuFileOpenWith, new DevComponents.DotNetBar.SuperTooltipInfo("Open With", "", "Open the image in another application.", null, null, DevComponents.DotNetBar.eTooltipColor.Office2007));
            this.m_MenuFileOpenWith.Text = "Open With";
            this.m_MenuFileOpenWith.Click += new System.EventHandler(this.m_MenuFileOpenWith_Click);
            // 
            // m_MenuFileRename
            // 
            this.m_MenuFileRename.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.m_MenuFileRename.Image = ((System.Drawing.Image)(resources.GetObject("m_MenuFileRename.Image")));
            this.m_MenuFileRename.Name = "m_MenuFileRename";
            this.m_MenuFileRename.Shortcuts.Add(DevComponents.DotNetBar.eShortcut.F2);
            this.m_SuperTooltip.SetSuperTooltip(this.m_MenuFileRename, new DevComponents.DotNetBar.SuperTooltipInfo("Rename", "", "Rename the file to a different name.", null, null, DevComponents.DotNetBar.eTooltipColor.Office2007));
            this.m_MenuFileRename.Text = "Rename";
            this.m_MenuFileRename.Click += new System.EventHandler(this.m_MenuFileRename_Click);
            // 
            // m_MenuFilePrint
            // 
            this.m_MenuFilePrint.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.m_MenuFilePrint.Image = ((System.Drawing.Image)(resources.GetObject("m_MenuFilePrint.Image")));
            this.m_MenuFilePrint.Name = "m_MenuFilePrint";
            this.m_MenuFilePrint.Shortcuts.Add(DevComponents.DotNetBar.eShortcut.CtrlP);
            this.m_SuperTooltip.SetSuperTooltip(this.m_MenuFilePrint, new DevComponents.DotNetBar.SuperTooltipInfo("Print", "", "Print the image using the default application.", null, null, DevComponents.DotNetBar.eTooltipColor.Office2007));
            this.m_MenuFilePrint.Text = "&Print";
            this.m_MenuFilePrint.Click += new System.EventHandler(this.m_MenuFilePrint_Click);
            // 
            // m_MenuFileEMail
            // 
            this.m_MenuFileEMail.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.m_MenuFileEMail.Image = ((System.Drawing.Image)(resources.GetObject("m_MenuFileEMail.Image")));
            this.m_MenuFileEMail.Name = "m_MenuFileEMail";
            this.m_MenuFileEMail.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.m_MenuFileEMailThis,
            this.m_MenuFileEMailTagged});
            this.m_SuperTooltip.SetSuperTooltip(this.m_MenuFileEMail, new DevComponents.DotNetBar.SuperTooltipInfo("Email", "", "Email the current file as an attachment.", null, null, DevComponents.DotNetBar.eTooltipColor.Office2007));
            this.m_MenuFileEMail.Text = "Email";
            this.m_MenuFileEMail.Tooltip = "Email the image";
            this.m_MenuFileEMail.Click += new System.EventHandler(this.m_MenuFileEMail_Click);
            // 
            // m_MenuFileEMailThis
            // 
            this.m_MenuFileEMailThis.Name = "m_MenuFileEMailThis";
            this.m_SuperTooltip.SetSuperTooltip(this.m_MenuFileEMailThis, new DevComponents.DotNetBar.SuperTooltipInfo("This Image", "", "Email the current file as an attachment.", null, null, DevComponents.DotNetBar.eTooltipColor.Office2007));
            this.m_MenuFileEMailThis.Text = "This Image";
            this.m_MenuFileEMailThis.Click += new System.EventHandler(this.m_MenuFileEMail_Click);
            // 
            // m_MenuFileEMailTagged
            // 
            this.m_MenuFileEMailTagged.Name = "m_MenuFileEMailTagged";
            this.m_SuperTooltip.SetSuperTooltip(this.m_MenuFileEMailTagged, new DevComponents.DotNetBar.SuperTooltipInfo("Tagged Images", "", "Email the tagged files as attachments.", null, null, DevComponents.DotNetBar.eTooltipColor.Office2007));
            this.m_MenuFileEMailTagged.Text = "Tagged Images";
            this.m_MenuFileEMailTagged.Click += new System.EventHandler(this.m_MenuFileEMailTaggedImages_Click);
            // 
            // m_MenuFileSetDesktop
            // 
            this.m_MenuFileSetDesktop.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.m_MenuFileSetDesktop.Image = ((System.Drawing.Image)(resources.GetObject("m_MenuFileSetDesktop.Image")));
            this.m_MenuFileSetDesktop.Name = "m_MenuFileSetDesktop";
            this.m_MenuFileSetDesktop.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.m_MenuFileSetDesktopStretched,
            this.m_MenuFileSetDesktopCropped});
            this.m_SuperTooltip.SetSuperTooltip(this.m_MenuFileSetDesktop, new DevComponents.DotNetBar.SuperTooltipInfo("Desktop", "", "Set the image as the desktop background and crop to maintain the aspect ratio.", null, null, DevComponents.DotNetBar.eTooltipColor.Office2007));
            this.m_MenuFileSetDesktop.Text = "Desktop";
            this.m_MenuFileSetDesktop.Click += new System.EventHandler(this.m_MenuFileSetDesktopCropped_Click);
            // 
            // m_MenuFileSetDesktopStretched
            // 
            this.m_MenuFileSetDesktopStretched.Name = "m_MenuFileSetDesktopStretched";
            this.m_SuperTooltip.SetSuperTooltip(this.m_MenuFileSetDesktopStretched, new DevComponents.DotNetBar.SuperTooltipInfo("Stretched", "", "Set the image as the desktop background and stretch to fit the screen.", null, null, DevComponents.DotNetBar.eTooltipColor.Office2007));
            this.m_MenuFileSetDesktopStretched.Text = "Stretched";
            this.m_MenuFileSetDesktopStretched.Click += new System.EventHandler(this.m_MenuFileSetDesktopStretched_Click);
            // 
            // m_MenuFileSetDesktopCropped
            // 
            this.m_MenuFileSetDesktopCropped.Name = "m_MenuFileSetDesktopCropped";
            this.m_SuperTooltip.SetSuperTooltip(this.m_MenuFileSetDesktopCropped, new DevComponents.DotNetBar.SuperTooltipInfo("Cropped", "", "Set the image as the desktop background and crop to maintain the aspect ratio.", null, null, DevComponents.DotNetBar.eTooltipColor.Office2007));
            this.m_MenuFileSetDesktopCropped.Text = "Cropped";
            this.m_MenuFileSetDesktopCropped.Click += new System.EventHandler(this.m_MenuFileSetDesktopCropped_Click);
            // 
            // m_MenuFileDuplicate
            // 
            this.m_MenuFileDuplicate.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.m_MenuFileDuplicate.Image = ((System.Drawing.Image)(resources.GetObject("m_MenuFileDuplicate.Image")));
            this.m_MenuFileDuplicate.Name = "m_MenuFileDuplicate";
            this.m_MenuFileDuplicate.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.m_MenuFileDuplicateThis,
            this.m_MenuFileDuplicateTagged});
            this.m_SuperTooltip.SetSuperTooltip(this.m_MenuFileDuplicate, new DevComponents.DotNetBar.SuperTooltipInfo("Duplicate", "", "Duplicate files by copying them to a different file name or location.", null, null, DevComponents.DotNetBar.eTooltipColor.Office2007));
            this.m_MenuFileDuplicate.Text = "Duplicate";
            // 
            // m_MenuFileDuplicateThis
            // 
            this.m_MenuFileDuplicateThis.Name = "m_MenuFileDuplicateThis";
            this.m_MenuFileDuplicateThis.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.buttonItem22,
            this.buttonItem23});
            this.m_SuperTooltip.SetSuperTooltip(this.m_MenuFileDuplicateThis, new DevComponents.DotNetBar.SuperTooltipInfo("This Image", "", "Duplicate the current file by copying it to a different file name or location.", null, null, DevComponents.DotNetBar.eTooltipColor.Office2007));
            this.m_MenuFileDuplicateThis.Text = "This Image";
            // 
            // buttonItem22
            // 
            this.buttonItem22.Name = "buttonItem22";
            this.m_SuperTooltip.SetSuperTooltip(this.buttonItem22, new DevComponents.DotNetBar.SuperTooltipInfo("To Same Folder", "", "Duplicate the current file by copying it to a different file name.", null, null, DevComponents.DotNetBar.eTooltipColor.Office2007));
            this.buttonItem22.Text = "To Same Folder (Different Names)";
            this.buttonItem22.Click += new System.EventHandler(this.DoDuplicateFileSameFolder);
            // 
            // buttonItem23
            // 
            this.buttonItem23.Name = "buttonItem23";
            this.m_SuperTooltip.SetSuperTooltip(this.buttonItem23, new DevComponents.DotNetBar.SuperTooltipInfo("To Different Folder", "", "Duplicate the current file by copying it to a different location.", null, null, DevComponents.DotNetBar.eTooltipColor.Office2007));
            this.buttonItem23.Text = "To Different Folder (Same Names)";
            this.buttonItem23.Click += new System.EventHandler(this.DoDuplicateFileDifferentFolder);
            // 
            // m_MenuFileDuplicateTagged
            // 
            this.m_MenuFileDuplicateTagged.Name = "m_MenuFileDuplicateTagged";
            this.m_MenuFileDuplicateTagged.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.buttonItem25,
            this.buttonItem31});
            this.m_SuperTooltip.SetSuperTooltip(this.m_MenuFileDuplicateTagged, new DevComponents.DotNetBar.SuperTooltipInfo("Tagged Images", "", "Duplicate the tagged files by copying them to different file names or a different location.", null, null, DevComponents.DotNetBar.eTooltipColor.Office2007));
            this.m_MenuFileDuplicateTagged.Text = "Tagged Images";
            // 
            // buttonItem25
            // 
            this.buttonItem25.Name = "buttonItem25";
            this.buttonItem25.Shortcuts.Add(DevComponents.DotNetBar.eShortcut.CtrlD);
            this.m_SuperTooltip.SetSuperTooltip(this.buttonItem25, new DevComponents.DotNetBar.SuperTooltipInfo("To Same Folder", "", "Duplicate the tagged files by copying them to different file names.", null, null, DevComponents.DotNetBar.eTooltipColor.Office2007));
            this.buttonItem25.Text = "To Same Folder (Different Names)";
            this.buttonItem25.Click += new System.EventHandler(this.DoDuplicateTaggedFilesSameFolder);
            // 
            // buttonItem31
            // 
            this.buttonItem31.Name = "buttonItem31";
            this.m_SuperTooltip.SetSuperTooltip(this.buttonItem31, new DevComponents.DotNetBar.SuperTooltipInfo("To Different Folder", "", "Duplicate the tagged files by copying them to a different location.", null, null, DevComponents.DotNetBar.eTooltipColor.Office2007));
            this.buttonItem31.Text = "To Different Folder (Same Names)";
            this.buttonItem31.Click += new System.EventHandler(this.DoDuplicateTaggedFilesDifferentFolder);
            // 
            // m_MenuFileRevert
            // 
            this.m_MenuFileRevert.BeginGroup = true;
            this.m_MenuFileRevert.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.m_MenuFileRevert.Image = ((System.Drawing.Image)(resources.GetObject("m_MenuFileRevert.Image")));
            this.m_MenuFileRevert.Name = "m_MenuFileRevert";
            this.m_SuperTooltip.SetSuperTooltip(this.m_MenuFileRevert, new DevComponents.DotNetBar.SuperTooltipInfo("Revert", "", "Revert all changes to the image, reloading it from the source file.", null, null, DevComponents.DotNetBar.eTooltipColor.Office2007));
            this.m_MenuFileRevert.Text = "Revert";
            this.m_MenuFileRevert.Click += new System.EventHandler(this.m_MenuFileRevert_Click);
            // 
            // m_MenuFileRestore
            // 
            this.m_MenuFileRestore.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.m_MenuFileRestore.Image = ((System.Drawing.Image)(resources.GetObject("m_MenuFileRestore.Image")));
            this.m_MenuFileRestore.Name = "m_MenuFileRestore";
            this.m_SuperTooltip.SetSuperTooltip(this.m_MenuFileRestore, new DevComponents.DotNetBar.SuperTooltipInfo("Restore", "", "Restore the file from a backup location.", null, null, DevComponents.DotNetBar.eTooltipColor.Office2007));
            this.m_MenuFileRestore.Text = "Restore";
            this.m_MenuFileRestore.Click += new System.EventHandler(this.DoRestoreThis);
            // 
            // m_MenuFileDelete
            // 
            this.m_MenuFileDelete.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.m_MenuFileDelete.Image = ((System.Drawing.Image)(resources.GetObject("m_MenuFileDelete.Image")));
            this.m_MenuFileDelete.Name = "m_MenuFileDelete";
            this.m_MenuFileDelete.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.m_MenuFileDeleteThis,
            this.m_MenuFileDeleteTagged});
            this.m_SuperTooltip.SetSuperTooltip(this.m_MenuFileDelete, new DevComponents.DotNetBar.SuperTooltipInfo("Delete", "", "Send the file to the Recycle Bin.", null, null, DevComponents.DotNetBar.eTooltipColor.Office2007));
            this.m_MenuFileDelete.Text = "Delete";
            this.m_MenuFileDelete.Tooltip = "Delete the file";
            this.m_MenuFileDelete.Click += new System.EventHandler(this.m_MenuFileDelete_Click);
            // 
            // m_MenuFileDeleteThis
            // 
            this.m_MenuFileDeleteThis.Name = "m_MenuFileDeleteThis";
            this.m_SuperTooltip.SetSuperTooltip(this.m_MenuFileDeleteThis, new DevComponents.DotNetBar.SuperTooltipInfo("This Image", "", "Send the file to the Recycle Bin.", null, null, DevComponents.DotNetBar.eTooltipColor.Office2007));
            this.m_MenuFileDeleteThis.Text = "This Image";
            this.m_MenuFileDeleteThis.Click += new System.EventHandler(this.m_MenuFileDelete_Click);
            // 
            // m_MenuFileDeleteTagged
            // 
            this.m_MenuFileDeleteTagged.Name = "m_MenuFileDeleteTagged";
            this.m_SuperTooltip.SetSuperTooltip(this.m_MenuFileDeleteTagged, new DevComponents.DotNetBar.SuperTooltipInfo("Tagged Images", "", "Send the tagged files to the Recycle Bin.", null, null, DevComponents.DotNetBar.eTooltipColor.Office2007));
            this.m_MenuFileDeleteTagged.Text = "Tagged Images";
            this.m_MenuFileDeleteTagged.Click += new System.EventHandler(this.m_MenuFileDeleteTaggedImages_Click);
            // 
            // m_LRUFilesContainer
            // 
            this.m_LRUFilesContainer.BackgroundStyle.Class = "RibbonFileMenuColumnTwoContainer";
            this.m_LRUFilesContainer.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.m_LRUFilesContainer.DefaultSize = new System.Drawing.Size(250, 450);
            this.m_LRUFilesContainer.EnableGalleryPopup = false;
            this.m_LRUFilesContainer.LayoutOrientation = DevComponents.DotNetBar.eOrientation.Vertical;
            this.m_LRUFilesContainer.MinimumSize = new System.Drawing.Size(250, 450);
            this.m_LRUFilesContainer.MultiLine = false;
            this.m_LRUFilesContainer.Name = "m_LRUFilesContainer";
            this.m_LRUFilesContainer.PopupUsesStandardScrollbars = false;
            this.m_LRUFilesContainer.StretchGallery = true;
            this.m_LRUFilesContainer.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.m_RecentDocumentsLabel});
            // 
            // m_RecentDocumentsLabel
            // 
            this.m_RecentDocumentsLabel.BorderSide = DevComponents.DotNetBar.eBorderSide.Bottom;
            this.m_RecentDocumentsLabel.BorderType = DevComponents.DotNetBar.eBorderType.Etched;
            this.m_RecentDocumentsLabel.CanCustomize = false;
            this.m_RecentDocumentsLabel.ForeColor = System.Drawing.SystemColors.ControlText;
            this.m_RecentDocumentsLabel.Name = "m_RecentDocumentsLabel";
            this.m_RecentDocumentsLabel.PaddingBottom = 2;
            this.m_RecentDocumentsLabel.PaddingTop = 2;
            this.m_RecentDocumentsLabel.Stretch = true;
            this.m_RecentDocumentsLabel.Text = "Recent Documents";
            // 
            // itemContainer4
            // 
            this.itemContainer4.BackgroundStyle.Class = "RibbonFileMenuBottomContainer";
            this.itemContainer4.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.itemContainer4.HorizontalItemAlignment = DevComponents.DotNetBar.eHorizontalItemsAlignment.Right;
            this.itemContainer4.Name = "itemContainer4";
            this.itemContainer4.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.buttonItem12,
            this.buttonItem13});
            // 
            // buttonItem12
            // 
            this.buttonItem12.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.buttonItem12.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.buttonItem12.Image = ((System.Drawing.Image)(resources.GetObject("buttonItem12.Image")));
            this.buttonItem12.Name = "buttonItem12";
            this.buttonItem12.Text = "Opt&ions";
            this.buttonItem12.Click += new System.EventHandler(this.m_MenuEditPreferences_Click);
            // 
            // buttonItem13
            // 
            this.buttonItem13.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.buttonItem13.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.buttonItem13.Image = ((System.Drawing.Image)(resources.GetObject("buttonItem13.Image")));
            this.buttonItem13.Name = "buttonItem13";
            this.buttonItem13.Text = "E&xit";
            this.buttonItem13.Click += new System.EventHandler(this.m_MenuFileExit_Click);
            // 
            // m_ButtonPrevious
            // 
            this.m_ButtonPrevious.Image = ((System.Drawing.Image)(resources.GetObject("m_ButtonPrevious.Image")));
            this.m_ButtonPrevious.Name = "m_ButtonPrevious";
            this.m_SuperTooltip.SetSuperTooltip(this.m_ButtonPrevious, new DevComponents.DotNetBar.SuperTooltipInfo("Previous", "", "View the previous image.", null, null, DevComponents.DotNetBar.eTooltipColor.Office2007));
            this.m_ButtonPrevious.Text = "Previous";
            this.m_ButtonPrevious.Click += new System.EventHandler(this.m_ButtonPrevious_Click);
            // 
            // m_ButtonNext
            // 
            this.m_ButtonNext.Image = ((System.Drawing.Image)(resources.GetObject("m_ButtonNext.Image")));
            this.m_ButtonNext.Name = "m_ButtonNext";
            this.m_SuperTooltip.SetSuperTooltip(this.m_ButtonNext, new DevComponents.DotNetBar.SuperTooltipInfo("Next", "", "View the next image.", null, null, DevComponents.DotNetBar.eTooltipColor.Office2007));
            this.m_ButtonNext.Text = "Next";
            this.m_ButtonNext.Click += new System.EventHandler(this.m_ButtonNext_Click);
            // 
            // m_ButtonQatActualSize
            // 
            this.m_ButtonQatActualSize.BeginGroup = true;
            this.m_ButtonQatActualSize.Image = Properties.Resources.actual_size_small;
            this.m_ButtonQatActualSize.Name = "m_ButtonQatActualSize";
            this.m_SuperTooltip.SetSuperTooltip(this.m_ButtonQatActualSize, new DevComponents.DotNetBar.SuperTooltipInfo("Actual Size", "", "View the image at actual size (1:1 pixels).", null, null, DevComponents.DotNetBar.eTooltipColor.Office2007));
            this.m_ButtonQatActualSize.Text = "Actual Size";
            this.m_ButtonQatActualSize.Click += new System.EventHandler(this.m_ButtonActualSize_Click);
            // 
            // m_ButtonQatBestFit
            // 
            this.m_ButtonQatBestFit.Image = Properties.Resources.best_fit_small;
            this.m_ButtonQatBestFit.Name = "m_ButtonQatBestFit";
            this.m_SuperTooltip.SetSuperTooltip(this.m_ButtonQatBestFit, new DevComponents.DotNetBar.SuperTooltipInfo("Best Fit", "", "Fit the image to the viewing area.", null, null, DevComponents.DotNetBar.eTooltipColor.Office2007));
            this.m_ButtonQatBestFit.Text = "Best Fit";
            this.m_ButtonQatBestFit.Click += new System.EventHandler(this.m_ButtonBestFit_Click);
            // 
            // m_ButtonCompare
            // 
            this.m_ButtonCompare.BeginGroup = true;
            this.m_ButtonCompare.Image = Properties.Resources.arrow_refresh;
            this.m_ButtonCompare.Name = "m_ButtonCompare";
            this.m_SuperTooltip.SetSuperTooltip(this.m_ButtonCompare, new DevComponents.DotNetBar.SuperTooltipInfo("Compare", "", "Compare the image prior to its last change.", null, null, DevComponents.DotNetBar.eTooltipColor.Office2007));
            this.m_ButtonCompare.Text = "Compare";
            this.m_ButtonCompare.MouseDown += new System.Windows.Forms.MouseEventHandler(this.m_ButtonCompare_MouseDown_1);
            this.m_ButtonCompare.MouseLeave += new System.EventHandler(this.m_ButtonCompare_MouseLeave);
            this.m_ButtonCompare.MouseUp += new System.Windows.Forms.MouseEventHandler(this.m_ButtonCompare_MouseUp_1);
            // 
            // m_ButtonUndo
            // 
            this.m_ButtonUndo.Image = ((System.Drawing.Image)(resources.GetObject("m_ButtonUndo.Image")));
            this.m_ButtonUndo.Name = "m_ButtonUndo";
            this.m_ButtonUndo.Shortcuts.Add(DevComponents.DotNetBar.eShortcut.CtrlZ);
            this.m_ButtonUndo.Text = "Undo";
            this.m_ButtonUndo.Click += new System.EventHandler(this.m_ButtonUndo_Click);
            // 
            // m_ButtonRedo
            // 
            this.m_ButtonRedo.Image = ((System.Drawing.Image)(resources.GetObject("m_ButtonRedo.Image")));
            this.m_ButtonRedo.Name = "m_ButtonRedo";
            this.m_ButtonRedo.Shortcuts.Add(DevComponents.DotNetBar.eShortcut.CtrlY);
            this.m_ButtonRedo.Text = "Redo";
            this.m_ButtonRedo.Click += new System.EventHandler(this.m_ButtonRedo_Click);
            // 
            // m_ButtonSave
            // 
            this.m_ButtonSave.BeginGroup = true;
            this.m_ButtonSave.Image = ((System.Drawing.Image)(resources.GetObject("m_ButtonSave.Image")));
            this.m_ButtonSave.Name = "m_ButtonSave";
            this.m_SuperTooltip.SetSuperTooltip(this.m_ButtonSave, new DevComponents.DotNetBar.SuperTooltipInfo("Save", "", "Save changes to the image.", null, null, DevComponents.DotNetBar.eTooltipColor.Office2007));
            this.m_ButtonSave.Text = "Save";
            this.m_ButtonSave.Click += new System.EventHandler(this.m_ButtonSave_Click);
            // 
            // qatCustomizeItem1
            // 
            this.qatCustomizeItem1.Name = "qatCustomizeItem1";
            // 
            // m_StyleManager
            // 
            this.m_StyleManager.ManagerStyle = DevComponents.DotNetBar.eStyle.Office2007Blue;
            // 
            // m_MainStatusBar
            // 
            this.m_MainStatusBar.AccessibleDescription = "DotNetBar Bar (m_MainStatusBar)";
            this.m_MainStatusBar.AccessibleName = "DotNetBar Bar";
            this.m_MainStatusBar.AccessibleRole = System.Windows.Forms.AccessibleRole.StatusBar;
            this.m_MainStatusBar.AntiAlias = true;
            this.m_MainStatusBar.BarType = DevComponents.DotNetBar.eBarType.StatusBar;
            this.m_MainStatusBar.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.m_MainStatusBar.DockedBorderStyle = DevComponents.DotNetBar.eBorderType.RaisedInner;
            this.m_MainStatusBar.FadeEffect = true;
            this.m_MainStatusBar.GrabHandleStyle = DevComponents.DotNetBar.eGrabHandleStyle.ResizeHandle;
            this.m_MainStatusBar.Items.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.m_StatusBarFileNumber,
            this.m_StatusBarDimensions,
            this.m_StatusBarZoom,
            this.m_StatusBarDescription,
            this.m_StatusBarProgress});
            this.m_MainStatusBar.ItemSpacing = 2;
            this.m_MainStatusBar.Location = new System.Drawing.Point(5, 492);
            this.m_MainStatusBar.Name = "m_MainStatusBar";
            this.m_MainStatusBar.Size = new System.Drawing.Size(837, 25);
            this.m_MainStatusBar.Stretch = true;
            this.m_MainStatusBar.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.m_MainStatusBar.TabIndex = 5;
            this.m_MainStatusBar.TabStop = false;
            this.m_MainStatusBar.Text = "Status Bar";
            // 
            // m_StatusBarFileNumber
            // 
            this.m_StatusBarFileNumber.Name = "m_StatusBarFileNumber";
            this.m_StatusBarFileNumber.PaddingRight = 4;
            this.m_StatusBarFileNumber.Text = "    ";
            // 
            // m_StatusBarDimensions
            // 
            this.m_StatusBarDimensions.BeginGroup = true;
            this.m_StatusBarDimensions.Name = "m_StatusBarDimensions";
            this.m_StatusBarDimensions.PaddingLeft = 8;
            this.m_StatusBarDimensions.PaddingRight = 4;
            this.m_StatusBarDimensions.Text = "    ";
            // 
            // m_StatusBarZoom
            // 
            this.m_StatusBarZoom.BeginGroup = true;
            this.m_StatusBarZoom.Name = "m_StatusBarZoom";
            this.m_StatusBarZoom.PaddingLeft = 8;
            this.m_StatusBarZoom.PaddingRight = 4;
            this.m_StatusBarZoom.Text = "    ";
            // 
            // m_StatusBarDescription
            // 
            this.m_StatusBarDescription.BeginGroup = true;
            this.m_StatusBarDescription.ItemAlignment = DevComponents.DotNetBar.eItemAlignment.Far;
            this.m_StatusBarDescription.Name = "m_StatusBarDescription";
            this.m_StatusBarDescription.PaddingLeft = 8;
            this.m_StatusBarDescription.Text = "    ";
            // 
            // m_StatusBarProgress
            // 
            this.m_StatusBarProgress.BackStyle.Class = "";
            this.m_StatusBarProgress.BackStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.m_StatusBarProgress.ChunkGradientAngle = 0F;
            this.m_StatusBarProgress.ItemAlignment = DevComponents.DotNetBar.eItemAlignment.Center;
            this.m_StatusBarProgress.MenuVisibility = DevComponents.DotNetBar.eMenuVisibility.VisibleAlways;
            this.m_StatusBarProgress.Name = "m_StatusBarProgress";
            this.m_StatusBarProgress.RecentlyUsed = false;
            // 
            // buttonItem14
            // 
            this.buttonItem14.Name = "buttonItem14";
            this.buttonItem14.Text = "Tag All";
            this.buttonItem14.Click += new System.EventHandler(this.m_MenuFileTagAllImages_Click);
            // 
            // m_SuperTooltip
            // 
            this.m_SuperTooltip.DefaultFont = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_SuperTooltip.LicenseKey = "F962CEC7-CD8F-4911-A9E9-CAB39962FC1F";
            this.m_SuperTooltip.MinimumTooltipSize = new System.Drawing.Size(250, 24);
            // 
            // m_UpdateDetect
            // 
            this.m_UpdateDetect.DoWork += new System.ComponentModel.DoWorkEventHandler(this.DoUpdateDetect);
            // 
            // m_Preview
            // 
            this.m_Preview.AllowDrop = true;
            this.m_Preview.BackColor = Color.White;
            this.m_Preview.Cursor = System.Windows.Forms.Cursors.Default;
            this.m_Preview.Location = new System.Drawing.Point(12, 164);
            this.m_Preview.Name = "m_Preview";
            this.m_Preview.Size = new System.Drawing.Size(275, 275);
            this.m_Preview.TabIndex = 0;
            this.m_Preview.DoubleClick += new System.EventHandler(this.m_Preview_DoubleClick);
            this.m_Preview.MouseLeave += new System.EventHandler(this.m_Preview_MouseLeave);
            this.m_Preview.MouseMove += new System.Windows.Forms.MouseEventHandler(this.m_Preview_MouseMove);
            this.m_Preview.DragDrop += new System.Windows.Forms.DragEventHandler(this.m_Preview_DragDrop);
            this.m_Preview.MouseDown += new System.Windows.Forms.MouseEventHandler(this.m_Preview_MouseDown);
            this.m_Preview.MouseUp += new System.Windows.Forms.MouseEventHandler(this.m_Preview_MouseUp);
            this.m_Preview.DragEnter += new System.Windows.Forms.DragEventHandler(this.m_Preview_DragEnter);
            
            // 
            // ImaginaWorkspace
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = Color.FromArgb(202, 205, 214);
            this.ClientSize = new System.Drawing.Size(847, 519);
            this.Controls.Add(this.m_Preview);
            this.Controls.Add(this.m_MainStatusBar);
            this.Controls.Add(this.m_RibbonControl);
            this.DoubleBuffered = false;
            this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.MinimumSize = new System.Drawing.Size(400, 400);
            this.Name = "ImaginaWorkspace";
            this.StartPosition = FormStartPosition.Manual;
            this.Load += new System.EventHandler(this.AlronorLoad);
            this.MouseWheel += new System.Windows.Forms.MouseEventHandler(this.Imagina_MouseWheel);
            this.Shown += new EventHandler(this.OnShown);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.Imagina_Closing);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.Imagina_KeyUp);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ImaginaClosing);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.ImaginaWorkspace_MouseMove);
            this.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.ImaginaWorkspace_PreviewKeyDown);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Imagina_KeyDown);

            this.m_RibbonControl.ResumeLayout(false);
            this.m_RibbonControl.PerformLayout();
            this.m_RibbonPanelHome.ResumeLayout(false);
            this.m_RibbonPanelView.ResumeLayout(false);
            this.m_RibbonPanelPixels.ResumeLayout(false);
            this.m_RibbonPanelImage.ResumeLayout(false);
            this.m_RibbonPanelProperties.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_MainStatusBar)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
