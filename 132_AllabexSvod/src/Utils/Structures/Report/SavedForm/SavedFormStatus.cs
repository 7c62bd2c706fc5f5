namespace Allabex.Svod.Utils.Structures.Report.SavedForm
{
    /// <summary>
    /// A report whose status cannot be changed to the one asked, as the protocol of the change lists it.
    /// </summary>
    public class SavedFormStatus
    {
    }
}
