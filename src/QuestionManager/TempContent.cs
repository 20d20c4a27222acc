using UnityEngine;
using System.Collections;

namespace QuestionManager
{
	[System.Serializable]
	public class TempContent
	{
		//content data belong to which file id
		public int file_id;
		/// <summary>
		/// One ArrayList of QuestionRow per tab, indexed by FileController.currentMenu.
		/// </summary>
		public ArrayList questionType;
	}
}
