using UnityEngine;

/// <summary>
/// The stage root. Its geometry is relative to its position: the floor and roof heights, and the
/// depth from which a wall counts as the back wall.
/// </summary>
public class StageScript : MonoBehaviour {
	public Vector3 defaultSpawnPos;
	public float floorY = -0.4f;
	public float roofY = 1f;
	public float backWallZ = 0.5f;

	protected virtual void Awake() {
	}

	protected virtual void Start() {
	}
}
