/*
 * Configures an application host with no user interface, for running inside a Windows service. All
 * setup happens in the constructor: it registers background handlers, a presenter extender, two
 * lifetime managers and the task scheduler, then presenters, SQL Server data access and tasks.
 * Presenters and tasks come from two assemblies loaded by name. The overridden UI hooks do nothing
 * or return null, so nothing is displayed.
 */
using System.Reflection;

using Allabex.Core;
using Allabex.Core.Backgrounds;
using Allabex.Core.Data.Client;
using Allabex.Core.Data.Client.MSSQL;
using Allabex.Core.Data.Client.Oracle;
using Allabex.Core.DomainControllers;
using Allabex.Core.DomainControllers.Abstract.Presenters;
using Allabex.Core.DomainModels;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainModels.ConnectionString;
using Allabex.Core.DomainModels.ModelReference;
using Allabex.Core.DomainObjects;
using Allabex.Core.Logging;
using Allabex.Core.Tasks;
using Allabex.Core.Views;
using Allabex.Meta.DomainModels;
using Allabex.Meta.DomainControllers.Models;
using Allabex.SMU.DomainControllers.Models.Adapters;
using Allabex.SMU.DomainControllers.WebService;
using Allabex.SMU.DomainModels.Providers;
using Allabex.SMU.DomainObjects.Backgrounds;
using Allabex.SMU.Properties;
using Allabex.SMU.Utils;
using Allabex.Webservice.Lib;

using Allabex.SMU.DomainControllers;
using Allabex.SMU.XML.DomainControllers.WebService;

namespace Allabex.Smev.Sync.Service
{
  /// <summary>
  /// Приложение, предназначенное для вставки в WindowsService.
  /// Не содержит ничего связанного с UI.
  /// </summary>
  public sealed class SmevSyncApplication : SmartApplication
  {
    public SmevSyncApplication()
    {
      RegisterBGHandlers();
      // Every presenter that the provider creates is wrapped by this extender factory, so it has
      // to be registered before any presenters are used.
      Allabex.Core.DomainControllers.Abstract.Presenters.PresenterProvider.RegisterPresenterExtender(
        (presenter) => new WinPresenterExtender(presenter));
      OutcomeInfoLifetimeManagerProvider.RegisterLifetimeManager<
        ICloneLifetimeManager, CloneLifetimeManager>();
      OutcomeInfoLifetimeManagerProvider.RegisterLifetimeManager<
        IReferenceLifetimeManager, ReferenceLifetimeManager>();

      InitTaskScheduler();

      // Assembly.Load throws if either assembly cannot be resolved, so construction fails instead
      // of running with missing presenters or tasks.
      Assembly smuController = Assembly.Load("Allabex.SMU.DomainControllers");
      PresenterProvider.RegisterPresenters(smuController);
      Assembly metaController = Assembly.Load("Allabex.Meta.DomainControllers");
      PresenterProvider.RegisterPresenters(metaController);
      DataProvider.RegisterDbAccess<SqlAccess>(true); //делает объект по умолчанию SQLAccess
      DocumentEditSchemaModel.RegisterExtender(model => new DocumentEditSchemaModelExtender(model));

      // Uses both assemblies loaded above, so it has to stay after them.
      TaskProvider.RegisterTasks(metaController, smuController);
    }

    #region Overridden

    /// <summary>
    /// Returning null means no desktop context is created.
    /// </summary>
    protected override DesktopApplicationContext CreateApplicationContext()
    {
      return null;
    }

    /// <summary>
    /// Help, dialogs, error display and the main form have no counterpart in a service, so these
    /// hooks are left empty.
    /// </summary>
    protected override void InitHelp() { }

    protected override void InitStandardDialogs() { }

    protected override void ShowCriticalError(string message, string caption) { }

    protected override void RunMainForm<TMainForm>() { }

    #endregion Overridden
  }
}
