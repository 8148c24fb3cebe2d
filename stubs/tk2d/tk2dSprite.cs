// Stands in for 2D Toolkit (tk2d): tk2dSprite (a sprite from a collection, or made at run time from a texture),
// tk2dClippedSprite (shows the ClipRect part of its sprite, in 0..1 of its size, clamped to the sprite),
// tk2dSlicedSprite and tk2dTiledSprite (a box of `dimensions` texels placed by `anchor`). Each rebuilds its quad
// when these change.
using UnityEngine;

public class tk2dSprite : tk2dBaseSprite
{
	// region is in texels of the texture; anchor is the pivot in texels from the region's lower-left corner.
	public static GameObject CreateFromTexture(Texture texture, tk2dSpriteCollectionSize size, Rect region, Vector2 anchor)
	{
		var go = new GameObject(texture.name);
		var sprite = go.AddComponent<tk2dSprite>();
		var collection = new tk2dSpriteCollectionData();
		collection.Definitions[0] = new tk2dSpriteDefinition(texture.name, new Vector2(region.width, region.height) / size.pixelsPerMeter, anchor / size.pixelsPerMeter);
		sprite.SetSprite(collection, texture.name);
		return go;
	}
}

public class tk2dClippedSprite : tk2dBaseSprite
{
	private Rect _clipRect = new Rect(0, 0, 1, 1);

	public Rect ClipRect
	{
		get { return _clipRect; }
		set
		{
			_clipRect = value;
			Build();
		}
	}

	protected override Rect LocalRect()
	{
		var r = base.LocalRect();
		var x0 = Mathf.Clamp01(_clipRect.x);
		var y0 = Mathf.Clamp01(_clipRect.y);
		var x1 = Mathf.Clamp01(_clipRect.x + _clipRect.width);
		var y1 = Mathf.Clamp01(_clipRect.y + _clipRect.height);
		return new Rect(r.x + x0 * r.width, r.y + y0 * r.height, (x1 - x0) * r.width, (y1 - y0) * r.height);
	}
}

// The box of the sliced and tiled sprites: `dimensions` texels placed by `anchor`.
public abstract class tk2dBoxSprite : tk2dBaseSprite
{
	private Vector2 _dimensions = new Vector2(PlaceholderSize, PlaceholderSize);
	private Anchor _anchor = Anchor.LowerLeft;

	public Vector2 dimensions
	{
		get { return _dimensions; }
		set
		{
			_dimensions = value;
			Build();
		}
	}

	public Anchor anchor
	{
		get { return _anchor; }
		set
		{
			_anchor = value;
			Build();
		}
	}

	protected override Rect LocalRect()
	{
		var size = _dimensions * CurrentSprite.texelSize.x;
		var column = (int)_anchor % 3;
		var row = (int)_anchor / 3;
		return new Rect(-size.x * column / 2, -size.y * row / 2, size.x, size.y);
	}
}

public class tk2dSlicedSprite : tk2dBoxSprite
{
	// The borders (in 0..1 of the sprite) are the parts of the art kept unstretched; the art is blank and the box
	// keeps its dimensions, so they change nothing here.
	public void SetBorder(float left, float bottom, float right, float top)
	{
	}
}

public class tk2dTiledSprite : tk2dBoxSprite
{
}
