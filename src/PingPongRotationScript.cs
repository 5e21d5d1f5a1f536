/*
 * Swings the object back and forth. Each time the timer passes rotateTime, it starts a rotation by
 * rotateAmount that lasts rotateTime, then flips the amount's sign for the return swing.
 */
using UnityEngine;

public class PingPongRotationScript : MonoBehaviour {
    public float rotateTime = .5f;
    public Vector3 rotateAmount = Vector3.zero;
    public bool autostart = true;
    public EZAnimation.EASING_TYPE easingType = EZAnimation.EASING_TYPE.QuadraticIn;
    
    protected float bounceTimer = 0;
    
	// Use this for initialization
	void Start () {
        if (autostart) {
            // Lets the first swing start on the first Update instead of after one full rotateTime.
            bounceTimer = rotateTime;
        }
	}
	
	// Update is called once per frame
	void Update () {
        bounceTimer += Time.deltaTime;
        
        if (bounceTimer > rotateTime) {
            GHTool.RotateBy(gameObject, rotateAmount, rotateTime, 0, easingType); 
            bounceTimer = 0;
            rotateAmount *= -1;
        }
	}
}
