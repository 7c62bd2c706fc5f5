using static Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.EgrnCommons;
using static Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.EgrnSubject;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.Dictionary;
using Allabex.SMEV.XML.XML;
using System;
using System.Collections.Generic;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Xml;

namespace Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons
{
	public class TSubject_v0_1
	{
		public const string NAMESPACE = "http://rosreestr.ru/services/v0.1/commons/Subjects";

		public static string XSD => AssemblyResources.GetResourceUri(@"Resources/XSD/Smev3/ROSREESTR/EGRN/v1_1_2/Commons/TSubject.xsd");

		public static readonly XmlQualifiedName QualifiedName = new XmlQualifiedName("subject", NAMESPACE);

		[System.Xml.Serialization.XmlType(Namespace = TSubject_v0_1.NAMESPACE)]
		[System.Xml.Serialization.XmlInclude(typeof(TSubject_v0_1.TBasicOtherSubject))]
		[System.Xml.Serialization.XmlInclude(typeof(TSubject_v0_1.TEGRNRequestOtherSubject))]
		[System.Xml.Serialization.XmlInclude(typeof(TSubject_v0_1.TOtherSubject))]
		[System.Xml.Serialization.XmlInclude(typeof(TSubject_v0_1.TCity))]
		[System.Xml.Serialization.XmlInclude(typeof(TSubject_v0_1.TRFSubject))]
		[System.Xml.Serialization.XmlInclude(typeof(TSubject_v0_1.TCountry))]
		[System.Xml.Serialization.XmlInclude(typeof(TSubject_v0_1.TBasicOrganization))]
		[System.Xml.Serialization.XmlInclude(typeof(TSubject_v0_1.TEGRNRequestOrganization))]
		[System.Xml.Serialization.XmlInclude(typeof(TSubject_v0_1.TInterdepOrganization))]
		[System.Xml.Serialization.XmlInclude(typeof(TSubject_v0_1.TOrganization))]
		[System.Xml.Serialization.XmlInclude(typeof(TSubject_v0_1.TBasicPerson))]
		[System.Xml.Serialization.XmlInclude(typeof(TSubject_v0_1.TBasicRegistrar))]
		[System.Xml.Serialization.XmlInclude(typeof(TSubject_v0_1.TStructRegistrar))]
		[System.Xml.Serialization.XmlInclude(typeof(TSubject_v0_1.TRegistrar))]
		[System.Xml.Serialization.XmlInclude(typeof(TSubject_v0_1.TInterdepPreviligedPerson))]
		[System.Xml.Serialization.XmlInclude(typeof(TSubject_v0_1.TEGRNRequestPreviligedPerson))]
		[System.Xml.Serialization.XmlInclude(typeof(TSubject_v0_1.TEGRNRequestOwner))]
		[System.Xml.Serialization.XmlInclude(typeof(TSubject_v0_1.TEGRNRequestPerson))]
		[System.Xml.Serialization.XmlInclude(typeof(TSubject_v0_1.TPersonForm2))]
		[System.Xml.Serialization.XmlInclude(typeof(TSubject_v0_1.TPerson))]
		[System.Xml.Serialization.XmlInclude(typeof(TSubject_v0_1.TStrictPerson))]
		[System.Xml.Serialization.XmlInclude(typeof(TSubject_v0_1.TPreviligedPersonForm2))]
		[System.Xml.Serialization.XmlInclude(typeof(TSubject_v0_1.TPreviligedPerson))]
		[Serializable]
		[GeneratedCode("System.Xml", "4.6.1590.0")]
		[DesignerCategory("code")]
		[XmlRoot(Namespace = TSubject_v0_1.NAMESPACE, IsNullable = true)]

		public class TSubject :Xml, ISubject
        {
			public TSubject()
            {
				Namespaces.Add("subj", NAMESPACE);
            }

			/// <remarks/>
			[System.Xml.Serialization.XmlElement("contactInfo")]
			public TContactInfo ContactInfo { get; set; }
		}

		[System.Xml.Serialization.XmlType(Namespace = TSubject_v0_1.NAMESPACE)]
		[GeneratedCode("System.Xml", "4.6.1590.0")]
		[DesignerCategory("code")]
		[Serializable]

		public class TContactInfo
		{
			/// <remarks/>
			[System.Xml.Serialization.XmlElement("phoneNumber")]
			public string PhoneNumber { get; set; }

			/// <remarks/>
			[System.Xml.Serialization.XmlIgnore()]
			public bool PhoneNumberSpecified => !string.IsNullOrWhiteSpace(PhoneNumber);

			/// <remarks/>
			[System.Xml.Serialization.XmlElement("postalAddress")]
			public TAddress_v0_1.TAddress PostalAddress { get; set; }

			/// <remarks/>
			[System.Xml.Serialization.XmlElement("email")]
			public string EMail { get; set; }

			/// <remarks/>
			[System.Xml.Serialization.XmlIgnore()]
			public bool EMailSpecified => !string.IsNullOrWhiteSpace(EMail);
		}

		[System.Xml.Serialization.XmlType(Namespace = TSubject_v0_1.NAMESPACE)]
		[System.Xml.Serialization.XmlInclude(typeof(TSubject_v0_1.TForeignOrgParams))]
		[GeneratedCode("System.Xml", "4.6.1590.0")]
		[DesignerCategory("code")]
		[Serializable]

		public class TBaseForeignOrgParams
		{
			/// <remarks/>
			[System.Xml.Serialization.XmlElement("countryCode")]
			public DCountry_v0_1.DCountry? CountryCode { get; set; }

			/// <remarks/>
			[System.Xml.Serialization.XmlIgnore()]
			public bool CountryCodeSpecified => CountryCode.HasValue;

			/// <remarks/>
			[System.Xml.Serialization.XmlElement("regDate", DataType = "date")]
			public DateTime? RegDate { get; set; }

