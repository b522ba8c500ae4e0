/*
 * A modal dialog that collects recipients, subject and body, then emails either the workspace's
 * current file or every tagged image as attachments. In tagged mode it fills a list view with
 * thumbnails through a fill that calls UpdateImageList back, and it stops that fill when the form
 * closes. Remove deletes the same index from both the workspace tagged list and the list view, so
 * the two stay in step. In single-image mode the constructor hides the list and shifts the other
 * controls up.
 */
using System.Windows.Forms;
using System.IO;
using System.Drawing;

namespace Alronor
{
    namespace Forms
    {
		public partial class ImageEMail : DevComponents.DotNetBar.Office2007Form
		{
			#region Construction & Destruction
			#region Public Functions

			/// <summary>
			/// Adds a clone of the thumbnail to the image list, then points the first list item
			/// whose text equals the bare file name at imageIndex. If no item matches, the image is
			/// still added but nothing shows it.
			/// </summary>
			public void UpdateImageList(ImageList imageList, Bitmap image, string fileName, int imageIndex)
			{
				if (InvokeRequired)
				{
					// When called off the UI thread, this re-enters the same method on the UI
					// thread, where InvokeRequired is false, and returns at once.
					ImageManipulation.UpdateImageListDelegate delg = new ImageManipulation.UpdateImageListDelegate(UpdateImageList);
					this.Invoke(delg, new object[] { imageList, image, fileName, imageIndex });
					return;
				}

				imageList.Images.Add((Image)image.Clone()); // Mono keeps the image given, which the caller disposes
				foreach (ListViewItem item in m_TaggedImageList.Items)
				{
					if(item.Text.Equals(ImaginaWorkspace.FileNameOnly(fileName)))
					{
						item.ImageIndex = imageIndex;
						break;
					}
				}
			}
			#endregion

