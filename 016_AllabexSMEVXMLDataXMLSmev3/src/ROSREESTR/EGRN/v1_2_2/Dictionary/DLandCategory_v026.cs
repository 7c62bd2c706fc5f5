namespace Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_2_2.Dictionary
{
	/// <summary>Справочник - категории земель</summary>
	public class DLandCategory_v026
	{
		/// <summary>Namespace в котором реализован контракт</summary>
		public const string NAMESPACE = "http://rosreestr.ru/services/v0.26/commons/directories/LandCategory";

		[System.Serializable()]
		[System.CodeDom.Compiler.GeneratedCode("System.Xml", "4.8.4084.0")]
		[System.Xml.Serialization.XmlTypeAttribute(Namespace = NAMESPACE)]
		[System.Xml.Serialization.XmlRootAttribute(Namespace = NAMESPACE, IsNullable = false)]
		public enum DLandCategory
		{
			/// <summary>Земли сельскохозяйственного назначения</summary>
			[System.Xml.Serialization.XmlEnumAttribute("003001000000")]
			CODE_003001000000,

			/// <summary>Земли населенных пунктов</summary>
			[System.Xml.Serialization.XmlEnumAttribute("003002000000")]
			CODE_003002000000,

			/// <summary>Земли промышленности, энергетики, транспорта, связи, радиовещания, телевидения, информатики, земли для обеспечения космической деятельности, земли обороны, безопасности и земли иного специального назначения</summary>
			[System.Xml.Serialization.XmlEnumAttribute("003003000000")]
			CODE_003003000000,

			/// <summary>Земли особо охраняемых территорий и объектов</summary>
			[System.Xml.Serialization.XmlEnumAttribute("003004000000")]
			CODE_003004000000,

			/// <summary>Земли лесного фонда</summary>
			[System.Xml.Serialization.XmlEnumAttribute("003005000000")]
			CODE_003005000000,

			/// <summary>Земли водного фонда</summary>
			[System.Xml.Serialization.XmlEnumAttribute("003006000000")]
			CODE_003006000000,

			/// <summary>Земли запаса</summary>
			[System.Xml.Serialization.XmlEnumAttribute("003007000000")]
			CODE_003007000000,

			/// <summary>Земли иных категорий</summary>
			[System.Xml.Serialization.XmlEnumAttribute("003008000000")]
			CODE_003008000000
		}
	}
}
