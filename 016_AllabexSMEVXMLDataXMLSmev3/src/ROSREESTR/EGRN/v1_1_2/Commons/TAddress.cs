namespace Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons;

public class TAddress_v0_1
{
    public const string NAMESPACE = "http://rosreestr.ru/services/v0.1/commons/Address";

    public static string XSD => AssemblyResources.GetResourceUri("Resources/XSD/Smev3/ROSREESTR/EGRN/v1_1_2/Commons/TAddress.xsd");

    public static readonly System.Xml.XmlQualifiedName QualifiedName =
        new(name: "adr", ns: NAMESPACE);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TAddressElement4))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TAddressElement3))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TAddressElement2))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TAddressElement1))]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = NAMESPACE)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = NAMESPACE, IsNullable = true)]
    public partial class TAddressElement
        : EgrnAddress.IAddressElement
    {
        [System.Xml.Serialization.XmlElementAttribute("code")]
        public string? Code { get; set; }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CodeSpecified => !string.IsNullOrWhiteSpace(Code);

        [System.Xml.Serialization.XmlElementAttribute("type")]
        public string? Type { get; set; }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TypeSpecified => !string.IsNullOrWhiteSpace(Type);

        [System.Xml.Serialization.XmlElementAttribute("name")]
        public string? Name { get; set; }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool NameSpecified => !string.IsNullOrWhiteSpace(Name);
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = NAMESPACE)]
    public partial class TAddressElement4 : TAddressElement
    { }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = NAMESPACE)]
    public partial class TAddressElement3 : TAddressElement
    { }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = NAMESPACE)]
    public partial class TAddressElement2 : TAddressElement
    { }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = NAMESPACE)]
    public partial class TAddressElement1: TAddressElement
    { }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TAddressCity))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TAddress))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TAddressLocality))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TAddressRegion))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TAddressCityBorder))]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = NAMESPACE)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = NAMESPACE, IsNullable = true)]
    public partial class TAddressCityBase : Allabex.SMEV.XML.XML.Xml, EgrnAddress.IAddress
    {
        public TAddressCityBase()
        {
            Namespaces.Add(prefix: "adr", ns: NAMESPACE);
        }
        
        [System.Xml.Serialization.XmlElementAttribute("fias")]
        public string? Fias { get; set; }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FiasSpecified => !string.IsNullOrEmpty(Fias);

        [System.Xml.Serialization.XmlElementAttribute("okato")]
        public string? OKATO { get; set; }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool OKATOSpecified => !string.IsNullOrEmpty(OKATO);
        
        [System.Xml.Serialization.XmlElementAttribute("oktmo")]
        public string? OKTMO { get; set; }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool OKTMOSpecified => !string.IsNullOrEmpty(OKTMO);

        [System.Xml.Serialization.XmlElementAttribute("kladr")]
        public string? KLADR { get; set; }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool KLADRSpecified => !string.IsNullOrEmpty(KLADR);

        [System.Xml.Serialization.XmlElementAttribute("postalCode")]
        public string? PostalCode { get; set; }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool PostalCodeSpecified => !string.IsNullOrEmpty(PostalCode);

        [System.Xml.Serialization.XmlElementAttribute("region")]
        public TAddressElement? Region { get; set; }

        [System.Xml.Serialization.XmlElementAttribute("autonomy")]
        public TAddressElement? Autonomy { get; set; }

        [System.Xml.Serialization.XmlElementAttribute("district")]
        public TAddressElement? District { get; set; }

        [System.Xml.Serialization.XmlElementAttribute("city")]
        public TAddressElement? City { get; set; }

        [System.Xml.Serialization.XmlElementAttribute("urbanDistrict")]
        public TAddressElement? UrbanDistrict { get; set; }

        [System.Xml.Serialization.XmlElementAttribute("locality")]
        public TAddressElement? Locality { get; set; }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TAddress))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TAddressLocality))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TAddressRegion))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TAddressCityBorder))]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = NAMESPACE)]
    public partial class TAddressCity : TAddressCityBase
    { }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = NAMESPACE)]
    public partial class TAddress : TAddressCity
    {
        [System.Xml.Serialization.XmlElementAttribute("street")]
        public TAddressElement4? Street { get; set; }

        [System.Xml.Serialization.XmlElementAttribute("additionalElement")]
        public TAddressElement4? AdditionalElement { get; set; }

        [System.Xml.Serialization.XmlElementAttribute("subordinateElement")]
        public TAddressElement3? SubordinateElement { get; set; }

        [System.Xml.Serialization.XmlElementAttribute("house")]
        public THouse? House { get; set; }

        [System.Xml.Serialization.XmlElementAttribute("building")]
        public THouse? Building { get; set; }

        [System.Xml.Serialization.XmlElementAttribute("structure")]
        public THouse? Structure { get; set; }

        [System.Xml.Serialization.XmlElementAttribute("apartment")]
        public TApartment? Apartment { get; set; }

        [System.Xml.Serialization.XmlElementAttribute("other")]
        public string? Other { get; set; }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool OtherSpecified => !string.IsNullOrEmpty(Other);

        [System.Xml.Serialization.XmlElementAttribute("note")]
        public string? Note { get; set; }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool NoteSpecified => !string.IsNullOrEmpty(Note);
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = NAMESPACE)]
    public partial class THouse : EgrnAddress.IHouse<Dictionary.DHouse_v0_1.DHouse>
    {
        [System.Xml.Serialization.XmlElementAttribute("type")]
        public Dictionary.DHouse_v0_1.DHouse? Type { get; set; }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TypeSpecified => Type != null;

        [System.Xml.Serialization.XmlElementAttribute("value")]
        public string? Value { get; set; }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ValueSpecified => !string.IsNullOrWhiteSpace(Value);
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = NAMESPACE)]
    public partial class TApartment : EgrnAddress.IApartment<DApartment>
    {
        [System.Xml.Serialization.XmlElementAttribute("type")]
        public DApartment? Type { get; set; }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TypeSpecified => Type != null;

        [System.Xml.Serialization.XmlElementAttribute("name")]
        public string? Name { get; set; }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool NameSpecified => !string.IsNullOrWhiteSpace(Name);
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = NAMESPACE)]
    public partial class TAddressLocality : TAddressCity
    { }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = NAMESPACE)]
    public partial class TAddressRegion : TAddressCity
    { }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = NAMESPACE)]
    public partial class TAddressCityBorder : TAddressCity
    { }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = NAMESPACE)]
    public enum DApartment
    {
        [System.Xml.Serialization.XmlEnumAttribute("кв")]
        Квартира,
        [System.Xml.Serialization.XmlEnumAttribute("бокс")]
        Бокс,
        [System.Xml.Serialization.XmlEnumAttribute("ком")]
        Комната,
        [System.Xml.Serialization.XmlEnumAttribute("пом")]
        Помещение,
    }
}
