using UnityEngine;
using System.Collections;
using System.IO;

public class ScreenShot : MonoBehaviour {

	private int count = 0;

	// Update is called once per frame
	void Update () {
		if (Input.GetKeyDown ("k")) {
			StartCoroutine(ScreenshotEncode());
		}
	}

	IEnumerator ScreenshotEncode() {
		// Final render ile beraber görsel olarak saveliyor
		yield return new WaitForEndOfFrame();
		Texture2D texture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
		// Read screen contents into the texture
		texture.ReadPixels(new Rect(0,0,Screen.width,Screen.height),0,0);
		texture.Apply();

		// Encode texture into PNG
		yield return 0; // Force to next end of frame, to get less hiccup
		byte[] bytes = texture.EncodeToPNG();
		// Files go one folder above the data path, numbered from zero per run.
		print(Application.dataPath+"/../testscreen-"+count+".png");
		File.WriteAllBytes(Application.dataPath+"/../testscreen-"+count+".png", bytes);
		count++;
		// Frees the texture so each capture does not leak memory.
		DestroyObject(texture);
	}
}
