using static Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev.ExtractAboutPropertyUnifiedRealEstateComplexV02;
using System;
using System.Collections.Generic;

namespace Allabex.SMEV.Service2.XmlFormatManager.XmlFormat.Smev3Content.ROSREESTR.EGRN
{
	/// <summary>
	/// Loader for the unified real-estate complex extract with rights data. Its parameters are
	/// filled by FillParamsComplex, the same method used for property complexes.
	/// </summary>
	public class ExtractAboutPropertyUnifiedRealEstateComplexLoader :
		ExtractUnifiedRealEstateComplexLoader<ExtractAboutPropertyUnifiedRealEstateComplex>
	{
		/// <summary>
		/// Имя корневого элемента
		/// </summary>
		protected override string RootElementName => "extract_about_property_unified_real_estate_complex";

		/// <summary>
		/// Тип выписки ЕГРН
		/// </summary>
		protected override EgrnExtractType ExtractType =>
			EgrnExtractType.ExtractAboutPropertyUnifiedRealEstateComplexV02;

		/// <summary>
		/// All values come from XmlData.UnifiedRealEstateComplexRecord, which is dereferenced below
		/// without a null check.
		/// </summary>
		protected override void LoadData(Guid objectGuid, Dictionary<string, object> objectValues)
		{
			FillUnifiedRealEstateComplexRecordAboutProperty(
				objectGuid, objectValues, XmlData.UnifiedRealEstateComplexRecord
			);
		}

		/// <summary>
		/// Загрузка записи об едином недвижимом комплексе на основании сведений о зарегистрированных правах
		/// на объект недвижимости
		/// </summary>
		/// <param name="objectGuid">Идентификатор UUID объекта</param>
		/// <param name="objectValues">Словарь значений объекта</param>
		/// <param name="property">Информация о записи</param>
		private void FillUnifiedRealEstateComplexRecordAboutProperty(
			Guid objectGuid, Dictionary<string, object> objectValues,
			UnifiedRealEstateComplexRecordAboutProperty property
		)
		{
			// The record fields and common data come first, then the complex parameters and the
			// address. A key written twice makes Dictionary.Add throw.
			FillBaseObjectRecord(objectGuid, objectValues, property);
			FillObjectCommonData(objectValues, property.Object);

			FillParamsComplex(objectValues, property.Params);
			FillAddressLocationConstruction(objectValues, property.AddressLocation);
		}
	}
}