			/// <remarks/>
			[System.Xml.Serialization.XmlIgnore()]
			public bool RegDateSpecified => RegDate.HasValue;

			/// <remarks/>
			[System.Xml.Serialization.XmlElement("regNumber")]
			public string RegNumber { get; set; }

			/// <remarks/>
			[System.Xml.Serialization.XmlIgnore()]
			public bool RegNumberSpecified => !string.IsNullOrWhiteSpace(RegNumber);

			/// <remarks/>
			[System.Xml.Serialization.XmlElement("kio")]
			public string Kio { get; set; }

			/// <remarks/>
			[System.Xml.Serialization.XmlIgnore()]
			public bool KioSpecified => !string.IsNullOrWhiteSpace(Kio);
		}

		[System.Xml.Serialization.XmlType(Namespace = TSubject_v0_1.NAMESPACE)]
		[GeneratedCode("System.Xml", "4.6.1590.0")]
		[DesignerCategory("code")]
		[Serializable]

		public class TForeignOrgParams : TSubject_v0_1.TBaseForeignOrgParams
		{
		}

		[System.Xml.Serialization.XmlType(Namespace = TSubject_v0_1.NAMESPACE)]
		[GeneratedCode("System.Xml", "4.6.1590.0")]
		[DesignerCategory("code")]
		[Serializable]

		public class TNativeOrgParams
		{
			/// <remarks/>
			[System.Xml.Serialization.XmlElement("ogrn")]
			public string OGRN { get; set; }

			/// <remarks/>
			[System.Xml.Serialization.XmlIgnore()]
			public bool OGRNSpecified => !string.IsNullOrWhiteSpace(OGRN);

			/// <remarks/>
			[System.Xml.Serialization.XmlElement("inn")]
			public string INN { get; set; }

			/// <remarks/>
			[System.Xml.Serialization.XmlIgnore()]
			public bool INNSpecified => !string.IsNullOrWhiteSpace(INN);

			/// <remarks/>
			[System.Xml.Serialization.XmlElement("regDate", DataType = "date")]
			public DateTime? RegDate { get; set; }

			/// <remarks/>
			[System.Xml.Serialization.XmlIgnore()]
			public bool RegDateSpecified => RegDate.HasValue;
		}

		[System.Xml.Serialization.XmlType(Namespace = TSubject_v0_1.NAMESPACE)]
		[System.Xml.Serialization.XmlInclude(typeof(TSubject_v0_1.TNativeForeignParams))]
		[GeneratedCode("System.Xml", "4.6.1590.0")]
		[DesignerCategory("code")]
		[Serializable]

		public class TBaseNativeForeignParams
		{
			/// <remarks/>
			[System.Xml.Serialization.XmlElement("foreignOrgParams", typeof(TSubject_v0_1.TBaseForeignOrgParams))]
			[System.Xml.Serialization.XmlElement("nativeOrgParams", typeof(TSubject_v0_1.TNativeOrgParams))]
			public object Params { get; set; }
		}

		[System.Xml.Serialization.XmlType(Namespace = TSubject_v0_1.NAMESPACE)]
		[GeneratedCode("System.Xml", "4.6.1590.0")]
		[DesignerCategory("code")]
		[Serializable]

		public class TNativeForeignParams : TSubject_v0_1.TBaseNativeForeignParams
		{
		}

		[System.Xml.Serialization.XmlType(Namespace = TSubject_v0_1.NAMESPACE)]
		[GeneratedCode("System.Xml", "4.6.1590.0")]
		[DesignerCategory("code")]
		[Serializable]

		public class TFIO
		{
			/// <remarks/>
			[System.Xml.Serialization.XmlElement("surname")]
			public string Surname { get; set; }

			/// <remarks/>
			[System.Xml.Serialization.XmlIgnore()]
			public bool SurnameSpecified => !string.IsNullOrWhiteSpace(Surname);

			/// <remarks/>
			[System.Xml.Serialization.XmlElement("firstname")]
			public string Firstname { get; set; }

			/// <remarks/>
			[System.Xml.Serialization.XmlIgnore()]
			public bool FirstnameSpecified => !string.IsNullOrWhiteSpace(Firstname);

			/// <remarks/>
			[System.Xml.Serialization.XmlElement("patronymic")]
			public string Patronymic { get; set; }

			/// <remarks/>
			[System.Xml.Serialization.XmlIgnore()]
			public bool PatronymicSpecified => !string.IsNullOrWhiteSpace(Patronymic);
		}

		[System.Xml.Serialization.XmlType(Namespace = TSubject_v0_1.NAMESPACE)]
		[System.Xml.Serialization.XmlInclude(typeof(TSubject_v0_1.TInterdepPersonPreviousData))]
		[System.Xml.Serialization.XmlInclude(typeof(TSubject_v0_1.TPersonPreviousData))]
		[GeneratedCode("System.Xml", "4.6.1590.0")]
		[DesignerCategory("code")]
		[Serializable]

		public class TBasicPersonPreviousData
		{
			/// <remarks/>
			[System.Xml.Serialization.XmlElement("FIO")]
			public List<TSubject_v0_1.TFIO> FIO{ get; set; }

			/// <remarks/>
			[System.Xml.Serialization.XmlElement("address")]
			public List<TAddress_v0_1.TAddress> Address { get; set; }

			/// <remarks/>
			[System.Xml.Serialization.XmlElement("idDocumentRef")]
			public List<TDocument_v0_1.TDocumentRefer> IDDocumentRef { get; set; }
		}

		[System.Xml.Serialization.XmlType(Namespace = TSubject_v0_1.NAMESPACE)]
		[GeneratedCode("System.Xml", "4.6.1590.0")]
		[DesignerCategory("code")]
		[Serializable]

		public class TInterdepPersonPreviousData : TSubject_v0_1.TBasicPersonPreviousData
		{
		}

