using UnityEngine;

/// <summary>
/// Shakes its object around its place while shakeFlag is set, and puts it back when cleared.
/// </summary>
public class AutoShakeScript : MonoBehaviour {
	private const float SHAKE_DISTANCE = 0.01f;

	public bool shakeFlag;

	private Transform theTransform;
	private Vector3 restPosition;
	private bool isShaking;

	void Start() {
		theTransform = transform;
	}

	void Update() {
		if (shakeFlag) {
			if (!isShaking) {
				isShaking = true;
				restPosition = theTransform.localPosition;
			}
			theTransform.localPosition = restPosition + (Vector3)(Random.insideUnitCircle * SHAKE_DISTANCE);
		}
		else if (isShaking) {
			isShaking = false;
			theTransform.localPosition = restPosition;
		}
	}
}
