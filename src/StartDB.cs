/*
 * Runs at startup. Records the skipLogin flag in PlayerPrefs and makes sure the user's contents
 * folder and contents.db exist. A legacy single qa.db is migrated into the per-file layout, and
 * scene 1 is loaded two seconds later. The migration copies each contents row into contents.db and
 * gives each file a folder named by its id, holding a fresh copy of the bundled qa.db. That file's
 * questions, choices and referenced media rows are then written into it. The static connections,
 * commands and readers hold whichever objects the migration loops are working with at the time.
 */
using UnityEngine;
using System.IO;
using System.Collections;
using System.Data;
using Mono.Data.SqliteClient;

public class StartDB : MonoBehaviour 
{

	public	bool	skipLogin;
	string	query;
	public	static	IDbConnection freeConn;
	public	static	IDbConnection paidConn;
	public	static	IDbConnection qaConn;
	public	static	IDbCommand freeCmd;
	public	static	IDbCommand freeCmdQA;
	public	static	IDbCommand freeCmdQAr;
	public	static	IDbCommand freeCmdQAC;
	public	static	IDbCommand paidCmd;
	public	static	IDbCommand qaCmd;
	public	static	IDataReader freeReader;
	public	static	IDataReader freeReaderQA;
	public	static	IDataReader freeReaderQAr;
	public	static	IDataReader freeReaderQAC;
	public	static	IDataReader paidReader;
	public	static	IDataReader qaReader;
	
