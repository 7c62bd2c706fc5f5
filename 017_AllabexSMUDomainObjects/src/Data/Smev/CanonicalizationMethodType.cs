using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml;
using System.Xml.Serialization;

namespace Allabex.SMU.DomainObjects.Data.Smev
{
    /// <summary>
    /// Идентификатор используемого алгоритма нормализации
    /// </summary>
    [Serializable]
    [GeneratedCode("System.Xml", "2.0.50727.5420")]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlType(Namespace="http://www.w3.org/2000/09/xmldsig#")]
    public class CanonicalizationMethodType {
        private string m_algorithmField;
        private XmlNode[] m_anyField;

        /// <summary>
        /// Элемент для включения любых данных, определяемых алгоритмом (если требуется)
        /// </summary>
        [XmlText()]
        [XmlAnyElement()]
        public XmlNode[] Any {
            get {
                return this.m_anyField;
            }
            set {
                this.m_anyField = value;
            }
        }

        /// <summary>
        /// Идентификатор алгоритма нормализации для подписываемых данных. Применяется 
        /// алгоритмами цифровой подписи из https://www.w3.org/2000/09/xmldsig#alg/digital-signature/#SigAlg.
        /// </summary>
        [XmlAttribute(DataType="anyURI")]
        public string Algorithm {
            get {
                return this.m_algorithmField;
            }
            set {
                this.m_algorithmField = value;
            }
        }
    }
}
