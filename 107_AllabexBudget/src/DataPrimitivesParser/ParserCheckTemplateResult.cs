using System;

namespace Allabex.Budget.DataPrimitivesParser
{
    /// <summary>
    /// Result of checking a template: whether it can be used, the regular expression it gives, or
    /// what is wrong with it.
    /// </summary>
    [Serializable]
    public class ParserCheckTemplateResult
    {
        public bool Success { get; set; }

        public string Pattern { get; set; }

        public string Message { get; set; }
    }
}
