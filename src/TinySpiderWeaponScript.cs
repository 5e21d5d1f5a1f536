using UnityEngine;
using System.Collections;

/// <summary>
/// Tiny spider weapon script. This class may be a parent or base class for other weapons, feel free to extend it if your weapon
/// is similar to this one. If you derive from this class, be sure to call Start() if you use this classes Start(). Also be sure
/// to call the correct functions which you might override to make the weapons unique. In addition, you should know that there is
/// a parent or grandparent GameObject for a weapon that is the weapon manager. The weapon manager is used to create and destroy the
/// weapon.
/// </summary>
public class TinySpiderWeaponScript : WeaponScript {
	public bool homingEnabled;
	public float homingForce = 100f;					// Force applied to the boss to homing
	public float homingMaximumSpeed = 2.0f;				// The maximum speed of homing
	public float homingRotateSpeed = 500;				// Speed of the rotation when it's homing
	public float stageFloorY;
	public float hitCoolDownTime = 1f;
	public float spiderFloorDistance = -0.3f;
	public Color greenColor = new Color(0.25f,0.75f,0.25f);
	public float attachForce = 10f;
	protected int numBossParts = 6;
	protected bool movingRight = true;
	protected bool attachBossAttack;
	protected bool detached;
	protected BossScript boss;
	public float attachedSpeed = 0.05f;				// The speed for attached spider to move
	public float detachTime = 10.0f;
	public float swarmTime = 3.0f;
	protected float bossPartRadius = 0.038f;
	protected float currentAnimationRate;
	protected Transform bossPart;
	protected BodyPart bossBodyPart;
	protected Vector3 spiderPosition = Vector3.zero;
	protected bool spacePhysics;
	private Vector3 randomPosition = Vector3.zero;
	
	/// <summary>
	/// Homes on a random boss part, clings to it and does damage at set intervals, then lets go
	/// after detachTime and moves away.
	/// </summary>
	protected override void Start() {
		base.Start();
		boss = PlayScene.instance.GetBoss();
		stageFloorY = PlayScene.instance.getStageFloorY();
		rigidbody.rotation = Quaternion.identity;
		
		if(PlayScene.instance.GetCurrentStageID() == StageID.Spaceship) {
			spacePhysics = true;
		}

		// Must run before the first Update reads bossPart; it sets bossPart before it first
		// yields.
		StartCoroutine(ChangeBossPart());
		StartCoroutine(DetachSpiderTimed());
	}
	
	protected override void Update () {
		if(boss == null) {
			boss = PlayScene.instance.GetBoss();
			// The part-picking routine found no boss at Start; it starts now and sets bossPart
			// before it first yields.
			if(boss != null) {
				StartCoroutine(ChangeBossPart());
			}
		}
		
		if(boss == null) {
			return;
		}

		// Homing runs only once the spider is above the floor by more than spiderFloorDistance, or
		// at any height on the spaceship stage.
		float distance = stageFloorY - theTransform.position.y;
		
		if(distance > spiderFloorDistance || spacePhysics){
			homingEnabled = true;
		}
		else {
			homingEnabled = false;
		}
		
		Vector3 bossDistance = bossPart.position - theTransform.position;
		if(homingEnabled && gameObject.rigidbody != null && !attachBossAttack){
			float deltaForce = homingForce * Time.deltaTime;
			Vector3 moveDirection = Vector3.zero;
			
			if(spacePhysics) {
				// After detaching, the direction is reversed so the spider moves away from the
				// boss.
				if(detached) {
					moveDirection = -bossDistance;
				}
				else {
					moveDirection = bossDistance;
				}
				moveDirection.z = 0;
				Debug.Log (moveDirection);
			}
			else {
				if(bossDistance.x > 0 && !detached || bossDistance.x < 0 && detached) {
					movingRight = true;
				}
				else {
					movingRight = false;
				}
				
				if(movingRight) {
					moveDirection = new Vector3(1, 0, 0);
				}
				else {
					moveDirection = new Vector3(-1, 0, 0);
				}
			}
			
			// deltaForce already includes Time.deltaTime, and Acceleration mode ignores mass.
			gameObject.rigidbody.AddForce(moveDirection.normalized * deltaForce, ForceMode.Acceleration);

			// The speed limit covers homing only; while attached the body is kinematic.
			if(gameObject.rigidbody.velocity.magnitude > homingMaximumSpeed) {
				gameObject.rigidbody.velocity = gameObject.rigidbody.velocity.normalized * homingMaximumSpeed;
			}
		}
		
		if(gameObject.rigidbody != null && attachBossAttack) {
			DoAttachedDamage();
			
			MoveSpider();
			
			// Lets go once the spider is 1 unit or more from its target part, e.g. after the part
			// changes to a distant limb.
			if(bossDistance.sqrMagnitude >= 1f) {
				DetachSpider();
			}
		}
	}
	
	
	protected virtual void DetachSpider() {
		attachBossAttack = false;
		rigidbody.isKinematic = false;
		Collider spiderCollider = gameObject.GetComponent<Collider>();
		
		if(spiderCollider != null) {
			spiderCollider.isTrigger = false;
		}
		
		transform.parent = null;
		detached = true;
		// Layer 18 is set on detach, which changes which objects the spider collides with.
		gameObject.layer = 18;
		rigidbody.rotation = Quaternion.identity;
	}
	
