/*
 * Calls the database web service over SOAP. Each public method sends one web method by name
 * through the base class's Invoke, using the action and the wrapped literal namespaces from its
 * attribute. It then casts the first element of the returned array to the method's result type.
 * The query result is the serialized QueryResults type, which the Share QueryResults constructor
 * copies field by field.
 */
using System.Data;
using System.Web.Services;
using System.Web.Services.Protocols;

namespace Allabex.Core.ServiceHelper.localhost
{
	/// <summary>
	/// Клиент веб-службы БД ("Service", SOAP 1.1): авторизация по строке подключения, выполнение
	/// запроса, список доступных серверов MS SQL.
	/// </summary>
	[WebServiceBinding(Name = "ServiceSoap", Namespace = "http://tempuri.org/")]
	public class Service : SoapHttpClientProtocol
	{
		[SoapDocumentMethod("http://tempuri.org/Authorize", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
		public void Authorize(string connectionString)
		{
			// Authorize has no return value, so the array Invoke returns is not read; a SOAP fault
			// reaches the caller as an exception thrown by Invoke.
			Invoke("Authorize", new object[] { connectionString });
		}

		[SoapDocumentMethod("http://tempuri.org/ExecuteQuery", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
		public QueryResults ExecuteQuery(string connectionString, string dbName, string query)
		{
			object[] results = Invoke("ExecuteQuery", new object[] { connectionString, dbName, query });
			// Element 0 of the array Invoke returns is the web method's return value.
			return (QueryResults)results[0];
		}

		[SoapDocumentMethod("http://tempuri.org/GetAvailableMSSQLServers", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
		public DataSet GetAvailableMSSQLServers()
		{
			// The empty argument array matches a web method that takes no parameters.
			object[] results = Invoke("GetAvailableMSSQLServers", new object[0]);
			return (DataSet)results[0];
		}
	}
}
