// The server stand-in's collection: the saved line-up, and the sale of repeated cards at the
// config's price for each rarity (config_sell_card1..6).
using System.Linq;
using LitJson;

namespace GameServer
{
	public static class Collection
	{
		public static void Register()
		{
			Program.Handlers["Coleccion/storeSelection"] = StoreSelection;
			Program.Handlers["Coleccion/destroyCard"] = DestroyCard;
			Program.Handlers["Coleccion/destroyRepeatedCards"] = DestroyRepeatedCards;
		}

		static int Price(int cardId)
		{
			return Catalogue.Int(Catalogue.Config["config_sell_card" + Catalogue.Int(Catalogue.Card(cardId)["rarity"])]);
		}

		static JsonData Coins(int coins)
		{
			JsonData reply = Start.Reply(Status.Ok);
			var collection = new JsonData();
			collection["coins"] = coins;
			reply["Coleccion"] = collection;
			return reply;
		}

		/// <summary>The line-up: the 16 owned cards of the comma-separated selection.</summary>
		static JsonData StoreSelection(Request request)
		{
			Account account = Accounts.Of(request);
			var ids = request["selection"].Split(',').Where(s => s != "").Select(int.Parse).Distinct().ToList();
			if (ids.Count != 16 || ids.Any(id => account.Card(id) == null)) return Start.Reply(Status.CustomMessage);
			account.line_up = ids;
			Accounts.Save();
			return Start.Reply(Status.Ok);
		}

		static JsonData DestroyCard(Request request)
		{
			Account account = Accounts.Of(request);
			OwnedCard card = account.Card(request.Int("players"));
			if (card == null || card.counter < 2) return Coins(0);
			card.counter--;
			account.coins += Price(card.id);
			Accounts.Save();
			return Coins(Price(card.id));
		}

		static JsonData DestroyRepeatedCards(Request request)
		{
			Account account = Accounts.Of(request);
			int coins = 0;
			foreach (OwnedCard card in account.collection.Where(c => c.counter > 1))
			{
				coins += (card.counter - 1) * Price(card.id);
				card.counter = 1;
			}
			account.coins += coins;
			Accounts.Save();
			return Coins(coins);
		}
	}
}
