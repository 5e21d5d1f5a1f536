// Stand-in for the EZ GUI plug-in: SpriteText and EZAnimation's easing names. Not EZ GUI's code.
using UnityEngine;

public class SpriteText : MonoBehaviour {
	public Color color = Color.white;
	public TextAsset font;
	public Material fontMaterial;

	public string Text { get; set; } = "";
	/// <summary>
	/// Only stores the font and material in this stub, unlike EZ GUI's SpriteText, which also
	/// redraws its text with them.
	/// </summary>
	public void SetFont(TextAsset newFont, Material fontMaterial) {
		font = newFont;
		this.fontMaterial = fontMaterial;
	}
}

public class EZAnimation {
	public enum EASING_TYPE {
		Default = -1, Linear,
		QuadraticIn, QuadraticOut, QuadraticInOut, QuadraticOutIn,
		CubicIn, CubicOut, CubicInOut, CubicOutIn,
		QuarticIn, QuarticOut, QuarticInOut, QuarticOutIn,
		QuinticIn, QuinticOut, QuinticInOut, QuinticOutIn,
		SinusoidalIn, SinusoidalOut, SinusoidalInOut, SinusoidalOutIn,
		ExponentialIn, ExponentialOut, ExponentialInOut, ExponentialOutIn,
		CircularIn, CircularOut, CircularInOut, CircularOutIn,
		BackIn, BackOut, BackInOut, BackOutIn,
		BounceIn, BounceOut, BounceInOut, BounceOutIn,
		ElasticIn, ElasticOut, ElasticInOut, ElasticOutIn,
		Spring
	}
}
