using UnityEngine;
using System.Collections;

/// <summary>
/// Multi-type field.
/// </summary>
[System.Serializable]
public class MultiTypeField
{
	public UILabel textField;
	public ImageLoader image;
	public SoundLoader sound;
}

/// <summary>
/// Quiz type control class represents any type of question else default text-only.
/// It will auto reset and assign data to quiz group according to data type.
/// </summary>
public class QuizTypeControl : MonoBehaviour {
	// Choice data style
	public enum DataType {TextOnly, MultiStyle, Slot, RadioButton, SetQuestion ,None};
	
	/// <summary>
	/// The question group that store question form in template.
	/// </summary>
	public Transform questionGroup;
	
	/// <summary>
	/// The data style of question.
	/// </summary>
	public DataType questionStyle;
	
	/// <summary>
	/// The answer group that store answer form in template.
	/// </summary>
	public Transform answerGroup;
	
	/// <summary>
	/// The data style of answer.
	/// </summary>
	public DataType answerStyle;
	
	public GameObject description;
	
	public GameObject score;
	
	public UIToggle status;

	public GameObject SubQuestion;
	
	public GameObject currentSeperator;
	
	public static GameObject startSeperator;
	
	public UIScrollBar scrollBar;

	/// <summary>
	/// A temporary multiple type field field.
	/// </summary>
	private MultiTypeField quizField; // for question

	/// <summary>
	/// A temporary multiple type field field.
	/// </summary>
	private MultiTypeField ansField; // for answer

	/// <summary>
	/// The single-line input in template.
	/// </summary>
	private UIInput tempInput;
	
	/// <summary>
	/// The image loader in template.
	/// </summary>
	private ImageLoader tempImage;
	
	/// <summary>
	/// The sound loader in template.
	/// </summary>
	private SoundLoader tempSound;
	
	/// <summary>
	/// The toggle in template.
	/// </summary>
	private UIToggle tempToggle;
	
	/// <summary>
	/// Add text in a temporary string array.
	/// </summary>
	private string[] tempTextList;
	
	/// <summary>
	/// Starts at 1 because answerGroup child 0 is the template's first question.
	/// </summary>
	private int subQuestionCount = 1;
	
	void Awake()
	{
		// The first separator is kept static so ResetSubQuestion can anchor new sub-questions to
		// it again.
		startSeperator = currentSeperator;
	}
	
	public void ResetSubQuestion()
	{
		// Starts at 1 so the first question is kept; Destroy runs at end of frame, so the
		// childCount is not shortened mid-loop.
		for(int i = 1; i < answerGroup.childCount; ++i)
		{
			Destroy( answerGroup.GetChild(i).gameObject);
		}
		
		subQuestionCount = 1;
		
		currentSeperator = startSeperator;
	}
	
	/// <summary>
	/// Create a sub question which has same form as default question template.
	/// </summary>
	public void CreateMoreSubQuestion( GameObject addBtn )
	{
		AddSubQuestion();
	}
	
	public void AddSubQuestion()
	{
		GameObject subObj = GameObject.Instantiate( SubQuestion, answerGroup ) as GameObject;
		
		subQuestionCount++;
		
		// The name "Question N" is used by DeleteSubQuestion, which reads N from character 9
		// onward.
		subObj.name = "Question " + subQuestionCount;
		
		subObj.SetActive(true);
		
		// Each new sub-question hangs 30 units below the last separator; child 7 becomes the next
		// separator.
		subObj.transform.GetChild( 0 ).GetComponent<UIWidget>().topAnchor.Set( currentSeperator.transform, 0, -30 );
		
		currentSeperator = subObj.transform.GetChild(7).gameObject;
		
		if( questionStyle == DataType.MultiStyle ) 
			subObj.transform.localPosition = new Vector3( 11.4845F, subObj.transform.localPosition.y );
		
		if( scrollBar )
			StartCoroutine( ScrollToBottom() );
	}
	
	IEnumerator ScrollToBottom()
	{
		yield return new WaitForEndOfFrame();
		
		// Scrolls to the bottom over about 0.25 s after the new row is laid out.
		while( scrollBar.value < 1 )
		{
			scrollBar.value += Time.deltaTime / 0.25f;
			yield return new WaitForSeconds( Time.deltaTime / 0.25f);
		}
	}
	
