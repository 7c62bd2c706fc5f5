/*
 * Keeps a static list of SQL query forms so they can be closed together. AddQueryForm registers a
 * form, and CloseQueryForms closes each registered form and then empties the list.
 */
using System.Collections.Generic;
using Allabex.SqlAdministrator.WinViews.Forms;

namespace Allabex.SqlAdministrator.WinViews
{
    public class WinViews
    {
        /// <summary>
        /// Identifiers of the background operations of the windows.
        /// </summary>
        public enum MTCommands
        {
            Repair = 1
        }

        private static readonly List<FormSQLQuery> QueryForms = new List<FormSQLQuery>();

        public static void AddQueryForm(FormSQLQuery form)
        {
            QueryForms.Add(form);
        }

        public static void CloseQueryForms()
        {
            foreach (FormSQLQuery form in QueryForms)
            {
                form.Close();
            }
            // Clearing only after the loop means the list is not changed while it is being
            // enumerated.
            QueryForms.Clear();
        }
    }
}
