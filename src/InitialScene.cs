/*
 * Plays an intro transition chosen in the inspector while game time is frozen, then resumes it.
 * Start sets timeScale to 0 and enables the object's BoxCollider2D. It then uses SendMessage with
 * the enum value's name to call the method of that same name, so each enum member needs a matching
 * method. Every tween passes ignoretimescale so it can run at timeScale 0. Its oncomplete calls
 * StartScene, which disables the collider and sets timeScale back to 1.
 */
using UnityEngine;

public class InitialScene : MonoBehaviour {
	public enum FadeInType {
		FadeOut,
		FadeSpin,
		MoveFromLeft,
		MoveFromRight,
		MoveFromAbove,
		MoveFromDown,
		None
	}

	public FadeInType fadeInType;
	public float fadeInSpeed;


	// Use this for initialization
	void Start () {
		Time.timeScale = 0;
		gameObject.GetComponent<BoxCollider2D>().enabled = true;
		SendMessage (fadeInType.ToString());
	}

	/// <summary>
	/// Skips any animation and resumes the scene at once.
	/// </summary>
	void None()
	{
		StartScene ();
	}

	void FadeOut () {
		iTween.CameraFadeAdd(); 
		iTween.CameraFadeFrom( iTween.Hash( "amount",0.5f, "time", fadeInSpeed, "oncompletetarget", gameObject, "oncomplete", "StartScene","ignoretimescale",true));
	}

	void FadeSpin () {
		iTween.CameraFadeAdd(); 
		// Only the fade's completion calls StartScene.
		iTween.RotateFrom ( gameObject, iTween.Hash("rotation", new Vector3(0,0,180), "time", 0.9f, "ignoretimescale", true));
		iTween.CameraFadeFrom( iTween.Hash( "amount",0.5f, "time", fadeInSpeed, "oncompletetarget", gameObject, "oncomplete", "StartScene","ignoretimescale",true));
	}

	void MoveFromLeft()
	{
		// MoveFrom starts the object at the given position and tweens it back to where it is now
		// over fadeInSpeed seconds.
		iTween.MoveFrom(gameObject,iTween.Hash("position", new Vector3(10.24f, 0, 0), "time", fadeInSpeed,"oncompletetarget", gameObject, "oncomplete", "StartScene","ignoretimescale",true));
	}

	void MoveFromRight()
	{
		iTween.MoveFrom(gameObject,iTween.Hash("position", new Vector3(-10.24f, 0, 0), "time", fadeInSpeed,"oncompletetarget", gameObject, "oncomplete", "StartScene","ignoretimescale",true));
	}

	void MoveFromAbove()
	{
		iTween.MoveFrom(gameObject,iTween.Hash("position", new Vector3(0, -10.24f, 0), "time", fadeInSpeed,"oncompletetarget", gameObject, "oncomplete", "StartScene","ignoretimescale",true));
	}

	void MoveFromDown()
	{
		iTween.MoveFrom(gameObject,iTween.Hash("position", new Vector3(0, 10.24f, 0), "time", fadeInSpeed,"oncompletetarget", gameObject, "oncomplete", "StartScene","ignoretimescale",true));
	}

	void StartScene()
	{
		gameObject.GetComponent<BoxCollider2D>().enabled = false;
		Time.timeScale = 1;
	}
}
