/*
 * Before a download or an upload, disables colliders under goParent through SetActiveCollider and
 * passes the names of the goExcept objects; both actions do the same thing.
 */
using UnityEngine;

public class CallBrowser : MonoBehaviour {
	public GameObject goParent;
	public GameObject[] goExcept;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void Download(){
		goParent.SetActiveCollider(false,SettingCollider(goExcept));
	}

	public void Upload(){
		goParent.SetActiveCollider(false,SettingCollider(goExcept));
	}

	string[] SettingCollider(GameObject[] goExcept){
		// Builds the name array by growing it one element per object, so an empty goExcept gives
		// an empty array.
		string[] temp = new string[0];
		foreach(GameObject goE in goExcept){
			System.Array.Resize(ref temp,temp.Length + 1);
			temp[temp.Length - 1] = goE.name;
		}
		return temp;
	}
}
