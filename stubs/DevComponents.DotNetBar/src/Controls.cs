// DotNetBar stand-in: the plain controls, each the matching WinForms control plus the DotNetBar members the
// code sets. Style-only members keep their value. CheckBoxX in radio style is exclusive within its parent,
// GroupPanel shows its Text as a caption above its children, Slider shows its Text beside a TrackBar,
// ComboBoxEx draws its owner-drawn items' text.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
	/// <summary>
	/// Style, CallBasePaintBackground and FocusCuesEnabled are only stored, so this draws as a
	/// plain WinForms Button rather than in the DotNetBar style it names.
	/// </summary>
	public class ButtonX : Button
	{
		public bool CallBasePaintBackground { get; set; }
		public bool FocusCuesEnabled { get; set; }
		public eDotNetBarStyle Style { get; set; }
	}

	public class LabelX : Label
	{
		StringAlignment m_TextAlignment = StringAlignment.Near;
		StringAlignment m_TextLineAlignment = StringAlignment.Center;

		public LabelX()
		{
			UpdateTextAlign();
		}

		/// <summary>
		/// This label never reads BackgroundStyle, so borders and backgrounds set on it are not
		/// drawn, unlike DotNetBar's LabelX.
		/// </summary>
		public ElementStyle BackgroundStyle { get; } = new ElementStyle();
		public eDotNetBarStyle Style { get; set; }
		public bool WordWrap { get; set; }

		public StringAlignment TextAlignment
		{
			get { return m_TextAlignment; }
			set { m_TextAlignment = value; UpdateTextAlign(); }
		}

		public StringAlignment TextLineAlignment
		{
			get { return m_TextLineAlignment; }
			set { m_TextLineAlignment = value; UpdateTextAlign(); }
		}

		void UpdateTextAlign()
		{
			// ContentAlignment: Top row = 1,2,4; Middle = <<4; Bottom = <<8
			int column = 1 << (int)m_TextAlignment;
			int row = m_TextLineAlignment == StringAlignment.Near ? 0 : m_TextLineAlignment == StringAlignment.Center ? 4 : 8;
			TextAlign = (ContentAlignment)(column << row);
		}
	}

	public class PanelEx : Panel
	{
		public PanelEx()
		{
			SetStyle(ControlStyles.ResizeRedraw, true);
		}

		public Color CanvasColor { get; set; }
		public eDotNetBarStyle ColorSchemeStyle { get; set; }
		public ItemStyle Style { get; } = new ItemStyle();

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			// Any border type other than None draws the same one-pixel ControlDark line; DotNetBar
			// paints the chosen border style and colours.
			if (Style.Border != eBorderType.None) ControlPaint.DrawBorder(e.Graphics, ClientRectangle, SystemColors.ControlDark, ButtonBorderStyle.Solid);
		}
	}
}

namespace DevComponents.DotNetBar.Controls
{
	public class CheckBoxX : CheckBox
	{
		eCheckBoxStyle m_CheckBoxStyle;

		public ElementStyle BackgroundStyle { get; } = new ElementStyle();
		public object CheckValue { get; set; }
		public bool FocusCuesEnabled { get; set; }
		public eDotNetBarStyle Style { get; set; }

		// RadioButton: a click only checks, and checking unchecks the parent's other radio-style CheckBoxX
		public eCheckBoxStyle CheckBoxStyle
		{
			get { return m_CheckBoxStyle; }
			set { m_CheckBoxStyle = value; AutoCheck = value != eCheckBoxStyle.RadioButton; }
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			if (m_CheckBoxStyle != eCheckBoxStyle.RadioButton)
			{
				base.OnPaint(e);
				return;
			}
			// radio style draws a radio glyph in place of the check box
			Rectangle glyph = new Rectangle(0, (Height - 13) / 2, 13, 13);
			ControlPaint.DrawRadioButton(e.Graphics, glyph, (Checked ? ButtonState.Checked : ButtonState.Normal) | (Enabled ? 0 : ButtonState.Inactive));
			Rectangle text = new Rectangle(17, 0, Width - 17, Height);
			TextRenderer.DrawText(e.Graphics, Text, Font, text, Enabled ? ForeColor : SystemColors.GrayText, TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.WordBreak);
		}

		protected override void OnClick(EventArgs e)
		{
			if (m_CheckBoxStyle == eCheckBoxStyle.RadioButton) Checked = true;
			base.OnClick(e);
		}

		protected override void OnCheckedChanged(EventArgs e)
		{
			if (Checked && m_CheckBoxStyle == eCheckBoxStyle.RadioButton && Parent != null)
			{
				foreach (Control control in Parent.Controls)
				{
					CheckBoxX other = control as CheckBoxX;
					if (other != null && other != this && other.m_CheckBoxStyle == eCheckBoxStyle.RadioButton) other.Checked = false;
				}
			}
			base.OnCheckedChanged(e);
		}
	}

	public class GroupPanel : Panel
	{
		public GroupPanel()
		{
			SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer | ControlStyles.SupportsTransparentBackColor, true);
		}

		public Color CanvasColor { get; set; }
		public eDotNetBarStyle ColorSchemeStyle { get; set; }
		public ElementStyle Style { get; } = new ElementStyle();
		public ElementStyle StyleMouseDown { get; } = new ElementStyle();
		public ElementStyle StyleMouseOver { get; } = new ElementStyle();