			#region Construction & Destruction
			public ImageEMail(bool taggedImages)
			{
				InitializeComponent();

				//DotNetBar Ribbon style...
				DevComponents.DotNetBar.RibbonPredefinedColorSchemes.ApplyOffice2007ColorTable(this);

				ImageManipulation.SetupSuperTooltips(m_ToolTip, this);

				m_TaggedImages = taggedImages;

				m_SettingValues = true;
				if (!taggedImages)
				{
					m_TaggedImageList.Hide();
					// The gap between the list's top and the Recipients label. With the designer
					// layout it is 212 - 15 = 197, so every control except the two buttons and the
					// hidden list moves up 197, and the client height drops from 636 to 439.
					int yAdjust = label2.Location.Y - m_TaggedImageList.Location.Y;
					foreach (Control c in this.Controls)
					{
						if (c.Name != "m_OK" && c.Name != "m_Cancel" && c.Name != "m_TaggedImageList")
						{
							c.Location = new Point(c.Location.X, c.Location.Y - yAdjust);
						}
					}
					m_Remove.Hide();
					this.ClientSize = new Size(ClientSize.Width, ClientSize.Height - yAdjust);
					m_HelpText.Text = "The image will be emailed as an attachment when you press Send. If you do not wish to do this then press Cancel instead.";
				}
				else
				{
					ImageManipulation.FillListViewWithImages(m_TaggedImageList, UpdateImageList);
					// Preselects the first entry, which matches m_CurrentImage's starting value of
					// 0.
					m_TaggedImageList.SelectedIndices.Add(0);
					// Switches to the duplicate wording if any tagged entry is marked as a
					// duplicate. The first match ends the loop.
					foreach (TaggedImage t in ImaginaWorkspace.Instance.TaggedList())
					{
						if (t.m_Duplicate)
						{
							m_HelpText.Text = "All (duplicates of the) images in the tagged list (above), will be emailed as attachments when you press Send. If you do not wish to do this then press Cancel instead.";
							break;
						}
					}
				}
				m_SettingValues = false;
			}
			#endregion
			#region Destruction
			protected override void Dispose(bool disposing)
			{
				if (disposing && (components != null))
				{
					components.Dispose();
				}
				base.Dispose(disposing);
			}
			#endregion
			#region Declarations
			private System.ComponentModel.IContainer components = null;
			private DevComponents.DotNetBar.ButtonX m_OK;
			private DevComponents.DotNetBar.ButtonX m_Cancel;
			private DevComponents.DotNetBar.LabelX label2;
			private TextBox m_BodyText;
			private DevComponents.DotNetBar.LabelX label3;
			private DevComponents.DotNetBar.LabelX label4;
			private TextBox m_Subject;
			private TextBox m_Recipients;
			private ToolTip m_ToolTip;
			private DevComponents.DotNetBar.ButtonX m_Remove;
			private ListView m_TaggedImageList;
			private bool m_SettingValues = false;
			/// <summary>
			/// Index shared by the list view and the workspace tagged list. It changes only when a
			/// selection exists, so it keeps its value while the selection is empty.
			/// </summary>
			private int m_CurrentImage = 0;
			private DevComponents.DotNetBar.Validator.Highlighter m_Highlighter;
			private DevComponents.DotNetBar.PanelEx m_HelpPanel;
			private DevComponents.DotNetBar.LabelX m_HelpText;
			/// <summary>
			/// Fixed in the constructor. It chooses tagged or single-image behaviour for Send and
			/// Remove.
			/// </summary>
			private bool m_TaggedImages = false;
			#endregion
			#endregion
			#region Form Generated Code
			#region Form Initialisation
			private void InitializeComponent()
			{
				this.components = new System.ComponentModel.Container();
				System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ImageEMail));
				this.m_OK = new DevComponents.DotNetBar.ButtonX();
				this.m_Cancel = new DevComponents.DotNetBar.ButtonX();
				this.label2 = new DevComponents.DotNetBar.LabelX();
				this.m_BodyText = new System.Windows.Forms.TextBox();
				this.label3 = new DevComponents.DotNetBar.LabelX();
				this.label4 = new DevComponents.DotNetBar.LabelX();
				this.m_Subject = new System.Windows.Forms.TextBox();
				this.m_Recipients = new System.Windows.Forms.TextBox();
				this.m_ToolTip = new System.Windows.Forms.ToolTip(this.components);
				this.m_Remove = new DevComponents.DotNetBar.ButtonX();
				this.m_TaggedImageList = new System.Windows.Forms.ListView();
				this.m_Highlighter = new DevComponents.DotNetBar.Validator.Highlighter();
				this.m_HelpPanel = new DevComponents.DotNetBar.PanelEx();
				this.m_HelpText = new DevComponents.DotNetBar.LabelX();
				this.m_HelpPanel.SuspendLayout();
				this.SuspendLayout();
				// 
				// m_OK
				// 
				this.m_OK.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
				this.m_OK.FocusCuesEnabled = false;
				this.m_OK.Location = new System.Drawing.Point(304, 16);
				this.m_OK.Name = "m_OK";
				this.m_OK.Size = new System.Drawing.Size(96, 24);
				this.m_OK.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2003;
				this.m_OK.TabIndex = 6;
				this.m_OK.Text = "Send";
				this.m_ToolTip.SetToolTip(this.m_OK, "Send the email with the image file(s) attached");
				this.m_OK.Click += new System.EventHandler(this.m_OK_Click);
				// 
				// m_Cancel
				// 
				this.m_Cancel.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
				this.m_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
				this.m_Cancel.FocusCuesEnabled = false;
				this.m_Cancel.Location = new System.Drawing.Point(304, 44);
				this.m_Cancel.Name = "m_Cancel";
				this.m_Cancel.Size = new System.Drawing.Size(96, 24);
				this.m_Cancel.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2003;
				this.m_Cancel.TabIndex = 7;
				this.m_Cancel.Text = "Cancel";
				this.m_Cancel.Click += new System.EventHandler(this.m_Cancel_Click);
				// 
				// label2
				// 
				this.label2.BackColor = System.Drawing.Color.Transparent;
				// 
				// 
				// 
				this.label2.BackgroundStyle.Class = "";
				this.label2.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
				this.label2.Location = new System.Drawing.Point(16, 212);
				this.label2.Name = "label2";
				this.label2.Size = new System.Drawing.Size(100, 15);
				this.label2.TabIndex = 0;
				this.label2.Text = "Recipients";
				// 
				// m_BodyText
				// 
				this.m_BodyText.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
				this.m_Highlighter.SetHighlightOnFocus(this.m_BodyText, true);
				this.m_BodyText.Location = new System.Drawing.Point(16, 360);
				this.m_BodyText.Multiline = true;
				this.m_BodyText.Name = "m_BodyText";
				this.m_BodyText.Size = new System.Drawing.Size(272, 153);
				this.m_BodyText.TabIndex = 5;
				this.m_BodyText.Tag = "EMail";
				this.m_ToolTip.SetToolTip(this.m_BodyText, "The body text for the email");
				// 
				// label3
				// 
				this.label3.BackColor = System.Drawing.Color.Transparent;
				// 
				// 
				// 
				this.label3.BackgroundStyle.Class = "";
				this.label3.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
				this.label3.Location = new System.Drawing.Point(16, 345);
				this.label3.Name = "label3";
				this.label3.Size = new System.Drawing.Size(100, 15);
				this.label3.TabIndex = 4;
				this.label3.Text = "EMail";
				// 
				// label4
				// 
				this.label4.BackColor = System.Drawing.Color.Transparent;
				// 
				// 
				// 
				this.label4.BackgroundStyle.Class = "";
				this.label4.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
				this.label4.Location = new System.Drawing.Point(16, 301);
				this.label4.Name = "label4";
				this.label4.Size = new System.Drawing.Size(100, 15);
				this.label4.TabIndex = 2;
				this.label4.Text = "Subject";
				// 
				// m_Subject
				// 
				this.m_Subject.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
				this.m_Highlighter.SetHighlightOnFocus(this.m_Subject, true);
				this.m_Subject.Location = new System.Drawing.Point(16, 316);
				this.m_Subject.Name = "m_Subject";
				this.m_Subject.Size = new System.Drawing.Size(272, 20);
				this.m_Subject.TabIndex = 3;
				this.m_Subject.Tag = "Subject";
				this.m_ToolTip.SetToolTip(this.m_Subject, "The subject line for the email");
				// 
				// m_Recipients
				// 
				this.m_Recipients.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
				this.m_Highlighter.SetHighlightOnFocus(this.m_Recipients, true);
				this.m_Recipients.Location = new System.Drawing.Point(16, 227);
				this.m_Recipients.Multiline = true;
				this.m_Recipients.Name = "m_Recipients";
				this.m_Recipients.Size = new System.Drawing.Size(272, 66);
				this.m_Recipients.TabIndex = 1;
				this.m_Recipients.Tag = "Recipients";
				this.m_ToolTip.SetToolTip(this.m_Recipients, "The email addresses of the recipients of the email, one per line");
				// 
				// m_Remove
				// 
				this.m_Remove.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
				this.m_Remove.FocusCuesEnabled = false;
				this.m_Remove.Location = new System.Drawing.Point(304, 72);
				this.m_Remove.Name = "m_Remove";
				this.m_Remove.Size = new System.Drawing.Size(96, 24);
				this.m_Remove.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2003;
				this.m_Remove.TabIndex = 24;
				this.m_Remove.Text = "Remove";
				this.m_ToolTip.SetToolTip(this.m_Remove, "Remove the selected image from the tagged list");
				this.m_Remove.Click += new System.EventHandler(this.m_Remove_Click);
				// 
				// m_TaggedImageList
				// 
				this.m_TaggedImageList.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
				this.m_TaggedImageList.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
				this.m_TaggedImageList.HideSelection = false;
				this.m_Highlighter.SetHighlightOnFocus(this.m_TaggedImageList, true);
				this.m_TaggedImageList.Location = new System.Drawing.Point(16, 15);
				this.m_TaggedImageList.MultiSelect = false;
				this.m_TaggedImageList.Name = "m_TaggedImageList";
				this.m_TaggedImageList.ShowGroups = false;
				this.m_TaggedImageList.Size = new System.Drawing.Size(272, 189);
				this.m_TaggedImageList.TabIndex = 23;
				this.m_ToolTip.SetToolTip(this.m_TaggedImageList, "The list of images to be emailed");
				this.m_TaggedImageList.UseCompatibleStateImageBehavior = false;
				this.m_TaggedImageList.SelectedIndexChanged += new System.EventHandler(this.m_TaggedImageList_SelectedIndexChanged);
				// 
				// m_Highlighter
				// 
				this.m_Highlighter.ContainerControl = this;
				this.m_Highlighter.LicenseKey = "YOUR-DOTNETBAR-LICENSE-KEY";
				// 
				// m_HelpPanel
				// 
				this.m_HelpPanel.CanvasColor = System.Drawing.SystemColors.Control;
				this.m_HelpPanel.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2003;
				this.m_HelpPanel.Controls.Add(this.m_HelpText);
				this.m_HelpPanel.Location = new System.Drawing.Point(16, 528);
				this.m_HelpPanel.Name = "m_HelpPanel";
				this.m_HelpPanel.Size = new System.Drawing.Size(272, 92);
				this.m_HelpPanel.Style.Alignment = System.Drawing.StringAlignment.Center;
				this.m_HelpPanel.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
				this.m_HelpPanel.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
				this.m_HelpPanel.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
				this.m_HelpPanel.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
				this.m_HelpPanel.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
				this.m_HelpPanel.Style.GradientAngle = 90;
				this.m_HelpPanel.TabIndex = 37;
				// 
				// m_HelpText
				// 
				this.m_HelpText.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) 
            | AnchorStyles.Left) 
            | AnchorStyles.Right)));
				this.m_HelpText.BackColor = System.Drawing.Color.Transparent;
				// 
				// 
				// 
				this.m_HelpText.BackgroundStyle.Class = "";
				this.m_HelpText.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
				this.m_HelpText.Location = new System.Drawing.Point(8, 8);
				this.m_HelpText.Name = "m_HelpText";
				this.m_HelpText.Size = new System.Drawing.Size(256, 76);
				this.m_HelpText.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2003;
				this.m_HelpText.TabIndex = 11;
				this.m_HelpText.Text = "All images in the tagged list (above), will be emailed as attachments when you pr" +
					"ess Send. If you do not wish to do this then press Cancel instead.";
				this.m_HelpText.TextLineAlignment = System.Drawing.StringAlignment.Near;
				this.m_HelpText.WordWrap = true;
				// 
				// ImageEMail
				// 
				this.AcceptButton = this.m_OK;
				this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
				this.CancelButton = this.m_Cancel;
				this.ClientSize = new System.Drawing.Size(418, 636);
				this.ControlBox = false;
				this.Controls.Add(this.m_HelpPanel);
				this.Controls.Add(this.m_Remove);
				this.Controls.Add(this.m_TaggedImageList);
				this.Controls.Add(this.m_Recipients);
				this.Controls.Add(this.label4);
				this.Controls.Add(this.m_Subject);
				this.Controls.Add(this.label3);
				this.Controls.Add(this.m_BodyText);
				this.Controls.Add(this.label2);
				this.Controls.Add(this.m_Cancel);
				this.Controls.Add(this.m_OK);
				this.DoubleBuffered = true;
				this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
				this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
				this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
				this.MinimizeBox = false;
				this.Name = "ImageEMail";
				this.ShowInTaskbar = false;
				this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
				this.Text = "EMail";
				this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ImageEMail_FormClosing);
				this.m_HelpPanel.ResumeLayout(false);
				this.ResumeLayout(false);
				this.PerformLayout();

			}
			#endregion
			#region Event Handlers

			private void m_OK_Click(object sender, System.EventArgs e)
			{
				// Only an empty box is rejected; a box holding just whitespace or line breaks
				// passes this check.
				if (m_Recipients.Text.Length == 0)
				{
					MessageBox.Show("You must specify the recipient(s) of the email.", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
					return;
				}

				ImageManipulation.StartWorking();

				ImageEMailer emailer = new ImageEMailer();
				emailer.Reset();
				// Splitting on both CR and LF turns "a\r\nb" into "a", "", "b". The empty entries
				// are skipped below, and each address is passed as both name and address.
				char[] delim = { '\r', '\n' };
				string[] recips = m_Recipients.Text.Split(delim);
				foreach (string to in recips)
				{
					if (to.Length > 0)
					{
						emailer.AddRecip(to, to, false);
					}
				}

				// Tagged mode attaches each tagged file in list order. Otherwise only the
				// workspace's current file is attached.
				if (m_TaggedImages)
				{
					foreach (TaggedImage image in ImaginaWorkspace.Instance.TaggedList())
					{
						emailer.Attach(image.m_FileName);
					}
				}
				else
				{
					emailer.Attach(ImaginaWorkspace.Instance.FileName());
				}

				emailer.Send(m_Subject.Text, m_BodyText.Text);

				ImageManipulation.FinishWorking();

				// Set before Close so the code that showed the dialog sees OK.
				DialogResult = System.Windows.Forms.DialogResult.OK;
				this.Close();
			}

			private void m_Cancel_Click(object sender, System.EventArgs e)
			{
				DialogResult = System.Windows.Forms.DialogResult.Cancel;
				this.Close();
			}

			private void updateProperties(object sender, System.EventArgs e)
			{
				if (!m_SettingValues)
				{
					return;
				}
			}

			private void m_Copy_Click(object sender, System.EventArgs e)
			{
				ImaginaWorkspace.Instance.CopyTaggedFiles(true);
			}

			private void updateProperties(object sender, System.ComponentModel.CancelEventArgs e)
			{
				updateProperties(sender, (System.EventArgs)e);
			}

			private void m_TaggedImageList_SelectedIndexChanged(object sender, System.EventArgs e)
			{
				// An empty selection is ignored. Remove briefly clears the selection, and this
				// keeps m_CurrentImage from being lost then.
				if (m_TaggedImageList.SelectedIndices.Count > 0)
				{
					m_CurrentImage = m_TaggedImageList.SelectedIndices[0];
				}
			}

			/// <summary>
			/// After deleting, the index is clamped to the last remaining item. With 3 items,
			/// removing index 2 leaves 2 items and selects index 1. Removing the only item gives
			/// -1, and the dialog closes. In single-image mode the button is hidden and nothing
			/// happens.
			/// </summary>
			private void m_Remove_Click(object sender, System.EventArgs e)
			{
				if (m_TaggedImages)
				{
					ImaginaWorkspace.Instance.TaggedList().RemoveAt(m_CurrentImage);
					m_TaggedImageList.Items.RemoveAt(m_CurrentImage);
					m_TaggedImageList.SelectedIndices.Clear();
					if (m_CurrentImage >= ImaginaWorkspace.Instance.TaggedList().Count)
					{
						m_CurrentImage = ImaginaWorkspace.Instance.TaggedList().Count - 1;
					}
					if (m_CurrentImage < 0)
					{
						this.Close();
						return;
					}
					m_TaggedImageList.SelectedIndices.Add(m_CurrentImage);
				}
			}
			#endregion

			#region Private Functions
			private void ImageEMail_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
			{
				// Stops the thumbnail fill started in the constructor before the form goes away.
				ImageManipulation.StopFillingListViewWithImages();
			}
			#endregion
		}
		#endregion
	}

	#region Public Enumerations & Structures
	/// <summary>
	/// Sequential layout keeps the fields in declared order for marshalling to the Windows shell's
	/// SHELLEXECUTEINFO. Size is expected to hold the structure's byte size.
	/// </summary>
	[System.Runtime.InteropServices.StructLayoutAttribute(System.Runtime.InteropServices.LayoutKind.Sequential)]
	[System.SerializableAttribute()]
	public struct ShellExecuteInfo
	{
		public int Size;
		public uint Mask;
		public System.IntPtr hwnd;
		public string Verb;
		public string File;
		public string Parameters;
		public string Directory;
		public uint Show;
		public System.IntPtr InstApp;
		public System.IntPtr IDList;
		public string Class;
		public System.IntPtr hkeyClass;
		public uint HotKey;
		public System.IntPtr Icon;
		public System.IntPtr Monitor;
	}
	#endregion

	#region Private Enumerations & Structures
	enum ViewScaleType
	{
		BestFit,
		ActualSize,
		Free
	}
	enum ViewStyleType
	{
		Basic2D,
		Advanced2D,
		Desktop3D
	}
	enum WindowOperation
	{
		None,
		Dragging,
		Cropping,
		Straightening,
		FreeRotating,
		SnapRotating,
		Splitting,
		SelectRegion
	}
	#endregion
}
