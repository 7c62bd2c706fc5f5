namespace Allabex.Svod.Utils.Enums
{
    /// <summary>
    /// What a report calculation screen does: checks of the control sums inside a report or between
    /// reports (their protocols, in the desktop or the web client), checks of limits and instructions,
    /// the autofill, the consolidation and the svod of reports. The screens of different generations
    /// name the same actions differently; each name is its own action.
    /// </summary>
    public enum ActionType
    {
        None = 0,
        CHECK,
        CheckKS,
        CheckKs,
        CheckKsInside,
        CheckInside,
        CheckMDKS,
        KSCheckInside,
        KSCheckOutside,
        KSCheckGenerateProtocol,
        CHECK_DOCUMENT_INSIDE_KS,
        CHECK_INTERDOCUMENT_KS,
        ControlDocumentInside,
        ControlDocumentOutside,
        CheckWebKSInside,
        CheckWebKSOutside,
        CheckOutsideKSProtocol,
        SavedFormCheckKs,
        SavedFormCheckInstructions,
        CheckLimit,
        VdksReport,
        Autofill,
        AUTOFILL,
        Consolidation,
        Svod
    }
}
