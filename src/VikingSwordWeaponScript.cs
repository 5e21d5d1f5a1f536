/*
 * Drives an axe that the player drags and spins, then releases toward the boss with a force scaled
 * by its mass. A fast enough hit on a body part may pin the axe with a temporary fixed joint. It
 * deals melee damage unless a contact used a NoCut collider, and repeated hits build up a blood
 * sprite. Start subscribes to the boss death event and OnDestroy unsubscribes. In rated-R mode the
 * head is severed when the reported weapon ID matches this axe's.
 */
using UnityEngine;
using System.Collections;

public class VikingSwordWeaponScript : HeroSwordWeaponScript
{
	public AudioClip[] heartBeatSounds;
	public AudioClip[] axeThrowSounds;
	public AudioClip[] axehitSounds;
	/// <summary>
	/// Turned into the release force in Start as homingForce × mass × 8: 100 with mass 0.5 gives
	/// 400.
	/// </summary>
	public float homingForce = 100f;
	public float homingMaximumSpeed = 20f;
	public float homingRotateSpeed = 500f;
	public bool homingEnabled;
	
	protected BossScript boss;
	protected Transform bossTran;
	protected Transform axeTran;
	protected float deltaHomingForce;

	/// <summary>
	/// Counts damaging hits in a cycle of three and is reset to 0 on the third.
	/// </summary>
	private int hitCount;
	/// <summary>
	/// Blood stage: 0 for a new blood object and one more per later AddBlood call. Stages up to 1
	/// use image 1, stage 2 uses image 2, and 3 or more use image 3.
	/// </summary>
	private int VikingbloodLevel;
	
	// ======================================
	// Inherited Functions
	// ======================================
	
	protected override void Start ()
	{
		boss = PlayScene.instance.GetBoss ();
		base.Start();
		turnPSOff();
		// Must be matched by the removal in OnDestroy so the event no longer reaches a destroyed
		// axe.
		BossScript.bossDeathDelegate += bossDeathHandler;
		
		bossTran = PlayScene.instance.GetBossBodyTransform();
		axeTran = gameObject.rigidbody.transform;
		
		// Computed once, so later changes to mass or homingForce do not affect throws.
		deltaHomingForce = homingForce * rigidbody.mass * 8;
	}

	/// <summary>
	/// Cleared when a joint is made and set again one second later by CanStabAgainSoon, so at most
	/// one pin per second.
	/// </summary>
	private bool canStab = true;
	protected override void OnDragBegin ()
	{
		PlayScene.instance.GetBoss().PlaySurpriseAction();
		GHTool.PlaySound ( heartBeatSounds, transform.position );
		// Start Rotation
		base.OnDragBegin();
		turnPSOn();
	}
	
	protected override void OnDragMoved ()
	{
		if ( useRotationAction ) {
			
			// Spin rate is the horizontal movement since the last flip divided by frame time,
			// clamped to ±MAX_ANGLE. The axe rotates, and lastX moves, only when the unclamped
			// rate passes MIN_VELOCITY_TO_FLIP.
			float angleVelocity = ( lastX - transform.position.x ) / Time.deltaTime;
			velocity = angleVelocity;
			if ( velocity > MAX_ANGLE ) {
				velocity = MAX_ANGLE;
			}
			else if ( velocity < -MAX_ANGLE ) {
				velocity = -MAX_ANGLE;
			}
			
			if ( Mathf.Abs ( angleVelocity ) > MIN_VELOCITY_TO_FLIP ) {
				lastX = transform.position.x;
				transform.Rotate ( new Vector3( 0, 0, 1 ), velocity );
			}
		}
		lastPos = transform.position;
	}
	
	protected override void OnDragEnd ()
	{
		GHTool.PlaySound ( axeThrowSounds, transform.position );
		// Set velocity to zero then apply force
		rigidbody.velocity = Vector3.zero;
		// Velocity is zeroed first so drag motion does not add to the throw. The force points from
		// the axe to the boss body as they stand at release.
		rigidbody.AddForce((bossTran.position - axeTran.position).normalized * deltaHomingForce, ForceMode.Force );	// Add force towards boss
		rigidbody.AddTorque ( Vector3.forward * 1500);	// Add normal torque
		IsBeingDragged = false;
		// Keeps the axe in the play plane, turning only about z.
		rigidbody.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;
		turnPSOff();
	}

