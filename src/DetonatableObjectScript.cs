using UnityEngine;
using System.Collections;

public class DetonatableObjectScript : MonoBehaviour {
	protected float detonateDelay;

	protected virtual IEnumerator DetonateWithDelayIEnum() {
		yield break;
	}
}
