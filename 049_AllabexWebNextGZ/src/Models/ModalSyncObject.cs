/*
 * Moves table data between a parent document edit outcome and a child (modal) document edit
 * outcome, driven by rules that pair 1-based table indexes of the two documents.
 * GetSynchedChildDEOAsync fills the child side. It reloads the child outcome, copies whole parent
 * tables for transfer rules and adds one child row per unmatched parent row for prepare rules,
 * with a fresh negative key from _minLink for each new row, then applies fixed field values.
 * SyncModalDataToParentAsync goes the other way: it matches rows of each transfer pair by key and
 * adds, updates or deletes parent rows. Both run CorrectDEO first or last and return the outcome
 * they changed with the current _minLink, so the caller can pass the counter into the next
 * instance.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Collections;
using Allabex.Core.Data;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.Utils;
using Allabex.Utilities;
using Allabex.WebNext.Core;

namespace Allabex.WebNext.GZ.Models
{
    public class ModalSyncObject
    {
        /// <summary>
        /// Keys are parent table indexes and values are child table indexes, both 1-based numbers
        /// kept as strings, since every use parses them and subtracts one.
        /// </summary>
        private readonly Dictionary<string, string> _aliasTransferRules;
        /// <summary>
        /// Keyed by child table index (1-based string), each entry maps a column name to the value
        /// that column should receive.
        /// </summary>
        private readonly Dictionary<string, Dictionary<string, string>> _fieldsApplyRules;
        /// <summary>
        /// Same shape as _aliasTransferRules (parent index to child index), but the child tables
        /// get new rows only for unmatched parent rows instead of a full copy.
        /// </summary>
        private readonly Dictionary<string, string> _aliasPrepareRules;
        /// <summary>
        /// Child table index to the child column that stores the key of the parent row a prepared
        /// row came from; it is also the column matched against parent keys when rows already
        /// exist.
        /// </summary>
        private readonly Dictionary<string, string> _prepareSyncLinksDict;
        private readonly Dictionary<string, string> _invertedAliasTransferRules;
        private readonly Dictionary<string, string> _invertedAliasPrepareRules;
        private readonly DocumentEditIdentifier _identifier;
        private readonly DocumentEditOutcome _parentEditOutcome;
        /// <summary>
        /// Not readonly because GetSynchedChildDEOAsync replaces the constructor value with a
        /// freshly loaded outcome.
        /// </summary>
        private DocumentEditOutcome _childEditOutcome;
        /// <summary>
        /// Parent table index to the key values whose parent rows may be deleted when their child
        /// row is gone.
        /// </summary>
        private readonly Dictionary<string, List<int>> _filteredLinksDictionary;
        private readonly string _parentCode;
        /// <summary>
        /// Counter for temporary keys of new child rows; it is decremented before each new row, so
        /// keys keep going more negative.
        /// </summary>
        private int _minLink;

        public ModalSyncObject(
            DocumentEditIdentifier identifier,
            DocumentEditOutcome parentEditOutcome,
            DocumentEditOutcome childEditOutcome,
            Dictionary<string, string> aliasTransferRules,
            Dictionary<string, Dictionary<string, string>> fieldsApplyRules,
            Dictionary<string, string> aliasPrepareRules,
            Dictionary<string, string> prepareSyncLinksDict,
            Dictionary<string, List<int>> filteredLinksDictionary,
            string parentCode,
            int minLink
        )
        {
            _identifier = identifier;
            _parentEditOutcome = parentEditOutcome;
            _childEditOutcome = childEditOutcome;
            _aliasTransferRules = aliasTransferRules;
            _fieldsApplyRules = fieldsApplyRules;
            _aliasPrepareRules = aliasPrepareRules;
            _prepareSyncLinksDict = prepareSyncLinksDict;
            _filteredLinksDictionary = filteredLinksDictionary;
            // Inverting turns child index into the key; ToDictionary throws ArgumentException if
            // two rules point at the same child table.
            _invertedAliasTransferRules = _aliasTransferRules.ToDictionary(pair => pair.Value, pair => pair.Key);
            _invertedAliasPrepareRules = _aliasPrepareRules.ToDictionary(pair => pair.Value, pair => pair.Key);
            _parentCode = parentCode;
            _minLink = minLink;
        }

        /// <summary>
        /// Fills only cells that are null or whose string form is empty (DBNull prints as empty),
        /// so values already present in the row are kept; a null row or a table index without rules
        /// leaves everything unchanged.
        /// </summary>
        private static void ApplyClientValuesToChildRowFields(DataRow dr, DataTable childDataTable, string childDsIndex,
            Dictionary<string, Dictionary<string, string>> fieldApplyRules = null)
        {
            if (fieldApplyRules != null && dr != null && fieldApplyRules.ContainsKey(childDsIndex))
            {
                var ruleFields = fieldApplyRules[childDsIndex];
                foreach (DataColumn fieldName in childDataTable.Columns)
                {
                    if (ruleFields.ContainsKey(fieldName.ColumnName) &&
                        string.IsNullOrEmpty(dr[fieldName.ColumnName].ToString()))
                    {
                        dr[fieldName.ColumnName] = ruleFields[fieldName.ColumnName];
                    }
                }
            }
        }

        /// <summary>
        /// Only rule sets for child tables that no transfer or prepare rule fills are used here.
        /// Their values overwrite every row, not just empty cells. Example: {"3": {"status": "1"}}
        /// with no rule targeting child table 3 sets status to "1" in every row of the third table.
        /// </summary>
        private void ApplyFixedValues(DataSet childDataSet, Dictionary<string, Dictionary<string, string>> fieldsApplyRules)
        {
            var fields = fieldsApplyRules
                .Where(pair => !_invertedAliasTransferRules.ContainsKey(pair.Key) && !_invertedAliasPrepareRules.ContainsKey(pair.Key));
            foreach (var rule in fields)
            {
                int childTableIndex = int.Parse(rule.Key) - 1;
                // Indexes past the last table are skipped rather than failing.
                if (childTableIndex < childDataSet.Tables.Count)
                {
                    DataTable childDataTable = childDataSet.Tables[childTableIndex];
                    foreach (var fieldPair in rule.Value)
                    {
                        foreach (DataRow childRow in childDataTable.Rows)
                        {
                            childRow[fieldPair.Key] = fieldPair.Value;
                        }
                    }

                    // Marks the overwritten rows unchanged, so the fixed values are not tracked as
                    // edits.
                    childDataTable.AcceptChanges();
                }
            }
        }

        /// <summary>
        /// Builds a child row from a parent row by copying same-named columns. The row then gets
        /// the current _minLink as its key and, when a link column is configured, the parent's key.
        /// Empty cells are filled from _fieldsApplyRules, and the relation column gets the child
        /// document link. The row is returned without being added to the table.
        /// </summary>
        private DataRow CopyRow(DataRow parentDataRow, DataTable childTable, string childKeyField,
            string childAliasIndex,
            string parentKeyField, string childRelField)
        {
            var newDataRow = childTable.NewRow();
            CopyRowWithNullCheck(parentDataRow, newDataRow);
            // The caller must have decremented _minLink already, so each row receives its own key.
            newDataRow[childKeyField] = _minLink;
            if (_prepareSyncLinksDict.ContainsKey(childAliasIndex))
            {
                newDataRow[_prepareSyncLinksDict[childAliasIndex]] = parentDataRow[parentKeyField];
            }

            ApplyClientValuesToChildRowFields(newDataRow, childTable, childAliasIndex, _fieldsApplyRules);
            // Without a relation column, or when the child table lacks it, the row is not tied to
            // the document link.
            if (childRelField != null && childTable.Columns.Contains(childRelField))
            {
                newDataRow[childRelField] = _identifier.Link;
            }

            return newDataRow;
        }

        /// <summary>
        /// Loops over the child columns, so parent columns the child lacks are ignored and
        /// child-only columns keep their defaults. Values that
        /// Allabex.Utilities.Utils.IsNullOrEmpty reports as empty are stored as DBNull.
        /// </summary>
        private static void CopyRowWithNullCheck(DataRow parentRow, DataRow childRow)
        {
            DataTable parentTable = parentRow.Table;
            DataTable childTable = childRow.Table;
            foreach (DataColumn column in childTable.Columns)
            {
                if (parentTable.Columns.Contains(column.ColumnName))
                {
                    childRow[column.ColumnName] =
                        Allabex.Utilities.Utils.IsNullOrEmpty(parentRow[column.ColumnName])
                            ? DBNull.Value
                            : parentRow[column.ColumnName];
                }
            }
        }

        /// <summary>
        /// For each column marked "bigdouble" that is a decimal, adds a "_bigdouble_&lt;column&gt;"
        /// string copy in the parent and child tables linked by a transfer rule. For example, a
        /// column "sum" gets "_bigdouble_sum". A copy column that already exists is refilled.
        /// </summary>
        public async Task CorrectDEO(UserSession userSession,
            DocumentEditSchemaAdapter documentEditSchemaAdapter,
            DocumentEditIdentifier identifier, DateTime? modificationTime, ControlSchemasDictionary controlSchemas,
            Dictionary<string, string> aliasTransferRules,
            CancellationToken cancellationToken = default)
        {
            // A null modification time becomes DateTime.MinValue.
            var args = new CommandArguments(userSession.DataSource)
                {NeedVerification = true, ModificationTime = modificationTime ?? DateTime.MinValue};
            DocumentSchemaOutcome2 controls = await documentEditSchemaAdapter.LoadOutcomeAsync(args,
                new DocumentSchemaIdentifier(identifier.ObjectCode), cancellationToken);
            // The passed-in schemas are used only when the load reports no change and a dictionary
            // was supplied; both callers here pass null, so the loaded schemas are always kept.
            controls.ControlSchemas = !controls.IsNotModified || controlSchemas == null
                ? controls.ControlSchemas
                : controlSchemas;
            foreach (var pair in controls.ControlSchemas.Where(pair => pair.Value.Attributes.ContainsKey("bigdouble")))
            {
                // Looks up the transfer rule whose child index equals the column's 1-based table
                // order; a pair with a null key or value means no parent table feeds this one.
                var parentAlias = aliasTransferRules.Find(rule => rule.Value == pair.Value.TableOrderInt.ToString());
                if (parentAlias.Key == null || parentAlias.Value == null) continue;
                var childDataTable = _childEditOutcome.Data.Tables[pair.Value.TableOrderInt - 1];
                var parentDataTable = _parentEditOutcome.Data.Tables[int.Parse(parentAlias.Key) - 1];
                var field = pair.Value.ColumnName;
                var newField = "_bigdouble_" + field;
                if (!parentDataTable.Columns.Contains(field) ||
                    !parentDataTable.Columns.Contains(field) ||
                    parentDataTable.Columns[field].DataType != typeof(decimal)) continue;
                if (!parentDataTable.Columns.Contains(newField)) parentDataTable.Columns.Add(newField, typeof(string));
                if (!childDataTable.Columns.Contains(field) ||
                    !childDataTable.Columns.Contains(field) ||
                    childDataTable.Columns[field].DataType != typeof(decimal)) continue;
                if (!childDataTable.Columns.Contains(newField)) childDataTable.Columns.Add(newField, typeof(string));
                // In child rows, values that IsStringEmpty reports as empty become null, while
                // every parent row always gets the plain string form.
                foreach (var row in childDataTable.Rows.Cast<DataRow>().Where(row => row != null))
                {
                    row[newField] = row[field].IsStringEmpty() ? null : row[field].ToString();
                }

                foreach (var row in parentDataTable.Rows.Cast<DataRow>().Where(row => row != null))
                {
                    row[newField] = row[field].ToString();
                }
            }
        }

        public async Task<ModalSyncResult> GetSynchedChildDEOAsync(
            ISchemaProvider schemaProvider,
            DocumentEditSchemaAdapter documentEditSchemaAdapter,
            DocumentEditAdapter documentEditAdapter,
            DocumentSettingsAdapter documentSettingsAdapter,
            UserSession userSession, CancellationToken cancellationToken = default)
        {
            // The parent settings give key fields by parent table index; the child settings give
            // key and relation fields by child table index.
            var parentSettings = await schemaProvider.GetSettingsAsync(_parentCode, null, true, false, cancellationToken);
            var childSettings = await schemaProvider.GetSettingsAsync(_identifier.ObjectCode, null, true, false, cancellationToken);

            CommandArguments arg = new CommandArguments(userSession.DataSource);
            // Replaces the child outcome passed to the constructor, so edits to that instance are
            // not used here.
            _childEditOutcome = await documentEditAdapter.LoadOutcomeAsync(arg, _identifier,cancellationToken);
            _childEditOutcome.Link = _identifier.Link;

            foreach (var invertedAliasTransferRule in _invertedAliasTransferRules)
            {
                var childAliasIndex = int.Parse(invertedAliasTransferRule.Key) - 1;
                var parentTable = _parentEditOutcome.Data.Tables[int.Parse(invertedAliasTransferRule.Value) - 1];
                var childTable = _childEditOutcome.Data.Tables[childAliasIndex];
                // Only the first child table is emptied before import; other target tables keep
                // their rows and the parent rows are appended.
                if (childAliasIndex == 0)
                {
                    childTable.Clear();
                }

                for (int i = 0; i < parentTable.Rows.Count; i++)
                {
                    childTable.ImportRow(parentTable.Rows[i]);
                }

                // Marks imported rows unchanged so they are not reported as new.
                childTable.AcceptChanges();
            }

            foreach (var invertedAliasPrepareRule in _invertedAliasPrepareRules)
            {
                var childAliasIndex = invertedAliasPrepareRule.Key;
                var parentAliasIndex = invertedAliasPrepareRule.Value;
                var childTableIndex = int.Parse(childAliasIndex) - 1;
                var parentTableIndex = int.Parse(parentAliasIndex) - 1;
                var parentTable = _parentEditOutcome.Data.Tables[parentTableIndex];
                var childTable = _childEditOutcome.Data.Tables[childTableIndex];
                var parentKeyField = parentSettings.ObjectAliases.Aliases[parentTableIndex].KeyField;
                var childKeyField = childSettings.ObjectAliases.Aliases[childTableIndex].KeyField;
                var childRelField =
                    SplitRelationColumnName(childSettings.ObjectAliases.Aliases[childTableIndex].Relation.ChildColumnName);

                // An empty child table gets one new row per parent row. Example: with _minLink at
                // -1 and two parent rows, the rows get keys -2 and -3, and the extra decrement
                // after the loop leaves _minLink at -4.
                if (childTable.Rows.Count == 0)
                {
                    foreach (DataRow parentTableRow in parentTable.Rows)
                    {
                        _minLink--;
                        DataRow newDataRow = CopyRow(parentTableRow, childTable, childKeyField, childAliasIndex,
                            parentKeyField, childRelField);
                        childTable.Rows.Add(newDataRow);
                    }

                    _minLink--;
                }
                else
                {
                    // Throws KeyNotFoundException when the child index has no link column, since
                    // the match below depends on it.
                    var prepareSyncKeyField = _prepareSyncLinksDict[childAliasIndex];
                    // A left outer join of parent keys against the child link column, compared as
                    // trimmed strings. Keeping only results with a null child leaves the parent
                    // rows that have no child row yet.
                    var prepareSyncQuery = parentTable.AsEnumerable()
                        .GroupJoin(childTable.AsEnumerable(),
                            parent => parent[parentKeyField].ToString().Trim(),
                            data => data[prepareSyncKeyField].ToString().Trim(),
                            (parent, jData) => new {parent, jData})
                        .SelectMany(t => t.jData.DefaultIfEmpty(),
                            (t, subData) => new
                            {
                                t.parent,
                                Child = subData,
                                Index = childTable.Rows.IndexOf(subData)
                            })
                        .Where(row => row.Child == null);
                    foreach (var syncObject in prepareSyncQuery)
                    {
                        _minLink--;
                        var newDataRow = CopyRow(syncObject.parent, childTable, childKeyField, childAliasIndex,
                            parentKeyField, childRelField);
                        childTable.Rows.Add(newDataRow);
                    }

                    if (prepareSyncQuery.Any()) _minLink--;
                }

                // New rows are accepted so later steps and callers see them as unchanged.
                childTable.AcceptChanges();
            }

            // Runs after both rule loops, so tables filled by rules are excluded and fixed values
            // apply only to the remaining child tables.
            ApplyFixedValues(_childEditOutcome.Data, _fieldsApplyRules);
            await CorrectDEO(userSession, documentEditSchemaAdapter, _identifier, null, null, _aliasTransferRules,
                cancellationToken);
            return new ModalSyncResult
            {
                DocumentEditOutcome = _childEditOutcome,
                MinLink = _minLink
            };
        }

        public async Task<ModalSyncResult> SyncModalDataToParentAsync(
            DocumentEditSchemaAdapter documentEditSchemaAdapter,
            DocumentSettingsAdapter documentSettingsAdapter, UserSession userSession,
            CancellationToken cancellationToken = default)
        {
            // Runs first so the parent and child tables both carry the string copy columns before
            // rows are matched and copied.
            await CorrectDEO(userSession, documentEditSchemaAdapter, _identifier, null, null, _aliasTransferRules,
                cancellationToken);
            ObjectAliases parentObjectAliases = await documentSettingsAdapter.GetObjectAliasesAsync(
                CoreManager.CreateCommandArguments(userSession), null,
                new DocumentSchemaIdentifier(_parentCode),cancellationToken);
            ObjectAliases childObjectAliases = await documentSettingsAdapter.GetObjectAliasesAsync(
                CoreManager.CreateCommandArguments(userSession), null,
                new DocumentSchemaIdentifier(_identifier.ObjectCode), cancellationToken);

            foreach (var aliasTransferRule in _aliasTransferRules)
            {
                var parentAliasIndex = aliasTransferRule.Key;
                var childAliasIndex = aliasTransferRule.Value;
                var parentTableIndex = int.Parse(parentAliasIndex) - 1;
                var childTableIndex = int.Parse(childAliasIndex) - 1;
                DataTable childTable = _childEditOutcome.Data.Tables[childTableIndex];
                DataTable parentTable = _parentEditOutcome.Data.Tables[parentTableIndex];
                var parentKeyField = parentObjectAliases.Aliases[parentTableIndex].KeyField;
                var childKeyField = childObjectAliases.Aliases[childTableIndex].KeyField;
                // The null-conditional calls turn a missing alias or relation into an empty name,
                // which switches the code below to key-only matching.
                var childRelField =
                    SplitRelationColumnName(childObjectAliases.Aliases[childTableIndex]?.Relation?.ChildColumnName);

                // Child rows with an empty or different relation value are attached to this child
                // document, and their del, marker and checked flags are reset to 0 where those
                // columns exist.
                if (!string.IsNullOrEmpty(childRelField))
                {
                    var nullRelationRows = childTable.AsEnumerable()
                        .Where(row => string.IsNullOrEmpty(row[childRelField].ToString().Trim())
                                      || !row[childRelField].ToString().Trim()
                                          .Equals(_childEditOutcome.Link));
                    foreach (var row in nullRelationRows)
                    {
                        row[childRelField] = _childEditOutcome.Link;
                        if (childTable.Columns.Contains("del")) row["del"] = 0;
                        if (childTable.Columns.Contains("marker")) row["marker"] = 0;
                        if (childTable.Columns.Contains("checked")) row["checked"] = 0;
                    }
                }

                // Left side of a full outer join: every parent row paired with the child rows
                // whose parentKeyField value matches, or with a null child when there is none.
                var leftSyncQuery = parentTable.AsEnumerable()
                    .GroupJoin(childTable.AsEnumerable(),
                        parent => parent[parentKeyField].ToString().Trim(),
                        data => data[parentKeyField].ToString().Trim(),
                        (parent, jData) => new { parent, jData })
                    .SelectMany(t => t.jData.DefaultIfEmpty(), (t, subData) => new SyncObject
                    {
                        Link = t.parent[parentKeyField].ToString(),
                        Parent = t.parent,
                        Child = subData,
                        Index = childTable.Rows.IndexOf(subData)
                    });

                // Right side: every child row paired with the parent rows sharing its
                // childKeyField value, or with a null parent. The union below merges both sides by
                // SyncObjectComparer.
                var rightSyncQuery = childTable.AsEnumerable()
                    .GroupJoin(parentTable.AsEnumerable(),
                        child => child[childKeyField].ToString().Trim(),
                        data => data[childKeyField].ToString().Trim(),
                        (child, jData) => new { child, jData })
                    .SelectMany(t => t.jData.DefaultIfEmpty(), (t, subData) => new SyncObject
                    {
                        Link = t.child[childKeyField].ToString(),
                        Parent = subData,
                        Child = t.child,
                        Index = parentTable.Rows.IndexOf(subData)
                    });

                var fullOuterSyncQuery = leftSyncQuery
                    .Union(rightSyncQuery, new SyncObjectComparer())
                    .Where(syncRow =>
                    {
                        // With no relation column only matched pairs are kept. Otherwise the
                        // filter keeps child rows with no parent, plus pairs whose parent row
                        // carries this document's link in the relation column.
                        if (string.IsNullOrEmpty(childRelField))
                            return syncRow.Child != null && syncRow.Parent != null;
                        return syncRow.Parent == null ||
                               syncRow.Parent[childRelField].ToString().Trim()
                                   .Equals(_childEditOutcome.Link);
                    });
                var rowsForDelete = new List<DataRow>();
                foreach (var syncObject in fullOuterSyncQuery)
                {
                    // Fills empty child cells from the field rules before the child values are
                    // copied to the parent.
                    ApplyClientValuesToChildRowFields(syncObject.Child, childTable,
                        aliasTransferRule.Value, _fieldsApplyRules);
                    if (string.IsNullOrEmpty(childRelField) && syncObject.Child != null && syncObject.Parent != null)
                    {
                        syncObject.Parent.CopyValues(syncObject.Child);
                    }
                    if (!string.IsNullOrEmpty(childRelField))
                    {
                        if (syncObject.Child != null && syncObject.Parent == null)
                        {
                            DataRow newRow = parentTable.NewRow();
                            newRow.CopyValues(syncObject.Child);
                            parentTable.Rows.Add(newRow);
                        }

                        // A parent row with no child is deleted only if its childKeyField value,
                        // read with FieldInt, is listed for this parent table in
                        // _filteredLinksDictionary; other unmatched parent rows stay.
                        if (syncObject.Child == null && syncObject.Parent != null
                                                     && (_filteredLinksDictionary.ContainsKey(aliasTransferRule.Key) &&
                                                         _filteredLinksDictionary[aliasTransferRule.Key]
                                                             .Contains(syncObject.Parent.FieldInt(childKeyField))))
                            rowsForDelete.Add(syncObject.Parent);

                        // Copies the child values into its matched parent row; a parent row
                        // created just above is skipped by the null-conditional.
                        if (syncObject.Child != null)
                        {
                            syncObject.Parent?.CopyValues(syncObject.Child);
                        }
                    }
                }

                // Deletions are collected first and applied after the loop has finished with the
                // query.
                foreach (var dataRow in rowsForDelete)
                {
                    dataRow.Delete();
                }

                // Removes the deleted rows from the table for good and marks added and updated
                // rows unchanged.
                parentTable.AcceptChanges();
            }

            return new ModalSyncResult
            {
                MinLink = _minLink,
                DocumentEditOutcome = _parentEditOutcome
            };
        }

        /// <summary>
        /// Returns the part after the first dot, or the whole name when there is no dot: "doc.link"
        /// gives "link", "link" gives "link", "a.b.c" gives "b", and null gives an empty string.
        /// </summary>
        private static string SplitRelationColumnName(string columnIdentifier)
        {
            if (columnIdentifier == null) return string.Empty;
            string[] relParts = columnIdentifier.Split('.');
            return relParts.Length > 1 ? relParts[1] : relParts[0];
        }
    }
}
