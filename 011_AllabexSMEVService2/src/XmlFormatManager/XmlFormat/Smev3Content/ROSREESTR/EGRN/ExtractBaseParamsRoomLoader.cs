using static Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev.ExtractBaseParamsRoomV02;
using System;
using System.Collections.Generic;

namespace Allabex.SMEV.Service2.XmlFormatManager.XmlFormat.Smev3Content.ROSREESTR.EGRN
{
	/// <summary>
	/// Loader for the room extract with main characteristics. It writes the same keys as the
	/// room-rights loader and differs only in root element and extract type.
	/// </summary>
	public class ExtractBaseParamsRoomLoader : ExtractRoomLoader<ExtractBaseParamsRoom>
	{
		/// <summary>
		/// Имя корневого элемента
		/// </summary>
		protected override string RootElementName => "extract_base_params_room";

		/// <summary>
		/// Тип выписки ЕГРН
		/// </summary>
		protected override EgrnExtractType ExtractType => EgrnExtractType.ExtractBaseParamsRoomV02;

		/// <summary>
		/// All values come from XmlData.RoomRecord. Its members are dereferenced directly below, so
		/// that record has to be present.
		/// </summary>
		protected override void LoadData(Guid objectGuid, Dictionary<string, object> objectValues)
		{
			FillRoomRecordBaseParams(objectGuid, objectValues, XmlData.RoomRecord);
		}

		/// <summary>
		/// Загрузка записи о помещении,  содержащего основные характеристики и зарегистрированные права
		/// </summary>
		/// <param name="objectGuid">Идентификатор UUID объекта</param>
		/// <param name="objectValues">Словарь значений объекта</param>
		/// <param name="baseParams">Специальное описание типа помещения</param>
		private void FillRoomRecordBaseParams(
			Guid objectGuid, Dictionary<string, object> objectValues, RoomRecordBaseParams baseParams
		)
		{
			// This uses the same step order as the room-rights loader. Any key added here must not
			// clash with a key from another step, because Dictionary.Add throws on duplicates.
			FillBaseObjectRecord(objectGuid, objectValues, baseParams);
			FillObjectCommonData(objectValues, baseParams.Object);
			FillParamsRoomBase(objectValues, baseParams.Params);
			FillAddressLocationRoom(objectValues, baseParams.AddressRoom);
		}
	}
}
