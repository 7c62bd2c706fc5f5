/*
 * Turns a SNILS-by-additional-data response into a flat set of named stored procedure parameters
 * and saves them in one call. GetDbParameters walks the parallel ItemsType and Items arrays and
 * adds one or more entries per item. Document items are expanded by GetDocParameters, which walks
 * the document's own parallel arrays for series and number. Helpers map an unset DateTime to null
 * and a gender to a byte code. Any unrecognised item or document field type throws
 * NotSupportedException, so nothing is saved for that response.
 */
using Allabex.Core.Collections;
using Allabex.IdentityModel;
using Allabex.SMEV.DomainObjects.Data;
using Allabex.SMEV.DomainObjects.Smev3;
using Allabex.SMEV.Service2.XmlFormatManager.XmlProcessing;
using Allabex.SMEV.XML.Data.XML.Smev3.PFR.ExtractSnilsByAdditionalData_v1_0_9;
using Allabex.SMEV.XML.Data.XML.Smev3.PFR.EcpSmevSupplementaryCommons_v1_0_9;
using static Allabex.SMEV.XML.Data.XML.Smev3.PFR.ExtractSnilsByAdditionalData_v1_0_9.ExtractSnilsByAdditionalData_v1_0_9;
using Allabex.SMEV.XML.Serialization;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;

namespace Allabex.SMEV.Service2.XmlFormatManager.XmlFormat.Smev3Content.PFR
{
    public class ExtractSnilsByAdditionalData_v1_0_9_XmlFormat : Smev3XmlFormat
    {
        #region Ctor

        public ExtractSnilsByAdditionalData_v1_0_9_XmlFormat(XmlDocumentProcessing documentProcessing, IParentXmlFormat parentFormat, XmlElement element, Smev3XmlFormatDeps deps)
            : base(documentProcessing, parentFormat, element, deps)
        {
        }

        #endregion Ctor

        public override async Task<XmlProcessingResult> ProcessingAsync(CancellationToken cancellationToken)
        {
            // Установка типа обработки (для подтверждения входящего сообщения)
            await Smev3SetInfoTypeAsync(Smev3InfoType.RESP_SNILS, cancellationToken).ConfigureAwait(false);

            var dataResponse = Serializer.DeserializeFromXmlElement<SnilsByAdditionalDataResponse>(Element);
            // int.Parse throws on a non-numeric link before any database work starts.
            await PfrSnilsByAdditionalDataResponseSaveAsync(int.Parse(DocumentProcessing.ProcessingContext.Link), dataResponse, cancellationToken);

            return XmlProcessingResult.Successful;
        }

        private async Task PfrSnilsByAdditionalDataResponseSaveAsync(int linkInResp, SnilsByAdditionalDataResponse dataResponse, CancellationToken cancellationToken)
        {
            using KsDbClientAsync client = await GetDbClientAsync(cancellationToken).ConfigureAwait(false);
            // The whole dictionary is built before any parameter is added, so an exception while
            // building leaves the procedure unrun.
            Dictionary<string, object> parameters = GetDbParameters(linkInResp, dataResponse);
            client.AddParameters(parameters);

            await client.ExecuteNonQuerySpAsync("dbo.smev_pfr_snils_ad_response_save").ConfigureAwait(false);
        }

