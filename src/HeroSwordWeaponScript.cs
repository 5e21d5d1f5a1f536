using UnityEngine;

/// <summary>
/// A sword that turns with the drag (velocity in degrees a frame, up to MAX_ANGLE), shows its trail
/// particles while held and gathers blood sprites (bloodStringName + level) on its blade.
/// </summary>
public class HeroSwordWeaponScript : SwordActionMeleeWeaponScript {
	protected const float MAX_ANGLE = 45f;
	protected const float MIN_VELOCITY_TO_FLIP = 1f;

	public bool useRotationAction = true;
	public GameObject bloodPrefab;
	public string bloodStringName = "SwordBlood";

	protected float velocity;
	protected float lastX;
	protected Vector3 lastPos;

	// Starts the rotation from where the drag begins.
	protected override void OnDragBegin() {
		lastX = theTransform.position.x;
		lastPos = theTransform.position;
		velocity = 0;
		base.OnDragBegin();
	}

	// Puts the blood prefab on the blade once, as the child "Blood".
	protected virtual void AddBlood() {
		if (theTransform.Find("Blood") == null) {
			GameObject blood = Instantiate(bloodPrefab) as GameObject;
			blood.name = "Blood";
			blood.transform.parent = theTransform;
			blood.transform.localPosition = Vector3.zero;
		}
	}

	// A dragged sword follows the finger, so its hit also knocks the part along with it.
	protected void SendBossMeleeDamage(Collision iCollision, bool iIsBeingDragged) {
		SendBossDamage(iCollision);
		if (iIsBeingDragged && iCollision.rigidbody != null) {
			iCollision.rigidbody.AddForce(rigidbody.velocity, ForceMode.VelocityChange);
		}
	}

	protected void turnPSOn() {
		foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>()) {
			ps.Play();
		}
	}

	protected void turnPSOff() {
		foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>()) {
			ps.Stop();
		}
	}
}
