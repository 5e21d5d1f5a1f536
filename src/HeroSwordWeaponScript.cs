using UnityEngine;

public class HeroSwordWeaponScript : SwordActionMeleeWeaponScript {
	protected const float MAX_ANGLE = 45f;
	protected const float MIN_VELOCITY_TO_FLIP = 1f;

	protected bool useRotationAction;
	protected float velocity;
	protected float lastX;
	protected Vector3 lastPos;
	protected GameObject bloodPrefab;
	protected string bloodStringName;

	protected virtual void AddBlood() {
	}

	protected void SendBossMeleeDamage(Collision iCollision, bool iIsBeingDragged) {
	}

	protected void turnPSOn() {
	}

	protected void turnPSOff() {
	}
}
