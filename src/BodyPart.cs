using UnityEngine;
using System.Collections;

/// <summary>
/// One part of the boss ragdoll; BossScript sets its type and owner when it wires the parts.
/// </summary>
public class BodyPart : MonoBehaviour {
	private const float DISABLE_COLLIDER_TIME = 0.5f;

	public BodyPartType bodyPartType;
	public BossScript bossScript;
	public GameObject hairGO;

	void Awake() {
		tag = GHConst.TAG_BODY_PART;
		Transform hair = transform.Find("hairGO");
		if (hair != null) {
			hairGO = hair.gameObject;
		}
	}

	void OnCollisionEnter(Collision iCollision) {
		if (bossScript != null) {
			bossScript.BodyPartCollided(this, iCollision);
		}
	}

	public void DisableColliderShortly() {
		collider.enabled = false;
		StopCoroutine("EnableColliderSoon");
		StartCoroutine("EnableColliderSoon");
	}

	private IEnumerator EnableColliderSoon() {
		yield return new WaitForSeconds(DISABLE_COLLIDER_TIME);
		collider.enabled = true;
	}

	public tk2dSprite GetBodyPartSprite() {
		return GetComponent<tk2dSprite>();
	}
}
