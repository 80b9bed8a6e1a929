// Stand-in for the Unity engine's Time, on the frame loop's simulated clock.
namespace UnityEngine
{
	public static class Time
	{
		static float scale = 1f;

		/// <summary>Scaled seconds since the start.</summary>
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		/// <summary>Unscaled simulated seconds since the start.</summary>
		public static float realtimeSinceStartup { get; private set; }
		public static float timeScale { get { return scale; } set { scale = value; } }
		internal static int frameCount { get; private set; }
		/// <summary>Unity's default fixed step.</summary>
		const float fixedDeltaTime = 0.02f;
		static float fixedTime;

		internal static void NextFrame(float seconds)
		{
			frameCount++;
			deltaTime = seconds * scale;
			time += deltaTime;
			realtimeSinceStartup += seconds;
		}

		/// <summary>Whether another fixed step fits into the scaled time passed so far (and takes it).</summary>
		internal static bool NextFixedStep()
		{
			if (fixedTime + fixedDeltaTime > time) return false;
			fixedTime += fixedDeltaTime;
			return true;
		}
	}
}
