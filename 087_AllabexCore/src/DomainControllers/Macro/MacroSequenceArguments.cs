namespace Allabex.Core.DomainControllers.Macro
{
    /// <summary>
    /// Names of the arguments a macro sequence carries besides the parameters of its functions.
    /// </summary>
    public static class MacroSequenceArguments
    {
        /// <summary>What the view that runs the macro shows (its outcome info).</summary>
        public const string OutcomeInfo = "OUTCOMEINFO";

        /// <summary>The view that runs the macro.</summary>
        public const string SourceView = "SOURCEVIEW";

        /// <summary>The state of the control the macro runs for.</summary>
        public const string CurrentControlState = "CURRENTCONTROLSTATE";

        /// <summary>The dictionary call the macro answers.</summary>
        public const string DictionaryArguments = "DICTIONARYARGUMENTS";

        /// <summary>The state of the dictionary call.</summary>
        public const string StateDictionaryInfo = "STATEDICTIONARYINFO";

        /// <summary>Collects the result of the steps.</summary>
        public const string ResultBuilder = "RESULTBUILDER";

        /// <summary>A dictionary of plain values handed between the steps.</summary>
        public const string SimpleDictionary = "SIMPLEDICTIONARY";
    }
}
