/*
 * Manages the settings popup and the user menu. Four folder paths (export, import, image and
 * sound) live in PlayerPrefs and get desktop, pictures or music defaults in Start. They are shown
 * in labels when the popup opens, and Submit writes the labels back. BrowseForGetPath opens a file
 * browser seeded with the matching stored path and switches off the colliders under UIRoot while
 * it is open; GetDestPath then fills the chosen label and turns the colliders back on.
 */
using UnityEngine;
using System.Collections;
using System;

public class SettingScript : MonoBehaviour {
	public UI2DSprite labelEmail;
	public UILabel exportPath;
	public UILabel importPath;
	public UILabel imagePath;
	public UILabel soundPath;

	public GameObject PopupSetting;
	public GameObject listLanguage;
	public GameObject UIRoot;
	public GameObject debugText;

	private static bool isClick;

	/// <summary>
	/// Stays false until the first popup selection event, which is swallowed.
	/// </summary>
	private bool justCheck;

	private UILabel path;

	/// <summary>
	/// Colliders switched off while the file browser is open; GetDestPath re-enables them.
	/// </summary>
	private System.Collections.ArrayList forBlocking = new System.Collections.ArrayList();

	/// <summary>
	/// Size of the browser window, centred on screen, e.g. on a 1920 by 1080 screen its corner is
	/// at 448, 265.
	/// </summary>
	private int w = 1024;
	private int h = 550;
	// Use this for initialization
	void Start () {
		if(PlayerPrefs.GetString("exportPath") == string.Empty){
			PlayerPrefs.SetString("exportPath",Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory));
		}
		if(PlayerPrefs.GetString("importPath") == string.Empty){
			PlayerPrefs.SetString("importPath",Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory));
		}
		if(PlayerPrefs.GetString("imagePath") == string.Empty){
			PlayerPrefs.SetString("imagePath",Environment.GetFolderPath(Environment.SpecialFolder.MyPictures));
		}
		if(PlayerPrefs.GetString("soundPath") == string.Empty){
			PlayerPrefs.SetString("soundPath",Environment.GetFolderPath(Environment.SpecialFolder.MyMusic));
		}
		PlayerPrefs.Save();

		LogInNew.debugText = debugText;
	}

	public void OnPopupSelected(UIPopupList list){
		if(!justCheck) {
			justCheck = true;
			return; 
		}
		
		if(PopupSetting.activeSelf){
			PopupSetting.SetActive(false);
		}
		if(list.data.ToString() == "Logout"){
			LogInNew.OnDeactivate();
		}else if(list.data.ToString() == "Setting"){
			PopupSetting.SetActive(true);
			exportPath.text = PlayerPrefs.GetString("exportPath");
			imagePath.text = PlayerPrefs.GetString("imagePath");
			soundPath.text = PlayerPrefs.GetString("soundPath");
			importPath.text = PlayerPrefs.GetString("importPath");
		}else if(list.data.ToString() == "View Profile"){
            Application.OpenURL("http://www.google.com");
		}else if(list.data.ToString() == "Exit"){
			Application.Quit();
		}
	}

	public void OnClickSettingLogin(){
        print("Inside Setting");
		PopupSetting.SetActive(true);
		exportPath.text = PlayerPrefs.GetString("exportPath");
		imagePath.text = PlayerPrefs.GetString("imagePath");
		soundPath.text = PlayerPrefs.GetString("soundPath");
		importPath.text = PlayerPrefs.GetString("importPath");
	}

	public void Close(){
		// Closing leaves the stored paths untouched; only Submit saves the label text.
		listLanguage.transform.GetChild(0).GetComponent<UILabel>().text = PlayerPrefs.GetString("localNameSelected");
		PopupSetting.SetActive(false);
	}
	 
	public void Submit(){
		PlayerPrefs.SetString("exportPath",exportPath.text);
		PlayerPrefs.SetString("imagePath",imagePath.text);
		PlayerPrefs.SetString("soundPath",soundPath.text);
		PlayerPrefs.SetString("importPath",importPath.text);
		PlayerPrefs.Save();
		PopupSetting.SetActive(false);
	}

	public void SetToDefault(){
		exportPath.text = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
		importPath.text = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
		imagePath.text = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);
		soundPath.text = Environment.GetFolderPath(Environment.SpecialFolder.MyMusic);
	}

	public void BrowseForGetPath(FileBrowser fileBrowser,UILabel labelPath){
		string initialPath = string.Empty;
		fileBrowser.defaultDir = string.Empty;
		// The kind of path is taken from the name of the label's grandparent; the first match
		// wins, and no match starts the browser at an empty path.
		if(labelPath.parent.parent.name.Contains("Image")){
			initialPath = PlayerPrefs.GetString("imagePath");
		}else if(labelPath.parent.parent.name.Contains("Sound")){
			initialPath = PlayerPrefs.GetString("soundPath");
		}else if(labelPath.parent.parent.name.Contains("Import")){
			initialPath = PlayerPrefs.GetString("importPath");
		}else if(labelPath.parent.parent.name.Contains("Export")){
			initialPath = PlayerPrefs.GetString("exportPath");
		}
		fileBrowser.inputMustExist = true;
		fileBrowser.ShowBrowser("Choose path", GetDestPath, initialPath, new Rect(Screen.width / 2 - w / 2, Screen.height / 2 - h / 2, w, h), "Choose");
		path = labelPath;
		foreach(Collider cc in UIRoot.GetComponentsInChildren<Collider>()){
			forBlocking.Add(cc);
			cc.enabled = false;
		}
	}

	private void CloseFile(){
		// Re-enables each collider under UIRoot and also adds each one to forBlocking.
		foreach(Collider cc in UIRoot.GetComponentsInChildren<Collider>()){
			forBlocking.Add(cc);
			cc.enabled = true;
		}
	}

	private void GetDestPath(string destPath){
		// A null result keeps the old label text.
		if(destPath != null){
			path.text = destPath;
		}

		foreach(Collider cc in forBlocking){
			// With no camera device found, the collider named New stays off.
			if(WebCamTexture.devices.Length < 1 && cc.name == "New"){
				cc.enabled = false;
			}else{
				cc.enabled = true;
			}
		}
		// Starting a fresh list keeps the next browse from re-enabling old entries.
		forBlocking = new System.Collections.ArrayList();
	}

	public void ExitApp(){
		Application.Quit();
	} 

	public void BackScene(){ 
		// Loads the scene one build index below the current one.
		Application.LoadLevel(Application.loadedLevel-1);
	}
}
