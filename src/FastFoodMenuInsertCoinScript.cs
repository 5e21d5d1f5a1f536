/*
 * When the player has enough coins, runs the base insert-coin action and then launches three
 * random food weapons from spawnFoodTransform in a fan. Otherwise the current boss plays its
 * need-cash action.
 */
using UnityEngine;

public class FastFoodMenuInsertCoinScript : InsertCoinScript 
{
	public GameObject[] fastFoodFoodPrefabs;
	public Transform spawnFoodTransform;
	
	public override void InsertCoinAction ()
	{
		if(GameModel.instance.HasEnoughCoins(coinChargedAmount))
		{
			base.InsertCoinAction();
			
			if(fastFoodFoodPrefabs!= null && fastFoodFoodPrefabs.Length > 0 && spawnFoodTransform != null)
			{
				for (int i = 0; i < 3; i++) 
				{
					// For i = 0, 1, 2 the angles are -25, 0 and 25 degrees and the x offsets are
					// +0.32, 0 and -0.32, so the middle item goes straight up.
					float angle = 25*(i-1);
					Quaternion rot = Quaternion.AngleAxis(angle, Vector3.forward);
					
				 	GameObject foodGO = WeaponManagerHandler.InstantiateWeapon(fastFoodFoodPrefabs[Random.Range(0,fastFoodFoodPrefabs.Length)]);
				 	foodGO.transform.position = spawnFoodTransform.position + Vector3.left*(i-1)*0.32f;
					
					// Moves the item by whatever brings its z to -0.54, over 0.1 s.
					GHTool.MoveBy(foodGO, Vector3.forward*-0.54f-Vector3.forward*foodGO.transform.position.z, 0.1f);
				 	
					foodGO.rigidbody.AddForce(rot*Vector3.up*100, ForceMode.Acceleration);
				}			
			}
		}
		else
		{
			PlayScene.instance.GetCurrentBoss().PlayNeedCashAction();
		}
	}
}
