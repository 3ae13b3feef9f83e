// Stand-in for UnityEngine.Debug (Unity engine): log lines written to stderr.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		static void Write(string kind, object message)
		{
			Console.Error.WriteLine(kind == null ? Convert.ToString(message) : kind + ": " + Convert.ToString(message));
		}

		public static void Log(object message) { Write(null, message); }
		/// <summary>
		/// The context is ignored here; in Unity it only links the console entry to that object.
		/// </summary>
		public static void Log(object message, Object context) { Write(null, message); }
		public static void LogWarning(object message) { Write("Warning", message); }
		public static void LogWarning(object message, Object context) { Write("Warning", message); }
		public static void LogError(object message) { Write("Error", message); }
		public static void LogError(object message, Object context) { Write("Error", message); }
		public static void LogException(Exception exception) { Write("Exception", exception); }
	}

	public class UnityException : Exception
	{
		public UnityException(string message) : base(message) { }
	}
}
