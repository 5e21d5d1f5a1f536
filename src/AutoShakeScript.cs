using UnityEngine;

public class AutoShakeScript : MonoBehaviour {
	public bool shakeFlag;
}
