/*
 * Manages one menu's row of numbered question buttons together with the QuestionRow list at
 * FileController.tempcontent.questionType[FileController.currentMenu]. AddQuestion and
 * DeleteQuestion change the button children and that list together, so the button at child i
 * stands for row i. The selected index is kept both in the private current field and in the static
 * FileController.currentNo, and SetCurrentNumber writes both. After each change the content view
 * is refreshed through ContentEditor or FileController.
 */
using UnityEngine;
using System.Collections;

namespace QuestionManager
{
	public class QuestionController : MonoBehaviour {

		public GameObject questNumInstance; // Question number object.
		public GameObject questScrollGroup; // Question group which is a container associated with question number instance.

		private int current = 0;
		/// <summary>
		/// Once the active menu's list holds this many rows, CheckMaxQuestion disables and dims the
		/// add button.
		/// </summary>
		private int maxQuestion = 500;
		void Start () {
			current = 0;
		}
		
		/// <summary>
		/// Sets the question tab.
		/// </summary>
		/// <param name="current">Current.</param>
		public void SetQuestionTab(int current)
		{
			// Renumbers from child order, so ids and labels stay contiguous after a delete; four
			// children get ids 0 to 3 and labels 1 to 4.
			for(int i=0; i<this.transform.childCount; i++)
			{
				this.transform.GetChild(i).GetComponent<QuestionInteraction>().id = i;
				this.transform.GetChild(i).GetComponentInChildren<UILabel>().text = (i+1).ToString();
			}

			// Only the given child is highlighted, so current must be below childCount.
			this.gameObject.transform.GetChild(current).GetComponent<QuestionInteraction>().ActiveSelf();
		}

		public void CheckMaxQuestion()
		{
			// The two conditions are complements, so each call either disables the collider and
			// sets alpha to 0.3 or enables it and sets alpha to 1.
			if((FileController.tempcontent.questionType[FileController.currentMenu] as ArrayList).Count >= maxQuestion)
			{
				transform.GetComponent<BoxCollider>().enabled = false;
				transform.GetComponent<UI2DSprite>().alpha = 0.3f;
			}
			else if( (FileController.tempcontent.questionType[FileController.currentMenu] as ArrayList).Count < maxQuestion )
			{
				transform.GetComponent<BoxCollider>().enabled = true;
				transform.GetComponent<UI2DSprite>().alpha = 1.0f;
			}
		}
		
		/// <summary>
		/// Adds the question.
		/// </summary>
		public void AddQuestion()
		{
			ContentEditor.haveToReset = true;

			print("Add Question : " + (FileController.tempcontent.questionType[FileController.currentMenu] as ArrayList).Count);
			
			// current is used as the new button's zero-based index: it is named and labelled
			// current + 1 and placed after child current - 1, so at least one button must already
			// exist.
			current = FileController.GetQaNumber()[FileController.currentMenu];

			
			GameObject qNum = GameObject.Instantiate(questNumInstance) as GameObject;
			
			qNum.transform.parent = questScrollGroup.transform.GetChild( FileController.currentMenu );
			qNum.transform.localScale = Vector3.one;
			// Scale is set to one before this, because ScaleFrom animates from zero back to the
			// current scale over 0.3 seconds.
			iTween.ScaleFrom(qNum, iTween.Hash("time", 0.3f, "scale", new Vector3(0 ,0 ,0)));

			// One sprite width plus 10 to the right of the previous button; with current 3, the
			// button goes right of child 2 and is labelled "4".
			qNum.transform.localPosition = new Vector3( questScrollGroup.transform.GetChild( FileController.currentMenu ).GetChild( current - 1 ).localPosition.x, 0, 0 ) 
				+ new Vector3( qNum.GetComponent<UI2DSprite>().width + 10,0,0);

			qNum.name = (current + 1).ToString();

			int MenuID =  FileController.currentMenu;

			// Past 33 buttons the scroll view is reset and shifted 50 units left.
			if(questScrollGroup.transform.GetChild( FileController.currentMenu ).childCount > 33 )
			{
				questScrollGroup.GetComponent<UIScrollView>().ResetPosition();
				questScrollGroup.GetComponent<UIScrollView>().MoveRelative( new Vector3( -50, 0, 0 ) );
			}

			QuestionRow emptyQuestion = new QuestionRow();
			
			emptyQuestion.id = 0;
			emptyQuestion.qfid = 0;
			emptyQuestion.cid =FileController.cfid; // content id

			emptyQuestion.question = string.Empty;
			emptyQuestion.sort = FileController.GetQaNumber()[MenuID];
			emptyQuestion.imgid = 0;
			emptyQuestion.soundid = 0;
			emptyQuestion.revision = 0;
			emptyQuestion.numChoice = 0;
			emptyQuestion.answerList = new ArrayList();
			emptyQuestion.imgfile = new FileRow();
			emptyQuestion.soundfile = new FileRow();

			// Menu 7 gets a single empty answer; every other menu gets ten.
			int answerNum = (FileController.currentMenu == 7) ? 1 : 10;
			
			for(int i=1; i<=answerNum;i++)
			{
				AnswerRow emptyAnswer = new AnswerRow();
				emptyAnswer.id = 0;
				emptyAnswer.qid = 0;
				emptyAnswer.choice = string.Empty;
				emptyAnswer.imgid = 0;
				emptyAnswer.soundid = 0;
				emptyAnswer.revision = 0;
				emptyAnswer.imgfile = new FileRow();
				emptyAnswer.soundfile = new FileRow();
				
				emptyQuestion.answerList.Add(emptyAnswer);
			}
			
			(FileController.tempcontent.questionType[FileController.currentMenu] as ArrayList).Add(emptyQuestion);
			
			// The id is set before SelectQuestion, which passes it to SetCurrentNumber, and the
			// row is added first so that the new index points at it.
			qNum.GetComponent<QuestionInteraction>().id = current;
			qNum.GetComponent<QuestionInteraction>().SelectQuestion();
			qNum.GetComponentInChildren<UILabel>().text = (current + 1).ToString();
			
			FileController.UpdateQuestionNumber();
			
			GetComponentInParent<FileController>().SetTemplate();
		}

