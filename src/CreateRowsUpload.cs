/*
 * Rebuilds the upload list each time the object is enabled: it clears the table, and when the
 * logged-in user id is 0 it shows alertMessage and stops. Otherwise it reads every question format
 * name, then for each content row creates a list item and, per format, counts that content's
 * questions of that format in its own qa.db under persistentDataPath/contents/<id>. The record,
 * holding one ex_type per format, goes to ContentForUpload.SetDetail before the table is
 * repositioned.
 */
using UnityEngine;
using System.Collections.Generic;

public class CreateRowsUpload : MonoBehaviour
{
	public GameObject _scrollViewContentsTable;
	public GameObject _prefContent;
	
	public GameObject alertMessage;
	
	void OnEnable()
	{
		foreach(Transform child in _scrollViewContentsTable.transform)
		{
			Destroy(child.gameObject);
		}
		
		if(UserLogin.current.detail.user.id == 0)
		{
			alertMessage.SetActive(true);
			return;
		}
		else
		{
			alertMessage.SetActive(false);
		}
		
		List<string> _listType = new List<string>();
		SQLiteQuery _qFormat = QAController.GetFormatQuestion();
		while (_qFormat.Step())
		{
			_listType.Add(_qFormat.GetString("format"));
		}

		SQLiteQuery _q = QAController.GetContentsAll();
		while(_q.Step())
		{
			GameObject _content;
			_content = Instantiate(_prefContent) as GameObject;
			_content.transform.parent = _scrollViewContentsTable.transform;
			_content.transform.localScale = Vector3.one;

			content _detail;
			_detail = new content();
			_detail.id = _q.GetInteger("id");
			_detail.name = _q.GetString("name");
			_detail.ex_type = new List<ex_type>();

			SQLiteDB _dbQA = new SQLiteDB();
			SQLiteQuery _QQA;
			int _id = _q.GetInteger("id");
			string _qad = Application.persistentDataPath +"/contents/"+ _id +"/qa.db";
			// The per-content database is opened and closed once per format, so with three formats
			// one content's qa.db is opened three times.
			for(int i=0;i<_listType.Count;i++){
				_dbQA.Open(_qad);
			
				string strQA = "SELECT COUNT(question.id) AS count " +
					"FROM question,question_format " +
					"WHERE question.cid = ? " +
						"AND question.qfid = question_format.id " +
						"AND question_format.format = ?"; 
				_QQA = new SQLiteQuery(_dbQA, strQA);
				_QQA.Bind(_id.ToString());
				_QQA.Bind(_listType[i].ToString());
				// COUNT without GROUP BY returns a single row, so this loop adds exactly one
				// ex_type per format, including formats with a count of 0.
				while(_QQA.Step())
				{
					ex_type _exType;
					_exType = new ex_type();
					_exType.type_ex = _listType[i].ToString();
					_exType.num_quiz = _QQA.GetInteger("count");
					_detail.ex_type.Add (_exType);
				}
				_QQA.Release();
				_dbQA.Close();

				
			}
			_content.GetComponent<ContentForUpload>().SetDetail(_detail);

		}
		_scrollViewContentsTable.GetComponent<UITable>().Reposition();
	}
}
