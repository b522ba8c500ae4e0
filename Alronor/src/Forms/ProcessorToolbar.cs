/*
 * Hosts one DotNetBar status-style bar holding five image buttons: zoom in, zoom out, actual size,
 * best fit and compare with the unchanged image. The constructor builds the bar and its buttons,
 * and callers reach them through the bar that Toolbar() returns.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using Alronor;

namespace Alronor.Forms
{
    /// <summary>
    /// A Processor Toolbar control holding the zoom, actual size, best fit and compare buttons.
    /// Contained by ImageProcessingForm.
    /// </summary>
    public class ProcessorToolbar : UserControl
    {
        // Standard for generated code
        private System.ComponentModel.IContainer components;
        protected override void Dispose(bool disposing)
        {
            // The components field is never assigned in InitializeComponent, so this check avoids
            // a null dereference.
            if (disposing && (components != null))
                components.Dispose();

            // The base call disposes child controls, including the bar added in
            // InitializeComponent.
            base.Dispose(disposing);
        }


        /// <summary>
        /// Initializes the toolbar and its buttons.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_Toolbar = new DevComponents.DotNetBar.Bar(); // Generated code, bad
            this.m_ZoomIn = new DevComponents.DotNetBar.ButtonItem();
            this.m_ZoomOut = new DevComponents.DotNetBar.ButtonItem();
            this.m_ButtonActualSize = new DevComponents.DotNetBar.ButtonItem();
            this.m_ButtonBestFit = new DevComponents.DotNetBar.ButtonItem();
            this.m_Original = new DevComponents.DotNetBar.ButtonItem();
            ((System.ComponentModel.ISupportInitialize)(this.m_Toolbar)).BeginInit(); // Generated code, bad
            this.SuspendLayout();
            // 
            // m_Toolbar
            // 
            // Generated code, bad
            this.m_Toolbar.AccessibleDescription = "bar1 (bar1)";
            this.m_Toolbar.AccessibleName = "bar1";
            this.m_Toolbar.AccessibleRole = System.Windows.Forms.AccessibleRole.ToolBar;
            this.m_Toolbar.AntiAlias = true;
            this.m_Toolbar.BarType = DevComponents.DotNetBar.eBarType.StatusBar;
            this.m_Toolbar.CanAutoHide = false;
            this.m_Toolbar.CanCustomize = false;
            this.m_Toolbar.FadeEffect = true;
            this.m_Toolbar.Items.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.m_ZoomIn,
            this.m_ZoomOut,
            this.m_ButtonActualSize,
            this.m_ButtonBestFit,
            this.m_Original});
            this.m_Toolbar.Location = new System.Drawing.Point(0, 0);
            this.m_Toolbar.Name = "m_Toolbar";
            this.m_Toolbar.RoundCorners = false;
            this.m_Toolbar.SingleLineColor = System.Drawing.Color.Transparent;
            this.m_Toolbar.Size = new System.Drawing.Size(272, 25);
            this.m_Toolbar.Stretch = true;
            this.m_Toolbar.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.m_Toolbar.TabIndex = 33;
            this.m_Toolbar.TabStop = false;
            // 
            // m_ZoomIn
            // 
            this.m_ZoomIn.Image = global::Alronor.Properties.Resources.zoom_in;
            this.m_ZoomIn.Name = "m_ZoomIn";
            this.m_ZoomIn.Text = "buttonItem2";
            this.m_ZoomIn.Tooltip = "Zoom in to the image";
            // 
            // m_ZoomOut
            // 
            this.m_ZoomOut.Image = global::Alronor.Properties.Resources.zoom_out;
            this.m_ZoomOut.Name = "m_ZoomOut";
            this.m_ZoomOut.Text = "buttonItem3";
            this.m_ZoomOut.Tooltip = "Zoom away from the image";
            // 
            // m_ButtonActualSize
            // 
            this.m_ButtonActualSize.Image = global::Alronor.Properties.Resources.actual_size_small;
            this.m_ButtonActualSize.Name = "m_ButtonActualSize";
            this.m_ButtonActualSize.Text = "buttonItem4";
            this.m_ButtonActualSize.Tooltip = "View the image at actual size within the window";
            // 
            // m_ButtonBestFit
            // 
            this.m_ButtonBestFit.Image = global::Alronor.Properties.Resources.best_fit_small;
            this.m_ButtonBestFit.Name = "m_ButtonBestFit";
            this.m_ButtonBestFit.Text = "buttonItem5";
            this.m_ButtonBestFit.Tooltip = "View the image at best fit, or optimum size for the window";
            // 
            // m_Original
            // 
            this.m_Original.Image = global::Alronor.Properties.Resources.arrow_refresh;
            this.m_Original.Name = "m_Original";
            this.m_Original.Text = "buttonItem1";
            this.m_Original.Tooltip = "Compare with the image prior to being changed";

            // 
            // ProcessorToolbar
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.m_Toolbar);
            this.Name = "ProcessorToolbar";
            this.Size = new System.Drawing.Size(278, 29);
            ((System.ComponentModel.ISupportInitialize)(this.m_Toolbar)).EndInit(); // Generated code, bad
            this.ResumeLayout(false);

        }

        public ProcessorToolbar()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Return the Toolbar
        /// </summary>
        /// <returns></returns>
        public DevComponents.DotNetBar.Bar Toolbar()
        {
            // Returns the same bar instance this control displays, so a caller's changes to it or
            // its items show here.
            return m_Toolbar;
        }


        /// <summary>
        /// The toolbar and its buttons.
        /// </summary>
        private DevComponents.DotNetBar.Bar m_Toolbar;
        private DevComponents.DotNetBar.ButtonItem m_ZoomIn;
        private DevComponents.DotNetBar.ButtonItem m_ZoomOut;
        private DevComponents.DotNetBar.ButtonItem m_ButtonActualSize;
        private DevComponents.DotNetBar.ButtonItem m_ButtonBestFit;
        private DevComponents.DotNetBar.ButtonItem m_Original;

    }
}
