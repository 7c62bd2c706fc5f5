using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;

namespace Allabex.SMU.DomainObjects.Data.Smev
{
    /// <summary>
    /// Параметры алгоритма цифровой подписи DSA
    /// </summary>
    [Serializable]
    [GeneratedCode("System.Xml", "2.0.50727.5420")]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlType(Namespace="http://www.w3.org/2000/09/xmldsig#")]
    public class DSAKeyValueType {
        private byte[] m_gField;
        private byte[] m_jField;
        private byte[] m_pField;
        private byte[] m_pgenCounterField;
        private byte[] m_qField;
        private byte[] m_seedField;
        private byte[] m_yField;

        /// <summary>
        /// Модуль в двоичном представлении
        /// </summary>
        [XmlElement(DataType="base64Binary")]
        public byte[] P {
            get {
                return this.m_pField;
            }
            set {
                this.m_pField = value;
            }
        }

        /// <summary>
        /// Параметр qq в двоичном представлении
        /// </summary>
        [XmlElement(DataType="base64Binary")]
        public byte[] Q {
            get {
                return this.m_qField;
            }
            set {
                this.m_qField = value;
            }
        }

        /// <summary>
        /// Параметр g в двоичном представлении
        /// </summary>
        [XmlElement(DataType="base64Binary")]
        public byte[] G {
            get {
                return this.m_gField;
            }
            set {
                this.m_gField = value;
            }
        }

        /// <summary>
        /// Параметр y в двоичном представлении
        /// </summary>
        [XmlElement(DataType="base64Binary")]
        public byte[] Y {
            get {
                return this.m_yField;
            }
            set {
                this.m_yField = value;
            }
        }

        /// <summary>
        /// Параметр J в двоичном представлении
        /// </summary>
        [XmlElement(DataType="base64Binary")]
        public byte[] J {
            get {
                return this.m_jField;
            }
            set {
                this.m_jField = value;
            }
        }

        /// <summary>
        /// Параметр seed в двоичном представлении
        /// </summary>
        [XmlElement(DataType="base64Binary")]
        public byte[] Seed {
            get {
                return this.m_seedField;
            }
            set {
                this.m_seedField = value;
            }
        }

        /// <summary>
        /// Параметр pgenCounter в двоичном представлении
        /// </summary>
        [XmlElement(DataType="base64Binary")]
        public byte[] PgenCounter {
            get {
                return this.m_pgenCounterField;
            }
            set {
                this.m_pgenCounterField = value;
            }
        }
    }
}
