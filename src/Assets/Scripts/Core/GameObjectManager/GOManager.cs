/*
 * Static helpers for creating, finding, arranging and measuring GameObjects. Init creates a
 * GameObject under EnterPoint carrying a GOScript, and Instantiate, InstWithPosition and Destroy
 * go through that component, returning null or doing nothing before it exists. LoadFromResources
 * runs Init itself when needed. The other helpers work directly on transforms: reparenting and
 * positioning, child lookup and walks, alpha fading of tk2dSprite trees, and measuring, where
 * GetSize combines the recursive min and max point searches over mesh vertices. The FixZIndex
 * helpers turn a vertical position into a z value.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.Scripts.Core.GameObjectManager
{
    public class GOManager
    {
        /// <summary>
        /// Each value is the direction's angle in degrees counterclockwise from +X, subtracted in
        /// FaceObject.
        /// </summary>
        public enum FacingDirection
        {
            UP = 90,
            DOWN = 270,
            LEFT = 180,
            RIGHT = 0
        }

        public GOManager() { }

        private static readonly GOManager _instance = new GOManager();

        public static GOManager Instance { get { return _instance; } }

        private bool _isInit;
        private GameObject _object;
        private GameObject _parent;
        private GOScript _prefabScript;
        private string _parentName = "EnterPoint";
        private string _objectName = "GOManager";

        /// <summary>
        /// Calling Init again creates another GOManager object and replaces the stored GOScript.
        /// </summary>
        public static void Init()
        {            
            Instance._parent = GameObject.Find(Instance._parentName);
            Instance._object = new GameObject(Instance._objectName);
            SetParent(Instance._parent, Instance._object);

            if (Instance._object != null)
            {
                Instance._prefabScript = Instance._object.AddComponent<GOScript>();
                Instance._isInit = true;
            }                
        }

        /// <summary>
        /// Clones the prefab at path at the world origin, and with a parent given reparents the
        /// clone to local position zero. Returns null when nothing loads, in which case the parent
        /// step does nothing.
        /// </summary>
        public static GameObject LoadFromResources(string path, GameObject parent = null)
        {
            if (!Instance._isInit)
            {
                Init();
            }
            var prefab = Load(path);
            GameObject gObject = null;
            if (prefab != null)
            {
                gObject = Instantiate(prefab);
            }
            if (parent != null)
            {
                SetParent(parent, gObject);
            }
            return gObject;
        }

        public static GameObject Instantiate(GameObject prefab)
        {
            if (!Instance._isInit)
            {
                return null;
            }
            return Instance._prefabScript.InstantiateObject(prefab);   
        }

        /// <summary>
        /// Compares Unity instance IDs and returns false whenever either side is null, including
        /// when both are.
        /// </summary>
        public static bool Equals(GameObject source, GameObject destination)
        {
            if (source == null || destination == null)
            {
                return false;
            }
            return (source.GetInstanceID() == destination.GetInstanceID()) ;
        }

        /// <summary>
        /// Copies the prefab's own local or world position onto the clone, which GOScript otherwise
        /// places at the origin.
        /// </summary>
        public static GameObject InstWithPosition(GameObject prefab, bool isLocal = true)
        {
            if (!Instance._isInit)
            {
                return null;
            }
            var position = isLocal ? prefab.transform.localPosition : prefab.transform.position;
            var gObject = Instance._prefabScript.InstantiateObject(prefab);
            if (isLocal)
            {
                gObject.transform.localPosition = position;
            }
            else
            {
                gObject.transform.position = position;
            }

            return gObject;
        }

        /// <summary>
        /// Prepends each ancestor's path, so B under A under Root gives Root/A/B/ with a trailing
        /// slash; prevPath is added only after the starting object's name, so prevPath x gives
        /// Root/A/B/x.
        /// </summary>
        public static string GetPath(GameObject current, string prevPath = "")
        {
            string path = current.name + "/" + prevPath;
            if (current.transform.parent != null)
            {
                path = GetPath(current.transform.parent.gameObject) + path;
            }
            return path;
        }


        /// <summary>
        /// Adds a component of the original's runtime type to destination and copies its public
        /// fields by reflection; properties and non-public fields are not copied.
        /// </summary>
        public static T CopyComponent<T>(T original, GameObject destination) where T : Component
        {
            System.Type type = original.GetType();
            Component copy = destination.AddComponent(type);
            System.Reflection.FieldInfo[] fields = type.GetFields();
            foreach (System.Reflection.FieldInfo field in fields)
            {
                field.SetValue(copy, field.GetValue(original));
            }
            return copy as T;
        }

        /// <summary>
        /// Atan2 gives degrees counterclockwise from +X; for a target straight above and facing UP,
        /// 90 minus 90 gives 0.
        /// </summary>
        public static Quaternion FaceObject(Vector2 startingPosition, Vector2 targetPosition, FacingDirection facing)
        {
            var dir = targetPosition - startingPosition;
            var angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
            // Casting the enum yields its degree value, so RIGHT leaves the Atan2 angle unchanged
            // and a target straight to the left gives 180.
            angle -= (int) facing;

            // Rotates about the Z axis, the normal of the XY plane the angle is measured in.
            return Quaternion.AngleAxis(angle, Vector3.forward);
        }

        /// <summary>
        /// Goes through GOScript, so nothing happens before Init.
        /// </summary>
        public static void Destroy(GameObject obj)
        {
            if (!Instance._isInit)
            {
                return;
            }
            Instance._prefabScript.DestroyObject(obj);
        }

        /// <summary>
        /// Does nothing if either object is null. By default the child lands on the parent's
        /// origin; with changePosition false its world position from before the move is restored.
        /// </summary>
        public static void SetParent(GameObject parent, GameObject child, bool changePosition = true)
        {
            if (parent == null || child == null)
            {
                return;
            }
            var position = child.transform.position;
            child.transform.parent = parent.transform;
            if (changePosition)
            {
                child.transform.localPosition = new Vector3(0f, 0f, 0f);
            }
            else
            {
                child.transform.position = position;
            }
        }

        /// <summary>
        /// The as cast gives null when the path holds nothing or holds an asset that is not a
        /// GameObject.
        /// </summary>
        public static GameObject Load(string path)
        {
            return Resources.Load(path, typeof(GameObject)) as GameObject;
        }

        public static void UnLoad(Object asset)
        {
            if (asset == null)
            {
                return;
            }
            Resources.UnloadAsset(asset);
        }

        public static void SetActive(GameObject clip, bool value)
        {
            if (clip != null)
            {
                clip.SetActive(value);
            }
        }

        /// <summary>
        /// Returns the GameObject of a specified name, attached to the given GameObject.
        /// </summary>
        /// <param name='parent'>
        /// The GameObject to search within. This GameObject does not need to have a child of the specified name.
        /// </param>
        /// <param name='name'>
        /// The name of the child GameObject to find.
        /// </param>
        public static GameObject GetChildByName(GameObject parent, string name)
        {
            if (parent == null)
            {
                return null;
            }
            // Searches direct children only, in transform order, returning the first name match or
            // null.
            return (from Transform transform in parent.transform where transform.gameObject.name == name select transform.gameObject).FirstOrDefault();
        }

        public static int GetCountChilds(GameObject parent)
        {
            if (parent == null)
            {
                return 0;
            }
            return parent.transform.childCount;
        }

        /// <summary>
        /// Lists direct children only; a null parent gives an empty list rather than null.
        /// </summary>
        public static List<GameObject> GetAllChilds(GameObject parent)
        {
            var ext = new List<GameObject>();
            if (parent != null)
            {
                ext.AddRange(from Transform trs in parent.transform select trs.gameObject);
            }
            return ext;
        }

        /// <summary>
        /// Walks depth first in transform order, appending to returnList and also returning it. For
        /// Root with children A (holding A1) and B it adds A, A1, B, with Root first only when
        /// addParent is true.
        /// </summary>
        public static List<GameObject> GetAbsoluteAllChilds(ref List<GameObject> returnList, GameObject parent, bool addParent = false)
        {
            if (addParent)
            {
                returnList.Add(parent);
            }
            foreach (Transform trs in parent.transform)
            {
                GetAbsoluteAllChilds(ref returnList, trs.gameObject, true);
            }
            return returnList;
        }

        /// <summary>
        /// Returns the child of the GameObject, the number
        /// of the child depends on children ordering
        /// </summary>
        public static GameObject GetChildAt(GameObject parent, int number)
        {
            if (parent == null)
            {
                return null;
            }            
            // The index is zero-based, and a negative or too large number falls through to null.
            var counter = 0;
            foreach (Transform trs in parent.transform)
            {
                if (counter == number)
                {
                    return trs.gameObject;
                }
                counter++;
            }
            return null;
        }

        /// <summary>
        /// Clamps alpha to 0..1, so 1.5 becomes 1, sets it on the object's tk2dSprite while keeping
        /// its RGB, and repeats for every descendant.
        /// </summary>
        public static void SetAlpha(GameObject parent, double alpha)
        {
            if (parent == null)
            {
                return;
            }
            if (alpha < 0)
            {
                alpha = 0;
            }
            if (alpha > 1)
            {
                alpha = 1;
            }
            var sprite = parent.GetComponent<tk2dSprite>();
            if (sprite != null)
            {
                sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, (float)alpha);
            }
            foreach (Transform trs in parent.transform)
            {
                SetAlpha(trs.gameObject, alpha);
            }
        }

        /// <summary>
        /// Only direct children are destroyed, through Destroy, so nothing happens before Init.
        /// </summary>
        public static void DestroyAllChilds(GameObject imageContainer)
        {
            var childs = GetAllChilds(imageContainer);
            foreach (var go in childs)
            {
                Destroy(go);
            }
        }

        public static void DeactivateAllChilds(GameObject imageContainer)
        {
            var childs = GetAllChilds(imageContainer);
            foreach (var go in childs)
            {
                go.SetActive(false);
            }
        }

        public static void ActivateAllChilds(GameObject imageContainer)
        {
            var childs = GetAllChilds(imageContainer);
            foreach (var go in childs)
            {
                go.SetActive(true);
            }
        }

        /// <summary>
        /// Looks at direct children only and toggles the whole child GameObject that has a
        /// BoxCollider, not just the collider.
        /// </summary>
        public static void ActiveColliders(GameObject imageContainer, bool state)
        {
            var childs = GetAllChilds(imageContainer);
            foreach (var go in childs)
            {
                var col = go.GetComponent<BoxCollider>();
                if (col != null)
                {
                    col.gameObject.SetActive(state);
                }
            }
        }

        /// <summary>
        /// Returns the renderer's world bounds size with z dropped; a GameObject without a Renderer
        /// makes the call throw.
        /// </summary>
        public static Vector2 GetSizeObj(GameObject obj, bool useNotActive = false)
        {
            return obj.GetComponent<Renderer>().bounds.size;
        }

        /// <summary>
        /// Merges the world bounds of obj's renderer with those of every descendant, depth first.
        /// </summary>
        public static Bounds GetBounds(GameObject obj)
        {
            var bounds = new Bounds();
            var render = obj.transform.GetComponent<Renderer>();
            if (render != null)
            {
                bounds.Encapsulate(render.bounds);
            }
            foreach (Transform child in obj.transform) 
            {
                bounds.Encapsulate(GetBounds(child.gameObject));
            }
            return bounds;
        }

        /// <summary>
        /// A z of -1 from either search means no vertex was found and gives size zero; otherwise
        /// min (-1,-2) and max (3,4) give (4,6).
        /// </summary>
        public static Vector2 GetSize(GameObject obj, bool useNotActive = false)
        {
            var minPoint = GetMinPositionPoint(obj, useNotActive);
            var maxPoint = GetMaxPositionPoint(obj, useNotActive);
            if (minPoint.z != 0 || maxPoint.z != 0)
            {
                return new Vector2(0, 0);
            }
            return new Vector2(Mathf.Abs(maxPoint.x - minPoint.x), Mathf.Abs(maxPoint.y - minPoint.y));
        }

       /// <summary>
       /// Finds the largest world-space x and y over the vertices of obj's shared mesh and,
       /// recursively, of its children, skipping inactive objects unless useNotActive is set. The
       /// result's z is 0 when any value was found and -1 when none was, with x and y left at 0; a
       /// null obj gives (0,0,-1).
       /// </summary>
       public static Vector3 GetMaxPositionPoint(GameObject obj, bool useNotActive = false)
        {
            var maxX = 0f;
            var maxY = 0f;
            var isFindedX = false;
            var isFindedY = false;
            if (obj != null)
            {
	            if (obj.activeInHierarchy || useNotActive)
	            {
					var filter = obj.GetComponent<MeshFilter>();
					if (filter != null)
					{
						var mesh = filter.sharedMesh;
						if (mesh != null)
						{
							foreach (var vert in mesh.vertices)
							{
								// TransformPoint turns mesh-local vertices into world space, so
								// scale, rotation and parents all count.
								var newVect = obj.transform.TransformPoint(vert);
								if (!isFindedX || maxX < newVect.x)
								{
									maxX = newVect.x;
									isFindedX = true;
								}

								if (!isFindedY || maxY < newVect.y)
								{
									maxY = newVect.y;
									isFindedY = true;
								}
							}
						}
					}
				}
            }
            var childs = GetAllChilds(obj);
        	foreach (var child in childs)
        	{
	            if (child.activeInHierarchy || useNotActive)
	            {
					var childVector = GetMaxPositionPoint(child, useNotActive);
					// Child results with z -1 carry no data and are ignored, so an empty child
					// cannot pull the maximum to 0.
					if (childVector.z == 0)
					{
						if (!isFindedX || childVector.x > maxX)
						{
							maxX = childVector.x;
							isFindedX = true;
						}
						if (!isFindedY || childVector.y > maxY)
						{
							maxY = childVector.y;
							isFindedY = true;
						}
					}

				}
			}
            return new Vector3(maxX, maxY, (isFindedX || isFindedY) ? 0 : -1);
        }

        /// <summary>
        /// Mirror of GetMaxPositionPoint that keeps the smallest x and y, with the same z flag and
        /// null handling.
        /// </summary>
        public static Vector3 GetMinPositionPoint(GameObject obj, bool useNotActive = false)
        {
            var minX = 0f;
            var minY = 0f;
            var isFindedX = false;
            var isFindedY = false;
            if (obj != null)
            {
	            if (obj.activeInHierarchy || useNotActive)
	            {
					var filter = obj.GetComponent<MeshFilter>();
					if (filter != null)
					{
						var mesh = filter.sharedMesh;
						if (mesh != null)
						{
							foreach (var vert in mesh.vertices)
							{
								var newVect = obj.transform.TransformPoint(vert);
								if (!isFindedX || minX > newVect.x)
								{
									minX = newVect.x;
									isFindedX = true;
								}
								if (!isFindedY || minY > newVect.y)
								{
									minY = newVect.y;
									isFindedY = true;
								}
							}
						}
					}
				}
            }
            var childs = GetAllChilds(obj);
        	foreach (var child in childs)
        	{
	            if (child.activeInHierarchy || useNotActive)
	            {
					var childVector = GetMinPositionPoint(child, useNotActive);
					if (childVector.z == 0)
					{
						if (!isFindedX || childVector.x < minX)
						{
							minX = childVector.x;
							isFindedX = true;
						}
						if (!isFindedY || childVector.y < minY)
						{
							minY = childVector.y;
							isFindedY = true;
						}
					}

				}
			}
            return new Vector3(minX, minY, (isFindedX || isFindedY) ? 0 : -1);
        }

        public static void SetScale(GameObject container, Vector3 scale)
        {
            if (container == null)
            {
                return;
            }
            container.transform.localScale = scale;
        }

        public static void SetPosition(GameObject container, Vector3 position, bool isLocal = true)
        {
            if (container == null)
            {
                return;
            }
            if (isLocal)
            {
                container.transform.localPosition = position;
            }
            else
            {
                container.transform.position = position;
            }
        }

        public static void SetY(GameObject container, float position, bool isLocal = true)
        {
            if (container == null)
            {
                return;
            }
            if (isLocal)
            {
                container.transform.localPosition = new Vector3(container.transform.localPosition.x, position, container.transform.localPosition.z);
            }
            else
            {
                container.transform.position = new Vector3(container.transform.position.x, position, container.transform.position.z);
            }
        }

        public static void SetX(GameObject container, float position, bool isLocal = true)
        {
            if (container == null)
            {
                return;
            }
            if (isLocal)
            {
                container.transform.localPosition = new Vector3(position, container.transform.localPosition.y, container.transform.localPosition.z);
            }
            else
            {
                container.transform.position = new Vector3(position, container.transform.position.y, container.transform.position.z);
            }
        }

        public static void SetZ(GameObject container, float position, bool isLocal = true)
        {
            if (container == null)
            {
                return;
            }
            // Only positive infinity is replaced by 0; negative infinity and NaN pass through.
            if (position >= float.PositiveInfinity)
            {
                position = 0f;
            }
            if (isLocal)
            {
                container.transform.localPosition = new Vector3(container.transform.localPosition.x, container.transform.localPosition.y, position);
            }
            else
            {
                container.transform.position = new Vector3(container.transform.position.x, container.transform.position.y, position);
            }
        }

        public static string GetPrefabPath()
        {
            return string.Empty;
        }

        /// <summary>
        /// Returns per-axis absolute differences, not a length: (1,5,0) and (4,2,0) give (3,3,0),
        /// and a null side gives the zero vector.
        /// </summary>
        public static Vector3 Distance(GameObject obj1, GameObject obj2)
        {
            if (obj1 == null || obj2 == null)
            {
                return new Vector3();
            }
            var result = obj1.transform.position - obj2.transform.position;
            result = new Vector3(Mathf.Abs(result.x), Mathf.Abs(result.y), Mathf.Abs(result.z));
            return result;
        }

        /// <summary>
        /// Maps y to 90 plus y over the level height, so y 50 in a level 100 high gives 90.5, and
        /// higher objects get a larger z.
        /// </summary>
        public static float FixZIndex(Transform obj)
        {
            return (90 + (obj.position.y / Controllers.Game.LevelManager.LevelHeigh));
        }

        public static float FixZIndex(float positionY)
        {
            return (90 + (positionY / Controllers.Game.LevelManager.LevelHeigh));
        }

        /// <summary>
        /// Uses a fixed 900 instead of the level height: y 0 gives 90 plus 901/900, about 91.001.
        /// </summary>
        public static float FixZIndexOld(Transform obj)
        {
            return (90 + ((900 + (1 + obj.position.y))/900));
        }
    }
}
