using UnityEngine;

/// <summary>
/// An object the player can drag; PlayScene moves it with the touch, and its scripts get
/// OnDragBegin, OnDragMoved and OnDragEnd.
/// </summary>
public class DraggableObject : MonoBehaviour {
	public bool isDraggable = true;
	public bool isBeingDragged;
	private Vector3 dragPos;

	public void BeginDrag() {
		isBeingDragged = true;
		dragPos = transform.position;
		SendMessage("OnDragBegin", SendMessageOptions.DontRequireReceiver);
	}

	// Keeps the object's z; its rigidbody gets the touch's own velocity, so a release throws it.
	public void DragTo(Vector3 iTouchPos) {
		Vector3 newPos = new Vector3(iTouchPos.x, iTouchPos.y, transform.position.z);
		if (rigidbody != null) {
			rigidbody.velocity = (newPos - dragPos) / Time.deltaTime;
		}
		dragPos = newPos;
		transform.position = newPos;
		SendMessage("OnDragMoved", SendMessageOptions.DontRequireReceiver);
	}

	public void EndDrag() {
		isBeingDragged = false;
		SendMessage("OnDragEnd", SendMessageOptions.DontRequireReceiver);
	}
}
