public enum BossExpression {
	Normal,
	Angry
}
