using System;
using System.IO;
using System.Net.Sockets;
using System.Text;
using Assets.Scripts.Controllers.Engine;
using UnityEngine;

namespace Assets.Scripts.Controllers.Game.Twitch
{
	/// <summary>
	/// The game's chat client ("TwitchController" scene object): an IRC connection to the chat
	/// server (server/port; the environment variable TWITCH_CHAT_SERVER, "host:port", replaces
	/// them), logged in with the Twitch name and token from the options, in the channel of that
	/// name. Chat lines go to the vote. It connects only when Twitch is enabled in the options.
	/// </summary>
	public class TwitchIRC : MonoBehaviour
	{
		public string server = "irc.chat.twitch.tv";
		public int port = 6667;

		private TcpClient _client;
		private StreamWriter _writer;
		private string _received = string.Empty;

		public bool IsConnected
		{
			get { return _client != null; }
		}

		public void Init()
		{
			if (IsConnected || !GameOptionsController.Instance.IsTwitchEnable())
			{
				return;
			}
			string address = Environment.GetEnvironmentVariable("TWITCH_CHAT_SERVER");
			if (!string.IsNullOrEmpty(address))
			{
				string[] parts = address.Split(':');
				server = parts[0];
				port = int.Parse(parts[1]);
			}
			try
			{
				_client = new TcpClient(server, port);
				_writer = new StreamWriter(_client.GetStream()) { NewLine = "\r\n", AutoFlush = true };
				string nick = GameOptionsController.Instance.TwitchNickName.ToLower();
				_writer.WriteLine("PASS " + GameOptionsController.Instance.TwitchOauth);
				_writer.WriteLine("NICK " + nick);
				_writer.WriteLine("JOIN #" + nick);
			}
			catch (Exception)
			{
				Disconnect();
			}
		}

		/// <summary>
		/// Reads the lines that have arrived; a closed connection ends the session.
		/// ":nick!user@host PRIVMSG #channel :text" is a viewer's message.
		/// </summary>
		void Update()
		{
			if (!IsConnected)
			{
				return;
			}
			if (_client.Client.Poll(0, SelectMode.SelectRead) && _client.Available == 0)
			{
				Disconnect();
				return;
			}
			while (_client.Available > 0)
			{
				byte[] bytes = new byte[_client.Available];
				_received += Encoding.UTF8.GetString(bytes, 0, _client.GetStream().Read(bytes, 0, bytes.Length));
			}
			int end;
			while ((end = _received.IndexOf('\n')) >= 0)
			{
				string line = _received.Substring(0, end).TrimEnd('\r');
				_received = _received.Substring(end + 1);
				if (line.StartsWith("PING"))
				{
					_writer.WriteLine("PONG" + line.Substring(4));
					continue;
				}
				int commandIndex = line.IndexOf(" PRIVMSG ");
				int textIndex = line.IndexOf(" :", commandIndex + 1);
				if (line.StartsWith(":") && commandIndex > 0 && textIndex > 0)
				{
					string nick = line.Substring(1, line.IndexOf('!') - 1);
					TwitchInteractionController.Instance.Vote(nick, line.Substring(textIndex + 2));
				}
			}
		}

		void OnDestroy()
		{
			Disconnect();
		}

		private void Disconnect()
		{
			if (_client != null)
			{
				_client.Close();
			}
			_client = null;
			_received = string.Empty;
		}
	}
}
