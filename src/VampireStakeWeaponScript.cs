/*
 * Makes a thrown stake that damages the boss on its first body-part trigger contact. A random roll
 * in Start decides whether it sticks in the boss or passes through to stick in a wall.
 * OnTriggerEnter and OnTriggerExit share the enteredBoss counter, so a second burst plays only
 * when the stake leaves the last body part it was inside. Sticking removes the rigidbody and
 * parents the transform to the hit object: after a coroutine wait on the trigger path, or at once
 * on the collision path.
 */
using UnityEngine;
using System.Collections;

public class VampireStakeWeaponScript : ArrowWeaponScript {

	/// <summary>
	/// Sprite object whose image is swapped by name through GHTool.SwitchImageTo.
	/// </summary>
	public GameObject	ArrowImage;
	public string 		HalfBloodyImage;
	public string 		BloodyImage;
	public GameObject	BrainChunks;

	/// <summary>
	/// Set once the boss has been damaged. Later body-part entries then skip the damage branch, and
	/// a wall hit afterwards shows a bloody image.
	/// </summary>
	private bool 	hasDamagedBoss;
	/// <summary>
	/// Number of body-part triggers the stake is inside now: plus one on enter, minus one on exit.
	/// </summary>
	private int 	enteredBoss;
	/// <summary>
	/// Set in rated-R mode when a body part is entered without attaching, so OnTriggerExit can
	/// spawn a chunk.
	/// </summary>
	private bool 	willSpurtChunk;

	/// <summary>
	/// Probability for the Start roll, in 0 to 1. With 0.5, Random.value below 0.5 makes the stake
	/// stick in the boss.
	/// </summary>
	public float	chanceToStuckToBoss = 0.5f;

	protected override void Start () {
		base.Start();

		// The roll is made once per stake, so whether it sticks in the boss is fixed before any
		// contact.
		if ( UnityEngine.Random.value < chanceToStuckToBoss ) {
			willAttachToBoss = true;
		}
	}

	protected void OnTriggerEnter ( Collider iCollider ) {

		// Do normal explosion if hasnt collided yet
		if ( !hasCollided ) {

			GameObject explosionPrefab = null;

			// Only the first body-part contact deals damage. hasCollided is cleared again for a
			// pass-through stake so a later wall hit still gets its own explosion.
			if ( iCollider.gameObject.tag == GHConst.TAG_BODY_PART && !hasDamagedBoss ) {

				explosionPrefab = GetExplosionPrefabOnBoss();
				GHTool.PlaySound( collideBossSounds, iCollider.transform.position );
				SendBossDamage( iCollider );
				hasDamagedBoss = true;
				hasCollided = true;
				if ( !willAttachToBoss ) {
					hasCollided = false;
				}
			}
			else if ( iCollider.gameObject.tag == GHConst.TAG_WALL || doWallExplosionOnOthers ) {

				explosionPrefab = GetExplosionPrefabOnWall();
				GHTool.PlaySound( collideWallSounds, iCollider.transform.position );
				hasCollided = true;
			}

			// Also runs when neither branch matched, with a null prefab. DoExplosion then skips
			// the effect but still plays sound and applies force.
			DoExplosion( explosionPrefab, explosionForce, explosionTorque, explosionRadius, explosionUpwardMult, theTransform.position );

			// Only the first remains prefab is used, placed at the collider's position.
			if( remainPrefabs.Length > 0)
				CreateRemains( iCollider.gameObject, iCollider.transform.position, remainPrefabs[0] );
				
		}

		// This block runs on every entry, even after hasCollided, so attaching and the chunk flag
		// are decided apart from the one-time explosion.
		if ( iCollider.gameObject.tag == GHConst.TAG_BODY_PART ) {

			// Count the body parts the stake is inside
			enteredBoss++;
			if ( !hasAttached && willAttachToBoss ) {

				hasAttached = true;
				hasStabbedBoss = true;
				hasCollided = true;
				GHTool.SwitchImageTo( ArrowImage, HalfBloodyImage );
			} else if ( GameModel.IsRatedR() ) {

				willSpurtChunk = true;
			}
		}
		else if ( iCollider.gameObject.tag == GHConst.TAG_WALL || doWallExplosionOnOthers ) {
			// A stake that already went through the boss shows blood on the wall: the full bloody
			// image in rated-R mode, half otherwise.
			if ( !hasAttached && willAttachToWall && canCollideWall ) {

				hasAttached = true;

				if ( hasDamagedBoss ) {
					if ( GameModel.IsRatedR() )
						GHTool.SwitchImageTo( ArrowImage, BloodyImage );
					else
						GHTool.SwitchImageTo( ArrowImage, HalfBloodyImage );
				}
			}
		}

		// hasAttached stays true once set, so any later trigger entry also starts attachStake with
		// that collider.
		if ( hasAttached ) {

			// The collider named BottomWall gets a 0.03 s wait before the stake is frozen; others
			// get a zero wait.
			if ( iCollider.gameObject.name == "BottomWall" ) {
				StartCoroutine( attachStake( iCollider, 0.03f ) );
			} else {
				StartCoroutine( attachStake( iCollider, 0 ) );
			}
		}

		if ( destroyAfterExplosion ) {
			DestroyWeapon();
		}
	}

