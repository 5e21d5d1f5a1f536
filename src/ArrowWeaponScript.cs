using UnityEngine;

/// <summary>
/// A thrown blade that sticks into the boss or a wall (the subclasses do the sticking).
/// </summary>
public class ArrowWeaponScript : WeaponScript {
	public bool willAttachToBoss = true;
	public bool willAttachToWall = true;
	public bool canCollideWall = true;
	public bool canDetonateOtherObject;
	// Any contact that is not a boss part counts as a wall.
	public bool doWallExplosionOnOthers;
	public bool destroyAfterExplosion;
	public bool destroyColliderAfterStabbed;
	public bool explosionPSInFrontOfBoss;
	public bool weaponInFrontOfBoss;
	public GameObject[] explosionPSOnWallPrefab = new GameObject[2];
	public GameObject[] remainPrefabs = new GameObject[0];

	protected bool hasAttached;
	protected bool hasStabbedBoss;
	protected Quaternion initialRotation;

	// By now the manager has turned the weapon along its throw.
	protected override void Start() {
		base.Start();
		initialRotation = theTransform.rotation;
	}

	protected GameObject GetExplosionPrefabOnWall() {
		return explosionPSOnWallPrefab[weaponLevelInInt];
	}

	// Leaves the prefab's remains where the weapon hit, riding on what it hit.
	protected void CreateRemains(GameObject iHitGO, Vector3 iPosition, GameObject iRemainPrefab) {
		if (iRemainPrefab != null) {
			GameObject remains = PlayScene.instance.InstantiateManagedGO(iRemainPrefab, iPosition, theTransform.rotation);
			remains.transform.parent = iHitGO.transform;
		}
	}

	protected void DetonateObject(GameObject iObject) {
		DetonatableObjectScript detonatable = iObject.GetComponent<DetonatableObjectScript>();
		if (detonatable != null) {
			detonatable.StartCoroutine("DetonateWithDelayIEnum");
		}
	}
}
