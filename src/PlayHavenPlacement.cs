/// <summary>
/// FreeCoin is the only placement, with value 0.
/// </summary>
public enum PlayHavenPlacement {
	FreeCoin
}
