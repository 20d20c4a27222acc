/*
 * Fades the object's alpha between 0.5 and 1 in an endless iTween loop, showFade and showFade2
 * calling each other on completion.
 */
using UnityEngine;

public class fadeEffect : MonoBehaviour {
	public float ranCount;
	public float ranTime1 = 0.5f;
	public float ranTime2 = 1.5f;
	// Use this for initialization
	void Start () {
		showFade ();
		// A leg duration between ranTime1 and ranTime2, reused by later legs.
		ranCount = Random.Range (ranTime1, ranTime2);
	}
	
	void showFade() {
		iTween.FadeTo (gameObject, iTween.Hash ("name", "fadeEffect", "time", ranCount, "alpha", 0.5f,  "oncomplete", "showFade2"));
	}
	void showFade2() {
		iTween.FadeTo (gameObject, iTween.Hash ("name", "fadeEffect", "time", ranCount, "alpha", 1, "oncomplete", "showFade"));
	}
	
	
	public void startEffect()
	{
		showFade ();
	}
	
	public void stopEffect()
	{
		iTween.Stop (gameObject);
	}
	// Update is called once per frame
	void Update () {
	
	}
}