		[System.Xml.Serialization.XmlType(Namespace = TSubject_v0_1.NAMESPACE)]
		[GeneratedCode("System.Xml", "4.6.1590.0")]
		[DesignerCategory("code")]
		[Serializable]

		public class TPersonPreviousData : TSubject_v0_1.TBasicPersonPreviousData
		{
		}

		[System.Xml.Serialization.XmlType(Namespace = TSubject_v0_1.NAMESPACE)]
		[GeneratedCode("System.Xml", "4.6.1590.0")]
		[DesignerCategory("code")]
		[Serializable]

		public class TCitizenship
		{
			/// <remarks/>
			[System.Xml.Serialization.XmlElement("country", typeof(DCountry_v0_1.DCountry))]
			[System.Xml.Serialization.XmlElement("withoutCitizenship", typeof(bool))]
			public object Item { get; set; }
		}

		[System.Xml.Serialization.XmlType(Namespace = TSubject_v0_1.NAMESPACE)]
		[GeneratedCode("System.Xml", "4.6.1590.0")]
		[DesignerCategory("code")]
		[Serializable]

		public class TPersonAddress : TAddress_v0_1.TAddress
		{
			/// <remarks/>
			[System.Xml.Serialization.XmlElement("livingAddress")]
			public bool LivingAddress { get; set; }

			/// <remarks/>
			[System.Xml.Serialization.XmlIgnore()]
			public bool LivingAddressSpecified => LivingAddress;
		}


		[System.Xml.Serialization.XmlType(Namespace = TSubject_v0_1.NAMESPACE)]
		[System.Xml.Serialization.XmlInclude(typeof(TSubject_v0_1.TEGRNRequestOtherSubject))]
		[System.Xml.Serialization.XmlInclude(typeof(TSubject_v0_1.TOtherSubject))]
		[GeneratedCode("System.Xml", "4.6.1590.0")]
		[DesignerCategory("code")]
		[Serializable]

		public class TBasicOtherSubject : TSubject_v0_1.TSubject
		{
			/// <remarks/>
			[System.Xml.Serialization.XmlElement("name")]
			public string Name { get; set; }

			/// <remarks/>
			[System.Xml.Serialization.XmlIgnore()]
			public bool NameSpecified => !string.IsNullOrWhiteSpace(Name);

			/// <remarks/>
			[System.Xml.Serialization.XmlElement("inn")]
			public string INN { get; set; }

			/// <remarks/>
			[System.Xml.Serialization.XmlIgnore()]
			public bool INNSpecified => !string.IsNullOrWhiteSpace(INN);

			/// <remarks/>
			[System.Xml.Serialization.XmlElement("ogrn")]
			public string OGRN { get; set; }

			/// <remarks/>
			[System.Xml.Serialization.XmlIgnore()]
			public bool OGRNSpecified => !string.IsNullOrWhiteSpace(OGRN);

			/// <remarks/>
			[System.Xml.Serialization.XmlElement("kpp")]
			public string KPP { get; set; }

			/// <remarks/>
			[System.Xml.Serialization.XmlIgnore()]
			public bool KPPSpecified => !string.IsNullOrWhiteSpace(KPP);

			/// <remarks/>
			[System.Xml.Serialization.XmlElement("regDate", DataType = "date")]
			public DateTime? RegDate { get; set; }

			/// <remarks/>
			[System.Xml.Serialization.XmlIgnore()]
			public bool RegDateSpecified => RegDate.HasValue;
		}

		[System.Xml.Serialization.XmlType(Namespace = TSubject_v0_1.NAMESPACE)]
		[GeneratedCode("System.Xml", "4.6.1590.0")]
		[DesignerCategory("code")]
		[Serializable]

		public class TEGRNRequestOtherSubject : TSubject_v0_1.TBasicOtherSubject
		{
		}

		[System.Xml.Serialization.XmlType(Namespace = TSubject_v0_1.NAMESPACE)]
		[GeneratedCode("System.Xml", "4.6.1590.0")]
		[DesignerCategory("code")]
		[Serializable]

		public class TOtherSubject : TSubject_v0_1.TBasicOtherSubject
		{
		}

		[System.Xml.Serialization.XmlType(Namespace = TSubject_v0_1.NAMESPACE)]
		[GeneratedCode("System.Xml", "4.6.1590.0")]
		[DesignerCategory("code")]
		[Serializable]

		public class TCity : TSubject_v0_1.TSubject
		{
			/// <remarks/>
			[System.Xml.Serialization.XmlElement("Name")]
			public string Name { get; set; }

			/// <remarks/>
			[System.Xml.Serialization.XmlIgnore()]
			public bool NameSpecified => !string.IsNullOrWhiteSpace(Name);
		}

		[System.Xml.Serialization.XmlType(Namespace = TSubject_v0_1.NAMESPACE)]
		[GeneratedCode("System.Xml", "4.6.1590.0")]
		[DesignerCategory("code")]
		[Serializable]

		public class TRFSubject :TSubject_v0_1.TSubject
		{
			/// <remarks/>
			[System.Xml.Serialization.XmlElement("subjectCode")]
			public DRegionsRF_v0_1.dRegionsRF? SubjectCode { get; set; }

			/// <remarks/>
			[System.Xml.Serialization.XmlIgnore()]
			public bool SubjectCodeSpecified => SubjectCode.HasValue;
		}

		[System.Xml.Serialization.XmlType(Namespace = TSubject_v0_1.NAMESPACE)]
		[GeneratedCode("System.Xml", "4.6.1590.0")]
		[DesignerCategory("code")]
		[Serializable]

		public class TCountry : TSubject_v0_1.TSubject
		{
			/// <remarks/>
			[System.Xml.Serialization.XmlElement("countryCode")]
			public DCountry_v0_1.DCountry? CountryCode { get; set; }

