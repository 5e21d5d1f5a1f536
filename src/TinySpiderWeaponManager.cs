/*
 * Moves a spider-swarm weapon to the touch point while a touch begins or moves, and parks it off
 * screen when the touch ends. From Start onward, endless coroutines pulse the web image and run up
 * to three spiders back and forth between their start and end points. These animations last as
 * long as the object.
 */
using UnityEngine;
using System.Collections;

public class TinySpiderWeaponManager : WeaponManager {
	
	public GameObject spiderWeb;
	public GameObject webImage;
	public GameObject spider1;
	public GameObject spider2;
	public GameObject spider3;
	public Transform spiderEnd1;
	public Transform spiderEnd2;
	public Transform spiderEnd3;

	/// <summary>
	/// This is the length of each half of the web pulse: shrinking to 0.95 scale, then growing back
	/// to 1.
	/// </summary>
	public float webTime = 0.1f;
	public float spiderTimeMin = 0.2f;
	public float spiderTimeMax = 0.5f;

	public float swarmTime = 2;
	
	protected override void Start() {
		base.Start();
		// None of these loops end, so they run until the manager is destroyed or disabled.
		StartCoroutine(animateWeb());
		StartCoroutine(animateSpider(spider1,spiderEnd1));
		StartCoroutine(animateSpider(spider2,spiderEnd2));
		StartCoroutine(animateSpider(spider3,spiderEnd3));
	}
	
	public override void WeaponManagerAction(GameObject iTouchedGO, Vector3 iBeganPos, Vector3 iEndedPos, TouchType iTouchType) {
		
		base.WeaponManagerAction(iTouchedGO, iBeganPos, iEndedPos, iTouchType);
		
		if(iTouchType == TouchType.OnBegan || iTouchType == TouchType.OnMoved) {
			Vector3 newPos = iEndedPos;
			// The depth is fixed at -0.54, so only the touch's x and y are used.
			newPos.z = -0.54f;
			theTransform.position = newPos;
		}
		else if (iTouchType == TouchType.OnEnded) {
			theTransform.position = GHConst.POS_OFF_SCREEN;
		}
	}

	protected IEnumerator animateWeb() {
		// With no web image, the coroutine waits once and then ends.
		if(webImage != null) {
			for(;;) {
				GHTool.ScaleTo(webImage.gameObject, new Vector3(0.95f,0.95f,1f), webTime, null, null);
				yield return new WaitForSeconds(webTime);
				GHTool.ScaleTo(webImage.gameObject, new Vector3(1f, 1f,1f), webTime, null, null);
				yield return new WaitForSeconds(webTime);
			}
		}
		yield return new WaitForSeconds(webTime);
	}

	protected IEnumerator animateSpider(GameObject iSpider, Transform iSpiderEnd) {
		if(iSpider != null && iSpiderEnd != null) {
			// Both points are read once, in local space, so later moves of the end markers are
			// ignored.
			Vector3 beginPosition = iSpider.transform.localPosition;
			Vector3 endPosition = iSpiderEnd.localPosition;
			// Each spider draws its trip time once, between spiderTimeMin and spiderTimeMax (0.2
			// to 0.5 by default). It then keeps that time for every leg.
			float spiderTime = Random.Range(spiderTimeMin,spiderTimeMax);
			for(;;) {
				GHTool.Move(iSpider, beginPosition, endPosition, spiderTime, null, null);
				yield return new WaitForSeconds(spiderTime);
				GHTool.Move(iSpider, endPosition, beginPosition, spiderTime, null, null);
				yield return new WaitForSeconds(spiderTime);
			}
		}
		yield return new WaitForSeconds(webTime);
	}
}
