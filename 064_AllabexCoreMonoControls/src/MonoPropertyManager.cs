using System;
using System.ComponentModel;

namespace Allabex.Core.MonoControls
{
	/// <summary>
	/// The binding manager of a single object (not a list): its one item is the object itself,
	/// and a change of the object (INotifyPropertyChanged) is read into the attached controls.
	/// </summary>
	internal class MonoPropertyManager : MonoBindingManagerBase
	{
		private readonly object dataSource;

		internal MonoPropertyManager(object dataSource)
		{
			this.dataSource = dataSource;

			INotifyPropertyChanged notify = dataSource as INotifyPropertyChanged;
			if (notify != null)
				notify.PropertyChanged += this.OnDataSourcePropertyChanged;
		}

		public override int Count
		{
			get { return 1; }
		}

		public override object Current
		{
			get { return this.dataSource; }
		}

		public override int Position
		{
			get { return 0; }
			set { }
		}

		public override PropertyDescriptorCollection GetItemProperties()
		{
			return TypeDescriptor.GetProperties(this.dataSource);
		}

		private void OnDataSourcePropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			this.OnCurrentItemChanged(EventArgs.Empty);
		}
	}
}
