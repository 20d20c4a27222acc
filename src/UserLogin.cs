/*
 * Handles sign-in and sign-out, keeping the signed-in user in detail for other scripts through the
 * static current. A user id of 0 means signed out: OnButton picks Signin or Signout by it and
 * SetButton picks the button label by it. Signin posts the credentials through Sender.current; on
 * any reply other than "false" it stores the user, saves it to PlayerPrefs only when remember is
 * on, and calls SettingScript.Submit. Both paths announce the outcome by sliding slideAlert in and
 * out.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;

public class UserLogin : MonoBehaviour {

	public static UserLogin current;
	public UIInput username;
	public UIInput passowrd;
	public UIToggle remember;
	public UIButton button;

	public GameObject slideAlert;

	bool isProcess;

	public account detail = new account();

	void Awake () {
		current = this;

		if(PlayerPrefs.HasKey("account")){
			detail.user = JsonConvert.DeserializeObject<user>(PlayerPrefs.GetString("account"));
			// A saved account exists only if remember was on when it was stored, so the toggle is
			// restored to on.
			remember.Set(true, true);
		}

		username.Set(detail.user.email, true);
		passowrd.Set(detail.user.password, true);
		SetButton();

		EventDelegate.Set(button.onClick, OnButton);
	}

	void slideSaveMoveIn () {
		iTween.MoveTo(slideAlert, iTween.Hash("time", 1.0f,"x", 0, "islocal", true, "oncomplete", "slideSaveMoveOut", "oncompletetarget", transform.gameObject));
	}
	
	void slideSaveMoveOut () {
		iTween.MoveTo(slideAlert, iTween.Hash("time", 0.5f, "delay", 0.1f, "x", -2064, "islocal", true, "oncompletetarget", transform.gameObject));
	}

	public void Signout () {
		print("this is sign out");
		if(isProcess) return;
		username.Set(string.Empty, true);
		passowrd.Set(string.Empty, true);
		remember.Set(false, true);
		detail = new account();
		// Removing the saved key means the next Awake starts with no stored account.
		PlayerPrefs.DeleteKey("account");
		ShowAlert("LOGOUT");
		SetButton();
	}

	public void Signin () {
		print(("this is sign in"));
		if(isProcess) return;
		// The old account and its saved copy are dropped before the request, so a failed login
		// leaves no saved account behind.
		detail = new account();
		PlayerPrefs.DeleteKey("account");
		StartCoroutine(SigninRoutine());
	}

	IEnumerator SigninRoutine () {
		isProcess = true;
		List<Field> fields = new List<Field>();
		fields.Add(new Field("module", "adminlogin"));
		fields.Add(new Field("target", "login"));
		fields.Add(new Field("username", username.value));
		fields.Add(new Field("password", passowrd.value));
		fields.Add(new Field("device", "mobile"));

		yield return StartCoroutine(Sender.current.Method(fields, new List<BinaryData>(), res => {
			if(res != "false"){
				print(res);
				detail.user = JsonConvert.DeserializeObject<user>(res);
				// The user is saved as the server returned it, before the typed password is copied
				// onto the in-memory user, so the typed password is not part of the saved JSON.
				if(remember.value) PlayerPrefs.SetString("account", JsonConvert.SerializeObject(detail.user));
				detail.user.password = passowrd.value;
				ShowAlert("LOGIN_COMPLETE");
				SetButton();
				GetComponent<SettingScript>().Submit();
			} else {
				ShowAlert("LOGIN_FAIL");
			}
		}));
		isProcess = false;
	}

	void ShowAlert (string value) {
		OnSwitchLang[] labels = slideAlert.GetComponentsInChildren<OnSwitchLang>();
		for(int i=0; i<labels.Length; i++){
			labels[i].description = value;
			// Unlike SetButton, this SendMessage requires a receiver, so every OnSwitchLang label
			// under slideAlert must have a Start method.
			labels[i].SendMessage("Start");
		}
		slideSaveMoveIn();
	}

	void SetButton () {
		// For example id 0 gives CCC_SIGNIN, and any other id, such as 42, gives CCC_LOGOUT.
		string value = detail.user.id == 0 ? "CCC_SIGNIN" : "CCC_LOGOUT";
		OnSwitchLang[] labels = button.GetComponentsInChildren<OnSwitchLang>();
		for(int i=0; i<labels.Length; i++){
			labels[i].description = value;
			labels[i].SendMessage("Start", SendMessageOptions.DontRequireReceiver);
		}
	}

	void OnButton () {
		if(detail.user.id == 0) Signin();
		else Signout();
	}
}
