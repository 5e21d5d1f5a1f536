using UnityEngine;

public class SwordActionMeleeWeaponScript : WeaponScript {
	protected bool IsBeingDragged;
	protected DraggableObject dragScript;
	protected float hitBossVelocitySquare;
	protected GameObject[] explosionPSRROnBossPrefab;

	protected virtual void OnDragBegin() {
	}

	protected virtual void OnDragMoved() {
	}

	protected virtual void OnDragEnd() {
	}

	protected void AddForceAndTorque(float iForce, float iTorque, float iRadius, float iUpwardMult, Vector3 iPosition) {
	}
}