	/// <summary>
	/// Delete sub question which belongs to its own delete button.
	/// </summary>
	/// <param name="delBtn">Delete button.</param>
	public void DeleteSubQuestion( GameObject delBtn )
	{
		GameObject currentObj = delBtn.transform.parent.gameObject;
		
		// Deleting anything but the last row re-anchors the next row to the separator of the row
		// above. Example: deleting the third row (child 2) takes child 3 and anchors it to child 1's
		// separator. Rows are found by child order, as names are not renumbered after a delete.
		if( currentObj != answerGroup.GetChild( answerGroup.childCount - 1 ).gameObject )
		{
			GameObject nextObj = answerGroup.GetChild( currentObj.transform.GetSiblingIndex() + 1 ).gameObject;
			
			nextObj.transform.GetChild( 0 ).GetComponent<UIWidget>().topAnchor.target = answerGroup.GetChild( currentObj.transform.GetSiblingIndex() - 1 ).GetChild( 7 );
			nextObj.transform.GetChild( 0 ).GetComponent<UIWidget>().topAnchor.absolute = - 30;
			
			nextObj.transform.GetChild( 0 ).GetComponent<UIWidget>().ResetAnchors();
		}
		else
		{
			// The next row added hangs below the separator of the row above instead.
			currentSeperator = answerGroup.GetChild( answerGroup.childCount - 2 ).GetChild( 7 ).gameObject;
		}
		Destroy( currentObj );
	}
	
	public string[] GetQuizData()
	{
		string[] tempQuiz = FetchData(questionGroup, questionStyle);
	
		return tempQuiz;
	}
	
	public string[] GetAnsData()
	{
		string[] tempAns = FetchData(answerGroup, answerStyle);
	
		return tempAns;
	}
	
	public string[,] GetMultiAnsData()
	{
		string[,] tempAns = FetchMultipleChoice();
		
		return tempAns;
	}
	
	/// <summary>
	/// Fetch data in each field according to what type it is.
	/// </summary>
	/// <param name="target">Target.</param>
	/// <param name="style">Style.</param>
	private string[] FetchData(Transform target, DataType style)
	{	
		// Array length depends on style: TextOnly 1, MultiStyle 3 (text, image, sound), Slot one
		// per child, RadioButton 1.
		if( style == DataType.TextOnly )
		{
			tempTextList = new string[1];
			tempInput = target.GetComponentInChildren<UIInput>();
			tempTextList[0] = tempInput.value;
		}
		else if( style == DataType.MultiStyle )
		{
			tempTextList = new string[3];
			
			tempInput = target.GetComponentInChildren<UIInput>();
			tempTextList[0] = tempInput.value;
			
			tempImage = target.GetComponentInChildren<ImageLoader>();
			tempTextList[1] = tempImage.GetPath();
			
			tempSound = target.GetComponentInChildren<SoundLoader>();
			tempTextList[2] = tempSound.GetPath();
		}
		else if( style == DataType.Slot )
		{
			int cnt = target.childCount;
			tempTextList = new string[cnt];
			for(int i = 0; i < cnt; ++i)
			{
				tempTextList[i] = target.GetChild(i).GetComponent<UIInput>().value;
			}
		}
		else if( style == DataType.RadioButton )
		{
			tempTextList = new string[1];
			print( "target: " + target );
			tempToggle = target.GetChild(0).GetChild(0).GetComponent<UIToggle>();
			
			// With neither toggle on, entry 0 stays null.
			if(tempToggle.value)
			{
				tempTextList[0] = "True";
			}
			else
			{
				tempToggle = target.GetChild(0).GetChild(1).GetComponent<UIToggle>();
				
				if(tempToggle.value)
				{
					tempTextList[0] = "False";
				}
			}
		}
		// Returns a shared field, so later calls reuse the same reference.
		return tempTextList;
	}
	
	private string[,] FetchMultipleChoice()
	{
		int cnt = answerGroup.childCount;
		Transform cur;
		// Four columns, but only the first three are filled; the fourth stays null.
		string[,] ansList = new string[cnt, 4];
		for(int i = 0; i < cnt; ++i)
		{
			cur = answerGroup.GetChild(i);
			
			tempTextList = FetchData(cur, answerStyle);
			
			print( "---" + i + "---" );
			
			for(int j = 0; j < 3; ++j)
			{
				ansList[i, j] = tempTextList[j];
				print( ansList[ i, j ] );
			}
		}
		return ansList;
	}
	
