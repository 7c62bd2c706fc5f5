/*
 * Defines a budget add-in extension that inherits all its behaviour from
 * MetaBusinessPeriodExtension.
 */
using Allabex.Meta.Mono2.Addin.Extensions;

namespace Allabex.Budget.Mono2.Addin.Extensions
{
	[Mono.Addins.Extension]
	public class BudgetBusinessPeriodExtension : MetaBusinessPeriodExtension
	{
		public BudgetBusinessPeriodExtension()
			: base()
		{
		}
	}
}
