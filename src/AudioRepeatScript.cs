using UnityEngine;

public class AudioRepeatScript : MonoBehaviour {
	public bool IsPlaying() {
		return false;
	}

	public void StartLoop() {
	}

	public void StopLoop() {
	}
}
