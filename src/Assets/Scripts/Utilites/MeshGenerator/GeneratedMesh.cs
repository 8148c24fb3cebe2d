using UnityEngine;

namespace Assets.Scripts.Utilites.MeshGenerator
{
    /// <summary>
    /// A particle drawn with a generated mesh instead of a sprite: Scale sizes it and ColorVerts
    /// paints every vertex of its mesh.
    /// </summary>
    public class GeneratedMesh : MonoBehaviour
    {
        private Color32 _colorVerts = new Color32(255, 255, 255, 255);

        public Vector3 Scale
        {
            get { return transform.localScale; }
            set { transform.localScale = value; }
        }

        public Color32 ColorVerts
        {
            get { return _colorVerts; }
            set
            {
                _colorVerts = value;
                MeshFilter filter = GetComponent<MeshFilter>();
                if (filter == null || filter.sharedMesh == null)
                {
                    return;
                }
                var colors = new Color32[filter.sharedMesh.vertices.Length];
                for (int i = 0; i < colors.Length; i++)
                {
                    colors[i] = value;
                }
                filter.sharedMesh.colors32 = colors;
            }
        }
    }
}
