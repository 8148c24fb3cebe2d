// Stands in for 2D Toolkit (tk2d): tk2dTextMesh and tk2dFontData. Text, colour and font set on the mesh show only
// after Commit, which rebuilds the text's box into the MeshFilter's mesh: at most maxChars characters, lines
// split at '\n', each glyph of the blank font GlyphWidth by LineHeight texels, anchored at the lower left, so
// Renderer.bounds measures the shown text.
using UnityEngine;

[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
public class tk2dTextMesh : MonoBehaviour
{
	public const float GlyphWidth = 6f;
	public const float LineHeight = 12f;

	private string _text = "";
	private Color _color = Color.white;
	private tk2dFontData _font;
	private int _maxChars = 16;

	public bool inlineStyling;

	public string text
	{
		get { return _text; }
		set { _text = value ?? ""; }
	}

	public Color color
	{
		get { return _color; }
		set { _color = value; }
	}

	public tk2dFontData font
	{
		get { return _font; }
		set { _font = value; }
	}

	public int maxChars
	{
		get { return _maxChars; }
		set { _maxChars = value; }
	}

	public void Commit()
	{
		var filter = GetComponent<MeshFilter>();
		if (filter == null)
		{
			return;
		}
		var shown = _text.Length > _maxChars ? _text.Substring(0, System.Math.Max(_maxChars, 0)) : _text;
		var lines = shown.Split('\n');
		var longest = 0;
		foreach (var line in lines)
		{
			longest = System.Math.Max(longest, line.Length);
		}
		var width = longest * GlyphWidth;
		var height = shown.Length == 0 ? 0 : lines.Length * LineHeight;
		filter.sharedMesh = new Mesh
		{
			vertices = new[] { Vector3.zero, new Vector3(width, 0, 0), new Vector3(0, height, 0), new Vector3(width, height, 0) }
		};
	}

	private void Awake()
	{
		Commit();
	}
}

public class tk2dFontData : MonoBehaviour
{
}
