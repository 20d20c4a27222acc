/*
 * Swaps the file list under content between plain file rows built by MenuFile and editable rows
 * built from itemEdit, in either an edit mode or an export mode. EditToggle and ExportToggle flip
 * this object's active state. Opening hides the other buttons and calls OpenEdit or OpenExport;
 * closing restores the buttons, then saves the edited names or exports the marked rows before
 * MenuFile rebuilds its rows. editListItem holds the edit rows in the same order as content's
 * children and MenuFile.fileName, and SelectAll, SaveName and Delete rely on that. Delete removes
 * marked files from the database and disk, then two end-of-frame coroutines compact and re-lay the
 * rows.
 */
using UnityEngine;
using System.Collections;
using Mono.Data.Sqlite;
using System.Collections.Generic;
using System.IO;
using System;

public class AddFileContentEdit : MonoBehaviour {
	public GameObject MENU;
	private		static	AddFileContentEdit _current;
	public GameObject itemEdit;
	public GameObject addBtn;
	public GameObject btnExport;
	public GameObject btnImport;
	public GameObject btnDL;
	public GameObject btnUL;
	public GameObject btnEditSave;
	public GameObject btnDelete;
	public GameObject btnStartExport;
	public GameObject btnCancelExport;
	public UILabel editBtn;
	public Transform content;
	/// <summary>
	/// Edit rows created by OpenEdit or OpenExport; index i matches the i-th name in
	/// MenuFile.fileName. Unassigned until one of them has run.
	/// </summary>
	GameObject[] editListItem;
	public bool markall;
	public UILabel	markTxt;
	// The files of an import, read by CreateRowsImport.
	public int[] cid = new int[0];
	public string[] cname = new string[0];
	
	/// <summary>
	/// Returns the cached instance, searching the scene again when the cache is empty or outside
	/// play mode; gives null if the scene has none.
	/// </summary>
	public	static	AddFileContentEdit current
	{
		get
		{
			if(_current == null || !Application.isPlaying)
				_current = FindObjectOfType(typeof(AddFileContentEdit)) as AddFileContentEdit;
			return _current;
		}
	}
	
	/// <summary>
	/// Flips markall and applies it to every row of content.
	/// </summary>
	public void SelectAll() {
		markall = !markall;
		
		if(markall)
			markTxt.text = "Unmark All";
		else
			markTxt.text = "Mark All";
		
		// Counts content's children but indexes editListItem, so both must hold the same rows in
		// the same order, as OpenEdit and OpenExport leave them.
		for(int i=0;i<content.childCount;i++)
		{
			print(content.GetChild(0).name);
			editListItem[i].GetComponent<AddFileContentListItemEdit>().SelectAll(markall);
		}
	}
	
	/// <summary>
	/// Resets markall and sets the label back to Mark All at the first unmarked row; only when
	/// every row is on does SelectAll flip markall to true, which shows Unmark All and marks all
	/// rows again.
	/// </summary>
	public	void	CheckMark()
	{
		markall	=	false;
		foreach(Transform child in content)
		{
			if(!child.GetComponent<AddFileContentListItemEdit>().on)
			{
				markTxt.text = "Mark All";
				return;
			}
		}
		SelectAll();
	}
	
	public void EditToggle() {
		
		gameObject.SetActive(!gameObject.activeSelf);
		
		if(!gameObject.activeSelf) {
			addBtn.SetActive(true);
			btnExport.SetActive(true);
			btnImport.SetActive(true);
			btnDL.SetActive(true);
			btnUL.SetActive(true);
			btnStartExport.SetActive(true);
			btnCancelExport.SetActive(true);
			
			MENU.SetActiveCollider(true, "Edit");
			editBtn.text = "Edit";
			editBtn.color = Color.black;
			// Destroy takes effect at the end of the frame, so SaveName below can still read the
			// edit rows' ids and input values after ClearList.
			MenuFile.current.ClearList();
			
			// Saving before LoadData means the reloaded names already include the edits.
			SaveName();

			MenuFile.current.LoadData();
			MenuFile.current.SetFile();
		}else {
			addBtn.SetActive(false);
			btnExport.SetActive(false);
			btnImport.SetActive(false);
			btnDL.SetActive(false);
			btnUL.SetActive(false);
			btnStartExport.SetActive(false);
			btnCancelExport.SetActive(false);
			
			MENU.SetActiveCollider(false, "Edit");

			editBtn.color = MenuFile.current.highlightColor;
			
			OpenEdit();
			
			markall = false;
			markTxt.text = "Mark All";
			editBtn.text = "Save";
		}
	}
	
