/*
 * Shows the current objective's content files as a list with per-format question counts, above a
 * row of labels naming the selected grade, subject, unit and objective. LoadData reads the format
 * list and all content rows into static lists, fileName and AllQaNum, which AddFileContentEdit
 * also reads, and opens each file's own qa.db to count its questions. SetFile turns those lists
 * into rows under content, and ClearList removes them. ReLoad and AddData call ClearList, LoadData
 * and SetFile in that order.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.IO;
using SimpleSQL;

[Serializable]
public class	AddFileData
{
	public	int	id;
	public	string	type;
	public	string	txt;
}

public class MenuFile : MonoBehaviour {
	
	public		GameObject	HighLightBar;
	private static	MenuFile _current;
	
	[Space(20f)]
	
	public	GameObject	edit;
	public	GameObject[]	menu;
	public	Color	menuColor;
	public	Color	highlightColor;
	[Space(20f)]
	public	string[] allMenu = new string[5]
	{"Grade","Subject","Unit","Objective","File"};
	
	[Space(20f)]
	
	public	GameObject	inputBox;
	
	[Space(20f)]
	
	public	Transform	content;
	/// <summary>
	/// data.txt is the name AddData saves for a new file.
	/// </summary>
	public	AddFileData	data = new AddFileData();
	int[]	menuString;
	public	GameObject	fileInstance;
	public	Vector3	position;
	
	public	static	int	objid;
	public	static	List<string>	fileName;
	List<string>	qaType;
	List<string>	qaFormat;
	List<int>	qaNumber;
	List<int>	qaID;
	List<int>	fileID;
	SQLiteQuery	query;
	SQLiteQuery	query2;
	SQLiteQuery	query3;
	/// <summary>
	/// One List&lt;int&gt; per file in fileName order, each holding one count per question format
	/// in query order.
	/// </summary>
	public	static	ArrayList	AllQaNum;
	
	/// <summary>
	/// Position of the first row, kept so each SetFile starts again from it.
	/// </summary>
	Vector3	tempPos;

	/// <summary>
	/// Same cached-lookup rule as AddFileContentEdit.current.
	/// </summary>
	public	static	MenuFile	current
	{
		get
		{
			if(_current == null || !Application.isPlaying)
				_current = FindObjectOfType(typeof(MenuFile)) as MenuFile;
			return _current;
		}
	}

	// Use this for initialization
	void Start () {
		tempPos = position;
		// Ids of the earlier selections, in allMenu order; SortMenu looks up their names.
		menuString = new int[]{PlayerPrefs.GetInt("grade"),PlayerPrefs.GetInt("subject"),PlayerPrefs.GetInt("unit"),PlayerPrefs.GetInt("objective")};
		LoadData();	
		SetFile();
		SortMenu();
	}
	
	public	void	ReLoad()
	{
		ClearList();
		LoadData();
		SetFile();
	}
	
	public	void	AddEvent()
	{
		inputBox.SetActive(true);
	}
	
	/// <summary>
	/// qaFormat and qaID are filled first, because each file's counts are taken per format in that
	/// order. AllQaNum[i] belongs to fileName[i]. If a file's qa.db is missing, its counts are 0.
	/// </summary>
	public void LoadData() {
		objid = PlayerPrefs.GetInt("objective");
		qaType = new List<string>();
		qaFormat = new List<string>();
		qaNumber = new List<int>();
		qaID = new List<int>();
		query2 = QAController.GetFormatQuestion();
		while (query2.Step()) {
			qaType.Add(query2.GetString("name"));
			qaFormat.Add(query2.GetString("format"));
			qaID.Add(query2.GetInteger("id"));
		}
		
		
		fileName = new List<string>();
		fileID = new List<int>();
		AllQaNum = new ArrayList();
		qaNumber = new List<int>();
		query = QAController.GetContentsAll();
		while (query.Step()) {
			fileName.Add(query.GetString("name"));
			int	cid = query.GetInteger("id");
			fileID.Add(cid);

			qaNumber = new List<int>();
			// Each file has its own database under its content id, so id 7 reads contents/7/qa.db.
			string	path = Application.persistentDataPath+"/contents/"+cid+"/qa.db";
			
			if(File.Exists(path))
			{
				SQLiteDB	manager = new SQLiteDB();
				for(int i=0;i<qaID.Count;i++)
				{
					// The file's database is opened and closed again for each format.
					manager.Open(path);
					int	tmpCount = 0;
					// Counts the file's questions whose format matches format i, with single
					// quotes doubled to keep the name inside the SQL literal. With formats A and B
					// and three questions of A, the file's entry is [3, 0].
					query3 = new SQLiteQuery(manager,"SELECT COUNT(question.id) AS count FROM question,question_format WHERE question.cid = '"+cid+"' AND question.qfid = question_format.id AND question_format.format = '"+qaFormat[i].ToString().Replace("'", "''")+"'");
					while(query3.Step())
					{
						tmpCount = query3.GetInteger("count");
					}
					qaNumber.Add(tmpCount);
					manager.Close();
				}
			}
			else
			{
				// One zero per format keeps every AllQaNum entry the same length as the format
				// list.
				for(int i=0;i<qaID.Count;i++)
					qaNumber.Add(0);
			}
			AllQaNum.Add(qaNumber);
		}
	}
	
	public void SetFile() {
		position = tempPos;
		
		for (int i=0;i<fileName.Count;i++) {
			GameObject obj = Instantiate(fileInstance) as GameObject;
			obj.transform.parent = content;
			obj.transform.localScale = Vector3.one;
			obj.transform.localPosition = position;
			obj.layer = transform.parent.gameObject.layer;
			obj.name = "File "+(i+1);
			obj.GetComponent<FileInteraction>().id = fileID[i];
			obj.GetComponentInChildren<UILabel>().text = ComponentExt.SetThai(fileName[i]);
			
			// Names over 25 characters are cut to their first 22, with "..." appended.
			if(fileName[i].Length > 25) {
				obj.GetComponentInChildren<UILabel>().text = fileName[i].Substring(0,22) + ComponentExt.SetThai("...");
			}
			if(obj.transform.childCount > 0) {
				for(int j=0;j<obj.transform.childCount;j++) {
					if(obj.transform.GetChild(j).childCount > 0) {
						// Grandchild label m of any child gets the count for format m, so the
						// prefab must not have more grandchild labels than there are formats.
						for(int m=0;m<obj.transform.GetChild(j).childCount;m++)
							obj.transform.GetChild(j).GetChild(m).GetComponent<UILabel>().text = ((List<int>)AllQaNum[i])[m].ToString();
					}
				}
			}
			// Rows step down 50 units from tempPos.
			position -= new Vector3(0,50,0);
		}
	}
	
	public void ClearList() {
		// Destroy is deferred to the end of the frame, so the old rows stay in content, and in its
		// childCount, until then.
		foreach(Transform child in content) {
			Destroy(child.gameObject);
		}
	}
	void SortMenu() {
		for(int i=0;i<menu.Length;i++) {
			if(i<4) {
				// Only the first four entries are looked up: the table named after the entry is
				// searched by the stored id, and the entry's own column is read, e.g. table grade,
				// column grade.
				SQLiteQuery	query = QAController.GetData(allMenu[i].ToLower(),"id",menuString[i].ToString());
				while(query.Step()) {
					// Values over 10 characters show their first 10 followed by "...".
					if(query.GetString(allMenu[i].ToLower()).Length > 10) {
						string	s = query.GetString(allMenu[i].ToLower()).Substring(0,10);
						menu[i].GetComponent<UILabel>().text = menu[i].name+": " + s + "...";
					}else {
						menu[i].GetComponent<UILabel>().text = menu[i].name+": "+query.GetString(allMenu[i].ToLower());
						
						print(menu[i].GetComponent<UILabel>().text);
					}
				}
			}
			if(i==0) {
				menu[i].transform.localPosition = new Vector3(-922,423,0);
			}else {
				// Entries sit in one row at y 423, each 30 past the previous label's right edge: x
				// -922 and width 100 put the next at -792.
				menu[i].transform.localPosition = new Vector3(menu[i-1].transform.localPosition.x+menu[i-1].GetComponent<UILabel>().width + 30,423,0);
			}
		}
	}
	void SortItemList() {
		for(int i=0;i<content.childCount;i++) {
			content.GetChild(i).localScale = Vector3.one;
			if(i == 0) {
				content.GetChild(i).localPosition = new Vector3(-925,356,-15);
			}else {
				// Stacks rows from y 356, each 20 below the previous row's bottom edge.
				content.GetChild(i).localPosition = new Vector3(-925,content.GetChild(i-1).localPosition.y - 20 - content.GetChild(i-1).GetComponent<UILabel>().height,-15);
			}
		}
	}
	
	public void AddData() {
		// Points the database manager at the user's contents.db before the new row is saved.
		QAController.dbManager.workingName = Application.persistentDataPath + "/contents/contents.db";
		QAController.dbManager.Initialize(true);
		
		QAController.SaveContents(data.txt,objid,1,"0");
		// The new file's folder is named by the newest content id and gets a copy of the bundled
		// qa.db template; this copy does not overwrite.
		string path = Application.persistentDataPath + "/contents/" + QAController.GetLatestIdContents();
		Directory.CreateDirectory(path);
		File.Copy(Application.streamingAssetsPath+"/qa.db",path+"/qa.db");
		ClearList();
		LoadData();
		SetFile();
	}
	
	public	void	OnClickMenu(GameObject	obj)
	{
		// Remembers the clicked entry under tempSelect. File opens the FileManage scene, and every
		// other entry opens AddSubject.
		PlayerPrefs.SetString("tempSelect",obj.name);
		if(obj.name == "File")
		{
			Application.LoadLevel("FileManage");
		}else {
			Application.LoadLevel("AddSubject");
		}
	}
}
