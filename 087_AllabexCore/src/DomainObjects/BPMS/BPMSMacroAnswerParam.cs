using System;

namespace Allabex.Core.DomainObjects.BPMS
{
    /// <summary>
    /// How a macro of the business process service ended: its error code ("0": none) and the error's message.
    /// </summary>
    [Serializable]
    public class BPMSMacroAnswerParam
    {
        /// <summary>The error code; "0" when the macro ended without an error.</summary>
        public string Error { get; set; }

        /// <summary>The message of the error.</summary>
        public string ErrorMsg { get; set; }
    }
}
