using UnityEngine;
using System.Collections;

/// <summary>
/// An object that explosions set off: an exploding weapon starts DetonateWithDelayIEnum by name
/// on each DetonatableObjectScript it reaches (ArrowWeaponScript.DetonateObject).
/// </summary>
public class DetonatableObjectScript : MonoBehaviour {
	public float detonateDelay;

	protected virtual IEnumerator DetonateWithDelayIEnum() {
		yield break;
	}
}
