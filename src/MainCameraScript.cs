using UnityEngine;

public class MainCameraScript : MonoBehaviour {
	public void shakeCamera(float iDuration, float iAmount) {
	}

	public void AddScreenBlood() {
	}
}
