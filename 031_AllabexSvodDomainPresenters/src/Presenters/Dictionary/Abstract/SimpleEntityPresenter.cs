/*
 * Adds a new row to the model's DataTable for a negative record link, either blank apart from its
 * key or copied from an existing record. The key column is the table's single primary-key column.
 * Failing that, it is the entity's CloseCode column when the table has it with a numeric type.
 */
using Allabex.Svod.Views.UI.Dictionary.Abstract;
using Allabex.Svod.Utils;
using Allabex.Svod.Utils.Structures.Dictionary;
using Allabex.Svod.DomainModels.Dictionary.Abstract;
using System.Data;
using System.Collections.Generic;
using Allabex.Core.Utils;
using Allabex.Core.DomainControllers.Abstract.Presenters;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.SystemDictions;
using Allabex.Core.Reflection;
using Allabex.Svod.Utils.Utils;

namespace Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract
{
    class SimpleEntityPresenter : BaseDictionaryPresenter
    {
        public override void TryEditRecord(EditBaseDictionaryEntityArgs args)
        {
            // Only negative links are handled; a link of 0 or more returns without adding a row.
            if (args.Link >= 0) return;

            DataTable tbl = SimpleModel.Data;
            SvodEntity entityDescription = SimpleModel.EntityDescription;

            if (tbl == null) return;

            string closeCode = null;

            if (tbl.PrimaryKey.Length == 1)
                closeCode = tbl.PrimaryKey[0].ColumnName;
            else if (entityDescription != null)
            {
                var codeColumn = entityDescription.CloseCode?.ToLowerInvariant();
                if (!string.IsNullOrEmpty(codeColumn) && tbl.Columns.Contains(codeColumn) && tbl.Columns[codeColumn].DataType.IsNumeric())
                    closeCode = codeColumn;
            }

            DataRow row = tbl.NewRow();

            if (!args.CopyLink.HasValue)
            {
                if (!string.IsNullOrEmpty(closeCode))
                    row[closeCode] = args.Link;
            }
            else
            {
                // The source row is fetched by the copy link; the new row takes its values and
                // then gets the new link as its key. If no source row or key column is found, an
                // empty row is still added.
                DataRow r = SimpleModel.GetRecord(args.CopyLink.Value, string.Empty);
                if (r != null && !string.IsNullOrEmpty(closeCode))
                {
                    DataSetUtils.MergeRow(row, r, new List<string> { closeCode });
                    row[closeCode] = args.Link;
                }
            }

            tbl.Rows.Add(row);
            row.EndEdit();
        }
    }
}
