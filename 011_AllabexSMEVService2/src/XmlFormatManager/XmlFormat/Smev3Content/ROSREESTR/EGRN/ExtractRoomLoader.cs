using static Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev.TAddressAllV02;
using static Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev.TCommonTypesObjectsV02;
using System.Collections.Generic;

namespace Allabex.SMEV.Service2.XmlFormatManager.XmlFormat.Smev3Content.ROSREESTR.EGRN
{
	/// <summary>
	/// Базовый загрузчик выписок о помещениях
	/// </summary>
	/// <typeparam name="T">Тип данных выписки</typeparam>
	public abstract class ExtractRoomLoader<T> : EgrnInfoLoader<T>
	{
		/// <summary>
		/// Загрузка основных параметров помещения
		/// </summary>
		/// <param name="objectValues">Набор значений объекта недвижимости</param>
		/// <param name="paramsRoom">Параметры помещения</param>
		protected static void FillParamsRoomBase(Dictionary<string, object> objectValues, ParamsRoomBase paramsRoom)
		{
			// Missing parameters leave out name, area, uses and purpose together.
			if (paramsRoom == null)
				return;

			// Name is stored even when it is null. Only the whole parameter block is optional.
			objectValues.Add("name", paramsRoom.Name);
			// Area is always recorded in square metres for rooms.
			FillArea(objectValues, paramsRoom.Area, AreaUnit.KV_M);
			FillPermittedUses(objectValues, paramsRoom.PermittedUses);

			// Purpose goes through the room purpose dictionary type rather than being stored as
			// raw text.
			FillDict(objectValues, DictType.ROOM_PURPOSE_TYPE, paramsRoom.Purpose);
		}

		/// <summary>
		/// Загрузка данных об адресе местоположения помещения
		/// </summary>
		/// <param name="objectValues">Набор значений объекта</param>
		/// <param name="address">Описание адреса</param>
		protected static void FillAddressLocationRoom(Dictionary<string, object> objectValues, AddressLocationRoom address)
		{
			// Without an address, neither the room number nor the address keys are added.
			if (address == null)
				return;

			// The room number is stored even when it is null, as long as the address block exists.
			objectValues.Add("room_number", address.RoomNumber);
			FillAddressOksLocation(objectValues, address.Address);
		}
	}
}
