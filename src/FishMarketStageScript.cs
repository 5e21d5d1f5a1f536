/*
 * Lays out the fish market stage for the iPad ratio and drives the boss's item attacks.
 * startBossAttack waits a random delay, then starts startHopping. Every two seconds, startHopping
 * finds the nearest ready item for each hand. It either hops the boss toward that item or, once a
 * hand is in reach, starts throwItem for one or both hands. Boss death and wake events set
 * bossIsDead, which stops hops and throws. SetHitTrue and SetAddFlames raise public flags that
 * clear after three-second timers.
 */
using UnityEngine;
using System.Collections;

public class FishMarketStageScript : StageScript
{
	public GameObject[] attackObjects;

	public float minTimeBetweenBossAttacks = 20.0f;
	public float maxTimeBetweenBossAttacks = 40.0f;

	public float chanceToUseBothHands = 0.2f;
	
	protected BossScript boss;
	protected Transform bossBodyT;
	protected Transform bossLeftHandT;
	protected Transform bossRightHandT;
	protected Transform[] weaponT;
	
	protected bool hopping = false;
	protected bool bossIsDead = false;
	
	/// <summary>
	/// These layout values are used only when the screen ratio is iPad.
	/// </summary>
	private Vector3 STAGE_POS = new Vector3(0.0f, -0.1446f, 0.0f);
	private Vector3 BG1_POS = new Vector3(0.0f, -0.533318f, 0.0f);
	private Vector3 BG2_POS = new Vector3(0.0f, 0.8545833f, 0.0f);
	private Vector3 BG3_POS = new Vector3(0.0f, 0.1174978f, 0.0f);
	private Vector3 BG3_SCALE = new Vector3(1.0f, 4.5f, 1.0f);
	private Vector3 LEFT_PILLAR_PART_POS = new Vector3(-1.444271f, 0.2450047f, 1.8f);
	
	public GameObject bg1GO;
	public GameObject bg2GO;
	public GameObject bg3GO;
	public GameObject leftPillarPartGO;
	
	/// <summary>
	/// FishMarketThrowingScript reads hitBackToBack to tell a quick second tap from a first one.
	/// </summary>
	public bool hitBackToBack {get; private set;}
	public bool addFlames {get; private set;}

	enum Hand{
		left,
		right
	}

	protected override void Start()
	{
		base.Start();

		addFlames = false;
		
		if(GameModel.screenRatio == ScreenRatio.iPad)
		{
			gameObject.transform.localPosition = STAGE_POS;
			bg1GO.transform.localPosition = BG1_POS;
			bg2GO.transform.localPosition = BG2_POS;
			bg3GO.transform.localPosition = BG3_POS;
			bg3GO.transform.localScale = BG3_SCALE;
			leftPillarPartGO.transform.localPosition = LEFT_PILLAR_PART_POS;
		}

		boss = PlayScene.instance.GetBoss();
		if(boss != null)
		{
			boss.hoppingLandedDelegate += HoppingLandedHandler;
		}
		
		// These events are static, so OnDestroy removes the handlers again.
		BossScript.bossDeathDelegate += bossDeathHandler;
		BossScript.bossWokeUpDelegate += bossWokeUpHandler;

		if(attackObjects.Length > 0)
		{
			// weaponT keeps each item's transform at the same index as attackObjects. With no
			// items it stays unset, and the attack loop then never runs.
			weaponT = new Transform[attackObjects.Length];
		}
		for(int i=0; i<attackObjects.Length; i++)
		{
			weaponT[i] = attackObjects[i].transform;
		}

		StartCoroutine(startBossAttack());
	}

	protected void bossDeathHandler(bool iIsDramaticKill, BossID iBossID, WeaponID iWeaponID, BodyPart iBodyPart)
	{
		bossIsDead = true;
	}
		
	protected void bossWokeUpHandler(BossID iBossID)
	{
		bossIsDead = false;
	}
	
	protected virtual void OnDestroy()
	{
		BossScript.bossDeathDelegate -= bossDeathHandler;
		BossScript.bossWokeUpDelegate -= bossWokeUpHandler;
	}

	protected void HoppingLandedHandler(BodyPart iBodyPart)
	{
		// Boss has landed from hopping action.
	}

