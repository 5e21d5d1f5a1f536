using UnityEngine;

public class destroyThisTimed : MonoBehaviour {
	public float destroyTime;
}
