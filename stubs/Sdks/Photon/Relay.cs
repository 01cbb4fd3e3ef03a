// The Photon stand-in's client of the relay in stubs/GameServer (the host's --photon HOST:PORT):
// one line a message, fields split by tabs. Messages are read on a thread and handled on the main
// thread in order, held while the message queue is paused, as PUN does.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using Sdks;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public static partial class PhotonNetwork
{
	/// <summary>Host setting: the relay's HOST:PORT; null plays offline.</summary>
	public static string RelayAddress;

	static TcpClient relay;
	static TextWriter relayOut;
	static readonly Queue<string[]> inbox = new Queue<string[]>();
	static readonly List<PhotonPlayer> members = new List<PhotonPlayer>();

	static bool ConnectRelay()
	{
		try
		{
			string[] address = RelayAddress.Split(':');
			relay = new TcpClient(address[0], int.Parse(address[1]));
		}
		catch (SocketException)
		{
			relay = null;
			Callback("OnFailedToConnectToPhoton", DisconnectCause.ExceptionOnConnect);
			return false;
		}
		TcpClient client = relay;
		relayOut = new StreamWriter(client.GetStream()) { AutoFlush = true, NewLine = "\n" };
		Send("hello", player.userId ?? "", Encode(player.customProperties));
		new System.Threading.Thread(() =>
		{
			try
			{
				var reader = new StreamReader(client.GetStream());
				string line;
				while ((line = reader.ReadLine()) != null) Receive(line.Split('\t'));
			}
			catch (Exception) { }
			if (relay == client) Receive(new[] { "closed" });
		}) { IsBackground = true }.Start();
		return true;
	}

	static void Send(params object[] fields)
	{
		try { relayOut.WriteLine(string.Join("\t", fields)); } catch (Exception) { }
	}

	static void Receive(string[] message)
	{
		lock (inbox) inbox.Enqueue(message);
		Dispatcher.Later(Pump);
	}

	static void Pump()
	{
		while (true)
		{
			if (!isMessageQueueRunning) { Dispatcher.Later(Pump); return; }
			string[] m;
			lock (inbox) { if (inbox.Count == 0) return; m = inbox.Dequeue(); }
			Handle(m);
		}
	}

	static void Handle(string[] m)
	{
		switch (m[0])
		{
			case "member":
				members.Add(new PhotonPlayer { ID = int.Parse(m[1]), userId = m[2], customProperties = (Hashtable)Decode(m[3]) });
				break;
			case "joined":
				room = new Room();
				room.players.AddRange(members);
				members.Clear();
				player.ID = int.Parse(m[2]);
				room.players.Add(player);
				networkingPeer.server = ServerConnection.GameServer;
				if (m[3] == "1") Deliver("OnCreatedRoom", new object[0]);
				Deliver("OnJoinedRoom", new object[0]);
				break;
			case "joinfailed":
				Deliver("OnPhotonJoinRoomFailed", new object[] { new object[] { short.Parse(m[1]), m[2] } });
				break;
			case "randomfailed":
				Deliver("OnPhotonRandomJoinFailed", new object[] { new object[] { short.Parse(m[1]), m[2] } });
				break;
			case "entered":
				var entered = new PhotonPlayer { ID = int.Parse(m[1]), userId = m[2], customProperties = (Hashtable)Decode(m[3]) };
				if (room == null) break;
				room.players.Add(entered);
				Deliver("OnPhotonPlayerConnected", new object[] { entered });
				break;
			case "gone":
				PhotonPlayer gone = room == null ? null : room.players.FirstOrDefault(p => p.ID == int.Parse(m[1]));
				if (gone == null) break;
				room.players.Remove(gone);
				Deliver("OnPhotonPlayerDisconnected", new object[] { gone });
				break;
			case "event":
				if (room != null && OnEventCall != null) OnEventCall(byte.Parse(m[1]), Decode(m[3]), int.Parse(m[2]));
				break;
			case "friends":
				Friends = m[1].Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(f => f.Split(':'))
					.Select(f => new FriendInfo { Name = f[0], IsOnline = f[1] == "1", Room = f[2] }).ToList();
				Deliver("OnUpdatedFriendList", new object[0]);
				break;
			case "closed":
				if (relay == null || !connected) break;
				relay = null;
				room = null;
				insideLobby = false;
				connectionState = ConnectionState.Disconnected;
				// Whatever ends the connection, this stub reports DisconnectByServerTimeout, where
				// PUN passes a cause that matches what happened.
				Deliver("OnConnectionFail", new object[] { DisconnectCause.DisconnectByServerTimeout });
				Deliver("OnDisconnectedFromPhoton", new object[0]);
				break;
		}
	}

	/// <summary>Event contents and player properties as text: numbers, strings, booleans, null and
	/// hashtables of them.</summary>
	static string Encode(object value)
	{
		if (value == null) return "n";
		if (value is byte) return "y" + value;
		if (value is bool) return (bool)value ? "b1" : "b0";
		if (value is string) return "s" + Convert.ToBase64String(Encoding.UTF8.GetBytes((string)value));
		var table = value as Hashtable;
		if (table != null) return "h(" + string.Join(",", table.Select(kv => Encode(kv.Key) + "," + Encode(kv.Value)).ToArray()) + ")";
		// Any other value becomes an int here. A float 2.7 travels as "i3" and arrives as 3, and a
		// value that Convert.ToInt32 cannot take, such as an array, throws. Photon's own
		// serialization keeps floats, longs and arrays as they are.
		return "i" + Convert.ToInt32(value);
	}

	static object Decode(string text)
	{
		int at = 0;
		return Decode(text, ref at);
	}

	static object Decode(string text, ref int at)
	{
		char kind = text[at++];
		if (kind == 'h')
		{
			var table = new Hashtable();
			at++;
			while (text[at] != ')')
			{
				object key = Decode(text, ref at);
				at++;
				table[key] = Decode(text, ref at);
				if (text[at] == ',') at++;
			}
			at++;
			return table;
		}
		int end = at;
		while (end < text.Length && text[end] != ',' && text[end] != ')') end++;
		string raw = text.Substring(at, end - at);
		at = end;
		switch (kind)
		{
			case 'n': return null;
			case 'y': return byte.Parse(raw);
			case 'b': return raw == "1";
			case 's': return Encoding.UTF8.GetString(Convert.FromBase64String(raw));
			default: return int.Parse(raw);
		}
	}
}
