/*
 * Commands for application documents: signing a document, reading the result documents of an
 * application, and syncing an application's results. Each command reads an integer link from
 * argument 0 and rejects it when DataUtils.IsNewLink reports it. It then runs either a
 * parameterized update or a stored procedure.
 */
namespace Allabex.SMU.DomainObjects.Adapters.Edit.Smev
{
	#region Using Directives

	using System;
	using System.Collections.Generic;
	using System.Data;

	using Allabex.Core.Data;
	using Allabex.Core.DomainObjects;
	using Allabex.SMU.DomainObjects.Data;
	using Allabex.SMU.DomainObjects.Extensions;
	using Allabex.SMU.Utils.Extensions;
	using Allabex.SMU.Utils.Utils;

	#endregion

	/// <summary> Базовый класс для адаптеров dbo.<see cref="ComeDoc"/> </summary>
	public class BaseComeDocAdapter : CommandAdapter<BaseComeDocAdapter>
	{
		/// <summary> Подписать документ </summary>
		public EmptyResult SignDocument(CommandArguments arguments)
		{
			// Positional arguments: 0 is the document link, 1 the signature number and 2 the
			// signer name. ToString throws on a null argument.
			var link = arguments[0].To<int>();
			var signNumber = arguments[1].ToString();
			var signName = arguments[2].ToString();

			if (DataUtils.IsNewLink(link))
			{
				throw new ArgumentException("Неверный набор параметров.");
			}

			// Each call gives back both the parameter object and its placeholder text, which is
			// put into the query below. All three objects must then be passed to the execution
			// call.
			string parSignNumber;
			var dbParSignNumber = arguments.CreateParameter("SignNumber", signNumber, out parSignNumber);
			string parSignName;
			var dbParSignName = arguments.CreateParameter("SignName", signName, out parSignName);
			string parLinkDoc;
			var dbParLinkDoc = arguments.CreateParameter("LinkDoc", link, out parLinkDoc);

			var query =
				$@"
update dbo.r_come_doc
set sign_number = {parSignNumber},
    sign_name = {parSignName}
where (link = {parLinkDoc})";

			// A link with no matching row updates nothing and raises no error.
			arguments.ExecuteNonQueryText(query, dbParSignNumber, dbParSignName, dbParLinkDoc);

			return EmptyResult.Result;
		}

		/// <summary> Получить документ заявления </summary>
		public DataResult GetComeDocument(CommandArguments arguments)
		{
			var linkCome = arguments[0].To<int>();

			if (DataUtils.IsNewLink(linkCome))
			{
				throw new ArgumentException("Неверный набор параметров.");
			}

			// The procedure gets the application link and a fixed document type by name.
			var spParams = new Dictionary<string, object>
				{
					{ "LinkCome", linkCome },
					{ "DocType", "COME_RESULT" }
				};

			// The fixed document type COME_RESULT returns only result documents.
			var data = arguments.ExecuteDataSetSp(
				"dbo.r_come_doc_edit", 1, spParams);

			return new DataResult(data);
		}

		/// <summary> Синхронизировать заявление </summary>
		public HtmlResult SyncComeResult(CommandArguments arguments)
		{
			var linkCome = arguments[0].To<int>();

			if (DataUtils.IsNewLink(linkCome))
			{
				throw new ArgumentException("Неверный набор параметров.");
			}

			// The client is disposed when the command ends, after the HTML has been built.
			using (var client = arguments.GetDbClient())
			{
				client.AddParameter("LinkCome", linkCome);

				var data = client.ExecuteDataSetSp("dbo.SyncComeResult");

				// The data set from dbo.SyncComeResult is turned into HTML by the client and
				// returned to the caller.
				return client.GetHtmlCode(data);
			}
		}
	}
}
