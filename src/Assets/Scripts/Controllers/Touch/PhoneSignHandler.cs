using Assets.Scripts.Controllers.Touch;
using UnityEngine;

namespace Assets.Scripts.Controllers.Touch
{
/// <summary>
/// Shows the phone arrow while this sign plays its "Phone" clip.
/// </summary>
public class PhoneSignHandler : MonoBehaviour
{
    tk2dSpriteAnimator _animator;
    void Start()
    {
	    _animator = gameObject.GetComponent<tk2dSpriteAnimator>();
    }

    void Update()
    {
	    // The border arrows are made only for the touch GUI.
	    if (TouchController.TouchMobileMode && _animator.CurrentClip.name == "Phone")
	    {
		    BorderSignController.ShowPhoneArrow(gameObject);
	    }
    }
}
}
