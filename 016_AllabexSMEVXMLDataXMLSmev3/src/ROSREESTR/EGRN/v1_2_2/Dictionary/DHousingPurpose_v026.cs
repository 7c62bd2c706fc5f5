namespace Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_2_2.Dictionary
{
	/// <summary>Справочник - основные виды назначений жилых помещений</summary>
	public class DHousingPurpose_v026
	{
		/// <summary>Namespace в котором реализован контракт</summary>
		public const string NAMESPACE = "http://rosreestr.ru/services/v0.26/commons/directories/housingPurpose";

		[System.Serializable()]
		[System.CodeDom.Compiler.GeneratedCode("System.Xml", "4.8.4084.0")]
		[System.Xml.Serialization.XmlTypeAttribute(Namespace = NAMESPACE)]
		[System.Xml.Serialization.XmlRootAttribute(Namespace = NAMESPACE, IsNullable = false)]
		public enum DHousingPurpose
		{

			/// <summary>Жилое помещение</summary>
			[System.Xml.Serialization.XmlEnumAttribute("205001000000")]
			CODE_205001000000,

			/// <summary>Нежилое помещение</summary>
			[System.Xml.Serialization.XmlEnumAttribute("205002000000")]
			CODE_205002000000,
		}
	}
}
