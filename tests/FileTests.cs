/*
 * Exercises the FileManage scene and the code behind it: adding, renaming, deleting, exporting and
 * importing content files, the settings popup, and QAController lookups on a question database.
 * Most tests reach the scene through CurriculumTests.ToFileManage and add files with
 * CurriculumTests.AddFile. They then read the list through Names and check the data folder and
 * PlayerPrefs. Each file is known by the id on its FileInteraction component, and that id also
 * names its folder under contents.
 */
using System.IO;
using System.IO.Compression;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    [Collection("servers")]
    public class FileTests
    {
        const string Files = "UI Root/FileManage/";

        /// <summary>
        /// Reads file names in list order. Only labels named Name are taken, which leaves out the
        /// count labels inside each row.
        /// </summary>
        static string[] Names() { return Player.Find(Files + "Content").GetComponentsInChildren<UILabel>().Where(l => l.name == "Name").Select(l => l.text).ToArray(); }

        [Fact]
        public void AddedFilesGetUniqueNamesAndEightCounts()
        {
            CurriculumTests.ToFileManage();
            CurriculumTests.AddFile("Lesson");
            CurriculumTests.AddFile("Lesson");
            // Adding a name that is already listed appends " (1)" to the new one.
            Assert.Equal(new[] { "Lesson", "Lesson (1)" }, Names());
            // Each file row holds eight count children, one per question type, and a new file's
            // Type8 count reads 0.
            Assert.Equal(8, Player.Find(Files + "Content/File 2/Counts").transform.childCount);
            Assert.Equal("0", Game.Text(Files + "Content/File 2/Counts/Type8"));
            int id = Player.Find(Files + "Content/File 2").GetComponent<FileInteraction>().id;
            // Adding a file creates a folder named by its id, with its own qa.db.
            Assert.True(File.Exists(Game.Data + "/contents/" + id + "/qa.db"));
        }

        [Fact]
        public void EditModeRenamesAndDeletesFilesWithTheirFolders()
        {
            CurriculumTests.ToFileManage();
            CurriculumTests.AddFile("One");
            CurriculumTests.AddFile("Two");
            CurriculumTests.AddFile("Three");
            // Two's id is read before the delete, because its row is gone afterwards.
            int two = Player.Find(Files + "Content/File 2").GetComponent<FileInteraction>().id;
            Game.Click(Files + "MENU/Edit");
            Game.Click(Files + "Content/ItemEdit#1/Mark");
            Game.Click(Files + "Content/ItemEdit#2/Mark");
            Game.Click(Files + "Content/ItemEdit#3/Mark");
            Assert.Equal("Unmark All", Game.Text(Files + "EditPanel/MarkAll"));
            // MarkAll clears all three marks, so only row 2, marked next, is deleted.
            Game.Click(Files + "EditPanel/MarkAll");
            Game.Click(Files + "Content/ItemEdit#2/Mark");
            Game.Click(Files + "EditPanel/btnDelete");
            // After the delete the old third row sits at ItemEdit#2, so typing there renames
            // Three.
            Game.Type(Files + "Content/ItemEdit#2", "Third");
            Game.Click(Files + "MENU/Edit");
            Assert.Equal(new[] { "One", "Third" }, Names());
            // Deleting a file also removes its folder under contents.
            Assert.False(Directory.Exists(Game.Data + "/contents/" + two));
        }

        [Fact]
        public void AFileWithoutItsQuestionDatabaseIsListedWithZeroCounts()
        {
            CurriculumTests.ToFileManage();
            CurriculumTests.AddFile("One");
            // The first file's qa.db is removed before the second add rebuilds the list. That row
            // must still load, showing zero counts.
            File.Delete(Game.Data + "/contents/" + Player.Find(Files + "Content/File 1").GetComponent<FileInteraction>().id + "/qa.db");
            CurriculumTests.AddFile("Two");
            Assert.Equal(new[] { "One", "Two" }, Names());
            Assert.Equal("0", Game.Text(Files + "Content/File 1/Counts/Type8"));
            // Export mode still builds an edit row for every file, including the one without a
            // database.
            Game.Click(Files + "MENU/btnExport");
            Assert.NotNull(Player.Find(Files + "Content/ItemEdit#2"));
        }

        [Fact]
        public void ExportWritesOneZipPerMarkedFileAndTheNames()
        {
            CurriculumTests.ToFileManage();
            CurriculumTests.AddFile("One");
            CurriculumTests.AddFile("Two");
            string folder = Path.Combine(Game.Data, "export");
            Directory.CreateDirectory(folder);
            // The export writes into the folder stored under exportPath.
            PlayerPrefs.SetString("exportPath", folder);
            Game.Click(Files + "MENU/btnExport");
            // In export mode the row itself takes no click; only its Mark child does.
            Assert.False(Player.Click(Files + "Content/ItemEdit#1"));
            Game.Click(Files + "Content/ItemEdit#2/Mark");
            // With only row 2 marked, the archive holds one zip named by that file's id (2 on this
            // fresh folder) plus cname.dat.
            Game.Click(Files + "EditPanel/btnStartExport");
            using (ZipArchive zip = ZipFile.OpenRead(folder + "/enhancED.content"))
                Assert.Equal(new[] { "2.zip", "cname.dat" }, zip.Entries.Select(e => e.FullName).OrderBy(n => n).ToArray());
            // Exporting leaves the list as it was.
            Assert.Equal(new[] { "One", "Two" }, Names());
        }

        [Fact]
        public void CancelledExportWritesNothing()
        {
            CurriculumTests.ToFileManage();
            CurriculumTests.AddFile("One");
            PlayerPrefs.SetString("exportPath", Game.Data);
            Game.Click(Files + "MENU/btnExport");
            Game.Click(Files + "Content/ItemEdit#1/Mark");
            // Cancelling after a mark writes no archive and keeps the list.
            Game.Click(Files + "EditPanel/btnCancelExport");
            Assert.False(File.Exists(Game.Data + "/enhancED.content"));
            Assert.Equal(new[] { "One" }, Names());
        }

        [Fact]
        public void ImportAsksForAFileAndExtractsItsWwwEntry()
        {
            CurriculumTests.ToFileManage();
            string archive = Game.Data + "/pack.zip";
            // The archive has one entry, file/www, holding "site". Once the import dialog is
            // answered with it, that text is expected in wwwe under the data folder.
            using (ZipArchive zip = ZipFile.Open(archive, ZipArchiveMode.Create))
                using (StreamWriter w = new StreamWriter(zip.CreateEntry("file/www").Open())) w.Write("site");
            Game.Click(Files + "MENU/btnImport");
            // Import opens a file dialog instead of acting at once.
            Assert.True(Player.DialogOpen);
            Player.AnswerDialog(archive);
            Assert.Equal("site", File.ReadAllText(Game.Data + "/wwwe"));
        }

        [Fact]
        public void SettingsKeepTheFourFoldersAcrossARestart()
        {
            CurriculumTests.ToFileManage();
            // The menu item is picked by its caption, the text stored under CCC_SETTING in
            // PlayerPrefs.
            Game.Select("UI Root/MenuPopup", PlayerPrefs.GetString("CCC_SETTING"));
            Assert.True(Player.Find("UI Root/PopupSetting") != null);
            // The image path is browsed and then reset by Default, which the check after the
            // restart expects to be the user's Pictures folder. The sound dialog is cancelled with
            // null, and only the export path keeps a chosen folder.
            Game.Click("UI Root/PopupSetting/ImagePath/Browse");
            Player.AnswerDialog("/pictures");
            Game.Click("UI Root/PopupSetting/Default");
            Game.Click("UI Root/PopupSetting/SoundPath/Browse");
            Player.AnswerDialog(null);
            Game.Click("UI Root/PopupSetting/ExportPath/Browse");
            Player.AnswerDialog("/exports");
            Game.Click("UI Root/PopupSetting/Submit");
            Assert.Null(Player.Find("UI Root/PopupSetting"));
            // The restart saves PlayerPrefs first. The values are then read back from PlayerPrefs
            // and from the popup opened on the login page.
            Game.Restart();
            Assert.Equal("/exports", PlayerPrefs.GetString("exportPath"));
            Assert.Equal(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyPictures), PlayerPrefs.GetString("imagePath"));
            Game.Click("UI Root/LoginPage/Setting");
            Assert.Equal("/exports", Game.Text("UI Root/PopupSetting/ExportPath/Box/Path"));
            Game.Click("UI Root/PopupSetting/Close");
            // Close on the popup returns to the login page.
            Assert.True(Player.Find("UI Root/LoginPage/Login") != null);
        }

        [Fact]
        public void QuestionLookupsCountAndMissNothingAndOnlyEmptyFoldersAreRemoved()
        {
            Game.Fresh();
            string db = Game.Data + "/contents/1/qa.db", media = Game.Data + "/contents/1/2/1/image.png";
            Directory.CreateDirectory(Path.GetDirectoryName(media));
            File.WriteAllText(media, "picture");
            File.Copy(Application.streamingAssetsPath + "/qa.db", db);
            // Content 1 gets questions A and B of qfid 1 and C of qfid 2, so the count below for
            // multiple_choices is 2.
            Game.Sql(db, "INSERT INTO question (qfid, cid, question, sort) VALUES (1, 1, 'A', 1), (1, 1, 'B', 2), (2, 1, 'C', 1)");
            QAController qa = new GameObject().AddComponent<QAController>();
            // The picture sits in a subfolder of 1/2, so the call must leave it in place.
            qa.DeleteDirectoryIfEmpty("1/2");
            Assert.True(File.Exists(media));

            // GetQuestionByContent reads through the static sqlDBQA connection, which is opened on
            // the test database and closed again afterwards.
            QAController.sqlDBQA = new SQLiteDB();
            QAController.OpenDBQA(db);
            Assert.Equal(2, QAController.GetQuestionByContent(1, "multiple_choices"));
            QAController.sqlDBQA.Close();
            // GetQid uses the static dbManager instead, pointed at the same file, with SetFileID
            // choosing file 1.
            QAController.dbManager = qa.gameObject.AddComponent<SimpleSQL.SimpleSQLManager>();
            QAController.dbManager.workingName = db;
            QAController.SetFileID(1);
            // With A and B at sort 1 and 2 under qfid 1, the lookup gives 2 for (2, 1) and 0 for
            // (3, 1).
            Assert.Equal(2, QAController.GetQid(2, 1));
            Assert.Equal(0, QAController.GetQid(3, 1));
            QAController.dbManager.Close();
        }

        [Fact]
        public void MenuExitEndsTheProgramAndBackGoesToThePreviousScene()
        {
            CurriculumTests.ToFileManage();
            // Back from FileManage loads scene 2.
            Game.Click("UI Root/Back");
            Assert.Equal(2, Player.loadedLevel);
            Assert.False(Player.QuitRequested);
            // Exit is chosen by its caption stored under CCC_EXIT, and it only sets the quit
            // request.
            Game.Select("UI Root/MenuPopup", PlayerPrefs.GetString("CCC_EXIT"));
            Assert.True(Player.QuitRequested);
        }
    }
}
