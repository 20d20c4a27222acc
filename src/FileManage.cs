/*
 * Lets the user attach an image or video and a sound to a content group, preview them, and play
 * the sound back. TapOpenImage and TapOpenSound switch off every collider under UIRoot and lay a
 * blocker over it while a FileBrowser is open. The browser calls back OpenFileImage or
 * OpenFileSound, which load the file and start CloseFile to turn those colliders back on. Chosen
 * paths go to the ImageLoader on child 0 and the SoundLoader on child 1. WAV plays through the
 * AudioSource, while MP3 plays through an NAudio chain built from bytes kept in data.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using QuestionManager;
using NAudio.Wave;
using System.Collections.Generic;
using System;

public class FileManage : MonoBehaviour {
	// static value
	public static string fileSoundPath = null;
	public static string fileImagePath = null;
	public static string fileName = null;
	public static string destPath;
	public static string desFile;

	// private value
	private static FileManage mInstance = null;
	/// <summary>
	/// Separator used to cut the file name out of a chosen path; Start switches it to a backslash
	/// on Windows.
	/// </summary>
	private char pathChar = '/';
	
	// audio value
	private IWavePlayer mWaveOutDevice;
	private WaveStream mMainOutputStream;
	private WaveChannel32 mVolumeStream;

	// any component value
	public GameObject groupFileManageImage = null;
	public GameObject btnPhoto = null;
	public GameObject groupFileManageSound = null;
	public GameObject btnRec = null;
	public GameObject groupSoundControl = null;

	//public instance value
	public GameObject UIRoot;
	public GameObject MainCameraCaptureTool;
	public GameObject bgBlocking;

	private GameObject bgBlock;
	/// <summary>
	/// Colliders switched off while a browser is open, kept until CloseFile switches them back on.
	/// </summary>
	private ArrayList forBlocking = new ArrayList();
	private WWW www;
	private string tempImagePath;

	public Sprite defaultImage;
	public Sprite defaultVideo;
	private Sprite spriteImage;
	/// <summary>
	/// Raw MP3 bytes from LoadAudio; PlayAudioAfterLoad decodes them again on every play.
	/// </summary>
	private byte[] data;
	/// <summary>
	/// haveSound and haveImage decide in TriggerFileManager whether the Delete button is usable.
	/// </summary>
	private bool haveSound = false;
	private bool haveImage = false;

	void Start (){
		// hey dont delete this 
		UIRoot = GetComponentInParent<ContentEditor>().UIRoot;

		//windows uses backslash as path separator
		if (Application.platform == RuntimePlatform.WindowsPlayer || 
		    Application.platform == RuntimePlatform.WindowsEditor) {
			pathChar = '\\';
		}

		//see if no any cams device, camera button will be disabled
		if(WebCamTexture.devices.Length <= 0) {
			// Made unclickable and also dimmed to 0.3 alpha.
			btnPhoto.GetComponent<Collider>().enabled = false;
			btnPhoto.GetComponent<UI2DSprite>().alpha = 0.3f;
		}

		if(Microphone.devices.Length <= 0) {
		}
	}

	private static FileManage Instance
	{
		get{  return mInstance; }
	}
	
	/// <summary>
	/// Each construction overwrites mInstance, so with several components Instance returns the one
	/// built last.
	/// </summary>
	public FileManage(){
		mInstance = this;
	}
	
	// Image fileManager
	// to triggered OpenFilePanel Folder	
	public void TapOpenImage(FileBrowser fileBrowser){
		fileBrowser.inputMustExist = true;
		fileBrowser.fileMasks = "*.png;*.jpg;*.jpeg;*.mp4";

		// Centres the browser rect: on a 1920 by 1080 screen it starts at x 448 (960 - 512) and y
		// 265 (540 - 275).
		int wide = 1024, height = 550;
		fileBrowser.ShowBrowser(PlayerPrefs.GetString("CCC_Choose an Image file"),
		                        OpenFileImage,
		                        PlayerPrefs.GetString("imagePath"),
		                        new Rect(Screen.width/2-wide/2, Screen.height/2-height/2, wide, height),
		                        PlayerPrefs.GetString("CCC_CHOOSE"));

		//blocking all collider
		foreach(Collider coll in UIRoot.GetComponentsInChildren<Collider>()){
			forBlocking.Add(coll);
			coll.enabled = false;
		}
		// Instantiate bgBlock
		bgBlock = Instantiate(bgBlocking, Vector3.zero, Quaternion.Euler(Vector3.zero)) as GameObject;
		bgBlock.transform.parent = UIRoot.transform;
	}
	
	// Soud fileManager
	// to triggered OpenFilePanel Folder	
	public void TapOpenSound(FileBrowser fileBrowser){
		fileBrowser.inputMustExist = true;
		fileBrowser.fileMasks = "*.wav;*.mp3;";

		int wide = 1024, height = 550;
		fileBrowser.ShowBrowser (PlayerPrefs.GetString ("CCC_Choose a sound file"), 
		                         OpenFileSound, 
		                         PlayerPrefs.GetString ("soundPath"),
		                         new Rect (Screen.width / 2 - wide/2, Screen.height / 2 - height/2, wide, height),
		                         PlayerPrefs.GetString ("CCC_CHOOSE"));

		//blocking all collider
		foreach(Collider coll in UIRoot.GetComponentsInChildren<Collider>()){
			forBlocking.Add(coll);
			coll.enabled = false;
		}
		// Instantiate bgBlock
		bgBlock = Instantiate(bgBlocking, Vector3.zero, Quaternion.Euler(Vector3.zero)) as GameObject;
		bgBlock.transform.parent = UIRoot.transform;
	}
	
	public void TapOpenFolder(){
		//blocking all collider
		foreach(Collider coll in UIRoot.GetComponentsInChildren<Collider>()){
			forBlocking.Add(coll);
			coll.enabled = false;
		}
	}
	
	/// <summary>
	/// Toggles the given manage box, and opening it hides every other object tagged browseBox. The
	/// Delete child is then usable only if the box's parent name contains Sound while haveSound is
	/// set, or Image while haveImage is set. Otherwise it is made unclickable and dimmed.
	/// </summary>
	public void TriggerFileManager(GameObject go){
		// active or inactive manage file in image container
		if(!go.activeSelf)
		{
			go.SetActive(true);
			//close other browseBox
			foreach(GameObject browseBox in GameObject.FindGameObjectsWithTag("browseBox")){
				if(browseBox != go)
					browseBox.SetActive(false);
			}
		}
		else if(go.activeSelf)
			go.SetActive(false);

		//Trigger delete button
		if(((haveSound && go.transform.parent.name.Contains("Sound")) ||
		   (haveImage && go.transform.parent.name.Contains("Image")) )){
			go.transform.Find("Delete").GetComponent<Collider>().enabled = true;
			go.transform.Find("Delete").GetComponent<UI2DSprite>().alpha = 1;
		}
		else{
			go.transform.Find("Delete").GetComponent<Collider>().enabled = false;
			go.transform.Find("Delete").GetComponent<UI2DSprite>().alpha = 0.3f;
		}

	}

	/// <summary>
	/// Waits 0.2 s, then turns the remembered colliders back on and destroys the blocker.
	/// </summary>
	private IEnumerator CloseFile(){
		yield return new WaitForSeconds(0.2f);

		//Allow all button in UI
		foreach(Collider coll in forBlocking)
		{
			// in web build
			if(WebCamTexture.devices.Length < 1 &&
			   coll.name == "New"){
				coll.enabled = false;
				continue;
			}

			coll.enabled = true;
			
		}
		// A fresh list, so the next blocking call starts empty.
		forBlocking = new ArrayList();
		Destroy(bgBlock);
	}

	//filepath call back function
	private void OpenFileImage(string sourcePath)
	{
		//null, nothing, cancle
		if (sourcePath != null) {
			print ("sourcePath : "+sourcePath);
			// find name without path
			int position = sourcePath.LastIndexOf (pathChar);
			fileName = sourcePath.Substring (position + 1, sourcePath.Length - position - 1);

			fileImagePath = sourcePath;

			// must be image file
			if (Path.GetExtension (sourcePath).ToLower () == ".jpg" ||
			    Path.GetExtension (sourcePath).ToLower () == ".jpeg" ||
			    Path.GetExtension (sourcePath).ToLower () == ".png" ||
			    Path.GetExtension (sourcePath).ToLower () == ".mp4" ) {
				LoadImage (sourcePath);
			}

		} else {
			//cancle
			StartCoroutine(CloseFile());
		}
	}

	private IEnumerator DestroyBgBlock(GameObject bgBlock){
		yield return new WaitForSeconds(1f);
	}

	// use for load image go in hierachy  
	public string LoadImage(string sourcePath){
		// file :
		FileInfo fileInfo = new FileInfo(sourcePath);

		// image
		spriteImage = new Sprite();
		// The empty loop spins until the file is read, so the frame stalls for the whole load.
		WWW www = new WWW("file:///"+sourcePath);
		while(!www.isDone){}
		Texture2D tex = new Texture2D(www.texture.width, www.texture.height, TextureFormat.ARGB32, false);
		www.LoadImageIntoTexture(tex);
		spriteImage = Sprite.Create(tex, new Rect(0,0,www.texture.width, www.texture.height), new Vector2(0.5f,0.5f));

		// For MP4 the decoded texture is dropped and the defaultVideo sprite is shown instead.
		if (fileInfo.Extension.ToLower () == ".mp4") {
			spriteImage = defaultVideo;
		}
		
		//adjust image in dialog to fit image
		UI2DSprite img = groupFileManageImage.transform.Find("Default").GetComponent<UI2DSprite>();
		img.sprite2D = spriteImage; 	
		img.MakePixelPerfect();
		
		//resize
		float aspect = 211f / img.height;	
		int width = Mathf.RoundToInt(img.width * aspect);
		int height = Mathf.RoundToInt(img.height * aspect);		
		if(width>320){
			aspect = 318f / img.width;
			width = Mathf.RoundToInt(img.width * aspect);
			height = Mathf.RoundToInt(img.height * aspect);
		}
		img.width = width;
		img.height = height;
		
		img.transform.GetComponent<UIWidget>().topAnchor.absolute = -18;
		img.transform.GetComponent<UIWidget>().bottomAnchor.absolute = -230;
		
		// wll close all then new one 
		StartCoroutine(CloseFile());
		TriggerFileManager(groupFileManageImage.transform.Find("Manage").gameObject);
		string fileLoadName = Path.GetFileName (sourcePath);
		tempImagePath = sourcePath;
		haveImage = true;
		// The ImageLoader on child 0 keeps this path until DeleteImage clears it.
		transform.GetChild(0).GetComponent<ImageLoader>().path = sourcePath;

		// Returns only the file name, such as pic.png.
		return fileLoadName;
	}

	/// <summary>
	/// Toggles the manage box, puts back the placeholder at its native size and clears the
	/// ImageLoader path.
	/// </summary>
	public void DeleteImage(){
		TriggerFileManager(groupFileManageImage.transform.Find("Manage").gameObject);
		groupFileManageImage.transform.Find("Default").GetComponent<UI2DSprite>().sprite2D = defaultImage;
		groupFileManageImage.transform.Find("Default").GetComponent<UI2DSprite>().MakePixelPerfect();
		haveImage = false;
		transform.GetChild(0).GetComponent<ImageLoader>().path = string.Empty;
	}

	/// <summary>
	/// Hands the spawned capture tool this object and UIRoot, then hides UIRoot.
	/// </summary>
	public void CallCameraCapture(){
		// confirm for unity use
		if(UIRoot == null)
			UIRoot = GetComponentInParent<ContentEditor>().UIRoot;
		//instantiate cameraTool
		GameObject cameraTool = Instantiate(MainCameraCaptureTool) as GameObject;
		cameraTool.name = "Main Camera Capture Tool";

		//assign MainFileMedia to cameraCapturetool 
		cameraTool.GetComponentInChildren<CameratoolHandler>().MainFileMedia = gameObject;
		cameraTool.GetComponentInChildren<CameratoolHandler>().UIRoot = UIRoot;
		UIRoot.SetActive(false);
	}
	
	/// <summary>
	/// SoundRecorder also calls this with a saved recording path. Any NAudio playback is torn down
	/// first. CloseFile starts and the blocker is destroyed even when the path is null.
	/// </summary>
	public void OpenFileSound(string sourcePath){
		UnloadAudio();
		//null, nothing, cancle
		if (sourcePath != null) {

			// find name without path
			int position = sourcePath.LastIndexOf (pathChar);
			fileName = sourcePath.Substring (position + 1, sourcePath.Length - position - 1);
			
			fileSoundPath = sourcePath;
			
			// must be sound file
			if (Path.GetExtension (sourcePath).ToLower () == ".mp3" || 
			    Path.GetExtension (sourcePath).ToLower () == ".wav") {
				LoadAudio (sourcePath);
			}
		} else {
			//cancle
		}

		StartCoroutine(CloseFile());
		Destroy(bgBlock);
	}

	public void EditAudio(){
		// close manager
		TriggerFileManager(groupFileManageSound.transform.Find("Manage").gameObject);
		// trigger prevent collider button
		ComponentExt.SetActiveCollider(groupFileManageSound.transform.Find("Default").gameObject, false);
	}
	
	/// <summary>
	/// Turns the placeholder back on, hides the sound controls, and forgets both the MP3 bytes and
	/// the SoundLoader path.
	/// </summary>
	public void DeleteAudio(){
		//trigger default_sound
		groupFileManageSound.transform.Find("Default").GetComponent<Collider>().enabled = true;
		groupFileManageSound.transform.Find("Default").gameObject.GetComponent<UI2DSprite>().enabled = true;
		//close manager
		TriggerFileManager(groupFileManageSound.transform.Find("Manage").gameObject);
		// close sound Controller
		groupSoundControl.SetActive(false);
		data = null;
		// clear stuff..
		haveSound = false;
		transform.GetChild(1).GetComponent<SoundLoader>().path = string.Empty;
	}

	//In mp3
	public string LoadAudio(string sourcePath){
		www = new WWW ("file:///"+sourcePath);
		while (!www.isDone) {} 

		//wheather it in mp3 or wav ?
		if (Path.GetExtension (sourcePath).ToLower () == ".wav") {
			GetComponent<AudioSource>().clip = www.GetAudioClip(false, false);
			haveSound = true;
		}
		else if(Path.GetExtension(sourcePath).ToLower() == ".mp3") {
			data = www.bytes;
			haveSound = true;
			//observer all resource in project before upload
			Resources.UnloadUnusedAssets();
		}
		else {
			fileSoundPath = null;
		}

		//allow button behind FileBrowser to be can operate
		StartCoroutine(CloseFile());

		// trigger manager button (X icon)
		if(fileSoundPath != null && fileSoundPath != string.Empty ){
			//trigger control sound
			groupSoundControl.SetActive(true);
			//close manager
			TriggerFileManager(groupFileManageSound.transform.Find("Manage").gameObject);
			groupSoundControl.transform.Find("stopSound").gameObject.SetActive(false);
			ComponentExt.SetActiveCollider(groupFileManageSound.transform.Find("Default").gameObject, true);
			groupFileManageSound.transform.Find("Default").GetComponent<Collider>().enabled = false;
		}
		else{
			//trigger default_sound
			groupFileManageSound.SetActive(true);
			groupSoundControl.SetActive(true);
		}
		string fileLoadName = Path.GetFileName (sourcePath);
		// PlayAudioAfterLoad reads this path back to choose the player.
		transform.GetChild(1).GetComponent<SoundLoader>().path = sourcePath;
		return fileLoadName;
	}

	/// <summary>
	/// Plays this group's own sound: fileSoundPath is first set to its SoundLoader's path.
	/// </summary>
	public void PlayAudioAfterLoad(){
		fileSoundPath = transform.GetChild(1).GetComponent<SoundLoader>().path;

		//change UI
		groupSoundControl.transform.Find("playSound").gameObject.SetActive(false);
		groupSoundControl.transform.Find("stopSound").gameObject.SetActive(true);
		groupSoundControl.transform.Find("editSound").gameObject.SetActive(false);

		//timeout ?
		if(Path.GetExtension(fileSoundPath).ToLower() == ".mp3"){
			UnloadAudio();
			// Bytes that cannot be played put the controls back as they were.
			if (!LoadAudioFromData (data)) { StopAudioAfterLoad (); return; }
			mWaveOutDevice.Play ();
			Invoke("StopAudioAfterLoad", Convert.ToSingle(mMainOutputStream.TotalTime.TotalSeconds));
		}else if(Path.GetExtension(fileSoundPath).ToLower() == ".wav"){
			GetComponent<AudioSource>().Play();
			Invoke("StopAudioAfterLoad", GetComponent<AudioSource>().clip.length);
		}
		Resources.UnloadUnusedAssets();
	}

	/// <summary>
	/// Runs from the scheduled Invoke or directly. CancelInvoke drops any pending call, so a manual
	/// stop leaves no timer behind.
	/// </summary>
	public void StopAudioAfterLoad(){
		UnloadAudio();
		//stop sound, remove sound
		GetComponent<AudioSource>().Stop();
		CancelInvoke("StopAudioAfterLoad");
		
		//change UI
		groupSoundControl.transform.Find("playSound").gameObject.SetActive(true);
		groupSoundControl.transform.Find("stopSound").gameObject.SetActive(false);
		groupSoundControl.transform.Find("editSound").gameObject.SetActive(true);
	}

	/// <summary>
	/// Chains a MemoryStream, Mp3FileReader, WaveChannel32 and WaveOut. Any exception is logged and
	/// gives false, including the ArgumentNullException that MemoryStream throws for null data.
	/// </summary>
	private bool LoadAudioFromData (byte[] data)
	{
		try {
			MemoryStream ms = new MemoryStream(data);
			mMainOutputStream = new Mp3FileReader(ms);
			mVolumeStream = new WaveChannel32 (mMainOutputStream);
			
			mWaveOutDevice = new WaveOut ();
			mWaveOutDevice.Init (mVolumeStream);

			return true;
		} catch (Exception e) {
			Debug.LogWarning ("Error! " + e.Message);
		}

		return false;
	}

	/// <summary>
	/// Stops the device before closing its source streams, then disposes it. Each field is nulled,
	/// so a repeated call finds nothing to release.
	/// </summary>
	private void UnloadAudio(){
		if (mWaveOutDevice != null) {
			mWaveOutDevice.Stop ();
		}
		if (mMainOutputStream != null) {
			mVolumeStream.Close ();
			mVolumeStream = null;
			
			// This one design to close chain stream, just creates errors if you try closing it afterwards
			mMainOutputStream.Close ();
			mMainOutputStream = null;
		}
		if (mWaveOutDevice != null) {
			mWaveOutDevice.Dispose ();
			mWaveOutDevice = null;
		}
	}

	/// <summary>
	/// Releases the NAudio device and streams when the application exits.
	/// </summary>
	public void OnApplicationQuit(){
		UnloadAudio ();
		Resources.UnloadUnusedAssets();
	}
	
	private void SaveFile(string pathToFile){
		desFile = pathToFile;
	}
}
