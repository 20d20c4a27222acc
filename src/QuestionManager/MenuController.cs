/*
 * Deactivates every menu tab under this object except the one passed in, through each tab's
 * MenuInteraction.
 */
using UnityEngine;

namespace QuestionManager{
	public class MenuController : MonoBehaviour {
		// Use this for initialization
		void Start () {
		}
		
		public void InActiveMenu(GameObject self){
			foreach (Transform menu in gameObject.transform) {
				if(menu.gameObject != self){
					menu.GetComponent<MenuInteraction>().InActiveSelf();
				}
			}
		}
	}
}
