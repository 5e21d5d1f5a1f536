using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The play scene: its cameras and white light, the current stage and boss, the selected weapon,
/// and the touch screen, whose touches go to what they touch or else to the weapon.
/// </summary>
public class PlayScene : MonoBehaviour {
	private const int STAGE_LOADING_FRAMES = 15;
	private const float TOUCH_RADIUS = 0.1f;
	private const float TAP_DISTANCE = 0.1f;
	// The scripts' view is 2 units high: FishMarketCrateScript puts the crate at x = 0.15 - aspect,
	// by the left edge. On iPad it is 1.333 times as high, as wide as the 16:9 view.
	private const float MAIN_CAMERA_SIZE = 1f;
	private const float IPAD_MAIN_CAMERA_SCALE = 1.333f;
	private const float MAIN_CAMERA_Z = -10f;
	private const float DROPPED_COIN_TIME = 2f;

	public static PlayScene instance;

	public Camera mainCamera;
	public Camera FPSCamera;
	public Camera HUDCamera;
	public MainCameraScript mainCameraScript;
	public WhiteLightScript whiteLightController;
	public bool isPlaySceneBlocked;

	protected GameObject currentStage;
	protected StageScript currentStageScript;
	protected StageID currentStageID;
	protected bool isStageLoading;
	protected float stageLoadingPercentage;
	protected WeaponID currentWeaponID = WeaponID.None;
	protected WeaponManager currentWeaponManager;
	protected List<GameObject> managedGOs = new List<GameObject>();

	// The touch in progress and what it began on.
	protected bool isTouching;
	protected Vector3 touchBeganPos;
	protected float touchBeganTime;
	protected GameObject touchedGO;
	protected StageObjectScript touchedStageObject;
	protected InsertCoinScript touchedInsertCoin;
	protected DraggableObject draggedObject;
	protected bool isWeaponTouch;

	void Awake() {
		instance = this;
		mainCamera = transform.Find("MainCamera").GetComponent<Camera>();
		FPSCamera = transform.Find("FPSCamera").GetComponent<Camera>();
		HUDCamera = transform.Find("HUDCamera").GetComponent<Camera>();
		mainCameraScript = mainCamera.GetComponent<MainCameraScript>();
		whiteLightController = transform.Find("WhiteLight").GetComponent<WhiteLightScript>();
		mainCamera.tag = "MainCamera";
		mainCamera.orthographic = true;
		mainCamera.orthographicSize = GameModel.screenRatio == ScreenRatio.iPad ? MAIN_CAMERA_SIZE * IPAD_MAIN_CAMERA_SCALE : MAIN_CAMERA_SIZE;
		mainCamera.transform.position = new Vector3(0, 0, MAIN_CAMERA_Z);
	}

	// Stage

	public void LoadStage(StageID iStageID) {
		StopCoroutine("LoadStageEnum");
		StartCoroutine("LoadStageEnum", iStageID);
	}

	/// <summary>
	/// Clears the old stage and managed objects, loads Stages/Stage&lt;StageID&gt; over
	/// STAGE_LOADING_FRAMES frames behind the loading screen, then spawns the boss on it.
	/// </summary>
	private IEnumerator LoadStageEnum(StageID iStageID) {
		isStageLoading = true;
		stageLoadingPercentage = 0;
		LoadingScreenScript loadingScreen = CreateLoadingScreen();
		if (currentStage != null) {
			Destroy(currentStage);
		}
		foreach (GameObject managedGO in managedGOs) {
			if (managedGO != null) {
				Destroy(managedGO);
			}
		}
		managedGOs.Clear();

		for (int i = 1; i <= STAGE_LOADING_FRAMES; i++) {
			yield return null;
			stageLoadingPercentage = (float)i / STAGE_LOADING_FRAMES;
		}

		GameObject stagePrefab = Resources.Load("Stages/Stage" + iStageID) as GameObject;
		isStageLoading = false;
		if (stagePrefab == null) {
			loadingScreen.hasFailedToLoad = true;
			yield break;
		}
		currentStage = Instantiate(stagePrefab) as GameObject;
		currentStage.name = "Stage" + iStageID;
		currentStageScript = currentStage.GetComponent<StageScript>();
		currentStageID = iStageID;
		BossHandler.SpawnBoss(GameModel.instance.playerInfo.lastSelectedBoss, currentStageScript.defaultSpawnPos);
	}

