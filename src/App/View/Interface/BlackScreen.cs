/*
 * Screen with no logic of its own; its content comes from the BlackScreen prefab in the gui
 * bundle.
 */
using UnityEngine;
using App.View.Screens;

namespace App.View.Interface
{
    public class BlackScreen : ScreenComponent
    {
        public BlackScreen() : base(string.Empty, 200)
        {
            
        }	

        public override void PreInit()
        {
            SetBundlPrefab("gui", "BlackScreen");
        }
    }
}
