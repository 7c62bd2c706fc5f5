namespace Allabex.Svod.DomainObjects
{
    /// <summary>
    /// The approval sheet of an organisation for a period: the routes of approval its reports go through.
    /// What the sheet holds is shown in no part; the navigation only hands it to its view.
    /// </summary>
    public class RouteAgreementList
    {
    }
}
