namespace Alronor
{
	/// <summary>
	/// Fade-in types for ImageRendering.Fading.m_FadeInType, as SetupVertices reads them: a
	/// forward step sweeps the picture in (type 0), a backward step sweeps it in mirrored (type 3).
	/// </summary>
	public class ImageFading
	{
		public class FadeInType
		{
			public const int FadeInPlain = 0;
			public const int FadeInFromDark = 3;
		}
	}
}
