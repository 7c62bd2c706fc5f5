/*
 * Declares the mf-date-convertor element as a row-layer action that returns null when read and
 * leaves the row unchanged when written. Beyond those two members it only offers construction from
 * XML and its qualified name.
 */
using System.Data;
using System.Xml.Linq;
using Allabex.Core.EOD.Models;
using Allabex.Core.EOD.Models.DocumentTransformer.TransformTemplate;
using Allabex.Core.EOD.Models.DocumentTransformer.TransformTemplate.Elements;

namespace Allabex.Svod.DomainPresenters.DocumentTransformer.TransformElements
{
    [NameSpace("mf-date-convertor", "urn:allabex:svod:eod:transform")]
    public class X_MfDateConvertor : TransformXContainer, ITransformActionRowLayer
    {
        const string NAME = "mf-date-convertor";

        public X_MfDateConvertor(XElement element) : base(element)
        {
        }

        public object[] GetValue(DataRow row, TransformStatus status)
        {
            return null;
        }

        public void SetValue(DataRow row, object[] obj, TransformStatus status)
        {
        }

        public static TransformXContainer Create(XElement element)
        {
            return new X_MfDateConvertor(element);
        }

        /// <summary>
        /// The element is matched by the local name mf-date-convertor within the namespace passed
        /// in.
        /// </summary>
        public static XName GetXName(string baseNs)
        {
            return XName.Get(NAME, baseNs);
        }
    }
}
