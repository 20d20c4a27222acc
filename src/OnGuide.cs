/*
 * Shows a tooltip one second after the pointer enters, with text read from PlayerPrefs under
 * description and placed relative to the button. Leaving cancels a pending popup and destroys a
 * shown one.
 */
using UnityEngine;
using SimpleSQL;

public class OnGuide : MonoBehaviour 
{
	public GameObject PrefPopupGuide;
	public string description;
	public Vector3 addPosFromOrigin;
	
	private SQLiteQuery qr;
	private GameObject go;
	private string language;
	private bool isCallPopup = false;
	
	public void OnBtnHover()
	{
		if(GetComponent<UILabel>())
		{
			// A label reading "Save" gets no tooltip.
			if(GetComponent<UILabel>().text == "Save")
			{
				return ;
			}
		}
		Invoke("CallPopup", 1);
	}
	
	private void CallPopup()
	{
		// Skips creation while a popup already exists, so repeated hovers don't stack.
		if(!go)
		{
			go = (GameObject)Instantiate(PrefPopupGuide);
			go.GetComponent<UILabel>().text = PlayerPrefs.GetString(description);
			
			go.transform.parent = this.transform.parent;
			go.transform.localScale = Vector3.one;
			// Offsets x and y from the button's local position and keeps its z.
			go.transform.localPosition = new Vector3(this.transform.localPosition.x + addPosFromOrigin.x,this.transform.localPosition.y +  addPosFromOrigin.y, this.transform.localPosition.z);
			iTween.MoveBy(go, iTween.Hash("time",0.5f, "y", -0.1f));
		}
	}
	
	public void OnBtnHoverOut()
	{
		this.CancelInvoke("CallPopup");
		if (go)
		{
			Destroy(go);
		}
	}
	
	private void DestroyGo()
	{
		print ("de3s");
		Destroy(go);
	}
}
