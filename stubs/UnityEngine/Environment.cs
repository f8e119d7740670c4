// Stands in for the Unity engine: Time, Screen, Input, Application, SystemInfo, Random and Debug, settable by the Player.
using System;

namespace UnityEngine {
	public enum RuntimePlatform { OSXEditor, IPhonePlayer, Android }
	public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight }
	public enum DeviceOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, FaceUp, FaceDown }

	public static class Time {
		public static float time { get; internal set; }
		public static int frameCount { get; internal set; }
		public static float timeScale = 1f;
	}

	public static class Screen {
		public static int width = 1024;
		public static int height = 768;
		public static ScreenOrientation orientation = ScreenOrientation.LandscapeLeft;
	}

	public static class Input {
		public static Vector3 mousePosition;
		public static DeviceOrientation deviceOrientation = DeviceOrientation.Unknown;
	}

	public static class SystemInfo {
		public static string deviceUniqueIdentifier = "device";
	}

	public static class Application {
		public static bool isEditor;
		public static RuntimePlatform platform = RuntimePlatform.IPhonePlayer;
		public static string loadedLevelName { get; internal set; }

		/// <summary>
		/// This only logs the address, while Unity opens it in the browser.
		/// </summary>
		public static void OpenURL(string url) { Engine.Log("OpenURL " + url); }

		// The level is loaded at the end of the frame.
		public static void LoadLevel(string name) { Engine.RequestLevel(name); }
		public static AsyncOperation LoadLevelAsync(string name) {
			Engine.RequestLevel(name);
			return new AsyncOperation();
		}
	}

	public static class Random {
		static System.Random random = new System.Random();
		public static void InitState(int seed) { random = new System.Random(seed); }
		public static float value { get { return (float)random.NextDouble(); } }
		public static int Range(int min, int max) { return max <= min ? min : random.Next(min, max); }
		/// <summary>
		/// This never returns max, since NextDouble stays below 1, while Unity's float Range can
		/// return max.
		/// </summary>
		public static float Range(float min, float max) { return min + (float)random.NextDouble() * (max - min); }
	}

	public static class Debug {
		public static void Log(object message) { Engine.Log(message == null ? "Null" : message.ToString()); }
		public static void LogWarning(object message) { Log(message); }
	}
}
