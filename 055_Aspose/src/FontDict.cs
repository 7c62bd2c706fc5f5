/// <summary>
/// A font dictionary that may refer to a private dictionary.
/// </summary>
internal class FontDict : CffFontBase
{
	private PrivateDictRange privateDict;

	public FontDict()
	{
	}

	internal PrivateDictRange GetPrivateDict()
	{
		return privateDict;
	}

	internal void SetPrivateDict(PrivateDictRange value)
	{
		privateDict = value;
	}
}
