namespace Allabex.Core.MonoControls
{
	/// <summary>
	/// Which part of a help file to show (as System.Windows.Forms.HelpNavigator).
	/// </summary>
	public enum HelpNavigator
	{
		Topic = -2147483647,
		TableOfContents = -2147483646,
		Index = -2147483645,
		Find = -2147483644,
		AssociateIndex = -2147483643,
		KeywordIndex = -2147483642,
		TopicId = -2147483641
	}
}
