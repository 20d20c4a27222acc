/*
 * Gates entry to the main scene behind a server-checked licence and keeps a local content database
 * encrypted with a key derived from that licence. A persistent singleton loads saved player data,
 * pings, then posts a command to the server in ConnectServer. Replies are routed to LoginRespond,
 * DeactiveRespond or ExportRespond. Licence state is a 128-character code of sixteen 8-character
 * tokens, each mapped to a digit through the myFunny table. CheckSecurity turns that code into an
 * expiry date and a last-seen date and, after a server reply, re-encodes it. Most state is in
 * static fields, so the static entry points depend on Awake having run.
 */
using System;
using System.IO;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LogInNew : MonoBehaviour 
{	
	/// <summary>
	/// Inspector references, copied into static fields in Awake so the static methods can reach
	/// them.
	/// </summary>
	public GameObject _user,_pass,_status,_bg,_debugText,_loginPage;

	public static LogInNew _current;
	private static GameObject gobj,user,pass,status,bg,loginPage;
	public static GameObject debugText;
	public static string url = "http://www.licence-server.example/enhanced_system/index.php";
	public static string zipFileUrl = "http://www.licence-server.example/enhanced_system/ccce/";
	
	/// <summary>
	/// Defaults used when no saved file exists: empty user, device and code, and a count of "0" so
	/// that int.Parse in Load succeeds.
	/// </summary>
	private static string[] playerData = new string[]{string.Empty, string.Empty, string.Empty, "0"};
	private static string userName, password, deviceID;
	public static string funnyNumber = null;
	private static int countContent = 0;
	private static WWWForm form;
	private static Hashtable headers;
	/// <summary>
	/// Index i holds the four tokens that encode digit i.
	/// </summary>
	private static ArrayList myFunny = new ArrayList();
	
	void Awake()
	{
		// A newer instance destroys the older one and takes its place, so _current is the live
		// object that DoCoroutine starts coroutines on.
		if (_current == null) 
		{
			_current = this;
		}
		else if (_current != this) 
		{
			Destroy(_current.gameObject);
			_current = this ;
		}
		DontDestroyOnLoad(gameObject);

		gobj = gameObject;
		user = _user;
		pass = _pass;
		status = _status;
		bg = _bg;
		debugText = _debugText;
		loginPage = _loginPage;
		
		form = new WWWForm();
		headers = new Hashtable(form.headers);

		myFunny.Add (new string[]{"CODE_0_A", "CODE_0_B", "CODE_0_C", "CODE_0_D"});
		myFunny.Add (new string[]{"CODE_1_A", "CODE_1_B", "CODE_1_C", "CODE_1_D"});
		myFunny.Add (new string[]{"CODE_2_A", "CODE_2_B", "CODE_2_C", "CODE_2_D"});
		myFunny.Add (new string[]{"CODE_3_A", "CODE_3_B", "CODE_3_C", "CODE_3_D"});
		myFunny.Add (new string[]{"CODE_4_A", "CODE_4_B", "CODE_4_C", "CODE_4_D"});
		myFunny.Add (new string[]{"CODE_5_A", "CODE_5_B", "CODE_5_C", "CODE_5_D"});
		myFunny.Add (new string[]{"CODE_6_A", "CODE_6_B", "CODE_6_C", "CODE_6_D"});
		myFunny.Add (new string[]{"CODE_7_A", "CODE_7_B", "CODE_7_C", "CODE_7_D"});
		myFunny.Add (new string[]{"CODE_8_A", "CODE_8_B", "CODE_8_C", "CODE_8_D"});
		myFunny.Add (new string[]{"CODE_9_A", "CODE_9_B", "CODE_9_C", "CODE_9_D"});
	}

	void Start() 
	{
		// A skipLogin value of 1 skips the network and licence checks and opens scene 2 with a
		// blank display name.
		if(PlayerPrefs.GetInt("skipLogin") == 1)
		{
			PlayerPrefs.SetString("showEmail", "     ");
			PlayerPrefs.Save();
			Application.LoadLevel(2);
		}
		else
		{
			if(status)
			{
				status.GetComponent<UILabel>().text = PlayerPrefs.GetString("CCC_PLEASE_ENTER_USER");
			}

			// Load succeeds only when a user name and a stored code exist, so only a device that
			// has logged in before asks the server for its status; others get the login page.
			if(Load())
			{
				DoCoroutine("ConnectionTest");
			}
			else
			{
				print ("no file");
				LogingIn(false);
			}
		}
	}

	//------------------------- Funny Number ------------------------//
	static int TranslateFunnyNumber(string data)
	{
		// Linear search. An unknown token returns 0, the same as a real digit-0 token, so
		// unrecognised input decodes as zeros.
		for(int i = 0; i < myFunny.Count; i++)
		{
			foreach(string value in (string[])myFunny[i])
			{
				if(data == value)
				{
					return i;
				}
			}
		}
		return 0;
	}

	static string ToFunnyNumber(int data)
	{
		string[] temp = (string[])myFunny[data];
		// The int overload of Random.Range excludes its upper bound, so one of the four aliases is
		// picked and the same digit can encode differently each time; data must be 0 to 9.
		return temp[UnityEngine.Random.Range(0, 4)];
	}

	static string GetKey(string originalkey)
	{
		int startIndex = 0;
		string key = string.Empty;
		// Any other length gives an empty key, so encryption then uses the user name alone.
		if(originalkey != null && originalkey.Length == 128)
		{
			for(int k = 0; k < 16; k++)
			{
				// Each 8-character token adds one digit, so 128 characters become a 16-digit
				// string.
				key += TranslateFunnyNumber(originalkey.Substring(startIndex, 8)).ToString();
				startIndex += 8;
			}
		}
		return key;
	}
	//------------------------- Networking --------------------------//
	IEnumerator ConnectionTest()
	{
		// A finished ping leads to a checkstatus request; if the ping takes more than 3 seconds,
		// the saved code is checked offline instead.
		float timeout = 3.0f;
		float startTime = Time.time;
		Ping ping = new Ping("ad46");
		
		while (true) 
		{
			if(ping.isDone)
			{
				DoCoroutine("ConnectServer", "checkstatus");
				yield break;
			}
			
			if (Time.time - startTime > timeout)
			{
				print ("Please check your an internet connection");

				if(CheckSecurity(funnyNumber, false))
				{
					LogingIn(true);
				}
				else
				{
					LogingIn(false);
				}
				yield break;
			}
			// Polls once per frame until one of the exits above is taken.
			yield return new WaitForEndOfFrame();
		}
	}
	
	IEnumerator ConnectServer(string mode)
	{
		string respond = string.Empty;
		
		headers["Content-Type"] = "application/x-www-form-urlencoded";
		headers["Accept-Language"] = "en-US";
		
		// Every mode sends the command, device id, user name, and app name and version; login adds
		// the password and deactivate adds the content count.
		form.AddField("cmd", mode);
		form.AddField("did", deviceID);
		form.AddField("u", userName);
		
		form.AddField("app", ApplicationInfo.AppName);
		form.AddField("ver", ApplicationInfo.AppVersion);
		
		if(mode == "login")
		{
			form.AddField("p", password);
		}
		else if(mode == "deactivate")
		{
			// Adds back the offset stored by CheckCountNumber. Example: server count 10 and local
			// count 4 at login give an offset of 6; a later local count of 5 sends 11.
			form.AddField("numcontents", QAController.GetCountContents() + countContent);
		}
		
		WWW www = new WWW(url, form);
		yield return www;
		
		if(www.error != null) 
		{
			print (www.error);
			
			if(status)
			{
				status.GetComponent<UILabel>().text = www.error;
			}
		}
		else
		{
			// On an error respond stays empty, which the login and status paths treat as being
			// offline.
			respond = www.text;
		}
		
		print ("RESPOND: " + respond);
		
		//-------------------------------------------------------//
		if(mode == "login" || mode == "checkstatus")
		{
			// An empty reply falls back to validating the saved code offline.
			if(respond == string.Empty)
			{
				if(CheckSecurity(funnyNumber, false))
				{
					LogingIn(true);
				}
				else
				{
					LogingIn(false);
				}
			}
			else
			{
				print (respond);
				LoginRespond (respond);
			}
		}
		if(mode == "deactivate")
		{
			QAController.db.CloseDB();
			DeactiveRespond(respond);
		}
		if(mode == "export")
		{
			ExportRespond(respond);
		}
	}

	static void LoginRespond (string respond)
	{
		// Known reply words map to localized messages; any other reply is treated as licence data.
		if(respond == "wrong")
		{
			status.GetComponent<UILabel>().text = PlayerPrefs.GetString("CCC_WRONG_USER_PASS");
			LogingIn(false);
		}
		else if(respond == "full")
		{
			status.GetComponent<UILabel>().text = PlayerPrefs.GetString("CCC_USER_ALREADY");
			LogingIn(false);
		}
		else if(respond == "nodeviceid")
		{
			status.GetComponent<UILabel>().text = PlayerPrefs.GetString("CCC_PLEASE_ENTER_USER");
			LogingIn(false);
		}
		else if(respond == "expired")
		{
			status.GetComponent<UILabel>().text = PlayerPrefs.GetString("CCC_LICENSE_EXP");
			LogingIn(false);
		}
		else
		{
			CheckAuthentication (respond);
			// Saves the code that CheckSecurity just rewrote into funnyNumber.
			Save ();
			print ("PASSED");
		}
	}
	//---------------------------- Data Control -----------------------//
	static void CheckAuthentication (string respond)
	{
		// Expects "code:count:flag". A reply with fewer than three parts throws on the indexing
		// below.
		string[] sec = respond.Split(':');
		
		// With isServer set, any 128-character code passes, and funnyNumber is replaced as a side
		// effect.
		if(CheckSecurity(sec[0], true))
		{
			CheckCountNumber(sec[1]);
			CheckSavedData(sec[2]);
			
			LockFile(funnyNumber);

			if(PlayerPrefs.GetString("juicy") == string.Empty)
			{
				// When juicy is unset it starts as an encoded zero; Import compares against it.
				PlayerPrefs.SetString("juicy" , ToFunnyNumber(0));
			}
			
			LogingIn(true);
		}
		else
		{
			LogingIn(false);
		}
	}

	static bool CheckSecurity (string data, bool isServer)
	{
		int startIndex = 0;
		string[] funIndex = new string[16];

		if(data != null && data.Length == 128)
		{
			for(int k = 0; k < 16; k++)
			{
				funIndex[k] = TranslateFunnyNumber(data.Substring(startIndex, 8)).ToString();
				startIndex += 8;
			}

			// The expiry year comes from digits 3, 8, 10 and 0, the month from 11 and 2, and the
			// day from 14 and 7; values outside DateTime's ranges throw.
			DateTime oldExpDate = new DateTime(System.Convert.ToInt32(funIndex[3] + funIndex[8] + funIndex[10] + funIndex[0]), 
			                                   System.Convert.ToInt32(funIndex[11] + funIndex[2]), 
			                                   System.Convert.ToInt32(funIndex[14] + funIndex[7]));
			print ("Old exp date " + oldExpDate);

			DateTime oldLastDate = new DateTime(System.Convert.ToInt32(funIndex[12] + funIndex[1] + funIndex[4] + funIndex[13]), 
			                                    System.Convert.ToInt32(funIndex[5] + funIndex[9]), 
			                                    System.Convert.ToInt32(funIndex[15] + funIndex[6]));
			print ("Old last date " + oldLastDate);

			if(isServer)
			{
				// Pushes expiry forward by the time since the last date: if the last date was 4
				// days ago, expiry moves 4 days later and the last date becomes now.
				oldExpDate = oldExpDate.Add(DateTime.Now.Subtract(oldLastDate));
				oldLastDate = DateTime.Now;
				print ("Get new exp date " + oldExpDate);
				print ("Get new last date " + oldLastDate);

				// Two yyyyMMdd strings give 16 digits, expiry first and then the last date.
				string newTimeCode = string.Format("{0:yyyyMMdd}", oldExpDate) + string.Format("{0:yyyyMMdd}", oldLastDate);

				print ("Before encoding: " + newTimeCode);

				char[] num = newTimeCode.ToCharArray();

				// This reordering is the inverse of the read positions above. For example, num[0],
				// the first expiry year digit, lands at position 3, which the decoder reads first,
				// so decoding this code yields the same two dates.
				newTimeCode = string.Empty + num[3] + num[9] + num[5] + num[0] + num[10] + num[12] + num[15] + num[7] +
					num[1] + num[13] + num[2] + num[4] + num[8] + num[11] + num[6] + num[14];

				print ("After encoding: " + newTimeCode);

				funnyNumber = string.Empty;
				for(int i = 0; i < 16; i++)
				{
					// Each digit becomes a random 8-character alias, giving 16 × 8 = 128
					// characters.
					funnyNumber += ToFunnyNumber(System.Convert.ToInt32(newTimeCode.Substring(i, 1)));
				}

				return true;
			}
			else
			{
				// The offline check passes only when now is before expiry, after the last server
				// date and within one month of it, and the saved device id matches this device.
				if(DateTime.Now < oldExpDate && DateTime.Now > oldLastDate && DateTime.Now < oldLastDate.AddMonths(1)
				   && SystemInfo.deviceUniqueIdentifier == deviceID)
				{
					return true;
				}
			}
		}
		return false;
	}

	static bool CheckSavedData(string data)
	{
		// "0" means there is nothing to restore; otherwise a backup file named after the user must
		// exist.
		if((data != "0") && (File.Exists (Application.persistentDataPath + "/" + userName)))
		{
			int num = 0;
			string newkey = GetKey(data);
			print ("DECRYPT: " + userName);

			QAController.db.CloseDB();
			QAController.dbManager.Close();

			DirectoryInfo di = new DirectoryInfo(Application.persistentDataPath + "/contents");
			// The contents folder is removed before the backup is decrypted into
			// persistentDataPath; DirectoryInfo.Delete throws if the folder is missing.
			di.Delete(true);
			Encryption.Decrypt(ref num, Application.persistentDataPath + "/" + userName, 
			                   Application.persistentDataPath, userName + newkey, false);
			
			File.Delete (Application.persistentDataPath + "/" + userName);

			return true;
		}
		return false;
	}

	static void CheckCountNumber(string data)
	{
		// Stores the server count minus the local count, which deactivate adds back later.
		countContent = int.Parse (data) - QAController.GetCountContents();
	}

	static void LogingIn(bool canLogin)
	{
		if(canLogin)
		{
			PlayerPrefs.SetString("showEmail", userName);
			PlayerPrefs.Save();
			Application.LoadLevel(2);
		}
		else
		{
			print ("something mess up");
			// The login page is re-shown only when a background object is assigned.
			if(bg)
			{
				loginPage.SetActive (true);
				bg.SetActive (false);
			}
		}
	}
	
	static void DeactiveRespond(string respond)
	{
		// These replies mean the server did not deactivate; the message slides in, and
		// debugTextMoveOut slides it out when the tween ends.
		if(respond == "not deactivate" || respond == "couldn't connect to host")
		{
			debugText.GetComponent<UILabel>().text = PlayerPrefs.GetString("CCC_CHK_CONNECTION");
			debugText.GetComponent<UILabel>().alpha = 1;
			iTween.MoveTo (debugText, iTween.Hash("time", 1, "y", 500, "islocal", true, "oncomplete", "debugTextMoveOut", "oncompletetarget", gobj));
		}
		else if(respond != string.Empty)
		{
			QAController.db.CloseDB();
			QAController.sqlDBQA.Close();
			QAController.dbManager.Close();

			// Any other non-empty reply is a new code. qa is re-encrypted under it, the saved
			// player data is reset to defaults, the singleton is cleared and the app quits.
			RelockFile(respond);

			string path = Application.persistentDataPath + "/";
			File.Delete(path + "playerData.dat");
			DataControl<string[]>.Save("playerData.dat", new string[]{string.Empty, string.Empty, string.Empty, "0"});

			LogInNew._current = null;
			Destroy(gobj);
			print ("deactivated");
			Application.Quit();
		}
	}

	static void debugTextMoveOut()
	{
		iTween.MoveTo (debugText, iTween.Hash("time", 1, "delay", 1, "y", 600, "islocal", true));
	}

	static void ExportRespond(string respond)
	{
		QAController.db.CloseDB();
		// Expects "code:number"; the number is written into contents so that it travels inside the
		// exported folder, and is removed afterwards.
		string[] val = respond.Split (':');
		RelockFile (val[0]);
		
		DataControl<string>.Save("/contents/playerData.dat", val[1]);

		string drive = PlayerPrefs.GetString ("exportPath");
		Encryption.EncryptFolder (Application.persistentDataPath + "/contents", drive + "/enhancED content", userName);
		File.Delete (Application.persistentDataPath + "/contents/playerData.dat");
		QAController.qa.Initial("qa.db");
	}

	public static void Import()
	{
		QAController.db.CloseDB();
		DirectoryInfo di;

		int num = 0;
		string drive = PlayerPrefs.GetString ("importPath");
		// This first decrypt goes to temp only to read the exported number before anything is
		// replaced.
		Encryption.Decrypt (ref num, drive + "/enhancED content", Application.persistentDataPath + "/temp", userName, true);
		string data = DataControl<string>.Load("/temp/contents/playerData.dat", string.Empty);

		int currentNumber = TranslateFunnyNumber(PlayerPrefs.GetString("juicy"));

		// Content is replaced only when the export is newer than the current juicy value. A juicy
		// that decodes to 0, which includes one that is unset or unrecognised, blocks the import.
		// Example: juicy encoding 3 and data "5" imports.
		if(currentNumber != 0 && currentNumber < int.Parse (data))
		{
			di = new DirectoryInfo(Application.persistentDataPath + "/contents");
			di.Delete(true);
			Encryption.Decrypt (ref num, drive + "/enhancED content", Application.persistentDataPath, userName, false);
			File.Delete (Application.persistentDataPath + "/contents/playerData.dat");
			
			string newJuicy = string.Empty;
			foreach(char val in data)
			{
				// Each digit of data is encoded separately, one alias per digit.
				newJuicy += ToFunnyNumber (int.Parse (val.ToString()));
			}
			
			PlayerPrefs.SetString("juicy", newJuicy);
		}
		else
		{
			print (currentNumber + " : " + data);
			print ("data is too old");
		}

		
		di = new DirectoryInfo(Application.persistentDataPath + "/temp");
		di.Delete(true);
		
		QAController.qa.Initial("qa.db");
		
		// Reloads the current scene so it picks up the re-initialised database.
		Application.LoadLevel(Application.loadedLevel);
	}

	//--------------------------- encrypt tool ----------------------//
	static void RelockFile(string new_funnyNumber)
	{
		print ("Relocking file");
		// Order matters: decrypt with the old code, let CheckSecurity replace funnyNumber with the
		// re-encoded new code, then encrypt with that.
		UnlockFile (funnyNumber);
		CheckSecurity (new_funnyNumber, true);
		LockFile (funnyNumber);
	}

	public static void LockFile(string key)
	{
		if(key != null && key.Length == 128)
		{
			// Removes the old encrypted copy before writing a new one.
			File.Delete (Application.persistentDataPath +"/contents/qa.enh");
			string newkey = GetKey(key);
			Encryption.EncryptFile(Application.persistentDataPath +"/contents/qa.db", 
			                       Application.persistentDataPath +"/contents/qa.enh", userName + newkey);
		}
	}
	
	public static void UnlockFile(string key)
	{
		// Removes the plaintext database before decryption recreates it.
		File.Delete (Application.persistentDataPath + "/contents/qa.db");
		int num = 0;
		string newkey = GetKey(key);
		Encryption.Decrypt(ref num, Application.persistentDataPath +"/contents/qa.enh",
		                   Application.persistentDataPath +"/contents", userName + newkey, false);
	}

	//---------------------------- button -----------------------------//
	public void LoginBtnDown()
	{
		status.GetComponent<UILabel>().text = "Connecting...";
		
		// The user name and password are read only here; deviceID keeps whatever Load set.
		userName = user.GetComponent<UIInput>().value;
		password = pass.GetComponent<UIInput>().value;
		
		DoCoroutine("ConnectServer", "login");
	}
	
	public static void OnDeactivate()
	{
		if(Load())
		{
			DoCoroutine("ConnectServer", "deactivate");
		}
	}
	
	public static void OnExport()
	{
		if(Load())
		{
			DoCoroutine("ConnectServer", "export");
		}
	}
	
	//-------------------------- mono express ------------------------//
	static void Save()
	{
		DataControl<string[]>.Save("playerData.dat", new string[]{userName, SystemInfo.deviceUniqueIdentifier, funnyNumber, countContent.ToString()});
	}
	
	static bool Load()
	{
		// If the file cannot be read, the current playerData is passed as the fallback.
		playerData = DataControl<string[]>.Load("playerData.dat", playerData);
		userName = playerData[0];
		deviceID = playerData[1];
		funnyNumber = playerData[2];
		countContent = int.Parse (playerData[3]);
		
		// A missing saved device id is replaced by this device's id, so the offline device
		// comparison passes.
		if(deviceID == null || deviceID == string.Empty)
		{
			deviceID = SystemInfo.deviceUniqueIdentifier;
		}
		
		if(userName != string.Empty && deviceID != string.Empty && funnyNumber != null)
		{
			return true;
		}
		return false;
	}
	
	static void DoCoroutine(string function, string arg = "")
	{
		// Starts the coroutine by name on the singleton, so the name must match a method exactly
		// and Awake must already have set _current.
		_current.StartCoroutine(function, arg);
	}
}
