/*
 * Provides data access for a Unity quiz-content editor. It reads and writes grades, subjects,
 * units, objectives, contents, questions, choices and file records in SQLite databases, and keeps
 * matching folders under the persistent data path. The first instance to run Awake registers
 * itself as qa and publishes its inspector-assigned SimpleSQLManager as the static dbManager.
 * Initial then builds a DBController whose sqlDB serves catalogue reads, and creates sqlDBQA, a
 * second connection that later points at a per-content qa.db. Most writes and deletes go through
 * dbManager, whose workingName and Initialize calls choose the target file before Execute runs.
 */
using System.IO;
using UnityEngine;
using System.Collections.Generic;
using NAudio.Wave;
using Newtonsoft.Json;
using SimpleSQL;

public class QAController : MonoBehaviour   {

	/// <summary>
	/// Created by Initial for the contents database. OpenDB, CloseDB and the sqlDB connection all
	/// come from it.
	/// </summary>
	public static DBController db;
	/// <summary>
	/// Most query methods store their new query here and also return it. The next query replaces
	/// the field, so callers must keep their own reference to step through results.
	/// </summary>
	static SQLiteQuery qr;

	/// <summary>
	/// Taken from db in Initial. It serves grade/subject/unit/objective/contents reads and the
	/// instance question queries.
	/// </summary>
	public static SQLiteDB sqlDB;
	public static SQLiteDB sqlDBLocal;
    /// <summary>
    /// Created unopened in Initial. OpenDBQA or GetContentsByqfNameMT must open a qa.db file before
    /// the static GetQuestion, GetChoice, GetFileName or count methods can use it.
    /// </summary>
    public static SQLiteDB sqlDBQA;
	public static QAController qa;

	string dbFile;
	string dbPath;

	public string appName;
	public string mainAppName;
	string dbFileName;
	/// <summary>
	/// Content id that every question query filters on through question.cid. It stays 0 until
	/// SetFileID is called.
	/// </summary>
	static int fileID;
	/// <summary>
	/// Read only by GetQuestionForGame and GetQuestionFromContentID, and set through SetFormat.
	/// Overloads that take a formatQuestion parameter shadow this field.
	/// </summary>
	int formatQuestion;
    int countryId;

    /// <summary>
    /// Static copy of _dbManager made in Awake, so every static write or delete needs Awake to have
    /// run first.
    /// </summary>
    public static SimpleSQLManager dbManager;
    public SimpleSQLManager _dbManager;

    public SimpleSQLManager dbQA;
    int num;

    /// <summary>
    /// The first instance claims qa and any later one removes this component. dbManager is assigned
    /// after the check for every instance that runs Awake.
    /// </summary>
    void Awake ()
    {
        if (qa == null)
        {
            qa = this;
        }
        else if (qa != this)
        {
            Destroy(this);
        }
        dbManager = _dbManager;
    }

    // Escapes a value for use inside a quoted SQL literal
    static string Quote(string s)
    {
        // Doubling quotes keeps the value inside its literal: O'Neil becomes O''Neil. A null
        // value, such as an omitted revision, is written as an empty literal.
        return s == null ? string.Empty : s.Replace("'", "''");
    }

    /// <summary>
    /// Copies a bundled database from streaming assets into persistentDataPath/contents only when
    /// no copy exists there. Edits made to an existing copy are therefore never overwritten;
    /// CreateDirectory does nothing when the folder is already present.
    /// </summary>
    public void CopyFile(string dbf)
    {
        if (!File.Exists(Application.persistentDataPath + "/contents/" + dbf))
        {
            Directory.CreateDirectory(Application.persistentDataPath + "/contents");
            File.Copy(Application.streamingAssetsPath + "/" + dbf, Application.persistentDataPath + "/contents/" + dbf);
        }
    }

