/*
 * Runs a hammer that drops from the stage roof and rests on the floor. Dragging it spins it up,
 * and releasing it at full spin launches it at the boss. The flags firstFall, canSpin, ishoming,
 * triggerOn and spinClockwise carry state between the physics callbacks and the drag callbacks.
 * Timed coroutines flip those flags, unlock rotation, make the body kinematic again, or destroy
 * the weapon once it leaves the stage.
 */
using UnityEngine;
using System.Collections;

public class ThorsHammerWeaponScript : SwordActionMeleeWeaponScript {

	public AudioClip groundContact;
	public GameObject groundDust;
	public float[] triggerDelay;
	public float pickUpSpeed = 2;
	public float maxAngularVelocity = 50;
	public float delaySpinFor = 1;

	public float homingForce = 100f;					// Force applied to the boss to homing
	public float enterForce = 75f;
	public float homingRotateSpeed = 0.1f;				// Speed of the rotation when it's homing

	protected Transform bossTran;
	protected Transform hammerTran;

	protected float newHammerAngVelZ;
	protected Vector3 newHammerAngVel;
	protected bool spinClockwise;

	protected SpringJoint HammerToHand;				// The spring joint from the hammer to player's hand

	protected bool canSpin;
	protected bool ishoming;

	/// <summary>
	/// Stays true from Start until the first contact with a wall-tagged object. While it is set,
	/// collisions cannot count as boss hits and the landing branch runs instead.
	/// </summary>
	protected bool firstFall;

	protected float deltaHomingForce;
	protected float deltaEnterForce;

	/// <summary>
	/// Gates OnTriggerEnter damage. Each hit clears it, and turnOnTrigger sets it again after
	/// triggerDelay[weaponLevelInInt] seconds.
	/// </summary>
	protected bool triggerOn;

	// Use this for initialization
	protected override void Start () {

		base.Start();

		triggerOn = true;

		bossTran = PlayScene.instance.GetBossBodyTransform();
		hammerTran = gameObject.rigidbody.transform;

		newHammerAngVel = hammerTran.rigidbody.angularVelocity;

		newHammerAngVelZ = 0;

		canSpin = false;
		ishoming = false;

		firstFall = true;

		// Multiplying by the mass read here makes homingForce and enterForce act as accelerations
		// for that mass. The mass is changed to 10000 just below and to 15 on landing.
		deltaHomingForce = homingForce * rigidbody.mass;
		deltaEnterForce = enterForce * rigidbody.mass;

		Vector3 newPos = hammerTran.position;
		// Starts the hammer 0.2 below the roof, at rest, turned to z = 180 with rotation frozen
		// for the fall.
		newPos.y = PlayScene.instance.getStageRoofY() - 0.2f;
		hammerTran.position = newPos;
		hammerTran.rigidbody.velocity = Vector3.zero; // Make sure the vel is 0;

		Vector3 targetEulerAngle = hammerTran.rotation.eulerAngles;
		targetEulerAngle.z = 180;

		GHTool.RotateTo(gameObject, targetEulerAngle, 0, null, null);

		rigidbody.freezeRotation = true;

		rigidbody.AddForce (Vector3.down * deltaEnterForce, ForceMode.Force);
		rigidbody.mass = 10000;
	}
	
