using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;

namespace Allabex.Core.MonoControls
{
	/// <summary>
	/// Keeps one binding manager per data source and data member, so that the controls bound to
	/// the same list share its current item.
	/// </summary>
	public class MonoBindingContext
	{
		private readonly Dictionary<Key, MonoBindingManagerBase> managers = new Dictionary<Key, MonoBindingManagerBase>();

		public MonoBindingManagerBase this[object dataSource]
		{
			get { return this[dataSource, string.Empty]; }
		}

		/// <summary>
		/// The manager of the list (or object) the data member leads to from the data source:
		/// a list gets a MonoCurrencyManager, another object a property manager.
		/// </summary>
		public MonoBindingManagerBase this[object dataSource, string dataMember]
		{
			get
			{
				if (dataSource == null)
					throw new ArgumentNullException("dataSource");

				Key key = new Key(dataSource, dataMember);
				MonoBindingManagerBase manager;
				if (!this.managers.TryGetValue(key, out manager))
				{
					object target = Resolve(dataSource, dataMember);
					IList list = target as IList;
					manager = list != null ? new MonoCurrencyManager(list) : new MonoPropertyManager(target);
					this.managers[key] = manager;
				}

				return manager;
			}
		}

		public bool Contains(object dataSource)
		{
			return this.Contains(dataSource, string.Empty);
		}

		public bool Contains(object dataSource, string dataMember)
		{
			return this.managers.ContainsKey(new Key(dataSource, dataMember));
		}

		/// <summary>
		/// Attaches the binding to the manager of its data source in the context (or detaches it
		/// when the context is null).
		/// </summary>
		public static void UpdateBinding(MonoBindingContext newBindingContext, MonoBinding binding)
		{
			if (binding == null)
				throw new ArgumentNullException("binding");

			MonoBindingManagerBase manager = null;
			if (newBindingContext != null)
				manager = newBindingContext[binding.DataSource, binding.BindingMemberInfo.BindingPath];

			binding.SetBindingManager(manager);
		}

		/// <summary>
		/// Follows the data member from the data source, one dotted step at a time: a DataSet
		/// step names a table, a DataTable step a relation, any other step a property.
		/// </summary>
		private static object Resolve(object dataSource, string dataMember)
		{
			object current = ListOf(dataSource);

			if (string.IsNullOrEmpty(dataMember))
				return current;

			foreach (string step in dataMember.Split('.'))
			{
				DataSet dataSet = dataSource as DataSet;
				if (dataSet != null && dataSet.Tables.Contains(step))
				{
					current = dataSet.Tables[step].DefaultView;
					dataSource = dataSet.Tables[step];
					continue;
				}

				object item = current;
				IList list = current as IList;
				if (list != null)
					item = list.Count > 0 ? list[0] : null;

				PropertyDescriptor property = item != null ? TypeDescriptor.GetProperties(item)[step] : null;
				if (property == null)
					throw new ArgumentException(dataMember, "dataMember");

				dataSource = property.GetValue(item);
				current = ListOf(dataSource);
			}

			return current;
		}

		private static object ListOf(object dataSource)
		{
			IListSource listSource = dataSource as IListSource;
			if (listSource != null)
				return listSource.GetList();

			return dataSource;
		}

		private struct Key : IEquatable<Key>
		{
			private readonly object dataSource;
			private readonly string dataMember;

			public Key(object dataSource, string dataMember)
			{
				this.dataSource = dataSource;
				this.dataMember = (dataMember ?? string.Empty).ToLowerInvariant();
			}

			public bool Equals(Key other)
			{
				return ReferenceEquals(this.dataSource, other.dataSource) && this.dataMember == other.dataMember;
			}

			public override bool Equals(object obj)
			{
				return obj is Key && this.Equals((Key)obj);
			}

			public override int GetHashCode()
			{
				return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this.dataSource) ^ this.dataMember.GetHashCode();
			}
		}
	}
}