	/// <summary>
	/// dbf is a file name relative to persistentDataPath/contents. Call CopyFile first so the file
	/// exists there.
	/// </summary>
	public void Initial(string dbf) {
		// Closes the previous DBController and question database before replacing them, so
		// switching databases does not leave the old handles open.
		if(db != null) {
			db.CloseDB();
		}
		if(sqlDBQA != null) {
			sqlDBQA.Close();
		}
        // The handles are closed before this path is built, so an exception further on leaves db
        // and sqlDBQA closed rather than half-replaced.
        dbf = Application.persistentDataPath + "/contents/" + dbf;

        db = new DBController(gameObject, dbf, appName, mainAppName);

		

		// sqlDB must be read from the new controller before OpenDB. Otherwise it would still
		// reference the closed connection.
		sqlDB = db.sqlDB;
        sqlDBQA = new SQLiteDB();

		db.OpenDB();
	}

    public static void OpenDBQA(string fileName)
    {
        // Needs Initial to have created sqlDBQA. fileName is passed through unchanged, so it must
        // be a full path.
        sqlDBQA.Open(fileName);
    }
	public static void OpenDB() {
        Debug.Log("OpenDB");
		db.OpenDB();
	}

	public static void CloseDB() {
        Debug.Log("CloseDB");
		db.CloseDB();
	}

	public void SetFormat(int fq) {
		formatQuestion = fq;
	}

	public static void SetFileID(int fid) {
		fileID = fid;
	}

	/// <summary>
	/// Only value is quoted; tableName and parent are spliced in as written and must be plain
	/// identifiers. For example, GetData("subject", "gid", "3") selects from subject where gid =
	/// '3'.
	/// </summary>
	public static SQLiteQuery GetData(string tableName, string parent,string value) {
		string sql = "SELECT * FROM " + tableName +" WHERE " + parent + " = '" + Quote(value) + "'";
		qr = new SQLiteQuery (sqlDB, sql);
		return qr;
    }

	/// <summary>
	/// Reads the per-content database through sqlDBQA. The instance overloads below read sqlDB
	/// instead.
	/// </summary>
	public static SQLiteQuery GetQuestion(int formatQuestion) {
		string sql = "SELECT * FROM question WHERE question.qfid = '" + formatQuestion + "' AND question.cid ='" + fileID + "'";
        qr = new SQLiteQuery(sqlDBQA, sql);
        return qr;
    }

	public SQLiteQuery GetQuestion(int sort,int formatQuestion) {
		string sql = "SELECT * FROM question WHERE question.sort = '" + sort + "' AND question.qfid = '" + formatQuestion + "' AND question.cid ='" + fileID + "'";
		qr = new SQLiteQuery (sqlDB, sql);
		return qr;
	}

	/// <summary>
	/// Same query as the two-argument overload, but the format comes from the field set by
	/// SetFormat.
	/// </summary>
	public SQLiteQuery GetQuestionForGame(int sort) {
		string sql = "SELECT * FROM question WHERE question.sort = '" + sort + "' AND question.qfid = '" + formatQuestion + "' AND question.cid ='" + fileID + "'";
		qr = new SQLiteQuery (sqlDB, sql);
		return qr;
	}

	public SQLiteQuery GetQuestion() {
		string sql = "SELECT * FROM question WHERE question.cid = '" + fileID + "'";
		qr = new SQLiteQuery (sqlDB, sql);
		return qr;
	}

	/// <summary>
	/// Filters the whole question table with no content id. Called with (true, false), it builds
	/// "WHERE imgid != 0 AND soundid = 0", which selects questions with an image but no sound.
	/// </summary>
	public SQLiteQuery GetAllQuestionFilter(bool getImage, bool getSound) {
		string sql = "SELECT id, qfid FROM question WHERE ";
		
		if(getImage) {
			sql += "imgid != 0 ";
		} else if(!getImage) {
			sql += "imgid = 0 ";
		}

		if(getSound) {
			sql += "AND soundid != 0 ";
		} else if(!getSound) {
			sql += "AND soundid = 0 ";
		}

		qr = new SQLiteQuery (sqlDB, sql);
		return qr;
	}

	/// <summary>
	/// Same media filter as GetAllQuestionFilter, but limited to one question's choices. Called
	/// with (12, false, true), it builds "WHERE choice.qid = '12' AND imgid = 0 AND soundid != 0".
	/// </summary>
	public SQLiteQuery GetChoiceFilter(int qid, bool getImage, bool getSound) {
		string sql = "SELECT id FROM choice WHERE choice.qid ='" + qid + "' ";
		if(getImage) {
			sql += "AND imgid != 0 ";
		} else if(!getImage) {
			sql += "AND imgid = 0 ";
		}
		
		if(getSound) {
			sql += "AND soundid != 0 ";
		} else if(!getSound) {
			sql += "AND soundid = 0 ";
		}
		
		qr = new SQLiteQuery (sqlDB, sql);
		return qr;
	}