			/// <remarks/>
			[System.Xml.Serialization.XmlIgnore()]
			public bool CountryCodeSpecified => CountryCode.HasValue;
		}

		[System.Xml.Serialization.XmlType(Namespace = TSubject_v0_1.NAMESPACE)]
		[System.Xml.Serialization.XmlInclude(typeof(TSubject_v0_1.TEGRNRequestOrganization))]
		[System.Xml.Serialization.XmlInclude(typeof(TSubject_v0_1.TInterdepOrganization))]
		[System.Xml.Serialization.XmlInclude(typeof(TSubject_v0_1.TOrganization))]
		[GeneratedCode("System.Xml", "4.6.1590.0")]
		[DesignerCategory("code")]
		[Serializable]

		public class TBasicOrganization : TSubject_v0_1.TSubject
		{
			/// <remarks/>
			[System.Xml.Serialization.XmlElement("name")]
			public string Name { get; set; }

			/// <remarks/>
			[System.Xml.Serialization.XmlIgnore()]
			public bool NameSpecified => !string.IsNullOrWhiteSpace(Name);

			/// <remarks/>
			[System.Xml.Serialization.XmlElement("kpp")]
			public string KPP { get; set; }

			/// <remarks/>
			[System.Xml.Serialization.XmlIgnore()]
			public bool KPPSpecified => !string.IsNullOrWhiteSpace(KPP);

			/// <remarks/>
			[System.Xml.Serialization.XmlElement("nativeForeignParams")]
			public TSubject_v0_1.TBaseNativeForeignParams NativeForeignParams { get; set; }

			/// <remarks/>
			[System.Xml.Serialization.XmlElement("regDocument")]
			public TDocument_v0_1.TDocument RegDocument { get; set; }

			/// <remarks/>
			[System.Xml.Serialization.XmlElement("address")]
			public TAddress_v0_1.TAddress Address { get; set; }

			/// <remarks/>
			[System.Xml.Serialization.XmlArrayItem("name", IsNullable = false)]
			[System.Xml.Serialization.XmlArray("previousData")]
			public List<string> PreviousData { get; set; }
		}

		[System.Xml.Serialization.XmlType(Namespace = TSubject_v0_1.NAMESPACE)]
		[GeneratedCode("System.Xml", "4.6.1590.0")]
		[DesignerCategory("code")]
		[Serializable]

		public class TEGRNRequestOrganization : TSubject_v0_1.TBasicOrganization
		{
		}

		[System.Xml.Serialization.XmlType(Namespace = TSubject_v0_1.NAMESPACE)]
		[GeneratedCode("System.Xml", "4.6.1590.0")]
		[DesignerCategory("code")]
		[Serializable]

		public class TInterdepOrganization : TSubject_v0_1.TBasicOrganization
		{
		}

		[System.Xml.Serialization.XmlType(Namespace = TSubject_v0_1.NAMESPACE)]
		[GeneratedCode("System.Xml", "4.6.1590.0")]
		[DesignerCategory("code")]
		[Serializable]

		public class TOrganization : TSubject_v0_1.TBasicOrganization
		{
		}

		[System.Xml.Serialization.XmlType(Namespace = TSubject_v0_1.NAMESPACE)]
		[System.Xml.Serialization.XmlInclude(typeof(TSubject_v0_1.TBasicRegistrar))]
		[System.Xml.Serialization.XmlInclude(typeof(TSubject_v0_1.TStructRegistrar))]
		[System.Xml.Serialization.XmlInclude(typeof(TSubject_v0_1.TRegistrar))]
		[System.Xml.Serialization.XmlInclude(typeof(TSubject_v0_1.TInterdepPreviligedPerson))]
		[System.Xml.Serialization.XmlInclude(typeof(TSubject_v0_1.TEGRNRequestPreviligedPerson))]
		[System.Xml.Serialization.XmlInclude(typeof(TSubject_v0_1.TEGRNRequestOwner))]
		[System.Xml.Serialization.XmlInclude(typeof(TSubject_v0_1.TEGRNRequestPerson))]
		[System.Xml.Serialization.XmlInclude(typeof(TSubject_v0_1.TPersonForm2))]
		[System.Xml.Serialization.XmlInclude(typeof(TSubject_v0_1.TPerson))]
		[System.Xml.Serialization.XmlInclude(typeof(TSubject_v0_1.TStrictPerson))]
		[System.Xml.Serialization.XmlInclude(typeof(TSubject_v0_1.TPreviligedPersonForm2))]
		[System.Xml.Serialization.XmlInclude(typeof(TSubject_v0_1.TPreviligedPerson))]
		[GeneratedCode("System.Xml", "4.6.1590.0")]
		[DesignerCategory("code")]
		[Serializable]

		public class TBasicPerson : TSubject_v0_1.TSubject
		{
			/// <remarks/>
			[System.Xml.Serialization.XmlElement("surname")]
			public string Surname { get; set; }

			/// <remarks/>
			[System.Xml.Serialization.XmlIgnore()]
			public bool SurnameSpecified => !string.IsNullOrWhiteSpace(Surname);

			/// <remarks/>
			[System.Xml.Serialization.XmlElement("firstname")]
			public string Firstname { get; set; }

			/// <remarks/>
			[System.Xml.Serialization.XmlIgnore()]
			public bool FirstnameSpecified => !string.IsNullOrWhiteSpace(Firstname);

			/// <remarks/>
			[System.Xml.Serialization.XmlElement("patronymic")]
			public string Patronymic { get; set; }

			/// <remarks/>
			[System.Xml.Serialization.XmlIgnore()]
			public bool PatronymicSpecified => !string.IsNullOrWhiteSpace(Patronymic);

			/// <remarks/>
			[System.Xml.Serialization.XmlElement("birthDate", DataType = "date")]
			public DateTime? BirthDate { get; set; }

