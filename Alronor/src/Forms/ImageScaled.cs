namespace Alronor.Forms
{
	/// <summary>
	/// What an ImageScaledDelegate is passed.
	/// </summary>
	public class ImageScaled
	{
	}
}
