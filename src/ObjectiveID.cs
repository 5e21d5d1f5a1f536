/// <summary>
/// The underlying values run from 0 to 11, not the numbers in the names, so Objective53 is 11.
/// </summary>
public enum ObjectiveID {
	Objective13,
	Objective15,
	Objective16,
	Objective17,
	Objective18,
	Objective19,
	Objective21,
	Objective23,
	Objective35,
	Objective36,
	Objective38,
	Objective53
}
