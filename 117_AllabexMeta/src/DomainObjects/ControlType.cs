using System;

namespace Allabex.Meta.DomainObjects
{
    /// <summary>
    /// Kind of a control of a document form, and for the columns of a grid the way the column maps to the
    /// data (the Map values; a simple mapping has the MapSimple bit).
    /// </summary>
    [Flags]
    public enum ControlType
    {
        None = 0,
        TextBoxEdit = 1,
        Label = 2,
        RelationTextBox = 3,
        RelationDateTime = 4,
        FileChooser = 5,
        DateTimeDate = 6,
        DateTimeDateTime = 7,
        DateTextBox = 8,
        CheckBox = 9,
        ComboBox = 10,
        OptionSet = 11,
        NumericUpDown = 12,
        MaskedTextBox = 13,
        GroupBox = 14,
        Grid = 15,
        TabPage = 16,
        TabControl = 17,
        Button = 18,
        Panel = 19,
        LineHorizontal = 20,
        LineVertical = 21,
        PanelFirst = 22,
        PanelSecond = 23,
        PeriodEditor = 24,
        TimeEditor = 25,
        OLE = 26,
        CartMTX = 27,
        CartCSD = 28,
        CartREG = 29,
        CartMOS = 30,
        CartGMC = 31,
        CartDCL = 32,
        CartOAG = 33,
        EDoc = 34,
        TableEditor = 35,
        Numeric = 36,
        Date = 37,
        DateTime = 38,
        Decimal = 39,
        DecimalProp = 40,
        Int = 41,
        VarChar = 42,
        VarChar2 = 43,

        MapSimple = 0x1000,
        MapBool = MapSimple | 0x100,
        MapSCurrency = MapSimple | 0x200,
        MapForeign = 0x2000
    }
}
