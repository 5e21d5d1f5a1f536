/*
 * An octopus can that opens on click. After that, every cooldown seconds while the boss head's
 * hair sprite is visible, it raises a tentacle for about five seconds. While the tentacle is out,
 * touching a body part hides the tentacle and spawns an octopus at the can. A landmine entering
 * the opened can from above is pulled in and destroyed, and it sets landIn. When the tentacle is
 * out then, or when it next rises, a beep, a one second delay and an explosion apply the stage
 * action to the boss head. That spawn also sets the stage's flame flag, and objective 53 may
 * complete.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Fish market octopus can script.
/// </summary>

public class FishMarketOctopusCanScript : StageObjectScript 
{
	public GameObject openedCan;
	public GameObject openedCanBG;
	public GameObject closedCan;
	public GameObject octopus;
	public GameObject tentacle;
	
	public float cooldown = 15;
	
	protected FishMarketStageScript stage;
	protected bool opened = false;
	protected bool octOut = false;
	protected bool landIn = false;
	protected BossScript boss;
	
	public AudioClip canOpenSound;
	public AudioClip explosionSound;
	public AudioClip beepSound;
	
	protected override void Start()
	{
		base.Start();
		
		// The stage is found by object name once; SetAddFlames is called on it later.
		stage = GameObject.Find("StageFishMarket").GetComponent<FishMarketStageScript>();
		boss = PlayScene.instance.GetBoss();
	}
	
	override protected void ClickAction(Vector3 iBeganPos, Vector3 iCurrentPos)
	{
		base.ClickAction(iBeganPos, iCurrentPos);
		// Opening happens once, since opened is never cleared in this class, so the tentacle loop
		// keeps running from then on.
		if(!opened && openedCan != null && openedCanBG != null && closedCan != null && tentacle != null)
		{
			closedCan.GetComponent<tk2dSprite>().color = new Color(0,0,0,0);
			openedCan.GetComponent<tk2dSprite>().color = new Color(1,1,1,1);
			openedCanBG.GetComponent<tk2dSprite>().color = new Color(1,1,1,1);
			
			opened = true;
			if(canOpenSound != null)
			{
				GHTool.PlaySound(canOpenSound, this.transform.position);
			}
			// Stopping any running loop by name before starting it keeps only one tentacle loop
			// alive.
			StopCoroutine("moveTentacle");
        	StartCoroutine("moveTentacle");
		}
	}
	  
	override protected void ApplyStageObjectAction(GameObject iTouchedStageObject)
	{
		base.ApplyStageObjectAction(iTouchedStageObject);
		if(iTouchedStageObject != null)
		{
			if(iTouchedStageObject.tag == GHConst.TAG_BODY_PART)
			{
				Transform bossHead = PlayScene.instance.GetBossHeadTransform();
				if(bossHead != null)
				{
					Transform hair = bossHead.Find("hairGO");
					if(hair != null && hair.GetComponent<tk2dSprite>().color.a != 0)
					{
						if(tentacle != null)
						{
							tentacle.GetComponent<tk2dSprite>().color = new Color(0,0,0,0);
						}
						if(octopus != null)
						{
							Instantiate(octopus, new Vector3(transform.position.x,transform.position.y,-0.5f), Quaternion.identity);
							// LaunchFlamingOcto clears landIn only after this call, so the flame
							// flag is set for a landmine-driven spawn.
							if(landIn)
							{
								stage.SetAddFlames();
							}
						}
					}
				}
			}
		}
	}
	
	IEnumerator moveTentacle()
	{
		// Captured once so every cycle returns the tentacle to the same resting place.
		Vector3 orgPos = tentacle.transform.localPosition;
		
		while(opened)
		{
			// With cooldown 15 the tentacle first rises 15 s after opening, and each later cycle
			// takes 15 s plus 5 s of motion.
			yield return new WaitForSeconds(cooldown);
			if(!opened)
			{
				break;
			}
			Transform bossHead = PlayScene.instance.GetBossHeadTransform();
			if(bossHead != null)
			{
				Transform hair = bossHead.Find("hairGO");
				if(tentacle != null && hair != null && hair.GetComponent<tk2dSprite>().color.a != 0)
				{
					tentacle.GetComponent<tk2dSprite>().color = new Color(1,1,1,1);
					// Stage actions are allowed only while the tentacle is out.
					canApplyStageObject = true;
					octOut = true;
					GHTool.MoveTo(tentacle, orgPos+new Vector3(0.05f, 0.25f, 0), 2);
					GHTool.RotateBy(tentacle, new Vector3(0,0,-10), 2);
					yield return new WaitForSeconds(2);
					
					// A landmine dropped in while the tentacle was down launches here, once the
					// rise finishes.
					if(landIn && octOut)
					{
						StartCoroutine(LaunchFlamingOcto());
					}

					GHTool.MoveTo(tentacle, orgPos+new Vector3(-0.05f, 0.25f, 0), 1);
					GHTool.RotateBy(tentacle, new Vector3(0,0,40), 1);
					yield return new WaitForSeconds(1);
					
					GHTool.MoveTo(tentacle, orgPos, 2);
					GHTool.RotateBy(tentacle, new Vector3(0,0,-30), 2);
					yield return new WaitForSeconds(2);
					
					octOut = false;
					canApplyStageObject = false;
				}
			}
		}
		
		yield return null;
	}
	
	protected void OnTriggerEnter (Collider other) 
	{
		// Only landmines count, only after opening, and only when they enter above the can's
		// center.
		if(other.gameObject.GetComponent<WeaponScript>() && other.gameObject.GetComponent<WeaponScript>().weaponID == WeaponID.Landmine && opened)
		{
			if(other.transform.position.y > this.transform.position.y)
			{
				landIn = true;
				Vector3 landminepos = other.gameObject.transform.position;
				// Puts the landmine just behind the can in z, then pulls it to the can's center
				// while shrinking it.
				landminepos.z = this.transform.position.z+0.01f;
				other.gameObject.transform.position = landminepos;
				GHTool.MoveTo(other.gameObject, transform.position, 0.2f);
				GHTool.ScaleTo(other.gameObject, Vector3.zero, 0.1f);
				StartCoroutine(DestroyAfterScale(other.gameObject));
				GHTool.PlaySound(canOpenSound, this.transform.position);
				
				if(octOut)
				{
					// Cleared so the check after the rise in moveTentacle does not launch a second
					// time.
					octOut =  false;
					StartCoroutine(LaunchFlamingOcto());
				}
			}
		}
	}
	
	protected IEnumerator DestroyAfterScale(GameObject other)
	{
		// Waits for the 0.2 s pull; the existence check covers a landmine already removed.
		yield return new WaitForSeconds(0.2f);
		if(other.gameObject && other.gameObject.GetComponent<WeaponScript>())
		{
			other.gameObject.GetComponent<WeaponScript>().DestroyWeapon();
		}
		
	}
	
	protected IEnumerator LaunchFlamingOcto()
	{
		GHTool.PlaySound(beepSound, this.transform.position);
		yield return new WaitForSeconds(1);
		
		GHTool.PlaySound(explosionSound, this.transform.position);
		// Passes the boss head as the touched object, so the spawn branch runs if the head is
		// tagged as a body part.
		ApplyStageObjectAction(PlayScene.instance.GetBossHeadTransform().gameObject);
		landIn = false;
		
		if(GameModel.instance.GetObjectiveInfo(ObjectiveID.Objective53).objectiveState == ObjectiveState.Showing)
		{
			GameModel.instance.CompleteObjective(ObjectiveID.Objective53);	
		}
	}
}
