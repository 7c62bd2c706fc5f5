/*
 * Base result that carries an optional Exception, settable only through the constructor or by
 * subclasses. Empty comes from Singleton.GetInstanse, and an Exception converts implicitly into a
 * result holding it.
 */
using System;
using Allabex.SMU.Utils;

namespace Allabex.SMU.DomainObjects
{
	/// <summary>
	/// Представляет базовый тип результата.
	/// </summary>
	[Serializable]
	public class BaseResult
	{
		public Exception Exception { get; protected set; }

		public static BaseResult Empty => Singleton.GetInstanse<BaseResult>();

		public BaseResult()
		{
		}

		public BaseResult(Exception exception)
		{
			Exception = exception;
		}

		public static implicit operator BaseResult(Exception exception)
		{
			return new BaseResult(exception);
		}
	}
}
