/*
 * An item held by the boss spins in place, then flies toward the screen, growing until it reaches
 * full scale. mode drives Update: Ready spins, Attacking moves and scales, and Hit starts
 * PlayerHit once, then switches to Idle. Tapping it in flight spawns weaponObj, destroys it and
 * advances Objective16 or Objective18, depending on the stage's hitBackToBack window. A hit makes
 * the boss laugh, cracks and shakes the screen, and takes coins; the item then drops and is
 * removed.
 */
using UnityEngine;
using System.Collections;

public class FishMarketThrowingScript : StageObjectScript
{
	public GameObject weaponObj;
	public GameObject screenCrack;
	public AudioClip ScreenBreakSound;
	
	public float timeToAttack = 2.0f;
	public float timeToHit = 1.0f;

	protected enum Mode
	{
		Ready,
		Attacking,
		Clicked,
		Hit,
		Idle
	}

	protected Mode mode;
	
	protected BossScript boss;
	protected FishMarketStageScript stage;
	protected float hitTimer;
	protected float scaleDifference;
	protected bool bossIsDead;
	
	protected float cameraDist;
	protected Transform cameraT;
	protected float cameraRatio = 1.0f;
	protected float velocityX;
	protected float velocityY;
	
	protected override void Start()
	{
		base.Start();
		
		// The stage is found by object name, so an object named StageFishMarket must exist.
		stage = GameObject.Find("StageFishMarket").GetComponent<FishMarketStageScript>();
		cameraDist = PlayScene.instance.mainCamera.nearClipPlane;
		cameraT = PlayScene.instance.mainCamera.transform;
		cameraRatio = PlayScene.instance.mainCamera.aspect;		
		
		boss = PlayScene.instance.GetBoss();
		
		BossScript.bossDeathDelegate += bossDeathHandler;
		BossScript.bossWokeUpDelegate += bossWokeUpHandler;
		
		// This is how far x scale is below 1, and Attacking grows by it over timeToHit. A scale of
		// 0.4 with timeToHit 1 grows 0.6 per second.
		scaleDifference = 1.0f - transform.localScale.x;
		StartCoroutine(attack());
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
	
	protected override void Update()
	{
		base.Update();
		
		float deltaTime = Time.deltaTime;
		if(mode == Mode.Ready)
		{
			transform.Rotate(Vector3.forward * 360.0f * deltaTime);
		}
		else if(mode == Mode.Hit)
		{
			StartCoroutine(PlayerHit());
			// Switching to Idle in the same frame keeps PlayerHit from starting again next frame.
			mode = Mode.Idle;
		}
		else if(mode == Mode.Attacking)
		{
			transform.Rotate(Vector3.forward * 360.0f * deltaTime);

			hitTimer += deltaTime;

			// Detaching from the hand lets the item fly in world space.
			transform.parent = null;
			transform.position -= new Vector3(velocityX * deltaTime, velocityY * deltaTime, 0.0f);
			transform.localScale += new Vector3(scaleDifference/timeToHit*deltaTime, scaleDifference/timeToHit*deltaTime, 0.0f);
			if(hitTimer >= timeToHit)
			{
				mode = Mode.Hit;
				hitTimer = 0.0f;
			}
		}
	}
	
	protected override void ClickAction(Vector3 iBeganPos, Vector3 iCurrentPos)
	{
		// Taps count only while the item is in flight.
		if(mode == Mode.Attacking)
		{
			base.ClickAction(iBeganPos, iCurrentPos);
			
            mode = Mode.Clicked;

			if(weaponObj != null)
			{
				Instantiate(weaponObj, transform.position, Quaternion.identity);
			}

			// Destroy takes effect at the end of the frame, so the objective code below still
			// runs.
			Destroy(gameObject);

			// A tap inside the three-second window opened by an earlier tap completes Objective18.
			// Otherwise Objective16 is handled and the window is opened.
			if(stage.hitBackToBack)
			{
				if(GameModel.instance.GetObjectiveInfo(ObjectiveID.Objective18).objectiveState == ObjectiveState.Showing)
				{
					GameModel.instance.CompleteObjective(ObjectiveID.Objective18);
				}
			}
			else
			{
				if(GameModel.instance.GetObjectiveInfo(ObjectiveID.Objective16).objectiveState == ObjectiveState.Showing)
				{
					if(GameModel.instance.GetObjectiveInfo(ObjectiveID.Objective18).objectiveState == ObjectiveState.Hidden)
					{
						GameModel.instance.UnlockObjective(ObjectiveID.Objective18);
					}

					GameModel.instance.CompleteObjective(ObjectiveID.Objective16);
				}
				
				stage.SetHitTrue();
			}
		}
	}
	
	protected IEnumerator PlayerHit()
	{
		transform.parent = PlayScene.instance.GetCurrentStage().transform;
		if(boss != null)
		{
			boss.PlayLaughLongAction();
		}
		
		
		// add screen crack
		GameObject crack = null;
		if(screenCrack != null)
		{
			// The crack uses the item's x-y and the near-plane distance as z. It is parented to
			// the camera so it stays on screen.
			crack = Instantiate(screenCrack, new Vector3(transform.position.x, transform.position.y, cameraDist), Quaternion.identity) as GameObject;
		}
		if(crack != null)
		{
			crack.transform.parent = cameraT;
			crack.transform.Rotate(Vector3.forward*Random.Range(0.0f, 360.0f));
		}
		
		// Shake the camera.
		PlayScene.instance.mainCameraScript.shakeCamera(1f, 0.03f);
			
		// lose coins.
		float coinsToRemove = 0.0f;
		// With 5 or more coins, 5 to 10 are lost, since the integer upper bound is excluded. With
		// fewer, all are lost; for example, 3 coins lose 3.
		if(GameModel.instance.playerInfo.coins >= 5.0f)
		{
			coinsToRemove = Random.Range(5, 11);
		}
		else if(GameModel.instance.playerInfo.coins > 0)
		{
			coinsToRemove = GameModel.instance.playerInfo.coins;
		}
		
		if(coinsToRemove > 0)
		{	
			PlayScene.instance.DropCoinsOnGround(coinsToRemove, GameModel.instance.GetMenuCoinPositionInPlayScene());
			GameModel.instance.SpendCoins(coinsToRemove);
		}
		
		// play sound
		if(ScreenBreakSound != null)
		{
			GHTool.PlaySound(ScreenBreakSound, transform.position);
		}
		
		// disable the collider, let it fall, then destroy it
		collider.enabled = false;
		yield return new WaitForSeconds(2.0f);
		gameObject.AddComponent<Rigidbody>();
		yield return new WaitForSeconds(2.0f);
		Destroy(gameObject);
	}
	
	protected IEnumerator attack()
	{
		if(boss != null)
		{
			// The angry look lasts for both the wait and the flight.
			boss.SetBossExpression(BossExpression.Angry, false, timeToAttack + timeToHit);
		}
		yield return new WaitForSeconds(timeToAttack);
		// Waits in one-second steps while the boss is busy or dead.
		while(boss != null && (boss.isPlayingAction || bossIsDead))
		{
			yield return new WaitForSeconds(1.0f);
		}
		if(mode == Mode.Ready)
		{
			// Position minus velocity times timeToHit ends at (-cameraRatio times the first roll,
			// -second roll). For example, x 0.5, roll 0.2 and ratio 1.5 give velocity 0.8 and end
			// x -0.3.
			velocityX = (cameraRatio*Random.Range(-0.8f, 0.8f) + transform.position.x)/timeToHit;
			velocityY = (Random.Range(-0.8f, 0.8f) + transform.position.y)/timeToHit;
			mode = Mode.Attacking;
			// The waving hand follows whichever hand throwItem parented this item to.
			if(boss != null && transform.parent == PlayScene.instance.GetBossLeftHandTransform())
			{
				boss.PlayWaveHandAction(true);
			}
			else if(boss != null)
			{
				boss.PlayWaveHandAction(false);
			}
		}
	}
}
