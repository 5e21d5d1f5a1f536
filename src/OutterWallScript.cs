using UnityEngine;

public class OutterWallScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

    protected virtual void OnTriggerEnter(Collider iCollider)
    {
        // The tag test runs first, so only tagged body parts are looked up.
        if (iCollider.gameObject.tag == GHConst.TAG_BODY_PART) {
            BodyPart bodyPart = iCollider.gameObject.GetComponent<BodyPart>();
            if (bodyPart != null) {
                bodyPart.DisableColliderShortly();
            }
        }
    }
}
