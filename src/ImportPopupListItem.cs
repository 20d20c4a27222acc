using UnityEngine;

/// <summary>
/// Parallel arrays: cid[i] belongs to cname[i].
/// </summary>
public class ImportPopupListItem : MonoBehaviour {

	public	int[] cid;
	public	string[]	cname;
	
	// Use this for initialization
	void Start () {
	
	}
}
