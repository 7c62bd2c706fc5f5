namespace Allabex.SMU.DomainObjects.ROI.RealEstate
{
	/// <summary> Тип запроса </summary>
	public enum RESearchType
	{
		/// <summary> По кадастровому номеру(все типы) </summary>
		CadastrNum = 0,

		/// <summary> По условному номеру(часть объектов) </summary>
		ObjNum = 1,

		/// <summary> По прежнему номеру(часть объектов) </summary>
		OldNum = 2,

		/// <summary> • по адресу объекта недвижимости (помещения) </summary>
		Address = 3,

		/// <summary> • по правообладателю объекта недвижимости (помещения) </summary>
		Rights = 4
	}
}
