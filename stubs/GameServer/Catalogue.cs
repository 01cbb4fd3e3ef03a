// The data the server stand-in ships: the card catalogue, the config values Config.Init reads, and
// the products sold for money.
using System.Collections.Generic;
using System.Linq;
using LitJson;

namespace GameServer
{
	public static class Catalogue
	{
		public static JsonData Config;
		public static JsonData CardsJson;
		public static List<JsonData> Cards = new List<JsonData>();
		public static JsonData Products;

		public static void Load()
		{
			Config = Program.LoadShipped("config.json");
			CardsJson = Program.LoadShipped("catalogue.json");
			Products = Program.LoadShipped("products.json");
			Cards = Enumerable.Range(0, CardsJson.Count).Select(i => CardsJson[i]).ToList();
		}

		public static int Int(JsonData value) { return int.Parse(value.ToString()); }

		public static JsonData Card(int id) { return Cards.FirstOrDefault(c => Int(c["id"]) == id); }
	}
}