			/// <remarks/>
			[System.Xml.Serialization.XmlIgnore()]
			public bool BirthDateSpecified => BirthDate.HasValue;

			/// <remarks/>
			[System.Xml.Serialization.XmlElement("birthPlace")]
			public string BirthPlace { get; set; }

			/// <remarks/>
			[System.Xml.Serialization.XmlIgnore()]
			public bool BirthPlaceSpecified => !string.IsNullOrWhiteSpace(BirthPlace);

			/// <remarks/>
			[System.Xml.Serialization.XmlElement("gender")]
			public Commons_v0_1.SGender? Gender { get; set; }

			/// <remarks/>
			[System.Xml.Serialization.XmlIgnore()]
			public bool GenderSpecified => Gender.HasValue;

			/// <remarks/>
			[System.Xml.Serialization.XmlElement("idDocumentRef")]
			public TDocument_v0_1.TDocumentRefer IDDocumentRef { get; set; }

			/// <remarks/>
			[System.Xml.Serialization.XmlElement("address")]
			public TSubject_v0_1.TPersonAddress Address { get; set; }

			/// <remarks/>
			[System.Xml.Serialization.XmlElement("citizenship")]
			public TSubject_v0_1.TCitizenship Citizenship { get; set; }

			/// <remarks/>
			[System.Xml.Serialization.XmlElement("snils")]
			public string SNILS { get; set; }

			/// <remarks/>
			[System.Xml.Serialization.XmlIgnore()]
			public bool SNILSSpecified => !string.IsNullOrWhiteSpace(SNILS);

			/// <remarks/>
			[System.Xml.Serialization.XmlElement("inn")]
			public string INN { get; set; }

			/// <remarks/>
			[System.Xml.Serialization.XmlIgnore()]
			public bool INNSpecified => !string.IsNullOrWhiteSpace(INN);

			/// <remarks/>
			[System.Xml.Serialization.XmlElement("previousData")]
			public TSubject_v0_1.TBasicPersonPreviousData PreviousData { get; set; }
		}

		[System.Xml.Serialization.XmlType(Namespace = TSubject_v0_1.NAMESPACE)]
		[System.Xml.Serialization.XmlInclude(typeof(TSubject_v0_1.TStructRegistrar))]
		[System.Xml.Serialization.XmlInclude(typeof(TSubject_v0_1.TRegistrar))]
		[GeneratedCode("System.Xml", "4.6.1590.0")]
		[DesignerCategory("code")]
		[Serializable]

		public class TBasicRegistrar : TSubject_v0_1.TBasicPerson
		{
		}

		[System.Xml.Serialization.XmlType(Namespace = TSubject_v0_1.NAMESPACE)]
		[System.Xml.Serialization.XmlInclude(typeof(TSubject_v0_1.TRegistrar))]
		[GeneratedCode("System.Xml", "4.6.1590.0")]
		[DesignerCategory("code")]
		[Serializable]

		public class TStructRegistrar : TSubject_v0_1.TBasicRegistrar
		{
			/// <remarks/>
			[System.Xml.Serialization.XmlElement("login")]
			public string Login { get; set; }

			/// <remarks/>
			[System.Xml.Serialization.XmlIgnore()]
			public bool LoginSpecified => !string.IsNullOrWhiteSpace(Login);

			/// <remarks/>
			[System.Xml.Serialization.XmlElement("appointment")]
			public string Appointment { get; set; }

			/// <remarks/>
			[System.Xml.Serialization.XmlIgnore()]
			public bool AppointmentSpecified => !string.IsNullOrWhiteSpace(Appointment);

			/// <remarks/>
			[System.Xml.Serialization.XmlElement("department")]
			public string Department { get; set; }

			/// <remarks/>
			[System.Xml.Serialization.XmlIgnore()]
			public bool DepartmentSpecified => !string.IsNullOrWhiteSpace(Department);

			/// <remarks/>
			[System.Xml.Serialization.XmlElement("role")]
			public TSubject_v0_1.DRole? Role { get; set; }

			/// <remarks/>
			[System.Xml.Serialization.XmlIgnore()]
			public bool RoleSpecified => Role.HasValue;
		}

		[System.Xml.Serialization.XmlType(Namespace = TSubject_v0_1.NAMESPACE)]
		[GeneratedCode("System.Xml", "4.6.1590.0")]
		[DesignerCategory("code")]
		[Serializable]

		public class TRegistrar : TSubject_v0_1.TStructRegistrar
		{
		}

		[System.Xml.Serialization.XmlType(Namespace = TSubject_v0_1.NAMESPACE)]
		[GeneratedCode("System.Xml", "4.6.1590.0")]
		[DesignerCategory("code")]
		[Serializable]

		public class TInterdepPreviligedPerson : TSubject_v0_1.TBasicPerson
		{
		}

		[System.Xml.Serialization.XmlType(Namespace = TSubject_v0_1.NAMESPACE)]
		[GeneratedCode("System.Xml", "4.6.1590.0")]
		[DesignerCategory("code")]
		[Serializable]

		public class TEGRNRequestPreviligedPerson : TSubject_v0_1.TBasicPerson
		{
		}

		[System.Xml.Serialization.XmlType(Namespace = TSubject_v0_1.NAMESPACE)]
		[GeneratedCode("System.Xml", "4.6.1590.0")]
		[DesignerCategory("code")]
		[Serializable]

		public class TEGRNRequestOwner : TSubject_v0_1.TBasicPerson
		{
		}

		[System.Xml.Serialization.XmlType(Namespace = TSubject_v0_1.NAMESPACE)]
		[GeneratedCode("System.Xml", "4.6.1590.0")]
		[DesignerCategory("code")]
		[Serializable]

		public class TEGRNRequestPerson : TSubject_v0_1.TBasicPerson
		{
		}

		[System.Xml.Serialization.XmlType(Namespace = TSubject_v0_1.NAMESPACE)]
		[GeneratedCode("System.Xml", "4.6.1590.0")]
		[DesignerCategory("code")]
		[Serializable]

