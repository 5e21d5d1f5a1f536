/*
 * A glass display case that cracks in stages as explosions reach it. Every
 * explosionsPerDamageLevel explosions raise the damage level by one and swap the sprite, up to
 * maxDamage. At full damage the linked weapon part becomes clickable, and one named case also
 * completes an objective.
 */
using UnityEngine;

public class FastFoodDisplayCaseScript : StageObjectScript
{
	public int explosionsPerDamageLevel = 5;
	public GameObject weaponPartToEnable;
	public int maxDamage = 3;
	public AudioClip glassDamageSound;

	public string spriteName = "StageFastFoodGlass";
	
	protected tk2dSprite mySprite;
	protected int damageLevel = 0;
	protected int explosionsHad = 0;
	
	protected override void Start()
	{
		base.Start();
		mySprite = GetComponent<tk2dSprite>();
		if(mySprite == null)
		{
			Debug.LogError ("Fast Food Display Case can't find sprite");
		}
	}
	
	public void DetonateAction()
	{
		explosionsHad++;
		// With 5 explosions per level and a max of 3, the levels come at the 5th, 10th and 15th
		// explosions, and later explosions change nothing. A value of 0 would make the modulo
		// throw.
		if(explosionsHad%explosionsPerDamageLevel == 0 && damageLevel < maxDamage)
		{
			damageLevel++;
			// Each level needs a sprite named spriteName followed by the level number, such as
			// "StageFastFoodGlass1".
			mySprite.spriteId = mySprite.GetSpriteIdByName (spriteName + damageLevel);
			if (glassDamageSound != null)
			{
				GHTool.PlaySound(glassDamageSound, transform.position);
			}
			print ("dmglvl " + damageLevel + " " + maxDamage);
			if (damageLevel == maxDamage) //Hallway Mid's Back Display Case is associated with Objective 23
			{
				print (spriteName);
				if(weaponPartToEnable != null)
				{
					weaponPartToEnable.GetComponent<WeaponPartStageObjectScript>().canClick = true;
				}	

				if (GameModel.instance.GetObjectiveInfo(ObjectiveID.Objective23).objectiveState == ObjectiveState.Showing
					&& spriteName == "StageHallwayMidWallDecoGlass")
				{
					GameModel.instance.CompleteObjective(ObjectiveID.Objective23);
				}
			}
		}
	}
	
}
