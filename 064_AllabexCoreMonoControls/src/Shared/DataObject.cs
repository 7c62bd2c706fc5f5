using System;
using System.Collections.Generic;

namespace Allabex.Core.MonoControls.Shared
{
	/// <summary>
	/// Holds drag-and-drop data by format; data set without a format is stored under the full
	/// name of its type, so GetData(typeof(T)) finds it.
	/// </summary>
	public class DataObject : IDataObject
	{
		private readonly Dictionary<string, object> data = new Dictionary<string, object>();
		private readonly List<string> formats = new List<string>();

		public DataObject()
		{
		}

		/// <summary>
		/// Copies all the formats of another data object.
		/// </summary>
		public DataObject(IDataObject source)
		{
			if (source == null)
				return;

			foreach (string format in source.GetFormats())
				this.SetData(format, source.GetData(format));
		}

		public DataObject(object data)
		{
			this.SetData(data);
		}

		public virtual object GetData(string format)
		{
			object value;
			return format != null && this.data.TryGetValue(format, out value) ? value : null;
		}

		public virtual object GetData(Type format)
		{
			if (format == null)
				return null;

			object value = this.GetData(format.FullName);
			if (value != null)
				return value;

			// Data stored under a derived type also answers for its base types.
			foreach (string f in this.formats)
			{
				object candidate = this.data[f];
				if (format.IsInstanceOfType(candidate))
					return candidate;
			}

			return null;
		}

		public virtual bool GetDataPresent(string format)
		{
			return format != null && this.data.ContainsKey(format);
		}

		public virtual bool GetDataPresent(Type format)
		{
			return this.GetData(format) != null;
		}

		public virtual string[] GetFormats()
		{
			return this.formats.ToArray();
		}

		public virtual void SetData(object data)
		{
			if (data == null)
				throw new ArgumentNullException("data");

			this.SetData(data.GetType().FullName, data);
		}

		public virtual void SetData(string format, object data)
		{
			if (format == null)
				throw new ArgumentNullException("format");

			if (!this.data.ContainsKey(format))
				this.formats.Add(format);

			this.data[format] = data;
		}
	}
}
