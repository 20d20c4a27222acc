/*
 * Clickable row of the subject list that holds one record's id and text.
 */
using UnityEngine;

public class AddSubjectListItem : MonoBehaviour {

	public int id;
	public string txt;
	public GameObject HighLight;

	public void OnClickBtn(){
		// The selectId setter stores this id in the current level's slot, so at Objective the four
		// saved ids hold the whole chosen path before the FileManage scene loads; at any other
		// level the menu moves one level down.
		if(AddSubjectMenu.current.selectMenu.name == "Objective"){
			AddSubjectMenu.current.selectId = id;
			PlayerPrefs.SetInt("grade",AddSubjectMenu.current._selectId[0]);
			PlayerPrefs.SetInt("subject",AddSubjectMenu.current._selectId[1]);
			PlayerPrefs.SetInt("unit",AddSubjectMenu.current._selectId[2]);
			PlayerPrefs.SetInt("objective",AddSubjectMenu.current._selectId[3]);
			PlayerPrefs.Save();
			Application.LoadLevel("FileManage");
		}else{
			AddSubjectMenu.current.selectId = id;
			AddSubjectMenu.current.SelectNext(txt);
		}
	}

	public void OnHover(){
	}

	public void OnHoverOut(){
	}
}
