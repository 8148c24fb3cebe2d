using static Assets.Scripts.Controllers.Npc.SignBase;

namespace Assets.Scripts.Controllers.Game.InputButton
{
	/// <summary>
	/// Button hints of one input device: sign animations for the in-game actions and button names
	/// for the menus.
	/// </summary>
	public interface IInputButtonSign
	{
		StateAnimationTypeE GetAttackButtonSign();
		StateAnimationTypeE GetPickButtonSign();
		StateAnimationTypeE GetDanceButtonSign();
		StateAnimationTypeE GetUseGoButtonSign();
		StateAnimationTypeE GetUseItemButtonSign();
		StateAnimationTypeE GetAimButtonSign();
		string GetAdvanceButton();
		string GetBackButton();
		string GetAdditionalActionButton();
		string GetVerticalSelectorButton();
		string GetHorizontalSelectorButton();
	}
}
