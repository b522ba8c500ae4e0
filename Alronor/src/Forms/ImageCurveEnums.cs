namespace Alronor.Forms
{
	/// <summary>
	/// Curve presets, in the order of the m_CurveEffect combo box items.
	/// </summary>
	public enum eCurveEffectType
	{
		CET_NoEffect,
		CET_Contrast,
		CET_Drama,
		CET_Ripple,
		CET_Magic,
		CET_SCurve,
		CET_BrightnessNegative,
		CET_ColourNegative,
		CET_Custom
	}

	/// <summary>
	/// m_ApplyTo combo box indices (the GeColourAttribute order) the curve presets select.
	/// </summary>
	public enum eImageBrightnessFeature
	{
		EBF_BRIGHTNESS = 2,
		EBF_RGB = 4
	}
}
