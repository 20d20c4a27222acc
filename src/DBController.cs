/*
 * Holds a SQLiteDB and the database path given to the constructor; OpenDB and CloseDB open and
 * close that path, and callers reach the database through sqlDB. The constructor also makes sure a
 * contents directory exists in the persistent data path, after replacing appName with mainAppName
 * in that path. isCopyCompleted returns a new checkParams whose fields keep their defaults.
 */
using Mono.Data.Sqlite;
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class DBController 
{
    public void OpenDB()
    {
        sqlDB.Open(dbPath);
    }
    public void CloseDB()
    {
        sqlDB.Close();
    }
    public SQLiteDB sqlDB;
    SQLiteQuery qr;

    string dbPath;

    int formatQuestion;

    public DBController(GameObject go, string dbf, string appName, string mainAppName)
    {
        sqlDB = new SQLiteDB();
        // string.Replace changes every occurrence of appName in the path, not just the last folder
        // name.
        if (!Directory.Exists(Application.persistentDataPath.Replace(appName, mainAppName) + "/contents"))
        {
            Directory.CreateDirectory(Application.persistentDataPath.Replace(appName, mainAppName) + "/contents/");
        }
        dbPath = dbf;
    }

    public checkParams isCopyCompleted()
    {
        checkParams cp = new checkParams();
        return cp;

    }

    public class checkParams
    {
        public bool isCompleted;
        public bool isExisted;
        public string dbpath;
    }
}
