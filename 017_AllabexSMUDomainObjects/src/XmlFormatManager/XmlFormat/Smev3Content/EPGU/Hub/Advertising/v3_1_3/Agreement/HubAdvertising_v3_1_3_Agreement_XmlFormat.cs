/*
 * Turns an agreement-form element into new rows of the DataSet held in the processing context's
 * Tag. Processing deserializes the element and passes it to FillDataSet, which adds one row to
 * pgu_order_adv_agreement. Before that, it adds the owner's row to pgu_individual or pgu_legal,
 * and one or two rows to pgu_address. Each helper returns the LINK key it assigned, and the caller
 * stores that key in its own row as a link. Address rows are therefore written before the owner
 * row, and the owner row before the agreement row. Nothing in this class writes to a database.
 */
using System.Data;
using System.Linq;
using System.Xml;
using Allabex.SMU.DomainObjects.XmlFormatManager.XmlFormat;
using Allabex.SMU.DomainObjects.XmlFormatManager.XmlProcessing;
using Allabex.SMU.XML.Data.XML.Smev_v3.EPGU.Hub.Advertising.v3_1_3.Agreement.HubAdvertising_v3_1_3_Agreement;
using Allabex.SMU.XML.Serialization;

namespace Allabex.SMU.DomainObjects.XmlFormatManager.XmlFormat.Smev3Content.EPGU.Hub.Advertising.v3_1_3.Agreement
{
    public class HubAdvertising_v3_1_3_Agreement_XmlFormat : XmlFormat
    {
        public HubAdvertising_v3_1_3_Agreement_XmlFormat(XmlDocumentProcessing documentProcessing, IParentXmlFormat parentFormat, XmlElement element)
            : base(documentProcessing, parentFormat, element)
        {
        }

        public override XmlProcessingResult Processing()
        {
            var agreementData = Serializer.DeserializeFromXmlElement<AgreementFormDataType>(Element);
            // The context Tag must already hold a DataSet with the pgu_* tables and the columns
            // used below. Any other object makes this cast throw InvalidCastException. A missing
            // table makes the Tables indexer return null, so the later NewRow call fails.
            var ds = (DataSet) DocumentProcessing.ProcessingContext.Tag;
            FillDataSet(agreementData, ds);
              
            return XmlProcessingResult.Successful;
        }
        private static void FillDataSet(AgreementFormDataType agreementData, DataSet ds)
        {
            var agreementTable = ds.Tables["pgu_order_adv_agreement"];

            var agreementRow = agreementTable.NewRow();

            // LINK_ORDER is always 1, whatever the element contains.
            agreementRow["LINK_ORDER"] = 1;

            // Owner.Item is tested against both types. If it is neither, the agreement row is
            // still added, with neither LINK_INDIVIDUAL nor LINK_LEGAL set.
            if (agreementData.Owner.Item is IndividualType)
            {
                agreementRow["LINK_INDIVIDUAL"] = FillIndividualData(ds, (IndividualType) agreementData.Owner.Item);
            }

            if (agreementData.Owner.Item is LegalType)
            {
                agreementRow["LINK_LEGAL"] = FillLegalData(ds, (LegalType) agreementData.Owner.Item);
            }

            // Agreed maps to 1, and every other AgreementResultType value maps to 2.
            agreementRow["RESULT"] = (agreementData.AgreementResult == AgreementResultType.Agreed) ? 1 :2;

            // The row is added last, after the owner helpers have run, so it already carries the
            // owner key.
            agreementTable.Rows.Add(agreementRow);
        }

