/*
 * Fills parts of EGRN document XML objects from a DataSet, one requested DocComponent at a time,
 * reading single cells by column name with indexes 0, 0. Each Fill method checks the component and
 * sets only the matching property, so a caller sets several properties by calling it once per
 * component. Issuer and notary sub-objects are built by helpers that return null when all their
 * source columns are blank. SetDocumentType appends a code entry to a document's type list and
 * creates the list on first use.
 */
using System.Collections.Generic;
using System.Data;
using Allabex.SMEV.Utils.Extensions;
using Allabex.SMEV.Utils.Extensions.Data;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.Dictionary.DDocument_v0_1;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.Dictionary.DRequestDocument_v0_1;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.TDocument_v0_1;
using Allabex.SMEV.XML.Extensions;

namespace Allabex.SMEV.DomainModels.Smev3.Adapter.Rosreestr.Egrn {
    public abstract partial class EgrnAdapter<TEgrnStatementXml, TEgrnRequestXml> : EgrnAdapter
        where TEgrnStatementXml : IEgrnStatementXml, new()
        where TEgrnRequestXml : IEgrnRequestXml, new() {
        /// <summary>
        /// Only OfficialPublicationSource is handled; any other component leaves the document
        /// unchanged.
        /// </summary>
        private static void FillTLegalAct(DataSet data, TLegalAct document, DocComponent component) {
            if (component == DocComponent.OfficialPublicationSource) {
                document.OfficialPublicationSource =
                    data.GetCellValue(0, 0, "official_publication_source")
                        .To<string>();
            }
        }

        private static void FillTRequestDocument(DataSet data, TRequestDocument document, DocComponent component) {
            if (component == DocComponent.RequestDocumentType) {
                var requestDocTypeCode =
                    data.GetCellValue(0, 0, "request_doc_type_code")
                        .To<string>();
                // The string code is turned into a DRequestDocument by matching it against the
                // enum's XML value.
                document.RequestDocumentType = requestDocTypeCode.GetEnumValueByXmlEnumValue<DRequestDocument>();
            }
        }

        /// <summary>
        /// Handles only Series and Issuer; every other component falls to the empty default and
        /// changes nothing.
        /// </summary>
        private static void FillDecisionAuthorityDocument(DataSet data, TDecisionAuthority document,
            DocComponent component) {
            switch (component) {
                case DocComponent.Series:
                    document.Series = data.GetCellValue(0, 0, "series").To<string>();
                    break;
                case DocComponent.Issuer:
                    document.Issuer = GetIssuerInfo(data);
                    break;
                default:
                    break;
            }
        }

        private static void FillTBasicStrictDocument(DataSet data, TBasicStrictDocument document,
            DocComponent component) {
            // There is no default case, so components other than these five leave the document as
            // it was.
            switch (component) {
                case DocComponent.Series:
                    document.Series = data.GetCellValue(0, 0, "series").To<string>();
                    break;
                case DocComponent.Issuer:
                    // This can overwrite an existing Issuer with null when both issuer columns are
                    // blank.
                    document.Issuer = GetIssuerInfo(data);
                    break;
                case DocComponent.DurationStart:
                    document.DurationStart = data.GetCellValue(0, 0, "duration_start").To<System.DateTime?>();
                    break;
                case DocComponent.DurationStop:
                    document.DurationStop = data.GetCellValue(0, 0, "duration_stop").To<System.DateTime?>();
                    break;
                case DocComponent.NotaryInfo:
                    document.NotaryInfo = GetNotaryInfo(data);
                    break;
            }
        }

        /// <summary>
        /// The result is null only when both code and name are null, empty or whitespace. For
        /// example, code "  " with name "X" still yields an object whose Code is "  ".
        /// </summary>
        private static TIssuerInfo GetIssuerInfo(DataSet data) {
            var issuerCode =
                data.GetCellValue(0, 0, "issuer_code").To<string>();
            var issuerName =
                data.GetCellValue(0, 0, "issuer_name").To<string>();
            return string.IsNullOrWhiteSpace(issuerCode) && string.IsNullOrWhiteSpace(issuerName)
                ? null
                : new TIssuerInfo {
                    Code = issuerCode,
                    Name = issuerName
                };
        }

        /// <summary>
        /// Null is returned only when both strings are blank and the date is null. A date on its
        /// own still produces an object with null Register and RegistryNumber.
        /// </summary>
        private static TNotaryInfo GetNotaryInfo(DataSet data) {
            var notaryRegister = data.GetCellValue(0, 0, "notary_register").To<string>();
            var notaryRegistryNumber = data.GetCellValue(0, 0, "notary_registry_number").To<string>();
            var notaryDateOfCertification = data.GetCellValue(0, 0, "notary_date_of_certification").To<System.DateTime?>();
            return string.IsNullOrWhiteSpace(notaryRegister) && string.IsNullOrWhiteSpace(notaryRegistryNumber) &&
                   notaryDateOfCertification == null
                ? null
                : new TNotaryInfo {
                    Register = notaryRegister,
                    RegistryNumber = notaryRegistryNumber,
                    DateOfCertification = notaryDateOfCertification
                };
        }

        private static void SetDocumentType(TDocument document, DocumentCodeType documentCodeType,
            string documentCodeValue) {
            // A blank code adds no entry, so a list that was null stays null.
            if (string.IsNullOrWhiteSpace(documentCodeValue)) {
                return;
            }

            // The code is mapped to a nullable DDocument rather than a plain enum value.
            var documentCode = documentCodeValue.GetEnumValueByXmlEnumValue<DDocument?>();
            var documentCodeTypes = new DocumentTypes {
                DocumentCodeType = documentCodeType,
                DocumentCode = documentCode
            };
            // The list is created lazily. Calling this again with the same code appends a second
            // identical entry, because duplicates are not checked.
            if (document.DocumentTypes == null) {
                document.DocumentTypes = new List<DocumentTypes>();
            }

            document.DocumentTypes.Add(documentCodeTypes);
        }
    }
}
