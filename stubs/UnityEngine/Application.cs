// Stand-in for the Unity engine (UnityEngine): Application, Screen, Debug and NetworkReachability.
// There is no network, the screen is 1920x1080 and log lines go to the console. Not the real engine.
using System;
using System.IO;

namespace UnityEngine
{
    public enum NetworkReachability
    {
        NotReachable
    }

    public static class Application
    {
        /// <summary>Set by the game; the host steps frames of 1/targetFrameRate seconds. -1: not set.</summary>
        public static int targetFrameRate { get; set; } = -1;

        public static string version
        {
            get { return "1.0"; }
        }

        public static NetworkReachability internetReachability
        {
            get { return NetworkReachability.NotReachable; }
        }

        /// <summary>The environment variable PERSISTENT_DATA_PATH, else a "Game" folder under the user's
        /// local application data. Made if missing.</summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Game");
                try
                {
                    Directory.CreateDirectory(path);
                }
                catch (IOException)
                {
                }
                catch (UnauthorizedAccessException)
                {
                }
                return path;
            }
        }

        /// <summary>Sends OnApplicationQuit to live scripts and sets Engine.quitRequested; the host ends.</summary>
        public static void Quit()
        {
            if (Engine.quitRequested)
                return;
            Engine.quitRequested = true;
            Engine.SendApplicationQuit();
        }
    }

    public static class Screen
    {
        public static int width
        {
            get { return 1920; }
        }

        public static int height
        {
            get { return 1080; }
        }
    }

    /// <summary>Writes to the console: warnings start with "Warning: ", errors with "Error: ".</summary>
    public static class Debug
    {
        public static void LogWarning(object message)
        {
            Console.WriteLine("Warning: " + Text(message));
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + Text(message));
        }

        public static void LogException(Exception exception)
        {
            Console.WriteLine("Exception: " + exception);
        }

        private static string Text(object message)
        {
            return message == null ? "Null" : message.ToString();
        }
    }
}
