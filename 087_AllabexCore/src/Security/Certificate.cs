namespace Allabex.Core.Security
{
    /// <summary>
    /// A certificate the user chose: its serial number (how the settings keep it) and subject.
    /// </summary>
    public class Certificate
    {
        public string Serial { get; set; }

        public string SubjectName { get; set; }
    }
}
