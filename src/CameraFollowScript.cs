using UnityEngine;

public class CameraFollowScript : MonoBehaviour {
	public float minY;
	public float maxY;
}
