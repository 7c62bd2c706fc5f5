using Allabex.Core.Data;

namespace Allabex.Meta.Views.Objects
{
    /// <summary>
    /// The document of the group administration: its data (table 0 the records of the tree) is
    /// imported and exported by the group administrator's tasks.
    /// </summary>
    public class GroupAdminOutcomeInfo : DocumentOutcomeInfo
    {
        public new RelationalOutcome Outcome
        {
            get { return (RelationalOutcome)base.Outcome; }
            set { base.Outcome = value; }
        }
    }
}
