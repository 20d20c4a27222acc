/*
 * Drives a filter panel that posts query fields to the server and shows the parsed JSON reply,
 * either as choices in popup lists or as rows in a scroll table, and moves encrypted content
 * packages between the server and local storage. Start loads the saved email and copies the
 * inspector objects into static fields, then runs a first query only when `from` is "grade". Later
 * queries start from ChangeData when a linked popup picks a value. A download writes the package,
 * decrypts it into contents/files and moves the result to a folder named after the new content id.
 * An upload encrypts a local content folder, posts it, then requests the path the server replies
 * with.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;
using System.IO;
using System.Text;

public class CCCEFilterScript : MonoBehaviour {

    /// <summary>
    /// Copied from LogInNew.url when the component is created, so later changes to LogInNew.url are
    /// not seen here.
    /// </summary>
    private string url = LogInNew.url;

    public GameObject status;

    /// <summary>
    /// Static, so every instance shares one value; Start sets it from the first entry of the saved
    /// player data.
    /// </summary>
    private static string email;

    public GameObject popupList;
    /// <summary>
    /// FetchCCCE receives this as a string: Download and Upload fill popup lists, and
    /// searchDownload fills the table. searchUpload has no branch, so its reply is parsed but
    /// nothing is shown.
    /// </summary>
    public enum mode
    {
        Download, 
        Upload,
        searchDownload,
        searchUpload
    }

    public GameObject prefContent;
    public GameObject scrollViewContentsTable;
    public GameObject preloadBar;
    /// <summary>
    /// Each instance's Start overwrites these, so FetchCCCE uses the table of whichever instance
    /// started last.
    /// </summary>
    public static GameObject _prefContent;
    public static GameObject _scrollViewContentsTable;
    public GameObject[] popupListArr;

    /// <summary>
    /// These five strings are posted unchanged as form fields; ChangeData replaces cond before each
    /// new query.
    /// </summary>
    public string cmd;
    public string select;
    public string from;
    public string where;
    public string cond;

    public mode selectMode;

    WWWForm form;
    Hashtable headers;

    static SQLiteQuery qr;

    /// <summary>
    /// The reply is read by column: arr[0] holds values and arr[1] labels, and the table mode also
    /// reads columns 2 to 4.
    /// </summary>
    static JSONNode arr;

    void Awake()
    {
        form = new WWWForm();
        headers = new Hashtable(form.headers);
    }
    // Use this for initialization
    void Start () {
        // Defaults that Load returns unchanged when playerData.dat does not exist, giving an empty
        // email.
        string[] data = new string[4] { string.Empty, string.Empty, string.Empty, "0" };
        data = DataControl<string[]>.Load("playerData.dat", data);
        email = data[0];
        _prefContent = this.prefContent;
        _scrollViewContentsTable = this.scrollViewContentsTable;
        if (from == "grade")
        {
            StartCoroutine(FetchCCCE(selectMode.ToString(), cmd, select, from, where, cond));
        }
    }
    /// <summary>
    /// Null popup data means nothing is selected, so no request is sent. Quote marks are stripped
    /// from the selection, e.g. "\"12\"" becomes "12", before it is posted as cond.
    /// </summary>
    public void ChangeData(GameObject prev)
    {
        if (prev.GetComponent<UIScrollablePopupList>().data !=null)
        {
            cond = prev.GetComponent<UIScrollablePopupList>().data.ToString();
            if (cond.Contains("\""))
            {
                cond = cond.Replace("\"", string.Empty);
            }
            StartCoroutine(FetchCCCE(selectMode.ToString(), cmd, select, from, where, cond));
        }
    }
    IEnumerator FetchCCCE(string selectMode, string cmd, string select, string from, string where, string cond)
    {
         string respond = string.Empty;
        headers["Content-Type"] = "application/x-www-form-urlencoded";
        headers["Accept-Language"] = "en-US";

        form.AddField("cmd", cmd);
        form.AddField("u", email);
        form.AddField("select", select);
        form.AddField("from", from);
        form.AddField("where", where);
        form.AddField("cond", cond);
           
        WWW www = new WWW(url, form);
        yield return www;

        // On error respond stays empty; both loops below check arr for null before indexing it.
        if (www.error != null)
        {
            print(">>>> ERROR: " + www.error);
        } else{
            respond = www.text;
        }

        arr = JSON.Parse(respond);

        // Every popup in popupListArr is reset to the localized placeholder, but only popupList is
        // refilled. For example, the reply [[1,2],["A","B"]] adds A with data 1 and B with data 2.
        if (selectMode == "Download" || selectMode == "Upload")
        {
            foreach (GameObject pop in popupListArr)
            {
                pop.GetComponent<UIScrollablePopupList>().Clear();
                pop.GetComponentInChildren<UILabel>().text = PlayerPrefs.GetString("CCC_PLEASE_SPEC");
            }

            for (int i = 0; arr != null && i < arr[0].Count; i++)
            {
                popupList.GetComponent<UIScrollablePopupList>().AddItem(arr[1][i], arr[0][i]);
            }
        }
        else if (selectMode == "searchDownload")
        {
            // Old rows are removed first so results from an earlier query do not pile up.
            foreach (Transform c in _scrollViewContentsTable.transform)
            {
                Destroy(c.gameObject);
            }

            for (int i = 0; arr != null && i < arr[0].Count; i++)
            {
                GameObject go = (GameObject)Instantiate(prefContent);

                go.transform.parent = _scrollViewContentsTable.transform;
                go.transform.localScale = Vector3.one;
                // Column 1 is shown as the name and column 3 as the second label. Columns 4 and 2
                // are joined as "folder/file" into the third child's name, which StartDownloadFile
                // splits again.
                go.transform.GetChild(0).GetComponent<UILabel>().text = ((string)arr[1][i]).SetThai();
                go.transform.GetChild(1).GetComponent<UILabel>().text = arr[3][i];
                go.transform.GetChild(2).name = (string)arr[4][i] + "/" + (string)arr[2][i];
            }
            // Reposition lays out the table again after its children change.
            _scrollViewContentsTable.GetComponent<UITable>().Reposition();

        }
    }

    /// <summary>
    /// The grey label colour marks the button as busy while the coroutine runs.
    /// </summary>
    public void DownloadFile(GameObject btn)
    {
        btn.GetComponent<UILabel>().color = Color.gray;
        StartCoroutine(StartDownloadFile(btn));
    }
    public void UploadFile(GameObject btn, UIScrollablePopupList uid, UIScrollablePopupList oid)
    {
        btn.GetComponent<UILabel>().color = Color.gray;
        // Both popups need a selection, because their data is converted with ToString.
        StartCoroutine(StartUploadFile(btn , uid.data.ToString(), oid.data.ToString()));
    }

    IEnumerator StartDownloadFile(GameObject btn)
    {
        // Splits the "folder/file" name written by FetchCCCE: str[0] is the server folder and
        // str[1] the file name.
        string[] str = transform.GetChild(2).name.Split(new char[] { '/' });

        WWW www = new WWW(LogInNew.zipFileUrl + str[0] + "/enh/" + str[1] + ".enh");


        GameObject go = (GameObject)Instantiate(preloadBar);

        go.transform.parent = transform.parent.parent.parent;
        go.transform.localScale = Vector3.one;

        // Moves the progress bar once per frame until the request ends.
        while (!www.isDone)
        {
            go.GetComponentInChildren<UISlider>().value = www.progress;
            yield return new WaitForEndOfFrame();
        }
        // On a failed request only the bar is removed, and no file or record is written.
        if (www.error != null)
        {
            Destroy(go);
            yield break;
        }
        if (!Directory.Exists(Application.persistentDataPath + "/contents/files"))
        {
            Directory.CreateDirectory(Application.persistentDataPath + "/contents/files");
        }
         
        // The content record is saved before the id is read, so cid is taken to be the id of this
        // new record.
        QAController.SaveContents(btn.GetComponent<UILabel>().text, 1, 0, "0");
        int cid = QAController.GetLatestIdContents();
        FileStream fs = new FileStream(Application.persistentDataPath + "/contents/files/" +str[1] + ".enh", FileMode.Create, FileAccess.Write);
        fs.Write(www.bytes, 0, www.bytes.Length);
        fs.Close();

        int progress = 0;

        Encryption.Decrypt(ref progress, Application.persistentDataPath + "/contents/files/" + str[1] + ".enh", Application.persistentDataPath + "/contents/files", "ENCRYPTION_PASSWORD", false);


        // The first subdirectory found is treated as the decrypted content, so contents/files
        // should hold no other directory.
        string[] dirName = Directory.GetDirectories(Application.persistentDataPath + "/contents/files");
        Directory.Move(dirName[0], Application.persistentDataPath + "/contents/" + cid);

        // Removes the downloaded package and temp.zip once the folder has been moved.
        File.Delete(Application.persistentDataPath + "/contents/files/" + str[1] + ".enh");
        File.Delete(Application.persistentDataPath + "/temp.zip");
        Destroy(go);

    }

    IEnumerator StartUploadFile(GameObject btn, string uid, string oid)
    {

        if (!Directory.Exists(Application.persistentDataPath + "/contents/files"))
        {
            Directory.CreateDirectory(Application.persistentDataPath + "/contents/files");
        }

        // str[0] names the local content folder and str[1] the content name. The name loses its
        // last four characters for contentName, so "Quiz1234" becomes "Quiz", and a name shorter
        // than four characters throws.
        string[] str = btn.transform.parent.GetChild(2).name.Split(new char[] { '/' });
       

        Encryption.EncryptFolder(Application.persistentDataPath + "/contents/" + str[0], Application.persistentDataPath + "/contents/files/" + str[0] + ".enh", "ENCRYPTION_PASSWORD");
        WWW www = new WWW("file:///" + Application.persistentDataPath + "/contents/files/" + str[0] + ".enh");
        yield return www;

        byte[] file = www.bytes;

        WWWForm form = new WWWForm();
        form.AddField("cmd", "upload");
        form.AddField("email", PlayerPrefs.GetString("showEmail"));
        form.AddField("contentName", str[1].Substring(0, (str[1].Length - 4)), Encoding.UTF8);
        form.AddField("uid", uid);
        form.AddField("oid", oid);
        form.AddBinaryData("file", file, str[0] + ".enh", "application/zip");
       

        WWW w = new WWW(LogInNew.url, form);

        GameObject go = (GameObject)Instantiate(preloadBar);

        go.transform.parent = transform.parent.parent.parent;
        go.transform.localScale = Vector3.one;

        // Waits for the upload without updating the progress bar.
        while (!w.isDone)
        {
            yield return new WaitForEndOfFrame();
        }
        if (w.error != null)
        {
            print("error");
            print(w.error);
            Destroy(go);
        }
        else if (w.uploadProgress == 1 || w.isDone)
        {
            // The reply is split on '/' and parts 1 and 3 build the next URL, e.g. "a/b/c/d" gives
            // zipFileUrl + "/b/enh/d". The local package is deleted only if that request succeeds.
            string[] reqData = w.text.Split(new char[] { '/' });
            print(w.text);

            WWW w2 = new WWW(LogInNew.zipFileUrl + "/" + reqData[1]+ "/enh/" + reqData[3]);
            while (!w2.isDone)
            {
                yield return new WaitForEndOfFrame();
            }
            if (w2.error != null)
            {
                print("error 2");
                print(w2.error);
                Destroy(go);
            }
            else
            {
                print("DELETED -> " + Application.persistentDataPath + "/contents/files/" + str[0]+ ".enh");
                File.Delete(Application.persistentDataPath + "/contents/files/" + str[0]+ ".enh");
                Destroy(go);
            }
        }

    }

    /// <summary>
    /// Reloading the active scene rebuilds every scene object, but static fields such as email and
    /// arr keep their values.
    /// </summary>
    public void ClosePopup(GameObject go)
    {
        go.SetActive(false);
        UnityEngine.SceneManagement.SceneManager.LoadScene(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
    }
}
