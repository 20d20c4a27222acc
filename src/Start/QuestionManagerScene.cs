/*
 * Builds the question editor: a breadcrumb and Back, then an Editor object carrying FileController
 * and ContentEditor side by side. FileController is given the tab, number and template prefabs and
 * the groups they fill. One form template is built per entry of Types in the same order, so a
 * type's index picks its tab, its answer style and its count label. Every media group in the
 * templates shares the one file browser, capture tool prefab and blocking object made here. Most
 * clicks are wired by method name strings, so those names must match the target components.
 */
using QuestionManager;
using UnityEngine;
using Style = QuizTypeControl.DataType;

namespace Start
{
    /// <summary>
    /// Scene 4 "QuestionManager": the question editor of the content file in PlayerPrefs "cfid": a
    /// tab and a row of numbers a question type, the type's form with pictures and sounds, Add,
    /// Delete and Save, the breadcrumb and Back.
    /// </summary>
    public static class QuestionManagerScene
    {
        /// <summary>
        /// Index 0 is Multiple Choices and 7 is Matching; Template branches on these indices and
        /// answerStyle's array has one entry per type, so the order must stay the same in all three
        /// places.
        /// </summary>
        static readonly string[] Types = { "Multiple Choices", "Digit", "True or False", "Short Answer", "Math", "Essay", "Blank", "Matching" };

        public static void Build()
        {
            Shared shared = Shared.Build();
            Transform r = shared.root.transform;

            MenuFileContent crumbs = Ui.Obj("Breadcrumb", r).Add<MenuFileContent>();
            crumbs.menu = AddSubjectScene.Breadcrumb(crumbs.transform, crumbs.allMenu, crumbs.OnClickMenu);
            Ui.Icon(Ui.Button(r, "Back", "CCC_BACK", shared.settings.BackScene));

            GameObject editor = Ui.Obj("Editor", r);
            Transform e = editor.transform;
            FileController files = editor.Add<FileController>();
            ContentEditor content = editor.Add<ContentEditor>();
            content.UIRoot = shared.root;
            content.fControl = files;
            content.qfid = 1; // the first tab's type: SelectMenu sets it only after saving the tab it leaves
            // The capture prefab goes to ContentEditor and, through Template and Media, to every
            // media group.
            GameObject capture = content.MainCameraCaptureTool = CaptureTool();
            // factive cyan and finactive white are the tab colours.
            files.factive = Color.cyan;
            files.finactive = Color.white;

            files.menuGroup = Ui.Obj("menuGroup", e);
            files.menuGroup.Add<MenuController>();
            files.menuInstance = MenuTab();
            Ui.Obj("HighLightTab", e).Add<UIWidget>();
            files.contentGroup = Ui.Obj("contentGroup", e);
            files.questScrollGroup = Ui.Obj("questScrollGroup", e);
            files.questScrollGroup.Add<UIPanel>();
            files.questScrollGroup.Add<UIScrollView>();
            QuestionEditor questions = files.questScrollGroup.Add<QuestionEditor>();
            files.questNumInstance = NumberButton();

            // QuestionEditor keeps the Add button, whose QuestionController is given the same
            // number prefab and scroll group as FileController.
            GameObject add = questions.btnAdd = Ui.Button(e, "btnAdd", "CCC_ADD");
            add.Add<UI2DSprite>();
            QuestionController adder = add.Add<QuestionController>();
            adder.questNumInstance = files.questNumInstance;
            adder.questScrollGroup = files.questScrollGroup;
            add.Add<UIButton>().onClick.Add(new EventDelegate(adder.AddQuestion));
            GameObject delete = Ui.Button(e, "Delete", "CCC_DELETE", questions.DeleteQuestion);
            GameObject save = Ui.Button(e, "Save", "CCC_SAVE");
            save.Add<UI2DSprite>();
            // The lambda passes the save button itself to SaveFileData.
            save.Add<UIButton>().onClick.Add(new EventDelegate(() => files.SaveFileData(save)));
            Ui.Guide(shared.tip, add, delete, save);
            files.preLoad = Ui.Obj("preLoad", e);
            files.preLoad.Add<UIWidget>();
            // preLoad starts with a y scale of 0.
            files.preLoad.transform.localScale = new Vector3(1, 0, 1);
            files.slideSave = Ui.Label(e, "slideSave", "", "CCC_SAVE_COMPLETE").gameObject;
            files.slideSave.transform.localPosition = new Vector3(-2064, 0, 0);
            GameObject trim = Ui.Obj("TrimAllFile", null);
            trim.Add<TrimAllFile>();
            // TrimAllFile is kept as a prefab in FileController.
            files.TrimAllFile = Player.Prefab(trim);

            GameObject blocking = Ui.Obj("bgBlocking", null);
            blocking.Add<UIWidget>();
            // The blocking object is passed on to every media group as bgBlocking.
            Player.Prefab(blocking);
            files.template = new GameObject[Types.Length];
            // files.template[i] is the form for Types[i], e.g. template[4] is Math with its
            // keyboard.
            for (int i = 0; i < Types.Length; i++) files.template[i] = Template(i, shared.browser, capture, blocking);
        }

