namespace Allabex.Core.Utils
{
    /// <summary>
    /// The other names the presenters give the buttons of a choose box (each the same buttons as the member it returns).
    /// </summary>
    public static class ChooseBoxButtonsSynonyms
    {
        extension(ChooseBoxButtons)
        {
            public static ChooseBoxButtons Button1 => ChooseBoxButtons.OK;
            // the notice with the one button that closes it (the organisation card)
            public static ChooseBoxButtons Cancel => ChooseBoxButtons.Close;
        }
    }
}
