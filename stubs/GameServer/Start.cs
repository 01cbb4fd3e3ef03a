// The server stand-in's answers to starting the game: the URL, the start data (config, catalogue,
// products, and the account when the device has one), registering, the device token and the team.
using System;
using LitJson;

namespace GameServer
{
	public static class Start
	{
		/// <summary>Device tokens by device, for the account the device registers later.</summary>
		static readonly System.Collections.Generic.Dictionary<string, string> deviceTokens = new System.Collections.Generic.Dictionary<string, string>();

		public static void Register()
		{
			Program.Handlers["PRINOTRAConfig/getURL"] = r => Reply(Status.Ok);
			Program.Handlers["PRINOTRAConfig/getData"] = GetData;
			Program.Handlers["PRINOTRAConfig/refreshTicket"] = RefreshTicket;
			Program.Handlers["Users/register"] = RegisterUser;
			Program.Handlers["PRINOTRAConfig/registerDeviceToken"] = DeviceToken;
			Program.Handlers["DeepLinks/processLink"] = ProcessLink;
			Program.Handlers["Users/selectFranchise"] = SelectFranchise;
		}

		public static JsonData Reply(int status)
		{
			var reply = new JsonData();
			reply["status"] = status;
			return reply;
		}

		/// <summary>Config, catalogue and products; with an account, its ticket and data too.</summary>
		public static JsonData LoginReply(Account account)
		{
			JsonData reply = Reply(Status.Ok);
			var users = new JsonData();
			users["ticket"] = account == null ? "" : Accounts.NewTicket(account);
			reply["Users"] = users;
			reply["PRINOTRAConfig"] = Catalogue.Config;
			reply["coleccion_general"] = Catalogue.CardsJson;
			reply["purchases"] = Products(account);
			if (account != null)
			{
				Season.Turn(account);
				reply["usuario"] = Accounts.ToJson(account);
				if (account.season_reward != "0") Season.Apply(account);
				reply["access_token"] = account.access_token;
				// The client plays the tutorial the one time it is told to.
				account.tutorial = false;
				Accounts.Save();
			}
			return reply;
		}

		/// <summary>The products, the offer with the seconds it has left for this account.</summary>
		static JsonData Products(Account account)
		{
			JsonData products = JsonMapper.ToObject(Catalogue.Products.ToJson());
			for (int i = 0; i < products.Count; i++)
			{
				if (!products[i].Keys.Contains("offer")) continue;
				JsonData offer = products[i]["offer"];
				double end = account == null ? 0 : account.register_date + Catalogue.Int(offer["hours"]) * 3600;
				offer["seconds"] = Math.Max(0, (int)(end - Accounts.Now()));
				offer["bought"] = account != null && account.offer_bought;
			}
			return products;
		}

		static JsonData GetData(Request request)
		{
			return LoginReply(Accounts.Of(request));
		}

		static JsonData RefreshTicket(Request request)
		{
			Account account = Accounts.Of(request);
			if (account == null) return Reply(Status.CustomMessage);
			JsonData reply = Reply(Status.Ok);
			var config = new JsonData();
			config["ticket"] = Accounts.NewTicket(account);
			reply["PRINOTRAConfig"] = config;
			return reply;
		}

		/// <summary>A new account; with Facebook, the account already linked to that id if there is one.</summary>
		static JsonData RegisterUser(Request request)
		{
			Account account = null;
			if (request["tipo_login"] == "2" && request["id_fb"] != "")
				account = Accounts.All.Find(a => a.id_fb == request["id_fb"]);
			if (account == null)
			{
				account = Accounts.Create(request);
				if (request["tipo_login"] == "2") account.id_fb = request["id_fb"];
			}
			account.deviceuid = request["deviceuid"];
			string token;
			if (deviceTokens.TryGetValue(account.deviceuid, out token)) account.device_token = token;
			Accounts.Save();
			return LoginReply(account);
		}

		/// <summary>A link's gift of 100 coins, once per link and account; the reply holds the coins now.</summary>
		static JsonData ProcessLink(Request request)
		{
			Account account = Accounts.Of(request);
			if (!account.deep_links.Contains(request["deep_link_id"]))
			{
				account.deep_links.Add(request["deep_link_id"]);
				account.coins += 100;
				Accounts.Save();
			}
			JsonData reply = Reply(Status.Ok);
			var user = new JsonData();
			user["coins"] = account.coins;
			reply["usuario"] = user;
			return reply;
		}

		/// <summary>The team the player chose.</summary>
		static JsonData SelectFranchise(Request request)
		{
			Accounts.Of(request).id_franchise = request.Int("id_franchise");
			Accounts.Save();
			return Reply(Status.Ok);
		}

		/// <summary>Kept for the device, and for its account once it has one.</summary>
		static JsonData DeviceToken(Request request)
		{
			Account account = Accounts.Of(request);
			deviceTokens[request["deviceuid"]] = request["token"];
			JsonData reply = Reply(Status.Ok);
			if (account == null) return reply;
			account.device_token = request["token"];
			Accounts.Save();
			reply["access_token"] = account.access_token;
			return reply;
		}
	}

	public static class Status
	{
		public const int SessionLost = -5, Ok = 0, CustomMessage = 1, NotEnoughCoins = 3, OpenPack = 51, EmptyTournament = 501;
	}
}
