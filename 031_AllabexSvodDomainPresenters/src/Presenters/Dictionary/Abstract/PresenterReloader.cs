using Allabex.Core.Data;
using Allabex.Core.DomainControllers.Abstract.Presenters;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Core;

namespace Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;

/// <summary>
/// Содержит методы для перезагрузки представления по указанному ключу и представления
/// </summary>
/// <typeparam name="TPresenter">Тип презентера, к-й будем перезагружать</typeparam>
public class PresenterReloader<TPresenter>(IUiSeeker<TPresenter> uiSeeker, IAppEnvironment appEnvironment)
    where TPresenter : IPresenter
{
    /// <summary>
    /// <para>Пытается перезагрузить представление с указанным ключом</para>
    /// <para>
    /// Перезагружает только при условии, что представление есть и оно видимо
    /// </para>
    /// </summary>
    /// <param name="dataSource">DataSource представления</param>
    /// <param name="entityId">EntityId представления</param>
    /// <param name="cancellationToken">Токен отмены</param>
    public async Task TryReloadOpenedPresenterAsync(DataSource dataSource, string entityId, CancellationToken cancellationToken)
    {
        // In a web host no desktop window is open to look up, so nothing is reloaded and the call
        // returns at once.
        if (appEnvironment.IsWebApplication) // с вебом не работает
            return;

        // A window is matched by both its DataSource and its EntityId; null is returned when none
        // is open.
        TPresenter? presenter = await uiSeeker.FindPresenterAsync(k => k.DataSource.Equals(dataSource) && k.EntityID.Equals(entityId), cancellationToken);

        // Reload happens only when the window's model has a loaded Outcome, so a window whose data
        // never loaded stays as it is.
        if (presenter?.Model?.Outcome != null) // перезагружаем только активное представление
            await presenter.ReloadAsync(new ViewContextOverride { ViewShowMode = ViewShowMode.Activate }, cancellationToken: cancellationToken);
    }
}
