/*
 * Event data for a value conversion, carrying the value and its target type; handlers may replace
 * the value.
 */
using System;

namespace Allabex.Core.MonoControls
{
	public class ConvertEventArgs :  EventArgs
	{
		private readonly Type desiredType;
		private object value;

		public ConvertEventArgs(object value, Type desiredType)
		{
			Value = value;
			this.desiredType = desiredType;
		}

		public Type DesiredType
		{
			get
			{
				return desiredType;
			}
		}

		public object Value
		{
			get
			{
				return this.value;
			}
			set
			{
				this.value = value;
			}
		}
	}
}
