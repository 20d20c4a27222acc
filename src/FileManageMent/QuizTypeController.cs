/*
 * Builds one quiz-type tab per question format at Start. LoadData reads every format name from
 * QAController.GetFormatQuestion. SetQuizType then instantiates quizTypeInsatance under this
 * object for each name, labels the tab with it and moves position 200 units along x.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleSQL;

namespace FileManageMent{
	public class QuizTypeController : MonoBehaviour {
		
		public	GameObject	quizTypeInsatance;
		public	Vector3		position;
		List<string>		qaType;
		List<string>		qaFormat;
		SQLiteQuery			query;
			
		// Use this for initialization
			void Start () {
			LoadData();
			SetQuizType();			
		}
		
		void LoadData()
		{
			qaType = new	List<string>();
			qaFormat = new List<string>();
			query = QAController.GetFormatQuestion();
			while(query.Step())
			{
				qaType.Add(query.GetString("name"));
				qaFormat.Add(query.GetString("format"));
			}
		}
		
		void SetQuizType() {

			for(int i=0;i< qaType.Count; i++)
			{
				            
	            GameObject qizType = Instantiate(quizTypeInsatance) as GameObject;
	            qizType.transform.parent = gameObject.transform;
				qizType.transform.localScale = Vector3.one;
				qizType.transform.localPosition = position;
				qizType.layer = transform.parent.gameObject.layer;
				qizType.name = "Menu "+(i+1);
				// Only the last tab hides its UI2DSprite child, when it has one.
				if(i == (qaType.Count-1) && qizType.GetComponentInChildren<UI2DSprite>() != null)
	                qizType.GetComponentInChildren<UI2DSprite>().gameObject.SetActive(false);
				qizType.GetComponentInChildren<UILabel>().text = qaType[i];
				// position is advanced in place, so it ends one slot past the last tab.
				position += new Vector3(200,0,0);
			}
		}
		
	}
}
