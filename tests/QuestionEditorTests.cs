/*
 * Drives scene 4, the question editor, on a content file built on a fresh data folder. It checks
 * the forms, the question number buttons and their colours, the rows saved in qa.db and the media
 * copied into the content folder. Open seeds contents.db and qa.db in Game.Fresh's prepare step
 * before any scene loads, and captures the program's output so NoErrors can scan it. Form and
 * Number build paths from a type (1 to 8) and a question number. Tab, Save and Pick wrap common
 * clicks, and Png, Wav and Mp3 make files to select. A few tests call QAController, TrimAllFile or
 * editor components directly.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using NAudio.Wave;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>Scene 4, the question editor, on a content file made as FileManage makes one.</summary>
    public class QuestionEditorTests
    {
        /// <summary>
        /// Root of the editor hierarchy that every path in this class starts from.
        /// </summary>
        const string E = "UI Root/Editor/";
        /// <summary>
        /// Form captions in type order, so type t's form is Types[t - 1]. The same order is the
        /// qfid saved, from 1 for Multiple Choices to 8 for Matching.
        /// </summary>
        static readonly string[] Types = { "Multiple Choices", "Digit", "True or False", "Short Answer", "Math", "Essay", "Blank", "Matching" };

        /// <summary>The form of a type (1-8) and a number of its row.</summary>
        static string Form(int type) { return E + "contentGroup/" + Types[type - 1] + "/"; }
        /// <summary>
        /// Number button n in the given type's question column.
        /// </summary>
        static string Number(int type, int n) { return E + "questScrollGroup/QuestionGroup " + type + "/" + n; }
        /// <summary>
        /// The button colour marks state: cyan for the selected question, green for complete, red
        /// for incomplete, as the asserts below expect.
        /// </summary>
        static Color Colour(int type, int n) { return Player.Find(Number(type, n)).GetComponent<UI2DSprite>().color; }
        static string Value(string path) { return Player.Find(path).GetComponent<UIInput>().value; }
        static string Db { get { return Game.Data + "/contents/1/qa.db"; } }
        /// <summary>
        /// Set by Open and read by NoErrors. Being static, it holds only the latest Open's output.
        /// </summary>
        static StringWriter output;

        /// <summary>What the program printed has no error (an exception in a callback).</summary>
        static void NoErrors() { Assert.DoesNotContain("error:", output.ToString()); }

        /// <summary>Content file 1 ("Quiz"), made as MenuFile.AddData does, then opened in the editor; seed fills its qa.db first.</summary>
        static void Open(string seed = null)
        {
            // Runs after the fresh data folder exists and before any scene loads, so the editor
            // finds file 1 when scene 4 starts.
            Game.Fresh(data =>
            {
                Directory.CreateDirectory(data + "/contents/1");
                File.Copy(Application.streamingAssetsPath + "/contents.db", data + "/contents/contents.db");
                File.Copy(Application.streamingAssetsPath + "/qa.db", data + "/contents/1/qa.db");
                // The file row is written through QAController.SaveContents on a temporary
                // SimpleSQLManager, closed before the scene opens the database.
                QAController.dbManager = new GameObject().AddComponent<SimpleSQL.SimpleSQLManager>();
                QAController.dbManager.workingName = "contents/contents.db";
                QAController.SaveContents("Quiz", 1, 1, "0");
                QAController.dbManager.Close();
                if (seed != null) Game.Sql(data + "/contents/1/qa.db", seed);
                // cfid is set to 1, the id of the file just made.
                PlayerPrefs.SetInt("cfid", 1);
            });
            Player.Output = output = new StringWriter();
            Game.Load(4);
        }

        /// <summary>
        /// Flattens query rows to text, with columns joined by commas and rows by "; ", so a whole
        /// result compares as one string; NULL shows as empty.
        /// </summary>
        static string Rows(string sql) { return string.Join("; ", Game.Sql(Db, sql).Select(r => string.Join(",", r))); }

        static void Tab(int type) { Game.Click(E + "menuGroup/Menu " + type); }
        /// <summary>
        /// Waits one second after the click so the save finishes before the database is read.
        /// </summary>
        static void Save() { Game.Click(E + "Save"); Player.Run(1); }
        /// <summary>
        /// Asserts that the button opened a file dialog, answers it with the file and gives the
        /// media time to load.
        /// </summary>
        static void Pick(string button, string file) { Game.Click(button); Assert.True(Player.DialogOpen); Player.AnswerDialog(file); Player.Run(0.3f); }

        /// <summary>
        /// Writes an all-zero RGBA PNG of four bytes per pixel, so only its dimensions matter to
        /// the tests.
        /// </summary>
        static string Png(int width, int height)
        {
            string path = Game.Data + "/pic" + width + "x" + height + ".png";
            using (FileStream f = File.Create(path))
                new StbImageWriteSharp.ImageWriter().WritePng(new byte[width * height * 4], width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, f);
            return path;
        }

        /// <summary>
        /// 8000 Hz, 16-bit mono is 16000 bytes a second, so 0.5 seconds writes 8000 zero bytes.
        /// </summary>
        static string Wav(float seconds)
        {
            string path = Game.Data + "/sound.wav";
            using (WaveFileWriter w = new WaveFileWriter(path, new WaveFormat(8000, 16, 1))) w.Write(new byte[(int)(16000 * seconds)], 0, (int)(16000 * seconds));
            return path;
        }

        static string Mp3()
        {
            // Walks up from the test binaries to the folder holding tests/data/tone.mp3.
            string dir = AppContext.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "tests/data/tone.mp3"))) dir = Path.GetDirectoryName(dir);
            return Path.Combine(dir, "tests/data/tone.mp3");
        }

        [Fact]
        public void StoredQuestionsLoadPerTypeWithTheirColours()
        {
            // Seeds two multiple-choice questions (qfid 1) and one matching question (qfid 8).
            // Question 1 has score 2, description halves and status 1. Question 2 has status 0 and
            // an empty first choice. The matching rows use the wider choice columns: answer1 to
            // answer4 and score.
            Open("INSERT INTO question VALUES (1, 1, 1, 'Half of 8?', 1, 0, 0, 0, 2, 'halves', 1), (2, 1, 1, 'Twice 3?', 2, 0, 0, 0, 1, '', 0), (3, 8, 1, 'Match', 1, 0, 0, 0, 0, '', 1);" +
                "INSERT INTO choice (qid, choice, imgid, soundid, revision) VALUES (1, '4', 0, 0, 0), (1, '2', 0, 0, 0), (1, '8', 0, 0, 0), (1, '6', 0, 0, 0), (2, '', 0, 0, 0), (2, '6', 0, 0, 0), (2, '5', 0, 0, 0), (2, '9', 0, 0, 0);" +
                "INSERT INTO choice VALUES (9, 3, 'cat', 0, 0, 0, 'a', 'b', 'c', 'd', 1, 'pet'), (10, 3, 'cow', 0, 0, 0, 'e', 'f', 'g', '', 2, '')");
            Assert.Equal("File: Quiz", Game.Text("UI Root/Breadcrumb/File"));
            Assert.Equal("Half of 8?", Value(Form(1) + "questionGroup/Question"));
            Assert.Equal(new[] { "2", "halves", "8" }, new[] { Value(Form(1) + "Score"), Value(Form(1) + "Description"), Value(Form(1) + "answerGroup/Answer 3/Text") });
            // On load question 1 is selected and question 2, with its empty choice, is incomplete.
            // Selecting question 2 shows question 1 green.
            Assert.Equal(Color.cyan, Colour(1, 1));
            Assert.Equal(Color.red, Colour(1, 2));
            Game.Click(Number(1, 2));
            Assert.Equal(Color.green, Colour(1, 1));
            Assert.Equal("Twice 3?", Value(Form(1) + "questionGroup/Question"));
            Assert.Equal("", Value(Form(1) + "answerGroup/Answer 1/Text"));
            // Status 0 in the stored row leaves the Status toggle off.
            Assert.False(Player.Find(Form(1) + "Status").GetComponent<UIToggle>().value);

            Tab(8);
            // Matching has one question, so there is no second number. Its two choice rows fill
            // form rows Question 1 and Question 2.
            Assert.Null(Player.Find(Number(8, 2)));
            Assert.Equal("cow", Value(Form(8) + "answerGroup/Question 2/Question Textbox"));
            Assert.Equal("d", Value(Form(8) + "answerGroup/Question 1/Answer4"));
            Assert.Equal("2", Value(Form(8) + "answerGroup/Question 2/Score"));
            // Only the open tab's form is in the hierarchy.
            Assert.Null(Player.Find(Form(1)));
            NoErrors();
        }

        [Fact]
        public void EditsStayAcrossNumbersAndTabsAndAnAddedQuestionIsSelected()
        {
            Open();
            Game.Type(Form(1) + "questionGroup/Question", "First");
            // btnAdd appends question 2, selects it and clears the form. Question 1 turns red
            // because it has text but no answers.
            Game.Click(E + "btnAdd");
            Assert.Equal("2", Game.Text(Number(1, 2) + "/Label"));
            Assert.Equal(Color.cyan, Colour(1, 2));
            Assert.Equal(Color.red, Colour(1, 1));
            Assert.Equal("", Value(Form(1) + "questionGroup/Question"));
            Game.Type(Form(1) + "questionGroup/Question", "Second");
            // Switching tabs and numbers keeps unsaved edits in memory, so question 2's text and
            // the Digit slot come back without a save.
            Tab(2);
            Game.Type(Form(2) + "answerGroup/Slot 1", "7");
            Tab(1);
            Assert.Equal("Second", Value(Form(1) + "questionGroup/Question"));
            Game.Click(Number(1, 1));
            Assert.Equal("First", Value(Form(1) + "questionGroup/Question"));
            Tab(2);
            Assert.Equal("7", Value(Form(2) + "answerGroup/Slot 1"));
            NoErrors();
        }

        [Fact]
        public void DeletingTheLastQuestionLeftLeavesABlankOne()
        {
            Open("INSERT INTO question VALUES (1, 4, 1, 'Spell cat', 1, 0, 0, 0, 1, '', 1); INSERT INTO choice (qid, choice) VALUES (1, 'cat')");
            Tab(4);
            Assert.Equal("cat", Value(Form(4) + "answerGroup/Answer"));
            Game.Click(E + "btnAdd");
            // Deleting the added blank question selects the one that is left.
            Game.Click(E + "Delete");
            Assert.Null(Player.Find(Number(4, 2)));
            Assert.Equal("Spell cat", Value(Form(4) + "questionGroup/Question"));
            // Deleting the last question leaves a blank question 1, not an empty column.
            Game.Click(E + "Delete");
            Assert.Equal("1", Game.Text(Number(4, 1) + "/Label"));
            Assert.Equal("", Value(Form(4) + "questionGroup/Question"));
            Assert.Equal("", Value(Form(4) + "answerGroup/Answer"));
            NoErrors();
        }

        [Fact]
        public void EveryTypeIsSavedWithItsAnswersAndShownAgain()
        {
            Open();
            for (int t = 1; t <= 8; t++)
            {
                // Each type's question is typed as Q plus its number, so saved rows can be matched
                // by qfid.
                Tab(t);
                Game.Type(Form(t) + "questionGroup/Question", "Q" + t);
            }
            Tab(1);
            for (int i = 1; i <= 4; i++) Game.Type(Form(1) + "answerGroup/Answer " + i + "/Text", "" + (char)('a' + i - 1));
            Game.Type(Form(1) + "Score", "3");
            Game.Type(Form(1) + "Description", "letters");
            // Clicking Status turns it off for question 1 only; every other question saves the
            // default status 1.
            Game.Click(Form(1) + "Status");
            Tab(2);
            Game.Type(Form(2) + "answerGroup/Slot 1", "4");
            Game.Type(Form(2) + "answerGroup/Slot 2", "2");
            Tab(3);
            Game.Click(Form(3) + "answerGroup/Answer/True");
            Game.Click(Form(3) + "answerGroup/Answer/False");
            // True and then False leaves the answer label "false", which is the value saved.
            Assert.Equal("false", Game.Text(Form(3) + "answerGroup/Answer"));
            Tab(4);
            Game.Type(Form(4) + "answerGroup/Answer", "cat");
            Tab(5);
            // Clicking the question field first sends key 7 into it, making Q57. The answer then
            // takes 2, >=, 1, delete (drops 1), 0, x, <=, =, -, + and delete (drops +), giving
            // 2≥0x≤=-.
            Game.Click(Form(5) + "questionGroup/Question");
            Game.Click(Form(5) + "Keyboard/7");
            Game.Click(Form(5) + "answerGroup/Answer");
            foreach (string key in new[] { "2", ">=", "1", "delete", "0", "x", "<=", "=", "-", "+", "delete" }) Game.Click(Form(5) + "Keyboard/" + key);
            Assert.Equal("2≥0x≤=-", Value(Form(5) + "answerGroup/Answer"));
            Tab(6);
            Game.Type(Form(6) + "answerGroup/Answer", "long");
            Tab(7);
            Game.Type(Form(7) + "answerGroup/Answer", "gap");
            Tab(8);
            string rows = Form(8) + "answerGroup/";
            // Two Adds make three matching rows. Row 1 has no Delete, and deleting row 2 leaves
            // rows 1 and 3, with row 3 scored 5.
            Game.Click(Form(8) + "Add");
            Game.Click(Form(8) + "Add");
            for (int q = 1; q <= 3; q++)
            {
                Game.Type(rows + "Question " + q + "/Question Textbox", "m" + q);
                for (int i = 1; i <= 4; i++) Game.Type(rows + "Question " + q + "/Answer" + i, q + "" + i);
            }
            Game.Type(rows + "Question 3/Score", "5");
            Assert.Null(Player.Find(rows + "Question 1/Delete"));
            Game.Click(rows + "Question 2/Delete");
            Assert.Null(Player.Find(rows + "Question 2"));
            // The save banner slides in and back out: over 150 frames at 60 per second its largest
            // x must be 0, and it must end at -2064.
            Game.Click(E + "Save");
            Transform banner = Player.Find(E + "slideSave").transform;
            float shown = banner.localPosition.x;
            for (int f = 0; f < 150; f++) { Player.Frame(1 / 60f); shown = Math.Max(shown, banner.localPosition.x); }
            Assert.Equal(new Vector2(0, -2064), new Vector2(shown, banner.localPosition.x));

            // Each question is the only one of its type, so each gets sort 1. Score 3 and
            // description letters belong to question 1 alone.
            Assert.Equal("1,Q1,1,3,letters,0; 2,Q2,1,0,,1; 3,Q3,1,0,,1; 4,Q4,1,0,,1; 5,Q57,1,0,,1; 6,Q6,1,0,,1; 7,Q7,1,0,,1; 8,Q8,1,0,,1",
                Rows("SELECT qfid, question, sort, score, description, status FROM question ORDER BY qfid"));
            Assert.Equal("a,b,c,d", Rows("SELECT group_concat(choice) FROM choice WHERE qid = 1"));
            // Digit saves ten choice rows, the two typed slots followed by eight empty ones.
            Assert.Equal("4,2,,,,,,,,", Rows("SELECT group_concat(choice) FROM choice WHERE qid = 2"));
            // Types 3 to 7 each save one choice row holding the single answer.
            Assert.Equal("false; cat; 2≥0x≤=-; long; gap", Rows("SELECT choice FROM choice WHERE qid BETWEEN 3 AND 7 ORDER BY qid"));
            // Matching keeps rows m1 and m3, each with four answers and a score; m2 was deleted.
            Assert.Equal("m1,11,12,13,14,0; m3,31,32,33,34,5", Rows("SELECT choice, answer1, answer2, answer3, answer4, score FROM choice WHERE qid = 8"));

            // Reloading scene 4 rebuilds everything from the database. With the middle row gone,
            // m3's answers now sit in form row 2.
            Game.Load(4);
            Assert.Equal("letters", Value(Form(1) + "Description"));
            Assert.Equal("d", Value(Form(1) + "answerGroup/Answer 4/Text"));
            Tab(3);
            Assert.True(Player.Find(Form(3) + "answerGroup/Answer/False").GetComponent<UIToggle>().value);
            Tab(5);
            Assert.Equal("2≥0x≤=-", Value(Form(5) + "answerGroup/Answer"));
            Tab(8);
            Assert.Equal("34", Value(Form(8) + "answerGroup/Question 2/Answer4"));
            NoErrors();
        }

        [Fact]
        public void SaveCopiesPicturesAndSoundsIntoTheContentFolderReplacesChangedOnesAndDropsUnusedOnes()
        {
            Open();
            // One 800x400 picture serves the question and answer 2, and answer 1 gets the MP3.
            string question = Form(1) + "questionGroup/Media/", answer = Form(1) + "answerGroup/Answer 1/Media/", png = Png(800, 400);
            Game.Type(Form(1) + "questionGroup/Question", "Hear this");
            Game.Click(question + "Image/Default");
            Pick(question + "Image/Manage/Select", png);
            Game.Click(question + "Sound/Default");
            Pick(question + "Sound/Manage/Select", Wav(0.5f));
            Game.Click(answer + "Sound/Default");
            Pick(answer + "Sound/Manage/Select", Mp3());
            Game.Click(Form(1) + "answerGroup/Answer 2/Media/Image/Default");
            Pick(Form(1) + "answerGroup/Answer 2/Media/Image/Manage/Select", png);
            Game.Click(E + "Save");
            Player.Run(1);

            // The question's media go in contents/1/1, and each answer's media go in a subfolder
            // numbered by answer.
            string folder = Game.Data + "/contents/1/1/";
            Assert.Equal(File.ReadAllBytes(png), File.ReadAllBytes(folder + "image.png"));
            // The WAV is copied unchanged at half a second, while the MP3 answer is stored as
            // sound.wav at 8000 Hz.
            using (WaveFileReader copied = new WaveFileReader(folder + "sound.wav")) Assert.Equal(0.5, copied.TotalTime.TotalSeconds, 2);
            using (WaveFileReader converted = new WaveFileReader(folder + "1/sound.wav")) Assert.Equal(8000, converted.WaveFormat.SampleRate);
            Assert.True(File.Exists(folder + "2/image.png"));
            // Each stored medium gets a files row with its type and file name.
            Assert.Equal("image,image.png; sound,sound.wav; sound,sound.wav; image,image.png", Rows("SELECT filetype, filename FROM files"));

            Game.Load(4);
            // 800x400 is fitted to 318x159, keeping the 2:1 ratio.
            Assert.Contains("[picture 800x400 shown 318x159]", Player.Show(question + "Image/Default"));
            Assert.NotNull(Player.Find(question + "Sound/Control/playSound"));
            Assert.NotNull(Player.Find(answer + "Sound/Control/playSound"));
            Game.Click(question + "Image/Default");
            // Replacing the question picture overwrites image.png with the new bytes. Deleting
            // answer 2's picture removes its whole folder and its files row, while the sounds
            // stay.
            Pick(question + "Image/Manage/Select", png = Png(100, 400));
            Game.Click(Form(1) + "answerGroup/Answer 2/Media/Image/Default");
            Game.Click(Form(1) + "answerGroup/Answer 2/Media/Image/Manage/Delete");
            Game.Click(E + "Save");
            Player.Run(1);
            Assert.Equal(File.ReadAllBytes(png), File.ReadAllBytes(folder + "image.png"));
            Assert.False(Directory.Exists(folder + "2"));
            Assert.True(File.Exists(folder + "sound.wav"));
            Assert.Equal("image,image.png; sound,sound.wav; sound,sound.wav", Rows("SELECT filetype, filename FROM files"));
            NoErrors();
        }

        [Fact]
        public void PicturesAreFittedTakenFromTheCameraAndDeleted()
        {
            Open();
            string image = Form(1) + "questionGroup/Media/Image/";
            Game.Click(image + "Default");
            // Before a picture is set, Delete has its collider off and cannot be clicked.
            Assert.Contains("(collider off)", Player.Show(image + "Manage/Delete"));
            Pick(image + "Manage/Select", Png(100, 400));
            Assert.Null(Player.Find(image + "Manage"));
            // 100x400 is fitted by height: 400 becomes 211, and 100 × 211 / 400 ≈ 52.75 rounds to
            // 53.
            Assert.Contains("[picture 100x400 shown 53x211]", Player.Show(image + "Default"));

            Game.Click(image + "Default");
            // New hides the editor UI while the capture tool is shown. Capture closes the tool and
            // sets a 640x480 picture, fitted to 281x211.
            Game.Click(image + "Manage/New");
            Assert.Null(Player.Find("UI Root"));
            Game.Click("Main Camera Capture Tool/Capture");
            Assert.Null(Player.Find("Main Camera Capture Tool"));
            Assert.Contains("[picture 640x480 shown 281x211]", Player.Show(image + "Default"));
            string taken = Player.Find(image).GetComponent<ImageLoader>().path;
            Assert.Equal(640, StbImageSharp.ImageResult.FromMemory(File.ReadAllBytes(taken)).Width);

            Game.Click(image + "Default");
            Game.Click(image + "Manage/Delete");
            // Delete restores the 64x64 default and clears the loader's path.
            Assert.Contains("[picture 64x64 shown 64x64]", Player.Show(image + "Default"));
            Assert.Equal("", Player.Find(image).GetComponent<ImageLoader>().path);
            NoErrors();
        }

        [Fact]
        public void SoundsPlayStopByThemselvesAreDeletedAndRecorded()
        {
            Open();
            string sound = Form(1) + "questionGroup/Media/Sound/", mp3 = Form(1) + "answerGroup/Answer 1/Media/Sound/";
            Game.Click(sound + "Default");
            Pick(sound + "Manage/Select", Wav(0.5f));
            // While the half-second WAV plays, playSound is replaced by stopSound. After 0.4
            // seconds the play button is back, so playback ended by itself.
            Game.Click(sound + "Control/playSound");
            Assert.Contains("playing", Player.Show(Form(1) + "questionGroup/Media"));
            Assert.Null(Player.Find(sound + "Control/playSound"));
            Player.Run(0.2f);
            Assert.NotNull(Player.Find(sound + "Control/stopSound"));
            Player.Run(0.2f);
            Assert.NotNull(Player.Find(sound + "Control/playSound"));
            Assert.DoesNotContain("playing", Player.Show(Form(1) + "questionGroup/Media"));

            Game.Click(mp3 + "Default");
            Pick(mp3 + "Manage/Select", Mp3());
            // Stop, then play again on the MP3, and it too has stopped by itself after 0.4
            // seconds.
            Game.Click(mp3 + "Control/playSound");
            Game.Click(mp3 + "Control/stopSound");
            Game.Click(mp3 + "Control/playSound");
            Player.Run(0.4f);
            Assert.NotNull(Player.Find(mp3 + "Control/playSound"));
            Game.Click(sound + "Control/playSound");
            Player.Run(0.4f);
            Assert.NotNull(Player.Find(sound + "Control/playSound"));

            Game.Click(sound + "Control/editSound");
            Game.Click(sound + "Manage/Delete");
            // Deleting the sound removes the Control buttons and empties the loader's path.
            Assert.Null(Player.Find(sound + "Control"));
            Assert.Equal("", Player.Find(sound).GetComponent<SoundLoader>().path);
            Game.Click(sound + "Default");
            // Rec turns off Select's collider. Stopping after one second gives a WAV of 1 to 1.4
            // seconds, with play controls shown.
            Game.Click(sound + "Manage/Rec");
            Assert.Contains("(collider off)", Player.Show(sound + "Manage/Select"));
            Player.Run(1);
            Game.Click(sound + "Manage/Rec");
            string recorded = Player.Find(sound).GetComponent<SoundLoader>().path;
            using (WaveFileReader wav = new WaveFileReader(recorded)) Assert.InRange(wav.TotalTime.TotalSeconds, 1, 1.4);
            Assert.NotNull(Player.Find(sound + "Control/playSound"));

            // Without a second click on Rec, after 10.5 seconds the answer's path, which held the
            // MP3, names a .wav.
            Game.Click(mp3 + "Control/editSound");
            Game.Click(mp3 + "Manage/Rec");
            Player.Run(10.5f);
            Assert.EndsWith(".wav", Player.Find(mp3).GetComponent<SoundLoader>().path);
            NoErrors();
        }

        /// <summary>Fills question 1 of a type short of complete, adds question 2, then completes question 1 and leaves it again.</summary>
        static void Completes(int type, Action almost, Action rest)
        {
            Tab(type);
            Game.Type(Form(type) + "questionGroup/Question", "Q");
            almost();
            Game.Click(E + "btnAdd");
            // Question 1 was left one step short, so it is red once question 2 is added and
            // selected.
            Assert.Equal(Color.red, Colour(type, 1));
            Game.Click(Number(type, 1));
            rest();
            Game.Click(Number(type, 2));
            // After rest fills the missing part, moving to question 2 shows question 1 green.
            Assert.Equal(Color.green, Colour(type, 1));
        }

        [Fact]
        public void AQuestionIsCompleteOnlyByItsTypesRule()
        {
            Open();
            string mc = Form(1) + "answerGroup/Answer ", slot = Form(2) + "answerGroup/Slot ", row = Form(8) + "answerGroup/Question 1/";
            // Multiple Choices needs all four answers, Digit slot 2 as well as 1 and 3, Matching a
            // row's text and all four answers, and Short Answer its answer.
            Completes(1, () => { for (int i = 1; i <= 3; i++) Game.Type(mc + i + "/Text", "x"); }, () => Game.Type(mc + "4/Text", "x"));
            Completes(2, () => { Game.Type(slot + 1, "1"); Game.Type(slot + 3, "3"); }, () => Game.Type(slot + 2, "2"));
            Completes(8, () => { Game.Type(row + "Question Textbox", "m"); for (int i = 1; i <= 3; i++) Game.Type(row + "Answer" + i, "x"); }, () => Game.Type(row + "Answer4", "x"));
            Completes(4, () => { }, () => Game.Type(Form(4) + "answerGroup/Answer", "x"));
            // Blank depends on its question text alone, so clearing it leaves the question red and
            // retyping it turns it green.
            Completes(7, () => Game.Type(Form(7) + "questionGroup/Question", ""), () => Game.Type(Form(7) + "questionGroup/Question", "Q"));
            NoErrors();
        }

        [Fact]
        public void NumbersCloseUpAfterADeleteAndTheSaveKeepsTheirOrder()
        {
            Open();
            Tab(4);
            foreach (string q in new[] { "A", "B", "C" })
            {
                if (q != "A") Game.Click(E + "btnAdd");
                Game.Type(Form(4) + "questionGroup/Question", q);
            }
            Game.Click(Number(4, 2));
            // Deleting B selects C, and the numbers close up to 1 and 2.
            Game.Click(E + "Delete");
            Assert.Equal("C", Value(Form(4) + "questionGroup/Question"));
            Assert.Equal(new[] { "1", "2" }, new[] { Game.Text(Number(4, 1) + "/Label"), Game.Text(Number(4, 2) + "/Label") });
            Assert.Null(Player.Find(Number(4, 3)));
            // Deleting C leaves A alone, which is shown after a tab switch.
            Game.Click(E + "Delete");
            Tab(1);
            Tab(4);
            Assert.Equal("A", Value(Form(4) + "questionGroup/Question"));
            Game.Click(E + "btnAdd");
            Game.Type(Form(4) + "questionGroup/Question", "D");
            Game.Click(E + "Save");
            Player.Run(1);
            // Sort follows the closed-up numbers, so A saves as 1 and the newly added D as 2.
            Assert.Equal("A,1; D,2", Rows("SELECT question, sort FROM question ORDER BY id"));
            NoErrors();
        }

        [Fact]
        public void StoredAnswersFewerThanTheFormsRowsAreShownEditedAndSaved()
        {
            // Multiple Choices is stored with only three choices, and the matching question with
            // none.
            Open("INSERT INTO question VALUES (1, 1, 1, 'Pick', 1, 0, 0, 0, 1, '', 1), (2, 8, 1, 'Match', 1, 0, 0, 0, 1, '', 1);" +
                "INSERT INTO choice (qid, choice, imgid, soundid, revision) VALUES (1, 'a', 0, 0, 0), (1, 'b', 0, 0, 0), (1, 'c', 0, 0, 0)");
            Assert.Equal("c", Value(Form(1) + "answerGroup/Answer 3/Text"));
            // The fourth form row is filled though no stored choice backs it, and the save adds it
            // as a fourth choice.
            Game.Type(Form(1) + "answerGroup/Answer 4/Text", "d");
            Tab(8);
            Assert.Equal("Match", Value(Form(8) + "questionGroup/Question"));
            Game.Type(Form(8) + "answerGroup/Question 1/Question Textbox", "m");
            Save();
            Assert.Equal("a,b,c,d; m", Rows("SELECT group_concat(choice) FROM choice GROUP BY qid ORDER BY qid"));

            Tab(1);
            QuestionManager.ContentEditor editor = Player.Find(E).GetComponent<QuestionManager.ContentEditor>();
            // After SetContentEmptyData(0, 0), the entry at questionType[0][0] in the shared
            // FileController.tempcontent holds four answers, and DisplayContent shows them.
            editor.SetContentEmptyData(0, 0);
            Assert.Equal(4, ((QuestionManager.FileController.tempcontent.questionType[0] as System.Collections.ArrayList)[0] as QuestionManager.QuestionRow).answerList.Count);
            editor.DisplayContent();
            Game.Type(Form(1) + "answerGroup/Answer 2/Text", "z");
            Save();
            // Only answer 2 is refilled, so the saved choices become empty, z, empty, empty.
            Assert.Equal(",z,,; m", Rows("SELECT group_concat(choice) FROM choice GROUP BY qid ORDER BY qid"));
            NoErrors();
        }

        [Fact]
        public void ALoneQuestionWithOnlyALaterAnswerIsSavedWithItsAnswersInPlace()
        {
            Open();
            string answer = Form(1) + "answerGroup/Answer 2/";
            // The question text stays empty, and only answer 2 gets text and a picture. The save
            // still writes the question at sort 1 and keeps the answer in position 2 of four
            // choices.
            Game.Type(answer + "Text", "x");
            Game.Click(answer + "Media/Image/Default");
            Pick(answer + "Media/Image/Manage/Select", Png(20, 10));
            Save();
            Assert.Equal("1,1", Rows("SELECT qfid, sort FROM question"));
            Assert.Equal(",x,,", Rows("SELECT group_concat(choice) FROM choice WHERE qid = (SELECT id FROM question)"));
            Game.Load(4);
            Assert.Equal("x", Value(answer + "Text"));
            Assert.Contains("[picture 20x10", Player.Show(answer + "Media/Image/Default"));
            NoErrors();
        }

        [Fact]
        public void MatchingRowsHangInOrderAfterDeletesAnywhere()
        {
            Open();
            Tab(8);
            string rows = Form(8) + "answerGroup/";
            Game.Click(Form(8) + "Add");
            Game.Click(rows + "Question 2/Delete");
            Game.Click(Form(8) + "Add");
            // A new matching row anchors its top to the separator of the nearest row above it that
            // still exists. After row 2 is deleted, row 3 hangs under row 1.
            Assert.Same(Player.Find(rows + "Question 1/Separator").transform, Player.Find(rows + "Question 3/Anchor").GetComponent<UIWidget>().topAnchor.target);
            Game.Click(Form(8) + "Add");
            Game.Click(rows + "Question 3/Delete");
            // Rows keep their numbered names after deletes, so rows 1 and 4 remain, and row 4
            // hangs under row 1.
            Assert.Equal(new[] { "Question 1", "Question 4" }, Player.Find(rows).transform.Cast<Transform>().Select(t => t.name));
            Assert.Same(Player.Find(rows + "Question 1/Separator").transform, Player.Find(rows + "Question 4/Anchor").GetComponent<UIWidget>().topAnchor.target);
            NoErrors();
        }

        [Fact]
        public void FormsGiveBackTheAnswerSetAndCountFilledAnswersByRow()
        {
            Open();
            QuizTypeControl trueOrFalse = Player.Find(E + "contentGroup").transform.Find("True or False").GetComponent<QuizTypeControl>();
            // SetAnsData and GetAnsData on the True or False form round-trip the answer, found
            // through contentGroup by caption.
            trueOrFalse.SetAnsData(new[] { "False" });
            Assert.Equal("False", trueOrFalse.GetAnsData()[0]);
            Game.Type(Form(1) + "questionGroup/Question", "Q");
            for (int i = 1; i <= 4; i++)
            {
                string row = Form(1) + "answerGroup/Answer " + i + "/";
                Game.Type(row + "Text", "x");
                Game.Click(row + "Media/Image/Default");
                Pick(row + "Media/Image/Manage/Select", Png(20, 10));
            }
            // With question text and all four answers holding text and a picture,
            // VerifyMultiStatus reports the question complete.
            Assert.True(Player.Find(Form(1)).GetComponent<QuizTypeControl>().VerifyMultiStatus());
            NoErrors();
        }

        [Fact]
        public void MathKeysWorkOnAnAnswerTypedLongerThanTheirLimit()
        {
            Open();
            Tab(5);
            string answer = Form(5) + "answerGroup/Answer";
            // The answer is typed at 11 characters, past the keyboard's limit. Key 1 then adds
            // nothing, but delete still removes the last character.
            Game.Type(answer, "12345678901");
            Game.Click(answer);
            Game.Click(Form(5) + "Keyboard/1");
            Assert.Equal("12345678901", Value(answer));
            Game.Click(Form(5) + "Keyboard/delete");
            Assert.Equal("1234567890", Value(answer));
            NoErrors();
        }

        [Fact]
        public void AnMp3IsStoredAsAWav()
        {
            Game.Fresh();
            string folder = Game.Data + "/contents/1/1/1";
            // SaveToFolder writes the MP3 as an 8000 Hz, 16-bit mono sound.wav whose data length
            // equals the MP3 reader's decoded length, lasting 0.3 to 0.6 seconds.
            QAController.SaveToFolder(Mp3(), folder, "sound.wav");
            using (WaveFileReader wav = new WaveFileReader(folder + "/sound.wav"))
            using (Mp3FileReader mp3 = new Mp3FileReader(Mp3()))
            {
                Assert.Equal(new[] { 8000, 16, 1 }, new[] { wav.WaveFormat.SampleRate, wav.WaveFormat.BitsPerSample, wav.WaveFormat.Channels });
                Assert.Equal(mp3.Length, wav.Length);
                Assert.InRange(wav.TotalTime.TotalSeconds, 0.3, 0.6);
            }
        }

        [Fact]
        public void TrimmingKeepsTheSavedMediaAndQaDbOnlyAndPutsRenamedCopiesInPlace()
        {
            Game.Fresh();
            string folder = Game.Data + "/contents/1";
            // Six files and an empty folder 4 are laid out, and only 1/sound.wav and 1/2/image.jpg
            // go into AllPath.
            foreach (string f in new[] { "qa.db", "1/image.png", "1/sound.wav", "1/sound.wavtemp", "1/2/image.jpg", "3/sound.wav" })
            {
                Directory.CreateDirectory(Path.GetDirectoryName(folder + "/" + f));
                File.WriteAllText(folder + "/" + f, f);
            }
            Directory.CreateDirectory(folder + "/4");
            TrimAllFile trim = new GameObject().AddComponent<TrimAllFile>();
            trim.path = folder;
            trim.AllPath.Add(folder + "/1/sound.wav");
            trim.AllPath.Add(folder + "/1/2/image.jpg");
            // After StartTrim, only qa.db and the listed files remain. sound.wav now holds
            // sound.wavtemp's text, so the temp copy has taken its name. Folders 3 and 4 are
            // removed, and only 1 and 1/2 are left.
            trim.StartTrim();
            Assert.Equal(new[] { "1/2/image.jpg", "1/sound.wav", "qa.db" },
                Directory.GetFileSystemEntries(folder, "*", SearchOption.AllDirectories).Where(File.Exists).Select(f => f.Substring(folder.Length + 1)).OrderBy(f => f, StringComparer.Ordinal));
            Assert.Equal("1/sound.wavtemp", File.ReadAllText(folder + "/1/sound.wav"));
            Assert.Equal(new[] { folder + "/1", folder + "/1/2" }, Directory.GetDirectories(folder, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal));
        }

        [Fact]
        public void TheBreadcrumbLeadsToTheFilesWhoseRowOpensTheEditorAgain()
        {
            Open();
            Game.Type(Form(1) + "questionGroup/Question", "Q");
            // After one type-1 question is saved, the breadcrumb leads to FileManage, where File
            // 1's Type1 count reads 1. Clicking the row reopens the editor with that question, and
            // Back returns to scene 3.
            Game.Click(E + "Save");
            Player.Run(1);
            Game.Click("UI Root/Breadcrumb/File");
            Assert.Equal(3, Player.loadedLevel);
            Assert.Equal("1", Game.Text("UI Root/FileManage/Content/File 1/Counts/Type1"));
            Game.Click("UI Root/FileManage/Content/File 1");
            Assert.Equal(4, Player.loadedLevel);
            Assert.Equal("Q", Value(Form(1) + "questionGroup/Question"));
            Game.Click("UI Root/Back");
            Assert.Equal(3, Player.loadedLevel);
            NoErrors();
        }
    }
}
