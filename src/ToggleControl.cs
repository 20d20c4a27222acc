/*
 * When clicked, waits until the end of the frame and then reads tg. If it is on, the colliders of
 * both popup lists are disabled and their sprites tinted colorDis. If it is off, the colliders are
 * enabled again and the sprites set back to white.
 */
using UnityEngine;
using System.Collections;

public class ToggleControl : MonoBehaviour {

	public UIToggle	tg;
	public UIScrollablePopupList	couse;
	public UIScrollablePopupList	module;
	public Color	colorDis;

	// Use this for initialization
	void Start () {
	
	}
	
	public void OnClick()
	{
		StartCoroutine(SetValue());
	}
	
	IEnumerator	SetValue()
	{
		// tg.value is read only after this frame ends, not at the moment of the click.
		yield return new WaitForEndOfFrame();

		if(tg.value)
		{
			print("SetValue 1 :"+tg.value);
			couse.gameObject.GetComponent<Collider>().enabled = false;
			module.gameObject.GetComponent<Collider>().enabled = false;
			couse.gameObject.GetComponent<UISprite>().color = colorDis;
			module.gameObject.GetComponent<UISprite>().color = colorDis;
		}
		else
		{
			print("SetValue 2 :"+tg.value);
			couse.gameObject.GetComponent<Collider>().enabled = true;
			module.gameObject.GetComponent<Collider>().enabled = true;
			couse.gameObject.GetComponent<UISprite>().color = Color.white;
			module.gameObject.GetComponent<UISprite>().color = Color.white;
		}
	}
}
