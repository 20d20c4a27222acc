using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// After a save, deletes the media files under the content folder that the save did not write,
/// and the folders left empty. qa.db stays. A file that QAController.SaveToFolder wrote as
/// "&lt;name&gt;temp", because &lt;name&gt; was still taken, then takes the place of &lt;name&gt;.
/// </summary>
public class TrimAllFile : MonoBehaviour {
	public string path;
	public List<string> AllPath = new List<string>();

	public void StartTrim() {
		HashSet<string> keep = new HashSet<string>();
		foreach(string p in AllPath) {
			keep.Add(Path.GetFullPath(p));
			if(File.Exists(p + "temp")) File.Move(p + "temp", p, true);
		}
		if(Directory.Exists(path)) {
			foreach(string f in Directory.GetFiles(path, "*", SearchOption.AllDirectories)) {
				if(Path.GetFileName(f) != "qa.db" && !keep.Contains(Path.GetFullPath(f))) File.Delete(f);
			}
			string[] dirs = Directory.GetDirectories(path, "*", SearchOption.AllDirectories);
			for(int i = dirs.Length - 1; i >= 0; i--) {
				if(Directory.GetFileSystemEntries(dirs[i]).Length == 0) Directory.Delete(dirs[i]);
			}
		}
		Destroy(gameObject);
	}
}
