/*
 * Builds, for one grid, the column layout and lookup dictionaries that both export and import rely
 * on. InitGridImportContext must run before anything reads the properties. It turns the client's
 * column list into GridSettings and loads the XML import settings for the grid's object code and
 * alias. It then walks the non-calculated configured fields, merges each one with its matching
 * client column into an ExportColumn, and loads a dictionary table where one is configured.
 * GridImportManager reads the results afterwards from GridSettings, GridImportSettings,
 * Dictionaries and Table.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Serialization;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.OutcomeFilters;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.Exceptions;
using Allabex.Core.WebNext.Models.Core;
using Allabex.Core.WebNext.Models.Utils;
using Allabex.Utilities;
using Allabex.WebNext.GZ.Models.Utils;
using Utils = Allabex.Core.WebNext.Models.Utils.Utils;

namespace Allabex.WebNext.GZ.Models.GridImport
{
    internal class GridImportContext
    {
        public GridSettings GridSettings { get; private set; }
        public GridImportSettings GridImportSettings { get; private set; }
        /// <summary>
        /// Keyed by the field name as written in the settings. A field gets an entry only when its
        /// dictionary load returned a table.
        /// </summary>
        public Dictionary<string, DataTable> Dictionaries { get; private set; }
        public ExportTable Table { get; private set; }


        public async Task InitGridImportContext(UserSession user, DictionaryAdapter dictionaryAdapter, SettingsAdapter settingsAdapter, GridPrintIdentifier identifier, CancellationToken cancellationToken)
        {
            GridSettings = GetGridSettings(identifier);
            GridImportSettings = await GetGridImportSettingsAsync(GridSettings.ObjectCode, GridSettings.Alias, settingsAdapter, cancellationToken);
            Dictionaries = new Dictionary<string, DataTable>();
            var tableColumns = new List<ExportColumn>();

            // Calculated fields get no table column here. Every other field is considered and may
            // still be dropped by the checks below.
            foreach (var field in GridImportSettings.Fields.Where(f => f.Calculate == null))
            {
                GridColumn gridColumn = GridSettings.Columns.FirstOrDefault(c => string.Equals(c.Name, field.Name, StringComparison.OrdinalIgnoreCase));
                // A field is kept if the client sent a column with the same name
                // (case-insensitive) or if the settings give it its own title.
                if (gridColumn == null && string.IsNullOrEmpty(field.Title))
                    continue;

                gridColumn ??= new GridColumn();
                // The column is dropped only when it is hidden both in the settings and in the
                // grid. Visibility in either one keeps it.
                if (!field.Visible && !gridColumn.Visible)
                {
                    continue;
                }

                //create export table
                var tableColumn = new ExportColumn
                {
                    Name = field.Name,
                    Title = field.Title ?? gridColumn.Title,
                    Width = field.Width > 0 ? field.Width : gridColumn.Width <= 0 ? null : gridColumn.Width
                };

                // The settings type code wins over the grid's code. "D" maps to date, "B" to
                // boolean, "N" and "Y" to number, and anything else, including null, to string.
                switch (string.IsNullOrEmpty(field.Type) ? gridColumn.Type : field.Type)
                {
                    case "D":
                        tableColumn.ColumnType = ExportColumnType.Date;
                        break;
                    case "B":
                        tableColumn.ColumnType = ExportColumnType.Boolean;
                        break;
                    case "N":
                    case "Y":
                        tableColumn.ColumnType = ExportColumnType.Number;
                        break;
                    default:
                        tableColumn.ColumnType = ExportColumnType.String;
                        break;
                }
                
                //create and fill dictionary
                if (field.Dictionary != null)
                {
                    // The grid column's dictValue is copied into the shared settings object before
                    // loading, so the parameters sent to the dictionary come from the client
                    // request.
                    field.Dictionary.ParamValues = gridColumn.ParamValues;
                    DataTable dictData = await GetDictAsync(dictionaryAdapter, GridSettings.ObjectCode, field.Dictionary, cancellationToken);

                    if (dictData != null)
                    {
                        if (field.Dictionary.Parent != null)
                        {
                            // The parent is looked up by exact, case-sensitive name among all
                            // configured fields, calculated ones included.
                            GridImportField parentField = GridImportSettings.Fields.FirstOrDefault(f => f.Name == field.Dictionary.Parent.Name);

                            if (parentField == null)
                                throw new Exception(string.Format("Не корректные настройки, не найдено поле с кодом {0}", field.Dictionary.Parent.Name));

                            if (parentField != null)
                            {
                                DataView view = dictData.DefaultView;

                                // Sorting the view and calling ToTable yields a sorted copy, which
                                // replaces the loaded table for everything that follows.
                                view.Sort = field.Dictionary.Parent.ColumnName;
                                dictData = view.ToTable();
                                tableColumn.Parent = new ExportRelation {Name = field.Dictionary.Parent.Name, DictColumnName = field.Dictionary.Parent.ColumnName};
                            }
                        }

                        // The table is stored first so that the column's wrapper and later import
                        // lookups work on the same table instance.
                        Dictionaries[field.Name] = dictData;
                        tableColumn.DictColumnName = field.Dictionary.ColumnName;
                        tableColumn.Dictionary = new DataTableWrapper(Dictionaries[field.Name]);
                    }
                }

                tableColumns.Add(tableColumn);
            }

            // The sheet title falls back in order: the import settings title, then the grid title,
            // then a fixed default sheet name.
            Table = new ExportTable
            {
                Name = "grid",
                Title = GridImportSettings.Title ?? GridSettings.Title ?? "Лист 1",
                Columns = tableColumns
            };

        }

        /// <summary>
        /// Reads the XML stored under a fixed setting key for the object code, deserializes it and
        /// returns the entry whose Alias matches exactly. If no entry matches, First throws. That
        /// case, and any read or parse failure, is rethrown as a SoftException naming the object
        /// code and alias.
        /// </summary>
        public async Task<GridImportSettings> GetGridImportSettingsAsync(string objectCode, string alias, SettingsAdapter settingsAdapter, CancellationToken cancellationToken)
        {
            try
            {
                var str = await settingsAdapter.GetValueAsync(objectCode, "NASTR_GRID_IMPORT", cancellationToken);
                GridImportSettingsList settings = (GridImportSettingsList) new XmlSerializer(typeof(GridImportSettingsList)).Deserialize(new StringReader(str));

                return settings?.Settings.First(s => s.Alias == alias);
            }
            catch (Exception e)
            {
                throw new SoftException($"#MSG#Не найдены настройки для экспорта/импорта таблицы; ObjectCode: {objectCode}; alias: {alias}", e);
            }
        }

        /// <summary>
        /// Row-number columns and columns without fieldData are skipped. A missing width becomes 0,
        /// a column counts as visible unless "hidden" converts to true, and a missing dictValue
        /// becomes an empty string.
        /// </summary>
        private static GridSettings GetGridSettings(GridPrintIdentifier identifier)
        {
            var columns = identifier.columns
                .Where(column => !column.ContainsKey("xtype") || column["xtype"]?.ToString() != "rownumberer")
                .Where(column => column.ContainsKey("fieldData") && column["fieldData"] != null)
                .Select(column => new GridColumn
                {
                    Name = column["fieldData"].ToString(),
                    Title = column.ContainsKey("text") && column["text"] != null ? column["text"].ToString() : string.Empty,
                    Type = column.XTypeChar(),
                    Width = column.ContainsKey("width") && column["width"] != null ? Allabex.Utilities.Utils.ConvertToInt(column["width"]) : 0,
                    Visible = !(column.ContainsKey("hidden") && BoolConvertUtils.ConvertToBool(column["hidden"])),
                    ParamValues = column.ContainsKey("dictValue") && column["dictValue"] != null ? column["dictValue"].ToString() : string.Empty
                })
                .ToList();

            return new GridSettings
            {
                Columns = columns,
                ObjectCode = identifier.objectCode,
                Alias = identifier.alias
            };
        }

        /// <summary>
        /// Loads the dictionary with the caller's object code in the filter. The object parameters
        /// are built by pairing ParamNames with ParamValues. Returns the first result table, or
        /// null when there is no data or no table. Any exception is rethrown wrapped with the
        /// dictionary's object code.
        /// </summary>
        private async Task<DataTable> GetDictAsync(DictionaryAdapter dictionaryAdapter, string callerCode, Dictionary dict, CancellationToken cancellationToken)
        {
            try
            {
                var di = new DictionaryIdentifier
                {
                    ObjectCode = dict.ObjectCode,
                    FilterData =
                    {
                        DocCode = callerCode,
                        GridAlias = "1"
                    },
                    ObjectParameters = dict.ParamNames.StringDictionaryBySv(dict.ParamValues),
                    User = 0,
                    Links = null
                };

                DocumentListOutcome list = await dictionaryAdapter.LoadOutcomeAsync(di, cancellationToken);

                if (list.Data != null && list.Data.Tables.Count > 0)
                {
                    return list.Data.Tables[0];
                }
            }
            catch (Exception e)
            {
                throw new Exception("Ошибка при получении справочника; ObjectCode: " + dict.ObjectCode, e);
            }

            return null;
        }
    }
}
