using System;

namespace Allabex.Core.MonoControls
{
	/// <summary>
	/// Data of the Format and Parse events of a binding: the value and the type it must become.
	/// </summary>
	public class MonoConvertEventArgs : ConvertEventArgs
	{
		public MonoConvertEventArgs(object value, Type desiredType)
			: base(value, desiredType)
		{
		}
	}
}
