/*
 * Turns one row, given as column values keyed by column name, into a single computed value. The
 * KBK variant joins eight configured code columns into one fixed-position string.
 */
using System.Collections.Generic;

namespace Allabex.WebNext.GZ.Models.GridImport
{
    public abstract class Calculate
    {
        public abstract object Execute(Dictionary<string, object> row);
    }

    /// <summary>
    /// Преобразует КБК выбитые в колонки в ряд чисел
    /// </summary>
    public class KbkCalculate : Calculate
    {
        public string Dep { get; set; }
        public string Div { get; set; }
        public string Tgt { get; set; }
        public string Exp { get; set; }
        public string Item { get; set; }
        public string AddBk { get; set; }
        public string Lcl { get; set; }
        public string Prg { get; set; }

        public override object Execute(Dictionary<string, object> row)
        {
            // Each part is padded on the left with spaces to a fixed width: 3, 4, 10, 3, 3, 20, 20
            // and 20, for 83 characters in all. A missing column gives only spaces, and a Dep
            // value of 75 becomes " 75". A value longer than its width is kept whole and shifts
            // the later parts.
            var dep = (row.ContainsKey(Dep) ? row[Dep].ToString() : "").PadLeft(3);
            var div = (row.ContainsKey(Div) ? row[Div].ToString() : "").PadLeft(4);
            var tgt = (row.ContainsKey(Tgt) ? row[Tgt].ToString() : "").PadLeft(10);
            var exp = (row.ContainsKey(Exp) ? row[Exp].ToString() : "").PadLeft(3);
            var item = (row.ContainsKey(Item) ? row[Item].ToString() : "").PadLeft(3);
            var addBk = (row.ContainsKey(AddBk) ? row[AddBk].ToString() : "").PadLeft(20);
            var lcl = (row.ContainsKey(Lcl) ? row[Lcl].ToString() : "").PadLeft(20);
            var prg = (row.ContainsKey(Prg) ? row[Prg].ToString() : "").PadLeft(20);

            return $"{dep}{div}{tgt}{exp}{item}{addBk}{lcl}{prg}";
        }
    }
}