	/// <summary>
	/// Removes physics so the stake stops, parents it to the hit object keeping its world x and y,
	/// then sets local z to -0.03 or 0.03 to draw in front of or behind that object.
	/// </summary>
	private IEnumerator attachStake( Collider iCollider, float waitTime ) {
		yield return new WaitForSeconds ( waitTime );

		Destroy ( gameObject.rigidbody );
		theTransform.parent = iCollider.gameObject.transform;

		Vector3 newTransformPos = theTransform.localPosition;
		if ( weaponInFrontOfBoss ) {
			newTransformPos.z = -0.03f;
		} else {
			newTransformPos.z = 0.03f;
		}
		theTransform.localPosition = newTransformPos;

		if ( destroyColliderAfterStabbed ) {
			gameObject.collider.enabled = false;
		}
	}

	/// <summary>
	/// Each body-part exit decrements enteredBoss. At 0 the stake has left the boss (for example,
	/// head then neck: 2, 1, 0), and a burst plays with zero force, so only torque pushes nearby
	/// bodies.
	/// </summary>
	protected void OnTriggerExit ( Collider iCollider ) {

		if ( iCollider.gameObject.tag == GHConst.TAG_BODY_PART ) {
			if ( GameModel.IsRatedR() )
				GHTool.SwitchImageTo( ArrowImage, BloodyImage );

			enteredBoss--;
			if ( enteredBoss == 0 ) {
				GameObject explosionPrefab = GetExplosionPrefabOnBoss();
				GHTool.PlaySound( collideBossSounds, iCollider.transform.position );
				DoExplosion( explosionPrefab, 0, explosionTorque, explosionRadius, explosionUpwardMult, theTransform.position );
			}

			// A stake stuck somewhere has lost its rigidbody and spurts nothing.
			if ( willSpurtChunk && BrainChunks != null && rigidbody != null ) {
				// Position and velocity are read now, before the 0.15 s wait, so the chunk starts
				// where the stake left the body.
				StartCoroutine( spurtBrain( rigidbody.position, rigidbody.velocity, 0.15f ) );
			}
		}
	}

	/// <summary>
	/// Spawns the chunk through managed instantiation and picks one of two images at 50%. It then
	/// pushes the chunk with 40% of the stake's exit velocity: (10,0,0) gives a change of (4,0,0).
	/// </summary>
	private IEnumerator spurtBrain( Vector3 position, Vector3 velocity, float delay ) {
		if ( BrainChunks != null ) {
			yield return new WaitForSeconds( delay );

			GameObject brainGO = PlayScene.instance.InstantiateManagedGO( BrainChunks, position, Quaternion.identity );
			if ( UnityEngine.Random.value < 0.5f )
				GHTool.SwitchImageTo( brainGO, "MeatChunk2" );
			if ( brainGO != null ) {
				brainGO.rigidbody.AddForce( velocity * 0.4f, ForceMode.VelocityChange );
			}
		}
	}

