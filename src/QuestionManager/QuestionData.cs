using UnityEngine;
using System.Collections;

namespace QuestionManager
{
	/// <summary>
	/// Question text, image path and sound path; GetData returns them in that order.
	/// </summary>
	[System.Serializable]
	public class QuestionData
	{
		public string[] text;
		public string image;
		public string sound;
        
		public QuestionData()
		{			
		}
        
		/// <summary>
		/// Get question data which is a type of string array list.
		/// </summary>
		/// <returns>Question data's text, image path, and sound path.</returns>
		public ArrayList GetData()
		{   
			// The text array is added as one element, not spread, so GetData always has three
			// entries.
			ArrayList data = new ArrayList();  
			data.Add(text);
			data.Add(image);
			data.Add(sound);
			return data;
		}
        
		/// <summary>
		/// Sets the text of question.
		/// </summary>
		/// <param name="text">Question text.</param>
		public void SetText(string[] text)
		{
			this.text = text;
		}

		/// <summary>
		/// Sets the image path of question.
		/// </summary>
		/// <param name="path">Image path.</param>
		public void SetImagePath(string path)
		{
			image = path;
		}

		/// <summary>
		/// Sets the sound path of question.
		/// </summary>
		/// <param name="path">Sound path.</param>
		public void SetSoundPath(string path)
		{
			sound = path;
		}
	}
}
