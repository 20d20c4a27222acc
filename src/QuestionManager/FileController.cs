/*
 * Edits every question of the file whose id is stored under "cfid". It loads them from the file's
 * SQLite database into tempcontent, one list per question format. For each format it builds a menu
 * tab, a content panel and a row of numbered question buttons, and it writes everything back when
 * saved. Start must run SetAttributes, LoadData and SetMenu in that order, since each needs what
 * the previous one filled. Static fields share the selected format, the selected question, the
 * question counts and the loaded content with other scripts.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace QuestionManager {
public class FileController : MonoBehaviour {
	
	public GameObject menuGroup;
	public GameObject menuInstance;
	public GameObject slideSave;
	public GameObject preLoad;
	public GameObject contentGroup;
	public GameObject questScrollGroup;
	public GameObject questNumInstance;
	public GameObject[] template;
	public Vector3 position;
	public Color factive;
	public Color finactive;
	
	public static ArrayList answerList;
	/// <summary>
	/// Index of the selected format; also the child index of its menu tab and its question group.
	/// </summary>
	public static int currentMenu;
	/// <summary>
	/// Index of the selected question within the current format's list and question group.
	/// </summary>
	public static int currentNo;
	public static int cfid; //current opening file id
	/// <summary>
	/// Question count per format, in format order. SetMenu raises any zero to 1 to match the
	/// placeholder question LoadData adds.
	/// </summary>
	private static List<int> qaNumber;
	private static List<int> qaID;
	private List<string> qaType;
	private List<string> qaFormat;
	
	private float questGroupPos;
	private Vector3 questNumPos;
	
	private SQLiteQuery query;
	private SQLiteQuery query2;
	private SQLiteQuery query3;
	
	/// <summary>
	/// Holds one ArrayList of QuestionRow per format, in the order the formats are read.
	/// </summary>
	public static TempContent tempcontent;
	
	public GameObject TrimAllFile;

	/// <summary>
	/// True from the start of a save until the button highlight clears 0.75 s later.
	/// </summary>
	public static bool notPress = false;
	public static int f=0;

	public static ArrayList questionList = null;

	// Use this for initialization
	void Start () {		
		currentMenu = 0;
		currentNo = 0;
		SetAttributes();
		LoadData();
		SetMenu();
		SetTemplate();
		ActiveMenu();
		
		// Deletes the temp folder under persistentDataPath, with everything in it, each time the
		// scene starts.
		ClearTempFolder();
	}
	
	private void SetAttributes(){
		cfid = PlayerPrefs.GetInt("cfid");
	}
	
	public void SetQuestionNoColor(int questiontype, int no, bool isComplete){
		// Relies on questScrollGroup's children being the question groups in format order, and on
		// each group's children being its numbered buttons.
		questScrollGroup.transform.GetChild(questiontype).GetChild(no).GetComponent<QuestionInteraction>().SetActiveColor(isComplete);
	}
	
	/// <summary>
	/// Reads each format row, then counts that format's questions and reads every question and
	/// choice into QuestionRow and AnswerRow objects, marking each question complete or not. q is
	/// true when the question has text, an image or a sound. a comes from its choices under a rule
	/// per format. The question database is opened for each format and closed at the end of that
	/// format's pass.
	/// </summary>
	private void LoadData(){		
		QAController.SetFileID(cfid);
		QuestionRow temp = new QuestionRow();
		tempcontent = new TempContent();
		tempcontent.questionType = new ArrayList();
		qaType = new List<string>();
		qaFormat = new List<string>();
		qaNumber = new List<int>();
		qaID = new List<int>();
		
		int ii = 0;
		query = QAController.GetFormatQuestion();
		while (query.Step()){
			qaType.Add(query.GetString("name"));
			qaFormat.Add(query.GetString("format"));
			qaID.Add(query.GetInteger("id"));
			
			int id = query.GetInteger("id");
			
			QAController.OpenDBQA(Application.persistentDataPath + "/contents/" + cfid +  "/qa.db");
			print(Application.persistentDataPath + "/contents/" + cfid +  "/qa.db");
			// qaNumber gets exactly one entry per pass, so its Count is the current format's index
			// and picks that format's code.
			qaNumber.Add(QAController.CountQuestionByContent(cfid, qaFormat[qaNumber.Count].ToString()));
			
			// A new list is made for each format, so the static field ends up holding the last
			// format's list.
			questionList = new ArrayList();
			query2 = QAController.GetQuestion(id);
			
			while(query2.Step()){
				bool q=false;
				bool a=false;
				temp = new QuestionRow();
				temp.id = query2.GetInteger("id");
				temp.qfid = query2.GetInteger("qfid");
				temp.cid = query2.GetInteger("cid");
				temp.question = query2.GetString("question");
				temp.sort = query2.GetInteger("sort");
				temp.imgid = query2.GetInteger("imgid");
				temp.soundid = query2.GetInteger("soundid");
				temp.revision = query2.GetInteger("revision");
				temp.score = query2.GetInteger("score");
				temp.description = query2.GetString("description");
				temp.status = query2.GetInteger("status") == 0 ? false : true;
				temp.numChoice = 0;
				
				if (temp.question!=string.Empty){
					q = true;
				}
				
				temp.imgfile = new FileRow();
				temp.imgfile.id = 0;
				temp.imgfile.filename = string.Empty;
				temp.imgfile.fileType = string.Empty;
				if (temp.imgid!=0){
					// Question media lives at contents/cid/question id/ under the name the
					// database gives. The path is only built here, not checked on disk.
					temp.imgfile.filename = Application.persistentDataPath + "/contents/" + temp.cid + "/" + temp.id + "/"  + QAController.GetFileName(temp.id, "question", "image");
					
					temp.imgfile.fileType = "image";
					
					q = true;
				}

				temp.soundfile = new FileRow();
				temp.soundfile.id = 0;
				temp.soundfile.filename = string.Empty;
				temp.soundfile.fileType = string.Empty;
				if (temp.soundid!=0){
					temp.soundfile.filename = Application.persistentDataPath + "/contents/" + temp.cid + "/" + temp.id + "/" + QAController.GetFileName(temp.id, "question", "sound");
					
					temp.soundfile.fileType = "sound";
					
					q = true;
				}
				
				temp.answerList = new ArrayList();
				query3 = QAController.GetChoice(temp.id);
				
				// colCount numbers choices from 1, the same numbering the save uses for choice
				// media folders (nc+1).
				int colCount = 1;
				int countA = 0;
				while(query3.Step()){
					AnswerRow tempans = new AnswerRow();
					a = false;
					
					tempans.id = query3.GetInteger("id");
					tempans.qid = query3.GetInteger("qid");
					tempans.choice = query3.GetString("choice");
					tempans.score = query3.GetInteger("score");
					tempans.answer1 = query3.IsNULL("answer1")?string.Empty:query3.GetString("answer1");
					tempans.answer2 = query3.IsNULL("answer2")?string.Empty:query3.GetString("answer2");
					tempans.answer3 = query3.IsNULL("answer3")?string.Empty:query3.GetString("answer3");
					tempans.answer4 =  query3.IsNULL("answer4")?string.Empty:query3.GetString("answer4");
					tempans.description = query3.IsNULL("description")?string.Empty:query3.GetString("description");
					tempans.imgid = query3.GetInteger("imgid");
					tempans.soundid = query3.GetInteger("soundid");
					tempans.revision = query3.GetInteger("revision");
					
					if (tempans.choice != string.Empty){
						a = true;
					}
					
					tempans.imgfile = new FileRow();
					tempans.imgfile.id = 0;
					tempans.imgfile.filename = string.Empty;
					tempans.imgfile.fileType = string.Empty;
					if (tempans.imgid!=0){
						tempans.imgfile.filename = Application.persistentDataPath + "/contents/" + temp.cid + "/" + temp.id + "/" + colCount + "/" + QAController.GetFileName(tempans.id, "choice", "image");
						tempans.imgfile.fileType = "image";
						
						a = true;
					}

					tempans.soundfile = new FileRow();
					tempans.soundfile.id = 0;
					tempans.soundfile.filename = string.Empty;
					tempans.soundfile.fileType = string.Empty;
					if (tempans.soundid!=0){
						tempans.soundfile.filename = Application.persistentDataPath + "/contents/" + temp.cid + "/" + temp.id + "/" + colCount + "/" + QAController.GetFileName(tempans.id, "choice", "sound");
						tempans.soundfile.fileType = "sound";
						
						a = true;
					}
					
					// a is worked out again for each choice, so only choices with content are
					// counted.
					if(a){
						countA++;
					}
					
					temp.answerList.Add(tempans);
					temp.numChoice++;
					colCount++;
				}
				
				// Multiple choice is complete only when exactly four choices have text, an image
				// or a sound; three or five such choices fail.
				if (temp.qfid == 1){ //Multiple choice
					if (countA == 4){
						a = true;
					}
					else {
						a = false;
					}
				}else if (temp.qfid == 2){ //Digit
					bool check = true;
					foreach (AnswerRow t in temp.answerList){
						if (t.choice==string.Empty || t.choice.Contains(" ")){
							check = false;
						}
						else if (!check){
							a = false;
							break;
						}		
						
						a = true;
					}
				}else if (temp.qfid == 7){ // Blank
					a = true;
				}else if (temp.qfid == 8){ // Matching
					// Matching needs every choice and all four of its answers filled; with no
					// choices it counts as complete.
					a = true;
					foreach(AnswerRow t in temp.answerList){
						if(string.IsNullOrEmpty(t.choice) || string.IsNullOrEmpty(t.answer1) 
							|| string.IsNullOrEmpty(t.answer2) || string.IsNullOrEmpty(t.answer3) || string.IsNullOrEmpty(t.answer4)){
							a = false;
						}
					}
				}
				
				// Formats other than 1, 2, 7 and 8 keep a from the last choice read, or false when
				// there were none.
				if (q && a){
					temp.isComplete = true;
				}else {
					temp.isComplete = false;
				}
				
				
				questionList.Add(temp);
			}
			// A format with no stored questions gets one blank question, so its tab still shows
			// one button. That question has 1 empty answer when the format id is 8, otherwise 10.
			// Its numChoice stays 0, so saving writes no choices for it.
			if (questionList.Count == 0){
				temp = new QuestionRow();
				temp.id = 0;
				temp.qfid = 0;
				temp.cid = 0;
				temp.question = string.Empty;
				temp.sort =  0;
				temp.imgid = 0;
				temp.soundid = 0;
				temp.revision = 0;
				temp.numChoice = 0;
				temp.answerList = new ArrayList();
				temp.imgfile = new FileRow();
				temp.soundfile =  new FileRow();

				int numAnswer = (id == 8 ? 1 : 10);
				for(int i=1; i<=numAnswer; i++){
					AnswerRow tempans = new AnswerRow();
					tempans.id = 0;
					tempans.qid = 0;
					tempans.choice = string.Empty;
					tempans.imgid = 0;
					tempans.soundid = 0;
					tempans.revision = 0;
					tempans.imgfile = new FileRow();
					tempans.soundfile = new FileRow();
					
					temp.answerList.Add(tempans);
				}
				
				questionList.Add(temp);
			}
					
			tempcontent.questionType.Add(questionList);
			
			ii++;
			
			QAController.sqlDBQA.Close();
		}
	}
	
	public static void UpdateQuestionNumber() {
		// Both this method and AddQuestionNumber add one to the current format's count.
		qaNumber[currentMenu]++; 
	}

	public static void AddQuestionNumber(){
		qaNumber [currentMenu]++;
	}
	public static void RemoveQuestionNumber(){
		qaNumber[currentMenu]--;
		// Keeps the count at 1 or more: for example, 1 drops to 0 and is set back to 1.
		if(qaNumber[currentMenu]<= 0){
			qaNumber[currentMenu] = 1;
		}
	}
	public static List<int> GetQaNumber(){
		// Returns the list itself, so a caller's changes alter the counts used here.
		return qaNumber;
	}

	/// <summary>
	/// For each format index, builds a content panel from template[index], a question group and a
	/// menu tab, so template needs an entry for every format read. Children are added in format
	/// order, so child index equals format index, which ActiveMenu, SetQuestionNoColor and saving
	/// rely on.
	/// </summary>
	private void SetMenu(){
		position = new Vector3(-775, 0, 0);
		questGroupPos = questScrollGroup.GetComponent<UIPanel>().GetViewSize().x*0.5f;
		
		for (int index = 0; index < qaType.Count; index++){
			string name = qaType[index];
			// Create Content
			GameObject contentTemp = Instantiate(template[index]) as GameObject;
			contentTemp.transform.parent = contentGroup.transform;
			contentTemp.transform.localScale = Vector3.one;
			contentTemp.transform.localPosition = new Vector3(0, 93, 0);
			contentTemp.layer = transform.parent.gameObject.layer;
			contentTemp.name = name;
			contentTemp.SetActive(false);
			
			// Create Question Group
			GameObject qGroup = new GameObject("QuestionGroup " + (index+1));
			qGroup.transform.parent = questScrollGroup.transform;
			qGroup.transform.localScale = Vector3.one;
			qGroup.transform.localPosition = new Vector3(-questGroupPos, 0, 0);
			qGroup.AddComponent<QuestionController>();
			
			// Create Question Number
			questNumPos = Vector3.zero;
			qaNumber[index] = qaNumber[index] > 0 ? qaNumber[index] : 1;
			
			for(int i = 0; i < qaNumber[index]; i++){
				GameObject qNumber = Instantiate(questNumInstance) as GameObject;
				qNumber.transform.parent = qGroup.transform;
				qNumber.transform.localScale = Vector3.one;
				// Buttons are laid out left to right. Each centre is the running offset plus half
				// its width, and the offset grows by width + 10. For example, 80-wide buttons
				// centre at 40, 130 and 220.
				qNumber.transform.localPosition = questNumPos + new Vector3(qNumber.GetComponent<UI2DSprite>().width * 0.5f, 0, 0);
				qNumber.name = (i + 1).ToString();
				qNumber.GetComponent<QuestionInteraction>().id = index;
				questNumPos += new Vector3(qNumber.GetComponent<UI2DSprite>().width + 10, 0, 0);

				// Colours each button from the matching loaded question's isComplete.
				if (((tempcontent.questionType[index] as ArrayList)[i] as QuestionRow).isComplete){
					qNumber.GetComponent<QuestionInteraction>().SetActiveColor(true);
				}else {
					qNumber.GetComponent<QuestionInteraction>().SetActiveColor(false);
				}
			}
			
			//Create group of menu
			GameObject temp = Instantiate(menuInstance) as GameObject; 
			temp.transform.parent = menuGroup.transform;   
			temp.transform.localScale = Vector3.one;
			temp.transform.localPosition = position; 
			temp.layer = transform.parent.gameObject.layer;
			temp.name =  "Menu " + (index+1);
			temp.GetComponentInChildren<UILabel>().text = name;
			temp.GetComponent<MenuInteraction>().id = index;
			
			temp.GetComponent<MenuInteraction>().content = contentTemp;
			temp.GetComponent<MenuInteraction>().question = qGroup;

			// Preset
			contentTemp.SetActive(true);
			qGroup.SetActive(true);
			qGroup.GetComponent<QuestionController>().SetQuestionTab(0);
			if (index != currentMenu){
				qGroup.SetActive(false);
				contentTemp.SetActive(false);
			}
			
			//Set position
			position += new Vector3(310f, 0 , 0);
		}
	}
	
	/* Active current selected menu -----------------------*/
	public void ActiveMenu(){
		menuGroup.transform.GetChild(currentMenu).GetComponent<MenuInteraction>().SelectMenu();
	}

	/* Set Template Data@ ---------------------------------*/
	public void SetTemplate () {
		contentGroup.GetComponentInParent<ContentEditor>().DisplayContent();
	}

	//Click btn
	public void SaveFileData (GameObject self) {	
		// Grows the preload overlay to full height over 0.5 s. Only then does iTween run the save
		// in SaveFileData2 with the pressed button.
		iTween.ScaleTo(preLoad,iTween.Hash(
			"time",0.5f,
			"y", 1,
			"islocal", true,
			"oncompletetarget",transform.gameObject,
			"oncomplete","SaveFileData2",
			"oncompleteparams",self
		));
	}	
	
	//Save
	public void SaveFileData2 (GameObject self) { 
		// The highlight and the whole save run only when the pressed object has a UI2DSprite.
		notPress = true;
		Timer.Cancel(self);
		if(self.GetComponent<UI2DSprite>()!=null)
		{
			self.GetComponent<UI2DSprite>().color = factive;
			Timer.SetDelay(self, (object[] setbtn) => {
				self.GetComponent<UI2DSprite>().color = finactive;
				notPress = false;
			}, 0.75f ,null);

			GetComponentInChildren<ContentEditor>().SetContentData();
			
			questScrollGroup.transform.GetChild(currentMenu).GetChild(currentNo).GetComponent<QuestionInteraction>().ActiveSelf();
			print("******* ---- Save Jaaaaaaaaaaaa ---- *******");
			QuestionRow question;
			AnswerRow choice = new AnswerRow();
			ArrayList t;
			int qid = 0;
			// Every stored question of the file is deleted first, so the loop below writes the
			// whole file again from tempcontent.
			QAController.DeleteQuestionFromCidwithoutFile(cfid);
			int imgid, soundid;
			
			string folder = Application.persistentDataPath + "/contents/" + cfid;
			Directory.CreateDirectory(folder);
			
			// Every media path written in this save is added to AllPath, and StartTrim runs once
			// all of them have been added.
			GameObject trim = Instantiate(TrimAllFile) as GameObject;
			TrimAllFile file = trim.GetComponent<TrimAllFile>();
			file.path = folder;
			
			for (int qType = 0; qType < qaID.Count; qType++){
				t = tempcontent.questionType[qType] as ArrayList;
				for(int na = 0; na < t.Count; na++){
					question = (tempcontent.questionType[qType] as ArrayList)[na] as QuestionRow;
					
					imgid = 0;
					soundid = 0;
					
					//Image
					if(question.imgfile != null){
						if(question.imgfile.filename != null && question.imgfile.filename != string.Empty){
							string extension = Path.GetExtension(question.imgfile.filename);
							extension = "image" + extension;
							
							imgid = QAController.SaveFile(extension,"image");
						}
						else {
							imgid = 0;
						}
					}
					
					//Sound
					if(question.soundfile != null){
						if(question.soundfile.filename != null && question.soundfile.filename != string.Empty){
							string extension = "sound.wav";
							
							soundid = QAController.SaveFile(extension, "sound");
						}else {
							soundid = 0;
						}
					}
					
					bool insertq = false;
					
					// A question is written when its format holds more than one, or when it has
					// text, an image or a sound. A lone empty question waits for a choice with
					// content. Its sort is its list position plus one, and its new id is then
					// looked up by that sort and the format id.
					if (t.Count > 1 || question.question != string.Empty || imgid != 0 || soundid != 0){
						insertq = true;
						QAController.SaveQuestion(qaID[qType], cfid, question.question, na+1, imgid.ToString(), soundid.ToString(), question.score, question.description, question.status, question.revision.ToString());
						qid = QAController.GetQid(na+1, qaID[qType]);
					}
					
					// Media is copied into contents/cfid/qid/ as "image" plus the source
					// extension, or as "sound.wav"; a .png source becomes image.png.
					if(imgid > 0){
						string extension = Path.GetExtension(question.imgfile.filename);
						extension = "image" + extension;
						
						file.AllPath.Add(folder + "/" + qid + "/" + extension);
						QAController.SaveToFolder(question.imgfile.filename, folder + "/" + qid, extension);
					}
					
					if(soundid > 0){
						string extension = "sound.wav";
						
						file.AllPath.Add(folder + "/" + qid + "/" + extension);
						QAController.SaveToFolder(question.soundfile.filename, folder + "/" + qid, extension);
					}
					
					bool insert = false;
					
					for(int nc = 0; nc < question.numChoice; nc++){
						choice = question.answerList[nc] as AnswerRow;
						
						imgid = 0;
						soundid = 0;
						
						//Image
						if(choice.imgfile != null){
							if(choice.imgfile.filename != null && choice.imgfile.filename != string.Empty){
								string extension = Path.GetExtension(choice.imgfile.filename);
								extension = "image" + extension;
								
								imgid = QAController.SaveFile(extension,"image");
							}else {
								imgid = 0;
							}
						}
						
						//Sound
						if(choice.soundfile != null){
							if(choice.soundfile.filename != null && choice.soundfile.filename != string.Empty){
								string extension = "sound.wav";
								
								soundid = QAController.SaveFile(extension,"sound");
							}else {
								soundid = 0;
							}
						}
						
						// Once set, insert stays true for the rest of this question's choices, so
						// every choice after the first one with content is written, empty or not.
						if(insertq || choice.choice != string.Empty || imgid != 0 || soundid != 0){
							insert = true;
						}
						
						// Writes the lone otherwise-empty question, with no media of its own, the first
						// time one of its choices has content. The empty choices before that one are
						// written too, so every choice keeps its position and media folder.
						if(!insertq && insert && t.Count == 1){
							QAController.SaveQuestion(qaID[qType], cfid, question.question, na+1, "0", "0", question.score, question.description, question.status, question.revision.ToString());
							qid = QAController.GetQid(na+1, qaID[qType]);
							insertq = true;
							foreach(AnswerRow empty in question.answerList.GetRange(0, nc))
								QAController.SaveChoice(qid, empty.choice, "0", "0", empty.answer1, empty.answer2, empty.answer3, empty.answer4, empty.score, empty.description, "0");
						}
						
						if(insert)
							QAController.SaveChoice(qid, choice.choice, imgid.ToString(), soundid.ToString(), choice.answer1, choice.answer2, choice.answer3, choice.answer4, choice.score, choice.description, "0");
						
						// Choice media goes one folder deeper, in nc+1, matching colCount when
						// loading; the first choice's image goes to qid/1/.
						if(imgid > 0){
							string extension = Path.GetExtension(choice.imgfile.filename);
							extension = "image" + extension;
							
							file.AllPath.Add(folder + "/" + qid + "/" + (nc+1) + "/" + extension);
							QAController.SaveToFolder(choice.imgfile.filename, folder + "/" + qid + "/" + (nc+1), extension);
							
							print("newImage");
						}
						
						if(soundid > 0){
							string extension = "sound.wav";
							
							file.AllPath.Add(folder + "/" + qid + "/" + (nc+1) + "/" + extension);
							QAController.SaveToFolder(choice.soundfile.filename, folder + "/" + qid + "/" + (nc+1), extension);
						}
					}
				}
			}
			
			file.StartTrim();
		}
		
		// Runs whether or not the save ran. The overlay shrinks back over 0.5 s, and the save
		// banner slides to x 0 over 1 s, after which slideSaveMoveOut moves it away.
		iTween.ScaleTo(preLoad,iTween.Hash(
			"time",0.5f,
			"y", 0,
			"islocal", true,
			"oncompletetarget",transform.gameObject
		));
		
		iTween.MoveTo(slideSave,iTween.Hash(
			"time", 1f,
			"x",0,
			"islocal",true,
			"oncomplete","slideSaveMoveOut",
			"oncompletetarget",transform.gameObject
		));
	}//End func
	
	private void ClearTempFolder()
	{
		string s = Application.persistentDataPath + "/temp";
		DirectoryInfo di = new DirectoryInfo(s);
		if(di.Exists)
		{
			di.Delete(true);
		}
	}
	
	private void slideSaveMoveOut()
	{
		// Slides the banner off to x -2064 over 0.5 s, after a 0.1 s delay.
		iTween.MoveTo(slideSave, iTween.Hash(
			"time", 0.5f,
			"delay",0.1f,
			"x",-2064,
			"islocal",true,
			"oncompletetarget",transform.gameObject
		));
	}
	
	//Save as
	public void SaveAsFileData (int newCid) { 
		// Nothing stored under newCid is deleted first, and the question counts and media trim
		// list are not touched.
		GetComponentInChildren<ContentEditor>().SetContentData();

		print("******* ---- Save Jaaaaaaaaaaaa ---- *******");
		
		QuestionRow question;
		ArrayList t;
		
		//Save Question
			for (int qType = 0; qType < qaID.Count; qType++){
				t = tempcontent.questionType[qType] as ArrayList;
				for(int na = 0; na < t.Count; na++){	
					question = (tempcontent.questionType[qType] as ArrayList)[na] as QuestionRow;
				// Sort is 1..n as in Save. The stored imgid and soundid are written without
				// copying any files or choices.
				QAController.SaveQuestion(qaID[qType],newCid,question.question,na+1,question.imgid.ToString(),question.soundid.ToString(),
							question.score,question.description,question.status,question.revision.ToString());
				}
			}	
	}//End func
	public void DeleteData () {
		print("******* ----- Delete Jaaaaaaaaaaaa ----- *******");
		
		(tempcontent.questionType[currentMenu] as ArrayList).RemoveAt(currentNo);
	}

}
}
