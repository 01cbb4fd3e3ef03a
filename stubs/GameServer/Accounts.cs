// The server stand-in's accounts: kept in memory, saved to accounts.json in the data folder after
// each change. Tickets (sessions) live in memory only.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LitJson;

namespace GameServer
{
	public class OwnedCard
	{
		public int id;
		public int counter = 1;
		public bool shiny;
		public bool isNew = true;
	}

	public class Account
	{
		public int id;
		public string name = "";
		public string id_fb = "";
		public string pais = "ES";
		public string deviceuid = "";
		public string access_token = "";
		public string device_token = "";
		public int coins;
		public int league = 20;
		public int max_league = 20;
		public int stars;
		public int legend_points;
		public int pending_packs;
		public int pending_packs_premium;
		public string season_reward = "0";
		public double register_date;
		public bool tutorial = true;
		public bool free_tournament = true;
		public bool offer_bought;
		public int id_franchise;
		public List<OwnedCard> collection = new List<OwnedCard>();
		public List<int> line_up = new List<int>();
		public List<int> tournament_line_up = new List<int>();
		public int tournament_status, tournament_round = 1, tournament_round_status;
		public List<Mission> missions = new List<Mission>();
		public double missions_next_day, missions_next_replace;
		public int season_index;
		public List<string> deep_links = new List<string>();

		public OwnedCard Card(int cardId) { return collection.FirstOrDefault(c => c.id == cardId); }

		public void AddCard(int cardId, bool shiny)
		{
			OwnedCard card = Card(cardId);
			if (card == null) collection.Add(card = new OwnedCard { id = cardId });
			else card.counter++;
			card.shiny |= shiny;
		}
	}

	public static class Accounts
	{
		public static List<Account> All = new List<Account>();
		static readonly Dictionary<string, int> tickets = new Dictionary<string, int>();
		static readonly Random random = new Random();

		static string File { get { return Path.Combine(Program.DataDir, "accounts.json"); } }

		public static void Load()
		{
			if (System.IO.File.Exists(File)) All = JsonMapper.ToObject<List<Account>>(System.IO.File.ReadAllText(File));
		}

		public static void Save()
		{
			Directory.CreateDirectory(Program.DataDir);
			System.IO.File.WriteAllText(File, JsonMapper.ToJson(All));
		}

		public static double Now() { return (DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds; }

		public static string NewTicket(Account account)
		{
			string ticket = Guid.NewGuid().ToString("N");
			tickets[ticket] = account.id;
			return ticket;
		}

		/// <summary>The account of a request: its ticket, else its access token, else its device.</summary>
		public static Account Of(Request request)
		{
			int id;
			if (request["ticket"] != "" && tickets.TryGetValue(request["ticket"], out id)) return All.FirstOrDefault(a => a.id == id);
			if (request["ticket"] != "") return null;
			if (request["llaverouid"] != "") return All.FirstOrDefault(a => a.access_token == request["llaverouid"]);
			return request["deviceuid"] == "" ? null : All.FirstOrDefault(a => a.deviceuid == request["deviceuid"]);
		}

		/// <summary>A new account: the starting coins, a line-up of the 16 commonest cards (none of the
		/// tutorial bot's) and one pack to open.</summary>
		public static Account Create(Request request)
		{
			var account = new Account
			{
				id = All.Count == 0 ? 1 : All.Max(a => a.id) + 1,
				deviceuid = request["deviceuid"],
				access_token = Guid.NewGuid().ToString("N"),
				coins = 500,
				pending_packs = 1,
				register_date = Now(),
				tutorial = Catalogue.Config["config_tutorial_active"].ToString() == "1"
			};
			account.name = request["nombre"] == "" ? "Player" + account.id : request["nombre"];
			foreach (int cardId in Catalogue.Cards.Where(c => Catalogue.Int(c["tutorial_bot"]) == 0).OrderBy(c => Catalogue.Int(c["rarity"])).ThenBy(c => random.Next()).Select(c => Catalogue.Int(c["id"])).Take(16))
			{
				account.AddCard(cardId, false);
				account.line_up.Add(cardId);
			}
			All.Add(account);
			return account;
		}

		public static JsonData ToJson(Account a)
		{
			var user = new JsonData();
			user["id"] = a.id;
			user["name"] = a.name;
			user["id_fb"] = a.id_fb;
			user["pais"] = a.pais;
			user["coins"] = a.coins;
			user["league"] = a.league;
			user["max_league"] = a.max_league;
			user["stars"] = a.stars;
			user["legend_rank"] = a.league == 0 ? Matches.LegendRank(a) : 0;
			user["pending_packs"] = a.pending_packs;
			user["pending_packs_premium"] = a.pending_packs_premium;
			user["device_token"] = a.device_token;
			user["season_reward"] = a.season_reward;
			user["register_date"] = a.register_date;
			double start = a.register_date + a.season_index * Season.Length;
			user["season_start"] = start;
			user["season_end"] = start + Season.Length;
			user["season_next"] = start + Season.Length + 3600;
			user["coins_limit_reached"] = false;
			user["free_tournament"] = a.free_tournament;
			user["id_franchise"] = a.id_franchise;
			user["tutorial"] = a.tutorial;
			var collection = new JsonData();
			collection.SetJsonType(JsonType.Array);
			foreach (OwnedCard c in a.collection)
			{
				var card = new JsonData();
				card["id"] = c.id;
				card["counter"] = c.counter;
				card["shiny"] = c.shiny ? 1 : 0;
				card["new"] = c.isNew;
				collection.Add(card);
			}
			user["collection"] = collection;
			user["line_up"] = Ids(a.line_up);
			user["tournament_line_up"] = Ids(a.tournament_line_up);
			user["daily_rewards"] = DailyRewards.State(a);
			return user;
		}

		public static JsonData Ids(IEnumerable<int> ids)
		{
			var list = new JsonData();
			list.SetJsonType(JsonType.Array);
			foreach (int id in ids) list.Add(id);
			return list;
		}
	}
}
