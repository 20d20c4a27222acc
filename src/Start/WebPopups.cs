using UnityEngine;

namespace Start
{
    /// <summary>
    /// The web popups of FileManage, each inactive at first: Download and Upload (the web service
    /// through Sender) and the licence server's content exchange (CCCEFilterScript).
    /// </summary>
    public static class WebPopups
    {
        public static void Build(Shared shared, out GameObject download, out GameObject upload, out GameObject exchange)
        {
            Transform r = shared.root.transform;
            download = Download(r);
            upload = Upload(r);
            exchange = Exchange(r);
        }

        /// <summary>DownloadEX: courseware and module popups; a module's choice lists its uploads, a row's click downloads it.</summary>
        static GameObject Download(Transform r)
        {
            GameObject popup = Ui.Obj("DownloadPopup", r, false);
            Transform p = popup.transform;
            Ui.Label(p, "Title", "", "CCC_DOWNLOAD");
            DownloadEX dl = popup.Add<DownloadEX>();
            dl.coursewarePopup = Popup(p, "Courseware", "CCC_COURSEWARE");
            dl.modulePopup = Popup(p, "Module", "CCC_MODULE");
            Ui.OnChange(dl.coursewarePopup, list => dl.OnCoursewareChange(list.data));
            Ui.OnChange(dl.modulePopup, list => dl.OnModuleChange(list.data));
            dl.slideSave = Slide(p, "CCC_DOWNLOAD_COMPLETE");
            CreateRowsDownload rows = dl.createRowsDownload = popup.Add<CreateRowsDownload>();
            rows._prefContent = Rows<ContentForDownload>(p, out rows.alertMessage, out rows._scrollViewContentsTable, (c, name, types) => { c.nameLabel = name; c.typeLabels = types; });
            Ui.Button(p, "Close", "CCC_CLOSE", dl.ClosePopup);
            return popup;
        }

        /// <summary>UploadEX: the local content files (CreateRowsUpload), a row's click uploads it; the toggle sends no module.</summary>
        static GameObject Upload(Transform r)
        {
            GameObject popup = Ui.Obj("UploadPopup", r, false);
            Transform p = popup.transform;
            Ui.Label(p, "Title", "", "CCC_UPLOAD");
            UploadEX ul = popup.Add<UploadEX>();
            ul.coursewarePopup = Popup(p, "Courseware", "CCC_COURSEWARE");
            ul.modulePopup = Popup(p, "Module", "CCC_MODULE");
            Ui.OnChange(ul.coursewarePopup, list => ul.OnCoursewareChange(list.data));
            ul.slideSave = Slide(p, "CCC_UPLOAD_COMPLETE");
            ul.tg = Ui.Toggle(p, "NoModule", null);
            ToggleControl control = ul.tg.gameObject.Add<ToggleControl>();
            control.tg = ul.tg;
            control.couse = ul.coursewarePopup;
            control.module = ul.modulePopup;
            control.colorDis = Color.gray;
            CreateRowsUpload rows = popup.Add<CreateRowsUpload>();
            rows._prefContent = Rows<ContentForUpload>(p, out rows.alertMessage, out rows._scrollViewContentsTable, (c, name, types) => { c.nameLabel = name; c.typeLabels = types; });
            Ui.Button(p, "Close", "CCC_CLOSE", ul.ClosePopup);
            return popup;
        }

