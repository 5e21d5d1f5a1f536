/*
 * An urchin starts at a random x at the bottom, enlarged by extraScale, and flies spinning toward
 * the boss head while shrinking. If it hits the head, it attaches there at unit scale for eight
 * seconds.
 */
using UnityEngine;

public class FishMarketUrchinScript : MonoBehaviour
{
	protected bool attached = false;
	protected BossScript boss;
	protected float velocityX;
	protected float velocityY;
	protected float timeToThrowBack = 0.3f;
	protected float extraScale = 1.0f;
	
	protected virtual void Start()
	{
		boss = PlayScene.instance.GetBoss();
		
		transform.position = new Vector3(Random.Range(-1.0f, 1.0f), -1.0f, -0.54f);
		transform.localScale += Vector3.one * extraScale;
		// The velocity aims at the head with up to 20% random scatter so it arrives in about
		// timeToThrowBack seconds. A gap of 1 with factor 1.1 gives about 3.67 per second.
		velocityX = (boss.head.transform.position.x - transform.position.x) * Random.Range(0.8f, 1.2f)/timeToThrowBack;
		velocityY = (boss.head.transform.position.y - transform.position.y) * Random.Range(0.8f, 1.2f)/timeToThrowBack;
	}
	
	protected virtual void Update()
	{
		float deltaTime = Time.deltaTime;
		if(!attached && boss != null)
		{
			transform.Rotate(Vector3.forward * 360.0f * deltaTime);
			
			transform.position += new Vector3(velocityX * deltaTime, velocityY * deltaTime, 0.0f);
			// Over timeToThrowBack it loses the extraScale it gained in Start.
			transform.localScale -= new Vector3(extraScale/timeToThrowBack*deltaTime, extraScale/timeToThrowBack*deltaTime, 0.0f);
			// One that missed the head shrinks on and is gone once it has no size left.
			if(transform.localScale.x <= 0.0f)
			{
				Destroy(gameObject);
			}
		}
	}
	
	protected virtual void OnTriggerEnter(Collider iCollider)
	{
		if(boss != null && iCollider.gameObject == boss.head.gameObject)
		{
			attached = true;
            // Scale is reset and the urchin is parented so it rides on the head. destroyThisTimed
            // is set to remove it after 8 seconds.
            transform.localScale = Vector3.one;
			transform.parent = boss.head.transform;
			gameObject.AddComponent<destroyThisTimed>().destroyTime = 8.0f;
		}
	}
}
