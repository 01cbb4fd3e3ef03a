// The Photon stand-in's relay, as the SDK's cloud would be: players connected with their userId
// and properties, rooms with the lobby properties the SQL filter reads, and events passed on in
// order to the other players of a room. One line a message, fields split by tabs; the players'
// properties and the events' contents pass through unread.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;

namespace GameServer
{
	public static class Relay
	{
		class Player { public TextWriter Out; public string UserId = "", Props = ""; public int Actor; public RelayRoom Room; }
		class RelayRoom { public string Name; public int Max, NextActor = 1; public bool Visible = true; public Dictionary<string, int> Props = new Dictionary<string, int>(); public List<Player> Players = new List<Player>(); }

		static readonly object sync = new object();
		static readonly List<Player> players = new List<Player>();
		static readonly List<RelayRoom> rooms = new List<RelayRoom>();

		public static TcpListener Listen(int port)
		{
			var listener = new TcpListener(IPAddress.Loopback, port);
			listener.Start();
			new System.Threading.Thread(() =>
			{
				while (true)
				{
					TcpClient client;
					try { client = listener.AcceptTcpClient(); } catch (SocketException) { return; } catch (ObjectDisposedException) { return; }
					new System.Threading.Thread(() => Serve(client)) { IsBackground = true }.Start();
				}
			}) { IsBackground = true }.Start();
			return listener;
		}

		static void Serve(TcpClient client)
		{
			var player = new Player { Out = new StreamWriter(client.GetStream()) { AutoFlush = true, NewLine = "\n" } };
			lock (sync) players.Add(player);
			try
			{
				var reader = new StreamReader(client.GetStream());
				string line;
				while ((line = reader.ReadLine()) != null) lock (sync) Handle(player, line.Split('\t'));
			}
			catch (IOException) { }
			finally
			{
				lock (sync) { Leave(player); players.Remove(player); }
				client.Close();
			}
		}

		static void Send(Player to, params object[] fields)
		{
			try { to.Out.WriteLine(string.Join("\t", fields)); } catch (Exception) { }
		}

		static void Handle(Player player, string[] m)
		{
			switch (m[0])
			{
				case "hello": player.UserId = m[1]; player.Props = m[2]; break;
				case "join-or-create":
				case "create":
					RelayRoom existing = rooms.FirstOrDefault(r => r.Name == m[1]);
					if (existing != null && m[0] == "join-or-create" && existing.Players.Count < existing.Max) { Join(player, existing, false); break; }
					if (existing != null) { Send(player, "joinfailed", 1, "The room already exists"); break; }
					// A maximum of 0 makes every later join of this room fail, since each join
					// checks Players.Count against Max. Photon instead treats a MaxPlayers of 0 as
					// no limit.
					var room = new RelayRoom { Name = m[1], Max = int.Parse(m[2]), Visible = m[3] == "1" };
					foreach (string p in m[4].Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries)) room.Props[p.Split('=')[0]] = int.Parse(p.Split('=')[1]);
					rooms.Add(room);
					Join(player, room, true);
					break;
				case "join":
					RelayRoom named = rooms.FirstOrDefault(r => r.Name == m[1]);
					if (named == null || named.Players.Count >= named.Max) Send(player, "joinfailed", 2, "There is no such room to join");
					else Join(player, named, false);
					break;
				case "random":
					RelayRoom found = rooms.FirstOrDefault(r => r.Visible && r.Players.Count < r.Max && Filter.Matches(m[1], r.Props));
					if (found == null) Send(player, "randomfailed", 3, "No open room matches");
					else Join(player, found, false);
					break;
				case "leave": Leave(player); break;
				case "visible": if (player.Room != null) player.Room.Visible = m[1] == "1"; break;
				case "event":
					if (player.Room != null)
						foreach (Player other in player.Room.Players.Where(p => p != player)) Send(other, "event", m[1], player.Actor, m[2]);
					break;
				case "friends":
					Send(player, "friends", string.Join(",", m[1].Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(id =>
					{
						Player friend = players.FirstOrDefault(p => p.UserId == id);
						return id + ":" + (friend != null ? 1 : 0) + ":" + (friend != null && friend.Room != null ? friend.Room.Name : "");
					})));
					break;
			}
		}

		static void Join(Player player, RelayRoom room, bool created)
		{
			Leave(player);
			player.Room = room;
			player.Actor = room.NextActor++;
			foreach (Player other in room.Players)
			{
				Send(player, "member", other.Actor, other.UserId, other.Props);
				Send(other, "entered", player.Actor, player.UserId, player.Props);
			}
			room.Players.Add(player);
			Send(player, "joined", room.Name, player.Actor, created ? 1 : 0, room.Max);
		}

		static void Leave(Player player)
		{
			RelayRoom room = player.Room;
			if (room == null) return;
			room.Players.Remove(player);
			player.Room = null;
			foreach (Player other in room.Players) Send(other, "gone", player.Actor);
			if (room.Players.Count == 0) rooms.Remove(room);
		}

		/// <summary>The lobby's SQL filter: comparisons of room properties with numbers, AND, OR and
		/// parentheses.</summary>
		public static class Filter
		{
			/// <summary>
			/// This parser reads only comparisons of one property with an integer, joined by AND,
			/// OR and parentheses, and room properties hold only integers. Photon's SQL lobby
			/// filters also accept string values and further SQL such as LIKE or BETWEEN.
			/// </summary>
			public static bool Matches(string filter, Dictionary<string, int> props)
			{
				var tokens = Regex.Matches(filter, @"<=|>=|[()=<>]|[A-Za-z_]\w*|-?\d+").Cast<Match>().Select(t => t.Value).ToList();
				int at = 0;
				return tokens.Count == 0 || Or(tokens, ref at, props);
			}

			static bool Or(List<string> t, ref int at, Dictionary<string, int> props)
			{
				bool value = And(t, ref at, props);
				while (at < t.Count && t[at].ToUpper() == "OR") { at++; value |= And(t, ref at, props); }
				return value;
			}

			static bool And(List<string> t, ref int at, Dictionary<string, int> props)
			{
				bool value = Atom(t, ref at, props);
				while (at < t.Count && t[at].ToUpper() == "AND") { at++; value &= Atom(t, ref at, props); }
				return value;
			}

			static bool Atom(List<string> t, ref int at, Dictionary<string, int> props)
			{
				if (t[at] == "(") { at++; bool inner = Or(t, ref at, props); at++; return inner; }
				string key = t[at], op = t[at + 1];
				int number = int.Parse(t[at + 2]), value;
				at += 3;
				if (!props.TryGetValue(key, out value)) return false;
				return op == "=" ? value == number : op == "<=" ? value <= number : op == ">=" ? value >= number : op == "<" ? value < number : value > number;
			}
		}
	}
}
