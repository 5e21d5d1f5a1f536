using UnityEngine;

public class BodyPart : MonoBehaviour {
	public GameObject hairGO;

	public void DisableColliderShortly() {
	}

	public tk2dSprite GetBodyPartSprite() {
		return null;
	}
}
