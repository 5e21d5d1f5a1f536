using UnityEngine;

/// <summary>
/// On a stage: keeps the boss's body in the main camera's view vertically, between minY and maxY.
/// </summary>
public class CameraFollowScript : MonoBehaviour {
	public float minY = -0.5f;
	public float maxY = 1f;

	private Transform cameraTransform;
	private float followY;

	void Start() {
		cameraTransform = PlayScene.instance.mainCamera.transform;
		followY = cameraTransform.position.y;
	}

	// Moves by the change of the followed height, and the stage's parallax objects with it.
	void LateUpdate() {
		BossScript boss = PlayScene.instance.GetBoss();
		if (boss == null) {
			return;
		}
		float newY = Mathf.Clamp(boss.body.transform.position.y, minY, maxY);
		Vector3 displacement = new Vector3(0, newY - followY, 0);
		followY = newY;
		cameraTransform.position += displacement;
		foreach (ParallaxObjectScript parallaxObject in GetComponentsInChildren<ParallaxObjectScript>()) {
			parallaxObject.updateCameraMove(displacement);
		}
	}
}
