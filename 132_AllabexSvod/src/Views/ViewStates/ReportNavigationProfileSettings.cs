namespace Allabex.Svod.Views.ViewStates
{
    /// <summary>
    /// The settings of the report navigation the user's profile keeps, as its view hands them over when it is built.
    /// </summary>
    public class ReportNavigationProfileSettings
    {
        /// <summary>The filter of the navigation the profile keeps.</summary>
        public ReportNavigationProfileFilter Settings { get; set; }
    }
}
