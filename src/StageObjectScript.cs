using UnityEngine;

public class StageObjectScript : MonoBehaviour {
	protected const float MAX_SWIPE_TIME = 1f;

	public bool canClick;
	protected bool canApplyStageObject;

	protected virtual void Start() {
	}

	protected virtual void Update() {
	}

	protected virtual void ClickAction(Vector3 iBeganPos, Vector3 iCurrentPos) {
	}

	protected virtual void SwipeAction(Vector2 iSwipeNormalizedDirection, float iSwipeForce) {
	}

	protected virtual void ApplyStageObjectAction(GameObject iTouchedStageObject) {
	}
}
