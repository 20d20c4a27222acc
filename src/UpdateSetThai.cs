using UnityEngine;

public class UpdateSetThai : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Holds the name for a button binding; the body does nothing.
	/// </summary>
	public void SetThaiInputBox(){
	}
}
