/*
 * Drives the curriculum screens of the running program through the Game helpers: from offline
 * login down through grade, subject, unit and objective to the file list. Along the way it checks
 * labels, child counts, PlayerPrefs and the contents database. AddLevel and AddFile each open an
 * input box, type a name and press Create. ToFileManage chains four add-and-choose steps, and
 * FileTests reuses it. Every test starts from Game.ToLogin or Game.Restart, so each one works on
 * its own data folder.
 */
using System.IO;
using System.IO.Compression;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    [Collection("servers")]
    public class CurriculumTests
    {
        /// <summary>
        /// Hierarchy path prefixes. Each control path is built by appending a child name, so the
        /// object names under UI Root must match these strings exactly.
        /// </summary>
        const string Menu = "UI Root/AddSubject/MENU/";
        const string Box = "UI Root/AddSubject/InputBox/";
        const string Files = "UI Root/FileManage/";

        /// <summary>
        /// Adds one row at whatever level the AddSubject screen is on; the box title shows which
        /// level (Add Grade at the top). It does not choose the new row.
        /// </summary>
        static void AddLevel(string name)
        {
            Game.Click(Menu + "Add");
            Game.Type(Box + "Input", name);
            Game.Click(Box + "Create");
        }

        /// <summary>
        /// Counts every direct child of the container, and the tests use that number as the count
        /// of listed rows.
        /// </summary>
        static int Rows(string content) { return Player.Find(content).transform.childCount; }

        /// <summary>Offline to the curriculum, then a grade, subject, unit and objective added and chosen down to FileManage.</summary>
        public static void ToFileManage()
        {
            Game.ToLogin();
            Game.Click("UI Root/LoginPage/Offline");
            // Each name is added at the current level, then its row, the first Item under Content,
            // is clicked to go one level down. Choosing the fourth, the objective, loads scene 3,
            // the file list.
            foreach (string name in new[] { "Grade 1 mathematics", "Numbers", "Counting", "Count to ten" })
            {
                AddLevel(name);
                Game.Click("UI Root/AddSubject/Content/Item");
            }
            Assert.Equal(3, Player.loadedLevel);
        }

        /// <summary>
        /// Adds a content file in FileManage by the same menu, input and Create steps that AddLevel
        /// uses, under the FileManage root.
        /// </summary>
        public static void AddFile(string name)
        {
            Game.Click(Files + "MENU/Add");
            Game.Type(Files + "InputBox/Input", name);
            Game.Click(Files + "InputBox/Create");
        }

        [Fact]
        public void LevelsAreAddedAndChosenDownToTheFiles()
        {
            Game.ToLogin();
            Game.Click("UI Root/LoginPage/Offline");
            Game.Click(Menu + "Add");
            Assert.Equal("Add Grade", Game.Text(Box + "Title"));
            // Create with an empty input must leave the box open and add no row; the next two
            // asserts check both.
            Game.Click(Box + "Create");
            Assert.True(Player.Find("UI Root/AddSubject/InputBox") != null);
            Assert.Equal(0, Rows("UI Root/AddSubject/Content"));
            Game.Type(Box + "Input", "Grade 1 mathematics");
            Game.Click(Box + "Create");
            // A named Create closes the input box.
            Assert.Null(Player.Find("UI Root/AddSubject/InputBox"));
            Game.Click("UI Root/AddSubject/Content/Item");
            // Long names are cut to 10 characters plus an ellipsis: "Grade 1 mathematics" (19)
            // becomes "Grade 1 ma...". The 7-letter "Numbers" below stays whole.
            Assert.Equal("Grade: Grade 1 ma...", Game.Text(Menu + "Grade"));
            AddLevel("Numbers");
            Game.Click("UI Root/AddSubject/Content/Item");
            Assert.Equal("Subject: Numbers", Game.Text(Menu + "Subject"));
            AddLevel("Counting");
            Game.Click("UI Root/AddSubject/Content/Item");
            AddLevel("Count to ten");
            Game.Click("UI Root/AddSubject/Content/Item");
            Assert.Equal(3, Player.loadedLevel);
            Assert.Equal("Objective: Count to t...", Game.Text(Files + "MENU/Objective"));
            // Choosing the objective stores its id under the objective key, and a positive value
            // shows it was set.
            Assert.True(PlayerPrefs.GetInt("objective") > 0);
        }

        [Fact]
        public void FileNamesWithAToneMarkFirstOrOver25LettersAreListedAndKeptThroughEdit()
        {
            ToFileManage();
            AddFile("\u0E48Lesson");
            AddFile("A very long lesson name for counting");
            // Only labels named Name are read, which skips the count labels in each row. The first
            // label shows a different leading code point from the one typed. The 36-character name
            // is cut to its first 22 characters plus an ellipsis.
            Assert.Equal(new[] { "\uF70ALesson", "A very long lesson nam..." }, Player.Find(Files + "Content").GetComponentsInChildren<UILabel>().Where(l => l.name == "Name").Select(l => l.text).ToArray());
            // Edit is clicked twice, into and out of edit mode, so the rows pass through their
            // edit inputs. The query then checks that the database still holds both names exactly
            // as typed.
            Game.Click(Files + "MENU/Edit");
            Game.Click(Files + "MENU/Edit");
            // Game.Sql returns each row as an object array, and r[0] is the name column, read in
            // id order.
            Assert.Equal(new object[] { "\u0E48Lesson", "A very long lesson name for counting" }, Game.Sql(Game.Data + "/contents/contents.db", "SELECT name FROM contents ORDER BY id").Select(r => r[0]));
        }

        [Fact]
        public void BackGoesOnlyToAnEarlierLevel()
        {
            Game.ToLogin();
            Game.Click("UI Root/LoginPage/Offline");
            AddLevel("Grade 2");
            Game.Click("UI Root/AddSubject/Content/Item");
            AddLevel("Science");
            Game.Click("UI Root/AddSubject/Content/Item");
            // Clicking Objective while on the unit level is not a step back, so the input box
            // still offers Add Unit.
            Game.Click(Menu + "Objective");
            Assert.Equal("Add Unit", Open(Menu + "Add", Box + "Title"));
            // Clicking Grade goes back to the top. Both labels lose their chosen names, and the
            // list shows the single grade added.
            Game.Click(Menu + "Grade");
            Assert.Equal("Subject", Game.Text(Menu + "Subject"));
            Assert.Equal("Grade", Game.Text(Menu + "Grade"));
            Assert.Equal("Add Grade", Open(Menu + "Add", Box + "Title"));
            Assert.Equal(1, Rows("UI Root/AddSubject/Content"));
        }

        /// <summary>
        /// Opens an input box with the button, reads its title and closes the box, so the next step
        /// starts from the bare screen.
        /// </summary>
        static string Open(string button, string title)
        {
            Game.Click(button);
            string text = Game.Text(title);
            Game.Click(Box + "Close");
            return text;
        }

        [Fact]
        public void EditModeRenamesDeletesAndMarksLevels()
        {
            Game.ToLogin();
            Game.Click("UI Root/LoginPage/Offline");
            AddLevel("Grade 1");
            AddLevel("Grade 2");
            AddLevel("Grade 3");
            Game.Click(Menu + "Edit");
            // In edit mode the Grade button takes no click. Player.Click returns false here
            // instead of Game.Click failing the test.
            Assert.False(Player.Click(Menu + "Grade"));
            Game.Click("UI Root/AddSubject/Content/ItemEdit#1/Mark");
            Game.Click("UI Root/AddSubject/Content/ItemEdit#2/Mark");
            Game.Click("UI Root/AddSubject/Content/ItemEdit#3/Mark");
            // With all three rows marked, the button offers to unmark, and pressing it clears
            // every AddSubjectListItemEdit's on flag.
            Assert.Equal("Unmark All", Game.Text("UI Root/AddSubject/EditPanel/MarkAll"));
            Game.Click("UI Root/AddSubject/EditPanel/MarkAll");
            Assert.Equal("Mark All", Game.Text("UI Root/AddSubject/EditPanel/MarkAll"));
            Assert.DoesNotContain(Player.Find("UI Root/AddSubject/Content").GetComponentsInChildren<AddSubjectListItemEdit>(), r => r.on);
            // Only the second row is marked and deleted. ItemEdit#1 still holds Grade 1, so the
            // typing below renames it.
            Game.Click("UI Root/AddSubject/Content/ItemEdit#2/Mark");
            Game.Click("UI Root/AddSubject/EditPanel/Delete");
            Game.Type("UI Root/AddSubject/Content/ItemEdit#1", "First grade");
            Game.Click(Menu + "Edit");
            string[] names = Player.Find("UI Root/AddSubject/Content").GetComponentsInChildren<UILabel>().Select(l => l.text).ToArray();
            Assert.Equal(new[] { "First grade", "Grade 3" }, names);
            // The restart checks that the delete and the rename were stored, not only shown.
            Game.Restart();
            Game.Click("UI Root/LoginPage/Offline");
            Assert.Equal(new[] { "First grade", "Grade 3" }, Player.Find("UI Root/AddSubject/Content").GetComponentsInChildren<UILabel>().Select(l => l.text).ToArray());
        }
    }
}
