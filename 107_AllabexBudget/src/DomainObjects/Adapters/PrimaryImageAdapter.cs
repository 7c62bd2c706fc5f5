using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using Allabex.Budget.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Abstract.Adapters;
using Allabex.Core.DomainObjects.Adapters;

namespace Allabex.Budget.DomainObjects.Adapters
{
    /// <summary>
    /// Images of primary payment documents (budget.primary_images): the payment fields of a document
    /// (payer and payee accounts and names, purpose, priority, KPP, budget payment fields 104-110 and
    /// kind of payment), formed from the documents and edited afterwards.
    /// </summary>
    public class PrimaryImageAdapter : BaseAdapter
    {
        private static readonly string[] s_fields =
        {
            "ccorr1", "corr_n1", "ccorr2", "corr_n2", "note1", "pay_stack", "cppu1", "cppu2", "paycincome", "paycate", "payreason", "payperiod",
            "payincnumb", "payincdate", "payinctype", "paystatus", "pay_type"
        };

        public PrimaryImageAdapter(IAdapterContext context) : base(context)
        {
        }

        /// <summary>
        /// Saves the fields of the image of the document; the result is 0 when it was saved, -1 when
        /// the document has no image.
        /// </summary>
        public async Task<HtmlResult> SavePrimaryImageAsync(string link, object ccorr1, object corrN1, object ccorr2, object corrN2, object note1, object payStack,
            object cppu1, object cppu2, object paycincome, object paycate, object payreason, object payperiod, object payincnumb, object payincdate,
            object payinctype, object paystatus, object payType, CancellationToken cancellationToken = default)
        {
            var values = new[]
            {
                ccorr1, corrN1, ccorr2, corrN2, note1, payStack, cppu1, cppu2, paycincome, paycate, payreason, payperiod, payincnumb, payincdate, payinctype,
                paystatus, payType
            };
            var arguments = new List<(string, object)> { ("link", link) };
            arguments.AddRange(s_fields.Select((field, i) => (field, (object)(values[i] == null || values[i] == DBNull.Value ? null : Convert.ToString(values[i])))));
            var count = Convert.ToInt32(await this.ScalarAsync("budget.primary_image_save", cancellationToken, arguments.ToArray()).ConfigureAwait(false));
            return count == 0 ? new HtmlResult("Образ документа не найден") { Result = -1 } : new HtmlResult("Образ документа сохранен");
        }

        /// <summary>
        /// The image of the document as XML (element PrimaryImage with the document code and the
        /// fields as attributes; empty fields left out), in the page body and as the data.
        /// </summary>
        public async Task<HtmlResult> GetXmlAsync(string code, string link, CancellationToken cancellationToken = default)
        {
            var image = await this.SelectTableAsync("budget.primary_image_select", cancellationToken, ("link", link)).ConfigureAwait(false);
            if (image.Rows.Count == 0)
                return new HtmlResult("Образ документа не найден") { Result = -1 };

            var row = image.Rows[0];
            var element = new XElement("PrimaryImage", new XAttribute("code", code ?? string.Empty), new XAttribute("link", link));
            foreach (var field in s_fields.Where(field => row[field] != DBNull.Value && Convert.ToString(row[field]) != string.Empty))
                element.Add(new XAttribute(field, Convert.ToString(row[field])));
            var xml = element.ToString();
            return new HtmlResult(xml, xml);
        }

        /// <summary>
        /// The image of the document (table "primary_image": link, doc_number, doc_date, amount and
        /// the fields).
        /// </summary>
        public async Task<DocumentEditOutcome> LoadOutcomeAsync(PrimaryImageIdentifier identifier, CancellationToken cancellationToken = default)
        {
            var data = await this.SelectAsync("budget.primary_image_select", 0, cancellationToken, ("link", identifier.Link)).ConfigureAwait(false);
            data.Tables[0].TableName = "primary_image";
            return new DocumentEditOutcome { Data = data, Link = identifier.Link };
        }

        /// <summary>
        /// Forms the images of the documents (pairs of object code and link) from their data; an image
        /// already formed is formed again. The result is how many were formed.
        /// </summary>
        public async Task<HtmlResult> FormPrimaryImageAsync(List<string[]> values, CancellationToken cancellationToken = default)
        {
            var documents = values ?? new List<string[]>();
            var count = 0;
            foreach (var document in documents)
                count += Convert.ToInt32(await this.ScalarAsync("budget.primary_image_form", cancellationToken, ("obj_code", document[0]), ("link", document[1]))
                    .ConfigureAwait(false));
            return new HtmlResult($"Сформировано образов: {count} из {documents.Count}") { Result = count };
        }
    }
}
