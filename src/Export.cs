/*
 * Runs the export side of a content menu: it slides a save panel in and out, lets the user pick a
 * folder, and packs chosen items into one archive. ExportSelection zips each item's folder into a
 * temporary contents/files directory, saves the item ids and names there, passes every zip and
 * that data file to the archive at the exportPath preference, then deletes the temporary
 * directory.
 */
using System.IO;
using UnityEngine;

public class Export : MonoBehaviour {
	public string appName;
	public string mainAppName;
	public GameObject MENU;
	public GameObject CONTENT;
	public GameObject slideSave;
	public GameObject preloadBar;
	
	public void Browse() {
		LogInNew.OnExport ();
		slideSaveMoveIn ();
	}
	
	/// <summary>
	/// The chosen folder only goes into this object's UILabel; ExportSelection reads its
	/// destination from the exportPath preference, not from this label.
	/// </summary>
	public void BrowseForGetPath() {
		UniFileBrowser.use.OpenFolderWindow (false, GetDestPath);
		UniFileBrowser.use.SendWindowCloseMessage (CloseFile);
	}
	
	void GetDestPath(string destPath){
		transform.GetComponent<UILabel> ().text = destPath;
	}

	void CloseFile(){
		MENU.SetActiveCollider(true);
		CONTENT.SetActiveCollider(true);
	}
	
	void slideSaveMoveIn(){
		// Slides the panel to local x 0 over one second; iTween then calls slideSaveMoveOut on
		// this object, so the panel slides back out.
		iTween.MoveTo (slideSave, iTween.Hash("time",1f,"x",0,"islocal",true,"oncomplete","slideSaveMoveOut","oncompletetarget",transform.gameObject));
	}
	
	void slideSaveMoveOut(){
		iTween.MoveTo (slideSave, iTween.Hash("time",.5f,"delay",0.1f,"x",-2064,"islocal",true,"oncompletetarget",transform.gameObject));
	}
	
	public void ExportSelection(GameObject[] editListItem){
		int[] iid = new int[editListItem.Length];
		// One extra slot holds the data file path, e.g. ids 7 and 9 give 7.zip, 9.zip, cname.dat.
		string[] savezip = new string[editListItem.Length +1];
		string[] name = new string[editListItem.Length];
		
		slideSaveMoveIn ();
		
		if (!Directory.Exists (Application.persistentDataPath + "/contents/files" )) {
			Directory.CreateDirectory (Application.persistentDataPath + "/contents/files" );
		}
				
		if (File.Exists(PlayerPrefs.GetString("exportPath") + "/enhancED.content")) {

			File.Delete(PlayerPrefs.GetString("exportPath") + "/enhancED.content");

		}

		for (int i = 0; i < editListItem.Length; i++) {
			iid[i] = editListItem[i].GetComponent<AddFileContentListItemEdit>().id;
			name[i] = editListItem[i].GetComponent<UIInput>().value.ToString();

			savezip[i] = Application.persistentDataPath + "/contents/files/" + iid[i] + ".zip";
		
			lzip.compressDir (
					Application.persistentDataPath + "/contents/" + iid [i],
					0,
						savezip [i], false);
			}

		ES2.Save (iid, "contents/files/cname.dat?tag=cid");
		ES2.Save (name, "contents/files/cname.dat?tag=cname");
		savezip [savezip.Length - 1] = Application.persistentDataPath + "/contents/files/cname.dat";


		foreach (string pr in savezip)
			lzip.compress_File(0,PlayerPrefs.GetString("exportPath") + "/enhancED.content", pr, true, string.Empty, string.Empty);

		Directory.Delete (Application.persistentDataPath + "/contents/files/", true);
	}

}