        /// <summary>
        /// The content exchange: grade, subject, unit and objective popups, each choice fetching the
        /// next level (the first from its Start); the objective's choice lists the files in the table.
        /// </summary>
        static GameObject Exchange(Transform r)
        {
            GameObject popup = Ui.Obj("ExchangePopup", r, false);
            Transform p = popup.transform;
            Ui.Label(p, "Title", "", "CCC_EXCHANGE");
            string[] levels = { "grade", "subject", "unit", "objective" };
            string[] parents = { string.Empty, "gid", "sid", "uid" };
            GameObject[] popups = new GameObject[levels.Length];
            for (int i = 0; i < levels.Length; i++)
                popups[i] = Popup(p, char.ToUpper(levels[i][0]) + levels[i].Substring(1), "CCC_" + levels[i].ToUpper()).gameObject;
            GameObject table = Ui.Obj("Table", p);
            table.Add<UITable>();

            GameObject bar = Ui.Obj("PreloadBar", null);
            Ui.Obj("Slider", bar.transform).Add<UISlider>();
            Player.Prefab(bar);
            GameObject row = Ui.Obj("Row", null);
            row.Add<UISprite>().height = 40;
            CCCEFilterScript file = row.Add<CCCEFilterScript>();
            file.scrollViewContentsTable = table;
            file.preloadBar = bar;
            GameObject name = Ui.Button(row.transform, "Name", null);
            name.Add<UIButton>().onClick.Add(new EventDelegate(file, "DownloadFile", name));
            Ui.Label(row.transform, "Info");
            Ui.Obj("File", row.transform);
            GameObject send = Ui.Button(row.transform, "Upload", "CCC_UPLOAD");
            send.Add<UIButton>().onClick.Add(new EventDelegate(file, "UploadFile", send,
                popups[2].GetComponent<UIScrollablePopupList>(), popups[3].GetComponent<UIScrollablePopupList>()));
            Player.Prefab(row);

            CCCEFilterScript[] filters = new CCCEFilterScript[levels.Length + 1];
            for (int i = 0; i <= levels.Length; i++)
            {
                bool search = i == levels.Length;
                CCCEFilterScript f = filters[i] = (search ? table : popups[i]).Add<CCCEFilterScript>();
                f.selectMode = search ? CCCEFilterScript.mode.searchDownload : CCCEFilterScript.mode.Download;
                // The licence script's query; what it expects is unknown here (its stand-in refuses it).
                f.cmd = "select";
                f.from = search ? "contents" : levels[i];
                f.select = search ? "id,name,file,owner,folder" : "id," + levels[i];
                f.where = search ? "objid" : parents[i];
                f.popupList = search ? null : popups[i];
                f.popupListArr = search ? new GameObject[0] : popups[i..];
                f.prefContent = row;
                f.scrollViewContentsTable = table;
                f.preloadBar = bar;
                if (i > 0)
                {
                    GameObject prev = popups[i - 1];
                    Ui.OnChange(prev.GetComponent<UIScrollablePopupList>(), list => f.ChangeData(prev));
                }
            }
            Ui.Button(p, "Close", "CCC_CLOSE", () => filters[0].ClosePopup(popup));
            return popup;
        }

        /// <summary>A popup list with a sprite (tinted when locked), a collider and its title label as child 0.</summary>
        static UIScrollablePopupList Popup(Transform parent, string name, string vocab)
        {
            GameObject g = Ui.Obj(name, parent);
            g.Add<UISprite>();
            g.Add<BoxCollider>();
            Ui.Label(g.transform, "Label", "", vocab);
            return g.Add<UIScrollablePopupList>();
        }

        /// <summary>The banner that slides in when a transfer is done, out of sight at first.</summary>
        static GameObject Slide(Transform parent, string vocab)
        {
            GameObject slide = Ui.Label(parent, "SlideSave", "", vocab).gameObject;
            slide.transform.localPosition = new Vector3(-2064, 0, 0);
            return slide;
        }

        /// <summary>A list's sign-in alert, its table, and its row prefab: a name and eight counts, handed to the row's script.</summary>
        static GameObject Rows<T>(Transform p, out GameObject alert, out GameObject table, System.Action<T, UILabel, UILabel[]> wire) where T : MonoBehaviour
        {
            alert = Ui.Label(p, "Alert", "", "CCC_PLEASE_SIGNIN").gameObject;
            table = Ui.Obj("Table", p);
            table.Add<UITable>();
            GameObject row = Ui.Obj("Row", null);
            row.Add<UISprite>().height = 40;
            row.Add<BoxCollider>();
            row.Add<UIEventTrigger>();
            UILabel name = Ui.Label(row.transform, "Name");
            Transform counts = AddSubjectScene.Counts(row.transform).transform;
            UILabel[] types = new UILabel[counts.childCount];
            for (int i = 0; i < types.Length; i++) types[i] = counts.GetChild(i).GetComponent<UILabel>();
            wire(row.Add<T>(), name, types);
            return Player.Prefab(row);
        }
    }
}
