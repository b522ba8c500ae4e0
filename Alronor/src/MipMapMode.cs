namespace Alronor
{
	/// <summary>
	/// The viewChannels value ImageTexture.CreateTexture takes for the workspace's own textures:
	/// 3, all channels, as the slide show passes for the same textures.
	/// </summary>
	public class MipMapMode
	{
		public const int WithMipLevels = 3;
	}
}
