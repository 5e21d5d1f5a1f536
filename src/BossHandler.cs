using UnityEngine;

public class BossHandler {
	public delegate void SpawnBossDelegate(BossID iBossID);

	public static SpawnBossDelegate spawnBossDelegate;
	public static BossScript currentBoss;

	/// <summary>
	/// Replaces the current boss with a new one from the boss prefab; the new boss is current
	/// before spawnBossDelegate is raised.
	/// </summary>
	public static BossScript SpawnBoss(BossID iBossID, Vector3 iPosition) {
		if (currentBoss != null) {
			Object.Destroy(currentBoss.gameObject);
		}
		GameObject bossGO = Object.Instantiate(Resources.Load("Boss/Boss"), iPosition, Quaternion.identity) as GameObject;
		currentBoss = bossGO.GetComponent<BossScript>();
		currentBoss.bossID = iBossID;
		if (spawnBossDelegate != null) {
			spawnBossDelegate(iBossID);
		}
		return currentBoss;
	}
}
