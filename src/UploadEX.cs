/*
 * Lets the user pick a courseware and module and upload local content as a zip. Enabling the panel
 * clears both popups and requests the courseware list; choosing a courseware reaches
 * OnCoursewareChange, which requests its modules. Upload zips the content folder for the given id,
 * posts it with the form fields through Sender.current, then deletes the files folder and slides a
 * confirmation in and out on success. isProcress blocks a second upload and closing the panel
 * while one runs.
 */
using UnityEngine;
using System.Collections;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.IO;

public class UploadEX : MonoBehaviour {
	public static UploadEX current;

	public UIScrollablePopupList coursewarePopup;
	public UIScrollablePopupList modulePopup;
	public GameObject slideSave;

	bool isProcress;

	public UIToggle tg;

	void Awake () {current = this;
	}
	
	void OnEnable () {
		ResetPopup();
		StartCoroutine(SetCoursewarePopup());
	}

	public void ResetPopup () {
		coursewarePopup.Clear();
		coursewarePopup.value = string.Empty;
		// SendMessage without options requires a receiver, so each direct child of the popup must
		// have a Start method.
		foreach(Transform t in coursewarePopup.transform) t.SendMessage("Start");

		modulePopup.Clear();
		modulePopup.value = string.Empty;
		foreach(Transform t in modulePopup.transform) t.SendMessage("Start");
	}

	void slideSaveMoveIn () {
		// When the one-second slide-in finishes, iTween calls slideSaveMoveOut on this GameObject,
		// which moves the panel back to local x -2064 after a 0.1 second delay.
		iTween.MoveTo(slideSave, iTween.Hash("time", 1.0f,"x", 0, "islocal", true, "oncomplete", "slideSaveMoveOut", "oncompletetarget", transform.gameObject));
	}

	void slideSaveMoveOut () {
		iTween.MoveTo(slideSave, iTween.Hash("time", 0.5f, "delay", 0.1f, "x", -2064, "islocal", true, "oncompletetarget", transform.gameObject));
	}

	IEnumerator SetCoursewarePopup () {
		List<Field> fields = new List<Field>();
		fields.Add(new Field("module", "courseware"));
		fields.Add(new Field("target", "get-courseware"));
		fields.Add(new Field("teacher_id", UserLogin.current.detail.user.id.ToString()));
		yield return StartCoroutine(Sender.current.Method(fields, new List<BinaryData>(), res => {
			List<courseware> coursewares = JsonConvert.DeserializeObject<List<courseware>>(res);
			for(int i=0; i<coursewares.Count; i++){
				// The name is the shown text and the code is the item data, which later arrives in
				// OnCoursewareChange.
				coursewarePopup.AddItem(coursewares[i].name, coursewares[i].code);
			}
		}));
	}
	
	public void OnCoursewareChange (object value) {
		if(value != null){
			StartCoroutine(SetModulePopup((string) value));
		}
	}

	IEnumerator SetModulePopup (string value) {
		modulePopup.Clear();
		modulePopup.value = string.Empty;

		List<Field> fields = new List<Field>();
		fields.Add(new Field("module", "courseware"));
		fields.Add(new Field("target", "get-module"));
		fields.Add(new Field("courseware_code", value));
		yield return StartCoroutine(Sender.current.Method(fields, new List<BinaryData>(), res => {
			List<module> modules = JsonConvert.DeserializeObject<List<module>>(res);
			for(int i=0; i<modules.Count; i++){
				modulePopup.AddItem(modules[i].name.Replace("\n", string.Empty), modules[i].code );
				// Newlines are stripped, and the first module's name becomes the selected value,
				// so the list starts with a selection whenever at least one module comes back.
				if(i == 0) modulePopup.value = modules[i].name.Replace("\n", string.Empty);
			}
		}));
	}

	public void Upload (content detail) {
		// A coroutine runs synchronously up to its first yield, so RoutineUpload sets the flag
		// before this returns and a second call in the same frame is dropped, not queued.
		if(!isProcress) StartCoroutine(RoutineUpload(detail));
	}

	IEnumerator RoutineUpload (content detail) {
		print("RoutineUpload :" + (string) modulePopup.data);
		isProcress = true;
		List<Field> fields = new List<Field>();
		fields.Add(new Field("module", "ex"));
		fields.Add(new Field("target", "upload-ex"));
		fields.Add(new Field("name", detail.name));

		// With the toggle on, the module code is sent empty; otherwise it is the code stored as
		// data for the selected module.
		if(tg.value){
			fields.Add(new Field("module_code", string.Empty));
		} else {
			fields.Add(new Field("module_code", (string) modulePopup.data));
		}

		fields.Add(new Field("user_id", UserLogin.current.detail.user.id.ToString()));
		fields.Add(new Field("ex_json", JsonConvert.SerializeObject(detail.ex_type)));

		List<BinaryData> binaryDatas = new List<BinaryData>();
		string path = GetZip(detail.id);
		// Clears the flag before stopping, otherwise every later Upload and ClosePopup would be
		// refused.
		if (!File.Exists(path)) { isProcress = false; yield break; }
		FileInfo file = new FileInfo(path);
		binaryDatas.Add(new BinaryData("file", file));

		yield return StartCoroutine(Sender.current.Method(fields, binaryDatas, res => {
			// The whole files folder, including the zip just sent, is removed once the server
			// answers, whatever the answer; only the exact reply upload_success shows the slide.
			Directory.Delete(Application.persistentDataPath + "/contents/files/", true);
			if(res == "upload_success") slideSaveMoveIn();
		}));
		isProcress = false;
	}

	/// <summary>
	/// Creates the files folder if needed, then zips contents/&lt;cid&gt; into
	/// files/&lt;cid&gt;.zip; for example cid 7 reads contents/7 and writes contents/files/7.zip
	/// under persistentDataPath.
	/// </summary>
	string GetZip (int cid) {
		if(!Directory.Exists(Application.persistentDataPath + "/contents/files")){
			Directory.CreateDirectory(Application.persistentDataPath + "/contents/files");
		}
		string path = Application.persistentDataPath + "/contents/files/" + cid + ".zip";
		lzip.compressDir (Application.persistentDataPath + "/contents/"+ cid, 0, path, false);
		return path;
	}

	public void ClosePopup () {
		// Closing is refused while an upload runs.
		if(isProcress) return;
		gameObject.SetActive(false);
	}
}