	public static SQLiteQuery GetChoice(int qid) {
		string sql = "SELECT * FROM choice WHERE choice.qid = '" + qid + "'";
        qr = new SQLiteQuery(sqlDBQA, sql);
        return qr;
    }

	/// <summary>
	/// Runs through dbManager, so it reads whichever file dbManager currently targets, not sqlDB or
	/// sqlDBQA. It returns 0 when no row matches.
	/// </summary>
	public static int GetQid(int sort, int formatQuestion) {
        var b = false;
        // b reports whether a row was found; 0 means none.
        QID qequestion = dbManager.QueryFirstRecord<QID>(out b,"SELECT id FROM question WHERE question.sort = '" + sort + "' AND question.qfid = '" + formatQuestion + "' AND question.cid = '" + fileID + "'");

        return b ? qequestion.id : 0;
    }

	/// <summary>
	/// Returns only the first matching choice id, or 0 when the question has no choices.
	/// </summary>
	public int GetChoiceid(int qid) {
		string sql = "SELECT id FROM choice WHERE choice.qid = '" + qid + "'";
		qr = new SQLiteQuery (sqlDB, sql);
		if (qr.Step()) {
			return qr.GetInteger ("id");
		}
		return 0;
	}
    /// <summary>
    /// Row shape that QueryFirstRecord fills from the id column.
    /// </summary>
    class QID
    {
        [PrimaryKey]
        public int id { get; set; }
    }

	public static void AttachData() {
        // Step executes the ATTACH on sqlDB, exposing the qa.db tables under the schema name TEMP.
        string sql = "ATTACH DATABASE 'qa.db' as 'TEMP'";
		qr = new SQLiteQuery (sqlDB, sql);
		qr.Step ();
	}

	/// <summary>
	/// fileType selects the join column: with "image", question 5 joins question.imgid to files.id.
	/// Any other fileType leaves sql empty. The method returns null when no row is found.
	/// </summary>
	public static string GetFileName(int id, string table, string fileType) {
		string sql =  string.Empty ;
		if (fileType == "image") {
			sql = "SELECT * FROM " + table + ", files WHERE " + table + ".id = '" + id + "' AND " + table + ".imgid = files.id AND files.filetype = '" + fileType + "'";
		} else if(fileType == "sound") {
			sql = "SELECT * FROM " + table + ", files WHERE " + table + ".id = '" + id + "' AND " + table + ".soundid = files.id AND files.filetype = '" + fileType + "'";
		}
        qr = new SQLiteQuery(sqlDBQA, sql);

        if (qr.Step()){
            return qr.GetString("filename");
		}
        return null ;
	}

	public static SQLiteQuery GetGrade() {
		string sql = "SELECT * FROM grade";
		qr = new SQLiteQuery (sqlDB, sql);
		return qr;
	}

	public static SQLiteQuery GetSubject(int gid) {
		// The catalogue is a chain: grade, then subject (gid), then unit (sid), then objective
		// (uid), then contents (objid). Each getter here filters one level by its parent id.
		string sql = "SELECT * FROM subject WHERE subject.gid = '" + gid + "'";
		qr = new SQLiteQuery (sqlDB, sql);
		return qr;
	}

	public static SQLiteQuery GetUnit(int sid) {
		string sql = "SELECT * FROM unit WHERE unit.sid = '" + sid + "'";
		qr = new SQLiteQuery (sqlDB, sql);

		return qr;
	}

	public static SQLiteQuery GetObjective(int uid) {
		string sql = "SELECT * FROM objective WHERE objective.uid = '" + uid + "'";
		qr = new SQLiteQuery (sqlDB, sql);
		return qr;
	}

	public static int GetLatestIdContents() {
		int getLatestId = 0;
		// MAX over an empty table yields one row whose cid is NULL. The IsNULL check keeps the
		// result at 0 in that case.
		string sql = "SELECT MAX(id) AS cid FROM contents";
		qr = new SQLiteQuery (sqlDB, sql);
		while (qr.Step()) {
			if(qr.IsNULL("cid") == false)
				getLatestId = qr.GetInteger("cid");
		}
		return getLatestId;
	}

