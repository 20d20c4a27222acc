using System;

namespace QuestionManager
{
	/// <summary>
	/// Details of one image or sound file used by a question or answer.
	/// </summary>
	[Serializable]
	public class FileRow
	{
		public int id;				// unique file ID (fixed)
		public string fileType;		// file type: 1 = image; 2 = sound (fixed)
		public string filename;		// filename of file (will be different on student end and teacher end)
		public int revision;		// revision (version) of the file
	}
}
