/*
 * Startup module for the SQL administrator window views, built on the shared StartUpModule base.
 * StartUpMethod carries a Task attribute naming the startup plugin as a "type@assembly" string,
 * then hands control to the inherited startup. The main menu, cache tree and navigator overrides
 * have empty bodies, so this module builds none of those three parts itself.
 */
using System.Windows.Forms;
using Infragistics.Win.UltraWinTree;
using Allabex.Core;
using Allabex.Core.Configuration;
using Allabex.Core.DomainObjects;
using Allabex.Core.Logging;
using Allabex.Core.Tasks;
using Allabex.Core.Utils;
using Allabex.Core.WinViews.Controls;
using Allabex.Core.DomainControllers;
using Allabex.Core.Exceptions;
using Allabex.Core.WinViews;
using Allabex.SqlAdministrator.Configuration;
using Allabex.SqlAdministrator.DomainObjects;





namespace Allabex.SqlAdministrator.WinViews {
  /// <summary>
  /// Стартовый модуль.
  /// </summary>
  public class SqlAdministratorStartUpModule : StartUpModule {
    #region Pre-defined plug-ins
    /// <summary>Базовый плагин</summary>
    public const string BASE_STARTUP_PLUGIN = "Allabex.SqlAdministrator.Plugins.SqlAdminStartupPlugin@Allabex.SqlAdministrator.Plugins.dll";
    #endregion

    #region StartUpMethod
    /// <summary>
    /// Метод инициализации модуля
    /// </summary>
    [Task(BASE_STARTUP_PLUGIN)]
    public override void StartUpMethod()
    {
      // The body adds nothing of its own, so the Task attribute is its only difference from the
      // inherited startup. Removing this call would leave the inherited startup steps unrun.
      base.StartUpMethod();
    }

    /// <summary>
    /// Построить главное меню.
    /// </summary>
    protected override void BuildMainMenu()
    {

    }
    #endregion


    #region Cache tree

    /// <summary>
    /// Построить дерево кэша
    /// </summary>
    protected override void BuildCacheTree()
    {
    }
    #endregion
    #region Navigator

    /// <summary>
    /// Построить навигатор
    /// </summary>
    protected override void BuildNavigator()
    {
    }

    #endregion
  }
}
