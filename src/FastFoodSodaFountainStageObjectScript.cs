/*
 * A soda fountain that, when clicked, shakes and plays a sound for half a second, then drops an
 * ice cube weapon at iceCreatePoint with a random rightward push and spawns a particle effect. The
 * makingIce flag ignores clicks until that sequence has finished.
 */
using UnityEngine;
using System.Collections;

public class FastFoodSodaFountainStageObjectScript : 	StageObjectScript 
{
	public AutoShakeScript shaker;
	
	protected bool makingIce = false;
	public Transform iceCreatePoint;
	public GameObject iceCubePrefab;
	public AudioClip createIceSound;
	public GameObject iceCubeCreatePS;
	
	override protected void ClickAction(Vector3 iBeganPos, Vector3 iCurrentPos)
	{
		if(!makingIce)
		{
			makingIce = true;
			StartCoroutine(CreateIce());
		}	
	}
	
	protected IEnumerator CreateIce()
	{
		
		if(shaker != null)
		{
			shaker.shakeFlag = true;
		}
		if(createIceSound != null)
		{
			GHTool.PlaySound(createIceSound, this.gameObject.transform.position, 2.5f);
		}
		yield return new WaitForSeconds(0.5f);
		if(iceCubePrefab != null && iceCreatePoint != null)
		{
			GameObject iceCube = WeaponManagerHandler.InstantiateWeapon(iceCubePrefab);
			Vector3 iceCubePos = iceCreatePoint.position;
			iceCubePos.z = -0.54f;
			iceCube.transform.position = iceCubePos;
			// Random.value*75 gives a push between 0 and 75 along x.
			iceCube.GetComponent<Rigidbody>().AddForce(Vector3.right*(Random.value*75), ForceMode.Acceleration);
		}
		
		if(iceCubeCreatePS != null && iceCreatePoint != null)
		{
			PlayScene.instance.InstantiateManagedGO(iceCubeCreatePS, iceCreatePoint.position, Quaternion.identity);
		}
		
		
		
		if(shaker != null)
		{
			shaker.shakeFlag = false;
		}
		// Cleared once the cube is made, so the next click can start another cycle straight away.
		makingIce = false;
		
	}
}
