/*
 * Rocks the object back and forth with iTween: swingeff rotates to angle1 and on completion calls
 * swingeff2, which rotates to angle2 and calls swingeff again, looping until stopEffect halts all
 * tweens on the object.
 */
using UnityEngine;

public class SwingEffect : MonoBehaviour {
	public enum EaseType{linear, easeInExpo, easeOutExpo, easeInOutExpo, easeInQuad, easeOutQuad, easeInOutQuad, easeInCubic,
        easeOutCubic, easeInOutCubic, easeInQuart, easeOutQuart, easeInOutQuart, easeInQuint, easeOutQuint, easeInOutQuint, easeInSine,
        easeOutSine, easeInOutSine, easeInCirc, easeOutCirc, easeInOutCirc, spring, easeInBounce, easeOutBounce, easeInOutBounce, 
        easeInBack, easeOutBack, easeInOutBack, easeInElastic, easeOutElastic, easeInOutElastic};

	public EaseType easingType;
	public bool stop;	
	public float time = 0.5f;
	
	/// <summary>
	/// Euler angles in degrees; the defaults swing 10 degrees about z, from 5 to -5, each leg
	/// taking time seconds.
	/// </summary>
	public Vector3 angle1 = new Vector3 (1, 1, 5);
	public Vector3 angle2 = new Vector3 (1, 1, -5);

	// Use this for initialization
	void Start () {
		swingeff ();
	}
	
	void swingeff() {
		// The ease name is passed as a string, so the enum names must match iTween's ease names.
		iTween.RotateTo (gameObject, iTween.Hash ("name", "swingeffect", "rotation", angle1, "time", time, 
		 										"easetype", easingType.ToString(), "oncomplete", "swingeff2"));
	}
	
	void swingeff2() {
		iTween.RotateTo (gameObject, iTween.Hash ("name", "swingeffect", "rotation", angle2, "time", time, 
		 										"easetype", easingType.ToString(), "oncomplete", "swingeff"));
	}
	
	void swingeffReset(){
		iTween.RotateTo (gameObject, iTween.Hash ("name", "swingeffect", "rotation", Vector3.zero, "time", time, 
		 										"easetype", easingType.ToString(), "oncomplete", "swingeff"));
	}
	
	public void startEffect()
	{
		swingeff2 ();
	}
	
	public void stopEffect()
	{
		iTween.Stop (gameObject);
	}
}
