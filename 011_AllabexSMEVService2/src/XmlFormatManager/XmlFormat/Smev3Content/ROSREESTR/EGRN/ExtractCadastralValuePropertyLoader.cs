/*
 * Copies a cadastral-value EGRN extract into the object's value dictionary: the date and special
 * notes go under fixed keys, and the cost and common data go through base-class fill helpers.
 */
using static Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev.ExtractCadastralValuePropertyV02;
using System;
using System.Collections.Generic;

namespace Allabex.SMEV.Service2.XmlFormatManager.XmlFormat.Smev3Content.ROSREESTR.EGRN
{
	public class ExtractCadastralValuePropertyLoader :EgrnInfoLoader<ExtractCadastralValueProperty>
	{
		/// <summary>
		/// Имя корневого элемента
		/// </summary>
		protected override string RootElementName => "extract_cadastral_value_property";

		/// <summary>
		/// Тип выписки ЕГРН
		/// </summary>
		protected override EgrnExtractType ExtractType => EgrnExtractType.ExtractCadastralValuePropertyV02;

		protected override void LoadData(Guid objectGuid, Dictionary<string, object> objectValues)
		{
			// Dictionary.Add throws if the key already exists, so nothing may fill these keys
			// earlier for the same object.
			objectValues.Add("cost_date_available_information", XmlData.DateAvailableInformation);
			objectValues.Add("special_notes", XmlData.SpecialMarks);
			FillCostAllType(objectValues, XmlData.Cost);
			// A missing link in this chain passes null on instead of throwing here.
			FillCommonData(objectValues, XmlData.BaseData?.Data?.Object?.CommonData);
		}
	}
}
