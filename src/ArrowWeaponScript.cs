using UnityEngine;

public class ArrowWeaponScript : WeaponScript {
	protected bool willAttachToBoss;
	protected bool willAttachToWall;
	protected bool hasAttached;
	protected bool hasStabbedBoss;
	protected bool canCollideWall;
	protected bool canDetonateOtherObject;
	protected bool doWallExplosionOnOthers;
	protected bool destroyAfterExplosion;
	protected bool destroyColliderAfterStabbed;
	protected bool explosionPSInFrontOfBoss;
	protected bool weaponInFrontOfBoss;
	protected Quaternion initialRotation;
	protected GameObject[] remainPrefabs;

	protected GameObject GetExplosionPrefabOnWall() {
		return null;
	}

	protected void CreateRemains(GameObject iHitGO, Vector3 iPosition, GameObject iRemainPrefab) {
	}

	protected void DetonateObject(GameObject iObject) {
	}
}
