/*
 * Marks a parameter or property to be bound by FormDataJsonBinder instead of the default binder.
 */
using Allabex.WebNext.Core.Dto.Binders;
using Microsoft.AspNetCore.Mvc;

namespace Allabex.WebNext.Core
{
	public class ComplexTypePropertyAttribute : ModelBinderAttribute
	{
		public ComplexTypePropertyAttribute() : base(typeof(FormDataJsonBinder))
		{
		}
	}
}
