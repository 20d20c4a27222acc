/*
 * Opens a SQLite localization database from streaming assets at start, then copies its strings
 * into PlayerPrefs so other components can read text by key. InitialLocalize stores a default
 * language id and name when none are saved. It then looks up the text of every vocab param for the
 * selected language id and writes it under the param name. It also writes the language names and
 * ids as numbered keys. The connection stays open until OnDestroy closes it.
 */
using UnityEngine;
using SimpleSQL;

public class LocalizeController : MonoBehaviour 
{
	private SQLiteQuery qr;
	private SQLiteDB sqlDBLocal;
	private string countryId;

	public string localDB = "localize.db";

	void Start ()
	{
		InitialLocalize(localDB);
	}

	void OnDestroy ()
	{
		if(sqlDBLocal != null)
			sqlDBLocal.Close();
	}

	public void InitialLocalize(string localDB)
	{
		sqlDBLocal = new SQLiteDB();
		
		string path = Application.streamingAssetsPath+"/"+localDB;
		
		sqlDBLocal.Open(path);
		// GetInt returns 0 for an absent key, so 0 counts as "not set" and is replaced by the
		// default id; a stored value is written back unchanged.
		PlayerPrefs.SetInt("localSelected", PlayerPrefs.GetInt("localSelected") == 0 ? 36 : PlayerPrefs.GetInt("localSelected"));
		PlayerPrefs.SetString("localNameSelected", PlayerPrefs.GetString("localNameSelected") == string.Empty ? "Thai" : PlayerPrefs.GetString("localNameSelected"));
		
		SQLiteQuery uniqList = GetAllUniqName();
		while(uniqList.Step()) 
		{
			// If no row matches the selected language, the key is set to an empty string.
			PlayerPrefs.SetString(uniqList.GetString("param") , GetCountriesByUniq(uniqList.GetString("param")));
		}

		int count = 0;
		foreach(string text in GetListLanguage("name")) 
		{
			count += 1;
			// Keys start at 1, so three languages give localName1 to localName3. The id loop below
			// pairs localIdN with localNameN only because both read the table in the same order.
			PlayerPrefs.SetString("localName"+count, text);
		}

		count = 0;
		foreach(string text in GetListLanguage("id")) 
		{
			count += 1;
			PlayerPrefs.SetInt("localId"+count, int.Parse(text));
		}

		PlayerPrefs.Save();
	}
	
	public string[] GetListLanguage(string name)
	{
		string[] list = new string[0];
		string query = "SELECT * FROM language";
		qr = new SQLiteQuery(sqlDBLocal, query);

		while (qr.Step()) 
		{
			// The array grows by one slot per row, so its length equals the row count; an argument
			// other than "name" or "id" leaves null entries.
			System.Array.Resize (ref list, list.Length+1);
			if(name == "name")
			{
				list[list.Length-1] = qr.GetString("name");
			}
			else if(name == "id")
			{
				list[list.Length-1] = qr.GetInteger("id").ToString();
			}
		}

		return list;
	}

	public int GetIdLanguageFromAlias(string name)
	{
		int id = 0;
		// Doubling single quotes keeps a name containing an apostrophe inside the quoted SQL
		// literal.
		string safeName = name == null ? null : name.Replace("'", "''");
		string query = "SELECT id FROM language WHERE name = '"+safeName+"'";
		qr = new SQLiteQuery(sqlDBLocal, query);
		
		
		while (qr.Step()) 
		{
			// With several matches the last row's id wins; with no match the method returns 0.
			id = qr.GetInteger("id");
		}
		
		return id;
	}

	public SQLiteQuery GetAllUniqName()
	{		
		string query = "SELECT * FROM vocab";
		qr = new SQLiteQuery(sqlDBLocal, query);
		
		return qr;
	}

	public string GetCountriesByUniq(string vocab)
	{
		string first = string.Empty;
		string safeVocab = vocab == null ? null : vocab.Replace("'", "''");
		string query = "SELECT matchVocab.text AS word " +
			" FROM vocab, matchVocab " +
				" WHERE matchVocab.vid = vocab.id AND matchVocab.langid = '"+ PlayerPrefs.GetInt("localSelected") +"' AND vocab.param = '"+safeVocab+"' ";
		SQLiteQuery qr = new SQLiteQuery(sqlDBLocal, query);
		
		while (qr.Step()) 
		{
			// The text from the last matching row wins.
			first = qr.GetString("word");
		}
		
		return first;
	}
}
