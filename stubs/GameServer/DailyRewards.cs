// The server stand-in's daily missions: three a day, one replaceable after a video (then not again
// for an hour), their progress from each match's stats as the client counts it, and the reward
// (their coins and a card) once all are complete, after which the next missions come the next day.
using System;
using System.Collections.Generic;
using System.Linq;
using LitJson;

namespace GameServer
{
	public class Mission
	{
		public int id, level, type, quantity_required, quantity, reward_type, reward_quantity;
		public bool first_time = true;
	}

	public static class DailyRewards
	{
		const double Day = 24 * 3600, Hour = 3600;
		static readonly Random random = new Random();
		static int nextId = 1;

		public static void Register()
		{
			Program.Handlers["DailyRewards/getData"] = r => State(Accounts.Of(r));
			Program.Handlers["DailyRewards/replace"] = Replace;
			Program.Handlers["DailyRewards/getReward"] = GetReward;
		}

		/// <summary>Win matches (1), draw (5), flip cards (9), make double flips (13).</summary>
		static Mission NewMission(bool withCard)
		{
			int[] types = { 1, 5, 9, 13 };
			int type = types[random.Next(types.Length)];
			int required = type == 9 ? random.Next(5, 11) : type == 1 ? random.Next(1, 4) : 1;
			var mission = new Mission { id = nextId++ + random.Next(1000) * 1000, level = random.Next(1, 4), type = type, quantity_required = required, reward_type = 1, reward_quantity = 50 * random.Next(1, 4) };
			if (withCard)
			{
				mission.reward_type = 3;
				mission.reward_quantity = Catalogue.Int(Catalogue.Cards.Where(c => Catalogue.Int(c["tutorial_bot"]) == 0).ElementAt(random.Next(40))["id"]);
			}
			return mission;
		}

		/// <summary>The account's missions, made anew when the day has turned.</summary>
		public static JsonData State(Account account)
		{
			double now = Accounts.Now();
			if (account.missions.Count == 0 && now >= account.missions_next_day)
			{
				account.missions = Enumerable.Range(0, 3).Select(i => NewMission(i == 2)).ToList();
				account.missions_next_day = now + Day;
			}
			JsonData state = Start.Reply(Status.Ok);
			var missions = new JsonData();
			missions.SetJsonType(JsonType.Array);
			foreach (Mission m in account.missions)
			{
				var mission = new JsonData();
				mission["id"] = m.id;
				mission["level"] = m.level;
				mission["type"] = m.type;
				mission["quantity_required"] = m.quantity_required;
				mission["quantity"] = m.quantity;
				var reward = new JsonData();
				reward["type"] = m.reward_type;
				reward["quantity"] = m.reward_quantity;
				mission["reward"] = reward;
				mission["is_special"] = false;
				mission["first_time"] = m.first_time;
				m.first_time = false;
				missions.Add(mission);
			}
			state["missions"] = missions;
			state["next_day"] = Math.Max(0, account.missions_next_day - now);
			state["next_replace"] = Math.Max(0, account.missions_next_replace - now);
			Accounts.Save();
			return state;
		}

		static JsonData Replace(Request request)
		{
			Account account = Accounts.Of(request);
			int index = account.missions.FindIndex(m => m.id == request.Int("id"));
			if (index < 0 || Accounts.Now() < account.missions_next_replace) return Start.Reply(Status.CustomMessage);
			account.missions[index] = NewMission(account.missions[index].reward_type == 3);
			account.missions_next_replace = Accounts.Now() + Hour;
			return State(account);
		}

		static JsonData GetReward(Request request)
		{
			Account account = Accounts.Of(request);
			if (account.missions.Count == 0 || account.missions.Any(m => m.quantity < m.quantity_required)) return Start.Reply(Status.CustomMessage);
			foreach (Mission m in account.missions)
			{
				if (m.reward_type == 1) account.coins += m.reward_quantity;
				else account.AddCard(m.reward_quantity, false);
			}
			account.missions = new List<Mission>();
			return State(account);
		}

		/// <summary>A match's progress on the missions, as DailyRewardsManager.ProgressMission counts it.</summary>
		public static void Progress(Account account, JsonData stats)
		{
			int local = (int)stats["localScore"], away = (int)stats["awayScore"];
			foreach (Mission m in account.missions.Where(m => m.quantity < m.quantity_required))
			{
				if (m.type == 1 && local > away || m.type == 5 && local == away) m.quantity++;
				else if (m.type == 9) m.quantity += local;
				else if (m.type == 13) m.quantity += (int)stats["doubleFlips"];
			}
		}
	}
}
