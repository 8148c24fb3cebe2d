// Stands in for NGUI: UIToggle, a checkbox widget; value is whether it is checked.
using UnityEngine;

public class UIToggle : MonoBehaviour
{
	public bool value;
}
