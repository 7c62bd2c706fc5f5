// Stands in for the enumerations of Infragistics.Win.UltraWinGrid (Infragistics WinForms, commercial, not
// available here) that the designer files and the code set on grids.
namespace Infragistics.Win.UltraWinGrid
{
    public enum ScrollStyle { Deferred, Immediate }

    public enum ScrollBounds { ScrollToLastItem, ScrollToFill }

    public enum HeaderClickAction { Default, Select, SortSingle, SortMulti, ExternalSortSingle, ExternalSortMulti }

    public enum CellClickAction { Default, Edit, RowSelect, CellSelect, EditAndSelectText, ActivateOnly }

    public enum ViewStyleBand { Horizontal, Vertical, OutlookGroupBy }

    public enum ViewStyle { MultiBand, SingleBand }

    public enum SelectType { Default, None, Single, Extended, SingleAutoDrag, ExtendedAutoDrag }

    public enum FilterUIType { Default, HeaderIcons, FilterRow }

    public enum ColumnStyle { Default, Edit, EditButton, CheckBox, DropDown, DropDownList, DropDownValidate, Button, Date, Time, Integer, Double, Currency, URL }

    public enum AutoFitStyle { None, ResizeAllColumns, ExtendLastColumn }

    public enum AllowColSwapping { Default, NotAllowed, WithinBand, WithinGroup }

    public enum AllowColMoving { Default, NotAllowed, WithinBand, WithinGroup }

    public enum AllowAddNew { Default, No, Yes, TemplateOnTop, TemplateOnBottom, FixedAddRowOnTop, FixedAddRowOnBottom, TemplateOnTopWithTabRepeat }

    public enum FilterOperatorLocation { Default, WithOperand, AboveOperand, Hidden }

    public enum FilterOperatorDefaultValue { Default, Equals, NotEquals, LessThan, LessThanOrEqualTo, GreaterThan, GreaterThanOrEqualTo, Like, Match, NotLike, DoesNotMatch, StartsWith, DoesNotStartWith, EndsWith, DoesNotEndWith, Contains, DoesNotContain }

    public enum FilterOperandStyle { Default, None, Disabled, Edit, DropDownList, Combo, UseColumnEditor, FilterUIProvider, FilterCondition }

    public enum FilterClearButtonLocation { Default, Hidden, Row, RowAndCell, RowSelector, Cell }

    public enum ColumnSizingArea { Default, HeadersOnly, CellsOnly, EntireColumn }

    public enum Activation { AllowEdit, ActivateOnly, NoEdit, Disabled }

    public enum RowSelectors { Default, Yes, No }

    public enum SiblingRow { First, Last, Next, Previous }

    public enum ShowExpansionIndicator { Default, Always, Never, CheckOnExpand, CheckOnDisplay }
}
