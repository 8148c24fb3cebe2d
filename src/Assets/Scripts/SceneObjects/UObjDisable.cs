/*
 * Object whose Use skips base.Use and only asks AreaManager to apply the CastOut action to the
 * floor1 area.
 */
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.UObjects;
using UnityEngine;
using Assets.Scripts.Controllers.Game;

namespace Assets.Scripts.SceneObjects
{
    public class UObjDisable : UObjectBase
    {
        #region ABSTRACT_METHODS

        public override void Init(GameObject clip)
        {
            base.Init(clip);
        }

        public override void Use()
        {
			AreaManager.AreaAction(AreaManager.AreaActions.CastOut, AreaManager.Areas.floor1);
        }
        #endregion

        //----------Очистка и сборка мусора--------------
        
        private void OnDestroy()
        {
            Destruct();
        }
    }
}
