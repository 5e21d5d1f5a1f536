using UnityEngine;

public class StageScript : MonoBehaviour {
	protected Vector3 defaultSpawnPos;

	protected virtual void Awake() {
	}

	protected virtual void Start() {
	}
}
