using System.ComponentModel;

namespace Allabex.Core.MonoControls.PropertyGrid
{
	/// <summary>
	/// A row of a property grid: a property of the selected object.
	/// </summary>
	public class MonoGridItem
	{
		private readonly PropertyDescriptor propertyDescriptor;
		private readonly object component;

		internal MonoGridItem(PropertyDescriptor propertyDescriptor, object component)
		{
			this.propertyDescriptor = propertyDescriptor;
			this.component = component;
		}

		public PropertyDescriptor PropertyDescriptor
		{
			get { return this.propertyDescriptor; }
		}

		public string Label
		{
			get { return this.propertyDescriptor.DisplayName; }
		}

		public object Value
		{
			get { return this.propertyDescriptor.GetValue(this.component); }
		}
	}
}
