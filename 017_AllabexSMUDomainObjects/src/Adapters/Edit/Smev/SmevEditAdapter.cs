namespace Allabex.SMU.DomainObjects.Adapters.Edit.Smev
{
	#region Using Directives


	using Allabex.Core.Data;
	using Allabex.SMU.DomainObjects.Data;
	using Allabex.SMU.DomainObjects.Extensions;

	#endregion

	/// <summary> Команды dbo.<see cref="Smev"/> </summary>
	public class SmevEditAdapter : CommandAdapter<SmevEditAdapter>
	{
		/// <summary> Завершение обработки заявки на предоставление выписки ЕГРН </summary>
		public EmptyResult KaisToGknSync(CommandArguments arguments)
		{
			// The link is passed to the procedure without checking for a new link, unlike the
			// document commands.
			var linkCome = arguments.GetArgument<int>(0);

			var parLinkService = arguments.CreateParameter("LinkCome", linkCome);

			arguments.ExecuteNonQuerySp("dbo.KaisToGknSync", parLinkService);
			return EmptyResult.Result;
		}

		/// <summary> Получение справки об объекте недвижимости </summary>
		public EmptyResult ObjectInfoSync(CommandArguments arguments)
		{
			var linkCome = arguments.GetArgument<int>(0);

			var parLinkService = arguments.CreateParameter("LinkCome", linkCome);

			// This sync is done by the procedure dbo.ChangeObjectHist, which is not the one its
			// name suggests.
			arguments.ExecuteNonQuerySp("dbo.ChangeObjectHist", parLinkService);
			return EmptyResult.Result;
		}
	}
}
