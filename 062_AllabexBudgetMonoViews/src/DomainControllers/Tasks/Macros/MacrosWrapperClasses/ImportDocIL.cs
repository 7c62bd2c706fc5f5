using System;
using Allabex.Meta.DomainControllers.Presenters;
using Allabex.Meta.Views.Objects;

namespace Allabex.Budget.DomainControllers.Tasks.Macros.MacrosWrapperClasses
{
    /// <summary>
    /// The import of documents from the previous year's database that DocumentTasks.ImportDocIL hands
    /// on to. No part shows which documents it takes from that database or how, so it refuses to run.
    /// </summary>
    public static class ImportDocIL
    {
        public static void Execute(DocumentPresenter presenter, DocumentOutcomeInfo outcomeInfo, string dbName)
        {
            throw new NotSupportedException("Импорт из базы предыдущего года не задан: его данные и порядок неизвестны");
        }
    }
}
