namespace Allabex.Core.Views
{
    /// <summary>
    /// The other names the list presenters give the marking modes (each the same mode as the member it returns).
    /// </summary>
    public static class CheckingModeSynonyms
    {
        extension(CheckingMode)
        {
            public static CheckingMode AllSelect => CheckingMode.SelectAll;
            public static CheckingMode AllDeselect => CheckingMode.UnSelectAll;
        }
    }
}
