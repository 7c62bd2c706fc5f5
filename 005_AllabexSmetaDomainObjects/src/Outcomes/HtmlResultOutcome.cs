/*
 * Relational outcome carrying an HtmlResult. Its attributes mark it for XML serializer generation
 * and keep HtmlResultData out of caching.
 */
using Allabex.Core.Data;
using Allabex.Core.DomainObjects;
using Allabex.Core.Serialization;

namespace Allabex.Smeta.DomainObjects.Outcomes
{
    [System.SerializableAttribute()]
    [GenerateXmlSerializer]
    public class HtmlResultOutcome : RelationalOutcome
    {
        [UncacheableProperty()]
        public HtmlResult HtmlResultData {get;set;}
    }
}
