/*
 * Builds a multipart form from an uploaded file, a field string and rule rows taken from a
 * DataSet. It posts the form through DocValidationHttpClient to "Document/validate" and returns
 * the deserialized reply.
 */
using System.Data;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Allabex.WebNext.GZ.Service.DocValidationService
{
	public class DocValidationService
	{
		private readonly DocValidationHttpClient m_httpClient;

		public DocValidationService(DocValidationHttpClient httpClient)
		{
			m_httpClient = httpClient;
		}

		public async Task<T?> ValidateAsync<T>(Stream fileStream, string fileName, DataSet rulesDataSet, string fieldsData, CancellationToken cancellationToken)
		{
			// Rules are read from the second table, so a DataSet with fewer than two tables throws
			// here.
			var rulesRows = rulesDataSet.Tables[1].Rows;

			using var content = new MultipartFormDataContent();
			content.Add(new StreamContent(fileStream), "File", fileName);
			content.Add(new StringContent(fieldsData), "FieldsData");

			for (int i = 0; i < rulesRows.Count; i++)
			{
				// Row i yields two fields named rules[i].type and rules[i].value, so three rows
				// give indices 0 to 2.
				content.Add(new StringContent(rulesRows[i]["type"].ToString() ?? ""), $"rules[{i}].type");
				// A DBNull rule_value is sent as "1".
				content.Add(new StringContent(rulesRows[i].IsNull("rule_value") ? "1" : rulesRows[i]["rule_value"].ToString() ?? "1"), $"rules[{i}].value");
			}

			var result = await m_httpClient.PostAsync<T>("Document/validate", content, cancellationToken);
			return result;
		}
	}

}
