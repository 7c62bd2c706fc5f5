/*
 * Configures the shared import dialog from the ImportDocumentModel held in OutcomeInfo, then draws
 * it.
 */
using System;
using Allabex.Budget.DomainControllers.Models.EOD;

namespace Allabex.Budget.MonoViews.UI.EOD
{
    public class ImportDocumentView : ImportView, Budget.Views.IImportDocumentView
    {
        public ImportDocumentView() : base()
        { }

        public override void Draw(Core.Views.ViewStates.IViewState viewState)
        {
            ImportDocumentModel info = (ImportDocumentModel)OutcomeInfo;
            Title = info.Title;
            DefaultPath = info.InputDir;
            ShowList = info.ShowList;
            AllowSelectFiles = info.AllowSelectFiles;
            FileFilter = ALL_FILES;
            if (!String.IsNullOrEmpty(info.FileFilter))
            {
                // Trim removes only leading and trailing dots, question marks and asterisks. For
                // example, "*.xml" gives the label part "xml" and the entry "xml файлы
                // (*.xml)|*.xml|". That entry is placed before ALL_FILES.
                FileFilter = String.Format("{0} файлы ({1})|{1}|", info.FileFilter.Trim(new Char[] { '.', '?', '*' }), info.FileFilter) + FileFilter;
            }
            base.Draw(viewState);
        }


    }
}
