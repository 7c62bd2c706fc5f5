namespace Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_2_2.Dictionary
{
	/// <summary>Справочник - назначения объекта недвижимости</summary>
	public class DObjectPurpose_v026
	{
		/// <summary>Namespace в котором реализован контракт</summary>
		public const string NAMESPACE = "http://rosreestr.ru/services/v0.26/commons/directories/objectPurpose";

		[System.Serializable()]
		[System.CodeDom.Compiler.GeneratedCode("System.Xml", "4.8.4084.0")]
		[System.Xml.Serialization.XmlTypeAttribute(Namespace = NAMESPACE)]
		[System.Xml.Serialization.XmlRootAttribute(Namespace = NAMESPACE, IsNullable = false)]
		public enum DObjectPurpose
		{

			/// <summary>Жилое помещение</summary>
			[System.Xml.Serialization.XmlEnumAttribute("204001000000")]
			CODE_204001000000,

			/// <summary>Нежилое помещение</summary>
			[System.Xml.Serialization.XmlEnumAttribute("204002000000")]
			CODE_204002000000,

			/// <summary>Жилой дом</summary>
			[System.Xml.Serialization.XmlEnumAttribute("204003000000")]
			CODE_204003000000,

			/// <summary>Иное</summary>
			[System.Xml.Serialization.XmlEnumAttribute("204004000000")]
			CODE_204004000000,
		}
	}
}
