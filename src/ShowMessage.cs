using Assets.Scripts.Controllers.Game;
using BehaviorDesigner.Runtime.Tasks;

/// <summary>
/// Shows the end-of-level message (the score after the player's win dance).
/// </summary>
public class ShowMessage : Action
{
    public GameController.ShowMessageE Message;

    public override TaskStatus OnUpdate()
    {
        GameController.Instance.ShowMessage(Message);
        return TaskStatus.Success;
    }
}
