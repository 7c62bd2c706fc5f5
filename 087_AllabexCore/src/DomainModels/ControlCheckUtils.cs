using System;
using System.Collections.Generic;
using System.Data;
using Allabex.Core.DomainModels.ExpressionParser.Interfaces;
using Allabex.Core.DomainObjects;

namespace Allabex.Core.DomainModels
{
    /// <summary>
    /// The control rules of a document's form, checked on the document's data before it is saved, as the desktop
    /// form checks its fields: a control with "allowempty=false" must have its column filled in each row of its
    /// table; a control with "control" (a condition of <see cref="IStringExpressionParser"/>'s language, e.g.
    /// "{summa} > 0") must have it hold for each row of its table. A control whose table or column the data does
    /// not have is not checked.
    /// </summary>
    public static class ControlCheckUtils
    {
        /// <summary>
        /// The controls whose rules fail, by name, with what is wrong ("Поле "Сумма" не может быть пустым", or the
        /// control's "controlmessage", or the condition that does not hold); empty when every rule holds.
        /// </summary>
        public static Dictionary<string, string> ControlCheck(IStringExpressionParser parser, ControlSchemasDictionary controlSchemas, DocumentEditOutcome outcome)
        {
            var failed = new Dictionary<string, string>();
            var data = outcome?.Data;
            if (data == null || controlSchemas == null)
                return failed;

            foreach (var pair in controlSchemas)
            {
                var schema = pair.Value;
                if (string.IsNullOrEmpty(schema.TableName) || !data.Tables.Contains(schema.TableName))
                    continue;
                var table = data.Tables[schema.TableName];
                var name = $"Поле \"{(string.IsNullOrEmpty(schema.Caption) ? pair.Key : schema.Caption)}\"";
                schema.Attributes.TryGetValue("allowempty", out var allowEmpty);
                schema.Attributes.TryGetValue("control", out var condition);
                var required = string.Equals(allowEmpty?.Trim(), "false", StringComparison.OrdinalIgnoreCase)
                               && !string.IsNullOrEmpty(schema.ColumnName) && table.Columns.Contains(schema.ColumnName);

                foreach (DataRow row in table.Rows)
                {
                    if (row.RowState == DataRowState.Deleted)
                        continue;
                    if (required && (row[schema.ColumnName] is DBNull || string.IsNullOrWhiteSpace(Convert.ToString(row[schema.ColumnName]))))
                    {
                        failed[pair.Key] = name + " не может быть пустым";
                        break;
                    }
                    if (!string.IsNullOrWhiteSpace(condition) && parser.ParseCondition(condition, row) != 1)
                    {
                        failed[pair.Key] = schema.Attributes.TryGetValue("controlmessage", out var message) && !string.IsNullOrEmpty(message)
                            ? message
                            : $"{name}: не выполнено условие {condition}";
                        break;
                    }
                }
            }
            return failed;
        }
    }
}
