namespace Allabex.Svod.DomainModels.EOD
{
    /// <summary>
    /// The kinds of the mail log (the mode of <see cref="Mailer.SaveLogAsync(Allabex.Core.Data.DataSource, short, string, string, string, string, string, System.Threading.CancellationToken)"/>)
    /// the jobs write besides the exports' journals (1 GKU, 2 KSP, 4 AM).
    /// </summary>
    public static class LogMode
    {
        /// <summary>The protocols of the reports read from the message queue.</summary>
        public const short MQRead = 8;
    }
}
