using System;

namespace Allabex.Meta.DomainObjects
{
    /// <summary>
    /// Names and values of the attributes of a control schema.
    /// </summary>
    public static class ControlAttributes
    {
        /// <summary>
        /// Values of the "editable" attribute: how a control (or a grid column) may be edited. The first three
        /// take the numbers the macros write: "0" disables the control, "1" makes it editable, "2"
        /// read-only (KSControlMixin).
        /// </summary>
        public enum Editable
        {
            Invisible,
            Disabled,
            ReadOnly,
            None,
            Default,
            ReadWrite,
            Readonly,
            READ_ONLY,
            Read,
            READ,
            AlwaysHide,
            EditableList,
            OnDictionary,
            RowAdd,
            SECURE,
            True,
            False
        }

        /// <summary>
        /// Attribute names.
        /// </summary>
        public static class TagNames
        {
            public const string Editable = "editable";
            public const string ItemSpacing = "itemspacing";
            public const string ItemHorizontal = "itemhorizontal";
        }

        /// <summary>
        /// The attribute value names the editable kind: by its name (in any case) or by its number.
        /// </summary>
        public static bool EqualsEditableAttr(Editable editable, object value)
        {
            if (value == null || value is DBNull)
                return false;
            var text = value.ToString().Trim();
            int number;
            if (int.TryParse(text, out number))
                return number == (int)editable;
            return string.Equals(text, editable.ToString(), StringComparison.OrdinalIgnoreCase);
        }
    }
}
