// Stand-in of the game's score server, not the real one: AddScore.php, Rank.php and TopScores.php
// over HTTP on 127.0.0.1, keeping each device's best in memory. Every entry gets the country the
// server was started with, where the real server looked it up from the caller's address.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

public sealed class ScoreServer : IDisposable
{
	readonly HttpListener listener = new HttpListener();
	readonly Dictionary<string, double> best = new Dictionary<string, double>();
	readonly string country;

	public ScoreServer(int port, string country)
	{
		this.country = country;
		listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		listener.Start();
		Task.Run(Serve);
	}

	async Task Serve()
	{
		while (true)
		{
			HttpListenerContext context;
			try
			{
				context = await listener.GetContextAsync();
			}
			catch (Exception)
			{
				return; // stopped
			}
			string answer;
			lock (best)
				answer = Answer(context.Request.Url.AbsolutePath, context.Request.QueryString);
			context.Response.StatusCode = answer == null ? 400 : 200;
			byte[] body = Encoding.UTF8.GetBytes(answer ?? "bad request");
			context.Response.OutputStream.Write(body, 0, body.Length);
			context.Response.Close();
		}
	}

	/// <summary>The answer to one request, or null for a bad one.</summary>
	string Answer(string path, NameValueCollection query)
	{
		string id = query["id"];
		switch (path)
		{
		case "/AddScore.php":
			double score;
			if (id == null || !double.TryParse(query["score"], NumberStyles.Float, CultureInfo.InvariantCulture, out score))
				return null;
			if (!best.ContainsKey(id) || best[id] < score)
				best[id] = score;
			return "ok";
		case "/Rank.php":
			if (id == null)
				return null;
			return best.ContainsKey(id) ? (1 + best.Values.Count(s => s > best[id])).ToString(CultureInfo.InvariantCulture) : "0";
		case "/TopScores.php":
			return string.Join("\n", best.Values.OrderByDescending(s => s).Take(15).Select(s => s.ToString(CultureInfo.InvariantCulture) + "\t" + country));
		}
		return null;
	}

	public void Dispose()
	{
		listener.Close();
	}

	/// <summary>Arguments: the port, then the country that labels every entry.</summary>
	static void Main(string[] args)
	{
		using (new ScoreServer(int.Parse(args[0]), args.Length > 1 ? args[1] : "Unknown"))
		{
			Console.WriteLine("Score server on http://127.0.0.1:" + args[0] + "/");
			Thread.Sleep(Timeout.Infinite);
		}
	}
}