		// the children sit below the caption band, which is shown while Text is set; the code places them
		// (before or after adding them) as if there were no band, so they move below it once created
		int m_CaptionOffset;
		bool m_Placed;

		int CaptionHeight => string.IsNullOrEmpty(Text) ? 0 : Font.Height + 6;

		void UpdateCaptionOffset()
		{
			int offset = m_Placed ? CaptionHeight : 0;
			if (offset == m_CaptionOffset) return;
			foreach (Control control in Controls) control.Top += offset - m_CaptionOffset;
			m_CaptionOffset = offset;
			Invalidate();
		}

		protected override void OnControlAdded(ControlEventArgs e)
		{
			e.Control.Top += m_CaptionOffset;
			base.OnControlAdded(e);
		}

		protected override void OnCreateControl()
		{
			base.OnCreateControl();
			m_Placed = true;
			UpdateCaptionOffset();
		}

		protected override void OnTextChanged(EventArgs e)
		{
			base.OnTextChanged(e);
			UpdateCaptionOffset();
		}

		protected override void OnFontChanged(EventArgs e)
		{
			base.OnFontChanged(e);
			UpdateCaptionOffset();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			if (m_CaptionOffset > 0)
			{
				Rectangle caption = new Rectangle(0, 0, Width, m_CaptionOffset);
				// The caption uses fixed system colours; Style, StyleMouseDown and StyleMouseOver
				// are kept but never applied, unlike DotNetBar's GroupPanel.
				using (Brush back = new SolidBrush(ControlPaint.Light(SystemColors.ControlDark)))
					e.Graphics.FillRectangle(back, caption);
				TextRenderer.DrawText(e.Graphics, Text, Font, caption, ForeColor, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
			}
			ControlPaint.DrawBorder(e.Graphics, ClientRectangle, SystemColors.ControlDark, ButtonBorderStyle.Solid);
		}
	}

	// a TrackBar with its Text shown beside it (at LabelPosition)
	public class Slider : Control, ISupportInitialize
	{
		/// <summary>
		/// A WinForms TrackBar with ticks hidden stands in for DotNetBar's own drawn slider, so
		/// Style and BackgroundStyle have no effect on it.
		/// </summary>
		readonly TrackBar m_Track = new TrackBar { AutoSize = false, TickStyle = TickStyle.None, Dock = DockStyle.Fill, Maximum = 100 };
		readonly Label m_Label = new Label { AutoSize = true };
		eSliderLabelPosition m_LabelPosition;

		public Slider()
		{
			SetStyle(ControlStyles.SupportsTransparentBackColor, true);
			Controls.Add(m_Track);
			Controls.Add(m_Label);
			m_Track.ValueChanged += (s, e) => ValueChanged?.Invoke(this, e);
			m_Track.MouseHover += (s, e) => OnMouseHover(e);
			m_Label.MouseHover += (s, e) => OnMouseHover(e);
			LabelPosition = eSliderLabelPosition.Left;
		}

		public ElementStyle BackgroundStyle { get; } = new ElementStyle();
		public bool FocusCuesEnabled { get; set; }
		public eDotNetBarStyle Style { get; set; }

		public event EventHandler ValueChanged;

		public eSliderLabelPosition LabelPosition
		{
			get { return m_LabelPosition; }
			set
			{
				m_LabelPosition = value;
				m_Label.Dock = value == eSliderLabelPosition.Left ? DockStyle.Left : value == eSliderLabelPosition.Right ? DockStyle.Right : value == eSliderLabelPosition.Top ? DockStyle.Top : DockStyle.Bottom;
				m_Label.TextAlign = value == eSliderLabelPosition.Top || value == eSliderLabelPosition.Bottom ? ContentAlignment.MiddleCenter : ContentAlignment.MiddleLeft;
			}
		}

		public int Minimum
		{
			get { return m_Track.Minimum; }
			set { m_Track.Minimum = value; }
		}

		public int Maximum
		{
			get { return m_Track.Maximum; }
			set { m_Track.Maximum = value; }
		}

		public int Value
		{
			get { return m_Track.Value; }
			set { m_Track.Value = value; }
		}

		public void BeginInit()
		{
			m_Track.BeginInit();
		}

		public void EndInit()
		{
			m_Track.EndInit();
		}

		protected override void OnTextChanged(EventArgs e)
		{
			base.OnTextChanged(e);
			m_Label.Text = Text;
			m_Label.Visible = !string.IsNullOrEmpty(Text);
		}
	}

	public class ListViewEx : ListView
	{
		/// <summary>
		/// Border is kept but not applied; the list draws with the standard ListView border.
		/// </summary>
		public ElementStyle Border { get; } = new ElementStyle();
	}

	public class ComboBoxEx : ComboBox
	{
		public bool FocusCuesEnabled { get; set; }
		public eDotNetBarStyle Style { get; set; }

		// owner-drawn items with no DrawItem handler still show their text
		protected override void OnDrawItem(DrawItemEventArgs e)
		{
			e.DrawBackground();
			if (e.Index >= 0) TextRenderer.DrawText(e.Graphics, GetItemText(Items[e.Index]), e.Font ?? Font, e.Bounds, e.ForeColor, TextFormatFlags.Left | TextFormatFlags.VerticalCenter);
			e.DrawFocusRectangle();
			base.OnDrawItem(e);
		}
	}
}
