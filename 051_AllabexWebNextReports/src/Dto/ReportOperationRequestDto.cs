/*
 * Request for a report operation that carries the outcome, identifier, mode, name and selection
 * options. Through ISanitizable, a supplied sanitizer can rewrite the free-text name.
 */
using Allabex.Core.Data.Extensions;
using Allabex.Core.Data.Sanitizer;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.WebNext.ModelBinders.Sanitizing;
using Allabex.Reports.DomainObjects;

namespace Allabex.WebNext.Reports.Dto
{
    public class ReportOperationRequestDto : ISanitizable
    {
        public ReportOutcome outcome { get; set; }
        public ReportIdentifier identifier { get; set; }
        public string mode { get; set; }
        public string name { get; set; }
        public bool? createOtbor { get; set; }
        public string treeOtbor { get; set; }
        public bool? filter { get; set; }
        /// <summary>
        /// Only name goes through the sanitizer. It is replaced only when the sanitizer reports a
        /// change, so every other field stays as it was sent.
        /// </summary>
        public void Sanitize(IHtmlSanitizer sanitizer)
        {
            var (newValue, isSanitized) = sanitizer.SanitizeString(name);
            if (isSanitized)
            {
                name = newValue;
            }
        }
    }
}
