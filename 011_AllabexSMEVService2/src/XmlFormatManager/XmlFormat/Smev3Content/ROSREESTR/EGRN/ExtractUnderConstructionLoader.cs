using static Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev.TCommonTypesObjectsV02;
using System.Collections.Generic;

namespace Allabex.SMEV.Service2.XmlFormatManager.XmlFormat.Smev3Content.ROSREESTR.EGRN
{
	/// <summary>
	/// Базовый загрузчик выписок об объектах незавершенного строительства
	/// </summary>
	/// <typeparam name="T">Тип данных выписки</typeparam>
	public abstract class ExtractUnderConstructionLoader<T> : EgrnInfoLoader<T>
	{
		/// <summary>
		/// Загрузка параметров 
		/// </summary>
		/// <param name="objectValues">Набор значений объекта</param>
		/// <param name="params">Параметры объекта</param>
		protected static void FillParamsUnderConstructionDegree(
			Dictionary<string, object> objectValues, ParamsUnderConstructionDegree @params
		)
		{
			// Without parameters, neither degree_readiness nor purpose is added.
			if (@params == null)
				return;

			// Both values are stored as they arrive, without conversion, and null is allowed.
			objectValues.Add("degree_readiness", @params.DegreeReadiness);
			objectValues.Add("purpose", @params.Purpose);
		}
	}
}
