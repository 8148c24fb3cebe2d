// Stands in for NGUI: UIPanel, the root of a group of widgets (the game only holds a reference to one).
using UnityEngine;

public class UIPanel : MonoBehaviour
{
}
