/*
 * Clicking stores OFFLINE MODE under showEmail, saves preferences and loads scene index 2.
 */
using UnityEngine;

public class Offline : MonoBehaviour {
	public UILabel status;
	string[] playerData;
	string did;
	

	public void OnClick() {

		PlayerPrefs.SetString("showEmail","OFFLINE MODE");
		PlayerPrefs.Save();
		Application.LoadLevel(2);

	}

}
