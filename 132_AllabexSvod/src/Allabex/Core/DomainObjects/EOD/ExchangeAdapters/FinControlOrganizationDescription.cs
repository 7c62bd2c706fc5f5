namespace Allabex.Core.DomainObjects.EOD.ExchangeAdapters
{
    /// <summary>
    /// An organisation whose reports are taken from the financial control service: its link in the
    /// dictionary of organisations and its INN (the service knows organisations by their INN).
    /// </summary>
    public class FinControlOrganizationDescription
    {
        public int Link { get; set; }

        public string Inn { get; set; }
    }
}
