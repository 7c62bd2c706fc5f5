/*
 * Reads an advertising-permit statement from an XML element and writes it into a DataSet held by
 * the processing context. Processing deserializes the element, takes the DataSet from
 * ProcessingContext.Tag and passes both to FillDataSet. FillDataSet fills the first, already
 * existing row of pgu_order_advertising. For the applicant and addresses it adds new rows to
 * pgu_individual, pgu_legal and pgu_address, and stores their LINK keys in the order row.
 * IsHubAdvertising_v3_1_3_Statement lets callers pick this format by the element's local name and
 * namespace.
 */
using System;
using System.Xml;
using System.Data;
using System.Linq;
using Allabex.SMU.DomainObjects.XmlFormatManager.XmlProcessing;
using Allabex.SMU.XML.Serialization;
using DataSmev_v3 = Allabex.SMU.XML.Data.XML.Smev_v3.EPGU.Hub.Advertising.v3_1_3.Statement.HubAdvertising_v3_1_3_Statement;

namespace Allabex.SMU.DomainObjects.XmlFormatManager.XmlFormat.Smev3Content.EPGU.Hub.Advertising.v3_1_3.Statement
{
    /// <summary>
    /// Maps one StatementFormData element onto the order, applicant and address tables of a shared
    /// DataSet; all mapping helpers are static and keep no state between calls.
    /// </summary>
    public class HubAdvertising_v3_1_3_Statement_XmlFormat : XmlFormat
    {
        public HubAdvertising_v3_1_3_Statement_XmlFormat(XmlDocumentProcessing documentProcessing,
            IParentXmlFormat parentFormat, XmlElement element) : base(documentProcessing, parentFormat, element)
        { }

        /// <summary>
        /// Returns Successful whenever no exception is thrown; failures in deserialization, the
        /// cast or the table writes propagate to the caller instead of producing a failed result.
        /// </summary>
        public override XmlProcessingResult Processing()
        {
            Logger.InfoFormat("Обработка заявления \"Выдача разрешений на установку рекламных конструкций на соответствующей территории\".");

            var statementData = Serializer.DeserializeFromXmlElement<DataSmev_v3.StatementFormDataType>(Element);
            // The context's Tag must already hold a DataSet with the pgu_* tables; any other
            // object makes this cast throw InvalidCastException.
            var ds = (DataSet)DocumentProcessing.ProcessingContext.Tag;

            FillDataSet(statementData, ds);

            return XmlProcessingResult.Successful;
        }

