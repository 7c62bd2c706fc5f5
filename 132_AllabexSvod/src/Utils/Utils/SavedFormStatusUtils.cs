using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;

namespace Allabex.Svod.Utils.Utils
{
    /// <summary>
    /// Reads of the dictionary of the statuses of saved reports: a table with LINK_SAVED_FORM_STATUS, CODE, NAME
    /// (dbo.get_dict_saved_form_statuses) and, for the kinds, IS_EDITED, IS_CHECKING, IS_APPROVED, IS_DELETED
    /// (dbo.get_saved_form_status_kinds, 031 sql/saved_form_status_kind.sql).
    /// </summary>
    public static class SavedFormStatusUtils
    {
        /// <summary>Whether a report in the status <paramref name="statusLink"/> can still be edited.</summary>
        public static bool IsStatusEdited(this DataTable statuses, int statusLink)
        {
            return HasKind(statuses, statusLink, "is_edited");
        }

        /// <summary>Whether the status <paramref name="statusLink"/> is the one of deleted reports.</summary>
        public static bool IsStatusDeleted(this DataTable statuses, int statusLink)
        {
            return HasKind(statuses, statusLink, "is_deleted");
        }

        /// <summary>The status reports are sent to checking with.</summary>
        public static int GetCheckingSavedFormStatusLink(DataTable statuses)
        {
            return GetLinkOfKind(statuses, "is_checking");
        }

        /// <summary>The status of approved reports.</summary>
        public static int GetApprovedSavedFormStatusLink(DataTable statuses)
        {
            return GetLinkOfKind(statuses, "is_approved");
        }

        /// <summary>The name of the status <paramref name="statusLink"/>; its link when the dictionary lacks it.</summary>
        public static string GetSavedFormStatusName(DataTable statuses, int statusLink)
        {
            var row = FindRow(statuses, statusLink);
            return row == null ? statusLink.ToString(CultureInfo.InvariantCulture) : Convert.ToString(row["name"], CultureInfo.InvariantCulture);
        }

        /// <summary>The statuses of the dictionary: link to name, in the dictionary's order.</summary>
        public static Dictionary<int, string> GetStatusesList(DataTable statuses)
        {
            return statuses.Rows.Cast<DataRow>()
                .ToDictionary(row => Convert.ToInt32(row["link_saved_form_status"], CultureInfo.InvariantCulture),
                              row => Convert.ToString(row["name"], CultureInfo.InvariantCulture));
        }

        private static bool HasKind(DataTable statuses, int statusLink, string kindColumn)
        {
            var row = FindRow(statuses, statusLink);
            return row != null && Convert.ToBoolean(row[kindColumn], CultureInfo.InvariantCulture);
        }

        private static int GetLinkOfKind(DataTable statuses, string kindColumn)
        {
            var row = statuses.Rows.Cast<DataRow>().FirstOrDefault(r => Convert.ToBoolean(r[kindColumn], CultureInfo.InvariantCulture));
            if (row == null)
                throw new InvalidOperationException("В справочнике статусов отчетов нет статуса вида " + kindColumn);
            return Convert.ToInt32(row["link_saved_form_status"], CultureInfo.InvariantCulture);
        }

        private static DataRow FindRow(DataTable statuses, int statusLink)
        {
            return statuses.Rows.Cast<DataRow>()
                .FirstOrDefault(r => Convert.ToInt32(r["link_saved_form_status"], CultureInfo.InvariantCulture) == statusLink);
        }
    }
}