        private static int FillIndividualData(DataSet ds, IndividualType data)
        {
            var individualTable = ds.Tables["pgu_individual"];
            // The new key is the largest existing LINK plus one, or 1 for an empty table. For
            // example, with LINK values 1 and 3 present the new key is 4. Every existing LINK must
            // hold an int, because the cast throws on DBNull or any other type. Gaps below the
            // maximum are never reused.
            var keyValue = individualTable.Rows.Count > 0 ?
                individualTable.Rows.Cast<DataRow>().Max(dr => (int) dr["LINK"]) + 1 : 1;
            var individualRow = individualTable.NewRow();
            // data.Item is expected to be PersonType or BusinessmanType. If it is neither, TYPE,
            // the names and the other personal columns keep their defaults. The contact, document
            // and address columns are still filled.
            var person = data.Item as PersonType;
            if (person != null)
            {
                // TYPE 1 marks a person and 2 a businessman; only the businessman branch also
                // fills OGRNIP.
                individualRow["TYPE"] = 1;
                individualRow["LAST_NAME"] = person.LastName;
                individualRow["FIRST_NAME"] = person.FirstName;
                individualRow["MIDDLE_NAME"] = person.MiddleName;
                individualRow["BIRTH_DATE"] = person.BirthDate;
                // Male gives 1, and any other GenderType value gives 2.
                individualRow["SEX"] = (person.Sex == GenderType.Male) ? 1 : 2;
                individualRow["SNILS"] = person.SNILS;
                individualRow["INN"] = person.INN;
            }
            var businessman = data.Item as BusinessmanType;
            if (businessman != null)
            {
                individualRow["TYPE"] = 2;
                individualRow["LAST_NAME"] = businessman.LastName;
                individualRow["FIRST_NAME"] = businessman.FirstName;
                individualRow["MIDDLE_NAME"] = businessman.MiddleName;
                individualRow["BIRTH_DATE"] = businessman.BirthDate;
                individualRow["SEX"] = (businessman.Sex == GenderType.Male) ? 1 : 2;
                individualRow["SNILS"] = businessman.SNILS;
                individualRow["INN"] = businessman.INN;
                individualRow["OGRNIP"] = businessman.OGRNIP;
            }

            individualRow["LINK"] = keyValue;

            // ContactInformation, IdentityDocInfo and AddressInfo are dereferenced without null
            // checks. If one is missing, a NullReferenceException is thrown before this method
            // adds any row.
            individualRow["PHONE"] = data.ContactInformation.Phone;
            individualRow["MAIL"] = data.ContactInformation.Mail;

            individualRow["IDENTITY_DOC_SERIES"] = data.IdentityDocInfo.IdentityDocSeries;
            individualRow["IDENTITY_DOC_NUMBER"] = data.IdentityDocInfo.IdentityDocNumber;
            individualRow["IDENTITY_DOC_ISSUE_DATE"] = data.IdentityDocInfo.IdentityDocIssueDate;
            individualRow["IDENTITY_DOC_ISSUE_CODE"] = data.IdentityDocInfo.IdentityDocIssueCode;
            individualRow["IDENTITY_DOC_ISSUED"] = data.IdentityDocInfo.IdentityDocIssued;
            individualRow["CITIZENSHIP"] = data.IdentityDocInfo.Citizenship;
            individualRow["BIRTH_COUNTRY"] = data.IdentityDocInfo.BirthCountry;
            individualRow["BIRTH_PLACE"] = data.IdentityDocInfo.BirthPlace;

            // The address row is added here, before the individual row, and its returned key is
            // what links the individual to its registration address.
            individualRow["LINK_ADDRESS"] = FillAddressData(ds, data.AddressInfo.RegistrationAddress);

            individualTable.Rows.Add(individualRow);
            return keyValue;
        }

        private static int FillLegalData(DataSet ds, LegalType data)
        {
            var legalTable = ds.Tables["pgu_legal"];
            // Uses the same max-plus-one key rule as FillIndividualData, applied to pgu_legal.
            var keyValue = legalTable.Rows.Count > 0 ? 
                legalTable.AsEnumerable().Max(dr => (int) dr["LINK"]) + 1 : 1;
            var legalRow = legalTable.NewRow();

            legalRow["LINK"] = keyValue;

            legalRow["OPF"] = data.OPF;
            legalRow["FULL_NAME"] = data.FullName;
            legalRow["SHORT_NAME"] = data.ShortName;
            legalRow["INN"] = data.INN;
            legalRow["OGRN"] = data.OGRN;
            legalRow["KPP"] = data.KPP;
            legalRow["CHIEF_POST"] = data.ChiefInfo.Post;
            legalRow["CHIEF_LAST_NAME"] = data.ChiefInfo.ChiefLastName;
            legalRow["CHIEF_FIRST_NAME"] = data.ChiefInfo.ChiefFirstName;
            legalRow["CHIEF_MIDDLE_NAME"] = data.ChiefInfo.ChiefMiddleName;
            legalRow["PHONE"] = data.ContactInformation.Phone;
            legalRow["FAX"] = data.ContactInformation.Fax;
            legalRow["MAIL"] = data.ContactInformation.Mail;

            // The legal address always gets an address row, even when its string is null or empty.
            legalRow["LINK_ADDRESS_L"] = FillAddressData(ds, data.AddressInfo.LegalAddress);

            // A postal address row is written only when the string is non-empty; otherwise
            // LINK_ADDRESS_P is left unset. A legal owner therefore yields one or two address
            // rows.
            if (!string.IsNullOrEmpty(data.AddressInfo.PostalAddress))
            {
                legalRow["LINK_ADDRESS_P"] = FillAddressData(ds, data.AddressInfo.PostalAddress);
            }
            
            legalTable.Rows.Add(legalRow);

            return keyValue;
        }

        private static int FillAddressData(DataSet ds, string address)
        {
            var addressTable = ds.Tables["pgu_address"];
            // Every call sees the rows added by earlier calls, so keys keep rising. For example, a
            // legal and a postal address added to an empty table get keys 1 and then 2.
            var keyValue = addressTable.Rows.Count > 0 ?
                addressTable.AsEnumerable().Max(dr => (int) dr["LINK"]) + 1 : 1;
            var addressRow = addressTable.NewRow();

            addressRow["LINK"] = keyValue;
            addressRow["FULL_ADDRESS"] = address;

            addressTable.Rows.Add(addressRow);
            return keyValue;
        }

        public static bool IsHubAdvertising_v3_1_3_Agreement(XmlElement element)
        {
            // Both the local name and the namespace must match, while any prefix is ignored.
            // XmlFormatManager registers this method as the predicate for this class.
            return element.LocalName == "AgreementFormData" &&
                   element.NamespaceURI == "http://epgu.gosuslugi.ru/hub/advertising/3.1.3/agreement";
        }
    }
}
