/// <summary>
/// None (0) is the default, followed by Bruise, Cut and Swollen.
/// </summary>
public enum WoundID {
	None,
	Bruise,
	Cut,
	Swollen
}
