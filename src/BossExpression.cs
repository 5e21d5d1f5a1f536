/// <summary>
/// Faces the boss head can show; each name selects a head sprite.
/// </summary>
public enum BossExpression {
	Normal,
	Angry,
	Dead,
	Chewing,
	Laughing,
	NeedCash,
	Ouch,
	Puking,
	Surprised,
	Twitching,
	Waving
}
