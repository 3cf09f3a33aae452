// Stand-in of the Unity engine (not Unity's code): Resources (objects the host registered, else the
// files of the Resources folders beside the program), PlayerPrefs kept in a file, and WWW doing the
// real request (file:// read, http GET or form POST) on a background task.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class AsyncOperation { }

	public class Resources
	{
		public static Object Load(string path) { return Load(path, typeof(Object)); }

		public static Object Load(string path, Type systemTypeInstance)
		{
			Object o;
			if (Engine.resources.TryGetValue(path, out o)) return systemTypeInstance.IsInstanceOfType(o) ? o : null;
			// Besides registered objects, this stub loads only .txt files as TextAsset and .png
			// files as Texture2D from a Resources folder beside the program. Unity loads any asset
			// type built from the project's Resources folders.
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			if (systemTypeInstance.IsAssignableFrom(typeof(TextAsset)) && File.Exists(file + ".txt"))
			{
				TextAsset t = new TextAsset(File.ReadAllText(file + ".txt"));
				t.name = Path.GetFileName(path);
				return t;
			}
			if (systemTypeInstance.IsAssignableFrom(typeof(Texture2D)) && File.Exists(file + ".png"))
				return Texture2D.FromPng(File.ReadAllBytes(file + ".png"), Path.GetFileName(path));
			return null;
		}

		public static Object[] FindObjectsOfTypeAll(Type type) { return Engine.FindObjects(type, true); }

		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
	}

	public class PlayerPrefs
	{
		private static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.txt"); } }

		private static Dictionary<string, string> Read()
		{
			Dictionary<string, string> prefs = new Dictionary<string, string>();
			if (File.Exists(FilePath))
				foreach (string line in File.ReadAllLines(FilePath))
				{
					int i = line.IndexOf('=');
					if (i > 0) prefs[Uri.UnescapeDataString(line.Substring(0, i))] = Uri.UnescapeDataString(line.Substring(i + 1));
				}
			return prefs;
		}

		public static string GetString(string key, string defaultValue)
		{
			string v;
			return Read().TryGetValue(key, out v) ? v : defaultValue;
		}

		public static void SetString(string key, string value)
		{
			Dictionary<string, string> prefs = Read();
			prefs[key] = value;
			Directory.CreateDirectory(Application.persistentDataPath);
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> p in prefs) lines.Add(Uri.EscapeDataString(p.Key) + "=" + Uri.EscapeDataString(p.Value));
			// Each SetString rewrites the whole file at once in this stub. Unity keeps changes in
			// memory until PlayerPrefs.Save or quit.
			File.WriteAllLines(FilePath, lines);
		}
	}

	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }

		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
	}

	public class WWW
	{
		private readonly Task<byte[]> request;

		public WWW(string url) : this(url, null) { }

		public WWW(string url, WWWForm form)
		{
			request = Task.Run(() => Fetch(url, form));
		}

		private static async Task<byte[]> Fetch(string url, WWWForm form)
		{
			if (url.StartsWith("file://")) return File.ReadAllBytes(new Uri(url).LocalPath);
			// A client per request, so that it takes the proxy (HttpClient.DefaultProxy) in force now.
			using HttpClient client = new HttpClient();
			HttpResponseMessage reply = form == null ? await client.GetAsync(url)
				: await client.PostAsync(url, new FormUrlEncodedContent(form.fields));
			if (!reply.IsSuccessStatusCode) throw new HttpRequestException((int)reply.StatusCode + " " + reply.ReasonPhrase);
			return await reply.Content.ReadAsByteArrayAsync();
		}

		public bool isDone { get { return request.IsCompleted; } }

		public string error
		{
			get
			{
				if (!request.IsCompleted || !request.IsFaulted) return null;
				Exception e = request.Exception.GetBaseException();
				return e.Message;
			}
		}

		public byte[] bytes { get { return isDone && error == null ? request.Result : new byte[0]; } }

		public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }

		public Texture2D texture { get { return Texture2D.FromPng(bytes, "") ?? new Texture2D(8, 8); } }
	}
}
