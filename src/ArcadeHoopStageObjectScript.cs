using UnityEngine;
using System.Collections;

public class ArcadeHoopStageObjectScript : StageObjectScript {
	private const float HOLD_TIME = 3f;

	private float releaseTime;

	/// <summary>
	/// Holds the boss's head still in the hoop until HOLD_TIME after the last call, then lets it go.
	/// </summary>
	public void AttachBossToHoop() {
		Rigidbody headBody = PlayScene.instance.GetBoss().head.rigidbody;
		headBody.position = new Vector3(transform.position.x, transform.position.y, headBody.position.z);
		headBody.velocity = Vector3.zero;
		bool isHolding = Time.time < releaseTime;
		releaseTime = Time.time + HOLD_TIME;
		if (!isHolding) {
			StartCoroutine(HoldBossHead(headBody));
		}
	}

	private IEnumerator HoldBossHead(Rigidbody iHeadBody) {
		bool wasKinematic = iHeadBody.isKinematic;
		iHeadBody.isKinematic = true;
		while (Time.time < releaseTime) {
			yield return null;
		}
		iHeadBody.isKinematic = wasKinematic;
	}
}
