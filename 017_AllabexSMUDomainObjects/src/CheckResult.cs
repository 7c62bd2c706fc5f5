/*
 * Wraps a boolean check outcome or an exception. An integer maps to true when nonzero, so 2 gives
 * true and 0 gives false. The implicit conversion to bool gives false for exception results and
 * throws on a null result.
 */
using System;

namespace Allabex.SMU.DomainObjects
{
	[Serializable]
	public class CheckResult : BaseResult
	{
		public bool Check { get; private set; }

		public CheckResult()
		{
		}

		public CheckResult(Exception exception) : base(exception)
		{
		}

		public CheckResult(int check)
		{
			Check = check != 0;
		}

		public CheckResult(bool check)
		{
			Check = check;
		}

		public static implicit operator bool(CheckResult result)
		{
			return result.Check;
		}

		public static implicit operator CheckResult(int value)
		{
			return new CheckResult(value);
		}

		public static implicit operator CheckResult(Exception exception)
		{
			return new CheckResult(exception);
		}
	}
}
