using System;

namespace Allabex.Core.DomainObjects.BPMS
{
    /// <summary>
    /// What a macro of the business process service gave: its documents, each row with its text (e.g. a data set as XML).
    /// </summary>
    [Serializable]
    public class BPMSMacroAnswerData
    {
        /// <summary>The documents the macro gave.</summary>
        public Doc Docs { get; set; }

        /// <summary>The documents of an answer: their rows.</summary>
        [Serializable]
        public class Doc
        {
            public Row[] Rows { get; set; }
        }

        /// <summary>A row of the documents of an answer.</summary>
        [Serializable]
        public class Row
        {
            /// <summary>The text of the row.</summary>
            public RowVarText VarText { get; set; }

            /// <summary>The text of a row.</summary>
            [Serializable]
            public class RowVarText
            {
                public string Value { get; set; }
            }
        }
    }
}
