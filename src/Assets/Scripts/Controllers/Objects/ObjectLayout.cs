namespace Assets.Scripts.Controllers.Objects
{
    /// <summary>
    /// Layout data of a scene object; NpcBase keeps an (unused) reference of this type.
    /// </summary>
    public class ObjectLayout
    {
    }
}
