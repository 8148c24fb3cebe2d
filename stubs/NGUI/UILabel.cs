// Stands in for NGUI: UILabel (a text widget: its text, colour and font) and UIFont (a font asset; the art is
// blank, so it has no glyphs).
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text = "";
	public Color color = Color.white;
	public UIFont font;
}

public class UIFont : MonoBehaviour
{
}
