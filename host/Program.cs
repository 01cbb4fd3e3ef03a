// The host: does Unity's part for the game's scripts. It registers a builder per scene and the
// prefabs the scripts load by path, loads "Loading", runs frames, and reads typed commands:
// screen, tap NAME, type NAME TEXT, drag NAME NAME, key escape, wait SECONDS, load SCENE, notifications, quit.
// Usage: Host.exe --server http://127.0.0.1:PORT/ [--data DIR] [--facebook ID:NAME[:FRIEND_ID,...]] [--deep-link ID] [--photon HOST:PORT]
using System;
using System.IO;
using System.Linq;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Host
{
	public static class Program
	{
		public static string Server = "http://127.0.0.1:8080/";
		static bool quit;

		public static int Main(string[] args)
		{
			string data = "host-data";
			for (int i = 0; i + 1 < args.Length; i += 2)
			{
				if (args[i] == "--server") Server = args[i + 1].EndsWith("/") ? args[i + 1] : args[i + 1] + "/";
				else if (args[i] == "--data") data = args[i + 1];
				else if (args[i] == "--facebook") FB.HostIdentity = args[i + 1];
				else if (args[i] == "--deep-link") FB.HostAppLink = args[i + 1];
				else if (args[i] == "--photon") PhotonNetwork.RelayAddress = args[i + 1];
				else { Console.Error.WriteLine("unknown option " + args[i]); return 2; }
			}
			Setup(data);
			VoxelBusters.NativePlugins.NotificationService.PushServer = Server;
			SceneManager.LoadScene("Loading");
			Run(1f);
			Commands.Screen();
			Commands.Read(Console.In, () => quit);
			return 0;
		}

		/// <summary>What the host sets before the first scene: the data folder (PlayerPrefs and this
		/// device's id), the Resources folder and the scene builders.</summary>
		public static void Setup(string data)
		{
			Application.persistentDataPath = Path.GetFullPath(data);
			Directory.CreateDirectory(Application.persistentDataPath);
			PlayerPrefs.Reload();
			string device = Path.Combine(Application.persistentDataPath, "device-id");
			if (!File.Exists(device)) File.WriteAllText(device, Guid.NewGuid().ToString("N"));
			SystemInfo.deviceUniqueIdentifier = File.ReadAllText(device).Trim();
			Resources.root = FindResources();
			quit = false;
			Application.quitting += () => quit = true;
			Scenes.Register();
		}

		/// <summary>src/Resources, found from the host's folder upwards.</summary>
		static string FindResources()
		{
			for (var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory); dir != null; dir = dir.Parent)
			{
				string candidate = Path.Combine(dir.FullName, "src", "Resources");
				if (Directory.Exists(candidate)) return candidate;
			}
			return "Resources";
		}

		/// <summary>Runs frames for the given seconds of game time (at least one frame).</summary>
		public static void Run(float seconds)
		{
			int frames = Math.Max(1, (int)Math.Round(seconds / Time.step));
			for (int i = 0; i < frames && !quit; i++) Engine.Step();
		}
	}
}