	// The loading screen sits in front of the main camera.
	private LoadingScreenScript CreateLoadingScreen() {
		GameObject loadingGO = Instantiate(Resources.Load("HUD/LoadingScreen")) as GameObject;
		Transform loadingT = loadingGO.transform;
		loadingT.parent = mainCamera.transform;
		loadingT.localPosition = Vector3.forward;
		return loadingGO.GetComponent<LoadingScreenScript>();
	}

	public bool IsStageLoading() {
		return isStageLoading;
	}

	public float GetStageLoadingPercentage() {
		return stageLoadingPercentage;
	}

	public GameObject GetCurrentStage() {
		return currentStage;
	}

	public StageID GetCurrentStageID() {
		return currentStageID;
	}

	public float getStageFloorY() {
		return currentStage.transform.position.y + currentStageScript.floorY;
	}

	public float getStageRoofY() {
		return currentStage.transform.position.y + currentStageScript.roofY;
	}

	public bool IsBackWall(Vector3 iPosition) {
		return iPosition.z >= currentStage.transform.position.z + currentStageScript.backWallZ;
	}

	public GameObject InstantiateManagedGO(GameObject iPrefab, Vector3 iPosition, Quaternion iRotation) {
		GameObject managedGO = Instantiate(iPrefab, iPosition, iRotation) as GameObject;
		managedGOs.RemoveAll(iGO => iGO == null);
		managedGOs.Add(managedGO);
		return managedGO;
	}

	/// <summary>
	/// Coins lost from the counter at iPosition fall to the ground and are gone after
	/// DROPPED_COIN_TIME; the caller takes them from the save.
	/// </summary>
	public void DropCoinsOnGround(float iCoins, Vector3 iPosition) {
		for (int i = 0; i < iCoins; i++) {
			GameObject coinGO = new GameObject("DroppedCoin", typeof(tk2dSprite), typeof(Rigidbody));
			coinGO.transform.position = iPosition;
			Destroy(coinGO, DROPPED_COIN_TIME);
		}
	}

	// Boss

	public BossScript GetBoss() {
		return BossHandler.currentBoss;
	}

	public BossScript GetCurrentBoss() {
		return BossHandler.currentBoss;
	}

	public Transform GetBossHeadTransform() {
		return GetBoss().headTransform;
	}

	public Transform GetBossBodyTransform() {
		return GetBoss().body.transform;
	}

	public Transform GetBossLeftHandTransform() {
		return GetBoss().leftHand.transform;
	}

	public Transform GetBossRightHandTransform() {
		return GetBoss().rightHand.transform;
	}

	// Weapon

	/// <summary>
	/// The player's weapon choice: a manager from Weapons/&lt;WeaponID&gt;Manager, launching its
	/// weaponPrefab; the previous manager is deselected.
	/// </summary>
	public void SelectWeapon(WeaponID iWeaponID) {
		if (currentWeaponManager != null && iWeaponID == currentWeaponID) {
			currentWeaponManager.ReselectWeaponManager();
			return;
		}
		WeaponManager previousWeaponManager = currentWeaponManager;
		currentWeaponID = iWeaponID;
		GameObject managerGO = Instantiate(Resources.Load("Weapons/" + iWeaponID + "Manager")) as GameObject;
		currentWeaponManager = managerGO.GetComponent<WeaponManager>();
		currentWeaponManager.InitWeaponManager(iWeaponID);
		if (previousWeaponManager != null) {
			previousWeaponManager.DeselectWeaponManager();
		}
	}

	public WeaponID GetCurrentWeaponID() {
		return currentWeaponID;
	}

	// Touches

