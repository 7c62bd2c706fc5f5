using System;
using System.ComponentModel;
using System.Reflection;
using System.Text;
using Allabex.Svod.Utils.Enums;

namespace Allabex.Svod.DomainModels.Dictionary.UniDict
{
    /// <summary>
    /// The answer of the check of a universal dictionary before its save: whether it passed,
    /// why not, and the protocol (the message).
    /// </summary>
    public class UniDictItemValidateResult
    {
        public UniDictItemValidateResult(ValidateResult result, UniDictItemValidateErrorCode errorCode, string message)
        {
            Result = result;
            ErrorCode = errorCode;
            Message = new StringBuilder(message ?? string.Empty);
        }

        public ValidateResult Result { get; }

        public UniDictItemValidateErrorCode ErrorCode { get; }

        /// <summary>The protocol of the check.</summary>
        public StringBuilder Message { get; }

        public bool IsValid => Result == ValidateResult.Valid;

        /// <summary>The text for a message box: the description of the reason, then the protocol.</summary>
        public string GetMessageForChooseBox()
        {
            var field = typeof(UniDictItemValidateErrorCode).GetField(ErrorCode.ToString());
            var description = field?.GetCustomAttribute<DescriptionAttribute>()?.Description ?? ErrorCode.ToString();
            return Message.Length == 0 ? description : description + Environment.NewLine + Message;
        }
    }
}
