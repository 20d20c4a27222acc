using System.IO;
using UnityEngine;

/// <summary>
/// The capture tool: Capture takes a frame from the camera, saves it as PNG and hands it to the
/// media group that opened the tool; Close brings the UI back and removes the tool.
/// </summary>
public class CameratoolHandler : MonoBehaviour {
	public GameObject MainFileMedia;
	public GameObject UIRoot;
	WebCamTexture webcam;

	void Start() {
		webcam = new WebCamTexture();
		webcam.Play();
	}

	public void Capture() {
		Texture2D frame = new Texture2D(webcam.width, webcam.height);
		frame.SetPixels(webcam.GetPixels());
		frame.Apply();
		string folder = Application.persistentDataPath + "/temp";
		Directory.CreateDirectory(folder);
		string path = folder + "/capture" + System.DateTime.Now.Ticks + ".png";
		File.WriteAllBytes(path, frame.EncodeToPNG());
		MainFileMedia.GetComponent<FileManage>().LoadImage(path);
		Close();
	}

	public void Close() {
		webcam.Stop();
		UIRoot.SetActive(true);
		Destroy(transform.root.gameObject);
	}
}
