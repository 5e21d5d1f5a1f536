/*
 * A pinball flipper that is fired by a click or through buttonClick. Each flip shows the raised
 * sprite and searches a 0.5 radius sphere at hitBox. It gives every rigidbody in the sphere an
 * upward push, and if any collider is a boss body part, it scores 2, hurts the boss and may launch
 * the boss into the hoop. The flipped flag blocks a new flip until both 0.2 s waits have passed.
 * makeBossGoInBasket parents the limbs to the head and flies the head to the hoop while it spins.
 * It then restores the limbs and awards the hoop, the objective, the coins and the score.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ArcadePinballStageObjectScript : StageObjectScript
{
    public GameObject flipperUp;
    public GameObject flipperDown;
    
    public Transform hitBox;
    public GameObject hitPS;
    public GameObject hoopObj;
	
	public float chanceToAttachHoop = 0.05f;
	
	public AudioClip flipperSound;
    public AudioClip scoreSound;
	public AudioClip flyawaySound;
	
	protected bool flipped = false;
	protected float flytime = 1.0f;
	protected float maxSpins = 5.0f;
	protected int timesFlipped = 0;
    
    protected override void Start()
	{
		base.Start();
		if (hitBox != null)
		{
			// The hit box is moved to z = -0.5, and x and y are kept.
			hitBox.position = new Vector3(hitBox.position.x, hitBox.position.y, -0.5f);
		}
	}
 	
	protected override void ClickAction(Vector3 iBeganPos, Vector3 iCurrentPos)
	{
		base.ClickAction(iBeganPos, iCurrentPos);
        if (!flipped && flipperUp != null && flipperDown != null)
        {
        	// flipped is set before the coroutine starts, so repeated clicks during the 0.4 s
        	// animation are ignored.
        	flipped = true;
    		StartCoroutine(flip());
        }
        
	}
	
    private IEnumerator flip()
    {
        if (flipperSound != null)
        {
        	GHTool.PlaySound(flipperSound, transform.position);
        }
        if (flipperUp == null || flipperDown == null || hitBox == null)
        {
        	yield break;
        }
    	
    	flipperUp.GetComponent<tk2dSprite> ().color = new Color(1, 1, 1, 1);
    	flipperDown.GetComponent<tk2dSprite> ().color = new Color(0, 0, 0, 0);
    	bool playHurtAction = false;
        // The 0.5 radius sphere at hitBox decides what the flipper strikes.
        Collider[] colliders  = Physics.OverlapSphere(hitBox.position, 0.5f);
    	for (int i = 0; i < colliders.Length; i++)
    	{
    		GameObject tempGO = colliders[i].gameObject;
	 
	      	// However many body parts are inside, they count as a single hit for the flip.
	      	if(tempGO.tag == GHConst.TAG_BODY_PART)
	      	{
	     		playHurtAction = true;
	      	}
	      
	      	Rigidbody tempRigidBody = tempGO.rigidbody;
	      	if (tempRigidBody != null)
	      	{
	       		// These are integer arguments, so the sideways value is a whole number from -50 to
	       		// 49, paired with a fixed 400 upward acceleration.
	       		tempRigidBody.AddForce(UnityEngine.Random.Range(-50, 50), 400, 0, ForceMode.Acceleration);
	      	}
		}
	
      	if(playHurtAction)
      	{
      	    timesFlipped += 1;
      		if (PlayScene.instance.GetCurrentStage().gameObject.GetComponent<ArcadeStageScript>() != null)
			{
				PlayScene.instance.GetCurrentStage().gameObject.GetComponent<ArcadeStageScript>().arcadeUpdateScore (2);
			}
      		PlayScene.instance.GetBoss().AttackBoss(10, 3, WoundID.Bruise, WeaponID.None, null);
      		if(hitPS != null)
      		{
		  	    PlayScene.instance.InstantiateManagedGO(hitPS, PlayScene.instance.GetBossBodyTransform().position, Quaternion.identity);
      		}
		  	
		  	// With chanceToAttachHoop at 0.05, about 5% of hits launch the boss. Otherwise the
		  	// launch is forced from the 10th counted hit on, because timesFlipped is reset only
		  	// after a basket.
		  	if (chanceToAttachHoop > UnityEngine.Random.Range(0,0.999f) || timesFlipped >= 10)
		  	{
                StartCoroutine(makeBossGoInBasket());
		  	}
		}
      	
    	yield return new WaitForSeconds(0.2f);
    	flipperUp.GetComponent<tk2dSprite> ().color = new Color(0, 0, 0, 0);
    	flipperDown.GetComponent<tk2dSprite> ().color = new Color(1, 1, 1, 1);
    	yield return new WaitForSeconds(0.2f);

    	flipped = false;
    }
    
    public void buttonClick(Vector3 iBeganPos, Vector3 iCurrentPos)
    {
    	ClickAction(iBeganPos, iCurrentPos);
    }
    
    protected IEnumerator makeBossGoInBasket()
    {
		BossScript bossScript = PlayScene.instance.GetBoss();
		if(bossScript != null)
		{
	  	// Parenting the limbs to the head lets one tween on the head carry the whole body.
	  	bossScript.body.transform.parent = bossScript.head.transform;
	  	bossScript.leftFoot.transform.parent = bossScript.head.transform;
	  	bossScript.rightFoot.transform.parent = bossScript.head.transform;
	  	bossScript.leftHand.transform.parent = bossScript.head.transform;
	  	bossScript.rightHand.transform.parent = bossScript.head.transform;

        // All parts become triggers during the flight, so they pass through stage colliders.
        bossScript.head.collider.isTrigger = true;
        bossScript.body.collider.isTrigger = true;
        bossScript.leftFoot.collider.isTrigger = true;
        bossScript.rightFoot.collider.isTrigger = true;
        bossScript.leftHand.collider.isTrigger = true;
        bossScript.rightHand.collider.isTrigger = true;

        if (flyawaySound != null)
        {
        	GHTool.PlaySound(flyawaySound, bossScript.head.transform.position);
        }

	  	// The first leg covers half the horizontal distance to the hoop and rises 4 units over
	  	// flytime.
	  	GHTool.MoveBy(bossScript.head.gameObject, 
	  	              new Vector3((hoopObj.transform.position.x -
	  	              			  bossScript.head.transform.position.x)/2, 
	  	              			  4, 
	  	              			  0), flytime);
	  	// With flytime 1 and maxSpins 5, the head turns 270° five times, with 0.2 s for each turn,
	  	// which lasts about as long as the first leg.
	  	for (int i = 0; i < maxSpins; i++)
	  	{
	  		GHTool.RotateBy(bossScript.head.gameObject, new Vector3(0,0,270), flytime/maxSpins);
	   		yield return new WaitForSeconds(flytime/maxSpins);
	  	}
	  	// The second leg lands on the hoop's x and y and keeps the head's own local z.
	  	GHTool.MoveTo(bossScript.head.gameObject, 
	  	              new Vector3(hoopObj.transform.position.x, hoopObj.transform.position.y, bossScript.head.transform.localPosition.z),
	  	              flytime);
	  	yield return new WaitForSeconds(flytime);
	  	// The limbs go back under the boss root, and the colliders go back to solid, before the
	  	// hoop attaches the boss.
	  	bossScript.body.transform.parent = bossScript.transform;
	  	bossScript.leftFoot.transform.parent = bossScript.transform;
	  	bossScript.rightFoot.transform.parent = bossScript.transform;
	  	bossScript.leftHand.transform.parent = bossScript.transform;
	  	bossScript.rightHand.transform.parent = bossScript.transform;

        bossScript.head.collider.isTrigger = false;
        bossScript.body.collider.isTrigger = false;
        bossScript.leftFoot.collider.isTrigger = false;
        bossScript.rightFoot.collider.isTrigger = false;
        bossScript.leftHand.collider.isTrigger = false;
        bossScript.rightHand.collider.isTrigger = false;


        if (scoreSound != null)
        {
        	GHTool.PlaySound(scoreSound, transform.position);
        }

		if (hoopObj != null && hoopObj.GetComponent<ArcadeHoopStageObjectScript>() != null)
		{
	        hoopObj.GetComponent<ArcadeHoopStageObjectScript>().AttachBossToHoop();
            if (GameModel.instance.GetObjectiveInfo(ObjectiveID.Objective38).objectiveState == ObjectiveState.Showing)
            {
                GameModel.instance.CompleteObjective(ObjectiveID.Objective38);
            }
		}
		
		GameModel.instance.AddCoins(10.0f);
		
		if (PlayScene.instance.GetCurrentStage().gameObject.GetComponent<ArcadeStageScript>() != null)
		{
			PlayScene.instance.GetCurrentStage().gameObject.GetComponent<ArcadeStageScript>().arcadeUpdateScore (10);
		}
		
		// The counter is cleared only here, so the count of hits toward the forced launch carries
		// on until a basket is made.
		timesFlipped = 0;
        }
        yield return null;
    }
    
}
