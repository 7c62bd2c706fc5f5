using Allabex.Meta.Views.Objects;

namespace Allabex.Meta.Views.AutoCalculation
{
    /// <summary>
    /// A text column calculated by a formula (the "autostrcalculation" attribute): the fields are put in as
    /// text, so "+" joins them.
    /// </summary>
    public class AutoStrCalculation2 : AutoCalculation2
    {
        public AutoStrCalculation2(DocumentEditOutcomeInfo outcomeInfo, string tableName, string columnName, string expression)
            : base(outcomeInfo, tableName, columnName, expression)
        {
        }

        protected override bool IsString
        {
            get { return true; }
        }
    }
}
