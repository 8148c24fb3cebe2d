// Stands in for 2D Toolkit (tk2d): tk2dBaseSprite, the sprite base class, with tk2dSpriteCollectionData (a sprite
// collection) and tk2dSpriteDefinition. The art is blank: a collection is a list of named placeholder sprites
// (a collection loaded by name through Resources is the blank placeholder holding the component), a name the code
// asks for is added to it, and a placeholder sprite is PlaceholderSize texels square, one texel a world unit (a
// tk2dCamera collection), centred on the object. A sprite with no collection has a blank one of its own. The
// sprite builds its quad into the MeshFilter's mesh (scaled, flipped), so Renderer.bounds follows it.
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
public class tk2dBaseSprite : MonoBehaviour
{
	public enum Anchor
	{
		LowerLeft,
		LowerCenter,
		LowerRight,
		MiddleLeft,
		MiddleCenter,
		MiddleRight,
		UpperLeft,
		UpperCenter,
		UpperRight
	}

	public const float PlaceholderSize = 32f;

	private Color _color = Color.white;
	private Vector3 _scale = Vector3.one;
	private tk2dSpriteCollectionData _collection;
	private int _spriteId;

	public int SortingOrder;

	public Color color
	{
		get { return _color; }
		set { _color = value; }
	}

	public Vector3 scale
	{
		get { return _scale; }
		set
		{
			_scale = value;
			Build();
		}
	}

	public bool FlipX
	{
		get { return _scale.x < 0; }
		set { scale = new Vector3(value ? -Mathf.Abs(_scale.x) : Mathf.Abs(_scale.x), _scale.y, _scale.z); }
	}

	public bool FlipY
	{
		get { return _scale.y < 0; }
		set { scale = new Vector3(_scale.x, value ? -Mathf.Abs(_scale.y) : Mathf.Abs(_scale.y), _scale.z); }
	}

	public int spriteId
	{
		get { return _spriteId; }
		set
		{
			_spriteId = value;
			Build();
		}
	}

	public tk2dSpriteDefinition CurrentSprite
	{
		get { return Collection().Definitions[_spriteId]; }
	}

	public int GetSpriteIdByName(string name)
	{
		return Collection().GetSpriteIdByName(name);
	}

	public void SetSprite(string name)
	{
		spriteId = GetSpriteIdByName(name);
	}

	public void SetSprite(tk2dSpriteCollectionData newCollection, string spriteName)
	{
		_collection = newCollection;
		SetSprite(spriteName);
	}

	public Bounds GetBounds()
	{
		var r = LocalRect();
		return new Bounds(new Vector3((r.x + r.width / 2) * _scale.x, (r.y + r.height / 2) * _scale.y, 0),
			new Vector3(Mathf.Abs(r.width * _scale.x), Mathf.Abs(r.height * _scale.y), 0));
	}

	// The unscaled quad in local units, before scale and flips.
	protected virtual Rect LocalRect()
	{
		var bounds = CurrentSprite.untrimmedBoundsData;
		return new Rect(bounds[0].x - bounds[1].x / 2, bounds[0].y - bounds[1].y / 2, bounds[1].x, bounds[1].y);
	}

	protected void Build()
	{
		var filter = GetComponent<MeshFilter>();
		if (filter == null)
		{
			return;
		}
		var r = LocalRect();
		filter.sharedMesh = new Mesh
		{
			vertices = new[]
			{
				new Vector3(r.x * _scale.x, r.y * _scale.y, 0),
				new Vector3((r.x + r.width) * _scale.x, r.y * _scale.y, 0),
				new Vector3(r.x * _scale.x, (r.y + r.height) * _scale.y, 0),
				new Vector3((r.x + r.width) * _scale.x, (r.y + r.height) * _scale.y, 0)
			}
		};
	}

	protected virtual void Awake()
	{
		Build();
	}

	private tk2dSpriteCollectionData Collection()
	{
		return _collection ?? (_collection = new tk2dSpriteCollectionData());
	}
}

public class tk2dSpriteCollectionData : MonoBehaviour
{
	internal readonly List<tk2dSpriteDefinition> Definitions = new List<tk2dSpriteDefinition> { Placeholder("") };

	public int GetSpriteIdByName(string name)
	{
		var id = Definitions.FindIndex(d => d.name == name);
		if (id < 0)
		{
			Definitions.Add(Placeholder(name));
			id = Definitions.Count - 1;
		}
		return id;
	}

	private static tk2dSpriteDefinition Placeholder(string name)
	{
		var size = tk2dBaseSprite.PlaceholderSize;
		return new tk2dSpriteDefinition(name, new Vector2(size, size), new Vector2(size / 2, size / 2));
	}
}

public class tk2dSpriteDefinition
{
	public string name;
	public Vector2 texelSize = Vector2.one;
	// [0] the centre, [1] the size of the untrimmed sprite, in local units.
	public Vector3[] untrimmedBoundsData;

	// size in texels; pivot in texels from the lower-left corner.
	public tk2dSpriteDefinition(string name, Vector2 size, Vector2 pivot)
	{
		this.name = name;
		untrimmedBoundsData = new[] { new Vector3(size.x / 2 - pivot.x, size.y / 2 - pivot.y, 0), new Vector3(size.x, size.y, 0) };
	}
}

// The sprite size settings of a collection: ForTk2dCamera is one texel a world unit, as a tk2dCamera shows it.
public class tk2dSpriteCollectionSize
{
	internal float pixelsPerMeter = 1f;

	public static tk2dSpriteCollectionSize ForTk2dCamera()
	{
		return new tk2dSpriteCollectionSize();
	}
}

public class tk2dSpriteCollectionDefinition
{
	public enum Anchor
	{
	}
}