        /// <summary>A tab of the type menu: its label is child 0; a click selects it, a hover lights it.</summary>
        static GameObject MenuTab()
        {
            GameObject tab = Ui.Obj("Menu", null);
            tab.Add<BoxCollider>();
            MenuInteraction menu = tab.Add<MenuInteraction>();
            menu.activeColor = AddSubjectScene.HighlightColor;
            menu.inActiveColor = Color.black;
            Ui.Label(tab.transform, "Label");
            UIEventTrigger trigger = tab.Add<UIEventTrigger>();
            // NGUI runs onClick delegates in list order, so SelectMenu runs before OnClickBtn.
            trigger.onClick.Add(new EventDelegate(menu, "SelectMenu"));
            trigger.onClick.Add(new EventDelegate(menu, "OnClickBtn"));
            trigger.onHoverOver.Add(new EventDelegate(menu, "OnOverBtn"));
            trigger.onHoverOut.Add(new EventDelegate(menu, "OnOverOutBtn"));
            return Player.Prefab(tab);
        }

        /// <summary>A question number: cyan while selected, then green when complete and red when not.</summary>
        static GameObject NumberButton()
        {
            GameObject number = Ui.Obj("Number", null);
            UI2DSprite sprite = number.Add<UI2DSprite>();
            // A 40 by 40 sprite whose colour the QuestionInteraction sets.
            sprite.width = sprite.height = 40;
            number.Add<BoxCollider>();
            QuestionInteraction question = number.Add<QuestionInteraction>();
            question.factive = Color.cyan;
            question.finactive = Color.green;
            question.fincomplete = Color.red;
            // The click names SelectQuestion on QuestionInteraction.
            number.Add<UIButton>().onClick.Add(new EventDelegate(question, "SelectQuestion"));
            Ui.Label(number.transform, "Label");
            return Player.Prefab(number);
        }

        /// <summary>The capture tool, which FileManage puts up in place of the UI.</summary>
        static GameObject CaptureTool()
        {
            GameObject tool = Ui.Obj("CaptureTool", null);
            CameratoolHandler handler = tool.Add<CameratoolHandler>();
            // Capture saves a PNG under persistentDataPath/temp with the tick count in its name,
            // loads it into MainFileMedia's FileManage and then calls Close, which stops the
            // webcam, shows UIRoot and destroys the tool's root.
            Ui.Button(tool.transform, "Capture", "CCC_CAPTURE", handler, "Capture");
            Ui.Button(tool.transform, "Close", "CCC_CLOSE", handler, "Close");
            return Player.Prefab(tool);
        }

