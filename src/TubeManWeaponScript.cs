/*
 * Drives a tube man's two arm rigidbodies in cycles. Every frame both arms get a random upward
 * force, or a force toward the boss head while the attack flag is set. A separate coroutine also
 * kicks each arm up or down every armFlingDelay seconds. Another coroutine keeps the attack flag
 * off for armAttackDelay and on for armAttackTime.
 */
using UnityEngine;
using System.Collections;

public class TubeManWeaponScript : WeaponScript {

	public float armFlingDelay = 0.2f;
	public Vector3 armFlingPower = new Vector3(0, 1, 0);
	public GameObject leftArm;
	public GameObject rightArm;
	public float armUpwardsForce = 30f;
	public float armAttackDelay = 5.0f;
	public float armAttackTime = 2.0f;
	private Rigidbody leftRB;
	private Rigidbody rightRB;
	public AudioClip destroySound;
	private bool attackTowardsBoss = false;
	private BossScript boss;
	
	protected void Start() {
		base.Start();
		transform.rotation = Quaternion.identity;
		
		if(leftArm != null) {
			leftRB = leftArm.GetComponent<Rigidbody>();
		}
		
		if(rightArm != null) {
			rightRB = rightArm.GetComponent<Rigidbody>();
		}
		
		boss = PlayScene.instance.GetBoss();
		
		// Both loops never end; they start even when no boss exists yet.
		StartCoroutine(FlingArmsRandom());
		StartCoroutine(WaitAndAttackTowardsBoss());
	}
	
	protected void Update() {
		if(boss == null) {
			boss = PlayScene.instance.GetBoss();
		}
		
		// No Update forces are applied until a boss can be found, though the fling coroutine keeps
		// running.
		if(boss == null) {
			return;
		}
		
		if(!attackTowardsBoss) {
			// The value is drawn once per frame, so both arms get the same force of 0 to
			// armUpwardsForce.
			Vector3 armForce = new Vector3(0, armUpwardsForce * Random.value, 0);
			if(leftRB != null) {
				leftRB.AddForce(armForce);
			}
			if(rightRB != null) {
				rightRB.AddForce(armForce);
			}
		}
		else {
			// Each arm gets the same force of armUpwardsForce, aimed from the body's position, not
			// from the arm's.
			Vector3 towardsBoss = (PlayScene.instance.GetBoss().headTransform.position - gameObject.transform.position);
			towardsBoss.Normalize();
			towardsBoss *= armUpwardsForce;
			if(leftRB != null) {
				leftRB.AddForce(towardsBoss);
			}
			if(rightRB != null) {
				rightRB.AddForce(towardsBoss);
			}
		}
	}
	
	private IEnumerator FlingArmsRandom() {
		for(;;) {
			yield return new WaitForSeconds(armFlingDelay);
			if(leftRB != null) {
				// The sign is drawn separately for each arm, so the arms can be pushed in opposite
				// directions.
				leftRB.AddForce(armFlingPower * (Random.value > 0.5 ? 1 : -1));
			}
			if(rightRB != null) {
				rightRB.AddForce(armFlingPower * (Random.value > 0.5 ? 1 : -1));
			}
		}
	}
	
	private IEnumerator WaitAndAttackTowardsBoss() {
		for(;;) {
			// With the defaults, each cycle is 5 seconds of random upward forces, then 2 seconds
			// of forces toward the boss.
			yield return new WaitForSeconds(armAttackDelay);
			Debug.Log ("Attacking boss!");
			attackTowardsBoss = true;
			yield return new WaitForSeconds(armAttackTime);
			Debug.Log("Done attacking boss!");
			attackTowardsBoss = false;
		}
	}
}
