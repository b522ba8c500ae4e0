/*
 * A modal Yes/No dialog that shows a question with two "don't ask again" checkboxes, one for good
 * and one for this session. The constructor seeds both checkboxes from the caller's flags.
 * Clicking Yes or No copies the checkbox states back into private fields and closes the form.
 * After the dialog closes, the caller reads the flags back with Result.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using libimage.Managed;

namespace Alronor.Forms
{
	public class QuestionYesNo : Office2007Form
	{
		private System.ComponentModel.IContainer components;
	    private DevComponents.DotNetBar.LabelX m_Question;
	    private DevComponents.DotNetBar.Controls.CheckBoxX m_AutoColourManageAlways;
	    private DevComponents.DotNetBar.Controls.CheckBoxX m_AutoColourManage;
	    private DevComponents.DotNetBar.ButtonX button1;
	    private DevComponents.DotNetBar.ButtonX button2;
	    private System.Windows.Forms.ToolTip m_ToolTip;
	    private DevComponents.DotNetBar.Controls.GroupPanel groupPanel1;

		public QuestionYesNo(string title, string question, bool dontAsk, bool dontAskForNow, bool askForNow)
		{
			InitializeComponent();

			Text = title;
			m_Question.Text = question;
			m_DontAsk = dontAsk;
			m_DontAskForNow = dontAskForNow;
			m_AskForNow = askForNow;

			RibbonPredefinedColorSchemes.ApplyOffice2007ColorTable(this);
			ImageManipulation.SetupSuperTooltips(m_ToolTip, this);

			// The session checkbox is still given a checked state even when it is hidden below, so
			// its value only matters when askForNow is true.
			m_AutoColourManage.Checked = m_DontAskForNow;
			m_AutoColourManageAlways.Checked = m_DontAsk;
			m_AutoColourManage.Visible = askForNow;
		}

        /// <summary>
        /// Call after the dialog has closed. dontAskForNow is written only when the dialog was
        /// built with askForNow true; otherwise the caller's value stays as passed in.
        /// </summary>
        public void Result(ref bool dontAsk, ref bool dontAskForNow)
        {
            dontAsk = m_DontAsk;
            if (m_AskForNow)
                dontAskForNow = m_DontAskForNow;
        }

		protected override void Dispose( bool disposing )
		{
			if( disposing && (components != null))
				components.Dispose();
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            this.m_Question = new DevComponents.DotNetBar.LabelX();
            this.m_AutoColourManageAlways = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.m_AutoColourManage = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.button1 = new DevComponents.DotNetBar.ButtonX();
            this.button2 = new DevComponents.DotNetBar.ButtonX();
            this.m_ToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.groupPanel1 = new DevComponents.DotNetBar.Controls.GroupPanel();
            this.groupPanel1.SuspendLayout();
            this.SuspendLayout();
            // m_Question
            this.m_Question.BackgroundStyle.Class = "";
            this.m_Question.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.m_Question.BackColor = System.Drawing.Color.Transparent;
            this.m_Question.Location = new System.Drawing.Point(8, 4);
            this.m_Question.Name = "m_Question";
            this.m_Question.Size = new System.Drawing.Size(348, 80);
            this.m_Question.TabIndex = 0;
            this.m_Question.TextLineAlignment = System.Drawing.StringAlignment.Near;
            this.m_Question.WordWrap = true;
            // m_AutoColourManageAlways
            this.m_AutoColourManageAlways.BackgroundStyle.Class = "";
            this.m_AutoColourManageAlways.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.m_AutoColourManageAlways.FocusCuesEnabled = false;
            this.m_AutoColourManageAlways.AutoSize = true;
            this.m_AutoColourManageAlways.Location = new System.Drawing.Point(16, 128);
            this.m_AutoColourManageAlways.Name = "m_AutoColourManageAlways";
            this.m_AutoColourManageAlways.Size = new System.Drawing.Size(147, 15);
            this.m_AutoColourManageAlways.TabIndex = 1;
            this.m_AutoColourManageAlways.Text = "Don\'t Ask Again In Future";
            this.m_ToolTip.SetToolTip(this.m_AutoColourManageAlways, "Don\'t ask this question again in future. You can reset this in the Options panel " +
                    "at a later date");
            // m_AutoColourManage
            this.m_AutoColourManage.BackgroundStyle.Class = "";
            this.m_AutoColourManage.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.m_AutoColourManage.FocusCuesEnabled = false;
            this.m_AutoColourManage.AutoSize = true;
            this.m_AutoColourManage.Location = new System.Drawing.Point(16, 148);
            this.m_AutoColourManage.Name = "m_AutoColourManage";
            this.m_AutoColourManage.Size = new System.Drawing.Size(145, 15);
            this.m_AutoColourManage.TabIndex = 2;
            this.m_AutoColourManage.Text = "Don\'t Ask Again For Now";
            this.m_ToolTip.SetToolTip(this.m_AutoColourManage, "Don\'t ask this question again for the duration of this session. You can reset this" +
                    " in the Options panel at a later date");
            // button1
            this.button1.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.button1.DialogResult = System.Windows.Forms.DialogResult.Yes;
            this.button1.FocusCuesEnabled = false;
            this.button1.Location = new System.Drawing.Point(16, 176);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(96, 24);
            this.button1.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.button1.TabIndex = 3;
            this.button1.Text = "&Yes";
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // button2
            this.button2.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.button2.DialogResult = System.Windows.Forms.DialogResult.No;
            this.button2.FocusCuesEnabled = false;
            this.button2.Location = new System.Drawing.Point(120, 176);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(96, 24);
            this.button2.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.button2.TabIndex = 4;
            this.button2.Text = "&No";
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // groupPanel1
            this.groupPanel1.CanvasColor = System.Drawing.SystemColors.Control;
            this.groupPanel1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.groupPanel1.Controls.Add(this.m_Question);
            this.groupPanel1.Location = new System.Drawing.Point(16, 16);
            this.groupPanel1.Name = "groupPanel1";
            this.groupPanel1.Size = new System.Drawing.Size(368, 96);
            this.groupPanel1.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemBackground2;
            this.groupPanel1.Style.BackColorGradientAngle = 90;
            this.groupPanel1.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemBackground;
            this.groupPanel1.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupPanel1.Style.BorderBottomWidth = 1;
            this.groupPanel1.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemBorder;
            this.groupPanel1.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupPanel1.Style.BorderLeftWidth = 1;
            this.groupPanel1.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupPanel1.Style.BorderRightWidth = 1;
            this.groupPanel1.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupPanel1.Style.BorderTopWidth = 1;
            this.groupPanel1.Style.Class = "";
            this.groupPanel1.Style.CornerDiameter = 4;
            this.groupPanel1.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.groupPanel1.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
            this.groupPanel1.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.groupPanel1.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
            this.groupPanel1.StyleMouseDown.Class = "";
            this.groupPanel1.StyleMouseDown.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.groupPanel1.StyleMouseOver.Class = "";
            this.groupPanel1.StyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.groupPanel1.TabIndex = 5;
            // QuestionYesNo
            this.AcceptButton = this.button1;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.button2;
            this.ClientSize = new System.Drawing.Size(399, 218);
            this.ControlBox = false;
            this.Controls.Add(this.groupPanel1);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.m_AutoColourManage);
            this.Controls.Add(this.m_AutoColourManageAlways);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "QuestionYesNo";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Image Colour Management";
            this.groupPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

		}

        private void button1_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Yes;
            // The fields change only inside the button handlers, so closing the form any other way
            // leaves the constructor's values for Result to return.
            m_DontAsk = m_AutoColourManageAlways.Checked;
            m_DontAskForNow = m_AutoColourManage.Checked;
            Close();
        }

        private void button2_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.No;
            m_DontAsk = m_AutoColourManageAlways.Checked;
            m_DontAskForNow = m_AutoColourManage.Checked;
            Close();
        }

        private bool m_DontAsk;
        private bool m_DontAskForNow;
        private bool m_AskForNow;
    }
}