        /// <summary>The form of one question type: question with its media, description, score, status and the type's answers.</summary>
        static GameObject Template(int type, FileBrowser browser, GameObject capture, GameObject blocking)
        {
            GameObject t = Ui.Obj(Types[type], null);
            t.Add<UIScrollView>();
            QuizTypeControl quiz = t.Add<QuizTypeControl>();
            // questionStyle is MultiStyle for every type; only answerStyle varies.
            quiz.questionStyle = Style.MultiStyle;
            quiz.questionGroup = Ui.Obj("questionGroup", t.transform).transform;
            UIInput question = Ui.Input(quiz.questionGroup, "Question");
            question.gameObject.Add<UISprite>();
            question.label.gameObject.Add<SetHeightTextBox>();
            Media(quiz.questionGroup, browser, capture, blocking);
            quiz.description = Ui.Input(t.transform, "Description").gameObject;
            quiz.score = Ui.Input(t.transform, "Score").gameObject;
            quiz.status = Ui.Toggle(t.transform, "Status", "CCC_STATUS");
            Transform answers = quiz.answerGroup = Ui.Obj("answerGroup", t.transform).transform;
            // E.g. type 1 Digit gives Slot, 2 True or False gives RadioButton, 3 to 6 give
            // TextOnly and 7 Matching gives SetQuestion.
            quiz.answerStyle = new[] { Style.MultiStyle, Style.Slot, Style.RadioButton, Style.TextOnly, Style.TextOnly, Style.TextOnly, Style.TextOnly, Style.SetQuestion }[type];
            if (type == 0)
                for (int i = 1; i <= 4; i++)
                {
                    // Multiple Choices: rows Answer 1 to Answer 4, each a text input with its own
                    // media group.
                    Transform row = Ui.Obj("Answer " + i, answers).transform;
                    Ui.Input(row, "Text");
                    Media(row, browser, capture, blocking);
                }
            else if (type == 1)
                for (int i = 1; i <= 10; i++) Ui.Input(answers, "Slot " + i);
            else if (type == 2)
            {
                Transform holder = Ui.Label(answers, "Answer").transform;
                foreach (string name in new[] { "True", "False" })
                {
                    // ToUpper gives the vocab keys CCC_TRUE and CCC_FALSE; both toggles get the
                    // same third argument, 3.
                    UIToggle toggle = Ui.Toggle(holder, name, "CCC_" + name.ToUpper(), 3);
                    // Each toggle's change calls SetTrueFalse on its own SetTrueOrFalse.
                    toggle.onChange.Add(new EventDelegate(toggle.gameObject.Add<SetTrueOrFalse>(), "SetTrueFalse"));
                }
            }
            else if (type == 7)
            {
                // The prefab copy is built with no parent, so it has the Delete button; the first
                // sub-question, under answers, has none, and currentSeperator starts at its child
                // 7.
                quiz.SubQuestion = Player.Prefab(SubQuestion(null, "Question"));
                quiz.currentSeperator = SubQuestion(answers, "Question 1").transform.GetChild(7).gameObject;
                GameObject more = Ui.Button(t.transform, "Add", "CCC_ADD");
                // Add passes itself to CreateMoreSubQuestion.
                more.Add<UIButton>().onClick.Add(new EventDelegate(quiz, "CreateMoreSubQuestion", more));
            }
            else
            {
                // Short Answer, Math, Essay and Blank (3 to 6) get a single Answer input; only
                // Math adds the keyboard, given the question and the answer.
                UIInput answer = Ui.Input(answers, "Answer");
                if (type == 4) MathKeys(t.transform, question, answer);
            }
            return Player.Prefab(t);
        }

        /// <summary>The math keyboard, each key named by what it adds; a click on an input points the keyboard at it.</summary>
        static void MathKeys(Transform template, params UIInput[] inputs)
        {
            GameObject board = Ui.Obj("Keyboard", template);
            MathKeyboard keyboard = board.Add<MathKeyboard>();
            // inputs[1] is the answer in the one call, so that is where the keys write first.
            keyboard.numberTextMesh = inputs[1];
            // 18 keys split from the string: ten digits, five operators, >=, <= and delete; each
            // key passes itself to UpdateValue.
            foreach (string k in "0 1 2 3 4 5 6 7 8 9 + - x / = >= <= delete".Split(' '))
            {
                GameObject key = Ui.Button(board.transform, k, null);
                key.Add<UIButton>().onClick.Add(new EventDelegate(keyboard, "UpdateValue", key));
            }
            foreach (UIInput input in inputs)
                input.gameObject.Add<UIButton>().onClick.Add(new EventDelegate(input.gameObject.Add<SetToNewFocus>(), "SetNew", board, input.gameObject));
        }

