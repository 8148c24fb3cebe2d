// Stands in for the Unity engine: Resources, reading the folder RootPath (Assets/Resources beside the program,
// where src/Game.csproj copies src/Assets/Resources). A load returns the same asset each time until
// UnloadAsset or EngineLoop.Reset.
// - "path.prefab" is a plain text hierarchy, one GameObject a line, two spaces of indent a level, components
//   after the name in square brackets, comma-separated (`Title [tk2dTextMesh, BoxCollider]`), and at the end of
//   the line optionally a layer, a local position, a BoxCollider's size and/or "inactive"
//   (`Cop [Seeker, BoxCollider] layer=9`, `Button0 [BoxCollider] pos=0,-36 size=60,30`, `BgContainer inactive`);
//   a component is found by its simple type name in every loaded assembly. Before those options, `Field=value`
//   words set a public field of the line's components that has that name, as the prefab's saved values
//   (`Spawn [SpawnerNpc] Pathes=Npc/Guest,Npc/Guest2 NpcAiType=Player SpawnArea=40,20 pos=300,200`): numbers, bools,
//   enum names, strings, comma-separated arrays or lists, two numbers for a Vector2, and a Resources path for an
//   asset; for a GameObject or component field, a path from the prefab's root to one of its own objects names
//   that object (`WayPoint [NpcVehicleWaypoint] StartPoint=Spawners/Police/Start`), as a saved scene reference.
//   The result is a template: it is not
//   in the scene and its components' Awake does not run; Object.Instantiate makes the live copy.
// - "path.txt", ".xml", ".json", ".bytes" load as a TextAsset.
// - A stand-in can register a reader for its own asset kind (AddReader: a folder and an extension); it reads the
//   file's text, or makes the placeholder (text null) when there is no file.
// - No file: the asset is art, and a blank placeholder of the asked type named after the file is returned: an
//   empty GameObject template for GameObject and for an untyped Load (the game's untyped loads outside the
//   readers' folders all instantiate prefabs), a template holding the component for a Component type,
//   otherwise a new blank object of the type (Texture gives a 0x0 Texture2D; AudioClip, Material, TextAsset ...).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		public byte[] bytes { get; internal set; } = new byte[0];

		public string text
		{
			get { return System.Text.Encoding.UTF8.GetString(bytes); }
		}
	}

	public static class Resources
	{
		private static readonly string RootPath = Path.Combine(AppContext.BaseDirectory, "Assets", "Resources");

		private static readonly Dictionary<string, Object> _loaded = new Dictionary<string, Object>();
		private static readonly Dictionary<string, Type> _types = new Dictionary<string, Type>();
		private static readonly string[] TextExtensions = { ".txt", ".xml", ".json", ".bytes" };
		private static readonly List<(string folder, string extension, Func<string, string, Object> read)> _readers = new List<(string, string, Func<string, string, Object>)>();

		internal static void AddReader(string folder, string extension, Func<string, string, Object> read)
		{
			_readers.Add((folder + "/", extension, read));
		}

		public static Object Load(string path)
		{
			return Load(path, typeof(Object));
		}

		public static T Load<T>(string path) where T : Object
		{
			return (T)Load(path, typeof(T));
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			path = path.Replace('\\', '/');
			if (!_loaded.TryGetValue(path, out var asset) || asset == null)
			{
				asset = LoadFile(path) ?? Placeholder(path, systemTypeInstance);
				_loaded[path] = asset;
			}
			if (asset is GameObject go && typeof(Component).IsAssignableFrom(systemTypeInstance))
			{
				return go.GetComponent(systemTypeInstance) ?? go.AddComponent(systemTypeInstance);
			}
			return systemTypeInstance.IsInstanceOfType(asset) ? asset : null;
		}

		public static void UnloadAsset(Object assetToUnload)
		{
			foreach (var key in _loaded.Where(p => p.Value == assetToUnload).Select(p => p.Key).ToList())
			{
				_loaded.Remove(key);
			}
		}

		// Only the cache of loaded assets is held, and an asset still referenced stays valid, as in Unity.
		public static AsyncOperation UnloadUnusedAssets()
		{
			return new AsyncOperation();
		}

		internal static void Reset()
		{
			_loaded.Clear();
		}

		private static Object LoadFile(string path)
		{
			var file = Path.Combine(RootPath, path);
			var name = Path.GetFileName(path);
			foreach (var reader in _readers.Where(r => path.StartsWith(r.folder, StringComparison.Ordinal)))
			{
				return reader.read(name, File.Exists(file + reader.extension) ? File.ReadAllText(file + reader.extension) : null);
			}
			if (File.Exists(file + ".prefab"))
			{
				return ParsePrefab(File.ReadAllLines(file + ".prefab"), name);
			}
			foreach (var extension in TextExtensions)
			{
				if (File.Exists(file + extension))
				{
					return new TextAsset { name = name, bytes = File.ReadAllBytes(file + extension) };
				}
			}
			return null;
		}

		private static Object Placeholder(string path, Type type)
		{
			var name = Path.GetFileName(path);
			if (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
			{
				return new GameObject(name, false);
			}
			if (type == typeof(Texture))
			{
				type = typeof(Texture2D);
			}
			var asset = typeof(ScriptableObject).IsAssignableFrom(type) ? ScriptableObject.CreateInstance(type) : GameObject.New(type);
			asset.name = name;
			return asset;
		}

		private static GameObject ParsePrefab(string[] lines, string name)
		{
			GameObject root = null;
			var stack = new List<GameObject>();
			var fields = new List<(GameObject go, Match value)>();
			foreach (var line in lines.Where(l => l.Trim().Length > 0))
			{
				var depth = (line.Length - line.TrimStart(' ').Length) / 2;
				var text = line.Trim();
				int layer = 0;
				bool active = true;
				var position = Vector3.zero;
				Vector3? size = null;
				for (Match option; (option = Regex.Match(text, @"\s+(layer=(\d+)|(pos|size)=(-?[\d.]+),(-?[\d.]+)|inactive)$")).Success; text = text.Substring(0, option.Index))
				{
					if (option.Groups[2].Success)
					{
						layer = int.Parse(option.Groups[2].Value);
					}
					else if (option.Groups[3].Success)
					{
						var xy = new Vector3(float.Parse(option.Groups[4].Value, System.Globalization.CultureInfo.InvariantCulture), float.Parse(option.Groups[5].Value, System.Globalization.CultureInfo.InvariantCulture), option.Groups[3].Value == "size" ? 1f : 0f);
						if (option.Groups[3].Value == "size")
						{
							size = xy;
						}
						else
						{
							position = xy;
						}
					}
					else
					{
						active = false;
					}
				}
				var values = new List<Match>();
				for (Match value; (value = Regex.Match(text, @"\s+(\w+)=(\S+)$")).Success; text = text.Substring(0, value.Index))
				{
					values.Add(value);
				}
				var bracket = text.IndexOf(" [", StringComparison.Ordinal);
				var go = new GameObject(bracket < 0 ? text : text.Substring(0, bracket), false);
				go.layer = layer;
				go._activeSelf = active;
				go.transform.localPosition = position;
				if (bracket >= 0)
				{
					foreach (var typeName in text.Substring(bracket + 2).TrimEnd(']').Split(',').Select(t => t.Trim()))
					{
						var type = FindType(typeName);
						if (type == null)
						{
							Debug.LogWarning("The referenced script (" + typeName + ") on this Behaviour (Game Object '" + go.name + "') is missing!");
						}
						else
						{
							go.AddComponent(type);
						}
					}
				}
				fields.AddRange(values.Select(v => (go, v)));
				if (size.HasValue && go.GetComponent<BoxCollider>() != null)
				{
					go.GetComponent<BoxCollider>().size = size.Value;
				}
				if (root == null)
				{
					root = go;
					stack.Add(go);
					continue;
				}
				depth = Math.Max(1, Math.Min(depth, stack.Count));
				stack.RemoveRange(depth, stack.Count - depth);
				go.transform.SetParent(stack[depth - 1].transform, false);
				stack.Add(go);
			}
			root = root ?? new GameObject(name, false);
			root.name = name;
			foreach (var (go, value) in fields)
			{
				SetField(go, value.Groups[1].Value, value.Groups[2].Value, root.transform);
			}
			return root;
		}

		private static void SetField(GameObject go, string fieldName, string text, Transform root)
		{
			foreach (var component in go.GetComponents<Component>())
			{
				var field = component.GetType().GetField(fieldName);
				if (field != null)
				{
					field.SetValue(component, Parse(field.FieldType, text, root));
				}
			}
		}

		private static object Parse(Type type, string text, Transform root)
		{
			var culture = System.Globalization.CultureInfo.InvariantCulture;
			if (type.IsArray)
			{
				var parts = text.Split(',');
				var array = Array.CreateInstance(type.GetElementType(), parts.Length);
				for (var i = 0; i < parts.Length; i++)
				{
					array.SetValue(Parse(type.GetElementType(), parts[i], root), i);
				}
				return array;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				var list = (System.Collections.IList)Activator.CreateInstance(type);
				foreach (var part in text.Split(','))
				{
					list.Add(Parse(type.GetGenericArguments()[0], part, root));
				}
				return list;
			}
			var own = (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type)) ? root.Find(text) : null;
			if (own != null)
			{
				return type == typeof(GameObject) ? (object)own.gameObject : own.GetComponent(type);
			}
			if (type == typeof(Vector2))
			{
				var xy = text.Split(',');
				return new Vector2(float.Parse(xy[0], culture), float.Parse(xy[1], culture));
			}
			if (type.IsEnum)
			{
				return Enum.Parse(type, text);
			}
			if (typeof(Object).IsAssignableFrom(type))
			{
				return Load(text, type);
			}
			return Convert.ChangeType(text, type, culture);
		}

		private static Type FindType(string name)
		{
			if (!_types.TryGetValue(name, out var type) || type == null)
			{
				type = AppDomain.CurrentDomain.GetAssemblies()
					.SelectMany(a => { try { return a.GetTypes(); } catch (System.Reflection.ReflectionTypeLoadException e) { return e.Types.Where(t => t != null).ToArray(); } })
					.FirstOrDefault(t => t.Name == name && typeof(Object).IsAssignableFrom(t));
				_types[name] = type;
			}
			return type;
		}
	}
}
