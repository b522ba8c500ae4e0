using System.Drawing.Imaging;

namespace libimage.Managed
{
	/// <summary>
	/// Has no members, so an instance carries no state.
	/// </summary>
	public class MachineInformation
	{
	}
}
