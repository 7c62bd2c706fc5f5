namespace Allabex.SMEV.XML.Data.XML.Smev3.ZAGS.ZagsBrakRastInf.v4_0_0 {
    using System.Xml.Serialization;


    public class ZagsBrakRastInf_v4_0_0 {
        public const string NAMESPACE = "urn://x-artefacts-zags-brakrastinf/root/112-55/4.0.0";

        public ZagsBrakRastInf_v4_0_0() {
        }

        public static readonly string XSD = AssemblyResources.GetResourceUri("Resources/XSD/Smev3/ZAGS/ZagsBrakRastInf/v4_0_0/zags-brakrastinf-ru-root.xsd");
        public static readonly string XSL = AssemblyResources.GetResourceUri("Resources/XSL/Smev3/ZAGS/ZagsBrakRastInf/ZagsBrakRastInf_v4_0_0.xsl");
        [System.SerializableAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "urn://x-artefacts-zags-brakrastinf/root/112-55/4.0.0")]
        [System.Xml.Serialization.XmlRootAttribute(Namespace = "urn://x-artefacts-zags-brakrastinf/root/112-55/4.0.0", IsNullable = false)]
        public class BRAKRASTINFRequest : ZagsInf.ZagsInfRequest<ZagsBrakRastInf_v4_0_0.СведЗапрос> {

            public BRAKRASTINFRequest() {
                this.Namespaces.Add("z", ZagsBrakRastInf_v4_0_0.NAMESPACE);
                this.Namespaces.Add("zt", "urn://x-artefacts-zags-brakrastinf/types/4.0.0");
                this.ТипАГС = ZagsBrakRastInf_v4_0_0.ТипАГС.CODE_03;
            }

            /// <remarks/>
            [System.Xml.Serialization.XmlElementAttribute("СведОсн")]
            public new ZagsBrakRastInf_v4_0_0.СведОсн СведОсн {
                get { return (ZagsBrakRastInf_v4_0_0.СведОсн)base.СведОсн; }
                set { base.СведОсн = value; }
            }
            [System.Xml.Serialization.XmlElementAttribute("СведЗапрос")]
            public override System.Collections.Generic.List<ZagsBrakRastInf_v4_0_0.СведЗапрос> СведЗапрос {
                get; set;
            }
            [System.Xml.Serialization.XmlAttributeAttribute("ИдЗапрос")]
            public override string ИдЗапрос {
                get;
                set;
            }
            [System.Xml.Serialization.XmlAttributeAttribute("КолДок", DataType = "integer")]
            public override string КолДок {
                get;
                set;
            }
            [System.Xml.Serialization.XmlAttributeAttribute("ТипАГС")]
            public ZagsBrakRastInf_v4_0_0.ТипАГС ТипАГС {
                get;
                set;
            }
        }

        /// <remarks/>
        [System.SerializableAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "urn://x-artefacts-zags-brakrastinf/root/112-55/4.0.0")]
        public class СведОсн : ZagsInf.СведОснБазовый<ZagsBrakRastInf_v4_0_0.ПрСведДокОсн> {

            public СведОсн() : base(ПрСведДокОсн.CODE_01) {
            }

            /// <remarks/>
            [System.Xml.Serialization.XmlElementAttribute("ПрСведДокОсн", typeof(ZagsBrakRastInf_v4_0_0.ПрСведДокОсн))]
            [System.Xml.Serialization.XmlElementAttribute("СведДокОсн", typeof(string))]
            public object СведДокОсн {
                get => base.СведДокОснЗнач.Value;
                set => base.СведДокОснЗнач.Value = value;
            }

            /// <remarks/>
            [System.Xml.Serialization.XmlAttributeAttribute("КодНормОсн")]
            public override string КодНормОсн {
                get;
                set;
            }
        }

        /// <remarks/>
        [System.SerializableAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "urn://x-artefacts-zags-brakrastinf/root/112-55/4.0.0")]
        public class СведЗапрос: ZagsInf.СведЗапросИнф<ZagsBrakRastInf_v4_0_0.ПрРегионРегАГС> {

            public СведЗапрос():base(ПрРегионРегАГС.CODE_01) {
            }

            /// <remarks/>
            [System.Xml.Serialization.XmlElementAttribute("СведАГС")]
            public new ZagsBrakRastInf_v4_0_0.СведАГС СведАГС {
                get { return (ZagsBrakRastInf_v4_0_0.СведАГС)base.СведАГС; }
                set { base.СведАГС = value; }
            }

            /// <remarks/>
            [System.Xml.Serialization.XmlElementAttribute("СведФЛ")]
            public new ZagsBrakRastInf_v4_0_0.СведФЛ СведФЛ {
                get { return (ZagsBrakRastInf_v4_0_0.СведФЛ)base.СведФЛ; }
                set { base.СведФЛ = value; }
            }

            /// <remarks/>
            [System.Xml.Serialization.XmlElementAttribute("ПрРегионРегАГС", typeof(ZagsBrakRastInf_v4_0_0.ПрРегионРегАГС))]
            [System.Xml.Serialization.XmlElementAttribute("РегионРегАГС", typeof(string))]
            public object РегионРегАГС {
                get => base.РегионРегАГСЗнач.Value;
                set => base.РегионРегАГСЗнач.Value = value;
            }
            /// <remarks/>
            [System.Xml.Serialization.XmlAttributeAttribute("ИдДок")]
            public override string ИдДок {
                get;
                set;
            }
        }

        /// <remarks/>
        [System.SerializableAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace="urn://x-artefacts-zags-brakrastinf/root/112-55/4.0.0")]
        public class СведАГС : ZagsInf.СведАГСИнф<ZagsBrakRastInfTypes_v4_0_0.ДатаДокТип> {
            /// <remarks/>
            [System.Xml.Serialization.XmlElementAttribute("ДатаЗапис", typeof(System.DateTime), DataType="date")]
            [System.Xml.Serialization.XmlElementAttribute("ДатаЗаписДок", typeof(ZagsBrakRastInfTypes_v4_0_0.ДатаДокТип))]
            public override object ДатаЗаписЗнач {
                get; set;
            }


            public new ZagsBrakRastInfTypes_v4_0_0.ОрганЗАГСНТип ОрганЗАГС {
                get { return (ZagsBrakRastInfTypes_v4_0_0.ОрганЗАГСНТип)(base.ОрганЗАГС); }
                set { base.ОрганЗАГС = value; }
            }
            /// <remarks/>
            [System.Xml.Serialization.XmlAttributeAttribute("НомерЗапис")]
            public override string НомерЗапис {
                get;
                set;
            }
        }

        /// <remarks/>
        [System.SerializableAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "urn://x-artefacts-zags-brakrastinf/root/112-55/4.0.0")]
        public class СведФЛ : ZagsInf.СведФЛИнф<ZagsBrakRastInfTypes_v4_0_0.ДатаДокТип, ZagsBrakRastInf_v4_0_0.ПрДатаРожд> {

            public СведФЛ() : base(ПрДатаРожд.CODE_01) {
            }

            /// <remarks/>
            [System.Xml.Serialization.XmlElementAttribute("ФИО")]
            public new ZagsBrakRastInfTypes_v4_0_0.ФИОПрТип ФИО {
                get { return (ZagsBrakRastInfTypes_v4_0_0.ФИОПрТип)(base.ФИО); }
                set { base.ФИО = value; }
            }

            /// <remarks/>
            [System.Xml.Serialization.XmlElementAttribute("ДатаРождДок", typeof(ZagsBrakRastInfTypes_v4_0_0.ДатаДокТип))]
            [System.Xml.Serialization.XmlElementAttribute("ДатаРождКаленд", typeof(System.DateTime), DataType="date")]
            [System.Xml.Serialization.XmlElementAttribute("ПрДатаРожд", typeof(ZagsBrakRastInf_v4_0_0.ПрДатаРожд))]
            public object ДатаРожд {
                get => base.ДатаРождЗнач.Value;
                set => base.ДатаРождЗнач.Value = value;
            }

            /// <remarks/>
            [System.Xml.Serialization.XmlElementAttribute("УдЛичнФЛ")]
            public new ZagsBrakRastInfTypes_v4_0_0.УдЛичнФСНЛТип УдЛичнФЛ {
                get { return (ZagsBrakRastInfTypes_v4_0_0.УдЛичнФСНЛТип)(base.УдЛичнФЛ); }
                set { base.УдЛичнФЛ = value; }
            }

            /// <remarks/>
            [System.Xml.Serialization.XmlAttributeAttribute("ИнфФИО")]
            public ZagsBrakRastInf_v4_0_0.ИнфФИО ИнфФИО {
                get;
                set;
            }
            /// <remarks/>
            [System.Xml.Serialization.XmlAttributeAttribute("СНИЛС")]
            public override string СНИЛС {
                get;
                set;
            }
        }

        /// <remarks/>
        [System.SerializableAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "urn://x-artefacts-zags-brakrastinf/root/112-55/4.0.0")]
        [System.Xml.Serialization.XmlRootAttribute(Namespace = "urn://x-artefacts-zags-brakrastinf/root/112-55/4.0.0", IsNullable = false)]
        public class BRAKRASTINFResponse : ZagsInf.ZagsInfResponse<ZagsBrakRastInf_v4_0_0.СведОтветАГС, ZagsBrakRastInf_v4_0_0.ТипАГСЗапрос> {

            /// <remarks/>
            [System.Xml.Serialization.XmlElementAttribute("СведОтветАГС")]
            public override System.Collections.Generic.List<ZagsBrakRastInf_v4_0_0.СведОтветАГС> СведОтветАГС {
                get; set;
            }

            /// <remarks/>
            [System.Xml.Serialization.XmlAttributeAttribute("ИдЗапрос")]
            public override string ИдЗапрос {
                get;
                set;
            }

            /// <remarks/>
            [System.Xml.Serialization.XmlAttributeAttribute("КолДок", DataType="integer")]
            public override string КолДок {
                get;
                set;
            }

            /// <remarks/>
            [System.Xml.Serialization.XmlAttributeAttribute("ДатаСвед", DataType="date")]
            public override System.DateTime ДатаСвед {
                get;
                set;
            }

            /// <remarks/>
            [System.Xml.Serialization.XmlAttributeAttribute("ТипАГСЗапрос")]
            public override ZagsBrakRastInf_v4_0_0.ТипАГСЗапрос ТипАГСЗапрос {
                get;
                set;
            }
        }

        /// <remarks/>
        [System.SerializableAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "urn://x-artefacts-zags-brakrastinf/root/112-55/4.0.0")]
        public class СведОтветАГС : ZagsInf.СведОтветАГСБазовый<ZagsBrakRastInf_v4_0_0.РезОбраб> {

            /// <remarks/>
            [System.Xml.Serialization.XmlElementAttribute("СведРегРастБрак")]
            public System.Collections.Generic.List<ZagsBrakRastInf_v4_0_0.СведРегРастБрак> СведРегРастБрак {
                get; set;
            }

            /// <remarks/>
            [System.Xml.Serialization.XmlAttributeAttribute("ИдДок")]
            public override string ИдДок {
                get;
                set;
            }

            /// <remarks/>
            [System.Xml.Serialization.XmlAttributeAttribute("РезОбраб")]
            public override ZagsBrakRastInf_v4_0_0.РезОбраб РезОбраб {
                get;
                set;
            }
        }

        /// <remarks/>
        [System.SerializableAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "urn://x-artefacts-zags-brakrastinf/root/112-55/4.0.0")]
        public class СведРегРастБрак {

            /// <remarks/>
            [System.Xml.Serialization.XmlElementAttribute("ДатаЗапис", typeof(System.DateTime), DataType = "date")]
            [System.Xml.Serialization.XmlElementAttribute("ДатаЗаписДок", typeof(ZagsBrakRastInfTypes_v4_0_0.ДатаДокТип))]
            public object Item {
                get; set;
            }

            /// <remarks/>
            public ZagsBrakRastInfTypes_v4_0_0.ОрганЗАГСТип ОрганЗАГС {
                get;
                set;
            }

            /// <remarks/>
            [System.Xml.Serialization.XmlElementAttribute("СвидетРастБрак")]
            public System.Collections.Generic.List<ZagsBrakRastInfTypes_v4_0_0.СведСвидетТип> СвидетРастБрак {
                get;
                set;
            }

            /// <remarks/>
            public ZagsBrakRastInf_v4_0_0.BRAKRASTINFResponseСведОтветАГССведРегРастБракПрдСведРег ПрдСведРег {
                get;
                set;
            }

            /// <remarks/>
            public ZagsBrakRastInfTypes_v4_0_0.СведЕГРРазд2Тип СВедЕГРРазд2 {
                get;
                set;
            }

            /// <remarks/>
            [System.Xml.Serialization.XmlAttributeAttribute()]
            public ZagsBrakRastInf_v4_0_0.BRAKRASTINFResponseСведОтветАГССведРегРастБракРазделЕГР РазделЕГР {
                get;
                set;
            }

            /// <remarks/>
            [System.Xml.Serialization.XmlAttributeAttribute()]
            public string НомерЗаписЕГР {
                get;
                set;
            }

            /// <remarks/>
            [System.Xml.Serialization.XmlAttributeAttribute()]
            public string НомАГССвид {
                get;
                set;
            }

            /// <remarks/>
            [System.Xml.Serialization.XmlAttributeAttribute()]
            public string НомерВерс {
                get;
                set;
            }

            /// <remarks/>
            [System.Xml.Serialization.XmlAttributeAttribute(DataType = "date")]
            public System.DateTime ДатаВерс {
                get;
                set;
            }

            /// <remarks/>
            [System.Xml.Serialization.XmlAttributeAttribute()]
            public string КодСостСтат {
                get;
                set;
            }
        }

        /// <remarks/>
        [System.SerializableAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "urn://x-artefacts-zags-brakrastinf/root/112-55/4.0.0")]
        public class BRAKRASTINFResponseСведОтветАГССведРегРастБракПрдСведРег {

            /// <remarks/>
            public ZagsBrakRastInfTypes_v4_0_0.СупругТип Супруг {
                get;
                set;
            }

            /// <remarks/>
            public ZagsBrakRastInfTypes_v4_0_0.СупругТип Супруга {
                get;
                set;
            }

            /// <remarks/>
            [System.Xml.Serialization.XmlElementAttribute("ДатаПрекрБрак", typeof(System.DateTime), DataType = "date")]
            [System.Xml.Serialization.XmlElementAttribute("ДатаПрекрБракДок", typeof(ZagsBrakRastInfTypes_v4_0_0.ДатаДокТип))]
            [System.Xml.Serialization.XmlElementAttribute("ПрДатаПрекБрак", typeof(ZagsBrakRastInf_v4_0_0.BRAKRASTINFResponseСведОтветАГССведРегРастБракПрдСведРегПрДатаПрекБрак))]
            public object Item {
                get; set;
            }

            /// <remarks/>
            [System.Xml.Serialization.XmlElementAttribute("ПрСведДокЗаклБрак", typeof(ZagsBrakRastInf_v4_0_0.BRAKRASTINFResponseСведОтветАГССведРегРастБракПрдСведРегПрСведДокЗаклБрак))]
            [System.Xml.Serialization.XmlElementAttribute("СведДокЗаклБрак", typeof(ZagsBrakRastInfTypes_v4_0_0.СведДокОснТип))]
            public object Item1 {
                get; set;
            }
        }

        /// <remarks/>
        [System.SerializableAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "urn://x-artefacts-zags-brakrastinf/root/112-55/4.0.0")]
        public enum BRAKRASTINFResponseСведОтветАГССведРегРастБракПрдСведРегПрДатаПрекБрак {

            /// <remarks/>
            [System.Xml.Serialization.XmlEnumAttribute("1")]
            Item1,
        }

        /// <remarks/>
        [System.SerializableAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "urn://x-artefacts-zags-brakrastinf/root/112-55/4.0.0")]
        public enum BRAKRASTINFResponseСведОтветАГССведРегРастБракПрдСведРегПрСведДокЗаклБрак {

            /// <remarks/>
            [System.Xml.Serialization.XmlEnumAttribute("1")]
            Item1,
        }

        /// <remarks/>
        [System.SerializableAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "urn://x-artefacts-zags-brakrastinf/root/112-55/4.0.0")]
        public enum BRAKRASTINFResponseСведОтветАГССведРегРастБракРазделЕГР {

            /// <remarks/>
            [System.Xml.Serialization.XmlEnumAttribute("1")]
            Item1,

            /// <remarks/>
            [System.Xml.Serialization.XmlEnumAttribute("2")]
            Item2,
        }

        /// <remarks/>
        [System.SerializableAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace = "urn://x-artefacts-zags-brakrastinf/types/4.0.0", IncludeInSchema = false)]
        public enum АдрМЖТипАдрМЖРФItemChoiceType {

            /// <remarks/>
            АдрРФНеФИАС,

            /// <remarks/>
            АдрРФФИАС,

            /// <remarks/>
            АдрТекст,
        }

        /// <remarks/>
        [System.SerializableAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "urn://x-artefacts-zags-brakrastinf/root/112-55/4.0.0")]
        public enum ИнфФИО {

            /// <remarks/>
            [System.Xml.Serialization.XmlEnumAttribute("1")]
            CODE_01,

            /// <remarks/>
            [System.Xml.Serialization.XmlEnumAttribute("2")]
            CODE_02,
        }

        /// <remarks/>
        [System.SerializableAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "urn://x-artefacts-zags-brakrastinf/root/112-55/4.0.0")]
        public enum ПрДатаРожд {

            /// <remarks/>
            [System.Xml.Serialization.XmlEnumAttribute("1")]
            CODE_01,
        }

        /// <remarks/>
        [System.SerializableAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "urn://x-artefacts-zags-brakrastinf/root/112-55/4.0.0")]
        public enum ПрРегионРегАГС {

            /// <remarks/>
            [System.Xml.Serialization.XmlEnumAttribute("1")]
            CODE_01,
        }

        /// <remarks/>
        [System.SerializableAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "urn://x-artefacts-zags-brakrastinf/root/112-55/4.0.0")]
        public enum ПрСведДокОсн {

            /// <remarks/>
            [System.Xml.Serialization.XmlEnumAttribute("1")]
            CODE_01,
        }

        /// <remarks/>
        [System.SerializableAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "urn://x-artefacts-zags-brakrastinf/root/112-55/4.0.0")]
        public enum РезОбраб {

            /// <remarks/>
            [System.Xml.Serialization.XmlEnumAttribute("1")]
            CODE_01,

            /// <remarks/>
            [System.Xml.Serialization.XmlEnumAttribute("2")]
            CODE_02,

            /// <remarks/>
            [System.Xml.Serialization.XmlEnumAttribute("3")]
            CODE_03,

            /// <remarks/>
            [System.Xml.Serialization.XmlEnumAttribute("4")]
            CODE_04,
        }

        /// <remarks/>
        [System.SerializableAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace = "urn://x-artefacts-zags-brakrastinf/types/4.0.0", IncludeInSchema = false)]
        public enum СупругТипItem4ChoiceType {

            /// <remarks/>
            ГраждОКСМ,

            /// <remarks/>
            ГраждТекст,

            /// <remarks/>
            ПрГражданство,
        }

        /// <remarks/>
        [System.SerializableAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "urn://x-artefacts-zags-brakrastinf/root/112-55/4.0.0")]
        public enum ТипАГС {

            /// <remarks/>
            [System.Xml.Serialization.XmlEnumAttribute("03")]
            CODE_03,
        }

        /// <remarks/>
        [System.SerializableAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "urn://x-artefacts-zags-brakrastinf/root/112-55/4.0.0")]
        public enum ТипАГСЗапрос {

            /// <remarks/>
            [System.Xml.Serialization.XmlEnumAttribute("03")]
            Item03,
        }
    }
}
