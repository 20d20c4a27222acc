/*
 * Exercises the web account popup, the Upload and Download popups and the content exchange from
 * the FileManage scene, with HTTP going to the addresses held by the shared Servers fixture. The
 * helpers compose: ToFiles starts fresh and loads FileManage, NewFile adds a local content and
 * seeds its question rows, SignIn fills the account form, and Uploaded chains them to put a
 * uniquely named file on the service. Row and Counts read a popup's table back, Peak plays a
 * slide-in banner, and Stored asks the service directly what a module holds. The service keeps
 * uploads across ToFiles calls, which the download tests rely on.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>The web account, the Upload and Download popups and the content exchange of FileManage, against the stand-in servers.</summary>
    [Collection("servers")]
    public class WebTests
    {
        /// <summary>
        /// Each prefix ends in a slash so control names are appended directly.
        /// </summary>
        const string Account = "UI Root/PopupSetting/WebAccount/";
        const string Up = "UI Root/UploadPopup/";
        const string Down = "UI Root/DownloadPopup/";
        /// <summary>
        /// Injected by xUnit for the "servers" collection; Service and Licence give the two base
        /// addresses.
        /// </summary>
        readonly Servers servers;

        public WebTests(Servers servers) { this.servers = servers; }

        /// <summary>FileManage on a fresh data folder, nobody signed in.</summary>
        static void ToFiles()
        {
            Game.ToLogin();
            // Level 3 is the FileManage scene, loaded once the start has reached Login.
            Game.Load(3);
        }

        static void SignIn(string user, string password, bool remember = false)
        {
            // The setting popup is opened through the menu entry whose label is the localized
            // CCC_SETTING text.
            Game.Select("UI Root/MenuPopup", PlayerPrefs.GetString("CCC_SETTING"));
            Game.Type(Account + "Username", user);
            Game.Type(Account + "Password", password);
            // Clicked only when asked, so otherwise the toggle keeps whatever state the form
            // opened with.
            if (remember) Game.Click(Account + "Remember");
            Game.Click(Account + "SignIn");
        }

        /// <summary>Adds a content file through the add box, then its questions of the given formats (question_format ids) into its qa.db.</summary>
        static int NewFile(string name, params int[] formats)
        {
            CurriculumTests.AddFile(name);
            // SQLite integers come back boxed as long, so they are unboxed to long before
            // narrowing to int.
            int cid = (int)(long)Game.Sql(Game.Data + "/contents/contents.db", "SELECT id FROM contents WHERE name = $p0", name)[0][0];
            for (int i = 0; i < formats.Length; i++)
                Game.Sql(Game.Data + "/contents/" + cid + "/qa.db", "INSERT INTO question VALUES (NULL, $p0, $p1, $p2, $p3, 0, 0, 0, 1, '', 1)", formats[i], cid, name + " q" + i, i + 1);
            return cid;
        }

        /// <summary>The console path of the row of a popup's table that shows this name, or null.</summary>
        static string Row(string popup, string name)
        {
            // Only active children count, so rows hidden in the table are skipped.
            List<Transform> rows = Player.Find(popup + "Table").transform.Cast<Transform>().Where(t => t.gameObject.activeSelf).ToList();
            // The index is taken among children named Row and turned into a 1-based Row#n path, so
            // the second match gives "Table/Row#2"; FindIndex's -1 becomes null.
            int n = rows.Where(t => t.name == "Row").ToList().FindIndex(t => t.Find("Name").GetComponent<UILabel>().text == name);
            return n < 0 ? null : popup + "Table/Row#" + (n + 1);
        }

        static string[] Counts(string row)
        {
            // One label per question format in child order; the tests expect eight.
            return Player.Find(row + "/Counts").transform.Cast<Transform>().Select(t => t.GetComponent<UILabel>().text).ToArray();
        }

        /// <summary>Runs 1.5 s and gives the furthest x a banner reached: 0 when it slid fully in.</summary>
        static float Peak(string banner)
        {
            Transform t = Player.Find(banner).transform;
            float peak = t.localPosition.x;
            // 90 steps of 1/60 s make 1.5 s. Keeping the maximum means a banner that starts at a
            // lower x reports 0 if it reached 0 on any frame, even if it has slid away again by
            // the end.
            for (int i = 0; i < 90; i++) { Player.Run(1f / 60f); peak = Math.Max(peak, t.localPosition.x); }
            return peak;
        }

        /// <summary>Signed in as teacher1, uploads a new file with these formats' questions to the module.</summary>
        static string Uploaded(string module, params int[] formats)
        {
            // A random six-character suffix keeps the name from matching uploads earlier tests
            // left on the service.
            string name = "Quiz " + Guid.NewGuid().ToString("N").Substring(0, 6);
            NewFile(name, formats);
            SignIn("teacher1@example.com", "teacher1");
            Game.Click("UI Root/FileManage/MENU/btnUL");
            Game.Select(Up + "Courseware", "Mathematics");
            Game.Select(Up + "Module", module);
            // Clicking the file's row is what sends it; Close then dismisses the popup.
            Game.Click(Row(Up, name));
            Game.Click(Up + "Close");
            return name;
        }

        string Stored(string moduleCode)
        {
            // Posts module=ex, target=get-ex straight to the service and returns the raw body;
            // .Result blocks because the tests run synchronously. An empty code lists uploads sent
            // with no module.
            using (HttpClient http = new HttpClient())
                return http.PostAsync(servers.Service, new FormUrlEncodedContent(new Dictionary<string, string>
                    { { "module", "ex" }, { "target", "get-ex" }, { "module_code", moduleCode } })).Result.Content.ReadAsStringAsync().Result;
        }

        // ---------------------------------------------------------------- the web account

        [Fact]
        public void SigningInWithASeedUserSlidesTheAlertInAndTurnsTheButtonToLogOut()
        {
            ToFiles();
            SignIn("teacher1@example.com", "teacher1");
            Assert.Equal(Game.Word("LOGIN_COMPLETE"), Game.Text("UI Root/SlideAlert/Alert"));
            // The banner must have slid fully in within the 1.5 s Peak plays.
            Assert.Equal(0, Peak("UI Root/SlideAlert"));
            Assert.Equal(1, UserLogin.current.detail.user.id);
            // A successful sign-in closes the setting popup, so it is reopened before the button
            // is read.
            Assert.Null(Player.Find("UI Root/PopupSetting"));
            Game.Select("UI Root/MenuPopup", PlayerPrefs.GetString("CCC_SETTING"));
            Assert.Equal(Game.Word("CCC_LOGOUT"), Game.Text(Account + "SignIn"));
        }

        [Fact]
        public void AWrongPasswordShowsTheFailureWords()
        {
            ToFiles();
            SignIn("teacher1@example.com", "teacher2");
            Assert.Equal(Game.Word("LOGIN_FAIL"), Game.Text("UI Root/SlideAlert/Alert"));
            // A failed sign-in leaves UserLogin.current with user id 0.
            Assert.Equal(0, UserLogin.current.detail.user.id);
            Assert.Equal(Game.Word("CCC_SIGNIN"), Game.Text(Account + "SignIn"));
        }

        [Fact]
        public void RememberKeepsTheUserAcrossARestart()
        {
            ToFiles();
            SignIn("teacher2@example.com", "teacher2", remember: true);
            // Saving before Player.Reset is what lets the remembered account outlive the restart.
            PlayerPrefs.Save();
            Player.Reset(Game.Data);
            Game.Load(3);
            Assert.Equal(2, UserLogin.current.detail.user.id);
            // The stored account must not hold the password as plain JSON.
            Assert.DoesNotContain("\"password\":\"teacher2\"", PlayerPrefs.GetString("account"));
            Game.Select("UI Root/MenuPopup", PlayerPrefs.GetString("CCC_SETTING"));
            Assert.Equal("teacher2@example.com", Player.Find(Account + "Username").GetComponent<UIInput>().value);
            Assert.True(Player.Find(Account + "Remember").GetComponent<UIToggle>().value);
            Assert.Equal(Game.Word("CCC_LOGOUT"), Game.Text(Account + "SignIn"));
        }

        [Fact]
        public void SigningOutForgetsTheUser()
        {
            ToFiles();
            SignIn("teacher1@example.com", "teacher1", remember: true);
            Game.Select("UI Root/MenuPopup", PlayerPrefs.GetString("CCC_SETTING"));
            Game.Click(Account + "SignIn");
            Assert.Equal(Game.Word("LOGOUT"), Game.Text("UI Root/SlideAlert/Alert"));
            Assert.Equal(0, UserLogin.current.detail.user.id);
            // Signing out deletes the saved account key and clears the form.
            Assert.False(PlayerPrefs.HasKey("account"));
            Assert.Equal("", Player.Find(Account + "Username").GetComponent<UIInput>().value);
            Assert.Equal(Game.Word("CCC_SIGNIN"), Game.Text(Account + "SignIn"));
        }

        // ---------------------------------------------------------------- upload

        [Fact]
        public void UploadWarnsWhenNobodyIsSignedIn()
        {
            ToFiles();
            NewFile("Fractions", 1);
            Game.Click("UI Root/FileManage/MENU/btnUL");
            Assert.Equal(Game.Word("CCC_PLEASE_SIGNIN"), Game.Text(Up + "Alert"));
            // The table has no children at all, not even hidden rows.
            Assert.Empty(Player.Find(Up + "Table").transform.Cast<Transform>());
        }

        [Fact]
        public void UploadListsTheLocalFilesWithTheirEightPerTypeCounts()
        {
            ToFiles();
            NewFile("Fractions", 1, 1, 3, 8);
            NewFile("Words");
            SignIn("teacher1@example.com", "teacher1");
            Game.Click("UI Root/FileManage/MENU/btnUL");
            Assert.Null(Player.Find(Up + "Alert"));
            // Slot n counts questions with qfid n, so formats 1, 1, 3 and 8 give 2 in slot 1 and 1
            // each in slots 3 and 8.
            Assert.Equal(new[] { "2", "0", "1", "0", "0", "0", "0", "1" }, Counts(Row(Up, "Fractions")));
            Assert.Equal(Enumerable.Repeat("0", 8), Counts(Row(Up, "Words")));
        }

        [Fact]
        public void ChoosingACoursewareFillsItsModules()
        {
            ToFiles();
            SignIn("teacher1@example.com", "teacher1");
            Game.Click("UI Root/FileManage/MENU/btnUL");
            Assert.Equal(new[] { "Mathematics", "Science" }, Player.Find(Up + "Courseware").GetComponent<UIPopupList>().items);
            Game.Select(Up + "Courseware", "Science");
            UIPopupList modules = Player.Find(Up + "Module").GetComponent<UIPopupList>();
            Assert.Equal(new[] { "Living things" }, modules.items);
            // data holds the code of the selected module.
            Assert.Equal("M-SCI-01", modules.data);
        }

        [Fact]
        public void UploadingAFileSendsItsZipAndShowsTheSavedBanner()
        {
            ToFiles();
            string name = "Decimals " + Guid.NewGuid().ToString("N").Substring(0, 6);
            NewFile(name, 2, 5);
            SignIn("teacher1@example.com", "teacher1");
            Game.Click("UI Root/FileManage/MENU/btnUL");
            Game.Select(Up + "Courseware", "Mathematics");
            Game.Select(Up + "Module", "Numbers");
            Game.Click(Row(Up, name));
            Assert.Equal(0, Peak(Up + "SlideSave"));
            // M-MATH-01 is the code checked for the Numbers module here; the service's list must
            // contain the new name.
            Assert.Contains("\"name\":\"" + name + "\"", Stored("M-MATH-01"));
            // The working folder used to build the zip is removed after sending.
            Assert.False(Directory.Exists(Game.Data + "/contents/files"));
        }

        [Fact]
        public void TheToggleLocksTheModulePopupsAndSendsNoModule()
        {
            ToFiles();
            string name = "Loose " + Guid.NewGuid().ToString("N").Substring(0, 6);
            NewFile(name, 4);
            SignIn("teacher1@example.com", "teacher1");
            Game.Click("UI Root/FileManage/MENU/btnUL");
            Game.Select(Up + "Courseware", "Mathematics");
            Game.Click(Up + "NoModule");
            // Player.Select returns false while the toggle locks the popups.
            Assert.False(Player.Select(Up + "Courseware", "Science"));
            Assert.False(Player.Select(Up + "Module", "Fractions"));
            Assert.Equal(Color.gray, Player.Find(Up + "Module").GetComponent<UISprite>().color);
            Game.Click(Row(Up, name));
            // The upload is stored with an empty module code and nowhere under Mathematics.
            Assert.Contains("\"name\":\"" + name + "\"", Stored(""));
            Assert.DoesNotContain(name, Stored("M-MATH-01"));
            Game.Click(Up + "NoModule");
            // Clicking the toggle again unlocks the module popup.
            Assert.True(Player.Select(Up + "Module", "Fractions"));
        }

        // ---------------------------------------------------------------- download

        [Fact]
        public void DownloadListsWhatWasUploadedForAModuleWithItsCounts()
        {
            ToFiles();
            string name = Uploaded("Fractions", 1, 7, 7);
            Game.Click("UI Root/FileManage/MENU/btnDL");
            Game.Select(Down + "Courseware", "Mathematics");
            // A courseware alone lists nothing for this name; a module must also be chosen.
            Assert.Null(Row(Down, name));
            Game.Select(Down + "Module", "Fractions");
            // Formats 1, 7 and 7 give 1 in slot 1 and 2 in slot 7.
            Assert.Equal(new[] { "1", "0", "0", "0", "0", "0", "2", "0" }, Counts(Row(Down, name)));
        }

        [Fact]
        public void DownloadingAddsItAsANewContentFileWithItsQuestions()
        {
            ToFiles();
            string name = Uploaded("Fractions", 1, 3, 6, 6);
            // A second ToFiles resets the local data, so the download has to add the file anew
            // while the service still holds it.
            ToFiles();
            Game.Click("UI Root/FileManage/MENU/btnDL");
            Game.Select(Down + "Courseware", "Mathematics");
            Game.Select(Down + "Module", "Fractions");
            Game.Click(Row(Down, name));
            Assert.Equal(0, Peak(Down + "SlideSave"));
            int cid = (int)(long)Game.Sql(Game.Data + "/contents/contents.db", "SELECT id FROM contents WHERE name = $p0", name)[0][0];
            List<object[]> questions = Game.Sql(Game.Data + "/contents/" + cid + "/qa.db", "SELECT qfid, cid, question FROM question ORDER BY id");
            // Questions arrive with their formats in order and all re-pointed to the new local
            // content id.
            Assert.Equal(new long[] { 1, 3, 6, 6 }, questions.Select(q => (long)q[0]));
            Assert.All(questions, q => Assert.Equal((long)cid, q[1]));
            Assert.Equal(name + " q0", questions[0][2]);
            Assert.Equal(name, Game.Text("UI Root/FileManage/Content/File 1/Name"));
            // The FileManage list shows the new file first, with its two format 6 questions.
            Assert.Equal("2", Game.Text("UI Root/FileManage/Content/File 1/Counts/Type6"));
        }

        [Fact]
        public void ADownloadThatFailsWritesNothingAndFreesThePopup()
        {
            ToFiles();
            string name = "Broken " + Guid.NewGuid().ToString("N").Substring(0, 6);
            using (HttpClient http = new HttpClient())
            using (MultipartFormDataContent form = new MultipartFormDataContent())
            {
                // Posts an upload directly with eight empty JSON objects as its counts and three
                // arbitrary bytes in place of an archive.
                foreach (var f in new Dictionary<string, string> { { "module", "ex" }, { "target", "upload-ex" }, { "name", name }, { "module_code", "M-SCI-01" }, { "user_id", "1" }, { "ex_json", "[" + string.Join(",", Enumerable.Repeat("{}", 8)) + "]" } })
                    form.Add(new StringContent(f.Value), f.Key);
                form.Add(new ByteArrayContent(new byte[] { 1, 2, 3 }), "file", "file.zip");
                Assert.Equal("upload_success", http.PostAsync(servers.Service, form).Result.Content.ReadAsStringAsync().Result);
            }
            Game.Click("UI Root/FileManage/MENU/btnDL");
            Game.Select(Down + "Courseware", "Science");
            // Sending the download to the licence address makes the request fail, and no zip is
            // written.
            Sender.current.mainUrl = servers.Licence;
            Game.Click(Row(Down, name));
            Assert.False(File.Exists(Game.Data + "/contents/files/file.zip"));
            Sender.current.mainUrl = servers.Service;
            // Back on the service the bytes arrive, yet no contents row is created from them.
            Game.Click(Row(Down, name));
            Assert.Empty(Game.Sql(Game.Data + "/contents/contents.db", "SELECT id FROM contents WHERE name = $p0", name));
            Game.Click(Down + "Close");
            // The popup still closes, so the failures did not leave it stuck.
            Assert.Null(Player.Find(Down + "Title"));
        }

        // ---------------------------------------------------------------- the licence server's content exchange

        [Fact]
        public void TheContentExchangeGetsTheLicenceRefusalAndTheProgramGoesOn()
        {
            ToFiles();
            StringWriter output = new StringWriter();
            TextWriter console = Player.Output;
            Player.Output = output;
            // The console is restored in finally even if the click throws.
            try { Game.Click("UI Root/FileManage/MENU/btnExchange"); }
            finally { Player.Output = console; }
            // The licence server answers 403; the error is logged and the popup stays usable with
            // an empty Grade list.
            Assert.Contains(">>>> ERROR: 403", output.ToString());
            Assert.DoesNotContain("NullReferenceException", output.ToString());
            Assert.Empty(Player.Find("UI Root/ExchangePopup/Grade").GetComponent<UIPopupList>().items);
            Assert.Equal(PlayerPrefs.GetString("CCC_PLEASE_SPEC"), Game.Text("UI Root/ExchangePopup/Grade/Label"));
            Game.Click("UI Root/ExchangePopup/Close");
            // Frames are played so the close can finish before the scene is checked.
            Player.Run(0.2f);
            Assert.Equal(3, Player.loadedLevel);
            Assert.Null(Player.Find("UI Root/ExchangePopup"));
            Game.Click("UI Root/FileManage/MENU/btnUL");
            // The Upload alert still appears, as nobody signed in.
            Assert.NotNull(Player.Find(Up + "Alert"));
        }

        [Fact]
        public void ARefusedExchangeTransferSavesNothingAndTakesItsBarAway()
        {
            const string Ex = "UI Root/ExchangePopup/";
            ToFiles();
            int cid = NewFile("Halves", 1);
            Game.Click("UI Root/FileManage/MENU/btnExchange");
            foreach (string level in new[] { "Unit", "Objective" })
            {
                // Items are added by hand because the refused exchange leaves these popups empty.
                Player.Find(Ex + level).GetComponent<UIPopupList>().AddItem(level + " 1", "1");
                Game.Select(Ex + level, level + " 1");
            }
            Transform table = Player.Find(Ex + "Table").transform;
            GameObject row = UnityEngine.Object.Instantiate(table.GetComponent<CCCEFilterScript>().prefContent, table);
            // The prefab row's third child is named "cid/Halves.enh", pointing it at the content
            // NewFile made.
            row.transform.GetChild(2).name = cid + "/Halves.enh";
            Game.Click(Ex + "Table/Row/Name");
            // Clicking the name saves nothing new; only Halves stays in contents.db.
            Assert.Single(Game.Sql(Game.Data + "/contents/contents.db", "SELECT id FROM contents"));
            Assert.Null(Player.Find("UI Root/PreloadBar"));
            Game.Click(Ex + "Table/Row/Upload");
            // Neither refused transfer leaves a preload bar on screen.
            Assert.Null(Player.Find("UI Root/PreloadBar"));
        }
    }
}
