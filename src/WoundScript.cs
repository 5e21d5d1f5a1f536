/*
 * Shows a wound sprite on one boss body part and removes it after a set time. SetWoundImage picks
 * the sprite frame from a name built from the wound ID, body part and level, then starts the
 * removal timer. That timer fades the wound and destroys its object. CheckIfWoundHasMoreLevel
 * probes the same name pattern for the next level.
 */
using UnityEngine;
using System.Collections;

public class WoundScript: MonoBehaviour {
	public int woundLevel;
	public BodyPartType bodyPart;
	public WoundID woundID;
	
	public tk2dSprite woundSprite;//assigned in inspector, or GetComponent<tk2dSprite> will be called;
	
	public float woundLastTime = 5f;
	public float fadeOutTime = .5f;
	
	protected virtual void Start() {
	
	}
	protected virtual void Update() {
	

	}
	
	private IEnumerator DestoryWound(float iDur) {
		yield return new WaitForSeconds(iDur);
		GHTool.FadeTo(gameObject, 0, fadeOutTime);
		// The extra half second lets the fade finish before the object is destroyed.
		yield return new WaitForSeconds(fadeOutTime+.5f);
		Destroy(gameObject);
	}
	
	public IEnumerator DestroyWoundNow(float iFadeTime) {
		GHTool.FadeTo(gameObject, 0, iFadeTime);
		yield return new WaitForSeconds(iFadeTime + .5f);
		Destroy(gameObject);
	}
	
//-----------drastically new system relies on tk2dsprite name to find the right wound texture
	public virtual void SetWoundImage(WoundID iWoundID, int iWoundLevel, float iDur) {
		
		woundID = iWoundID;
		woundLevel = iWoundLevel;

		tk2dSprite sprite = GetWoundSprite();
		
		int frame = sprite.GetSpriteIdByName("Wound_" + woundID.ToString() + "_" + bodyPart.ToString() +"_"+ woundLevel);
		
		// A frame id of 0 is treated as no match, which leaves the current frame in place.
		if (frame!=0) {
			sprite.spriteId = frame;
		}
		
		SetWoundDestroyTime(iDur);
	}
	//-----------drastically new system relies on tk2dsprite name to find the right wound texture
	public virtual void SetWoundImage(WoundID iWoundID, int iWoundLevel) {
		SetWoundImage(iWoundID, iWoundLevel, -1f);
	}
	
	public virtual void ResetWoundDestroyTimer() {
		StopAllCoroutines();
		StartCoroutine(DestoryWound(woundLastTime));
	}
	
//Need to know how maximum wound
	public virtual bool CheckIfWoundHasMoreLevel() {
		bool result = false;
		
		tk2dSprite sprite = GetWoundSprite();
		
		// Uses the same name with level + 1; a non-zero id means a higher level exists.
		int frame = sprite.GetSpriteIdByName("Wound_" + woundID.ToString() + "_" + bodyPart.ToString() +"_"+ (woundLevel+1));
		
		
		if (frame!=0) result = true;
		
		return result;
	}
	
	private tk2dSprite GetWoundSprite(){
		if(woundSprite == null){
			return gameObject.GetComponent<tk2dSprite>();
		}
		else{
			return woundSprite;
		}
	}
	
	public virtual void SetWoundDestroyTime(float iDur) {
		StopAllCoroutines();
		// A non-positive duration, such as the -1 from the two-argument overload, keeps the
		// previous woundLastTime, which is 5 seconds by default. StopAllCoroutines drops any
		// running removal so the timer starts over.
		if(iDur>0) woundLastTime = iDur;
		StartCoroutine(DestoryWound(woundLastTime));
		
	}
	

}
