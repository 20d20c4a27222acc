/*
 * Runs the download panel: each time it is enabled it clears the table, resets both popups and
 * requests the courseware list for the logged-in teacher. Picking a courseware loads its modules,
 * and picking a module loads rows through CreateRowsDownload. A row click reaches Download through
 * the static current instance. Download asks the server for a file URL, fetches and unzips the
 * package, saves a content record and moves the folder to contents/<new id>. isProcress blocks a
 * second download, and closing the panel, while one is running.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

public class DownloadEX : MonoBehaviour {

    /// <summary>
    /// Set in Awake, so the instance that woke last is the one rows call.
    /// </summary>
    public static DownloadEX current;

    public UIScrollablePopupList coursewarePopup;
    public UIScrollablePopupList modulePopup;
    public GameObject slideSave;
    public CreateRowsDownload createRowsDownload;
    bool isProcress = false;

	// Use this for initialization
    void Awake()
    {
        current = this;
    }

    void OnEnable()
    {
        createRowsDownload.ClearTable();
        ResetPopup();
        StartCoroutine(SetCoursewarePopup());
    }

    public void ResetPopup()
    {
        coursewarePopup.Clear();
        coursewarePopup.value = string.Empty;

        for (int i = 0; i < coursewarePopup.transform.childCount; i++)
        {
            Transform child = coursewarePopup.transform.GetChild(i);
            // SendMessage runs Start again on each component of every child that has one.
            child.SendMessage("Start");
        }

        modulePopup.Clear();
        modulePopup.value = string.Empty;

        for (int i = 0; i < modulePopup.transform.childCount; i++)
        {
            Transform child = modulePopup.transform.GetChild(i);
            child.SendMessage("Start");
        }
    }

    void slideSaveMoveIn()
    {
        // Slides the panel to local x 0 over one second, then chains slideSaveMoveOut, which moves
        // it to x -2064 after a 0.1 second delay.
        iTween.MoveTo(slideSave, iTween.Hash(
            "time", 1F,
            "x", 0,
            "islocal", true,
            "oncomplete", "slideSaveMoveOut",
            "oncompletetarget", transform.gameObject));
    }

    void slideSaveMoveOut()
    {
        iTween.MoveTo(slideSave, iTween.Hash(
            "time", 0.5F,
            "delay", 0.1F,
            "x", -2064,
            "islocal", true,
            "oncompletetarget", transform.gameObject));
    }

    IEnumerator SetCoursewarePopup()
    {
        List<Field> fields = new List<Field>();
        fields.Add(new Field("module", "courseware"));
        fields.Add(new Field("target", "get-courseware"));
        // Needs UserLogin.current to hold a logged-in user when the panel is enabled.
        fields.Add(new Field("teacher_id", UserLogin.current.detail.user.id.ToString()));

        yield return StartCoroutine(Sender.current.Method(fields, new List<BinaryData>(), delegate(string result)
            {
                List<courseware> rows = Newtonsoft.Json.JsonConvert.DeserializeObject<List<courseware>>(result);
                for (int i = 0; i < rows.Count; i++)
                {
                    // The name is shown and the code is passed to OnCoursewareChange as the popup
                    // data.
                    coursewarePopup.AddItem(rows[i].name, rows[i].code);
                }
            }));
    }

    public void OnCoursewareChange(object value)
    {
        if (value != null)
        {
            StartCoroutine(SetModulePopup((string)value));
        }
    }

    IEnumerator SetModulePopup(string value)
    {
        modulePopup.Clear();
        modulePopup.value = string.Empty;

        List<Field> fields = new List<Field>();
        fields.Add(new Field("module", "courseware"));
        fields.Add(new Field("target", "get-module"));
        fields.Add(new Field("courseware_code", value));

        yield return StartCoroutine(Sender.current.Method(fields, new List<BinaryData>(), delegate(string result)
        {
            List<module> rows = Newtonsoft.Json.JsonConvert.DeserializeObject<List<module>>(result);
            for (int i = 0; i < rows.Count; i++)
            {
                // Line breaks are removed from module names, and the first module becomes the
                // displayed value.
                modulePopup.AddItem(rows[i].name.Replace("\n", string.Empty), rows[i].code);
                if (i == 0)
                {
                    modulePopup.value = rows[i].name.Replace("\n", string.Empty);
                }
            }
        }));

    }

    public void OnModuleChange(object value)
    {
        if (value != null)
        {
            StartCoroutine(createRowsDownload.LoadRows((string)value));
        }
    }

    public void Download(content detail)
    {
        // Clicks during a running download are ignored.
        if (!isProcress)
        {
            StartCoroutine(RoutineDownload(detail));
        }
    }

    IEnumerator RoutineDownload(content detail)
    {
        isProcress = true;

        List<Field> fields = new List<Field>();
        fields.Add(new Field("module", "ex"));
        fields.Add(new Field("target", "download-ex"));
        fields.Add(new Field("ex_id", detail.id.ToString()));
        string filePath = Application.persistentDataPath + "/contents/files/file.zip";

        string url = string.Empty;
        // The server's reply is used as the download URL exactly as received.
        yield return StartCoroutine(Sender.current.Method(fields, new List<BinaryData>(), delegate(string result){ url = result; }));
        if (!Directory.Exists(Application.persistentDataPath + "/contents/files"))
        {
            Directory.CreateDirectory(Application.persistentDataPath + "/contents/files");
        }
        WWW www = new WWW(url);
        yield return www;
        if (www.error != null)
        {
            // The flag is cleared on failure so a later click can try again.
            isProcress = false;
            yield break;
        }
        File.WriteAllBytes(filePath, www.bytes);
        
        if (File.Exists(filePath))
        {
            int progress = 0;
            // Only a result of 1 goes on to record the content; other results leave the extracted
            // files in place.
            progress = lzip.decompress_File(filePath, Application.persistentDataPath + "/contents/files/", ref progress);
            if (progress == 1)
            {
                
                DirectoryInfo dir = new DirectoryInfo(Application.persistentDataPath + "/contents/files/");
               
                DirectoryInfo[] dirInfo = dir.GetDirectories();

                // Points the database manager at contents.db and initializes it before the record
                // is saved.
                QAController.dbManager.workingName = Application.persistentDataPath + "/contents/contents.db";
                QAController.dbManager.Initialize(true);
                QAController.SaveContents(detail.name, 0, 1, "0");
                // The id is read after SaveContents, so the first extracted folder is renamed to
                // the new record's id, e.g. contents/7.
                Directory.Move(dirInfo[0].FullName, Application.persistentDataPath + "/contents/" + QAController.GetLatestIdContents());
                QAController.EditQuestionSetNewCid(QAController.GetLatestIdContents());
                // Deletes the whole files folder, including the zip, so the next download starts
                // with it empty.
                Directory.Delete(Application.persistentDataPath + "/contents/files/", true);
                slideSaveMoveIn();
                MenuFile.current.ReLoad();

            }
        }
        isProcress = false;
    }
    public void ClosePopup()
    {
        // Closing is refused while a download is running.
        if (!isProcress)
        {
            gameObject.SetActive(false);
        }
    }
}
