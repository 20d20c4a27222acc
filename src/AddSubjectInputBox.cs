/*
 * Dialog for adding one record to the current level: enabling it titles it after the level and
 * empties the input, and Create passes non-empty text to AddSubjectMenu.AddData and then hides the
 * dialog.
 */
using UnityEngine;

public class AddSubjectInputBox : MonoBehaviour {
	public UILabel lable;
	public UILabel contentText;
	public Color positiveColor;
	public Color nagativeColor;
	public UIButton btnCreate;
	public UIInput input;
	// Use this for initialization
	void OnEnable () {
		lable.text = "Add " + AddSubjectMenu.current.selectMenu.name;
		input.value = string.Empty;
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void Create(){
		if(contentText.text != string.Empty){
				AddSubjectMenu.current.data.txt = contentText.text;
				AddSubjectMenu.current.AddData();

				Close();
		}
	}

	public void Close(){
		input.value = string.Empty;
		gameObject.SetActive(false);
	}
}