	/// <summary>
	/// When explosionPSInFrontOfBoss is set, only the effect moves to z = -0.7. Sound and force
	/// keep the original position.
	/// </summary>
	protected override void DoExplosion( GameObject iExplosionPrefab, float iForce, float iTorque, float iRadius, float iUpwardMult, Vector3 iPosition ) {
		Vector3 explosionPos = iPosition;
		if ( explosionPSInFrontOfBoss ) {
			explosionPos.z = -0.7f;
		}
		if ( iExplosionPrefab != null ) {
			PlayScene.instance.InstantiateManagedGO( iExplosionPrefab, explosionPos, Quaternion.identity );
		}

		GHTool.PlaySound( explosionSounds, iPosition );
		AddForceAndTorque( iForce, iTorque, iRadius, iUpwardMult, iPosition );
	}

	/// <summary>
	/// Skips the sphere query unless force or torque is above 0.1. Each other collider in iRadius
	/// may be detonated, and any with a rigidbody gets z torque and explosion force.
	/// </summary>
	protected void AddForceAndTorque( float iForce, float iTorque, float iRadius, float iUpwardMult, Vector3 iPosition ) {
		if ( iForce > 0.1f || iTorque > 0.1f ) {
			Collider [] colliders = Physics.OverlapSphere( iPosition, iRadius );
			foreach ( Collider hit in colliders ) {
				if ( hit == null ) {
					continue;
				}
				if ( hit.Equals( collider ) ) { // Do not act upon myself
					continue;
				}
				if ( canDetonateOtherObject ) {
					DetonateObject( hit.gameObject );
				}
				if ( hit.rigidbody != null ) {
					hit.rigidbody.AddTorque( 0, 0, iTorque );
					hit.rigidbody.AddExplosionForce( iForce, iPosition, iRadius, iUpwardMult );
				}
			}
		}
	}

	/// <summary>
	/// Solid-collision path. The base handling runs first; unlike the trigger path, attaching
	/// happens at once and also resets rotation to initialRotation.
	/// </summary>
	protected override void OnCollisionEnter ( Collision iCollision ) {

		Transform collideTransform = iCollision.transform;
		Debug.Log(iCollision.gameObject.name);

		// Do base function first
		base.OnCollisionEnter( iCollision );

		if ( iCollision.gameObject.tag == GHConst.TAG_BODY_PART ) {
			if ( !hasAttached && willAttachToBoss ) {

				hasAttached = true;
				hasStabbedBoss = true;
			}
			// To detect back wall object
			if ( PlayScene.instance.IsBackWall( collideTransform.position ) ) {

			}
		}
		else if ( iCollision.gameObject.tag == GHConst.TAG_WALL || doWallExplosionOnOthers ) {
			if ( !hasAttached && willAttachToWall && canCollideWall ) {
				hasAttached = true;
			}
		} else if ( !hasAttached && willAttachToWall && canCollideWall ) {
			hasAttached = true;
		}

		if ( hasAttached ) {
			Destroy ( gameObject.rigidbody );
			theTransform.parent = iCollision.transform;

			Vector3 newTransformPos = theTransform.localPosition;
			if ( weaponInFrontOfBoss ) {
				newTransformPos.z = -0.03f;
			} else {
				newTransformPos.z = 0.03f;
			}
			theTransform.localPosition = newTransformPos;

			theTransform.rotation = initialRotation;

			if ( destroyColliderAfterStabbed ) {
				gameObject.collider.enabled = false;
			}
		}

		if ( destroyAfterExplosion ) {
			DestroyWeapon();
		}
	}
}
