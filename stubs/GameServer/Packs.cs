// The server stand-in's packs: bought with coins, and opened into five cards drawn from the
// catalogue by rarity (premium packs draw the rarer ones). Purchases with money are registered as
// temporary payments; no receipt can be verified here, so none is ever paid.
using System;
using System.Collections.Generic;
using System.Linq;
using LitJson;

namespace GameServer
{
	public static class Packs
	{
		public const int InvalidPayment = -6001;
		static readonly Random random = new Random();
		static readonly int[] normalOdds = { 0, 60, 25, 10, 4, 1 }, premiumOdds = { 0, 10, 30, 30, 20, 10 };

		public static void Register()
		{
			Program.Handlers["Sobres/buyPack"] = r => Buy(r, false);
			Program.Handlers["Sobres/buyPremiumPack"] = r => Buy(r, true);
			Program.Handlers["Sobres/openPack"] = r => Open(r, false);
			Program.Handlers["Sobres/openPremiumPack"] = r => Open(r, true);
			Program.Handlers["InAPPPurchases/insertTemp"] = r =>
			{
				JsonData reply = Start.Reply(Status.Ok);
				var payment = new JsonData();
				payment["referencia"] = Guid.NewGuid().ToString("N");
				reply["InAPPPurchases"] = payment;
				return reply;
			};
			Program.Handlers["InAPPPurchases/insertPago"] = r => Start.Reply(InvalidPayment);
		}

		static JsonData Buy(Request request, bool premium)
		{
			Account account = Accounts.Of(request);
			int price = Catalogue.Int(Catalogue.Config[premium ? "config_premium_pack_price" : "config_pack_price"]);
			if (account.coins < price) return Start.Reply(Status.NotEnoughCoins);
			account.coins -= price;
			if (premium) account.pending_packs_premium++; else account.pending_packs++;
			Accounts.Save();
			JsonData reply = Start.Reply(Status.Ok);
			reply["Sobres"] = "1";
			return reply;
		}

		static JsonData Open(Request request, bool premium)
		{
			Account account = Accounts.Of(request);
			if ((premium ? account.pending_packs_premium : account.pending_packs) <= 0) return Start.Reply(Status.OpenPack);
			if (premium) account.pending_packs_premium--; else account.pending_packs--;
			var cards = new JsonData();
			cards.SetJsonType(JsonType.Array);
			for (int i = 0; i < 5; i++)
			{
				int cardId = Draw(premium ? premiumOdds : normalOdds);
				bool shiny = random.Next(20) == 0;
				account.AddCard(cardId, shiny);
				var card = new JsonData();
				card["id"] = cardId;
				card["shiny"] = shiny ? 1 : 0;
				cards.Add(card);
			}
			Accounts.Save();
			JsonData reply = Start.Reply(Status.Ok);
			reply["Sobres"] = cards;
			return reply;
		}

		/// <summary>A card of a rarity drawn with the odds (percent per rarity 1-5).</summary>
		static int Draw(int[] odds)
		{
			int roll = random.Next(100), rarity = 1;
			while (rarity < 5 && roll >= odds[rarity]) roll -= odds[rarity++];
			List<JsonData> cards = Catalogue.Cards.Where(c => Catalogue.Int(c["rarity"]) == rarity && Catalogue.Int(c["tutorial_bot"]) == 0).ToList();
			return Catalogue.Int(cards[random.Next(cards.Count)]["id"]);
		}
	}
}
