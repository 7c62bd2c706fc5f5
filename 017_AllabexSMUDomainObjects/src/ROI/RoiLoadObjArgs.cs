using Allabex.Core.Serialization.Json;
using System;

namespace Allabex.SMU.DomainObjects.ROI
{
	/// <summary>
	/// Данные для обновления связей между РОИ и ОКС
	/// </summary>
	[Serializable]
	[JsonSerializable]
	public class RoiLoadObjArgs : Core.Data.IDomainObject
	{
		/// <summary>
		/// Связи обновляемых РОИ
		/// </summary>
		public System.Collections.Generic.List<int> LinksRoi { get; set; }
		/// <summary>
		/// Связи обновляемых ОКС
		/// </summary>
		public System.Collections.Generic.List<int> LinksObj { get; set; }		
		/// <summary>
		/// Тип загрузки
		/// </summary>
		public int Mode { get; set; }
	}
}
