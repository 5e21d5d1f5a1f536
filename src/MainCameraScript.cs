using UnityEngine;

public class MainCameraScript : MonoBehaviour {
	private const float SCREEN_BLOOD_TIME = 2f;

	private Transform theTransform;
	private Vector3 shakeOffset;
	private float shakeAmount;
	private float shakeEndTime;

	void Awake() {
		theTransform = transform;
	}

	// The shake offset of one frame is taken back in the next, so the shake adds to the camera's
	// other moves.
	void Update() {
		theTransform.position -= shakeOffset;
		shakeOffset = Vector3.zero;
		if (Time.time < shakeEndTime) {
			shakeOffset = Random.insideUnitCircle * shakeAmount;
			theTransform.position += shakeOffset;
		}
	}

	public void shakeCamera(float iDuration, float iAmount) {
		shakeEndTime = Time.time + iDuration;
		shakeAmount = iAmount;
	}

	/// <summary>
	/// A blood splash in front of the camera at a random spot, fading out and gone after
	/// SCREEN_BLOOD_TIME.
	/// </summary>
	public void AddScreenBlood() {
		GameObject bloodGO = new GameObject("ScreenBlood", typeof(tk2dSprite));
		bloodGO.GetComponent<tk2dSprite>().SetSprite("ScreenBlood");
		bloodGO.transform.parent = theTransform;
		bloodGO.transform.localPosition = (Vector3)(Random.insideUnitCircle * GetComponent<Camera>().orthographicSize) + Vector3.forward;
		GHTool.FadeTo(bloodGO, 0, SCREEN_BLOOD_TIME);
		Destroy(bloodGO, SCREEN_BLOOD_TIME);
	}
}
