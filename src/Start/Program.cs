using System;
using UnityEngine;

namespace Start
{
    /// <summary>
    /// The program's start: reads the settings, registers the build list, loads scene 0 and runs
    /// the player with its console.
    /// </summary>
    public static class Program
    {
        /// <summary>Sender.mainUrl of every scene (ENHANCED_SERVICE_URL).</summary>
        public static string ServiceUrl = string.Empty;

        public static int Main(string[] args)
        {
            Setup();
            Player.LoadLevel(0);
            Player.RunConsole();
            return 0;
        }

        /// <summary>Reads ENHANCED_DATA, ENHANCED_SERVICE_URL and ENHANCED_LICENCE_URL and registers the scenes.</summary>
        public static void Setup()
        {
            Application.SetDataPath(Environment.GetEnvironmentVariable("ENHANCED_DATA"));
            ServiceUrl = Environment.GetEnvironmentVariable("ENHANCED_SERVICE_URL") ?? ServiceUrl;
            string licence = Environment.GetEnvironmentVariable("ENHANCED_LICENCE_URL");
            if (!string.IsNullOrEmpty(licence))
            {
                LogInNew.url = licence.TrimEnd('/') + "/index.php";
                LogInNew.zipFileUrl = licence.TrimEnd('/') + "/ccce/";
            }
            Player.Register(0, "Start", StartScene.Build);
            Player.Register(1, "Login", LoginScene.Build);
            Player.Register(2, "AddSubject", AddSubjectScene.Build);
            Player.Register(3, "FileManage", FileManageScene.Build);
            Player.Register(4, "QuestionManager", QuestionManagerScene.Build);
        }
    }
}