	void Update() {
		if (isPlaySceneBlocked) {
			return;
		}
		Vector3 screenPos = Input.mousePosition;
		screenPos.z = -mainCamera.transform.position.z;
		Vector3 touchPos = mainCamera.ScreenToWorldPoint(screenPos);
		if (Input.GetMouseButtonDown(0)) {
			TouchBegan(touchPos);
		}
		else if (isTouching && Input.GetMouseButton(0)) {
			TouchMoved(touchPos);
		}
		else if (isTouching && Input.GetMouseButtonUp(0)) {
			TouchEnded(touchPos);
		}
	}

	/// <summary>
	/// The touch goes to the nearest touched object that takes touches (a stage object, an
	/// insert-coin object, or a draggable object unless the weapon disables dragging); else to
	/// the weapon manager with the nearest touched object, if any.
	/// </summary>
	private void TouchBegan(Vector3 iTouchPos) {
		isTouching = true;
		touchBeganPos = iTouchPos;
		touchBeganTime = Time.time;
		touchedGO = null;
		touchedStageObject = null;
		touchedInsertCoin = null;
		draggedObject = null;

		// Along the touch's view ray: the nearest to the camera first, then the nearest to the ray.
		RaycastHit[] rayHits = Physics.SphereCastAll(mainCamera.ScreenPointToRay(Input.mousePosition), TOUCH_RADIUS);
		System.Array.Sort(rayHits, (iHitA, iHitB) => iHitA.distance != iHitB.distance ? iHitA.distance.CompareTo(iHitB.distance) :
			(iHitA.transform.position - iHitA.point).sqrMagnitude.CompareTo((iHitB.transform.position - iHitB.point).sqrMagnitude));
		bool canDrag = currentWeaponManager == null || !currentWeaponManager.disablePlaySceneDragging;
		foreach (RaycastHit rayHit in rayHits) {
			Collider hit = rayHit.collider;
			if (touchedGO == null) {
				touchedGO = hit.gameObject;
			}
			touchedStageObject = hit.GetComponent<StageObjectScript>();
			touchedInsertCoin = hit.GetComponent<InsertCoinScript>();
			DraggableObject dragScript = hit.GetComponent<DraggableObject>();
			if (dragScript != null && dragScript.isDraggable && canDrag) {
				draggedObject = dragScript;
			}
			if (touchedStageObject != null || touchedInsertCoin != null || draggedObject != null) {
				break;
			}
		}

		isWeaponTouch = touchedStageObject == null && touchedInsertCoin == null && draggedObject == null;
		if (draggedObject != null) {
			draggedObject.BeginDrag();
		}
		else if (isWeaponTouch && currentWeaponManager != null) {
			currentWeaponManager.WeaponManagerAction(touchedGO, touchBeganPos, iTouchPos, TouchType.OnBegan);
		}
	}

	private void TouchMoved(Vector3 iTouchPos) {
		if (draggedObject != null) {
			if (draggedObject.isDraggable) {
				draggedObject.DragTo(iTouchPos);
			}
			else {
				draggedObject.EndDrag();
				draggedObject = null;
			}
		}
		else if (isWeaponTouch && currentWeaponManager != null) {
			currentWeaponManager.WeaponManagerAction(touchedGO, touchBeganPos, iTouchPos, TouchType.OnMoved);
		}
	}

	private void TouchEnded(Vector3 iTouchPos) {
		isTouching = false;
		if (touchedStageObject != null) {
			touchedStageObject.TouchAction(touchBeganPos, iTouchPos, Time.time - touchBeganTime);
		}
		else if (touchedInsertCoin != null) {
			if ((iTouchPos - touchBeganPos).magnitude < TAP_DISTANCE) {
				touchedInsertCoin.InsertCoinAction();
			}
		}
		else if (draggedObject != null) {
			draggedObject.EndDrag();
		}
		else if (isWeaponTouch && currentWeaponManager != null) {
			currentWeaponManager.WeaponManagerAction(touchedGO, touchBeganPos, iTouchPos, TouchType.OnEnded);
		}
	}
}
