using UnityEngine;

// Destroys its object destroyTime after it starts or its timer was last reset.
public class AutoDestroyObject : MonoBehaviour {
	public float destroyTime = 5f;

	private float timerStart;

	void Start() {
		ResetDestroyTimer();
	}

	void Update() {
		if (Time.time - timerStart >= destroyTime) {
			Destroy(gameObject);
		}
	}

	public void ResetDestroyTimer() {
		timerStart = Time.time;
	}
}
