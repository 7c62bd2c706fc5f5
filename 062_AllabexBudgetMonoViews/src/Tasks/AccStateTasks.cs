/*
 * Two task entry points move access-state variants between the list form and .aut files. Export
 * reads the "auto_var" field of each checked document as an integer and passes the list and the
 * chosen path to the presenter. Import passes only the chosen file path to the presenter. Both
 * dialogs open in the shared default folder, and after a confirmed choice the chosen file's folder
 * becomes the new default.
 */
using Allabex.Core.MonoControls.Dialogs;
using Allabex.Core.Tasks;
using Allabex.Core.Utils;
using Allabex.Meta.DomainControllers.Presenters;
using Allabex.Meta.DomainObjects;
using Allabex.Meta.Views.Objects;
using System.IO;
using System.Linq;

namespace Allabex.Budget.MonoViews.Tasks
{
    /// <summary>
    /// Задачи связанные с вариантами доступа
    /// </summary>
    public static class AccStateTasks
    {
        /// <summary>
        /// Экспорт вариантов доступа
        /// </summary>
        /// <param name="presenter">Докуметнный презентер</param>
        /// <param name="outcomeInfo">Информация о форме</param>
        [Task("Budget.AccState.Export")]
        [SupportOffline(false, "Экспорт вариантов")]
        public static void Export(Budget.DomainControllers.Presenters.AccStateListPresenter presenter, DocumentListOutcomeInfo outcomeInfo)
        {
            // If the checked-link lookup gives null or an empty collection, the method returns
            // before any dialog is shown, so nothing is exported.
            var links = outcomeInfo.GetCheckedDocuments().GetCheckedLinks("Экспорт вариантов", true);
            if (links == null || links.Count == 0)
                return;
            using (var sfd = new SaveFileDialog
            {
                FileName = "acc_state.aut",
                InitialDirectory = Allabex.Core.MonoViews.Utils.AppUtils.DefaultPath,
                Filter = "Файлы автоматов (*.aut)|*.aut|Все файлы (*.*)|*.*"
            })
            {
                // If the dialog ends with anything other than Ok, nothing is exported and the
                // default folder stays as it was.
                if (sfd.ShowDialog(Allabex.Core.MonoViews.CommonUI.MainForm) == Allabex.Core.MonoControls.MonoDialogResult.Ok)
                {
                    // Each "auto_var" value is turned into text and then parsed as an int. For
                    // example, the value 12 becomes "12" and then 12. A value that is not an
                    // integer string throws FormatException before the presenter is called.
                    var list = outcomeInfo.GetFieldValues(links, "auto_var", false);
                    presenter.Export(outcomeInfo, list.Select(link => int.Parse(link.ToString())).ToList(), sfd.FileName);
                    // The default folder is updated only after presenter.Export returns, so an
                    // exception from the export leaves the previous folder in place.
                    Allabex.Core.MonoViews.Utils.AppUtils.SetDefaultPath(Path.GetDirectoryName(sfd.FileName));
                }
            }
        }

        /// <summary>
        /// Импорт вариантов доступа
        /// </summary>
        /// <param name="presenter">Докуметнный презентер</param>
        /// <param name="outcomeInfo">Информация о форме</param>
        [Task("Budget.AccState.Import")]
        [SupportOffline(false, "Импорт вариантов")]
        public static void Import(Budget.DomainControllers.Presenters.AccStateListPresenter presenter, DocumentListOutcomeInfo outcomeInfo)
        {
            using (var ofd = new OpenFileDialog
            {
                InitialDirectory = Allabex.Core.MonoViews.Utils.AppUtils.DefaultPath,
                Filter = "Файлы автоматов (*.aut)|*.aut|Все файлы (*.*)|*.*"
            })
            {
                // The import task takes no checked links, so it runs whatever is selected in the
                // list.
                var result = ofd.ShowDialog(Allabex.Core.MonoViews.CommonUI.MainForm);
                if (result == Allabex.Core.MonoControls.MonoDialogResult.Ok)
                {
                    // The presenter gets only the file path and reads the file itself. The default
                    // folder is saved afterwards, as in Export.
                    presenter.Import(outcomeInfo, ofd.FileName);
                    Allabex.Core.MonoViews.Utils.AppUtils.SetDefaultPath(Path.GetDirectoryName(ofd.FileName));
                }
            }
        }
    }
}