	protected override void OnCollisionEnter (Collision iCollision) {

		bool hitBoss = false;

		// Every contact cancels any pending kinematic switch. Only a later non-first wall contact
		// starts a new one.
		StopCoroutine("DelaySetToKinamatic");

		// the velocity right after the collision
		float currentSqrSpeed = gameObject.rigidbody.velocity.sqrMagnitude;

		// if collide the boss
		if(!firstFall && !IsBeingDragged && iCollision.gameObject.tag == GHConst.TAG_BODY_PART && currentSqrSpeed >= hitBossVelocitySquare) {
			hitBoss = true;
		}

		// Homing: on collision, set the force towards the boss to 0.
		// Fall from the ceiling: stop after contact with the floor.
		if(ishoming || firstFall) {
			
			base.OnCollisionEnter(iCollision);
			
			// DelaySpin picks spinClockwise again from the angular velocity on the next drag, so
			// this flip holds only until then.
			newHammerAngVelZ = 0;
			rigidbody.angularVelocity = Vector3.zero;

			// Reverse the spinning direction
			if(spinClockwise) spinClockwise = false;
			else spinClockwise = true;
			
			// Stop the continuous sound
			if(GetComponent<AudioRepeatScript>().IsPlaying()) GetComponent<AudioRepeatScript>().StopLoop();
		}

		if(iCollision.gameObject.tag == GHConst.TAG_WALL) {
			if(firstFall) {
				// On landing the body turns kinematic. The constraints hold it on its z plane and
				// leave rotation free only around y.
				rigidbody.isKinematic = true;
				rigidbody.freezeRotation = false;
				rigidbody.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationZ | RigidbodyConstraints.FreezeRotationX;
				firstFall = false;
				
				GHTool.PlaySound(groundContact, hammerTran.position);
				
				Vector3 dustPos = hammerTran.position;
				dustPos.z -= 1;
				
				if(groundDust != null)
					PlayScene.instance.InstantiateManagedGO(groundDust, dustPos, Quaternion.identity);

				rigidbody.mass = 15f;
			}
			else {
				// A later wall contact makes the body kinematic after 1 second, unless it is being
				// dragged at that moment.
				StartCoroutine("DelaySetToKinamatic", 1f);
			}
		}

		// Hit the boss. Throw it away.
		if(hitBoss) {
			// On a boss hit, the pending kinematic switch and the delayed rotation unlock are
			// cancelled and rotation is freed at once. The child box colliders are then removed,
			// and the bounds check 2 seconds later can destroy the weapon.
			StopCoroutine("DelaySetToKinamatic");
			StopCoroutine("DelayFreeRotation");
			rigidbody.freezeRotation = false;
			rigidbody.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationZ | RigidbodyConstraints.FreezeRotationX;

			BoxCollider[] box = GetComponentsInChildren<BoxCollider>();
			foreach(BoxCollider theBox in box) Destroy(theBox);

			StartCoroutine(TestBounds(2f));
		}
	}

	/// <summary>
	/// Deals damage only while the hammer is being dragged, is fast enough and the cooldown flag
	/// allows it. Contacts that are not being dragged go through OnCollisionEnter instead.
	/// </summary>
	protected void OnTriggerEnter (Collider iCollider) {
		
		// the velocity after the collision
		float currentSqrSpeed = gameObject.rigidbody.velocity.sqrMagnitude;
		
		// if collide the boss
		if(triggerOn && IsBeingDragged && iCollider.gameObject.tag == GHConst.TAG_BODY_PART && currentSqrSpeed >= hitBossVelocitySquare) {

			GameObject explosionPref = null;

			triggerOn = false;
			StartCoroutine(turnOnTrigger());

			// Uses the rated-R explosion for the current level when one is set, otherwise the
			// normal one. The chosen prefab may still be null, which skips the spawn.
			if(GameModel.IsRatedR() && explosionPSRROnBossPrefab[weaponLevelInInt] != null)
			{
				explosionPref = explosionPSRROnBossPrefab[weaponLevelInInt];
			}
			else {
				explosionPref = explosionPSOnBossPrefab[weaponLevelInInt];
			}
			
			Vector3 expPos = theTransform.position;
			expPos.z--;
			
			if(explosionPref != null) PlayScene.instance.InstantiateManagedGO(explosionPref, expPos, Quaternion.identity);
			
			GHTool.PlaySound(explosionSounds, theTransform.position);
			
			AddForceAndTorque(explosionForce, explosionTorque, explosionRadius, explosionUpwardMult, theTransform.position);
			SendBossDamage(iCollider);
			
			GHTool.PlaySound(collideBossSounds, transform.position);

			
		}
	}

	protected IEnumerator turnOnTrigger () {
		yield return new WaitForSeconds(triggerDelay[weaponLevelInInt]);
		triggerOn = true;
	}

	/// <summary>
	/// Spin input waits delaySpinFor seconds (DelaySpin sets canSpin). The bounds check runs 1
	/// second after the grab.
	/// </summary>
	protected override void OnDragBegin () {

		rigidbody.isKinematic = false;
		IsBeingDragged = true;

		// Every time when drag begins, set the spinClockwise flag:
		StartCoroutine(DelaySpin(delaySpinFor));

		StartCoroutine(TestBounds(1f));

		PlayScene.instance.whiteLightController.SetPositionBack();
		PlayScene.instance.whiteLightController.SetAlpha(.7f, 1, Color.black);
	}

	protected override void OnDragMoved () {

		// Add torque when dragging
		if(canSpin) {
			// If the velocity is high enough (over 75% of the max), start playing the revving sound
			if(Mathf.Abs(newHammerAngVelZ) > maxAngularVelocity * 3/4 && !GetComponent<AudioRepeatScript>().IsPlaying()) {
				GetComponent<AudioRepeatScript>().StartLoop();
			}

			// Each move event adds pickUpSpeed while |z| is below the cap. With the defaults 2 and
			// 50, the spin climbs 0, 2, ... 48, 50 and then stops.
			if(Mathf.Abs(newHammerAngVelZ) < maxAngularVelocity) {
				if(spinClockwise) newHammerAngVelZ -= pickUpSpeed;
				else newHammerAngVelZ += pickUpSpeed;
			}
			rigidbody.isKinematic = false;
			// Only z is replaced; x and y keep the values captured by DelaySpin.
			newHammerAngVel.z = newHammerAngVelZ;
			hammerTran.rigidbody.angularVelocity = newHammerAngVel;
		}
	}

