/*
 * XML-mapped description of one grid field in the import/export settings. It holds name, title,
 * width and type overrides, an optional lookup dictionary, and an optional calculation read from a
 * KBK element as KbkCalculate. It also carries the read-only, order and visibility settings.
 */
using System;
using System.Xml.Serialization;
using Allabex.Core.WebNext.Models.Utils;

namespace Allabex.WebNext.GZ.Models.GridImport
{
    [System.Serializable]
    public class GridImportField
    {
        [XmlElement]
        public string Name { get; set; }

        [XmlElement]
        public string Title { get; set; }

        [XmlElement]
        public int Width { get; set; }

        [XmlElement]
        public string Type { get; set; }

        [XmlElement]
        public Dictionary Dictionary { get; set; }

        [XmlElement("KBK", typeof(KbkCalculate))]
        public Calculate Calculate { get; set; }

        [XmlElement]
        public bool Readonly { get; set; }

        [XmlElement]
        public int Order { get; set; }

        [XmlElement]
        public bool Visible { get; set; }
    }
}
