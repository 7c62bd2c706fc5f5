using static Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev.ExtractBaseParamsUnderConstructionV02;
using System;
using System.Collections.Generic;

namespace Allabex.SMEV.Service2.XmlFormatManager.XmlFormat.Smev3Content.ROSREESTR.EGRN
{
	/// <summary>
	/// Loader for the unfinished-construction extract with main characteristics. It produces the
	/// same keys as the rights variant.
	/// </summary>
	public class ExtractBaseParamsUnderConstructionLoader :
		ExtractUnderConstructionLoader<ExtractBaseParamsUnderConstruction>
	{
		/// <summary>
		/// Имя корневого элемента
		/// </summary>
		protected override string RootElementName => "extract_base_params_under_construction";

		/// <summary>
		/// Тип выписки ЕГРН
		/// </summary>
		protected override EgrnExtractType ExtractType => EgrnExtractType.ExtractBaseParamsUnderConstructionV02;

		/// <summary>
		/// All values come from XmlData.ObjectUnderConstructionRecord. That record is dereferenced
		/// without a null check below.
		/// </summary>
		protected override void LoadData(Guid objectGuid, Dictionary<string, object> objectValues)
		{
			FillUnderConstructionRecordBaseParams(objectGuid, objectValues, XmlData.ObjectUnderConstructionRecord);
		}

		/// <summary>
		/// Загрузка записи об объекте незавершенного строительства,
		/// содержащего основные характеристики и зарегистрированные права
		/// </summary>
		/// <param name="objectGuid">Идентификатор UUID объекта</param>
		/// <param name="objectValues">Словарь значений объекта</param>
		/// <param name="baseParams">Описание объекта</param>
		private void FillUnderConstructionRecordBaseParams(
			Guid objectGuid, Dictionary<string, object> objectValues, UnderConstructionRecordBaseParams baseParams
		)
		{
			// This uses the same step order and the same key set as the rights variant. No step
			// may write a key that another step has already added.
			FillBaseObjectRecord(objectGuid, objectValues, baseParams);
			FillObjectCommonData(objectValues, baseParams.Object);

			FillParamsUnderConstructionDegree(objectValues, baseParams.Params);
			FillAddressLocationConstruction(objectValues, baseParams.AddressLocation);
		}
	}
}
