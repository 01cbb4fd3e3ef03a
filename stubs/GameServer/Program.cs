// Stand-in for the game's backend: an HTTP server on 127.0.0.1 that answers
// POST <any base>/services/<Service>/<op> (url-encoded form) with JSON computed from the request and
// its accounts. Usage: GameServer.exe PORT [--data DIR] [--relay PORT] (the Photon stand-in's relay)
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using LitJson;

namespace GameServer
{
	public class Request
	{
		public string Service, Op;
		public Dictionary<string, string> Form = new Dictionary<string, string>();
		public string this[string key] { get { string v; return Form.TryGetValue(key, out v) ? v : ""; } }
		public int Int(string key) { int i; return int.TryParse(this[key], out i) ? i : 0; }
	}

	public static class Program
	{
		public static readonly Dictionary<string, Func<Request, JsonData>> Handlers = new Dictionary<string, Func<Request, JsonData>>();
		public static string DataDir = "server-data";
		public static string Shipped = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data");

		public static int Main(string[] args)
		{
			if (args.Length < 1 || !int.TryParse(args[0], out int port))
			{
				Console.Error.WriteLine("usage: GameServer.exe PORT [--data DIR] [--relay PORT]");
				return 2;
			}
			for (int i = 1; i + 1 < args.Length; i++) if (args[i] == "--data") DataDir = args[i + 1];
			Listen(port);
			for (int i = 1; i + 1 < args.Length; i++) if (args[i] == "--relay") { Relay.Listen(int.Parse(args[i + 1])); Console.WriteLine("relay on 127.0.0.1:" + args[i + 1]); }
			Console.WriteLine("game server on http://127.0.0.1:" + port + "/ (data in " + DataDir + ")");
			System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
			return 0;
		}

		/// <summary>Loads the data and answers requests on 127.0.0.1:port, on a background thread.</summary>
		public static HttpListener Listen(int port)
		{
			Catalogue.Load();
			Accounts.Load();
			Start.Register();
			Matches.Register();
			Packs.Register();
			Collection.Register();
			DailyRewards.Register();
			Tournaments.Register();
			Social.Register();
			var listener = new HttpListener();
			listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
			listener.Start();
			new System.Threading.Thread(() =>
			{
				while (listener.IsListening)
				{
					HttpListenerContext context;
					try { context = listener.GetContext(); }
					catch (HttpListenerException) { return; }
					try { Serve(context); }
					catch (Exception e) { Console.WriteLine("error: " + e); }
				}
			}) { IsBackground = true }.Start();
			return listener;
		}

		public static Request Parse(string path, string body)
		{
			Match m = Regex.Match(path, @"/services/([^/]+)/([^/?]+)");
			if (!m.Success) return null;
			var request = new Request { Service = m.Groups[1].Value, Op = m.Groups[2].Value };
			foreach (string pair in body.Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
			{
				int eq = pair.IndexOf('=');
				string key = Uri.UnescapeDataString((eq < 0 ? pair : pair.Substring(0, eq)).Replace('+', ' '));
				request.Form[key] = eq < 0 ? "" : Uri.UnescapeDataString(pair.Substring(eq + 1).Replace('+', ' '));
			}
			return request;
		}

		/// <summary>Runs the handler of a request: the reply, or null when no handler knows the op.</summary>
		public static JsonData Handle(Request request)
		{
			Func<Request, JsonData> handler;
			if (!Handlers.TryGetValue(request.Service + "/" + request.Op, out handler)) return null;
			if (request["ticket"] != "" && Accounts.Of(request) == null) return Start.Reply(Status.SessionLost);
			return handler(request);
		}

		static void Serve(HttpListenerContext context)
		{
			string body;
			using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8)) body = reader.ReadToEnd();
			Request request = context.Request.HttpMethod == "POST" ? Parse(context.Request.Url.AbsolutePath, body) : null;
			JsonData reply = null;
			if (request != null)
				lock (Handlers) reply = Handle(request);
			if (reply == null)
			{
				Console.WriteLine("unknown op: " + context.Request.HttpMethod + " " + context.Request.Url.AbsolutePath);
				Write(context, 404, "{\"error\":\"unknown op\"}");
				return;
			}
			if (request.Op != "poll") Console.WriteLine(request.Service + "/" + request.Op);
			Write(context, 200, reply.ToJson());
		}

		static void Write(HttpListenerContext context, int status, string text)
		{
			byte[] bytes = Encoding.UTF8.GetBytes(text);
			context.Response.StatusCode = status;
			context.Response.ContentType = "application/json";
			context.Response.ContentLength64 = bytes.Length;
			context.Response.OutputStream.Write(bytes, 0, bytes.Length);
			context.Response.Close();
		}

		/// <summary>Reads a data file that ships with the server.</summary>
		public static JsonData LoadShipped(string name)
		{
			return JsonMapper.ToObject(File.ReadAllText(Path.Combine(Shipped, name)));
		}
	}
}
