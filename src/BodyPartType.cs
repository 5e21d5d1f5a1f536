/// <summary>
/// The six ragdoll parts; their order indexes BossScript's part and position arrays.
/// </summary>
public enum BodyPartType {
	Head,
	Body,
	LeftHand,
	RightHand,
	LeftFoot,
	RightFoot
}
