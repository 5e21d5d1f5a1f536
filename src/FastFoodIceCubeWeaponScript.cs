/*
 * An ice cube weapon whose hit changes once it has touched anything that is not a boss body part.
 * Before that, a body-part contact sends damage and starts a short cooldown that clears
 * hasCollided again. After that, the first body-part hit damages, spins and lifts the boss, may
 * complete objective 15, may queue a delayed downward push, and starts the shrink-and-destroy
 * sequence. Wall contacts play a sound in either phase.
 */
using UnityEngine;
using System.Collections;

public class FastFoodIceCubeWeaponScript : WeaponScript 
{
	/// <summary>
	/// Set by the first contact with a non-body-part object, which switches OnCollisionEnter to its
	/// second branch.
	/// </summary>
	protected bool hasHitFloor = false;
	/// <summary>
	/// Seconds until hasCollided is cleared after a body-part hit made before hasHitFloor is set.
	/// </summary>
	public float hitCoolDown = 0.4f;
	
	public override void DestroyWeapon ()
	{
		// base.DestroyWeapon runs only after 0.1 s plus timeToDestroy, so the particle effect and
		// shrink can play first.
		StartCoroutine(destroyAnim(0.5f));
	}
	
	protected IEnumerator destroyAnim(float timeToDestroy)
	{
		GameObject destroyps = Instantiate(destroyPSPrefab, this.transform.position+Vector3.back*0.02f, Quaternion.identity) as GameObject;
		destroyps.transform.parent = this.transform;
		
		yield return new WaitForSeconds(0.1f);
		
		// Scales toward (0.5, 0, 0) over timeToDestroy; the wait below matches that duration.
		GHTool.ScaleTo(this.gameObject, Vector3.right*0.5f, timeToDestroy);
		yield return new WaitForSeconds(timeToDestroy);
		
		base.DestroyWeapon();
	}
	
	override protected void OnCollisionEnter(Collision iCollision)
	{		
		if(iCollision.gameObject.tag == GHConst.TAG_WALL)
		{
			GHTool.PlaySound(collideWallSounds, this.transform.position);
		}
		if(!hasHitFloor)
		{
			if(iCollision.gameObject.tag != GHConst.TAG_BODY_PART)
			{
				hasHitFloor = true;
			}
			else if(!hasCollided)
			{
				SendBossDamage(iCollision);
				hasCollided = true;
				StartCoroutine(hitCoolDownTimer());
			}
			return;
		}
		
		else if(iCollision.gameObject.tag == GHConst.TAG_BODY_PART && !hasCollided)
		{
			hasCollided = true;
			SendBossDamage(iCollision);
			
			float direction = 1;
			// Torque follows the current spin, so a boss already turning with negative z angular
			// velocity is pushed further the same way.
			if(PlayScene.instance.GetBoss().body.rigidbody.angularVelocity.z < 0)
			{
				direction = -1f; 
			}
			
			PlayScene.instance.GetBoss().body.rigidbody.AddTorque(direction*Vector3.forward*explosionTorque);
			PlayScene.instance.GetBoss().body.rigidbody.AddForce(Vector3.up*explosionForce, ForceMode.Acceleration);
			
			if(GameModel.instance.GetObjectiveInfo(ObjectiveID.Objective15).objectiveState == ObjectiveState.Showing)
			{
	            GameModel.instance.CompleteObjective(ObjectiveID.Objective15);
	        }
			
			// Half the time a second torque and a downward push on the head follow after 0.5 s.
			if(Random.value > 0.5f)
			{
				StartCoroutine(addDownForce());
			}
			
			DestroyWeapon();
		}
	}
	
	protected IEnumerator addDownForce()
	{
		yield return new WaitForSeconds(0.5f);
	
		float direction = 1;
		if(PlayScene.instance.GetBoss().body.rigidbody.angularVelocity.z < 0)
		{
			direction = -1f; 
		}
		PlayScene.instance.GetBoss().body.rigidbody.AddTorque(direction*Vector3.forward*explosionTorque);
		PlayScene.instance.GetBoss().head.rigidbody.AddForce(-1*Vector3.up*explosionForce, ForceMode.Acceleration);
	}
	
	protected IEnumerator hitCoolDownTimer()
	{
		yield return new WaitForSeconds(hitCoolDown);
		hasCollided = false;	
	}
}