	public static SQLiteQuery GetContents(int objid) {
		string sql = "SELECT * FROM contents WHERE contents.objid = '" + objid + "'";
		qr = new SQLiteQuery (sqlDB, sql);
		return qr;
	}

	public static SQLiteQuery GetContentsAll() {
		string sql = "SELECT * FROM contents";
		qr = new SQLiteQuery (sqlDB, sql);
		return qr;
	}

	public static int GetCountContents() {
		int countContent = 0;
		// An aggregate without GROUP BY returns exactly one row, so the loop assigns once and an
		// empty table gives 0.
		string sql = "SELECT COUNT(*) AS count, id FROM contents";
		qr = new SQLiteQuery (sqlDB, sql);
		while (qr.Step()) {
			countContent = qr.GetInteger ("count");
		}
		return countContent;
	}

	public SQLiteQuery GetContentsByqfName(string qfName) {
		// The join returns one row per matching question, so a content with three questions in
		// this format appears three times.
		string sql = "SELECT contents.id AS id, contents.name AS name FROM contents, question, question_format WHERE contents.id = question.cid AND question.qfid = question_format.id AND question_format.format = '" + Quote(qfName) + "' ";
		qr = new SQLiteQuery (sqlDB, sql);
		return qr;
	}

	/// <summary>
	/// For each content row, sqlDBQA is reopened on contents/&lt;id&gt;/qa.db and its questions in
	/// the format are counted. A content is added when the count is positive and its id is not
	/// already listed. For example, with contents 1 and 2 where only 2 has questions, the result is
	/// cid [2]. When the loop ends, sqlDBQA is left open on the last content's file.
	/// </summary>
	public Params GetContentsByqfNameMT(string qfName) {
		Params pr = new Params();
		string sql = "SELECT id, name FROM contents";
		qr = new SQLiteQuery (sqlDB, sql);
		while (qr.Step()) {

            // Closing first lets the same handle move to the next content's database on each pass.
            sqlDBQA.Close();
			sqlDBQA.Open(Application.persistentDataPath + "/contents/" + qr.GetInteger("id") + "/qa.db");

			sql = "SELECT COUNT(question.id) AS count FROM question_format, question WHERE question_format.format = '" + Quote(qfName) + "' AND question.cid = '" + qr.GetInteger("id") + "' AND question.qfid = question_format.id";
            SQLiteQuery qrx = new SQLiteQuery(sqlDBQA, sql);
            while (qrx.Step()) {
                print("qrx.GetInteger(\"count\")   " + qrx.GetInteger("count"));
                if (qrx.GetInteger("count") > 0 && ArrayManager.CheckRepeatArray(pr.cid, qr.GetInteger("id")) == false) {
					// Both arrays grow by one together, so index i in cid and cname always
					// describes the same content.
					System.Array.Resize(ref pr.cid,pr.cid.Length + 1);
					System.Array.Resize(ref pr.cname,pr.cname.Length + 1);
					pr.cid[pr.cid.Length - 1] = qr.GetInteger ("id");
					pr.cname[pr.cname.Length - 1] = qr.GetString ("name");
					print ("Name: " + qr.GetString ("name"));
				}
			}
			qrx.Release();
		}
		return pr;
	}

    /// <summary>
    /// Parallel arrays that start empty, so a result with no matches has Length 0 rather than null.
    /// </summary>
    public class Params
    {
        public int[] cid = new int[0];
        public string[] cname = new string[0];
    }

	public static int GetQuestionByContent(int cid, string format) {
		// Counts the content's questions in the named format in the database sqlDBQA has open. It
		// returns 0 when no row comes back.
		string sql = "SELECT COUNT(question.id) AS count FROM question, question_format WHERE question.cid = '" + cid + "' AND question.qfid = question_format.id AND question_format.format = '" + Quote(format) + "'";
        qr = new SQLiteQuery(sqlDBQA, sql);
        if (qr.Step()) {
            int countContent = qr.GetInteger("count");
            return countContent;
        }
        return 0 ;
	}