	protected override void OnCollisionEnter ( Collision iCollision )
	{
		// Ignored while hasCollidedBoss is set. Speed is compared squared against
		// hitBossVelocitySquare.
		if ( !hasCollidedBoss ) {

			bool hitBlade = false;

			float mag = iCollision.relativeVelocity.sqrMagnitude;
			if ( mag >= hitBossVelocitySquare ) {

				foreach ( ContactPoint contact in iCollision.contacts ) {
					if ( contact.thisCollider.name == "Blade") {
						hitBlade = true;
					}
				}

				if ( iCollision.gameObject.tag == GHConst.TAG_BODY_PART ) {
					//Stab a joint
					if(canStab && hitBlade)
					{
						// Pins only when a contact used the collider named Blade. The joint breaks
						// above a force of 100 and is removed after 5 s if still there.
						FixedJoint joint = gameObject.AddComponent<FixedJoint>();
						joint.breakForce = 100f;
						joint.connectedBody = iCollision.rigidbody;
						canStab = false;
						StartCoroutine(RemoveJointSoon(joint));
						StartCoroutine(CanStabAgainSoon());
					}
					hasCollidedBoss = true;
					// Stopping by name before starting restarts the cooldown instead of running
					// two copies.
					StopCoroutine( "RunHitCoolDownTimer" );
					StartCoroutine( "RunHitCoolDownTimer" );
					GHTool.PlaySound ( axehitSounds, transform.position);
					
					PlayScene.instance.mainCameraScript.shakeCamera(0.115f, 0.015f);
					if ( GameModel.IsRatedR() && !PlayScene.instance.GetBoss().IsBossDead() ) {
						PlayScene.instance.mainCameraScript.AddScreenBlood ();
					}
					
					bool canHit = true;
					
					Vector3 collidePoint = Vector3.zero;
					// Any contact on a NoCut collider cancels damage, even if other contacts hit.
					foreach ( ContactPoint contact in iCollision.contacts ) {
						if ( contact.thisCollider.name == "NoCut" ) {
							canHit = false;
						} else {
							collidePoint = contact.point;
						}
					}
					
					if ( canHit ) {
						
						// Call hit back
						SendBossMeleeDamage ( iCollision, dragScript.isBeingDragged );

						GHTool.PlaySound(axehitSounds, transform.position);
						DoExplosion ( explosionPSOnBossPrefab[weaponLevelInInt], explosionForce, explosionTorque, explosionRadius,  explosionUpwardMult, iCollision.transform.position );
						
						//Blood events
						hitCount++;
						
						// Roll from 0 to 99. The first hit bleeds below 10 (10%), the second below
						// 30 (30%), and the third always bleeds, then the count resets.
						int newRandom = (int)(Random.value*100f);
						if(hitCount == 3)
						{
							AddBlood();
							hitCount = 0;
						}
						
						else
						{
							if(hitCount==2)
							{
								if(newRandom<30)
								AddBlood();
							}
							else if(hitCount==1)
							{
								if(newRandom<10)
								AddBlood();
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Finds or creates the child named Blood. A new one starts at stage 0 just in front (local z
	/// -0.01); an existing one advances a stage. The sprite changes only when the lookup gives a
	/// nonzero id, and the auto-destroy timer restarts on every call.
	/// </summary>
	protected override void AddBlood ()
	{
		Transform bloodTransform = gameObject.transform.FindChild("Blood");
		print (  "transform blood: " + bloodTransform );
		GameObject bloodStuff;
		if ( bloodTransform == null )
		{
			//if there's no blood yet, just add lv1 blood
			bloodStuff = Instantiate(bloodPrefab) as GameObject;
			bloodStuff.name = "Blood";
			bloodStuff.transform.parent = gameObject.transform;
			bloodStuff.transform.localPosition = Vector3.back*0.01f;
			bloodStuff.transform.localRotation = Quaternion.identity;
			bloodStuff.transform.localScale = new Vector3(1,1,1);
			VikingbloodLevel = 0;
		}
		else
		{
			bloodStuff=bloodTransform.gameObject;
			VikingbloodLevel++;
		}
		tk2dSprite blood = bloodStuff.GetComponent<tk2dSprite>();
		int newBloodID = 0;
		if(VikingbloodLevel >= 3){
			newBloodID = blood.GetSpriteIdByName(bloodStringName+"3");
		}else if(VikingbloodLevel==2)
			newBloodID = blood.GetSpriteIdByName(bloodStringName+"2");
		else if(VikingbloodLevel <= 1)
			newBloodID = blood.GetSpriteIdByName(bloodStringName+"1");
		if(newBloodID != 0)
		{
			blood.spriteId = newBloodID;

		}
		AutoDestroyObject ad = bloodStuff.GetComponent<AutoDestroyObject>();
		ad.ResetDestroyTimer ();
		
	}

	private void bossDeathHandler ( bool iIsDramaticKill, BossID iBossID, WeaponID iWeaponID, BodyPart iBodyPart ) {
		if ( GameModel.IsRatedR() && weaponID == iWeaponID ) {
			
			PlayScene.instance.GetBoss().SeverBossLimb( BodyPartType.Head, true );
		}
	}
	
	private void OnDestroy () {
		BossScript.bossDeathDelegate -= bossDeathHandler;
	}
	
	/// <summary>
	/// The null check covers a joint already broken and destroyed by physics within the 5 s.
	/// </summary>
	private IEnumerator RemoveJointSoon(FixedJoint iJoint)
	{
		yield return new WaitForSeconds( 5 );
		if(iJoint != null)
		{
			Destroy(iJoint);
		}
	}
	
	private IEnumerator CanStabAgainSoon()
	{
		yield return new WaitForSeconds( 1 );
		canStab = true;
	}
}
