using UnityEngine;

public class SoundLoader : MonoBehaviour
{
	public string path;
	
	public FileManage filemanage;
	
	// sound length
	private float soundLength;
	
	void Start()
	{
	}

	/// <summary>
	/// Gets the path.
	/// </summary>
	/// <returns>The path.</returns>
	public string GetPath()
	{
		return path;
	}
		
	/// <summary>
	/// Gets the length of the sound.
	/// </summary>
	/// <returns>The sound length.</returns>
	public float GetSoundLength()
	{
		return soundLength;
	}
	
	/// <summary>
	/// Sets the path.
	/// </summary>
	/// <param name="p">Path(string).</param>
	public void SetPath(string p)
	{
		path = p;
		
		// The file manager is pointed at this loader before opening the path; child 1 must exist.
		filemanage.groupFileManageSound = this.gameObject;
		
		filemanage.OpenFileSound( path );
		
		filemanage.TriggerFileManager(this.transform.GetChild(1).gameObject);
	}
}
