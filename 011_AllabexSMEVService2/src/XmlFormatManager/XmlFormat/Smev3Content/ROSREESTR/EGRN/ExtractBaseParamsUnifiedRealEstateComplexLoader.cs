using static Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev.ExtractBaseParamsUnifiedRealEstateComplexV02;
using System;
using System.Collections.Generic;

namespace Allabex.SMEV.Service2.XmlFormatManager.XmlFormat.Smev3Content.ROSREESTR.EGRN
{
	/// <summary>
	/// Loader for the unified real-estate complex extract with main characteristics. It writes the
	/// same keys as the rights variant.
	/// </summary>
	public class ExtractBaseParamsUnifiedRealEstateComplexLoader :
		ExtractUnifiedRealEstateComplexLoader<ExtractBaseParamsUnifiedRealEstateComplex>
	{
		/// <summary>
		/// Имя корневого элемента
		/// </summary>
		protected override string RootElementName => "extract_base_params_unified_real_estate_complex";

		/// <summary>
		/// Тип выписки ЕГРН
		/// </summary>
		protected override EgrnExtractType ExtractType =>
			EgrnExtractType.ExtractBaseParamsUnifiedRealEstateComplexV02;

		/// <summary>
		/// All values come from XmlData.UnifiedRealEstateComplexRecord, which is dereferenced below
		/// without a null check.
		/// </summary>
		protected override void LoadData(Guid objectGuid, Dictionary<string, object> objectValues)
		{
			FillUnifiedRealEstateComplexRecordBaseParams(
				objectGuid, objectValues, XmlData.UnifiedRealEstateComplexRecord
			);
		}

		/// <summary>
		/// Загрузка записи об едином недвижимом комплексе,  содержащего основные характеристики
		/// и зарегистрированные права
		/// </summary>
		/// <param name="objectGuid">Идентификатор UUID объекта</param>
		/// <param name="objectValues">Словарь значений объекта</param>
		/// <param name="baseParams">Описание объекта</param>
		private void FillUnifiedRealEstateComplexRecordBaseParams(
			Guid objectGuid, Dictionary<string, object> objectValues,
			UnifiedRealEstateComplexRecordBaseParams baseParams
		)
		{
			// This uses the same step order as the rights variant. No step may repeat a key that
			// another step has already added.
			FillBaseObjectRecord(objectGuid, objectValues, baseParams);
			FillObjectCommonData(objectValues, baseParams.Object);

			FillParamsComplex(objectValues, baseParams.Params);
			FillAddressLocationConstruction(objectValues, baseParams.AddressLocation);
		}
	}
}
