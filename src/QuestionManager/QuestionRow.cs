using System;
using System.Collections;

namespace QuestionManager
{
	/// <summary>
	/// One question of a content set, with its answers.
	/// </summary>
	[Serializable]
	public class QuestionRow
	{
		public int id;				// question ID
		public int qfid;			// question file ID
		public int cid;				// for which CID this question belongs to
		public string question;		// question text
		public int sort;			// sort number
		public int imgid;			// image file id
		public int soundid;			// sound file id
		public int revision;		// revision (version)
		public int numChoice;		// number of choice (currently not used)
		public int score;			// # of score
		public string description;	// description text
		public bool isComplete;
		/// <summary>
		/// Holds AnswerRow items; AddQuestion fills it with 1 or 10 empty ones.
		/// </summary>
		public System.Collections.ArrayList answerList;
		public FileRow imgfile;	// image file details
		public FileRow soundfile;	// sound file details
		/// <summary>
		/// Starts true, while a new QuestionRow's isComplete starts false.
		/// </summary>
		public bool status = true;
	}
}
