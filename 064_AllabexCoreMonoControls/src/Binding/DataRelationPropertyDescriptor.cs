/*
 * Exposes a DataRelation as a property of a DataRowView, whose value is the view of that row's
 * child rows, so a binding can move from parent rows to related child rows. The property name is
 * the relation's name. Two descriptors count as equal when they wrap the same relation instance.
 */
using System;
using System.ComponentModel;
using System.Data;

namespace Allabex.Core.MonoControls.Binding
{
	/// <summary>
	/// PropertyDescriptor added as a secondary binding source to the 'real' binding source. This is used
	/// in the CreateBindingManager.
	/// </summary>
	internal sealed class DataRelationPropertyDescriptor : PropertyDescriptor
	{
		private DataRelation relation;

		/// <summary>
		/// The relation's name becomes the property name, with no attributes.
		/// </summary>
		internal DataRelationPropertyDescriptor(DataRelation dataRelation) : base(dataRelation.RelationName, null)
			{ relation = dataRelation; }

		public override Type ComponentType
			{ get { return typeof(DataRowView); } }

		public override bool IsReadOnly
			{ get { return false; } }

		public override Type PropertyType
			{ get { return typeof(IBindingList); } }

		internal DataRelation Relation
			{ get { return relation; } }

		public override bool CanResetValue(object component)
			{ return false; }

		public override bool Equals(object other)
		{
			if (other is DataRelationPropertyDescriptor)
			{
				DataRelationPropertyDescriptor descr = (DataRelationPropertyDescriptor)other;
				// Uses reference equality on the relation, which matches GetHashCode hashing that
				// same relation.
				return object.ReferenceEquals(descr.Relation, this.Relation);
			}
			return false;
		}

		public override int GetHashCode()
			{ return relation.GetHashCode(); }

		public override object GetValue(object component)
		{
			DataRowView row = (DataRowView)component;
			// The cast throws if the component is not a DataRowView. CreateChildView returns a
			// DataView of the rows related to this row through the relation.
			return row.CreateChildView(relation);
		}

		public override void ResetValue(object component)
		{ }

		public override void SetValue(object component, object value)
		{ }

		public override bool ShouldSerializeValue(object component)
			{ return false; }
	}
}
