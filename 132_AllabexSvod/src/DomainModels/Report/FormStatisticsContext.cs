namespace Allabex.Svod.DomainModels.Report
{
    /// <summary>
    /// A form the report statistics are counted for; its text is the form link (the statistics
    /// protocol looks the form up by it in the forms list).
    /// </summary>
    public class FormStatisticsContext
    {
        public int FormLink { get; set; }

        public override string ToString()
        {
            return FormLink.ToString();
        }
    }
}
