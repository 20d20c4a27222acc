// Stand-ins for two Unity file-dialog plug-ins, written from the project's callers:
// FileBrowser (a component; src/FileManage.cs and SettingScript.cs set inputMustExist, fileMasks,
// defaultDir and call ShowBrowser) and UniFileBrowser (src/Import.cs and Export.cs use
// UniFileBrowser.use: SetPath, OpenFileWindow, OpenFolderWindow, SendWindowCloseMessage).
// Both open a dialog on the console through UnityEngine.Player.OpenDialog: `pick PATH` answers with
// PATH, `cancel` with null.
using System;

/// <summary>A file dialog component. The callback gets the picked path, or null when cancelled.</summary>
public class FileBrowser : UnityEngine.MonoBehaviour
{
    public bool inputMustExist;
    public string fileMasks;
    public string defaultDir;

    /// <summary>Opens the dialog at path (defaultDir when path is empty); rect and buttonText are not shown.</summary>
    public void ShowBrowser(string title, Action<string> callback, string path, UnityEngine.Rect rect, string buttonText)
    {
        string start = string.IsNullOrEmpty(path) ? defaultDir : path;
        UnityEngine.Player.OpenDialog(title, false, start, answer =>
        {
            if (callback != null) callback(answer);
        });
    }
}

/// <summary>
/// The UniFileBrowser window, reached through UniFileBrowser.use. As in UniFileBrowser, a pick calls
/// the open callback with the path and a cancel does not call it; either way the close message
/// (SendWindowCloseMessage's callback) runs after.
/// </summary>
public class UniFileBrowser
{
    public static UniFileBrowser use = new UniFileBrowser();

    string path = string.Empty;
    Action closeCallback;

    public void SetPath(string thisPath)
    {
        path = thisPath;
    }

    public void OpenFileWindow(Action<string> callback)
    {
        Open("Open file", false, callback);
    }

    public void OpenFolderWindow(bool showFiles, Action<string> callback)
    {
        Open("Select folder", true, callback);
    }

    /// <summary>Sets what runs each time the window closes.</summary>
    public void SendWindowCloseMessage(Action callback)
    {
        closeCallback = callback;
    }

    void Open(string title, bool folder, Action<string> callback)
    {
        UnityEngine.Player.OpenDialog(title, folder, path, answer =>
        {
            if (answer != null && callback != null) callback(answer);
            if (closeCallback != null) closeCallback();
        });
    }
}
