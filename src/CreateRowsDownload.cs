/*
 * Fills a UITable with one prefab row for each item fetched from the server. LoadRows must run as
 * a coroutine. It clears the old rows, posts the module fields through Sender, and deserializes
 * the reply into content items. It then builds a row for each item through ContentForDownload and
 * finally repositions the table.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;

public class CreateRowsDownload : MonoBehaviour {
	public GameObject _scrollViewContentsTable;
	public GameObject _prefContent;
	public GameObject alertMessage;

	void OnEnable(){
		// The alert is shown only while the logged-in user's id is 0.
		alertMessage.SetActive(UserLogin.current.detail.user.id == 0);
	}

	public IEnumerator LoadRows (string module_code){
		ClearTable();
		List<Field> fields = new List<Field>();

		/******** send variable want to *********/
		fields.Add(new Field("module", "ex"));
		fields.Add(new Field("target", "get-ex"));

		/************ add your Fields **********/
		fields.Add(new Field("module_code", module_code));

		yield return StartCoroutine( Sender.current.Method( fields, new List<BinaryData>(), (string result)=>{
			List<content> temps  = JsonConvert.DeserializeObject<List<content>>(result);
			for(int i =0;i < temps.Count;i++)
			{
				CreateRow(temps[i]);
			}	
			// Reposition runs once, after every row exists, so the table lays them all out in one
			// pass.
			_scrollViewContentsTable.GetComponent<UITable>().Reposition();
		}));
	}


	private void CreateRow(content value){
		
		GameObject go = Instantiate(_prefContent) as GameObject;
		go.transform.parent = _scrollViewContentsTable.transform;
		go.transform.localScale = Vector3.one;
		go.GetComponent<ContentForDownload>().SetDetail(value);
	}

	public void ClearTable(){

		// Destroy is deferred to the end of the frame, so childCount stays fixed during the loop
		// and every child is reached.
		for (int i = 0; i < _scrollViewContentsTable.transform.childCount; i++) {
			Destroy(_scrollViewContentsTable.transform.GetChild (i).gameObject);
		}
	}


}