        /// <summary>
        /// A Matching sub-question: 0 anchor, 1 question, 2-5 answers, 6 description, 7 separator,
        /// score, and in the prefab a delete button. The template's first question has none: the
        /// code keeps child 0 (ResetSubQuestion, DeleteSubQuestion's row above).
        /// </summary>
        static GameObject SubQuestion(Transform parent, string name)
        {
            Transform row = Ui.Obj(name, parent).transform;
            Ui.Obj("Anchor", row).Add<UIWidget>();
            Ui.Input(row, "Question Textbox");
            for (int i = 1; i <= 4; i++) Ui.Input(row, "Answer" + i);
            Ui.Input(row, "Description");
            Ui.Obj("Separator", row).Add<UIWidget>();
            Ui.Input(row, "Score");
            if (parent == null)
                Ui.Button(row, "Delete", "CCC_DELETE", () => UIButton.current.GetComponentInParent<QuizTypeControl>().DeleteSubQuestion(UIButton.current.gameObject));
            return row.gameObject;
        }

        /// <summary>
        /// A media group (FileManage): child 0 the picture (Image), child 1 the sound (Sound), each
        /// with its Default face and its Manage box of buttons; the sound's Control plays it.
        /// </summary>
        static void Media(Transform parent, FileBrowser browser, GameObject capture, GameObject blocking)
        {
            GameObject g = Ui.Obj("Media", parent);
            // The group's AudioSource is separate from the recorder's, which is added on the Sound
            // object below.
            g.Add<AudioSource>();
            FileManage media = g.Add<FileManage>();
            media.MainCameraCaptureTool = capture;
            media.bgBlocking = blocking;
            media.defaultImage = Ui.BlankSprite("image");
            media.defaultVideo = Ui.BlankSprite("video");

            // Image is created before Sound to keep child 0 and child 1 in that order.
            Transform image = (media.groupFileManageImage = Ui.Obj("Image", g.transform)).transform;
            image.gameObject.Add<ImageLoader>().filemanage = media;
            Transform manage = Box(image, media);
            Icon(manage, "Select", media, "TapOpenImage", browser);
            // btnPhoto and btnRec are kept on FileManage beside the other fields set here.
            media.btnPhoto = Icon(manage, "New", media, "CallCameraCapture");
            Icon(manage, "Delete", media, "DeleteImage");

            GameObject sound = media.groupFileManageSound = Ui.Obj("Sound", g.transform);
            sound.Add<SoundLoader>().filemanage = media;
            SoundRecorder recorder = sound.Add<SoundRecorder>();
            recorder.recorder = sound.Add<AudioSource>();
            recorder.fileManage = g;
            // The stop sprite is 32 by 32, like the record sprite.
            recorder.stopRecord = Ui.BlankSprite("stop", 32, 32);
            manage = Box(sound.transform, media);
            Icon(manage, "Select", media, "TapOpenSound", browser);
            media.btnRec = recorder.btnRecord = Icon(manage, "Rec", recorder, "Record");
            // Sets the picture on the UI2DSprite that Icon added to the Rec button.
            recorder.btnRecord.GetComponent<UI2DSprite>().sprite2D = Ui.BlankSprite("record", 32, 32);
            Icon(manage, "Delete", media, "DeleteAudio");
            Transform control = (media.groupSoundControl = Ui.Obj("Control", sound.transform, false)).transform;
            // Play, stop and edit name FileManage methods on the Control group.
            Icon(control, "playSound", media, "PlayAudioAfterLoad");
            Icon(control, "stopSound", media, "StopAudioAfterLoad");
            Icon(control, "editSound", media, "EditAudio");
        }

        /// <summary>The Default face (a click opens the box) and the closed Manage box of a picture or sound.</summary>
        static Transform Box(Transform owner, FileManage media)
        {
            GameObject face = Ui.Picture(owner, "Default").gameObject;
            GameObject manage = Ui.Obj("Manage", owner, false);
            // Each Manage box carries the browseBox tag, and the face's click passes that box to
            // TriggerFileManager.
            manage.tag = "browseBox";
            face.Add<BoxCollider>();
            face.Add<UIButton>().onClick.Add(new EventDelegate(media, "TriggerFileManager", manage));
            return manage.transform;
        }

        /// <summary>
        /// An image button: Ui.Button with no vocab, calling method on target with args, plus a
        /// UI2DSprite for its picture.
        /// </summary>
        static GameObject Icon(Transform parent, string name, MonoBehaviour target, string method, params object[] args)
        {
            GameObject icon = Ui.Button(parent, name, null, target, method, args);
            icon.Add<UI2DSprite>();
            return icon;
        }
    }
}
