using Allabex.TaskSchedulerService.Common.Tasks;

namespace Allabex.Svod.Utils.Settings.EOD
{
    /// <summary>
    /// Settings of a job that sends documents and mails its protocol: the connection to the data
    /// base, the day the documents are taken on and the addresses of the protocol.
    /// </summary>
    [Serializable]
    public class SendProtocolSettings : DataSourceTaskSettings, Allabex.Core.Tasks.ICustomTaskSettings
    {
        public SendProtocolSettings()
        {
        }

        /// <param name="withPeriod">The settings screen asks for the day the documents are taken on.</param>
        public SendProtocolSettings(bool withPeriod)
        {
            WithPeriod = withPeriod;
        }

        /// <summary>The settings screen asks for the day the documents are taken on (<see cref="OnDate"/>).</summary>
        public bool WithPeriod { get; set; }

        /// <summary>The day the documents are taken on (null: the day of the run).</summary>
        public DateTime? OnDate { get; set; }

        /// <summary>Mail addresses of the protocol, separated by semicolons.</summary>
        public string Emails { get; set; }

        /// <summary>Send the attachments packed in an archive.</summary>
        public bool AttachmentInArchive { get; set; }
    }
}
