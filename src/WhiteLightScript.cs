/*
 * Tints a full-screen overlay attached to the main camera and fades its alpha, either at once or
 * linearly over time after an optional delay. The SetAlpha overloads store the target and timing,
 * and Update applies the fade. Any visible alpha also moves the overlay to its chosen depth and
 * switches the FPS camera on. On the Spaceship stage, every SetAlpha call is ignored.
 */
using UnityEngine;

public class WhiteLightScript : MonoBehaviour {
	private Camera fpsCamera;
	protected Material mat;
	protected Color color;
	protected float alpha;
	private float desiredAlpha;
	private float startingAlpha;
	private float startAnimTime = -1f;
	private float animTime;
	
	protected Transform theTransform;
	
	private Color TimesColor = Color.white;
	
	/// <summary>
	/// The z position used while the overlay is visible; SetPositionFront and SetPositionBack
	/// choose between -2 and -0.475.
	/// </summary>
	private float startZ = -2;
	
	private void Start() {
		theTransform = transform;
		fpsCamera = PlayScene.instance.FPSCamera;
		transform.parent = PlayScene.instance.mainCamera.transform;
		mat = renderer.material;
		color = mat.color;
		doAlpha(alpha);
	}
	private float clampAlpha(float ialpha) {
		if (ialpha < 0f) {
			return 0f;
		}
		if (ialpha > 1f) {
			return 1f;
		}
		return ialpha;
	}
	
	public void SetPositionFront(){
		startZ = -2f;
	}
	
	public void SetPositionBack(){
		startZ = -0.475f;
	}
		
	public void SetAlpha(float ialpha) {
		SetAlpha(ialpha, Color.white);
	}
	
	public void SetAlpha(float ialpha, float ianimTime) {
		SetAlpha(ialpha, ianimTime, Color.white);
	}
	
	public void SetAlpha(float ialpha, float ianimTime, float idelay) {
		SetAlpha(ialpha, ianimTime, idelay, Color.white);
	}
	
	public void SetAlpha(float ialpha, Color iColor) {
		if(PlayScene.instance.GetCurrentStageID() == StageID.Spaceship){
			return;
		}
		
		TimesColor = iColor;
		
		ialpha = clampAlpha(ialpha);
		// Records the old alpha as the starting point of the change.
		startingAlpha = alpha;
		alpha = ialpha;
		doAlpha (alpha);
		// Cancels a running or delayed fade, which would overwrite this alpha.
		startAnimTime = -1f;
		if (alpha > 0f && fpsCamera.enabled==false) {
			fpsCamera.enabled = true;
		}
	}
	
	public void SetAlpha(float ialpha, float ianimTime, Color iColor) {
		if(PlayScene.instance.GetCurrentStageID() == StageID.Spaceship){
			return;
		}
		
		TimesColor = iColor;
		
		ialpha = clampAlpha(ialpha);
		startingAlpha = alpha;
		desiredAlpha = ialpha;
		// Timed fades only record their start, and Update moves alpha. startingAlpha is the alpha
		// at call time, even when the fade is delayed.
		startAnimTime = Time.time;
		animTime = ianimTime;
	}
	
	public void SetAlpha(float ialpha, float ianimTime, float idelay, Color iColor) {
		if(PlayScene.instance.GetCurrentStageID() == StageID.Spaceship){
			return;
		}
		
		TimesColor = iColor;
		
		ialpha = clampAlpha(ialpha);
		startingAlpha = alpha;
		desiredAlpha = ialpha;
		startAnimTime = Time.time + idelay;
		animTime = ianimTime;
	}
	
	private void Update() {
		
		if(alpha > 0){
			theTransform.position = new Vector3(theTransform.position.x, theTransform.position.y, startZ);
		}
		else{
			// At zero alpha, the overlay is moved to z 100.
			theTransform.position = new Vector3(theTransform.position.x, theTransform.position.y, 100);
		}
		
		if (alpha > 0f && fpsCamera.enabled==false) {
			fpsCamera.enabled = true;
		}
		if (startAnimTime >= 0f) {
			if (Time.time >= startAnimTime) {
				if (Time.time < startAnimTime + animTime) {
					// Linear interpolation: a fade from 0 to 1 over 2 seconds gives 0.25 half a
					// second in.
					alpha = startingAlpha + (desiredAlpha - startingAlpha) * ((Time.time - startAnimTime) / animTime);
					doAlpha (alpha);
				} 
				else {
					alpha = desiredAlpha;
					doAlpha (alpha);
					// A value of -1 marks that no fade is pending.
					startAnimTime = -1f;
				}
			}
		}
	}
	
	private void doAlpha(float ialpha) {
		// Only the alpha varies here; the colour comes from the last SetAlpha call.
		renderer.material.color = new Color(TimesColor.r, TimesColor.g, TimesColor.b, ialpha);
	}
}
