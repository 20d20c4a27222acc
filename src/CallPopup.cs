/*
 * Activates or deactivates whatever GameObject a caller passes to either method.
 */
using UnityEngine;

public class CallPopup : MonoBehaviour {

	public void OpenPopup(GameObject popup){
		popup.SetActive(true);
	}
	
	public void ClosePopup(GameObject popup){
		popup.SetActive(false);
	}
}
