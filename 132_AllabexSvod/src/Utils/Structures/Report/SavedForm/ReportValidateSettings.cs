namespace Allabex.Svod.Utils.Structures.Report.SavedForm
{
    /// <summary>
    /// Settings of a validation of a saved form the user starts from the report screen; passed along to
    /// the model's validation as they are.
    /// </summary>
    [Serializable]
    public class ReportValidateSettings
    {
    }
}
