/*
 * Applies per-column display settings from a document schema to MonoGrid columns. The grid-level
 * extension passes the schema's control entries to the collection overload. That overload matches
 * each entry to a column by name and sets style, format or mask by control type. It then merges
 * attribute flags into the column's Tag, and lets an entry's own input mask override what the type
 * set.
 */
using System;
using System.Collections.Generic;
using Allabex.Core.MonoControls.Grid;
using Allabex.Core.MonoControls;
using Allabex.Meta.DomainObjects;
using Allabex.Core.DomainObjects.Settings;
using Allabex.Core.Collections;

namespace Allabex.Meta.MonoViews.Utils
{
    /// <summary>
    /// Утилиты для MonoGrid
    /// </summary>   
	public static class GridUtils
	{
        /// <summary>
        /// Применяет к колонкам грида свойства, описанные в схеме.
        /// </summary>
        /// <param name="ultraGrid">Объект MonoGrid для которого</param>
        /// <param name="documentSchema">Схема колонок.</param>
        public static void SetColumnsPropertiesBySchema(this MonoGridControl ultraGrid, DocumentSchemaOutcome2 documentSchema)
        {
            // A null schema leaves every column untouched.
            if (documentSchema == null)
                return;

            SetColumnsPropertiesBySchema(ultraGrid.Columns, documentSchema.ControlSchemas.Values, false);
        }

        /// <summary>
        /// Применяет к колонкам грида свойства, описанные в схеме.
        /// </summary>
        /// <param name="columns">адрес объекта грида</param>
        /// <param name="columnsScheme">схема</param>
        /// <param name="hideNotFound">Признак, не описана ли колонка в схеме</param>
        public static void SetColumnsPropertiesBySchema(this MonoColumnsCollection columns, System.Collections.ICollection columnsScheme, bool hideNotFound)
        {
            // A null collection means no changes; each element is cast to ControlSchema2, so the
            // collection must hold only that type.
            if (columnsScheme == null)
                return;
            foreach (ControlSchema2 item in columnsScheme)
            {
                // Entries naming a column the grid lacks are skipped before the indexer is used;
                // grid columns without an entry keep their settings.
                if (columns.IndexOf(item.ColumnName) < 0)
                    continue;
                    
                MonoGridColumn column = columns[item.ColumnName];
                // Types not listed here, such as Numeric, leave the column style and format as
                // they were.
                switch (item.Type)
                {
                       case ControlType.Decimal:
                           column.Style = MonoGridColumnStyle.Numeric;
                           // Two decimals with group separators, for example 1234567.891 gives
                           // 1,234,567.89 under an invariant culture; DecimalProp keeps four.
                           column.Format = "##,###,##0.00";
                           break;
                       case ControlType.DecimalProp:
                           column.Style = MonoGridColumnStyle.Numeric;
                           column.Format = "##,###,##0.0000";
                           break;
                       case ControlType.VarChar:
                       case ControlType.VarChar2:
                            column.Style = MonoGridColumnStyle.Default;
                            break;
                       case ControlType.Date:
                           column.Style = MonoGridColumnStyle.MaskEdit;
                           column.MaskInput = "dd.mm.yyyy";
                           break;
                       case ControlType.DateTime:
                           column.Style = MonoGridColumnStyle.MaskEdit;
                           column.MaskInput = "dd.mm.yyyy hh:mm:ss";
                           break;
                       case ControlType.Int:
                           column.Style = MonoGridColumnStyle.CheckBox;
                            break;
                }
                //установка свойств из атрибутов
                SetColumnsPropertiesByAttributes(column, item.Attributes);
                //установка маски (если задана)
                if (!string.IsNullOrEmpty(item.InputMask))
                {
                    // Runs after the type switch, so a schema mask replaces the MaskInput set for
                    // Date or DateTime; Numeric columns also take the mask as display format.
                    if (item.Type == ControlType.Numeric)
                        column.Format = item.InputMask;

                    // Turns X or x into & and escapes slash and dot with a backslash, so
                    // "99/99.XX" becomes "99\/99\.&&".
                    column.MaskInput = item.InputMask.Replace('X', '&').Replace('x', '&').Replace("/", "\\/").Replace(".", "\\.");
                }
            }
            
        }

        public static void SetColumnsPropertiesByAttributes(MonoGridColumn column, SerializableDictionary<string, string> attributes)
        {
            if(attributes == null)
                return;
            // Only the value "True", in any letter case, sets the flag; other values or a missing
            // key leave Tag unchanged.
            if (attributes.ContainsKey("disableautosize") && attributes["disableautosize"].Equals("True", StringComparison.OrdinalIgnoreCase))
            {
                // An existing mask in Tag keeps its other bits with DisableAutoSize added; any
                // other Tag value, null included, is replaced by the single flag.
                if (column.Tag is GridColumnSettingsMask)
                {
                    column.Tag = (GridColumnSettingsMask)column.Tag | GridColumnSettingsMask.DisableAutoSize;
                }
                else
                {
                    column.Tag = GridColumnSettingsMask.DisableAutoSize;
                }
            }
       }

        public static void SetColumnPropertiesMultiBand(this MonoGridControl ultraGrid, bool hideChecked, bool readOnly, List<ControlSchema2> columnsScheme)
		{
        }
    }
}
