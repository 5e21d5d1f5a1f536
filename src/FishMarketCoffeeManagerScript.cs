/*
 * A coffee stand that, when swiped, throws a coffee cup at the boss body's depth in the swipe
 * direction, then hides itself off screen with its collider off. Once cooldown seconds have
 * passed, Update puts it back at its starting position and re-enables the collider.
 */
using UnityEngine;

public class FishMarketCoffeeManagerScript : StageObjectScript 
{
	public GameObject coffeeCup;
	public float cooldown = 10;
	
	protected bool used = false;
	protected float timer = 0;
	
	protected Vector3 orgPos;
	
	override protected void Start()
	{
		base.Start();
		// Saved once so that Update can return the stand here after each throw.
		orgPos = transform.position;
	}
	
	override protected void Update()
	{
		base.Update();
		
		if(timer>0)
		{
			timer -= Time.deltaTime;	
		}
		if(used && timer <= 0)
		{
			transform.position = orgPos;
			used = false;
			collider.enabled = true;
		}
	}
	
	override protected void SwipeAction(Vector2 iSwipeNormalizedDirection, float iSwipeForce)
	{
		if(!used && coffeeCup != null)
		{
			base.SwipeAction(iSwipeNormalizedDirection, iSwipeForce);
			
			collider.enabled = false;
			GameObject thrownCup = (GameObject)Instantiate(coffeeCup, new Vector3(transform.position.x, transform.position.y, PlayScene.instance.GetBossBodyTransform().position.z), Quaternion.identity);
			if(thrownCup != null)
			{
				// A velocity change of 5 times the normalized swipe direction, with no z
				// component.
				thrownCup.rigidbody.AddForce(iSwipeNormalizedDirection.x*5, iSwipeNormalizedDirection.y*5,0.0f, ForceMode.VelocityChange);
				thrownCup.AddComponent<destroyThisTimed>().destroyTime = 5;
			}
			transform.position = GHConst.POS_OFF_SCREEN;
			used = true;
			
			timer = cooldown;
		}
	}
}
