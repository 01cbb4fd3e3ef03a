// The server stand-in's seasons: four weeks from the account's registration each. When one has
// turned, the account gets its reward from the best division it reached: coins, stars that climb it
// from the lowest league into the new season's, and a card; the client is told once (season_reward
// "1=coins;2=stars;3=card").
using System;
using System.Linq;

namespace GameServer
{
	public static class Season
	{
		public const double Length = 28 * 24 * 3600;
		static readonly Random random = new Random();

		/// <summary>Sets the reward of a season that has turned (the client is shown it before it is applied).</summary>
		public static void Turn(Account account)
		{
			int current = (int)Math.Floor((Accounts.Now() - account.register_date) / Length);
			if (current <= account.season_index) return;
			account.season_index = current;
			int stars = Math.Max(0, 20 - account.max_league), coins = 50 * (21 - account.max_league);
			int card = Catalogue.Int(Catalogue.Cards.Where(c => Catalogue.Int(c["rarity"]) >= 3).ElementAt(random.Next(32))["id"]);
			account.season_reward = "1=" + coins + ";2=" + stars + ";3=" + card;
		}

		/// <summary>What the client's season reward does: the coins and card added, the stars climbed.</summary>
		public static void Apply(Account account)
		{
			int[] reward = account.season_reward.Split(';').Select(r => int.Parse(r.Split('=')[1])).ToArray();
			account.coins += reward[0];
			account.AddCard(reward[2], false);
			int league = 20, left = reward[1];
			while (league > 1 && left > Matches.StarsInLeague(league)) left -= Matches.StarsInLeague(league--) + 1;
			account.league = account.max_league = league;
			account.stars = Math.Max(left, 0);
			account.season_reward = "0";
		}
	}
}
