/*
 * Scene object that only plays its animation; Init locks it with SetLocked(true), and OnDestroy
 * calls Destruct.
 */
using UnityEngine;

namespace Assets.Scripts.SceneObjects
{
    public class UObjAnimatedObject : UObjectBase
    {

        public override void Init(GameObject clip)
        {
            base.Init(clip);
            SetLocked(true);
        }

        private void OnDestroy()
        {
            Destruct();
        }
    }
}
