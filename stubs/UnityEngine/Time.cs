// Stand-in for UnityEngine.Time: simulated, advanced by Engine.Step.
namespace UnityEngine
{
	public static class Time
	{
		static float s_TimeScale = 1f;
		public static float deltaTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float unscaledTime { get; internal set; }
		public static float realtimeSinceStartup { get; internal set; }
		public static int frameCount { get; internal set; }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float timeScale
		{
			get => s_TimeScale;
			set { if (value < 0f || float.IsNaN(value)) throw new System.ArgumentException("Time.timeScale is out of range."); s_TimeScale = value; }
		}
	}
}
