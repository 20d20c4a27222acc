/*
 * Builds the content-file scene from the shared parts and from AddSubjectScene's pieces: the same
 * colours, breadcrumb, banner, counts group and editable row, with a MenuFile in place of the
 * subject menu. Beyond the subject browser it adds Import and three web buttons that open the
 * popups WebPopups.Build returns. Its edit panel's AddFileContentEdit drives both edit and export
 * modes. The listed rows are FileInteraction prefabs, whose click stores the file id in
 * PlayerPrefs "cfid" and loads scene 4.
 */
using UnityEngine;

namespace Start
{
    /// <summary>Scene 3 "FileManage": the content files of the chosen objective, with their add box, edit and export modes, import, and the web popups.</summary>
    public static class FileManageScene
    {
        public static void Build()
        {
            Shared shared = Shared.Build();
            Transform r = shared.root.transform;
            GameObject main = Ui.Obj("FileManage", r);
            MenuFile menu = main.Add<MenuFile>();
            menu.menuColor = AddSubjectScene.MenuColor;
            menu.highlightColor = AddSubjectScene.HighlightColor;
            menu.HighLightBar = Ui.Obj("HighLightBar", main.transform);
            menu.content = Ui.Obj("Content", main.transform).transform;
            // Start position of the file rows (x -925, y 356, z -15); the subject menu is given
            // none.
            menu.position = new Vector3(-925, 356, -15);

            GameObject bar = Ui.Obj("MENU", main.transform);
            // Here the breadcrumb click goes straight to menu.OnClickMenu with the label.
            menu.menu = AddSubjectScene.Breadcrumb(bar.transform, menu.allMenu, menu.OnClickMenu);
            GameObject add = Ui.Button(bar.transform, "Add", "CCC_ADD", menu.AddEvent);
            GameObject editButton = Ui.Button(bar.transform, "Edit", "CCC_EDIT");
            GameObject exportButton = Ui.Button(bar.transform, "btnExport", "CCC_EXPORT");
            Export export = exportButton.Add<Export>();
            // Slide wires the Export, but unlike AddSubjectScene the button's click is not sent to
            // Browse; it goes to edit.ExportToggle below.
            AddSubjectScene.Slide(shared, export, bar, menu.content.gameObject);
            Import import = Ui.Button(bar.transform, "btnImport", "CCC_IMPORT").Add<Import>();
            import.appName = import.mainAppName = Application.productName;
            import.gameObject.Add<UIButton>().onClick.Add(new EventDelegate(import.Browse));
            GameObject download, upload, exchange;
            // Each web button's lambda only switches on the popup that WebPopups.Build returns.
            WebPopups.Build(shared, out download, out upload, out exchange);
            GameObject dl = Ui.Button(bar.transform, "btnDL", "CCC_DOWNLOAD", () => download.SetActive(true));
            GameObject ul = Ui.Button(bar.transform, "btnUL", "CCC_UPLOAD", () => upload.SetActive(true));
            Ui.Button(bar.transform, "btnExchange", "CCC_EXCHANGE", () => exchange.SetActive(true));

            // The file prefab: a FileInteraction holding the id, a collider for its click, the
            // Name label and a Counts group left on, unlike the edit row's hidden one.
            GameObject file = Ui.Obj("File", null);
            file.Add<FileInteraction>();
            file.Add<BoxCollider>();
            Ui.Label(file.transform, "Name");
            AddSubjectScene.Counts(file.transform);
            menu.fileInstance = Player.Prefab(file);

            menu.inputBox = Ui.NameBox<AddFileContent>(main.transform, (box, title, input, create) =>
            {
                box.lable = title;
                box.input = input;
                // contentText gets the input's GameObject here, not its label.
                box.contentText = input.gameObject;
                box.btnCreate = create;
            }, box => box.Create, box => box.Close);

            menu.edit = Ui.Obj("EditPanel", main.transform, false);
            AddFileContentEdit edit = menu.edit.Add<AddFileContentEdit>();
            Transform panel = menu.edit.transform;
            edit.MENU = bar;
            edit.content = menu.content;
            edit.addBtn = add;
            edit.btnExport = exportButton;
            edit.btnImport = import.gameObject;
            edit.btnDL = dl;
            edit.btnUL = ul;
            edit.btnEditSave = editButton;
            edit.editBtn = editButton.GetComponent<UILabel>();
            editButton.Add<UIButton>().onClick.Add(new EventDelegate(edit.EditToggle));
            // With no argument ExportToggle is entered from the bar; the start and cancel buttons
            // pass themselves in as the argument.
            exportButton.Add<UIButton>().onClick.Add(new EventDelegate(() => edit.ExportToggle()));
            edit.btnDelete = Ui.Button(panel, "btnDelete", "CCC_DELETE", edit.Delete);
            edit.btnStartExport = Ui.Button(panel, "btnStartExport", "CCC_EXPORT");
            edit.btnStartExport.Add<UIButton>().onClick.Add(new EventDelegate(() => edit.ExportToggle(edit.btnStartExport)));
            edit.btnCancelExport = Ui.Button(panel, "btnCancelExport", "CCC_CANCEL");
            edit.btnCancelExport.Add<UIButton>().onClick.Add(new EventDelegate(() => edit.ExportToggle(edit.btnCancelExport)));
            edit.markTxt = Ui.Button(panel, "MarkAll", null, edit.SelectAll).GetComponent<UILabel>();
            edit.markTxt.text = "Mark All";
            // fileRow true gives the row the Name label, hidden counts and
            // AddFileContentListItemEdit.
            edit.itemEdit = AddSubjectScene.EditRow("ItemEdit", "Select", true);

            Ui.Guide(shared.tip, add, editButton, exportButton, import.gameObject, dl, ul);
            Ui.Icon(Ui.Button(r, "Back", "CCC_BACK", shared.settings.BackScene));
        }
    }
}
