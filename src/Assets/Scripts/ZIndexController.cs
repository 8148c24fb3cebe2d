/*
 * Debug overlay on a label. After each frame it rewrites the label with the name and z of every
 * wall and of up to 20 NPCs, one per line, taken from child lists found under fixed scene paths.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts
{
    public class ZIndexController : MonoBehaviour
    {
        private UILabel _label;

        private GameObject _wall;
        private GameObject _npc;

        private List<GameObject> _walls = new List<GameObject>();
        private List<GameObject> _npcs = new List<GameObject>();

        private void Start()
        {
            _label = gameObject.GetComponent<UILabel>();
            _label.text = string.Empty;
        }

        private void LateUpdate()
        {
            // The lookup repeats each frame until the walls object exists. A destroyed Unity
            // object compares equal to null, so losing it triggers a new lookup. Otherwise the
            // child lists are never refreshed.
            if (_wall == null)
            {
                GetWalls();
            }

            _label.text = string.Empty;
            _walls.ForEach(w =>
            {
                _label.text += w.name + ": " + w.gameObject.transform.position.z + "\n";
            });

            // More than 20 NPCs are cut to the first 20. With 20 or fewer, all are listed.
            if (_npcs.Count > 20)
            {
                for (int i = 0; i < 20; i++)
                {
                    _label.text += _npcs[i].name + ": " + _npcs[i].gameObject.transform.position.z + "\n";
                }
            }
            else
            {
                _npcs.ForEach(n =>
                {
                    _label.text += n.name + ": " + n.gameObject.transform.position.z + "\n";
                });
            }
        }

        private void GetWalls()
        {
            _wall = UnityEngine.GameObject.Find("AssetRoot/Level/Walls");
            if (_wall == null)
            {
                return;
            }
            _walls = Core.GameObjectManager.GOManager.GetAllChilds(_wall);

            _npc = UnityEngine.GameObject.Find("AssetRoot/Level/NpcContainer");
            _npcs = Core.GameObjectManager.GOManager.GetAllChilds(_npc);
        }
    }
}
