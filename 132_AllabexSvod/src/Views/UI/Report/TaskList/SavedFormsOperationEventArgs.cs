using System.Collections.Generic;
using Allabex.Svod.Utils.Structures.Report.SavedForm;
using Allabex.Svod.Views.UI.Dictionary.Abstract;

namespace Allabex.Svod.Views.UI.Report.TaskList
{
    /// <summary>
    /// Data of the view's saved forms operation request.
    /// </summary>
    public class SavedFormsOperationEventArgs : ObjectGroupOperationEventArgs
    {
        public List<SavedFormOpenInfo> SavedForms { get; set; }

        public object OperationSettings { get; set; }

        public string OperationName { get; set; }

        public object RefreshType { get; set; }

        /// <summary>
        /// The saved forms of the operation that are of the type <typeparamref name="T"/>.
        /// </summary>
        public List<T> GetSavedForms<T>()
        {
            return SavedForms == null ? new List<T>() : SavedForms.OfType<T>().ToList();
        }
    }
}
