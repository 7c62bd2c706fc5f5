namespace Allabex.SMU.DomainObjects.ROI.RealEstate
{
	using System;

	/// <summary> Тип объекта </summary>
	[Flags]
	public enum REObjectType
	{
		/// <summary> Все </summary>
		All = 0,

		/// <summary> Земельные участки </summary>
		Lands = 1 << 0,

		/// <summary> Здания </summary>
		Buildings = 1 << 1,

		/// <summary> Помещения </summary>
		Flats = 1 << 2,

		/// <summary> Объекты незавершенного строительства </summary>
		OKS = 1 << 3
	}
}
