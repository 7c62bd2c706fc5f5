using System;
using System.ComponentModel;

namespace Allabex.Core.MonoControls
{
	/// <summary>
	/// Binds a property of a control to a member of a data source: the control shows the value
	/// of the current item, and its changes are written back as DataSourceUpdateMode says
	/// (OnPropertyChanged: at once; OnValidation: when the control is validated; Never).
	/// </summary>
	public class MonoBinding
	{
		private readonly string propertyName;
		private readonly object dataSource;
		private readonly MonoBindingMemberInfo memberInfo;
		private MonoControl control;
		private MonoBindingManagerBase manager;
		private PropertyDescriptor controlProperty;
		private bool inSetValue;
		// The control whose value is being written: the change read back from the row then does not
		// overwrite its other bound properties before they are written (a combo's text and key).
		[ThreadStatic]
		private static MonoControl writingControl;

		public event MonoConvertEventHandler Format;
		public event MonoConvertEventHandler Parse;

		public MonoBinding(string propertyName, object dataSource, string dataMember)
		{
			this.propertyName = propertyName;
			this.dataSource = dataSource;
			this.memberInfo = new MonoBindingMemberInfo(dataMember);
			this.DataSourceUpdateMode = MonoDataSourceUpdateMode.OnValidation;
		}

		public MonoBinding(string propertyName, object dataSource, string dataMember, bool formattingEnabled)
			: this(propertyName, dataSource, dataMember)
		{
			this.FormattingEnabled = formattingEnabled;
		}

		public string PropertyName
		{
			get { return this.propertyName; }
		}

		public object DataSource
		{
			get { return this.dataSource; }
		}

		public MonoBindingMemberInfo BindingMemberInfo
		{
			get { return this.memberInfo; }
		}

		public MonoControl Control
		{
			get { return this.control; }
		}

		public MonoBindingManagerBase BindingManagerBase
		{
			get { return this.manager; }
		}

		/// <summary>
		/// True while the binding is attached to a binding manager.
		/// </summary>
		public bool IsBinding
		{
			get { return this.manager != null && this.control != null; }
		}

		public MonoDataSourceUpdateMode DataSourceUpdateMode { get; set; }

		public bool FormattingEnabled { get; set; }

		/// <summary>
		/// The value the control shows for a null or DBNull data value.
		/// </summary>
		public object NullValue { get; set; }

		internal void SetControl(MonoControl value)
		{
			if (this.control == value)
				return;

			if (this.control != null)
			{
				if (this.controlProperty != null)
					this.controlProperty.RemoveValueChanged(this.control, this.OnControlValueChanged);

				this.control.Validated -= this.OnControlValidated;
			}

			this.control = value;
			this.controlProperty = null;

			if (this.control != null)
			{
				this.controlProperty = TypeDescriptor.GetProperties(this.control)[this.propertyName];
				if (this.controlProperty == null)
					throw new ArgumentException(this.propertyName, "propertyName");

				this.controlProperty.AddValueChanged(this.control, this.OnControlValueChanged);
				this.control.Validated += this.OnControlValidated;
			}
		}

		internal void SetBindingManager(MonoBindingManagerBase value)
		{
			if (this.manager == value)
				return;

			if (this.manager != null)
				this.manager.RemoveBinding(this);

			this.manager = value;

			if (this.manager != null)
			{
				this.manager.AddBinding(this);
				this.ReadValue();
			}
		}

		/// <summary>
		/// Shows the data value of the current item in the control.
		/// </summary>
		public void ReadValue()
		{
			if (!this.IsBinding || this.manager.Count == 0 || this.control == writingControl)
				return;

			object item = this.manager.Current;
			PropertyDescriptor field = this.FieldOf(item);
			object value = field != null ? field.GetValue(item) : item;

			if (value == null || value == DBNull.Value)
				value = this.NullValue;

			MonoConvertEventArgs e = new MonoConvertEventArgs(value, this.controlProperty.PropertyType);
			if (this.Format != null)
				this.Format(this, e);

			value = e.Value;
			if (value != null && !this.controlProperty.PropertyType.IsInstanceOfType(value))
				value = Convert(value, this.controlProperty.PropertyType);

			this.inSetValue = true;
			try
			{
				this.controlProperty.SetValue(this.control, value);
			}
			finally
			{
				this.inSetValue = false;
			}
		}

		/// <summary>
		/// Writes the value of the control to the current item.
		/// </summary>
		public void WriteValue()
		{
			if (!this.IsBinding || this.manager.Count == 0)
				return;

			object item = this.manager.Current;
			PropertyDescriptor field = this.FieldOf(item);
			if (field == null || field.IsReadOnly)
				return;

			object value = this.controlProperty.GetValue(this.control);

			MonoConvertEventArgs e = new MonoConvertEventArgs(value, field.PropertyType);
			if (this.Parse != null)
				this.Parse(this, e);

			value = e.Value;
			if (value != null && Equals(value, this.NullValue) && !field.PropertyType.IsValueType)
				value = null;

			try
			{
				if (value != null && !field.PropertyType.IsInstanceOfType(value))
					value = Convert(value, field.PropertyType);

				MonoControl writing = writingControl;
				writingControl = this.control;
				try
				{
					field.SetValue(item, value);
				}
				finally
				{
					writingControl = writing;
				}
			}
			catch (Exception ex)
			{
				if (ex is FormatException || ex is InvalidCastException || ex is ArgumentException)
					this.manager.OnDataError(ex);
				else
					throw;
			}
		}

		private PropertyDescriptor FieldOf(object item)
		{
			string field = this.memberInfo.BindingField;
			if (item == null || field.Length == 0)
				return null;

			return TypeDescriptor.GetProperties(item)[field];
		}

		private static object Convert(object value, Type type)
		{
			Type target = Nullable.GetUnderlyingType(type) ?? type;

			TypeConverter converter = TypeDescriptor.GetConverter(target);
			if (converter.CanConvertFrom(value.GetType()))
				return converter.ConvertFrom(value);

			if (target == typeof(string))
				return value.ToString();

			return System.Convert.ChangeType(value, target, System.Globalization.CultureInfo.CurrentCulture);
		}

		private void OnControlValueChanged(object sender, EventArgs e)
		{
			if (!this.inSetValue && this.DataSourceUpdateMode == MonoDataSourceUpdateMode.OnPropertyChanged)
				this.WriteValue();
		}

		private void OnControlValidated(object sender, EventArgs e)
		{
			if (this.DataSourceUpdateMode == MonoDataSourceUpdateMode.OnValidation)
				this.WriteValue();
		}
	}
}
