/*
 * Runs a short-lived vortex that pulls every rigidbody inside its sphere collider toward its
 * centre each frame. Bodies are collected in Start and then every 0.2 s by a looping coroutine.
 * WaitAndExplode ends the vortex after vortexTimeAlive seconds with an optional explosion and
 * DestroyWeapon.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class VortexWeaponScript : WeaponScript {

	public	GameObject					particleEmitter;
	public	float						psSpinSpeed = 0.01f;
	public	float						vortexTimeAlive = 2.0f;
	public	float						vortexForce = 200.0f;
	
	
	private ParticleSystem				ps;
	private GameObject					explosionPrefab;
	private List<Rigidbody>				pulledBodies;
	private SphereCollider				sphereCollider;
	
	
	protected override void Start () {
		base.Start();
		
		if ( particleEmitter != null ) {
			ps = particleEmitter.GetComponent<ParticleSystem>();
		}
		
		pulledBodies = new List<Rigidbody>();
		sphereCollider = GetComponent<SphereCollider>();
		
		
		Collider [] areaColliders = Physics.OverlapSphere( gameObject.transform.position, sphereCollider.radius );
		foreach ( Collider hit in areaColliders ) {
			if ( hit.gameObject.rigidbody != null ) {
				pulledBodies.Add ( hit.gameObject.rigidbody );
			}
		}
		
		// Fetched once; WaitAndExplode skips the explosion when it is null.
		explosionPrefab = GetExplosionPrefabOnBoss();
		
		StartCoroutine( LookForNewColliders() );
		StartCoroutine( WaitAndExplode() );
	}
	
	protected override void Update () {
		// Iterates backwards so destroyed bodies can be removed in place. Force is multiplied by
		// mass, so every body gets the same pull acceleration, plus a fixed z torque of 10.
		for ( int i = pulledBodies.Count-1; i >= 0 ; i-- ) {
			Rigidbody rb = pulledBodies[i];
			if ( rb != null ) {
				Vector3 towardCentre = transform.position - rb.gameObject.transform.position;
				towardCentre.Normalize();
				rb.AddForce( towardCentre * vortexForce * rb.gameObject.rigidbody.mass );
				rb.AddTorque( 0, 0, 10 );
			} else {
				pulledBodies.RemoveAt( i );
			}
		}
	}

	public override void InitWeaponScript( Vector3 iWeaponPosition, int iWeaponLevel ) {
		base.InitWeaponScript( iWeaponPosition, iWeaponLevel );
		
		Vector3 camPosition = PlayScene.instance.mainCamera.transform.position;
		// Target x is camera x + 1 if the vortex is right of or level with the camera, else camera
		// x - 1; y is 0.1, z is 1, reached over 1 s.
		GHTool.MoveTo( gameObject, new Vector3( gameObject.transform.position.x-camPosition.x >= 0 ? camPosition.x+1 : camPosition.x-1, 0.1f, 1 ), 1.0f );
	}

	private IEnumerator WaitAndExplode () {
		yield return new WaitForSeconds( vortexTimeAlive );
		
		if ( explosionPrefab != null ) {
			DoExplosion( explosionPrefab, explosionForce, explosionTorque, explosionRadius, explosionUpwardMult, gameObject.transform.position );
		}
		DestroyWeapon();
	}

	private IEnumerator LookForNewColliders () {
		while ( true ) {
			yield return new WaitForSeconds( 0.2f );
			
			Collider [] newColliders = Physics.OverlapSphere( gameObject.transform.position, sphereCollider.radius );
			foreach ( Collider hit in newColliders ) {
				// IndexOf keeps each rigidbody in the list once. Bodies that leave the sphere stay
				// in the list and keep being pulled.
				if ( hit.gameObject.rigidbody != null && pulledBodies.IndexOf( hit.gameObject.rigidbody ) < 0 ) {
					pulledBodies.Add ( hit.gameObject.rigidbody );
				}
			}
		}
	}
}
