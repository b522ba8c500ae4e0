/*
 * Shot-information dialog that builds a multi-line text of EXIF capture settings from the current
 * rendering's bitmap and shows it in a label. Fields are emitted in groups (ISO/aperture/focal
 * length, exposure, light and metering, colour space), separated by blank lines. The assembly
 * attribute properties read metadata from the assembly that contains this class. The single button
 * closes the form.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using libimage.Managed;
using System.Reflection;
using System.IO;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Rendering;

namespace Alronor
{
	/// <summary>
	/// Summary description for ImageShotData.
	/// </summary>
	public class ImageShotData : DevComponents.DotNetBar.Office2007Form
	{
		private System.ComponentModel.Container components;
		private DevComponents.DotNetBar.PanelEx panelEx1;
		/// <summary>
		/// Stays blank when there is no current rendering or its bitmap is not valid, because the
		/// constructor then sets no text.
		/// </summary>
		private DevComponents.DotNetBar.LabelX m_ShotInformation;
		private DevComponents.DotNetBar.ButtonX button1;

		public ImageShotData()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			RibbonPredefinedColorSchemes.ApplyOffice2007ColorTable(this);
			if (Alronor.ImaginaWorkspace.Instance.CurrentRendering != null && Alronor.ImaginaWorkspace.Instance.CurrentRendering.BitmapIsValid())
			{
				string text="";

				GeEXIFProperties properties=ImaginaWorkspace.Instance.CurrentRendering.Bitmap.EXIFProperties();
				
				// Each field is prefixed with "\r\n", or with "\r\n\r\n" while first is true.
				// Starting false means the first group's items get a single line break. The
				// leading two characters are trimmed at the end.
				bool first=false;
				
				// Each property uses a sentinel for absence: -1 for ISO, exposure program and
				// mode, white balance and metering. Values not greater than 0 mean absent for
				// aperture, focal length, exposure time and light source, and bias is skipped when
				// 0.
				if (properties.ISO()!=-1)
				{
					text+=(first) ? "\r\n\r\n" : "\r\n";
					text+="ISO: "+properties.ISO().ToString();
					first=false;
				}
				
				if (properties.ApertureFNumber()>0)
				{
					text+=(first) ? "\r\n\r\n" : "\r\n";
					text+="Aperture F Stop: "+properties.ApertureFNumber().ToString("N2");
					first=false;
				}
				
				if (properties.FocalLength()>0)
				{
					text+=(first) ? "\r\n\r\n" : "\r\n";
					text+="Focal Length: "+properties.FocalLengthText(true);
					first=false;
				}
				
				// Resetting first to true makes the first present field of the next group start
				// with "\r\n\r\n", which puts a blank line before the group.
				first=true;
				
				if (properties.ExposureTime()>0)
				{
					text+=(first) ? "\r\n\r\n" : "\r\n";
					text+="Exposure Time: "+properties.ExposureTimeText();
					first=false;
				}
				
				if (properties.ExposureBias()!=0)
				{
					text+=(first) ? "\r\n\r\n" : "\r\n";
					text+="Exposure Bias: "+properties.ExposureBiasText();
					first=false;
				}
				
				if (properties.ExposureProgram()!=-1)
				{
					text+=(first) ? "\r\n\r\n" : "\r\n";
					text+="Exposure Program: "+properties.ExposureProgramText();
					first=false;
				}
				
				if (properties.ExposureMode()!=-1)
				{
					text+=(first) ? "\r\n\r\n" : "\r\n";
					text+="Exposure Mode: "+properties.ExposureModeText();
					first=false;
				}
				
				first=true;

				if (properties.Whitebalance()!=-1)
				{
					text+=(first) ? "\r\n\r\n" : "\r\n";
					// A stored value of 0 shows as Auto; any other value that is not -1 shows as
					// Manual.
					text+="White Balance: "+((properties.Whitebalance()==0) ? "Auto" : "Manual");
					first=false;
				}
				
				if (properties.LightSource()>0)
				{
					text+=(first) ? "\r\n\r\n" : "\r\n";
					text+="Light Source: "+properties.LightSourceText();
					first=false;
				}
				
				if (properties.MeteringMode()!=-1)
				{
					text+=(first) ? "\r\n\r\n" : "\r\n";
					text+="Metering Mode: "+properties.MeteringModeText();
					first=false;
				}
				
				if (properties.FlashUsed()>-1) 
				{
					text+=(first) ? "\r\n\r\n" : "\r\n";
					text+="Flash Used: "+properties.FlashUsedText();
					first=false;
				}

				// Because first is true here, the colour space line is always preceded by a blank
				// line. It is also always appended, so text is never empty at the end.
				first=true;

				text+=(first) ? "\r\n\r\n" : "\r\n";
				text+="Colour Space: ";
				if (properties.ColourSpace()==GeEXIFProperties.GeColourSpace.COLOUR_SPACE_SRGB)
					text+="sRGB colour";
				else if (properties.ColourSpace()==GeEXIFProperties.GeColourSpace.COLOUR_SPACE_ADOBE_RGB)
					text+="Adobe RGB colour";
				else
					text+="unknown colour space";

				// Substring(2) strips the first two characters of the separator in front of the
				// first field. For example, "\r\nISO: 100\r\n\r\nColour Space: sRGB colour"
				// becomes "ISO: 100" followed by a blank line and the colour space line.
				if (text.Length>2)
					m_ShotInformation.Text=text.Substring(2);
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// InitializeComponent here never creates a container, so components stays null and
				// only the base class disposes the controls.
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.button1 = new DevComponents.DotNetBar.ButtonX();
            this.panelEx1 = new DevComponents.DotNetBar.PanelEx();
            this.m_ShotInformation = new DevComponents.DotNetBar.LabelX();
            this.panelEx1.SuspendLayout();
            this.SuspendLayout();
            //          
            // button1
            // 
            this.button1.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.button1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.button1.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.button1.FocusCuesEnabled = false;
            this.button1.Location = new System.Drawing.Point(412, 16);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(96, 24);
            this.button1.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.button1.TabIndex = 2;
            this.button1.Text = "OK";
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // panelEx1
            // 
            this.panelEx1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelEx1.CanvasColor = System.Drawing.SystemColors.Control;
            this.panelEx1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.panelEx1.Controls.Add(this.m_ShotInformation);
            this.panelEx1.Location = new System.Drawing.Point(12, 16);
            this.panelEx1.Name = "panelEx1";
            this.panelEx1.Size = new System.Drawing.Size(384, 240);
            // 
            // 
            // 
            this.panelEx1.Style.Alignment = System.Drawing.StringAlignment.Center;
            this.panelEx1.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.panelEx1.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.panelEx1.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.panelEx1.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.panelEx1.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.panelEx1.Style.GradientAngle = 90;
            this.panelEx1.TabIndex = 36;
            // 
            // m_ShotInformation
            // 
            this.m_ShotInformation.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_ShotInformation.BackColor = System.Drawing.Color.Transparent;
            // 
            // 
            // 
            this.m_ShotInformation.BackgroundStyle.Class = "";
            this.m_ShotInformation.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.m_ShotInformation.Location = new System.Drawing.Point(8, 8);
            this.m_ShotInformation.Name = "m_ShotInformation";
            this.m_ShotInformation.Size = new System.Drawing.Size(368, 224);
            this.m_ShotInformation.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.m_ShotInformation.TabIndex = 11;
            this.m_ShotInformation.TextLineAlignment = System.Drawing.StringAlignment.Near;
            this.m_ShotInformation.WordWrap = true;
            // 
            // ImageShotData
            // 
            this.AcceptButton = this.button1;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.button1;
            this.ClientSize = new System.Drawing.Size(522, 269);
            this.ControlBox = false;
            this.Controls.Add(this.panelEx1);
            this.Controls.Add(this.button1);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.MinimizeBox = false;
            this.Name = "ImageShotData";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Shot Information";
            this.panelEx1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        public string AssemblyTitle
		{
			// Returns the first AssemblyTitleAttribute's title when it is non-empty. Otherwise it
			// returns the assembly's CodeBase file name without its extension.
			get
			{
				// Get all Title attributes on this assembly
				object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyTitleAttribute), false);
				// If there is at least one Title attribute
				if (attributes.Length > 0)
				{
					// Select the first one
					AssemblyTitleAttribute titleAttribute = (AssemblyTitleAttribute)attributes[0];
					// If it is not an empty string, return it
					if (titleAttribute.Title != "")
						return titleAttribute.Title;
				}
				// If there was no Title attribute, or if the Title attribute was the empty string, return the .exe name
				return Path.GetFileNameWithoutExtension(Assembly.GetExecutingAssembly().CodeBase);
			}
		}

		public string AssemblyVersion
		{
			get
			{
				return Assembly.GetExecutingAssembly().GetName().Version.ToString();
			}
		}

		/// <summary>
		/// This and the following attribute getters return an empty string when the attribute is
		/// absent, and the first attribute's value otherwise.
		/// </summary>
		public string AssemblyDescription
		{
			get
			{
				object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyDescriptionAttribute), false);
				if (attributes.Length == 0)
				{
					return "";
				}
				return ((AssemblyDescriptionAttribute)attributes[0]).Description;
			}
		}

		public string AssemblyProduct
		{
			get
			{
				object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyProductAttribute), false);
				if (attributes.Length == 0)
				{
					return "";
				}
				return ((AssemblyProductAttribute)attributes[0]).Product;
			}
		}

		public string AssemblyCopyright
		{
			get
			{
				object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyCopyrightAttribute), false);
				if (attributes.Length == 0)
				{
					return "";
				}
				return ((AssemblyCopyrightAttribute)attributes[0]).Copyright;
			}
		}

		public string AssemblyCompany
		{
			get
			{
				object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyCompanyAttribute), false);
				if (attributes.Length == 0)
				{
					return "";
				}
				return ((AssemblyCompanyAttribute)attributes[0]).Company;
			}
		}

		/// <summary>
		/// The button is both AcceptButton and CancelButton and has DialogResult Cancel, so Enter,
		/// Escape and clicking all end the dialog as Cancel.
		/// </summary>
		private void button1_Click(object sender, System.EventArgs e)
		{
			Close();
		}
	}
	
}
