/*
 * Drives the game's start scene through the Game and Player helpers and checks what a start leaves
 * behind: the contents database, the Login page and its status words, the language choice kept in
 * PlayerPrefs, a refused login and the offline path. Every test begins from Game.ToLogin or
 * Game.Fresh. The second test passes ToLogin a callback that seeds the data folder before
 * start-up, so it can check how an older single qa.db is split into one database per content id.
 * All tests share the "servers" collection, so xUnit runs them one after another and never in
 * parallel with the web tests.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    [Collection("servers")]
    public class StartTests
    {
        [Fact]
        public void FirstStartMakesTheContentsDatabaseAndReachesLogin()
        {
            Game.ToLogin();
            // Nothing seeded the folder, so the start itself must have created contents.db under
            // contents.
            Assert.True(File.Exists(Game.Data + "/contents/contents.db"));
            // The expected words come from PlayerPrefs under the same key the page uses, so the
            // check holds in whichever language is active.
            Assert.Equal(PlayerPrefs.GetString("CCC_PLEASE_ENTER_USER"), Game.Text("UI Root/LoginPage/Status"));
            Assert.True(Player.Find("UI Root/LoginPage") != null);
        }

        [Fact]
        public void LegacyQaDatabaseIsMovedIntoOneDatabasePerContent()
        {
            // Builds only the old layout's contents table in contents/qa.db; it is reused at the
            // end for a legacy file that holds no content rows.
            System.Action<string> legacy = data =>
            {
                Directory.CreateDirectory(data + "/contents");
                Game.Sql(data + "/contents/qa.db", "CREATE TABLE contents(id INTEGER, objid INTEGER, name TEXT, isshared TEXT, ownerid INTEGER, sort INTEGER, revision INTEGER)");
            };
            // The callback fills the data folder before start-up, so the move sees two contents
            // rows (ids 4 and 9) whose questions, choices and files must follow them.
            Game.ToLogin(data =>
            {
                legacy(data);
                string c = data + "/contents/qa.db";
                Game.Sql(c, "CREATE TABLE question(id INTEGER, qfid INTEGER, cid INTEGER, question TEXT, sort INTEGER, imgid INTEGER, soundid INTEGER, revision INTEGER)");
                Game.Sql(c, "CREATE TABLE choice(id INTEGER, qid INTEGER, choice TEXT, imgid INTEGER, soundid INTEGER, revision INTEGER)");
                Game.Sql(c, "CREATE TABLE files(id INTEGER, filetype TEXT, filename TEXT, revision INTEGER)");
                // The doubled quote is SQL's escape for a single quote inside the literal.
                Game.Sql(c, "INSERT INTO contents VALUES (4, 2, 'Fractions', 'true', 1, 1, 0), (9, 2, 'Tom''s words', 'true', 1, 2, 0)");
                Game.Sql(c, "INSERT INTO question VALUES (1, 1, 4, 'Half of 8?', 1, 1, 0, 0), (2, 4, 9, 'Spell cat', 1, 3, 4, 0)");
                Game.Sql(c, "INSERT INTO choice VALUES (1, 1, '4', 0, 2, 0), (2, 1, '2', 0, 0, 0), (3, 2, 'cat', 5, 6, 0)");
                Game.Sql(c, "INSERT INTO files VALUES (1, 'image', 'image.png', 0), (2, 'sound', 'sound.wav', 0), (3, 'image', 'q.png', 0), (4, 'sound', 'q.wav', 0), (5, 'image', 'c.png', 0), (6, 'sound', 'c.wav', 0)");
            });
            // Once its rows are moved, the combined qa.db is deleted.
            Assert.False(File.Exists(Game.Data + "/contents/qa.db"));
            // Both rows keep their old ids in contents.db, and those ids are the folder names read
            // below.
            Assert.Equal(2L, Game.Sql(Game.Data + "/contents/contents.db", "SELECT COUNT(*) FROM contents WHERE id IN (4, 9)")[0][0]);
            Assert.Equal(1L, Game.Sql(Game.Data + "/contents/4/qa.db", "SELECT COUNT(*) FROM question WHERE question = 'Half of 8?'")[0][0]);
            Assert.Equal(2L, Game.Sql(Game.Data + "/contents/4/qa.db", "SELECT COUNT(*) FROM choice")[0][0]);
            // Content 4 reaches file 1 through its question's imgid and file 2 through choice 1's
            // soundid; choice 2 uses neither, so exactly two files rows move.
            Assert.Equal(2L, Game.Sql(Game.Data + "/contents/4/qa.db", "SELECT COUNT(*) FROM files")[0][0]);
            Assert.Equal(1L, Game.Sql(Game.Data + "/contents/9/qa.db", "SELECT COUNT(*) FROM choice WHERE choice = 'cat'")[0][0]);
            // Content 9 reaches files 3 and 4 from its question and 5 and 6 from its choice, read
            // back in id order.
            Assert.Equal("q.png q.wav c.png c.wav", string.Join(" ", Game.Sql(Game.Data + "/contents/9/qa.db", "SELECT filename FROM files ORDER BY id").Select(r => r[0])));

            // A legacy database without contents is removed too, and the start goes on to Login.
            Game.ToLogin(data => { StartDB.qaConn = null; legacy(data); });
            Assert.False(File.Exists(Game.Data + "/contents/qa.db"));
        }

        [Fact]
        public void FirstRunCopiesTheBundledDatabaseIntoTheDataFolder()
        {
            // CopyFileInitial.Initial is a coroutine, so it is started on a new GameObject and
            // Player.Run plays 0.2 s of frames for it to finish.
            Game.Fresh();
            // The console is captured so the last assertion can check that no error line was
            // printed.
            Player.Output = new StringWriter();
            CopyFileInitial copy = new GameObject().AddComponent<CopyFileInitial>();
            copy.StartCoroutine(copy.Initial("qa.db"));
            Player.Run(0.2f);
            // isExisted false shows the file was copied, not found already in place.
            Assert.True(copy.isCompleted && !copy.isExisted);
            Assert.DoesNotContain("Fail", copy.log);
            Assert.Equal(File.ReadAllBytes(Application.streamingAssetsPath + "/qa.db"), File.ReadAllBytes(Game.Data + "/qa.db"));
            Assert.DoesNotContain("error:", Player.Output.ToString());
        }

        [Fact]
        public void ChoosingTheOtherLanguageReloadsTheSceneInIt()
        {
            Game.ToLogin();
            // The Login caption in the starting language, kept to compare after the reload.
            string thai = Game.Text("UI Root/LoginPage/Login");
            Game.Click("UI Root/LoginPage/Setting");
            Game.Select("UI Root/PopupSetting/Language", "English");
            // The choice is stored both by name and, checked below, as index 1.
            Assert.Equal("English", PlayerPrefs.GetString("localNameSelected"));
            Assert.NotEqual(thai, Game.Text("UI Root/LoginPage/Login"));
            // Game.Word looks the key up in the language now active.
            Assert.Equal(Game.Word("CCC_LOGIN"), Game.Text("UI Root/LoginPage/Login"));
            Assert.Equal(1, PlayerPrefs.GetInt("localSelected"));
        }

        [Fact]
        public void LoginIsRefusedByTheLicenceServer()
        {
            Game.ToLogin();
            Game.Type("UI Root/LoginPage/User", "teacher1@example.com");
            Game.Type("UI Root/LoginPage/Pass", "teacher1");
            Game.Click("UI Root/LoginPage/Login");
            Assert.Equal(PlayerPrefs.GetString("CCC_WRONG_USER_PASS"), Game.Text("UI Root/LoginPage/Status"));
            // The refusal keeps the game on level 1 and writes no playerData.dat.
            Assert.Equal(1, Player.loadedLevel);
            Assert.False(File.Exists(Game.Data + "/playerData.dat"));
        }

        [Fact]
        public void OfflineOpensTheCurriculumInOfflineMode()
        {
            Game.ToLogin();
            Game.Click("UI Root/LoginPage/Offline");
            // Offline skips the server, loads level 2 and stores OFFLINE MODE as the shown email.
            Assert.Equal(2, Player.loadedLevel);
            Assert.Equal("OFFLINE MODE", PlayerPrefs.GetString("showEmail"));
        }
    }
}
