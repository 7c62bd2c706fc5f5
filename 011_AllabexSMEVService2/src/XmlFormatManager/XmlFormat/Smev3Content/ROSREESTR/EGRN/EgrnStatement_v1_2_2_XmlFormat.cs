/*
 * Adapts the shared EGRN statement processing to the 1.2.2 response type with info type Rr2Zpv122.
 * It writes the request number, the response state and its description into the egrn_data row.
 * Free-form state parameters become a key-to-value dictionary and are stored as one XML string
 * column. The nested list and struct types write that string and read it back.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using Allabex.SMEV.DomainObjects.Smev3;
using Allabex.SMEV.Service2.XmlFormatManager.XmlProcessing;
using Allabex.SMEV.Utils.Extensions;
using Allabex.SMEV.Utils.Extensions.Data;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_2_2;
using Allabex.SMEV.XML.Serialization;

namespace Allabex.SMEV.Service2.XmlFormatManager.XmlFormat.Smev3Content.ROSREESTR.EGRN
{
    public class EgrnStatement_v1_2_2_XmlFormat(
        XmlDocumentProcessing documentProcessing,
        IParentXmlFormat parentFormat,
        XmlElement element,
        Smev3XmlFormatDeps deps)
        : EgrnStatement_XmlFormat<EgrnStatement_v1_2_2.responseType>(documentProcessing, parentFormat, element, deps)
    {
        protected override Smev3InfoType GetInfoType => Smev3InfoType.Rr2Zpv122;

        protected override void FillData(int linkInResp, DataRow row, EgrnStatement_v1_2_2.responseType response, List<AttachmentData> attachmentXmlDocuments)
        {
            row.SetValue("request_number", response.RequestNumber);
            
            row.SetValue("response_state_code", response.State?.Code);
            row.SetValue("response_state_name", response.State?.Name);
            row.SetValue("response_state_descr", response.StateDescription);
            // ToDictionary throws ArgumentException if two parameters share a key. A missing
            // StateParameter gives a null dictionary, and Serialize then returns null for the
            // column.
            var stateParameters = response.StateParameter?.ToDictionary(p => p.Key, p => p.Value);
            var serialized = ResponseStateParameters.Serialize(stateParameters);
            row.SetValue("response_state_params", serialized);
        }
        
        /// <summary>
        /// A list subclass, so the whole parameter set serializes under one StateParameters root
        /// element.
        /// </summary>
        [Serializable]
        [XmlRoot("StateParameters")]
        public class ResponseStateParameters : List<ResponseStateParameter>
        {
            public ResponseStateParameters()
            {
            }

            public ResponseStateParameters(IEnumerable<ResponseStateParameter> collection) : base(collection)
            {
            }
            
            public static string Serialize(Dictionary<string, string> dictionary)
            {
                if (dictionary == null)
                    return null;

                var parameters = dictionary.Select(pair => new ResponseStateParameter { Key = pair.Key, Value = pair.Value });
                var stateParameters = new ResponseStateParameters(parameters);
                return Serializer.SerializeToXmlString(stateParameters, EncodingExtension.UTF8, null);
            }
            
            /// <summary>
            /// Reverses Serialize: null or empty text gives null, and a stored string with repeated
            /// keys makes ToDictionary throw.
            /// </summary>
            public static Dictionary<string, string> Deserialize(string parameters)
            {
                if (string.IsNullOrEmpty(parameters))
                    return null;

                var stateParameters = Serializer.DeserializeFromXmlString<ResponseStateParameters>(parameters);
                return stateParameters.ToDictionary(parameter => parameter.Key, parameter => parameter.Value);
            }
        }
        
        /// <summary>
        /// With XmlSerializer, each entry becomes a Parameter element that carries the key in its
        /// key attribute and the value as its text.
        /// </summary>
        [Serializable]
        [XmlType(TypeName = "Parameter")]
        public struct ResponseStateParameter
        {
            [XmlAttribute("key")]
            public string Key { get; set; }
            
            [XmlText]
            public string Value { get; set; }

            public ResponseStateParameter(string key, string value)
            {
                Key = key;
                Value = value;
            }

            public override string ToString() => $"[{Key}, {Value}]";
        }
    }
}
