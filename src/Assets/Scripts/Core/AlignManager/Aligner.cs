using UnityEngine;

namespace Assets.Scripts.Core.AlignManager
{
	/// <summary>
	/// Keeps an object at its layout offset, scaled per axis.
	/// </summary>
	public class Aligner : MonoBehaviour
	{
		public Vector2 Offset;

		public void UpdatePosition(float scaleX, float scaleY)
		{
			transform.localPosition = new Vector3(Offset.x * scaleX, Offset.y * scaleY, transform.localPosition.z);
		}
	}
}
