/// <summary>
/// Three phases only, with no stationary or cancelled phase.
/// </summary>
public enum TouchType {
	OnBegan,
	OnMoved,
	OnEnded
}
