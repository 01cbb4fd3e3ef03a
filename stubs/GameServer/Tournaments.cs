// The server stand-in's tournaments: each account's entry (round, round status, line-up, rivals),
// advanced by the match result read from the encrypted stats, and the reward of the rounds won
// (config_tournament_*).
using System;
using System.Linq;
using LitJson;

namespace GameServer
{
	public static class Tournaments
	{
		static readonly Random random = new Random();

		public static void Register()
		{
			Program.Handlers["Tournaments/getData"] = GetData;
			Program.Handlers["Tournaments/register"] = RegisterAccount;
			Program.Handlers["Tournaments/startMatch"] = r => Matches.WithKey(Start.Reply(Status.Ok));
			Program.Handlers["Tournaments/storeMatchResult"] = StoreMatchResult;
			Program.Handlers["Tournaments/getTournamentReward"] = GetReward;
		}

		static JsonData Entry(Account account, int status)
		{
			JsonData reply = Start.Reply(status);
			var entry = new JsonData();
			entry["status"] = account.tournament_status.ToString();
			entry["round"] = account.tournament_round.ToString();
			entry["round_status"] = account.tournament_round_status.ToString();
			entry["players"] = string.Join(",", account.tournament_line_up);
			entry["id_fb_rivals"] = "0,0,0";
			reply["Tournaments"] = entry;
			return reply;
		}

		/// <summary>501 (no tournament) until the account registers.</summary>
		static JsonData GetData(Request request)
		{
			Account account = Accounts.Of(request);
			return account.tournament_status == 0 ? Start.Reply(Status.EmptyTournament) : Entry(account, 0);
		}

		/// <summary>The free entry or the price in coins; a line-up of 16 cards, at most two of
		/// rarity 4 or more.</summary>
		static JsonData RegisterAccount(Request request)
		{
			Account account = Accounts.Of(request);
			int price = Catalogue.Int(Catalogue.Config["config_tournament_price"]);
			if (account.free_tournament) account.free_tournament = false;
			else if (account.coins < price) return Start.Reply(Status.NotEnoughCoins);
			else account.coins -= price;
			var cards = Catalogue.Cards.Where(c => Catalogue.Int(c["tutorial_bot"]) == 0).OrderBy(c => random.Next()).ToList();
			account.tournament_line_up = cards.Where(c => Catalogue.Int(c["rarity"]) >= 4).Take(2)
				.Concat(cards.Where(c => Catalogue.Int(c["rarity"]) < 4).Take(14)).Select(c => Catalogue.Int(c["id"])).ToList();
			account.tournament_status = 1;
			account.tournament_round = 1;
			account.tournament_round_status = 0;
			Accounts.Save();
			return Entry(account, 0);
		}

		/// <summary>A win moves to the next round (the final stays, won); a loss or leaving ends the
		/// run; a draw replays the round. The flips are paid as in a match.</summary>
		static JsonData StoreMatchResult(Request request)
		{
			Account account = Accounts.Of(request);
			JsonData stats = JsonMapper.ToObject(Matches.Decrypt(request["stats"]));
			int local = (int)stats["localScore"], away = (int)stats["awayScore"];
			bool left = request.Int("has_left") > 0;
			account.coins += local * Catalogue.Int(Catalogue.Config["config_coins_flip"]);
			if (left || local < away) account.tournament_round_status = 2;
			else if (local > away && account.tournament_round < 3) account.tournament_round++;
			else if (local > away) account.tournament_round_status = 1;
			Accounts.Save();
			JsonData reply = Start.Reply(Status.Ok);
			var result = new JsonData();
			result["coins_limit_reached"] = false;
			result["coins_limit_just_reached"] = false;
			reply["Tournaments"] = result;
			return reply;
		}

		/// <summary>The reward of the rounds won (none for a first-round loss); the entry ends. With no
		/// entry (the reward already collected) nothing is paid.</summary>
		static JsonData GetReward(Request request)
		{
			Account account = Accounts.Of(request);
			if (account.tournament_status == 0) return Start.Reply(Status.EmptyTournament);
			int wins = account.tournament_round - (account.tournament_round_status == 1 ? 0 : 1);
			int type = wins == 0 ? 1 : Catalogue.Int(Catalogue.Config["config_tournament_type_rewards_" + wins]);
			int quantity = wins == 0 ? 0 : Catalogue.Int(Catalogue.Config["config_tournament_rewards_" + wins]);
			if (type == 1) account.coins += quantity;
			else if (type == 2) account.pending_packs += quantity;
			account.tournament_status = 0;
			Accounts.Save();
			JsonData reply = Start.Reply(Status.Ok);
			var reward = new JsonData();
			reward["type"] = type;
			reward["quantity"] = quantity;
			reply["Tournaments"] = reward;
			return reply;
		}
	}
}
