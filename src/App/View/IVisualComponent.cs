namespace App.View
{
	/// <summary>
	/// Marks the prefab-backed screen elements (VisualComponent and its subclasses).
	/// </summary>
	public interface IVisualComponent
	{
	}
}