		public class TPersonForm2 : TSubject_v0_1.TBasicPerson
		{
		}

		[System.Xml.Serialization.XmlType(Namespace = TSubject_v0_1.NAMESPACE)]
		[System.Xml.Serialization.XmlInclude(typeof(TSubject_v0_1.TStrictPerson))]
		[GeneratedCode("System.Xml", "4.6.1590.0")]
		[DesignerCategory("code")]
		[Serializable]

		public class TPerson : TSubject_v0_1.TBasicPerson
		{
		}

		[System.Xml.Serialization.XmlType(Namespace = TSubject_v0_1.NAMESPACE)]
		[GeneratedCode("System.Xml", "4.6.1590.0")]
		[DesignerCategory("code")]
		[Serializable]

		public class TStrictPerson : TSubject_v0_1.TPerson
		{
		}

		[System.Xml.Serialization.XmlType(Namespace = TSubject_v0_1.NAMESPACE)]
		[GeneratedCode("System.Xml", "4.6.1590.0")]
		[DesignerCategory("code")]
		[Serializable]

		public class TPreviligedPersonForm2 : TSubject_v0_1.TBasicPerson
		{
		}

		[System.Xml.Serialization.XmlType(Namespace = TSubject_v0_1.NAMESPACE)]
		[GeneratedCode("System.Xml", "4.6.1590.0")]
		[DesignerCategory("code")]
		[Serializable]

		public class TPreviligedPerson : TSubject_v0_1.TBasicPerson
		{
		}

		[System.Xml.Serialization.XmlType(Namespace = TSubject_v0_1.NAMESPACE)]
		[GeneratedCode("System.Xml", "4.6.1590.0")]
		[DesignerCategory("code")]
		[Serializable]
		[XmlRoot(Namespace = TSubject_v0_1.NAMESPACE, IsNullable = true)]

		public class TOrganizationPreviousData
		{
			/// <remarks/>
			[System.Xml.Serialization.XmlElement("name")]
			public List<string> Name { get; set; }
		}

		[System.Xml.Serialization.XmlType(Namespace = TSubject_v0_1.NAMESPACE)]
		[GeneratedCode("System.Xml", "4.6.1590.0")]
		[DesignerCategory("code")]
		[Serializable]
		[XmlRoot(Namespace = TSubject_v0_1.NAMESPACE, IsNullable = true)]

		public class TContractor
		{
			/// <remarks/>
			[System.Xml.Serialization.XmlElement("contractorType")]
			public DContractor_v0_1.DContractor ContractorType { get; set; }

			/// <remarks/>
			[System.Xml.Serialization.XmlElement("name")]
			public string Name { get; set; }

			/// <remarks/>
			[System.Xml.Serialization.XmlIgnore()]
			public bool NameSpecified => !string.IsNullOrWhiteSpace(Name);
		}

		[System.Xml.Serialization.XmlType(Namespace = TSubject_v0_1.NAMESPACE)]
		[System.Xml.Serialization.XmlInclude(typeof(TSubject_v0_1.TInterdepRepresentativeSubject))]
		[System.Xml.Serialization.XmlInclude(typeof(TSubject_v0_1.TStatementForm3RepresentativeSubject))]
		[System.Xml.Serialization.XmlInclude(typeof(TSubject_v0_1.TOrgRepresentativeSubject))]
		[System.Xml.Serialization.XmlInclude(typeof(TSubject_v0_1.TStatementSubjectForm2))]
		[System.Xml.Serialization.XmlInclude(typeof(TSubject_v0_1.TEGRNRequestDeclarant))]
		[System.Xml.Serialization.XmlInclude(typeof(TSubject_v0_1.TInterdepOnwerlessStatementOwner))]
		[System.Xml.Serialization.XmlInclude(typeof(TSubject_v0_1.TInterdepOwnerlessStatementSubject))]
		[System.Xml.Serialization.XmlInclude(typeof(TSubject_v0_1.TInterdepStatementSubject))]
		[System.Xml.Serialization.XmlInclude(typeof(TSubject_v0_1.TStatementSubjectTechErr))]
		[System.Xml.Serialization.XmlInclude(typeof(TSubject_v0_1.TStatementSubjectAppliedDocuments))]
		[System.Xml.Serialization.XmlInclude(typeof(TSubject_v0_1.TStatementSubjectForm3))]
		[System.Xml.Serialization.XmlInclude(typeof(TSubject_v0_1.TStatementSubject))]
		[GeneratedCode("System.Xml", "4.6.1590.0")]
		[DesignerCategory("code")]
		[Serializable]
		[XmlRoot(Namespace = TSubject_v0_1.NAMESPACE, IsNullable = true)]

		public class TBasicStatementSubject : IBasicStatementSubject
		{
			/// <remarks/>
			[System.Xml.Serialization.XmlElement("contractor", typeof(TSubject_v0_1.TContractor))]
			[System.Xml.Serialization.XmlElement("country", typeof(TSubject_v0_1.TCountry))]
			[System.Xml.Serialization.XmlElement("organization", typeof(TSubject_v0_1.TBasicOrganization))]
			[System.Xml.Serialization.XmlElement("other", typeof(TSubject_v0_1.TBasicOtherSubject))]
			[System.Xml.Serialization.XmlElement("person", typeof(TSubject_v0_1.TBasicPerson))]
			[System.Xml.Serialization.XmlElement("previligedPerson", typeof(TSubject_v0_1.TBasicPerson))]
			[System.Xml.Serialization.XmlElement("registrar", typeof(TSubject_v0_1.TRegistrar))]
			[System.Xml.Serialization.XmlElement("rfSubject", typeof(TSubject_v0_1.TRFSubject))]
			[System.Xml.Serialization.XmlChoiceIdentifier("SubjectType")]
			public object Subject { get; set; }

