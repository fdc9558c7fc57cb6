// Stand-in of the Unity engine's services, written for this project and not the real engine:
// time, input, screen, saved prefs, logging, the application and web requests.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime = 0.02f;
		public static float fixedDeltaTime = 0.02f;
	}

	public static class Input
	{
		public static Vector3 mousePosition;
	}

	public static class Screen
	{
		public static int width = 480;
		public static int height = 800;
	}

	/// <summary>Kept in a file, one key a line; its place is the setting path.</summary>
	public static class PlayerPrefs
	{
		public static string path = "PlayerPrefs.prefs";
		internal static Dictionary<string, string> values;

		static Dictionary<string, string> Values
		{
			get
			{
				if (values == null)
					values = File.Exists(path) ? File.ReadAllLines(path).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();
				return values;
			}
		}

		static void Set(string key, string value)
		{
			Values[key] = value;
			File.WriteAllLines(path, Values.Select(p => p.Key + "\t" + p.Value));
		}

		internal static string GetString(string key)
		{
			string value;
			return Values.TryGetValue(key, out value) ? value : null;
		}

		internal static void SetString(string key, string value) { Set(key, value); }
		public static float GetFloat(string key) { return float.Parse(GetString(key) ?? "0", CultureInfo.InvariantCulture); }
		public static int GetInt(string key) { return int.Parse(GetString(key) ?? "0", CultureInfo.InvariantCulture); }
		public static void SetFloat(string key, float value) { Set(key, value.ToString(CultureInfo.InvariantCulture)); }
		public static void SetInt(string key, int value) { Set(key, value.ToString(CultureInfo.InvariantCulture)); }

		public static void DeleteAll()
		{
			Values.Clear();
			File.Delete(path);
		}
	}

	public static class SystemInfo
	{
		/// <summary>One id per PlayerPrefs file, made when first asked for.</summary>
		public static string deviceUniqueIdentifier
		{
			get
			{
				if (PlayerPrefs.GetString("deviceUniqueIdentifier") == null)
					PlayerPrefs.SetString("deviceUniqueIdentifier", Guid.NewGuid().ToString("N"));
				return PlayerPrefs.GetString("deviceUniqueIdentifier");
			}
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
		/// <summary>The editor would pause here; the stand-in only says so.</summary>
		public static void Break() { Console.Error.WriteLine("Debug.Break"); }
	}

	public static class Application
	{
		public static void OpenURL(string url) { Console.WriteLine("OpenURL " + url); }

		public static void Quit()
		{
			Console.WriteLine("Application.Quit");
			Engine.quitRequested = true;
		}
	}

	/// <summary>A real HTTP GET, done when it is made; error is set when it fails.</summary>
	public sealed class WWW
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		public string text = string.Empty;
		public string error;

		public WWW(string url)
		{
			try
			{
				HttpResponseMessage answer = client.GetAsync(url).GetAwaiter().GetResult();
				text = answer.Content.ReadAsStringAsync().GetAwaiter().GetResult();
				if (!answer.IsSuccessStatusCode)
					error = (int)answer.StatusCode + " " + answer.ReasonPhrase;
			}
			catch (Exception e)
			{
				error = e.Message;
			}
		}

		public static string EscapeURL(string s) { return WebUtility.UrlEncode(s); }
	}
}
