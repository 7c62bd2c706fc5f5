using System;
using Allabex.SMU.Utils;

namespace Allabex.SMU.DomainObjects
{
	/// <summary>
	/// Представляет результат метода ничего не возвращающий
	/// </summary>
	[Serializable]
	public sealed class EmptyResult
	{
		public static EmptyResult Result => Singleton.GetInstanse<EmptyResult>();
	}
}
