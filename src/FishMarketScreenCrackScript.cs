/*
 * A crack overlay waits destroyTime seconds, then fades its tk2d sprite's alpha over about
 * fadeTime seconds and destroys itself. Without a sprite it is destroyed right after the wait.
 */
using UnityEngine;
using System.Collections;

public class FishMarketScreenCrackScript : MonoBehaviour
{
	public float destroyTime = 5.0f;
	public float fadeTime = 1.0f;
	
	private void Start()
	{
		StartCoroutine(fadeCrack());
	}
	
	private IEnumerator fadeCrack()
	{
		yield return new WaitForSeconds(destroyTime);
		
		float timer = fadeTime;
		
		tk2dSprite sprite = gameObject.GetComponent<tk2dSprite>();
		if(sprite != null)
		{
			while(timer > 0)
			{
				Color tempColor = sprite.color;
				float deltaTime = Time.deltaTime;
				// Each frame removes the share of fadeTime that has passed. With fadeTime 1 and a
				// 0.02 s frame, alpha drops by 0.02.
				tempColor.a -= deltaTime / fadeTime;
				
				sprite.color = tempColor;
				
				
				timer -= deltaTime;
				
				yield return new WaitForSeconds(deltaTime);
			}
		}
		
		Destroy(gameObject);
	}
}
