namespace Allabex.SMEV.XML.Data.XML.Smev3.ZAGS.ZagsRogdInf.v4_0_1
{
    public class ZagsRogdInf_v4_0_1
    {
        public const string NAMESPACE = "urn://x-artefacts-zags-rogdinf/root/112-51/4.0.1";

        public static readonly string XSD = AssemblyResources.GetResourceUri("Resources/XSD/Smev3/ZAGS/ZagsRogdInf/v4_0_1/zags-rogdinf-ru-root.xsd");
        public static readonly string XSL = AssemblyResources.GetResourceUri("Resources/XSL/Smev3/ZAGS/ZagsRogdInf/ZagsRogdInf_v4_0_1.xsl");

        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="urn://x-artefacts-zags-rogdinf/root/112-51/4.0.1")]
        [System.Xml.Serialization.XmlRootAttribute(Namespace="urn://x-artefacts-zags-rogdinf/root/112-51/4.0.1", IsNullable=false)]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.SerializableAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        public class ROGDINFRequest : ZagsInf.ZagsInfRequest<ZagsRogdInf_v4_0_1.СведЗапрос>
        {
            public ROGDINFRequest()
            {
                Namespaces.Add("z", NAMESPACE);
                Namespaces.Add("zt", $"urn://x-artefacts-zags-rogdinf/types/4.0.1");

                ТипАГС = ТипАГС.CODE_01;
            }

            [System.Xml.Serialization.XmlElementAttribute("СведОсн")]
            public new ZagsRogdInf_v4_0_1.СведОсн СведОсн
            {
                get { return (ZagsRogdInf_v4_0_1.СведОсн)base.СведОсн; }
                set { base.СведОсн = value; }
            }

            [System.Xml.Serialization.XmlElementAttribute("СведЗапрос")]
            public override System.Collections.Generic.List<ZagsRogdInf_v4_0_1.СведЗапрос> СведЗапрос { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("ИдЗапрос")]
            public override string ИдЗапрос { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("КолДок", DataType="integer")]
            public override string КолДок { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("ТипАГС")]
            public ТипАГС ТипАГС { get; set; }
        }

        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="urn://x-artefacts-zags-rogdinf/root/112-51/4.0.1")]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.SerializableAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        public class СведОсн : ZagsInf.СведОснБазовый<ПрСведДокОсн>
        {
            public СведОсн() : base(ПрСведДокОсн.CODE_01) { }

            [System.Xml.Serialization.XmlElementAttribute("ПрСведДокОсн", typeof(ПрСведДокОсн))]
            [System.Xml.Serialization.XmlElementAttribute("СведДокОсн", typeof(string))]
            public new object СведДокОсн
            {
                get { return base.СведДокОснЗнач.Value; }
                set { base.СведДокОснЗнач.Value = value; }
            }

            [System.Xml.Serialization.XmlAttributeAttribute("КодНормОсн")]
            public override string КодНормОсн { get; set; }
        }

        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="urn://x-artefacts-zags-rogdinf/root/112-51/4.0.1")]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.SerializableAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        public class СведЗапрос : ZagsInf.СведЗапросИнф<ПрРегионРегАГС>
        {
            public СведЗапрос() : base(ПрРегионРегАГС.CODE_01) { }

            [System.Xml.Serialization.XmlElementAttribute("СведАГС")]
            public new СведАГС СведАГС
            {
                get { return (СведАГС)base.СведАГС; }
                set { base.СведАГС = value; }
            }

            [System.Xml.Serialization.XmlElementAttribute("СведФЛ")]
            public new СведФЛ СведФЛ
            {
                get { return (СведФЛ)base.СведФЛ; }
                set { base.СведФЛ = value; }
            }

            [System.Xml.Serialization.XmlElementAttribute("ПрРегионРегАГС", typeof(ПрРегионРегАГС))]
            [System.Xml.Serialization.XmlElementAttribute("РегионРегАГС", typeof(string))]
            public new object РегионРегАГС
            {
                get { return base.РегионРегАГСЗнач.Value; }
                set { base.РегионРегАГСЗнач.Value = value; }
            }

            [System.Xml.Serialization.XmlAttributeAttribute("ИдДок")]
            public override string ИдДок { get; set; }
        }

        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="urn://x-artefacts-zags-rogdinf/root/112-51/4.0.1")]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.SerializableAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        public class СведАГС : ZagsInf.СведАГСИнф<ZagsRogdInfTypes_v4_0_1.ДатаДокТип>
        {
            [System.Xml.Serialization.XmlElementAttribute("ДатаЗапис", typeof(System.DateTime), DataType="date")]
            [System.Xml.Serialization.XmlElementAttribute("ДатаЗаписДок", typeof(ZagsRogdInfTypes_v4_0_1.ДатаДокТип))]
            public override object ДатаЗаписЗнач { get; set; }

            public new ZagsRogdInfTypes_v4_0_1.ОрганЗАГСНТип ОрганЗАГС
            {
                get { return (ZagsRogdInfTypes_v4_0_1.ОрганЗАГСНТип)base.ОрганЗАГС; }
                set { base.ОрганЗАГС = value; }
            }

            [System.Xml.Serialization.XmlAttributeAttribute("НомерЗапис")]
            public override string НомерЗапис { get; set; }
        }

        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="urn://x-artefacts-zags-rogdinf/root/112-51/4.0.1")]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.SerializableAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        public class СведФЛ : ZagsInf.СведФЛИнф<ZagsRogdInfTypes_v4_0_1.ДатаДокТип, ПрДатаРожд>
        {
            public СведФЛ() : base(ПрДатаРожд.CODE_01) { }

            [System.Xml.Serialization.XmlElementAttribute("ФИО")]
            public new ZagsRogdInfTypes_v4_0_1.ФИОПрТип ФИО
            {
                get { return (ZagsRogdInfTypes_v4_0_1.ФИОПрТип)base.ФИО; }
                set { base.ФИО = value; }
            }

            [System.Xml.Serialization.XmlElementAttribute("ДатаРождДок", typeof(ZagsRogdInfTypes_v4_0_1.ДатаДокТип))]
            [System.Xml.Serialization.XmlElementAttribute("ДатаРождКаленд", typeof(System.DateTime), DataType="date")]
            [System.Xml.Serialization.XmlElementAttribute("ПрДатаРожд", typeof(ПрДатаРожд))]
            public new object ДатаРожд
            {
                get { return base.ДатаРождЗнач.Value; }
                set { base.ДатаРождЗнач.Value = value; }
            }

            [System.Xml.Serialization.XmlElementAttribute("УдЛичнФЛ")]
            public new ZagsRogdInfTypes_v4_0_1.УдЛичнФЛСНТип УдЛичнФЛ
            {
                get { return (ZagsRogdInfTypes_v4_0_1.УдЛичнФЛСНТип)base.УдЛичнФЛ; }
                set { base.УдЛичнФЛ = value; }
            }

            [System.Xml.Serialization.XmlAttributeAttribute("ТипУчАЗ")]
            public ТипУчАЗ ТипУчАЗ { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("СНИЛС")]
            public override string СНИЛС { get; set; }
        }

        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="urn://x-artefacts-zags-rogdinf/root/112-51/4.0.1")]
        [System.Xml.Serialization.XmlRootAttribute(Namespace="urn://x-artefacts-zags-rogdinf/root/112-51/4.0.1", IsNullable=false)]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.SerializableAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        public class ROGDINFResponse : ZagsInf.ZagsInfResponse<СведОтветАГС, ТипАГСЗапрос>
        {
            [System.Xml.Serialization.XmlElementAttribute("СведОтветАГС")]
            public override System.Collections.Generic.List<СведОтветАГС> СведОтветАГС { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("ИдЗапрос")]
            public override string ИдЗапрос { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("ДатаСвед", DataType="date")]
            public override System.DateTime ДатаСвед { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("КолДок", DataType="integer")]
            public override string КолДок { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("ТипАГСЗапрос")]
            public override ТипАГСЗапрос ТипАГСЗапрос { get; set; }
        }

        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="urn://x-artefacts-zags-rogdinf/root/112-51/4.0.1")]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.SerializableAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        public class СведОтветАГС : ZagsInf.СведОтветАГСБазовый<РезОбраб>
        {
            [System.Xml.Serialization.XmlElementAttribute("СведРегРожд")]
            public System.Collections.Generic.List<СведРегРожд> СведРегРожд { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("ИдДок")]
            public override string ИдДок { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("РезОбраб")]
            public override РезОбраб РезОбраб { get; set; }
        }

        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="urn://x-artefacts-zags-rogdinf/root/112-51/4.0.1")]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.SerializableAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        public class СведРегРожд
        {
            [System.Xml.Serialization.XmlElementAttribute("ДатаЗапис", typeof(System.DateTime), DataType="date")]
            [System.Xml.Serialization.XmlElementAttribute("ДатаЗаписДок", typeof(ZagsRogdInfTypes_v4_0_1.ДатаДокТип))]
            public object Item { get; set; }

            public ZagsRogdInfTypes_v4_0_1.ОрганЗАГСТип ОрганЗАГС { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("СвидетРожд")]
            public System.Collections.Generic.List<ZagsRogdInfTypes_v4_0_1.СведСвидетТип> СвидетРожд { get; set; }

            public ROGDINFResponseСведОтветАГССведРегРождПрдСведРег ПрдСведРег { get; set; }

            public ZagsRogdInfTypes_v4_0_1.СведЕГРРазд2Тип СВедЕГРРазд2 { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute()]
            public ROGDINFResponseСведОтветАГССведРегРождРазделЕГР РазделЕГР { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute()]
            public string НомерЗаписЕГР { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute()]
            public string НомАГССвид { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute()]
            public string НомерВерс { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute(DataType="date")]
            public System.DateTime ДатаВерс { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute()]
            public string КодСостСтат { get; set; }
        }

        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="urn://x-artefacts-zags-rogdinf/root/112-51/4.0.1")]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.SerializableAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        public class ROGDINFResponseСведОтветАГССведРегРождПрдСведРег
        {
            [System.Xml.Serialization.XmlElementAttribute("ПрСчетМатер", typeof(ROGDINFResponseСведОтветАГССведРегРождПрдСведРегПрСчетМатер))]
            [System.Xml.Serialization.XmlElementAttribute("СчетМатер", typeof(string), DataType="integer")]
            public object Item { get; set; }

            public ROGDINFResponseСведОтветАГССведРегРождПрдСведРегСведРоды СведРоды { get; set; }

            public ROGDINFResponseСведОтветАГССведРегРождПрдСведРегСведРодившемся СведРодившемся { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("ПрМать", typeof(ROGDINFResponseСведОтветАГССведРегРождПрдСведРегПрМать))]
            [System.Xml.Serialization.XmlElementAttribute("СведМать", typeof(ZagsRogdInfTypes_v4_0_1.СведРодитТип))]
            public object Item1 { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("ПрОтец", typeof(ROGDINFResponseСведОтветАГССведРегРождПрдСведРегПрОтец))]
            [System.Xml.Serialization.XmlElementAttribute("СведОтец", typeof(ZagsRogdInfTypes_v4_0_1.СведРодитТип))]
            public object Item2 { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("ПрСведДокОснОтец", typeof(ROGDINFResponseСведОтветАГССведРегРождПрдСведРегПрСведДокОснОтец))]
            [System.Xml.Serialization.XmlElementAttribute("СведДокОснОтец", typeof(ZagsRogdInfTypes_v4_0_1.СведДокОснТип))]
            public object Item3 { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("ПрСведДокРод", typeof(ROGDINFResponseСведОтветАГССведРегРождПрдСведРегПрСведДокРод))]
            [System.Xml.Serialization.XmlElementAttribute("СведДокРод", typeof(ZagsRogdInfTypes_v4_0_1.СведДокТип))]
            public object Item4 { get; set; }
        }

        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="urn://x-artefacts-zags-rogdinf/root/112-51/4.0.1")]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.SerializableAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        public class ROGDINFResponseСведОтветАГССведРегРождПрдСведРегСведРоды
        {

            [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
            public string ЧислоРодДетей { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("ПрСчет", typeof(ROGDINFResponseСведОтветАГССведРегРождПрдСведРегСведРодыПрСчет))]
            [System.Xml.Serialization.XmlElementAttribute("Счет", typeof(string), DataType="integer")]
            public object Item { get; set; }
        }

        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="urn://x-artefacts-zags-rogdinf/root/112-51/4.0.1")]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.SerializableAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        public class ROGDINFResponseСведОтветАГССведРегРождПрдСведРегСведРодившемся
        {

            [System.Xml.Serialization.XmlElementAttribute("ЖивМертв", typeof(ROGDINFResponseСведОтветАГССведРегРождПрдСведРегСведРодившемсяЖивМертв))]
            [System.Xml.Serialization.XmlElementAttribute("ПрЖивМертв", typeof(ROGDINFResponseСведОтветАГССведРегРождПрдСведРегСведРодившемсяПрЖивМертв))]
            public object Item { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("Пол", typeof(ROGDINFResponseСведОтветАГССведРегРождПрдСведРегСведРодившемсяПол))]
            [System.Xml.Serialization.XmlElementAttribute("ПрПол", typeof(ROGDINFResponseСведОтветАГССведРегРождПрдСведРегСведРодившемсяПрПол))]
            public object Item1 { get; set; }

            public ZagsRogdInfTypes_v4_0_1.ФИОПрТип ФИОРожд { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("ДатаРождДок", typeof(ZagsRogdInfTypes_v4_0_1.ДатаДокТип))]
            [System.Xml.Serialization.XmlElementAttribute("ДатаРождКаленд", typeof(System.DateTime), DataType="date")]
            [System.Xml.Serialization.XmlElementAttribute("ПрДатаРожд", typeof(ROGDINFResponseСведОтветАГССведРегРождПрдСведРегСведРодившемсяПрДатаРожд))]
            public object Item2 { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("МестоРожден", typeof(ZagsRogdInfTypes_v4_0_1.МестоТип))]
            [System.Xml.Serialization.XmlElementAttribute("ПрМестоРожден", typeof(ROGDINFResponseСведОтветАГССведРегРождПрдСведРегСведРодившемсяПрМестоРожден))]
            public object Item3 { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute()]
            public string СНИЛС { get; set; }
        }

        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="urn://x-artefacts-zags-rogdinf/root/112-51/4.0.1")]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.SerializableAttribute()]
        public enum ROGDINFResponseСведОтветАГССведРегРождПрдСведРегПрМать
        {

            [System.Xml.Serialization.XmlEnumAttribute("1")]
            Item1,
        }

        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="urn://x-artefacts-zags-rogdinf/root/112-51/4.0.1")]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.SerializableAttribute()]
        public enum ROGDINFResponseСведОтветАГССведРегРождПрдСведРегПрОтец
        {

            [System.Xml.Serialization.XmlEnumAttribute("1")]
            Item1,
        }

        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="urn://x-artefacts-zags-rogdinf/root/112-51/4.0.1")]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.SerializableAttribute()]
        public enum ROGDINFResponseСведОтветАГССведРегРождПрдСведРегПрСведДокОснОтец
        {

            [System.Xml.Serialization.XmlEnumAttribute("1")]
            Item1,
        }

        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="urn://x-artefacts-zags-rogdinf/root/112-51/4.0.1")]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.SerializableAttribute()]
        public enum ROGDINFResponseСведОтветАГССведРегРождПрдСведРегПрСведДокРод
        {

            [System.Xml.Serialization.XmlEnumAttribute("1")]
            Item1,
        }

        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="urn://x-artefacts-zags-rogdinf/root/112-51/4.0.1")]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.SerializableAttribute()]
        public enum ROGDINFResponseСведОтветАГССведРегРождПрдСведРегПрСчетМатер
        {

            [System.Xml.Serialization.XmlEnumAttribute("1")]
            Item1,
        }

        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="urn://x-artefacts-zags-rogdinf/root/112-51/4.0.1")]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.SerializableAttribute()]
        public enum ROGDINFResponseСведОтветАГССведРегРождПрдСведРегСведРодившемсяЖивМертв
        {

            [System.Xml.Serialization.XmlEnumAttribute("0")]
            Item0,

            [System.Xml.Serialization.XmlEnumAttribute("1")]
            Item1,
        }

        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="urn://x-artefacts-zags-rogdinf/root/112-51/4.0.1")]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.SerializableAttribute()]
        public enum ROGDINFResponseСведОтветАГССведРегРождПрдСведРегСведРодившемсяПол
        {

            [System.Xml.Serialization.XmlEnumAttribute("1")]
            Item1,

            [System.Xml.Serialization.XmlEnumAttribute("2")]
            Item2,
        }

        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="urn://x-artefacts-zags-rogdinf/root/112-51/4.0.1")]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.SerializableAttribute()]
        public enum ROGDINFResponseСведОтветАГССведРегРождПрдСведРегСведРодившемсяПрДатаРожд
        {

            [System.Xml.Serialization.XmlEnumAttribute("1")]
            Item1,
        }

        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="urn://x-artefacts-zags-rogdinf/root/112-51/4.0.1")]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.SerializableAttribute()]
        public enum ROGDINFResponseСведОтветАГССведРегРождПрдСведРегСведРодившемсяПрЖивМертв
        {

            [System.Xml.Serialization.XmlEnumAttribute("1")]
            Item1,
        }

        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="urn://x-artefacts-zags-rogdinf/root/112-51/4.0.1")]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.SerializableAttribute()]
        public enum ROGDINFResponseСведОтветАГССведРегРождПрдСведРегСведРодившемсяПрМестоРожден
        {

            [System.Xml.Serialization.XmlEnumAttribute("1")]
            Item1,
        }

        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="urn://x-artefacts-zags-rogdinf/root/112-51/4.0.1")]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.SerializableAttribute()]
        public enum ROGDINFResponseСведОтветАГССведРегРождПрдСведРегСведРодившемсяПрПол
        {

            [System.Xml.Serialization.XmlEnumAttribute("1")]
            Item1,
        }

        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="urn://x-artefacts-zags-rogdinf/root/112-51/4.0.1")]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.SerializableAttribute()]
        public enum ROGDINFResponseСведОтветАГССведРегРождПрдСведРегСведРодыПрСчет
        {

            [System.Xml.Serialization.XmlEnumAttribute("1")]
            Item1,
        }

        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="urn://x-artefacts-zags-rogdinf/root/112-51/4.0.1")]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.SerializableAttribute()]
        public enum ROGDINFResponseСведОтветАГССведРегРождРазделЕГР
        {

            [System.Xml.Serialization.XmlEnumAttribute("1")]
            Item1,

            [System.Xml.Serialization.XmlEnumAttribute("2")]
            Item2,
        }

        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="urn://x-artefacts-zags-rogdinf/root/112-51/4.0.1")]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.SerializableAttribute()]
        public enum ПрДатаРожд
        {

            [System.Xml.Serialization.XmlEnumAttribute("1")]
            CODE_01
        }

        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="urn://x-artefacts-zags-rogdinf/root/112-51/4.0.1")]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.SerializableAttribute()]
        public enum ПрРегионРегАГС
        {

            [System.Xml.Serialization.XmlEnumAttribute("1")]
            CODE_01
        }

        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="urn://x-artefacts-zags-rogdinf/root/112-51/4.0.1")]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.SerializableAttribute()]
        public enum ПрСведДокОсн
        {

            [System.Xml.Serialization.XmlEnumAttribute("1")]
            CODE_01
        }

        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="urn://x-artefacts-zags-rogdinf/root/112-51/4.0.1")]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.SerializableAttribute()]
        public enum РезОбраб
        {

            [System.Xml.Serialization.XmlEnumAttribute("1")]
            CODE_01,

            [System.Xml.Serialization.XmlEnumAttribute("2")]
            CODE_02,

            [System.Xml.Serialization.XmlEnumAttribute("3")]
            CODE_03,

            [System.Xml.Serialization.XmlEnumAttribute("4")]
            CODE_04,
        }

        [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn://x-artefacts-zags-rogdinf/types/4.0.1", IncludeInSchema=false)]
        [System.SerializableAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        public enum СведДокТипItem3ChoiceType
        {
            НаимОрг,

            ПрОргФИО,

            ФИОИП,

            ФИОФЛ,
        }

        [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn://x-artefacts-zags-rogdinf/types/4.0.1", IncludeInSchema=false)]
        [System.SerializableAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        public enum СведРодитТипItemChoiceType
        {
            ГраждОКСМ,

            ГраждТекст,

            ПрГражданство,
        }

        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="urn://x-artefacts-zags-rogdinf/root/112-51/4.0.1")]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.SerializableAttribute()]
        public enum ТипАГС
        {

            [System.Xml.Serialization.XmlEnumAttribute("01")]
            CODE_01
        }

        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="urn://x-artefacts-zags-rogdinf/root/112-51/4.0.1")]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.SerializableAttribute()]
        public enum ТипАГСЗапрос
        {

            [System.Xml.Serialization.XmlEnumAttribute("01")]
            CODE_01
        }

        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="urn://x-artefacts-zags-rogdinf/root/112-51/4.0.1")]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.SerializableAttribute()]
        public enum ТипУчАЗ
        {

            [System.Xml.Serialization.XmlEnumAttribute("1")]
            CODE_01,

            [System.Xml.Serialization.XmlEnumAttribute("2")]
            CODE_02,

            [System.Xml.Serialization.XmlEnumAttribute("3")]
            CODE_03,
        }
    }
}
