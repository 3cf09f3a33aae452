// Stand-in of the game's high-score and news server (not its code): an HttpListener on 127.0.0.1
// that keeps posted scores in memory per game and level, answers the two actions that HighScore
// posts in the form its callers parse, and serves the files of a folder by path. Replies use '\n'.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

public sealed class GameServer : IDisposable
{
	private sealed class Row
	{
		public string name;
		public int score;
		public int stars;
	}

	private readonly HttpListener listener = new HttpListener();
	private readonly Dictionary<string, List<Row>> scores = new Dictionary<string, List<Row>>();
	private readonly string folder;

	/// <summary>The server's base address, ending in '/'.</summary>
	public readonly string Url;

	/// <summary>Starts on a free port of 127.0.0.1; files are served from folder (null for none).</summary>
	public GameServer(string folder = null)
	{
		this.folder = folder;
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		Url = "http://127.0.0.1:" + port + "/";
		listener.Prefixes.Add(Url);
		listener.Start();
		new Thread(Serve) { IsBackground = true }.Start();
	}

	private void Serve()
	{
		while (listener.IsListening)
		{
			HttpListenerContext context;
			try { context = listener.GetContext(); }
			catch (Exception) { return; }
			try { Answer(context); }
			catch (Exception e)
			{
				try
				{
					context.Response.StatusCode = 500;
					Write(context.Response, e.Message);
				}
				catch (Exception) { }
			}
		}
	}

	private void Answer(HttpListenerContext context)
	{
		if (context.Request.HttpMethod == "POST")
		{
			string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
			Dictionary<string, string> form = new Dictionary<string, string>();
			foreach (string pair in body.Split('&'))
			{
				int i = pair.IndexOf('=');
				if (i > 0) form[WebUtility.UrlDecode(pair.Substring(0, i))] = WebUtility.UrlDecode(pair.Substring(i + 1));
			}
			Write(context.Response, Action(form));
			return;
		}
		string path = folder == null ? null : Path.GetFullPath(Path.Combine(folder, Uri.UnescapeDataString(context.Request.Url.AbsolutePath.TrimStart('/'))));
		if (path == null || !path.StartsWith(Path.GetFullPath(folder)) || !File.Exists(path))
		{
			context.Response.StatusCode = 404;
			Write(context.Response, "Not found");
			return;
		}
		byte[] data = File.ReadAllBytes(path);
		context.Response.OutputStream.Write(data, 0, data.Length);
		context.Response.Close();
	}

	private string Action(Dictionary<string, string> form)
	{
		string value;
		string key = (form.TryGetValue("game_id", out value) ? value : "") + "/" + (form.TryGetValue("level", out value) ? value : "");
		List<Row> rows;
		lock (scores)
		{
			if (!scores.TryGetValue(key, out rows)) scores[key] = rows = new List<Row>();
			string action = form.TryGetValue("action", out value) ? value : "";
			if (action == "set_score")
			{
				Row row = new Row { name = form["name"], score = int.Parse(form["score"]), stars = int.Parse(form["star"]) };
				// An equal score ranks below the ones already there.
				int rank = rows.Count(r => r.score >= row.score);
				rows.Insert(rank, row);
				return "error=-1;\nposition=" + (rank + 1) + ";\n";
			}
			if (action == "get_score")
			{
				StringBuilder reply = new StringBuilder("error=-1;\n");
				for (int i = 0; i < rows.Count && i < 10; i++)
					reply.Append(i + 1).Append(';').Append(rows[i].name).Append(';').Append(rows[i].score).Append(';').Append(rows[i].stars).Append('\n');
				return reply.ToString();
			}
		}
		return "error=1;\n";
	}

	private static void Write(HttpListenerResponse response, string text)
	{
		byte[] data = Encoding.UTF8.GetBytes(text);
		response.OutputStream.Write(data, 0, data.Length);
		response.Close();
	}

	public void Dispose() { listener.Close(); }
}
