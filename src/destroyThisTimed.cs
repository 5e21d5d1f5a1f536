using UnityEngine;

// Destroys its object destroyTime after it starts (the time may be set right after AddComponent).
public class destroyThisTimed : MonoBehaviour {
	public float destroyTime;

	void Start() {
		Destroy(gameObject, destroyTime);
	}
}
