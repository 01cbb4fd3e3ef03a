// The server stand-in's Facebook and friends ops: linking an account to a Facebook id, logging out,
// the leagues of the friends who play, and challenges, queued as pushes for the friend's device
// token until that device asks for them (Push/poll, the notifications stand-in's own op).
using System.Collections.Generic;
using System.Linq;
using LitJson;

namespace GameServer
{
	public static class Social
	{
		static readonly Dictionary<string, JsonData> pushes = new Dictionary<string, JsonData>();

		public static void Register()
		{
			Program.Handlers["Users/vincularFB"] = Link;
			Program.Handlers["Users/logout"] = Logout;
			Program.Handlers["Social/getFriendsLeague"] = FriendsLeague;
			Program.Handlers["Social/matchRequest"] = MatchRequest;
			Program.Handlers["Push/poll"] = Poll;
		}

		/// <summary>A Facebook id links to one account only.</summary>
		static JsonData Link(Request request)
		{
			Account account = Accounts.Of(request);
			if (Accounts.All.Any(a => a != account && a.id_fb == request["id_fb"]))
			{
				JsonData refused = Start.Reply(Status.CustomMessage);
				refused["mensaje"] = "This Facebook account is already linked to another player.";
				return refused;
			}
			account.id_fb = request["id_fb"];
			Accounts.Save();
			return Start.Reply(Status.Ok);
		}

		/// <summary>The device no longer opens the account: the next start goes to registering.</summary>
		static JsonData Logout(Request request)
		{
			Account account = Accounts.Of(request);
			if (account != null)
			{
				account.deviceuid = "";
				account.access_token = System.Guid.NewGuid().ToString("N");
				Accounts.Save();
			}
			return Start.Reply(Status.Ok);
		}

		/// <summary>Of the Facebook ids sent (comma-separated), those of players, with their league.</summary>
		static JsonData FriendsLeague(Request request)
		{
			var friends = new JsonData();
			friends.SetJsonType(JsonType.Array);
			foreach (string id in request["friends"].Split(',').Where(f => f != ""))
			{
				Account friend = Accounts.All.FirstOrDefault(a => a.id_fb == id);
				if (friend == null) continue;
				var entry = new JsonData();
				entry["id"] = id;
				entry["league"] = friend.league;
				friends.Add(entry);
			}
			JsonData reply = Start.Reply(Status.Ok);
			reply["Social"] = friends;
			return reply;
		}

		/// <summary>A challenge (push type 1, from the sender's Facebook id) for the friend's device.</summary>
		static JsonData MatchRequest(Request request)
		{
			Account sender = Accounts.Of(request), friend = Accounts.All.FirstOrDefault(a => a.id_fb == request["id_fb"]);
			if (friend != null && friend.device_token != "")
			{
				var push = new JsonData();
				push["type"] = "1";
				push["idFB"] = sender.id_fb;
				Queue(friend.device_token).Add(push);
			}
			return Start.Reply(Status.Ok);
		}

		static JsonData Queue(string token)
		{
			JsonData queue;
			if (!pushes.TryGetValue(token, out queue))
			{
				queue = pushes[token] = new JsonData();
				queue.SetJsonType(JsonType.Array);
			}
			return queue;
		}

		/// <summary>The pushes queued for a device token, handed over once.</summary>
		static JsonData Poll(Request request)
		{
			JsonData reply = Start.Reply(Status.Ok);
			reply["pushes"] = Queue(request["token"]);
			pushes.Remove(request["token"]);
			return reply;
		}
	}
}
