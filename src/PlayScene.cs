using UnityEngine;

public class PlayScene : MonoBehaviour {
	public static PlayScene instance;

	public Camera mainCamera;
	public Camera FPSCamera;
	public Camera HUDCamera;
	public MainCameraScript mainCameraScript;
	public WhiteLightScript whiteLightController;
	public bool isPlaySceneBlocked;

	void Awake() {
		instance = this;
	}

	public GameObject GetCurrentStage() {
		return null;
	}

	public StageID GetCurrentStageID() {
		return default(StageID);
	}

	public bool IsStageLoading() {
		return false;
	}

	public float GetStageLoadingPercentage() {
		return 0;
	}

	public float getStageFloorY() {
		return 0;
	}

	public float getStageRoofY() {
		return 0;
	}

	public bool IsBackWall(Vector3 iPosition) {
		return false;
	}

	public BossScript GetBoss() {
		return null;
	}

	public BossScript GetCurrentBoss() {
		return null;
	}

	public Transform GetBossHeadTransform() {
		return null;
	}

	public Transform GetBossBodyTransform() {
		return null;
	}

	public Transform GetBossLeftHandTransform() {
		return null;
	}

	public Transform GetBossRightHandTransform() {
		return null;
	}

	public WeaponID GetCurrentWeaponID() {
		return default(WeaponID);
	}

	public GameObject InstantiateManagedGO(GameObject iPrefab, Vector3 iPosition, Quaternion iRotation) {
		return null;
	}

	public void DropCoinsOnGround(float iCoins, Vector3 iPosition) {
	}
}
