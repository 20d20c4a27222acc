using System;
using System.Diagnostics;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Data.Sqlite;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>Starts the program as its start does, on a fresh data folder, and drives it like the console.</summary>
    public static class Game
    {
        public static string Data { get { return Application.persistentDataPath; } }

        /// <summary>A fresh player on an empty data folder, with the start's settings and scenes; prepare runs before scene 0.</summary>
        public static void Fresh(Action<string> prepare = null)
        {
            string data = Path.Combine(Path.GetTempPath(), "enhanced-test-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(data);
            Environment.SetEnvironmentVariable("ENHANCED_DATA", data);
            Start.Program.Setup();
            Player.Reset(data);
            prepare?.Invoke(data);
        }

        /// <summary>Starts the program again on the same data folder and runs it to the Login scene.</summary>
        public static void Restart()
        {
            PlayerPrefs.Save();
            Start.Program.Setup();
            Player.Reset(Data);
            Load(0);
            Player.Run(4);
        }

        /// <summary>Loads a scene and lets it start.</summary>
        public static void Load(int scene)
        {
            Player.LoadLevel(scene);
            Player.Run(0.2f);
        }

        /// <summary>From a fresh start through the Start scene to the Login scene.</summary>
        public static void ToLogin(Action<string> prepare = null)
        {
            Fresh(prepare);
            Load(0);
            Player.Run(4);
            Assert.Equal(1, Player.loadedLevel);
        }

        public static void Click(string path) { Assert.True(Player.Click(path), path + " cannot be clicked"); Player.Settle(); }
        public static void Type(string path, string text) { Assert.True(Player.Type(path, text), path); Player.Settle(); }
        public static void Select(string path, string item) { Assert.True(Player.Select(path, item), path + ": " + item); Player.Settle(); }
        public static string Text(string path) { GameObject g = Player.Find(path); Assert.True(g != null, path); return g.GetComponent<UILabel>().text; }
        /// <summary>Runs SQL on a database file, with $p0, $p1... as the values, and returns its rows.</summary>
        public static List<object[]> Sql(string db, string sql, params object[] values)
        {
            List<object[]> rows = new List<object[]>();
            using (SqliteConnection c = new SqliteConnection("Data Source=" + db + ";Pooling=False"))
            using (SqliteCommand cmd = c.CreateCommand())
            {
                c.Open();
                cmd.CommandText = sql;
                for (int i = 0; i < values.Length; i++) cmd.Parameters.AddWithValue("$p" + i, values[i]);
                using (SqliteDataReader r = cmd.ExecuteReader())
                    while (r.Read()) { object[] row = new object[r.FieldCount]; r.GetValues(row); rows.Add(row); }
            }
            return rows;
        }

        public static string Word(string key) { return PlayerPrefs.GetString(key).SetThai(); }
    }

    /// <summary>The stand-in servers (stubs/Server) on free loopback ports, for the tests that talk to them.</summary>
    public sealed class Servers : IDisposable
    {
        readonly Process process;
        public string Service { get; }
        public string Licence { get; }

        public Servers()
        {
            string dll = Directory.GetFiles(Root(), "Server.dll", SearchOption.AllDirectories).First(f => f.Contains("stubs/Server/bin/"));
            process = Process.Start(new ProcessStartInfo("dotnet", "\"" + dll + "\" --service-port 0 --licence-port 0 --data \"" + Path.Combine(Path.GetTempPath(), "enhanced-server-" + Guid.NewGuid().ToString("N")) + "\"")
            { RedirectStandardOutput = true, UseShellExecute = false });
            Service = process.StandardOutput.ReadLine().Substring("service: ".Length);
            Licence = process.StandardOutput.ReadLine().Substring("licence: ".Length);
            Environment.SetEnvironmentVariable("ENHANCED_SERVICE_URL", Service);
            Environment.SetEnvironmentVariable("ENHANCED_LICENCE_URL", Licence + "enhanced_system");
        }

        static string Root()
        {
            string dir = AppContext.BaseDirectory;
            while (!Directory.Exists(Path.Combine(dir, "stubs"))) dir = Path.GetDirectoryName(dir);
            return Path.Combine(dir, "stubs", "Server");
        }

        public void Dispose() { process.Kill(true); }
    }

    [CollectionDefinition("servers")]
    public class ServersCollection : ICollectionFixture<Servers> { }
}
