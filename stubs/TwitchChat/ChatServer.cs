// Stands in for the Twitch chat server (IRC over TCP), an outside service that is not rebuilt. A TCP server on
// 127.0.0.1 with a port the OS chooses (Port). It reads the lines a client sends (PASS, NICK, JOIN #channel) and
// answers nothing; like the service it refuses a login without a token (NICK before a PASS with one) by closing the
// connection, and it drops a client whose connection ended. Say relays a chat line from a viewer, as the IRC line
// ":user!user@user.tmi.twitch.tv PRIVMSG #channel :text", to every client that joined a channel. Only a test's or
// the host's own calls produce chat lines. Dispose stops the server and closes its connections.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace TwitchChat
{
	public class ChatServer : IDisposable
	{
		private class Client
		{
			public TcpClient Tcp;
			public StreamWriter Writer;
			public string Channel;
			public string Token;
		}

		private readonly TcpListener _listener = new TcpListener(IPAddress.Loopback, 0);
		private readonly List<Client> _clients = new List<Client>();

		public int Port { get; }

		public ChatServer()
		{
			_listener.Start();
			Port = ((IPEndPoint)_listener.LocalEndpoint).Port;
			new Thread(Accept) { IsBackground = true }.Start();
		}

		private void Accept()
		{
			try
			{
				while (true)
				{
					var tcp = _listener.AcceptTcpClient();
					var client = new Client { Tcp = tcp, Writer = new StreamWriter(tcp.GetStream()) { NewLine = "\r\n", AutoFlush = true } };
					lock (_clients)
					{
						_clients.Add(client);
					}
					new Thread(() => Read(client)) { IsBackground = true }.Start();
				}
			}
			catch (Exception e) when (e is SocketException || e is InvalidOperationException)
			{
				// Dispose stopped the listener.
			}
		}

		private void Read(Client client)
		{
			try
			{
				var reader = new StreamReader(client.Tcp.GetStream());
				string line;
				while ((line = reader.ReadLine()) != null)
				{
					lock (_clients)
					{
						if (line.StartsWith("PASS "))
						{
							client.Token = line.Substring(5).Trim();
						}
						if (line.StartsWith("NICK ") && string.IsNullOrEmpty(client.Token))
						{
							break;
						}
						if (line.StartsWith("JOIN "))
						{
							client.Channel = line.Substring(5).Trim();
						}
					}
				}
			}
			catch (IOException)
			{
			}
			catch (ObjectDisposedException)
			{
			}
			lock (_clients)
			{
				_clients.Remove(client);
			}
			client.Tcp.Close();
		}

		public void Say(string user, string text)
		{
			lock (_clients)
			{
				foreach (var client in _clients)
				{
					if (client.Channel != null)
					{
						client.Writer.WriteLine(":" + user + "!" + user + "@" + user + ".tmi.twitch.tv PRIVMSG " + client.Channel + " :" + text);
					}
				}
			}
		}

		public void Dispose()
		{
			_listener.Stop();
			lock (_clients)
			{
				foreach (var client in _clients)
				{
					client.Tcp.Close();
				}
				_clients.Clear();
			}
		}
	}
}
