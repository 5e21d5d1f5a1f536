/*
 * A thrown coffee cup that breaks on its first collision. It spawns each shard as a child of the
 * current stage with an explosion force, plays a break sound, attacks the boss if a body part was
 * hit and the boss is alive, then destroys itself.
 */
using UnityEngine;

public class FishMarketCoffeeCupScript : MonoBehaviour 
{
	public GameObject[] shards;
	public AudioClip breakSound;
	
	protected bool collided = false;
	
	protected virtual void OnCollisionEnter(Collision iCollision)
	{
		// Destroy takes effect at the end of the frame, so this guard stops further contacts from
		// breaking the cup twice.
		if(collided){return;}
		collided = true;
		
		
		foreach (GameObject shard in shards) 
		{
			if(shard != null)
			{
				GameObject shardObject = (GameObject)Instantiate(shard, transform.position, Quaternion.identity);
				if(shardObject !=  null)
				{
					shardObject.transform.parent = PlayScene.instance.GetCurrentStage().transform;
					shardObject.rigidbody.AddExplosionForce(300.0f, transform.position, 1.0f);
				}
			}
		}
		
		if(breakSound != null)
		{
			GHTool.PlaySound(breakSound);
		}
		
		if(iCollision.gameObject.tag == GHConst.TAG_BODY_PART && !PlayScene.instance.GetBoss().IsBossDead())
		{
			PlayScene.instance.GetBoss().AttackBoss(20.0f, 5.0f, WoundID.Cut, WeaponID.None, iCollision.gameObject.GetComponent<BodyPart>());
		}
		
		Destroy(this.gameObject);
	}
}
