/*
 * Stores an image path; setting it makes FileManage load that image and trigger with this object's
 * second child.
 */
using UnityEngine;

public class ImageLoader : MonoBehaviour {
	
	public string path;
	
	public FileManage filemanage;
	
	// Use this for initialization
	void Start () {
	
	}
	
	public string GetPath()
	{
		return path;	
	}
	
	public void SetPath(string p)
	{	
		path = p;
		filemanage.groupFileManageImage = gameObject;
		filemanage.LoadImage(path);		
		filemanage.TriggerFileManager(transform.GetChild(1).gameObject);
	}
}