		private void DelayScrollView( GameObject questScrollGroup ){
			questScrollGroup.GetComponent<UIScrollView>().ResetPosition();
		}
		
		/// <summary>
		/// Deletes the question.
		/// </summary>
		public void DeleteQuestion()
		{
			/*
			 * To delete a question with its object, terminate process when there is none question.
			 * However, if there is one question, use final process, remove its current question
			 * and create a default question.
			 */
			int buttonCount = gameObject.transform.childCount;

			// With several buttons, the selected row is removed but the last button is destroyed.
			// SetQuestionTab then relabels the rest, so deleting the 2nd of five leaves buttons
			// labelled 1 to 4.
			if(buttonCount > 1)
			{
				(FileController.tempcontent.questionType[FileController.currentMenu] as ArrayList).RemoveAt(FileController.currentNo);
				FileController.RemoveQuestionNumber();
				
				Destroy(this.transform.GetChild(buttonCount - 1).gameObject);
				
				int count = (FileController.tempcontent.questionType[FileController.currentMenu] as ArrayList).Count;

				if( current >= count )
				{
					current = count - 1;
				}

				// Clamps the selection when the last row was deleted; with 4 rows left, index 4
				// becomes 3.
				if( FileController.currentNo >= count )
				{
					FileController.currentNo = count - 1;
				}

				//set previous question number color
				for( int i = FileController.currentNo; i < count; ++i )
				{
					// Recolours every button from the selection onward by its row's isComplete.
					// SetQuestionTab then gives the selected button the active colour.
					this.transform.GetChild( i ).GetComponent<QuestionInteraction>().SetActiveColor( ( ( (FileController.tempcontent.questionType[FileController.currentMenu] as ArrayList) [i] ) as QuestionRow ).isComplete );
				}
				
				GetComponentInParent<ContentEditor>().DisplayContent();
				
				SetQuestionTab(FileController.currentNo);
			}
			else
			{
				(FileController.tempcontent.questionType[FileController.currentMenu] as ArrayList).RemoveAt(FileController.currentNo);
				FileController.RemoveQuestionNumber();
				
				// Removing the only row would leave the menu empty, so a fresh empty row replaces
				// it and the selection resets to 0.
				QuestionRow emptyQuestion = new QuestionRow();
				
				emptyQuestion.id = 0;
				emptyQuestion.qfid = 0;
				emptyQuestion.cid = FileController.cfid;
				emptyQuestion.question = string.Empty;
				emptyQuestion.sort = FileController.GetQaNumber()[FileController.currentMenu];
				emptyQuestion.imgid = 0;
				emptyQuestion.soundid = 0;
				emptyQuestion.revision = 0;
				emptyQuestion.numChoice = 0;
				emptyQuestion.answerList = new ArrayList();
				emptyQuestion.imgfile = new FileRow();
				emptyQuestion.soundfile = new FileRow();
				
				int answerNum = (FileController.currentMenu == 7) ? 1 : 10;
				
				for(int i=1; i<=answerNum;i++)
				{
					AnswerRow emptyAnswer = new AnswerRow();
					emptyAnswer.id = 0;
					emptyAnswer.qid = 0;
					emptyAnswer.choice = string.Empty;
					emptyAnswer.imgid = 0;
					emptyAnswer.soundid = 0;
					emptyAnswer.revision = 0;
					emptyAnswer.imgfile = new FileRow();
					emptyAnswer.soundfile = new FileRow();
					
					emptyQuestion.answerList.Add(emptyAnswer);
				}
				
				(FileController.tempcontent.questionType[FileController.currentMenu] as ArrayList).Add(emptyQuestion);
				
				current = 0;
				FileController.currentNo = 0;
				GetComponentInParent<ContentEditor>().DisplayContent();
				
				SetQuestionTab(0);
			}
		}

		public int GetCurrentNumber()
		{
			return current;
		}

		/// <summary>
		/// Keeps the static and local indexes equal; MenuInteraction reads this one through
		/// GetCurrentNumber.
		/// </summary>
		public void SetCurrentNumber( int current )
		{
			FileController.currentNo = current;
			this.current = current;
		}
	}
}
