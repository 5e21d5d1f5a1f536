using UnityEngine;

public class StageObjectScript : MonoBehaviour {
	protected const float MAX_SWIPE_TIME = 1f;
	// A touch that moves less than this (world units) is a tap.
	protected const float MIN_SWIPE_DISTANCE = 0.1f;

	public bool canClick = true;
	protected bool canApplyStageObject;

	protected virtual void Start() {
	}

	protected virtual void Update() {
	}

	/// <summary>
	/// PlayScene's touch on this object, ended after iTouchTime seconds: a tap clicks it, a swipe
	/// within MAX_SWIPE_TIME swipes it with the force distance / time.
	/// </summary>
	public void TouchAction(Vector3 iBeganPos, Vector3 iEndedPos, float iTouchTime) {
		if (!canClick) {
			return;
		}
		Vector2 swipe = iEndedPos - iBeganPos;
		if (swipe.magnitude < MIN_SWIPE_DISTANCE) {
			ClickAction(iBeganPos, iEndedPos);
		}
		else if (iTouchTime <= MAX_SWIPE_TIME) {
			SwipeAction(swipe.normalized, swipe.magnitude / iTouchTime);
		}
	}

	protected virtual void ClickAction(Vector3 iBeganPos, Vector3 iCurrentPos) {
	}

	protected virtual void SwipeAction(Vector2 iSwipeNormalizedDirection, float iSwipeForce) {
	}

	protected virtual void ApplyStageObjectAction(GameObject iTouchedStageObject) {
	}

	// A boss part touching the object (or a collider under its rigidbody) while canApplyStageObject
	// is set gets the object's action.
	void OnCollisionEnter(Collision iCollision) {
		if (canApplyStageObject && iCollision.gameObject.tag == GHConst.TAG_BODY_PART) {
			ApplyStageObjectAction(iCollision.gameObject);
		}
	}
}
