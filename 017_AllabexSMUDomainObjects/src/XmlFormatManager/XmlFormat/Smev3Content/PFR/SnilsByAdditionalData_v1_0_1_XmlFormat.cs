/*
 * Stores a SnilsByAdditionalDataResponse through one stored-procedure call. Processing first saves
 * the info type, then deserializes the element and parses the context Link as the int key of the
 * response. It passes both to PfrSnilsByAdditionalDataResponseSave, which opens a connection,
 * builds parameters with GetDbParameters and runs dbo.PfrSnilsByAdditionalDataResponseSave once.
 * GetDbParameters collects name/value pairs in a dictionary and adds birthplace and document
 * fields according to what the response holds. Only at the end does it turn every pair into a
 * DbParameter. GetSex, GetPlaceType and GetDocParameters convert enum and string values into the
 * codes sent to the procedure.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Allabex.Core.Collections;
using Allabex.Core.Data;
using Allabex.Core.Data.Client;
using Allabex.SMU.DomainObjects.Smev3;
using Allabex.SMU.DomainObjects.XmlFormatManager.XmlFormat;
using Allabex.SMU.DomainObjects.XmlFormatManager.XmlProcessing;
using Allabex.SMU.XML.Data.XML.PFR.PfrCommonTypes_v1_0_0;
using Allabex.SMU.XML.Data.XML.PFR.SnilsByAdditionalData_v1_0_1;
using Allabex.SMU.XML.Data.XML.Smev_v3.SmevSupplementaryCommons_v1_0_1;
using Allabex.SMU.XML.Serialization;
using System.Xml;
using System.Data.Common;
using System.Linq;

namespace Allabex.SMU.DomainObjects.XmlFormatManager.XmlFormat.Smev3Content.PFR
{
    public class SnilsByAdditionalData_v1_0_1_XmlFormat : Smev3XmlFormat
    {
        public SnilsByAdditionalData_v1_0_1_XmlFormat(XmlDocumentProcessing documentProcessing, IParentXmlFormat parentFormat, XmlElement element)
            : base(documentProcessing, parentFormat, element)
        {
        }
        
        public static bool IsSnilsByAdditionalData_v1_0_1(XmlElement element)
        {
            return element.LocalName == "SnilsByAdditionalDataResponse" &&
                   element.NamespaceURI == "http://kvs.pfr.com/snils-by-additionalData/1.0.1";
        }

        public override XmlProcessingResult Processing()
        {
            // This call runs before deserialization, so it happens even when a later step throws.
            Smev3InfoTypeSave(Smev3InfoType.SnilsByAdditionalData_v1_0_1);
            var dataResponse = Serializer.DeserializeFromXmlElement<SnilsByAdditionalDataResponse>(Element);
            // int.Parse throws FormatException when Link is not a plain integer, such as "12a",
            // and OverflowException when the value lies outside the Int32 range.
            PfrSnilsByAdditionalDataResponseSave(DocumentProcessing.ProcessingContext.СonnectionSettings,
                int.Parse(DocumentProcessing.ProcessingContext.Link),
                dataResponse);
            return XmlProcessingResult.Successful;
        }

        private static void PfrSnilsByAdditionalDataResponseSave
            (ConnectionSettings connectionSettings, int linkInResp, SnilsByAdditionalDataResponse dataResponse)
        {
            var arguments = new CommandArguments(connectionSettings);

            // The connection is disposed as soon as the single ExecuteNonQuery returns or throws.
            using (var connection = DataProvider.GetOpenConnection(arguments))
            {
                var parameters = GetDbParameters(arguments, linkInResp, dataResponse);
                DataProvider.ExecuteNonQuery(arguments, connection, CommandType.StoredProcedure, "dbo.PfrSnilsByAdditionalDataResponseSave", parameters);
            }
        }

        private static DbParameter[] GetDbParameters
            (CommandArguments arguments, int linkInResp, SnilsByAdditionalDataResponse dataResponse)
        {
            // Each key is passed as the parameter name to CreateParameter, so renaming a key
            // changes which procedure argument receives the value.
            var parameters = new Dictionary<string, object>
            {
                { "LinkInResp",           linkInResp                    },
                { "Fm",                   dataResponse.FamilyName       },
                { "Im",                   dataResponse.FirstName        },
                { "Ot",                   dataResponse.Patronymic       },
                { "Snils",                dataResponse.Snils            },
                { "BirthDate",            dataResponse.BirthDate        },
                { "Sex",                  GetSex(dataResponse.Gender)   }
            };

            // Birthplace parameters are added only when BirthPlace is present. Otherwise they are
            // left out of the call entirely rather than sent as nulls.
            if (dataResponse.BirthPlace != null)
            {
                parameters.Add("BirthplaceType",     GetPlaceType(dataResponse.BirthPlace.PlaceType));
                parameters.Add("BirthplaceCountry",  dataResponse.BirthPlace.Country);
                parameters.Add("BirthplaceRegion",   dataResponse.BirthPlace.Region);
                parameters.Add("BirthplaceDistrict", dataResponse.BirthPlace.District);
                parameters.Add("BirthplaceCity",     dataResponse.BirthPlace.Settlement);
            }

            // The document type code is the enum member's name as text. For example,
            // ResponsePDocType.MilitaryCard gives "MilitaryCard", so renaming a member changes the
            // stored value.
            var docTypeCode = dataResponse.ItemElementName.ToString();
            switch (dataResponse.ItemElementName)
            {
                // Only CitizenIdDoc wraps the document together with a separate Type string, which
                // becomes DocTypeStr. The other listed types cast Item directly to
                // IIdentityDocumentType and send DocTypeStr as null.
                case ResponsePDocType.CitizenIdDoc:
                    var identificationDocument = (IdentificationDocumentType) dataResponse.Item;
                    parameters.AddRange(GetDocParameters(docTypeCode, identificationDocument.Type, identificationDocument.Document));
                    break;
                case ResponsePDocType.ActGr:
                case ResponsePDocType.BirthCertificate:
                case ResponsePDocType.DipForeignPassport:
                case ResponsePDocType.ForeignCitizenPassport:
                case ResponsePDocType.InternationalPassport:
                case ResponsePDocType.MilitaryCard:
                case ResponsePDocType.MvdNotificationOfDestruction:
                case ResponsePDocType.NaturalizationAlongWithTheFamily:
                case ResponsePDocType.NaturalizationInTheOrder:
                case ResponsePDocType.NaturalizationInTheOrderOfTheFather:
                case ResponsePDocType.PermanentResidencePermit:
                case ResponsePDocType.TemporalResidencePermit:
                case ResponsePDocType.ZagslictHristo:
                    var document = (IIdentityDocumentType) dataResponse.Item;
                    parameters.AddRange(GetDocParameters(docTypeCode, null, document));
                    break;
                // Any unlisted ItemElementName throws NotSupportedException before the procedure
                // runs, so nothing is saved for that response.
                default:
                    throw new NotSupportedException();
            }

            // Values reach CreateParameter unchanged, including nulls such as DocTypeStr outside
            // CitizenIdDoc or an empty place type.
            return parameters.Select(pair => DataProvider.CreateParameter(arguments, pair.Key, pair.Value)).ToArray();
        }

        /// <summary>
        /// The return type is object so the method can give either null, for a null or empty place
        /// type, or a boxed byte code.
        /// </summary>
        private static object GetPlaceType(string placeType)
        {
            if (string.IsNullOrEmpty(placeType))
            {
                return null;
            }
            // ToUpper uses the current culture, so any casing of the first word gives 1 and any
            // casing of the second gives 2. Every other non-empty string throws
            // NotSupportedException.
            switch (placeType.ToUpper())
            {
                case "СТАНДАРТНОЕ":
                    return (byte)1;
                case "ОСОБОЕ":
                    return (byte)2;
                default:
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// All six keys are always present, so every document branch sends the same set of
        /// parameter names.
        /// </summary>
        private static Dictionary<string, object> GetDocParameters(string docTypeCode, string docTypeStr, IIdentityDocumentType document)
        {
            var parameters = new Dictionary<string, object>
            {
                { "DocTypeCode",     docTypeCode          },
                { "DocTypeStr",      docTypeStr           },
                { "DocSeries",       document.Series      },
                { "DocNumber",       document.Number      },
                { "DocIssueDate",    document.IssueDate   },
                { "DocIssuer",       document.Issuer      }
            };
            return parameters;
        }

        /// <summary>
        /// FEMALE maps to 1 and MALE to 2. Any other GenderType value throws NotSupportedException
        /// before the procedure is called.
        /// </summary>
        private static byte GetSex(GenderType genderType)
        {
            switch (genderType)
            {
                case GenderType.FEMALE:
                    return (byte)1;
                case GenderType.MALE:
                    return (byte)2;
                default:
                    throw new NotSupportedException();
            }
        }
    }
}
