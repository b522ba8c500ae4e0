using System;
using System.Windows.Forms;

namespace Alronor.Forms
{
	/// <summary>
	/// Asks whether the exposure may be frozen; ShowDialog returns Yes or No. The "don't ask
	/// again" choice is stored in PersistentState.m_DontAskFreezeExposure.
	/// </summary>
	public class FreezeExposure : QuestionYesNo
	{
		public FreezeExposure(bool askForNow)
			: base("Freeze Exposure",
				"This will freeze the exposure of the image and reduce the range of the colours that are then "
				+ "available; down from a large range to a normalised range that can be edited properly.\r\n\r\n"
				+ "Are you sure that this is what you want to do?",
				ImaginaWorkspace.Instance.PersistentState().m_DontAskFreezeExposure,
				ImaginaWorkspace.Instance.PersistentState().m_DontAskFreezeExposure, askForNow)
		{
		}

		/// <summary>
		/// Shows the question, then keeps the "don't ask again" choice, as the callers of
		/// QuestionYesNo do with Result.
		/// </summary>
		public new DialogResult ShowDialog(IWin32Window owner)
		{
			DialogResult result = base.ShowDialog(owner);
			Result(ref ImaginaWorkspace.Instance.PersistentState().m_DontAskFreezeExposure,
				ref ImaginaWorkspace.Instance.PersistentState().m_DontAskFreezeExposure);
			return result;
		}
	}
}
