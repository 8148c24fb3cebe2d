namespace Assets.Scripts.Models.Engine.SteamWorkshop
{
	/// <summary>
	/// Publishing of workshop levels; the game creates it but does not publish yet.
	/// </summary>
	public class WorkshopItemCreator
	{
	}
}
