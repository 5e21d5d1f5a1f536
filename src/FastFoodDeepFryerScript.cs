/*
 * A deep fryer that cooks the boss once one of its body parts has been dragged inside the trigger
 * for timeToHold seconds. StartBossFryer locks the boss, moves it to bossHoldPosition, shrinks it
 * to 0.8 scale and starts the bubbles. FryBoss tints the boss red and damages it five times over
 * fryBossTime, then plays the beep. EndBossFryer stops the bubbles, adds butt smoke, unlocks the
 * boss, moves it and scales it back, and spins it out. isFrying blocks a new fry until
 * EndBossFryer has run.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FastFoodDeepFryerScript : StageObjectScript
{
	public Transform bossHoldPosition;

    public float timeToHold = 1f;
    public float fryBossTime = 1f;
    public float deepFryerDamage = 15.0f;
    public float coinPerDamage = 3.0f;
    public GameObject bigBubblePS;

    public AudioClip boilingSound;
    public AudioClip beepSound;

	public GameObject bossButtSmokePrefab;

	protected float timerToHold = 0f;
    protected bool isFrying = false;

    protected virtual void OnTriggerStay(Collider iCollider)
    {
        if (iCollider.gameObject.tag == GHConst.TAG_BODY_PART)
        {
            DraggableObject dragScript = iCollider.gameObject.GetComponent<DraggableObject>();
            // Only body parts the player is dragging count, so a boss that just rests in the fryer
            // is not cooked.
            if (dragScript != null && dragScript.isBeingDragged)
            {
            	// Time adds up across trigger-stay calls and resets only on a fry start, on an
            	// exit while dragging, or in EndBossFryer.
            	timerToHold += Time.deltaTime;
            	if(timerToHold >= timeToHold && !isFrying)
            	{
            		timerToHold = 0;
            		StartBossFryer();
            	}

            }

        }
       
    }
    
    protected virtual void OnTriggerExit(Collider iCollider)
    {
        if (iCollider.gameObject.tag == GHConst.TAG_BODY_PART)
        {
            DraggableObject dragScript = iCollider.gameObject.GetComponent<DraggableObject>();
            // Leaving the trigger resets the hold only if the part is still being dragged.
            if (dragScript != null && dragScript.isBeingDragged)
            {
            	timerToHold = 0;
            	print("cancelling boss fry");
            }

        }
    }
    
    protected virtual void StartBossFryer()
    {
    	isFrying = true;
     	PlayScene.instance.GetBoss().LockBoss(true);
    	(PlayScene.instance.GetBoss()).gameObject.transform.position = bossHoldPosition.position;

    	(PlayScene.instance.GetBoss()).transform.localScale = Vector3.one * 0.8f;

    	if(bigBubblePS != null)
    	{
    		bigBubblePS.GetComponent<ParticleEmitter>().emit = true;
    	}

        StartCoroutine(FryBoss(fryBossTime));

     	//Give first card for seeing deep fryer use
		if (GameModel.instance.GetObjectiveInfo(ObjectiveID.Objective13).objectiveState == ObjectiveState.Showing)
		{
     		GameModel.instance.CompleteObjective(ObjectiveID.Objective13);
		}

		
    }

    protected IEnumerator FryBoss(float time)
    {
	   	if (boilingSound != null)
	   	{
	    	GHTool.PlaySound(boilingSound, transform.position);
	   	}
    	PlayScene.instance.GetBoss().changeBossColour(new Color(1, 0.2f, 0.2f, 1), time);
		// With fryBossTime 1, the five attacks of 15 damage each come 0.2 s apart.
		int damageBossIterations = 5;

		for (int i = 0; i < damageBossIterations; i++)
		{
			PlayScene.instance.GetBoss().AttackBoss(deepFryerDamage, coinPerDamage, WoundID.None, WeaponID.StageWeapon, PlayScene.instance.GetBoss().head);
			yield return new WaitForSeconds(time / damageBossIterations);
		}
		if (beepSound != null)
		{
			GHTool.PlaySound(beepSound, transform.position);
			// The boss is released only after the beep clip has finished.
			yield return new WaitForSeconds(beepSound.length);
		}
    	EndBossFryer();
    }

    protected virtual void EndBossFryer()
    {
    	if(bigBubblePS != null)
    	{
    		bigBubblePS.GetComponent<ParticleEmitter>().emit = false;
    	}

    	timerToHold = 0;

    	if(bossButtSmokePrefab != null)
    	{
    		// The smoke is placed 0.01 along +z from the body, and it is parented so it follows
    		// the body.
    		GameObject smokeGO = Instantiate(bossButtSmokePrefab, PlayScene.instance.GetBoss().body.transform.position + Vector3.forward * 0.01f, Quaternion.identity) as GameObject;
			smokeGO.transform.parent = PlayScene.instance.GetBoss().body.transform;
    	}
     	PlayScene.instance.GetBoss().UnlockBoss();
    	// isFrying is cleared here, so a new fry can start while the spin-out is still running.
    	isFrying = false;
     	GHTool.MoveTo((PlayScene.instance.GetBoss()).gameObject, Vector3.forward * -0.5f, 0.1f);
    	GHTool.ScaleTo((PlayScene.instance.GetBoss()).gameObject, Vector3.one, 0.4f);
     	StartCoroutine(addSpinToBoss(5));
    }

    protected IEnumerator addSpinToBoss(int iterations)
    {
    	// Each push is rotated 155° more than the one before it: 0°, 155°, 310° and so on. Every
    	// push also adds torque, and the pushes are 0.4 s apart.
    	float angle = 155;
  		for (int i = 0; i < iterations; i++)
		{
			PlayScene.instance.GetBoss().body.gameObject.rigidbody.AddTorque(Vector3.forward * 1000);
			Quaternion rotation = Quaternion.AngleAxis(angle * i, Vector3.forward);
			PlayScene.instance.GetBoss().body.gameObject.rigidbody.AddForce(rotation * (Vector3.up * 2000), ForceMode.Acceleration);
			yield return new WaitForSeconds(0.4f);
		}
    }

}
