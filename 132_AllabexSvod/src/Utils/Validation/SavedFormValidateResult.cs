using System.Text;
using Allabex.Svod.Utils.Enums;

namespace Allabex.Svod.Utils.Validation
{
    /// <summary>
    /// The result of the validation of a saved form (or one of its tables): its level, what was found
    /// (<see cref="ErrorCode"/>), the message (the protocol when the level is an error) and the cell
    /// the finding points to. The form passed when nothing stops it (<see cref="ErrorCode"/> SUCCESS);
    /// it may still carry an error-level protocol.
    /// </summary>
    public class SavedFormValidateResult : ObjectValidateResult
    {
        public SavedFormValidateResult(ValidateResult result, SavedFormValidateErrorCode errorCode, string message)
        {
            Result = result;
            ErrorCode = errorCode;
            Message = new StringBuilder(message ?? string.Empty);
        }

        /// <summary>Level of the result.</summary>
        public ValidateResult Result { get; set; }

        /// <summary>What the validation found.</summary>
        public SavedFormValidateErrorCode ErrorCode { get; set; }

        /// <summary>The message (the protocol) of the validation.</summary>
        public StringBuilder Message { get; private set; }

        /// <summary>The cell the finding points to (null: none).</summary>
        public Allabex.Svod.Utils.Structures.Report.SavedForm.ReportTableCell TableCell { get; set; }

        public override bool IsValid
        {
            get { return ErrorCode == SavedFormValidateErrorCode.SUCCESS; }
            set { }
        }

        /// <summary>The message, then the messages, for a message box.</summary>
        public override string GetMessageForChooseBox()
        {
            string messages = base.GetMessageForChooseBox();
            if (Message.Length == 0)
                return messages;
            return messages.Length == 0 ? Message.ToString() : Message + System.Environment.NewLine + messages;
        }
    }
}