	public void	ExportToggle(GameObject btnName = null)
	{
		// Grows by one for each marked row, keeping list order.
		GameObject[] selectItem = new GameObject[0];
		int i = 0;
		
		gameObject.SetActive(!gameObject.activeSelf);
		
		if(!gameObject.activeSelf)
		{
			addBtn.SetActive(true);
			btnImport.SetActive(true);
			btnExport.SetActive(true);
			btnDL.SetActive(true);
			btnUL.SetActive(true);
			btnEditSave.SetActive(true);
			btnDelete.SetActive(true);
			
			btnStartExport.SetActive(true);
			btnCancelExport.SetActive(true);
			
			foreach(GameObject obj in editListItem)
			{
				if(obj.GetComponent<AddFileContentListItemEdit>().on)
				{
					System.Array.Resize(ref selectItem, selectItem.Length + 1);
					selectItem[selectItem.Length-1] = obj;
				}
			}
			// The export is skipped when the panel is closed by the cancel button or when no row
			// is marked.
			if(!btnName.name.Contains("btnCancelExport") && selectItem.Length > 0)
			{
				btnExport.GetComponent<Export>().ExportSelection(selectItem);
			}
			
			MENU.SetActiveCollider(true, "btnExport");
			
			// Unlike EditToggle there is no LoadData here, so SetFile rebuilds the rows from the
			// lists already loaded.
			MenuFile.current.ClearList();
			
			MenuFile.current.SetFile();
		}
		else
		{
			addBtn.SetActive(false);
			btnImport.SetActive(false);
			btnExport.SetActive(false);
			btnDL.SetActive(false);
			btnUL.SetActive(false);
			btnEditSave.SetActive(false);
			btnDelete.SetActive(false);
			
			MENU.SetActiveCollider(false, "btnExport");
			
			OpenExport();
			
			markall = false;
			markTxt.text = "Mark All";
		}
	}
	
	/// <summary>
	/// Builds one edit row per file row, copying the file name and the content id. ClearList then
	/// queues the originals for destruction, and the new rows are parented afterwards so they are
	/// not destroyed with them.
	/// </summary>
	public void OpenEdit() {
		editListItem = new GameObject[content.childCount];
		for(int i=0;i<content.childCount;i++) {
			editListItem[i] = Instantiate(itemEdit) as GameObject;
			for(int j=0;j<content.GetChild(i).childCount;j++) {
				if(content.GetChild(i).GetChild(j).GetComponent<UILabel>()) {
					// The name comes from MenuFile.fileName by row index, not from the row's
					// label, so content must be in fileName order, as SetFile creates it.
					editListItem[i].GetComponent<UIInput>().value = MenuFile.fileName[i];
					editListItem[i].GetComponent<AddFileContentListItemEdit>().id = content.GetChild(i).GetComponent<FileInteraction>().id;
				}
			}
		}
		
		MenuFile.current.ClearList();
		
		for(int i=0;i<editListItem.Length;i++) {
			editListItem[i].transform.parent = content;
			editListItem[i].transform.localScale = Vector3.one;
		}
		StartCoroutine("SortItemEdit");
	}
	
