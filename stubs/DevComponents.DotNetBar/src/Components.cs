// DotNetBar stand-in: the non-visual helpers. SuperTooltip shows each tooltip it is given (for controls
// through a WinForms ToolTip, for items as the ToolStrip item's tooltip); Highlighter keeps its settings.
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar;

namespace DevComponents.DotNetBar
{
	public class SuperTooltipInfo
	{
		public SuperTooltipInfo(string headerText, string footerText, string bodyText, Image bodyImage, Image footerImage, eTooltipColor color)
		{
			HeaderText = headerText;
			FooterText = footerText;
			BodyText = bodyText;
			BodyImage = bodyImage;
			FooterImage = footerImage;
			Color = color;
		}

		internal string HeaderText { get; }
		internal string FooterText { get; }
		internal string BodyText { get; }
		internal Image BodyImage { get; }
		internal Image FooterImage { get; }
		internal eTooltipColor Color { get; }

		/// <summary>
		/// DotNetBar's SuperTooltip draws header, body and footer separately with images and a
		/// colour scheme; this stub joins the three texts with newlines into a plain tooltip and
		/// drops the images and colour.
		/// </summary>
		internal string ToText()
		{
			string text = HeaderText ?? "";
			if (!string.IsNullOrEmpty(BodyText)) text += (text.Length > 0 ? "\n" : "") + BodyText;
			if (!string.IsNullOrEmpty(FooterText)) text += (text.Length > 0 ? "\n" : "") + FooterText;
			return text;
		}
	}

	public class SuperTooltip : Component
	{
		readonly ToolTip m_ToolTip = new ToolTip();
		readonly Dictionary<object, SuperTooltipInfo> m_Tooltips = new Dictionary<object, SuperTooltipInfo>();

		public Font DefaultFont { get; set; }
		public string LicenseKey { get; set; }
		public Size MinimumTooltipSize { get; set; }

		// target is a Control or a BaseItem; null info removes its tooltip
		public void SetSuperTooltip(object target, SuperTooltipInfo info)
		{
			if (info == null) m_Tooltips.Remove(target); else m_Tooltips[target] = info;
			string text = info?.ToText();
			Control control = target as Control;
			if (control != null) m_ToolTip.SetToolTip(control, text);
			BaseItem item = target as BaseItem;
			if (item != null)
			{
				item.SuperTooltipText = text;
				item.UpdateToolTips();
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing) m_ToolTip.Dispose();
			base.Dispose(disposing);
		}
	}
}

namespace DevComponents.DotNetBar.Validator
{
	public class Highlighter : Component
	{
		readonly Dictionary<Control, bool> m_HighlightOnFocus = new Dictionary<Control, bool>();

		public Control ContainerControl { get; set; }
		public string LicenseKey { get; set; }

		public void SetHighlightOnFocus(Control control, bool highlight)
		{
			m_HighlightOnFocus[control] = highlight;
		}
	}
}