	public static string GetContentsById(int cid) {
		string getContentName = string.Empty;
		// The loop keeps the last row's name; with no row the result is an empty string.
		string sql = "SELECT name FROM contents WHERE contents.id = '" + cid + "'";
		qr = new SQLiteQuery (sqlDB, sql);
		while (qr.Step()) {
			getContentName = qr.GetString("name");
		}
		return getContentName;
	}

	public SQLiteQuery GetProfile(int id) {
		string sql = "SELECT * FROM profile WHERE profile.id = '" + id + "'";
		qr = new SQLiteQuery (sqlDB, sql);
		return qr;
	}

	public SQLiteQuery GetContentsFromProfileId(int id) {
		string sql = "SELECT * FROM profile_contents WHERE profile_contents.pid = '" + id + "'";
		qr = new SQLiteQuery (sqlDB, sql);
		return qr;
	}

	public SQLiteQuery GetQuestionFromContentID(int id) {
		string sql = "SELECT * FROM question WHERE question.cid ='" + id + "' AND question.qfid = '" + formatQuestion + "'";
		qr = new SQLiteQuery(sqlDB, sql);
		print (sql);
		return qr;
	}

	public static SQLiteQuery GetFormatQuestion () {
		string sql = "SELECT * FROM question_format";
		qr = new SQLiteQuery(sqlDB, sql);
		return qr;	
	}

	public static int CountQuestionByContent(int cid, string format) {
		// Performs the same count as GetQuestionByContent against sqlDBQA.
		string sql = "SELECT COUNT(question.id) AS count FROM question, question_format WHERE question.cid = '" + cid + "' AND question.qfid = question_format.id AND question_format.format = '" + Quote(format) + "'";
        qr = new SQLiteQuery(sqlDBQA, sql);
        if (qr.Step()) {
            int countContent = qr.GetInteger("count");
            return countContent;
        }
        return 0 ;
	}

	public static void SaveGrade(string grade, int sort, string revision = null) {
		// Values follow the table's column order: id as NULL, then name, sort and revision. The
		// insert is followed by LogInNew.LockFile, like the other Save* methods on sqlDB.
		string  sql = "INSERT INTO grade VALUES (NULL ,'" + Quote(grade) + "', '" + sort + "', '" + Quote(revision) + "')";

		SQLiteQuery qr = new SQLiteQuery (sqlDB, sql);
		qr.Step ();
		qr.Release ();
		
		LogInNew.LockFile(LogInNew.funnyNumber);
    }

	public static void SaveSubject(string subject, int gid, int sort, string revision = null) {
		// Column order here is id, then parent gid, name, sort and revision; unit and objective
		// follow the same pattern with their own parent ids.
		string sql = "INSERT INTO subject VALUES (NULL ,'" + gid + "', '" + Quote(subject) + "', '" + sort + "', '" + Quote(revision) + "')";
		
		SQLiteQuery qr = new SQLiteQuery (sqlDB, sql);
		qr.Step ();
		qr.Release ();

		LogInNew.LockFile(LogInNew.funnyNumber);
	}

	public static void SaveUnit(string unit, int sid, int sort, string revision = null) {
		string sql = "INSERT INTO unit VALUES (NULL ,'" + sid + "', '" + Quote(unit) + "', '" + sort + "', '" + Quote(revision) + "')";
		
		SQLiteQuery qr = new SQLiteQuery (sqlDB, sql);
		qr.Step ();
		qr.Release ();
		
		LogInNew.LockFile(LogInNew.funnyNumber);
	}

	public static void SaveObjective(string objective, int uid, int sort, string revision = null) {
		string sql = "INSERT INTO objective VALUES (NULL ,'" + uid + "', '" + Quote(objective) + "', '" + sort + "', '" + Quote(revision) + "')";
		
		SQLiteQuery qr = new SQLiteQuery (sqlDB, sql);
		qr.Step ();
		qr.Release ();
		
		LogInNew.LockFile(LogInNew.funnyNumber);
	}

