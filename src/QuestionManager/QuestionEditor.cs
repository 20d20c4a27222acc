/*
 * Re-checks the add button's question limit every frame and forwards delete to the active menu's
 * question group.
 */
using UnityEngine;

namespace QuestionManager
{
	public class QuestionEditor : MonoBehaviour
	{
		public GameObject btnAdd;

		void Start()
		{
			
		}
		
		void Update()
		{
			btnAdd.GetComponent<QuestionController>().CheckMaxQuestion();
		}
		
		public void DeleteQuestion()
		{
			QuestionController questionGroup = gameObject.transform
				.GetChild(FileController.currentMenu).GetComponent<QuestionController>();
			
			questionGroup.DeleteQuestion();
		}
	}
}