			/// <remarks/>
			[System.Xml.Serialization.XmlIgnore()]
			public TSubject_v0_1.BasicStatementSubjectType SubjectType { get; set; }

			/// <remarks/>
			[System.Xml.Serialization.XmlElement("benefitCategory")]
			public DBenefitCategory_v0_1.DBenefitCategory? BenefitCategory { get; set; }

			/// <remarks/>
			[System.Xml.Serialization.XmlIgnore()]
			public bool BenefitCategorySpecified => BenefitCategory.HasValue;

			/// <remarks/>
			[System.Xml.Serialization.XmlElement("declarantKind")]
			public string DeclarantKind { get; set; }

			/// <remarks/>
			[System.Xml.Serialization.XmlIgnore()]
			public bool DeclarantKindSpecified => !string.IsNullOrWhiteSpace(DeclarantKind);

			/// <remarks/>
			[System.Xml.Serialization.XmlElement("representative")]
			public TSubject_v0_1.TBasicRepresentative Representative { get; set; }

			/// <remarks/>
			[System.Xml.Serialization.XmlElement("notary")]
			public TSubject_v0_1.TNotary Notary { get; set; }

			/// <remarks/>
			[System.Xml.Serialization.XmlAttribute("_id")]
			public string Id { get; set; }

			/// <remarks/>
			[System.Xml.Serialization.XmlIgnore()]
			public bool IdSpecified => !string.IsNullOrWhiteSpace(Id);
		}

		[System.Xml.Serialization.XmlType(Namespace = TSubject_v0_1.NAMESPACE)]
		[System.Xml.Serialization.XmlInclude(typeof(TSubject_v0_1.TEGRNRequestRepresentative))]
		[System.Xml.Serialization.XmlInclude(typeof(TSubject_v0_1.TInterdepRepresentative))]
		[System.Xml.Serialization.XmlInclude(typeof(TSubject_v0_1.TStatementForm3Representative))]
		[System.Xml.Serialization.XmlInclude(typeof(TSubject_v0_1.TOrganizationRepresentative))]
		[System.Xml.Serialization.XmlInclude(typeof(TSubject_v0_1.TRepresentative))]
		[GeneratedCode("System.Xml", "4.6.1590.0")]
		[DesignerCategory("code")]
		[Serializable]

		public class TBasicRepresentative
		{
			/// <remarks/>
			[System.Xml.Serialization.XmlElement("subject")]
			public TSubject_v0_1.TBasicStatementSubject Subject { get; set; }

			/// <remarks/>
			[System.Xml.Serialization.XmlElement("representativeDocumentRef")]
			public TDocument_v0_1.TDocumentRefer RepresentativeDocumentRef { get; set; }
		}

		[System.Xml.Serialization.XmlType(Namespace = TSubject_v0_1.NAMESPACE)]
		[GeneratedCode("System.Xml", "4.6.1590.0")]
		[DesignerCategory("code")]
		[Serializable]

		public class TEGRNRequestRepresentative : TSubject_v0_1.TBasicRepresentative
		{
		}

		[System.Xml.Serialization.XmlType(Namespace = TSubject_v0_1.NAMESPACE)]
		[GeneratedCode("System.Xml", "4.6.1590.0")]
		[DesignerCategory("code")]
		[Serializable]

		public class TInterdepRepresentative : TSubject_v0_1.TBasicRepresentative
		{
		}

		[System.Xml.Serialization.XmlType(Namespace = TSubject_v0_1.NAMESPACE)]
		[GeneratedCode("System.Xml", "4.6.1590.0")]
		[DesignerCategory("code")]
		[Serializable]

		public class TStatementForm3Representative : TSubject_v0_1.TBasicRepresentative
		{
		}

		[System.Xml.Serialization.XmlType(Namespace = TSubject_v0_1.NAMESPACE)]
		[GeneratedCode("System.Xml", "4.6.1590.0")]
		[DesignerCategory("code")]
		[Serializable]

		public class TOrganizationRepresentative : TSubject_v0_1.TBasicRepresentative
		{
		}

		[System.Xml.Serialization.XmlType(Namespace = TSubject_v0_1.NAMESPACE)]
		[GeneratedCode("System.Xml", "4.6.1590.0")]
		[DesignerCategory("code")]
		[Serializable]

		public class TRepresentative : TSubject_v0_1.TBasicRepresentative
		{
		}

		[System.Xml.Serialization.XmlType(Namespace = TSubject_v0_1.NAMESPACE)]
		[GeneratedCode("System.Xml", "4.6.1590.0")]
		[DesignerCategory("code")]
		[Serializable]

		public class TNotary : INotary
		{
			/// <remarks/>
			[System.Xml.Serialization.XmlElement("surname")]
			public string Surname { get; set; }

			/// <remarks/>
			[System.Xml.Serialization.XmlIgnore()]
			public bool SurnameSpecified => !string.IsNullOrWhiteSpace(Surname);

			/// <remarks/>
			[System.Xml.Serialization.XmlElement("firstname")]
			public string Firstname { get; set; }

			/// <remarks/>
			[System.Xml.Serialization.XmlIgnore()]
			public bool FirstnameSpecified => !string.IsNullOrWhiteSpace(Firstname);

			/// <remarks/>
			[System.Xml.Serialization.XmlElement("patronymic")]
			public string Patronymic { get; set; }

			/// <remarks/>
			[System.Xml.Serialization.XmlIgnore()]
			public bool PatronymicSpecified => !string.IsNullOrWhiteSpace(Patronymic);

			/// <remarks/>
			[System.Xml.Serialization.XmlElement("inn")]
			public string INN { get; set; }

			/// <remarks/>
			[System.Xml.Serialization.XmlIgnore()]
			public bool INNSpecified => !string.IsNullOrWhiteSpace(INN);

