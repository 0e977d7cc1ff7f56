// Stand-in for the engine's services (the engine is not here): Time (a fixed 60 frames a second), Input (set by the
// start program for the current frame), Debug (standard output while logging is on), Application (settings read from
// environment variables), Screen, Cursor, SystemInfo, LayerMask and the serialization attributes.
using System;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		public const float frame = 1f / 60f;

		public static float timeScale = 1f;

		/// <summary>
		/// Unlike Unity, where deltaTime is the measured length of the last frame, this stub always
		/// gives a fixed sixtieth of a second times timeScale.
		/// </summary>
		public static float deltaTime => frame * timeScale;

		public static float unscaledDeltaTime => frame;
	}

	public enum KeyCode
	{
		None = 0,
		Space = 32,
		A = 97,
		D = 100,
		O = 111,
		P = 112,
		V = 118,
		Escape = 27,
		KeypadEnter = 271,
		Mouse0 = 323,
		Mouse1 = 324
	}

	public static class Input
	{
		public static Vector3 mousePosition => Engine.mousePosition;

		public static bool GetKey(KeyCode key) => Engine.held.Contains(key);

		public static bool GetKeyDown(KeyCode key) => Engine.down.Contains(key);

		public static bool GetKeyUp(KeyCode key) => Engine.up.Contains(key);

		public static bool GetMouseButtonDown(int button) => Engine.down.Contains(KeyCode.Mouse0 + button);
	}

	public interface ILogger
	{
		bool logEnabled { get; set; }
	}

	public static class Debug
	{
		private class Logger : ILogger
		{
			public bool logEnabled { get; set; } = true;
		}

		public static ILogger unityLogger { get; } = new Logger();

		public static void Log(object message)
		{
			if (unityLogger.logEnabled)
			{
				Console.WriteLine(message);
			}
		}

		public static void LogError(object message)
		{
			if (unityLogger.logEnabled)
			{
				Console.WriteLine("ERROR: " + message);
			}
		}
	}

	public static class Application
	{
		/// <summary>False unless the start is given --editor (Engine.editor).</summary>
		public static bool isEditor => Engine.editor;

		public static string version => Environment.GetEnvironmentVariable("GAME_VERSION") ?? "1.0";

		public static string dataPath => Folder("GAME_DATA_PATH", "Data");

		/// <summary>Where saves go: GAME_SAVE_PATH, else a folder under the user's home.</summary>
		public static string persistentDataPath => Folder("GAME_SAVE_PATH", "Saves");

		private static string Folder(string variable, string name)
		{
			string path = Environment.GetEnvironmentVariable(variable);
			if (string.IsNullOrEmpty(path))
			{
				path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "tactics-game", name);
			}
			Directory.CreateDirectory(path);
			return path;
		}

		public static void OpenURL(string url)
		{
			// This stub only prints the address, where Unity would open it in the system's
			// browser.
			Console.WriteLine("Open URL: " + url);
		}

		public static void Quit()
		{
			Engine.quit = true;
		}
	}

	public struct Resolution
	{
		public int width;

		public int height;
	}

	public static class Screen
	{
		public static bool fullScreen = true;

		public static Resolution[] resolutions = { new Resolution { width = 1280, height = 720 }, new Resolution { width = 1920, height = 1080 } };

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			// The width and height are ignored here and only the full-screen flag is kept, while
			// Unity would change the screen resolution.
			fullScreen = fullscreen;
		}
	}

	public static class Cursor
	{
		public static bool visible = true;
	}

	public static class SystemInfo
	{
		public static string operatingSystem => Environment.OSVersion.ToString();
	}

	public struct LayerMask
	{
		public int value;

		public static implicit operator int(LayerMask mask) => mask.value;
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public sealed class HeaderAttribute : Attribute
	{
		public HeaderAttribute(string header)
		{
		}
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class CreateAssetMenuAttribute : Attribute
	{
		public string fileName;

		public string menuName;

		public int order;
	}
}
