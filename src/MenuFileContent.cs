/*
 * Shows the opened file's name in a row of menu labels and switches scenes when a label is
 * clicked. Start reads the file id saved under "cfid" in PlayerPrefs. SortMenu then looks up each
 * of the first five menus in the database and lays the labels out left to right by their widths.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MenuFileContent : MonoBehaviour {
	
	// get content for platform
	public static MenuFile current
	{
		get{
			// Searches the scene again when nothing is cached, or when in the editor outside play
			// mode.
			if (_current == null || !Application.isPlaying){
				_current = FindObjectOfType(typeof(MenuFile)) as MenuFile; }
			return _current;
		}
	}

	static MenuFile _current;
	
	[Space(20)]
	public GameObject edit;
	public GameObject[] menu;
	public Color menuColor;
	public Color highlightColor;
	
	// For dialog box
	[Space(20)]
	public GameObject inputBox;
	
	// Spawn file template
	[Space(20)]
	public Transform content;
	private int[] menuString; 
	
	public GameObject fileInstance;
	
	public Vector3 position;
	public static int objid;
	
	[Space(20)]
	public string[] allMenu =  new string []{"File"};
	private List<string> fileName;
	private List<string> qaType;
	private List<string> qaFormat;
	private List<int> qaNumber;
	private List<int> qaID;
	private List<int> fileID;
	private SQLiteQuery query;
	private SQLiteQuery query2;
	private SQLiteQuery query3;
	public AddFileData data = new AddFileData();
	
	private ArrayList AllQaNum;
	
	// Use this for initialization
	void Start () {	
		menuString = new int[]{PlayerPrefs.GetInt("cfid")};
		SortMenu();
	}
	
	public void AddEvent()
	{
		inputBox.SetActive(true);
	}
	
	private void SortMenu(){
		for(int i = 0; i < menu.Length; i++){
			if(i < 5){
				string tempstring = allMenu[i].ToLower();
				string tempstring2 = tempstring;
				// The "file" menu reads the "name" column of the "contents" row whose id is the
				// saved file id. Other menus use their lowercased name as both table and column.
				if(tempstring=="file"){ 
					tempstring="contents";
					tempstring2="name";
				}
				print("tempstring: " + tempstring);
				
				SQLiteQuery r = QAController.GetData(tempstring,"id",menuString[i].ToString());
				
				// When several rows match, the label keeps the last one read.
				while(r.Step()){
					print(r.GetString(tempstring2));
					menu[i].GetComponent<UILabel>().text = menu[i].name + ": " + r.GetString(tempstring2);
				}
			}
			if(i == 0){
				// Labels start at x -922, and each next one starts 30 past the previous label's
				// right side. A 200-wide first label puts the second at -692.
				menu[i].transform.localPosition = new Vector3( - 922, 423, 0);
			}
			else
				menu[i].transform.localPosition = new Vector3(menu[i-1].transform.localPosition.x + menu[i-1].GetComponent<UILabel>().width + 30, 423, 0);
		}
	}
	
	public void OnClickMenu(GameObject obj){
		PlayerPrefs.SetString("tempSelect",obj.name);
		PlayerPrefs.Save();
		if(obj.name == "File"){
				Application.LoadLevel("FileManage");
		}else{ 
				Application.LoadLevel("AddSubject");
		}
	}

}
