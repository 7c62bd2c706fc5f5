using System;

namespace Allabex.Core.MonoControls.Grid
{
    /// <summary>
    /// Values are implicit by position, so insert new styles at the end to keep existing stored
    /// values stable.
    /// </summary>
    public enum MonoGridColumnStyle
    {
        Default,
        Edit,
        EditButton,
        CheckBox,
        TriStateCheckBox,
        DropDown,
        DropDownList,
        DropDownValidate,
        Button,
        DropDownCalendar,
        Date,
        DateWithoutDropDown,
        DateWithSpin,
        DateTime,
        DateTimeWithoutDropDown,
        DateTimeWithSpin,
        Color,
        Currency,
        CurrencyNonNegative,
        CurrencyPositive,
        Double,
        DoubleWithSpin,
        DoubleNonNegative,
        DoubleNonNegativeWithSpin,
        DoublePositive,
        DoublePositiveWithSpin,
        Font,
        Image,
        ImageWithShadow,
        Integer,
        IntegerWithSpin,
        IntegerPositive,
        IntegerPositiveWithSpin,
        IntegerNonNegative,
        IntegerNonNegativeWithSpin,
        Time,
        TimeWithSpin,
        TimeZone,
        URL,
        FormattedText,
        FormattedTextEditor,
        TrackBar,
        /// <summary>Numeric cell edited like Double.</summary>
        Numeric,
        /// <summary>Text cell edited through the column's MaskInput.</summary>
        MaskEdit,
        /// <summary>Image cell, centred vertically in its row.</summary>
        ImageAlwaysMiddle,
        /// <summary>Cell edited through a drop-down list, like DropDownList.</summary>
        ComboBox,
        /// <summary>Same as MaskEdit.</summary>
        MaskedEdit
    }
}
