/*
 * An item that holds a linked object and a ready flag. useWeapon hides the sprite and clears the
 * flag, and after itemCooldown seconds a coroutine shows the sprite again and sets the flag.
 */
using UnityEngine;
using System.Collections;

public class FishMarketItemScript : MonoBehaviour 
{
	public GameObject LinkedObject;
	public float itemCooldown = 20;

	protected bool ready = true;

	public GameObject getObject()
	{
		return LinkedObject;
	}
	
	public bool checkReady()
	{
		return ready;
	}
	
	public void useWeapon()
	{
		ready = false;
		gameObject.GetComponent<tk2dSprite>().color = new Color(0,0,0,0);
		StartCoroutine(cooldown());
	}
	
	private IEnumerator cooldown()
	{
		yield return new WaitForSeconds(itemCooldown);
		ready = true;
		gameObject.GetComponent<tk2dSprite>().color = new Color(1,1,1,1);
	}
}
