/*
 * Saves any value as JSON text in a file under the persistent data path and loads it back. Load
 * returns the caller's default when the file does not exist. DataList holds five top scores that
 * start at zero.
 */
using System.IO;
using UnityEngine;
using System.Security.Cryptography;
using System;
using Mono.Data.SqliteClient;
using Newtonsoft.Json;

public static class DataControl<T>
{
    public static void Save(string fileName, T data)
    {
        System.Environment.SetEnvironmentVariable("MONO_REFLECTION_SERIALIZER", "yes");
        string json = JsonConvert.SerializeObject(data);
        File.WriteAllText(Application.persistentDataPath + Path.DirectorySeparatorChar + fileName, json);
    }

    public static T Load(string fileName, T data)
    {
        System.Environment.SetEnvironmentVariable("MONO_REFLECTION_SERIALIZER", "yes");

        string path = Application.persistentDataPath + Path.DirectorySeparatorChar + fileName;

        if (File.Exists(path))
        {
            // If the file exists its content replaces the default completely, and a file holding
            // only "null" gives null for reference types.
            data = JsonConvert.DeserializeObject<T>(File.ReadAllText(path));
        }
        return data;
    }
}

[Serializable()]
public class DataList
{
    public int[] TopScore = new int[5];

    public DataList()
    {
        for (int i = 0; i < TopScore.Length; i++)
        {
            TopScore[i] = 0;
        }
    }

    public void SetScore(int[] score)
    {
        // Stores the caller's array itself, so later changes to that array also change TopScore.
        this.TopScore = score;
    }

    public int[] GetScore()
    {
        return TopScore;
    }
}