	public void OpenExport() {
		editListItem = new GameObject[content.childCount];
		for(int i=0;i<content.childCount;i++) {
			editListItem[i] = Instantiate(itemEdit) as GameObject;
			for(int j=0;j<content.GetChild(i).childCount;j++) {
				if(content.GetChild(i).GetChild(j).GetComponent<UILabel>()) {
					editListItem[i].GetComponent<UIInput>().value = MenuFile.fileName[i];
					editListItem[i].GetComponent<BoxCollider>().enabled = false;
					editListItem[i].GetComponent<UISprite>().enabled = false;
					editListItem[i].GetComponent<AddFileContentListItemEdit>().id = content.GetChild(i).GetComponent<FileInteraction>().id;
				}
				// Each child of the edit row is shown, and its sub-labels get file i's question
				// counts per format, AllQaNum[i][k]; counts [2, 0] put "2" and "0" in the first
				// two labels.
				editListItem[i].transform.GetChild(j).gameObject.SetActive(true);
				for(int k=0;k<editListItem[i].transform.GetChild(j).childCount;k++)
					editListItem[i].transform.GetChild(j).GetChild(k).GetComponent<UILabel>().text = ((List<int>)MenuFile.AllQaNum[i])[k].ToString();
			}
		}
		
		MenuFile.current.ClearList();
		for(int i=0;i<editListItem.Length;i++) {
			editListItem[i].transform.parent = content;
			editListItem[i].transform.localScale = Vector3.one;
		}
		StartCoroutine("SortItemEdit");
	}

	IEnumerator SortItemEdit() {
		// Waits for the end of the frame so rows queued for destruction are gone. Survivors are
		// stacked from y 250, each 20 below the previous row's bottom edge: with heights of 40,
		// the rows land at 250, 190 and 130.
		yield return new WaitForEndOfFrame();
		for(int i=0;i<editListItem.Length;i++) {
			if(editListItem[i] != null) {
				if(i ==0) {
					editListItem[i].transform.localPosition = new Vector3(-875, 250, -15);
				}else {
					editListItem[i].transform.localPosition = new Vector3(-875,editListItem[i-1].transform.localPosition.y-20-editListItem[i-1].GetComponent<UISprite>().height
						                                                  ,-15);
				}
			}
		}
	}
	
	public void SaveName() {
		// Writes every row's name back under its content id, whether or not it changed.
		for(int i=0;i<editListItem.Length;i++) {
			QAController.EditContents(editListItem[i].GetComponent<AddFileContentListItemEdit>().id,editListItem[i].GetComponent<UIInput>().value);
		}
	}
	
	public void Delete() {
		// Database rows and the content folder, removed recursively with its qa.db, go first; the
		// GameObjects are destroyed in a second pass.
		for(int i=0;i<editListItem.Length;i++) {
			if(editListItem[i].GetComponent<AddFileContentListItemEdit>().on) {
				QAController.DeleteData(editListItem[i].GetComponent<AddFileContentListItemEdit>().id,"contents","id");
				Directory.Delete(Application.persistentDataPath + "/contents/" + editListItem[i].GetComponent<AddFileContentListItemEdit>().id,true);
			}
		}
		for(int i=0;i<editListItem.Length;i++) {
			if(editListItem[i].GetComponent<AddFileContentListItemEdit>().on) {
				Destroy(editListItem[i]);
			}
		}
		
		
		// Destroy is deferred, so CopyArrayItem waits a frame before dropping the destroyed rows
		// from editListItem.
		StartCoroutine("CopyArrayItem");
		StartCoroutine("SortItemEdit");
	}

	IEnumerator CopyArrayItem() {
		// After the end of the frame, destroyed rows compare equal to null under Unity's
		// overloaded ==. The remaining rows are kept in order: four rows with the second deleted
		// leave three, and editListItem is replaced by the shortened copy.
		yield return new WaitForEndOfFrame();
		GameObject[] temp = new GameObject[editListItem.Length];
		int count = 0;
		for(int i=0;i<editListItem.Length;i++) {
			if(editListItem[i] != null) {
				temp[count] = editListItem[i];
				count++;
			}
		}
		
		Array.Resize(ref temp,count);
		editListItem = temp;
	}
}
