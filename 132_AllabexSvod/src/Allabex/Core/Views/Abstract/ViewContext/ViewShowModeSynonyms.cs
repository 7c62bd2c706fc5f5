namespace Allabex.Core.Views.Abstract.ViewContext
{
    /// <summary>
    /// The other names the presenters give the show modes (each the same mode as the member it returns).
    /// </summary>
    public static class ViewShowModeSynonyms
    {
        extension(ViewShowMode)
        {
            public static ViewShowMode ShowWindow => ViewShowMode.Show;
            public static ViewShowMode Normal => ViewShowMode.Show;
            public static ViewShowMode Window => ViewShowMode.Show;
            public static ViewShowMode Opened => ViewShowMode.Show;
            public static ViewShowMode Foreground => ViewShowMode.ForegroundAndActivate;
            public static ViewShowMode SetCurrent => ViewShowMode.Activate;
            public static ViewShowMode Invisible => ViewShowMode.Background;
        }
    }
}
