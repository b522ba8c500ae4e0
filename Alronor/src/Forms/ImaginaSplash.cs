using System;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;

namespace Alronor.Forms
{
	/// <summary>
	/// Borderless window shown in the middle of the screen while the workspace starts up. It shows
	/// the Splash picture, or the program's name when the resources carry no picture.
	/// </summary>
	public class ImaginaSplash : Form
	{
		public ImaginaSplash()
		{
			FormBorderStyle = FormBorderStyle.None;
			StartPosition = FormStartPosition.CenterScreen;
			ShowInTaskbar = false;
			TopMost = true;
			ClientSize = new Size(400, 250);
			Text = Application.ProductName;

			Bitmap splash = null;
			try
			{
				splash = Alronor.Properties.Resources.Splash;
			}
			catch (MissingManifestResourceException)
			{
			}

			if (splash != null)
			{
				ClientSize = splash.Size;
				BackgroundImage = splash;
			}
			else
			{
				Label name = new Label();
				name.Dock = DockStyle.Fill;
				name.TextAlign = ContentAlignment.MiddleCenter;
				name.Font = new Font("Microsoft Sans Serif", 20F, FontStyle.Bold);
				name.Text = Application.ProductName;
				Controls.Add(name);
			}
		}

		protected override void SetVisibleCore(bool value)
		{
			base.SetVisibleCore(value);
			// Main starts up without pumping messages while the splash is up, so it paints at once.
			if (value)
				Application.DoEvents();
		}
	}
}
