using UnityEngine;

public class DraggableObject : MonoBehaviour {
	public bool isDraggable;
	public bool isBeingDragged;
}