	public void SetQuizData(string[] dat)
	{
		AssignData(questionGroup, questionStyle, dat);
	}
	
	public void SetAnsData(string[] dat)
	{
		AssignData(answerGroup, answerStyle, dat);
	}
	
	public void SetMultiAnsData(string[,] dat)
	{
		AssignMultipleChoice(dat);
	}
	
	/// <summary>
	/// Assign data to corresponding question.
	/// </summary>
	/// <param name="target">Target.</param>
	/// <param name="style">Style.</param>
	/// <param name="data">Data string array.</param>
	private void AssignData(Transform target, DataType style, string[] data)
	{
		if( style == DataType.None )
		{}
		else if ( style == DataType.SetQuestion )
		{}
		else if ( style == DataType.TextOnly )
		{
			tempInput = target.GetComponentInChildren<UIInput>();
			tempInput.value = data[0];
		}
		else if ( style == DataType.MultiStyle ) 
		{
			tempInput = target.GetComponentInChildren<UIInput>();
			tempInput.value = data[0];
			
			tempImage = target.GetComponentInChildren<ImageLoader>();
			tempImage.SetPath(data[1]);
			
			tempSound = target.GetComponentInChildren<SoundLoader>();
			tempSound.SetPath(data[2]);
		}
		else if ( style == DataType.Slot ) 
		{
			int cnt = data.Length;
			for(int i = 0; i < cnt; ++i)
			{
				target.GetChild(i).GetComponent<UIInput>().value = data[i];
			}
		}
		else if ( style == DataType.RadioButton ) 
		{
			if(data[0] == "True")
			{
				target.GetChild(0).GetChild(0).GetComponent<UIToggle>().value = true;
			}
			else if(data[0] == "False")
			{
				target.GetChild(0).GetChild(1).GetComponent<UIToggle>().value = true;
			}
		}
	}
	
	private void AssignMultipleChoice(string[,] data)
	{
		int cnt = answerGroup.childCount;
		Transform cur;
		string[] ansList = new string[data.GetLength(1)];
		for(int i = 0; i < cnt; ++i)
		{
			cur = answerGroup.GetChild(i);
			// Copies all four columns; with MultiStyle only the first three are used.
			for(int j = 0; j < 4; ++j)
			{
				ansList[j] = data[i, j];
			}
			AssignData(cur, answerStyle, ansList);
		}
	}
	
	/// <summary>
	/// Verify if question is filled up.
	/// </summary>
	/// <returns><c>true</c>, if question is filled up, <c>false</c> otherwise.</returns>
	public bool VerifyStatus()
	{
		bool quesFilled = CheckFill(questionGroup, questionStyle);
		bool ansFilled = CheckFill(answerGroup, answerStyle);
		
		return (quesFilled && ansFilled);
	}
	
	public bool VerifyMultiStatus()
	{
		bool quesFilled = CheckFill(questionGroup, questionStyle);
		bool ansFilled = false;
		int filledRows = 0;
		
		string[,] dat = FetchMultipleChoice();
		
		for(int i = 0; i < dat.GetLength(0); ++i)
		{
			for(int j = 0; j < dat.GetLength(1); ++j)
			{
				// Counts a row once, at its first non-empty cell, so it equals the row count when
				// every row has text, a picture or a sound.
				if(dat[i, j] != null && dat[i, j] != string.Empty)
				{
					filledRows++;
					break;
				}
			}
		}
		
		if(filledRows == dat.GetLength(0))
		{
			ansFilled = true;
		}
		return (quesFilled && ansFilled);
	}
	
	/// <summary>
	/// True when any single entry is non-empty, not all of them.
	/// </summary>
	private bool CheckFill(Transform target, DataType style)
	{
		bool status = false;
		tempTextList = FetchData(target, style);
		print(target);
		foreach(string s in tempTextList)
		{
			print(s);
			if(s != null && s != string.Empty)
			{
				status = true;
			}
		}
		return status;
	}
	
	#region Debug_Custom
	void Began()
	{
		string[] test = new string[] 
			{"QuizText", "D:/5566664_edit.jpg", "QuizSoundPath"};
		SetQuizData(test);
		MonoBehaviour.print(VerifyStatus());
	}
	#endregion
}
