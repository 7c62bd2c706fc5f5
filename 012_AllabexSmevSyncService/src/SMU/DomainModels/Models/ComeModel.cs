using Allabex.Core.Data;
using Allabex.SMU.DomainObjects;
using Allabex.SMU.DomainObjects.Adapters.List.Smev;
using Allabex.SMU.DomainObjects.Data;

namespace Allabex.SMU.DomainModels.Models
{
    /// <summary>
    /// The model of the applications ("comes", <see cref="ComeAdapter"/>) on one data source.
    /// </summary>
    public class ComeModel
    {
        public ComeModel(DataSource dataSource)
        {
            DataSource = dataSource;
        }

        public DataSource DataSource { get; }

        /// <summary>
        /// The application the SMEV message id (argument 0) answers: columns LINK and ENTITY_ID (the
        /// application's object code); no rows when none does.
        /// </summary>
        public DataResult GetComeInfo(CommandArguments arguments)
        {
            var messageId = arguments.CreateParameter("messageId", arguments.Arguments[0]);
            return arguments.ExecuteDataSetSp("dbo.GetComeInfo", 0, messageId);
        }

        public BaseResult SaveComeWithoutTable(CommandArguments arguments)
        {
            return ComeAdapter.Instanse.SaveComeWithoutTable(arguments);
        }

        public EmptyResult RejectCome(CommandArguments arguments)
        {
            return ComeAdapter.Instanse.RejectCome(arguments);
        }
    }
}
