using UnityEngine;

public class OutterWallScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

    protected virtual void OnTriggerEnter(Collider iCollision)
    {
        // The tag test runs first, so only tagged body parts are looked up.
        if (iCollision.gameObject.tag == GHConst.TAG_BODY_PART) {
            BodyPart bodyPart = iCollision.gameObject.GetComponent<BodyPart>();
            if (bodyPart != null) {
                bodyPart.DisableColliderShortly();
            }
        }
    }
}
