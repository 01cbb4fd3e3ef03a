// The server stand-in's matches: a rival for the bot, the match key, and the result, which it reads
// from the encrypted stats (CryptManager's key and IV) to pay the coins and move the stars as the
// client does, and the doubled coins of a watched video.
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using LitJson;

namespace GameServer
{
	public static class Matches
	{
		const string Key = "RA50nYh7hp0qsycc2YBeBwCuQ3/Pe9QQMR6zTVRN6BQ=";
		const string IV = "wLa6xsK1Gr6I3C/HPW0rmxguJ3sFQxXL+D+j6bcc0hg=";
		static readonly Random random = new Random();

		public static void Register()
		{
			Program.Handlers["Matches/getRivalData"] = GetRivalData;
			Program.Handlers["Matches/initializeMatch"] = r => WithKey(Start.Reply(Status.Ok));
			Program.Handlers["Matches/storeMatchResult"] = StoreMatchResult;
			Program.Handlers["Matches/duplicateCoins"] = DuplicateCoins;
		}

		public static JsonData WithKey(JsonData reply)
		{
			reply["key"] = Guid.NewGuid().ToString("N");
			return reply;
		}

		/// <summary>A rival's name and a line-up of 16 cards, rarer as the league is higher.</summary>
		static JsonData GetRivalData(Request request)
		{
			int league = request.Int("league");
			int maxRarity = league > 14 ? 2 : league > 8 ? 3 : league > 4 ? 4 : 5;
			var players = Catalogue.Cards.Where(c => Catalogue.Int(c["rarity"]) <= maxRarity).Select(c => Catalogue.Int(c["id"])).OrderBy(c => random.Next()).Take(16);
			JsonData reply = Start.Reply(Status.Ok);
			var match = new JsonData();
			match["name"] = "Rival" + random.Next(100, 1000);
			match["players"] = string.Join(",", players);
			reply["Matches"] = match;
			return reply;
		}

		public static string Decrypt(string input)
		{
			using (var rijndael = new RijndaelManaged { KeySize = 256, BlockSize = 256, Mode = CipherMode.CBC, Padding = PaddingMode.PKCS7 })
			using (var output = new MemoryStream())
			{
				using (var stream = new CryptoStream(output, rijndael.CreateDecryptor(Convert.FromBase64String(Key), Convert.FromBase64String(IV)), CryptoStreamMode.Write))
				{
					byte[] bytes = Convert.FromBase64String(input);
					stream.Write(bytes, 0, bytes.Length);
				}
				return Encoding.UTF8.GetString(output.ToArray());
			}
		}

		public static int StarsInLeague(int league)
		{
			return league >= 15 ? 2 : league >= 9 ? 3 : league >= 5 ? 4 : 5;
		}

		/// <summary>Pays the match and moves the stars as the final screen does.</summary>
		static JsonData StoreMatchResult(Request request)
		{
			Account account = Accounts.Of(request);
			JsonData stats = JsonMapper.ToObject(Decrypt(request["stats"]));
			int local = (int)stats["localScore"], away = (int)stats["awayScore"];
			bool friend = (bool)stats["isFriend"], left = request.Int("has_left") > 0;
			int coins = local * Catalogue.Int(Catalogue.Config["config_coins_flip"]);
			if (!friend && !left)
			{
				if (local > away) coins += Catalogue.Int(Catalogue.Config["config_coins_win"]);
				else if (local == away) coins += Catalogue.Int(Catalogue.Config["config_coins_draw"]);
			}
			account.coins += coins;
			if (!friend) Progress(account, !left && local > away, left || local < away);
			DailyRewards.Progress(account, stats);
			Accounts.Save();
			JsonData reply = Start.Reply(Status.Ok);
			var match = new JsonData();
			match["legend_ranking"] = account.league == 0 ? LegendRank(account) : 0;
			match["coins_limit_reached"] = false;
			match["coins_limit_just_reached"] = false;
			reply["Matches"] = match;
			return reply;
		}

		public static void Progress(Account account, bool won, bool lost)
		{
			if (account.league == 0)
			{
				account.legend_points += won ? 1 : lost ? -1 : 0;
				return;
			}
			if (won && ++account.stars > StarsInLeague(account.league))
			{
				account.league--;
				account.stars = 0;
				account.max_league = Math.Min(account.max_league, account.league);
			}
			else if (lost && account.stars > 0) account.stars--;
			else if (lost && account.league < 20)
			{
				account.league++;
				account.stars = StarsInLeague(account.league) - 1;
			}
		}

		/// <summary>1 for the legend with most points.</summary>
		public static int LegendRank(Account account)
		{
			return 1 + Accounts.All.Count(a => a.league == 0 && a.legend_points > account.legend_points);
		}

		static JsonData DuplicateCoins(Request request)
		{
			Account account = Accounts.Of(request);
			int coins = request.Int("coins");
			account.coins += coins;
			Accounts.Save();
			JsonData reply = Start.Reply(Status.Ok);
			var match = new JsonData();
			match["coins"] = coins;
			reply["Matches"] = match;
			return reply;
		}
	}
}
