namespace Allabex.Core.Utils
{
    /// <summary>
    /// The other names the presenters give the icons of a choose box (each the same icon as the member it returns).
    /// </summary>
    public static class ChooseIconsSynonyms
    {
        extension(ChooseIcons)
        {
            public static ChooseIcons Warn => ChooseIcons.Warning;
            public static ChooseIcons Critical => ChooseIcons.Error;
        }
    }
}
