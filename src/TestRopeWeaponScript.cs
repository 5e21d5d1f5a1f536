/*
 * Keeps the LineRenderer's vertices on the ropeSections positions. Start fills them once, then
 * Update refreshes them at most once every updateRate seconds of game time.
 */
using UnityEngine;

public class TestRopeWeaponScript : MonoBehaviour {

	public GameObject[] ropeSections;
	LineRenderer theRenderer;
	protected double timestamp;
	public double updateRate = 0.02f;

	// Use this for initialization
	void Start () {
		theRenderer = gameObject.GetComponent<LineRenderer>();
		// Vertex 0 starts at this object's own position, but the first refresh in Update replaces
		// it with ropeSections[0].
		theRenderer.SetPosition(0, transform.position);
		for(int i = 1; i < ropeSections.Length; i++) {
			theRenderer.SetPosition(i, ropeSections[i].gameObject.transform.position);
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(Time.time - timestamp > updateRate) {
			timestamp = Time.time;
			for(int i = 0; i < ropeSections.Length; i++) {
				theRenderer.SetPosition(i, ropeSections[i].gameObject.transform.position);
			}
		}
	}
}
