namespace Assets.Scripts.Controllers.Npc
{
    using UnityEngine;

    /// <summary>
    /// Marks a target spawn place in a level's "Spawners"; SpawnerController keeps a list of them.
    /// </summary>
    public class SpawnerTarget : MonoBehaviour
    {
    }
}