        private static Dictionary<string, object> GetDbParameters(int linkInResp, SnilsByAdditionalDataResponse dataResponse)
        {
            // LinkInResp is always present. Other keys appear only for the item types found in the
            // response, so the procedure receives a varying set of parameters.
            var dict = new Dictionary<string, object>
            {
                { "LinkInResp", linkInResp }
            };
            // ItemsType and Items are read as parallel arrays, and ItemsType[i] decides how
            // Items[i] is cast. Dictionary.Add throws ArgumentException on a repeated key, for
            // example when two Fm items are present.
            for (var i = 0; i < dataResponse.ItemsType.Length; i++)
            {
                object item = dataResponse.Items[i];
                ResponsePDocType itemType = dataResponse.ItemsType[i];
                // The enum member name, for example "BirthDocument", becomes the DocTypeCode for
                // document items.
                var itemName = itemType.ToString();
                switch (itemType)
                {
                    case ResponsePDocType.Error:
                        var error = (SnilsByAdditionalDataResponseУВЕДОШ)item;
                        // Enum.GetName gives the member name of the error code, or null if the
                        // value has no named member.
                        dict.Add("ErrorCode", Enum.GetName(typeof(Error), error.Error));
                        dict.Add("ErrorDesc", error.Description);
                        break;

                    case ResponsePDocType.SpecialBirthDate:
                        var specialBirthDate = (SpecialBirthDateType)item;
                        dict.Add("BirthDateYear", specialBirthDate.Year);
                        dict.Add("BirthDateMonth", specialBirthDate.Month);
                        dict.Add("BirthDateDay", specialBirthDate.Day);
                        break;

                    case ResponsePDocType.Fm:
                        // Scalar items are passed through as-is, without a cast.
                        dict.Add("Fm", item);
                        break;

                    case ResponsePDocType.Im:
                        dict.Add("Im", item);
                        break;

                    case ResponsePDocType.Ot:
                        dict.Add("Ot", item);
                        break;

                    case ResponsePDocType.BirthDate:
                        dict.Add("BirthDate", item);
                        break;

                    case ResponsePDocType.Birthplace:
                        var birthplace = (BirthPlaceType)item;
                        // The Settlement field is stored under the BirthplaceCity parameter.
                        dict.Add("BirthplaceType", birthplace.PlaceType);
                        dict.Add("BirthplaceCountry", birthplace.Country);
                        dict.Add("BirthplaceRegion", birthplace.Region);
                        dict.Add("BirthplaceDistrict", birthplace.District);
                        dict.Add("BirthplaceCity", birthplace.Settlement);
                        break;

                    case ResponsePDocType.Sex:
                        dict.Add("Sex", GetSex((GenderType)item));
                        break;

                    case ResponsePDocType.Snils:
                        dict.Add("Snils", item);
                        break;

                    case ResponsePDocType.IdentificationDocument:
                        var id = (IdentificationDocumentType)item;
                        // Only identification documents supply a type string (id.Type). The other
                        // document kinds below pass null for DocTypeStr.
                        dict.AddRange(GetDocParameters(itemName, id.Type, id.Document));
                        break;

                    case ResponsePDocType.BirthDocument:
                    case ResponsePDocType.DirectoryDocument:
                    case ResponsePDocType.ArchivalDocument:
                    case ResponsePDocType.TaxpayerDocument:
                    case ResponsePDocType.MedicalInsuranceDocument:
                    case ResponsePDocType.EduDocument:
                    case ResponsePDocType.NsRDocument:
                    case ResponsePDocType.PersonnelDocument:
                    case ResponsePDocType.EmployeeCardDocument:
                    case ResponsePDocType.BirthCertificateDocument:
                    case ResponsePDocType.MilitaryOriginDocument:
                    case ResponsePDocType.MilitaryDuty:
                    case ResponsePDocType.DriverLicense:
                    case ResponsePDocType.PdSDocument:
                    case ResponsePDocType.IdDoc:
                        // All these kinds share IDocumentType, so a single cast handles them. The
                        // cast throws InvalidCastException if an item does not implement it.
                        var documentType = (IDocumentType)item;
                        dict.AddRange(GetDocParameters(itemName, null, documentType));
                        break;

                    default:
                        // Any item type not listed here aborts the whole save with
                        // NotSupportedException.
                        throw new NotSupportedException();
                }
            }
            return dict;
        }

        private static Dictionary<string, object> GetDocParameters(string docTypeCode, string docTypeStr, IDocumentType document)
        {
            // DocTypeStr can be null, and DocIssueDate becomes null when the issue date is unset.
            var dict = new Dictionary<string, object>
            {
                { "DocTypeCode", docTypeCode },
                { "DocTypeStr", docTypeStr },
                { "DocIssueDate", GetDateTime(document.IssueDate) },
                { "DocIssuer", document.Issuer }
            };
            // BaseItemsType and Items are parallel arrays. Both Num and Number map to DocNumber,
            // so a document carrying both would fail on the duplicate key.
            for (var i = 0; i < document.BaseItemsType.Length; i++)
            {
                var item = document.Items[i];
                DocumentTypeItemsType itemType = document.BaseItemsType[i];
                switch (itemType)
                {
                    case DocumentTypeItemsType.Ser:
                        dict.Add("DocSeries", item);
                        break;
                    case DocumentTypeItemsType.Num:
                    case DocumentTypeItemsType.Number:
                        dict.Add("DocNumber", item);
                        break;
                    default:
                        throw new NotSupportedException();
                }
            }
            return dict;
        }

        /// <summary>
        /// Maps 0001-01-01 00:00, which is DateTime's default for an unset date, to null so that
        /// the parameter is sent as null. Any other value, such as 2001-05-10 or even 0001-01-01
        /// 10:00, passes through unchanged.
        /// </summary>
        private static DateTime? GetDateTime(DateTime dateTime)
        {
            var emptyDateTime = new DateTime(1, 1, 1);
            if (dateTime != emptyDateTime)
            {
                return dateTime;
            }
            return null;
        }

        /// <summary>
        /// Male gives 1 and female gives 2. Any other enum value throws NotSupportedException,
        /// which aborts the save.
        /// </summary>
        private static byte GetSex(GenderType genderType)
        {
            switch (genderType)
            {
                case GenderType.Мужской:
                    return 1;

                case GenderType.Женский:
                    return 2;

                default: throw new NotSupportedException();
            }
        }
    }

    /// <summary>
    /// Associates this handler with the response element name and its namespace.
    /// </summary>
    public class KxfExtractSnilsByAdditionalData_v1_0_9 : KnownXmlFormat<ExtractSnilsByAdditionalData_v1_0_9_XmlFormat>
    {
        public KxfExtractSnilsByAdditionalData_v1_0_9()
            : base()
        {
            XmlElements.Add("SnilsByAdditionalDataResponse", "urn://ecp-nsud-ru/extractsnilsbyadditionaldata/1.0.9");
        }
    }
}
