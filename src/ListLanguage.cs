/*
 * Fills a popup list with languages stored in PlayerPrefs and saves the player's choice, then
 * reloads the current scene. Entries are read from numbered keys starting at 1, and the first
 * empty name ends the list.
 */
using UnityEngine;

public class ListLanguage : MonoBehaviour {
	int id;
	
	void Start(){
		int a = 0;
		while (true)
		{
			a ++;
			if (PlayerPrefs.GetString("localName"+a) == string.Empty) break;
			GetComponent<UIPopupList>().AddItem(PlayerPrefs.GetString("localName"+a),PlayerPrefs.GetInt("localId"+a));
			// Restores the saved selection, if there is one; this runs inside the loop, once after
			// each item is added.
			if (PlayerPrefs.GetString("localNameSelected") != string.Empty)
			GetComponent<UIPopupList>().value = PlayerPrefs.GetString("localNameSelected");
		}	
	}

	public void ChangeLanguage(UIPopupList localSelected)
	{	
		if(PlayerPrefs.GetString("localNameSelected")!=localSelected.value){
			print("ChangeLanguage");
			ReloadSceneForLocal ((int)localSelected.data,localSelected.value);
			Application.LoadLevel(Application.loadedLevel);
		}
	}

	public void CallReloadSceneForLocal(UIPopupList localSelected)
	{
	
		print ("ReloadSceneForLocal");
		ReloadSceneForLocal ((int)localSelected.data,localSelected.value);
		Application.LoadLevel(Application.loadedLevel);
	}

	public void ReloadSceneForLocal(int localId,string localName)
	{
		PlayerPrefs.SetInt("localSelected",localId);
		PlayerPrefs.SetString("localNameSelected",localName);
		PlayerPrefs.Save();
	}
}