        private static void FillDataSet(DataSmev_v3.StatementFormDataType statementData, DataSet ds)
        {
            var ordersTable = ds.Tables["pgu_order_advertising"];
            // Only the first order row is written, so the table must already contain a row; on an
            // empty table the indexer throws.
            var orderRow = ordersTable.Rows[0];

            orderRow["SERVICE_TYPE"] = statementData.ServicesType;
            orderRow["CODE_OFFICE"] = statementData.Organization.Code;
            orderRow["BOOK_ID"] = statementData.BookId;
            orderRow["UIN"] = statementData.UIN;

            // The applicant is either an individual or a legal entity; for any other runtime type,
            // or null, neither LINK_INDIVIDUAL nor LINK_LEGAL is set.
            switch (statementData.Item)
            {
                case DataSmev_v3.IndividualType individual:
                    orderRow["LINK_INDIVIDUAL"] = FillIndividualData(ds, individual);
                    break;
                case DataSmev_v3.LegalType legal:
                    orderRow["LINK_LEGAL"] = FillLegalData(ds, legal);
                    break;
            }

            // PLACING_ADVERTISING encodes the placement kind as 1 territory, 2 realty, 3 apartment
            // building; PLACING_TYPE is written only for territory and realty, from the
            // owned-object code via Convert.ToInt32.
            switch (statementData.ApplicationInfo.PlacingAdvertising.Item)
            {
                case DataSmev_v3.ApartmentBuildingType _:
                    orderRow["PLACING_ADVERTISING"] = 3;
                    break;
                case DataSmev_v3.TerritoryType territoryType:
                    orderRow["PLACING_ADVERTISING"] = 1;
                    orderRow["PLACING_TYPE"] = Convert.ToInt32(territoryType.TerritoryOwned.Code);
                    break;
                case DataSmev_v3.RealtyType realtyType:
                    orderRow["PLACING_ADVERTISING"] = 2;
                    orderRow["PLACING_TYPE"] = Convert.ToInt32(realtyType.RealtyOwned.Code);
                    break;
            }

            // IS_OWNER is 1 for an owner and 0 otherwise; both branches read VALIDITY_PERIOD from
            // their own element, and other types leave both columns untouched.
            switch (statementData.ApplicationInfo.Item)
            {
                case DataSmev_v3.IsOwnerType isOvner:
                    orderRow["IS_OWNER"] = 1;
                    orderRow["VALIDITY_PERIOD"] = Convert.ToInt32(isOvner.ValidityPeriod);
                    break;

                case DataSmev_v3.IsNotOwnerType isNotOvner:
                    orderRow["IS_OWNER"] = 0;
                    orderRow["VALIDITY_PERIOD"] = Convert.ToInt32(isNotOvner.ValidityPeriod);
                    break;
            }

            // Items is a mixed list dispatched by runtime type; if the same type appears twice,
            // the later item overwrites the earlier columns, and a null list makes the foreach
            // throw.
            foreach (var app in statementData.ApplicationInfo.Items)
            {
                switch (app)
                {
                    case string code:
                        orderRow["OBJECT_CODE"] = code;
                        break;
                    case DataSmev_v3.DataElementType codeType:
                        orderRow["APP_CODE"] = codeType.Code;
                        break;
                    // All four numeric parameters are stored as integers through Convert.ToInt32,
                    // and Backlight must be present because its Code is read directly.
                    case DataSmev_v3.NewApplicationParametersType newApplication:
                        orderRow["APP_DESC"] = newApplication.Characteristics;
                        orderRow["APP_HEIGHT"] = Convert.ToInt32(newApplication.Height);
                        orderRow["APP_WIDTH"] = Convert.ToInt32(newApplication.Width);
                        orderRow["APP_AREA"] = Convert.ToInt32(newApplication.Area);
                        orderRow["APP_BACKLIGHT"] = Convert.ToInt32(newApplication.Backlight.Code);
                        break;
                    // Each address item adds a new pgu_address row; with several address items,
                    // the order keeps only the last one's LINK.
                    case DataSmev_v3.AddressType addressType:
                        orderRow["LINK_ADDRESS"] = FillAddressData(ds, addressType);
                        break;
                }
            }
        }

        /// <summary>
        /// Adds one pgu_individual row and returns its LINK. The registration address is added to
        /// pgu_address first, so the individual row points at it through LINK_ADDRESS.
        /// </summary>
        private static int FillIndividualData(DataSet ds, DataSmev_v3.IndividualType data)
        {
            var individualTable = ds.Tables["pgu_individual"];

            // The new key is one past the current maximum, not the row count: existing LINKs 1, 2
            // and 5 give 6, and an empty table gives 1. The cast to int requires LINK to hold int
            // values.
            var link = individualTable.Rows.Count > 0 ? individualTable.Rows.Cast<DataRow>().Max(dr => (int)dr["LINK"]) + 1 : 1;

            var individualRow = individualTable.NewRow();

            // TYPE is 1 for a private person and 2 for an entrepreneur, and only the entrepreneur
            // has OGRNIP. For any other item type the name fields stay unset, but the common
            // fields below are still filled.
            switch (data.Item)
            {
                case DataSmev_v3.PersonType personData:
                    individualRow["TYPE"] = 1;
                    individualRow["LAST_NAME"] = personData.LastName;
                    individualRow["FIRST_NAME"] = personData.FirstName;
                    individualRow["MIDDLE_NAME"] = personData.MiddleName;
                    individualRow["BIRTH_DATE"] = personData.BirthDate;
                    // Only GenderType.Item1 maps to 1; every other value, including any future
                    // enum member, maps to 2.
                    individualRow["SEX"] = personData.Sex == DataSmev_v3.GenderType.Item1 ? 1 : 2;
                    individualRow["SNILS"] = personData.SNILS;
                    individualRow["INN"] = personData.INN;
                    break;

                case DataSmev_v3.BusinessmanType entrepreneurData:
                    individualRow["TYPE"] = 2;
                    individualRow["LAST_NAME"] = entrepreneurData.LastName;
                    individualRow["FIRST_NAME"] = entrepreneurData.FirstName;
                    individualRow["MIDDLE_NAME"] = entrepreneurData.MiddleName;
                    individualRow["BIRTH_DATE"] = entrepreneurData.BirthDate;
                    individualRow["SEX"] = entrepreneurData.Sex == DataSmev_v3.GenderType.Item1 ? 1 : 2;
                    individualRow["SNILS"] = entrepreneurData.SNILS;
                    individualRow["INN"] = entrepreneurData.INN;
                    individualRow["OGRNIP"] = entrepreneurData.OGRNIP;
                    break;
            }

            individualRow["LINK"] = link;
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
            // ContactInformation, IdentityDocInfo and AddressInfo are dereferenced without checks,
            // so each must be present in the statement.
            individualRow["LINK_ADDRESS"] = FillAddressData(ds, data.AddressInfo.RegistrationAddress);

            // The row is added only after all fields are set. The key computed at the start stays
            // unused by other rows because the address helper writes only to pgu_address.
            individualTable.Rows.Add(individualRow);
            return link;
        }

