/*
 * A tile that opens on its first click, enables the click and collider of a linked stage object,
 * and then keeps showing a mouse inside it. While the tile is open, Update alternates two
 * countdowns. The first is a wait of timeBetweenShowMouse plus or minus
 * randomExtraTimeBetweenShowMouse. The second is a display window of mouseShownTime. Clicking
 * during the window spawns a mouse weapon, hides the tile's mouse and blocks clicks until the
 * window ends, and may complete objective 19.
 */
using UnityEngine;

public class FastFoodMouseTileScript : StageObjectScript 
{
	protected bool isOpen = false;
	
	public GameObject openTile;
	public GameObject closeTile;
	public GameObject mouseInTile;
	public GameObject partToEnable;
	
	public float timeBetweenShowMouse = 10;
	public float randomExtraTimeBetweenShowMouse = 3;
	public float mouseShownTime = 3.5f;
	
	public GameObject mousePrefab;
	
	public AudioClip tileOpenSound;
	
	protected float mouseShowTimer;
	/// <summary>
	/// Counts down to the next mouse appearance; it is given a fresh random value when the tile
	/// opens.
	/// </summary>
	protected float showMouseTimer = 10;
	protected bool isShowingMouse = false;
	
	override protected void Update() 
	{
		base.Update();
		
		if(isOpen)
		{
			if(!isShowingMouse)
			{
				showMouseTimer -= Time.deltaTime;
				if(showMouseTimer <= 0)
				{
					isShowingMouse = true;
					if(mouseInTile != null)
					{
						mouseInTile.renderer.enabled = true;	
					}
					mouseShowTimer = mouseShownTime;
				}
			}
			else
			{
				mouseShowTimer -= Time.deltaTime;
				if(mouseShowTimer <= 0)
				{
					if(mouseInTile != null)
					{
						mouseInTile.renderer.enabled = false;	
					}
					// With the defaults 10 and 3, the next wait lands anywhere from 7 to 13
					// seconds.
					showMouseTimer = timeBetweenShowMouse + (Random.value - 0.5f)*2*randomExtraTimeBetweenShowMouse;
					isShowingMouse = false;
					
					// Restores clicks turned off when a mouse was spawned during this window.
					canClick = true;
				}
			}
		}
	}
	
	override protected void ClickAction(Vector3 iBeganPos, Vector3 iCurrentPos)
	{
		if(!isOpen)
		{
			isOpen = true;
			openTile.renderer.enabled = true;
			closeTile.renderer.enabled = false;
			if(tileOpenSound != null)
			{
				GHTool.PlaySound(tileOpenSound, this.transform.position);
			}
			
			if(partToEnable != null && partToEnable.GetComponent<StageObjectScript>() != null)
			{
				partToEnable.GetComponent<StageObjectScript>().canClick = true;
				partToEnable.collider.enabled = true;
			}
			showMouseTimer = timeBetweenShowMouse + (Random.value - 0.5f)*2*randomExtraTimeBetweenShowMouse;
		}
		else
		{
			if(isShowingMouse && mousePrefab != null)
			{
				// Blocks a second spawn from the same window; isShowingMouse stays true until
				// Update ends the window.
				canClick = false;
				GameObject mouse = WeaponManagerHandler.InstantiateWeapon(mousePrefab);
				Vector3 pos = this.transform.position + Vector3.down*0.1f;
				pos.z = -0.54f;
				mouse.transform.position = pos;
				if(mouseInTile != null)
				{
					mouseInTile.renderer.enabled = false;	
				}
				
				if(GameModel.instance.GetObjectiveInfo(ObjectiveID.Objective19).objectiveState == ObjectiveState.Showing)
		        {
					// Objective 21 is unlocked only if it is still locked, and this happens before
					// objective 19 is completed.
					if(GameModel.instance.GetObjectiveInfo(ObjectiveID.Objective21).objectiveState == ObjectiveState.Locked)
					{
						GameModel.instance.UnlockObjective(ObjectiveID.Objective21);	
					}
					GameModel.instance.CompleteObjective(ObjectiveID.Objective19);
				}
				
			}
		}
	}
}
