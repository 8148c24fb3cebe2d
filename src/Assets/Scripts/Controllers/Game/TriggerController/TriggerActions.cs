using System;
using Assets.Scripts.Controllers.Npc;

namespace Assets.Scripts.Controllers.Game.TriggerController
{
	/// <summary>
	/// Actions that level objects start directly; each starts the level's custom spawners of that
	/// name.
	/// </summary>
	public static class TriggerActions
	{
		public enum TrigerActionType
		{
			RunCarnaval
		}

		public static Action GetActionByType(TrigerActionType type)
		{
			switch (type)
			{
				case TrigerActionType.RunCarnaval:
					return () => SpawnerController.Instance.LaunchCustomSpawner("Carnaval");
				default:
					return null;
			}
		}
	}
}
