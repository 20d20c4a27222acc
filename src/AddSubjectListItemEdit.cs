/*
 * Checkbox state of one editable row. Select flips it on a click and then has AddSubjectEdit
 * re-sync its Mark All label. SelectAll sets it without that callback, and CheckMark relies on
 * SelectAll itself.
 */
using UnityEngine;

public class AddSubjectListItemEdit : MonoBehaviour {
	public int id;
	public string txt;
	public Sprite toggleon;
	public Sprite toggleoff;
	public UI2DSprite toggle;
	public bool on;
	public void Select(){
		on = !on;	
		if(on){
			toggle.sprite2D = toggleon;
		}else{
			toggle.sprite2D = toggleoff;
		}
		AddSubjectEdit.current.CheckMark();
	}

	public void SelectAll(bool t){
		on = t;
		if(on){
			toggle.sprite2D = toggleon;
		}else{
			toggle.sprite2D = toggleoff;
		}
	}
}
