/*
 * Runs the edit mode of the subject list. While this panel is active, the read-only rows under
 * content are replaced by editable rows that carry each record's text and id, and editListItem
 * holds those rows. EditToggle both opens and closes the mode. Closing writes every row's text to
 * the database through SaveName, then reloads the current level through AddSubjectMenu. Delete
 * removes marked rows from the database and the scene, and two end-of-frame coroutines then
 * compact editListItem and restack the rows that remain.
 */
using UnityEngine;
using System.Collections;

public class AddSubjectEdit : MonoBehaviour {
	public GameObject btnExport;

    public GameObject MENU;

    private static AddSubjectEdit _current;
	public GameObject itemEdit;
	public UILabel editBtn;
	public GameObject addBtn;
	public Transform content;
	/// <summary>
	/// Editable rows created by OpenEdit, in the order of content's children; Delete leaves
	/// destroyed entries in place until CopyArrayItem compacts the array.
	/// </summary>
	GameObject[] editListItem;
	public bool markall;
	public UILabel markTxt;

	// Returns the instance of this singleton.
    public static AddSubjectEdit current
    {
        get
        {
            // First check that the static reference isn't broken, then do an expensive
            // search if possible.
            if (_current == null || !Application.isPlaying)
            {
                _current = FindObjectOfType(typeof(AddSubjectEdit)) as AddSubjectEdit;
            }

            return _current;
        }
    }

	public void SelectAll(){
		markall = !markall;

		if(markall){
			markTxt.text = "Unmark All";
		}else{
			markTxt.text = "Mark All";
		}

		// Indexes editListItem by content's child count, so both must hold the same rows.
		for(int i = 0;i < content.childCount;i++){
			editListItem[i].GetComponent<AddSubjectListItemEdit>().SelectAll(markall);
		}
	}

	public void CheckMark(){
		// markall is cleared first so that the SelectAll call below, which flips it, turns it on
		// and relabels the button Unmark All; the first unmarked row ends the search with the
		// plain Mark All label instead.
		markall = false;
		foreach(Transform item in content){
			if(!item.GetComponent<AddSubjectListItemEdit>().on){
				markTxt.text = "Mark All";
				return;
			}
		}
		SelectAll();
	}

	public void EditToggle(){
		gameObject.SetActive(!gameObject.activeSelf);
		if(!gameObject.activeSelf){
            btnExport.SetActive(true);
            addBtn.SetActive(true);
            MENU.SetActiveCollider(true,"Edit");
            editBtn.text = "Edit";
			editBtn.color = Color.black;
			// ClearList only schedules destruction, so SaveName on the next line can still read
			// the editable rows during this frame.
			AddSubjectMenu.current.ClearList();
			SaveName();
			AddSubjectMenu.current.Select(AddSubjectMenu.current.selectMenu.name);
		}else{
            btnExport.SetActive(false);
            addBtn.SetActive(false);
            MENU.SetActiveCollider(false, "Edit");
            editBtn.color = AddSubjectMenu.current.highlightColor;
			OpenEdit();
			markall = false;
			markTxt.text = "Mark All";
			editBtn.text = "Save"; 
		} 
	}

	public void OpenEdit(){
		// Copies each display row's label text and id before ClearList destroys those rows.
		editListItem = new GameObject[content.childCount];
		for(int i = 0;i < content.childCount;i++){ 
			editListItem[i] = Instantiate(itemEdit) as GameObject;
			editListItem[i].GetComponent<UIInput>().value = content.GetChild(i).GetComponent<UILabel>().text;
			editListItem[i].GetComponent<AddSubjectListItemEdit>().id = content.GetChild(i).GetComponent<AddSubjectListItem>().id;
		}
		AddSubjectMenu.current.ClearList();
		for(int i = 0;i < editListItem.Length;i++){
			editListItem[i].transform.parent = content;
			editListItem[i].transform.localScale = Vector3.one;
		}
		StartCoroutine("SortItemEdit");
	}

	IEnumerator SortItemEdit(){
		// Waiting for the end of the frame lets rows destroyed earlier in the frame vanish before
		// the layout runs; the null check skips deleted entries.
		yield return new WaitForEndOfFrame();
		for(int i = 0;i < editListItem.Length;i++){ 
			if(editListItem[i] != null){
				if(i == 0){
					editListItem[i].transform.localPosition = new Vector3(-875,356,-15);
				}else{
					// Each row sits 20 units below the previous row's sprite height, e.g. heights
					// of 40 give y values of 356, 296 and 236.
					editListItem[i].transform.localPosition = new Vector3(-875,editListItem[i - 1].transform.localPosition.y - 20 - editListItem[i-1].GetComponent<UISprite>().height,-15);
				}
			}
		}
	}
		
	/// <summary>
	/// Writes every row's current input text back as the name of its level's record.
	/// </summary>
	public void SaveName(){
		string level = AddSubjectMenu.current.selectMenu.name.ToLower();
		for(int i = 0;i < editListItem.Length;i++){
			QAController.EditLevel(level, editListItem[i].GetComponent<AddSubjectListItemEdit>().id, editListItem[i].GetComponent<UIInput>().value);
		}
	}

	public void Delete(){
		for(int i = 0;i < editListItem.Length;i++){
			if(editListItem[i].GetComponent<AddSubjectListItemEdit>().on){
				QAController.DeleteData(editListItem[i].GetComponent<AddSubjectListItemEdit>().id, AddSubjectMenu.current.selectMenu.name.ToLower(), "id");
				Destroy(editListItem[i]);
			}
		}
		StartCoroutine("CopyArrayItem");
		StartCoroutine("SortItemEdit");
	}
	IEnumerator CopyArrayItem(){
		yield return new WaitForEndOfFrame();
		// Destroyed rows now compare equal to null; with five rows where rows 1 and 3 were
		// deleted, temp becomes rows 0, 2 and 4 and is resized to 3.
		var temp = new GameObject[editListItem.Length];
		var	count = 0;
		for(int i = 0;i < editListItem.Length;i++){
			if(editListItem[i] != null){
				temp[count] = editListItem[i];
				count = count + 1;
			}
		}
		System.Array.Resize(ref temp,count);
		editListItem = temp;
	}  
}
