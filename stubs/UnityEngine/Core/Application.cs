// Stand-in for UnityEngine.Application (the Unity engine is not available here).
using System;
using System.IO;

namespace UnityEngine
{
    /// <summary>
    /// persistentDataPath is the folder named by the environment variable PROGRAM_DATA (read at
    /// each use), else ~/.program; Quit sets Engine.QuitRequested.
    /// </summary>
    public static class Application
    {
        public static bool isEditor => false;

        public static string dataPath => Path.Combine(AppContext.BaseDirectory, "Data");

        public static string streamingAssetsPath => Path.Combine(dataPath, "StreamingAssets");

        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("PROGRAM_DATA");
                if (string.IsNullOrEmpty(path))
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".program");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static int targetFrameRate { get; set; } = -1;

        public static ThreadPriority backgroundLoadingPriority { get; set; } = ThreadPriority.BelowNormal;

        /// <summary>Asks the host to stop; OnApplicationQuit is sent at the end of the frame.</summary>
        public static void Quit() => Engine.RequestQuit();

        internal static void ResetSettings()
        {
            targetFrameRate = -1;
            backgroundLoadingPriority = ThreadPriority.BelowNormal;
        }
    }
}
