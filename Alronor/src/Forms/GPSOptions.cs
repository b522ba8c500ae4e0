/*
 * A dialog for choosing an hour offset for GPS track time points, along with two "don't ask"
 * flags. The constructor fills the controls from the workspace's persistent GPS options. Only the
 * OK click handler writes the controls back to that state and closes the form, so closing the
 * dialog any other way leaves the stored options unchanged.
 */
using System.Windows.Forms;
using DirectShowLib;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;

namespace Alronor.Forms
{
  public class GPSOptions : DevComponents.DotNetBar.Office2007Form
  {
    private System.ComponentModel.IContainer components;

    private CheckBoxX m_DontAsk;
    private CheckBoxX m_DontAskTemporarily;
    private ButtonX m_OK;
    private ToolTip m_ToolTip;
    private LabelX label3;
    private PanelEx m_HelpPanel;
    private LabelX m_HelpText;
    /// <summary>
    /// Its input is limited to whole hours from -24 to 24 by MinValue and MaxValue.
    /// </summary>
    private DevComponents.Editors.IntegerInput m_Hours;

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        // The container owns the tooltip, so disposing it also releases the tooltip.
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      this.m_DontAsk = new DevComponents.DotNetBar.Controls.CheckBoxX();
      this.m_DontAskTemporarily = new DevComponents.DotNetBar.Controls.CheckBoxX();
      this.m_OK = new DevComponents.DotNetBar.ButtonX();
      this.m_ToolTip = new System.Windows.Forms.ToolTip(this.components);
      this.label3 = new DevComponents.DotNetBar.LabelX();
      this.m_HelpPanel = new DevComponents.DotNetBar.PanelEx();
      this.m_HelpText = new DevComponents.DotNetBar.LabelX();
      this.m_Hours = new DevComponents.Editors.IntegerInput();
      this.m_HelpPanel.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.m_Hours)).BeginInit();
      this.SuspendLayout();
      // 
      // m_DontAsk
      // 
      this.m_DontAsk.AutoSize = true;
      // 
      // 
      // 
      this.m_DontAsk.BackgroundStyle.Class = "";
      this.m_DontAsk.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
      this.m_DontAsk.BackColor = System.Drawing.Color.Transparent;
      this.m_DontAsk.Location = new System.Drawing.Point(16, 60);
      this.m_DontAsk.Name = "m_DontAsk";
      this.m_DontAsk.Size = new System.Drawing.Size(147, 15);
      this.m_DontAsk.FocusCuesEnabled = false;
      this.m_DontAsk.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
      this.m_DontAsk.TabIndex = 2;
      this.m_DontAsk.Text = "Don\'t Ask Again In Future";
      // 
      // m_DontAskTemporarily
      // 
      this.m_DontAskTemporarily.AutoSize = true;
      // 
      // 
      // 
      this.m_DontAskTemporarily.BackgroundStyle.Class = "";
      this.m_DontAskTemporarily.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
      this.m_DontAskTemporarily.BackColor = System.Drawing.Color.Transparent;
      this.m_DontAskTemporarily.Location = new System.Drawing.Point(16, 80);
      this.m_DontAskTemporarily.Name = "m_DontAskTemporarily";
      this.m_DontAskTemporarily.Size = new System.Drawing.Size(145, 15);
      this.m_DontAskTemporarily.FocusCuesEnabled = false;
      this.m_DontAskTemporarily.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
      this.m_DontAskTemporarily.TabIndex = 3;
      this.m_DontAskTemporarily.Text = "Don\'t Ask Again For Now";
      // 
      // m_OK
      // 
      this.m_OK.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
      this.m_OK.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.m_OK.FocusCuesEnabled = false;
      this.m_OK.Location = new System.Drawing.Point(304, 16);
      this.m_OK.Name = "m_OK";
      this.m_OK.Size = new System.Drawing.Size(96, 24);
      this.m_OK.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
      this.m_OK.TabIndex = 5;
      this.m_OK.Text = "OK";
      this.m_ToolTip.SetToolTip(this.m_OK, "Embed the GPS data");
      this.m_OK.Click += new System.EventHandler(this.button1_Click);
      // 
      // label3
      // 
      // 
      // 
      // 
      this.label3.BackgroundStyle.Class = "";
      this.label3.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
      this.label3.Location = new System.Drawing.Point(16, 16);
      this.label3.Name = "label3";
      this.label3.Size = new System.Drawing.Size(200, 16);
      this.label3.TabIndex = 0;
      this.label3.Text = "Bias Track Time Points";
      // 
      // m_HelpPanel
      // 
      this.m_HelpPanel.CanvasColor = System.Drawing.SystemColors.Control;
      this.m_HelpPanel.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
      this.m_HelpPanel.Controls.Add(this.m_HelpText);
      this.m_HelpPanel.Location = new System.Drawing.Point(16, 112);
      this.m_HelpPanel.Name = "m_HelpPanel";
      this.m_HelpPanel.Size = new System.Drawing.Size(276, 96);
      // 
      // 
      // 
      this.m_HelpPanel.Style.Alignment = System.Drawing.StringAlignment.Center;
      this.m_HelpPanel.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
      this.m_HelpPanel.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
      this.m_HelpPanel.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
      this.m_HelpPanel.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
      this.m_HelpPanel.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
      this.m_HelpPanel.Style.GradientAngle = 90;
      this.m_HelpPanel.TabIndex = 4;
      // 
      // m_HelpText
      // 
      this.m_HelpText.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.m_HelpText.BackColor = System.Drawing.Color.Transparent;
      // 
      // 
      // 
      this.m_HelpText.BackgroundStyle.Class = "";
      this.m_HelpText.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
      this.m_HelpText.Location = new System.Drawing.Point(8, 8);
      this.m_HelpText.Name = "m_HelpText";
      this.m_HelpText.Size = new System.Drawing.Size(260, 80);
      this.m_HelpText.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
      this.m_HelpText.TabIndex = 0;
      this.m_HelpText.Text = "Bias the time points in the track by a given number of hours in order to match t" +
          "hem correctly to the time taken in your photographs.";
      this.m_HelpText.TextLineAlignment = System.Drawing.StringAlignment.Near;
      this.m_HelpText.WordWrap = true;
      // 
      // m_Hours
      // 
      // 
      // 
      // 
      this.m_Hours.BackgroundStyle.Class = "DateTimeInputBackground";
      this.m_Hours.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
      this.m_Hours.Location = new System.Drawing.Point(16, 32);
      this.m_Hours.MaxValue = 24;
      this.m_Hours.MinValue = -24;
      this.m_Hours.Name = "m_Hours";
      // 
      // 
      // 
      this.m_Hours.ButtonFreeText.Shortcut = DevComponents.DotNetBar.eShortcut.F2;
      this.m_Hours.ShowUpDown = true;
      this.m_Hours.Size = new System.Drawing.Size(80, 20);
      this.m_Hours.TabIndex = 1;
      this.m_ToolTip.SetToolTip(this.m_Hours, "The number of hours to bias the track time by, positive to push it forward into t" +
              "he future and negative to push it back into the past");
      // 
      // GPSOptions
      // 
      this.AcceptButton = this.m_OK;
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(414, 225);
      this.ControlBox = false;
      this.Controls.Add(this.m_Hours);
      this.Controls.Add(this.m_HelpPanel);
      this.Controls.Add(this.label3);
      this.Controls.Add(this.m_OK);
      this.Controls.Add(this.m_DontAskTemporarily);
      this.Controls.Add(this.m_DontAsk);
      this.DoubleBuffered = true;
      this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "GPSOptions";
      this.ShowIcon = false;
      this.ShowInTaskbar = false;
      this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "GPS Options";
      this.m_HelpPanel.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.m_Hours)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion

    public GPSOptions()
    {
      //
      // Required for Windows Form Designer support
      //
      InitializeComponent();
      RibbonPredefinedColorSchemes.ApplyOffice2007ColorTable(this);
      ImageManipulation.SetupSuperTooltips(m_ToolTip, this);
      // The controls start from the last saved choices.
      m_DontAsk.Checked = ImaginaWorkspace.Instance.PersistentState().m_GPSOptions.m_DontAsk;
      m_DontAskTemporarily.Checked = ImaginaWorkspace.Instance.PersistentState().m_GPSOptions.m_DontAskTemporarily;
      m_Hours.Value = ImaginaWorkspace.Instance.PersistentState().m_GPSOptions.m_Hours;
    }

    private void button1_Click(object sender, System.EventArgs e)
    {
      DialogResult = System.Windows.Forms.DialogResult.OK;
      ImaginaWorkspace.Instance.PersistentState().m_GPSOptions.m_DontAsk = m_DontAsk.Checked;
      ImaginaWorkspace.Instance.PersistentState().m_GPSOptions.m_DontAskTemporarily =  m_DontAskTemporarily.Checked;
      // The stored offset is whatever the control holds, within -24 to 24; for example, -3 moves
      // track times back three hours.
      ImaginaWorkspace.Instance.PersistentState().m_GPSOptions.m_Hours = m_Hours.Value;
      Close();
    }
  }
}
