/*
 * Thrown food ignores collisions for the first 0.5 s after Start. After that, hitting a boss body
 * part fattens the boss (with a chance to puke and explode), plays chewing, spawns the destroy
 * effect at the boss's head and destroys the food.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FastFoodFoodWeaponScript : WeaponScript
{
	public float velocityToDestroy = 1.1f;
	
	private bool enabledFood = false;
	
    protected override void Start()
    {
        base.Start();
        // The short delay keeps the food from counting collisions right after it spawns.
        StartCoroutine(waitAndEnable(0.5f));
    }
    
    protected IEnumerator waitAndEnable(float time)
    {
    	yield return new WaitForSeconds(time);
    	enabledFood = true;
    }

    protected override void OnCollisionEnter(Collision iCollision)
    {
    	if (enabledFood)
    	{
            if (iCollision.gameObject.tag == GHConst.TAG_BODY_PART)
            {
                PlayScene.instance.GetBoss().MakeBossFatWithChanceToPukeAndExplode(25);
                PlayScene.instance.GetBoss().PlayChewingAction(3);
                PlayScene.instance.InstantiateManagedGO(destroyPSPrefab, 
                                                        PlayScene.instance.GetBoss().head.gameObject.transform.position + 
                                                        Vector3.down * 0.1f + Vector3.back * 0.2f, transform.rotation);
                DestroyWeapon();
            }
        }
    }
    
    /// <summary>
    /// This override adds nothing, and only runs the base destruction.
    /// </summary>
    public override void DestroyWeapon()
    {
    	base.DestroyWeapon();
    }
}
