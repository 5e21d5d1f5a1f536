/*
 * Makes a knife stick to what it hits. A boss body part marks it as attached and stabbed before
 * the base collision handling runs, while walls and other objects attach it only if wall
 * attachment and wall collision are both allowed. Once attached, the rigidbody is removed and the
 * knife is parented to the hit object, pushed to a fixed depth and reset to its initial rotation.
 */
using UnityEngine;

public class ThrowingKnifeWeaponScript : ArrowWeaponScript {

	protected override void OnCollisionEnter (Collision iCollision) {
		
		Transform other = iCollision.transform;
		
		if(iCollision.gameObject.tag == GHConst.TAG_BODY_PART) {
			if(!hasAttached && willAttachToBoss) {
				hasAttached = true;
				hasStabbedBoss = true;
			}

			if(PlayScene.instance.IsBackWall (other.position)) {
			}

			base.OnCollisionEnter(iCollision);
		}
		else if(iCollision.gameObject.tag == GHConst.TAG_WALL || doWallExplosionOnOthers) {
			
			if(!hasAttached && willAttachToWall && canCollideWall) {
				hasAttached = true;
				
				
			}
		}
		else {
			if(!hasAttached && willAttachToWall && canCollideWall) {
				hasAttached = true;
			}
		}
		
		if(hasAttached) {
			
			// Removing the rigidbody stops physics from moving the knife, so it follows its new
			// parent.
			Destroy(gameObject.rigidbody);
			
			theTransform.parent = iCollision.transform;
			
			Vector3 localPos = theTransform.localPosition;
			
			// A local z of -0.03 or +0.03 puts the knife in front of or behind the object it is
			// parented to.
			if(weaponInFrontOfBoss) {
				localPos.z = -0.03f;
			}
			else {
				localPos.z = 0.03f;
			}
			
			theTransform.localPosition = localPos;
			theTransform.rotation = initialRotation;
			
			if(destroyColliderAfterStabbed) {
				collider.enabled = false;
			}
		}
		
		if(destroyAfterExplosion) {
			DestroyWeapon();
		}
	}
}
