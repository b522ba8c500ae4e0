/*
 * Modal Yes/No dialog that asks the user for a payment, showing one of eight messages picked at
 * random. The caller supplies the Random instance. The constructor builds the form, applies the
 * color scheme and tooltip setup, then picks a message and appends a shared closing paragraph. Yes
 * and No each set DialogResult and close, so the caller reads the answer from the value ShowDialog
 * returns.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections.Generic;

namespace Alronor.Forms
{
	/// <summary>
	/// Summary description for ImaginaPurchase.
	/// </summary>
	public class ImaginaPurchase : DevComponents.DotNetBar.Office2007Form
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private DevComponents.DotNetBar.ButtonX button1;
		private DevComponents.DotNetBar.ButtonX button2;
		private System.Windows.Forms.ToolTip m_ToolTip;
		private System.Windows.Forms.PictureBox pictureBox1;
		private DevComponents.DotNetBar.PanelEx m_HelpPanel;
		/// <summary>
		/// Holds the only variable text on the form; the designer leaves it empty, so the
		/// constructor always fills it.
		/// </summary>
		private DevComponents.DotNetBar.LabelX m_HelpText;

		/// <summary>
		/// random must not be null, since Next is called on it without a check.
		/// </summary>
		public ImaginaPurchase(System.Random random)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// Runs after InitializeComponent because the color table is applied to controls that
			// must already exist.
			DevComponents.DotNetBar.RibbonPredefinedColorSchemes.ApplyOffice2007ColorTable(this);

			ImageManipulation.SetupSuperTooltips(m_ToolTip, this);

			// Next() returns a non-negative value below Int32.MaxValue, so the remainder is always
			// 0 to 7. Cases 0 to 6 pick their own message and 7 falls to default. For example,
			// Next() returning 23 gives 23 % 8 = 7, the default text, while 17 gives 1.
			switch(random.Next() % 8)
			{
				case(0):
					m_HelpText.Text = "You've been using Imagina for ages now, so we're guessing you must love it, and that makes us happy because we've spent a lot of time making it for you. Do you fancy showing us a little appreciation and spending a little money (a mere $2.99) for a general feeling of well-being and to never get nagged like this again?";
					break;

				case(1):
					m_HelpText.Text = "Do you want to help us pay for our mortgages, our web hosting, our support costs, and, more importantly, for our beer? We've spent months and months and months writing Imagina for you to get it just right, if you'd like to give us some beer money (a mere $2.99) then we'd be eternally grateful and we'll never nag you like this again.";
					break;

				case(2):
					m_HelpText.Text = "Seeing as we've given you so much pleasure in the image viewing / editing department, how about helping us with a little fundraising (a mere $2.99) towards Sam's \"keeping his old MR2 on the road fund\"?. That would make him very happy, and we'll not nag you like this again in future.";
					break;

				case(3):
					m_HelpText.Text = "Do you want to help fight the Imagina cause? We like working on it for you, but it all costs money, so can you help us by parting with just a smidgeon (a mere $2.99) of your hard earned? If you could, then that would be ace and we'd love you for it. Go on, you know you want to.";
					break;

				case(4):
					m_HelpText.Text = "Do you want to help us improve Imagina even more, give you more features and make it even faster? We love working on Imagina, but it all costs money like anything else, so can you help us by parting with just a smidgeon (a mere $2.99) of your hard earned?. If you could, then that would be just fantastic.";
					break;

				case(5):
					m_HelpText.Text = "The poor author of Imagina is probably touring around South East Asia right now, sleeping on floors and generally living life on a very thin shoestring. Would you like to alleviate the stress and worry of where his next meal is coming from? $2.99 goes a long way in India.";
					break;

				case(6):
					m_HelpText.Text = "Do you think you'd like to donate a little money to the author? Pwetty, pwetty pwease. He works so hard you know, coding all hours of the day and night to bring you stuff like this. It would be great if he could afford to go out and buy some Rich Tea biscuits now again with your generosity.";
					break;

				// Only remainder 7 reaches this branch.
				default:
					m_HelpText.Text = "Still loving Imagina? That's great because it means we must have done something right, and God knows we've put enough effort in. Maybe you'd like to give us a little something back (a mere $2.99) for all the effort we've invested, so that we can buy more beer? Go on, you know you want to. We'll leave you alone then.";
					break;
			}

			// Appended after every branch, separated by a blank line (two CRLF pairs), so each
			// message ends with the same closing text.
			m_HelpText.Text += "\r\n\r\nPlus you'll get lifelong free software updates from us in return for your support, and our eternal gratitude of course. Thank you muchly for listening boys and girls and hit that Yes button now =¬)";
		}

		/// <summary>
		/// Also fired by Enter, because button1 is the AcceptButton.
		/// </summary>
		private void button1_Click(object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.Yes;
			Close();
		}

		/// <summary>
		/// Also fired by Escape through CancelButton; the title bar has no close button because
		/// ControlBox is off.
		/// </summary>
		private void button2_Click(object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.No;
			Close();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// The ToolTip was created on this container, so it is released here.
				if (components != null)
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ImaginaPurchase));
			this.button1 = new DevComponents.DotNetBar.ButtonX();
			this.button2 = new DevComponents.DotNetBar.ButtonX();
			this.m_ToolTip = new System.Windows.Forms.ToolTip(this.components);
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.m_HelpPanel = new DevComponents.DotNetBar.PanelEx();
			this.m_HelpText = new DevComponents.DotNetBar.LabelX();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			this.m_HelpPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// button1
			// 
			this.button1.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.button1.DialogResult = System.Windows.Forms.DialogResult.Yes;
			this.button1.FocusCuesEnabled = false;
			this.button1.Location = new System.Drawing.Point(16, 188);
			this.button1.Name = "button1";
			this.button1.Size = new System.Drawing.Size(96, 24);
			this.button1.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
			this.button1.TabIndex = 3;
			this.button1.Text = "&Yes";
			this.m_ToolTip.SetToolTip(this.button1, "Show your appreciation");
			this.button1.Click += new System.EventHandler(this.button1_Click);
			// 
			// button2
			// 
			this.button2.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.button2.DialogResult = System.Windows.Forms.DialogResult.No;
			this.button2.FocusCuesEnabled = false;
			this.button2.Location = new System.Drawing.Point(120, 188);
			this.button2.Name = "button2";
			this.button2.Size = new System.Drawing.Size(96, 24);
			this.button2.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
			this.button2.TabIndex = 4;
			this.button2.Text = "&No";
			this.m_ToolTip.SetToolTip(this.button2, "Don\'t show your appreciation");
			this.button2.Click += new System.EventHandler(this.button2_Click);
			// 
			// pictureBox1
			// 
			this.pictureBox1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
			this.pictureBox1.Location = new System.Drawing.Point(16, 16);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(172, 160);
			this.pictureBox1.TabIndex = 5;
			this.pictureBox1.TabStop = false;
			// 
			// m_HelpPanel
			// 
			this.m_HelpPanel.CanvasColor = System.Drawing.SystemColors.Control;
			this.m_HelpPanel.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
			this.m_HelpPanel.Controls.Add(this.m_HelpText);
			this.m_HelpPanel.Location = new System.Drawing.Point(204, 16);
			this.m_HelpPanel.Name = "m_HelpPanel";
			this.m_HelpPanel.Size = new System.Drawing.Size(380, 160);
			// 
			// 
			// 
			this.m_HelpPanel.Style.Alignment = System.Drawing.StringAlignment.Center;
			this.m_HelpPanel.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
			this.m_HelpPanel.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
			this.m_HelpPanel.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
			this.m_HelpPanel.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
			this.m_HelpPanel.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemText;
			this.m_HelpPanel.Style.GradientAngle = 90;
			this.m_HelpPanel.TabIndex = 39;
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
			this.m_HelpText.Size = new System.Drawing.Size(364, 144);
			this.m_HelpText.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
			this.m_HelpText.TabIndex = 11;
			this.m_HelpText.TextLineAlignment = System.Drawing.StringAlignment.Near;
			this.m_HelpText.WordWrap = true;
			// 
			// ImaginaPurchase
			// 
			this.AcceptButton = this.button1;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.button2;
			this.ClientSize = new System.Drawing.Size(600, 228);
			this.ControlBox = false;
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                          this.m_HelpPanel,
                                                                          this.pictureBox1,
                                                                          this.button2,
                                                                          this.button1});
			this.DoubleBuffered = true;
			this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ImaginaPurchase";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Go on, you know you want to ...";
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			this.m_HelpPanel.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
