/// <summary>
/// HUD layouts named by aspect ratio, for example 2:3 and 9:16.
/// </summary>
public enum ScreenRatioHUD {
	iphone2_3,
	iphone9_16,
	ipad3_4,
	android1_6
}
