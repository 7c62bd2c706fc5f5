namespace Allabex.Svod.Utils.Settings.EOD
{
    /// <summary>
    /// Server job settings that carry the forms the job works on besides the periods.
    /// </summary>
    [Serializable]
    public class ExtendedServerJobSettingsWithForms : ExtendedServerJobSettings
    {
        /// <summary>
        /// Codes of the forms, separated by semicolons.
        /// </summary>
        public string Forms { get; set; }
    }
}
