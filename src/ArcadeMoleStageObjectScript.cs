/*
 * A mole pops up and hides in a loop run from Update by a countdown timer: each time the timer
 * runs out while canMove is false, a spring tween starts in the current direction. While rising
 * the object is clickable; at max_Y a hold timer is set and the direction flips, and at min_Y a
 * longer delay is set, reps is counted and clicking is turned off. Both timers shrink as reps
 * grows, up to the maxSpeedIncrease cap. setHit, prepareToDestroy and endGame let other code force
 * the mole down or remove it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ArcadeMoleStageObjectScript : StageObjectScript
{
    public GameObject mole;
    public GameObject hammer;
    public float initialDelay;

	protected float delayTime = 5.0f;
	protected float holdTime = 2.0f;
	protected float speed = 2.0f;
	
	protected float max_Y = 0.17f;
	protected float min_Y = -0.2f;
	protected float speedIncrease = 0.2f;
	protected float maxSpeedIncrease = 3.0f;
	
	protected float timer = 0.0f;
	protected bool canMove = false;
	protected float direction = 1.0f;
	protected bool readyToDestroy = false;
	protected Vector3 orgPos;
	
	protected int reps = 0;
	
    protected override void Start()
    {
        base.Start();
        // The stage is parented first, then the object is dropped 0.2 and tweened back up 0.2 over
        // 0.5 s, so it rises into place.
        transform.parent = PlayScene.instance.GetCurrentStage().transform;
        transform.position -= new Vector3(0, 0.2f, 0);
        GHTool.MoveBy(gameObject, new Vector3(0, 0.2f, 0), 0.5f);
		// orgPos is read before the mole is moved down, because moveMole aims its tweens at
		// offsets from this position.
		orgPos = mole.transform.localPosition;
		mole.transform.localPosition = new Vector3(0, min_Y, 0);
		timer = initialDelay;
    }
    
    // Update is called once per frame
    protected override void Update()
    {
        base.Update();
        if (timer > 0.0f)
        {   
            timer -= Time.deltaTime;
        }
        // Setting canMove to true makes this branch run once per countdown, not on every frame
        // after the timer passes zero.
        if (timer <= 0.0f && canMove == false)
        {
            canMove = true;
            StartCoroutine(moveMole());
            // Clicking is enabled only when a rise starts, and never when a descent starts.
            if (direction == 1.0f)
            {
            	gameObject.GetComponent<StageObjectScript>().canClick = true;
            	gameObject.collider.enabled = true;
            }
        }
        if (mole.transform.localPosition.y >= max_Y && canMove && direction == 1)
        {
        	// The divisor is 1 + reps * 0.2, capped at 3. For example, at reps = 5 it is 2, so the
        	// hold of 2 × (0.7 to 1.2) becomes 0.7 to 1.2 s. The cap is reached at reps = 10.
        	timer = (holdTime * UnityEngine.Random.Range(0.7f,1.2f)) / Math.Min((1 + (reps * speedIncrease)), maxSpeedIncrease);
        	
        	canMove = false;
        	direction *= -1;
        }
        // Once readyToDestroy is set, reaching the bottom no longer restarts the delay or flips
        // the direction back up.
        if (mole.transform.localPosition.y <= min_Y && canMove && direction == -1 && readyToDestroy == false)
        {
        	timer = (delayTime * UnityEngine.Random.Range(0.7f,1.2f)) /  Math.Min((1 + (reps * speedIncrease)), maxSpeedIncrease);
        	canMove = false;
        	direction *= -1;
        	reps++;
           	gameObject.GetComponent<StageObjectScript>().canClick = false;
        	gameObject.collider.enabled = false;
        }
    }
    
	protected override void ClickAction(Vector3 iBeganPos, Vector3 iCurrentPos)
	{
		base.ClickAction(iBeganPos, iCurrentPos);
		if(hammer != null)
		{
			// The hammer is spawned 0.01 toward the camera, so it draws over the mole.
			Instantiate(hammer, transform.position + new Vector3(0,0,-0.01f), Quaternion.identity);
		}
		// Clicking is switched off for the rest of this rise, so one rise takes only one hit.
		gameObject.GetComponent<StageObjectScript>().canClick = false;
	}
		
    public virtual void setHit()
    {
    	GHTool.StopAnimation(mole);
    	// canMove stays true, the mole is snapped down and set to go down, so the next Update sees
    	// it at min_Y and runs the hidden branch, also after a hit on the rise.
    	canMove = true;
    	direction = -1;
    	mole.transform.localPosition = new Vector3(0, min_Y, 0);
    }
    
    public virtual void prepareToDestroy()
    {
    	// The running tween is stopped first, so the downward tween started by moveMole does not
    	// fight an upward one.
    	GHTool.StopAnimation(mole);
    	readyToDestroy = true;
    	direction = -1;
    	StartCoroutine(moveMole());
    }
    
    public virtual void endGame()
    {
    	StartCoroutine(destroyMole());
    }
    
    /// <summary>
    /// The mole sinks 0.2, then the whole object sinks 0.2, with a 1 s wait after each 0.5 s tween,
    /// and then the object is destroyed.
    /// </summary>
    private IEnumerator destroyMole()
    {
    	GHTool.MoveBy(mole, new Vector3(0, -0.2f, 0), 0.5f);
    	yield return new WaitForSeconds(1.0f);
        GHTool.MoveBy(gameObject, new Vector3(0, -0.2f, 0), 0.5f);
    	yield return new WaitForSeconds(1.0f);
    	Destroy(gameObject);
    	yield break;
    }
    
    /// <summary>
    /// This only starts a 0.5 s spring tween and yields once. The movement itself is carried out by
    /// GHTool over the following frames, and Update watches localPosition for the end points.
    /// </summary>
    private IEnumerator moveMole()
    {
        if (direction == 1)
        {
        	GHTool.MoveTo(mole, orgPos + new Vector3(0, max_Y, 0), 0.5f, 0, EZAnimation.EASING_TYPE.Spring);
        }
        else
        {
        	GHTool.MoveTo(mole, orgPos + new Vector3(0, min_Y, 0), 0.5f, 0, EZAnimation.EASING_TYPE.Spring);
        }
        yield return null;
    }
}
