namespace Assets.Scripts.SceneObjects.MaterialSelector
{
	/// <summary>
	/// Names of the tk2d shaders ("tk2d/" + name).
	/// </summary>
	public enum ShaderTypeE
	{
		BlendVertexColor,
		AdditiveVertexColor,
		DiscardedVertexColor,
		SolidVertexColor
	}
}
