namespace Allabex.Core.DomainObjects
{
    /// <summary>
    /// The period chosen in a business period's select list: its value is the key of the list's
    /// entry (4 is a range given by its begin and end dates).
    /// </summary>
    public enum SelectListPeriod
    {
    }
}
