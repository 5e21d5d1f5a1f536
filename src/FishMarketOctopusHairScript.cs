/*
 * Octopus hair that, at start, takes a cooked color and fire effects if the stage's flame flag is
 * set. After destroyTime seconds it makes the boss head's hairGO sprite visible again, detaches,
 * and gains a rigidbody. It is flung upward with a random sideways push and given a timed destroy
 * component set to 5.
 */
using UnityEngine;

/// <summary>
/// Fish market octopus hair script.
/// </summary>

public class FishMarketOctopusHairScript : MonoBehaviour 
{
	protected bool destroying = false;
    public float destroyTime = 10;
	public GameObject octoFire;
	protected FishMarketStageScript stage;
	public Color cooked; 
	
	protected virtual void Start()
	{
		stage = GameObject.Find("StageFishMarket").GetComponent<FishMarketStageScript>();
		if(stage.addFlames)
		{
			OnFire();
		}
	}
	
	protected virtual void Update()
	{
		
		if(destroyTime > 0)
		{
			destroyTime -= Time.deltaTime;
		}
		
		// The destroying flag makes this block run only once.
		if(destroyTime<=0 && !destroying)
		{
			destroying = true;
			PlayScene.instance.GetBossHeadTransform().Find("hairGO").GetComponent<tk2dSprite>().color = new Color(1, 1, 1, 1);
			this.transform.parent = null;
			this.gameObject.AddComponent<destroyThisTimed>().destroyTime = 5;
			// Freezing z position and x and y rotation keeps the falling hair in the 2D plane.
			this.gameObject.AddComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;
			// The sideways push is random between -200 and 200; the upward push is fixed at 200.
			this.rigidbody.AddForce(Random.Range(-200f, 200f), 200, 0, ForceMode.Acceleration);
		}
	}

	protected void OnFire()
	{
		this.gameObject.GetComponent<tk2dSprite>().color = cooked;
		// GetComponentsInChildren includes this object's own transform, so a fire is also spawned
		// at the root.
		Transform[] effectTransforms = this.GetComponentsInChildren<Transform>();
		for (int i = 0; i < effectTransforms.Length; i++) 
		{
			GameObject fire = PlayScene.instance.InstantiateManagedGO(octoFire, effectTransforms[i].position, Quaternion.identity);
			fire.transform.parent = effectTransforms[i]; 
		}
	}
}
