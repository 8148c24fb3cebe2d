using App.View;
using Assets.Scripts.Core.GameObjectManager;
using UnityEngine;

namespace Assets.Scripts.Controllers.UI
{
	/// <summary>
	/// Objective banner of the touch GUI ("LevelObjective", text in its "Label" child).
	/// </summary>
	public class LevelObjectiveController : MonoBehaviour
	{
		private TKText _label;

		public void Init()
		{
			_label = new TKText(GOManager.GetChildByName(gameObject, "Label"));
		}

		public void ShowObjectiveText(string text)
		{
			gameObject.SetActive(true);
			_label.SetText(text.ToUpper());
		}

		public void Hide()
		{
			gameObject.SetActive(false);
		}
	}
}
