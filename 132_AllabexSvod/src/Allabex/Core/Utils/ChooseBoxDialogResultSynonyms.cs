namespace Allabex.Core.Utils
{
    /// <summary>
    /// The other names the presenters give the answers of a choose box (each the same answer as the member it returns).
    /// </summary>
    public static class ChooseBoxDialogResultSynonyms
    {
        extension(ChooseBoxDialogResult)
        {
            public static ChooseBoxDialogResult YES => ChooseBoxDialogResult.Yes;
        }
    }
}