	protected override void OnDragEnd () {

		IsBeingDragged = false;

		// Stop the revving sound
		GetComponent<AudioRepeatScript>().StopLoop();
		
		// Launches only at full spin. With the defaults this needs |z| > 48, which is reached only
		// at the 50 cap.
		if(Mathf.Abs(newHammerAngVelZ) > maxAngularVelocity - pickUpSpeed) {

			// Clearing the velocity first leaves the homing force alone to set the launch
			// direction.
			rigidbody.velocity = Vector3.zero;

			rigidbody.AddForce((bossTran.position - hammerTran.position).normalized * deltaHomingForce, ForceMode.Force);

			Quaternion towardBossRotation = Quaternion.LookRotation((bossTran.position - hammerTran.position).normalized, new Vector3(0, 0, -1));

			// Clearing the x and y parts leaves only the z and w components, so the turn stays
			// about the z axis.
			towardBossRotation.x = 0;
			towardBossRotation.y = 0;

			// Ensure the hammer doesn't flip down
			GHTool.RotateTo(gameObject, towardBossRotation.eulerAngles, 0,  null, null);
			rigidbody.freezeRotation = true;

			// Rotation stays frozen for 0.5 seconds of flight. DelayFreeRotation then unlocks it
			// and fades the light.
			StartCoroutine("DelayFreeRotation", 0.5f);
			ishoming = true;
		}
		else {
			// A release below full spin only fades the light and does not launch.
			PlayScene.instance.whiteLightController.SetAlpha(0f, 1, Color.black);
		}

		// Resetting here means the next drag must wait for DelaySpin again before spinning.
		canSpin = false;
		newHammerAngVelZ = 0.0f;

		// For the next 1.5 seconds, collisions still take the base handling and the spin reset.
		StartCoroutine("DelayHoming", 1.5f);
		// Check if the hammer is out of the screen:
		StartCoroutine("TestBounds", 3f);
	}

	/// <summary>
	/// A positive z angular velocity selects counterclockwise spin; zero or negative selects
	/// clockwise.
	/// </summary>
	protected IEnumerator DelaySpin (float iInterval) {
		yield return new WaitForSeconds(iInterval);
		if(rigidbody.angularVelocity.z > 0) spinClockwise = false;
		else spinClockwise = true;
		
		newHammerAngVel = hammerTran.rigidbody.angularVelocity;
		
		canSpin = true;
	}

	protected IEnumerator DelayHoming (float iInterval) {
		yield return new WaitForSeconds(iInterval);
		ishoming = false;
	}

	/// <summary>
	/// Skips the switch if the hammer is being dragged again or its rigidbody is gone.
	/// </summary>
	protected IEnumerator DelaySetToKinamatic (float iInterval) {
		yield return new WaitForSeconds(iInterval);
		if(dragScript.isBeingDragged == false && rigidbody != null)
			rigidbody.isKinematic = true;
	}

	/// <summary>
	/// On the Spaceship stage the weapon is destroyed when |x| or |y| exceeds 2. On other stages it
	/// is destroyed when it is more than 0.5 below the floor.
	/// </summary>
	protected IEnumerator TestBounds (float iInterval) {
		yield return new WaitForSeconds(iInterval);
		if(PlayScene.instance.GetCurrentStageID() == StageID.Spaceship) {
			if(Mathf.Abs(hammerTran.position.x) > 2 || Mathf.Abs(hammerTran.position.y) > 2) {
				PlayScene.instance.whiteLightController.SetAlpha(0f, 1, Color.black);
				DestroyWeapon();
			}
		}
		else if(hammerTran.position.y < PlayScene.instance.getStageFloorY() - 0.5f) {
			PlayScene.instance.whiteLightController.SetAlpha(0f, 1, Color.black);
			DestroyWeapon();
		}
	}	
	
	protected IEnumerator DelayFreeRotation (float iInterval) {
		yield return new WaitForSeconds(iInterval);
		rigidbody.freezeRotation = false;
		rigidbody.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationZ | RigidbodyConstraints.FreezeRotationX;
		PlayScene.instance.whiteLightController.SetAlpha(0f, 1, Color.black);
	}
}
