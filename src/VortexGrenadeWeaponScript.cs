/*
 * Makes a grenade that spawns a vortex weapon where it explodes and passes its destroy callbacks
 * to it, then runs the normal damaging explosion.
 */
using UnityEngine;

public class VortexGrenadeWeaponScript : GrenadeWeaponScript {
	
	public 	GameObject		vortexPrefab;
	
	public override void DoExplosionWithDamage( float iRadius, float iPower, float iUpwardMult, Vector3 iPosition ) {
		SpawnVortex( iPosition );
		// Cleared only after SpawnVortex has added these callbacks to the vortex, so the grenade
		// no longer holds them.
		destroyWeaponDelegate = null;
		base.DoExplosionWithDamage( iRadius, iPower, iUpwardMult, iPosition );
	}
	
	protected WeaponScript SpawnVortex ( Vector3 iPosition ) {
		
		WeaponScript vortexWeapon = null;
		GameObject vortexGO = WeaponManagerHandler.InstantiateWeapon ( vortexPrefab );
		if ( vortexGO != null ) {
			vortexWeapon = vortexGO.GetComponent<WeaponScript>();
			vortexWeapon.destroyWeaponDelegate += destroyWeaponDelegate;
			vortexWeapon.InitWeaponScript( iPosition, weaponLevelInInt );
		}
		
		return vortexWeapon;
	}
}
