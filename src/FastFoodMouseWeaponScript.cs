/*
 * A mouse weapon that runs back and forth between its spawn point and endPosition, hopping when it
 * passes the boss. Start fixes both ends at z -0.54, using a fixed end on iPad screens, and
 * launches runAndAttack. That coroutine makes round trips of ten steps each way, mirrors the
 * sprite and plays a sound at each turn, then squashes and destroys the weapon. The collision
 * override clears hasCollided after the base handler runs.
 */
using UnityEngine;
using System.Collections;

public class FastFoodMouseWeaponScript : WeaponScript 
{
	public Vector3 startPosition = Vector3.zero;
	public Vector3 endPosition = Vector3.zero;
	
	override protected void Start()
	{
		base.Start();
		if(GameModel.screenRatio == ScreenRatio.iPad)
		{
			endPosition = new Vector3( 1.2f, -1.092f, -0.54f);
		}
		
		startPosition = this.transform.position;
		startPosition.z = -0.54f;
		endPosition.z = -0.54f;
		
		this.transform.position = startPosition;
		
		// Three round trips at 1.6 s per leg take about 9.6 s before the final 0.14 s squash.
		StartCoroutine(runAndAttack(3, 1.6f));
	}
	
	protected IEnumerator runAndAttack(int iterations, float moveTime)
	{
		bool attackFlag = false;
		for (int i = 0; i < iterations; i++) 
		{
			// Each step is a tenth of the gap measured at the start of the round trip, so ten
			// steps reach endPosition and ten reversed steps come back; from x 0 to 1.2, each step
			// moves 0.12.
			Vector3 moveby = 0.1f*(endPosition-transform.position);
			for (int j = 1; j < 11; j++) 
			{
				// The step after a hop always drops 0.4 and straightens, so a hop's rise and fall
				// cancel out.
				if(attackFlag)
				{
					GHTool.MoveTo(this.gameObject, transform.position + moveby+ Vector3.up*-0.4f, moveTime/10);
					GHTool.RotateTo(this.gameObject, Vector3.zero, moveTime/10);
					attackFlag = false;
				}
				else if(Mathf.Abs(transform.position.x-PlayScene.instance.GetCurrentBoss().body.gameObject.transform.position.x) < 0.5f)
				{
					GHTool.MoveTo(this.gameObject, transform.position + moveby+ Vector3.up*0.4f, moveTime/10);
					GHTool.RotateTo(this.gameObject, Vector3.forward*45, moveTime/10);
					attackFlag = true;
				}
				else
				{
					GHTool.MoveTo(this.gameObject, transform.position + moveby, moveTime/10);	
				}
				yield return new WaitForSeconds(moveTime/10);
			}
			// Negating the x scale mirrors the sprite to face the return direction.
			Vector3 newScale = this.transform.localScale;
			newScale.x *= -1;
			this.transform.localScale = newScale;
			
			GHTool.PlaySound(creationSounds, this.transform.position);
			
			for (int j = 1; j < 11; j++) 
			{
				if(attackFlag)
				{
					GHTool.MoveTo(this.gameObject, transform.position - moveby+ Vector3.up*-0.4f, moveTime/10);
					GHTool.RotateTo(this.gameObject, Vector3.zero, moveTime/10);
					attackFlag = false;
				}
				else if(Mathf.Abs(transform.position.x-PlayScene.instance.GetCurrentBoss().body.gameObject.transform.position.x) < 0.5f)
				{
					GHTool.MoveTo(this.gameObject, transform.position - moveby+ Vector3.up*0.4f, moveTime/10);
					GHTool.RotateTo(this.gameObject, Vector3.forward*-45, moveTime/10);
					attackFlag = true;
				}
				else
				{
					GHTool.MoveTo(this.gameObject, transform.position - moveby, moveTime/10);	
				}
				yield return new WaitForSeconds(moveTime/10);
			}
			newScale = this.transform.localScale;
			newScale.x *= -1;
			this.transform.localScale = newScale;
			
			GHTool.PlaySound(creationSounds, this.transform.position);
		}
		
		GHTool.MoveBy(this.gameObject, Vector3.up*0.15f + Vector3.right*0.06f, 0.14f);
		GHTool.ScaleTo(this.gameObject, new Vector3(0.4f, 0.6f, 1), 0.14f);
		yield return new WaitForSeconds(0.14f);

		DestroyWeapon();
		
	}
	
	override protected void OnCollisionEnter(Collision iCollision)
	{		
		base.OnCollisionEnter(iCollision);
		hasCollided = false;
	}
	
}
