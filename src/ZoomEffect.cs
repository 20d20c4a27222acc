/*
 * Pulses the object's scale with iTween between scale and its starting size, each leg lasting time
 * seconds; zoomeff and zoomeff2 call each other on completion until stopEffect halts the object's
 * tweens.
 */
using UnityEngine;

public class ZoomEffect : MonoBehaviour {
	public enum EaseType{linear, easeInExpo, easeOutExpo, easeInOutExpo, easeInQuad, easeOutQuad, easeInOutQuad, easeInCubic,
        easeOutCubic, easeInOutCubic, easeInQuart, easeOutQuart, easeInOutQuart, easeInQuint, easeOutQuint, easeInOutQuint, easeInSine,
        easeOutSine, easeInOutSine, easeInCirc, easeOutCirc, easeInOutCirc, spring, easeInBounce, easeOutBounce, easeInOutBounce, 
        easeInBack, easeOutBack, easeInOutBack, easeInElastic, easeOutElastic, easeInOutElastic};

	public EaseType easingType;
	public bool stop;
	public Vector3 scale = new Vector3 (1, 1, 1);
	public float time = 1.0f;
	
	private Vector3 oriscale;

	// Use this for initialization
	void Start () {
		// Must be captured before the first tween, or zoomeff2 would return to an already enlarged
		// scale.
		oriscale = transform.localScale;
		zoomeff ();
	}
	
	void zoomeff() {
		iTween.ScaleTo (gameObject, iTween.Hash ("name", "zoomeffect", "scale", scale, "time", time, 
		 										"easetype", easingType.ToString(), "oncomplete", "zoomeff2"));
	}
	
	void zoomeff2() {
		iTween.ScaleTo (gameObject, iTween.Hash ("name", "zoomeffect", "scale", oriscale, "time", time, 
		 										"easetype", easingType.ToString(), "oncomplete", "zoomeff"));

	}
	
	public void startEffect()
	{
		// Restarts with the leg back toward the starting size.
		zoomeff2 ();
	}
	
	public void stopEffect()
	{
		iTween.Stop (gameObject);
	}
}
