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
            public static ChooseIcons OnlyIcon => ChooseIcons.Information;
            public static ChooseIcons BalloonInfo => ChooseIcons.Information;
            // the wrong-address warning that shows it elsewhere shows Error (the export to the web)
            public static ChooseIcons Closed => ChooseIcons.Error;
            public static ChooseIcons OK => ChooseIcons.Success;
            // the boxes titled "Внимание" (the form designer's questions and notices)
            public static ChooseIcons QuestionWarning => ChooseIcons.Warning;
            public static ChooseIcons InformationWarning => ChooseIcons.Warning;
            // the notice that the rules were copied (the form list)
            public static ChooseIcons Pencil => ChooseIcons.Information;
        }
    }
}
