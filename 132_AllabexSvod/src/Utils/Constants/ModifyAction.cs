namespace Allabex.Svod.Utils.Constants
{
    /// <summary>
    /// What a save does with the record edited: update or edit it, clear it, or answer a request
    /// (accept or reject an account request, approve or reject an edit request, confirm or cancel
    /// a request to edit the requisites).
    /// </summary>
    public enum ModifyAction
    {
        Update,
        Edit,
        Clear,
        Accept,
        Reject,
        ApproveRequest,
        RejectRequest,
        ConfirmRequisitEditingRequest,
        CancelRequisitEditingRequest
    }
}
