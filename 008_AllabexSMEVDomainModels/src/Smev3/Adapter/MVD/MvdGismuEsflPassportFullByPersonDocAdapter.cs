/*
 * Builds the MVD request for full passport details from the first row of the outgoing data and
 * pairs it with the ESFL 1.0.0 schema for validation. The request is made either by a Russian
 * passport or by the person's name, birth date, SNILS and INN. Whichever form is chosen is placed
 * in the one Request property of the outer request.
 */
using System.Data;
using Allabex.SMEV.Utils.Extensions;
using Allabex.SMEV.Utils.Extensions.Data;
using Allabex.SMEV.XML.Data.XML.Smev3.MVD.GISMU_ESFL;
using Allabex.SMEV.XML.Data.XML.Smev3.SmevSupplementaryCommons_v1_0_1;
using Allabex.SMEV.XML.XML;
using static Allabex.SMEV.XML.Data.XML.Smev3.MVD.GISMU_ESFL.commons.EsflCommonTypes_v1_0_0;

namespace Allabex.SMEV.DomainModels.Smev3.Adapter.MVD
{
    /// <summary>
    /// Адаптер запроса полных сведений о паспорте (МВД, ЕСФЛ 1.0.0): по паспорту РФ (столбцы
    /// doc_ser, doc_num, doc_issue_date) или, если номер не задан, по данным человека (fm, im, ot,
    /// birth_date, snils, inn).
    /// </summary>
    public class MvdGismuEsflPassportFullByPersonDocAdapter(Smev3AdapterDeps deps) : Smev3Adapter(deps)
    {
        protected override async Task<XmlValidate> GetRequestXmlAsync(Smev3OutData outData, CancellationToken cancellationToken)
        {
            Xml xml = MakeRequestXml(outData);
            XmlValidate xmlValidate = new(xml, MvdGismuEsflPassportFullByPersonDoc_v1_0_0.XSD);
            return await Task.FromResult(xmlValidate);
        }

        private static Xml MakeRequestXml(Smev3OutData outData)
        {
            DataRow row = outData.FirstRow;

            object request;
            // Only doc_num decides the branch, and doc_ser is not checked on its own. When a
            // number is present the request goes by passport, and none of the person columns are
            // read.
            if (!row["doc_num"].IsNullOrDBNullOrEmpty())
            {
                request = new PassportRequestType
                {
                    PassportRF = new PassportRFType
                    {
                        Series = row["doc_ser"].To<string>(),
                        Number = row["doc_num"].To<string>(),
                        IssueDate = row["doc_issue_date"].To<DateTime>()
                    }
                };
            }
            else
            {
                // Every person field is copied as To returns it, ot included, with no empty check
                // in this branch, and birth_date is converted to DateTime.
                request = new PersonDataRequestType
                {
                    PersonData = new PersonDataType
                    {
                        LastName = row["fm"].To<string>(),
                        FirstName = row["im"].To<string>(),
                        MiddleName = row["ot"].To<string>(),
                        BirthDate = row["birth_date"].To<DateTime>(),
                        SNILS = row["snils"].To<string>(),
                        INN = row["inn"].To<string>()
                    }
                };
            }

            // Request is typed as object, so it holds either a PassportRequestType or a
            // PersonDataRequestType built above.
            return new MvdGismuEsflPassportFullByPersonDoc_v1_0_0.PassportFullByPersonDocRequest { Request = request };
        }
    }
}
