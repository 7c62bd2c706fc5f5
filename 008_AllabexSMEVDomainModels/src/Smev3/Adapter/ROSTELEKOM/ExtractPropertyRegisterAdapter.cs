/*
 * Builds the reply from the first row of the outgoing data. It carries the order id, a status code
 * and a comment, and is paired with the schema for validation. The status code is taken from
 * org_code when it is present, otherwise from tech_code, and the code type is set to match.
 */
using System.Data;
using Allabex.SMEV.Utils.Extensions;
using Allabex.SMEV.Utils.Extensions.Data;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSTELEKOM.ExtractPropertyRegister;

namespace Allabex.SMEV.DomainModels.Smev3.Adapter.ROSTELEKOM
{
    /// <summary>
    /// Адаптер ответа на запрос выписки из реестра имущества (Ростелеком, 1.0.2): изменение статуса
    /// заявления order_id - код статуса ведомства (столбец org_code) или, если он не задан,
    /// технический код (столбец tech_code), и комментарий (столбец comment).
    /// </summary>
    public class ExtractPropertyRegisterAdapter(Smev3AdapterDeps deps) : Smev3Adapter(deps)
    {
        protected override async Task<XmlValidate> GetResponseXmlAsync(Smev3OutRespData outData, CancellationToken cancellationToken)
        {
            // Only the first row is read. Any further rows are ignored.
            DataRow row = outData.FirstRow;
            object orgCode = row["org_code"];
            // A null, DBNull or empty org_code counts as absent. For example, org_code "" and
            // tech_code "5" send Code "5" with type TechCode.
            bool byOrgCode = !orgCode.IsNullOrDBNullOrEmpty();

            var response = new ExtractPropertyRegister_v1_0_2.FormResponseType
            {
                ChangeOrderInfo = new ExtractPropertyRegister_v1_0_2.changeOrderInfoType
                {
                    OrderId = new ExtractPropertyRegister_v1_0_2.orderIdType { PguId = row["order_id"].To<long>() },
                    StatusCode = new ExtractPropertyRegister_v1_0_2.statusCodeType
                    {
                        Code = byOrgCode ? orgCode.To<string>() : row["tech_code"].To<string>(),
                        CodeType = byOrgCode ? ExtractPropertyRegister_v1_0_2.StatusCodeChoiceType.OrgCode : ExtractPropertyRegister_v1_0_2.StatusCodeChoiceType.TechCode
                    },
                    Comment = row["comment"].To<string>()
                }
            };
            // No real asynchronous work happens here. The result is wrapped in a completed task to
            // fit the async override.
            return await Task.FromResult(new XmlValidate(response, ExtractPropertyRegister_v1_0_2.XSD));
        }
    }
}
