/*
 * Makes a thumbtack stick to what it hits, much like the knife. Here the base collision handling
 * runs first, for every collision, before the attachment checks. After attaching, a rated-R game
 * may also spawn a blood spurt for a stabbed boss.
 */
using UnityEngine;

public class ThumbtackWeaponScript : ArrowWeaponScript {

	public GameObject RatedRBloodSpurtPrefab;
	/// <summary>
	/// This is compared with Random.value in [0, 1], so 0.33 spawns a spurt on about one in three
	/// qualifying collisions.
	/// </summary>
	public float chanceToBloodSpurt = 0.33f;

	protected override void OnCollisionEnter (Collision iCollision) {
		
		Transform other = iCollision.transform;

		base.OnCollisionEnter(iCollision);

		if(iCollision.gameObject.tag == GHConst.TAG_BODY_PART) {
			if(!hasAttached && willAttachToBoss) {
				hasAttached = true;
				hasStabbedBoss = true;
			}

			if(PlayScene.instance.IsBackWall (other.position)) {
			}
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
			
			// Once the rigidbody is gone, physics no longer moves the tack and it follows the
			// object it is parented to.
			Destroy(gameObject.rigidbody);
			
			theTransform.parent = iCollision.transform;
			
			Vector3 localPos = theTransform.localPosition;
			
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

		// hasStabbedBoss is never cleared here, so every qualifying collision after a boss stab
		// gets a roll.
		if(GameModel.IsRatedR() && hasStabbedBoss && Random.value < chanceToBloodSpurt && RatedRBloodSpurtPrefab != null) {
			GameObject bloodGo = Instantiate(RatedRBloodSpurtPrefab, transform.position, transform.rotation) as GameObject;
			// Parenting the spurt to the tack makes it follow the tack along with whatever it is
			// stuck to.
			bloodGo.transform.parent = transform;
		}
		
		if(destroyAfterExplosion) {
			DestroyWeapon();
		}
	}
}
