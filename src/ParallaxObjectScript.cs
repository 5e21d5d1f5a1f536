using UnityEngine;

public class ParallaxObjectScript : MonoBehaviour {
    public float parallaxAmount = 1;

	/// <summary>
	/// The object moves by the camera's displacement times parallaxAmount; 0 holds it still and 1
	/// moves it with the camera.
	/// </summary>
	public void updateCameraMove (Vector3 cameraDisplacement) {
		// Ignore the screen turned off version
		if(this != null && transform != null){
			transform.position += cameraDisplacement*parallaxAmount;
		}
	}
}
