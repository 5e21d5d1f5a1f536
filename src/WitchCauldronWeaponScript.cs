/*
 * A cauldron weapon that traps the boss when its collider named "Tip" touches it. A head hit
 * shrinks the head and flips it above the cauldron. Any other body part squashes the body and
 * hides the limbs. In both cases a FixedJoint joins the boss head's rigidbody to the cauldron. One
 * second later the joint gets a break force and the trap is marked active, after which Update
 * restores the boss once the joint is gone or the boss dies.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WitchCauldronWeaponScript : WeaponScript {
	protected BossScript bossScript;
	public AudioClip[] WitchSounds;
	
	protected FixedJoint cauldronBossJoint;
	public float AddYToHead = 0.1f;
	
	protected float ZoffSet;
	protected bool isBossInCauldron;

	protected override void Start () {
		base.Start();
		isBossInCauldron = false;
		bossScript = PlayScene.instance.GetCurrentBoss();
		BossHandler.spawnBossDelegate += SpawnBossHandler;
	}
	
	// Update is called once per frame
	protected override void Update () {
		base.Update();
		if (isBossInCauldron) {
			// Unity removes a FixedJoint whose break force is exceeded, so a null joint means the
			// boss has broken free.
			if (cauldronBossJoint == null) {
				SetBossToNormal();
				isBossInCauldron = false;
				bossScript.SetCollidersTrigger(false);
				
			}
			if (PlayScene.instance.GetBoss().IsBossDead() || PlayScene.instance.GetBoss().isFruitNinjaKill) {
				if (cauldronBossJoint != null) {
					// A break force of 0 lets any force break the joint, releasing the dead boss.
					cauldronBossJoint.breakForce = 0;
					SetBossToNormal();
					PlayScene.instance.GetBoss().PlayTwitchingAction();
					
				}
			}
		}
	}
	
	protected override void OnCollisionEnter(Collision iCollision) {
		
		base.OnCollisionEnter(iCollision);

		bool hasCollidedTip = false;
		foreach(ContactPoint contact in iCollision.contacts) {
			// Only contacts of this weapon's collider named "Tip" with a boss part can trap the boss.
			if(contact.thisCollider.name == "Tip") {
				hasCollidedTip = true;
			}
		}
		
		if(hasCollidedTip && !PlayScene.instance.GetBoss().IsBossDead() ) {
			// Only one joint exists at a time; further tip hits are ignored while the boss is
			// attached.
			if (cauldronBossJoint == null) {
				if(iCollision.gameObject.name == "head"){
					AttachBossToCauldron();
					GHTool.PlaySound(collideBossSounds, transform.position);
				}else if(iCollision.gameObject.tag == GHConst.TAG_BODY_PART){
					AttachToCauldronTorso();
				}
				
			}
		}
	}
	
	protected void AttachToCauldronTorso(){
		bossScript.body.transform.localScale = new Vector3(.8f, .4f, .2f);
		// A scale of zero hides the limbs without removing them.
		bossScript.leftHand.transform.localScale = new Vector3(0, 0, 0);
		bossScript.rightHand.transform.localScale = new Vector3(0, 0, 0);
		bossScript.leftFoot.transform.localScale = new Vector3(0, 0, 0);
		bossScript.rightFoot.transform.localScale = new Vector3(0, 0, 0);
		bossScript.head.collider.isTrigger = true;
		
		cauldronBossJoint = gameObject.AddComponent<FixedJoint>();
		// Even the torso path joins the head's rigidbody.
		cauldronBossJoint.connectedBody = bossScript.head.rigidbody;
		
		PlayScene.instance.GetBoss().PlayTwitchingAction();
		PlayScene.instance.GetBoss().changeBossColour(Color.red, 4f);
		
		StartCoroutine(DelayDestroyJointTorsoe(1));
	}
	
	protected void AttachBossToCauldron() {
		bossScript.head.transform.localScale = new Vector3(.7f, .8f, .9f);

		//Let's move the head to default position
		Vector3 v = bossScript.head.transform.position;
		// Places the head 2 × AddYToHead above the cauldron's centre while keeping its own depth;
		// an AddYToHead of 0.1 gives 0.2 units.
		bossScript.head.transform.position = new Vector3(theTransform.position.x, theTransform.position.y + 2*AddYToHead, v.z);
		
		Quaternion	q = Quaternion.identity;
		// A 180-degree turn about z puts the head upside down.
		q.eulerAngles = new Vector3(0, 0, 180);
		bossScript.head.transform.rotation = q;
		bossScript.head.collider.isTrigger = true;
		
		
		cauldronBossJoint = gameObject.AddComponent<FixedJoint>();
		cauldronBossJoint.connectedBody = bossScript.head.rigidbody;
		
		PlayScene.instance.GetBoss().PlayOuchAction();
		PlayScene.instance.GetBoss().changeBossColour(Color.red, 4f);
		
		StartCoroutine(DelayDestroyJointHead(1));
	}
	
	protected IEnumerator DelayDestroyJointTorsoe(float iInterval) {
		yield return new WaitForSeconds(iInterval);
		// This sets how much force tears the boss free; the head joint, at 10, gives way more
		// easily than this torso joint at 20.
		cauldronBossJoint.breakForce = 20;
		if(cauldronBossJoint != null){
			isBossInCauldron = true;
		}
	}
	
	protected IEnumerator DelayDestroyJointHead(float iInterval) {
		yield return new WaitForSeconds(iInterval);
		cauldronBossJoint.breakForce = 10;
		if(cauldronBossJoint != null){
			isBossInCauldron = true;
		}
	}
	
	private void SpawnBossHandler(BossID iBossID) {
		// Keeps bossScript pointing at the boss that just spawned.
		bossScript = PlayScene.instance.GetCurrentBoss();
	}
	
	private void OnDestroy() {
		BossHandler.spawnBossDelegate -= SpawnBossHandler;
	}
	
	protected void SetBossToNormal(){
		bossScript.head.transform.localScale = new Vector3(1, 1, 1);
		bossScript.body.transform.localScale = new Vector3(1, 1, 1);
		bossScript.leftFoot.transform.localScale = new Vector3(1, 1, 1);
		bossScript.rightFoot.transform.localScale = new Vector3(1, 1, 1);
		bossScript.leftHand.transform.localScale = new Vector3(1, 1, 1);
		bossScript.rightHand.transform.localScale = new Vector3(1, 1, 1);
		bossScript.SetCollidersTrigger(false);
		PlayScene.instance.GetBoss().changeBossColour(Color.white, 4f);
	}
	
	/// <summary>
	/// Restores the boss before the base class destroys the weapon.
	/// </summary>
	public override void DestroyWeapon() {
		bossScript.SetCollidersTrigger(false);
		SetBossToNormal();
		base.DestroyWeapon();
	}
}
