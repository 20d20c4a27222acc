using System;

namespace QuestionManager
{
	/// <summary>
	/// One answer of a QuestionRow; the controller creates all of its fields empty or zero.
	/// </summary>
	[Serializable]
	public class AnswerRow
	{
		public int id;				// answer ID
		public int qid;				// question ID
		public string choice;		// unparsed answer text (currently not used)
		public int imgid;			// answer image file id (currently not used)
		public int soundid;			// answer sound file id (currently not used)
		public int revision;		// revision (version) (currently not used)
		public string answer1;		// unused
		public string answer2;		// unused
		public string answer3;		// unused
		public string answer4;		// unused
		public int score;
		public string description;
		public FileRow imgfile;	// unused
		public FileRow soundfile;	// unused
	}
}
