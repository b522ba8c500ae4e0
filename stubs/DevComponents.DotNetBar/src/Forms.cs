// DotNetBar stand-in: the two form base classes (plain WinForms Forms that also fire the Shortcuts of the
// DotNetBar items they host) and the theme helpers StyleManager / RibbonPredefinedColorSchemes, which only
// keep what they are given (nothing is re-coloured).
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
	public class Office2007Form : Form
	{
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			return ItemShortcuts.Process(this, keyData) || base.ProcessCmdKey(ref msg, keyData);
		}

		// Mono sizes the window from the client size the code gives with the title bar the form has at that
		// moment (none while ControlBox is off and Text still empty) and keeps that size when Text brings the
		// title bar; the client size the code gave is kept, as in .NET
		protected override void OnTextChanged(System.EventArgs e)
		{
			if (!IsHandleCreated) ClientSize = ClientSize;
			base.OnTextChanged(e);
		}

		// Mono centres a form on its owner or the screen even where that puts it partly off the screen, and
		// leaves a form to centre on a missing owner where it is; .NET centres that one on the screen and
		// keeps a centred form inside the working area
		protected override void OnCreateControl()
		{
			base.OnCreateControl();
			if (IsDisposed || (StartPosition != FormStartPosition.CenterParent && StartPosition != FormStartPosition.CenterScreen)) return;
			if (Owner == null) CenterToScreen();
			Rectangle area = Screen.FromControl(this).WorkingArea;
			Location = new Point(System.Math.Max(area.X, System.Math.Min(Left, area.Right - Width)), System.Math.Max(area.Y, System.Math.Min(Top, area.Bottom - Height)));
		}
	}

	public class Office2007RibbonForm : Form
	{
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			return ItemShortcuts.Process(this, keyData) || base.ProcessCmdKey(ref msg, keyData);
		}

		// Mono's Application.DoEvents (a frame loop run in place of Application.Run) does not
		// pre-process keys, so neither PreviewKeyDown nor ProcessCmdKey is reached there; with
		// KeyPreview the form's KeyDown raises the one and fires the shortcuts instead.
		protected override void OnKeyDown(KeyEventArgs e)
		{
			OnPreviewKeyDown(new PreviewKeyDownEventArgs(e.KeyData));
			if (ItemShortcuts.Process(this, e.KeyData)) e.Handled = true;
			else base.OnKeyDown(e);
		}

		// A modal dialog disables the form while it is up. Mono hands the keyboard back only
		// through the window manager's activation, which neither a bare X server nor twm makes,
		// and would leave its focus on the dialog's destroyed window; the form takes it back.
		protected override void OnEnabledChanged(System.EventArgs e)
		{
			base.OnEnabledChanged(e);
			if (Enabled && Visible) Focus();
		}
	}

	public class StyleManager : Component
	{
		public StyleManager(IContainer container)
		{
			container?.Add(this);
		}

		// the style currently applied to the whole application
		internal static eStyle CurrentStyle { get; private set; }

		public static Color ColorTint { get; set; }

		public eStyle ManagerStyle
		{
			get { return CurrentStyle; }
			set { CurrentStyle = value; }
		}

		public static void ChangeStyle(eStyle style, Color colorTint)
		{
			CurrentStyle = style;
			ColorTint = colorTint;
		}
	}

	public static class RibbonPredefinedColorSchemes
	{
		// colouring only: the WinForms controls keep their system colours
		public static void ApplyOffice2007ColorTable(Control control)
		{
		}
	}
}

// namespaces the code imports without using anything from them
namespace DevComponents.DotNetBar.Metro { internal static class NamespaceMarker { } }
namespace DevComponents.DotNetBar.SuperGrid { internal static class NamespaceMarker { } }
namespace DevComponents.DotNetBar.Input { internal static class NamespaceMarker { } }
namespace DevComponents.Editors.DateTimeAdv { internal static class NamespaceMarker { } }
namespace DevComponents.AdvTree { internal static class NamespaceMarker { } }
namespace DevComponents.Tree { internal static class NamespaceMarker { } }
