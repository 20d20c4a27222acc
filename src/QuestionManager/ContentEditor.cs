/*
 * Moves one quiz question between the shared FileController.tempcontent store and a quiz editing
 * panel built from NGUI widgets. DisplayContent fills the panel from the row chosen by
 * FileController.currentMenu and currentNo. SetContentData copies the panel back into that row and
 * marks it complete or incomplete, and SetContentEmptyData blanks a row. Each public entry looks
 * up the QuizTypeControl child again, and the answer style it reports decides which answer widgets
 * are read or written. SetContentData copies only as many answers as the numChoice that DisplayCou
 * or ForSetQuestion stored, and it indexes answer rows that DisplayCou pads in, so a row should be
 * displayed before it is saved. The static haveToReset flag is shared by every instance and is
 * consumed by the next display.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace QuestionManager
{
    /// <summary>
    /// Works on one question at a time. The stored row is looked up through the static
    /// FileController.currentMenu and currentNo, and the widgets through the first QuizTypeControl
    /// found under this object.
    /// </summary>
    public class ContentEditor : MonoBehaviour {
        public GameObject UIRoot;		// UI Root
        public GameObject MainCameraCaptureTool;
        public GameObject defaultObject;
        public Sprite defaultImage;              // default image

        /// <summary>
        /// Selects extra completion rules in SetContentData. A value of 1 needs exactly four filled
        /// multi-style answers, 2 needs the filled slot answers to form an unbroken run from the
        /// first with no spaces, and 7 always counts the answers as ready; other values add no
        /// rule.
        /// </summary>
        public int qfid;
        /// <summary>
        /// Receives SetQuestionNoColor with the current menu and question number after every save
        /// that gets past the first check, along with whether the row ended up complete.
        /// </summary>
        public FileController fControl;
        /// <summary>
        /// Hidden from the Inspector because DisplayCou, SetContentEmptyData and SetContentData
        /// each overwrite it with GetComponentInChildren before they use it.
        /// </summary>
        [HideInInspector]
        public QuizTypeControl quiz;
        /// <summary>
        /// Static, so one request covers every instance. When it is true, the next DisplayCou
        /// ignores the stored question image and sound paths, clears those media widgets instead,
        /// and sets the flag back to false.
        /// </summary>
        static public bool haveToReset = false;
        /// <summary>
        /// Reference to the current menu's ArrayList of QuestionRow objects; it is set only when
        /// the question number is in range.
        /// </summary>
        private ArrayList questionData;
        /// <summary>
        /// The current row's own answerList reference, not a copy, so the blank rows that
        /// DisplayCou appends become part of the stored question.
        /// </summary>
        private ArrayList answerData;
        private string questionText;
        private string scoreText;
        private string description;
        private bool statusValue;
        /// <summary>
        /// Holds each displayed choice text. It is sized to numChoice, so index i lines up with
        /// answer child i and answer row i.
        /// </summary>
        private string[] answerText;
        /// <summary>
        /// Label texts for the question and for the current answer. Each is empty when the text
        /// contains only spaces, and otherwise holds the text itself.
        /// </summary>
        private string tempQuest, tempAns;
        /// <summary>
        /// Number of answer slots handled by DisplayCou and ForSetQuestion. It is written back to
        /// the row so that SetContentData knows how many children to copy.
        /// </summary>
        private int numChoice;

        private void Start() {
        }
        // **************************************************
        // Display content data on UI
        // **************************************************
        public void DisplayContent() {

            // Runs as a coroutine because the set-question path has to wait whole frames between
            // rebuilding its sub-question children and filling them.
            StartCoroutine(DisplayCou());
        }
        /// <summary>
        /// Fills the panel from the current row in a fixed order: title fields, question text,
        /// question image and sound, and then the answer widgets. When currentNo is not below the
        /// list count, nothing changes and the panel keeps its previous contents.
        /// </summary>
        private IEnumerator DisplayCou()
        {
            quiz = GetComponentInChildren<QuizTypeControl>();
            string tempPicPath = string.Empty;
            string tempSoundPath = string.Empty;
            // The cast assumes that questionType[currentMenu] holds an ArrayList, and its count
            // bounds the valid question numbers. For example, with three questions, currentNo 0 to
            // 2 is displayed, while 3 or more leaves the panel untouched.
            int qCount = (FileController.tempcontent.questionType[FileController.currentMenu] as ArrayList).Count;

            if (FileController.currentNo < qCount)
            {
                // questionData keeps the list reference. The fields below are copied out of the
                // row as values, with the score converted to a string for its input box.
                questionData = FileController.tempcontent.questionType[FileController.currentMenu] as ArrayList;
                questionText = (questionData[FileController.currentNo] as QuestionRow).question;
                scoreText = (questionData[FileController.currentNo] as QuestionRow).score.ToString();
                description = (questionData[FileController.currentNo] as QuestionRow).description;
                statusValue = (questionData[FileController.currentNo] as QuestionRow).status;

                // A media path is used only when the FileRow exists and its filename is neither
                // null nor empty. Otherwise the empty path makes the branches further down clear
                // that widget.
                FileRow tempfr = (questionData[FileController.currentNo] as QuestionRow).imgfile;
                if (tempfr != null && tempfr.filename != null && tempfr.filename != string.Empty)
                {
                    tempPicPath = (questionData[FileController.currentNo] as QuestionRow).imgfile.filename;
                }
                else
                {
                    tempPicPath = string.Empty;
                }
                FileRow tempfrs = (questionData[FileController.currentNo] as QuestionRow).soundfile;
                if (tempfrs != null && tempfrs.filename != null && tempfrs.filename != string.Empty)
                {
                    tempSoundPath = (questionData[FileController.currentNo] as QuestionRow).soundfile.filename;
                }
                else
                {
                    tempSoundPath = string.Empty;
                }
                // A pending reset overrides the stored media. Both paths become empty, so the
                // branches below delete the image and audio from the widgets, and the flag is
                // cleared so that it affects only this display.
                if (haveToReset)
                {
                    tempPicPath = string.Empty;
                    tempSoundPath = string.Empty;
                    haveToReset = false;
                }

                // Only plain spaces are stripped for this test. A question of three spaces gives
                // an empty label, while " a " keeps its full text; the input value itself is
                // always set to the untouched question text.
                tempQuest = questionText.ToString().Replace(" ", string.Empty).Equals(string.Empty) ? string.Empty : questionText.ToString();

                // ==================================================================
                // Question Title
                // ==================================================================
                if (quiz.description)
                {
                    // Each title widget is optional, and the Unity object checks skip any widget
                    // this quiz type lacks. The score is shown as the stored number's string.
                    quiz.description.GetComponent<UIInput>().value = description;
                }
                if (quiz.score)
                {
                    quiz.score.GetComponent<UIInput>().value = scoreText;
                }
				if (quiz.status)
				{
					// The stored status goes into Set with a second argument of true.
					// SetContentData later reads it back through quiz.status.value.
					quiz.status.Set(statusValue, true);
				}

                if (quiz.SubQuestion)
                {
                    // For quizzes with sub-questions, child 1 and child 6 of every answer entry
                    // have both value and label emptied before anything else is filled. This
                    // relies on those two sibling positions holding UIInput components.
                    foreach (Transform t in quiz.answerGroup.transform) {
                        t.GetChild(1).GetComponent<UIInput>().value = string.Empty;
                        t.GetChild(1).GetComponent<UIInput>().label.text = string.Empty;
                        t.GetChild(6).GetComponent<UIInput>().value = string.Empty;
                        t.GetChild(6).GetComponent<UIInput>().label.text = string.Empty;
                    }
                }

                // ==================================================================
                // Question Text, Image
                // ==================================================================
                if (quiz.questionGroup.GetComponentInChildren<UIInput>() != null)
                {
                    // The question UIInput gets the raw text as its value, and its label uses the
                    // space-stripped form from tempQuest.
                    quiz.questionGroup.GetComponentInChildren<UIInput>().value = questionText.ToString();
                    quiz.questionGroup.GetComponentInChildren<UIInput>().label.text = tempQuest;
                }
                if (tempPicPath != string.Empty)
                {
                    // The filename is read again directly from the stored row. This branch runs
                    // only when tempPicPath is non-empty, so the name is the same one checked
                    // above.
                    quiz.questionGroup.GetComponentInChildren<ImageLoader>().SetPath(((FileController.tempcontent.questionType[FileController.currentMenu] as ArrayList)[FileController.currentNo] as QuestionRow).imgfile.filename.ToString());
                }
                else
                {
                    // Without a stored image, the FileManage helper deletes the shown image and is
                    // handed the ImageLoader's child named Manage. If no FileManage is found, the
                    // image widget is left untouched.
                    if (quiz.questionGroup.GetComponentInChildren<FileManage>() != null) {
                        quiz.questionGroup.GetComponentInChildren<FileManage>().DeleteImage();
                        quiz.questionGroup.GetComponentInChildren<FileManage>().TriggerFileManager(quiz.questionGroup.GetComponentInChildren<ImageLoader>().gameObject.transform.Find("Manage").gameObject);
                    }
                }

                // ==================================================================
                // Question Sound
                // ==================================================================
                if (tempSoundPath != string.Empty)
                {
                    // Reset SoundSample Texture
                    quiz.questionGroup.GetComponentInChildren<SoundLoader>().transform.GetChild(0).GetComponent<UI2DSprite>().enabled = false;
                    // The path is again read from the stored row. The UI2DSprite at child 0 of the
                    // SoundLoader stays hidden while a sound is set.
                    quiz.questionGroup.GetComponentInChildren<SoundLoader>().SetPath(((FileController.tempcontent.questionType[FileController.currentMenu] as ArrayList)[FileController.currentNo] as QuestionRow).soundfile.filename.ToString());
                }
                else
                {
                    // Showing the sprite, deleting the audio and handing over the Manage child all
                    // happen only when a FileManage exists, so without one the sprite keeps
                    // whatever state it had.
                    if (quiz.questionGroup.GetComponentInChildren<FileManage>() != null) {
                        // Enable SoundSample Texture !
                        quiz.questionGroup.GetComponentInChildren<SoundLoader>().transform.GetChild(0).GetComponent<UI2DSprite>().enabled = true;
                        quiz.questionGroup.GetComponentInChildren<FileManage>().DeleteAudio();
                        quiz.questionGroup.GetComponentInChildren<FileManage>().TriggerFileManager(quiz.questionGroup.GetComponentInChildren<SoundLoader>().gameObject.transform.Find("Manage").gameObject);
                    }
                }

                // ==================================================================
                // Question Answer
                // ==================================================================
                answerData = ((FileController.tempcontent.questionType[FileController.currentMenu] as ArrayList)[FileController.currentNo] as QuestionRow).answerList;
                // Most styles use one slot per existing answer child. For example, four answer
                // objects give numChoice 4 even if the row stores only two answers, and the
                // padding below then fills the gap.
                numChoice = quiz.answerGroup.childCount;
                // Set an Answer object for ForSetQuestion
                if (quiz.answerStyle == QuizTypeControl.DataType.SetQuestion) {
                    // Set-question panels are rebuilt to fit the data. The children are reset, and
                    // then AddSubQuestion is called Count - 1 times; for example, three stored
                    // answers give two calls.
                    quiz.ResetSubQuestion();
                    // The frame waits put the reset, the additions and the GetChild lookups that
                    // follow into separate frames.
                    yield return new WaitForEndOfFrame();
                    for (int i = 0; i < answerData.Count - 1; i++) {
                        quiz.AddSubQuestion();
                    }
                    yield return new WaitForEndOfFrame();
                    // With these bounds, Clamp only raises zero to one: a Count of 0 gives 1, and
                    // a Count of 3 gives 3. An empty answer list therefore still yields one slot,
                    // and the padding below adds the blank row that slot needs.
                    numChoice = Mathf.Clamp(answerData.Count, 1, answerData.Count + 1);
                }
                ((FileController.tempcontent.questionType[FileController.currentMenu] as ArrayList)[FileController.currentNo] as QuestionRow).numChoice = numChoice;
                // One slot per choice. A choice with no stored answer gets a blank one, so answerData
                // has at least numChoice entries for the loop below and for SetContentData.
                while (answerData.Count < numChoice)
                    answerData.Add(new AnswerRow { choice = string.Empty, imgfile = new FileRow(), soundfile = new FileRow() });
                // Sized after padding, so answerText, answerData and the answer children are all
                // read over the same index range, 0 to numChoice - 1.
                answerText = new string[numChoice];

                // Clears the answer widgets before they are filled, so any slot without a stored
                // choice ends up empty. Set-question children were already rebuilt above, so they
                // need no clearing here.
                switch (quiz.answerStyle)
                {
                    case QuizTypeControl.DataType.TextOnly:
                    case QuizTypeControl.DataType.MultiStyle:
                    case QuizTypeControl.DataType.Slot:
                        // Every child's first UIInput has its value and label emptied, and
                        // children without one are skipped.
                        for (int i = 0; i < quiz.answerGroup.childCount; i++)
                        {
                            if (quiz.answerGroup.GetChild(i).GetComponentInChildren<UIInput>() != null)
                            {
                                quiz.answerGroup.GetChild(i).GetComponentInChildren<UIInput>().value = string.Empty;
                                quiz.answerGroup.GetChild(i).GetComponentInChildren<UIInput>().label.text = string.Empty;
                            }
                        }
                        break;
                    case QuizTypeControl.DataType.RadioButton:
                        quiz.answerGroup.GetChild(0).Find("True").GetComponent<UIToggle>().value = false;
                        quiz.answerGroup.GetChild(0).Find("False").GetComponent<UIToggle>().value = false;
                        break;
                    case QuizTypeControl.DataType.SetQuestion:
                        break;
                }

                // Fills slot i from answer row i. Both media paths are reset on every pass, so one
                // answer's files never carry over into the next.
                for (int i = 0; i < numChoice; i++) {
                    tempPicPath = string.Empty;
                    tempSoundPath = string.Empty;
                    answerText[i] = (answerData[i] as AnswerRow).choice;
                    // This applies the same space-only rule as tempQuest, so a choice made only of
                    // spaces shows an empty label.
                    tempAns = answerText[i].ToString().Replace(" ", string.Empty).Equals(string.Empty) ? string.Empty : answerText[i].ToString();

                    switch (quiz.answerStyle)
                    {
                        // Every choice is written into child 0, so with several choices the last
                        // one stays. For example, numChoice 3 leaves answerText[2] in the box.
                        case QuizTypeControl.DataType.TextOnly:
                            if (quiz.answerGroup.GetChild(0) != null)
                            {
                                quiz.answerGroup.GetChild(0).GetComponentInChildren<UIInput>().value = answerText[i].ToString();
                                quiz.answerGroup.GetChild(0).GetComponentInChildren<UIInput>().label.text = tempAns;
                            }
                            break;
                        case QuizTypeControl.DataType.MultiStyle:
                            // Each answer child gets its own text, image and sound, using the same
                            // present-or-clear logic as the question media.
                            if (quiz.answerGroup.GetChild(i) != null)
                            {
                                quiz.answerGroup.GetChild(i).GetComponentInChildren<UIInput>().value = answerText[i].ToString();
                                quiz.answerGroup.GetChild(i).GetComponentInChildren<UIInput>().label.text = tempAns;

                                // An answer's image and sound count only when the FileRow exists
                                // and its filename is non-empty.
                                FileRow tempfri = (answerData[i] as AnswerRow).imgfile;
                                if (tempfri != null && tempfri.filename != null && tempfri.filename != string.Empty)
                                {
                                    tempPicPath = (answerData[i] as AnswerRow).imgfile.filename;
                                }
                                else
                                {
                                    tempPicPath = string.Empty;
                                }
                                FileRow tempfrsi = (answerData[i] as AnswerRow).soundfile;
                                if (tempfrsi != null && tempfrsi.filename != null && tempfrsi.filename != string.Empty)
                                {
                                    tempSoundPath = (answerData[i] as AnswerRow).soundfile.filename;
                                }
                                else
                                {
                                    tempSoundPath = string.Empty;
                                }
                                if (haveToReset)
                                {
                                    tempPicPath = string.Empty;
                                    tempSoundPath = string.Empty;
                                    haveToReset = false;
                                }
                                if (tempPicPath != string.Empty)
                                {
                                    // The path is read again from answerList[i] of the stored row,
                                    // which is the same list object as answerData.
                                    quiz.answerGroup.GetChild(i).GetComponentInChildren<ImageLoader>().SetPath((((FileController.tempcontent.questionType[FileController.currentMenu] as ArrayList)[FileController.currentNo] as QuestionRow).answerList[i] as AnswerRow).imgfile.filename.ToString());
                                }
                                else
                                {
                                    // As with the question image, the delete and the Manage
                                    // hand-over happen only when this child has a FileManage.
                                    if (quiz.answerGroup.GetChild(i).GetComponentInChildren<FileManage>() != null) {
                                        quiz.answerGroup.GetChild(i).GetComponentInChildren<FileManage>().DeleteImage();
                                        quiz.answerGroup.GetChild(i).GetComponentInChildren<FileManage>().TriggerFileManager(quiz.answerGroup.GetChild(i).GetComponentInChildren<ImageLoader>().gameObject.transform.Find("Manage").gameObject);
                                    }
                                }
                                if (tempSoundPath != string.Empty)
                                {
                                    quiz.answerGroup.GetChild(i).GetComponentInChildren<SoundLoader>().transform.GetChild(0).GetComponent<UI2DSprite>().enabled = false;
                                    quiz.answerGroup.GetChild(i).GetComponentInChildren<SoundLoader>().SetPath((((FileController.tempcontent.questionType[FileController.currentMenu] as ArrayList)[FileController.currentNo] as QuestionRow).answerList[i] as AnswerRow).soundfile.filename.ToString());
                                }
                                else
                                {
                                    if (quiz.answerGroup.GetChild(i).GetComponentInChildren<FileManage>() != null) {
                                        // The sample sprite is shown again only together with the
                                        // audio delete, inside the FileManage check.
                                        quiz.answerGroup.GetChild(i).GetComponentInChildren<SoundLoader>().transform.GetChild(0).GetComponent<UI2DSprite>().enabled = true;
                                        quiz.answerGroup.GetChild(i).GetComponentInChildren<FileManage>().DeleteAudio();
                                        quiz.answerGroup.GetChild(i).GetComponentInChildren<FileManage>().TriggerFileManager(quiz.answerGroup.GetChild(i).GetComponentInChildren<SoundLoader>().gameObject.transform.Find("Manage").gameObject);
                                    }
                                }
                            }
                            break;
                        case QuizTypeControl.DataType.RadioButton:
                            // Both toggles are reset on every pass, and only the exact lowercase
                            // strings true and false switch one on. The last choice therefore
                            // decides: choices ["true", ""] end with neither toggle on, and any
                            // other text leaves both off.
                            quiz.answerGroup.GetChild(0).Find("True").GetComponent<UIToggle>().value = false;
                            quiz.answerGroup.GetChild(0).Find("False").GetComponent<UIToggle>().value = false;

                            if (answerText[i] == "true")
                            {
                                quiz.answerGroup.GetChild(0).Find("True").GetComponent<UIToggle>().value = true;
                            }
                            else if (answerText[i] == "false")
                            {
                                quiz.answerGroup.GetChild(0).Find("False").GetComponent<UIToggle>().value = true;
                            }
                            break;
                        case QuizTypeControl.DataType.Slot:
                            // Slot answers map one choice to one child by index, and only text is
                            // written.
                            if (quiz.answerGroup.GetChild(i) != null)
                            {
                                quiz.answerGroup.GetChild(i).GetComponentInChildren<UIInput>().value = answerText[i].ToString();
                                quiz.answerGroup.GetChild(i).GetComponentInChildren<UIInput>().label.text = tempAns.ToString();
                            }
                            break;
                        case QuizTypeControl.DataType.SetQuestion:
                            // Sub-question parts are located by child name. The question box label
                            // takes the raw choice, without the space-stripped rule used
                            // elsewhere.
                            quiz.answerGroup.GetChild(i).Find("Question Textbox").GetComponent<UIInput>().value = answerText[i].ToString();
                            quiz.answerGroup.GetChild(i).Find("Question Textbox").GetComponent<UIInput>().label.text = answerText[i].ToString();

                            // The score is shown as the stored number's string. Answer1 to Answer4
                            // and Description use the first UIInput under the child of that name.
                            quiz.answerGroup.GetChild(i).Find("Score").GetComponent<UIInput>().value = (answerData[i] as AnswerRow).score.ToString();
                            quiz.answerGroup.GetChild(i).Find("Answer1").GetComponentInChildren<UIInput>().value = (answerData[i] as AnswerRow).answer1;
                            quiz.answerGroup.GetChild(i).Find("Answer2").GetComponentInChildren<UIInput>().value = (answerData[i] as AnswerRow).answer2;
                            quiz.answerGroup.GetChild(i).Find("Answer3").GetComponentInChildren<UIInput>().value = (answerData[i] as AnswerRow).answer3;
                            quiz.answerGroup.GetChild(i).Find("Answer4").GetComponentInChildren<UIInput>().value = (answerData[i] as AnswerRow).answer4;
                            quiz.answerGroup.GetChild(i).Find("Description").GetComponentInChildren<UIInput>().value = (answerData[i] as AnswerRow).description;
                            break;
                    }
                }
            }
        }
        /// <summary>
        /// Coroutine that waits for the end of one frame, logs the choice and the resulting box
        /// value, and then fills the set-question fields of child i the same way as the SetQuestion
        /// case of DisplayCou. It reads answerText and answerData, so DisplayCou must have filled
        /// them first.
        /// </summary>
        private IEnumerator TestCreate(int i) {
            yield return new WaitForEndOfFrame();
            print("answerText[i].ToString() = " + answerText[i].ToString());
            quiz.answerGroup.GetChild(i).Find("Question Textbox").GetComponent<UIInput>().value = answerText[i].ToString();
            print("Question Textbox = " + quiz.answerGroup.GetChild(i).Find("Question Textbox").GetComponent<UIInput>().value);
            quiz.answerGroup.GetChild(i).Find("Question Textbox").GetComponent<UIInput>().label.text = answerText[i].ToString();

            quiz.answerGroup.GetChild(i).Find("Score").GetComponent<UIInput>().value = (answerData[i] as AnswerRow).score.ToString();
            quiz.answerGroup.GetChild(i).Find("Answer1").GetComponentInChildren<UIInput>().value = (answerData[i] as AnswerRow).answer1;
            quiz.answerGroup.GetChild(i).Find("Answer2").GetComponentInChildren<UIInput>().value = (answerData[i] as AnswerRow).answer2;
            quiz.answerGroup.GetChild(i).Find("Answer3").GetComponentInChildren<UIInput>().value = (answerData[i] as AnswerRow).answer3;
            quiz.answerGroup.GetChild(i).Find("Answer4").GetComponentInChildren<UIInput>().value = (answerData[i] as AnswerRow).answer4;
            quiz.answerGroup.GetChild(i).Find("Description").GetComponentInChildren<UIInput>().value = (answerData[i] as AnswerRow).description;
        }

        // **************************************************
        // Set empty data of current content
        // This is used when "DELETE"
        // **************************************************
        public void SetContentEmptyData(int currentMenu, int currentNo) {
            // Blanks the row for the given menu and number: the question text is emptied and
            // numChoice is set to 0. The answer list that is cleared and refilled, one fresh row
            // per answer child, is the one at FileController.currentMenu and currentNo. With
            // numChoice 0, SetContentData copies no answers for that row until a new count is
            // stored.
            quiz = GetComponentInChildren<QuizTypeControl>();
            ((FileController.tempcontent.questionType[currentMenu] as ArrayList)[currentNo] as QuestionRow).question = string.Empty;
            ((FileController.tempcontent.questionType[currentMenu] as ArrayList)[currentNo] as QuestionRow).numChoice = 0;
            (((FileController.tempcontent.questionType[FileController.currentMenu] as ArrayList)[FileController.currentNo]) as QuestionRow).answerList.Clear();

            for (int i = 0; i < quiz.answerGroup.childCount; i++)
            {
                // Each answer child's first UIInput is emptied before it is read, so the choice
                // copied into the new row is empty for text, multi-style and slot answers.
                quiz.answerGroup.GetChild(i).GetComponentInChildren<UIInput>().value = string.Empty;
                AnswerRow row = new AnswerRow();
                row.id = 0;
                row.qid = 0;

                switch (quiz.answerStyle)
                {
                    case QuizTypeControl.DataType.TextOnly:
                        // The text-only case reads the first UIInput anywhere under answerGroup,
                        // which belongs to child 0, rather than the UIInput of child i.
                        row.choice = quiz.answerGroup.GetComponentInChildren<UIInput>().value;
                        break;
                    case QuizTypeControl.DataType.MultiStyle:
                        row.choice = quiz.answerGroup.GetChild(i).GetComponentInChildren<UIInput>().value;
                        break;
                    case QuizTypeControl.DataType.RadioButton:
                        // For radio buttons, every UIToggle under this editor's object is switched
                        // off, not only the answer toggles, and choice is left unset.
                        foreach (UIToggle item in GetComponentsInChildren<UIToggle>())
                            item.value = false;
                        break;
                    case QuizTypeControl.DataType.Slot:
                        row.choice = quiz.answerGroup.GetChild(i).GetComponentInChildren<UIInput>().value;
                        break;
                }

                row.imgid = 0;
                row.soundid = 0;
                // Blank rows made here get revision -1, while ForSetQuestion gives its blank rows
                // revision 0.
                row.revision = -1;
                row.imgfile = new FileRow();
                row.soundfile = new FileRow();
                (((FileController.tempcontent.questionType[FileController.currentMenu] as ArrayList)[FileController.currentNo]) as QuestionRow).answerList.Add(row);
            }
        }

        /// <summary>
        /// Rebuilds the current row's answer list as numChoice blank rows, one per set-question
        /// child, and stores that count on the row. For example, three children give numChoice 3
        /// and rows at indexes 0 to 2. SetContentData calls it just before its answer loop, which
        /// then overwrites each blank row from the widgets.
        /// </summary>
        private void ForSetQuestion()
        {
            numChoice = quiz.answerGroup.childCount;
            (((FileController.tempcontent.questionType[FileController.currentMenu] as ArrayList)[FileController.currentNo]) as QuestionRow).numChoice = numChoice;
            (((FileController.tempcontent.questionType[FileController.currentMenu] as ArrayList)[FileController.currentNo]) as QuestionRow).answerList.Clear();
            // Runs from 1 to numChoice inclusive, which is exactly numChoice passes; i is not used
            // as an index.
            for (int i = 1; i <= numChoice; i++) {
                AnswerRow row = new AnswerRow();
                row.id = 0;
                row.qid = 0;
                row.choice = string.Empty;
                row.imgid = 0;
                row.soundid = 0;
                row.revision = 0;

                row.imgfile = new FileRow();
                row.soundfile = new FileRow();
                (((FileController.tempcontent.questionType[FileController.currentMenu] as ArrayList)[FileController.currentNo]) as QuestionRow).answerList.Add(row);
            }

        }

        // **************************************************
        // Set change of current content
        // **************************************************
        public void SetContentData() {
            // readyToSave tracks the question side, meaning text, an image or a sound is present,
            // and readyToSaveAns tracks the answer side. Both must end true for the row to be
            // marked complete.
            bool readyToSave = false;
            bool readyToSaveAns = false;
            // Counts multi-style answers that have text, an image or a sound; only the qfid 1 rule
            // reads it.
            int contToShowCount = 0;

            quiz = GetComponentInChildren<QuizTypeControl>();
            // Nothing is saved, and isComplete keeps its old value, unless the question box has
            // text or the quiz holds at least one ImageLoader anywhere below it, answer loaders
            // included.
            if ((quiz.questionGroup.GetComponentInChildren<UIInput>() != null && quiz.questionGroup.GetComponentInChildren<UIInput>().value != string.Empty) || quiz.GetComponentInChildren<ImageLoader>() != null)
            {
                QuestionRow qRow = ((FileController.tempcontent.questionType[FileController.currentMenu] as ArrayList)[FileController.currentNo] as QuestionRow);
                // Both loaders are the first ones found anywhere under the quiz control, not only
                // under questionGroup.
                ImageLoader imgLoader = quiz.GetComponentInChildren<ImageLoader>();
                SoundLoader sndLoader = quiz.GetComponentInChildren<SoundLoader>();
                qRow.question = quiz.questionGroup.GetComponentInChildren<UIInput>().value; // set text
                // Question text alone is enough to make the question side ready; an image or sound
                // further down can also make it ready.
                if (quiz.questionGroup.GetComponentInChildren<UIInput>().value != string.Empty)
                {
                    readyToSave = true;
                }
                // An empty score box stores 0. Otherwise int.Parse is used, which throws a
                // FormatException for text that is not a whole number, such as "5a".
                qRow.score = string.IsNullOrEmpty(quiz.score.GetComponent<UIInput>().value) ? 0 : int.Parse(quiz.score.GetComponent<UIInput>().value);
                qRow.description = quiz.description.GetComponent<UIInput>().value;
                qRow.status = quiz.status.value;

                // **************************************************
                // Imgfile of question(from ImageLoader - AttachArea)
                // **************************************************
                if (qRow.imgfile != null)
                {
                    // The image is recorded only when the row already has an imgfile object. An
                    // empty loader path stores a null name and type, and any recorded image on its
                    // own makes the question side ready.
                    if (imgLoader != null && !imgLoader.path.Equals(string.Empty))
                    {
                        qRow.imgfile.filename = imgLoader.path;
                        qRow.imgfile.fileType = "image";
                        readyToSave = true;
                    }
                    else
                    {
                        qRow.imgfile.filename = null;
                        qRow.imgfile.fileType = null;
                    }
                }

                // **************************************************************
                // Soundfile of question (from ImageLoader - AttachArea and Sprite)
                // **************************************************************
                if (sndLoader != null && !sndLoader.path.Equals(string.Empty))
                {
                    // Sound follows the image rule: a non-empty loader path stores the name with
                    // type sound and makes the question side ready, while an empty path stores
                    // nulls.
                    qRow.soundfile.filename = sndLoader.path;
                    qRow.soundfile.fileType = "sound";
                    readyToSave = true;
                }
                else
                {
                    qRow.soundfile.filename = null;
                    qRow.soundfile.fileType = null;
                }

                if (quiz.answerStyle == QuizTypeControl.DataType.SetQuestion)
                {
                    // For set questions the answer list is rebuilt blank first and readyToSaveAns
                    // starts true, so the loop below can only turn it false.
                    ForSetQuestion();
                    readyToSaveAns = true;
                }

                // **********************************************
                // Answer(from ImageLoader - AttachArea and Sprite)
                // **********************************************
                for (int i = 0; i < quiz.answerGroup.childCount; i++)
                {
                    // A child is copied if it has a UIInput or an ImageLoader, if it is a
                    // radio-button child whose own UILabel has text, or always for set questions.
                    if (quiz.answerGroup.GetChild(i).GetComponentInChildren<UIInput>() != null ||
                            quiz.answerGroup.GetChild(i).GetComponentInChildren<ImageLoader>() != null ||
                            (quiz.answerGroup.GetChild(i).GetComponent<UILabel>() != null &&
                             quiz.answerGroup.GetChild(i).GetComponent<UILabel>().text != string.Empty &&
                             quiz.answerStyle == QuizTypeControl.DataType.RadioButton) ||
                             quiz.answerStyle == QuizTypeControl.DataType.SetQuestion)
                    {
                        // The row's numChoice caps the copy, and answerList[i] must exist for
                        // every index below it. DisplayCou's padding and ForSetQuestion's rebuild
                        // both provide those rows.
                        if (i < (((FileController.tempcontent.questionType[FileController.currentMenu] as ArrayList)[FileController.currentNo] as QuestionRow).numChoice) && quiz.answerGroup.GetChild(i) != null)
                        {
                            switch (quiz.answerStyle)
                            {
                                case QuizTypeControl.DataType.TextOnly:
                                    (((FileController.tempcontent.questionType[FileController.currentMenu] as ArrayList)[FileController.currentNo] as QuestionRow).answerList[i] as AnswerRow).choice = quiz.answerGroup.GetChild(i).GetComponentInChildren<UIInput>().value;
                                    // For text and slot answers, one non-empty child is enough to
                                    // make the answer side ready.
                                    if (quiz.answerGroup.GetChild(i).GetComponentInChildren<UIInput>().value != string.Empty)
                                    {
                                        readyToSaveAns = true;
                                    }
                                    break;
                                case QuizTypeControl.DataType.MultiStyle:
                                    (((FileController.tempcontent.questionType[FileController.currentMenu] as ArrayList)[FileController.currentNo] as QuestionRow).answerList[i] as AnswerRow).choice = quiz.answerGroup.GetChild(i).GetComponentInChildren<UIInput>().value;
                                    (((FileController.tempcontent.questionType[FileController.currentMenu] as ArrayList)[FileController.currentNo] as QuestionRow).answerList[i] as AnswerRow).imgfile.filename = quiz.answerGroup.GetChild(i).GetComponentInChildren<ImageLoader>().path;
                                    (((FileController.tempcontent.questionType[FileController.currentMenu] as ArrayList)[FileController.currentNo] as QuestionRow).answerList[i] as AnswerRow).imgfile.fileType = "image";
                                    (((FileController.tempcontent.questionType[FileController.currentMenu] as ArrayList)[FileController.currentNo] as QuestionRow).answerList[i] as AnswerRow).soundfile.filename = quiz.answerGroup.GetChild(i).GetComponentInChildren<SoundLoader>().path;
                                    (((FileController.tempcontent.questionType[FileController.currentMenu] as ArrayList)[FileController.currentNo] as QuestionRow).answerList[i] as AnswerRow).soundfile.fileType = "sound";
                                    // Image and sound names are copied even when they are empty,
                                    // and fileType is always set to image and sound. The child
                                    // counts toward contToShowCount when its text, image path or
                                    // sound path is non-empty.
                                    if (quiz.answerGroup.GetChild(i).GetComponentInChildren<UIInput>().value != string.Empty ||
                                            quiz.answerGroup.GetChild(i).GetComponentInChildren<ImageLoader>().path != string.Empty ||
                                            quiz.answerGroup.GetChild(i).GetComponentInChildren<SoundLoader>().path != string.Empty)
                                    {
                                        readyToSaveAns = true;
                                        contToShowCount++;
                                    }
                                    break;
                                case QuizTypeControl.DataType.RadioButton:
                                    (((FileController.tempcontent.questionType[FileController.currentMenu] as ArrayList)[FileController.currentNo] as QuestionRow).answerList[i] as AnswerRow).choice = quiz.answerGroup.GetChild(i).GetComponent<UILabel>().text;
                                    // A radio-button choice is the text of the child's own
                                    // UILabel, and any non-empty label makes the answer side
                                    // ready.
                                    if (quiz.answerGroup.GetChild(i).GetComponent<UILabel>().text != string.Empty)
                                    {
                                        readyToSaveAns = true;
                                    }
                                    break;
                                case QuizTypeControl.DataType.Slot:
                                    (((FileController.tempcontent.questionType[FileController.currentMenu] as ArrayList)[FileController.currentNo] as QuestionRow).answerList[i] as AnswerRow).choice = quiz.answerGroup.GetChild(i).GetComponentInChildren<UIInput>().value;
                                    if (quiz.answerGroup.GetChild(i).GetComponentInChildren<UIInput>().value != string.Empty)
                                    {
                                        readyToSaveAns = true;
                                    }
                                    break;
                                // All six sub-question fields are copied, and the score follows
                                // the same rule as the question score: empty means 0, anything
                                // else goes through int.Parse.
                                case QuizTypeControl.DataType.SetQuestion:
                                    (((FileController.tempcontent.questionType[FileController.currentMenu] as ArrayList)[FileController.currentNo] as QuestionRow).answerList[i] as AnswerRow).choice =
                                        quiz.answerGroup.GetChild(i).Find("Question Textbox").GetComponent<UIInput>().value;
                                    (((FileController.tempcontent.questionType[FileController.currentMenu] as ArrayList)[FileController.currentNo] as QuestionRow).answerList[i] as AnswerRow).score =
                                        string.IsNullOrEmpty(quiz.answerGroup.GetChild(i).Find("Score").GetComponent<UIInput>().value) ? 0 : int.Parse(quiz.answerGroup.GetChild(i).Find("Score").GetComponent<UIInput>().value);
                                    (((FileController.tempcontent.questionType[FileController.currentMenu] as ArrayList)[FileController.currentNo] as QuestionRow).answerList[i] as AnswerRow).answer1 =
                                        quiz.answerGroup.GetChild(i).Find("Answer1").GetComponentInChildren<UIInput>().value;
                                    (((FileController.tempcontent.questionType[FileController.currentMenu] as ArrayList)[FileController.currentNo] as QuestionRow).answerList[i] as AnswerRow).answer2 =
                                        quiz.answerGroup.GetChild(i).Find("Answer2").GetComponentInChildren<UIInput>().value;
                                    (((FileController.tempcontent.questionType[FileController.currentMenu] as ArrayList)[FileController.currentNo] as QuestionRow).answerList[i] as AnswerRow).answer3 =
                                        quiz.answerGroup.GetChild(i).Find("Answer3").GetComponentInChildren<UIInput>().value;
                                    (((FileController.tempcontent.questionType[FileController.currentMenu] as ArrayList)[FileController.currentNo] as QuestionRow).answerList[i] as AnswerRow).answer4 =
                                        quiz.answerGroup.GetChild(i).Find("Answer4").GetComponentInChildren<UIInput>().value;
                                    (((FileController.tempcontent.questionType[FileController.currentMenu] as ArrayList)[FileController.currentNo] as QuestionRow).answerList[i] as AnswerRow).description =
                                        quiz.answerGroup.GetChild(i).Find("Description").GetComponentInChildren<UIInput>().value;
                                    // Question Textbox and Answer1 to Answer4 must all be
                                    // non-empty in every child, while Score and Description may
                                    // stay empty. One gap anywhere turns readyToSaveAns false, and
                                    // nothing in this loop sets it back.
                                    if (string.IsNullOrEmpty(quiz.answerGroup.GetChild(i).Find("Question Textbox").GetComponent<UIInput>().value) ||
                                            string.IsNullOrEmpty(quiz.answerGroup.GetChild(i).Find("Answer1").GetComponentInChildren<UIInput>().value) ||
                                            string.IsNullOrEmpty(quiz.answerGroup.GetChild(i).Find("Answer2").GetComponentInChildren<UIInput>().value) ||
                                            string.IsNullOrEmpty(quiz.answerGroup.GetChild(i).Find("Answer3").GetComponentInChildren<UIInput>().value) ||
                                            string.IsNullOrEmpty(quiz.answerGroup.GetChild(i).Find("Answer4").GetComponentInChildren<UIInput>().value))
                                    {
                                        readyToSaveAns = false;
                                    }
                                    break;
                            }
                        }
                    }
                }
                // qfid 1 requires exactly four answers with content, so three or five filled
                // children make the row incomplete. contToShowCount grows only in the multi-style
                // case, so under any other style this rule always fails.
                if (qfid == 1) {
                    if (contToShowCount == 4)
                    {
                        readyToSaveAns = true;
                    }
                    else {
                        readyToSaveAns = false;
                    }
                }

                if (qfid == 2) {
                    bool forSlot = true;
                    // Slot rule over the stored answerList, where a choice that is null, empty or
                    // contains a space counts as blank. Filled choices must all come before the
                    // first blank: ["a","b",""] ends true, ["a","","c"] ends false at "c", and a
                    // list of only blanks leaves the value from the loop above unchanged.
                    foreach (AnswerRow r in qRow.answerList) {
                        if (string.IsNullOrEmpty(r.choice) || r.choice.Contains(" ")) {
                            forSlot = false;
                        }
                        else {
                            // A filled choice after a blank fails the whole list at once, and the
                            // break stops any later choice from setting it true again.
                            if (!forSlot) {
                                readyToSaveAns = false;
                                break;
                            }
                            readyToSaveAns = true;
                        }
                    }
                }

                // qfid 7 accepts any answers, so completion then depends only on readyToSave.
                if (qfid == 7) {
                    readyToSaveAns = true;
                }

                // The outcome is stored on the row as isComplete and passed with the same flag to
                // fControl.SetQuestionNoColor for the current menu and number.
                if (readyToSave && readyToSaveAns)
                {
                    qRow.isComplete = true; //***** set isComplete to TRUE
                    fControl.SetQuestionNoColor(FileController.currentMenu, FileController.currentNo, true);
                }
                else
                {
                    qRow.isComplete = false; //***** set isComplete to FALSE
                    fControl.SetQuestionNoColor(FileController.currentMenu, FileController.currentNo, false);
                }
            }
        }
        /// <summary>
        /// Coroutine that waits 0.2 seconds, logs the question box of child i, and then copies that
        /// child's set-question fields into answerList[i] the same way as the SetQuestion case of
        /// SetContentData. It does not touch readyToSaveAns or isComplete.
        /// </summary>
        private IEnumerator TestSet(int i) {
            yield return new WaitForSeconds(0.2f);
            print("Question Textbox2 = " + quiz.answerGroup.GetChild(i).Find("Question Textbox").GetComponent<UIInput>().value);
            (((FileController.tempcontent.questionType[FileController.currentMenu] as ArrayList)[FileController.currentNo] as QuestionRow).answerList[i] as AnswerRow).choice =
                quiz.answerGroup.GetChild(i).Find("Question Textbox").GetComponent<UIInput>().value;
            (((FileController.tempcontent.questionType[FileController.currentMenu] as ArrayList)[FileController.currentNo] as QuestionRow).answerList[i] as AnswerRow).score =
                string.IsNullOrEmpty(quiz.answerGroup.GetChild(i).Find("Score").GetComponent<UIInput>().value) ? 0 : int.Parse(quiz.answerGroup.GetChild(i).Find("Score").GetComponent<UIInput>().value);
            (((FileController.tempcontent.questionType[FileController.currentMenu] as ArrayList)[FileController.currentNo] as QuestionRow).answerList[i] as AnswerRow).answer1 =
                quiz.answerGroup.GetChild(i).Find("Answer1").GetComponentInChildren<UIInput>().value;
            (((FileController.tempcontent.questionType[FileController.currentMenu] as ArrayList)[FileController.currentNo] as QuestionRow).answerList[i] as AnswerRow).answer2 =
                quiz.answerGroup.GetChild(i).Find("Answer2").GetComponentInChildren<UIInput>().value;
            (((FileController.tempcontent.questionType[FileController.currentMenu] as ArrayList)[FileController.currentNo] as QuestionRow).answerList[i] as AnswerRow).answer3 =
                quiz.answerGroup.GetChild(i).Find("Answer3").GetComponentInChildren<UIInput>().value;
            (((FileController.tempcontent.questionType[FileController.currentMenu] as ArrayList)[FileController.currentNo] as QuestionRow).answerList[i] as AnswerRow).answer4 =
                quiz.answerGroup.GetChild(i).Find("Answer4").GetComponentInChildren<UIInput>().value;
            (((FileController.tempcontent.questionType[FileController.currentMenu] as ArrayList)[FileController.currentNo] as QuestionRow).answerList[i] as AnswerRow).description =
                quiz.answerGroup.GetChild(i).Find("Description").GetComponentInChildren<UIInput>().value;

            if (quiz.answerGroup.GetChild(i).Find("Question Textbox").GetComponent<UIInput>().value != string.Empty &&
                quiz.answerGroup.GetChild(i).Find("Answer1").GetComponentInChildren<UIInput>().value != string.Empty &&
                quiz.answerGroup.GetChild(i).Find("Answer2").GetComponentInChildren<UIInput>().value != string.Empty &&
                quiz.answerGroup.GetChild(i).Find("Answer3").GetComponentInChildren<UIInput>().value != string.Empty &&
                quiz.answerGroup.GetChild(i).Find("Answer4").GetComponentInChildren<UIInput>().value != string.Empty)
            {
            }
        }
    }
}
