using Allabex.Core.Data.Sqlite;
using Allabex.Core.DomainControllers.Abstract.Presenters;
using Allabex.Core.DomainControllers.Tasks;
using Allabex.Core.Tasks;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Dictionary.Abstract;
using Allabex.Svod.DomainModels.Options;
using Allabex.Svod.DomainPresenters.Presenters.Admin;
using Allabex.Svod.DomainPresenters.Presenters.EOD;
using Allabex.Svod.DomainPresenters.Presenters.Options;
using Allabex.Svod.Utils;
using Allabex.Svod.Views.UI.Dictionary.Abstract;
using Allabex.Core;
using Allabex.Svod.DomainModels;

namespace Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;

/// <summary>
/// Конструирует зависимости презентера словаря
/// </summary>
/// <typeparam name="TViewInterface">Тип интерфейс представления словаря</typeparam>
/// <typeparam name="TModel">Тип моделя словаря</typeparam>
/// <param name="View">Представление</param>
/// <param name="PresenterOpener">Открыватель дочерних представлений</param>
/// <param name="Model">Модель</param>
/// <param name="PresenterExtender">Расширитель представления</param>
/// <param name="LoadDataProxy">Асинхронный загрузчик данных модели</param>
/// <param name="OptionsLoader">Объект для загрузки настроек</param>
/// <param name="DesktopOpenTask">Команда, которая открывает .xlsx файл в Excel</param>
/// <param name="SvodOptionsPresenterRunner">Запускатель многопоточного презентера настроек системы СВОД-СМАРТ</param>
/// <param name="SvodMonitorPresenterRunner">Запускатель многопоточного презентера "Монитор СВОД-СМАРТ"</param>
/// <param name="TaskProvider">Провайдер команд</param>
/// <param name="SvodUserAccessor">Доступ к текущему пользователю</param>
/// <param name="BaseDictionaryExportPresenterRunner">Многопоточный презентер общей выгрузки словарей</param>
/// <param name="BaseDictionaryImportPresenterRunner">Многопоточный презентер общей загрузки словарей</param>
/// <param name="RelationalOutcomeSqliteAdapter">Адаптер для работы с таблицами в SQLite</param>
public record BaseDictionaryPresenterDeps<TViewInterface, TModel>(
    TViewInterface View,
    IPresenterOpener PresenterOpener,
    TModel Model,
    IPresenterExtender PresenterExtender,
    LoadDataProxy LoadDataProxy,
    OptionsLoader OptionsLoader,
    DesktopOpenTask DesktopOpenTask,
    UiDataRunner<SvodOptionsPresenter> SvodOptionsPresenterRunner,
    UiDataRunner<SvodMonitorPresenter> SvodMonitorPresenterRunner,
    TaskProvider TaskProvider,
    ISvodUserAccessor SvodUserAccessor,
    IAppEnvironment AppEnvironment,
    UiDataRunner<BaseDictionaryExportPresenter> BaseDictionaryExportPresenterRunner,
    UiDataRunner<BaseDictionaryImportPresenter> BaseDictionaryImportPresenterRunner,
    RelationalOutcomeSqliteAdapter RelationalOutcomeSqliteAdapter
) : SvodPresenterDeps<TViewInterface, TModel>(View, PresenterOpener, Model, PresenterExtender,
            LoadDataProxy, OptionsLoader, DesktopOpenTask,
            SvodOptionsPresenterRunner, SvodMonitorPresenterRunner,
            TaskProvider, SvodUserAccessor,
            AppEnvironment)
    where TViewInterface : IBaseDictionaryView
    where TModel : IDictionaryModel
{}
