/*
 * Coroutine that ensures a database file from StreamingAssets exists in persistentDataPath. It
 * reads the bundled file through WWW and writes it to the device path only when no file is there
 * yet. It then sets isCompleted and isExisted for callers to poll, and log collects progress and
 * error text.
 */
using UnityEngine;
using System.Collections;
using System.IO;//for file stream
using System.Collections.Generic;

public class CopyFileInitial : MonoBehaviour {
	public string log;
	public string dbpath;

	public string destPath;

	public bool isCompleted;

    public bool isExisted;

	public SQLiteDB sqlDB;

	public IEnumerator Initial(string dbfilename){

		yield return new WaitForEndOfFrame();
		dbpath = "file:///" + Application.streamingAssetsPath + "/" + dbfilename;
        print("123: " + dbpath);
		log += "asset path is: " + dbpath;
		var www = new WWW (dbpath);
		// Spins without yielding until the WWW read finishes, so the frame stalls while the file
		// is read.
		while (!www.isDone) {
		}
		byte[] bytes = www.bytes; //Read all bytes
                                  
		destPath = Application.persistentDataPath.Replace("enhancED", "enhancED") + "/" + dbfilename; //Path to database in device

        print(destPath);

        if (!File.Exists (destPath)) { //Not exist, copy it from sm

			if (bytes != null) {
				try {
					using (var fs = new FileStream (destPath, FileMode.Create, FileAccess.Write)) {

						fs.Write (bytes, 0, bytes.Length);
						log += "\nCopy database from streaminAssets to persistentDataPath: " + dbpath;

					}
				} catch (System.Exception e) {
					log += "\nTest Fail with Exception " + e;
					log += "\n\n Did you copy test.db into StreamingAssets ?\n";
				}
			}

			// isExisted set to false tells callers the file was just copied; File.Copy then
			// overwrites the written file from the StreamingAssets path.
			isCompleted = true;
            isExisted = false;   
			File.Copy(Application.streamingAssetsPath + "/" + dbfilename, destPath, true);
		} else { //Already copied
			isCompleted = true;
            isExisted = true;
		}
	}
}
