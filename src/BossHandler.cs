public class BossHandler {
	public delegate void SpawnBossDelegate(BossID iBossID);

	public static SpawnBossDelegate spawnBossDelegate;
}
