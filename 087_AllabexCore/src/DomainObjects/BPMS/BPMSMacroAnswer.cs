using System;

namespace Allabex.Core.DomainObjects.BPMS
{
    /// <summary>
    /// The answer (XML) of a macro the business process service ran: what the macro gave (<see cref="Data"/>) and how it
    /// ended (<see cref="Param"/>).
    /// </summary>
    [Serializable]
    public class BPMSMacroAnswer
    {
        /// <summary>What the macro gave (its documents).</summary>
        public BPMSMacroAnswerData Data { get; set; }

        /// <summary>How the macro ended.</summary>
        public BPMSMacroAnswerParam Param { get; set; }
    }
}