	IEnumerator Start() {
		if(skipLogin)
			PlayerPrefs.SetInt("skipLogin",1);
		else
			PlayerPrefs.SetInt("skipLogin",0);
		
		PlayerPrefs.Save();

		string	pathFreeDB = Application.persistentDataPath+"/contents/qa.db";
		string	pathSrcPaidDB = Application.streamingAssetsPath+"/contents.db";
		string	pathDesPaidDB = Application.persistentDataPath+"/contents/contents.db";

		if(!Directory.Exists(Application.persistentDataPath+"/contents")) {
			Directory.CreateDirectory(Application.persistentDataPath+"/contents");
			// A frame passes between creating the folder and copying the bundled contents.db into
			// it; this copy does not overwrite.
			yield return new WaitForEndOfFrame();
			File.Copy(Application.streamingAssetsPath+"/contents.db",Application.persistentDataPath+"/contents/contents.db",false);			
		}
		// If both databases exist, the legacy file is deleted without migrating, so the migration
		// below only runs when contents.db is absent, and starts from a copy of the bundled one.
		if(File.Exists(pathDesPaidDB) && File.Exists(pathFreeDB))
			File.Delete(pathFreeDB);
		
		if(File.Exists(pathFreeDB) && !File.Exists(pathDesPaidDB))
		{
			// The bundled contents.db is copied first, so the migrated contents have their table.
			File.Copy(pathSrcPaidDB, pathDesPaidDB);
			freeConn = new SqliteConnection("URI=file:"+pathFreeDB);
			freeConn.Open();
			freeCmd = freeConn.CreateCommand();
			freeCmd.CommandText = "SELECT * FROM contents";
			freeReader = freeCmd.ExecuteReader();
			paidConn = new SqliteConnection("URI=file:"+pathDesPaidDB);
			paidConn.Open();
			
			while(freeReader.Read()) {
				// Folder named by the content id, e.g. contents/7. The template is copied with
				// overwrite, so an existing qa.db there is replaced.
				string newPath = Application.persistentDataPath + "/contents/" + freeReader.GetInt32(0);
				if (!Directory.Exists(newPath)) {
					Directory.CreateDirectory(newPath);
				}
				File.Copy(Application.streamingAssetsPath + "/qa.db", newPath + "/qa.db",true);
				paidCmd = paidConn.CreateCommand();
				// Legacy columns read by position: 0 id, 2 name, 3 isshared, 4 ownerid, 5 sort, 6
				// revision. Every migrated row gets objid 1, and text values pass through Escape.
				paidCmd.CommandText = "INSERT INTO contents (id, objid, name, isshared, ownerid, sort, revision) VALUES ('" + freeReader.GetInt32(0) + "', '1', '" + Escape(freeReader.GetString(2)) + "', '"+Escape(freeReader.GetString(3))+"', '" + freeReader.GetInt32(4) + "', '"+freeReader.GetInt32(5)+"', '"+freeReader.GetInt32(6)+"')";
				paidCmd.ExecuteNonQuery();
				freeCmdQA = freeConn.CreateCommand();
				// Only the questions of this content id are copied, into this file's own qa.db.
				freeCmdQA.CommandText = "SELECT * FROM question WHERE cid = '"+freeReader.GetInt32(0)+"'";
				freeReaderQA = freeCmdQA.ExecuteReader();
				freeCmdQAr = freeConn.CreateCommand();
				qaConn = new SqliteConnection("URI=file:"+newPath+"/qa.db");
				qaConn.Open();
				while (freeReaderQA.Read()) {
					
					
					// The referenced file rows are copied: those of the image id and the sound id
					// when the image id is non-zero, otherwise that of the sound id.
					if(freeReaderQA.GetInt32(5) != 0 || freeReaderQA.GetInt32(6) != 0) {
					
						if(freeReaderQA.GetInt32(5) != 0) {
							freeCmdQAr.CommandText = "SELECT * FROM files WHERE id = '"+freeReaderQA.GetInt32(5)+"' OR id = $sound";
							BindSound(freeCmdQAr, freeReaderQA.GetInt32(6));
						}
						else if(freeReaderQA.GetInt32(6) != 0) {
							freeCmdQAr.CommandText = "SELECT * FROM files WHERE id = '"+freeReaderQA.GetInt32(6)+"'";
						}
						
						freeReaderQAr = freeCmdQAr.ExecuteReader();
						while(freeReaderQAr.Read()) {
							
							qaCmd = qaConn.CreateCommand();
							qaCmd.CommandText = "INSERT INTO files (id, filetype, filename, revision) VALUES ('" + freeReaderQAr.GetInt32(0) + "', '" + Escape(freeReaderQAr.GetString(1)) + "', '" + Escape(freeReaderQAr.GetString(2)) + "', '"+freeReaderQAr.GetInt32(3)+"')";
							qaReader = qaCmd.ExecuteReader();
						}
						
					}
					
					qaCmd = qaConn.CreateCommand();
					// Legacy column i fills the i-th listed column, so columns 5 and 6 are the
					// image and sound ids checked above.
					qaCmd.CommandText = "INSERT INTO question (id, qfid, cid , question, sort, imgid, soundid, revision) VALUES ('" + freeReaderQA.GetInt32(0) + "', '" + freeReaderQA.GetInt32(1) + "', '" + freeReaderQA.GetInt32(2) + "', '" + Escape(freeReaderQA.GetString(3)) + "', '" + freeReaderQA.GetInt32(4) + "', '"+freeReaderQA.GetInt32(5)+"', '"+freeReaderQA.GetInt32(6) + "', '"+freeReaderQA.GetInt32(7)+"')";
					qaReader = qaCmd.ExecuteReader();
					freeCmdQAC = freeConn.CreateCommand();
					// Choices are read by question id; their columns 3 and 4 are image and sound
					// ids, handled the same way as the question's.
					freeCmdQAC.CommandText = "SELECT * FROM choice WHERE qid = '"+freeReaderQA.GetInt32(0)+"'";
					freeReaderQAC = freeCmdQAC.ExecuteReader();
					// A fresh command with no parameters bound is used for the choices' file
					// lookups.
					freeCmdQAr = freeConn.CreateCommand();
					while (freeReaderQAC.Read()) {
						
						if(freeReaderQAC.GetInt32(3) != 0 || freeReaderQAC.GetInt32(4) != 0) {
							if(freeReaderQAC.GetInt32(3) != 0) {
								freeCmdQAC = freeConn.CreateCommand();
								freeCmdQAr.CommandText = "SELECT * FROM files WHERE id = '"+freeReaderQAC.GetInt32(3)+"' OR id = $sound";
								BindSound(freeCmdQAr, freeReaderQAC.GetInt32(4));
							}
							else if(freeReaderQAC.GetInt32(4) != 0) {
								freeCmdQAC = freeConn.CreateCommand();
								freeCmdQAr.CommandText = "SELECT * FROM files WHERE id = '"+freeReaderQAC.GetInt32(4)+"'";
							}
							
							freeReaderQAr = freeCmdQAr.ExecuteReader();
							while(freeReaderQAr.Read()) {
								qaCmd = qaConn.CreateCommand();
								qaCmd.CommandText = "INSERT INTO files (id, filetype, filename, revision) VALUES ('" + freeReaderQAr.GetInt32(0) + "', '" + Escape(freeReaderQAr.GetString(1)) + "', '" + Escape(freeReaderQAr.GetString(2)) + "', '"+freeReaderQAr.GetInt32(3)+"')";
								qaReader = qaCmd.ExecuteReader();
							}
						}
						
						qaCmd = qaConn.CreateCommand();
						qaCmd.CommandText = "INSERT INTO choice (id, qid, choice, imgid, soundid, revision) VALUES ('" + freeReaderQAC.GetInt32(0) + "', '" + freeReaderQAC.GetInt32(1) + "', '" + Escape(freeReaderQAC.GetString(2)) + "', '"+freeReaderQAC.GetInt32(3)+"', '"+freeReaderQAC.GetInt32(4)+"', '"+freeReaderQAC.GetInt32(5)+"')";
						qaReader = qaCmd.ExecuteReader();
						
					}
					
				}
				// Each file's qa.db is closed before the next contents row. The legacy file is
				// deleted only after both remaining connections close.
				qaConn.Close();
			}
			
			freeConn.Close();
			paidConn.Close();
			File.Delete(pathFreeDB);
		}
		
		
		
			// Runs whether or not a migration happened; ChangeScene loads build index 1 after 2
			// seconds.
			Invoke("ChangeScene",2);
	}
	
	/// <summary>
	/// Doubles single quotes so a value can sit inside a single-quoted SQL literal: it's becomes
	/// it''s.
	/// </summary>
	static string Escape(string value) {
		return value.Replace("'", "''");
	}
	
	/// <summary>
	/// Gives the command's $sound the sound id whose file row is copied beside the image's.
	/// </summary>
	static void BindSound(IDbCommand cmd, int soundid) {
		IDbDataParameter sound = cmd.CreateParameter();
		sound.ParameterName = "$sound";
		sound.Value = soundid;
		// Clearing first means a command bound more than once still carries a single $sound.
		cmd.Parameters.Clear();
		cmd.Parameters.Add(sound);
	}
	
	void ChangeScene() {
		Application.LoadLevel(1);
	}
}
