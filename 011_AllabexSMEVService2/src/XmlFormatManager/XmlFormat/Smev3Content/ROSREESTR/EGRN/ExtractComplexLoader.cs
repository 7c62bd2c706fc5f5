using static Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev.TAddressAllV02;
using static Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev.TCommonTypesObjectsV02;
using System;
using System.Collections.Generic;

namespace Allabex.SMEV.Service2.XmlFormatManager.XmlFormat.Smev3Content.ROSREESTR.EGRN
{
	/// <summary>
	/// Базовый загрузчик выписок о комплексных объектах недвижимости
	/// </summary>
	/// <typeparam name="T">Тип данных выписки</typeparam>
	public abstract class ExtractComplexLoader<T> : EgrnInfoLoader<T>
	{
		/// <summary>
		/// Загрузка сведений об имущественном комплексе
		/// </summary>
		/// <param name="objectGuid">Идентификатор UUID объекта</param>
		/// <param name="objectValues">Словарь значений объекта</param>
		/// <param name="params">Описание свойства объекта</param>
		protected void FillPropertyComplexRecordParams(
			Guid objectGuid, Dictionary<string, object> objectValues, PropertyComplexRecordParams @params
		)
		{
			// The record's own fields go in first, then its object data, parameters and address.
			// Each step adds keys with Dictionary.Add, which throws on a key that is already
			// present, so no two steps may write the same key.
			FillBaseObjectRecord(objectGuid, objectValues, @params);
			FillObjectCommonData(objectValues, @params.Object);
			FillParamsComplex(objectValues, @params.Params);
			FillAddressLocationPropertyComplex(objectValues, @params.Address);
		}

		/// <summary>
		/// Загрузка данных в набор значения об адресе местоположения имущественного комплекса
		/// </summary>
		/// <param name="objectValues">Словарь значений объекта недвижимости</param>
		/// <param name="address">Описание адреса</param>
		protected static void FillAddressLocationPropertyComplex(
			Dictionary<string, object> objectValues, AddressLocationPropertyComplex address
		)
		{
			// An absent address adds no keys at all, rather than keys with null values.
			if (address == null)
				return;

			// The main address and the location are filled in separately. Either may add its own
			// keys, so neither may reuse a key written by the other.
			FillAddressMain(objectValues, address.Address);
			FillLocationOks(objectValues, address.Location);
		}
	}
}
