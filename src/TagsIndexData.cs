/// <summary>
/// Holds the shared MASKED_NODE tag string constant.
/// </summary>
public class TagsIndexData
{
    public const string MASKED_NODE = "MaskedNode";
}
