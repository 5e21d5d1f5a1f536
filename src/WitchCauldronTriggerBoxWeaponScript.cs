/*
 * A cauldron trigger that explodes on boss body parts it enters and, while trigger-stay is active,
 * damages the boss once per cooldown. Entry explosions need canAttack, which starts false and,
 * after each hit, turns back on half a second later.
 */
using UnityEngine;
using System.Collections;

public class WitchCauldronTriggerBoxWeaponScript : PassThroughWeaponScript{
	public bool canAttack = false;
	public AudioClip[] WitchSounds;
	public AudioClip Bubbles;
	
	protected override void Start(){
		base.Start();
		GHTool.PlaySound(WitchSounds, transform.position);
		GHTool.PlaySound(Bubbles, transform.position);
	}
	private int HitCount;
	
	public override void OnTriggerEnter(Collider iCollider){ 
		if(iCollider.gameObject.tag == GHConst.TAG_BODY_PART && canAttack){
			canAttack = false;
			StartCoroutine(DelayNextAttack());
			DoExplosion(explosionPSOnBossPrefab[weaponLevelInInt], explosionForce, explosionTorque, explosionRadius, explosionUpwardMult, iCollider.gameObject.transform.position);
			GHTool.PlaySound(collideBossSounds, transform.position);
		}
	}
	protected IEnumerator DelayNextAttack(){
		yield return new WaitForSeconds(.5f);
		canAttack = true;
	}
	
	public override void OnTriggerStay(Collider iCollider){
		if(activateTriggerStay){
			if(iCollider.gameObject.tag == GHConst.TAG_BODY_PART){
				// hasCollidedBoss limits stay hits, and the base-class RunHitCoolDownTimer runs
				// after each one.
				if(!hasCollidedBoss){
					hasCollidedBoss = true;
					SendBossDamage(iCollider);
					StartCoroutine(RunHitCoolDownTimer());
					DoExplosion(explosionPSOnBossPrefab[weaponLevelInInt], explosionForce, explosionTorque, explosionRadius, explosionUpwardMult, iCollider.gameObject.transform.position);
					GHTool.PlaySound(collideBossSounds, transform.position);
					HitCount++;
				}
			}
		}
	}
}
