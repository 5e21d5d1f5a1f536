/*
 * A thrown octopus is launched by impulse toward the boss head when it spawns. When it touches a
 * body-part trigger while the boss's hair sprite is visible, it places an octopus-head prefab on
 * the head and hides the hair. It then plays a sound, completes Objective17 if that objective is
 * showing, attacks the boss and destroys itself. Because the hair is set to alpha zero, any later
 * octopus returns early at the same check.
 */
using UnityEngine;

public class FishMarketOctopusScript : MonoBehaviour
{
	public GameObject octopusHead;
	public AudioClip hitSound;
	
	protected BossScript boss;
	protected GameObject octopus;
	public bool placedOctopusHead;
	
	protected virtual void Start()
	{
		boss = PlayScene.instance.GetBoss();
		
		// Apply a force toward the boss.
		if(boss != null)
		{
			// The x part is half the horizontal gap to the head and y is fixed at 1. The z part is
			// the head's own z, not a difference. For example, head x 2 and own x 0 give a push of
			// (1, 1, head z).
			Vector3 push = new Vector3((boss.head.transform.position.x - transform.position.x)/2.0f, 1.0f, boss.head.transform.position.z);
			Quaternion rotation = Quaternion.LookRotation(push, new Vector3(0,0,1));
			// Clearing x and y keeps only the z and w parts, so the result turns only about the z
			// axis before the extra 90 degrees below.
			rotation.x = 0;
			rotation.y = 0;

			gameObject.transform.rotation = rotation;
			transform.Rotate(0, 0, 90);
			// The impulse is four times the push vector, so the rigidbody's mass decides the
			// launch speed.
			rigidbody.AddForce(push * 4, ForceMode.Impulse);
		}
	}
	
	protected virtual void OnTriggerEnter(Collider iCollider)
	{
		if(iCollider.tag == GHConst.TAG_BODY_PART)
		{
			if(boss == null)
			{
				// There may have been no boss when Start ran, so it is fetched again on contact.
				boss = PlayScene.instance.GetBoss();
			}
			
			// Boss needs to be awake.
			if(boss == null || boss.head.hairGO.GetComponent<tk2dSprite>().color.a == 0.0f)
			{
				return;
			}
			
			if(octopusHead != null)
			{
				// The prefab copies the hair's pose and is parented to the head so it moves with
				// it. The offset is added after parenting, so it applies in head-local space.
				octopus = Instantiate(octopusHead, boss.head.hairGO.transform.position, boss.head.hairGO.transform.rotation) as GameObject;
				placedOctopusHead = true;
				octopus.transform.parent = boss.head.transform;
				octopus.transform.localPosition += new Vector3(0.0f, 0.2f, -0.1f);
			}
		    boss.head.hairGO.GetComponent<tk2dSprite>().color = new Color(0.0f, 0.0f, 0.0f, 0.0f);
			
			if(hitSound != null)
			{
				GHTool.PlaySound(hitSound);
			}

			if(GameModel.instance.GetObjectiveInfo(ObjectiveID.Objective17).objectiveState == ObjectiveState.Showing)
			{
				GameModel.instance.CompleteObjective(ObjectiveID.Objective17);
			}
			
			boss.AttackBoss(0.0f, 10.0f, WoundID.None, WeaponID.None, null);

			// Destroying itself right after the hit means one octopus can only land once.
			Destroy(gameObject);
		}
	}
}
