using System;

namespace Allabex.Core.DomainObjects.BPMS
{
    /// <summary>
    /// The request (XML) to run a macro of the business process service: the macro (<see cref="Macro"/>) and its procedure.
    /// </summary>
    [Serializable]
    public class BPMSMacroRequest
    {
        /// <summary>The macro to run.</summary>
        public RequestMacro Macro { get; set; }

        /// <summary>The macro of a request.</summary>
        [Serializable]
        public class RequestMacro
        {
            /// <summary>The procedure the macro runs.</summary>
            public MacroProc Proc { get; set; }

            /// <summary>The procedure of a macro.</summary>
            [Serializable]
            public class MacroProc
            {
                /// <summary>The name of the procedure.</summary>
                public string Name { get; set; }
            }
        }
    }
}
