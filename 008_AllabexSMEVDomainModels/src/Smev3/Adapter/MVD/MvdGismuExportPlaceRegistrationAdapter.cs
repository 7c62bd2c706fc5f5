/*
 * Shared base for MVD GISMU place-registration export requests. It fills any RegistrationRequest
 * subclass from the first row of the first data table. That row supplies the registration address
 * type, the person's name and birth date, and an identity document. The document's class is picked
 * by a numeric doc_type. Unknown address or document type codes throw UnexpectedValueException.
 */
using System;
using System.Data;
using Allabex.SMEV.Utils.Exceptions;
using Allabex.SMEV.Utils.Extensions;
using static Allabex.SMEV.XML.Data.XML.Smev3.MVD.GISMU.commons.MvdGismuBasicTypes_v1_2_0;
using static Allabex.SMEV.XML.Data.XML.Smev3.MVD.GISMU.commons.MvdGismuRegistrationCommons_v1_2_0;
using DocumentInfo = Allabex.SMEV.XML.Data.XML.Smev3.MVD.GISMU.commons.MvdGismuRegistrationCommons_v1_2_0.DocumentInfo;

namespace Allabex.SMEV.DomainModels.Smev3.Adapter.MVD
{
    public abstract class MvdGismuExportPlaceRegistrationAdapter : Smev3Adapter
    {
        protected MvdGismuExportPlaceRegistrationAdapter(Smev3AdapterDeps deps) :
            base(deps)
        {
        }

        /// <summary>
        /// Subclasses pick the concrete request type. All of them share this mapping of the first
        /// row.
        /// </summary>
        protected static T GetRegistrationRequest<T>(Smev3OutData outData)
            where T : RegistrationRequest, new()
        {
            DataTable table = outData.Data.Tables[0];
            DataRow row = table.Rows[0];
            string regAddressType = GetRegAddressType(row);
            PersonInfo personInfo = GetPersonInfo<PersonInfo>(row);
            DocumentInfo document = GetDocumentInfo<DocumentInfo>(row);

            T result = new T
            {
                RegAddressType = regAddressType,
                PersonInfo = personInfo,
                Document = document,
            };
            return result;
        }

        /// <summary>
        /// Codes 1 and 2 map to fixed identifier strings; any other value throws, so the column
        /// must hold exactly 1 or 2.
        /// </summary>
        private static string GetRegAddressType(DataRow row)
        {
            int value = row["reg_adr_type"].To<int>();
            switch (value)
            {
                case 1: return "2417603178217346987"; // По месту жительства
                case 2: return "2417602575411976106"; // По месту пребывания
                default: throw new UnexpectedValueException(value);
            }
        }

        private static T GetDocumentInfo<T>(DataRow row)
            where T : DocumentInfo, new()
        {
            IDocumentInfo document = GetDocument(row);
            T result = new T
            {
                Item = document,
            };
            return result;
        }

        /// <summary>
        /// Picks the document class from doc_type: 1 gives RussianPassport, 2 gives ForeignPassport
        /// and 3 gives BirthCertificate. Any other code throws.
        /// </summary>
        private static IDocumentInfo GetDocument(DataRow row)
        {
            int value = row["doc_type"].To<int>();
            switch (value)
            {
                case 1: return GetDocument<RussianPassport>(row);
                case 2: return GetDocument<ForeignPassport>(row);
                case 3: return GetDocument<BirthCertificate>(row);
                default: throw new UnexpectedValueException(value);
            }
        }

        /// <summary>
        /// All three document kinds read the same series, number and issue-date columns. The issue
        /// date is read as nullable.
        /// </summary>
        private static T GetDocument<T>(DataRow row)
            where T : IDocumentInfo, new()
        {
            T result = new T();
            result.Series = row["doc_ser"].To<string>();
            result.Number = row["doc_num"].To<string>();
            result.IssueDate = row["doc_issue_date"].To<DateTime?>();
            return result;
        }

        private static T GetPersonInfo<T>(DataRow row)
            where T : PersonInfo, new()
        {
            T result = new T();
            result.LastName = row["fm"].To<string>();
            result.FirstName = row["im"].To<string>();
            result.MiddleName = row["ot"].To<string>();
            result.BirthDate = row["birth_date"].To<DateTime?>();
            return result;
        }
    }
}
