using static Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev.ExtractAboutPropertyRoomV02;
using System;
using System.Collections.Generic;

namespace Allabex.SMEV.Service2.XmlFormatManager.XmlFormat.Smev3Content.ROSREESTR.EGRN
{
	/// <summary>
	/// Loader for the room extract with rights data. The record keys, address fill and parameter
	/// fill are shared with the base-parameters room extract, so both produce the same dictionary
	/// layout.
	/// </summary>
	public class ExtractAboutPropertyRoomLoader : ExtractRoomLoader<ExtractAboutPropertyRoom>
	{
		/// <summary>
		/// Имя корневого элемента
		/// </summary>
		protected override string RootElementName => "extract_about_property_room";

		/// <summary>
		/// Тип выписки ЕГРН
		/// </summary>
		protected override EgrnExtractType ExtractType => EgrnExtractType.ExtractAboutPropertyRoomV02;

		/// <summary>
		/// The whole room record comes from XmlData.RoomRecord. Its fields are read without a null
		/// check here, so the extract is expected to carry the record.
		/// </summary>
		protected override void LoadData(Guid objectGuid, Dictionary<string, object> objectValues)
		{
			FillRoomRecordAboutProperty(objectGuid, objectValues, XmlData.RoomRecord);
		}

		/// <summary>
		/// Загрузка записи о помещении на которое предоставляются сведения о правах,
		/// ограниченных правах или изменениях объекта недвижимости
		/// </summary>
		/// <param name="objectGuid">Идентификатор UUID объекта</param>
		/// <param name="objectValues">Словарь значений объекта</param>
		/// <param name="property">Описание объекта</param>
		private void FillRoomRecordAboutProperty(
			Guid objectGuid, Dictionary<string, object> objectValues, RoomRecordAboutProperty property
		)
		{
			// The order matches the other room loader, so key sets stay comparable. The dictionary
			// rejects a second Add of any key.
			FillBaseObjectRecord(objectGuid, objectValues, property);
			FillObjectCommonData(objectValues, property.Object);
			FillParamsRoomBase(objectValues, property.Params);
			FillAddressLocationRoom(objectValues, property.AddressRoom);
		}
	}
}
