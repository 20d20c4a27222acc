/*
 * Builds the curriculum browser on top of the shared parts. It creates an AddSubjectMenu with a
 * highlight bar and a content area, a MENU bar of breadcrumb labels with Add, Edit and Export
 * buttons, a list row prefab, a name box and an edit panel. One AddSubjectEdit drives the panel
 * and is handed the bar, the Add and Export buttons and the content, and the Edit button's click
 * goes to its EditToggle. Breadcrumb, EditRow, Counts and Slide are public so the file and
 * question scenes can build the same pieces; the two colours are shared with them the same way.
 */
using UnityEngine;

namespace Start
{
    /// <summary>Scene 2 "AddSubject": the curriculum browser (grade, subject, unit, objective) with its add box and edit mode.</summary>
    public static class AddSubjectScene
    {
        public static readonly Color MenuColor = Color.black;
        /// <summary>
        /// RGB 41, 149, 254 over 255, about (0.16, 0.58, 1.0); FileManageScene reads it for its
        /// menu, and QuestionManagerScene uses it as the active colour of its type tabs.
        /// </summary>
        public static readonly Color HighlightColor = new Color(41 / 255f, 149 / 255f, 254 / 255f);

        public static void Build()
        {
            // The shared parts come first because everything here hangs under shared.root and the
            // Back button calls shared.settings.
            Shared shared = Shared.Build();
            Transform r = shared.root.transform;
            GameObject main = Ui.Obj("AddSubject", r);
            AddSubjectMenu menu = main.Add<AddSubjectMenu>();
            menu.menuColor = MenuColor;
            menu.highlightColor = HighlightColor;
            // Read after Shared.Build, which adds and initialises the QAController; the menu keeps
            // whatever the static field holds at this point.
            menu.qa = QAController.qa;
            menu.HighLightBar = Ui.Obj("HighLightBar", main.transform);
            menu.HighLightBar.Add<UIWidget>();
            menu.content = Ui.Obj("Content", main.transform).transform;

            GameObject bar = Ui.Obj("MENU", main.transform);
            // One label per entry of menu.allMenu; the lambda passes the clicked label on to
            // menu.Back.
            menu.menu = Breadcrumb(bar.transform, menu.allMenu, label => menu.Back(label));
            GameObject add = Ui.Button(bar.transform, "Add", "CCC_ADD", menu.AddEvent);
            GameObject editButton = Ui.Button(bar.transform, "Edit", "CCC_EDIT");
            // Export lives on the button itself and its click runs Browse; MENU, CONTENT, the
            // banner and the names are filled in later by Slide.
            Export export = Ui.Button(bar.transform, "btnExport", "CCC_EXPORT").Add<Export>();
            export.gameObject.Add<UIButton>().onClick.Add(new EventDelegate(export.Browse));

            // The list row is built with no parent; its click names OnClickBtn as a string, so
            // that name must match a method of AddSubjectListItem.
            GameObject item = Ui.Label(null, "Item").gameObject;
            AddSubjectListItem row = item.Add<AddSubjectListItem>();
            item.Add<BoxCollider>();
            item.Add<UIButton>().onClick.Add(new EventDelegate(row, "OnClickBtn"));
            menu.itemList = Player.Prefab(item);

            // Ui.NameBox hands the callback the box's title, input and create button; contentText
            // gets the input's label here, whereas FileManageScene stores the input's GameObject.
            menu.inputBox = Ui.NameBox<AddSubjectInputBox>(main.transform, (box, title, input, create) =>
            {
                box.lable = title;
                box.input = input;
                box.contentText = input.label;
                box.btnCreate = create;
            }, box => box.Create, box => box.Close);

            menu.edit = Ui.Obj("EditPanel", main.transform, false);
            AddSubjectEdit edit = menu.edit.Add<AddSubjectEdit>();
            edit.MENU = bar;
            edit.addBtn = add;
            edit.btnExport = export.gameObject;
            edit.content = menu.content;
            // GetComponent only finds the UILabel that Ui.Button put on the button; it does not
            // add one.
            edit.editBtn = editButton.GetComponent<UILabel>();
            editButton.Add<UIButton>().onClick.Add(new EventDelegate(edit.EditToggle));
            // Mark All has no vocab key, so its text is set directly; its click goes to
            // edit.SelectAll.
            edit.markTxt = Ui.Button(menu.edit.transform, "MarkAll", null, edit.SelectAll).GetComponent<UILabel>();
            edit.markTxt.text = "Mark All";
            Ui.Button(menu.edit.transform, "Delete", "CCC_DELETE", edit.Delete);
            // fileRow is left false, so the row gets a Label and a plain AddSubjectListItemEdit.
            edit.itemEdit = EditRow("ItemEdit", "Select");

            // Slide runs after the bar and the content exist, since it hands both to the Export.
            Slide(shared, export, bar, menu.content.gameObject);
            Ui.Guide(shared.tip, add, editButton, export.gameObject);
            Ui.Icon(Ui.Button(r, "Back", "CCC_BACK", shared.settings.BackScene));
        }

