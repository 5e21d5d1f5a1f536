/*
 * Turns touch gestures into fired weapons of one type and decides when the manager itself goes
 * away. WeaponManagerAction reads each touch phase against three countdown timers that Update
 * lowers every frame. It picks a launch force from the swipe and calls CreateWeapon, which spawns
 * the prefab, counts it and hands it to LaunchWeapon. Each spawned weapon reports its destruction
 * through a delegate, which lowers the count, and the manager destroys itself once no weapons
 * remain and its weapon is no longer the selected one. InitWeaponManager should run before touches
 * arrive, since it sets the weapon ID and level that the rest of the code reads.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WeaponManager : MonoBehaviour {
	
	/// <summary>
	/// This is a squared screen distance, so a gesture must cover more than 20 units to count as an
	/// aimed swipe.
	/// </summary>
	protected const float MIN_DISTANCE_TO_AIM_SQUARED = 400f;
	protected const float MAX_SWIPE_TIME = 1f;
	protected const float MIN_SWIPE_SPEED = 0.1f;
	protected const float MAX_SWIPE_SPEED = 1f;
	protected const float SPEED_NORMALIZE_FACTOR = 30f;
	
	protected Transform theTransform;
	public GameObject weaponPrefab;
	protected WeaponID weaponID = WeaponID.None;
	public bool registerWeapon = true;
	
	/// <summary>
	/// Indexed by GetWeaponLevel, so slot 0 applies below Maxed and slot 1 at Maxed; a negative
	/// entry means no limit.
	/// </summary>
	public int[] maximumCount = new int[] {-1, -1}; 
	// Weapon level
	private WeaponLevel weaponLevel;
	private WeaponInfo weaponInfo;
	public bool disablePlaySceneDragging = false;
	public bool maxCountPreventsCreation = false;
	
	/// <summary>
	/// Raised in CreateWeapon and lowered in DestroyWeaponHandler; the manager can only destroy
	/// itself while this is zero or less.
	/// </summary>
	protected int currentWeaponCount = 0;
	
	/// <summary>
	/// Cooldowns per level slot, chosen by GetWeaponLevel in the same way as maximumCount.
	/// </summary>
	public float[] coolDownClick = new float[2];
	
	public bool canAutoFire = false;
	public bool tapToAutoAim = false;
	public float[] coolDownAutoFire = new float[2];
	public float coolDownInitialAutoFire = 0.5f;
	public float launchForce = 300;
	/// <summary>
	/// Each timer counts down in Update, and the gesture checks compare it against zero.
	/// </summary>
	protected float coolDownTimer = 0;
	protected float initialAutoFireTimer = 0;
	protected float swipeTimer = 0;
	
	protected bool isAutoFiring = false;
	
	protected float DEFAULT_WEAPON_MANAGER_DESTROY_TIME = 1f;
	
	public enum Sever{
		none,
		contactedLimbOnly,
		allLimbs
	}
	
	public Sever severLimbsOnKill = Sever.none;
	public float severChance = 0.1f;
	
	protected virtual void Awake() {
		theTransform = transform;
		// Without auto-fire, the initial delay is pushed far out so that a held drag never
		// outlasts it.
		if (!canAutoFire) {
			coolDownInitialAutoFire = 9999f;
		}
	}
	
	protected virtual void Start() {
		BossScript.bossDeathDelegate += bossDeathHandler;
	}
	
	protected virtual void Update() {
		float deltaTime = Time.deltaTime;
		// A timer only decreases while it is still non-negative, so once expired it stays just
		// below zero until a new touch resets it.
		if (coolDownTimer >= 0) {
			coolDownTimer -= deltaTime;
		}
		
		if (initialAutoFireTimer >= 0) {
			initialAutoFireTimer -= deltaTime;
		}
		
		if (swipeTimer >= 0) {
			swipeTimer -= deltaTime;
		}
	}
	
	// If returns 0 then part of weapon level
	protected int GetWeaponLevel() {
		// Returns 1 only for a Maxed weapon and 0 for every other level; callers use the result as
		// an index into the two-element arrays maximumCount, coolDownClick and coolDownAutoFire.
		int spawnLevel = 0; // Starts at 0, location in round array
		
		if (weaponLevel == WeaponLevel.Maxed) {
			return 1;
		}
		return spawnLevel;
	}
	
	public virtual void InitWeaponManager(WeaponID iWeaponID) {
		weaponID = iWeaponID;
		
		// Need to register for upgrade path stuff
		WeaponInfo info = GameModel.instance.GetWeaponInfo(iWeaponID);
		// Missing info is an error only for real weapons. None and NONE pass through with the
		// default level, and FruitNinja returns quietly without subscribing or moving the manager.
		if (info == null && 
			iWeaponID != WeaponID.None && 
			iWeaponID != WeaponID.NONE) {
			if (iWeaponID == WeaponID.FruitNinja) {
				return;
			}
			Debug.LogError("Can't find Weapon info for weapon Manager");
			return;
		}
		
		if (info != null) {
			weaponInfo = info;
			// Subscribes so that later upgrades change weaponLevel; OnDestroy removes the
			// subscription.
			info.updatedWeaponLevelDelegate += UpdatedWeaponLevelHandler;
			weaponLevel = info.weaponLevel;
		}
		// A locked level is treated as unlocked for firing.
		if (weaponLevel == WeaponLevel.Locked) {
			weaponLevel = WeaponLevel.Unlocked;
		}
		
		theTransform.position = GHConst.POS_OFF_SCREEN;
	}
	
	public virtual void WeaponManagerAction(GameObject iTouchedGO, Vector3 iBeganPos, Vector3 iEndedPos, TouchType iTouchType) {
		float swipeSqrDistance = (iEndedPos - iBeganPos).sqrMagnitude;
		// A new touch restarts the auto-fire delay and the one-second swipe window and clears the
		// auto-fire flag; it never fires a weapon.
		if (iTouchType == TouchType.OnBegan) {
			initialAutoFireTimer = coolDownInitialAutoFire;
			isAutoFiring = false;
			swipeTimer = MAX_SWIPE_TIME;
		}
		else if (coolDownTimer <= 0) {
			bool doAction = false;
			
			if (iTouchType == TouchType.OnMoved) {
				// Holding and dragging fires repeatedly once the initial delay has run out, and
				// each shot restarts the cooldown with the auto-fire value.
				if (initialAutoFireTimer < 0 && canAutoFire) {
					doAction = true;
					isAutoFiring = true;
					coolDownTimer = coolDownAutoFire[GetWeaponLevel()];
				}
			}
			else if (iTouchType == TouchType.OnEnded) {
				// Tap to aim : either you hit item dead on and you swipe it dead on
				// quickly or you just tap to target... and then it hits
				if (swipeTimer > 0) {
					// Releases more than one second after touch-down fire nothing. A release
					// farther than 20 units fires as a swipe; a shorter one fires as a tap only if
					// this touch never auto-fired.
					if (swipeSqrDistance > MIN_DISTANCE_TO_AIM_SQUARED) {
						doAction = true;
						coolDownTimer = coolDownClick[GetWeaponLevel()];
					}
					else if (coolDownTimer <= 0 && !isAutoFiring) {
						doAction = true;
						coolDownTimer = coolDownClick[GetWeaponLevel()];	
					}
				}
			}

			if (doAction) {
				// Squared distance is divided by squared elapsed time, then by 30. For example,
				// 900 squared units over 0.5 s gives 900 / 0.25 / 30 = 120, at or above
				// MAX_SWIPE_SPEED, so the full force is kept. One squared unit over 0.5 s gives
				// about 0.13, so the force drops to 13 percent; below 0.1 it is floored at 10
				// percent.
				float swipeSpeed = swipeSqrDistance;
				swipeSpeed /= Mathf.Pow((1f-swipeTimer), 2f);
				swipeSpeed /= SPEED_NORMALIZE_FACTOR;
				
				float baseLaunchForce = launchForce;
				// Auto-aim weapons always use the full force, whatever the swipe speed.
				if (tapToAutoAim) {
					baseLaunchForce = launchForce;
				}
				else if (swipeSpeed < MIN_SWIPE_SPEED) {
					baseLaunchForce = launchForce * MIN_SWIPE_SPEED;
				}
				else if (swipeSpeed < MAX_SWIPE_SPEED) {
					baseLaunchForce = launchForce * swipeSpeed;
				}
				
				CreateWeapon (iTouchedGO, iBeganPos, iEndedPos, baseLaunchForce, iTouchType);
			}
		}
	}
	
	protected virtual WeaponScript CreateWeapon(GameObject iTouchedGO, Vector3 iBeganPos, Vector3 iEndedPos, float iLaunchForce, TouchType iTouchType) {
		// Stays null, and is returned as null, when nothing is spawned.
		WeaponScript weaponScript = null;
		
		int spawnLevel = GetWeaponLevel();
		
		bool doCreation = false;
		// While maxCountPreventsCreation is false this always passes. In that case, if the count
		// has reached a positive limit, the next block asks WeaponManagerHandler to remove a
		// weapon of this ID after the prefab's destroyTime instead of refusing the new one.
		if (currentWeaponCount < maximumCount[spawnLevel] || 
			maximumCount[spawnLevel] < 0 || !maxCountPreventsCreation) {
			doCreation = true;
		}
		
		// Regenerate a hotkey
		if (doCreation && 
			maximumCount[spawnLevel] > 0 && 
			currentWeaponCount >= maximumCount[spawnLevel] && 
			!maxCountPreventsCreation &&
			weaponPrefab.GetComponent<WeaponScript>() != null) {
			/* Why is this code like this?
			Because if someone is trying to use the slingshot/machine gun,
			and multiple firings happen, and destroytime is less than the regeneration of
			the hotkey, then it will regenerate multiple slings shots...
			What we need to do instead, is find the next object of weaponID
			*/
			
			WeaponManagerHandler.RemoveWeaponGO(weaponID, weaponPrefab.GetComponent<WeaponScript>().destroyTime);
		}
		
		if (doCreation) {
			GameObject weaponGO = null;
			if (registerWeapon) {
				weaponGO = WeaponManagerHandler.InstantiateWeapon(weaponPrefab);
			}
			else {
				weaponGO = Instantiate(weaponPrefab) as GameObject;
			}
			
			// This null check covers both creation paths failing to return an object; if so,
			// nothing is counted or launched.
			if (weaponGO != null) {
				weaponScript = weaponGO.GetComponent<WeaponScript>();
				// Subscribing here pairs each increment with one decrement in
				// DestroyWeaponHandler.
				weaponScript.destroyWeaponDelegate += DestroyWeaponHandler;
				currentWeaponCount ++;
				
				weaponScript.InitWeaponScript(iTouchedGO, iEndedPos, weaponLevel);
				
				LaunchWeapon(weaponScript, iEndedPos-iBeganPos, iLaunchForce, tapToAutoAim);
			}
		}
		return weaponScript;
	}
	
	protected virtual void LaunchWeapon(WeaponScript iWeaponScript, Vector3 iLaunchVector, float iLaunchForce, bool iTapToAutoAim) {
		Vector3 launchVector = Vector3.zero;
		// A non-empty swipe vector is used as it is; an empty one either aims at the boss or hops
		// the weapon upward.
		if (iLaunchVector.sqrMagnitude > 0.001f) {
			launchVector = iLaunchVector;
		}
		else if(iTapToAutoAim) {
			BossScript bossScript = PlayScene.instance.GetBoss();
			// With no boss, the method returns without applying force or rotation.
			if(bossScript == null) return;
			
			// This picks a random point on the segment from the boss's body to its head.
			Vector3 aimPosition = (bossScript.head.transform.position-bossScript.body.transform.position)*Random.value + bossScript.body.transform.position;
			Vector3 currentPosition = iWeaponScript.transform.position;
			launchVector = aimPosition - currentPosition;
		}
		else if (iLaunchVector.sqrMagnitude < 0.001f) {
			// hock weapon up
			float minWeaponOffset = -.3f;
			float maxWeaponOffset = .3f;
			// Random x in the range [-0.3, 0.3]: a Random.value of 0 gives 0.3, and 1 gives -0.3.
			float weaponOffset = (minWeaponOffset - maxWeaponOffset) * Random.value + maxWeaponOffset;
			launchVector = new Vector3(weaponOffset, 1, 0);
			DraggableObject dragObject = iWeaponScript.GetComponent<DraggableObject>();
			if (dragObject != null) {
				// Dragging is blocked for half a second so the hopping weapon isn't grabbed
				// straight away.
				dragObject.isDraggable = false;
				StartCoroutine(WaitAndEnableDragger(dragObject));
			}
		}
		
		// Acceleration mode ignores the rigidbody's mass, and the normalised vector leaves
		// iLaunchForce as the only magnitude.
		iWeaponScript.rigidbody.AddForce(launchVector.normalized * iLaunchForce, ForceMode.Acceleration);
		
		Quaternion 	lookRotation = Quaternion.LookRotation(launchVector, new Vector3(0, 0, -1));
		// Zeroing x and y leaves only the z and w parts, so the weapon turns only about the z
		// axis.
		lookRotation.x = 0;
		lookRotation.y = 0;
		iWeaponScript.transform.rotation = lookRotation;
	}
	
	protected IEnumerator WaitAndEnableDragger(DraggableObject iDraggableObject) {
		yield return new WaitForSeconds(0.5f);
		iDraggableObject.isDraggable = true;
	}
	
	public virtual void DeselectWeaponManager() {
		// Stopping by name first keeps repeated deselects from stacking timers; each deselect
		// restarts the one-second wait.
		StopCoroutine("DestroyManagerSoon");
		StartCoroutine("DestroyManagerSoon");
	}
	
	protected virtual IEnumerator DestroyManagerSoon() {
		yield return new WaitForSeconds(DEFAULT_WEAPON_MANAGER_DESTROY_TIME);
		if (gameObject != null) {
			CheckAndDestroyWeaponManager();
		}
	}
	
	protected virtual void CheckAndDestroyWeaponManager() {
		// The manager is kept while any of its weapons are live or while its weapon is still the
		// selected one.
		if (currentWeaponCount <= 0 && PlayScene.instance.GetCurrentWeaponID() != weaponID) {
			try {
				if (this != null && gameObject != null) {
					Destroy(gameObject);
				}
			}
			catch {
				// caught you some nasty bug
				Debug.LogWarning("Caught strange weapon manager error");
			}
		}
	}
	
	public virtual void ReselectWeaponManager() {
		print("Reselected : " + weaponID);
	}
	
	
	public int GetWeaponCount() {
		return currentWeaponCount;
	}
	
	// Handlers
	protected virtual void DestroyWeaponHandler(WeaponScript iWeaponScript) {
		// Unsubscribing first means a later call from the same weapon no longer reaches this
		// handler.
		iWeaponScript.destroyWeaponDelegate -= DestroyWeaponHandler;
		currentWeaponCount --;
		CheckAndDestroyWeaponManager();
	}
	
	private void UpdatedWeaponLevelHandler(WeaponLevel iWeaponLevel) {
		weaponLevel = iWeaponLevel;
		print("UPGRADED to:"+iWeaponLevel);
	}
	
	protected virtual void bossDeathHandler(bool iIsDramaticKill, BossID iBossID, WeaponID iWeaponID, BodyPart iBodyPart) {
		// Only kills by this manager's weapon, with the rated-R setting on, can sever limbs; each
		// branch rolls severChance once.
		if (iWeaponID == weaponID && GameModel.IsRatedR()) {
			if (severLimbsOnKill == Sever.contactedLimbOnly && Random.value < severChance) {
				PlayScene.instance.GetBoss().SeverBossLimb(iBodyPart.gameObject, true);
				
			} else if (severLimbsOnKill == Sever.allLimbs && Random.value < severChance) {
				// do main body
				BossScript bossScript = PlayScene.instance.GetBoss();
				// Severs the head, both feet and both hands.
				bossScript.SeverBossLimb(BodyPartType.Head, true);
				bossScript.SeverBossLimb(BodyPartType.LeftFoot, true);
				bossScript.SeverBossLimb(BodyPartType.RightFoot, true);
				bossScript.SeverBossLimb(BodyPartType.LeftHand, true);
				bossScript.SeverBossLimb(BodyPartType.RightHand, true);
			}
		}
	}
	
	
	
	//cleanup
	protected virtual void OnDestroy(){
		// The delegates outlive the manager, so without this the destroyed manager would still
		// receive boss deaths and level changes.
		BossScript.bossDeathDelegate -= bossDeathHandler;
		if (weaponInfo != null) {
			weaponInfo.updatedWeaponLevelDelegate -= UpdatedWeaponLevelHandler;
		}
	}
}
