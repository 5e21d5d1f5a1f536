/*
 * Makes hot-water shots set a swollen wound, attach a hit effect to the body part and tint a
 * living boss, before the normal gun collision handling runs.
 */
using UnityEngine;

public class WaterGunWeaponScript : GunWeaponScript
{
	public bool isHotWater;
	public GameObject HotWaterHitPS;
	public WaterGunWeaponManager WaterGunManager;

	private Color HotBossColor = new Color(1,0.5f,0.5f,1f);
	
	protected override void OnCollisionEnter ( Collision iCollision )
	{
		if(iCollision.gameObject.tag == GHConst.TAG_BODY_PART && isHotWater)		
		{	
			woundID=WoundID.Swollen;
			
			GameObject hitPS = null;
			if(HotWaterHitPS !=null)
				hitPS = PlayScene.instance.InstantiateManagedGO( HotWaterHitPS, iCollision.transform.position+new Vector3(0,0,-0.01f), Quaternion.identity );
			if(hitPS != null)
				hitPS.transform.parent = iCollision.transform;

			// Tint and restore loop start only when none is running. Every hot hit refreshes the
			// time stamp, so the tint lasts until 3 s pass with no hit.
			if(WaterGunManager != null &&
				!PlayScene.instance.GetBoss().IsBossDead()){
				if(!WaterGunManager.colorHasChanged()){
					PlayScene.instance.GetBoss().changeEntireBossColour(HotBossColor, 1f, true);

					WaterGunManager.changeColorBack();
				}

				WaterGunManager.updateHitTimeStamp();
			}

		}
		
		base.OnCollisionEnter ( iCollision );
		
	}
}