        /// <summary>
        /// Adds one pgu_legal row with the same max-plus-one LINK scheme as individuals and returns
        /// that key for the order row's LINK_LEGAL.
        /// </summary>
        private static int FillLegalData(DataSet ds, DataSmev_v3.LegalType data)
        {
            var legalTable = ds.Tables["pgu_legal"];

            var link = legalTable.Rows.Count > 0 ? legalTable.AsEnumerable().Max(dr => (int)dr["LINK"]) + 1 : 1;

            var legalRow = legalTable.NewRow();

            legalRow["LINK"] = link;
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
            // The legal address is required and always gets its own address row. The postal
            // address is optional; when it is absent, LINK_ADDRESS_P stays unset. When both exist,
            // they get consecutive address keys, such as 4 and 5.
            legalRow["LINK_ADDRESS_L"] = FillAddressData(ds, data.AddressInfo.LegalAddress);
            if (data.AddressInfo.PostalAddress != null)
                legalRow["LINK_ADDRESS_P"] = FillAddressData(ds, data.AddressInfo.PostalAddress);

            legalTable.Rows.Add(legalRow);
            return link;
        }

        /// <summary>
        /// Adds one pgu_address row and returns its LINK, one past the table's highest key or 1
        /// when the table is empty. Every classifier part, from Region through House, is read
        /// through Value and Code, so each must be non-null. Building1, Building2 and Apartment are
        /// copied as plain values.
        /// </summary>
        private static int FillAddressData(DataSet ds, DataSmev_v3.AddressType data)
        {
            var addressTable = ds.Tables["pgu_address"];

            var link = addressTable.Rows.Count > 0 ? addressTable.AsEnumerable().Max(dr => (int)dr["LINK"]) + 1 : 1;

            var addressRow = addressTable.NewRow();

            addressRow["LINK"] = link;
            addressRow["FULL_ADDRESS"] = data.FullAddress;
            addressRow["INDEX"] = data.Index;
            addressRow["REGION"] = data.Region.Value;
            addressRow["REGION_CODE"] = data.Region.Code;
            addressRow["AREA"] = data.Area.Value;
            addressRow["AREA_CODE"] = data.Area.Code;
            addressRow["CITY"] = data.City.Value;
            addressRow["CITY_CODE"] = data.City.Code;
            addressRow["CITY_AREA"] = data.CityArea.Value;
            addressRow["CITY_AREA_CODE"] = data.CityArea.Code;
            addressRow["PLACE"] = data.Place.Value;
            addressRow["PLACE_CODE"] = data.Place.Code;
            addressRow["STREET"] = data.Street.Value;
            addressRow["STREET_CODE"] = data.Street.Code;
            addressRow["ADDITIONAL_AREA"] = data.AdditionalArea.Value;
            addressRow["ADDITIONAL_AREA_CODE"] = data.AdditionalArea.Code;
            addressRow["ADDITIONAL_STREET"] = data.AdditionalStreet.Value;
            addressRow["ADDITIONAL_STREET_CODE"] = data.AdditionalStreet.Code;
            addressRow["HOUSE"] = data.House.Value;
            addressRow["HOUSE_CODE"] = data.House.Code;
            addressRow["BUILDING1"] = data.Building1;
            addressRow["BUILDING2"] = data.Building2;
            addressRow["APARTMENT"] = data.Apartment;

            addressTable.Rows.Add(addressRow);
            return link;
        }

        /// <summary>
        /// Both the local name and the namespace URI must match exactly; the prefix is ignored, so
        /// any prefix bound to this namespace is accepted.
        /// </summary>
        public static bool IsHubAdvertising_v3_1_3_Statement(XmlElement element)
        {
            return element.LocalName == "StatementFormData" &&
                element.NamespaceURI == "http://epgu.gosuslugi.ru/hub/advertising/3.1.3/statement";
        }
    }
}
