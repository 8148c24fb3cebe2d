// Stands in for the Unity engine: Gizmos, the editor's scene-view drawing. There is no editor: Unity's player
// never calls OnDrawGizmos, and the stand-in draws nothing either.
namespace UnityEngine
{
	public static class Gizmos
	{
		public static Color color;

		public static void DrawLine(Vector3 from, Vector3 to)
		{
		}
	}
}
