using UnityEngine;

namespace QuestionManager
{
	/// <summary>
	/// One tab in the question-type menu, each linked to its own content panel and its own row of
	/// question-number buttons.
	/// </summary>
	public class MenuInteraction : MonoBehaviour
	{
		public GameObject statusBar; // Status of the question to determine if it's completed.
		public GameObject content; // Question content object.
		public GameObject question; // Question number holder object.
		public GameObject HighLightTab;

		/// <summary>
		/// Shared by every tab, so only one content panel is shown at a time; SelectMenu hides the
		/// old one before taking its place.
		/// </summary>
		public static GameObject currentContent; // Current question object.

		public Color activeColor; // Question's active color.
		public Color inActiveColor; // Question's inactive color.

		public int id;

		private UILabel menuLabel;

		/// <summary>
		/// Get the component of menu's label.
		/// </summary>
		private void Awake()
		{
			menuLabel = GetComponentInChildren<UILabel>();
		}

		/// <summary>
		/// Initialize the current menu at the beginning.
		/// </summary>
		private void Start()
		{
			// The tab whose content is named "Multiple Choices" becomes the starting panel, so the
			// first SelectMenu has something to hide.
			if( content.name == "Multiple Choices" )
				currentContent = content;
		}

		/// <summary>
		/// Determines whether this menu is active itself.
		/// </summary>
		public void ActiveSelf()
		{
			menuLabel.color = activeColor;
		}

		/// <summary>
		/// Determines whether this menu is inactive itself.
		/// </summary>
		public void InActiveSelf()
		{
			menuLabel.color = inActiveColor;
			HideContent();
			HideQuestionNumber();
		}

		/// <summary>
		/// Active current menu tab, hide previous menu tab, show content linked with menu.
		/// </summary>
		public void SelectMenu()
		{
			// Content data is saved before anything changes, so the question being left keeps its
			// edits.
			this.content.GetComponentInParent<ContentEditor>().SetContentData();
			// Stopping momentum, clearing the clip offset and setting a fixed position returns the
			// number strip to its start before it is re-scrolled.
			question.GetComponent<QuestionController>().transform.parent.GetComponent<UIScrollView>().currentMomentum = Vector3.zero;
			question.GetComponent<QuestionController>().transform.parent.GetComponent<UIPanel>().clipOffset = Vector2.zero;
			question.GetComponent<QuestionController>().transform.parent.transform.localPosition = new Vector2(29,294); 

			float currentXPosition = question.transform.GetChild( question.GetComponent<QuestionController>().GetCurrentNumber() ).localPosition.x; 

			// A selected number lying past x = 1750 would be clipped; panel and strip move by the
			// same amount so it shows. Example: x = 2000 gives a clip offset of 250 and moves the
			// strip 250 to the left.
			if( currentXPosition > 1750 ){
				question.GetComponent<QuestionController>().transform.parent.GetComponent<UIPanel>().clipOffset = new Vector2( currentXPosition - 1750, 0 ) ;
				Vector2 tempV2 = question.GetComponent<QuestionController>().transform.parent.transform.localPosition;
				question.GetComponent<QuestionController>().transform.parent.transform.localPosition = new Vector2( tempV2.x - currentXPosition + 1750, tempV2.y );
			}

			if( currentContent )
			{
				currentContent.SetActive(false);
			}
			currentContent = this.content;
			// qfid is one-based while the tab id is zero-based.
			this.content.GetComponentInParent<ContentEditor>().qfid = id+1;
			FileController.currentMenu = id;
			// Taken from this tab's own controller, so each tab keeps its own selected question
			// across switches.
			FileController.currentNo = question.GetComponent<QuestionController>().GetCurrentNumber();
			DisplayContent();
			ActiveSelf();

			// Runs after this tab is shown, since the other tabs hide their own content and number
			// row when made inactive.
			GetComponentInParent<MenuController>().InActiveMenu( this.gameObject );

			HighLightTab = GameObject.Find( "HighLightTab" );

			// The highlight moves to the object named "Menu " plus id + 1, so tab objects must
			// follow that naming.
			iTween.MoveTo( HighLightTab, iTween.Hash( "time", 0.5f, "x", GameObject.Find( "Menu " + ( id + 1 ) ).transform.localPosition.x, "islocal", true) );      
			DisplayQuestionNumber();
		}

		/// <summary>
		/// Hide related content.
		/// </summary>
		private void HideContent()
		{
			if(content != null)
			{
				content.SetActive(false);
			}
		}

		/// <summary>
		/// Show content.
		/// </summary>
		private void DisplayContent()
		{
			if(content != null)
			{
				content.SetActive(true);
				content.GetComponentInParent<FileController>().SetTemplate();
			}
		}

		/// <summary>
		/// After-inactive process when switching another menu.
		/// </summary>
		private void SetContentData()
		{
			if(content != null)
			{
				content.GetComponentInParent<ContentEditor>().SetContentData();
			}
		}

		/// <summary>
		/// Hide its question number list with its content
		/// </summary>
		private void HideQuestionNumber()
		{
			if(question != null)
			{
				question.SetActive(false);
			}
		}

		/// <summary>
		/// Show its question number list with its content
		/// </summary>
		private void DisplayQuestionNumber()
		{
			if(question != null)
			{
				question.SetActive(true);

				// Assumes currentNo is a valid child index; QuestionInteractionActiveSelf checks
				// this bound first.
				question.transform.GetChild( FileController.currentNo ) .GetComponent<QuestionInteraction>().ActiveSelf();
			}
		}

		/// <summary>
		/// Question interaction active itself.
		/// </summary>
		public void QuestionInteractionActiveSelf()
		{
			if( FileController.currentNo < question.transform.childCount ){

				question.transform.GetChild( FileController.currentNo ).GetComponent<QuestionInteraction>().ActiveSelf();
				
			}
		}

		public void OnOverBtn(){
			transform.GetComponentInChildren<UILabel>().color = activeColor;
		}

		public void OnOverOutBtn(){
			// The label keeps the active color when the pointer leaves the selected tab.
			if( FileController.currentMenu != id )
				transform.GetComponentInChildren<UILabel>().color = inActiveColor;
		}

		public void OnClickBtn(){
			HighLightTab = GameObject.Find( "HighLightTab" );
			iTween.MoveTo( HighLightTab, iTween.Hash( "time", 0.5f, "x", this.transform.localPosition.x, "islocal", true) );
		}

	}
}
