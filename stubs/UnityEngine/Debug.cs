// Stand-in for UnityEngine.Debug: log lines go to Console.Out.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message) => Console.Out.WriteLine(message ?? "Null");
		public static void LogWarning(object message) => Console.Out.WriteLine("[Warning] " + message);
		public static void LogError(object message) => Console.Out.WriteLine("[Error] " + message);
		public static void LogException(Exception e) => Console.Out.WriteLine("[Exception] " + e);
		/// <summary>
		/// Draws nothing here; Unity shows the line in the Scene view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
	}
}
