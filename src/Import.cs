/*
 * Opens a file browser at the saved importPath and hands the chosen file to Encryption.UnZipSingle
 * with entry "file/www" and target persistentDataPath/wwwe, printing the path and the returned
 * code.
 */
using UnityEngine;

public class Import : MonoBehaviour {
	public string appName;
	public string mainAppName;

	public void Browse() {
		UniFileBrowser.use.SetPath (PlayerPrefs.GetString("importPath"));
		UniFileBrowser.use.OpenFileWindow (ImportFiles);
		UniFileBrowser.use.SendWindowCloseMessage (CloseFile);

	}

	void CloseFile(){

	}
	
	void ImportFiles(string path){
		int overalOutput = 0;
		
		print (path);

		overalOutput =	Encryption.UnZipSingle (path, "file/www",Application.persistentDataPath + "/wwwe");
		print (overalOutput);
	}
}
