using static Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev.ExtractAboutPropertyUnderConstructionV02;
using System;
using System.Collections.Generic;

namespace Allabex.SMEV.Service2.XmlFormatManager.XmlFormat.Smev3Content.ROSREESTR.EGRN
{
	/// <summary>
	/// Loader for the unfinished-construction extract with rights data. Its parameters and address
	/// fill are shared with the base-parameters variant.
	/// </summary>
	public class ExtractAboutPropertyUnderConstructionLoader : ExtractUnderConstructionLoader<ExtractAboutPropertyUnderConstruction>
	{
		/// <summary>
		/// Имя корневого элемента
		/// </summary>
		protected override string RootElementName => "extract_about_property_under_construction";

		/// <summary>
		/// Тип выписки ЕГРН
		/// </summary>
		protected override EgrnExtractType ExtractType => EgrnExtractType.ExtractAboutPropertyUnderConstructionV02;

		/// <summary>
		/// All values come from XmlData.ObjectUnderConstructionRecord. Its members are dereferenced
		/// directly below, so that record has to be present.
		/// </summary>
		protected override void LoadData(Guid objectGuid, Dictionary<string, object> objectValues)
		{
			FillUnderConstructionRecordAboutProperty(objectGuid, objectValues, XmlData.ObjectUnderConstructionRecord);
		}

		/// <summary>
		/// Загрузка записи об объекте незавершенного строительства на основании сведений о зарегистрированных правах
		/// на объект недвижимости
		/// </summary>
		/// <param name="objectGuid">Идентификатор UUID объекта</param>
		/// <param name="objectValues">Словарь значений объекта</param>
		/// <param name="property">Информация о записи</param>
		private void FillUnderConstructionRecordAboutProperty(
			Guid objectGuid, Dictionary<string, object> objectValues, UnderConstructionRecordAboutProperty property
		)
		{
			// The record fields and common object data are filled first, then the readiness
			// parameters and the address. Every step uses Dictionary.Add, so a key repeated across
			// steps throws.
			FillBaseObjectRecord(objectGuid, objectValues, property);
			FillObjectCommonData(objectValues, property.Object);

			FillParamsUnderConstructionDegree(objectValues, property.Params);
			FillAddressLocationConstruction(objectValues, property.AddressLocation);
		}
	}
}
