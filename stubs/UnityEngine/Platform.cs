// Stand-in for Unity's platform services: Application, Time, Debug, PlayerPrefs (a file in persistentDataPath),
// SystemInfo (read from this machine where it can be), Screen, Input and GUI (fed by the typed commands),
// WWW (file: URLs only; there is no network here) and the yield instructions.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.Json;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, OSXWebPlayer, WindowsWebPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer, WebGLPlayer }

	public enum SystemLanguage { Chinese, Dutch, English, French, German, Italian, Japanese, Korean, Polish, Portuguese, Russian, Spanish, Swedish, Turkish, Unknown }

	public enum LogType { Error, Assert, Warning, Log, Exception }

	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);
		public static event LogCallback logMessageReceived;

		/// <summary>
		/// Android is the value here whatever this machine is, and it can be set; in Unity this
		/// reports the running platform and is read-only.
		/// </summary>
		public static RuntimePlatform platform = RuntimePlatform.Android;
		/// <summary>
		/// Empty, so PlayerPrefs.json goes in the working directory unless something sets a path;
		/// Unity fills this with a folder for the application.
		/// </summary>
		public static string persistentDataPath = "";
		public static bool isEditor { get { return platform == RuntimePlatform.WindowsEditor || platform == RuntimePlatform.OSXEditor; } }
		public static bool isWebPlayer { get { return platform == RuntimePlatform.WindowsWebPlayer || platform == RuntimePlatform.OSXWebPlayer; } }
		public static bool isPlaying { get { return true; } }

		/// <summary>The language of this machine's culture, English when it has none.</summary>
		public static SystemLanguage systemLanguage
		{
			get
			{
				CultureInfo culture = CultureInfo.CurrentUICulture;
				while (!culture.IsNeutralCulture && culture.Parent != CultureInfo.InvariantCulture && culture != CultureInfo.InvariantCulture) culture = culture.Parent;
				SystemLanguage language;
				return Enum.TryParse(culture.EnglishName, out language) ? language : SystemLanguage.English;
			}
		}

		/// <summary>
		/// This only prints the URL; Unity opens it in the browser.
		/// </summary>
		public static void OpenURL(string url) { Engine.Print("[Application] OpenURL " + url); }
		public static void ExternalEval(string script) { Engine.Print("[Application] ExternalEval " + script); }
		public static void Quit() { Engine.Quit(); }
		public static AsyncOperation LoadLevelAsync(string name) { return Engine.LoadLevelAsync(name); }

		internal static void Log(string condition, string stackTrace, LogType type)
		{
			if (logMessageReceived != null) logMessageReceived(condition, stackTrace, type);
		}
	}

	public static class Time
	{
		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float time { get; private set; }
		public static int frameCount { get; private set; }
		public static float timeScale = 1f;

		internal static void Reset()
		{
			deltaTime = 0;
			unscaledDeltaTime = 0;
			time = 0;
			frameCount = 0;
			timeScale = 1f;
		}

		internal static void Advance()
		{
			frameCount++;
			unscaledDeltaTime = Engine.FrameStep;
			// Each frame moves time by the fixed Engine.FrameStep, scaled by timeScale, whereas
			// Unity measures the real time between frames.
			deltaTime = Engine.FrameStep * timeScale;
			time += deltaTime;
		}
	}

	public static class Debug
	{
		/// <summary>
		/// Always false here; Unity answers true in the Editor and in development builds.
		/// </summary>
		public static bool isDebugBuild { get { return false; } }
		public static void Log(object message) { Write(message, LogType.Log, "", ""); }
		public static void LogWarning(object message) { Write(message, LogType.Warning, "[Warning] ", ""); }
		public static void LogError(object message) { Write(message, LogType.Error, "[Error] ", ""); }

		public static void LogException(Exception exception) { LogException(exception, exception.StackTrace ?? ""); }

		internal static void LogException(Exception exception, string stackTrace)
		{
			Write(exception.GetType().Name + ": " + exception.Message, LogType.Exception, "[Exception] ", stackTrace);
			// The innermost frame, as Unity's console shows where it was thrown.
			if (stackTrace.Length > 0) Engine.Print("  " + stackTrace.Split('\n')[0].Trim());
		}

		static void Write(object message, LogType type, string prefix, string stackTrace)
		{
			string text = message == null ? "Null" : message.ToString();
			Engine.Print(prefix + text);
			Application.Log(text, stackTrace, type);
		}
	}

	/// <summary>Kept in PlayerPrefs.json in persistentDataPath, written on Save and on quit.</summary>
	public static class PlayerPrefs
	{
		/// <summary>
		/// Every value is kept as a string, so GetInt parses a value set with SetString, and
		/// GetString returns the digits of one set with SetInt; Unity keeps the type and returns
		/// the default on such a mismatch.
		/// </summary>
		static Dictionary<string, string> values = new Dictionary<string, string>();
		static string File { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

		internal static void Load()
		{
			values = System.IO.File.Exists(File)
				? JsonSerializer.Deserialize<Dictionary<string, string>>(System.IO.File.ReadAllText(File))
				: new Dictionary<string, string>();
		}

		public static void Save() { System.IO.File.WriteAllText(File, JsonSerializer.Serialize(values)); }
		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static void SetString(string key, string value) { values[key] = value; }
		public static void SetInt(string key, int value) { values[key] = value.ToString(CultureInfo.InvariantCulture); }
		public static string GetString(string key, string defaultValue = "") { string v; return values.TryGetValue(key, out v) ? v : defaultValue; }

		public static int GetInt(string key, int defaultValue = 0)
		{
			int v;
			return values.ContainsKey(key) && int.TryParse(values[key], NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : defaultValue;
		}
	}

	public enum DeviceType { Unknown, Handheld, Console, Desktop }
	public enum NPOTSupport { None, Restricted, Full }

	/// <summary>Answers from this machine where it can; there is no graphics device here.</summary>
	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier
		{
			get
			{
				string id = System.IO.File.Exists("/etc/machine-id") ? System.IO.File.ReadAllText("/etc/machine-id").Trim() : Environment.MachineName;
				return Convert.ToHexString(System.Security.Cryptography.SHA1.HashData(System.Text.Encoding.UTF8.GetBytes(id))).ToLowerInvariant();
			}
		}
		public static string deviceModel { get { return Environment.MachineName; } }
		public static DeviceType deviceType { get { return Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer ? DeviceType.Handheld : DeviceType.Desktop; } }
		public static string operatingSystem { get { return RuntimeInformation.OSDescription; } }
		public static int processorCount { get { return Environment.ProcessorCount; } }
		public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); } }

		public static string processorType
		{
			get
			{
				string line = System.IO.File.Exists("/proc/cpuinfo") ? System.IO.File.ReadLines("/proc/cpuinfo").FirstOrDefault(l => l.StartsWith("model name")) : null;
				return line != null ? line.Substring(line.IndexOf(':') + 1).Trim() : RuntimeInformation.ProcessArchitecture.ToString();
			}
		}

		public static string graphicsDeviceName { get { return "Null Device"; } }
		public static string graphicsDeviceVendor { get { return "None"; } }
		public static string graphicsDeviceVersion { get { return "NULL 1.0"; } }
		public static int graphicsDeviceID { get { return 0; } }
		public static int graphicsDeviceVendorID { get { return 0; } }
		public static int graphicsMemorySize { get { return 0; } }
		public static int graphicsShaderLevel { get { return 0; } }
		public static bool graphicsMultiThreaded { get { return false; } }
		public static int maxTextureSize { get { return 0; } }
		public static NPOTSupport npotSupport { get { return NPOTSupport.None; } }
		public static int supportedRenderTargetCount { get { return 0; } }
		public static bool supports3DTextures { get { return false; } }
		public static bool supportsComputeShaders { get { return false; } }
		public static bool supportsInstancing { get { return false; } }
		public static bool supportsShadows { get { return false; } }
		public static bool supportsRenderTextures { get { return false; } }
		public static bool supportsImageEffects { get { return false; } }
		public static bool supportsAccelerometer { get { return false; } }
		public static bool supportsGyroscope { get { return false; } }
		public static bool supportsLocationService { get { return false; } }
		public static bool supportsVibration { get { return false; } }
	}

	public struct Resolution
	{
		public int width, height;
	}

	/// <summary>Nothing is drawn; the screen has a fixed size.</summary>
	public static class Screen
	{
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
		public static float dpi { get { return 96f; } }
		public static Resolution currentResolution { get { return new Resolution { width = width, height = height }; } }
	}

	public enum KeyCode { None, Backspace, Tab, Return, Escape, Space, A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z, UpArrow, DownArrow, RightArrow, LeftArrow }

	/// <summary>A key typed with the `key` command is down for one frame.</summary>
	public static class Input
	{
		static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		internal static void Press(KeyCode key) { down.Add(key); }
		internal static void EndFrame() { down.Clear(); }
		internal static void Reset() { down.Clear(); }
	}

	/// <summary>Immediate-mode buttons: the label typed with the `gui` command is clicked in the next frame.</summary>
	public static class GUI
	{
		internal static List<string> drawn = new List<string>();
		static List<string> drawing = new List<string>();
		static string clicked;

		public static bool Button(Rect position, string text)
		{
			drawing.Add(text);
			if (text != clicked) return false;
			clicked = null;
			return true;
		}

		internal static void Click(string label) { clicked = label; }
		internal static void BeginFrame() { drawing = new List<string>(); }

		internal static void EndFrame()
		{
			drawn = drawing;
			clicked = null;
		}
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class AsyncOperation : YieldInstruction
	{
		internal string sceneName;
		public bool isDone { get; internal set; }
	}

	/// <summary>Reads file: URLs; any other URL ends with an error, since nothing leaves this machine. Done from the next frame.</summary>
	public class WWW
	{
		readonly int startFrame = Time.frameCount;
		bool done;
		public readonly string url;
		public string text { get; private set; }
		public string error { get; private set; }

		public WWW(string url)
		{
			this.url = url;
			text = string.Empty;
			if (url.StartsWith("file://"))
			{
				string path = url.Substring("file://".Length);
				if (System.IO.File.Exists(path)) text = System.IO.File.ReadAllText(path);
				else error = "Couldn't open file " + path;
			}
			else error = "Cannot connect to destination host (no network on this machine)";
		}

		public bool isDone
		{
			get
			{
				if (!done && Time.frameCount > startFrame) done = true;
				return done;
			}
		}
	}
}
