/*
 * A crate that toggles open and closed on each click by swapping its two sprites' alpha and
 * playing a sound. Opening has a 20% chance, when no cooldown is running, to spawn one spawnObject
 * at the crate, parented to the stage and thrown upward and toward the boss head. A spawn blocks
 * further spawns for 20 seconds. Start repositions the crate on iPad and on screens whose camera
 * aspect is at or below a set ratio.
 */
using UnityEngine;
using System.Collections;

public class FishMarketCrateScript : StageObjectScript 
{
	public GameObject openState;
	public GameObject closedState;
	public GameObject spawnObject;
	
	protected bool isOpen = false;
	
	private bool canSpawn = true;
	
	public AudioClip crateSound;
	
	override protected void Start()
	{
		base.Start();
		
		if(GameModel.screenRatio == ScreenRatio.iPad)
		{
			transform.localPosition = new Vector3(-1.63f, -0.56f, 0f);
		}
		else if(PlayScene.instance.mainCamera.aspect <= GHConst.SCREEN_WIDTH_HEIGHT_IPHONE_FULL16_9_RATIO)
  		{
			// The x position depends on the camera aspect: an aspect of 1.5 gives x -1.35.
			transform.localPosition = new Vector3(0.15f-PlayScene.instance.mainCamera.aspect, -0.56f, 0f);
		}
	}
	
	override protected void ClickAction(Vector3 iBeganPos, Vector3 iCurrentPos)
	{
		base.ClickAction(iBeganPos, iCurrentPos);
	
		// Without both state objects a click does nothing beyond the base action.
		if(closedState != null && openState != null)
		{
			if(!isOpen)
			{
				// it opens the crate
				openState.GetComponent<tk2dSprite>().color = new Color(1,1,1,1);
				closedState.GetComponent<tk2dSprite>().color = new Color(0,0,0,0);
				
				
				
				if(canSpawn && Random.value < 0.2f) //20% chance to spawn
				{
					GameObject child = null;
					// The loop spawns a single object; maxChild sets how many.
					int maxChild = 1;
					
					for(int i=0;i<maxChild;i++)
					{
						if(spawnObject != null)
						{
							child = (GameObject)Instantiate(spawnObject, 
																new Vector3(transform.position.x, 
																			transform.position.y, 
																			-0.51f), //forcing to be in the front when spawn 
																			Quaternion.identity);
						}
					
						if(child != null)
						{
							child.transform.parent = PlayScene.instance.GetCurrentStage().transform;
							// Two velocity changes are applied: an upward one of 1 to 3, then the
							// crate-to-head vector scaled by 0.5 to 1, so a farther head gives a
							// stronger push.
							child.rigidbody.AddForce(new Vector3(0f,
																	Random.Range(1f, 3f), 
																	0), 
																	ForceMode.VelocityChange);
																	
							child.rigidbody.AddForce((PlayScene.instance.GetBossHeadTransform().position - transform.position)
																	*Random.Range(0.5f, 1), 
																	ForceMode.VelocityChange);
						}
					}
					
					//cooldown 
					canSpawn = false;
					// Only spawning waits for the cooldown; the crate still opens and closes
					// meanwhile.
					StartCoroutine(startCoolDown(20f));
				}
				
				isOpen = true;
				
				if(crateSound != null)
				{
					GHTool.PlaySound(crateSound, this.transform.position);
				}
			}
			else
			{
				// it closes the crate
				
				openState.GetComponent<tk2dSprite>().color = new Color(0,0,0,0);
				closedState.GetComponent<tk2dSprite>().color = new Color(1,1,1,1);
				
				isOpen = false;
				
				if(crateSound != null)
				{
					GHTool.PlaySound(crateSound, this.transform.position);
				}
			}
		}
	}
	
	private IEnumerator startCoolDown(float time)
	{
		yield return new WaitForSeconds(time);
		canSpawn = true;
	}
}
