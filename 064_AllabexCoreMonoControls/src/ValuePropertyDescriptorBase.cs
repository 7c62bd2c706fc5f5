/*
 * Describes the items of a list of simple values as one read-only property whose value is the item
 * itself, with the given type as both the component type and the property type.
 */
using System;
using System.ComponentModel;

namespace Allabex.Core.MonoControls
{
	/// <summary>
	/// The property of a list of simple values: the value of an item is the item itself.
	/// </summary>
	public abstract class ValuePropertyDescriptorBase : PropertyDescriptor
	{
		private readonly Type type;

		protected ValuePropertyDescriptorBase(Type type, string name)
			: base(name, null)
		{
			this.type = type;
		}

		public override Type ComponentType
		{
			get { return this.type; }
		}

		public override Type PropertyType
		{
			get { return this.type; }
		}

		public override bool IsReadOnly
		{
			get { return true; }
		}

		public override bool CanResetValue(object component)
		{
			return false;
		}

		/// <summary>
		/// The item is its own value; e.g. for a list of strings, the value of "abc" is "abc".
		/// </summary>
		public override object GetValue(object component)
		{
			return component;
		}

		public override void ResetValue(object component)
		{
		}

		/// <summary>
		/// Writes are refused, matching IsReadOnly.
		/// </summary>
		public override void SetValue(object component, object value)
		{
			throw new NotSupportedException();
		}

		public override bool ShouldSerializeValue(object component)
		{
			return false;
		}
	}
}
