/*
 * Runs the email commands against the database through CommandArguments. GetLinksToSend asks a
 * stored procedure for one batch of message links and returns them as strings.
 * CleanOutExecutionResult clears the execution_result column of ready-to-send messages according
 * to a configuration value. Both are reached through the shared Instanse and take their inputs
 * from the arguments they are given.
 */
using System.Linq;
using Allabex.Core.Data;
using Allabex.Meta.DomainObjects;
using Allabex.SMU.DomainObjects.Data;

namespace Allabex.SMU.DomainObjects.Adapters
{
    /// <summary>
    /// Адаптер для email функций
    /// </summary>
    public class EmailAdapter: CommandAdapter<EmailAdapter>
    {
        /// <summary>
        /// Получение списка ссылок на текстовые сообщения в соответствии с настройками
        /// </summary>
        /// <param name="arguments">Аргументы, в который входит размер одного пакета</param>
        /// <returns>Список ссылок для отправки</returns>
        public ListStringObject GetLinksToSend(CommandArguments arguments)
        {
            // The first argument must be a boxed int, or the cast throws; it goes to the procedure
            // as recCountInBatch.
            var recCountInBatch = (int)arguments[0];
            var argRecCountInBatch = arguments.CreateParameter("recCountInBatch", recCountInBatch);

            var dataSetLinks = arguments.ExecuteDataSetSp(GetLinksToSendProcedure, 1, argRecCountInBatch);
            var result = new ListStringObject();
            // A null data set, a data set with no tables or an empty first table returns the
            // ListStringObject as its constructor made it.
            if ((dataSetLinks == null) || (dataSetLinks.Tables.Count == 0) || dataSetLinks.Tables[0].Rows.Count == 0)
            {
                return result;
            }

            // The first column of each row becomes one string, kept in row order; rows holding 12
            // and 40 give ["12", "40"].
            result.StrList = dataSetLinks.Tables[0].Rows.Cast<System.Data.DataRow>().Select(row => row[0].ToString()).ToList();
            return result;
        }

        /// <summary>
        /// Очищение результата выполнения
        /// </summary>
        public EmptyResult CleanOutExecutionResult(CommandArguments arguments)
        {
            using (var client = arguments.GetDbClient())
            {
                client.ExecuteNonQueryText(CleanOutExecutionResultText);
                return EmptyResult.Result;
            }
        }

        #region Texts
        private const string GetLinksToSendProcedure = "dbo.email_get_links_to_send";

        /// <summary>
        /// The setting defaults to 1 when empty. With 1, every non-empty execution_result of the
        /// ready-to-send object is cleared; with 3, only rows with attempts of 5 or fewer; with any
        /// other value, nothing changes.
        /// </summary>
        private const string CleanOutExecutionResultText = @"
declare @nastr_resending_messages int = isnull((select dbo.get_val_case('DOCUMENT_EMAIL_READY_TO_SEND', 'NASTR_RESENDING_MESSAGES',null)), 1)
                    
if @nastr_resending_messages = 1 
begin
    update dbo.email_messages
    set execution_result = ''
    where (object_link = dbo.obj_id('DOCUMENT_EMAIL_READY_TO_SEND'))
      and (datalength(execution_result) > 0)
end
else if @nastr_resending_messages = 3
begin
    update dbo.email_messages
    set execution_result = ''
    where (object_link = dbo.obj_id('DOCUMENT_EMAIL_READY_TO_SEND'))
      and (datalength(execution_result) > 0)
      and (attempts <= 5)
end";
        #endregion
    }
}