	/// <summary>
	/// Finds a free name before inserting. If "Math" and "Math (1)" both exist, the loop tries
	/// "Math (1)" and then "Math (2)", and inserts "Math (2)". Each suffix is built from the
	/// original name, so names never nest as "Math (1) (1)".
	/// </summary>
	public static void SaveContents(string contentName, int objid, int ownerid, string revision = null) {
        // Check duplicate
        bool bln;
        int count = 0;
        string o_contentname = string.Empty;
        o_contentname = contentName;
        var countnamecontents = dbManager.QueryFirstRecord<CountNameContents>(out bln, "SELECT COUNT(name) as countName from contents WHERE name = ?",contentName);
        while (true)
        {
            countnamecontents = dbManager.QueryFirstRecord<CountNameContents>(out bln, "SELECT COUNT(name) as countName from contents WHERE name = ?",contentName);
            if (countnamecontents.countName > 0)
            {
                count++;
                contentName = o_contentname +" ("+count.ToString()+")" ;
            }
            else
            {
                count = 0;
                break;
            }
        }

        // Inserts objid, the deduplicated name, isshared 'true', ownerid, sort 0 and revision 0.
        // The revision argument is not used here.
        dbManager.Execute("INSERT INTO contents VALUES (NULL , ?, ?, 'true', ?, 0, ?)", objid , contentName , ownerid , 0);
	}

	public class CountNameContents
    {
        [PrimaryKey]
        public int countName { get; set; }
    }

	public static void SaveQuestion(int qfid, int contentid, string question, int sort, string imgid, string soundid, int score, string description, bool status, string revision = null) {
        // Null, empty and "0" all become "0", so the imgid = 0 and soundid = 0 filters treat a
        // question without media consistently.
        if (imgid == null || imgid == string.Empty || imgid == "0")
            imgid = "0";

		if (soundid == null || soundid == string.Empty || soundid == "0")
			soundid = "0";


        // With synchronous off, SQLite stops waiting for writes to reach disk before continuing,
        // which speeds up repeated inserts.
        dbManager.Execute("pragma synchronous = off;");
        dbManager.Execute("INSERT INTO question VALUES (NULL, ?, ?, ?, ?, ?, ?, ?,?,?,?)", qfid, contentid, question, sort, imgid, soundid, 0, score, description , status);
    }

	public static void SaveChoice(int qid, string choice, string imgid, string soundid, string answer1, string answer2, string answer3, string answer4 , int score, string description, string revision = null) {
		// Unlike SaveQuestion, imgid and soundid are stored exactly as passed, with a literal 0 in
		// the fifth value slot.
		dbManager.Execute("INSERT INTO choice VALUES (NULL, ?, ?, ?, ?, ?,?,?,?,?,?,?)", qid , choice, imgid , soundid, 0, answer1 , answer2, answer3 , answer4 , score , description);
	}

    /// <summary>
    /// Inserts filetype and path, then returns MAX(id) from files as the new record's id. This
    /// assumes no other insert into files happens between the two statements.
    /// </summary>
    public static int SaveFile(string path, string filetype)
    {
        dbManager.Execute("pragma synchronous = off;");
        dbManager.Execute("INSERT INTO files VALUES (NULL, ?, ?, 0)",filetype,path);

        var b = false;
        Latestfid lfid = dbManager.QueryFirstRecord<Latestfid>(out b, "SELECT MAX(id) as fid from files");
        return lfid.fid;
    }
    public class Latestfid
    {
        [PrimaryKey]
        public int fid { get; set; }
    }


	/// <summary>
	/// workingName must be set before Initialize(true) so the manager opens
	/// contents/&lt;cid&gt;/qa.db. The UPDATE has no WHERE clause, so every question in that file
	/// takes the new cid. Initialize(false) runs afterwards.
	/// </summary>
	public static void EditQuestionSetNewCid(int cid) {
        dbManager.workingName = "contents/" + cid + "/qa.db";

        dbManager.Initialize(true);
        dbManager.Execute("pragma synchronous = off;");
        dbManager.Execute("UPDATE question SET'cid' = ? ", cid);
        dbManager.Initialize(false);
	}

	public static void EditContents(int id, string contentName) {

        print("EDIT :" + contentName + ":" + id);
      
        // Retargets dbManager at the shared contents database. The update also resets isshared,
        // ownerid, sort and revision to fixed values along with the new name.
        dbManager.workingName = "contents/contents.db";

        dbManager.Initialize(true);
        dbManager.Execute("UPDATE contents SET'name' = ? , 'isshared' = 'true' , 'ownerid' = '1' , 'sort' = '0' , 'revision' = '0' WHERE id = ?", contentName , id);    
	}

