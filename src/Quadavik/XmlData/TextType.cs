namespace Quadavik.XmlData
{
	/// <summary>
	/// Sections of the text sheet in sheet order: the value k is the k-th "@" section. None is no
	/// section.
	/// </summary>
	public enum TextType
	{
		None = -1,
		Other,
		Language,
		ContainerMode,
		Item,
		ItemExplanation,
		Achievemane,
		achieveExplanation,
		IAPContainers,
		Tutorial
	}
}
