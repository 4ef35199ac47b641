// Unity engine stand-in: Debug, Application, Screen, Input (driven by the host), PlayerPrefs (saved to a file), enums.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object m) { Console.WriteLine(m); }
		public static void LogWarning(object m) { Console.WriteLine("Warning: " + m); }
		public static void LogError(object m) { Console.WriteLine("Error: " + m); }
		public static void LogException(Exception e) { Console.WriteLine("Exception: " + e); }
	}

	public enum RuntimePlatform { Android = 11 }
	public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }
	public enum SystemLanguage
	{
		Czech, Danish, Dutch, English, Finnish, French, German, Italian, Japanese, Korean, Norwegian, Portuguese, Russian, Spanish,
		Swedish, Thai, Turkish
	}

	public static class Application
	{
		public static RuntimePlatform platform = RuntimePlatform.Android;
		public static SystemLanguage systemLanguage = SystemLanguage.English;
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static int targetFrameRate = -1;
		public static string productName = "Game", version = "1.0";
		public static string dataPath { get { return Path.GetDirectoryName(Engine.ResourcesPath); } }
		public static void Quit() { Engine.QuitRequested = true; PlayerPrefs.Flush(); }
		public static void LoadLevel(string n) { Engine.QueueLoad(n, false); }
		public static void LoadLevelAdditive(string n) { Engine.QueueLoad(n, true); }
		public static AsyncOperation LoadLevelAsync(string n) { return Engine.QueueLoad(n, false); }
	}

	public static class Screen
	{
		public static int width = 1280, height = 720;
	}

	public enum KeyCode { Escape = 27 }
	public enum TouchPhase { Began, Moved, Ended, Canceled }
	public struct Touch
	{
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	// The host sets this frame's input (SetKeyDown, SetTouches, SetMouse) before Engine.Step; the frame clears it.
	public static class Input
	{
		static HashSet<KeyCode> s_Down = new HashSet<KeyCode>();
		static Touch[] s_Touches = new Touch[0];
		static bool s_MouseHeld, s_MouseDown;
		public static Vector3 mousePosition;
		public static void SetKeyDown(KeyCode k) { s_Down.Add(k); }
		public static void SetTouches(params Touch[] t) { s_Touches = t ?? new Touch[0]; }
		public static void SetMouse(Vector3 pos, bool held)
		{
			mousePosition = pos;
			if (held && !s_MouseHeld) s_MouseDown = true;
			s_MouseHeld = held;
		}
		internal static void Clear() { s_Down.Clear(); s_Touches = new Touch[0]; s_MouseDown = false; }
		internal static void ClearHeld() { s_MouseHeld = false; mousePosition = Vector3.zero; }
		public static bool GetKeyDown(KeyCode k) { return s_Down.Contains(k); }
		public static bool GetMouseButton(int b) { return b == 0 && s_MouseHeld; }
		public static bool GetMouseButtonDown(int b) { return b == 0 && s_MouseDown; }
		public static Touch[] touches { get { return s_Touches.Length == 0 ? s_Touches : (Touch[])s_Touches.Clone(); } }
	}

	// Kept in memory, written as JSON to Engine.DataPath/PlayerPrefs.json at the end of a frame that changed it.
	public static class PlayerPrefs
	{
		static Dictionary<string, object> s_Values;
		static bool s_Dirty;
		static string FilePath { get { return Path.Combine(Engine.DataPath, "PlayerPrefs.json"); } }
		static Dictionary<string, object> Values
		{
			get
			{
				if (s_Values != null) return s_Values;
				s_Values = new Dictionary<string, object>();
				if (File.Exists(FilePath))
					foreach (JsonProperty p in JsonDocument.Parse(File.ReadAllText(FilePath)).RootElement.EnumerateObject())
						s_Values[p.Name] = p.Value.ValueKind == JsonValueKind.String ? (object)p.Value.GetString() : p.Value.GetInt32();
				return s_Values;
			}
		}
		internal static void Reload() { s_Values = null; s_Dirty = false; }
		internal static void Flush()
		{
			if (!s_Dirty) return;
			s_Dirty = false;
			Directory.CreateDirectory(Engine.DataPath);
			File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
		}
		static void Set(string k, object v) { Values[k] = v; s_Dirty = true; }
		public static void SetInt(string k, int v) { Set(k, v); }
		public static void SetString(string k, string v) { Set(k, v ?? ""); }
		public static int GetInt(string k, int d = 0) { object v; return Values.TryGetValue(k, out v) && v is int ? (int)v : d; }
		public static string GetString(string k, string d = "") { object v; return Values.TryGetValue(k, out v) && v is string ? (string)v : d; }
		public static bool HasKey(string k) { return Values.ContainsKey(k); }
		public static void DeleteKey(string k) { if (Values.Remove(k)) s_Dirty = true; }
		public static void DeleteAll() { Values.Clear(); s_Dirty = true; }
		public static void Save() { s_Dirty = true; Flush(); }
	}

	public static class Gizmos
	{
		public static Color color;
		public static void DrawLine(Vector3 a, Vector3 b) { }
		public static void DrawRay(Vector3 a, Vector3 d) { }
		public static void DrawSphere(Vector3 c, float r) { }
		public static void DrawWireSphere(Vector3 c, float r) { }
	}
}
