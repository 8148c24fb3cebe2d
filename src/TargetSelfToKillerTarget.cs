using Assets.Scripts.Npc;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

/// <summary>
/// Makes the tap's KillerTarget marker the character's path target, for ChaseTargetUObj to run there.
/// </summary>
public class TargetSelfToKillerTarget : Action
{
    public override TaskStatus OnUpdate()
    {
        gameObject.GetComponent<NpcBaseAi>().Npc.SetPathTarget(GameObject.Find("KillerTarget").GetComponent<TargetMono>());
        return TaskStatus.Success;
    }
}
