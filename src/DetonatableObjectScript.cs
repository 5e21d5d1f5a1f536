using UnityEngine;
using System.Collections;

/// <summary>
/// An object that explosions set off: an exploding weapon calls Detonate on each
/// DetonatableObjectScript in its reach, which runs DetonateWithDelayIEnum.
/// </summary>
public class DetonatableObjectScript : MonoBehaviour {
	protected float detonateDelay;

	public void Detonate() {
		StartCoroutine(DetonateWithDelayIEnum());
	}

	protected virtual IEnumerator DetonateWithDelayIEnum() {
		yield break;
	}
}