	/// <summary>
	/// Renames a grade, subject, unit or objective; the table and its name column are both called
	/// after the level.
	/// </summary>
	public static void EditLevel(string level, int id, string name) {
		// level is spliced in as both table and column name. For example, EditLevel("unit", 4,
		// "Fractions") sets unit.unit to "Fractions" for id 4.
		dbManager.workingName = "contents/contents.db";
		dbManager.Initialize(true);
		dbManager.Execute("UPDATE " + level + " SET " + level + " = ? WHERE id = ?", name, id);
	}

	public static void DeleteData(int id, string tableName, string parent) {
        // Each call leaves dbManager on contents/contents.db, so any query a caller runs
        // afterwards reads that file.
        dbManager.Initialize(false);
        dbManager.workingName = "contents/contents.db";
        dbManager.Initialize(true);
        dbManager.Execute("pragma synchronous = off;");
        dbManager.Execute("DELETE FROM " + tableName + " WHERE " + parent + " = '" + id + "'");
	}

    // Class for get data files
    public class QData
    {
        [PrimaryKey]
        public int id { get; set; }
        public int imgid { get; set; }
        public int soundid { get; set; }
    }

    public class CData
    {
        [PrimaryKey]
        public int id { get; set; }
        public int imgid { get; set; }
        public int soundid { get; set; }
    }

    public class FileData
    {
        [PrimaryKey]
        public int id { get; set; }
        public string filename { get; set; }
    }

    /// <summary>
    /// For each question, the files rows for its media and its choices' media are removed, then its
    /// choice rows. After that the question rows go, and finally the folder contents/&lt;cid&gt; on
    /// disk. The first DeleteData call moves dbManager to contents.db for the later choice queries.
    /// </summary>
    public static void DeleteQuestionFromCid(int cid)
    {
        // name db class, 
        //      qid  , delete in qid table
        //      (q imgid , q soundid) , delete in file table
        //      (c imgid , c soundid) , delete in file table
        List<QData> ListQ = dbManager.Query<QData>("SELECT id,imgid,soundid FROM question WHERE cid = '" + cid + "'");
        print("SELECT id,imgid,soundid FROM question WHERE cid = '" + cid + "'");

        // หาไฟล์ของคำถามและคำถาม
        foreach (QData qd in ListQ)
        {
            if (qd.imgid > 0)
                DeleteFileByID(qd.imgid,cid + "/" + qd.id);

            if (qd.soundid > 0)
                DeleteFileByID(qd.soundid, cid + "/" + qd.id);

            List<CData> ListC = dbManager.Query<CData>("SELECT id,imgid,soundid FROM choice WHERE qid = '" + qd.id + "'");

            // หาไฟล์และคำตอบ
            int count = 0;
            foreach (CData ch in ListC)
            {
                if(ch.imgid > 0)
                    DeleteFileByID(ch.imgid, cid + "/" + qd.id + "/" + count);

                if(ch.soundid > 0)
                    DeleteFileByID(ch.soundid, cid + "/" + qd.id + "/" + count);    
            }

            DeleteData(qd.id, "choice", "qid");
        }

        DeleteData(cid, "question", "cid");


        DeleteFolder(cid.ToString());
    }

	/// <summary>
	/// Works inside contents/&lt;cid&gt;/qa.db. It deletes each question with its choices and their
	/// files rows, then any remaining question rows for the cid. No folder on disk is removed.
	/// </summary>
	public static void DeleteQuestionFromCidwithoutFile(int cid) {
        dbManager.workingName = "contents/" + cid + "/qa.db";
        dbManager.Execute("pragma synchronous = off;");

        dbManager.Initialize(true);
        dbManager.Execute("pragma synchronous = off;");
        List<QData> ListQ = dbManager.Query<QData>("SELECT id,imgid,soundid FROM question WHERE cid = '" + cid + "'");
        
       
        foreach (QData qd in ListQ)
        {
            DeleteQuestion(qd.id, cid);
        }

        dbManager.Execute("DELETE FROM question WHERE cid = '" + cid + "'");
            dbManager.Initialize(false);    
    }

