/*
 * Handles a passport-validity response by deserializing it into PassportValidityResponse and
 * passing four parameters to the stored procedure dbo.MvdPassportValidityResponseSave.
 * GetDbParameters turns the response's Item into a result code and, for an invalid passport, also
 * sets the invalidity date and reason code. The other keys stay null. The link number comes from
 * the processing context and is parsed as an int.
 */
#region

using System;
using System.Collections.Generic;
using System.Xml;
using Allabex.Core.Data;
using Allabex.SMU.DomainObjects.Data;
using Allabex.SMU.DomainObjects.Smev3;
using Allabex.SMU.Utils.Extensions;
using Allabex.SMU.XML.Data.XML.Smev3.MVD.GUVM.commons.MvdGuvmPassportValidityCommons_v1_0_0;
using Allabex.SMU.XML.Data.XML.Smev3.MVD.GUVM.MvdGuvmPassportValidity_v1_1_0;
using Allabex.SMU.XML.Extensions;
using Allabex.SMU.XML.Serialization;
using Allabex.Smev.Sync.Service.XmlFormatManager.XmlProcessing;
using PassportValidityResponse = Allabex.SMU.XML.Data.XML.Smev3.MVD.GUVM.MvdGuvmPassportValidity_v1_1_0.PassportValidityResponse;

#endregion

namespace Allabex.Smev.Sync.Service.XmlFormatManager.XmlFormat.Smev3Content.MVD
{
    /// <summary>
    ///     Ответ МВД.ГУВМ.ПРОВЕРИТЬ_ДОСТОВЕРНОСТЬ_ПАСПОРТА
    /// </summary>
    public class MvdGuvmPassportValidity_XmlFormat : Smev3XmlFormat
    {
        public MvdGuvmPassportValidity_XmlFormat(
            XmlDocumentProcessing documentProcessing,
            IParentXmlFormat parentFormat,
            XmlElement element)
            : base(documentProcessing, parentFormat, element)
        {
        }

        public static bool IsMvdGuvmPassportValidity(XmlElement element)
        {
            return element.LocalName == "passportValidityResponse" &&
                   element.NamespaceURI == "urn://mvd/guvm/passport-validity/1.1.0";
        }

        public override XmlProcessingResult Processing()
        {
            Smev3InfoTypeSave(Smev3InfoType.MVD_GUVM_PASSPORT_VALIDITY_RESPONSE);

            var response = Serializer.DeserializeFromXmlElement<PassportValidityResponse>(Element);

            // int.Parse throws on a non-numeric link, before any database client is opened.
            PassportValidityResponseSave(DocumentProcessing.ProcessingContext.СonnectionSettings, int.Parse(DocumentProcessing.ProcessingContext.Link), response);

            return XmlProcessingResult.Successful;
        }

        private static void PassportValidityResponseSave(ConnectionSettings connectionSettings, int linkInResp, PassportValidityResponse response)
        {
            using (var db = new KsDbClient(connectionSettings))
            {
                // Parameters are built inside the using block, so an unexpected Item throws after
                // the client is created and the procedure is never executed.
                var commandParameters = GetDbParameters(linkInResp, response);
                db.AddParameters(commandParameters);
                db.ExecuteNonQuerySp("dbo.MvdPassportValidityResponseSave");
            }
        }

        private static Dictionary<string, object> GetDbParameters(int linkInResp, PassportValidityResponse response)
        {
            // All four keys are added up front so each parameter is always passed, even when it
            // stays null.
            var result = new Dictionary<string, object>
            {
                {"LinkInResp", linkInResp},
                {"ResultCode", null},
                {"InvalidityDate", null},
                {"InvalidityReasonCode", null},
            };


            // Result codes: 1 valid, 2 invalid, 3 not found; for example an InvalidDocInfo yields
            // ResultCode 2 with its date and reason filled.
            switch (response.Item)
            {
                case ValidDocInfo _:
                    result["ResultCode"] = 1;
                    break;

                case NotFoundDoc _:
                    result["ResultCode"] = 3;
                    break;

                case InvalidDocInfo invalidDocInfo:
                    result["ResultCode"] = 2;
                    result["InvalidityDate"] = invalidDocInfo.InvalidityDate;
                    result["InvalidityReasonCode"] = invalidDocInfo.InvalidityReason.GetXmlEnumValueByEnumValue().To<int>();
                    break;

                default:
                    // A null Item matches no type pattern and ends here too, so processing fails
                    // rather than saving a response without a result code.
                    throw new Exception("Неожиданный тип элемента.");
            }

            return result;
        }
    }
}