        /// <summary>The breadcrumb: one label a level, named and worded after it; a click hands the label to the callback.</summary>
        public static GameObject[] Breadcrumb(Transform bar, string[] names, System.Action<GameObject> click)
        {
            GameObject[] labels = new GameObject[names.Length];
            for (int i = 0; i < names.Length; i++)
            {
                // Each label is named and worded after its level, e.g. names {"Grade", "Subject"}
                // gives labels[0] "Grade" and labels[1] "Subject".
                GameObject label = labels[i] = Ui.Label(bar, names[i], names[i]).gameObject;
                label.Add<BoxCollider>();
                OnHoverBtn hover = label.Add<OnHoverBtn>();
                UIEventTrigger trigger = label.Add<UIEventTrigger>();
                // label is declared inside the loop, so each lambda captures its own label rather
                // than the last one.
                trigger.onClick.Add(new EventDelegate(() => click(label)));
                trigger.onHoverOver.Add(new EventDelegate(hover.OnOverChangeColor));
                trigger.onHoverOut.Add(new EventDelegate(hover.OnOverChangeColorOut));
            }
            return labels;
        }

        /// <summary>An editable row prefab: input, background sprite, and the mark toggle picture, whose click marks the row.</summary>
        public static GameObject EditRow(string name, string select, bool fileRow = false)
        {
            GameObject row = Ui.Obj(name, null);
            row.Add<UISprite>().height = 40;
            row.Add<BoxCollider>();
            UIInput input = row.Add<UIInput>();
            // A file row names its label "Name" and carries a Counts group switched off, matching
            // the FileManage file prefab's layout.
            if (fileRow)
            {
                input.label = Ui.Label(row.transform, "Name");
                Counts(row.transform).SetActive(false);
            }
            else input.label = Ui.Label(row.transform, "Label");
            // For a file row, the subclass's Select also calls
            // AddFileContentEdit.current.CheckMark after marking.
            AddSubjectListItemEdit mark = fileRow ? row.Add<AddFileContentListItemEdit>() : row.Add<AddSubjectListItemEdit>();
            mark.toggle = Ui.Picture(row.transform, "Mark");
            mark.toggleon = Ui.BlankSprite("toggleon");
            // The toggle starts on the same sprite that is kept as toggleoff.
            mark.toggleoff = mark.toggle.sprite2D = Ui.BlankSprite("toggleoff");
            mark.toggle.gameObject.Add<BoxCollider>();
            // The click calls the method named by select on mark; both callers pass "Select".
            mark.toggle.gameObject.Add<UIButton>().onClick.Add(new EventDelegate(mark, select));
            return Player.Prefab(row);
        }

        /// <summary>A group of eight labels, one a question type, for a file's counts.</summary>
        public static GameObject Counts(Transform row)
        {
            GameObject counts = Ui.Obj("Counts", row);
            // Labels Type1 to Type8, each starting at "0", one for each of QuestionManagerScene's
            // eight question types.
            for (int t = 1; t <= 8; t++) Ui.Label(counts.transform, "Type" + t, "0");
            return counts;
        }

        /// <summary>The export button's banner, out of sight until a save or export slides it in.</summary>
        public static void Slide(Shared shared, Export export, GameObject bar, GameObject content)
        {
            export.MENU = bar;
            export.CONTENT = content;
            export.slideSave = Ui.Label(shared.root.transform, "SlideSave", "", "CCC_EXPORT_COMPLETE").gameObject;
            // x = -2064 is where the banner rests before it slides in; the save banner and the
            // sign-in alert use the same offset.
            export.slideSave.transform.localPosition = new Vector3(-2064, 0, 0);
            // Both names start from the product name.
            export.appName = export.mainAppName = Application.productName;
        }
    }
}
