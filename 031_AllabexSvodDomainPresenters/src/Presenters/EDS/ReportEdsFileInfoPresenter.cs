/*
 * Binds the EDS file info view to its model through the dictionary presenter template and declares
 * no members, so all behaviour comes from the base class.
 */
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;
using Allabex.Svod.Views.UI.EDS;

namespace Allabex.Svod.DomainPresenters.Presenters.EDS
{
	public class ReportEdsFileInfoPresenter : BaseDictionaryPresenterTemplate<IReportEdsFileInfoView, DomainModels.EDS.ReportEdsFileInfoModel>
	{
		#region Методы
		#region Private методы

		#endregion

		#region Public методы

		#endregion

		#region Обработчики внутренних событий

		#endregion
		#endregion
	}
}
