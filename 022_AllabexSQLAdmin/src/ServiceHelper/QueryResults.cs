using System.Data;
using System.Xml.Serialization;

namespace Allabex.Core.ServiceHelper.localhost
{
	/// <summary>
	/// Результаты запроса, как их возвращает веб-служба БД.
	/// </summary>
	[XmlType(Namespace = "http://tempuri.org/")]
	public class QueryResults
	{
		public DataSet Data { get; set; }

		public bool Error { get; set; }

		public string ErrorInfo { get; set; }

		public string Messages { get; set; }

		public string DbName { get; set; }
	}
}
