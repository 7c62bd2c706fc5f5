using System;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Svod.Utils.Structures.Report.SavedForm;

namespace Allabex.Svod.DomainPresenters.Tasks
{
    /// <summary>
    /// The exports of the reports to the register of the 86N order (signed files). The format of the
    /// register's files and how they are handed over are shown in no part, so the export refuses.
    /// </summary>
    public static class MskTasks
    {
        /// <summary>
        /// Exports the report <paramref name="savedForm"/> of the file <paramref name="fileName"/> with its
        /// signed copy <paramref name="signedFilePath"/>, for the screen <paramref name="presenter"/>.
        /// </summary>
        public static void Export86NMSK2(ISimplePresenter presenter, ISavedFormInfo savedForm, string fileName, string signedFilePath)
        {
            throw new NotSupportedException("Формат выгрузки в реестр 86Н и способ её передачи не показаны ни в одной части: экспорт не поддерживается.");
        }
    }
}
