/*
 * At start, swaps a label's text for the localized string stored in PlayerPrefs and adds Setting
 * and Exit items to a popup list.
 */
using UnityEngine;

public class OnSwitchLang : MonoBehaviour 
{
	public string description;

	// Use this for initialization
	void Start () 
	{
		string text = string.Empty;
		
		if(GetComponent<UILabel>())
		{
			// Under a parent whose name contains "Menu", the label's own text becomes the lookup
			// key.
			if(transform.parent.name.Contains("Menu"))
			{
				description = transform.GetComponent<UILabel>().text.SetThai();
			}

			// An empty key leaves the label text unchanged.
			if(description != string.Empty)
			{
				GetComponent<UILabel>().text = PlayerPrefs.GetString(description).SetThai();
			}
		}
		
		if(GetComponent<UIPopupList>())
		{
			GetComponent<UIPopupList>().AddItem (PlayerPrefs.GetString ("CCC_SETTING"), "Setting");
			GetComponent<UIPopupList>().AddItem (PlayerPrefs.GetString ("CCC_EXIT"), "Exit");
		}
	}
}