	protected virtual IEnumerator DetachSpiderTimed() {
		yield return new WaitForSeconds(detachTime);
		DetachSpider();
	}
	
	protected virtual void AttachSpider() {
		Collider spiderCollider = gameObject.GetComponent<Collider>();

		if(spiderCollider != null) {
			spiderCollider.isTrigger = true;
		}

		attachBossAttack = true;
		// Kinematic and a trigger collider while attached, so it rides on the part and does not
		// push it.
		rigidbody.isKinematic = true;
		transform.parent = bossPart.transform;
	}
	
	protected override void OnCollisionEnter (Collision iCollision) {
		// A detached spider never attaches again.
		if(iCollision.gameObject.tag == GHConst.TAG_BODY_PART && detached == false) {
			AttachSpider();
		}
		
		if(!hasCollided && iCollision.gameObject.tag == GHConst.TAG_BODY_PART) {
			
			StartCoroutine(HitCoolDownTimer());
			
			GameObject explosionGO = GetExplosionPrefabOnBoss();
			
			GHTool.PlaySound(collideBossSounds, iCollision.transform.position);
			SendBossDamage(iCollision);
			DoExplosion(explosionGO, explosionForce, explosionTorque, explosionRadius, explosionUpwardMult, theTransform.position);
			hasCollided = true;
			if(boss.IsBossDead() == false) {
				PlayScene.instance.GetBoss().changeBossColourTowards(greenColor, 0.01f);
			}
		}
	}

	protected virtual void DoAttachedDamage() {
		// hasCollided is shared with collision hits, so both kinds of damage use the same
		// hitCoolDownTime cooldown.
		if(!hasCollided && attachBossAttack) {
			StartCoroutine(HitCoolDownTimer());
			GameObject explosionGO = GetExplosionPrefabOnBoss();
			GHTool.PlaySound(collideBossSounds, theTransform.position);
			if(bossBodyPart != null) {
				SendBossDamage(bossBodyPart);
			}
			DoExplosion(explosionGO, explosionForce, explosionTorque, explosionRadius, explosionUpwardMult, theTransform.position);
			hasCollided = true;
			if(boss.IsBossDead() == false) {
				PlayScene.instance.GetBoss().changeBossColourTowards(greenColor, 0.01f);
			}
		}
	}

	protected IEnumerator HitCoolDownTimer() {
		yield return new WaitForSeconds(hitCoolDownTime);
		hasCollided = false;
		
	}

	protected virtual void MoveSpider() {
		if(bossPart != null) {
			if(bossPart != theTransform.parent) {
				theTransform.parent = bossPart;
			}
			
			spiderPosition = theTransform.localPosition;
			// A new target is picked once the spider is near the current one, i.e. squared
			// distance under radius/100, somewhere within the part's radius.
			if(Mathf.Abs ((spiderPosition - randomPosition).sqrMagnitude) < bossPartRadius / 100) {
				randomPosition = Random.insideUnitCircle * bossPartRadius;
			}
			// z is set every time because insideUnitCircle leaves it at zero.
			randomPosition.z = -0.54f;
			
			spiderPosition = Vector3.Slerp(spiderPosition, randomPosition, Time.deltaTime * attachedSpeed);
			theTransform.localPosition = spiderPosition;
		}
	}

	protected IEnumerator ChangeBossPart() {
		BossScript boss = PlayScene.instance.GetBoss();
		if(boss != null) {
			for(;;) {
				
				float randomBossPart = Random.value;
				
				// Odds: head 40%, body 20%, and 10% for each hand and foot.
				if(randomBossPart < 0.4f) {
					bossPart = boss.head.transform;
				}
				else if(randomBossPart < 0.6f) {
					bossPart = boss.body.transform;
				}
				else if(randomBossPart < 0.7f) {
					bossPart = boss.leftHand.transform;
				}
				else if(randomBossPart < 0.8f) {
					bossPart = boss.rightHand.transform;
				}
				else if(randomBossPart < 0.9f) {
					bossPart = boss.leftFoot.transform;
				}
				else {
					bossPart = boss.rightFoot.transform;
				}

				if(bossPart != null) {
					// The head uses a sphere collider and every other part a capsule; a missing
					// collider keeps the old radius.
					if(randomBossPart < 0.4f) {
						SphereCollider bossPartCollider = bossPart.GetComponent<SphereCollider>();
						if(bossPartCollider != null) {
							bossPartRadius = bossPartCollider.radius;
						}
					}
					else {
						CapsuleCollider bossPartCollider = bossPart.GetComponent<CapsuleCollider>();
						if(bossPartCollider != null) {
							bossPartRadius = bossPartCollider.radius;
						}
					}
					bossBodyPart = bossPart.gameObject.GetComponent<BodyPart>();
				}
				
				yield return new WaitForSeconds(swarmTime);
			}
		}
		yield return new WaitForSeconds(swarmTime);
	}
}
