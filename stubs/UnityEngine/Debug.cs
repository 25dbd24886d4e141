// Stand-in for Unity's Debug and Application (UnityEngine): log lines go to the console and are raised on
// Application.logMessageReceived; the data folder comes from the GAME_DATA_PATH environment variable.
using System;
using System.IO;

namespace UnityEngine
{
	public enum LogType
	{
		Error,
		Assert,
		Warning,
		Log,
		Exception
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Write(LogType.Log, message);
		}

		public static void LogWarning(object message)
		{
			Write(LogType.Warning, message);
		}

		public static void LogError(object message)
		{
			Write(LogType.Error, message);
		}

		public static void LogException(Exception exception)
		{
			Application.Raise(exception.GetType().Name + ": " + exception.Message, exception.StackTrace, LogType.Exception);
		}

		/// <summary>
		/// Draws nothing, unlike Unity, which draws the line in the Scene view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end)
		{
		}

		public static void DrawLine(Vector3 start, Vector3 end, Color color)
		{
		}

		private static void Write(LogType type, object message)
		{
			Application.Raise(message == null ? "Null" : message.ToString(), Environment.StackTrace, type);
		}
	}

	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);

		public static event LogCallback logMessageReceived;

		// Where the console output goes; the host may replace it.
		public static TextWriter Output = Console.Out;

		public static int targetFrameRate { get; set; }

		/// <summary>
		/// Always English in this stub; Unity reports the device's language.
		/// </summary>
		public static SystemLanguage systemLanguage
		{
			get { return SystemLanguage.English; }
		}

		public static string persistentDataPath
		{
			get
			{
				var path = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
				if (string.IsNullOrEmpty(path))
				{
					path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "game-data");
				}

				Directory.CreateDirectory(path);
				return path;
			}
		}

		internal static void Raise(string condition, string stackTrace, LogType type)
		{
			Output.WriteLine(type == LogType.Log ? condition : type + ": " + condition);
			if (type == LogType.Exception)
			{
				Output.WriteLine(stackTrace);
			}
			logMessageReceived?.Invoke(condition, stackTrace, type);
		}
	}

	public enum SystemLanguage
	{
		English,
		Russian,
		Italian,
		German,
		French,
		Spanish,
		Portuguese,
		Turkish,
		Polish
	}
}
