/*
 * Loads the GestureBlock prefab from the "gui" bundle as a visual component that does no setup of
 * its own.
 */
using Assets.Scripts.Core.GameObjectManager;
using UnityEngine;

namespace App.View.Interface
{
    public class GestureBlock : VisualComponent
    {
         public GestureBlock() : base()
         {
            
         }
        
         public override void PreInit()
         {
            SetBundlPrefab("gui", "GestureBlock");
         }
    }
}
