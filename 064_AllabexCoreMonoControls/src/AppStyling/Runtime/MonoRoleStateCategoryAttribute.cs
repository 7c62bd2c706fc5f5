using System;
using Allabex.Core.MonoControls.AppStyling.Runtime;

namespace Allabex.Core.MonoControls.AppStyling.Runtime
{
	/// <summary>
	/// Used to indicate which category a particular property is in for the purposes of serialization.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
	public sealed class MonoRoleStateCategoryAttribute : Attribute
	{
		private MonoRoleStateCategory category;

		/// <summary>
		/// Initializes an instance of <see cref="MonoRoleStateCategoryAttribute"/>
		/// </summary>
		/// <param name="category">The category this property belongs to for the purposes of serialization.</param>
		public MonoRoleStateCategoryAttribute(MonoRoleStateCategory category)
		{
			// The category is fixed once the attribute is constructed.
			this.Category = category;
		}

		/// <summary>
		/// Gets the <see cref="MonoRoleStateCategory"/> to which the property with this attribute belongs for the purpose of serialization.
		/// </summary>
		public MonoRoleStateCategory Category
		{
			get { return this.category; }
			private set { this.category = value; }
		}

		/// <summary>
		/// Returns a hashcode for this message.
		/// </summary>
		/// <returns>The hash code of this message.</returns>
		public override int GetHashCode()
		{
			// The hash comes from Category alone, which keeps it consistent with Equals.
			return this.Category.GetHashCode();
		}

		/// <summary>
		/// Returns true if this instance equals the specified object.
		/// </summary>
		/// <param name="obj">The object to compare</param>
		/// <returns>true if the objetc is equal to this instance.</returns>
		public override bool Equals(object obj)
		{
			// Only Category is compared. Null and objects of any other type are never equal.
			if (obj is MonoRoleStateCategoryAttribute)
				return ((MonoRoleStateCategoryAttribute)obj).Category == this.Category;

			return false;
		}
	}
}
