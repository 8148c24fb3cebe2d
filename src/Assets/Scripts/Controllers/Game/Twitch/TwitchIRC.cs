using System;
using System.IO;
using System.Net.Sockets;
using Assets.Scripts.Controllers.Engine;
using UnityEngine;

namespace Assets.Scripts.Controllers.Game.Twitch
{
	/// <summary>
	/// The game's chat client ("TwitchController" scene object): an IRC connection to the chat
	/// server set in server/port, logged in with the Twitch name and token from the options. It
	/// connects only when Twitch is enabled in the options and a server is set.
	/// </summary>
	public class TwitchIRC : MonoBehaviour
	{
		public string server = string.Empty;
		public int port = 6667;

		private TcpClient _client;
		private StreamReader _reader;
		private StreamWriter _writer;

		public bool IsConnected
		{
			get { return _client != null && _client.Connected; }
		}

		public void Init()
		{
			if (IsConnected || !GameOptionsController.Instance.IsTwitchEnable() || string.IsNullOrEmpty(server))
			{
				return;
			}
			try
			{
				_client = new TcpClient(server, port);
				NetworkStream stream = _client.GetStream();
				_reader = new StreamReader(stream);
				_writer = new StreamWriter(stream) { NewLine = "\r\n", AutoFlush = true };
				string nick = GameOptionsController.Instance.TwitchNickName.ToLower();
				_writer.WriteLine("PASS " + GameOptionsController.Instance.TwitchOauth);
				_writer.WriteLine("NICK " + nick);
				_writer.WriteLine("JOIN #" + nick);
			}
			catch (Exception e)
			{
				Debug.Log("TwitchIRC: cannot connect to " + server + ":" + port + " " + e.Message);
				Disconnect();
			}
		}

		void Update()
		{
			if (!IsConnected)
			{
				return;
			}
			while (_client.Available > 0)
			{
				string line = _reader.ReadLine();
				if (line == null)
				{
					Disconnect();
					return;
				}
				if (line.StartsWith("PING"))
				{
					_writer.WriteLine("PONG" + line.Substring(4));
				}
				else if (line.Contains("PRIVMSG"))
				{
					Debug.Log("TwitchIRC: " + line);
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
		}
	}
}
