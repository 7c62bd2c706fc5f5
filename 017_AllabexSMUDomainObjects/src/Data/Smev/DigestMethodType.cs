using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml;
using System.Xml.Serialization;

namespace Allabex.SMU.DomainObjects.Data.Smev
{
    /// <summary>
    /// Идентификатор используемого алгоритма для вычисления хэша
    /// </summary>
    [Serializable]
    [GeneratedCode("System.Xml", "2.0.50727.5420")]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlType(Namespace="http://www.w3.org/2000/09/xmldsig#")]
    public class DigestMethodType {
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
