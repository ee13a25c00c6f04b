// Stand-in for the Unity engine: Application, PlayerPrefs, Time, Input, Debug, Gizmos, enums and attributes.
using System;
using System.Collections.Generic;

namespace UnityEngine;

public enum KeyCode { Escape = 27 }

public enum RuntimePlatform { WindowsPlayer = 2, IPhonePlayer = 8, Android = 11 }

public static class Application {

	public static string loadedLevelName { get; private set; } = "";

	// The last URL opened, for a host to read.
	public static string OpenedURL { get; private set; }

	// Whether Quit was called, for a host to read.
	public static bool HasQuit { get; private set; }

	public static RuntimePlatform platform { get; set; } = RuntimePlatform.WindowsPlayer;

	public static string identifier => "com.example.game";

	// The host always plays: there is no edit mode here.
	public static bool isPlaying => true;

	public static void OpenURL (string url) => OpenedURL = url;

	public static void Quit () => HasQuit = true;

	// Destroys at once every object not kept by DontDestroyOnLoad; no scene content is loaded.
	public static void LoadLevel (string name) {
		Engine.Unload();
		loadedLevelName = name;
	}

	internal static void Reset () {
		loadedLevelName = "";
		OpenedURL = null;
		HasQuit = false;
		platform = RuntimePlatform.WindowsPlayer;
	}
}

public static class PlayerPrefs {

	static readonly Dictionary<string, object> values = new();

	public static bool HasKey (string key) => values.ContainsKey(key);

	public static int GetInt (string key, int defaultValue = 0) => values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;

	public static void SetInt (string key, int value) => values[key] = value;

	public static void DeleteAll () => values.Clear();
}

public static class Time {

	public static float deltaTime { get; internal set; }
	public static float unscaledDeltaTime { get; internal set; }
	public static float timeScale { get; set; } = 1;
	public static float fixedDeltaTime { get; set; } = 0.02f;
	public static int frameCount { get; internal set; }
}

public static class Input {

	internal static HashSet<KeyCode> down = new(), next = new();

	public static bool GetKeyDown (KeyCode key) => down.Contains(key);
}

public static class Debug {

	public static void LogError (object message, Object context = null) => Console.Error.WriteLine(message);
}

public static class Gizmos {

	public static void DrawLine (Vector3 from, Vector3 to) {
	}
}

public sealed class ExecuteInEditMode : Attribute {
}

public sealed class HideInInspector : Attribute {
}

public sealed class SpaceAttribute : Attribute {

	public SpaceAttribute (float height) {
	}
}

public sealed class HeaderAttribute : Attribute {

	public HeaderAttribute (string header) {
	}
}
