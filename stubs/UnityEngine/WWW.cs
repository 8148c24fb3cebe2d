// Stands in for the Unity engine: WWW. There is no network: an http(s) address ends at once with an error; a file
// path or a file:// address reads the file. texture is a blank Texture2D of the image's size (read from the PNG or
// JPEG header; 8x8, Unity's "?" image, for other data).
using System;
using System.IO;

namespace UnityEngine
{
	public class WWW
	{
		public string url { get; private set; }
		public byte[] bytes { get; private set; } = new byte[0];
		public string error { get; private set; }

		public bool isDone
		{
			get { return true; }
		}

		public string text
		{
			get { return System.Text.Encoding.UTF8.GetString(bytes); }
		}

		public Texture2D texture
		{
			get
			{
				int width = 8, height = 8;
				var b = bytes;
				if (b.Length >= 24 && b[0] == 0x89 && b[1] == 'P' && b[2] == 'N' && b[3] == 'G')
				{
					width = BigEndian(b, 16, 4);
					height = BigEndian(b, 20, 4);
				}
				else if (b.Length > 4 && b[0] == 0xFF && b[1] == 0xD8)
				{
					for (var i = 2; i + 9 < b.Length && b[i] == 0xFF; i += 2 + BigEndian(b, i + 2, 2))
					{
						if (b[i + 1] >= 0xC0 && b[i + 1] <= 0xC3)
						{
							height = BigEndian(b, i + 5, 2);
							width = BigEndian(b, i + 7, 2);
							break;
						}
					}
				}
				return new Texture2D(width, height) { name = url };
			}
		}

		private static int BigEndian(byte[] b, int offset, int count)
		{
			var value = 0;
			for (var i = 0; i < count; i++)
			{
				value = (value << 8) | b[offset + i];
			}
			return value;
		}

		public WWW(string url)
		{
			this.url = url;
			if (url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
			{
				error = "Cannot connect to destination host";
				return;
			}
			var path = url.StartsWith("file://", StringComparison.OrdinalIgnoreCase) ? new Uri(url).LocalPath : url;
			if (File.Exists(path))
			{
				bytes = File.ReadAllBytes(path);
			}
			else
			{
				error = "Couldn't open file " + path;
			}
		}
	}
}
