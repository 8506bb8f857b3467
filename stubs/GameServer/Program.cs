// Stand-in for the game's leaderboard/contest server (UserScore/* that LeaderboardHandler calls, storeEmail that
// CBackendHelper calls, and the page HomeScreen probes for a connection). A plain stand-in, not the real server:
// HTTP on 127.0.0.1 only, scores and e-mails kept in memory while it runs.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Text.RegularExpressions;
using System.Threading;

public class GameServer
{
	class Entry
	{
		public string Email, Name;
		public int Overall;
		public Dictionary<string, int> Levels = new Dictionary<string, int>();
		// A day score is the sum of that day's level scores, a level counted once (its last score).
		public int Day { get { return Levels.Values.Sum(); } }
	}

	HttpListener listener;
	// Only the listener thread touches these.
	readonly Dictionary<string, Dictionary<string, Entry>> days = new Dictionary<string, Dictionary<string, Entry>>();
	readonly Dictionary<string, Entry> overall = new Dictionary<string, Entry>();
	readonly HashSet<string> emails = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

	public void Start(string prefix)
	{
		if (!new Uri(prefix).IsLoopback)
			throw new ArgumentException("loopback only: " + prefix);
		listener = new HttpListener();
		listener.Prefixes.Add(prefix.TrimEnd('/') + "/");
		listener.Start();
		new Thread(Loop) { IsBackground = true }.Start();
	}

	public void Stop()
	{
		listener.Close();
	}

	void Loop()
	{
		while (true)
		{
			HttpListenerContext c;
			try { c = listener.GetContext(); } catch { return; }
			try { Handle(c.Request, c.Response); } catch (Exception e) { Console.Error.WriteLine(e.Message); try { c.Response.StatusCode = 500; } catch { } }
			try { c.Response.Close(); } catch { }
		}
	}

	// The server's clock; a test may move it (e.g. to store yesterday's scores).
	public Func<DateTime> _Now = () => DateTime.Now;

	string Today(int daysBack = 0)
	{
		return _Now().AddDays(-daysBack).ToString("yyyy-MM-dd");
	}

	static int Num(string s)
	{
		int n;
		return int.TryParse(s, out n) ? n : 0;
	}

	void Handle(HttpListenerRequest req, HttpListenerResponse res)
	{
		var q = req.QueryString;
		string path = req.Url.AbsolutePath, email = q["user_email"];
		if (path == "/") {
			Send(res, "text/plain", "game server stand-in");
		} else if (path == "/storeEmail") {
			string e = q["email"];
			int status = e == null || !Regex.IsMatch(e, @"^[^@\s]+@[^@\s]+\.[^@\s]+$") ? 400 : emails.Add(e) ? 200 : 601;
			res.AddHeader("Status-Code", status.ToString());
			Send(res, "text/plain", status.ToString());
		} else if ((path == "/UserScore/saveLevelScore" || path == "/UserScore/GetUserResult") && string.IsNullOrEmpty(email)) {
			Json(res, new { status = -1 });
		} else if (path == "/UserScore/saveLevelScore") {
			Entry all;
			if (!overall.TryGetValue(email, out all))
				overall[email] = all = new Entry { Email = email };
			all.Name = q["user_name"] ?? "";
			all.Overall = Num(q["over_all_score"]);
			Dictionary<string, Entry> day;
			if (!days.TryGetValue(Today(), out day))
				days[Today()] = day = new Dictionary<string, Entry>();
			Entry e;
			if (!day.TryGetValue(email, out e))
				day[email] = e = new Entry { Email = email };
			e.Name = all.Name;
			e.Levels[q["level"] ?? ""] = Num(q["score"]);
			Json(res, new { status = 1 });
		} else if (path == "/UserScore/GetUserResult") {
			Dictionary<string, Entry> day;
			days.TryGetValue(q["date"] ?? "", out day);
			var r = Ranking(day == null ? new Entry[0] : day.Values, x => x.Day, q["limit"], email);
			Json(res, new { status = 1, users = r.Item1, myresult = r.Item2 });
		} else if (path == "/UserScore/GetOverallResult") {
			var r = Ranking(overall.Values, x => x.Overall, q["limit"], email);
			Json(res, new { status = 1, users = r.Item1, my_over_all_result = r.Item2 });
		} else if (path.StartsWith("/UserScore/GetResult/")) {
			// GetResult/N: the winner (top day score) of N days before today.
			string date = Today(Num(path.Substring("/UserScore/GetResult/".Length)));
			Dictionary<string, Entry> day;
			var w = days.TryGetValue(date, out day) ? Order(day.Values, x => x.Day).FirstOrDefault() : null;
			if (w == null)
				Json(res, new { status = 0 });
			else
				Json(res, new { status = 1, users = new { user_email = w.Email, user_name = w.Name, game_date = date, score = w.Day } });
		} else {
			res.StatusCode = 404;
		}
	}

	static IEnumerable<Entry> Order(IEnumerable<Entry> all, Func<Entry, int> score)
	{
		return all.OrderByDescending(score).ThenBy(x => x.Email, StringComparer.Ordinal);
	}

	// Top `limit` as users[] and the asking user's own rank and score (0 and 0 when absent).
	static Tuple<object, object> Ranking(IEnumerable<Entry> all, Func<Entry, int> score, string limit, string email)
	{
		var rows = Order(all, score).Select((x, i) => new { x.Email, user_name = x.Name, rank = i + 1, score = score(x) }).ToList();
		var me = rows.FirstOrDefault(x => x.Email == email);
		return Tuple.Create<object, object>(rows.Take(Num(limit)).Select(x => new { x.user_name, x.rank, x.score }).ToList(),
			new { rank = me == null ? 0 : me.rank, score = me == null ? 0 : me.score });
	}

	static void Json(HttpListenerResponse res, object o)
	{
		Send(res, "application/json", JsonSerializer.Serialize(o));
	}

	static void Send(HttpListenerResponse res, string type, string text)
	{
		byte[] b = Encoding.UTF8.GetBytes(text);
		res.ContentType = type;
		res.ContentLength64 = b.Length;
		res.OutputStream.Write(b, 0, b.Length);
	}

	// Port: first argument, else the port of GAME_SERVER, else 5080. Runs until Ctrl-C.
	public static void Main(string[] args)
	{
		string env = Environment.GetEnvironmentVariable("GAME_SERVER");
		int port = args.Length > 0 ? int.Parse(args[0]) : new Uri(string.IsNullOrEmpty(env) ? "http://127.0.0.1:5080" : env).Port;
		string prefix = "http://127.0.0.1:" + port + "/";
		var server = new GameServer();
		server.Start(prefix);
		Console.WriteLine("Game server stand-in listening on " + prefix + " (Ctrl-C stops it)");
		var done = new ManualResetEvent(false);
		Console.CancelKeyPress += (s, e) => { e.Cancel = true; done.Set(); };
		done.WaitOne();
		server.Stop();
	}
}
