/*
 * Drives a four-level drill-down over database records: Grade, Subject, Unit, Objective.
 * selectMenu is the header of the level being shown, and _selectId keeps the chosen record id for
 * each level. Each level's rows are loaded by a coroutine named LoadAll plus the level name,
 * filtered by the id chosen one level up. SelectNext moves down a level after a row click, Back
 * jumps up to an earlier header, and AddData saves a new record under the parent id and reloads
 * the list. When a tempSelect level name is stored, Start restores a previous path from the stored
 * ids in PlayerPrefs.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class AddSubjectData{
    public int id;
    public string type;
    public string txt;
}

public class AddSubjectMenu : MonoBehaviour {
	public GameObject HighLightBar;
	private static AddSubjectMenu _current;

	public QAController qa;
	public GameObject qaController;
	[Space(20)]
	public GameObject itemList;
	public GameObject edit;
	public GameObject[] menu;
	public Color menuColor;
	public Color highlightColor;
	[Space(20)]
	public GameObject selectMenu;
	public GameObject inputBox;
	[Space(20)]
	public Transform content;
	[Space(20)]
	public string[] allMenu = new string[]{"Grade","Subject","Unit","Objective"};
	public int[] _selectId = new int[4];
	public string[] listData = new string[0];
	public AddSubjectData data = new AddSubjectData();
	// Returns the instance of this singleton.
    public static AddSubjectMenu current
    {
        get
        {
            // First check that the static reference isn't broken, then do an expensive
            // search if possible.
            if (_current == null || !Application.isPlaying)
            {
                _current = FindObjectOfType(typeof(AddSubjectMenu)) as AddSubjectMenu;
            }

            return _current;
        }
    }

	void Start(){
		// A stored level name means a path should be restored; the value File counts as nothing
		// stored.
		string tempSelect = PlayerPrefs.GetString("tempSelect" );
        if( "File" == tempSelect ) tempSelect = string.Empty;

		if(tempSelect != string.Empty){
			_selectId = new int[]{PlayerPrefs.GetInt("grade"), PlayerPrefs.GetInt("subject"), PlayerPrefs.GetInt("unit"), PlayerPrefs.GetInt("objective")};
			// Relabels each header above the restored level from its stored record id, cutting
			// text longer than 10 characters to 10 characters plus an ellipsis.
			for(int i = 0;i < System.Array.IndexOf(allMenu,tempSelect); i++){
				SQLiteQuery sqlite;
				sqlite = QAController.GetData(allMenu[i].ToLower(),"id",_selectId[i].ToString());
                while (sqlite.Step())
				{										
					if(sqlite.GetString(allMenu[i].ToLower()).Length > 10){
						var txt = sqlite.GetString(allMenu[i].ToLower()).Substring(0,10);
						menu[i].GetComponent<UILabel>().text = menu[i].name + ": " + txt + "...";
					}else{
						menu[i].GetComponent<UILabel>().text = menu[i].name + ": " + sqlite.GetString(allMenu[i].ToLower());
					}
				}	
			}
			
			ClearList();
			selectMenu = menu[System.Array.IndexOf(allMenu,tempSelect)];
			selectMenu.GetComponent<UILabel>().color = menuColor;
			Select(tempSelect);
			SortMenu();
			// Clearing the stored value makes the next Start begin at Grade.
			tempSelect = string.Empty;
			PlayerPrefs.SetString("tempSelect",tempSelect);
		}else{
			Select("Grade");
		}
		SortMenu();
		MoveHighLightBar();
	}

	public int selectId{
		// Reads the id chosen one level up, e.g. on Unit (index 2) it returns _selectId[1], the
		// chosen subject; the setter writes the current level's own slot.
		get{
			return _selectId[System.Array.IndexOf(allMenu,selectMenu.name) - 1];
		}
		set{
			_selectId[System.Array.IndexOf(allMenu,selectMenu.name)] = value;
		}
	}

	public void Select(string name){

		data = new AddSubjectData();
		data.type = name;
		selectMenu = menu[System.Array.IndexOf(allMenu,name)];
		selectMenu.GetComponent<UILabel>().color = highlightColor;
		// The coroutine name is built from the level name, so name must be one of allMenu.
		StartCoroutine("LoadAll"+name);
	}

	public void AddEvent(){
		inputBox.SetActive(true);
	}

	IEnumerator LoadAllGrade(){
		// Waiting for the end of the frame lets rows destroyed by ClearList disappear before new
		// rows are added and SortItemList counts children.
		yield return new WaitForEndOfFrame();
		listData = new string[0];
		SQLiteQuery sq = QAController.GetGrade();
		while(sq.Step()){
			// listData grows by one element per result row.
			System.Array.Resize(ref listData, listData.Length + 1);
			listData[listData.Length - 1] = sq.GetString("grade");
			var temp = Instantiate(itemList) as GameObject;
			temp.GetComponent<UILabel>().text = listData[listData.Length - 1];
			temp.transform.parent = content;
			temp.GetComponent<AddSubjectListItem>().id = sq.GetInteger("id");
			temp.GetComponent<AddSubjectListItem>().txt = listData[listData.Length - 1];
		}
		SortItemList();
	}

	IEnumerator LoadAllSubject(){
		yield return new WaitForEndOfFrame();
		listData = new string[0];
		// Subjects are filtered by the grade id held in the slot before the current level.
		SQLiteQuery sq = QAController.GetSubject(_selectId[System.Array.IndexOf(allMenu,selectMenu.name) - 1]);
		while(sq.Step()){
			System.Array.Resize(ref listData, listData.Length + 1);
			listData[listData.Length - 1] = sq.GetString("subject");
			var temp = Instantiate(itemList) as GameObject;
			temp.GetComponent<UILabel>().text = listData[listData.Length - 1];
			temp.transform.parent = content;
			temp.GetComponent<AddSubjectListItem>().id = sq.GetInteger("id");
			temp.GetComponent<AddSubjectListItem>().txt = listData[listData.Length - 1];
		}
		SortItemList();
	}

	IEnumerator LoadAllUnit(){
		yield return new WaitForEndOfFrame();
		listData = new string[0];
		SQLiteQuery sq = QAController.GetUnit(_selectId[System.Array.IndexOf(allMenu,selectMenu.name) - 1]);
		while(sq.Step()){
			System.Array.Resize(ref listData, listData.Length + 1);
			listData[listData.Length - 1] = sq.GetString("unit");
			var temp = Instantiate(itemList) as GameObject;
			temp.GetComponent<UILabel>().text = listData[listData.Length - 1];
			temp.transform.parent = content;
			temp.GetComponent<AddSubjectListItem>().id = sq.GetInteger("id");
			temp.GetComponent<AddSubjectListItem>().txt = listData[listData.Length - 1];
		}
		SortItemList();
	}

	IEnumerator LoadAllObjective(){
		yield return new WaitForEndOfFrame();
		listData = new string[0];
		SQLiteQuery sq = QAController.GetObjective(_selectId[System.Array.IndexOf(allMenu,selectMenu.name) - 1]);
		while(sq.Step()){
			System.Array.Resize(ref listData, listData.Length + 1);
			listData[listData.Length - 1] = sq.GetString("objective");
			var temp = Instantiate(itemList) as GameObject;
			temp.GetComponent<UILabel>().text = listData[listData.Length - 1];
			temp.transform.parent = content;
			temp.GetComponent<AddSubjectListItem>().id = sq.GetInteger("id");
			temp.GetComponent<AddSubjectListItem>().txt = listData[listData.Length - 1];
		}
		SortItemList();
	}

	public void ClearList(){
		foreach(Transform item in content){
			Destroy(item.gameObject);
		}
	}

	private void SortMenu(){
		for(int i = 0;i < menu.Length;i++){
			if(i == 0){
				menu[i].transform.localPosition = new Vector3(-922,423,0);
			}else{
				// Headers sit in one row at y 423, each 30 units right of the previous label's
				// width, e.g. a 100-wide first header at -922 puts the next one at -792.
				menu[i].transform.localPosition = new Vector3((menu[i - 1].transform.localPosition.x) + (menu[i - 1].GetComponent<UILabel>().width) + 30,423,0);
			}
		}
	}

	private void SortItemList(){
		for(int i = 0;i < content.childCount;i++){
			content.GetChild(i).localScale = Vector3.one;
			if(i == 0){
				content.GetChild(i).localPosition = new Vector3(-925,356,-15);
			}else{
				// Rows stack downward from y 356, each 20 units below the previous label's height,
				// e.g. heights of 40 give 356, 296 and 236.
				content.GetChild(i).localPosition = new Vector3(-925,content.GetChild(i-1).localPosition.y - 20 - content.GetChild(i-1).GetComponent<UILabel>().height,-15);
			}
		}
	}

	public void AddData(){
		
		// Grade has no parent; every other level passes the parent id from the slot before the
		// current level.
		if(data.type == "Grade"){
            QAController.SaveGrade(data.txt,0,"0");
		}else  if(data.type == "Subject"){
			QAController.SaveSubject(data.txt,_selectId[System.Array.IndexOf(allMenu,selectMenu.name) - 1],0,"0");
		}else  if(data.type == "Unit"){
			QAController.SaveUnit(data.txt,_selectId[System.Array.IndexOf(allMenu,selectMenu.name) - 1],0,"0");
		}else  if(data.type == "Objective"){
			QAController.SaveObjective(data.txt,_selectId[System.Array.IndexOf(allMenu,selectMenu.name) - 1],0,"0");
		}
		ClearList();
		StartCoroutine("LoadAll"+data.type);
	}

	public void SelectNext(string txt){
		// Header text over 10 characters is cut, e.g. Mathematics1 becomes Mathematic...
		if(txt.Length > 10){
			txt = txt.Substring(0,10) + "...";
		}
		selectMenu.GetComponent<UILabel>().text = selectMenu.name + ": " + txt;
		selectMenu.GetComponent<UILabel>().color = menuColor;
		// Moves to the header after the current one; AddSubjectListItem calls this only below
		// Objective.
		selectMenu = menu[System.Array.IndexOf(allMenu,selectMenu.name) + 1];
		ClearList();
		Select(selectMenu.name);
		SortMenu();
		MoveHighLightBar();
	}

	public void Back(GameObject item){
		// Clicks are ignored while the edit panel is open, and only headers before the current one
		// are accepted.
		if(!edit.activeSelf){
			if(System.Array.IndexOf(allMenu,item.name) < System.Array.IndexOf(allMenu,selectMenu.name)){
				// Headers from the target onward lose their chosen-record suffix.
				for(int i = System.Array.IndexOf(allMenu,item.name);i < menu.Length;i++){
					menu[i].GetComponent<UILabel>().text = menu[i].name;
				}
				ClearList();
				selectMenu.GetComponent<UILabel>().color = menuColor;
				selectMenu = menu[System.Array.IndexOf(allMenu,item.name)];
				Select(item.name);
				SortMenu();
				MoveHighLightBar();
			}
		}
		
	}

	private void MoveHighLightBar(){
		HighLightBar.GetComponent<UIWidget>().width = selectMenu.GetComponent<UIWidget>().width;
		// The bar takes the header's width and glides to its x position over 0.5 seconds through
		// iTween.
		iTween.MoveTo(HighLightBar,iTween.Hash("time",0.5f,"x",selectMenu.transform.position.x));
	}
}
