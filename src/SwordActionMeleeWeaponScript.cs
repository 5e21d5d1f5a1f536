using UnityEngine;

/// <summary>
/// A weapon the player drags (its DraggableObject sends OnDragBegin, OnDragMoved and OnDragEnd);
/// it hurts the boss when it hits at hitBossVelocitySquare or faster.
/// </summary>
public class SwordActionMeleeWeaponScript : WeaponScript {
	public float hitBossVelocitySquare = 1f;

	protected bool IsBeingDragged;
	protected DraggableObject dragScript;

	protected override void Start() {
		base.Start();
		dragScript = GetComponent<DraggableObject>();
	}

	protected virtual void OnDragBegin() {
		IsBeingDragged = true;
	}

	protected virtual void OnDragMoved() {
	}

	protected virtual void OnDragEnd() {
		IsBeingDragged = false;
	}

	protected void AddForceAndTorque(float iForce, float iTorque, float iRadius, float iUpwardMult, Vector3 iPosition) {
		PushBodies(iForce, iTorque, iRadius, iUpwardMult, iPosition);
	}
}
