using UnityEngine;

/// <summary>
/// A content file's row: a click opens the question editor on that file.
/// </summary>
public class FileInteraction : MonoBehaviour {
	public int id;

	void OnClick() {
		PlayerPrefs.SetInt("cfid", id);
		PlayerPrefs.Save();
		Application.LoadLevel(4);
	}
}
