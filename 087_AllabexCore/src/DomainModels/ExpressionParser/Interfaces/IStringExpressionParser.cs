using System.Data;

namespace Allabex.Core.DomainModels.ExpressionParser.Interfaces
{
    /// <summary>
    /// The condition language of the documents' rules (the forms' conditions and the controls' checks): a text such
    /// as "{summa} > 0 and '{1.status}' != 'Проект'" whose references are put in from the document's data, then
    /// checked as <see cref="Allabex.Core.Utils.MacroUtils.ParseCondition"/> checks it.
    /// </summary>
    public interface IStringExpressionParser
    {
        /// <summary>
        /// 1 when the condition holds for the row, 0 when it does not, -1 when it cannot be read: {COLUMN} is the
        /// row's column, {N.COLUMN} the column of the first row of table N (from 1) of the row's data set.
        /// </summary>
        int ParseCondition(string condition, DataRow row);
    }
}
