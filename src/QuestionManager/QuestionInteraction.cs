using UnityEngine;

namespace QuestionManager
{
	/// <summary>
	/// One number button; its color shows selected, complete or incomplete.
	/// </summary>
	public class QuestionInteraction : MonoBehaviour {

		public int id;

		public Color factive;	
		public Color finactive;	
		public Color fincomplete;

		void Start () {
		
		}
	
		/// <summary>
		/// Determines after-active process when switching another question number.
		/// </summary>
		public void ActiveSelf()
		{
			GetComponent<UI2DSprite>().color = factive;
		}

		/// <summary>
		/// Complete questions use finactive; unfinished ones use fincomplete.
		/// </summary>
		public void SetActiveColor( bool isComplete )
		{
			if ( isComplete ) {
				GetComponent<UI2DSprite>().color = finactive;
			}
			else{
				GetComponent<UI2DSprite>().color = fincomplete;
			}
		}


		/// <summary>
		/// Active current question number and inactive previous one.
		/// </summary>
		public void SelectQuestion()
		{
			
			// Saves the question being left before the current number changes, so edits are kept.
			GetComponentInParent<ContentEditor>().SetContentData();
			MenuInteraction.currentContent.GetComponentInChildren<UIScrollView>().ResetPosition();
			gameObject.GetComponentInParent<QuestionController>().SetCurrentNumber(id);

			ActiveSelf();
		
			// The template reloads after SetCurrentNumber so it shows the newly chosen question.
			GetComponentInParent<FileController>().SetTemplate();
			
		}
	}
}
