// Stands in for small enumerations of Infragistics WinForms (commercial, not available here) that the designer
// files set: masked edit and progress bar display modes.
namespace Infragistics.Win.UltraWinMaskedEdit
{
    public enum MaskMode { Raw, IncludeLiterals, IncludePromptChars, IncludeBoth, IncludeLiteralsWithPadding }
}

namespace Infragistics.Win.UltraWinProgressBar
{
    public enum ProgressBarStyle { Default, Continuous, Segmented, SegmentedPartial, Office2007Continuous }
}
