using Allabex.Meta.Views.Objects;

namespace Allabex.Meta.Views.AutoCalculation
{
    /// <summary>
    /// A numeric column calculated by a formula (the "autonumcalculation" attribute): the fields are put in
    /// as numbers (an empty one as 0).
    /// </summary>
    public class AutoNumCalculation2 : AutoCalculation2
    {
        public AutoNumCalculation2(DocumentEditOutcomeInfo outcomeInfo, string tableName, string columnName, string expression)
            : base(outcomeInfo, tableName, columnName, expression)
        {
        }

        protected override bool IsString
        {
            get { return false; }
        }
    }
}
