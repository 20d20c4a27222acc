/*
 * Builds the parts that scenes 1 to 4 need under a new UI Root and returns them bundled, so a
 * scene reads root, settings, browser, debug text and the tip prefab from the result. The content
 * database is initialised and the Sender pointed at Program.ServiceUrl. The settings popup is
 * filled in before settingsObj is switched on at the end, so SettingScript and UserLogin already
 * hold their references by then. FolderRow builds the four path rows, each with a Browse that
 * hands its label to BrowseForGetPath.
 */
using UnityEngine;

namespace Start
{
    /// <summary>
    /// The parts that scenes 1-4 share: the words, the databases, the web sender, the settings
    /// popup with its folders, language and web account, the menu popup and the file dialog.
    /// </summary>
    public class Shared
    {
        public GameObject root;
        public SettingScript settings;
        public FileBrowser browser;
        public GameObject debugText;
        public GameObject tip;

        public static Shared Build()
        {
            Shared s = new Shared();
            s.root = Ui.Obj("UI Root", null);
            s.root.Add<UIRoot>();
            s.root.Add<ScreenShot>();
            Transform r = s.root.transform;
            Ui.Obj("Localize", r).Add<LocalizeController>().localDB = "localize.db";

            GameObject data = Ui.Obj("QAController", r);
            QAController qa = data.Add<QAController>();
            qa.appName = qa.mainAppName = Application.productName;
            // The SimpleSQL manager sits on the same object; workingName is set before Initial is
            // called with the database name.
            qa._dbManager = data.Add<SimpleSQL.SimpleSQLManager>();
            qa._dbManager.workingName = "contents/contents.db";
            qa.Initial("contents.db");

            // Reads Program.ServiceUrl, which Setup fills from the environment before any scene is
            // built.
            Ui.Obj("Sender", r).Add<Sender>().mainUrl = Program.ServiceUrl;
            s.browser = Ui.Obj("FileBrowser", r).Add<FileBrowser>();
            s.debugText = Ui.Label(r, "DebugText").gameObject;
            // The tip is a prefab that each scene hands to Ui.Guide with its buttons.
            s.tip = Player.Prefab(Ui.Label(null, "Tip").gameObject);
            GameObject exit = Ui.Icon(Ui.Button(r, "Exit", "CCC_EXIT"));
            exit.Add<UIButton>().onClick.Add(new EventDelegate(exit.Add<ExitApp>().OnExit));

            GameObject settingsObj = Ui.Obj("Settings", r, false);
            SettingScript settings = s.settings = settingsObj.Add<SettingScript>();
            settings.UIRoot = s.root;
            settings.debugText = s.debugText;

            GameObject menu = Ui.Obj("MenuPopup", r);
            menu.Add<BoxCollider>();
            menu.Add<OnSwitchLang>();
            // A choice in the menu popup goes to settings.OnPopupSelected.
            Ui.OnChange(menu.Add<UIPopupList>(), settings.OnPopupSelected);

            Transform popup = (settings.PopupSetting = Ui.Obj("PopupSetting", r, false)).transform;
            // FolderRow returns the path label itself, which SettingScript keeps, one per folder.
            settings.imagePath = FolderRow(s, popup, "ImagePath", "CCC_IMAGE_PATH");
            settings.soundPath = FolderRow(s, popup, "SoundPath", "CCC_SOUND_PATH");
            settings.importPath = FolderRow(s, popup, "ImportPath", "CCC_IMPORT_PATH");
            settings.exportPath = FolderRow(s, popup, "ExportPath", "CCC_EXPORT_PATH");
            Ui.Button(popup, "Submit", "CCC_SUBMIT", settings.Submit);
            Ui.Button(popup, "Close", "CCC_CLOSE", settings.Close);
            Ui.Button(popup, "Default", "CCC_DEFAULT", settings.SetToDefault);

            GameObject language = settings.listLanguage = Ui.Obj("Language", popup);
            Ui.Label(language.transform, "Label");
            language.Add<BoxCollider>();
            ListLanguage list = language.Add<ListLanguage>();
            // A choice in the language list goes to ListLanguage.ChangeLanguage.
            Ui.OnChange(language.Add<UIPopupList>(), list.ChangeLanguage);

            Transform account = Ui.Obj("WebAccount", popup).transform;
            Ui.Label(account, "Title", "", "CCC_WEB_ACCOUNT");
            // UserLogin is added to settingsObj, so it shares that object with SettingScript.
            UserLogin login = settingsObj.Add<UserLogin>();
            login.username = Ui.Input(account, "Username");
            login.passowrd = Ui.Input(account, "Password");
            login.remember = Ui.Toggle(account, "Remember", "CCC_REMEMBER");
            GameObject sign = Ui.Button(account, "SignIn", null);
            login.button = sign.Add<UIButton>();
            // The sign-in text comes from the CCC_SIGNIN key through OnSwitchLang.
            sign.Add<OnSwitchLang>().description = "CCC_SIGNIN";
            // Outside the popup: a sign-in closes it (Submit) as the alert slides in.
            login.slideAlert = Ui.Obj("SlideAlert", r);
            login.slideAlert.transform.localPosition = new Vector3(-2064, 0, 0);
            Ui.Label(login.slideAlert.transform, "Alert", "", "LOGOUT");
            // Switched on only now, after every field of SettingScript and UserLogin is set.
            settingsObj.SetActive(true);
            return s;
        }

        /// <summary>A folder row: the label sits two widgets below the row (label.parent.parent), with a Browse button.</summary>
        static UILabel FolderRow(Shared s, Transform popup, string name, string vocab)
        {
            GameObject row = Ui.Obj(name, popup);
            row.Add<UIWidget>();
            Ui.Label(row.transform, "Title", "", vocab);
            GameObject box = Ui.Obj("Box", row.transform);
            box.Add<UIWidget>();
            UILabel path = Ui.Label(box.transform, "Path");
            // The lambda reads s.settings when clicked and passes this row's label, so the chosen
            // path lands in that row.
            Ui.Button(row.transform, "Browse", "CCC_BROWSE", () => s.settings.BrowseForGetPath(s.browser, path));
            return path;
        }
    }
}
