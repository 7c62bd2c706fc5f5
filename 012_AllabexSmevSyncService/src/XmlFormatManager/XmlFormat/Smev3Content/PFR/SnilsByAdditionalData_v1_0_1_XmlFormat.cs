/*
 * Stores a SnilsByAdditionalDataResponse through one stored procedure. Processing passes the info
 * type to the base class, deserializes the element, and saves it under the integer link from the
 * processing context. GetDbParameters builds the procedure's name-to-value map from the person's
 * data. Birthplace keys are added only when a birthplace is present, and document keys are chosen
 * by which document element the response carried.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using Allabex.Core.Data;
using Allabex.Core.Collections;
using Allabex.Smev.Sync.Service.XmlFormatManager.XmlProcessing;
using Allabex.SMU.DomainObjects.Smev3;
using Allabex.SMU.XML.Data.XML.Smev3.PFR.PfrCommonTypes.PfrCommonTypes_v1_0_0;
using Allabex.SMU.XML.Data.XML.Smev3.PFR.SnilsByAdditionalData.SnilsByAdditionalData_v1_0_1;
using Allabex.SMU.DomainObjects.Data;
using Allabex.SMU.XML.Data.XML.Smev3.SmevSupplementaryCommons_v1_0_1;
using IdentificationDocumentType =
    Allabex.SMU.XML.Data.XML.Smev3.PFR.PfrCommonTypes.PfrCommonTypes_v1_0_0.IdentificationDocumentType;
using Allabex.SMU.XML.Serialization;

namespace Allabex.Smev.Sync.Service.XmlFormatManager.XmlFormat.Smev3Content.PFR
{
    public class SnilsByAdditionalData_v1_0_1_XmlFormat : Smev3XmlFormat
    {
        #region Конструктор

        public SnilsByAdditionalData_v1_0_1_XmlFormat(XmlDocumentProcessing documentProcessing, IParentXmlFormat parentFormat, XmlElement element)
            : base(documentProcessing, parentFormat, element)
        {
        }

        #endregion
        #region Статические методы

        public static bool IsSnilsByAdditionalData_v1_0_1(XmlElement element)
        {
            return element.LocalName == "SnilsByAdditionalDataResponse" && element.NamespaceURI == "http://kvs.pfr.com/snils-by-additionalData/1.0.1";
        }

        #endregion

        #region Конвертор

        public override XmlProcessingResult Processing()
        {
            Smev3InfoTypeSave(Smev3InfoType.SnilsByAdditionalDataV1_0_1);

            var response = Serializer.DeserializeFromXmlElement<SnilsByAdditionalDataResponse>(Element);

            // The context's Link must parse as an int. A non-numeric or out-of-range value makes
            // int.Parse throw before any database work, so nothing is saved.
            PfrSnilsByAdditionalDataResponseSave(DocumentProcessing.ProcessingContext.СonnectionSettings,
                 int.Parse(DocumentProcessing.ProcessingContext.Link), response);

            return XmlProcessingResult.Successful;
        }

        private static void PfrSnilsByAdditionalDataResponseSave(ConnectionSettings connectionSettings,
            int linkInResp, SnilsByAdditionalDataResponse dataResponse)
        {
            
            // A new client is opened for each save and disposed by the using block, even when the
            // procedure call throws.
            using (var dbClient = new KsDbClient(connectionSettings))
            {
                var parameters = GetDbParameters(linkInResp, dataResponse);

                dbClient.AddParameters(parameters);

                dbClient.ExecuteNonQuerySp("dbo.PfrSnilsByAdditionalDataResponseSave");
            }
        }

        #endregion

        #region Вспомогательные методы

        private static Dictionary<string, object> GetDbParameters(int linkInResp, SnilsByAdditionalDataResponse dataResponse)
        {
            // Sex is mapped while the dictionary is built, so an unmapped gender throws here and
            // the whole save is abandoned.
            var parameters = new Dictionary<string, object>
            {
                {"LinkInResp", linkInResp},
                {"Fm", dataResponse.FamilyName},
                {"Im", dataResponse.FirstName},
                {"Ot", dataResponse.Patronymic},
                {"Snils", dataResponse.Snils},
                {"BirthDate", dataResponse.BirthDate},
                {"Sex", GetSex(dataResponse.Gender)}
            };

            // Without a birthplace, the five Birthplace keys are left out of the dictionary
            // altogether rather than added with null values.
            if (dataResponse.BirthPlace != null)
            {
                parameters.Add("BirthplaceType", dataResponse.BirthPlace.PlaceType);
                parameters.Add("BirthplaceCountry", dataResponse.BirthPlace.Country);
                parameters.Add("BirthplaceRegion", dataResponse.BirthPlace.Region);
                parameters.Add("BirthplaceDistrict", dataResponse.BirthPlace.District);
                parameters.Add("BirthplaceCity", dataResponse.BirthPlace.Settlement);
            }

            // Item holds the document object and ItemElementName tells which element it came from.
            // When Item is null, no Doc keys are added at all.
            if (dataResponse.Item != null)
            {
                // The enum member's name is sent as DocTypeCode; for example,
                // ResponsePDocType.RFPassport becomes the string "RFPassport".
                var docTypeEnumValue = dataResponse.ItemElementName.ToString();

                switch (dataResponse.ItemElementName)
                {
                    case ResponsePDocType.IdentificationDocument:
                        // This is the only case that supplies a DocTypeStr, taken from the
                        // identification document's Type. The document fields are read from its
                        // nested Document.
                        var identification = (IdentificationDocumentType) dataResponse.Item;
                        parameters.AddRange(GetDocParameters(docTypeEnumValue, identification.Type, identification.Document));
                        break;
                    case ResponsePDocType.ForeignIdentification:
                    case ResponsePDocType.ForeignPassport:
                    case ResponsePDocType.MilitaryId:
                    case ResponsePDocType.RefugeeCard:
                    case ResponsePDocType.ResidencePermit:
                    case ResponsePDocType.MilitaryCard:
                    case ResponsePDocType.RFBirthCertificate:
                    case ResponsePDocType.IDC20Document:
                    case ResponsePDocType.TemporaryResidencePermit:
                    case ResponsePDocType.RFPassport:
                    case ResponsePDocType.ForeignBirthCertificate:
                    case ResponsePDocType.SovietPassport:
                    case ResponsePDocType.ReleaseCertificate:
                        // Each of these kinds is cast directly to IIdentityDocumentType, and
                        // DocTypeStr is sent as null.
                        var identDoc = (IIdentityDocumentType) dataResponse.Item;
                        parameters.AddRange(GetDocParameters(docTypeEnumValue, null, identDoc));
                        break;
                    default:
                        // Any document kind not listed above throws, which stops the save.
                        throw new NotSupportedException();
                }
            }

            return parameters;
        }

        /// <summary>
        /// Maps one identity document onto the six Doc keys. DocIssueDate goes through GetDateTime,
        /// so an unset issue date is sent as null.
        /// </summary>
        private static Dictionary<string, object> GetDocParameters(string docTypeCode, string docTypeStr, IIdentityDocumentType document)
        {
            return new Dictionary<string, object>
            {
                {"DocTypeCode", docTypeCode},
                {"DocTypeStr", docTypeStr},
                {"DocSeries", document.Series},
                {"DocNumber", document.Number},
                {"DocIssueDate", GetDateTime(document.IssueDate)},
                {"DocIssuer", document.Issuer}
            };
        }

        /// <summary>
        /// Treats the default DateTime value (midnight, 1 January of year 1) as absent and returns
        /// null for it. Every other value, including one with a time of day on that same date, is
        /// returned unchanged.
        /// </summary>
        private static DateTime? GetDateTime(DateTime dateTime)
        {
            var zeroDateTime = new DateTime(1, 1, 1);

            if (dateTime != zeroDateTime)
            {
                return dateTime;
            }

            return null;
        }

        /// <summary>
        /// Encodes gender as a byte: M gives 1, F gives 2, and any other enum value throws
        /// NotSupportedException.
        /// </summary>
        private static byte GetSex(GenderType genderType)
        {
            switch (genderType)
            {
                case GenderType.M:
                    return 1;
                case GenderType.F:
                    return 2;
                default:
                    throw new NotSupportedException();
            }
        }

        #endregion
    }
}
