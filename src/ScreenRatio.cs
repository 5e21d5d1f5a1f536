/// <summary>
/// Screen shapes, with values 0 to 2 in declared order.
/// </summary>
public enum ScreenRatio {
	iPhone,
	iPhoneWide,
	iPad
}