	private IEnumerator startBossAttack()
	{
		// The boss is fetched once in Start, so a missing boss at that point means no attacks at
		// all.
		while(gameObject.active && boss != null && attackObjects.Length > 0)
		{
			if(!PlayScene.instance.isPlaySceneBlocked)
			{
				// The wait is clamped to at least one second. For example, inspector limits of 0
				// and 0.5 still give 1 s.
				float timerBossAttack = Random.Range(minTimeBetweenBossAttacks, maxTimeBetweenBossAttacks);
				if(timerBossAttack < 1.0f)
				{
					timerBossAttack = 1.0f;
				}

				yield return new WaitForSeconds(timerBossAttack);

				// While a hop run is active or the boss is dead, no new run starts; continue goes
				// straight back to a fresh random wait.
				if(hopping || bossIsDead)
				{
					continue;
				}
				
				hopping = true;
				// The coroutine is started and stopped by its string name, because StopCoroutine
				// by name only halts coroutines started that way.
				StopCoroutine("startHopping");
				StartCoroutine("startHopping");
			}
			else
			{
				// While the play scene is blocked, this checks again every frame instead of
				// drawing a delay.
				yield return null;
			}
		}
	}

	private IEnumerator startHopping()
	{		
		while(hopping)
		{
			yield return new WaitForSeconds(2.0f);
			// The boss and the hand transforms are read again on each step before use.
			boss = PlayScene.instance.GetBoss();
			bossBodyT = PlayScene.instance.GetBossBodyTransform();
			bossLeftHandT = PlayScene.instance.GetBossLeftHandTransform();
			bossRightHandT = PlayScene.instance.GetBossRightHandTransform();
						
			// Hopping stops once the boss is dead.
			if(bossIsDead)
			{
				hopping = false;
				break;
			}
			
			int leftHandWeaponNum = -1;
			int rightHandWeaponNum = -1;
			// A starting value of 100 means only items within a squared distance of 100 can be
			// chosen.
			float leftHandShortestDistance = 100.0f;
			float rightHandShortestDistance = 100.0f;
			float leftHandDistanceToWeapon = 0.0f;
			float rightHandDistanceToWeapon = 0.0f;
			bool foundWeapon = false;
			Vector2 leftHandPos = new Vector2(bossLeftHandT.position.x, bossLeftHandT.position.y);
			Vector2 rightHandPos = new Vector2(bossRightHandT.position.x, bossRightHandT.position.y);
			
			for(int i=0; i<attackObjects.Length; i++)
			{
				// Only items whose FishMarketItemScript reports checkReady are considered, and
				// null transforms are skipped.
				if(weaponT[i] != null && weaponT[i].gameObject.GetComponent<FishMarketItemScript>().checkReady())
				{
					Vector2 itemPos = new Vector2(weaponT[i].position.x, weaponT[i].position.y);
					// Distances are squared and measured in the x-y plane. The 0.15 reach limit
					// below is squared too, so it is about 0.39 units.
					leftHandDistanceToWeapon = (itemPos - leftHandPos).sqrMagnitude;
					rightHandDistanceToWeapon = (itemPos - rightHandPos).sqrMagnitude;
	
					if(leftHandDistanceToWeapon < leftHandShortestDistance)
					{
						leftHandWeaponNum = i;
						leftHandShortestDistance = leftHandDistanceToWeapon;
						foundWeapon = true;
					}
					if(rightHandDistanceToWeapon < rightHandShortestDistance)
					{
						rightHandWeaponNum = i;
						rightHandShortestDistance = rightHandDistanceToWeapon;
						foundWeapon = true;
					}
				}
			}

			// With no ready item the run ends; hopping false also ends the while loop.
			if(!foundWeapon)
			{
				hopping = false;
				StopCoroutine("startHopping");
			}
			else if((leftHandShortestDistance < 0.15f || rightHandShortestDistance < 0.15f) && hopping)
			{
				hopping = false;
				StopCoroutine("startHopping");

				bool canThrowTwo = false;

				// Chance to throw 2 weapons at the same time (one per hand) if both hands are close to weapons
				if(leftHandWeaponNum != rightHandWeaponNum && leftHandShortestDistance < 0.15f && rightHandShortestDistance < 0.15f && Random.Range(0.0f, 0.999f) < chanceToUseBothHands)
				{
					canThrowTwo = true;
				}


				if(canThrowTwo)
				{
					// The right hand throws at once and the left one 0.5 s later.
					StartCoroutine(throwItem(rightHandWeaponNum, Hand.right, 0.0f));
					StartCoroutine(throwItem(leftHandWeaponNum, Hand.left, 0.5f));
				}
				else if(leftHandShortestDistance >= rightHandShortestDistance)
				{
					StartCoroutine(throwItem(rightHandWeaponNum, Hand.right, 0.0f));
				}
				else if(leftHandShortestDistance < rightHandShortestDistance)
				{
					StartCoroutine(throwItem(leftHandWeaponNum, Hand.left, 0.0f));
				}
			}
			else
			{
				// Out of reach, the boss hops toward the item nearest to the closer hand, with a
				// force of 50 times the x gap to the body. An item 0.4 units to the right gives
				// (20, 250, 0).
				float dist = 0.0f;
				if(leftHandShortestDistance <= rightHandShortestDistance)
				{
					dist = weaponT[leftHandWeaponNum].position.x - bossBodyT.position.x;
				}
				else
				{
					dist = weaponT[rightHandWeaponNum].position.x - bossBodyT.position.x;					
				}
				
				if(boss != null)
				{
					boss.PlayHopAction(new Vector3(dist * 50.0f, 250.0f, 0.0f));
				}
			}
		}

		yield return null;
	}
	
	
	private IEnumerator throwItem(int weaponNum, Hand hand, float delay)
	{
		yield return new WaitForSeconds(delay);
		
		bossBodyT = PlayScene.instance.GetBossBodyTransform();
		bossLeftHandT = PlayScene.instance.GetBossLeftHandTransform();
		bossRightHandT = PlayScene.instance.GetBossRightHandTransform();
		// The throw is dropped if the boss is busy with an action or is dead.
		if((boss != null && boss.isPlayingAction) || bossIsDead)
		{
			yield break;
		}
		
		Transform handT = null;
		if(hand == Hand.right)
		{
			handT = bossRightHandT;
		}
		else if(hand == Hand.left)
		{
			handT = bossLeftHandT;
		}
		// The hand moves to the item's x-y but keeps its own local z, and the 0.3 s wait matches
		// the tween length.
		Vector3 movePos = new Vector3(weaponT[weaponNum].position.x, weaponT[weaponNum].position.y, handT.localPosition.z);
		GHTool.MoveTo(handT.gameObject, movePos, 0.3f);
		GHTool.RotateTo(handT.gameObject, movePos, 0.3f);
		yield return new WaitForSeconds(0.3f);

		weaponT[weaponNum].gameObject.GetComponent<FishMarketItemScript>().useWeapon();

		GameObject weapon = weaponT[weaponNum].gameObject.GetComponent<FishMarketItemScript>().getObject();
		if(weapon != null)
		{
			// The spawned copy sits 0.54 toward negative z from the hand. It is parented to the
			// hand, which lets FishMarketThrowingScript tell which hand holds it.
			GameObject weaponGO = Instantiate(weapon, handT.position + new Vector3(0.0f, 0.0f, -0.54f), Quaternion.identity) as GameObject;
			if(weaponGO != null)
			{
				weaponGO.transform.parent = handT;
			}
		}

		yield return null;
	}
	
	/// <summary>
	/// Each call starts its own three-second timer and none is stopped, so whichever timer ends
	/// first clears the flag.
	/// </summary>
	public void SetHitTrue()
	{
		hitBackToBack = true;
		
		StartCoroutine(HitBackToBack());
	}
	
	public void SetAddFlames()
	{
		addFlames = true;
		
		// A later call restarts the three seconds, so an earlier timer can't end its window.
		StopCoroutine("RemoveFlames");
		StartCoroutine("RemoveFlames");
	}
	
	protected IEnumerator HitBackToBack()
	{
		yield return new WaitForSeconds(3f);//3 second delay if no more hits
		hitBackToBack = false;
	}
	
	protected IEnumerator RemoveFlames()
	{
		yield return new WaitForSeconds(3f);//3 second delay
		addFlames = false;
	}
}