			/// <remarks/>
			[System.Xml.Serialization.XmlElement("incomingDate", DataType = "date")]
			public DateTime? IncomingDate { get; set; }

			/// <remarks/>
			[System.Xml.Serialization.XmlIgnore()]
			public bool IncomingDateSpecified => IncomingDate.HasValue;
		}

		[System.Xml.Serialization.XmlType(Namespace = TSubject_v0_1.NAMESPACE)]
		[GeneratedCode("System.Xml", "4.6.1590.0")]
		[DesignerCategory("code")]
		[Serializable]

		public class TInterdepRepresentativeSubject : TSubject_v0_1.TBasicStatementSubject
		{
		}

		[System.Xml.Serialization.XmlType(Namespace = TSubject_v0_1.NAMESPACE)]
		[GeneratedCode("System.Xml", "4.6.1590.0")]
		[DesignerCategory("code")]
		[Serializable]

		public class TStatementForm3RepresentativeSubject : TSubject_v0_1.TBasicStatementSubject
		{
		}

		[System.Xml.Serialization.XmlType(Namespace = TSubject_v0_1.NAMESPACE)]
		[GeneratedCode("System.Xml", "4.6.1590.0")]
		[DesignerCategory("code")]
		[Serializable]

		public class TOrgRepresentativeSubject : TSubject_v0_1.TBasicStatementSubject
		{
		}

		[System.Xml.Serialization.XmlType(Namespace = TSubject_v0_1.NAMESPACE)]
		[GeneratedCode("System.Xml", "4.6.1590.0")]
		[DesignerCategory("code")]
		[Serializable]

		public class TStatementSubjectForm2 : TSubject_v0_1.TBasicStatementSubject
		{
		}

		[System.Xml.Serialization.XmlType(Namespace = TSubject_v0_1.NAMESPACE)]
		[GeneratedCode("System.Xml", "4.6.1590.0")]
		[DesignerCategory("code")]
		[Serializable]

		public class TEGRNRequestDeclarant : TSubject_v0_1.TBasicStatementSubject , IEGRNRequestDeclarant
		{
		}

		[System.Xml.Serialization.XmlType(Namespace = TSubject_v0_1.NAMESPACE)]
		[GeneratedCode("System.Xml", "4.6.1590.0")]
		[DesignerCategory("code")]
		[Serializable]

		public class TInterdepOnwerlessStatementOwner : TSubject_v0_1.TBasicStatementSubject
		{
		}

		[System.Xml.Serialization.XmlType(Namespace = TSubject_v0_1.NAMESPACE)]
		[GeneratedCode("System.Xml", "4.6.1590.0")]
		[DesignerCategory("code")]
		[Serializable]

		public class TInterdepOwnerlessStatementSubject : TSubject_v0_1.TBasicStatementSubject
		{
		}

		[System.Xml.Serialization.XmlType(Namespace = TSubject_v0_1.NAMESPACE)]
		[GeneratedCode("System.Xml", "4.6.1590.0")]
		[DesignerCategory("code")]
		[Serializable]

		public class TInterdepStatementSubject : TSubject_v0_1.TBasicStatementSubject
		{
		}

		[System.Xml.Serialization.XmlType(Namespace = TSubject_v0_1.NAMESPACE)]
		[GeneratedCode("System.Xml", "4.6.1590.0")]
		[DesignerCategory("code")]
		[Serializable]

		public class TStatementSubjectTechErr : TSubject_v0_1.TBasicStatementSubject
		{
		}

		[System.Xml.Serialization.XmlType(Namespace = TSubject_v0_1.NAMESPACE)]
		[GeneratedCode("System.Xml", "4.6.1590.0")]
		[DesignerCategory("code")]
		[Serializable]

		public class TStatementSubjectAppliedDocuments : TSubject_v0_1.TBasicStatementSubject
		{
		}

		[System.Xml.Serialization.XmlType(Namespace = TSubject_v0_1.NAMESPACE)]
		[GeneratedCode("System.Xml", "4.6.1590.0")]
		[DesignerCategory("code")]
		[Serializable]

		public class TStatementSubjectForm3 : TSubject_v0_1.TBasicStatementSubject
		{
		}

		[System.Xml.Serialization.XmlType(Namespace = TSubject_v0_1.NAMESPACE)]
		[GeneratedCode("System.Xml", "4.6.1590.0")]
		[DesignerCategory("code")]
		[Serializable]

		public class TStatementSubject : TSubject_v0_1.TBasicStatementSubject
		{
		}

		[Serializable]
		public enum BasicStatementSubjectType
		{
			/// <remarks/>
			[System.Xml.Serialization.XmlEnum("contractor")]
			Contractor,

			/// <remarks/>
			[System.Xml.Serialization.XmlEnum("country")]
			Country,

			/// <remarks/>
			[System.Xml.Serialization.XmlEnum("organization")]
			Organization,

			/// <remarks/>
			[System.Xml.Serialization.XmlEnum("other")]
			Other,

			/// <remarks/>
			[System.Xml.Serialization.XmlEnum("person")]
			Person,

			/// <remarks/>
			[System.Xml.Serialization.XmlEnum("previligedPerson")]
			PreviligedPerson,

			/// <remarks/>
			[System.Xml.Serialization.XmlEnum("registrar")]
			Registrar,

			/// <remarks/>
			[System.Xml.Serialization.XmlEnum("rfSubject")]
			RFSubject,
		}

		[System.Xml.Serialization.XmlType(Namespace = TSubject_v0_1.NAMESPACE)]
		[GeneratedCode("System.Xml", "4.6.1590.0")]
		[Serializable]

		public enum DRole
		{
			/// <remarks/>
			[System.Xml.Serialization.XmlEnum("01")]
			CODE_01,

			/// <remarks/>
			[System.Xml.Serialization.XmlEnum("02")]
			CODE_02,
		}
	}
}