    public static void DeleteQuestion(int qid , int cid)
    {
        List<CData> ListC = dbManager.Query<CData>("SELECT id, imgid, soundid FROM choice WHERE qid = '" + qid + "'");
        // The counter only builds the path string for DeleteFileByID; it does not affect which
        // rows are deleted.
        int count = 1;
        foreach (CData cd in ListC)
        {
            DeleteFileByID(cd.imgid, cid+ "/" + qid + "/" + count);
            DeleteFileByID(cd.soundid, cid + "/" + qid + "/" + count);
            count++;
        }

        // Choices are deleted before their question, so no choice row is left pointing at a
        // missing question.
        dbManager.Execute("DELETE FROM choice WHERE qid = '" + qid + "'");



        List<QData> ListQ = dbManager.Query<QData>("SELECT id, imgid, soundid FROM question WHERE id = '" + qid + "'");
        foreach(QData qd in ListQ)
        {
            DeleteFileByID(qd.imgid, cid + "/" + qid);
            DeleteFileByID(qd.soundid, cid + "/" + qid);

        }
       
        dbManager.Execute("DELETE FROM question WHERE id = '" + qid + "'");
    }

    public static void SaveToFolder(string srcPath,string desPath,string fileName)
    {
        print("srcPath : " + srcPath + "\ndesPath : " + desPath + "\nfileName : " + fileName);
        // Check old file and no file
        if (desPath + "/" + fileName == srcPath || srcPath == string.Empty)
        {
            print("it's old file");
            return;
        }
 
        // Check folder exists
        if (!Directory.Exists(desPath))
        {
            Directory.CreateDirectory(desPath);
        }

        // Check file exists
        if (File.Exists(desPath + "/" + fileName))
        {
            // A name clash appends "temp" to the whole name, so "a.wav" becomes "a.wavtemp" and
            // the existing file is left untouched.
            fileName += "temp";
        }

        // The extension check ignores case, so ".MP3" is also converted. Any other extension is
        // copied byte for byte.
        if (Path.GetExtension(srcPath).ToLower() == ".mp3")
        {
            print("MP3");
            Mp3ToWav(srcPath, desPath + "/" + fileName);
        }
        else {
            print("WAV");
            File.Copy(srcPath, desPath + "/" + fileName, true);
        }
    }

    // It convert mp3 file to wav file
    public static void Mp3ToWav(string file, string output)
    {
        using (Mp3FileReader reader = new Mp3FileReader(file))
        {
            WaveFileWriter.CreateWaveFile(output, reader);
        }
    }

    /// <summary>
    /// folderName is relative to persistentDataPath/contents. Delete(true) removes everything
    /// inside the folder.
    /// </summary>
    public static void DeleteFolder(string folderName)
    {
        print("DEL FOLDER");
        string path = Application.persistentDataPath + "/contents/" + folderName;
        DirectoryInfo folder = new DirectoryInfo(path);

        // Check exists folder
        if (folder.Exists)
        {
            folder.Delete(true);
        }
        else
        {
            print("No folder in this path! : " + path);
        }

    }

	/// <summary>
	/// Removes only the files record in the database dbManager currently targets; nothing on disk
	/// is touched here.
	/// </summary>
	public static void DeleteFileByID(int id,string path) {
		dbManager.Execute("DELETE FROM files WHERE id = '" + id + "'");
    }

	/// <summary>
	/// filePath is relative to persistentDataPath/contents. A missing file is only logged.
	/// </summary>
	public void DeleteFile(string filePath) {
        print("DEL FILE");
        string path = Application.persistentDataPath + "/contents/" + filePath;
		// Check file exists
		if (File.Exists (path)) {
			File.Delete(path);
		} else {
            print("No file in this path! : " + path);
		}
    }

	public void DeleteDirectoryIfEmpty(string path) {
        // path is relative to the contents folder, like DeleteFile and DeleteFolder.
        path = Application.persistentDataPath + "/contents/" + path;
		// Only a folder with no files and no subfolders is removed.
		if(Directory.Exists(path) && Directory.GetFileSystemEntries(path).Length == 0) {
			Directory.Delete(path,true);	
		}
	}
}
