using UnityEngine;

public class AutoDestroyObject : MonoBehaviour {
	public void ResetDestroyTimer() {
	}
}
